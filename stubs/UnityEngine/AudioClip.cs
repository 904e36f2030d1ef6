// Part of the engine stand-in: a sound (blank, no samples).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}
}
