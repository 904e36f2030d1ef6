/*
 * Owned unit as the server sends it, with a Copy that copies the fields one by one.
 */
using System;

namespace ServerDataDefine
{
	//所持ユニット
	[Serializable]
	public class PacketStructUnit
	{
		public long unique_id;				//ユニット固有ID
		public uint id;						//キャラID
		public uint level;
		public uint exp;
		public uint limitbreak_lv;
		public uint add_pow;
		public uint add_hp;
		public uint add_def;
		public uint link_info;				//LINK_INFO
		public long link_unique_id;			//リンク相手の固有ID
		public uint link_point;
		public ulong get_time;				//取得日時(サーバー時間)

		/// <summary>
		/// Copies every field. All of them are value types, so the result shares nothing with the
		/// source. A null source leaves this object as it was.
		/// </summary>
		public void Copy(PacketStructUnit cSrc)
		{
			if (cSrc == null) { return; }
			unique_id = cSrc.unique_id;
			id = cSrc.id;
			level = cSrc.level;
			exp = cSrc.exp;
			limitbreak_lv = cSrc.limitbreak_lv;
			add_pow = cSrc.add_pow;
			add_hp = cSrc.add_hp;
			add_def = cSrc.add_def;
			link_info = cSrc.link_info;
			link_unique_id = cSrc.link_unique_id;
			link_point = cSrc.link_point;
			get_time = cSrc.get_time;
		}
	}
}
