/*
 * Drives a car's wheel colliders from stored input and keeps the wheel meshes, lights and engine
 * sound in step with them. ReceiveInput only stores the axes and the hand-brake flag. AUpdate,
 * which is meant to run after AInitialize, reads the averaged rear-wheel rpm and sets the engine
 * pitch from it. It then zeroes every torque and, in order, picks a gear, applies motor or brake
 * torque, steers, moves the wheel meshes and applies the hand brake. Gears are parallel arrays of
 * rpm ceilings and torques. The car's pose is written to GameModel each update and read back on
 * initialize.
 */
using UnityEngine;

public class CarEngine : MonoBehaviour
{
	/// <summary>
	/// Colliders and graphics are paired by index, and the loops index the graphic arrays with the
	/// collider counts, so each pair of arrays must have the same length.
	/// </summary>
	public WheelCollider[] frontWheels = new WheelCollider[2];
	public WheelCollider[] rearWheels = new WheelCollider[2];
	public Transform[] frontWheelsGraphic = new Transform[2];
	public Transform[] rearWheelsGraphic = new Transform[2];
	
	/// <summary>
	/// Lights are switched by enabling their renderers; ManageAcceleration turns them all off each
	/// update before the brake and reverse checks turn some back on.
	/// </summary>
	public MeshRenderer[] brakeLights;
	public MeshRenderer[] backwardsLights;
	
	public Transform centerOfMass;
	public bool isMoving = false;
	
	/// <summary>
	/// The steer angle is in degrees and is scaled by the horizontal axis. BrakeTorque answers
	/// opposite input, AutoBrakeTorque answers no input, and HandBrakeStiffnes replaces the rear
	/// sideways stiffness while the hand brake is held.
	/// </summary>
	private const float
		AngularFrontWheelRotation = 25f,
		BrakeTorque = 350f,
		AutoBrakeTorque = 80f,
		HandBrakeStiffnes = 0.045f,
		HandBrakeTorque = 110f;
	
	/// <summary>
	/// Gear i accelerates only while wheel rpm is below _forwardGearsMaxRPM[i], and then applies
	/// _forwardGearsTorque[i]; this gives gears 0 to 4.
	/// </summary>
	private float[]
		_forwardGearsMaxRPM = new float[] {20, 200, 380, 500, 1100},
		_forwardGearsTorque = new float[] {80, 70, 50, 55, 65};
	/// <summary>
	/// Reverse uses negative values: a torque of -70 drives the wheels backwards until rpm falls to
	/// -350.
	/// </summary>
	private float
		_backwardGearMaxRPM = -350,
		_backwardGearTorque = -70;
	
	/// <summary>
	/// Accumulated Euler angles for each wheel mesh; x grows with wheel spin, so the meshes roll
	/// without reading back the wrapped transform angle.
	/// </summary>
	private AVector3[]
		_frontWheelRotations, _rearWheelRotations;
	private float
		_wheelsRPM;
	private int _currentGear;
	/// <summary>
	/// Captured at initialize as the target that the hand-brake release tween returns to.
	/// </summary>
	private float _originalRearWheelsStiffnes;
	private bool _handBrakeActive;
	private ATweenNodule _handBrakeTween;
	
	private float _verticalAxis, _horizontalAxis;
	private bool _handBrakePressed;
	
	private ASoundNodule _engineSound;
	
