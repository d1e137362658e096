// Stand-in for UnityEngine.NavMeshAgent: no navigation mesh; the agent walks in a straight line to its destination at its speed, facing its way.
namespace UnityEngine
{
	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float acceleration = 8f;
		private Vector3 _destination;
		private bool _hasPath;

		public Vector3 destination
		{
			get { return _hasPath ? _destination : transform.position; }
			set
			{
				_destination = value;
				_hasPath = true;
			}
		}

		public float remainingDistance => _hasPath ? Vector3.Distance(transform.position, _destination) : 0f;

		public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;

		internal override void Tick(float dt)
		{
			if (!_hasPath || speed <= 0f)
			{
				return;
			}
			Vector3 position = transform.position;
			Vector3 way = new Vector3(_destination.x - position.x, 0f, _destination.z - position.z);
			transform.position = Vector3.MoveTowards(position, _destination, speed * dt);
			if (way.sqrMagnitude > 1e-6f)
			{
				transform.rotation = Quaternion.LookRotation(way);
			}
		}
	}
}
