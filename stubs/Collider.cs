// Stand-in for UnityEngine.Collider: a box at the transform (unit size unless a subclass gives one) whose world bounds the plain physics uses.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual Vector3 LocalCenter => Vector3.zero;
		internal virtual Vector3 LocalSize => Vector3.one;

		/// <summary>
		/// This getter ignores enabled and whether the object is active; Unity gives an empty box
		/// for a disabled collider or an inactive object.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 scale = t.lossyScale;
				Vector3 half = Vector3.Scale(LocalSize, scale) * 0.5f;
				Vector3 offset = Vector3.Scale(LocalCenter, scale);
				Vector3 right = t.right, up = t.up, forward = t.forward;
				Vector3 center = t.position + right * offset.x + up * offset.y + forward * offset.z;
				Vector3 extents = Abs(right) * Math.Abs(half.x) + Abs(up) * Math.Abs(half.y) + Abs(forward) * Math.Abs(half.z);
				return new Bounds(center, extents * 2f);
			}
		}

		internal Rigidbody AttachedRigidbody()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Rigidbody body = t.GetComponent<Rigidbody>();
				if (body != null)
				{
					return body;
				}
			}
			return null;
		}

		private static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}
	}
}
