/*
 * Plays the block reaction animation when enabled, then returns to the fight behaviour shortly
 * before the clip ends unless disabled first.
 */
using UnityEngine;
using Manager.Behaviours;

public class DexterReactBlockBehaviour : ABehaviour<DexterBehaviour>
{
	private ATimerNodule _timer;

	public override void AOnEnable ()
	{
		base.AOnEnable ();
		manager.animation.CrossFade ("ReactBlock", 0.1f);
		// The 0.1 s subtracted matches the crossfade time, so the switch to Fight fires 0.1 s
		// before the clip's full length.
		_timer = ATimer.TimedFunction (manager.animation ["ReactBlock"].length - 0.1f, () => 
		{
			manager.ChangeToBehaviour(DexterBehaviour.Fight);
		});
	}

	public override void AOnDisable ()
	{
		base.AOnDisable ();
		// Stopping the pending timer keeps a behaviour left early from switching to Fight later.
		if (_timer != null)
			_timer.Stop ();
	}
}
