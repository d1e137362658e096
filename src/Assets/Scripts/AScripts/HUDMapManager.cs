/*
 * Full-screen map overlay: AUpdate turns the world X/Z positions of Dexter, his current car and
 * the compass target into pixel offsets from a map-centre transform, and AOnGUI draws the map and
 * the markers at those offsets, plus invisible buttons for fast travel. The car and target are
 * read each time through the HUDCarDrive and HUDCompass handed to AInitialize, so AInitialize must
 * run before the overlay is shown. Show and Hide switch the activated flag together with cursor
 * visibility and camera movement.
 */
using UnityEngine;

public class HUDMapManager {
	
	/// <summary>
	/// Gate for both AUpdate and AOnGUI; set it through Show and Hide so the cursor and camera stay
	/// in step with it.
	/// </summary>
	public bool activated;
	
	AImage.FromAtlas _mapImage;
	AImage.FromAtlas _mapInfo;
	
	AStyle _closeBtn;
	
	AImage.FromAtlas _dexterMarker;
	AImage.FromAtlas _dexterCarMarker;
	AImage.FromAtlas _dexterHouseMaker;
	AImage.FromAtlas _policeStationMarker;
	AImage.FromAtlas _targetMarker;

	/// <summary>
	/// Offsets in screen pixels, written by AUpdate and read by AOnGUI and CheckFastTravel; until
	/// AUpdate runs while active they stay at zero, which puts a marker at the screen centre.
	/// </summary>
	Vector2 _dexterMarkerPosition = Vector2.zero;
	Vector2 _dexterCarMarkerPosition = Vector2.zero;
	Vector2 _dexterHouseMakerPosition;
	Vector2 _policeStationMarkerPosition;
	Vector2 _targetMarkerPosition;
	
	/// <summary>
	/// Taken from CenterOfTheMap on the first active AUpdate; every marker offset is measured from
	/// its X/Z position.
	/// </summary>
	Transform _centerOfMap;
	
	/// <summary>
	/// Read on every use, so a car change in the HUD shows up on the next frame; when null, the car
	/// marker and its teleport button are skipped.
	/// </summary>
	DriveableCar _currentCar
	{
		get
		{
			return _hudCar.dexterCurrentCar;
		}
	}
	
	Transform _targetTransform
	{
		get
		{
			return _hudCompass.target;
		}
	}
	
	DexterManager _dexter;

	HUDCarDrive _hudCar;
	HUDCompass _hudCompass;
	
