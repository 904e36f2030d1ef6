// Part of the engine stand-in: a contact between colliders (no physics runs, so none happen).
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider { get { return null; } }
		public GameObject gameObject { get { return null; } }
	}
}
