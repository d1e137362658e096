/*
 * Shows the active-case window: a background, a header, an exit button, three tab buttons and the
 * content of whichever tab is selected. AInitialize must run before AOnGUI, because it loads the
 * styles and atlas images that every draw reads and sets Current Task as the opening tab. Nothing
 * is drawn until the public activated flag is set to true, and the exit button clears it again.
 * The four _activated flags and the button textures are shared state: each tab handler sets
 * exactly one flag and swaps textures so that only the chosen tab shows its selected art.
 */
using UnityEngine;


public class ActiveCaseManager
{
	/// <summary>
	/// Plain and selected textures for each tab; they are kept so the tab handlers can swap them
	/// into each button style's textureNormal.
	/// </summary>
	AImage.FromAtlas _currentTaskBtn, _currentTaskBtnSelected, _cluesFoundBtn, _cluesFoundBtnSelected, _evidenceFoundBtn, _evidenceFoundBtnSelected, _caseInfoBtn, _caseInfoBtnSelected;
	
	string _currentTaskString, _caseInfoString;
	
	Rect _caseDescriptionRect;
	
	AImage.FromAtlas 	_windowBackground, _evidenceBack;
	AStyle _buttonCurrentTask, _buttonCluesFound, _buttonEvidenceFound, _buttonCaseInfo, _buttonExit;
	
	float _leftBorder, _descriptionWidth, _upperBorder, _descriptionHeight;
	
	GUIStyle 	_headerStyle;
	AStyle 		_descriptionStyle;
	
	
	static string	_headerActiveCase = "Active Case";
	
	/// <summary>
	/// At most one of these is true after any handler runs, and AOnGUI draws content only for the
	/// first true flag, in the order current task, case info, clues, evidence.
	/// </summary>
	bool _activatedCurrentTask, _activatedCluesFound, _activatedEvidenceFound, _activatedCaseInfo;
	
	/// <summary>
	/// Public switch for the whole window: AOnGUI returns at once while it is false.
	/// </summary>
	public bool activated;
	
