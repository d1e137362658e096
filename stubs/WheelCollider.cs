// Stand-in for UnityEngine.WheelCollider: a wheel always on the ground; its torques drive, brake and steer its Rigidbody in Physics.Simulate.
using System;

namespace UnityEngine
{
	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1f };
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		private float _rpm;

		internal override Vector3 LocalSize => Vector3.one * (radius * 2f);

		public bool isGrounded => true;

		public float rpm => _rpm;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			// Fixed one radius below, unlike Unity's traced contact.
			hit.point = transform.position - transform.up * radius;
			return true;
		}

		internal void Roll(float speed)
		{
			_rpm = radius > 0f ? speed / (2f * Mathf.PI * radius) * 60f : 0f;
		}
	}
}
