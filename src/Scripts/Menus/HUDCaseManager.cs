/*
 * Runs an incoming phone call on the HUD and plays the voice lines around it. ReceiveACall picks a
 * random caller, plays the ringtone and timed voice lines, and then slides a phone panel in from
 * the right edge. AOnGUI then calls DrawCall each frame, which draws the panel and handles its
 * accept/confirm and cancel buttons. Two fields drive the flow: _currentState moves None →
 * StartingCall → InCall → FinishingCall → None, and _currentCallState switches the panel between
 * the "Calling... Accept?" prompt and the case explanation. Finishing or cancelling slides the
 * panel back out and raises OnCallFinished or OnCallCancelled. AUpdate separately plays traveling
 * lines while the game state is GoingToCrimeScene.
 */
using System;
using UnityEngine;

public class HUDCaseManager : ABehaviour<HudBehaviour>
{
	public event Action OnCallCancelled;
	public event Action OnCallFinished;

	/// <summary>
	/// SetUpCaller sets this to false before choosing _callerNamePivot, so the caller name is
	/// centred on the phone's middle pivot.
	/// </summary>
	private  bool _hasPortrait;

	/// <summary>
	/// Gates the call flow: ReceiveACall only proceeds from None, AOnGUI draws the panel only in
	/// InCall or FinishingCall, and DrawCall ignores its buttons during FinishingCall.
	/// </summary>
	private State _currentState;
	public enum State
	{
		None,
		StartingCall,
		InCall,
		FinishingCall
	}

	/// <summary>
	/// Selects which text DrawCall shows and what the left button does. It is reset to AcceptCall
	/// when the slide-out tween finishes, so the next call starts at the prompt again.
	/// </summary>
	private 	CallState _currentCallState;
	public enum CallState
	{
		AcceptCall,
		ExplanationCall
	}


	private 	AImage.FromAtlas 	_textureProtoCall;
	private 	AImage.FromAtlas 	_textureCallerPortrait;
	private 	GUIStyle 			_styleTopText;

	/// <summary>
	/// Distance in pixels from the right screen edge to the panel's left edge, since the panel is
	/// drawn at AScreen.width - _posXProtoCall. At 0 the panel sits just past the right edge, off
	/// screen.
	/// </summary>
	private		float				_posXProtoCall;
	private		float				_alphaNewMission;

	/// <summary>
	/// Horizontal offsets inside the panel used to centre text: a label's x is the panel's left
	/// edge minus half the text width plus the pivot.
	/// </summary>
	private		float				_callerNamePivot;
	private		float				_phoneCenterPivot;

	/// <summary>
	/// _leftBorder and _upperBorder are recomputed on every DrawCall. _rightBorder and
	/// _bottomBorder stay fixed at 248 and 134 and serve as the width and height of the explanation
	/// Rect, not as edge coordinates.
	/// </summary>
	private		float				_leftBorder;
	private		float				_rightBorder;
	private		float				_upperBorder;
	private		float				_bottomBorder;

	private 	AStyle 				_notificationMessageStyle;

	private 	Vector2 			_callerNameSize;
	private 	Vector2 			_callingSize;
	private 	Vector2 			_acceptSize;

	private 	string 				_callerName;
	private 	string 				_calling;
	private 	string 				_accept;
	private 	string 				_newCaseMessage;
	private 	string 				_explanation;
	
	private 	Rect 				_caseExplanationRect;
	/// <summary>
	/// SetUpCaller picks one of these at random for each call; it is shown after the player
	/// accepts.
	/// </summary>
	private 	string[] 			_caseExplanationsTexts = {
		"We have found a new crime scene. We need you here!",
		"New case, we need you here!",
		"We have found something. Grab you kit and get here asap.",
		"We got a new situation here, we could use your help." };


	
	#region VOs VARIABLES

		private string _pathToPhoneRingtoneSound = "Audio/SceneGame/CellPhone/CellPhoneVibrate";

