using System;

namespace ServerDataDefine
{
	/// <summary>
	/// Header placed first in every Recv packet. code is the API_CODE of the reply; ott is handed
	/// back in the next PacketStructHeaderSend.
	/// </summary>
	[Serializable]
	public class PacketStructHeaderRecv
	{
		public uint code;
		public uint packet_unique_id;
		public UInt64 server_time;
		public Int64 ott;
	}
}
