// Part of the engine stand-in: a renderer (nothing is drawn); material reads give a blank material.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials;
		public bool enabled = true;

		public Material sharedMaterial
		{
			get { return m_Materials != null && m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new[] { value }; }
		}

		public Material material
		{
			get { if (sharedMaterial == null) sharedMaterial = new Material((Shader)null); return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		public Material[] materials { get { if (m_Materials == null) material = material; return m_Materials; } set { m_Materials = value; } }
	}
}
