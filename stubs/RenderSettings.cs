// Stand-in for UnityEngine.RenderSettings: keeps the scene's fog switch (nothing is rendered).
namespace UnityEngine
{
	public sealed class RenderSettings
	{
		public static bool fog;

		internal static void Reset()
		{
			fog = false;
		}
	}
}
