// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: the owning GameObject and enabled state.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		// Turning a script on or off on an active object runs its OnEnable or OnDisable.
		public bool enabled
		{
			get { return on; }
			set {
				if (on == value)
					return;
				on = value;
				if (this is MonoBehaviour)
					Engine.Refresh((MonoBehaviour)this);
			}
		}
	}
}
