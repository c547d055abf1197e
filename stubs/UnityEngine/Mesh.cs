// Stand-in for UnityEngine.Mesh: only its local bounds, which the host sets (a wheel's size).
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Bounds bounds;
	}
}
