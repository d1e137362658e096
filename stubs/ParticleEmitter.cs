// Stand-in for UnityEngine.ParticleEmitter (legacy particles): keeps whether it emits; no particles exist.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
