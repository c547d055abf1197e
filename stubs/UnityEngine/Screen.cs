// Stand-in for UnityEngine.Screen and SleepTimeout: the setting is kept.
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
