// Stand-in for UnityEngine.Physics: raycasts and overlaps against collider bounds, and the plain fixed step (bodies move, then trigger and collision messages).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Physics
	{
		private const int DefaultRaycastLayers = ~(1 << 2);
		private const float Skin = 0.01f;

		private static readonly List<(Collider a, Collider b, bool trigger)> _pairs = new List<(Collider a, Collider b, bool trigger)>();

		#region Queries

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			float nearest = distance;
			foreach (Collider c in Present())
			{
				if (!InMask(c, layerMask))
				{
					continue;
				}
				Bounds b = c.bounds;
				if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > nearest)
				{
					continue;
				}
				nearest = d;
				found = true;
				hitInfo = new RaycastHit(c, ray.GetPoint(d), d);
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Present())
			{
				if (!InMask(c, DefaultRaycastLayers))
				{
					continue;
				}
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				Vector3 closest = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
				if ((closest - position).sqrMagnitude <= radius * radius)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		private static bool InMask(Collider c, int layerMask)
		{
			int layer = c.gameObject.layer;
			return layer >= 0 && layer < 32 && (layerMask & (1 << layer)) != 0;
		}

		// The enabled colliders of the scene's active objects.
		private static List<Collider> Present()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.inScene || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					if (c is Collider col && col.enabled && !col.destroyed)
					{
						list.Add(col);
					}
				}
			}
			return list;
		}

		#endregion

		#region Fixed step

		internal static void Simulate(float dt)
		{
			List<Collider> colliders = Present();
			List<Rigidbody> attached = colliders.ConvertAll(c => c.AttachedRigidbody());
			List<Collider> ground = new List<Collider>();
			for (int i = 0; i < colliders.Count; i++)
			{
				if (attached[i] == null && !colliders[i].isTrigger && !(colliders[i] is WheelCollider))
				{
					ground.Add(colliders[i]);
				}
			}
			foreach (Rigidbody body in Bodies())
			{
				List<WheelCollider> wheels = new List<WheelCollider>();
				List<Collider> own = new List<Collider>();
				for (int i = 0; i < colliders.Count; i++)
				{
					if (attached[i] != body)
					{
						continue;
					}
					if (colliders[i] is WheelCollider wheel)
					{
						wheels.Add(wheel);
					}
					else if (!colliders[i].isTrigger)
					{
						own.Add(colliders[i]);
					}
				}
				body.Step(dt, wheels, own, ground);
			}
			Contacts(colliders, attached);
		}

		private static List<Rigidbody> Bodies()
		{
			List<Rigidbody> list = new List<Rigidbody>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go.inScene && go.activeInHierarchy)
				{
					list.AddRange(go.GetComponents<Rigidbody>());
				}
			}
			return list;
		}

		// Pairs whose bounds overlap with a Rigidbody on one side (wheels only touch the ground); collisions need a non-kinematic one.
		private static void Contacts(List<Collider> colliders, List<Rigidbody> attached)
		{
			int n = colliders.Count;
			Bounds[] bounds = new Bounds[n];
			for (int i = 0; i < n; i++)
			{
				bounds[i] = colliders[i].bounds;
			}
			List<(Collider a, Collider b, bool trigger)> now = new List<(Collider a, Collider b, bool trigger)>();
			for (int i = 0; i < n; i++)
			{
				if (attached[i] == null || colliders[i] is WheelCollider)
				{
					continue;
				}
				for (int j = 0; j < n; j++)
				{
					if (j == i || colliders[j] is WheelCollider || (attached[j] != null && j < i) || attached[j] == attached[i])
					{
						continue;
					}
					bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
					if (!trigger && attached[i].isKinematic && (attached[j] == null || attached[j].isKinematic))
					{
						continue;
					}
					if (Overlap(bounds[i], bounds[j]))
					{
						now.Add((colliders[i], colliders[j], trigger));
					}
				}
			}
			foreach ((Collider a, Collider b, bool trigger) old in _pairs)
			{
				if (old.trigger && !Has(now, old))
				{
					Send(old.a, "OnTriggerExit", old.b);
					Send(old.b, "OnTriggerExit", old.a);
				}
			}
			List<(Collider a, Collider b, bool trigger)> before = new List<(Collider a, Collider b, bool trigger)>(_pairs);
			_pairs.Clear();
			_pairs.AddRange(now);
			foreach ((Collider a, Collider b, bool trigger) pair in now)
			{
				bool stays = Has(before, pair);
				if (pair.trigger)
				{
					string method = stays ? "OnTriggerStay" : "OnTriggerEnter";
					Send(pair.a, method, pair.b);
					Send(pair.b, method, pair.a);
				}
				else if (!stays)
				{
					Vector3 va = Velocity(pair.a), vb = Velocity(pair.b);
					Bounds boundsA = pair.a.bounds, boundsB = pair.b.bounds;
					Vector3 aMin = boundsA.min, aMax = boundsA.max, bMin = boundsB.min, bMax = boundsB.max;
					// The contact point is the centre of the two bounds' overlap box. Unity gives
					// a point on the real collider surfaces instead.
					Vector3 point = new Vector3(Mathf.Max(aMin.x, bMin.x) + Mathf.Min(aMax.x, bMax.x), Mathf.Max(aMin.y, bMin.y) + Mathf.Min(aMax.y, bMax.y), Mathf.Max(aMin.z, bMin.z) + Mathf.Min(aMax.z, bMax.z)) * 0.5f;
					Send(pair.a, "OnCollisionEnter", new Collision(pair.b, vb - va, point));
					Send(pair.b, "OnCollisionEnter", new Collision(pair.a, va - vb, point));
				}
			}
		}

		private static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x + Skin && amax.x + Skin >= bmin.x
				&& amin.y <= bmax.y + Skin && amax.y + Skin >= bmin.y
				&& amin.z <= bmax.z + Skin && amax.z + Skin >= bmin.z;
		}

		private static bool Has(List<(Collider a, Collider b, bool trigger)> pairs, (Collider a, Collider b, bool trigger) pair)
		{
			foreach ((Collider a, Collider b, bool trigger) p in pairs)
			{
				if (p.trigger == pair.trigger && ((ReferenceEquals(p.a, pair.a) && ReferenceEquals(p.b, pair.b)) || (ReferenceEquals(p.a, pair.b) && ReferenceEquals(p.b, pair.a))))
				{
					return true;
				}
			}
			return false;
		}

		private static Vector3 Velocity(Collider c)
		{
			Rigidbody body = c.AttachedRigidbody();
			return body == null ? Vector3.zero : body.velocity;
		}

		// Messages go to the collider's object and, as in Unity, to its Rigidbody's object when that is a parent.
		private static void Send(Collider self, string method, object arg)
		{
			if (self == null || !self.gameObject.activeInHierarchy)
			{
				return;
			}
			self.gameObject.Message(method, arg);
			Rigidbody body = self.AttachedRigidbody();
			if (body != null && body.gameObject != self.gameObject && body.gameObject.activeInHierarchy)
			{
				body.gameObject.Message(method, arg);
			}
		}

		#endregion

		internal static void Reset()
		{
			_pairs.Clear();
		}
	}
}