	/// <summary>
	/// Resets the window to closed with Current Task selected, builds the text styles, loads all
	/// button and background images from a single atlas, then computes the description rectangle.
	/// </summary>
	public void AInitialize()
	{
		activated = false;
		
		_activatedCurrentTask = true;
		_activatedCluesFound = false;
		_activatedEvidenceFound = false;
		_activatedCaseInfo = false;
		
		_headerStyle = new GUIStyle();
		_headerStyle.normal.textColor = new Color(0.3f, 0.3f, 0.3f);
		_headerStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoading", true);
		
		_descriptionStyle = new AStyle();
		_descriptionStyle.font = ADataManager.GetFont("Fonts/Conduit_40", true);
		_descriptionStyle.alignment = TextAnchor.UpperLeft;
		_descriptionStyle.wordWrap = true;
		_descriptionStyle.textColor = Color.white;
		
		
		AImage activeCaseAtlas = ADataManager.GetTexture("Atlas/ActiveCase_01");
		
		_windowBackground = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "active_case_bg");
		_evidenceBack = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "evidence_found");
		
		_buttonCurrentTask = new AStyle();
		_currentTaskBtn = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "current_task_btn");
		_currentTaskBtnSelected = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "current_task_btn_selected");
		// Current Task starts as the selected tab, so its normal texture is the selected art from
		// the start; the other tabs begin unselected.
		_buttonCurrentTask.textureNormal = _currentTaskBtnSelected;
		_buttonCurrentTask.textureDown = _currentTaskBtnSelected;
		
		_buttonCluesFound = new AStyle();
		_cluesFoundBtn = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "clues_found_btn");
		_cluesFoundBtnSelected = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "clues_found_btn_selected");
		_buttonCluesFound.textureNormal = _cluesFoundBtn;
		_buttonCluesFound.textureDown = _cluesFoundBtnSelected;
		
		_buttonEvidenceFound = new AStyle();
		_evidenceFoundBtn = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "evidence_found_btn");
		_evidenceFoundBtnSelected = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "evidence_found_btn_selected");
		_buttonEvidenceFound.textureNormal = _evidenceFoundBtn;
		_buttonEvidenceFound.textureDown = _evidenceFoundBtnSelected;
		
		_buttonCaseInfo = new AStyle();
		_caseInfoBtn = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "case_info_btn");
		_caseInfoBtnSelected = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "case_info_btn_selected");
		_buttonCaseInfo.textureNormal = _caseInfoBtn;
		_buttonCaseInfo.textureDown = _caseInfoBtnSelected;
		
		_buttonExit = new AStyle();
		_buttonExit.textureNormal = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_exit_sm");
		_buttonExit.textureDown = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_exit_selected_sm");
		
		GetActiveCaseInfo();
	}
	
	/// <summary>
	/// Places the task and case-info text area relative to screen centre: with halfWidth 512 and
	/// halfHeight 384 the area starts at (353, 229) and is 538 by 390.
	/// </summary>
	public void GetActiveCaseInfo(){
	
	  _leftBorder = AScreen.halfWidth - 159f;
	  _upperBorder = AScreen.halfHeight - 155f;
	  _descriptionWidth = 538f;
	  _descriptionHeight = 390f;
	 
	 	_caseDescriptionRect = new Rect(_leftBorder, _upperBorder, _descriptionWidth, _descriptionHeight);
	}
	
	public float offsetX, offsetY, sizeX, sizeY;
	
	/// <summary>
	/// Draws the frame, header, exit button and tabs on every call, then the content of the
	/// selected tab; each content branch returns so only one tab's content is drawn.
	/// </summary>
	public void AOnGUI()
	{
		if (!activated)
			return;
		
		/*************** DRAWING BG *******************/
		
		AGUI.DrawTexture(new Rect(AScreen.halfWidth - _windowBackground.width * 0.5f, AScreen.halfHeight - _windowBackground.height * 0.5f + 20f, _windowBackground.width, _windowBackground.height - 40f), _windowBackground);
		
		AGUI.Label(new Rect(AScreen.halfWidth - 197f, AScreen.halfHeight - 250f, 500, 200), _headerActiveCase, _headerStyle);
		
		if (AGUI.Button(new Rect(AScreen.halfWidth + 399f, AScreen.halfHeight - 270f, _buttonExit.textureNormal.width, _buttonExit.textureNormal.height), _buttonExit, 60))
		{
			activated = false;
		}
		
		// RepeatButton reports true on every frame it is held, so this block reruns while pressed;
		// it only sets values, so repeating it changes nothing further.
		if (AGUI.RepeatButton(new Rect(AScreen.halfWidth - 440f, AScreen.halfHeight - 200f, _buttonCurrentTask.textureNormal.width, _buttonCurrentTask.textureNormal.height), _buttonCurrentTask))
		{
			_activatedCurrentTask = true;
			_activatedCluesFound = false;
			_activatedEvidenceFound = false;
			_activatedCaseInfo = false;
			_buttonCurrentTask.textureNormal = _currentTaskBtnSelected;
			_buttonCluesFound.textureNormal = _cluesFoundBtn;
			_buttonEvidenceFound.textureNormal = _evidenceFoundBtn;
			_buttonCaseInfo.textureNormal = _caseInfoBtn;
		}
		
		
		// Tabs sit 78 px apart vertically, starting 200 px above screen centre.
		if (AGUI.RepeatButton(new Rect(AScreen.halfWidth - 440f, AScreen.halfHeight - 200f + 78f, _buttonCluesFound.textureNormal.width, _buttonCluesFound.textureNormal.height), _buttonCluesFound))
		{
			_activatedCurrentTask = false;
			_activatedCluesFound = true;
			_activatedEvidenceFound = false;
			_activatedCaseInfo = false;
			_buttonCurrentTask.textureNormal = _currentTaskBtn;
			_buttonCluesFound.textureNormal = _cluesFoundBtnSelected;
			_buttonEvidenceFound.textureNormal = _evidenceFoundBtn;
			_buttonCaseInfo.textureNormal = _caseInfoBtn;
		}
		
		if (AGUI.RepeatButton(new Rect(AScreen.halfWidth - 440f, AScreen.halfHeight - 200f + 156f, _buttonEvidenceFound.textureNormal.width, _buttonEvidenceFound.textureNormal.height), _buttonEvidenceFound))
		{
			_activatedCurrentTask = false;
			_activatedCluesFound = false;
			_activatedEvidenceFound = true;
			_activatedCaseInfo = false;
			_buttonCurrentTask.textureNormal = _currentTaskBtn;
			_buttonCluesFound.textureNormal = _cluesFoundBtn;
			_buttonEvidenceFound.textureNormal = _evidenceFoundBtnSelected;
			_buttonCaseInfo.textureNormal = _caseInfoBtn;
		}
		
		
		
		// Frame and tabs are still drawn without a current case; only the tab content is skipped.
		if (GameModel.Instance.currentCase == null)
			return;
		
		
		/*************** Drawing Contents *******************/
		
		if (_activatedCurrentTask)
		{
			_leftBorder = AScreen.halfWidth - 159f;
	  	_upperBorder = AScreen.halfHeight - 155f;
	  	_descriptionWidth = 538f;
	 		_descriptionHeight = 390f;
	 		
	 		_caseDescriptionRect = new Rect(_leftBorder, _upperBorder, _descriptionWidth, _descriptionHeight);
	  	
	  	AGUI.TextButton(_caseDescriptionRect, GameModel.Instance.currentCase.currentTask, _descriptionStyle);
	  	
	  	return;
	  }	
	  
	  if (_activatedCaseInfo)
	  {
	      _leftBorder = AScreen.halfWidth - 159f;
			  _upperBorder = AScreen.halfHeight - 155f;
			  _descriptionWidth = 538f;
			  _descriptionHeight = 390f;
			  _caseDescriptionRect = new Rect(_leftBorder, _upperBorder, _descriptionWidth, _descriptionHeight);
	  		AGUI.TextButton(_caseDescriptionRect, GameModel.Instance.currentCase.caseInfo, _descriptionStyle);
	  	return;
	  }
	  
	  if (_activatedCluesFound)
		{
			// Row template for the list: each row is the evidence image with 6 px cut from its
			// height, so with a 66 px image, rows are 60 px apart and row 2 starts 120 px below
			// the first.
			Rect rect = new Rect(AScreen.halfWidth - 187f, AScreen.halfHeight - 150f, _evidenceBack.width, _evidenceBack.height - 6f);
			
			
			//Clues text label
			AGUI.TextButton( new Rect(AScreen.halfWidth-108f, AScreen.halfHeight-186f, 85f, 30f),"Clues", _descriptionStyle);
			// The column headers are drawn before the null check below, so they appear even when
			// no crime scene data exists.
			AGUI.TextButton( new Rect(AScreen.halfWidth+170f, AScreen.halfHeight-186f, 145, 35),"Analyzed", _descriptionStyle);
			
			if (GameModel.Instance.crimeSceneModelData == null)
				return;
			
			
			int numberOfClues = GameModel.Instance.crimeSceneModelData.listCollectedClues.Count;
			for (int i = 0; i < numberOfClues; i++)
			{
				AGUI.DrawTexture(new Rect(rect.x, rect.y + (rect.height * i), rect.width, rect.height), _evidenceBack);
				
				// _descriptionStyle is shared by all text in the window, so each row first
				// switches it to grey and then right alignment, and the end of the row restores
				// white and left alignment; without the restore, the next frame's headers and
				// other tabs would draw grey and right-aligned.
				_descriptionStyle.textColor = new Color(0.3f, 0.3f, 0.3f);
				
				
				// Text is placed 15 px above the row's vertical middle: for a 60 px row it starts
				// 15 px into the row.
				AGUI.TextButton(new Rect(rect.x + 28f, rect.y + (rect.height * i) + (rect.height * 0.5f - 15f), 300f, rect.height), GameModel.Instance.crimeSceneModelData.listCollectedClues[i].name, _descriptionStyle);
				
				_descriptionStyle.alignment = TextAnchor.UpperRight;
				
				string analyzeText = string.Empty;
				
				// Clues not yet analyzed show a fixed label; analyzed clues show their own
				// analyzeText.
				if(GameModel.Instance.crimeSceneModelData.listCollectedClues[i].analyzed == false)
				{
					analyzeText="Not analyzed";
				}
				else
				{
					analyzeText= GameModel.Instance.crimeSceneModelData.listCollectedClues[i].analyzeText;
				}
				// Right-aligned in a 300 px box starting 245 px in, so the analysis text ends 545
				// px from the row's left edge.
				AGUI.TextButton( new Rect(rect.x + 245f , rect.y + (rect.height * i) + (rect.height * 0.5f - 15f),300, rect.height), analyzeText, _descriptionStyle);
				
				_descriptionStyle.alignment = TextAnchor.UpperLeft;
				_descriptionStyle.textColor = Color.white;
			}
			return;
		}
		
		// Same row layout as the clues tab, reading collected evidence objects and their match
		// state.
		if (_activatedEvidenceFound)
		{
			Rect rect = new Rect(AScreen.halfWidth - 187f, AScreen.halfHeight - 150f, _evidenceBack.width, _evidenceBack.height - 6f);
			
			
			AGUI.TextButton( new Rect(AScreen.halfWidth-108f, AScreen.halfHeight-186f, 145f, 30f),"Evidence", _descriptionStyle);
			AGUI.TextButton( new Rect(AScreen.halfWidth+180f, AScreen.halfHeight-186f, 145, 35),"Match", _descriptionStyle);
			
			if (GameModel.Instance.suspectLocationModelData == null)
				return;
			
			
			int numberOfEvidences = GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject.Count;
			for (int i = 0; i < numberOfEvidences; i++)
			{
				AGUI.DrawTexture(new Rect(rect.x, rect.y + (rect.height * i), rect.width, rect.height), _evidenceBack);
				
				_descriptionStyle.textColor = new Color(0.3f, 0.3f, 0.3f);
				
				
				AGUI.TextButton(new Rect(rect.x + 28f, rect.y + (rect.height * i) + (rect.height * 0.5f - 15f), 300, rect.height), GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject[i].objectName, _descriptionStyle);
				
				_descriptionStyle.alignment = TextAnchor.UpperRight;
				
				string analyzeText = string.Empty;
				
				if(GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject[i].isMatched == false)
				{
					analyzeText="Not Matched";
				}
				else
				{
					analyzeText="Match Found";
				}
				// The box spans the full row width shifted left by 35 px, so the right-aligned
				// match label ends 35 px before the row's right edge.
				AGUI.TextButton( new Rect(rect.x -35f, rect.y + (rect.height * i) + (rect.height * 0.5f - 15f), rect.width, rect.height), analyzeText, _descriptionStyle);
				
				_descriptionStyle.alignment = TextAnchor.UpperLeft;
				_descriptionStyle.textColor = Color.white;
			}
		}
	}
}
