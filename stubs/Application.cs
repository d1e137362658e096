// Stand-in for UnityEngine.Application: platform, level loading (by the host's scene builders) and quitting.
namespace UnityEngine
{
	public sealed class Application
	{
		public static RuntimePlatform platform => EngineHost.Platform;
		public static string loadedLevelName { get; internal set; } = string.Empty;
		/// <summary>
		/// Always false in this stub, whereas Unity gives true while running inside the Editor.
		/// </summary>
		public static bool isEditor => false;
		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevel(string name) => PlayerLoop.LoadLevel(name);

		public static AsyncOperation LoadLevelAsync(string levelName) => PlayerLoop.LoadLevel(levelName);

		public static void Quit()
		{
			PlayerLoop.quitRequested = true;
		}

		internal static void Reset()
		{
			loadedLevelName = string.Empty;
			targetFrameRate = -1;
		}
	}
}
