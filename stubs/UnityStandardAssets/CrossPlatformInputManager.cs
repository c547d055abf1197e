// Stand-in for the standard assets' CrossPlatformInputManager: reads the engine's Input axes.
namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis (string name)
		{
			return UnityEngine.Input.GetAxis (name);
		}
	}
}
