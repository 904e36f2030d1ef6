// Part of the engine stand-in: a size option of the immediate-mode debug GUI.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
	}
}
