// Part of the engine stand-in: the play state of one clip in an Animation.
namespace UnityEngine
{
	public class AnimationState
	{
		internal string m_Name;
		public WrapMode wrapMode;
		public bool enabled;
		public string name { get { return m_Name; } }
	}
}
