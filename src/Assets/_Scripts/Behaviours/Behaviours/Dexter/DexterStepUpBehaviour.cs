/*
 * Plays the StepUp clip and, 0.1 seconds before it ends, switches to Idle and places the character
 * on the footSteps transform; disabling stops that pending timer.
 */
using UnityEngine;
using Manager.Behaviours;

public class DexterStepUpBehaviour : ABehaviour<DexterBehaviour>
{
	public Transform footSteps;
	private ATimerNodule _timer;

	public override void AOnEnable ()
	{
		base.AOnEnable ();
		manager.animation.CrossFade ("StepUp");

		_timer = ATimer.TimedFunction (manager.animation ["StepUp"].length - 0.1f, () => 
		{
			manager.ChangeToBehaviour(DexterBehaviour.Idle);
			manager.transform.position = footSteps.position;	
		});
	}

	public override void AOnDisable ()
	{
		base.AOnDisable ();
		_timer.Stop();
	}
}
