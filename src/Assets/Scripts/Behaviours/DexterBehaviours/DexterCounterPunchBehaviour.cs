/*
 * Plays a counter punch whose right-hand trigger reports the first guard or enemy it touches, then
 * returns to the fight stance. The trigger is switched on 0.4 s into the clip. The behaviour
 * switches back to Fight once the clip's length has passed. Leaving early stops both timers and
 * switches the trigger off.
 */
using UnityEngine;
using System;

public class DexterCounterPunchBehaviour : ABehaviour<DexterBehaviour>
{
	public ATriggerEnterDetector triggerRightHand;
	public Action<NPCGuard> OnHitEnemy;

	private ATimerNodule _timerEnableTrigger;
	private ATimerNodule _timerChangeToFight;

	public override void AInitialize ()
	{
		this.triggerRightHand.onTriggerEnter += (Collider collider) => {

			// Hits count only while CounterPunch is the active behaviour, so touches after leaving
			// it are ignored.
			if(collider.tag == "Guard" || collider.tag == "Enemy")
			{
				if( this.manager.IsActive( DexterBehaviour.CounterPunch) )
				{
					if(this.OnHitEnemy != null)
					{
						this.OnHitEnemy( collider.GetComponent<NPCGuard>() );
					}

					// Switching the trigger off after a hit limits each punch to one reported
					// enemy.
					this.triggerRightHand.collider.enabled = false;
				}
			}	
		};
	}

	public override void AOnEnable ()
	{
		this.manager.animation.CrossFade( "CounterPunch" );

		this._timerEnableTrigger = ATimer.TimedFunction( 0.4f, delegate {
			this.triggerRightHand.collider.enabled = true;
		});

		this._timerChangeToFight = ATimer.TimedFunction( this.manager.animation["CounterPunch"].length, delegate {
			this.manager.ChangeToBehaviour( DexterBehaviour.Fight );	
		});
	}

	/// <summary>
	/// Stopping the timers keeps a late callback from re-enabling the trigger or forcing Fight
	/// after the behaviour has changed.
	/// </summary>
	public override void AOnDisable ()
	{
		if( this._timerEnableTrigger != null )
		{
			this._timerEnableTrigger.Stop();
		}

		if( this._timerChangeToFight != null )
		{
			this._timerChangeToFight.Stop();
		}

		this.triggerRightHand.collider.enabled = false;
	}
}
