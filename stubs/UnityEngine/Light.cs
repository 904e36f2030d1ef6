// Part of the engine stand-in: a light (nothing is lit).
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}
}
