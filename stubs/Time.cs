// Stand-in for UnityEngine.Time: game time advancing by fixed 1/60 s frames (scaled by timeScale); real time by the frames alone.
namespace UnityEngine
{
	public sealed class Time
	{
		private static double _time;
		private static double _realtime;

		public static float time => (float)_time;
		public static float realtimeSinceStartup => (float)_realtime;
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float dt)
		{
			_time += dt;
			_realtime += EngineHost.FrameTime;
			deltaTime = dt;
		}

		internal static void Reset()
		{
			_time = 0;
			_realtime = 0;
			deltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}
