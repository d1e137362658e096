/*
 * Each LateUpdate, eases the current camera's position and rotation toward the current car's
 * camera pod by the fraction followSpeed times frame time. With followSpeed 5 and a 0.02 s frame,
 * the camera closes 10% of the remaining gap. A fraction of 1 or more snaps the camera onto the
 * pod, because Lerp clamps it.
 */
using UnityEngine;

public class CameraDrivingBehaviour : ACameraBehaviour<CameraBehaviours>
{
	public float followSpeed = 5f;

	public override void ALateUpdate()
	{
		Transform cameraPod = GameModel.Instance.currentDexterCar.cameraPod;
		float step = followSpeed * Time.deltaTime;

		currentCamera.transform.position = Vector3.Lerp(currentCamera.transform.position, cameraPod.position, step);
		currentCamera.transform.rotation = Quaternion.Lerp(currentCamera.transform.rotation, cameraPod.rotation, step);
	}
}
