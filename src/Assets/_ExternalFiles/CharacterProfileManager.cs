/*
 * Draws a character profile window with immediate-mode GUI calls. The window has tabbed pages for
 * mission score, blood slides and vehicles. AInitialize must run before AOnGUI: it loads fonts and
 * atlas images, builds every button style, builds the score text from GameModel and creates the
 * BloodSlideManager. AOnGUI draws nothing until a caller sets `activated`. After that it draws the
 * frame, the exit button and the tab buttons, and then the page whose _activated flag is set.
 * Pressing a tab sets its flag, clears the others and swaps each button's normal texture so that
 * only the chosen tab shows its selected image.
 */
using UnityEngine;

public class CharacterProfileManager
{
	/// <summary>
	/// Header text drawn by AOnGUI on each pass. It is static, so every instance shares it.
	/// </summary>
	private static string _headerCharacterProfile = "Character Profile";
	/// <summary>
	/// Gate checked first in AOnGUI. Only callers or the exit button change it.
	/// </summary>
	public bool activated;
	/// <summary>
	/// Page flags read by AOnGUI. Each tab handler shown sets exactly one of them true and clears
	/// the rest, and AInitialize starts with only the mission score flag set.
	/// </summary>
	bool _activatedMissionScore, _activatedCollectibles, _activatedLandmarks, _activatedVehicles, _activatedWeapons, _activatedBloodslides;
	private GUIStyle _headerStyle;
	private AStyle _descriptionStyle;
	
	/// <summary>
	/// Each pair holds an idle image and a selected image. The tab handlers copy one image of each
	/// pair into the matching AStyle's textureNormal to mark which tab is active.
	/// </summary>
	private AImage.FromAtlas _missionScoreBtn, _missionScoreBtnSelected;
	private AImage.FromAtlas _collectiblesBtn, _collectiblesBtnSelected;
	private AImage.FromAtlas _landmarksBtn, _landmarksBtnSelected;
	private AImage.FromAtlas _vehiclesBtn, _vehiclesBtnSelected;
	private AImage.FromAtlas _weaponsBtn, _weaponsBtnSelected;
	private AImage.FromAtlas _bloodslidesBtn, _bloodslidesBtnSelected;
	private AImage.FromAtlas _windowBackground;
	/// <summary>
	/// Tab styles whose textureNormal is rewritten on every tab switch, while textureDown stays the
	/// selected image set in AInitialize.
	/// </summary>
	private AStyle _buttonMissionScore, _buttonCollectibles, _buttonLandmarks, _buttonVehicles, _buttonWeapons, _buttonBloodSlides;
	
	/// <summary>
	/// _rightCarSelectArrow is drawn at the left edge of the vehicle row and steps the model index
	/// up. _leftCarSelectArrow is drawn 500 px to the right and steps it down.
	/// </summary>
	private AStyle _leftCarSelectArrow, _rightCarSelectArrow, _centralCarSelectArrow;
	private AStyle _buttonExit;
	private GUIStyle _selectCarSelectedStyle;
	
	private string _missionScoreString;
	private string _collectiblesString;
	
	/// <summary>
	/// Layout fields shared by all pages. Each page branch in AOnGUI recomputes them before
	/// drawing, so the values set in AInitialize only hold until the first page is drawn.
	/// </summary>
	private Rect _missionScoreDescriptionRect;
	private float _leftBorder, _contentWidth, _upperBorder, _contentHeight;
	
	/// <summary>
	/// Car model shown on the vehicles page. Its integer value is stepped and wrapped by the arrow
	/// buttons. It is read from DexterCarManager only when the vehicles tab is pressed in the
	/// "Game" scene, and otherwise keeps its previous value, which is the enum default at first.
	/// </summary>
	private CarModelType _activeCarModel;
	private BloodSlideManager _bloodSlideManager;
	
	/// <summary>
	/// Builds all styles, images and text used by AOnGUI and resets the window to closed with the
	/// mission score page selected. Calling it again rebuilds everything and resets the selected
	/// page.
	/// </summary>
	public void AInitialize()
	{
		activated = false;
		_activatedMissionScore = true;
		_activatedCollectibles = false;
		_activatedLandmarks = false;
		_activatedVehicles = false;
		_activatedWeapons = false;
		_activatedBloodslides = false;
		
		_headerStyle = new GUIStyle();
		_headerStyle.normal.textColor = new Color(.3f, .3f, .3f);
		_headerStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoading", true);
		
		_descriptionStyle = new AStyle();
		_descriptionStyle.font = ADataManager.GetFont("Fonts/Conduit_28", true);
		
		AImage activeCaseAtlas = ADataManager.GetTexture("Atlas/ActiveCase_01", true);
		
		_windowBackground = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "active_case_bg");
		
