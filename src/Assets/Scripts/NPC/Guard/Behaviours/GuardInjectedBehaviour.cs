/*
 * Injected state for a guard: enabling marks it Dead and disables its agent and collider while it
 * idles; ReactToInjection, called separately, plays the injected animation and raises OnDead.
 */
using UnityEngine;

public class GuardInjectedBehaviour : ABehaviour<NPCBehaviourType> {
	
	private NPCGuard _guardScript;
	public System.Action OnDead;
	
	public override void AOnEnable ()
	{
		if(_guardScript == null){
			_guardScript = manager.GetComponent<NPCGuard>();
		}
		
		_guardScript.state = GuardState.Dead;
		_guardScript.npcAnimation.CrossFade("Idle01");
		_guardScript.navMeshAgent.enabled = false;
		_guardScript.collider.enabled = false;
	}
	
	public void ReactToInjection(){
		_guardScript.npcAnimation.CrossFade("Injected");
		
		if(OnDead != null)
			OnDead();
	}
}
