// Stand-in for UnityEngine.ConstantForce: forces and torques that Physics.Simulate applies each fixed step while enabled.
namespace UnityEngine
{
	public class ConstantForce : Behaviour
	{
		public Vector3 force, relativeForce, torque, relativeTorque;
	}
}
