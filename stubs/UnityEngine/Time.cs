// Part of the engine stand-in: game time, a fixed step of 1/30 s a frame so runs repeat exactly.
namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 1f / 30f;
		public static float deltaTime { get { return Step; } }
		public static float time { get { return (float)(Host.Frame * (double)Step); } }
		public static int frameCount { get { return Host.Frame; } }
	}
}
