/*
 * Moves the character onto and along a ladder through chained tweens and timers, with physics off
 * the whole time. On enable it disables the conflict colliders, makes the rigidbody kinematic, and
 * asks the ladder for a starting stage based on the character's position. Going up aligns to the
 * pivot, climbs to the top and hands over to stealth walking. Going down aligns at the top,
 * mounts, then slides to the bottom before going idle. Disabling restores the colliders and
 * physics.
 */
using UnityEngine;

public class DexterOnLadderBehaviour : ABehaviour<DexterBehaviour> {

	/// <summary>
	/// These are speeds in units per second, and each tween's duration is the ladder height divided
	/// by the speed. A 4.4-unit ladder takes 2 s to climb and 0.8 s to slide.
	/// </summary>
	private const float ClimbVelocity = 2.2f;
	private const float SlideVelocity = 5.5f;

	public Collider[] dexterConflictColliders;
	public Rigidbody dexterRigidbody;
	public Transform footSteps;

	private Ladder _currentLadder;
	private DexterOnLadderStage _currentLadderStage;

	public override void AOnEnable ()
	{
		foreach( Collider col in this.dexterConflictColliders ) {

			col.enabled = false;
		}

		this.dexterRigidbody.isKinematic = true;
		this.dexterRigidbody.useGravity = false;

		// Reads the ladder from the object currently in sight, which needs a Ladder component.
		this._currentLadder = this.manager.GetComponent<DexterManager>().currentInteractiveObjectOnSight.GetComponent<Ladder>();
		this._currentLadderStage = this._currentLadder.GetInitialStage( this.manager.transform.position );

		//Climb
		if( this._currentLadderStage == DexterOnLadderStage.GoingUp ) {

			ATween.Vector3To( this.manager.transform.eulerAngles, this._currentLadder.pivot.eulerAngles, 0.5f, delegate (Vector3 newAngle) {
				this.manager.transform.eulerAngles = newAngle;
			});

			ATween.Vector3To( this.manager.transform.position, this._currentLadder.pivot.position, 0.5f, delegate (Vector3 newPosition) {
				this.manager.transform.position = newPosition;
			}).onFinished += this.ClimbLadder;

			this.manager.animation.CrossFade( "LadderClimb 1" );
		}
		//Jump
		else if( this._currentLadderStage == DexterOnLadderStage.GoingDown ) {

			ATween.Vector3To( this.manager.transform.position, this._currentLadder.pivotUpToGoDown.position, 0.5f, false, ATweenEase.CubicOut, false, 0.0f, delegate (Vector3 newPos) {
				this.manager.transform.position = newPos;
			});

			ATween.Vector3To( this.manager.transform.eulerAngles, this._currentLadder.pivotUpToGoDown.eulerAngles, 0.5f, false, ATweenEase.CubicOut, false, 0.0f, delegate (Vector3 newAngle) {
				this.manager.transform.eulerAngles = newAngle;
			}).onFinished += this.JumpInLadder;
		}
	}

	public override void AOnDisable ()
	{
		foreach( Collider col in this.dexterConflictColliders ) {
			
			col.enabled = true;
		}

		this.dexterRigidbody.isKinematic = false;
		this.dexterRigidbody.useGravity = true;
	}

	private void ClimbLadder()
	{
		ATween.Vector3To( this.manager.transform.position, this._currentLadder.pivotOriginalUp.position, _currentLadder.GetLadderHeight() / ClimbVelocity, delegate( Vector3 newPosition ) {

			this.manager.transform.position = newPosition;

		}).onFinished += this.FinishClimbing;
	}

	private void FinishClimbing()
	{
		this.manager.animation.CrossFade( "LadderUp" );

		// Fires 0.3 s before the clip ends, then snaps the transform to the footSteps marker
		// before switching to walk.
		ATimer.TimedFunction( this.manager.animation[ "LadderUp" ].length - 0.3f, delegate {

			this.manager.GetComponent<DexterManager>().currentState = DexterState.Stealth;

			this.manager.transform.position =  this.footSteps.position;
			this.manager.ChangeToBehaviour(DexterBehaviour.Walk);
		});
	}

	private void JumpInLadder()
	{
		this.manager.animation.CrossFade( "LadderMountTop" );

		ATimer.TimedFunction( this.manager.animation["LadderMountTop"].length - 0.3f, delegate {

			ATween.Vector3To( this.manager.transform.position, this._currentLadder.pivotOriginalUp.position, 0.3f, false, ATweenEase.CubicOut, false, 0.0f, delegate( Vector3 newPos ) {

				this.manager.transform.position = newPos;
			}).onFinished += delegate {

				//Animate the slide
				this.SlideDown();
			};
		});

	}

	private void SlideDown()
	{
		this.manager.animation.CrossFade( "LadderSlide" );

		// Slides from the top pivot to the bottom pivot rather than from the current position,
		// then goes idle.
		ATween.Vector3To( this._currentLadder.pivotOriginalUp.position, this._currentLadder.pivotOriginalDown.position, this._currentLadder.GetLadderHeight() / SlideVelocity, false, ATweenEase.Linear, false, 0.3f, delegate (Vector3 newPosition) {

			this.manager.transform.position = newPosition;
		}).onFinished += delegate {

			this.manager.ChangeToBehaviour( DexterBehaviour.Idle );
		};
	}
}
