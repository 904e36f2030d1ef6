/*
 * Full player state from the server, deserialized by field name. Currencies, caps and the owned
 * units and parties sit alongside bit-flag byte arrays for quest clears and units.
 */
using System;

namespace ServerDataDefine
{
	//プレイヤー情報
	[Serializable]
	public class PacketStructPlayer
	{
		public PacketStructUser user;
		public uint rank;
		public uint exp;
		public uint have_money;
		/// <summary>
		/// Expected to equal have_stone_free plus have_stone_pay. For example, 30 free and 20 paid
		/// give 50.
		/// </summary>
		public uint have_stone;						//無料分+有料分
		public uint have_stone_free;
		public uint have_stone_pay;
		public uint have_friend_pt;
		public uint have_ticket;
		public uint stamina_now;
		public uint stamina_max;
		public ulong stamina_recover;				//次回回復の基準時間(サーバー時間)
		public uint total_unit;						//ユニット所持上限
		public uint total_friend;					//フレンド上限
		public uint total_party;					//パーティコスト上限
		public uint extend_unit;
		public uint extend_friend;
		public PacketStructUnit[] unit_list;
		public PacketStructPartyAssign[] unit_party_assign;
		public int unit_party_current;
		public int first_select_num;				//初回に選んだパーティ
		public byte[] flag_quest_clear;				//ビットフラグ:ServerDataUtil.ChkBitFlag
		public byte[] flag_unit_get;
		public byte[] flag_unit_check;
		public uint pay_total;
		public uint pay_month;
		public ulong lunch_play_time;				//(サーバー時間)
	}
}
