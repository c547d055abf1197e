// Stand-in for UnityEngine.GameObject: name, tag, active state, components and finding by name or path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool template;  // made inside Host.Prefab: no messages, not in the scene
		internal bool keep;      // DontDestroyOnLoad
		readonly Transform tr;

		public GameObject(string name)
		{
			this.name = name;
			template = Engine.building > 0;
			tr = (Transform)Attach(new Transform());
			if (!template)
				Engine.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted here, while Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy { get { return activeSelfFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
				return;
			activeSelfFlag = value;
			Engine.RefreshTree(this);
		}

		internal Component Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !template) {
				b.born = Time.frame;
				Engine.behaviours.Add(b);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			Component c = Attach((Component)Activator.CreateInstance(typeof(T), true));
			if (c is MonoBehaviour)
				Engine.Refresh((MonoBehaviour)c);
			return (T)c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) {
				if (c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			Collect(found, false, true);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(found, includeInactive, false);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive, bool selfOnly)
		{
			if (!selfOnly && !includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components) {
				if (c is T)
					found.Add((T)(object)c);
			}
			if (!selfOnly) {
				foreach (Transform child in tr.children)
					child.gameObject.Collect(found, includeInactive, false);
			}
		}

		// Active objects only; "A/B" matches B whose parent is A, "/A/B" also needs A at the root.
		public static GameObject Find(string name) { return Find(name, false); }

		internal static GameObject Find(string path, bool includeInactive)
		{
			string[] parts = path.Split('/');
			foreach (GameObject go in Engine.objects) {
				if (!includeInactive && !go.activeInHierarchy)
					continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				for (; i >= 0 && parts[i] != "" && t != null && t.gameObject.name == parts[i]; i--)
					t = t.parent;
				if (i < 0 && path != "" || i == 0 && parts[0] == "" && t == null)
					return go;
			}
			return null;
		}
	}
}
