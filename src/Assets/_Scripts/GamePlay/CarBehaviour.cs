/*
 * Runs one traffic car along a chain of PathsNode targets with a NavMeshAgent, set up through
 * AInitialize and then advanced through AUpdate. While intact, the car stops when its front
 * trigger holds a player, civilian, semaphore or other-car trigger. It moves on to nodeAfterMe on
 * arrival, spins its wheels and pitches itself to the slope it travels. A strong collision or a
 * collider named DexterTriggerForOthersCars hands the car to physics and records what hit it. A
 * coroutine then deactivates the car and raises onFinished once that object is more than 150 units
 * away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarBehaviour : MonoBehaviour
{
	// unity allocation variables
	public NavMeshAgent navMeshAgent;
	public Paths pathToFollow;
	public CarTriggerManager frontTrigger;
	public Transform centerOfMass;
	public Transform[] frontWheels = new Transform[2];
	public Transform[] rearWheels = new Transform[2];
	public GameObject[] carModels;

	public event System.Action onFinished = null; // delegates

	public int currentNode = 0;

	// scripts allocation variables
	public PathsNode currentNodeScript;

	private bool _pathChanged = false; // private fields
	private float _originalSpeed = 5.5f;
	private float _timeToCheckSpeed;
	private bool _shouldStop = false;
	private bool _wasHitted = false;

	private GameObject _whoHittedMe = null;
	private bool _distanceCheckerInitiated = false;

	private const float DistanceToDisapear = 150.0f;

	// car renderer
	private Renderer _carRenderer;
	public Renderer carRenderer 
	{
		get
		{
			return _carRenderer;
		}
	}

	// Choose appearence
	private static int _lastChoosedAppearance = 0;
	public void SetAppearance()
	{
		int choosedAppearance = Random.Range(0, carModels.Length);
		// Rerolls until the pick differs from the previous car's choice, which is kept in a static
		// shared by all cars; with one model the loop is skipped.
		while(choosedAppearance == _lastChoosedAppearance && carModels.Length > 1)
		{
			choosedAppearance = Random.Range (0, carModels.Length);
		}
		_lastChoosedAppearance = choosedAppearance;

		for(int i = 0; i < carModels.Length; i++)
		{
			if(choosedAppearance == i) 
			{
				carModels[i].SetActiveRecursively(true);
				_carRenderer = carModels[i].GetComponent<CarMainRenderer>().mainRenderer;
			}
			else
			{
				carModels[i].SetActiveRecursively(false);
			}
		}
	}

	// Deactive
	public void Deactive()
	{
		if(onFinished != null)
			onFinished();
		gameObject.SetActiveRecursively(false);
	}

	public void AInitialize (DexterManager dexterManager)
	{
		SetAppearance();

		// The configured agent speed is kept so it can be restored after a stop.
		_originalSpeed = navMeshAgent.speed;
		_timeToCheckSpeed = Time.time;

		this.rigidbody.centerOfMass = centerOfMass.localPosition;
	}

	public void OnCollisionEnter (Collision collision)
	{
		// Only impacts above 5 knock the car out of path following: it is handed to physics with
		// gravity on and the agent off.
		if (collision.impactForceSum.magnitude > 5)
		{
			this.rigidbody.isKinematic = false;
			this.rigidbody.useGravity = true;
			_wasHitted = true;
			navMeshAgent.enabled = false;

			// Once the recorded hitter is tagged DexterCar, later collisions no longer replace it.
			if(_whoHittedMe == null || _whoHittedMe.tag != "DexterCar")
			{
				_whoHittedMe = collision.gameObject;
			}
		}
	}

	public void OnTriggerEnter (Collider who)
	{
		if (who.name == "DexterTriggerForOthersCars") 
		{
			this.rigidbody.isKinematic = false;
			this.rigidbody.useGravity = true;
			_wasHitted = true;
			navMeshAgent.enabled = false;
			_whoHittedMe = who.gameObject;
		}
	}

	public void AUpdate ()
	{
		if (!_wasHitted)
		{
			// The destination is assigned only when it differs, so the agent is not given the same
			// target every frame.
			if (navMeshAgent.destination != currentNodeScript.transform.position)
			{
				navMeshAgent.destination = currentNodeScript.transform.position;
			}

			RotateWheels();
			// The flag is cleared each frame, and any blocking collider in the front trigger sets
			// it again.
			_shouldStop = false;

			foreach(Collider col in frontTrigger.collidersInside)
			{
				if(col.tag == "Player" || col.tag == "TriggerForOtherCars" || col.tag == "Civilian" || col.tag == "CarSemaphore")
					_shouldStop = true;
			}

			if (_shouldStop)
			{
				navMeshAgent.speed = 0;
			}
			else
			{
				navMeshAgent.speed = _originalSpeed;
			}

			// The latch advances to nodeAfterMe once per arrival. It clears only after the new
			// destination pushes the remaining distance back above 1.5.
			if (navMeshAgent.remainingDistance <= 1.5f)
			{
				if (!_pathChanged)
				{
					_pathChanged = true;
					currentNodeScript = currentNodeScript.nodeAfterMe.GetComponent<PathsNode>();
				}
			}
			else
			{
				_pathChanged = false;
			}
		}
		else
		{
			if(!_distanceCheckerInitiated)
			{
				_distanceCheckerInitiated = true;
				StartCoroutine(DistanceTest());
			}
		}

		RotateCarBasedOnGround ();
	}

	private void RotateCarBasedOnGround ()
	{
		if (_wasHitted) return;

		var ray = new Ray (transform.position + Vector3.up, Vector3.down);
		RaycastHit hit;
		var layer = 1 << LayerMask.NameToLayer ("FloorCollider");
		if(Physics.Raycast (ray, out hit,Mathf.Infinity, layer))
		{
		}

		// After every 2 units travelled, the pitch of the vector back to the last sample is
		// negated and applied to x, and the sample moves to the current position. Between samples,
		// the stored pitch is reapplied so the tilt holds.
		if(Vector3.Distance(_bufferPosition, transform.position) > 2)
		{
			_bufferCounter = 0;
			Vector3 myRot = Quaternion.LookRotation((_bufferPosition - transform.position).normalized, Vector3.up).eulerAngles;
			_appliableX = -myRot.x;

			transform.eulerAngles = AVector3.SetVar(transform.eulerAngles, 'x', -myRot.x);
			_bufferPosition = transform.position;
		}
		else if(_bufferPosition != Vector3.zero)
		{
			transform.eulerAngles = AVector3.SetVar(transform.eulerAngles, 'x', _appliableX);
		}

		// The first call seeds the sample with the current position.
		if(_bufferPosition == Vector3.zero)
		{
			_bufferPosition = transform.position;
		}

		_bufferCounter ++;
	}
	
	private Vector3 _bufferPosition;
	private int _bufferCounter;
	private float _appliableX;

	private IEnumerator DistanceTest ()
	{
		// Every 2 seconds the hitter's distance is checked. Once it exceeds 150 units the hitter
		// is cleared, the loop ends and the car deactivates.
		while(_whoHittedMe != null)
		{
			if(Vector3.Distance(transform.position, _whoHittedMe.transform.position) > DistanceToDisapear)
			{
				_whoHittedMe = null;
			}
			yield return new WaitForSeconds(2f);
		}

		Deactive();

		yield return null;
	}

	private void RotateWheels ()
	{
		foreach (Transform wheel in frontWheels)
		{
			if (wheel.gameObject.active)
				wheel.Rotate (new Vector3 (navMeshAgent.speed * 20 * 6 * Time.deltaTime, 0, 0));
		}

		foreach (Transform wheel in rearWheels)
		{
			if (wheel.gameObject.active)
				wheel.Rotate (new Vector3 (navMeshAgent.speed * 20 * 6 * Time.deltaTime, 0, 0));
		}
	}

	void OnDrawGizmos ()
	{
		if (_wasHitted)
			return;

		if (pathToFollow == null)
			return;

		// White marks a car held by its front trigger; otherwise the path's colour is used, with a
		// line drawn to the agent's destination.
		if (_shouldStop)
		{
			Gizmos.color = Color.white;
		}
		else
		{
			Gizmos.color = pathToFollow.pathColor;
		}
		Gizmos.DrawCube (transform.position + Vector3.up, new Vector3 (0.6f, 0.6f, 0.6f));
		Gizmos.DrawLine (transform.position + Vector3.up, navMeshAgent.destination + Vector3.up);
	}
}
