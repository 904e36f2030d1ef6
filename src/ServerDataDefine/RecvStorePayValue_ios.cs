/*
 * iOS purchase reply. It has the same fields as the Android reply.
 */
using System;

namespace ServerDataDefine
{
	[Serializable]
	public class RecvStorePayValue_ios
	{
		public uint stone_ct;
		public uint stone_ct_free;
		public uint stone_ct_pay;
		public uint pay_total;
		public uint pay_month;
		public uint present_add;
		public PacketStructEventPurchase[] event_purchase;
	}
}