	public void AInitialize()
	{
		// The saved pose is restored only during a case or in the kill room, and only if one was
		// saved; a zero position counts as none.
		if(GameModel.Instance.currentCase != null
		   || GameModel.Instance.currentGameLocation == LocationType.KillRoom)
		{
			if(GameModel.Instance.currentCarPosition != Vector3.zero)
			{
				transform.position = GameModel.Instance.currentCarPosition;
				transform.eulerAngles = GameModel.Instance.currentCarRotation;
			}
		}
			
		// Read from the first rear wheel only; every rear wheel gets this value back when the hand
		// brake is released.
		_originalRearWheelsStiffnes = rearWheels[0].sidewaysFriction.stiffness;
		
		// Created here so ManageHandBrake can call Stop before any release tween exists.
		_handBrakeTween = new ATweenNodule();
		
		_currentGear = 0;
		
		// AUpdate reapplies this whenever the marker's local position changes.
		rigidbody.centerOfMass = centerOfMass.localPosition;
		_frontWheelRotations = new AVector3[frontWheels.Length];
		_rearWheelRotations = new AVector3[rearWheels.Length];
		
		for(int i=0; i < frontWheelsGraphic.Length; i++)
		{
			_frontWheelRotations[i] = frontWheelsGraphic[i].localEulerAngles;
		}
		for(int i=0; i < rearWheelsGraphic.Length; i++)
		{
			_rearWheelRotations[i] = rearWheelsGraphic[i].localEulerAngles;
		}
		
		AudioClip _engineClip = new AudioClip();
		DexterCar _dexterCar = GetComponent<DexterCar>();
		
		// The clip is chosen by the model type on the DexterCar component of the same GameObject;
		// Escape and any type not listed use the default clip.
		switch(_dexterCar.type)
		{
		case CarModelType.Taurus:
			_engineClip = ADataManager.GetAudio("carEngine01");
			break;
		case CarModelType.Hunter:
			_engineClip = ADataManager.GetAudio("carEngine02");
			break;
		case CarModelType.Escape:
		default:
			_engineClip = ADataManager.GetAudio("carEngine03");
			break;
		case CarModelType.Fury:
			_engineClip = ADataManager.GetAudio("carEngine06");
			break;
		case CarModelType.Mova:
			_engineClip = ADataManager.GetAudio("carEngine05");
			break;
		}
		
		// The looping sound is paused right away, so it stays silent until TurnOn; pitch
		// correction is off so the pitch that AUpdate sets is used as it stands.
		_engineSound = ASound.Play2D(_engineClip, true, Channel.World);
		_engineSound.disablePitchCorrection = true;
		_engineSound.Pause();
	}
	
	public void TurnOn()
	{
		_engineSound.Play();
	}
	public void TurnOff()
	{
		_engineSound.Pause();
	}
	
	private void ManageFlipAvoidance()
	{
	}
	
	/// <summary>
	/// Picks the lowest gear whose ceiling exceeds rpm: the loop runs downward, so the smallest
	/// qualifying index is assigned last. For rpm 250, gears 2, 3 and 4 qualify and the result is
	/// 2; negative rpm gives gear 0.
	/// </summary>
	private void ManageGear()
	{
		_currentGear = 0;
		for(int i = _forwardGearsTorque.Length -1; i >= 0; i--)
		{
			if(_wheelsRPM < _forwardGearsMaxRPM[i])
			{
				_currentGear = i;
			}
		}
		// At rpm of 1100 or more no gear qualifies and the loop leaves 0, so this moves the car to
		// the top gear, 4.
		if(_currentGear == 0 && _wheelsRPM > _forwardGearsMaxRPM[0])
			_currentGear = _forwardGearsMaxRPM.Length -1;
	}
	
	/// <summary>
	/// Runs every update with the held state. On the frame of release, a 3-second CubicOut tween
	/// eases the stiffness back and clears rear brake torque at each step. While the brake is held,
	/// any release tween is stopped and the low stiffness and HandBrakeTorque are set again each
	/// frame; this runs after ManageAcceleration, so it overrides rear brake torque.
	/// </summary>
	private void ManageHandBrake(bool handBrakeActive)
	{
		if(_handBrakeActive && !handBrakeActive)
		{
			_handBrakeTween.Stop();
			_handBrakeTween = ATween.FloatTo(HandBrakeStiffnes, _originalRearWheelsStiffnes, 3,
			                                 false, ATweenEase.CubicOut, 0,
			     (newStiffness) =>
				{
					// WheelFrictionCurve is a struct, so the curve is copied, changed and then
					// assigned back to each wheel.
					WheelFrictionCurve _specialFriction = rearWheels[0].sidewaysFriction;
					_specialFriction.stiffness = newStiffness;
					foreach(var wheel in rearWheels)
					{
						wheel.sidewaysFriction = _specialFriction;
						wheel.brakeTorque = 0;
					}
				});
		}
		
		_handBrakeActive = handBrakeActive;
		WheelFrictionCurve _specialFriction = rearWheels[0].sidewaysFriction;
		if(_handBrakeActive)
		{
			_handBrakeTween.Stop();
			_specialFriction.stiffness = HandBrakeStiffnes;
			foreach(var wheel in rearWheels)
			{
				wheel.sidewaysFriction = _specialFriction;
				wheel.brakeTorque = HandBrakeTorque;
			}
		}
	}
	
	/// <summary>
	/// Nothing is applied here; the values take effect on the next AUpdate.
	/// </summary>
	public void ReceiveInput(float verticalAxis, float horizontalAxis, bool handbrakeActive)
	{
		_horizontalAxis = horizontalAxis;
		_verticalAxis = verticalAxis;
		_handBrakePressed = handbrakeActive;
	}
	
