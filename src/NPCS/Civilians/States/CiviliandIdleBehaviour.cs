/*
 * Idle state that keeps a civilian waiting while a semaphore or the player is inside its trigger
 * and resumes walking otherwise, but flees any car moving faster than 1 unit per second.
 */
using UnityEngine;

public class CiviliandIdleBehaviour : NPCIdleBehaviour
{
	public override void AUpdate()
	{
		bool _dexterOrSemaphoreOnTrigger = false;
		
		// With no trigger assigned, the state stays idle.
		if(_trigger == null)
			return;
		
		foreach(var col in _trigger.collidersInside)
		{
			
			if(col.tag == "TriggerForOtherCars")
			{
				var childLink = col.GetComponent<ChieldLink>();
				if(childLink != null)
				{
					var rigidBody = childLink.mainChield.rigidbody;
					if(rigidBody != null)
						if(rigidBody.velocity.magnitude > 1)
						{
							// Fleeing takes priority and ends the scan, even if a semaphore was
							// already seen.
							RunFromCar(rigidBody.gameObject);
							return;
						}
				}
				
			}
			if(col.tag == "CivilianSemaphore" || col.tag == "Player")
				_dexterOrSemaphoreOnTrigger = true;
		}
		
		// An empty trigger also leads back to walking.
		if(!_dexterOrSemaphoreOnTrigger)
		{
			StartWalking();
		}
	}
	
	protected virtual void StartWalking()
	{
		manager.ChangeToBehaviour(NPCBehaviourType.Walking);
	}
	
	protected virtual void RunFromCar(GameObject car)
	{
		manager.ChangeToBehaviour(NPCBehaviourType.Running, car.transform);
	}
}
