/*
 * Jumps Dexter 4 units forward over the Jump clip's length and returns to Idle once the clip is
 * 70% through.
 */
using UnityEngine;

public class DexterJumpBehaviour : ABehaviour<DexterBehaviour> {

	private const float ForwardForce = 4.0f;
	private ATweenNodule _tween;

	public override void AOnEnable ()
	{
		this.manager.animation.CrossFade( "Jump" );
		
		this._tween = ATween.Vector3To( manager.transform.position, manager.transform.position + manager.transform.forward * ForwardForce, manager.animation["Jump"].length, false, ATweenEase.CubicInOut, false, 0.0f, delegate ( Vector3 newPosition ) {

			manager.transform.position = newPosition;
		});
	}

	public override void AUpdate ()
	{
		// The modulo keeps only the fraction of the current loop, so 1.75 reads as 0.75.
		if( (manager.animation["Jump"].normalizedTime % 1) >= 0.7f ) {

			this.manager.ChangeToBehaviour( DexterBehaviour.Idle );
		}
	}

	public override void AOnDisable ()
	{
		base.AOnDisable ();
		// The tween spans the whole clip, so stopping it here halts the forward motion where it
		// stands.
		this._tween.Stop();
	}
}