		/// <summary>
		/// Played one ringtone length after the call starts, before the caller-specific lines
		/// below.
		/// </summary>
		private		string[]	_VOsPhoneRingingGeneric = 
		{
			"Audio/VOs/101/My phone",
			"Audio/VOs/101/I should probably get that",
			"Audio/VOs/101/Serial Killers shouldn't carry cellphones",
			"Audio/VOs/101/I hate that ringtone",
			"Audio/VOs/101/Go away",
			"Audio/VOs/101/This better be good",
			"Audio/VOs/101/Who could this be"
		};

		private 	string[]	_VOsPhoneRingingDeb = 
		{
			"Audio/VOs/101/It's Deb I better get it",
			"Audio/VOs/101/Deb's calling"
		};

		private 	string[]	_VOsPhoneRingingPolice = 
		{
			"Audio/VOs/101/It's the station, I need to answer",
			"Audio/VOs/101/Station's calling",
			"Audio/VOs/101/It's work. If I don't answer"
		};

		private 	string[]	_VOsPhoneRingingAngel = 
		{
			"Audio/VOs/101/Angel's calling",
			"Audio/VOs/101/It's Angel"
		};

		private		string[]	_VOsPhoneAnswerGeneric = 
		{
			"Audio/VOs/101/Morgan",
			"Audio/VOs/101/Hello"
		};

		private 	string[]	_VOsPhoneAnswerDeb = 
		{
			"Audio/VOs/101/Hey Deb",
			"Audio/VOs/101/What's up Deb"
		};

		private 	string[]	_VOsPhoneAnswerAngel = 
		{
			"Audio/VOs/101/Hey Angel, what's up",
			"Audio/VOs/101/Batista"
		};

		private		string[]	_VOsPhoneNewCase = 
		{
			"Audio/VOs/101/Sounds messy, I'm on my way",
			"Audio/VOs/101/I'll be right there",
			"Audio/VOs/101/I'm not far from there",
			"Audio/VOs/101/That's on the other side",
			"Audio/VOs/101/Make sure no one tampers",
			"Audio/VOs/101/It's rush hour, bad traffic",
			"Audio/VOs/101/I understand, hopping in the car right now",
			"Audio/VOs/101/Text me the address",
			"Audio/VOs/101/Sounds bad, I'll be right there",
			"Audio/VOs/101/If I can beat the traffic"
		};

		private 	string[] 				_VOsTravelingToCrime = 
		{
			"Audio/VOs/102/Every minute that passes",
			"Audio/VOs/102/I only have one mission",
			"Audio/VOs/102/The station sent over the address",
			"Audio/VOs/102/Miami has a seemingly never ending"
		};

		/// <summary>
		/// Kept so StopRingTone can stop the timed ringtone replay when the call is accepted or
		/// cancelled.
		/// </summary>
		private 	ATimerNodule			_ringToneTimer;
		/// <summary>
		/// AUpdate uses these two fields to space out the traveling voice lines.
		/// </summary>
		private 	float					_lastTravelingVOTime;
		private 	float					_lastTravelingInterval;

	#endregion


	#region AMonoBehaviour functions

	/// <summary>
	/// Loads the panel images and text style and resets the call state. It also seeds the
	/// traveling-line timer, so no traveling line can play within the first 30 seconds.
	/// </summary>
	public override void AInitialize()
	{
		base.AInitialize();

		_currentState = State.None;



		var atlasInGame = ADataManager.GetTexture("Atlas/HUDInGame_01");
		_textureProtoCall =ADataManager.GetAImageFromAtlas(atlasInGame, "protoCall");
		_textureCallerPortrait = ADataManager.GetAImageFromAtlas(atlasInGame, "caller_portrait");

		_notificationMessageStyle 						= new AStyle();
		_notificationMessageStyle.font 					= ADataManager.GetFont("Fonts/Conduit_32");
		_notificationMessageStyle.textColor 			= Color.black;
		_notificationMessageStyle.wordWrap 				= true;

		_styleTopText 									= new GUIStyle();
		_styleTopText.normal.textColor 					= Color.white;

		_posXProtoCall 									= 0;
		_alphaNewMission								= 0;
		_currentCallState 								= CallState.AcceptCall;
		_rightBorder 									= 248;
		_bottomBorder									= 134;
		// With int arguments Random.Range excludes the maximum, so the interval is a whole number
		// from 30 to 49 seconds.
		_lastTravelingInterval 							= UnityEngine.Random.Range(30, 50);
		_lastTravelingVOTime 							= Time.time;

		SetUpMessageWhileWaitingForPhoneCall();
	}

