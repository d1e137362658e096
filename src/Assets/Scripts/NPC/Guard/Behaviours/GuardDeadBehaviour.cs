/*
 * Dead state for a guard: plays the knockdown animation, marks it Dead, disables its agent and
 * collider, then raises OnDead if set.
 */
using UnityEngine;

public class GuardDeadBehaviour : ABehaviour<NPCBehaviourType> {
	public System.Action OnDead;
	public override void AOnEnable ()
	{
		((NPCGuard)manager).npcAnimation.CrossFade("KnockdownF");
		var managerScript = manager.GetComponent<NPCGuard>();
		managerScript.state = GuardState.Dead;
		managerScript.navMeshAgent.enabled = false;
		managerScript.collider.enabled = false;
		
		if(OnDead != null)
			OnDead();
	}
}
