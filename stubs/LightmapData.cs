// Stand-in for UnityEngine.LightmapData: the lightmap texture of a scene.
namespace UnityEngine
{
	public sealed class LightmapData
	{
		public Texture2D lightmapFar;
	}
}
