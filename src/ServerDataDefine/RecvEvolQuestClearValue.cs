using System;

namespace ServerDataDefine
{
	/// <summary>
	/// As RecvQuestClearValue, plus the unique id of the evolved unit.
	/// </summary>
	[Serializable]
	public class RecvEvolQuestClearValue
	{
		public PacketStructPlayer player;
		public uint get_exp;
		public uint get_money;
		public uint get_ticket;
		public uint get_stone;
		public long clear_unit;
		public long[] get_unit;
		public long unit_unique;				//進化後ユニット
	}
}
