using UnityEngine;

public class DexterHitBehaviour : ABehaviour<DexterBehaviour> {

	public override void AOnEnable ()
	{
		base.AOnEnable ();

		((DexterManager)this.manager).animation.CrossFade( "ReactHeadF" );
		ATimer.TimedFunction ( ((DexterManager)this.manager).animation[ "ReactHeadF" ].length, delegate {
			
			this.manager.ChangeToBehaviour( DexterBehaviour.Fight );
		});
	}
}
