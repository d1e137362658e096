/*
 * Moves the character while running, relative to the camera. Every physics step turns the input
 * axes into a ground-plane direction built from the camera's flattened forward and right vectors.
 * It moves the rigidbody along that direction at a fixed speed and turns the body smoothly to face
 * it. Components are looked up once, on the first enable.
 */
using UnityEngine;
using Manager.Behaviours;

public class DexterRunBehaviour : ABehaviour<DexterBehaviour>
{
	private DexterManager _managerScript;
	private Rigidbody _dexterRigidbody;
	
	private const float movimentSpeed = 6.3f;

	public override void AOnEnable ()
	{
		base.AOnEnable ();
		if (_managerScript == null)
			_managerScript = manager.GetComponent<DexterManager> ();
		if(_dexterRigidbody == null)
			_dexterRigidbody = manager.GetComponent<Rigidbody> ();

		manager.gameObject.animation.CrossFade ("RunForward");
	}

	public override void AFixedUpdate ()
	{
		var cameraDexterBehaviour = (CameraDexterBehaviour) ACameraManager<CameraBehaviours>.Instance.GetBehaviour (CameraBehaviours.Dexter);
		Transform cameraTransform = cameraDexterBehaviour.currentCamera.transform;
		// Normalizing gives any pressed input a length of 1, so diagonals are not faster, and the
		// magnitude factor below is just 1 or 0.
		Vector3 movementPosition = new Vector3 (InputManager.Instance.GetHorizontalAxis (), InputManager.Instance.GetVerticalAxis (), 0).normalized;
		Vector3 normalVectorVertical = new Vector3 (cameraTransform.forward.x, 0, cameraTransform.forward.z).normalized * movementPosition.y;
		Vector3 normalVectorHorizontal = new Vector3 (cameraTransform.right.x, 0, cameraTransform.right.z).normalized * movementPosition.x;
		
		Vector3 forwardStep = (normalVectorVertical * movementPosition.magnitude) * Time.deltaTime;
		Vector3 sideStep = (normalVectorHorizontal * movementPosition.magnitude) * Time.deltaTime;
		// At 6.3 units per second and a 0.02 second step, full input moves the body 0.126 units.
		manager.rigidbody.MovePosition (_dexterRigidbody.position + (forwardStep + sideStep) * movimentSpeed); 
		
		if(movementPosition.magnitude > 0)
		{
			// This is skipped when there is no input, since LookRotation of a zero vector has no
			// direction; 8 * deltaTime closes about 16 percent of the gap per 0.02 second step.
			manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, Quaternion.LookRotation(forwardStep + sideStep), 8 * Time.deltaTime);
		}
	}
}
