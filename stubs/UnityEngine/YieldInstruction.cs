// Part of the engine stand-in: base of the things a coroutine can wait on.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
