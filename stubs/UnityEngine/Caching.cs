// Part of the engine stand-in: the asset bundle cache (kept for the run: what LoadFromCacheOrDownload fetched).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Caching
	{
		internal static readonly HashSet<string> s_Cached = new HashSet<string>();

		public static bool enabled { get { return true; } }
		public static bool ready { get { return true; } }
		public static long maximumAvailableDiskSpace = long.MaxValue;
		public static bool IsVersionCached(string url, int version) { return s_Cached.Contains(version + ":" + url); }
		public static bool CleanCache() { s_Cached.Clear(); return true; }
	}
}
