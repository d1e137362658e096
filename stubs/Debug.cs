// Stand-in for UnityEngine.Debug: log lines go to the host's Output ("log: ...", "warning: ...", "error: ...").
namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message) => EngineHost.Emit("log: " + Text(message));
		public static void LogWarning(object message) => EngineHost.Emit("warning: " + Text(message));
		public static void LogError(object message) => EngineHost.Emit("error: " + Text(message));

		private static string Text(object message) => message is null ? "Null" : message.ToString();
	}
}
