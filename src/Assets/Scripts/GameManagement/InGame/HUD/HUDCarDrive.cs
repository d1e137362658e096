/*
 * Draws on-screen driving controls for the current car and turns presses into InputManager values
 * on each GUI pass. AInitialize loads every button style from one atlas, AUpdate recomputes the
 * button rectangles from screen and texture sizes, and AOnGUI draws into those rectangles, so
 * until AUpdate has run they are all zero-sized. AOnGUI reads the car's isMoving, so
 * dexterCurrentCar must be assigned before the behaviour draws.
 */
using UnityEngine;

public class HUDCarDrive : ABehaviour<HudBehaviour>
{
    private DriveableCar _dexterCurrentCar;

    public DriveableCar dexterCurrentCar {
        get { return _dexterCurrentCar; }
        // Assigning a car also gives the compass behaviour that car's DexterCar component, keeping
        // compass and driving HUD on the same vehicle.
        set {
            _dexterCurrentCar = value;
            ((HUDCompass)manager.GetBehaviour(HudBehaviour.Compass)).dexterCar = _dexterCurrentCar.GetComponent<DexterCar>();
        }
    }
	
	AStyle _styleLeftSteerBtn;
	AStyle _styleRightSteerBtn;
	
	AStyle _styleBrakeTexture;
	AStyle _styleHandbrakeTexture;
	AStyle _styleAcceleratorTexture;
	AStyle _styleGoOutTexture;
	
	AStyle _addMusicToPlaylistBtn;
	AStyle _resetPlayListBtn;
	AStyle _resetCarPositionBtn;
	
	AImage.FromAtlas _textureResetCarDisabled;
	AImage.FromAtlas _textureDoorDisabled;
	
	Rect _brakeTextureRect;
	Rect _handbrakeTextureRect;
	Rect _acceleratorTextureRect;
	Rect _goOutTextureRect;
	Rect _musicButtonRect;
	Rect _leftDirectionalSteer;
	Rect _rightDirectionalSteer;
	
	bool _musicWasPlayerBefore;
	bool _imPlayingSound;
	
	#region Unity Functions
	public override void AOnEnable ()
	{
	}
	
	void OnApplicationFocus(bool focus)
	{
	}
	
	public override void AOnDisable ()
	{
		// Pauses the media player when the HUD is disabled unless _musicWasPlayerBefore is set,
		// and clears _imPlayingSound alongside it.
		if(!_musicWasPlayerBefore)
		{
			MediaPlayerBinding.pause();
			
			_imPlayingSound = false;
		}
	}
	
	public override void AInitialize ()
	{
		Texture2D texAtlas = ADataManager.GetTexture("Atlas/HUDInGame_01", true);
		
		_styleLeftSteerBtn = new AStyle();
		_styleLeftSteerBtn.textureNormal = ADataManager.GetAImageFromAtlas(texAtlas, "btn_left");
		_styleLeftSteerBtn.textureOver = ADataManager.GetAImageFromAtlas(texAtlas, "btn_left_selected");
		
		_styleRightSteerBtn = new AStyle();
		_styleRightSteerBtn.textureNormal = ADataManager.GetAImageFromAtlas(texAtlas, "btn_right");
		_styleRightSteerBtn.textureOver = ADataManager.GetAImageFromAtlas(texAtlas, "btn_right_selected");
		
		_styleBrakeTexture = new AStyle();
		_styleBrakeTexture.textureNormal = ADataManager.GetAImageFromAtlas(texAtlas, "btn_brake");
		_styleBrakeTexture.textureOver = ADataManager.GetAImageFromAtlas(texAtlas, "btn_brake_selected");
		
		_styleHandbrakeTexture = new AStyle();
		_styleHandbrakeTexture.textureNormal = ADataManager.GetAImageFromAtlas(texAtlas, "btn_powerbrake");
		_styleHandbrakeTexture.textureOver = ADataManager.GetAImageFromAtlas(texAtlas, "btn_powerbrake_selected");
		
		_styleAcceleratorTexture = new AStyle();
		_styleAcceleratorTexture.textureNormal = ADataManager.GetAImageFromAtlas(texAtlas, "btn_accelerate");
		_styleAcceleratorTexture.textureOver = ADataManager.GetAImageFromAtlas(texAtlas, "btn_accelerate_selected");

		_styleGoOutTexture = new AStyle();
		_styleGoOutTexture.textureNormal = ADataManager.GetAImageFromAtlas(texAtlas, "btn_exitcar");
		_styleGoOutTexture.textureOver = ADataManager.GetAImageFromAtlas(texAtlas, "btn_exitcar_selected");
		_textureDoorDisabled = ADataManager.GetAImageFromAtlas(texAtlas, "btn_exitcar_disabled");
		
		_addMusicToPlaylistBtn = new AStyle();
		_addMusicToPlaylistBtn.textureNormal = ADataManager.GetAImageFromAtlas(texAtlas, "add_songs_btn");
		_addMusicToPlaylistBtn.textureOver = ADataManager.GetAImageFromAtlas(texAtlas, "add_songs_btn_selected");
		
		_resetPlayListBtn = new AStyle();
		_resetPlayListBtn.textureNormal = ADataManager.GetAImageFromAtlas(texAtlas, "reset_playlist_btn");
		_resetPlayListBtn.textureOver = ADataManager.GetAImageFromAtlas(texAtlas, "reset_playlist_btn_selected");
		
		_resetCarPositionBtn = new AStyle();
		_resetCarPositionBtn.textureNormal = ADataManager.GetAImageFromAtlas(texAtlas, "btn_reset");
		_resetCarPositionBtn.textureDown = ADataManager.GetAImageFromAtlas(texAtlas, "btn_reset_selected");
		_textureResetCarDisabled = ADataManager.GetAImageFromAtlas(texAtlas, "btn_reset_disabled");
	}
	
