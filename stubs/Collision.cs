// Stand-in for UnityEngine.Collision: what OnCollisionEnter receives about the other collider.
namespace UnityEngine
{
	public class Collision
	{
		private Collider _collider;
		private Vector3 _impactForceSum;
		private ContactPoint[] _contacts;

		internal Collision(Collider other, Vector3 relativeVelocity, Vector3 point)
		{
			_collider = other;
			_impactForceSum = relativeVelocity;
			// Always exactly one contact point here, whereas Unity can report several for one
			// collision.
			_contacts = new ContactPoint[] { new ContactPoint(point) };
		}

		public Collider collider => _collider;
		public Transform transform => _collider.transform;
		public GameObject gameObject => _collider.gameObject;
		public Vector3 impactForceSum => _impactForceSum;
		public ContactPoint[] contacts => _contacts;
	}
}
