// Stand-in for UnityEngine.Transform: local position, rotation and scale in a parent hierarchy, with world values derived.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Out-of-range indexes throw ArgumentOutOfRangeException from the list here, whereas Unity
	/// throws a UnityException.
	/// </summary>
	public class Transform : Component
	{
		internal Transform parentLink;
		internal readonly List<Transform> children = new List<Transform>();
		private Vector3 _localPosition;
		private Quaternion _localRotation = Quaternion.identity;
		private Vector3 _localScale = Vector3.one;

		#region Local and world values

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentLink is null ? _localPosition : parentLink.TransformPoint(_localPosition); }
			set { _localPosition = parentLink is null ? value : parentLink.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentLink is null ? _localRotation : parentLink.rotation * _localRotation; }
			set { _localRotation = parentLink is null ? value : Quaternion.Inverse(parentLink.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Lossy scale here is the plain component-wise product of the local scales up the chain
		/// and ignores parent rotations, unlike Unity, which derives it from the full world matrix.
		/// </summary>
		public Vector3 lossyScale => parentLink is null ? _localScale : Vector3.Scale(parentLink.lossyScale, _localScale);

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		#endregion

		#region Hierarchy

		public Transform parent
		{
			get { return parentLink; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				gameObject.ChangeActive(() =>
				{
					parentLink?.children.Remove(this);
					parentLink = value is null || value.destroyed ? null : value;
					parentLink?.children.Add(this);
				});
				position = p;
				rotation = r;
				if (parentLink is null)
				{
					_localScale = s;
				}
				else
				{
					Vector3 ps = parentLink.lossyScale;
					_localScale = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
				}
			}
		}

		public Transform root => parentLink is null ? this : parentLink.root;

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next is null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) => Find(name);

		#endregion

		#region Moving

		public void Rotate(Vector3 eulerAngles)
		{
			_localRotation = _localRotation * Quaternion.Euler(eulerAngles);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero)
			{
				rotation = Quaternion.LookRotation(d, Vector3.up);
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = _localPosition + _localRotation * Vector3.Scale(_localScale, point);
			return parentLink is null ? p : parentLink.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentLink is null ? point : parentLink.InverseTransformPoint(point);
			Vector3 q = Quaternion.Inverse(_localRotation) * (p - _localPosition);
			return new Vector3(Divide(q.x, _localScale.x), Divide(q.y, _localScale.y), Divide(q.z, _localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

		private static float Divide(float a, float b) => b == 0f ? 0f : a / b;

		#endregion
	}
}
