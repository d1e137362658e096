/*
 * Walk state that loops an NPC through the manager's pathToFollow nodes. Each frame AUpdate points
 * the agent at the current node; once the agent is within 1.5 units of its destination,
 * EvaluteNextLocation advances currentNode, wrapping to 0, and blocks further advancing for half a
 * second. currentNode also returns to 0 whenever the manager deactivates.
 */
using UnityEngine;

public class NPCWalkBehaviour : ABehaviour <NPCBehaviourType> {
	
	protected NPCManager 			_managerScript;
	protected ATriggerStayDetector	_trigger;
	protected NavMeshAgent			_navMeshAgent;
	
	public int	currentNode;
	
	private bool _freeToChoosePath = true;
	
	public override void AOnEnable(){
		if(_managerScript == null){
			_managerScript = manager.GetComponent<NPCManager>();
			_trigger = _managerScript.detector;
			_navMeshAgent = _managerScript.navMeshAgent;
			
			// Subscribed inside the one-time caching block, so the handler is added only once
			// however often the state is re-entered.
			_managerScript.onDeactivated += ()=>{
				currentNode = 0;
			};
		}
		
		if(!_navMeshAgent.enabled){
			_navMeshAgent.enabled = true;
		}
		
		_navMeshAgent.speed = _managerScript.originalNavMeshSpeed;
		_managerScript.npcAnimation.CrossFade("WalkForward");
	}
	
	public override void AOnDisable ()
	{
		base.AOnDisable();
	}
	
	public override void AUpdate ()
	{
		if(!_managerScript.npcAnimation.IsPlaying("WalkForward"))
			_managerScript.npcAnimation.CrossFade("WalkForward");
		
		if(_navMeshAgent.pathStatus != NavMeshPathStatus.PathInvalid && _managerScript.pathToFollow != null)
		_navMeshAgent.destination = _managerScript.pathToFollow.pathNodes[currentNode].position;
		
		if(_navMeshAgent.enabled && _freeToChoosePath){
			EvaluteNextLocation();
		}
		
	}
	
	protected virtual bool EvaluteNextLocation(){
		// The 0.5 s lock keeps one arrival from being counted on several frames; e.g. with 4
		// nodes, arriving at node 3 wraps currentNode back to 0.
		if(Vector3.Distance(_navMeshAgent.transform.position, _navMeshAgent.destination) < 1.5f){
			_freeToChoosePath = false;
			ATimer.TimedFunction(0.5f, ()=>{
				_freeToChoosePath = true;
			});
			
			currentNode++;
			
			if(currentNode >= _managerScript.pathToFollow.pathNodes.Length){
				currentNode = 0;				
			}
			
			_navMeshAgent.destination = _managerScript.pathToFollow.pathNodes[currentNode].position;
			return true;
		}
		
		return false;
	}
	
	protected virtual void GoToIdle(){
		manager.ChangeToBehaviour( NPCBehaviourType.WalkingIdle,false );
	}
}
