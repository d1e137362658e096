// Stand-in for UnityEngine.Gizmos: editor drawing, which the player never shows; the calls do nothing.
namespace UnityEngine
{
	public sealed class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}
	}
}
