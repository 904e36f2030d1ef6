// Part of the engine stand-in: a fixed portrait screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static bool fullScreen = true;
	}
}
