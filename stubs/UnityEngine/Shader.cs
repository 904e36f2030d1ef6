// Part of the engine stand-in: a shader, known by name only.
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}
}
