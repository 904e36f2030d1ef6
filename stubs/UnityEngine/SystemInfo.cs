// Part of the engine stand-in: the device's figures (a fixed phone).
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static int systemMemorySize { get { return 2048; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static string deviceModel { get { return "Stand-in Phone"; } }
	}
}
