// Part of the engine stand-in: an image (blank).
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width = 2, m_Height = 2;
		public int width { get { return m_Width; } set { m_Width = value; } }
		public int height { get { return m_Height; } set { m_Height = value; } }
		public Vector2 texelSize { get { return new Vector2(1f / m_Width, 1f / m_Height); } }
	}
}
