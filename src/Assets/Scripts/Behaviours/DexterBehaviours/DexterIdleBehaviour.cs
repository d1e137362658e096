/*
 * Keeps the idle clip matching DexterManager's Normal or Stealth state and turns Dexter with the
 * horizontal axis each frame.
 */
using UnityEngine;

public class DexterIdleBehaviour : ABehaviour<DexterBehaviour> {

	private DexterManager _managerScript;

	public override void AOnEnable ()
	{
		base.AOnEnable ();

		// The component is fetched on the first enable and cached.
		if( this._managerScript == null ) {

			this._managerScript = this.manager.GetComponent<DexterManager>();
		}
	}
	
	public override void AUpdate ()
	{
		base.AUpdate();

		if(_managerScript.currentState == DexterState.Normal )
		{
			if( !this.manager.animation.IsPlaying( "Idle01" ) ) {

				if(this.manager.animation.IsPlaying( "StepUp" ) || this.manager.animation.IsPlaying( "LadderUp" ) ) {

					// After StepUp or LadderUp the idle clip starts at once instead of blending.
					this.manager.animation.Play( "Idle01" );

				} else {

					this.manager.gameObject.animation.CrossFade( "Idle01" );
				}

			}
		}
		else if(this._managerScript.currentState == DexterState.Stealth )
		{
			if(!this.manager.animation.IsPlaying("SneakIdle"))
			{
				this.manager.gameObject.animation.CrossFade("SneakIdle");
			}
		}

		// Rotate uses degrees, so an axis of 1 with sensitivity 3 turns 3° per frame in any state.
		this.manager.transform.Rotate( new Vector3( 0.0f, InputManager.Instance.GetHorizontalAxis() * InputManager.Instance.mouseRotateSensiblity, 0.0f ) );
	}
}
