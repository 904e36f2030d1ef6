/*
 * Android purchase reply: stone counts after the purchase, pay totals, and any event purchase
 * entries.
 */
using System;

namespace ServerDataDefine
{
	[Serializable]
	public class RecvStorePayValue_android
	{
		public uint stone_ct;					//無料分+有料分
		public uint stone_ct_free;
		public uint stone_ct_pay;
		public uint pay_total;
		public uint pay_month;
		public uint present_add;				//0以外:プレゼントが追加された
		public PacketStructEventPurchase[] event_purchase;
	}
}
