// Stand-in for UnityEngine.Rigidbody: velocity state changed by forces per ForceMode; Physics.Simulate moves it.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 m_Velocity, m_AngularVelocity;
		bool m_Sleeping, m_IsKinematic;

		public float mass = 1f;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;

		// A kinematic body is at rest and ignores velocity writes, so the comment in TrainingManager holds.
		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; if (value) m_Velocity = m_AngularVelocity = Vector3.zero; }
		}

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { if (!isKinematic) { m_Velocity = value; m_Sleeping = false; } }
		}

		public Vector3 angularVelocity
		{
			get { return m_AngularVelocity; }
			set { if (!isKinematic) { m_AngularVelocity = value; m_Sleeping = false; } }
		}

		public void Sleep() { m_Sleeping = true; }
		public bool IsSleeping() { return m_Sleeping; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		/// Pushes away from position with a force falling linearly to zero at radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = transform.position - explosionPosition;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius)
				return;
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((dist > 0f ? d / dist : Vector3.up) * explosionForce * falloff);
		}
	}
}
