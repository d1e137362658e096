// Stand-in for UnityEngine.Camera: draws nothing; a pinhole projection from its transform with its vertical field of view over the Screen size.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;

		public float fov
		{
			get { return fieldOfView; }
			set { fieldOfView = value; }
		}

		/// <summary>
		/// With no enabled camera tagged MainCamera, this stub falls back to the first enabled
		/// camera it finds, whereas Unity returns null in that case.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in GameObject.all.ToArray())
				{
					if (!go.inScene || !go.activeInHierarchy)
					{
						continue;
					}
					foreach (Camera camera in go.GetComponents<Camera>())
					{
						if (!camera.enabled)
						{
							continue;
						}
						if (go.tag == "MainCamera")
						{
							return camera;
						}
						if (first == null)
						{
							first = camera;
						}
					}
				}
				return first;
			}
		}

		public static Camera mainCamera => main;

		/// <summary>
		/// The ray starts at the camera's own position here, whereas Unity starts it on the near
		/// clip plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float scale = HalfHeightTan() / (Screen.height * 0.5f);
			float x = (position.x - Screen.width * 0.5f) * scale;
			float y = (position.y - Screen.height * 0.5f) * scale;
			Transform t = transform;
			return new Ray(t.position, t.forward + t.right * x + t.up * y);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 d = position - t.position;
			float z = Vector3.Dot(d, t.forward);
			float scale = Screen.height * 0.5f / (z * HalfHeightTan());
			return new Vector3(Screen.width * 0.5f + Vector3.Dot(d, t.right) * scale, Screen.height * 0.5f + Vector3.Dot(d, t.up) * scale, z);
		}

		private float HalfHeightTan()
		{
			return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
	}
}
