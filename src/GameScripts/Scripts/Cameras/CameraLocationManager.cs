/// <summary>
	/// Camera location manager.
	/// </summary>
	using UnityEngine;
	
	public class CameraLocationManager : ACameraManager<CameraLocationBehaviour>
	{


	}	
