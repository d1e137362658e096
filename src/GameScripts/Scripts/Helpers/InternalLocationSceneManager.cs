using UnityEngine;

/// <summary>
	/// Internal location scene manager.
	/// </summary>
	public class InternalLocationSceneManager : AScene<InternalLocationBehaviour> {
	

	public override void Awake()
	{
		if(Application.isEditor)
		{
			GameModel.Instance.InitializePlayerPrefsData();
		}
		
		base.Awake ();
	}
}	
