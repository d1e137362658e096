/*
 * Shows the crime-scene analysis wheel and reports the result of each analysis action.
 * ShowAnalyzeAction stores the object being inspected and opens the wheel, and AOnGUI draws it
 * each frame with five action buttons and a close button. ConfirmCollectOfClue compares the chosen
 * action with the object's placed clue. A correct clue not yet collected closes the wheel and
 * raises OnFoundClue; a wrong action or a repeat gets an alert and a voice line instead.
 * FoundClueOnObject and FoundAllClues read GameModel to report progress.
 */
using System;
using UnityEngine;

public class HUDCrimeScene : ABehaviour<HudBehaviour>
{	
	/// <summary>
	/// Called when there's a possible found Clue on current Check Point
	/// </summary>
	public 		event Action<Clue> 	OnFoundClue;
	/// <summary>
	/// Raised by HideAnalyzeClue whenever the wheel closes: on the close button, a new clue, or a
	/// repeated clue.
	/// </summary>
	public 		event Action 		OnHideAnalyzeActions;

	private		GUIStyle			_textGuiStyle;

	private 	AStyle 				_analyzeWheelCloseBtn;
	private 	AStyle 				_balisticsBtn;
	private 	AStyle 				_pictureBtn;
	private 	AStyle 				_dusterBtn;
	private 	AStyle 				_dnaBtn;
	private 	AStyle 				_pickUpBtn;

	private 	AImage.FromAtlas 	_textureWheelAnalyzeClues;
	private 	Texture2D 			_texBackFoundClue;
	private 	Texture2D 			_texNotFoundClue;
	private 	Texture2D 			_texFoundAllClues;

	private 	Rect 				_analyzeWheelCloseBtnRect;
	private 	Rect 				_balisticsBtnRect;
	private 	Rect 				_pictureBtnRect;
	private 	Rect 				_dusterBtnRect;
	private 	Rect 				_dnaBtnRect;
	private 	Rect 				_pickUpBtnRect;

	private 	GUIStyle 			_styleTextNumberOfCollectedClues;

	/// <summary>
	/// Each reporting method clears both flags and stops _timerFoundClue if it is set.
	/// </summary>
	private		bool				_isFoundClue;
	private		bool				_isNotFoundClue;
	private		bool				_isFoundAllClues;
	private		ATimerNodule		_timerFoundClue;

	/// <summary>
	/// True from ShowAnalyzeAction until HideAnalyzeClue. It is the only gate on drawing the wheel
	/// and is exposed read-only.
	/// </summary>
	private		bool				_isAnalysingClues;
	public		bool				isAnalysingClues
	{
		get
		{
			return _isAnalysingClues;
		}
	}
	
	/// <summary>
	/// Each action button casts this to CrimeSceneObject, so the object given to ShowAnalyzeAction
	/// must be one or the cast throws InvalidCastException.
	/// </summary>
	private 	InteractiveObject 	_currentInteractiveObject;

	#region VOs VARIABLES

		private 	string[] 				_VOsInvestigateCrime = 
		{
			"Audio/VOs/104/Every crime scene has an answer",
			"Audio/VOs/104/I have to act fast",
			"Audio/VOs/104/Looks like an execution",
			"Audio/VOs/104/The place is a mess"
		};
		
		private		string[]				_VOsFoundClueSpatter = 
		{
			"Audio/VOs/107/Hmm, this blood spatter could tell me everything"
		};
		
		private 	string[]				_VOsFoundNothing = 
		{
			"Audio/VOs/408/I'm not sure that accomplished anything",
			"Audio/VOs/408/I'm not sure why I did that",
			"Audio/VOs/408/If at first you don't succeed",
			"Audio/VOs/408/Maybe I should try something else",
			"Audio/VOs/408/That's never going to work"
		};

		private 	string[]				_VOsFoundAllClues = 
		{
			"Audio/VOs/108/I need to get to the station",
			"Audio/VOs/108/The clues should be enough for me"
		};

	#endregion

