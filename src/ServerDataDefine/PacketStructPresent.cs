/*
 * One present from the server. A delete_timing of 0 or 1 is a lifetime code, not a date.
 */
using System;

namespace ServerDataDefine
{
	//プレゼント
	[Serializable]
	public class PacketStructPresent
	{
		public long serial_id;
		public uint present_type;
		public uint present_value0;
		public uint present_value1;
		public string message;
		public ulong send_timing;					//(サーバー時間)
		public long delete_timing;					//PRESENT_TIMESTAMP_LIFETIME か削除日時(サーバー時間)
	}
}
