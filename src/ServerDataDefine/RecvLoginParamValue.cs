using System;

namespace ServerDataDefine
{
	/// <summary>
	/// Login bonus state; kept in local save as JSON (LocalSaveManager.SaveFuncLoginParam).
	/// </summary>
	[Serializable]
	public class RecvLoginParamValue
	{
		public uint login_total;				//累計ログイン日数
		public uint login_chain;				//連続ログイン日数
		public PacketStructLoginBonus[] login_bonus;
		public uint friend_help_ct;				//助っ人に使われた回数
		public uint friend_pt_get;				//助っ人で得たフレンドポイント
		public uint friend_pt_now;
	}
}
