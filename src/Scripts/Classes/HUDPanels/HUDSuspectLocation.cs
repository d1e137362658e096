/*
 * Runs the HUD for investigating a suspect's location. AInitialize loads an analyze wheel with
 * five tool buttons plus a cancel button, and starts the music and a random intro voice-over.
 * ShowAnalyzeAction opens the wheel for an object, and AOnGUI draws it on each pass while it is
 * open. A tool press goes to ConfirmCollectOfEvidence, which compares the tool with the object's
 * required actionType. A match on an object not yet collected closes the wheel and raises
 * OnFoundEvidenceObject. A match on an object already collected shows an alert, plays a voice-over
 * and closes the wheel. A mismatch shows an alert, records a failed attempt and plays a
 * voice-over. Outside code calls FoundEvidenceOnObject and FoundAllEvidences to show progress
 * alerts.
 */
using UnityEngine;
using System;

public class HUDSuspectLocation : ABehaviour<HudBehaviour> 
{
	
	GUIStyle _textGuiStyle;
	
	/// <summary>
	/// Raised with the object when the right tool is used on evidence not yet in the collected
	/// list; the list itself is not updated here.
	/// </summary>
	public event Action<SuspectLocationObject> OnFoundEvidenceObject;
	/// <summary>
	/// Raised whenever HideAnalyze closes the wheel, whether by cancel or after a tool is resolved.
	/// </summary>
	public event Action OnHideAnalyzeActions;
	
	//Button. Text Styles.
	AStyle _analyzeWheelCloseBtn;
	AStyle _balisticsBtn;
	AStyle _pictureBtn;
	AStyle _dusterBtn;
	AStyle _dnaBtn;
	AStyle _pickUpBtn;
	
	//Textures
	AImage.FromAtlas _textureWheelAnalyzeEvidences;
	Texture2D _texBackFoundEvidence;
	Texture2D _texNotFoundEvidence;
	Texture2D _texFoundAllEvidences;
	
	//Rects
	Rect _analyzeWheelCloseBtnRect;
	/// <summary>
	/// These positions are relative to the wheel group opened in DrawActionAnalyze, not to the
	/// screen.
	/// </summary>
	Rect _balisticsBtnRect;
	Rect _pictureBtnRect;
	Rect _dusterBtnRect;
	Rect _dnaBtnRect;
	Rect _pickUpBtnRect;
	
	//Text Styles
	GUIStyle _styleTextNumberOfCollectedEvidences;
	
	//States
	bool _isFoundEvidence;
	bool _isNotFoundEvidence;
	bool _isFoundAllEvidences;
	
	/// <summary>
	/// Gates all wheel drawing; set only by ShowAnalyzeAction and cleared only by HideAnalyze.
	/// </summary>
	bool _isAnalysingEvidences;
	ATimerNodule _timerFoundEvidence;
	/// <summary>
	/// Must hold a SuspectLocationObject, because every tool button casts it to that type, and any
	/// other InteractiveObject subtype throws InvalidCastException.
	/// </summary>
	InteractiveObject _currentInteractiveObject;
	
	
	//Voiceovers
	string[] _VOsInvestigateSuspect = new string[]{
		"Audio/VOs/206/I pretend to work for Miami",
		"Audio/VOs/206/I do what I must and the only reason",
		"Audio/VOs/206/The Code of Harry says that we have to be sure",
		"Audio/VOs/206/I have to be careful"
	};
	
	/// <summary>
	/// Played through PlayFoundNothingVO after a wrong tool, or after a tool is used on evidence
	/// already collected.
	/// </summary>
	string[] _VOsFoundNothing = new string[]{
		"Audio/VOs/408/I'm not sure that accomplished anything",
		"Audio/VOs/408/I'm not sure why I did that",
		"Audio/VOs/408/If at first you don't succeed",
		"Audio/VOs/408/Maybe I should try something else",
		"Audio/VOs/408/That's never going to work"
	};
	
	
	
	public HUDSuspectLocation()
	{
		
	}
	
	public bool isAnalysingEvidences
	{
		get
		{
			return _isAnalysingEvidences;
		}
	}
	
