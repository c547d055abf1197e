// Stand-in for UnityEngine.Collision and ContactPoint: filled in by the host when it reports a contact.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Transform transform;
		public ContactPoint[] contacts = new ContactPoint[0];
	}
}
