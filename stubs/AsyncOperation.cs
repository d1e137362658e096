// Stand-in for UnityEngine.AsyncOperation: done once the level load (or unload) it stands for has happened.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
