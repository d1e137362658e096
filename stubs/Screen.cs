// Stand-in for UnityEngine.Screen: the size the host gives (1024 x 768 by default) and the cursor/full-screen flags.
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width => EngineHost.ScreenWidth;
		public static int height => EngineHost.ScreenHeight;
		public static bool showCursor { get; set; } = true;
		public static bool fullScreen { get; set; } = true;

		public static Resolution currentResolution => new Resolution { width = width, height = height };

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			EngineHost.ScreenWidth = width;
			EngineHost.ScreenHeight = height;
			fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			showCursor = true;
			fullScreen = true;
		}
	}
}
