/*
 * When enabled, schedules an ATimer callback that switches the manager to the Dexter behaviour.
 */
using UnityEngine;


public class CameraMemoryBehaviour : ACameraBehaviour<CameraBehaviours>
{
	public override void AOnEnable()
	{
		ATimer.TimedFunction(0, false, 0, 2, delegate
		{
			manager.ChangeToBehaviour(CameraBehaviours.Dexter);
		});
	}
}
