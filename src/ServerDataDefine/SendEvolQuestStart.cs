/*
 * Evolution quest start request: helper choice, the base unit and part units by unique id, and the
 * evolution pattern. Unlike SendQuestStart, it has no party_current and no area_amend_id.
 */
using System;

namespace ServerDataDefine
{
	[Serializable]
	public class SendEvolQuestStart
	{
		public PacketStructHeaderSend header;
		public uint quest_id;
		public uint amend_type;
		public uint helper_user_id;
		public PacketStructUnit helper_unit;
		public int helper_premium;
		public int helper_point_ok;
		public long unique_id_base;
		public long[] unique_id_parts;
		public uint blend_pattern;				//進化マスターのfix_id
		public uint blend_unit_id;				//進化後のキャラID
		public uint pickup_unit;
		public uint event_friendpoint;
		public int beginner_boost_id;
	}
}