		_buttonMissionScore = new AStyle();
		_missionScoreBtn = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_mission_score");
		_missionScoreBtnSelected = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_mission_score_selected");
		// Both textures use the selected image because this tab starts active. The other tabs
		// start on their idle image.
		_buttonMissionScore.textureNormal = _missionScoreBtnSelected;
		_buttonMissionScore.textureDown = _missionScoreBtnSelected;
		
		
		_buttonCollectibles = new AStyle();
		_collectiblesBtn = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_collectibles");
		_collectiblesBtnSelected = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_collectibles_selected");
		_buttonCollectibles.textureNormal = _collectiblesBtn;
		_buttonCollectibles.textureDown = _collectiblesBtnSelected;
		
		_buttonLandmarks = new AStyle();
		_landmarksBtn = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_landmarks");
		_landmarksBtnSelected = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_landmarks_selected");
		_buttonLandmarks.textureNormal = _landmarksBtn;
		_buttonLandmarks.textureDown = _landmarksBtnSelected;
		
		_buttonVehicles = new AStyle();
		_vehiclesBtn = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_vehicles");
		_vehiclesBtnSelected = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_vehicles_selected");
		_buttonVehicles.textureNormal = _vehiclesBtn;
		_buttonVehicles.textureDown = _vehiclesBtnSelected;
		
		_buttonWeapons = new AStyle();
		_weaponsBtn = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_weapons");
		_weaponsBtnSelected = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_weapons_selected");
		_buttonWeapons.textureNormal = _weaponsBtn;
		_buttonWeapons.textureDown = _weaponsBtnSelected;
		
		_buttonBloodSlides = new AStyle();
		_bloodslidesBtn = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_bloodslides");
		_bloodslidesBtnSelected = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_bloodslides_selected");
		_buttonBloodSlides.textureNormal = _bloodslidesBtn;
		_buttonBloodSlides.textureDown = _bloodslidesBtnSelected;
		
		_buttonExit = new AStyle();
		_buttonExit.textureNormal = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_exit_sm");
		_buttonExit.textureDown = ADataManager.GetAImageFromAtlas(activeCaseAtlas, "btn_exit_selected_sm");
		
		// Built once from GameModel at initialization. Scores that change later are not shown
		// until AInitialize runs again.
		_missionScoreString = "Complete Missions: " + 
							  GameModel.Instance.GetListOfSavedCases().Length +
		                      "\n\nTotal score: " + GameModel.Instance.GetTotalScore() + 
							  "\n\n\nPerfect Kill Bonus (no restarts): " + GameModel.Instance.GetPerfectKills() + 
							  "\n\nPerfect Crime Scene Bonus (no false clues): " + GameModel.Instance.GetPerfectCrimeScene() + 
							  "\n\nPerfect Driving Bonus (no cars hit): " + GameModel.Instance.GetPerfectDriving() + 
							  "\n\nPerfect Stalk (no fist fights): " + GameModel.Instance.GetPerfectStalk() + 
			 				  "\n\nPerfect Suspect Location (no false evidences): " + GameModel.Instance.GetPerfectSuspectLocation() +
							  "\n\n";
		// Starting layout, centred relative to the half screen size. AOnGUI overwrites it before
		// any page is drawn.
		_leftBorder = AScreen.halfWidth - 159;
		_upperBorder = AScreen.halfHeight - 155;
		_contentWidth = 538;
		_contentHeight = 390;
		_missionScoreDescriptionRect = new Rect(_leftBorder, _upperBorder, _contentWidth, _contentHeight);
		
		AImage inGameMenuAtlas = ADataManager.GetTexture("Atlas/InGameMenu_01", true);
		_leftCarSelectArrow = new AStyle();
		_leftCarSelectArrow.textureNormal = ADataManager.GetAImageFromAtlas(inGameMenuAtlas, "vehicle_arrow_right_disabled");
		_leftCarSelectArrow.textureDown = ADataManager.GetAImageFromAtlas(inGameMenuAtlas, "vehicle_arrow_right_selected");
		