	public override void AOnGUI ()
	{
		// Desktop players get no touch controls, and this pass leaves every InputManager value
		// unchanged.
		if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
			return;
		
		// The reset button is drawn at 80% of its texture size and can only be pressed while the
		// car is stopped; while moving, a disabled texture is drawn in its place.
		Rect resetPositionBtn = new Rect(15f, 100f, _resetCarPositionBtn.textureNormal.width* 0.8f, _resetCarPositionBtn.textureNormal.height * 0.8f);
		
		if(!_dexterCurrentCar.isMoving)
		{
			if(AGUI.Button(resetPositionBtn, _resetCarPositionBtn))
			{
				_dexterCurrentCar.ResetPosition();
			}
		}
		else
		{
			AGUI.DrawTexture(resetPositionBtn, _textureResetCarDisabled);
		}
		
		// Cleared each pass so the vertical axis stays 0 unless brake or accelerator is held; the
		// accelerator is checked last, so holding both gives 1.
		InputManager.Instance.verticalAxis = 0f;
		
		if(MenuModel.Instance.driveType == DriveType.Accelerometer) // accelerometer
		{
			// The y tilt modulo 1 keeps only its fractional part and its sign, then is scaled by
			// AMath.GetSignal of x and by 2.8; for example y = 1.25 keeps 0.25, and with a signal
			// of 1 that gives 0.7.
			InputManager.Instance.horizontalAxis = Input.acceleration.y % 1f * AMath.GetSignal(Input.acceleration.x) * 2.8f;
		}
		else // directional pad
		{
			// Reset first so steering is 0 when neither arrow is held; right is checked after
			// left, so holding both steers right.
			InputManager.Instance.horizontalAxis = 0f;
			if(AGUI.RepeatButton(_leftDirectionalSteer, _styleLeftSteerBtn, 5))
			{
				InputManager.Instance.horizontalAxis = -1f;
			}
			
			if(AGUI.RepeatButton(_rightDirectionalSteer, _styleRightSteerBtn, 5))
			{
				InputManager.Instance.horizontalAxis = 1f;
			}
		}
		
		// Both flags are cleared each pass so they read true only while their button is pressed in
		// this pass.
		InputManager.Instance.spacePressed = false;
		InputManager.Instance.actionKey1Pressed = false;
		
		// Leaving the car is only offered while it is stopped, otherwise the disabled door texture
		// is shown.
		if(!dexterCurrentCar.isMoving)
		{
			if(AGUI.Button(_goOutTextureRect, _styleGoOutTexture, 5))
			{
				InputManager.Instance.actionKey1Pressed = true;
			}
		}
		else
		{
			AGUI.DrawTexture(_goOutTextureRect, _textureDoorDisabled);
		}
		
		if(AGUI.RepeatButton(_brakeTextureRect, _styleBrakeTexture, 5))
		{
			InputManager.Instance.verticalAxis = -1f;
		}
		
		if(AGUI.RepeatButton(_handbrakeTextureRect, _styleHandbrakeTexture, 5))
		{
			InputManager.Instance.spacePressed = true;
		}
		
		if(AGUI.RepeatButton(_acceleratorTextureRect, _styleAcceleratorTexture, 5))
		{
			InputManager.Instance.verticalAxis = 1f;
		}
	}
	
	public override void AUpdate ()
	{
		// Accelerator sits in the bottom-right corner with a 15-pixel margin; e.g. a 1024x768
		// screen and a 100x100 texture place it at (909, 653).
		_acceleratorTextureRect = new Rect (AScreen.width - 15f - _styleAcceleratorTexture.textureNormal.width, AScreen.height - 15f - _styleAcceleratorTexture.textureNormal.height, _styleAcceleratorTexture.textureNormal.width, _styleAcceleratorTexture.textureNormal.height);
		
		// Brake sits above the accelerator with a 10-pixel gap, so in that example a
		// 100-pixel-high brake lands at y = 543.
		_brakeTextureRect = new Rect (_acceleratorTextureRect.x, _acceleratorTextureRect.y - (10f + _styleBrakeTexture.textureNormal.height), _styleBrakeTexture.textureNormal.width, _styleBrakeTexture.textureNormal.height);
		
		// Handbrake sits 15 pixels to the left of the accelerator on the same row.
		_handbrakeTextureRect = new Rect (_acceleratorTextureRect.x - _styleHandbrakeTexture.textureNormal.width - 15f, _acceleratorTextureRect.y, _styleHandbrakeTexture.textureNormal.width, _styleHandbrakeTexture.textureNormal.height);
		
		// Exit button is stacked above the brake with a 10-pixel gap, shifted right by one pixel.
		_goOutTextureRect = new Rect(_brakeTextureRect.x + 1f, _brakeTextureRect.y - (10f + _styleGoOutTexture.textureNormal.height), _styleGoOutTexture.textureNormal.width, _styleGoOutTexture.textureNormal.height);
		
		// Both steering buttons take the accelerator texture's size; left sits at the bottom-left
		// 15-pixel margin and right is placed 15 pixels after it.
		_leftDirectionalSteer = new Rect (15f, AScreen.height - _styleAcceleratorTexture.textureNormal.height - 15f, _styleAcceleratorTexture.textureNormal.width, _styleAcceleratorTexture.textureNormal.height);
		
		_rightDirectionalSteer = new Rect(_leftDirectionalSteer.x + _leftDirectionalSteer.width + 15f, _leftDirectionalSteer.y, _leftDirectionalSteer.width, _leftDirectionalSteer.height);
	}
	#endregion
}
