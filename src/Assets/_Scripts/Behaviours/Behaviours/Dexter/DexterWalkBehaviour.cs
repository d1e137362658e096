/*
 * Moves the character while walking or sneaking, using the same camera-relative step as running.
 * Speed and clip are chosen each physics step from DexterManager's current state. Walk crossfades
 * WalkForward at 3 units per second. Stealth crossfades SneakForward at 2.4 unless LadderUp is
 * still playing, in which case it plays SneakForward outright and leaves speed at zero for that
 * step. Any other state keeps speed at zero, so input only turns the character.
 */
using UnityEngine;
using Manager.Behaviours;

public class DexterWalkBehaviour : ABehaviour<DexterBehaviour>
{
	private Rigidbody _dexterRigidbody;
	private DexterManager _managerScript;
	private Vector3 _currentVelocity;

	private const float NormalMovimentSpeed = 3f;
	private const float StealthMovimentSpeed = 2.4f;

	public override void AInitialize ()
	{
		// The sneak clip plays at 1.5 times its normal rate from initialization on.
		manager.animation ["SneakForward"].speed = 1.5f;
	}

	public override void AOnEnable ()
	{
		base.AOnEnable ();
		if (_dexterRigidbody == null)
			_dexterRigidbody = manager.GetComponent<Rigidbody> ();
		if (_managerScript == null)
			_managerScript = manager.GetComponent<DexterManager> ();

		// Entering right after a ladder climb cuts straight to sneaking instead of letting
		// LadderUp finish.
		if(manager.animation.IsPlaying("LadderUp"))
			manager.animation.Play("SneakForward");
	}

	public override void AFixedUpdate ()
	{
		float movimentSpeed = 0f;
		switch(_managerScript.currentState)
		{
			case DexterState.Walk:
				// The IsPlaying check keeps the crossfade from restarting on every physics step.
				if (!manager.animation.IsPlaying ("WalkForward"))
					manager.gameObject.animation.CrossFade ("WalkForward");
				movimentSpeed = NormalMovimentSpeed;
				break;
				
			case DexterState.Stealth:
				if(!manager.animation.IsPlaying("LadderUp"))
				{
					if (!manager.animation.IsPlaying ("SneakForward"))
						manager.gameObject.animation.CrossFade ("SneakForward");
					movimentSpeed = StealthMovimentSpeed;
				}
				else
				{
					manager.gameObject.animation.Play("SneakForward");
				}
				break;
		}

		var cameraDexterBehaviour = (CameraDexterBehaviour) ACameraManager<CameraBehaviours>.Instance.GetBehaviour (CameraBehaviours.Dexter);
		Transform cameraTransform = cameraDexterBehaviour.currentCamera.transform;
		Vector3 movementPosition = new Vector3 (InputManager.Instance.GetHorizontalAxis (), InputManager.Instance.GetVerticalAxis (), 0).normalized;
		Vector3 normalVectorVertical = new Vector3 (cameraTransform.forward.x, 0, cameraTransform.forward.z).normalized * movementPosition.y;
		Vector3 normalVectorHorizontal = new Vector3 (cameraTransform.right.x, 0, cameraTransform.right.z).normalized * movementPosition.x;
		
		Vector3 forwardStep = (normalVectorVertical * movementPosition.magnitude) * Time.deltaTime;
		Vector3 sideStep = (normalVectorHorizontal * movementPosition.magnitude) * Time.deltaTime;
		// Speed scales only the position change, so with zero speed the rotation below still
		// follows the input.
		manager.rigidbody.MovePosition (_dexterRigidbody.position + (forwardStep + sideStep) * movimentSpeed); 

		if(movementPosition.magnitude > 0)
		{
			manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, Quaternion.LookRotation(forwardStep + sideStep), 8 * Time.deltaTime);
		}
	}
}
