/*
 * Quest start request: quest, bonus type, helper, party, beginner boost, and the area bonuses in
 * effect, listed by fix_id.
 */
using System;

namespace ServerDataDefine
{
	[Serializable]
	public class SendQuestStart
	{
		public PacketStructHeaderSend header;
		public uint quest_id;
		public uint amend_type;					//0:なし 1:スタミナ 2:経験値 3:コイン 4:ドロップ 5:チケット
		public uint helper_user_id;
		public PacketStructUnit helper_unit;
		public int helper_point_ok;				//1:フレンドポイント獲得あり
		public int party_current;
		public uint pickup_unit;
		public uint event_friendpoint;
		public int beginner_boost_id;
		public uint[] area_amend_id;			//適用中のエリア補正(fix_id)
	}
}
