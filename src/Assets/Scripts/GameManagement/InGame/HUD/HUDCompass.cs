/*
 * Shows a 3D arrow that points at a target transform, but only while the loaded level is "Game".
 * SetTarget stores the transform. Each AUpdate then turns the arrow toward it through
 * DexterManager's pointer, and hides the arrow when there is no target.
 */
using UnityEngine;

public class HUDCompass : ABehaviour<HudBehaviour>
{
	public DexterCar dexterCar;
	
	public GameObject arrow;
	public Camera arrowCamera;
	AImage _texHUDAtlas;

	AImage.FromAtlas _texAtlasCompass;
	AImage.FromAtlas _texTarget;
	AImage.FromAtlas _textTargetCar;
	
	Rect _compassRect;
	Rect _targetPosition;
	Rect _targetCarPosition;
	
	float _targetCompassPosX;
	float _compassAngle;
	float _compassAngleLerp;
	
	Transform _target;
	
	public Transform target{
		get {return _target;}
	}
	
	#region unity methods
	public override void AInitialize ()
	{
		// Outside the "Game" level, setup is skipped, so the atlas is not loaded and the arrow's
		// active state is left as it was.
		if(Application.loadedLevelName != "Game") return;
		
		_texHUDAtlas = ADataManager.GetTexture("Atlas/HUDInGame_01",true);
		
		// The arrow starts hidden, and UpdateTarget shows it once a target is set.
		arrow.SetActiveRecursively(false);
	}
	
	public override void AOnGUI ()
	{
		if(Application.loadedLevelName != "Game") return;
		
		DrawCompass();
		DrawTarget();
	}
	
	public override void AUpdate ()
	{
		if(Application.loadedLevelName != "Game") return;
		
		UpdateTarget();
		UpdateCompass();
	}
	#endregion
	
	
	void DrawCompass()
	{
	}
	
	void UpdateTarget()
	{
		if(Application.loadedLevelName != "Game") return;
		
		//_target when discovered by find suspect manager!!!
		if(_target != null)
		{
			if(!arrow.active) 
			{
				arrow.SetActiveRecursively(true);
			}
			
			// The shared pointer is aimed at the target and the arrow copies its rotation, so the
			// arrow faces the target in world space.
			DexterManager.instance.pointer.LookAt(target.position);
			arrow.transform.rotation = DexterManager.instance.pointer.rotation;
			
			// Only the arrow camera's yaw follows the main camera, and its pitch and roll are
			// kept.
			arrowCamera.transform.eulerAngles = AVector3.SetVar(arrowCamera.transform.eulerAngles, 'y', Camera.mainCamera.transform.eulerAngles.y);
		}
		else
		{
			if(arrow.active) 
			{
				arrow.SetActiveRecursively(false);
			}
		}
	}

	void DrawTarget()
	{
	}
	
	void UpdateCompass()
	{
	}
	
	#region Public methods
	public void SetTarget(Transform newTarget, CompassTargetType targetType)
	{
		// Passing null hides the arrow on the next update.
		_target = newTarget;
		switch(targetType)
		{
		case CompassTargetType.Target:
			break;
		case CompassTargetType.Suspect:
			break;
		}
	}
	#endregion
}
