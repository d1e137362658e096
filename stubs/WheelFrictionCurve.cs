// Stand-in for UnityEngine.WheelFrictionCurve: only its stiffness is kept; the plain physics has no tyre slip.
namespace UnityEngine
{
	public struct WheelFrictionCurve
	{
		public float stiffness;
	}
}
