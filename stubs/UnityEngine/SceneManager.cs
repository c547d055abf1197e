// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registers by build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static Scene active = new Scene { buildIndex = -1, name = "" };
		internal static int pending = -1;

		// Host: the builder makes the scene's objects as its scene file would.
		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
		}

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName)
		{
			foreach (var s in scenes) {
				if (s.Value.Key == sceneName) {
					LoadScene(s.Key);
					return;
				}
			}
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
		}

		// Inside a frame the load happens at its end.
		public static void LoadScene(int sceneBuildIndex)
		{
			if (!scenes.ContainsKey(sceneBuildIndex)) {
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
				return;
			}
			pending = sceneBuildIndex;
			// Outside a frame and outside another load, the scene is built before LoadScene
			// returns. Unity never loads during the call and finishes the load in a later frame.
			if (!Engine.inFrame && !Engine.loading)
				Load();
		}

		internal static void Load()
		{
			Engine.loading = true;
			try {
				while (pending >= 0) {
					int index = pending;
					pending = -1;
					Engine.Unload();
					active = new Scene { buildIndex = index, name = scenes[index].Key };
					Time.levelStart = Time.now;
					Engine.Build(scenes[index].Value);
				}
			} finally {
				Engine.loading = false;
			}
		}

		internal static void Reset()
		{
			active = new Scene { buildIndex = -1, name = "" };
			pending = -1;
		}
	}
}
