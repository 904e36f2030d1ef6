/*
 * Friend record as the server sends it. Copy duplicates both units, so the copy shares no unit
 * object with its source.
 */
using System;

namespace ServerDataDefine
{
	//フレンド
	[Serializable]
	public class PacketStructFriend
	{
		public uint user_id;
		public string user_name;
		public uint user_rank;
		public uint friend_point;
		public uint friend_state;				//FRIEND_STATE
		public ulong friend_state_update;		//状態更新日時(サーバー時間)
		public ulong last_play;					//最終プレイ日時(サーバー時間)
		public PacketStructUnit unit;			//リーダーユニット
		/// <summary>
		/// Starts as an empty unit rather than null. Copy can still set it to null when the
		/// source's unit_link is null.
		/// </summary>
		public PacketStructUnit unit_link = new PacketStructUnit();		//リーダーユニットのリンク相手（リンク無しは空のユニット）

		public void Copy(PacketStructFriend cSrc)
		{
			// A null source leaves every field unchanged.
			if (cSrc == null) { return; }
			user_id = cSrc.user_id;
			user_name = cSrc.user_name;
			user_rank = cSrc.user_rank;
			friend_point = cSrc.friend_point;
			friend_state = cSrc.friend_state;
			friend_state_update = cSrc.friend_state_update;
			last_play = cSrc.last_play;
			unit = CopyUnit(cSrc.unit);
			unit_link = CopyUnit(cSrc.unit_link);
		}

		/// <summary>
		/// Returns null for a null source instead of an empty unit, so a null leader or link stays
		/// null in the copy.
		/// </summary>
		private static PacketStructUnit CopyUnit(PacketStructUnit cSrc)
		{
			if (cSrc == null) { return null; }
			PacketStructUnit cUnit = new PacketStructUnit();
			cUnit.Copy(cSrc);
			return cUnit;
		}
	}
}
