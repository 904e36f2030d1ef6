/*
 * A unit's link role, stored as a uint in link_info. 0 means no link.
 */
namespace ServerDataDefine
{
	//PacketStructUnit.link_info
	public enum LINK_INFO
	{
		LINK_INFO_NONE,
		LINK_INFO_SELF_LINK,		//リンク元(リンクポイントを持つ)
		LINK_INFO_ASSIST,			//リンク先
	};
}
