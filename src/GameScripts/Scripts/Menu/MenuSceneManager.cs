/*
 * Sets up the menu scene. It loads the player prefs before the base Awake, fades the screen in
 * after three seconds if it is faded, and requests authentication while ignoring the result.
 */
using UnityEngine;

public class MenuSceneManager : AScene<MenuBehaviour>
{
    public override void Awake()
    {
		GameModel.Instance.InitializePlayerPrefsData();
		
		base.Awake ();
		
		if(AScreen.isFaded)
		{
			ATimer.TimedFunction(3,()=>{AScreen.FadeIn(0.5f);});
		}
		
		AGameCenter.Authenticate((success)=>{});
	}
	
	public override void OnGUI ()
	{
		base.OnGUI ();
	}
}