		_rightCarSelectArrow = new AStyle();
		_rightCarSelectArrow.textureNormal = ADataManager.GetAImageFromAtlas(inGameMenuAtlas, "vehicle_arrow_left_disabled");
		_rightCarSelectArrow.textureDown = ADataManager.GetAImageFromAtlas(inGameMenuAtlas, "vehicle_arrow_left_selected");
		
		_selectCarSelectedStyle = new GUIStyle();
		_selectCarSelectedStyle.font = ADataManager.GetFont("Fonts/Conduit_40", true);
		_selectCarSelectedStyle.normal.textColor = Color.white;
		_selectCarSelectedStyle.alignment = TextAnchor.MiddleCenter;
		
		// The blood slides view is set up here but drawn only while its tab flag is set.
		_bloodSlideManager = new BloodSlideManager();
		_bloodSlideManager.AInitialize();
    }
	
	
	/// <summary>
	/// Runs on each GUI pass. The exit button, the tab buttons and the arrow buttons are all
	/// checked inside this draw code, so state changes take effect within the same pass or the next
	/// one.
	/// </summary>
	public void AOnGUI()
	{
		if(!activated)
		{
			return;
		}
		
		// The background is centred on screen, then its rect is moved down 20 px and made 40 px
		// shorter. The bottom edge therefore sits 20 px above the centred bottom: a 600 px image
		// at halfHeight 384 gets y 104 and height 560.
		AGUI.DrawTexture( new Rect(AScreen.halfWidth-_windowBackground.width*0.5f,AScreen.halfHeight-_windowBackground.height*0.5f + 20,_windowBackground.width,_windowBackground.height - 40),_windowBackground );
		
		AGUI.Label(new Rect(AScreen.halfWidth-197, AScreen.halfHeight-250,500,200),_headerCharacterProfile,_headerStyle);
		
		// Clearing `activated` does not stop this pass. The rest of the window is still drawn
		// once, and the early return takes effect on the next call.
		if(AGUI.Button( new Rect(AScreen.halfWidth + 399,AScreen.halfHeight-270,_buttonExit.textureNormal.width ,_buttonExit.textureNormal.height ),_buttonExit, 60))
		{
			activated = false;
		}
		
		// The tab buttons sit in one column at halfWidth-440. Mission score is at halfHeight-200,
		// blood slides 78 px lower and vehicles 156 px lower.
		if(AGUI.RepeatButton(new Rect(AScreen.halfWidth - 440, AScreen.halfHeight - 200,_buttonMissionScore.textureNormal.width, _buttonMissionScore.textureNormal.height), _buttonMissionScore))
		{
			_activatedMissionScore = true;
			_activatedCollectibles = false;
			_activatedLandmarks = false;
			_activatedVehicles = false;
			_activatedWeapons = false;
			_activatedBloodslides = false;
			
			_buttonMissionScore.textureNormal = _missionScoreBtnSelected;
			_buttonCollectibles.textureNormal = _collectiblesBtn;
			_buttonLandmarks.textureNormal = _landmarksBtn;
			_buttonVehicles.textureNormal = _vehiclesBtn;
			_buttonWeapons.textureNormal = _weaponsBtn;
			_buttonBloodSlides.textureNormal = _bloodslidesBtn;
		}
		
		if(AGUI.RepeatButton(new Rect(AScreen.halfWidth - 440, AScreen.halfHeight - 200 + 156,_buttonVehicles.textureNormal.width, _buttonVehicles.textureNormal.height), _buttonVehicles))
		{
			_activatedMissionScore = false;
			_activatedCollectibles = false;
			_activatedLandmarks = false;
			_activatedVehicles = true;
			_activatedWeapons = false;
			_activatedBloodslides = false;
			
			_buttonMissionScore.textureNormal = _missionScoreBtn;
			_buttonCollectibles.textureNormal = _collectiblesBtn;
			_buttonLandmarks.textureNormal = _landmarksBtn;
			_buttonVehicles.textureNormal = _vehiclesBtnSelected;
			_buttonWeapons.textureNormal = _weaponsBtn;
			_buttonBloodSlides.textureNormal = _bloodslidesBtn;
			
			// The active car is only queried in the scene named "Game". In other scenes the
			// vehicles page shows the unlock list without the switcher.
			if(Application.loadedLevelName == "Game")
			{
				_activeCarModel = DexterCarManager.GetActiveCarModel();
			}
		}
		
		if(AGUI.RepeatButton(new Rect(AScreen.halfWidth - 440, AScreen.halfHeight - 200 + 78,_buttonBloodSlides.textureNormal.width, _buttonBloodSlides.textureNormal.height), _buttonBloodSlides))
		{
			_activatedMissionScore = false;
			_activatedCollectibles = false;
			_activatedLandmarks = false;
			_activatedVehicles = false;
			_activatedWeapons = false;
			_activatedBloodslides = true;
			
			_buttonMissionScore.textureNormal = _missionScoreBtn;
			_buttonCollectibles.textureNormal = _collectiblesBtn;
			_buttonLandmarks.textureNormal = _landmarksBtn;
			_buttonVehicles.textureNormal = _vehiclesBtn;
			_buttonWeapons.textureNormal = _weaponsBtn;
			_buttonBloodSlides.textureNormal = _bloodslidesBtnSelected;
		}
		
		// The blood slides page is delegated entirely to its own manager, drawn before the other
		// page checks.
		if(_activatedBloodslides)
		{
			_bloodSlideManager.AOnGUI();
		}
		
		
		// The mission score page uses a 538x440 block starting at halfWidth-159, halfHeight-170.
		// The text is the string built in AInitialize.
		if(_activatedMissionScore)
		{
			_leftBorder = AScreen.halfWidth - 159;
			_upperBorder = AScreen.halfHeight - 170;
			_contentWidth = 538;
			_contentHeight = 440;
			_missionScoreDescriptionRect = new Rect(_leftBorder, _upperBorder, _contentWidth, _contentHeight);
			
			AGUI.TextButton (_missionScoreDescriptionRect, _missionScoreString, _descriptionStyle);
		}
		
		if(_activatedCollectibles)
		{
			
			_leftBorder = AScreen.halfWidth - 159;
			_upperBorder = AScreen.halfHeight - 155;
			_contentWidth = 538;
			_contentHeight = 390;
			_missionScoreDescriptionRect = new Rect(_leftBorder, _upperBorder, _contentWidth, _contentHeight);
			for( int i=0; i<8; i++ )
			{
				AGUI.TextButton(new Rect(_missionScoreDescriptionRect.x, _missionScoreDescriptionRect.y + i * 52, _missionScoreDescriptionRect.width, _missionScoreDescriptionRect.height), "Find Stuff "+(i+1)+": "+((i+1)*100)+"pts", _descriptionStyle);
			}
		}
		
		// The vehicles page lists one row per car, 50 px apart, in a 555x440 area.
		if(_activatedVehicles)
		{
			_leftBorder = AScreen.halfWidth - 159;
			_upperBorder = AScreen.halfHeight - 165;
			_contentWidth = 555;
			_contentHeight = 440;
			_missionScoreDescriptionRect = new Rect(_leftBorder, _upperBorder, _contentWidth, _contentHeight);
			
			// The first row is fixed text and is drawn with no unlock check.
			string texto = "Escape available.";
			AGUI.TextButton(_missionScoreDescriptionRect, texto, _descriptionStyle);
			
			// Row n after the first reads "available" when GetNumberUnlockedCars() is greater than
			// n. For example, with 3 unlocked cars, Fury and Derka are available and Mova through
			// Taurus show their unavailable text. The mission counts inside the strings are fixed
			// text, not computed.
			if( GameModel.Instance.GetNumberUnlockedCars()>1 )
			{
				texto = "Fury available.";
			}
			else
			{
				texto = "Fury unavailable. (4 missions to unlock)";
			}
			AGUI.TextButton(new Rect(_missionScoreDescriptionRect.x, _missionScoreDescriptionRect.y + 50, _missionScoreDescriptionRect.width, _missionScoreDescriptionRect.height), texto, _descriptionStyle);
			
			if( GameModel.Instance.GetNumberUnlockedCars()>2 )
			{
				texto = "Derka available.";
			}
			else
			{
				texto = "Derka unavailable. (8 missions to unlock)";
			}
			AGUI.TextButton(new Rect(_missionScoreDescriptionRect.x, _missionScoreDescriptionRect.y + 100, _missionScoreDescriptionRect.width, _missionScoreDescriptionRect.height), texto, _descriptionStyle);
			
			if( GameModel.Instance.GetNumberUnlockedCars()>3 )
			{
				texto = "Mova available.";
			}
			else
			{
				texto = "Mova unavailable. (12 missions to unlock)";
			}
			AGUI.TextButton(new Rect(_missionScoreDescriptionRect.x, _missionScoreDescriptionRect.y + 150, _missionScoreDescriptionRect.width, _missionScoreDescriptionRect.height), texto, _descriptionStyle);
			
			if( GameModel.Instance.GetNumberUnlockedCars()>4 )
			{
				texto = "Panal available.";
			}
			else
			{
				texto = "Panal unavailable. (16 missions to unlock)";
			}
			AGUI.TextButton(new Rect(_missionScoreDescriptionRect.x, _missionScoreDescriptionRect.y + 200, _missionScoreDescriptionRect.width, _missionScoreDescriptionRect.height), texto, _descriptionStyle);
			
			if( GameModel.Instance.GetNumberUnlockedCars()>5 )
			{
				texto = "Hunter available.";
			}
			else
			{
				texto = "Hunter unavailable. (20 missions to unlock)";
			}
			AGUI.TextButton(new Rect(_missionScoreDescriptionRect.x, _missionScoreDescriptionRect.y + 250, _missionScoreDescriptionRect.width, _missionScoreDescriptionRect.height), texto, _descriptionStyle);
			
			if( GameModel.Instance.GetNumberUnlockedCars()>6 )
			{
				texto = "Taurus available.";
			}
			else
			{
				texto = "Taurus unavailable. (24 missions to unlock)";
			}
			AGUI.TextButton(new Rect(_missionScoreDescriptionRect.x, _missionScoreDescriptionRect.y + 300, _missionScoreDescriptionRect.width, _missionScoreDescriptionRect.height), texto, _descriptionStyle);
			
			// Switching is offered only in the "Game" scene and only while the player is not
			// inside the active car.
			if(Application.loadedLevelName == "Game" && !DexterCarManager.GetActiveCar().dexterIsInside)
			{
				if(AGUI.Button(new Rect(_missionScoreDescriptionRect.x, _missionScoreDescriptionRect.y + 330, _rightCarSelectArrow.textureNormal.width, _rightCarSelectArrow.textureNormal.height), _rightCarSelectArrow))
				{
					// Steps forward through models 0 to count-1 and wraps to 0. With 3 unlocked
					// cars, index 2 becomes 3, which is greater than 2, so it wraps to 0. The new
					// model is applied through DexterCarManager.SetCar at once.
					int aIndex = (int)_activeCarModel;
					aIndex ++;
					if( aIndex > (GameModel.Instance.GetNumberUnlockedCars()-1) )
					{
						aIndex = 0;
					}
					
					_activeCarModel = (CarModelType)aIndex;	
					DexterCarManager.SetCar(_activeCarModel);
				}
			
				if(AGUI.Button(new Rect(_missionScoreDescriptionRect.x + 500, _missionScoreDescriptionRect.y + 330, _leftCarSelectArrow.textureNormal.width, _leftCarSelectArrow.textureNormal.height), _leftCarSelectArrow))
				{
					// Steps back and wraps below zero to the last unlocked index. With 3 unlocked
					// cars, index 0 becomes -1 and then 2.
					int aIndex = (int)_activeCarModel;
					aIndex --;
					if( aIndex < 0 )
					{
						aIndex = GameModel.Instance.GetNumberUnlockedCars()-1;
					}
					
					_activeCarModel = (CarModelType)aIndex;
					DexterCarManager.SetCar(_activeCarModel);
				}
			
				// The enum name of the current model is drawn centred in a 550x70 box that spans
				// the two arrows.
				AGUI.Label(new Rect(_missionScoreDescriptionRect.x, _missionScoreDescriptionRect.y + 330, 550, 70), _activeCarModel.ToString(), _selectCarSelectedStyle);
			}
			else if(Application.loadedLevelName == "Game")
			{
				// Shown in place of the switcher while the player is inside the car. Outside the
				// "Game" scene this row stays empty.
				AGUI.Label(new Rect(_missionScoreDescriptionRect.x, _missionScoreDescriptionRect.y + 330, 550, 70), "Can't switch cars while driving.", _selectCarSelectedStyle);
			}
		}
	}
	
	
}
