// Stand-in for UnityEngine.Time and the yield instructions (YieldInstruction, WaitForSeconds, WaitUntil,
// CustomYieldInstruction, Coroutine). Host.Frame moves the clock by 1/60 s of unscaled time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, fixedNow, unscaledNow, levelStart;
		internal static int frame;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
		/// <summary>
		/// This follows the stepped unscaled clock rather than the wall clock, unlike Unity, where
		/// it is real time since startup whatever the frames do.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)unscaledNow; } }

		internal static void Reset()
		{
			now = fixedNow = unscaledNow = levelStart = 0;
			frame = 0;
			deltaTime = unscaledDeltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A coroutine runs it as a child enumerator: it holds while keepWaiting is true.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal int wakeFrame;
		internal double wakeTime = -1;
		internal Coroutine waitFor;
		internal bool done;
	}
}
