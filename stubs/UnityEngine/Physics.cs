// Stand-in for UnityEngine.Physics, ForceMode and PhysicMaterial: no gravity is applied and no contacts
// are detected (the host reports them); each fixed step moves the live rigidbodies by their velocities.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class PhysicMaterial : Object
	{
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// Enabled colliders on live objects whose object position lies within radius of position.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var hits = new List<Collider>();
			foreach (Collider c in Object.FindLive<Collider>())
				if (c.enabled && (c.transform.position - position).sqrMagnitude <= radius * radius)
					hits.Add(c);
			return hits.ToArray();
		}

		/// One fixed step, after the FixedUpdate pass: constant forces, then velocities move each live,
		/// awake, non-kinematic body.
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Object.FindLive<Rigidbody>())
			{
				if (rb.isKinematic || rb.IsSleeping())
					continue;
				Quaternion rot = rb.transform.rotation;
				foreach (ConstantForce cf in rb.GetComponents<ConstantForce>())
				{
					if (!cf.enabled)
						continue;
					rb.velocity += (cf.force + rot * cf.relativeForce) / rb.mass * dt;
					rb.angularVelocity += (cf.torque + rot * cf.relativeTorque) / rb.mass * dt;
				}
				rb.angularVelocity *= Mathf.Clamp01(1f - rb.angularDrag * dt);
				if (rb.angularVelocity.magnitude > rb.maxAngularVelocity)
					rb.angularVelocity = rb.angularVelocity.normalized * rb.maxAngularVelocity;
				rb.transform.position += rb.velocity * dt;
				float w = rb.angularVelocity.magnitude;
				if (w > 0f)
					rb.transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity) * rot;
			}
		}
	}
}
