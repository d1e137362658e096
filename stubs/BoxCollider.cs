// Stand-in for UnityEngine.BoxCollider: a box of the given centre and size in the transform's space.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => size;
	}
}
