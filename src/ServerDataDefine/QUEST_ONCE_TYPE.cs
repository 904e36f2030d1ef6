/*
 * Only value 2 of the quest's once field has a name here.
 */
namespace ServerDataDefine
{
	//MasterDataQuest.once
	public enum QUEST_ONCE_TYPE
	{
		ONCE = 2,		//クリア後は消える
	};
}
