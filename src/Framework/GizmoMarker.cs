/*
 * Editor gizmo: a 0.5-radius sphere in the chosen color.
 */
using UnityEngine;

public class GizmoMarker : MonoBehaviour
{
	public Color color = Color.white;

	protected void OnDrawGizmos()
	{
		Gizmos.color = color;
		Gizmos.DrawSphere(transform.position, 0.5f);
	}
}
