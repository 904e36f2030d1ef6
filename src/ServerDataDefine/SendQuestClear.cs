/*
 * Quest clear request: the quest id, money and exp gained, units got, and panel results.
 */
using System;

namespace ServerDataDefine
{
	[Serializable]
	public class SendQuestClear
	{
		public PacketStructHeaderSend header;
		public uint quest_id;
		public uint get_money;
		public uint get_exp;
		public PacketStructUnitGet[] get_unit;
		public PacketStructQuestResult quest_result;		//開けたパネル
	}
}
