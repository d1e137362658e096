/*
 * On enable, picks a scene name from the current case's state and passes it to LoadLevelManager.
 */
using UnityEngine;

public class LoadingMenu : ABehaviour<MenuBehaviour>
{
	string _levelToLoad = string.Empty;

	public override void AOnEnable()
	{
		if(GameModel.Instance.currentCase==null)
		{
			_levelToLoad = "DexterApartment";
		}
		else if(GameModel.Instance.currentCase.caseFinished)
		{
			// Clearing the finished case means a later enable, unless a new case is set, loads
			// DexterApartment instead of this case's levels.
			GameModel.Instance.currentCase = null;
			_levelToLoad = "Game";
		}
		else
		{
			_levelToLoad = GameModel.Instance.currentCase.lastLoadedLevel;
		}

		LoadLevelManager.LoadLevel(_levelToLoad);
	}
}
