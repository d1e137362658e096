// Stand-in for UnityEngine.Touch: one finger on the screen (position in Unity screen coordinates, origin bottom-left).
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}
}
