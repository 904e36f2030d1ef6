// Part of the engine stand-in: a text resource (blank unless made from a text, as an imported text file is).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text = "";

		public TextAsset() { }
		public TextAsset(string text) { m_Text = text ?? ""; }

		public string text { get { return m_Text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
	}
}
