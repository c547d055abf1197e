// Stand-in for UnityEngine.Collider and its shapes: settings only; the host reports contacts (Host.Touch).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
	}

	public class BoxCollider : Collider
	{
	}

	public class MeshCollider : Collider
	{
		public bool convex;
	}
}
