// The host's side of the engine stand-in (no Unity counterpart): Host runs frames, builds prefab templates
// and reports contacts; Engine keeps the scene's objects and sends their messages in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		const double FrameTime = 1.0 / 60;

		// Destroys every object at once (no messages) and puts the clock, input and active scene back.
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects) {
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			Engine.objects.Clear();
			Engine.behaviours.Clear();
			Engine.pending.Clear();
			Engine.timed.Clear();
			Engine.building = 0;
			Engine.deferring = Engine.inFrame = Engine.loading = false;
			MonoBehaviour.ResetAll();
			Time.Reset();
			SceneManager.Reset();
			Input.Reset();
		}

		// One frame of 1/60 s unscaled: Start, FixedUpdate steps with physics, Update, Invoke and coroutines,
		// LateUpdate, then destroys and a pending scene load.
		public static void Frame()
		{
			Engine.inFrame = true;
			try {
				Time.frame++;
				Time.unscaledDeltaTime = (float)FrameTime;
				Time.unscaledNow += FrameTime;
				double dt = FrameTime * Time.timeScale, end = Time.now + dt;
				Engine.RunStarts();
				Time.deltaTime = Time.fixedDeltaTime;
				while (Time.fixedNow + Time.fixedDeltaTime <= end + 1e-9) {
					Time.fixedNow += Time.fixedDeltaTime;
					Time.now = Time.fixedNow;
					Engine.Pass("FixedUpdate");
					Physics.Simulate(Time.fixedDeltaTime);
				}
				Time.now = end;
				Time.deltaTime = (float)dt;
				Engine.Pass("Update");
				MonoBehaviour.RunInvokes();
				MonoBehaviour.RunCoroutines();
				Engine.Pass("LateUpdate");
				Engine.EndFrame();
			} finally {
				Engine.inFrame = false;
			}
		}

		public static void Step(float seconds)
		{
			double end = Time.unscaledNow + seconds - 1e-6;
			while (Time.unscaledNow < end)
				Frame();
		}

		// Every GameObject made inside build belongs to the template: no messages, not in the scene.
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			Engine.building++;
			try {
				var go = new GameObject(name);
				build(go);
				return go;
			} finally {
				Engine.building--;
			}
		}

		// A contact physics would report; phase is "enter", "stay" or "exit".
		public static void Touch(GameObject a, GameObject b, string phase)
		{
			string p = phase == "enter" ? "Enter" : phase == "stay" ? "Stay" : phase == "exit" ? "Exit" : null;
			if (p == null)
				throw new ArgumentException("phase must be enter, stay or exit");
			if (a == null || b == null)
				return;
			Collider ca = PickCollider(a), cb = PickCollider(b);
			// Physics reports nothing for an inactive object or one without an enabled collider.
			if (ca == null || cb == null || !a.activeInHierarchy || !b.activeInHierarchy)
				return;
			bool trigger = IsTrigger(ca) || IsTrigger(cb);
			Deliver(a, b, cb, trigger, p);
			Deliver(b, a, ca, trigger, p);
		}

		static bool IsTrigger(Collider c) { return c != null && c.enabled && c.isTrigger; }

		static Collider PickCollider(GameObject go)
		{
			Collider found = null;
			foreach (Collider c in go.GetComponents<Collider>()) {
				if (IsTrigger(c))
					return c;
				if (c.enabled && found == null)
					found = c;
			}
			return found;
		}

		static void Deliver(GameObject to, GameObject other, Collider otherCollider, bool trigger, string phase)
		{
			object arg = otherCollider;
			if (!trigger) {
				Vector3 at = other.transform.position;
				arg = new Collision {
					gameObject = other, transform = other.transform,
					contacts = new[] { new ContactPoint { normal = (to.transform.position - at).normalized } }
				};
			}
			foreach (Component c in to.components.ToArray()) {
				if (c is MonoBehaviour)
					Engine.Send((MonoBehaviour)c, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
			}
		}

		// Any scene object by name or "A/B" path, inactive ones too.
		public static GameObject Find(string nameOrPath) { return GameObject.Find(nameOrPath, true); }
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> pending = new List<Object>();
		internal static readonly List<KeyValuePair<Object, double>> timed = new List<KeyValuePair<Object, double>>();
		internal static int building;
		internal static bool deferring, inFrame, loading;
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		// A message method by name, public or private, declared by the script class or its bases (the one
		// without a parameter first).
		static MethodInfo Method(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters && (m == null || mi.GetParameters().Length == 0))
							m = mi;
					}
				}
				methods[key] = m;
			}
			return m;
		}

		// Calls the message if the script has it; an exception is logged and the caller goes on.
		internal static bool Send(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null)
				return false;
			try {
				object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
				if (r is IEnumerator)
					b.StartCoroutine((IEnumerator)r);
			} catch (Exception e) {
				Debug.LogException(e);
			}
			return true;
		}

		static bool Active(GameObject go) { return !deferring && !go.template && !go.destroyed && go.activeInHierarchy; }

		// Awake once the object is first active (even for a disabled script), then OnEnable/OnDisable on changes.
		internal static void Refresh(MonoBehaviour b)
		{
			if (!b.awoken && !b.destroyed && Active(b.gameObject)) {
				b.awoken = true;
				Send(b, "Awake", null);
			}
			bool live = b.awoken && b.on && !b.destroyed && Active(b.gameObject);
			if (live != b.live) {
				b.live = live;
				Send(b, live ? "OnEnable" : "OnDisable", null);
			}
		}

		// After an object's active state or parent changed; deactivation ends its scripts' coroutines.
		internal static void RefreshTree(GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null)
					continue;
				if (!active)
					b.StopAllCoroutines();
				Refresh(b);
			}
			foreach (Transform child in go.transform.children.ToArray())
				RefreshTree(child.gameObject);
		}

		// Scripts added in an earlier frame that are on and have not started.
		internal static void RunStarts()
		{
			for (int i = 0; i < behaviours.Count; i++) {
				MonoBehaviour b = behaviours[i];
				if (b.live && !b.started && b.born < Time.frame) {
					b.started = true;
					Send(b, "Start", null);
				}
			}
		}

		internal static void Pass(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.live && b.started)
					Send(b, message, null);
			}
		}

		internal static void EndFrame()
		{
			timed.RemoveAll(t => {
				if (Time.now < t.Value - 1e-6)
					return false;
				pending.Add(t.Key);
				return true;
			});
			FlushDestroys();
			if (SceneManager.pending >= 0)
				SceneManager.Load();
			Input.EndFrame();
		}

		static void FlushDestroys()
		{
			while (pending.Count > 0) {
				Object[] list = pending.ToArray();
				pending.Clear();
				foreach (Object o in list)
					DestroyNow(o);
			}
		}

		// OnDisable then OnDestroy for every script in it, then it and its children equal null.
		static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			if (o is Transform) {
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			GameObject go = o as GameObject;
			var comps = new List<Component>();
			var gos = new List<GameObject>();
			if (go != null)
				Collect(go, gos, comps);
			else if (o is Component)
				comps.Add((Component)o);
			foreach (Component c in comps) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.live) {
					b.live = false;
					Send(b, "OnDisable", null);
				}
			}
			foreach (Component c in comps) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken)
					Send(b, "OnDestroy", null);
			}
			foreach (Component c in comps) {
				c.destroyed = true;
				if (c is MonoBehaviour)
					((MonoBehaviour)c).StopAllCoroutines();
				if (go == null)
					c.gameObject.components.Remove(c);
			}
			foreach (GameObject g in gos)
				g.destroyed = true;
			if (go != null)
				go.transform.Unlink();
			o.destroyed = true;
			behaviours.RemoveAll(b => b.destroyed);
			objects.RemoveAll(g => g.destroyed);
		}

		static void Collect(GameObject go, List<GameObject> gos, List<Component> comps)
		{
			gos.Add(go);
			comps.AddRange(go.components);
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, gos, comps);
		}

		// LoadScene: what is not DontDestroyOnLoad goes.
		internal static void Unload()
		{
			FlushDestroys();
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && !go.keep && go.transform.parent == null)
					DestroyNow(go);
			}
			FlushDestroys();
		}

		// Runs a scene builder with messages held back, then Awake/OnEnable in creation order.
		internal static void Build(Action build)
		{
			deferring = true;
			try {
				build();
			} catch (Exception e) {
				Debug.LogException(e);
			} finally {
				deferring = false;
			}
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour)
						Refresh((MonoBehaviour)c);
				}
			}
		}
	}
}
