/// <summary>
/// Wait-for-fight state for a guard: stops its agent, plays idle and sets its state to
/// WaitingFight.
/// </summary>
public class GuardWaitFightBehaviour : ABehaviour <NPCBehaviourType> {
	public override void AOnEnable ()
	{
		base.AOnEnable ();
		var _managerScript = manager.GetComponent<NPCGuard>();
		_managerScript.navMeshAgent.enabled = false;
		_managerScript.npcAnimation.CrossFade("Idle01");
		_managerScript.state = GuardState.WaitingFight;
	}
}
