/*
 * Quest check kinds: 0 is default and 1 is clear.
 */
namespace ServerDataDefine
{
	public enum QUEST_CHK_TYPE
	{
		CHK_TYPE_DEFAULT,
		CHK_TYPE_CLEAR,
	};
}
