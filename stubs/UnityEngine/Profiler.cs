// Part of the engine stand-in: memory figures, from the .NET heap.
namespace UnityEngine
{
	public static class Profiler
	{
		public static uint GetTotalAllocatedMemory() { return (uint)System.GC.GetTotalMemory(false); }
		public static uint GetTotalReservedMemory() { return (uint)System.GC.GetGCMemoryInfo().HeapSizeBytes; }
	}
}
