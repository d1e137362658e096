/*
 * Base for cars that can be entered: it owns the engine, the door animation and a short history of
 * poses used for manual resets. AInitialize must run first. It computes the door angles, sends
 * door-entrance trigger events to InteractiveObject's handlers, initializes the engine and starts
 * a repeating one-second timer that records the pose. AUpdate runs the engine, handles the action
 * key for entering and resets the car on R while someone is inside.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public abstract class DriveableCar : InteractiveObject
{
	public CarEngine engine;
	public Transform door, cameraPod;
	public Transform dexterHoldPosition, dexterInsidePosition;
	public bool ableToGo;
	public bool dexterIsInside = false;
	public float doorOpeningSpeed = 3;
	public BoxCollider doorEntrance;
	
	/// <summary>
	/// Snapshot of world position and rotation; SetInto writes it back onto a transform.
	/// </summary>
	protected class CarPosition
	{
		private Vector3 _position;
		private Quaternion _rotation;
		
		public void Record(Transform transform)
		{
			_position = transform.position;
			_rotation = transform.rotation;
		}
		public void SetInto(ref Transform transform)
		{
			transform.position = _position;
			transform.rotation = _rotation;
		}
	}
	
	/// <summary>
	/// At most five snapshots are kept, and the oldest is dropped first.
	/// </summary>
	protected const int MaxRecordListSize = 5;
	protected List<CarPosition> _oldPositionsList;
	protected ATweenNodule _doorTween;
	protected Vector3 _originalDoorRotatation, _openedDoorRotation;
	
	
	public event Action onDoorOpened;
	public event Action onDoorClosed;
	
	public bool isMoving { get { return engine.isMoving; } }
	
	/// <summary>
	/// Tweens the door to 50 degrees more on local z; each call replaces _doorTween and fires
	/// onDoorOpened when it finishes.
	/// </summary>
	public virtual void OpenDoor(float timeToOpen)
	{
		_doorTween = ATween.Vector3To(_originalDoorRotatation, _openedDoorRotation, timeToOpen, ATweenEase.CubicIn, 0,
		 (newRotation) =>
			{
				door.transform.localEulerAngles = newRotation;
			});
		
		_doorTween.onFinished += () =>
		{
			if(onDoorOpened != null)
				onDoorOpened();
		};
	}
	public virtual void CloseDoor(float timeToClose)
	{
		_doorTween = ATween.Vector3To(_openedDoorRotation, _originalDoorRotatation, timeToClose, ATweenEase.CubicOut, 0,
		 (newRotation) =>
			{
				door.transform.localEulerAngles = newRotation;
			});
		_doorTween.onFinished += () =>
		{
			if(onDoorClosed != null)
				onDoorClosed();
		};
	}
	
	public virtual void ReceiveInputs(float throttle, float steer, bool handbreakActive)
	{
		engine.ReceiveInput(throttle, steer, handbreakActive);
	}
	
	/// <summary>
	/// Drops all subscribers, so earlier listeners do not fire for later door animations.
	/// </summary>
	public virtual void ClearDoorListeners()
	{
		onDoorOpened = null;
		onDoorClosed = null;
	}
	
	public override void AInitialize()
	{
		_originalDoorRotatation = door.transform.localEulerAngles;
		_openedDoorRotation = _originalDoorRotatation + new AVector3(0,0,50);
		
		// Trigger events go straight to the base handlers, because this class's own overrides
		// ignore enter and pass exit on only for null.
		doorEntrance.GetComponent<ATriggerEnterDetector>().onTriggerEnter += (objeto) =>
		{
			base.OnTriggerEnter(objeto);
		};
		doorEntrance.GetComponent<ATriggerExitDetector>().onTriggerExit += (objeto) =>
		{
			base.OnTriggerExit(objeto);
		};
		
		engine.AInitialize();
		
		_oldPositionsList = new List<CarPosition>();
		ATimer.TimedFunction(1f, true, RecordPosition);
	}

	/// <summary>
	/// Records only while someone is inside and the speed is above 4, so slow or stopped moments
	/// leave the history untouched; with the one-second timer, it holds the last five qualifying
	/// seconds.
	/// </summary>
	protected void RecordPosition()
	{
		if(rigidbody.velocity.magnitude > 4 && dexterIsInside)
		{
			if(_oldPositionsList.Count >= MaxRecordListSize)
			{
				var _positionToRemove = _oldPositionsList[0];
				_oldPositionsList.Remove(_positionToRemove);
			}
			
			var _currentPosition = new CarPosition();
			_currentPosition.Record(rigidbody.transform);
			
			_oldPositionsList.Add(_currentPosition);
		}
	}
	
	public override void OnTriggerEnter (Collider p_collider)
	{
	}
	
	public override  void OnTriggerExit (Collider p_collider)
	{
		if (p_collider == null)
			base.OnTriggerExit(null);

	}
	
	public override void AUpdate()
	{
		engine.AUpdate();
		
		if (InputManager.Instance.ActionKey1() && isEnable && !dexterIsInside)
		{
			InputManager.Instance.actionKey1Pressed = false;
			DexterUse(this);
		}
		
		// Neutral input is stored after the engine has updated, so the car coasts and auto-brakes
		// unless another ReceiveInputs call comes before the next engine update.
		ReceiveInputs(0, 0, false);
		
		if(dexterIsInside && Input.GetKeyDown("r"))
		{
			ResetPosition();
		}
	}

	public override void AFixedUpdate ()
	{
	}
	
	public void StartEngine()
	{
		engine.TurnOn();
	}
	public void TurnOffEngine()
	{
		engine.TurnOff();
	}
	
	/// <summary>
	/// Jumps to the oldest snapshot and clears the history, so further presses do nothing until new
	/// records exist. It stops all motion and deactivates CarBehaviour on Car-tagged colliders
	/// within 5 units of the new position.
	/// </summary>
	public void ResetPosition()
	{
		if(_oldPositionsList.Count < 1)
			return;
		
		// SetInto takes a ref, so a local variable holds the transform.
		var _currentTransform = transform;
		_oldPositionsList[0].SetInto(ref _currentTransform);
		
		_oldPositionsList.Clear();
		rigidbody.velocity = new Vector3(0,0,0);
		rigidbody.angularVelocity = new Vector3(0,0,0);
		
		var _collidersArround = Physics.OverlapSphere(transform.position, 5f);
		foreach(var collider in _collidersArround)
		{
			if(collider.tag == "Car")
			{
				var _currentCar = collider.GetComponent<CarBehaviour>();
				if(_currentCar != null)
				{
					_currentCar.Deactive();
				}
			}
		}
	}
}
