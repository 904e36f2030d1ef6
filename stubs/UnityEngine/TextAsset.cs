// Part of the engine stand-in: a text resource (blank).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
	}
}
