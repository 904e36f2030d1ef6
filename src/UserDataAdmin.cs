/*
 * Holds the logged-in user's server packets in public fields and builds a party table of unit
 * references from them. ConvertPartyAssing fills that table by looking up each slot's unique id
 * with SearchChara in m_StructPlayer.unit_list. It has to run again after m_StructPlayer or its
 * unit list changes, or the table keeps units from the old packet. ParamReset puts every field
 * back to null and the party table back to an empty array. The two static helpers filter a
 * received friend or present array and return the result without touching the stored fields.
 */
using System;
using UnityEngine;

/// <summary>
/// ログイン中ユーザーのデータ：サーバーから受け取ったパケットをそのまま保持する
/// </summary>
public class UserDataAdmin : Singleton<UserDataAdmin>
{
	public ServerDataDefine.PacketStructPlayer			m_StructPlayer			= null;		//!< プレイヤー
	public ServerDataDefine.PacketStructSystem			m_StructSystem			= null;		//!< システム（サーバー時間）
	public ServerDataDefine.PacketStructQuest			m_StructQuest			= null;		//!< 進行中クエスト
	public ServerDataDefine.PacketStructFriend[]		m_StructFriendList		= null;		//!< フレンド
	public ServerDataDefine.PacketStructFriend[]		m_StructHelperList		= null;		//!< 助っ人候補
	public ServerDataDefine.PacketStructPresent[]		m_StructPresentList		= null;		//!< プレゼント
	public ServerDataDefine.PacketStructLoginMonthly	m_StructLoginMonthly	= null;		//!< 月間ログイン
	public MasterDataStoreProductEvent[]				m_StructProductEvent	= null;		//!< ストアのイベント商品

	/// <summary>
	/// パーティ編成：[パーティ][枠] のユニット（m_StructPlayer.unit_party_assign の固有IDを引いたもの）
	/// </summary>
	public ServerDataDefine.PacketStructUnit[][]		m_StructPartyAssign		= new ServerDataDefine.PacketStructUnit[0][];

	/// <summary>
	/// 全データ破棄（ユーザー再作成・引継ぎ）
	/// </summary>
	public void ParamReset()
	{
		m_StructPlayer			= null;
		m_StructSystem			= null;
		m_StructQuest			= null;
		m_StructFriendList		= null;
		m_StructHelperList		= null;
		m_StructPresentList		= null;
		m_StructLoginMonthly	= null;
		m_StructProductEvent	= null;
		// This matches the field's starting value and ConvertPartyAssing's empty case, so the
		// party table is an empty array rather than null after a reset.
		m_StructPartyAssign		= new ServerDataDefine.PacketStructUnit[0][];
	}

	/// <summary>
	/// パーティ編成の固有IDを所持ユニットに変換する（m_StructPlayer 更新後に呼ぶ）
	/// </summary>
	public void ConvertPartyAssing()
	{
		if (m_StructPlayer == null || m_StructPlayer.unit_party_assign == null)
		{
			// With no player or no assignment data, the table becomes empty rather than null.
			m_StructPartyAssign = new ServerDataDefine.PacketStructUnit[0][];
			return;
		}

		ServerDataDefine.PacketStructPartyAssign[] acAssign = m_StructPlayer.unit_party_assign;
		m_StructPartyAssign = new ServerDataDefine.PacketStructUnit[acAssign.Length][];
		for (int i = 0; i < acAssign.Length; i++)
		{
			// Each party always gets four slots, one for each unitN_unique_id field. If the party
			// entry is null, all four slots stay null.
			m_StructPartyAssign[i] = new ServerDataDefine.PacketStructUnit[4];
			if (acAssign[i] == null)
			{
				continue;
			}
			// SearchChara returns null for id 0 or for a unit that is not in unit_list, so an
			// empty or unknown slot becomes a null entry.
			m_StructPartyAssign[i][0] = SearchChara(acAssign[i].unit0_unique_id);
			m_StructPartyAssign[i][1] = SearchChara(acAssign[i].unit1_unique_id);
			m_StructPartyAssign[i][2] = SearchChara(acAssign[i].unit2_unique_id);
			m_StructPartyAssign[i][3] = SearchChara(acAssign[i].unit3_unique_id);
		}
	}

