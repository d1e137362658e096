// Stand-in for UnityEngine.Bounds: an axis-aligned box (centre and size).
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		/// <summary>
		/// extents, min and max are read-only in this stub; Unity's Bounds also lets each of them
		/// be set.
		/// </summary>
		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		public bool Contains(Vector3 point)
		{
			Vector3 a = min;
			Vector3 b = max;
			return point.x >= a.x && point.x <= b.x && point.y >= a.y && point.y <= b.y && point.z >= a.z && point.z <= b.z;
		}

		public bool Intersects(Bounds other)
		{
			Vector3 a = min, b = max, oa = other.min, ob = other.max;
			return a.x <= ob.x && b.x >= oa.x && a.y <= ob.y && b.y >= oa.y && a.z <= ob.z && b.z >= oa.z;
		}

		public bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 o = ray.origin, d = ray.direction, a = min, b = max;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0f;
			if (!Slab(o.x, d.x, a.x, b.x, ref near, ref far) || !Slab(o.y, d.y, a.y, b.y, ref near, ref far) || !Slab(o.z, d.z, a.z, b.z, ref near, ref far))
			{
				return false;
			}
			if (far < 0f)
			{
				return false;
			}
			distance = near > 0f ? near : 0f;
			return true;
		}

		private static bool Slab(float o, float d, float lo, float hi, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-8f)
			{
				return o >= lo && o <= hi;
			}
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
