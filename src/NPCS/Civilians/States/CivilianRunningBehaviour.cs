/*
 * Running state that sends a civilian away from a car, then returns it to walking after a timer.
 */
using UnityEngine;

public class CivilianRunningBehaviour : NPCRunningBehaviour
{
	/// <summary>
	/// enableParameter must be the car's Transform, or the cast throws.
	/// </summary>
	public override void AOnEnable(object enableParameter)
	{
		base.AOnEnable();
		
		RunFromCar((Transform)enableParameter);
	}
	
	protected virtual void RunFromCar(Transform car)
	{
		pointer.LookAt(car.position);
		
		// Yaw is turned 180 degrees from facing the car, while the NPC's own pitch and roll are
		// kept.
		_lookAtRotation = new Vector3(
			manager.transform.eulerAngles.x,
			pointer.eulerAngles.y + 180,
			manager.transform.eulerAngles.z
			);
		
		// The destination is 100 units from the NPC, opposite the direction toward the car.
		_navMeshAgent.destination = manager.transform.position + pointer.forward * -1 * 100;
		
		SetEndTimer(1f);
	}
	
	protected virtual void SetEndTimer(float time)
	{
		// An infinite time schedules no return to walking.
		if(time != Mathf.Infinity)
		ATimer.TimedFunction(time, () =>
		{ 
			manager.ChangeToBehaviour(NPCBehaviourType.Walking);
		});
	}
}