	/// <summary>
	/// 所持ユニット検索（固有ID）。0 や所持していないIDは null
	/// </summary>
	public ServerDataDefine.PacketStructUnit SearchChara(long unUniqueID)
	{
		// Id 0 stands for an empty slot and never matches a unit.
		if (unUniqueID == 0 || m_StructPlayer == null || m_StructPlayer.unit_list == null)
		{
			return null;
		}
		// The search is linear and skips null entries; the first unit with a matching unique_id is
		// returned.
		for (int i = 0; i < m_StructPlayer.unit_list.Length; i++)
		{
			if (m_StructPlayer.unit_list[i] != null && m_StructPlayer.unit_list[i].unique_id == unUniqueID)
			{
				return m_StructPlayer.unit_list[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 所持ユニット検索（キャラID）：最初に見つかったもの
	/// </summary>
	public ServerDataDefine.PacketStructUnit SearchCharaFromID(uint unCharaID)
	{
		if (m_StructPlayer == null || m_StructPlayer.unit_list == null)
		{
			return null;
		}
		for (int i = 0; i < m_StructPlayer.unit_list.Length; i++)
		{
			// Several owned units can share one chara id; only the first one in unit_list order is
			// returned.
			if (m_StructPlayer.unit_list[i] != null && m_StructPlayer.unit_list[i].id == unCharaID)
			{
				return m_StructPlayer.unit_list[i];
			}
		}
		return null;
	}

	/// <summary>
	/// フレンド一覧から、リーダーユニットがこのクライアントのマスターに無いものを除く
	/// </summary>
	public static ServerDataDefine.PacketStructFriend[] FriendListClipNotExist(ServerDataDefine.PacketStructFriend[] acFriend)
	{
		// A null array gives null, while any other array gives a new array, which may be empty.
		if (acFriend == null)
		{
			return null;
		}
		TemplateList<ServerDataDefine.PacketStructFriend> cList = new TemplateList<ServerDataDefine.PacketStructFriend>();
		for (int i = 0; i < acFriend.Length; i++)
		{
			// Entries with no leader unit are dropped, as are entries whose chara id
			// MasterDataUtil.GetCharaParamFromID cannot resolve.
			if (acFriend[i] == null || acFriend[i].unit == null)
			{
				continue;
			}
			if (MasterDataUtil.GetCharaParamFromID(acFriend[i].unit.id) == null)
			{
				continue;
			}
			cList.Add(acFriend[i]);
		}
		return cList.ToArray();
	}

	/// <summary>
	/// プレゼント一覧から期限切れを除く（30日期限は送信日時から、無期限は残す、他は削除日時）
	/// </summary>
	public static ServerDataDefine.PacketStructPresent[] PresentListClipTimeLimit(ServerDataDefine.PacketStructPresent[] acPresent)
	{
		if (acPresent == null)
		{
			return null;
		}
		// The current time comes from TimeManager when that singleton exists, and from the device
		// clock otherwise.
		DateTime cNow = (Singleton<TimeManager>.Instance != null) ? Singleton<TimeManager>.Instance.m_TimeNow : DateTime.Now;
		TemplateList<ServerDataDefine.PacketStructPresent> cList = new TemplateList<ServerDataDefine.PacketStructPresent>();
		for (int i = 0; i < acPresent.Length; i++)
		{
			ServerDataDefine.PacketStructPresent cPresent = acPresent[i];
			if (cPresent == null)
			{
				continue;
			}
			// Presents marked CLIENT_LIFETIME_FREE skip the time check and are always kept.
			if (cPresent.delete_timing != (long)ServerDataDefine.PRESENT_TIMESTAMP_LIFETIME.CLIENT_LIFETIME_FREE)
			{
				DateTime cLimit;
				if (cPresent.delete_timing == (long)ServerDataDefine.PRESENT_TIMESTAMP_LIFETIME.CLIENT_LIFETIME30)
				{
					// For 30-day presents, delete_timing is a marker rather than a time, so the
					// limit is the send time plus 30 days. For example, a present sent at noon on
					// day 1 expires at noon on day 31.
					cLimit = TimeUtil.ConvertServerTimeToLocalTime(cPresent.send_timing).AddDays(30);
				}
				else
				{
					// Any other value is itself the server-time deletion timestamp.
					cLimit = TimeUtil.ConvertServerTimeToLocalTime((ulong)cPresent.delete_timing);
				}
				// A present whose limit equals the current time counts as expired.
				if (cLimit <= cNow)
				{
					continue;
				}
			}
			cList.Add(cPresent);
		}
		return cList.ToArray();
	}
}
