// Stand-in for UnityEngine.GUIUtility: GUI matrix rotation and screen-to-GUI point conversion.
namespace UnityEngine
{
	public class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = pivotPoint + GUI.groupOffset;
			Matrix4x4 rotate = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one);
			GUI.matrix = rotate * GUI.matrix;
		}

		// Screen point in GUI coordinates (x right, y down) to the current GUI space (inverse matrix, then groups).
		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
		{
			Vector2 p = GUI.matrix.inverse.MultiplyPoint(screenPoint);
			return p - GUI.groupOffset;
		}
	}
}
