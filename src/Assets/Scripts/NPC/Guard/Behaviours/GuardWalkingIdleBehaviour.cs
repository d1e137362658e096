/*
 * Pause state a guard enters between walking or fighting. Enabling takes a bool parameter: true
 * plays the combat idle and switches to Fighting after a random 0.8 to 1.5 seconds, while false
 * plays the normal idle and switches to Walking after 1.5 seconds. Disabling stops the pending
 * timer if it is still running, so the switch does not happen after the guard has left this state.
 */
using UnityEngine;

public class GuardWalkingIdleBehaviour : NPCIdleBehaviour {
	private const float TimeToWaitToCombat	= 1.0f;
	private const float TimeToWaitToWalk	= 1.5f;
	
	private NPCGuard 	 _guardManagerScript;
	private ATimerNodule _timer;
	
	public override void AOnEnable(object enableParameter)
	{
		base.AOnEnable();
		
		if(_guardManagerScript == null){
			_guardManagerScript = manager.GetComponent<NPCGuard>();
		}
		
		_navMeshAgent.enabled = true;
		
		//se estiver em combate
		if((bool)enableParameter){
			_guardManagerScript.npcAnimation.CrossFade("CombatIdle");
			SetTimer( Random.Range(0.8f, TimeToWaitToWalk), (bool)enableParameter);
		}else{		
			_guardManagerScript.npcAnimation.CrossFade("Idle01");	
			SetTimer( TimeToWaitToWalk, (bool)enableParameter);
		}
	}
	
	
	protected virtual void SetTimer(float time, bool isInCombat){
		_timer = ATimer.TimedFunction( time, ()=>{
			if(isInCombat){
				manager.ChangeToBehaviour(NPCBehaviourType.Fighting);
			}else{
				manager.ChangeToBehaviour(NPCBehaviourType.Walking);
			}
		});
	}
	
	public override void AOnDisable ()
	{
		if(_timer.isAlive)
			_timer.Stop();
	}
}
