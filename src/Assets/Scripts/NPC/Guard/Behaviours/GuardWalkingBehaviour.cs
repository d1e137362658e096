/*
 * Guard walk that pauses in WalkingIdle, passing false, each time it advances to a new path node.
 */
using UnityEngine;

public class GuardWalkingBehaviour : NPCWalkBehaviour {
	
	protected override bool EvaluteNextLocation()
	{
		if(base.EvaluteNextLocation()){
			manager.ChangeToBehaviour( NPCBehaviourType.WalkingIdle,false );
			return true;
		}
		
		return false;
	}
}
