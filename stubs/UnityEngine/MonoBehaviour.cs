// Stand-in for UnityEngine.MonoBehaviour: coroutines and Invoke on scaled time, and print.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;  // live: OnEnable ran last (not OnDisable)
		internal int born;                    // the frame it was added in; Start comes in a later one

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double time;
			public float rate;
			public bool cancelled;
		}

		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();

		public static void print(object message) { Debug.Log(message); }

		// Runs to the first yield at once.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, root = routine };
			co.stack.Push(routine);
			running.Add(co);
			Step(co);
			return co;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in running) {
				if ((object)co.owner == this && co.root == routine)
					co.done = true;
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in running) {
				if ((object)co.owner == this)
					co.done = true;
			}
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add(new Invocation { owner = this, method = methodName, time = Time.now + time, rate = repeatRate });
		}

		public void CancelInvoke() { CancelInvoke(null); }

		public void CancelInvoke(string methodName)
		{
			foreach (Invocation i in invokes) {
				if ((object)i.owner == this && (methodName == null || i.method == methodName))
					i.cancelled = true;
			}
		}

		// Moves a coroutine on until it waits: a nested IEnumerator (a CustomYieldInstruction too) runs as a
		// child at once (a WWW from the next frame), a Coroutine is waited for, WaitForSeconds on scaled
		// time, anything else a frame.
		static void Step(Coroutine co)
		{
			co.wakeFrame = 0;
			co.wakeTime = -1;
			co.waitFor = null;
			while (!co.done) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (co.done)
					return;
				if (!more) {
					co.stack.Pop();
					co.done = co.stack.Count == 0;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					co.stack.Push((IEnumerator)y);
					if (y is WWW) {
						co.wakeFrame = Time.frame + 1;  // a request is looked at from the next frame on
						return;
					}
				} else if (y is WaitForSeconds) {
					co.wakeTime = Time.now + ((WaitForSeconds)y).seconds;
					return;
				} else if (y is Coroutine) {
					if (!((Coroutine)y).done) {
						co.waitFor = (Coroutine)y;
						return;
					}
				} else {
					co.wakeFrame = Time.frame + 1;
					return;
				}
			}
		}

		// After Update: wakes due coroutines; an inactive or destroyed owner ends them.
		internal static void RunCoroutines()
		{
			foreach (Coroutine co in running.ToArray()) {
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
					co.done = true;
				else if (co.waitFor != null ? co.waitFor.done : co.wakeTime >= 0 ? Time.now >= co.wakeTime - 1e-6 : Time.frame >= co.wakeFrame)
					Step(co);
			}
			running.RemoveAll(co => co.done);
		}

		internal static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray()) {
				if (i.cancelled || i.owner.destroyed)
					i.cancelled = true;
				else if (Time.now >= i.time - 1e-6) {
					if (i.rate > 0f)
						i.time += i.rate;
					else
						i.cancelled = true;
					if (!Engine.Send(i.owner, i.method, null))
						Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				}
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		internal static void ResetAll()
		{
			running.Clear();
			invokes.Clear();
		}
	}
}
