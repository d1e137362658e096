// Stand-in for UnityEngine.LightmapSettings: keeps the lightmaps and light probes the scene sets (nothing is lit).
namespace UnityEngine
{
	public sealed class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
		public static LightProbes lightProbes;

		internal static void Reset()
		{
			lightmaps = new LightmapData[0];
			lightProbes = null;
		}
	}
}
