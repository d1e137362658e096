/*
 * On death, records a perfect-kill fail, lays Dexter down without gravity or collider, and
 * disables the listed colliders.
 */
using UnityEngine;

public class DexterDeadBehaviour : ABehaviour<DexterBehaviour> {

	public Collider[] toDisable;

	public override void AOnEnable ()
	{
		GameModel.Instance.RegisterPerfectKillFail();

		this.manager.animation.Stop();
		this.manager.rigidbody.useGravity = false;
		this.manager.collider.enabled = false;

		this.manager.animation.CrossFade( "ReactKnockdownF" );

		AUtilities.DisableColliders( this.toDisable );
	}
}
