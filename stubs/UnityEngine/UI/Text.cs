// Part of the engine stand-in: the namespace UnityEngine.UI, which one file names in a using; nothing in it is used.
namespace UnityEngine.UI
{
	internal class Text
	{
	}
}
