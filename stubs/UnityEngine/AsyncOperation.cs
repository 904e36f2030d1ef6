// Part of the engine stand-in: a scene load in progress; it activates at the start of a frame once allowed.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string m_Scene;
		internal bool m_Additive;
		internal bool m_Done;
		public bool allowSceneActivation = true;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0.9f; } }
		public int priority;
	}
}
