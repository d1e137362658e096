/*
 * Character-profile window drawn with immediate-mode GUI: AInitialize loads fonts and button
 * textures from one atlas, and AOnGUI, only while the window flag is set, draws the background,
 * title, an exit button and a column of six tab buttons. Each tab is a clickable button until
 * chosen, then a static image of its pressed texture, and choosing one clears the other five flags
 * so at most one tab is selected. Two tabs also turn on extra content: Mission Score shows a label
 * and Vehicles shows a choose-car button.
 */
using UnityEngine;

public class InGameMenuManager : AMonoBehaviour {
	
	/// <summary>
	/// Background image; AOnGUI centres it on screen.
	/// </summary>
	AImage.FromAtlas _windowBackground;
	
	/// <summary>
	/// One style per button, each pairing a normal and a pressed texture from the same atlas.
	/// </summary>
	AStyle _buttomExit;
	AStyle _buttomMissionScore;
	AStyle _buttomCollectibles;
	AStyle _buttomLandmarks;
	AStyle _buttomVehicle;
	AStyle _buttomKillWeapons;
	AStyle _buttomBloodSlides;
	AStyle _buttomChooseActiveCar;
	
	GUIStyle _headerStyle;
	GUIStyle _textStyle;
	
	/// <summary>
	/// Window visibility; the exit button clears it together with every tab flag.
	/// </summary>
	bool _activated;
	
	/// <summary>
	/// Selected-tab flags; the tab handlers keep at most one of these true.
	/// </summary>
	bool _activatedMission;
	bool _activatedCollectibles;
	bool _activatedLandmarks;
	bool _activatedVehicle;
	bool _activatedKillWeapons;
	bool _activatedBloodSlides;
	
	/// <summary>
	/// Extra-content flags: only the Mission Score tab sets _drawLabelMission and only the Vehicles
	/// tab sets _drawLabelVehicle; every other tab clears both.
	/// </summary>
	bool _drawLabelMission;
	bool _drawLabelVehicle;
	
	/// <summary>
	/// Static, so the title and label text are shared by all instances.
	/// </summary>
	static string _headerProfile = "Character Profile";
	static string _textProfile = "Completed Missions:";
	
	public void AInitialize()
	{
		_headerStyle = new GUIStyle();
		// Header text uses a dark grey, unlike the white body text.
		_headerStyle.normal.textColor = new Color(0.3f, 0.3f, 0.3f);
		_headerStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoading");
		
		_textStyle = new GUIStyle();
		_textStyle.normal.textColor = Color.white;
		_textStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoadingText");
		
		AImage atlas = ADataManager.GetTexture("Atlas/InGameMenu_01");
		
		_windowBackground =  ADataManager.GetAImageFromAtlas(atlas, "character_profile_bg");
		
		_buttomExit =  new AStyle();
		_buttomExit.textureNormal =  ADataManager.GetAImageFromAtlas(atlas, "btn_exit_sm");
		_buttomExit.textureDown =  ADataManager.GetAImageFromAtlas(atlas, "btn_exit_selected_sm");
		
		_buttomMissionScore = new AStyle();
		_buttomMissionScore.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "mission_score_btn");
		_buttomMissionScore.textureDown = ADataManager.GetAImageFromAtlas(atlas, "mission_score_btn_selected");

