// Part of the engine stand-in: what a ray hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal float m_Distance;
		internal Vector3 m_Point;
		public Collider collider { get { return m_Collider; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		/// <summary>
		/// Always the collider's transform here; Unity gives an attached Rigidbody's transform
		/// first.
		/// </summary>
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}
}
