// Part of the engine stand-in: ray casts; while a tap is held the ray hits the tapped object's collider.
namespace UnityEngine
{
	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, -1); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, -1); }

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			GameObject go = Host.TouchedObject;
			if (!Host.Touching || go == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) return new RaycastHit[0];
			Collider c = go.GetComponent<Collider>();
			if (c == null || !c.enabled) return new RaycastHit[0];
			RaycastHit hit = new RaycastHit();
			hit.m_Collider = c;
			hit.m_Point = go.transform.position;
			hit.m_Distance = Vector3.Distance(ray.origin, hit.m_Point);
			return new[] { hit };
		}
	}
}
