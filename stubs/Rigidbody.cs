// Stand-in for UnityEngine.Rigidbody: plain motion in Physics.Simulate (velocity, gravity onto static colliders below, wheels); no forces between bodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		private const float Gravity = -9.81f;
		/// <summary>
		/// Wheeled bodies move as if they had this mass, while Unity uses the body's own mass.
		/// </summary>
		private const float WheeledMass = 250f;
		private const float DefaultWheelBase = 2.5f;

		public Vector3 velocity;
		/// <summary>
		/// Never applied in this stub, while Unity rotates the body by it.
		/// </summary>
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>
		/// Moves the transform at once, while Unity applies MovePosition in the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		#region Simulation

		internal void Step(float dt, List<WheelCollider> wheels, List<Collider> own, List<Collider> ground)
		{
			if (isKinematic)
			{
				return;
			}
			// Wheeled bodies get no gravity here, unlike Unity.
			if (wheels.Count > 0)
			{
				Drive(dt, wheels);
			}
			else if (useGravity && (constraints & RigidbodyConstraints.FreezePositionY) == 0)
			{
				velocity.y += Gravity * dt;
			}
			Vector3 move = velocity * dt;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0)
			{
				move.x = 0f;
			}
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0)
			{
				move.y = 0f;
			}
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0)
			{
				move.z = 0f;
			}
			transform.position = transform.position + move;
			if (move.y < 0f)
			{
				Land(move.y, own, ground);
			}
		}

		private void Drive(float dt, List<WheelCollider> wheels)
		{
			Transform t = transform;
			float speed = Vector3.Dot(velocity, t.forward);
			float push = 0f, brake = 0f, steer = 0f;
			float front = float.MinValue, rear = float.MaxValue;
			foreach (WheelCollider wheel in wheels)
			{
				if (wheel.radius > 0f)
				{
					push += wheel.motorTorque / wheel.radius;
					brake += wheel.brakeTorque / wheel.radius;
				}
				if (Math.Abs(wheel.steerAngle) > Math.Abs(steer))
				{
					steer = wheel.steerAngle;
				}
				float along = Vector3.Dot(wheel.transform.position - t.position, t.forward);
				front = Math.Max(front, along);
				rear = Math.Min(rear, along);
			}
			speed += push / WheeledMass * dt;
			float slow = brake / WheeledMass * dt;
			speed = Math.Abs(speed) <= slow ? 0f : speed - Math.Sign(speed) * slow;
			float wheelBase = front - rear > 0.5f ? front - rear : DefaultWheelBase;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) == 0)
			{
				t.Rotate(new Vector3(0f, speed * (float)Math.Tan(steer * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg * dt, 0f));
			}
			velocity = t.forward * speed;
			foreach (WheelCollider wheel in wheels)
			{
				wheel.Roll(speed);
			}
		}

		// A falling body whose centre was above the top of a static collider it now overlaps rests on that top.
		private void Land(float fall, List<Collider> own, List<Collider> ground)
		{
			foreach (Collider mine in own)
			{
				Bounds b = mine.bounds;
				foreach (Collider other in ground)
				{
					Bounds g = other.bounds;
					float top = g.max.y;
					if (b.min.y < top && b.center.y - fall >= top && b.Intersects(g))
					{
						transform.position = transform.position + new Vector3(0f, top - b.min.y, 0f);
						velocity.y = 0f;
						return;
					}
				}
			}
		}

		#endregion
	}
}
