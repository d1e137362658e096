// Stand-in for UnityEngine.RaycastHit: the collider a ray met first (transform: its Rigidbody's, as in Unity, else its own), where and how far.
namespace UnityEngine
{
	public struct RaycastHit
	{
		private Collider _collider;
		private Vector3 _point;
		private float _distance;

		internal RaycastHit(Collider collider, Vector3 point, float distance)
		{
			_collider = collider;
			_point = point;
			_distance = distance;
		}

		public Collider collider => _collider;
		public Transform transform
		{
			get
			{
				if (_collider == null)
				{
					return null;
				}
				Rigidbody body = _collider.AttachedRigidbody();
				return body == null ? _collider.transform : body.transform;
			}
		}
		public Vector3 point => _point;
		public float distance => _distance;
	}
}
