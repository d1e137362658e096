/*
 * Copies a given camera's world position, rotation and field of view onto the current camera,
 * leaving its other settings unchanged.
 */
using UnityEngine;


public class CameraStaticBehaviour : ACameraBehaviour<CameraBehaviours>
{
	public void SetCameraData(Camera cameraData)
	{
		currentCamera.transform.position	= cameraData.transform.position;
		currentCamera.transform.rotation	= cameraData.transform.rotation;
		currentCamera.fov					= cameraData.fov;
		currentCamera.fieldOfView			= cameraData.fieldOfView;
	}
}
