/*
 * Walking state that checks its trigger each frame and switches to running from a moving car, or
 * to idle near a semaphore or the player.
 */
using UnityEngine;

public class CivilianWalkingBehaviour : NPCWalkBehaviour
{
	public override void AUpdate()
	{
		base.AUpdate();
		
		// The first matching collider decides: a car faster than 1 unit per second causes running,
		// and a semaphore or player causes idle.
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
							RunFromCar(rigidBody.gameObject);
							return;
						}
				}
				
			}
			if(col.tag == "CivilianSemaphore" || col.tag == "Player")
			{
				GoToIdle();
				return;
			}
		}
	}
	
	protected virtual void RunFromCar(GameObject car)
	{
		manager.ChangeToBehaviour(NPCBehaviourType.Running, car.transform);
	}
	
	protected override void GoToIdle()
	{
		manager.ChangeToBehaviour(NPCBehaviourType.WalkingIdle);
	}
}
