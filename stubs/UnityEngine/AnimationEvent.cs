// Part of the engine stand-in: an event on an animation clip (the named method of the object's scripts).
namespace UnityEngine
{
	public class AnimationEvent
	{
		public string functionName = "";
	}
}
