// Stand-in for UnityEngine.ContactPoint: a point where two colliders touch (the middle of their bounds' overlap).
namespace UnityEngine
{
	public struct ContactPoint
	{
		private Vector3 _point;

		internal ContactPoint(Vector3 point)
		{
			_point = point;
		}

		public Vector3 point => _point;
	}
}
