// Part of the engine stand-in: a 2D image (blank, only its size).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
	}
}
