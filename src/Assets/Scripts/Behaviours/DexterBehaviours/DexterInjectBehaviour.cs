/*
 * Pulls the guard passed as the enable parameter to a point in front of Dexter. The point is 0.05
 * right, 1 forward and 1.3 up, and the guard turns to face his way over 0.3 s. Meanwhile Dexter is
 * frozen, shows the syringe and plays Inject02. When the turn ends, Idle is scheduled. AOnDisable
 * restores the saved constraints and hides the syringe.
 */
using UnityEngine;

public class DexterInjectBehaviour : ABehaviour<DexterBehaviour> {

	/// <summary>
	/// Saved on enable so AOnDisable can put back whatever constraints were set before freezing.
	/// </summary>
	private RigidbodyConstraints currentRigidbodyContraints;

	public Renderer syringue;

	public override void AOnEnable (object enableParameter)
	{
		NPCGuard guard =  (NPCGuard)enableParameter;

		//Takes guard and put him in dexter hand position	
		ATween.Vector3To( guard.transform.position, manager.transform.position + manager.transform.right * 0.05f + manager.transform.forward * 1.0f + manager.transform.up * 1.3f, 0.3f, delegate (Vector3 newVector) {

			guard.transform.position = newVector;
		});

		ATween.QuaternionTo( guard.transform.rotation, manager.transform.rotation, 0.3f, ATweenEase.CubicOut, delegate (Quaternion newRotation) {

			guard.transform.rotation = newRotation;
		}).onFinished += delegate { 
			
			this.InjectGuard(guard);
		};

		guard.ReceiveInject();
		// --------------------------------------------------------
		//Play insert syringue posing animation
		this.manager.animation.CrossFade( "Inject02" );

		//Disable allposition and rotation for possible mistakes
		this.currentRigidbodyContraints = this.manager.rigidbody.constraints;
		this.manager.rigidbody.constraints = RigidbodyConstraints.FreezeAll;


		this.syringue.enabled = true;


	}

	public override void AOnDisable ()
	{
		this.manager.rigidbody.constraints = currentRigidbodyContraints;

		this.syringue.enabled = false;
	}


	private void InjectGuard(NPCGuard guard) {

		// The delay is the clip length minus 1 s, counted from the end of the 0.3 s turn. A 3 s
		// clip returns to Idle about 2.3 s after enabling.
		ATimer.TimedFunction( manager.animation["Inject02"].length - 1, delegate {

			this.manager.ChangeToBehaviour( DexterBehaviour.Idle );
		});
	}

}
