/*
 * Handles the loading screen between scenes. The static LoadLevel stores a scene name, fades out,
 * and after 0.5 s stops non-background sounds, clears the framework cores and loads LoadScene.
 * This component's Start then begins loading the stored name asynchronously, while OnGUI draws a
 * background scaled to the screen width and a row of one to three dots.
 */
using UnityEngine;

public class LoadLevelManager : MonoBehaviour 
{
	/// <summary>
	/// The field is static so the name outlives the scene change. While it is empty, Start begins
	/// no load.
	/// </summary>
	private static string _levelToLoad = string.Empty;
	
	#region aImages

	private AImage.FromAtlas _background;
	private AImage.FromAtlas _redDot;

	#endregion	

	private int _dotsToShow = 1;


	void Start ()
	{

		Texture2D atlas = ADataManager.GetTexture("Atlas/LoadingScene_01",true);

		_background = ADataManager.GetAImageFromAtlas(atlas,"Background01");
		_redDot = ADataManager.GetAImageFromAtlas(atlas,"RedDot");

		if(_levelToLoad!=string.Empty){
			Application.LoadLevelAsync(_levelToLoad);
		}

		AScreen.SetProportion();

		// Each time the timer fires, the dot count advances 1, 2, 3 and then wraps back to 1.
		ATimer.TimedFunction(0.3f,true, (()=>{
			_dotsToShow++;
			if(_dotsToShow>3)
			{
				_dotsToShow = 1;
			}
		}));

	}
	
	void OnGUI ()
	{
		AScreen.ManageResolution();


		// If the screen is 1920 wide and the background 960, mul is 2. The dots then start at
		// center +100, +306 and sit 20 apart.
		float mul = AScreen.width / _background.width;
		AGUI.DrawTexture(new Rect(0, AScreen.height * 0.5f - (mul * _background.height) * 0.5f,AScreen.width,mul * _background.height), (TextureAtlas)_background );
		Vector2 position = new Vector2(AScreen.halfWidth + 50 * mul, AScreen.halfHeight + 153 * mul);

		float distance =  10 * mul;

		for(int i = 0; i < _dotsToShow; i++)
		{
			AGUI.DrawTexture(new Rect(position.x + (distance * i), position.y, _redDot.width * mul, _redDot.height * mul), (TextureAtlas)_redDot );
		}

	}

	public static void LoadLevel(string level){


		_levelToLoad = level;
		AScreen.FadeOut(0.5f);
		
		ATimer.TimedFunction(0.5f, (()=>{
			ASound.StopAllNonBackgroundSounds();
			FrameworkCore.ClearAllCores(true);
			Application.LoadLevel("LoadScene");
		}));
	}
}
