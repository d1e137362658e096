/*
 * Running state for an NPC: caches the manager and agent once, plays the forward run at 1.3x
 * speed, sets a very high acceleration and moves at 1.2 times the speed NPCManager recorded.
 */
using UnityEngine;

public class NPCRunningBehaviour : ABehaviour <NPCBehaviourType> {
	
	protected NPCManager 			_managerScript;
	protected NavMeshAgent			_navMeshAgent;
	protected Vector3				_lookAtRotation;
	
	public Transform pointer;
	
	public override void AOnEnable(){
		if(_managerScript == null){
			_managerScript = manager.GetComponent<NPCManager>();
			_navMeshAgent = _managerScript.navMeshAgent;
		}
		
		_managerScript.npcAnimation.CrossFade("RunFoward");
		_managerScript.npcAnimation["RunFoward"].speed = 1.3f;
		_navMeshAgent.acceleration = 1000000;
		_navMeshAgent.speed = _managerScript.originalNavMeshSpeed * 1.2f;
	}
}