		_buttomCollectibles = new AStyle();
		_buttomCollectibles.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "collectibles_btn");
		_buttomCollectibles.textureDown = ADataManager.GetAImageFromAtlas(atlas, "collectibles_btn_selected");

		_buttomLandmarks = new AStyle();
		_buttomLandmarks.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "landmarks_btn");
		_buttomLandmarks.textureDown = ADataManager.GetAImageFromAtlas(atlas, "landmarks_btn_selected");
		
		_buttomVehicle = new AStyle();
		_buttomVehicle.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "vehicles_btn");
		_buttomVehicle.textureDown = ADataManager.GetAImageFromAtlas(atlas, "vehicles_btn_selected");

		_buttomKillWeapons = new AStyle();
		_buttomKillWeapons.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "kill_weapons_btn");
		_buttomKillWeapons.textureDown = ADataManager.GetAImageFromAtlas(atlas, "kill_weapons_btn_selected");

		_buttomBloodSlides = new AStyle();
		_buttomBloodSlides.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "bloodslides_btn");
		_buttomBloodSlides.textureDown = ADataManager.GetAImageFromAtlas(atlas, "bloodslides_btn_selected");
		
		_buttomChooseActiveCar = new AStyle();
		_buttomChooseActiveCar.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "choose_car_btn");
		_buttomChooseActiveCar.textureDown = ADataManager.GetAImageFromAtlas(atlas, "choose_car_btn_selected");
		
	}
	
	/// <summary>
	/// Does nothing; the window reacts to input only through its GUI buttons in AOnGUI.
	/// </summary>
	public void AUpdate()
	{
		
	}
	
	public void AOnGUI()
	{
		// Returns before any drawing, so while closed no button is laid out or can be clicked.
		if(!_activated)
			return;
		
		//Background
		AGUI.DrawTexture(new Rect(AScreen.width/2 - _windowBackground.width/2, AScreen.height/2 - _windowBackground.height/2 + 20, _windowBackground.width, _windowBackground.height - 40), _windowBackground);
		//Title
		AGUI.Label(new Rect(AScreen.width/2 - 197, AScreen.height/2 - 250, 500, 200), _headerProfile, _headerStyle);
		
		//Buttom Exit
		if(AGUI.Button(new Rect(AScreen.width/2 + 399, AScreen.height/2 - 270, _buttomExit.textureNormal.width, _buttomExit.textureNormal.height), _buttomExit))
		{
			// Closing resets every tab and content flag, so the next opening starts with no tab
			// selected and no extra content.
			_drawLabelMission = false;
			_drawLabelVehicle = false;
			_activatedMission = false;
			_activatedCollectibles = false;
			_activatedLandmarks = false;
			_activatedVehicle = false;
			_activatedKillWeapons = false;
			_activatedBloodSlides = false;
			_activated = false;
		}
		
		//Mission Score
		if(!_activatedMission)
		{
			// Tabs share x = centre - 440 and step down 78 pixels each, from centre - 205 for
			// Mission Score through -127, -49, +29 and +107 to +185 for Blood Slides.
			if(AGUI.Button(new Rect(AScreen.width/2 - 440, AScreen.height/2 - 205, _buttomMissionScore.textureNormal.width, _buttomMissionScore.textureNormal.height), _buttomMissionScore))
			{
				// Selecting Mission Score turns on the completed-missions label and turns off the
				// vehicle content and every other tab.
				_drawLabelMission = true;
				_drawLabelVehicle = false;
				
				_activatedMission = true;
				_activatedCollectibles = false;
				_activatedLandmarks = false;
				_activatedVehicle = false;
				_activatedKillWeapons = false;
				_activatedBloodSlides = false;
			}
		}
		else
		{
			// A selected tab is drawn as a plain texture in the same rectangle, so clicking it
			// again has no effect until another tab or the exit button clears it.
			AGUI.DrawTexture(new Rect(AScreen.width/2 - 440, AScreen.height/2 - 205, _buttomMissionScore.textureNormal.width, _buttomMissionScore.textureNormal.height), _buttomMissionScore.textureDown);
		}
		
		//Collectibles
		if(!_activatedCollectibles)
		{
			// Same pattern as Mission Score; any tab other than Mission Score and Vehicles clears
			// both extra-content flags.
			if(AGUI.Button(new Rect(AScreen.width/2 - 440, AScreen.height/2 - 127, _buttomCollectibles.textureNormal.width, _buttomCollectibles.textureNormal.height), _buttomCollectibles))
			{
				_drawLabelMission = false;
				_drawLabelVehicle = false;
				
				_activatedCollectibles = true;
				_activatedMission = false;
				_activatedLandmarks = false;
				_activatedVehicle = false;
				_activatedKillWeapons = false;
				_activatedBloodSlides = false;
			}
		}
		else
		{
			AGUI.DrawTexture(new Rect(AScreen.width/2 - 440, AScreen.height/2 - 127, _buttomCollectibles.textureNormal.width, _buttomCollectibles.textureNormal.height), _buttomCollectibles.textureDown);
		}
		
		//Landmarks
		if(!_activatedLandmarks)
		{
			if(AGUI.Button(new Rect(AScreen.width/2 - 440, AScreen.height/2 - 49, _buttomLandmarks.textureNormal.width, _buttomLandmarks.textureNormal.height), _buttomLandmarks))
			{
				_drawLabelMission = false;
				_drawLabelVehicle = false;
				
				_activatedCollectibles = false;
				_activatedMission = false;
				_activatedLandmarks = true;
				_activatedVehicle = false;
				_activatedKillWeapons = false;
				_activatedBloodSlides = false;
			}	
		}
		else
		{
			AGUI.DrawTexture(new Rect(AScreen.width/2 - 440, AScreen.height/2 - 49, _buttomLandmarks.textureNormal.width, _buttomLandmarks.textureNormal.height), _buttomLandmarks.textureDown);
		}
		
		//Vehicle
		if(!_activatedVehicle)
		{
			// Vehicles is the only tab that sets _drawLabelVehicle.
			if(AGUI.Button(new Rect(AScreen.width/2 - 440, AScreen.height/2 + 29, _buttomVehicle.textureNormal.width, _buttomVehicle.textureNormal.height), _buttomVehicle))
			{
				_drawLabelMission = false;
				_drawLabelVehicle = true;
				
				_activatedCollectibles = false;
				_activatedMission = false;
				_activatedLandmarks = false;
				_activatedVehicle = true;
				_activatedKillWeapons = false;
				_activatedBloodSlides = false;
			}
		}
		else
		{
			AGUI.DrawTexture(new Rect(AScreen.width/2 - 440, AScreen.height/2 + 29, _buttomVehicle.textureNormal.width, _buttomVehicle.textureNormal.height), _buttomVehicle.textureDown);
		}
		
		//Kill Weapons
		if(!_activatedKillWeapons)
		{
			if(AGUI.Button(new Rect(AScreen.width/2 - 440, AScreen.height/2 + 107, _buttomKillWeapons.textureNormal.width, _buttomKillWeapons.textureNormal.height), _buttomKillWeapons))
			{
				_drawLabelMission = false;
				_drawLabelVehicle = false;
				
				_activatedCollectibles = false;
				_activatedMission = false;
				_activatedLandmarks = false;
				_activatedVehicle = false;
				_activatedKillWeapons = true;
				_activatedBloodSlides = false;
			}
		}
		else
		{
			AGUI.DrawTexture(new Rect(AScreen.width/2 - 440, AScreen.height/2 + 107, _buttomKillWeapons.textureNormal.width, _buttomKillWeapons.textureNormal.height), _buttomKillWeapons.textureDown);
		}
		
		//BloodSlides
		if(!_activatedBloodSlides)
		{
			if(AGUI.Button(new Rect(AScreen.width/2 - 440, AScreen.height/2 + 185, _buttomBloodSlides.textureNormal.width, _buttomBloodSlides.textureNormal.height), _buttomBloodSlides))
			{
				_drawLabelMission = false;
				_drawLabelVehicle = false;
				
				_activatedCollectibles = false;
				_activatedMission = false;
				_activatedLandmarks = false;
				_activatedVehicle = false;
				_activatedKillWeapons = false;
				_activatedBloodSlides = true;
			}
		}
		else
		{
			AGUI.DrawTexture(new Rect(AScreen.width/2 - 440, AScreen.height/2 + 185, _buttomBloodSlides.textureNormal.width, _buttomBloodSlides.textureNormal.height), _buttomBloodSlides.textureDown);
		}
		
		// Extra content is drawn after the tab column and to its right, at centre - 170 for the
		// mission label.
		if(_drawLabelMission)
		{
			AGUI.Label(new Rect(AScreen.width/2 -170, AScreen.height/2 -175, 200, 200), _textProfile, _textStyle);
		}
		
		if(_drawLabelVehicle)
		{
			// Choose-car button shown at centre - 70, centre + 160 while the Vehicles tab is
			// selected.
			AGUI.Button(new Rect(AScreen.width/2 -70, AScreen.height/2 + 160, _buttomChooseActiveCar.textureNormal.width, _buttomChooseActiveCar.textureNormal.height), _buttomChooseActiveCar);
		}

	}
}