	public override void AInitialize()
	{
		
		base.AInitialize();
		
		Texture2D textureAtlas = ADataManager.GetTexture("Atlas/HUDInGame_01", true);
		
		//Text styles
		_styleTextNumberOfCollectedEvidences = new GUIStyle();
		_styleTextNumberOfCollectedEvidences.font = ADataManager.GetFont("Fonts/LONDO_32", true);
		
		
		//Textures
		_textureWheelAnalyzeEvidences = ADataManager.GetAImageFromAtlas(textureAtlas, "inspect_menu");
		
		//Close analyze menu (Cancel action btn)
		_analyzeWheelCloseBtn = new AStyle();
		_analyzeWheelCloseBtn.textureNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_cancel");
		_analyzeWheelCloseBtn.textureDown = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_cancel_selected");
		_analyzeWheelCloseBtnRect = new Rect(288f, 280f, _analyzeWheelCloseBtn.textureNormal.width, _analyzeWheelCloseBtn.textureNormal.height);
		
		//Ballistics button
		_balisticsBtn = new AStyle();
		_balisticsBtn.textureNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_ballistics");
		_balisticsBtn.textureDown = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_ballistics_selected");
		_balisticsBtnRect = new Rect(448f, 374f, _balisticsBtn.textureNormal.width, _balisticsBtn.textureNormal.height);
		
		//Picture button
		_pictureBtn = new AStyle();
		_pictureBtn.textureNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_camera");
		_pictureBtn.textureDown = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_camera_selected");
		_pictureBtnRect = new Rect(450f, 187f, _pictureBtn.textureNormal.width, _pictureBtn.textureNormal.height);
		
		//Duster button
		_dusterBtn = new AStyle();
		_dusterBtn.textureNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_duster");
		_dusterBtn.textureDown = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_duster_selected");
		_dusterBtnRect = new Rect(285f, 91f, _dusterBtn.textureNormal.width, _dusterBtn.textureNormal.height);
		
		//DNA button
		_dnaBtn = new AStyle();
		_dnaBtn.textureNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_dna");
		_dnaBtn.textureDown = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_dna_selected");
		_dnaBtnRect = new Rect(117f, 193f, _dnaBtn.textureNormal.width, _dnaBtn.textureNormal.height);
		
		//Pickup button
		_pickUpBtn = new AStyle();
		_pickUpBtn.textureNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_pickup");
		_pickUpBtn.textureDown = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_pickup_selected");
		_pickUpBtnRect = new Rect(127f, 363f, _pickUpBtn.textureNormal.width, _pickUpBtn.textureNormal.height);
		
		
		//Prepare text style for wheel buttons
		_textGuiStyle = new GUIStyle();
		_textGuiStyle.font = ADataManager.GetFont("Fonts/FuturaStd-Medium", true);
		_textGuiStyle.normal.textColor = Color.black;
		_textGuiStyle.fontStyle = FontStyle.Bold;
		_textGuiStyle.alignment = TextAnchor.MiddleCenter;
		
		
		//UI
		_isAnalysingEvidences = false;
		
		//Play music
		SoundManager.PlaySound(ADataManager.GetAudio("Audio/Music/SuspectLocation", true), SoundLayer.BackgroundMusic);
		
		//Play VO
		AudioClip VOInvestigateSuspect = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsInvestigateSuspect), true);
		SoundManager.PlaySound(VOInvestigateSuspect, SoundLayer.DexterExposable);
		
		
	}
	
	public override void AOnGUI()
	{
		base.AOnGUI();
		
		//Found all evidence
		if(_isFoundAllEvidences)
		{
			GUI.DrawTexture(new Rect(AScreen.width * .5f - _texFoundAllEvidences.width * .5f, AScreen.height * .5f - 250, _texFoundAllEvidences.width, _texFoundAllEvidences.height), _texFoundAllEvidences);
		}
		
		//We must Analyze
		DrawActionAnalyze();
		
	}
	
	private void DrawActionAnalyze()
	{
		if(_isAnalysingEvidences)
		{
			// The group is the wheel texture padded by 150 px on every side and centered: on a
			// 1024x768 screen with a 300x300 wheel, x = 512 - (150 + 150) = 212 and the width is
			// 600, so it spans 212 to 812.
			Vector2 posAnalyzeWheelParent = new Vector2(AScreen.width * .5f - (_textureWheelAnalyzeEvidences.width * .5f + 150), AScreen.height * .5f - (_textureWheelAnalyzeEvidences.height * .5f + 150));
			
			Rect wheelRect = new Rect(posAnalyzeWheelParent.x, posAnalyzeWheelParent.y, _textureWheelAnalyzeEvidences.width + 300, _textureWheelAnalyzeEvidences.height + 300);
			// Offsets the wheel art by the 150 px padding so it sits centered inside the group.
			AGUI.BeginGroup(wheelRect);
			
			//Textures
			AGUI.DrawTexture(new Rect(150, 150, _textureWheelAnalyzeEvidences.width, _textureWheelAnalyzeEvidences.height), _textureWheelAnalyzeEvidences);
			
			//Buttons
			if(AGUI.Button(_analyzeWheelCloseBtnRect, _analyzeWheelCloseBtn))
			{
				HideAnalyze();
			}
			
			//Labels
			GUI.Label(new Rect(200, 324, 100, 100), "Pickup\nItem", _textGuiStyle);
			if(AGUI.Button(_pickUpBtnRect, _pickUpBtn))
			{
				ConfirmCollectOfEvidence(ActionType.Pickup, (SuspectLocationObject)_currentInteractiveObject);
			}
			
			GUI.Label(new Rect(197, 238, 100, 100), "Collect\nDNA", _textGuiStyle);
			if(AGUI.Button(_dnaBtnRect, _dnaBtn))
			{
				ConfirmCollectOfEvidence(ActionType.DNA, (SuspectLocationObject)_currentInteractiveObject);
			}
			
			
			GUI.Label(new Rect(278, 175, 100, 100), "Take\nFingerprints", _textGuiStyle);
			if(AGUI.Button(_dusterBtnRect, _dusterBtn))
			{
				ConfirmCollectOfEvidence(ActionType.UseDuster, (SuspectLocationObject)_currentInteractiveObject);
			}
			
			
			GUI.Label(new Rect(361, 236, 100, 100), "Take\nPictures", _textGuiStyle);
			if(AGUI.Button(_pictureBtnRect, _pictureBtn))
			{
				ConfirmCollectOfEvidence(ActionType.TakePicture, (SuspectLocationObject)_currentInteractiveObject);
			}
			
			
			GUI.Label(new Rect(358, 324, 100, 100), "Take\nBallistics", _textGuiStyle);
			if(AGUI.Button(_balisticsBtnRect, _balisticsBtn))
			{
				ConfirmCollectOfEvidence(ActionType.Ballistics, (SuspectLocationObject)_currentInteractiveObject);
			}
			
			AGUI.EndGroup();
			
			
		}
		
	}
	
	private void ConfirmCollectOfEvidence(ActionType actionType, SuspectLocationObject suspectLocationObject)
	{
		// The wheel stays open on a mismatch, so the player can try another tool on the same
		// object.
		if(actionType == suspectLocationObject.actionType)
		{
			//Evidence Object validate
			if(!GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject.Contains(suspectLocationObject))
			{
				//Hide analyze actions
				HideAnalyze();
				
				//Send Evidence Object
				if(OnFoundEvidenceObject != null)
				{
					OnFoundEvidenceObject(suspectLocationObject);
				}
				
			}
			else
			{
				EvidenceAlreadyFound(suspectLocationObject.objectName);
				HideAnalyze();
				
			}
			
		}
		else
		{
			NotFoundEvidenceOnObject(actionType);
			
			
		}
		
	}
	
	public void ShowAnalyzeAction(InteractiveObject interactiveObject)
	{
		_isAnalysingEvidences = true;
		_currentInteractiveObject = interactiveObject;
		
	}
	
	public void HideAnalyze()
	{
		_isAnalysingEvidences = false;
		if(OnHideAnalyzeActions != null)
		{
			OnHideAnalyzeActions();
		}
	}
	
	public void FoundEvidenceOnObject()
	{
		// The same timer reset opens each alert method, clearing both flags before a new alert is
		// shown.
		if(_timerFoundEvidence != null)
		{
			_isNotFoundEvidence = false;
			_isFoundEvidence = false;
			_timerFoundEvidence.Stop();
		}
		
		// The "00" format pads to two digits, so 3 collected of 10 reads "03 out of 10"; the count
		// is read at call time.
		string numberOfCollectedEvidences = GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject.Count.ToString("00") + " out of " + GameModel.Instance.currentCase.totalCluesEvidences.ToString("00");
		GameAlerts.ShowAlert("Evidence found: " + numberOfCollectedEvidences, false);
		
	}
	
	public void NotFoundEvidenceOnObject(ActionType actionType)
	{
		if(_timerFoundEvidence != null)
		{
			_isNotFoundEvidence = false;
			_isFoundEvidence = false;
			_timerFoundEvidence.Stop();
		}
		
		GameAlerts.ShowAlert("Hmm, can't do that here. Try something else.", false);
		
		//Save suspect perfect fail
		GameModel.Instance.RegisterPerfectSuspectLocationFail();
		
		//Play VO
		PlayFoundNothingVO();
		
	}
	
	public void EvidenceAlreadyFound(string evidenceName)
	{
		if(_timerFoundEvidence != null)
		{
			_isNotFoundEvidence = false;
			_isFoundEvidence = false;
			_timerFoundEvidence.Stop();
		}
		
		GameAlerts.ShowAlert(evidenceName + " has already been collected from there.", false);
		
		//Play VO
		PlayFoundNothingVO();
	}
	
	
	public void FoundAllEvidences()
	{
		if(_timerFoundEvidence != null)
		{
			_isNotFoundEvidence = false;
			_isFoundEvidence = false;
			_timerFoundEvidence.Stop();
		}
		
		
		string evidencesInOrder = string.Empty;
		// Builds a newline-separated list in the order the objects are stored in the collected
		// list.
		foreach(SuspectLocationObject evi in GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject)
		{
			evidencesInOrder = evidencesInOrder + evi.objectName + "\n";
		}
		
		//Set current task
		GameModel.Instance.SetCurrentTask("I found the: \n" + evidencesInOrder);
		
		// The message names the killer using the current case's first and last name.
		GameAlerts.ShowAlert("That is the evidence you need. But you still need to be sure.  Get back to the lab and prove that " + GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerLastName + " is the killer.", false);
		
	}
	
	private void PlayFoundNothingVO()
	{
		AudioClip VONothing = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsFoundNothing), true);
		SoundManager.PlaySound(VONothing, SoundLayer.DexterExposable);
	}
	
	
	
	
	
}
