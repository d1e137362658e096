/*
 * Runs the game scene's audio. Start plays the city background music, starts a self-rescheduling
 * random ambience loop and, if the game model flags a recent kill, plays one random
 * kill-reflection voice-over three seconds later. Update keeps a random 60 to 119 second timer.
 * When it runs out, Update plays a random traveling voice-over, but only while the game state is
 * the menu, waiting for a call, or one of the going-to states.
 */
using UnityEngine;
using System;

public class GameSceneManager : AScene<GameSceneBehaviour> {

	private String[] _VOsTravelingAround = new String[] {"Audio/VOs/402/Miami. People come home every day", 
		"Audio/VOs/402/It is not necessarily crazy in Miami", 
		"Audio/VOs/402/Miami is great, our fair city began", 
		"Audio/VOs/402/Miami drivers have long ago", 
		"Audio/VOs/402/At its best, Miami is a city of two cultures",
		"Audio/VOs/402/With an estimated twenty five hundred"};

	private String[] _VOsKillReflections = new String[] {
		"Audio/VOs/306/My brother thought",
		"Audio/VOs/306/I can only marvel at the moon",
		"Audio/VOs/306/The rising sound of wind",
		"Audio/VOs/306/Beyond sharing my DNA"};

	/// <summary>
	/// Time of the last traveling voice-over check and the whole-second wait before the next one;
	/// Start and Update always reset both together.
	/// </summary>
	private float _lastTravelingVOTime;
	private float _lastTravelingInterval;

	private ATimerNodule _noduleBackground;

	public override void Awake () {
		MediaPlayerBinding.useApplicationMusicPlayer (true);

		base.Awake ();
		Input.multiTouchEnabled = true;

		// A null unlocked-weapon list triggers loading of the player-prefs data before the scene
		// uses it.
		if (GameModel.Instance.listUnlockedWeapons == null) {
			GameModel.Instance.InitializePlayerPrefsData();
		}
	}

	private void SetUpBGSound(){
		AudioClip audioClip;
		// The integer Range excludes its upper bound, so rand is 0, 1 or 2, one per ambience clip;
		// the default label shares case 0.
		int rand = UnityEngine.Random.Range(0,3);
		switch(rand){
			default:
			case(0):
				audioClip = ADataManager.GetAudio("Audio/CityAmbience", true);
			break;

			case(1):
				audioClip = ADataManager.GetAudio("Audio/CityAmbience2", true);
				break;

			case(2):
				audioClip = ADataManager.GetAudio("Audio/CityAmbience3", true);
				break;
		}
		
		// Schedules this same method to run again when the clip's length has passed, so ambience
		// keeps looping with a fresh random pick each time; the timer handle is kept in
		// _noduleBackground.
		_noduleBackground = ATimer.TimedFunction(audioClip.length, SetUpBGSound);
		SoundManager.PlaySound (audioClip, SoundLayer.SFX);
	}

	void Start(){
		AudioClip audioClip = ADataManager.GetAudio("Audio/SceneGame/CityBackground", true);

		SoundManager.PlaySound (audioClip, SoundLayer.BackgroundMusic);

		SetUpBGSound ();

		_lastTravelingInterval = UnityEngine.Random.Range (60, 120);
		_lastTravelingVOTime = Time.time;

		// The flag is cleared before the delayed call is scheduled, so the reflection plays once
		// per kill flag.
		if (GameModel.Instance.justKilled) {
			GameModel.Instance.justKilled = false;
			ATimer.TimedFunction (3, delegate {
				PlayKillReflectionsVOs();
			});
		}
	}

	public override void Update () {
		base.Update ();
		// The timer resets whenever it runs out, even when the state below blocks the voice-over.
		// A skipped slot therefore waits a whole new interval: with interval 90 in an unlisted
		// state, nothing plays and the next check comes 60 to 119 seconds later.
		if (Time.time - _lastTravelingVOTime > _lastTravelingInterval) {
			_lastTravelingInterval = UnityEngine.Random.Range (60, 120);
			_lastTravelingVOTime = Time.time;

			if (GameModel.Instance.currentGameState == CaseState.Menu ||
			    GameModel.Instance.currentGameState == CaseState.WaitingACall ||
			    GameModel.Instance.currentGameState == CaseState.GoingToCrimeScene ||
			    GameModel.Instance.currentGameState == CaseState.GoingToLaboratoryAnalyzeClues ||
			    GameModel.Instance.currentGameState == CaseState.GoingToSuspectLocation ||
			    GameModel.Instance.currentGameState == CaseState.GoingToLaboratoryMatchEvidences ||
			    GameModel.Instance.currentGameState == CaseState.GoingToStalkLocation) {
					AudioClip audio = ADataManager.GetAudio(AUtilities.GetRandom(_VOsTravelingAround), true);
					SoundManager.PlaySound (audio, SoundLayer.DexterImportant);
			}
		}
	}

	private void PlayKillReflectionsVOs () {
		AudioClip audio = ADataManager.GetAudio(AUtilities.GetRandom(_VOsKillReflections), true);
		SoundManager.PlaySound (audio, SoundLayer.DexterImportant);
	}
}