	public void AInitialize(HUDCarDrive carHud, HUDCompass hudCompass)
	{
		_hudCar = carHud;
		_hudCompass = hudCompass;
		
		AImage atlas = ADataManager.GetTexture("Atlas/InGameMenu_01");

		_mapImage = ADataManager.GetAImageFromAtlas(atlas, "map");
		_mapInfo = ADataManager.GetAImageFromAtlas(atlas, "map_infos");
		
		_dexterMarker = ADataManager.GetAImageFromAtlas(atlas, "DexterLocationMarker");
		_dexterCarMarker = ADataManager.GetAImageFromAtlas(atlas, "carLocationMarker");
		_dexterHouseMaker = ADataManager.GetAImageFromAtlas(atlas, "dexterHouseMarker");
		_policeStationMarker = ADataManager.GetAImageFromAtlas(atlas, "policeStationMarker");
		_targetMarker = ADataManager.GetAImageFromAtlas(atlas, "waypointMarker");
		
		if (_dexter == null)
		{
			_dexter = DexterManager.instance;
		}
		
		_closeBtn = new AStyle();
		_closeBtn.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "btn_exit_sm");
		_closeBtn.textureDown = ADataManager.GetAImageFromAtlas(atlas, "btn_exit_selected_sm");
	}
	
	public void AOnGUI()
	{
		if (!activated)
		{
			return;
		}

		GUI.DrawTexture(new Rect(0, 0, AScreen.width, AScreen.height), AScreen.blackDotImg);

		// Drawing scale relative to a 1024-pixel-wide layout; at 2048 wide every map image is
		// drawn at double size.
		float _relativeImage = AScreen.width/1024;
		
		AGUI.DrawTexture(new Rect(AScreen.halfWidth - _mapImage.width*0.5f*_relativeImage, AScreen.halfHeight - _mapImage.height*0.5f*_relativeImage, _mapImage.width*_relativeImage, _mapImage.height*_relativeImage), _mapImage);
		AGUI.DrawTexture(new Rect(50*_relativeImage, 150*_relativeImage, _mapInfo.width*_relativeImage, _mapInfo.height*_relativeImage), _mapInfo);
		
		// CheckFastTravel uses this same test and the same rectangle for the car teleport button.
		if (_currentCar != null && !_currentCar.dexterIsInside)
		{
			AGUI.DrawTexture(new Rect(AScreen.halfWidth - _dexterCarMarker.width*_relativeImage*0.5f - _dexterCarMarkerPosition.x, AScreen.halfHeight - _dexterCarMarker.height*_relativeImage*0.5f + _dexterCarMarkerPosition.y, _dexterCarMarker.width*_relativeImage, _dexterCarMarker.height*_relativeImage), _dexterCarMarker);
		}

		if (_targetTransform != null)
		{
			AGUI.DrawTexture(new Rect(AScreen.halfWidth - _targetMarker.width*_relativeImage*0.5f - _targetMarkerPosition.x, AScreen.halfHeight - _targetMarker.height*_relativeImage*0.5f + _targetMarkerPosition.y, _targetMarker.width*_relativeImage, _targetMarker.height*_relativeImage), _targetMarker);
		}
		
		//Setinha com a rotação do dexter na minimap
		Rect markerRect = new Rect(AScreen.halfWidth - _dexterMarker.width*_relativeImage*0.5f - _dexterMarkerPosition.x, AScreen.halfHeight - _dexterMarker.height*_relativeImage*0.5f + _dexterMarkerPosition.y, _dexterMarker.width*_relativeImage, _dexterMarker.height*_relativeImage);
		// The GUI matrix is saved, rotated around the arrow's centre by Dexter's yaw, and restored
		// right after the draw; without the restore the close and fast-travel buttons would be
		// rotated too.
		Matrix4x4 matrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(_dexter.transform.eulerAngles.y, new Vector2(markerRect.x + _dexterMarker.width*_relativeImage*0.5f, markerRect.y + _dexterMarker.height*_relativeImage*0.5f));
		AGUI.DrawTexture(markerRect, _dexterMarker);
		GUI.matrix = matrix;
		
		//Botão de Fechar o mapa
		if (AGUI.Button(new Rect(AScreen.width - 100 - _closeBtn.textureNormal.width, 100, _closeBtn.textureNormal.width, _closeBtn.textureNormal.height), _closeBtn))
		{
			Hide();
		}

		CheckFastTravel(_relativeImage);


	}
	
	public void AUpdate () 
	{
		if (!activated)
		{
			return;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Hide();
		}
		
		if (_centerOfMap == null)
		{
			_centerOfMap = CenterOfTheMap.transform;
		}
		
		float _relativeImage = AScreen.width/1024;
		
		//NUMEROS MÁGICOS!!!!!!1!!1
		_relativeImage *= 0.35177866f;
		
		if (_dexter != null)
		{
			// Height is ignored. AOnGUI subtracts the x offset and adds the y offset, so a larger
			// world X moves the marker left and a larger world Z moves it down on screen.
			Vector2 dexterPosition = new Vector2(_dexter.transform.position.x, _dexter.transform.position.z);
			Vector2 dexterMarkPosDist = dexterPosition - new Vector2(_centerOfMap.position.x, _centerOfMap.position.z);
			dexterMarkPosDist = dexterMarkPosDist * _relativeImage;
			_dexterMarkerPosition = dexterMarkPosDist;
		}
		
		if (_currentCar != null)
		{
			Vector2 dexterCarPosition = new Vector2(_currentCar.transform.position.x, _currentCar.transform.position.z);
			Vector2 dexterCarMarkPosDist = dexterCarPosition - new Vector2(_centerOfMap.position.x, _centerOfMap.position.z);
			dexterCarMarkPosDist = dexterCarMarkPosDist * _relativeImage;
			_dexterCarMarkerPosition = dexterCarMarkPosDist;
		}
		
		if (_targetTransform != null)
		{
			Vector2 targetPosition = new Vector2(_targetTransform.position.x, _targetTransform.position.z);
			Vector2 targetMarkPosDist = targetPosition - new Vector2(_centerOfMap.position.x, _centerOfMap.position.z);
			targetMarkPosDist = targetMarkPosDist * _relativeImage;
			_targetMarkerPosition = targetMarkPosDist;
		}
		
	}
	
	public void Show()
	{
		// Clearing _pressed re-arms the car teleport for this opening of the map.
		_pressed = false;
		activated = true;
		Screen.showCursor = true;
		((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).DisableMovement();
	}
	
	public void Hide()
	{
		activated = false;
		Screen.showCursor = false;
		((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).EnableMovement();
	}
	
	/// <summary>
	/// Borderless, textless buttons act as hotspots: two at fixed places around the screen centre
	/// load the DexterApartment and Laboratory scenes, and a third over the car marker teleports
	/// Dexter to the car.
	/// </summary>
	void CheckFastTravel(float relativeNumber)
	{
		if (GUI.Button(new Rect(AScreen.halfWidth + 45*relativeNumber, AScreen.halfHeight - 240*relativeNumber, 60*relativeNumber, 60*relativeNumber), string.Empty, GUIStyle.none))
		{
			LoadLevelManager.LoadLevel("DexterApartment");
		}
		
		if (GUI.Button(new Rect(AScreen.halfWidth -  60*relativeNumber, AScreen.halfHeight + 145*relativeNumber, 60*relativeNumber, 60*relativeNumber), string.Empty, GUIStyle.none))
		{
			LoadLevelManager.LoadLevel("Laboratory");
		}
		
		if (_currentCar != null && !_currentCar.dexterIsInside)
		{
			if (GUI.Button(new Rect(AScreen.halfWidth - _dexterCarMarker.width*relativeNumber*0.5f - _dexterCarMarkerPosition.x, AScreen.halfHeight - _dexterCarMarker.height*relativeNumber*0.5f + _dexterCarMarkerPosition.y, _dexterCarMarker.width*relativeNumber, _dexterCarMarker.height*relativeNumber), string.Empty, GUIStyle.none))
			{
				TeleportDexterToCar();
			}
		}
	}

	/// <summary>
	/// Set on the first teleport click and cleared only by Show, so clicks during the fade start no
	/// second timer.
	/// </summary>
	bool _pressed;
	void TeleportDexterToCar()
	{
		if (_pressed)
		{
			return;
		}
		_pressed = true;
		AScreen.FadeOut(1);

		// After a one-second wait matching the fade-out, Dexter moves to the car's hold position
		// and takes its yaw while keeping his own X and Z rotation; then the map closes and the
		// screen fades back in.
		ATimer.TimedFunction(1f, ()=>{
			_dexter.transform.position = _currentCar.dexterHoldPosition.position;
			_dexter.transform.eulerAngles = new Vector3(_dexter.transform.eulerAngles.x, _currentCar.dexterHoldPosition.eulerAngles.y, _dexter.transform.eulerAngles.z);
			Hide();
			AScreen.FadeIn(1);
		});

	}
}
