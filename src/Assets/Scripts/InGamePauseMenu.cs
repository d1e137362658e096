/*
 * Draws a pause window with six image buttons and hands the screen to one of three sub-screens
 * (character profile, active case, settings) while any of them is open. AInitialize loads every
 * texture from one atlas and builds the sub-screens; it needs SetOptions called first, because it
 * initializes the options object it was given. AOnGUI does nothing until Show sets activated.
 * While no sub-screen flag is raised it draws the menu; otherwise it forwards the GUI call to all
 * three sub-screens. Hide clears every sub-screen flag as well as its own, and Show and Hide
 * switch the cursor and the Dexter camera's movement together.
 */
using UnityEngine;

public class InGamePauseMenu {
	AImage.FromAtlas _windowBackground;
	AImage.FromAtlas _caseDisabledBtn;
	
	AStyle _buttonResume;
	AStyle _buttonProfile;
	AStyle _buttonCase;
	AStyle _buttonSettings;
	AStyle _buttonExit;
	AStyle _buttonMainMenu;
	
	ActiveCaseManager _activeCase;
	InGameOptions _options;
	CharacterProfileManager _characterProfile;
	
	public bool activated;
	
	public InGamePauseMenu(){
		
	}
	
	/// <summary>
	/// Must be called before AInitialize, which calls AInitialize on the stored object; without it
	/// that call throws a NullReferenceException.
	/// </summary>
	public void SetOptions(InGameOptions options){
		this._options = options;
	}
	
	public void AInitialize(){
		AImage atlas = ADataManager.GetTexture("Atlas/InGamePauseMenu_01", true);
		_windowBackground = ADataManager.GetAImageFromAtlas(atlas, "pause_menu_backing");
		
		_buttonResume = new AStyle(); 
		_buttonResume.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "resume_btn");
		_buttonResume.textureDown = ADataManager.GetAImageFromAtlas(atlas, "resume_btn_selected");
		
		_buttonProfile = new AStyle(); 
		_buttonProfile.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "profile_btn");
		_buttonProfile.textureDown = ADataManager.GetAImageFromAtlas(atlas, "profile_btn_selected");
		
		_buttonCase = new AStyle(); 
		_buttonCase.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "case_btn");
		_buttonCase.textureDown = ADataManager.GetAImageFromAtlas(atlas, "case_btn_selected");
		_caseDisabledBtn = ADataManager.GetAImageFromAtlas(atlas, "case_btn_disabled");
		
		
		_buttonSettings = new AStyle(); 
		_buttonSettings.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "settings_btn");
		_buttonSettings.textureDown = ADataManager.GetAImageFromAtlas(atlas, "settings_btn_selected");
		
		_buttonExit = new AStyle(); 
		_buttonExit.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "btn_exit_sm");
		_buttonExit.textureDown = ADataManager.GetAImageFromAtlas(atlas, "btn_exit_selected_sm");
		
		_buttonMainMenu = new AStyle(); 
		_buttonMainMenu.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "main_menu_512x128");
		_buttonMainMenu.textureDown = ADataManager.GetAImageFromAtlas(atlas, "main_menu_active_512x128");
		
		_activeCase = new ActiveCaseManager();
		_activeCase.AInitialize();
		_characterProfile = new CharacterProfileManager();
		_characterProfile.AInitialize();
		_options.AInitialize();
	}
	
	/// <summary>
	/// Only the options object gets a per-frame update here; the profile and case screens are
	/// driven solely through AOnGUI.
	/// </summary>
	public void AUpdate(){
		_options.AUpdate();	
	}
	
	public void AOnGUI(){

		// This flag is raised by Show and cleared by Hide, so nothing is drawn between a Hide and
		// the next Show.
		if(!activated) return;
		
		// While a sub-screen is open the main window is not drawn at all, so its buttons cannot be
		// clicked underneath that sub-screen.
		if(IsAbleToReceiveClick()){
		
			//Fundo
			AGUI.DrawTexture(
				new Rect(
					AScreen.width/2-_windowBackground.width/2,
					AScreen.height/2-_windowBackground.height/2,
					_windowBackground.width,
					_windowBackground.height
					),
				_windowBackground
			);
			
			//Fechar
			if(AGUI.Button(
				new Rect(
					AScreen.width/2+176,
					AScreen.height/2-290,
					_buttonExit.textureNormal.width,
					_buttonExit.textureNormal.height
					),
				_buttonExit,
				60)
			) {
				// Closing through the corner button does the same as Resume. The other buttons
				// share the x offset -164 from screen centre and sit 105 pixels apart vertically:
				// -260, -155, -50, +55 and +160.
				Hide();
			}
			
			//Resume
			if(AGUI.Button(
				new Rect(
					AScreen.width/2-164,
					AScreen.height/2-260,
					_buttonResume.textureNormal.width,
					_buttonResume.textureNormal.height
					),
				_buttonResume)
			) {
				Hide();
			}
			
			//PlayerProfile
			if(AGUI.Button(
				new Rect(
					AScreen.width/2-164,
					AScreen.height/2-155,
					_buttonProfile.textureNormal.width,
					_buttonProfile.textureNormal.height
					),
				_buttonProfile)) {
				_characterProfile.activated = true;
			}
			
			//Case
			if(GameModel.Instance.currentCase == null) {
				// With no current case this is only a picture and cannot open the case screen; its
				// size is still taken from the normal case texture, so the layout stays the same.
				AGUI.DrawTexture(
					new Rect(
						AScreen.width/2-164,
						AScreen.height/2-50,
						_buttonCase.textureNormal.width,
						_buttonCase.textureNormal.height
						),
					_caseDisabledBtn);
			}else{
				if(AGUI.Button(
					new Rect(
						AScreen.width/2-164,
						AScreen.height/2-50,
						_buttonCase.textureNormal.width,
						_buttonCase.textureNormal.height
					),
				_buttonCase)) {
					// Raising this flag makes IsAbleToReceiveClick false, so from the next GUI
					// pass the case screen is drawn in place of the menu.
					_activeCase.activated = true;
				}
			}
			
			//Settings
			if(AGUI.Button(
				new Rect(
					AScreen.width/2-164,
					AScreen.height/2+55,
					_buttonSettings.textureNormal.width,
					_buttonSettings.textureNormal.height
					),
				_buttonSettings)) {
				_options.active = true;
			}
			
			//Main Menu
			
			if(AGUI.Button(
				new Rect(
					AScreen.width/2-164,
					AScreen.height/2+160,
					_buttonMainMenu.textureNormal.width,
					_buttonMainMenu.textureNormal.height
					),
				_buttonMainMenu)) {
				LoadLevelManager.LoadLevel("MainMenu");
			}
			
		}else{
			// Every sub-screen receives the call whichever flag is set; the menu comes back once
			// all three flags are false again.
			_characterProfile.AOnGUI();
			_activeCase.AOnGUI();
			_options.AOnGUI();
		}
	}
	
	bool IsAbleToReceiveClick() {
		// True only when none of the three sub-screens is open; for example, with settings open
		// (_options.active true) it returns false and AOnGUI forwards to the sub-screens.
		return !(_activeCase.activated || _options.active || _characterProfile.activated);
	}
	
	public void Show(){
		activated = true;
		Screen.showCursor = true;
		((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).DisableMovement();	
	}
	
	public void Hide(){
		// Clearing the sub-screen flags means a later Show opens at the main window rather than at
		// whichever sub-screen was left open.
		_activeCase.activated = false;
		_options.active = false;
		_characterProfile.activated = false;
		
		activated = false;
		Screen.showCursor = false;
		((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).EnableMovement();
	}
}
