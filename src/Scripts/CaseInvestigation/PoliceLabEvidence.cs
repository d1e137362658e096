/*
 * Shows a lab screen where the player pairs a collected clue with a collected evidence object,
 * reports whether the pair matches, and signals once every clue has been matched. AInitialize must
 * run first: it builds the image lookups, text styles, atlas textures and one button per collected
 * clue and per collected evidence object from GameModel. AOnGUI then draws both columns on each
 * GUI pass, and a click on a button stores that button as the selection for its column. Once both
 * columns hold a selection, Analyze compares the pair, marks both items matched on success, clears
 * the selections and plays a random voice clip. The result popup stays up until its Okay or Retry
 * button is pressed, and Okay raises onAllMatched when no clue is left unmatched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoliceLabEvidence {

	#region Events
	/// <summary>
	/// Raised when the exit button is clicked; nothing in this class changes _activated, so the
	/// window keeps drawing unless a listener acts on it.
	/// </summary>
	public event Action onDeactivated;
	/// <summary>
	/// Raised only from the Okay button of a successful result, and only when every clue button's
	/// clue reports isMatched.
	/// </summary>
	public event Action onAllMatched;
	#endregion

	#region Private variables

	#region Members
	/// <summary>
	/// Maps an evidence object type to its sprite name in the PoliceLab_03 atlas. A repeated type
	/// in the input array makes Dictionary.Add throw, and a collected object whose type is absent
	/// makes the lookup in AInitialize throw KeyNotFoundException.
	/// </summary>
	private Dictionary<SuspectLocationObjectType, string> _dictSuspectLocationImages;
	/// <summary>
	/// Same mapping for clue types, whose sprite names are looked up in the PoliceLab_04 atlas.
	/// </summary>
	private Dictionary<ClueType, string> _dictClueImages;

	// Button Lists
	private ClueButton[] _clueButtons;
	private EvidenceButton[] _evidenceButtons;
	/// <summary>
	/// Current choice in each column, set by the click handlers and cleared by Analyze; null means
	/// that column has nothing chosen yet.
	/// </summary>
	private ClueButton _selectedClueButton;
	private EvidenceButton _selectedEvidenceButton;

	// Textures
	private AImage.FromAtlas _windowBackground;
	private AImage.FromAtlas _buttonImage;
	private AImage.FromAtlas _backgroundLabResult;

	// Buttons
	private AStyle _buttonExit;
	private AStyle _buttonOkay;
	private AStyle _buttonRetry;
		
	//Text Styles
	private GUIStyle _headerStyle;
	private GUIStyle _textStyle;
	private GUIStyle _textMatchStyle;
	#endregion

	#region Flags
	private bool _activatedListA = false;
	private bool _activatedListB = false;
	#endregion

	#region Texts
	private string _textHeader = "Police Lab";
	private string _textClues = "Clues";
	private string _textEvidence = "Evidence";

	private string _textLabResult = "Lab Result";
	private string _textFoundMatch = "You've found a match.";
	private string _textNotFound = "Sorry. Try Again.";
	#endregion

	#region Sizes
	private float _sizeTextHeader;
	/// <summary>
	/// Already halved when stored, so DrawWindowResult can subtract it straight from the screen
	/// centre to centre the "Lab Result" label.
	/// </summary>
	private float _sizetextHeaderLab;
	/// <summary>
	/// Vertical step between rows, taken from the button sprite's height so that rows stack with no
	/// gap.
	/// </summary>
	private float _heightButton;
	#endregion
	/// <summary>
	/// When false, AOnGUI draws nothing; it starts true and this class never changes it.
	/// </summary>
	private bool _activated = true;
	/// <summary>
	/// True while the result popup is showing; Analyze sets it and the popup's Okay or Retry button
	/// clears it.
	/// </summary>
	private bool _drawResult = false;

	/// <summary>
	/// Outcome of the latest Analyze call; it picks the popup text and which button
	/// DrawWindowResult shows.
	/// </summary>
	private bool _matchFound = false;

	/// <summary>
	/// Names are captured when the pair is analysed, because the selections are cleared right
	/// afterwards and the popup still needs them.
	/// </summary>
	private string _clueName;
	private string _evidenceObjectName;

	/// <summary>
	/// Resource paths for the voice clips; Analyze picks one at random after a successful match.
	/// </summary>
	private string[] _VOsMatchFound = new string[]{
		"Audio/VOs/408/And, just like that, it's done",
		"Audio/VOs/408/If Harry were still alive",
		"Audio/VOs/408/If I was the type to gloat",
		"Audio/VOs/408/It's a shame no one can know",
		"Audio/VOs/408/That was perfection",
		"Audio/VOs/408/A win's a win",
		"Audio/VOs/408/I make this look easy",
		"Audio/VOs/408/Not bad. Not bad at all",
		"Audio/VOs/408/The Dark Passenger won't see anything wrong with that",
		"Audio/VOs/408/There's a certain thrill in victory",
	};

	/// <summary>
	/// Resource paths for the voice clips; Analyze picks one at random after a failed match.
	/// </summary>
	private string[] _VOsMatchNotFound = new string[]{
		"Audio/VOs/408/I'm not sure that accomplished anything",
		"Audio/VOs/408/I'm not sure why I did that",
		"Audio/VOs/408/If at first you don't succeed",
		"Audio/VOs/408/Maybe I should try something else",
		"Audio/VOs/408/That's never going to work",
	};



	#endregion

	#region Public

	/// <summary>
	/// Must be called before AOnGUI. The two arrays must cover every type found among the collected
	/// clues and evidence objects.
	/// </summary>
	public void AInitialize(HUDLaboratory.SuspectLocationObjectImage[] p_suspectLocationImage, HUDLaboratory.ClueImage[] p_clueLocationImages)
	{

		_dictSuspectLocationImages = new Dictionary<SuspectLocationObjectType, string>();
		for (int index = 0; index < p_suspectLocationImage.Length; index++) {
			_dictSuspectLocationImages.Add(p_suspectLocationImage[index].objectType, p_suspectLocationImage[index].resourceName);
		}
		
		_dictClueImages = new Dictionary<ClueType, string>();
		for (int index = 0; index < p_clueLocationImages.Length; index++) {
			_dictClueImages.Add(p_clueLocationImages[index].objectType, p_clueLocationImages[index].resourceName);
		}

		_headerStyle = new GUIStyle();
		_headerStyle.normal.textColor = new Color(0.3f, 0.3f, 0.3f);
		_headerStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoading", true);

		_textStyle = new GUIStyle();
		_textStyle.normal.textColor = new Color(0.2f, 0.2f, 0.2f);
		_textStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoadingText1", true);
		_textStyle.wordWrap = true;
		_textStyle.alignment = TextAnchor.MiddleCenter;

		_textMatchStyle = new GUIStyle();
		_textMatchStyle.normal.textColor = Color.white;
		_textMatchStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoadingText1", true);
		_textMatchStyle.wordWrap = true;
		_textMatchStyle.alignment = TextAnchor.UpperCenter;

		AImage atlas = ADataManager.GetTexture("Atlas/PoliceLabEvidence_01", true);
		_windowBackground = ADataManager.GetAImageFromAtlas(atlas, "police_lab_bg");
		_backgroundLabResult = ADataManager.GetAImageFromAtlas(atlas, "police_lab_popup");
						
		_buttonImage = ADataManager.GetAImageFromAtlas(atlas, "clue_evidence_btn");

		_heightButton = _buttonImage.height;
		
		_buttonExit = new AStyle();
		_buttonExit.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "btn_exit_sm");
		_buttonExit.textureDown = ADataManager.GetAImageFromAtlas(atlas, "btn_exit_selected_sm");
		
		_buttonOkay = new AStyle();
		_buttonOkay.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "police_lab_okay_btn");
		_buttonOkay.textureDown = ADataManager.GetAImageFromAtlas(atlas, "police_lab_okay_btn_selected");
		
		_buttonRetry = new AStyle();
		_buttonRetry.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "police_lab_retry_btn");
		_buttonRetry.textureDown = ADataManager.GetAImageFromAtlas(atlas, "police_lab_retry_btn_selected");

		_sizeTextHeader = _headerStyle.CalcSize(new GUIContent(_textHeader)).x;

		_sizetextHeaderLab = _headerStyle.CalcSize(new GUIContent(_textLabResult)).x * 0.5f;

		// One button per collected clue, in list order. The list is read only here, so items
		// collected later get no button until AInitialize runs again.
		_clueButtons = new ClueButton[GameModel.Instance.crimeSceneModelData.listCollectedClues.Count];

		for (int index = 0; index < _clueButtons.Length; index++) {
			_clueButtons[index] = new ClueButton(GameModel.Instance.crimeSceneModelData.listCollectedClues[index], _dictClueImages[GameModel.Instance.crimeSceneModelData.listCollectedClues[index].type]);
			_clueButtons[index].AInitialize();
			// Copied into a local so each handler captures its own button. The loop variable is
			// shared across iterations, so reading _clueButtons[index] inside the delegate would
			// use the index left after the loop, which is out of range.
			ClueButton tempButton = _clueButtons[index];
			_clueButtons[index].onButtonListClicked += delegate {
				_selectedClueButton = tempButton;
			};
		}

		_evidenceButtons = new EvidenceButton[GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject.Count];

		for (int index = 0; index < _evidenceButtons.Length; index++) {
			_evidenceButtons[index] = new EvidenceButton(GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject[index], _dictSuspectLocationImages[GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject[index].objectType]);
			_evidenceButtons[index].AInitialize();
			EvidenceButton tempButton = _evidenceButtons[index];
			_evidenceButtons[index].onButtonListClicked += delegate {
				_selectedEvidenceButton = tempButton;
			};
		}
	}

	/// <summary>
	/// Call once per GUI event. The result popup is drawn after both columns so that it appears
	/// over them.
	/// </summary>
	public void AOnGUI()
	{
		if (!_activated) {
			return;
		}

		AGUI.DrawTexture(new Rect(AScreen.width * 0.5f - _windowBackground.width * 0.5f, AScreen.height * 0.5f - _windowBackground.height * 0.5f, _windowBackground.width + 2, _windowBackground.height + 2), _windowBackground);
		AGUI.Label(new Rect(AScreen.width * 0.5f - _sizeTextHeader * 0.5f, AScreen.height * 0.5f - 273.75f, 200, 40), _textHeader, _headerStyle);
		AGUI.Label(new Rect(AScreen.width * 0.5f - 435, AScreen.height * 0.5f - 60.3f, 20.6f, 160), _textClues, _textStyle);
		AGUI.Label(new Rect(AScreen.width * 0.5f + 10, AScreen.height * 0.5f - 123.4f, 20.6f, 269), _textEvidence, _textStyle);	

		if (AGUI.Button(new Rect(AScreen.width / 2 + 398, AScreen.height / 2 - 289.4f, _buttonExit.textureNormal.width, _buttonExit.textureNormal.height), _buttonExit)) {
			if (onDeactivated != null) {
				onDeactivated();
			}
		}

		// The group makes button coordinates relative to the column. Rows start at y = -100 and
		// ButtonBase.Draw adds 100, so row i sits at i * _heightButton; for example, row 2 with a
		// 60-pixel sprite sits at 120.
		AGUI.BeginGroup(new Rect(AScreen.width * 0.5f - 386, AScreen.height * 0.5f - 210f, 313, 480));

		// Matched buttons keep their slot and draw nothing, which leaves a gap instead of shifting
		// the later rows up.
		for (int loopIndex = 0; loopIndex < _clueButtons.Length; loopIndex++) {
			_clueButtons[loopIndex].Draw(-100 + _heightButton * loopIndex, _clueButtons[loopIndex] == _selectedClueButton);
		}

		AGUI.EndGroup();

		AGUI.BeginGroup(new Rect(AScreen.width * 0.5f + 53, AScreen.height * 0.5f - 210f, 313, 480));

		for (int loopIndex = 0; loopIndex < _evidenceButtons.Length; loopIndex++) {
			_evidenceButtons[loopIndex].Draw(-100 + _heightButton * loopIndex, _evidenceButtons[loopIndex] == _selectedEvidenceButton);
		}

		AGUI.EndGroup();
		
		if (_drawResult) {
			DrawWindowResult();
		}


		// Runs as soon as both columns have a selection. Analyze clears both selections, so each
		// pair is analysed exactly once.
		if (_selectedClueButton != null && _selectedEvidenceButton != null) {
			Analyze(_selectedClueButton.GetClue(), _selectedEvidenceButton.GetEvidenceObject());
		}
	}
	
	#endregion

	#region Private
	
	/// <summary>
	/// Checks clue buttons only, not evidence objects. It returns true when there are no clue
	/// buttons at all.
	/// </summary>
	private bool IsAllMatched ()
	{
		bool matched = true;
		foreach (ClueButton item in _clueButtons) {
			if (!item.GetClue().isMatched) {
				matched = false;
			}
		}
		return matched;
	}

	/// <summary>
	/// Two items match when the clue's acceptedEvidence equals the object's acceptedEvidenceType.
	/// Calling Match on both makes their buttons report IsAlreadyMatched, so they disappear on the
	/// next draw. A failed pair changes nothing apart from clearing the selections.
	/// </summary>
	private void Analyze (Clue clue, SuspectLocationObject evidenceObject)
	{
		_matchFound = false;

		if (clue.acceptedEvidence == evidenceObject.acceptedEvidenceType) {
			clue.Match();
			evidenceObject.Match();
			_matchFound = true;
		}

		_clueName = clue.name;
		_evidenceObjectName = evidenceObject.objectName;

		// Clearing both selections stops AOnGUI from analysing the same pair again on the next
		// pass.
		_selectedClueButton = null;
		_selectedEvidenceButton = null;
		_drawResult = true;

		if (_matchFound) {
			AudioClip clip = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsMatchFound), true);
			SoundManager.PlaySound(clip, SoundLayer.DexterExposable);
		}
		else {
			AudioClip clip = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsMatchNotFound), true);
			SoundManager.PlaySound(clip, SoundLayer.DexterExposable);
		}
	}
	
	/// <summary>
	/// Both branches draw the same background and header; they differ only in the message and the
	/// button. IsAllMatched is checked only after Okay on a success, so onAllMatched can fire only
	/// right after a match.
	/// </summary>
	private void DrawWindowResult ()
	{
		if (_matchFound) {
			AGUI.DrawTexture(new Rect(AScreen.width * 0.5f - _backgroundLabResult.width * 0.5f, AScreen.height * 0.5f - _backgroundLabResult.height * 0.5f, _backgroundLabResult.width, _backgroundLabResult.height), _backgroundLabResult);
			AGUI.Label(new Rect(AScreen.width * 0.5f - _sizetextHeaderLab, AScreen.height * 0.5f - 178, 208, 40), _textLabResult, _headerStyle);
			AGUI.Label(new Rect(AScreen.width * 0.5f - 195.07f, AScreen.height * 0.5f - 102.89f, 393.77f, 169.81f), "The " + _clueName + " and the " + _evidenceObjectName + " are a perfect match.", _textMatchStyle);	

			if(AGUI.Button(new Rect(AScreen.width * 0.5f - _buttonOkay.textureNormal.width * 0.5f, AScreen.height * 0.5f + 98, _buttonOkay.textureNormal.width, _buttonOkay.textureNormal.height), _buttonOkay)) {
				_drawResult = false;
				if (IsAllMatched()) {
					onAllMatched();
				}
			}
		}
		else {
			AGUI.DrawTexture(new Rect(AScreen.width * 0.5f - _backgroundLabResult.width * 0.5f, AScreen.height * 0.5f - _backgroundLabResult.height * 0.5f, _backgroundLabResult.width, _backgroundLabResult.height), _backgroundLabResult);
			AGUI.Label(new Rect(AScreen.width * 0.5f - _sizetextHeaderLab, AScreen.height * 0.5f - 178, 208, 40), _textLabResult, _headerStyle);
			AGUI.Label(new Rect(AScreen.width * 0.5f - 195.07f, AScreen.height * 0.5f - 102.89f, 393.77f, 169.81f), "The " + _clueName + " did not match with the " + _evidenceObjectName + ".", _textMatchStyle);	

			if (AGUI.Button(new Rect(AScreen.width * 0.5f - _buttonRetry.textureNormal.width * 0.5f, AScreen.height * 0.5f + 98, _buttonRetry.textureNormal.width, _buttonRetry.textureNormal.height), _buttonRetry)) {
				_drawResult = false;
			}
		}
	}

	
	#endregion
	
	/// <summary>
	/// Base for one selectable row. It draws a clickable button when the row is not selected, a
	/// static highlighted sprite when it is, and nothing once IsAlreadyMatched returns true.
	/// Subclasses supply the matched test and draw their item image over the row, and AInitialize
	/// must run before Draw.
	/// </summary>
	private class ButtonBase {

		#region Events
		public event Action onButtonListClicked;
		#endregion

		#region Private variables
		private AImage.FromAtlas _buttonAnalyzeDown;
		private AStyle _buttonAnalyze;
		#endregion

		public ButtonBase () {
		}

		#region Public

		public virtual void AInitialize() {
			AImage atlas = ADataManager.GetTexture("Atlas/PoliceLabEvidence_01", true);
			_buttonAnalyze = new AStyle();
			_buttonAnalyze.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "clue_evidence_btn");
			// The normal and pressed states share one sprite; the selected look comes from drawing
			// _buttonAnalyzeDown in place of the button.
			_buttonAnalyze.textureDown = ADataManager.GetAImageFromAtlas(atlas, "clue_evidence_btn");
			_buttonAnalyzeDown = ADataManager.GetAImageFromAtlas(atlas, "clue_evidence_btn_selected");
		}

		public void OnWindowFinished()
		{
		}

		/// <summary>
		/// The +100 offsets the -100 start used by AOnGUI, so the first row lands at the top of its
		/// group.
		/// </summary>
		public virtual void Draw(float y, bool isSelected) {
			if (IsAlreadyMatched()) {
				return;
			}

			// A selected row is drawn as a plain texture, so clicking it again raises no event.
			if (!isSelected) {
				if(AGUI.Button(new Rect(0, y + 100, _buttonAnalyze.textureNormal.width, _buttonAnalyze.textureNormal.height), _buttonAnalyze)) {
					if (onButtonListClicked != null) {
						onButtonListClicked();	
					}
				}
			}
			else {
				AGUI.DrawTexture(new Rect(0, y + 100, _buttonAnalyzeDown.width, _buttonAnalyzeDown.height), _buttonAnalyzeDown);
			}
		}

		#endregion

		protected virtual bool IsAlreadyMatched() {
			return false;
		}

	}

	/// <summary>
	/// Row for one collected clue; its image comes from the PoliceLab_04 atlas and is drawn at x
	/// 40, 13 pixels below the row's top.
	/// </summary>
	private class ClueButton : ButtonBase {
		#region Private variables
		private AImage.FromAtlas _textureClue;
		private Clue _clue;
		#endregion

		public ClueButton(Clue clue, string resourceImageName) {
			_clue = clue;
			AImage atlas = ADataManager.GetTexture("Atlas/PoliceLab_04", true);
			_textureClue = ADataManager.GetAImageFromAtlas(atlas, resourceImageName);
		}

		#region Public
		
		public Clue GetClue() {
			return _clue;
		}
		
		#endregion

		protected override bool IsAlreadyMatched()
		{
			return _clue.isMatched;
		}

		public override void Draw(float y, bool isSelected) {
			base.Draw(y, isSelected);

			// Uses the same matched test as base.Draw, so a matched row draws neither the button
			// nor the image.
			if (!IsAlreadyMatched()) {
				AGUI.DrawTexture(new Rect(40, y + 113, _textureClue.width, _textureClue.height), _textureClue);
			}
		}
	}

	/// <summary>
	/// Row for one collected evidence object; its image comes from the PoliceLab_03 atlas and is
	/// placed the same way as a clue image.
	/// </summary>
	private class EvidenceButton : ButtonBase {
		#region Private variables
		private SuspectLocationObject _evidenceObject;
		private AImage.FromAtlas _textureObjectEvidence;
		#endregion

		public EvidenceButton(SuspectLocationObject evidenceObject, string resourceImageName) {
			_evidenceObject = evidenceObject;
			AImage atlas = ADataManager.GetTexture("Atlas/PoliceLab_03", true);
			_textureObjectEvidence = ADataManager.GetAImageFromAtlas(atlas, resourceImageName);
		}

		#region Public

		public SuspectLocationObject GetEvidenceObject() {
			return _evidenceObject;
		}

		public override void Draw(float y, bool isSelected) {
			base.Draw(y, isSelected);

			if (!IsAlreadyMatched()) {
				AGUI.DrawTexture(new Rect(40, y + 113, _textureObjectEvidence.width, _textureObjectEvidence.height), _textureObjectEvidence);
			}
		}

		#endregion

		protected override bool IsAlreadyMatched()
		{
			return _evidenceObject.isMatched;
		}
	}
}
