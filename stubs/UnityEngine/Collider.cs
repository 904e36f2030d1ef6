// Part of the engine stand-in: a touchable shape (Physics.RaycastAll reports it while it is tapped).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}
}
