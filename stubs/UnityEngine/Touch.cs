// Part of the engine stand-in: one finger on the screen.
namespace UnityEngine
{
	public struct Touch
	{
		internal Vector2 m_Position;
		public Vector2 position { get { return m_Position; } }
	}
}
