/*
 * Guard chase state built on the NPC running state: after the base setup it sets acceleration to 8
 * and speed to 5, follows dexter's transform unless SetTarget replaces it, re-targets the agent
 * each frame, and raises OnArriveDexterToFight on every frame the guard is within
 * GuardCombatAction.HookMaxDistance of the target.
 */
using UnityEngine;

public class GuardRunningBehaviour : NPCRunningBehaviour {
	
	public System.Action OnArriveDexterToFight;
	
	private NPCGuard 	_guardScript;
	private Transform	_followTarget;
	
	public override void AOnEnable ()
	{
		if(_guardScript == null){
			_guardScript = manager.GetComponent<NPCGuard>();
			_followTarget = _guardScript.dexter.transform;
		}
		
		base.AOnEnable ();
		_navMeshAgent.acceleration = 8;
		_navMeshAgent.speed = 5;
	}
	
	public void SetTarget(Transform targetTransform){
		_followTarget = targetTransform;
	}
	
	public override void AUpdate ()
	{
		_navMeshAgent.destination = _followTarget.position;
		
		CheckIfShouldGoAction();
	}
	
	
	protected void CheckIfShouldGoAction(){
		if(Vector3.Distance(manager.transform.position, _followTarget.position)<GuardCombatAction.HookMaxDistance){
			if(OnArriveDexterToFight != null)
				OnArriveDexterToFight();
		}
	}
}
