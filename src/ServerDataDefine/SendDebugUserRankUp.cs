/*
 * Serializable packet shapes for a debug rank-up. The send carries a header plus exp, money,
 * friend_pt and ticket amounts, and the reply wraps a header and the resulting player.
 */
using System;

namespace ServerDataDefine
{
    [Serializable]
    public class SendDebugUserRankUp
    {
        public PacketStructHeaderSend header;
        public uint exp;
        public uint money;
        public uint friend_pt;
        public uint ticket;
    }

    [Serializable]
    public class RecvDebugUserRankUp
    {
        public PacketStructHeaderRecv header;
        public RecvDebugUserRankUpValue result;
    }

    [Serializable]
    public class RecvDebugUserRankUpValue
    {
        public PacketStructPlayer player;
    }
}
