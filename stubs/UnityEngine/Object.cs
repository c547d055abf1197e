// Stand-in for UnityEngine.Object: identity, destroyed objects equal to null, Instantiate (a copy of a
// hierarchy whose inner references point at the copies), Destroy and finding live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objName = "";
		internal bool destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.name : objName; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else objName = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return this == other as Object; }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Make(original, null); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Make(original, g => { g.transform.position = position; g.transform.rotation = rotation; });
		}

		// For the Photon stand-in: beforeAwake sees the copy (e.g. to set its owner) before its Awake.
		internal static GameObject Instantiate(GameObject original, Vector3 pos, Quaternion rot, Action<GameObject> beforeAwake)
		{
			return (GameObject)Make(original, g => { g.transform.position = pos; g.transform.rotation = rot; beforeAwake(g); });
		}

		static Object Make(Object original, Action<GameObject> beforeAwake)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component c = original as Component;
			if ((object)go == null && (object)c == null) {
				// This is a shallow copy, so reference fields such as a Material's colour table
				// stay shared with the original, and the name gets no "(Clone)". Unity instead
				// makes an independent copy whose name ends in "(Clone)".
				Object copy = (Object)original.MemberwiseClone();
				copy.id = ++lastId;
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			Clone(go ?? c.gameObject, map, beforeAwake);
			return map[original];
		}

		static GameObject Clone(GameObject original, Dictionary<Object, Object> map, Action<GameObject> beforeAwake)
		{
			GameObject root = CloneTree(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (var pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			}
			if (beforeAwake != null)
				beforeAwake(root);
			Engine.RefreshTree(root);
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocal(src.transform, parent);
			foreach (Component c in src.components) {
				if (c is Transform)
					continue;
				map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// Copies what a scene file would keep: fields of the script classes, with arrays and lists made anew;
		// other engine-free containers and delegates keep the copy's own initial value.
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour)
				((Behaviour)dst).on = ((Behaviour)src).on;
			for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Every writable field is copied, including private and non-serialized ones,
					// whereas Unity's Instantiate carries over only serialized fields.
					if (!f.IsInitOnly)
						f.SetValue(dst, Remap(f.GetValue(src), f.GetValue(dst), map));
				}
			}
		}

		static object Remap(object v, object fresh, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			Object o = v as Object;
			if (o != null)
				return map.ContainsKey(o) ? map[o] : o;
			Type type = v.GetType();
			if (type.IsArray) {
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(Remap(a.GetValue(i), null, map), i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
					list.Add(Remap(item, null, map));
				return list;
			}
			if (type.Assembly == typeof(Object).Assembly && type.IsSerializable && !(v is Delegate))
				return v;
			// Values of classes from other assemblies become the copy's own initial field value,
			// or null inside arrays and lists, whereas Unity copies the data of [Serializable]
			// classes.
			return fresh;
		}

		// Destroyed at the end of the frame, or t seconds (scaled) later.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			if (t > 0f)
				Engine.timed.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
			else
				Engine.pending.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects) {
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components) {
					if (c is T)
						return (T)(Object)c;
				}
			}
			return null;
		}

		// Components of active scene objects, in creation order (for physics and cameras).
		internal static IEnumerable<T> FindLive<T>() where T : Component
		{
			var found = new List<T>();
			foreach (GameObject go in Engine.objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is T)
							found.Add((T)c);
					}
				}
			}
			return found;
		}
	}
}
