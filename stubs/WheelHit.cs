// Stand-in for UnityEngine.WheelHit: where a wheel touches the ground; the plain physics has no slip.
namespace UnityEngine
{
	public struct WheelHit
	{
		public Vector3 point;
		public float forwardSlip;
		public float sidewaysSlip;
	}
}