	public void AUpdate()
	{
		if(rigidbody.centerOfMass != centerOfMass.localPosition)
		{
			rigidbody.centerOfMass = centerOfMass.localPosition;
		}
		
		// The pitch below uses _currentGear from the previous update, because ManageGear runs
		// later.
		SetCurrentWheelRPM(out _wheelsRPM);
		
		var _maxRPMToCalculate = _forwardGearsMaxRPM[_currentGear];
		if(_wheelsRPM < 0)
			_maxRPMToCalculate = _backwardGearMaxRPM;
		
		// For example, rpm 190 in gear 1 (ceiling 200) gives 0.95 and a pitch of 1.57; in reverse
		// both values are negative, so -175 / -350 gives 0.5 and a pitch of 1.3.
		var _currentSpeedRelativeToRPM = _wheelsRPM / _maxRPMToCalculate;
		if(_engineSound.audioSource != null)
			_engineSound.pitch = _currentSpeedRelativeToRPM * 0.6f + 1f;
		
		// Clearing first keeps torques from carrying over, since the later steps set only what
		// applies this frame.
		ClearCarBuffers();
		ManageGear();
		ManageAcceleration(_verticalAxis);
		ManageDirection(_horizontalAxis);
		ManageWheelGraphics();
		ManageHandBrake(_handBrakePressed);
		ManageFlipAvoidance();
		
		// Reverse lights come on whenever the rear wheels spin backwards, after ManageAcceleration
		// has turned them off.
		if(_wheelsRPM < 0)
			foreach(var lights in backwardsLights)
				lights.enabled = true;
		
		// The pose saved here is what AInitialize restores.
		if(gameObject.active)
		{
			GameModel.Instance.currentCarPosition = transform.position;
			GameModel.Instance.currentCarRotation = transform.eulerAngles;
		}
	}
	
	/// <summary>
	/// Averages the rear wheels' rpm; any nonzero average, however small, sets isMoving.
	/// </summary>
	private void SetCurrentWheelRPM(out float toSet)
	{
		float rpm = 0;
		foreach(var wheel in rearWheels)
		{
			rpm += wheel.rpm;
		}
		rpm /= rearWheels.Length;
		
		toSet = rpm;
		isMoving = rpm != 0;
	}
	
	/// <summary>
	/// Forward input while the car moves backward faster than 1 unit per second along its local z
	/// brakes instead of driving; otherwise torque is applied only below the current gear's
	/// ceiling. Reverse mirrors this with the -350 limit, and no input applies the lighter auto
	/// brake.
	/// </summary>
	private void ManageAcceleration(float vertical)
	{
		foreach(var lights in brakeLights)
			lights.enabled = false;
		foreach(var lights in backwardsLights)
			lights.enabled = false;
		
		if(vertical > 0)
		{
			if(transform.InverseTransformDirection(rigidbody.velocity).z < -1)
				ActiveBrake();
			else if(_wheelsRPM < _forwardGearsMaxRPM[_currentGear])
				StepInTheAccelerator(_forwardGearsTorque[_currentGear]);
		}
		else if(vertical < 0)
		{
			if(transform.InverseTransformDirection(rigidbody.velocity).z > 1)
				ActiveBrake();
			else if(_wheelsRPM > _backwardGearMaxRPM)
				StepInTheAccelerator(_backwardGearTorque);
		}
		else
		{
			ActiveBrake(AutoBrakeTorque);
		}
	}
	/// <summary>
	/// Collider angle and mesh yaw are both 25 degrees times the axis; an axis of -0.5 gives -12.5.
	/// </summary>
	private void ManageDirection(float horizontal)
	{
		for(int i = 0; i < frontWheels.Length; i++)
		{
			frontWheels[i].steerAngle = AngularFrontWheelRotation * horizontal;
			frontWheelsGraphic[i].localEulerAngles = new Vector3(frontWheelsGraphic[i].localEulerAngles.x, AngularFrontWheelRotation * horizontal, 0);
		}
	}
	
