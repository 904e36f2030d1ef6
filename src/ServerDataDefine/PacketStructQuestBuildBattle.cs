/*
 * One battle in a quest build, looked up by unique_id, with its enemies, drops and optional
 * chained battle.
 */
using System;

namespace ServerDataDefine
{
	[Serializable]
	public class PacketStructQuestBuildBattle
	{
		public int unique_id;
		public uint[] enemy_list;				//敵ID
		public int[] drop_list;					//PacketStructQuestBuildDrop.unique_id(0:なし)
		public int chain;						//連戦先のunique_id(0:なし)
		public int chain_turn_offset;
	}
}