	/// <summary>
	/// The button rects are fixed positions in the wheel group's own coordinates, which include a
	/// 150-pixel margin around the wheel texture.
	/// </summary>
	public override void AInitialize()
	{
		base.AInitialize();

		var atlasInGame = ADataManager.GetTexture("Atlas/HUDInGame_01");
		_textureWheelAnalyzeClues = ADataManager.GetAImageFromAtlas(atlasInGame, "inspect_menu");

		_analyzeWheelCloseBtn							= new AStyle();
		_analyzeWheelCloseBtn.textureNormal 			= ADataManager.GetAImageFromAtlas(atlasInGame, "btn_cancel");
		_analyzeWheelCloseBtn.textureDown 				= ADataManager.GetAImageFromAtlas(atlasInGame, "btn_cancel_selected");
		_analyzeWheelCloseBtnRect 						= new Rect(288f, 280f, _analyzeWheelCloseBtn.textureNormal.width, _analyzeWheelCloseBtn.textureNormal.height);

		_balisticsBtn									= new AStyle();
		_balisticsBtn.textureNormal 					= ADataManager.GetAImageFromAtlas(atlasInGame, "btn_ballistics");
		_balisticsBtn.textureDown 						= ADataManager.GetAImageFromAtlas(atlasInGame, "btn_ballistics_selected");
		_balisticsBtnRect 								= new Rect(448f, 374f, _balisticsBtn.textureNormal.width, _balisticsBtn.textureNormal.height);

		_pictureBtn										= new AStyle();
		_pictureBtn.textureNormal 						= ADataManager.GetAImageFromAtlas(atlasInGame, "btn_camera");
		_pictureBtn.textureDown 						= ADataManager.GetAImageFromAtlas(atlasInGame, "btn_camera_selected");
		_pictureBtnRect 								= new Rect(450f, 187f, _pictureBtn.textureNormal.width, _pictureBtn.textureNormal.height);

		_dusterBtn										= new AStyle();
		_dusterBtn.textureNormal 						= ADataManager.GetAImageFromAtlas(atlasInGame, "btn_duster");
		_dusterBtn.textureDown 							= ADataManager.GetAImageFromAtlas(atlasInGame, "btn_duster_selected");
		_dusterBtnRect 									= new Rect(285f, 91f, _dusterBtn.textureNormal.width, _dusterBtn.textureNormal.height);

		_dnaBtn											= new AStyle();
		_dnaBtn.textureNormal 							= ADataManager.GetAImageFromAtlas(atlasInGame, "btn_dna");
		_dnaBtn.textureDown 							= ADataManager.GetAImageFromAtlas(atlasInGame, "btn_dna_selected");
		_dnaBtnRect 									= new Rect(117f, 193f, _dnaBtn.textureNormal.width, _dnaBtn.textureNormal.height);

		_pickUpBtn										= new AStyle();
		_pickUpBtn.textureNormal 						= ADataManager.GetAImageFromAtlas(atlasInGame, "btn_pickup");
		_pickUpBtn.textureDown 							= ADataManager.GetAImageFromAtlas(atlasInGame, "btn_pickup_selected");
		_pickUpBtnRect 									= new Rect(127f, 363f, _pickUpBtn.textureNormal.width, _pickUpBtn.textureNormal.height);

		_textGuiStyle									= new GUIStyle();
		_textGuiStyle.font 								= ADataManager.GetFont("Fonts/FuturaStd-Medium");
		_textGuiStyle.normal.textColor 					= Color.black;
		_textGuiStyle.fontStyle 						= FontStyle.Bold;
		_textGuiStyle.alignment 						= TextAnchor.MiddleCenter;


		
		_styleTextNumberOfCollectedClues 				= new GUIStyle();
		_styleTextNumberOfCollectedClues.font 			= ADataManager.GetFont("Fonts/LONDO_32");

		_isAnalysingClues 								= false;

		// Starts the crime-scene music and a random opening line as soon as this HUD initializes.
		SoundManager.PlaySound(ADataManager.GetAudio("Audio/Music/CrimeScene"), SoundLayer.BackgroundMusic);

		// play VO that Dexter starting investigating
		AudioClip cenaVO = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsInvestigateCrime));
		SoundManager.PlaySound(cenaVO, SoundLayer.DexterExposable);
	}

	public override void AOnGUI()
	{
		base.AOnGUI();

		DrawActionAnalyze();
	}

	private void DrawActionAnalyze()
	{
		if (_isAnalysingClues)
		{
			// Centres a container that is the wheel texture plus 150 pixels on every side.
			// Example: on a 1024-pixel screen with a 400-pixel wheel, x = 512 - 350 = 162 and the
			// width is 700.
			Vector2 analyzeInitPos = new Vector2(AScreen.width * 0.5f - (_textureWheelAnalyzeClues.width * 0.5f + 150), AScreen.height * 0.5f - (_textureWheelAnalyzeClues.height * 0.5f + 150));
			Rect container = new Rect(analyzeInitPos.x, analyzeInitPos.y, _textureWheelAnalyzeClues.width + 300, _textureWheelAnalyzeClues.height + 300);
			
			AGUI.BeginGroup(container);
			
			// The wheel is drawn at (150, 150) inside the group, so buttons and labels can sit
			// past its edges and still stay inside the group.
			AGUI.DrawTexture(new Rect(150f, 150f, _textureWheelAnalyzeClues.width, _textureWheelAnalyzeClues.height), _textureWheelAnalyzeClues);
			
			if (AGUI.Button(_analyzeWheelCloseBtnRect, _analyzeWheelCloseBtn))
			{
				HideAnalyzeClue();
			}
			
			
			
			
			
			// Each label is drawn just before its button.
			GUI.Label(new Rect(200f, 324f, 100f, 100f), "Pickup\nItem", _textGuiStyle);
			if (AGUI.Button(_pickUpBtnRect, _pickUpBtn))
			{
				ConfirmCollectOfClue(ActionType.Pickup, (CrimeSceneObject) _currentInteractiveObject);
			}
			
			
			GUI.Label(new Rect(197f, 238f, 100f, 100f), "Collect\nDNA", _textGuiStyle);
			if (AGUI.Button(_dnaBtnRect, _dnaBtn))
			{
				ConfirmCollectOfClue(ActionType.DNA, (CrimeSceneObject) _currentInteractiveObject);
			}
			
			
			
			GUI.Label(new Rect(278f, 175f, 100f, 100f), "Take\nFingerprints", _textGuiStyle);
			if (AGUI.Button(_dusterBtnRect, _dusterBtn))
			{
				ConfirmCollectOfClue(ActionType.UseDuster, (CrimeSceneObject) _currentInteractiveObject);
			}
			
			
			
			GUI.Label(new Rect(361f, 236f, 100f, 100f), "Take\nPictures", _textGuiStyle);
			if (AGUI.Button(_pictureBtnRect, _pictureBtn))
			{
				ConfirmCollectOfClue(ActionType.TakePicture, (CrimeSceneObject) _currentInteractiveObject);
			}
			
			
			
			GUI.Label(new Rect(358f, 324f, 100f, 100f), "Take\nBallistics", _textGuiStyle);
			if (AGUI.Button(_balisticsBtnRect, _balisticsBtn))
			{
				ConfirmCollectOfClue(ActionType.Ballistics, (CrimeSceneObject) _currentInteractiveObject);
			}
			
			AGUI.EndGroup();
		}
	}

	/// <summary>
	/// Replaces any earlier target, so the wheel always acts on the most recently shown object.
	/// </summary>
	public void ShowAnalyzeAction(InteractiveObject interactiveObject)
	{
		_isAnalysingClues = true;

		_currentInteractiveObject = interactiveObject;
	}
	
	public void HideAnalyzeClue()
	{
		_isAnalysingClues = false;

		if (OnHideAnalyzeActions != null)
		{
			OnHideAnalyzeActions();
		}
	}
	
	/// <summary>
	/// Duplicates are found by clue type, not by reference: if any collected clue has the same
	/// type, the clue counts as already found. For a new clue, this method plays the voice line,
	/// closes the wheel and raises OnFoundClue; it does not add the clue to the collected list
	/// itself.
	/// </summary>
	private void ConfirmCollectOfClue(ActionType actionType, CrimeSceneObject crimeObject)
	{
		bool rightActionOnClue = false;
		if (actionType == crimeObject.placedClue.actionType)
		{
			rightActionOnClue = true;
		}

		if (rightActionOnClue)
		{
			bool isNewClue = true;
			foreach (Clue c in GameModel.Instance.crimeSceneModelData.listCollectedClues)
			{
				if (crimeObject.placedClue.type == c.type)
				{
					isNewClue = false;
					break;
				}
			}

			if (isNewClue)
			{
				PlayFoundClueVO(crimeObject.objectType);

				HideAnalyzeClue();

				if (OnFoundClue != null)
				{
					OnFoundClue(crimeObject.placedClue);
				}
			}
			else
			{
				ClueAlreadyFound(crimeObject.placedClue.name);
				HideAnalyzeClue();
			}
		}
		else
		{
			// On a wrong action the wheel stays open so the player can try another tool.
			NotFoundClueOnObject(actionType);
		}
	}

	/// <summary>
	/// Reports the last entry of listCollectedClues as the new find, so it must run after the clue
	/// is added; on an empty list the index -1 throws. The "00" format pads counts, so 3 of 12
	/// becomes "03 out of 12".
	/// </summary>
	public void FoundClueOnObject()
	{
		if (_timerFoundClue != null)
		{
			_isNotFoundClue = false;
			_isFoundClue = false;
			_timerFoundClue.Stop();
		}

		string found = GameModel.Instance.crimeSceneModelData.listCollectedClues.Count.ToString("00") + " out of " + GameModel.Instance.currentCase.totalCluesEvidences.ToString("00");
		GameAlerts.ShowAlert("Found " + GameModel.Instance.crimeSceneModelData.listCollectedClues[GameModel.Instance.crimeSceneModelData.listCollectedClues.Count - 1].name + " : " + found, false);
	}
	
	public void ClueAlreadyFound(string clueName)
	{
		if (_timerFoundClue != null)
		{
			_isNotFoundClue = false;
			_isFoundClue = false;
			_timerFoundClue.Stop();
		}

		GameAlerts.ShowAlert("The " + clueName + " had already been found here.", false);

		PlayFoundNothingVO();
	}

	public void NotFoundClueOnObject(ActionType actionType)
	{
		if (_timerFoundClue != null)
		{
			_isNotFoundClue = false;
			_isFoundClue = false;
			_timerFoundClue.Stop();
		}

		GameAlerts.ShowAlert("Hmm, can't do that here. Try something else.", false);

		// track Perfect Crime Scene Mistake
		GameModel.Instance.RegisterPerfectCrimeSceneFail();

		PlayFoundNothingVO();
	}
	
	/// <summary>
	/// Sets the current task and shows an alert with the same text, then plays a closing line.
	/// </summary>
	public void FoundAllClues()
	{
		if (_timerFoundClue != null)
		{
			_isNotFoundClue = false;
			_isFoundClue = false;
			_timerFoundClue.Stop();
		}

		GameModel.Instance.SetCurrentTask("All of the clues here have been found. Now go to the lab to analyze the evidence.");
		GameAlerts.ShowAlert("All of the clues here have been found. Now go to the lab to analyze the evidence.", false);

		PlayAllCluesFoundSound();
	}

	private void PlayFoundClueVO(CrimeSceneObjectType clueType)
	{
		// Only BloodSplatter has a line, so other object types play nothing when a clue is found.
		switch (clueType)
		{
			case CrimeSceneObjectType.BloodSplatter:
			{
				AudioClip cenaVO = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsFoundClueSpatter));
				SoundManager.PlaySound(cenaVO, SoundLayer.DexterExposable);
			}
				break;
		}
	}

	private void PlayFoundNothingVO()
	{
		AudioClip cenaVO = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsFoundNothing));
		SoundManager.PlaySound(cenaVO, SoundLayer.DexterExposable);
	}

	private void PlayAllCluesFoundSound()
	{
		AudioClip allClues = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsFoundAllClues));
		SoundManager.PlaySound(allClues, SoundLayer.DexterExposable);
	}
}
