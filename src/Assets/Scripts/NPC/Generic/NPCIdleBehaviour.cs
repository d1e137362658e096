/*
 * Idle state for an NPC: on each enable it caches the manager's components once, crossfades to the
 * idle animation and halts the agent by setting its speed to 0.
 */
using UnityEngine;

public class NPCIdleBehaviour: ABehaviour<NPCBehaviourType>
{	
	protected NPCManager 			_managerScript;
	protected ATriggerStayDetector	_trigger;
	protected NavMeshAgent			_navMeshAgent;
	
	
	public override void AOnEnable(){
		if(_managerScript == null){
			_managerScript = manager.GetComponent<NPCManager>();
			_trigger = _managerScript.detector;
			_navMeshAgent = _managerScript.navMeshAgent;
		}
		
		_managerScript.npcAnimation.CrossFade("Idle01");
		_navMeshAgent.speed = 0;
	}
}
