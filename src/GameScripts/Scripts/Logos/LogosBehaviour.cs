using UnityEngine;
using System.Collections;

public class LogosBehaviour : ABehaviour<LogoBehaviour>
{
	// AI Images
	private AImage _texLogoShowtime;
	private AImage _texLogoZalrator;
	private AImage _texLogoDexter;

    private float _alphaShowtime;
    private float _alphaZalrator;
    private float _alphaDexter;


	private bool downloadStarted = false;
	private bool downloadFinished = false;
	
	private bool ready = false;

	private string expPath;
	
	public override void AOnGUI()
	{
		// Off Android only this message is drawn, so ready stays false and the logos never appear.
		if (!GooglePlayDownloader.RunningOnAndroid())
		{
			GUI.Label(new Rect(10, 10, Screen.width-10, 20), "Use GooglePlayDownloader only on Android device!");
			return;
		}

		// This is re-read on every pass, and CheckDownload polls with the value stored here.
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null)
		{
			GUI.Label(new Rect(10, 10, Screen.width-10, 20), "External storage is not available!");
			if (GUI.Button(new Rect(10, 100, 100, 100), "Quit"))
			{
				Application.Quit();
			}
		}
		else if (!downloadStarted)
		{
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			if (mainPath == null)
			{
				Debug.Log("Downloading...");
				// Setting the flag first makes FetchOBB get asked for only once, even though this
				// check runs on every GUI pass.
				downloadStarted = true;
				GooglePlayDownloader.FetchOBB();
			}
		}
		
		// A new coroutine starts on every pass. The downloadFinished check in CheckDownload lets
		// only the first copy that finds the file begin loading.
		StartCoroutine(CheckDownload());
		
		if(ready==false)
			return;
		
		GUI.color = new Color(1,1,1,_alphaShowtime);
		GUI.DrawTexture(new Rect(AScreen.width * 0.5f - _texLogoShowtime.width * 0.5f, AScreen.height * 0.5f - _texLogoShowtime.height * 0.5f, _texLogoShowtime.width, _texLogoShowtime.height), _texLogoShowtime);
		GUI.color = new Color(1,1,1,_alphaZalrator);
		GUI.DrawTexture(new Rect(AScreen.width * 0.5f -_texLogoZalrator.width * 0.5f,AScreen.height * 0.5f -_texLogoZalrator.height*0.5f,_texLogoZalrator.width,_texLogoZalrator.height), _texLogoZalrator);
		GUI.color = new Color(1,1,1,_alphaDexter);
		GUI.DrawTexture(new Rect(AScreen.width * 0.5f - _texLogoDexter.width * 0.5f, AScreen.height * 0.5f - _texLogoDexter.height * 0.5f, _texLogoDexter.width, _texLogoDexter.height), _texLogoDexter);
	}

	protected IEnumerator CheckDownload()
	{
		string mainPath;
		do
		{
			yield return new WaitForSeconds(0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		}
		while (mainPath == null);
		
		if (!downloadFinished)
		{
			Debug.Log("Load start");
			// The flag is set before the load yields, so other copies that reach this check skip
			// the load. It is cleared again on error, so a later copy can retry.
			downloadFinished = true;

			string uri = "file://" + mainPath;
			
			WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
			yield return www;
			
			if (www.error != null)
			{
				Debug.Log("Load error!");
				downloadFinished = false;
			}
			else
			{
				Initialize();
				ready = true;
			}
		}
	}
	private void Initialize(){
		
		Debug.Log ("Init start");

		// The options and volumes are set before the logo music starts, so it plays at the saved
		// level.
		GameModelPlayerPrefs.LoadOptions();
		ASound.SetVolume(GameModelPlayerPrefs.GetSoundLayer(SoundLayers.SoundEffects4),SoundLayers.SoundEffects4);
		ASound.SetVolume(GameModelPlayerPrefs.GetSoundLayer(SoundLayers.SoundEffects5),SoundLayers.SoundEffects5);
		ASound.SetVolume(GameModelPlayerPrefs.GetSoundLayer(SoundLayers.BackgroundMusic),SoundLayers.BackgroundMusic);
		ASound.SetVolume(GameModelPlayerPrefs.GetSoundLayer(SoundLayers.SoundEffects2),SoundLayers.SoundEffects2);
		ASound.SetVolume(GameModelPlayerPrefs.GetSoundLayer(SoundLayers.SoundEffects1),SoundLayers.SoundEffects1);
		ASound.SetVolume(GameModelPlayerPrefs.GetSoundLayer(SoundLayers.Dialogue),SoundLayers.Dialogue);

		Application.targetFrameRate = 60;
		
		
		// Load Textures
		_texLogoShowtime = ADataManager.GetTexture("Textures/sho_960",true);
		_texLogoZalrator = ADataManager.GetTexture("Textures/zalrator_960",true);
		_texLogoDexter = ADataManager.GetTexture("Textures/dtg2_960",true);
		
		_alphaShowtime = 0;
		_alphaZalrator = 0;
		_alphaDexter = 0;
		
		SoundManager.PlaySound(ADataManager.GetAudio("Audio/Music/Logo",true), SoundLayer.BackgroundMusic);
		
		// Wait a frame for proper init to go off
		ATimer.TimedFunction(0,false,0,4,()=>{
			// a accumulates each tween's start delay. Logo one fades in over 0–1.6 s and out over
			// 2.2–3.2 s. Logo two fades in from 2.8 s, overlapping that fade-out, and out over
			// 5.0–6.0 s. Logo three fades in from 5.6 s and out over 7.8–8.8 s.
			float a = 0f;
			float fadeIn = 1.6f;
			float fadeOut = 1f;
			float remaining = 2.2f;
			float offset = 0.6f;
			
			// Show ShowTime
			ATween.FloatTo(0,1,fadeIn,ATweenEase.CubicOut, 0,(float p_value)=>{
				_alphaShowtime = p_value;
			});
			a+= remaining;
			ATween.FloatTo(1,0,fadeOut,ATweenEase.CubicOut, a, (float p_value)=>{
				_alphaShowtime = p_value;
			});
			a+= offset;
			
			// Show Zalrator
			ATween.FloatTo(0,1,fadeIn,ATweenEase.CubicOut, a,(float p_value)=>{
				_alphaZalrator = p_value;
			});
			a += remaining;
			ATween.FloatTo(1,0,fadeOut,ATweenEase.CubicOut, a,(float p_value)=>{
				_alphaZalrator = p_value;
			});
			a += offset;
			
			// Show Dexter
			ATween.FloatTo(0,1,fadeIn,ATweenEase.CubicOut, a,(float p_value)=>{
				_alphaDexter = p_value;
			});
			a += remaining;
			ATween.FloatTo(1,0,fadeOut,ATweenEase.CubicOut, a,(float p_value)=>{
				_alphaDexter = p_value;
			}).onFinished+=(()=>
			               {
				// The main menu loads only when the last fade-out finishes.
				Application.LoadLevel("MainMenu");
			});
		});

		Debug.Log ("Init complete");
	}
}