	/// <summary>
	/// A grounded wheel's mesh centre is placed one radius above the contact point; an airborne
	/// mesh eases toward full suspension extension at 15 × deltaTime per frame. Spin adds rpm ×
	/// deltaTime × 6 degrees, since 360 / 60 turns rpm into degrees per second. Finally x and z
	/// snap to the collider, so only height follows the suspension.
	/// </summary>
	private void ManageWheelGraphics()
	{
		for(int i = 0; i < frontWheels.Length; i++)
		{
			if(frontWheels[i].isGrounded)
			{
				WheelHit _groundHit;
				
				frontWheels[i].GetGroundHit(out _groundHit);
				frontWheelsGraphic[i].transform.position = AVector3.SetVar(frontWheelsGraphic[i].position, 'y', _groundHit.point.y + frontWheels[i].radius);
			}
			else
			{
				AVector3 _allTheWayUp = frontWheels[i].transform.position - (frontWheels[i].transform.up * frontWheels[i].suspensionDistance);

				frontWheelsGraphic[i].transform.position = Vector3.Lerp(frontWheelsGraphic[i].transform.position, _allTheWayUp, 15 * Time.deltaTime);
			}
			_frontWheelRotations[i].x += frontWheels[i].rpm * Time.deltaTime *6;
			// Keeps the steering yaw that ManageDirection set earlier in this update.
			_frontWheelRotations[i].y = frontWheelsGraphic[i].localEulerAngles.y;

			frontWheelsGraphic[i].localEulerAngles = _frontWheelRotations[i];
			frontWheelsGraphic[i].transform.position = new Vector3(frontWheels[i].transform.position.x, frontWheelsGraphic[i].position.y, frontWheels[i].transform.position.z);
		}
		for (int i = 0; i < rearWheels.Length; i++)
		{
			if (rearWheels[i].isGrounded)
			{
				WheelHit _groundHit;
				
				rearWheels[i].GetGroundHit(out _groundHit);
				rearWheelsGraphic[i].transform.position = new Vector3(rearWheelsGraphic[i].transform.position.x, _groundHit.point.y + rearWheels[i].radius, rearWheelsGraphic[i].transform.position.z);
			}
			else
			{
				AVector3 _allTheWayUp = rearWheels[i].transform.position - (rearWheels[i].transform.up * rearWheels[i].suspensionDistance);
				
				rearWheelsGraphic[i].transform.position = Vector3.Lerp(rearWheelsGraphic[i].transform.position, _allTheWayUp, 15 * Time.deltaTime);
			}
			// With the hand brake held, the rear meshes turn at one sixth of the rolling rate.
			if(!_handBrakeActive)
			{
				_rearWheelRotations[i].x += rearWheels[i].rpm * Time.deltaTime *6;
				rearWheelsGraphic[i].localEulerAngles = _rearWheelRotations[i];

			}
			else
			{
				_rearWheelRotations[i].x += rearWheels[i].rpm * Time.deltaTime;
				rearWheelsGraphic[i].localEulerAngles = _rearWheelRotations[i];
			}
			rearWheelsGraphic[i].transform.position = new Vector3(rearWheels[i].transform.position.x, rearWheelsGraphic[i].position.y, rearWheels[i].transform.position.z);
		}
	}
	
	private void ClearCarBuffers()
	{
		foreach(var wheel in rearWheels)
		{
			wheel.brakeTorque = 0;
		}
		foreach(var wheel in frontWheels)
		{
			wheel.brakeTorque = 0;
		}
		foreach(var wheel in frontWheels)
		{
			wheel.motorTorque = 0;
		}
		foreach(var wheel in rearWheels)
		{
			wheel.motorTorque = 0;
		}
	}
	
	/// <summary>
	/// Brake lights light only when the average rear rpm is above 5, so braking while rolling
	/// backwards leaves them off.
	/// </summary>
	private void ActiveBrake()
	{
		foreach(var brake in brakeLights)
		{
			if(_wheelsRPM > 5)
				brake.enabled = true;
		}
		
		ActiveBrake(BrakeTorque);
	}
	private void ActiveBrake(float brakeTorque)
	{
		foreach(var wheel in rearWheels)
		{
			wheel.brakeTorque = brakeTorque;
		}
		foreach(var wheel in frontWheels)
		{
			wheel.brakeTorque = brakeTorque;
		}
	}
	/// <summary>
	/// The rear wheels are driven only without the hand brake, as set by the previous update, since
	/// ManageHandBrake runs after acceleration.
	/// </summary>
	private void StepInTheAccelerator(float torque)
	{
		foreach(var wheel in frontWheels)
		{
			wheel.motorTorque = torque;
		}
		
		if(!_handBrakeActive)
		{
			foreach(var wheel in rearWheels)
			{
				wheel.motorTorque = torque;
			}
		}
	}
}
