/*
 * Idle state for a guard that plays the idle animation and, while the game is in FollowSuspect,
 * moves the guard back onto its first path node whenever it is over 3 units away.
 */
using UnityEngine;

public class GuardIdleBehaviour : ABehaviour<NPCBehaviourType> {
	
	private NPCGuard _managerScript;
	
	public override void AOnEnable()
	{
		if(_managerScript == null){
			_managerScript = manager.GetComponent<NPCGuard>();
		}
		
		manager.GetComponent<NPCManager>().npcAnimation.CrossFade("Idle01");
	}
	
	public override void AUpdate ()
	{
		//check if is far from correct position
		if(GameModel.Instance.currentGameState == CaseState.FollowSuspect && Vector3.Distance(manager.transform.position, _managerScript.pathToFollow.pathNodes[0].position) > 3){
			// The agent is switched off around the move so the transform can be set directly, then
			// switched back on at the new spot.
			_managerScript.navMeshAgent.enabled = false;
			manager.transform.position = _managerScript.pathToFollow.pathNodes[0].position;
			_managerScript.navMeshAgent.enabled = true;
		}
	}
}
