/*
 * Plays the head-hit reaction when enabled, then returns to the fight behaviour once that clip's
 * length has passed.
 */
using UnityEngine;

public class DexterHitBehaviour : ABehaviour<DexterBehaviour> {

	public override void AOnEnable ()
	{
		base.AOnEnable ();

		this.manager.animation.CrossFade( "ReactHeadF" );
		ATimer.TimedFunction ( this.manager.animation[ "ReactHeadF" ].length, delegate {
			
			this.manager.ChangeToBehaviour( DexterBehaviour.Fight );
		});
	}
}
