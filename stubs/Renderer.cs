// Stand-in for UnityEngine.Renderer: draws nothing; visible while enabled on an active object.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		public bool isVisible => enabled && gameObject.activeInHierarchy;
	}
}