	/// <summary>
	/// Schedules a 20-second check while the game waits for a call. The callback checks the state
	/// again because a call may have started or ended by then. If the game is still waiting with no
	/// call in progress, it shows the tip and schedules itself again, so the tip repeats every 20
	/// seconds.
	/// </summary>
	private void SetUpMessageWhileWaitingForPhoneCall()
	{
		if (GameModel.Instance.currentGameState == CaseState.WaitingACall)
		{
			// if the player does not pick the phone before 20 seconds, show tip message
			ATimer.TimedFunction(20f,
			                     () =>
			{
				if (GameModel.Instance.currentGameState == CaseState.WaitingACall && _currentState == State.None)
				{
					// show message
					GameAlerts.ShowAlert("This peace and quiet won't last very long...", 4f);
					
					// set up new time check
					SetUpMessageWhileWaitingForPhoneCall();
				}
			});
		}
	}
	
	/// <summary>
	/// The interval and timestamp are reset before the state check, so the timer keeps rolling
	/// outside GoingToCrimeScene. A line plays only if the state is GoingToCrimeScene on the first
	/// frame past the interval. Example: last time 100 and interval 42 means that at time 142.01
	/// the timer resets, and a line plays only if the player is traveling.
	/// </summary>
	public override void AUpdate()
	{
		if (Time.time - _lastTravelingVOTime > _lastTravelingInterval)
		{
			_lastTravelingInterval = UnityEngine.Random.Range(30, 50);
			_lastTravelingVOTime = Time.time;


			if (GameModel.Instance.currentGameState != CaseState.GoingToCrimeScene)
			{
				return;
			}

			AudioClip cenaVO = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsTravelingToCrime), true);
			SoundManager.PlaySound(cenaVO, SoundLayer.DexterImportant);
		}
	}

	/// <summary>
	/// In the editor, a Call button lets you trigger ReceiveACall while the game waits for a call.
	/// </summary>
	public override void AOnGUI()
	{

		base.AOnGUI();

		// temp - call button
		if (Application.isEditor)
		{
			if (GameModel.Instance.currentGameState == CaseState.WaitingACall)
			{
				if (GUI.Button(new Rect(AScreen.width - 85, 90, 70, 70), "Call"))
				{
					ReceiveACall();
				}
			}
		}

		if (_currentState == State.InCall || _currentState == State.FinishingCall)
		{
			DrawCall();
		}
	}

	#endregion

	#region Misc

	/// <summary>
	/// Random.Range(0, 3) returns 0, 1 or 2, one value for each name. PlayDexterAfterKnowWhoIs and
	/// PlayDexterAsweringCall compare against these exact strings, so a renamed caller must be
	/// changed there too.
	/// </summary>
	private string GetCallerName()
	{
		int random = UnityEngine.Random.Range(0, 3);
		if (random == 0)
		{
			return "Angel";
		}
		else if (random == 1)
		{
			return "Debra";
		}
		else
		{
			return "Police Station";
		}
	}

	#endregion

	#region Call-related functions

	/// <summary>
	/// Measures each label once per call so DrawCall can centre the text every frame without
	/// measuring again.
	/// </summary>
	private void SetUpCaller()
	{
		// random for caller name (Angel, Deb or the station)
		string callerName = GetCallerName();

		_hasPortrait = false;



		_callerName = callerName;
		_callerNameSize = _notificationMessageStyle.CalcSize(_callerName);

		_calling = "Calling...";
		_callingSize = _notificationMessageStyle.CalcSize(_calling);

		_accept = "Accept?";
		_acceptSize = _notificationMessageStyle.CalcSize(_accept);



		_explanation = AUtilities.GetRandom<string>(_caseExplanationsTexts);



		// Half the phone texture's width. The "Accept?" label is always centred on it.
		_phoneCenterPivot = _textureProtoCall.width * 0.5f;
		if (_hasPortrait)
		{
			_callerNamePivot = 237;
		}
		else
		{
			_callerNamePivot = _phoneCenterPivot;
		}
	}

	/// <summary>
	/// Does nothing unless no call is active, so repeated triggers during a call are ignored. With
	/// a ringtone of length L: at 0 the ringtone plays and the state becomes StartingCall; at L the
	/// ringtone plays again on SFX and a generic line plays; at 2L the caller line plays, the state
	/// becomes InCall, and the panel slides in.
	/// </summary>
	public void ReceiveACall()
	{
		if (_currentState != State.None)
			return;

		GameAlerts.ShowAlert("It’s a call from work. It could be important. You should pick it up.",false, 3f);

		SetUpCaller();

		_currentState = State.StartingCall;
		AudioClip phoneRingtone = ADataManager.GetAudio(_pathToPhoneRingtoneSound);
		SoundManager.PlaySound(phoneRingtone, SoundLayer.DexterImportant);

		// The returned timer node is stored so StopRingTone can stop it.
		_ringToneTimer = ATimer.TimedFunction(phoneRingtone.length, true,
		                                    ()=>
		                                    {
			SoundManager.PlaySound(phoneRingtone, SoundLayer.SFX);
		});

		ATimer.TimedFunction(phoneRingtone.length * 1,
		                     ()=>
		                     {
			PlayDexterVOsPhoneRingingGeneric();
		
		});
		
		ATimer.TimedFunction(phoneRingtone.length * 2,
		                     ()=>
		                     {
			PlayDexterAfterKnowWhoIs();
			// Switching to InCall here makes AOnGUI start drawing the panel.
			_currentState = State.InCall;

			(ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter) as CameraDexterBehaviour).DisableMovement();

			// Slides the panel in over 0.6 seconds. Example: on a 1024-pixel screen with a
			// 400-pixel texture the target is 256 + 200 = 456, so the panel's left edge ends at x
			// = 568.
			ATween.FloatTo(_posXProtoCall, AScreen.width * 0.25f + _textureProtoCall.width * 0.5f, 0.6f, ATweenEase.CubicOut, 0, (valueTween) => 
			               {
				_posXProtoCall = valueTween;
			});

		});
	}

	#region Dexter VOs on Call

	/// <summary>
	/// Returns the length of the clip it played.
	/// </summary>
	private float PlayDexterVOsPhoneRingingGeneric()
	{
		AudioClip VO = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsPhoneRingingGeneric));
		SoundManager.PlaySound(VO, SoundLayer.DexterImportant);

		return VO.length;
	}

	/// <summary>
	/// Only exact matches for "Police Station" and "Debra" are checked; any other caller name gets
	/// the Angel lines.
	/// </summary>
	private void PlayDexterAfterKnowWhoIs()
	{
		AudioClip VO;

		if (_callerName == "Police Station")
		{
			VO = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsPhoneRingingPolice));
		}
		else if (_callerName == "Debra")
		{
			VO = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsPhoneRingingDeb));
		}
		else
		{
			VO = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsPhoneRingingAngel));
		}

		SoundManager.PlaySound(VO, SoundLayer.DexterImportant);
	}

	private void PlayDexterAsweringCall()
	{
		// The station gets the generic answer lines, since none are specific to it.
		if (_callerName == "Police Station")
		{
			AudioClip VO = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsPhoneAnswerGeneric));
			SoundManager.PlaySound(VO, SoundLayer.DexterImportant);
		}
		else if (_callerName == "Debra")
		{
			AudioClip VO = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsPhoneAnswerDeb));
			SoundManager.PlaySound(VO, SoundLayer.DexterImportant);
		}
		else
		{
			AudioClip VO = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsPhoneAnswerAngel));
			SoundManager.PlaySound(VO, SoundLayer.DexterImportant);
		}
	}

	private float FinishCall()
	{
		AudioClip VO = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsPhoneNewCase));
		SoundManager.PlaySound(VO, SoundLayer.DexterImportant);

		return VO.length;
	}

	/// <summary>
	/// Called on both accept and cancel. It stops the ringtone replay timer and clears any Dexter
	/// speech that is playing or queued.
	/// </summary>
	private void StopRingTone()
	{
		_ringToneTimer.Stop();
		SoundManager.StopDexterSpechAndClearSpechList();
	}


	#endregion

	#region Debugging

	// debug - player can see the main informations of current case
	private void DrawDebugCaseInfo()
	{
		// Builds a multi-line summary of the current GameModel and draws it in a box at the left,
		// with 10 pixels of padding around the text.
		string 	infoCase 		= string.Empty;

		infoCase 	+= "CurrentState = " + GameModel.Instance.currentGameState.ToString() + "\n";
		infoCase 	+= "Location = " + GameModel.Instance.currentGameLocation.ToString() + "\n";

		if (GameModel.Instance.crimeSceneModelData != null)
		{
			infoCase 	+= "CrimeScene Collected Clues = " + GameModel.Instance.crimeSceneModelData.listCollectedClues.Count + "\n";
		}

		if (GameModel.Instance.suspectLocationModelData != null)
		{
			infoCase 	+= "SuspectLocation Collected Evidences = " + GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject.Count + "\n";
		}

		infoCase 	+= "Unlocked Weapons = " + GameModel.Instance.listUnlockedWeapons.Count + "\n\n";

		infoCase 	+= "Case ID: " + GameModel.Instance.currentCase.caseID + " \n";
		infoCase 	+= "Case Difficulty: " + GameModel.Instance.currentCase.difficulty + " \n";
		infoCase 	+= "Case Killer Name: " + GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerLastName + " \n";
		infoCase 	+= "Case Number Of Clue/Evidences: " + GameModel.Instance.currentCase.totalCluesEvidences + " \n";
		infoCase 	+= "Case Number Of Guards: " + GameModel.Instance.currentCase.numberOfGuards + " \n";
		infoCase 	+= "Case Number Of Cops: " + GameModel.Instance.currentCase.listOfCops.Count + " ( ";
		for (int i = 0; i < GameModel.Instance.currentCase.listOfCops.Count; i++)
		{
			if (i > 0)
			{
				infoCase += ", ";
			}
			infoCase += GameModel.Instance.currentCase.listOfCops[i].ToString() + " ";
		}
		infoCase += ")\n\n";

		infoCase 	+= "Location CrimeScene: " + GameModel.Instance.currentCase.crimeSceneLocationType + " \n";
		infoCase 	+= "Location Suspect: " + GameModel.Instance.currentCase.suspectLocationType + " \n";
		infoCase 	+= "Location KillRoom: " + GameModel.Instance.currentCase.killRoomType + " \n";
		infoCase 	+= "Location StalkLocation: " + GameModel.Instance.currentCase.stalkLocationType + " \n\n";
		
		Vector2 infoSize = _styleTopText.CalcSize(new GUIContent(infoCase));

		GUI.Box(new Rect(0, AScreen.height * 0.5f - 210, infoSize.x + 20, infoSize.y + 20), String.Empty);
		GUI.Label(new Rect(10f, AScreen.height * 0.5f - 200, infoSize.x, infoSize.y), infoCase, _styleTopText);
	}

	#endregion

	#region Draw/Build call GUI

	/// <summary>
	/// Every x position is measured from AScreen.width - _posXProtoCall, so the whole panel moves
	/// with the tween. Y positions are fixed pixel offsets from the middle of the screen.
	/// </summary>
	private void DrawCall()
	{
		_leftBorder = AScreen.width - _posXProtoCall + 58;
		_upperBorder = AScreen.halfHeight - 105;

		_caseExplanationRect = new Rect(_leftBorder, _upperBorder, _rightBorder, _bottomBorder);

		AGUI.DrawTexture(new Rect(AScreen.width - _posXProtoCall, AScreen.height * 0.5f - _textureProtoCall.height * 0.5f, _textureProtoCall.width, _textureProtoCall.height), _textureProtoCall);

		AGUI.TextButton(new Rect(AScreen.width - _posXProtoCall - _callerNameSize.x * 0.5f + _callerNamePivot, AScreen.height * 0.5f - _callerNameSize.y * 0.5f - 189, _callerNameSize.x, _callerNameSize.y), _callerName, _notificationMessageStyle);
		
		if (_currentCallState == CallState.AcceptCall) {
			AGUI.TextButton(new Rect(AScreen.width - _posXProtoCall - _callingSize.x * 0.5f + _callerNamePivot, AScreen.height * 0.5f - _callingSize.y * 0.5f - 152, _callingSize.x, _callingSize.y), _calling, _notificationMessageStyle);
			AGUI.TextButton(new Rect(AScreen.width - _posXProtoCall - _acceptSize.x * 0.5f + _phoneCenterPivot, AScreen.height * 0.5f - _acceptSize.y * 0.5f - 54, _acceptSize.x, _acceptSize.y), _accept, _notificationMessageStyle);
		} else if (_currentCallState == CallState.ExplanationCall) {
			AGUI.TextButton(_caseExplanationRect, _explanation, _notificationMessageStyle);
		}

		// Buttons only work while the panel is not sliding out, so presses during the exit tween
		// cannot start a second finish or cancel.
		if (_currentState != State.FinishingCall)
		{
			// The first press on the left button moves to the explanation, stops the ringtone and
			// plays the answer line. The second press plays a new-case line and starts the
			// slide-out.
			if (AGUI.Button(new Rect(AScreen.width - _posXProtoCall + 34, AScreen.height * 0.5f + 227, 105, 70)))
			{
				if (_currentCallState == CallState.AcceptCall)
				{
					_currentCallState = CallState.ExplanationCall;
					StopRingTone();

					PlayDexterAsweringCall();

				}
				else // explanation call
				{
					FinishCall();
					// Restarting the traveling timer here keeps a traveling line from playing over
					// the new-case line.
					_lastTravelingVOTime = Time.time;

					_currentState = State.FinishingCall;
					ATween.FloatTo(_posXProtoCall, 0f, 0.6f, ATweenEase.CubicIn, 0f, (valueTween) => 
					               {
						_posXProtoCall = valueTween;
					}).onFinished += ()=>
					{
						_currentState = State.None;
						_currentCallState = CallState.AcceptCall;

						if (OnCallFinished != null)
						{
							OnCallFinished();
						}

						string [] mytasks = {
							"Another murder in Miami. Can't say I'm surprised.", 
							"There was a grizzly murder committed and I was called to the crime scene to help investigate.", 
							"The station called me to examine a murder.", 
							"I was called to examine a crime scene.  A murder was committed. there is no suspect yet.",
							"One dead body, a messy crime, and no suspect. Typical day at the office." 
						};
						GameModel.Instance.SetCurrentTask(AUtilities.GetRandom<string>(mytasks));

						GameAlerts.ShowAlert("You should go to the crime scene; the car GPS can get you there quickly.");
						
					};
				}
			}

			// The right button cancels the call. It raises OnCallCancelled right away, before the
			// slide-out, and plays no new-case line and sets no task.
			if (AGUI.Button(new Rect(AScreen.width - _posXProtoCall + 216, AScreen.height * 0.5f + 227, 105, 70)))
			{
				// cancel call

				StopRingTone();

				// Range(0, 101) gives 0 to 100, and 50 of those 101 values are above 50, so the
				// warning shows on just under half of cancels.
				int randResult = UnityEngine.Random.Range(0, 101);
				if (randResult > 50)
				{
					GameAlerts.ShowAlert("They're going to keep calling.  You'll have to go to the crime scene eventually.", false, 3f);
				}

				if (OnCallCancelled != null)
				{
					OnCallCancelled();
				}

				_currentState = State.FinishingCall;
				ATween.FloatTo(_posXProtoCall, 0f, 0.6f, ATweenEase.CubicIn, 0f, (valueTween) => 
				               {
					_posXProtoCall = valueTween;
				}).onFinished += ()=>
				{
					_currentState = State.None;
					_currentCallState = CallState.AcceptCall;
					
				};
			}
		}
	}

	#endregion

	#endregion
}
