/*
 * Runs the combat stance as two states, IDLE and BLOCK. The states are switched by the right mouse
 * button or the on-screen block buttons. Punching is allowed only from IDLE and leaves for the
 * Punch behaviour. The Space key fires OnCounterAttack only between EnableCounterAttack and
 * DisableCounterAttack.
 */
using UnityEngine;
using System;

public class DexterFightBehaviour : ABehaviour<DexterBehaviour> {

	public enum FightState
	{
		IDLE,
		BLOCK
	};

	/// <summary>
	/// Becomes true 0.3 s after each enable and false after each punch, so one punch is allowed per
	/// entry into this behaviour.
	/// </summary>
	private bool _canPunch = false;
	private bool _canCounterAttack = false;
	private FightState _currentState;
	private ATimerNodule _timerToPunch;

	public System.Action OnCounterAttack;

	public FightState currentState
	{
		get {
			return this._currentState;
		}
	}

	public override void AOnEnable ()
	{
		// Every entry into the fight stance counts as a perfect-stalk fail.
		GameModel.Instance.RegisterPerfectStalkFail();

		base.AOnEnable ();

		// The starting state follows whether the right button is already held.
		if(Input.GetMouseButton(1)) {

			this.ChangeState( FightState.BLOCK );
		}
		else {

			this.ChangeState( FightState.IDLE );
		}

		this._timerToPunch = ATimer.TimedFunction( 0.3f, delegate {
			this._canPunch = true;
		});

		// The counter-attack window always starts closed and must be opened again by
		// EnableCounterAttack.
		this._canCounterAttack = false;
	}

	public override void AUpdate ()
	{
		base.AUpdate ();

		switch( this._currentState ) {

			case FightState.IDLE:

				if(Input.GetMouseButton(1)) {
					
					this.ChangeState(FightState.BLOCK);
				}

				if(this._canPunch && Input.GetMouseButton(0)) {

					manager.ChangeToBehaviour( DexterBehaviour.Punch );
					this._canPunch = false;
				}

				break;

			case FightState.BLOCK:

				// GetMouseButtonUp is true only on the release frame, so BLOCK ends exactly when
				// the button is let go.
				if(Input.GetMouseButtonUp(1)) {

					this.ChangeState(FightState.IDLE);
				}

				break;
		}

		// Checked in both states, so a counter attack is possible while blocking.
		if(this._canCounterAttack && Input.GetKeyDown(KeyCode.Space)) {

			if(this.OnCounterAttack != null) {

				this.OnCounterAttack();
			}
		}
	}

	private void ChangeState( FightState newState )
	{
		this._currentState = newState;

		switch( newState ) {

			case FightState.IDLE:

				this.manager.animation.CrossFade( "CombatIdle" );
				break;

			case FightState.BLOCK:

				this.manager.animation.CrossFade( "CombatBlockIdle" );
				break;

			default:

				break;
		}
	}

	public override void AOnDisable ()
	{
		base.AOnDisable();

		// Stopping the timer keeps a late callback from re-arming punching after leaving.
		if(this._timerToPunch != null)
		{
			this._timerToPunch.Stop();
		}
	}

	public void PunchButton()
	{
		if(this._currentState == FightState.IDLE)
		{
			if(_canPunch)
			{	
				manager.ChangeToBehaviour( DexterBehaviour.Punch );
				this._canPunch = false;
			}
		}
	}

	public void BlockButton()
	{
		if(this._currentState == FightState.IDLE)
		{
			this.ChangeState(FightState.BLOCK);
		}
	}

	public void BlockButtonUp()
	{
		if(this._currentState == FightState.BLOCK)
		{
			this.ChangeState(FightState.IDLE);
		}
	}

	public void EnableCounterAttack()
	{
		this._canCounterAttack = true;
	}

	public void DisableCounterAttack()
	{
		this._canCounterAttack = false;
	}
}
