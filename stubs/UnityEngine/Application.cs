// Stand-in for UnityEngine.Application, RuntimePlatform and NetworkReachability: host settings.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// Settable here and LinuxPlayer by default, unlike Unity, where it reports the running
		/// platform.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get; set; }
		public static string persistentDataPath { get; set; } = ".";
		public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd ('/', '\\');
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int loadedLevel { get { return SceneManager.GetActiveScene ().buildIndex; } }
	}
}
