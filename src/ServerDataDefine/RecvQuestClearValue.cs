using System;

namespace ServerDataDefine
{
	/// <summary>
	/// Player after the clear, with what the clear gave. get_unit and clear_unit are unique ids in
	/// player.unit_list.
	/// </summary>
	[Serializable]
	public class RecvQuestClearValue
	{
		public PacketStructPlayer player;
		public uint get_exp;
		public uint get_money;
		public uint get_ticket;
		public uint get_stone;					//初回クリア報酬
		public long clear_unit;					//初回クリア報酬ユニット(0:なし)
		public long[] get_unit;					//ドロップしたユニット
	}
}
