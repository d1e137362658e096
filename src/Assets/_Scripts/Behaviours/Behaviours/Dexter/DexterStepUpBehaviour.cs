using UnityEngine;
using Manager.Behaviours;

public class DexterStepUpBehaviour : ABehaviour<DexterBehaviour>
{
	public Transform footSteps;

	public override void AOnEnable ()
	{
		base.AOnEnable ();
		manager.animation.CrossFade ("StepUp");

		ATimer.TimedFunction (manager.animation ["StepUp"].length - 0.1f, () => 
		{
			manager.ChangeToBehaviour(DexterBehaviour.Idle);
			manager.transform.position = footSteps.position;	
		});
	}
}
