/*
 * Static look-ups over the tables held by the MasterDataManager singleton, which is fetched anew
 * through GetManager on every call. Most look-ups scan a table in order and return the first row
 * that matches fix_id or another key. The boost skill and enemy ability tables use binary search
 * instead, so ConvertMasterSkillBoost and ConvertMasterEnemyAbility must have sorted them by
 * fix_id first. Timed rows (area amends, guerrilla bosses, events, information, top pages,
 * beginner boosts) pass through ChkActiveTiming, which combines the active flag, the user group
 * and TimeManager's window. Gacha helpers build per-tab priority lists and draw counts on top of
 * event checks, and the beginner boost helpers turn percentage rates into adjusted amounts and
 * display strings.
 */
using System;
using UnityEngine;

/// <summary>
/// マスターデータ参照ユーティリティ
/// Look-ups in the tables that MasterDataManager holds. A missing manager, table or row gives null
/// (or 0 / an empty text), as the callers check for that.
/// </summary>
public static class MasterDataUtil
{
	/// <summary>
	/// Returns the singleton as it is at the moment of the call. Callers call this again for each
	/// null check and table access, so every look-up sees the manager's current tables.
	/// </summary>
	static private MasterDataManager GetManager()
	{
		return Singleton<MasterDataManager>.Instance;
	}

	//! 開催中か：active 2、ユーザーグループ一致(0 は全員)、期間内
	static private bool ChkActiveTiming(int active, int userGroup, uint timingStart, uint timingEnd)
	{
		// Any value other than 2 counts as inactive, whatever the timing window says.
		if (active != 2)
		{
			return false;
		}
		// A row with user group 0 applies to every user. Otherwise the group must equal the
		// player's current group from SystemUtil.
		if (userGroup != 0 && userGroup != SystemUtil.GetUserGroup())
		{
			return false;
		}
		// Without a TimeManager the time window cannot be checked, so a row that passed the flag
		// and group tests counts as open.
		if (Singleton<TimeManager>.Instance == null)
		{
			return true;
		}
		return Singleton<TimeManager>.Instance.CheckWithinTime(timingStart, timingEnd);
	}

	//! 期間開始前か
	static private bool ChkBeforeTiming(uint timingStart)
	{
		// A start of 0 means the row has no start time, so it is never counted as "before".
		// Without a TimeManager the check also gives false, so no future rows are reported.
		if (timingStart == 0 || Singleton<TimeManager>.Instance == null)
		{
			return false;
		}
		// Strict comparison: at the exact start moment the row is no longer "before".
		return Singleton<TimeManager>.Instance.m_TimeNow < TimeUtil.GetDateTime(timingStart);
	}

	//----------------------------------------------------------------
	// キャラ
	//----------------------------------------------------------------
	public static MasterDataParamChara GetCharaParamFromID(uint unID)
	{
		// The table is scanned in order and the first matching row wins, so with duplicate fix_id
		// values the later rows are never returned.
		if (GetManager() == null || GetManager().m_MasterDataParamChara == null) return null;
		foreach (MasterDataParamChara cData in GetManager().m_MasterDataParamChara)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	public static string GetCharaNameFromID(uint unID)
	{
		MasterDataParamChara cData = GetCharaParamFromID(unID);
		// A missing character gives an empty string rather than null, so the result can be shown
		// directly.
		return (cData != null) ? cData.name : string.Empty;
	}

	//! クエスト中のパーティキャラ
	public static MasterDataParamChara GetCharaParamFromParty(int nPartyIdx)
	{
		InGameManager cInGame = Singleton<InGameManager>.Instance;
		// The index must lie in [0, Length). Any out-of-range index, a missing manager or a
		// missing party array gives null instead of throwing.
		if (cInGame == null || cInGame.m_PlayerPartyChara == null || nPartyIdx < 0 || nPartyIdx >= cInGame.m_PlayerPartyChara.Length) return null;
		CharaOnce cChara = cInGame.m_PlayerPartyChara[nPartyIdx];
		return (cChara != null) ? cChara.m_CharaMasterDataParam : null;
	}

	//! 進化元キャラIDから進化情報
	public static MasterDataParamCharaEvol GetCharaEvolParamFromCharaID(uint unCharaID)
	{
		if (GetManager() == null || GetManager().m_MasterDataParamCharaEvol == null) return null;
		foreach (MasterDataParamCharaEvol cData in GetManager().m_MasterDataParamCharaEvol)
		{
			// Inactive evolution rows are skipped, so an inactive row never hides an active one
			// for the same pre-evolution character, and the first active match wins.
			if (cData != null && cData.active == 2 && cData.unit_id_pre == unCharaID) return cData;
		}
		return null;
	}

	public static MasterDataDefaultParty GetPartyParamFromID(uint unID)
	{
		if (GetManager() == null || GetManager().m_MasterDataDefaultParty == null) return null;
		foreach (MasterDataDefaultParty cData in GetManager().m_MasterDataDefaultParty)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	//----------------------------------------------------------------
	// スキル
	//----------------------------------------------------------------
	public static MasterDataSkillActive GetActiveSkillParamFromID(uint unID)
	{
		// An ID of 0 returns null without scanning, so 0 means "no skill" for every skill kind.
		// The same rule holds for the passive, leader and limit break look-ups below.
		if (unID == 0 || GetManager() == null || GetManager().m_MasterDataSkillActive == null) return null;
		foreach (MasterDataSkillActive cData in GetManager().m_MasterDataSkillActive)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	public static MasterDataSkillPassive GetPassiveSkillParamFromID(uint unID)
	{
		if (unID == 0 || GetManager() == null || GetManager().m_MasterDataSkillPassive == null) return null;
		foreach (MasterDataSkillPassive cData in GetManager().m_MasterDataSkillPassive)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	public static MasterDataSkillLeader GetLeaderSkillParamFromID(uint unID)
	{
		if (unID == 0 || GetManager() == null || GetManager().m_MasterDataSkillLeader == null) return null;
		foreach (MasterDataSkillLeader cData in GetManager().m_MasterDataSkillLeader)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	public static MasterDataSkillLimitBreak GetLimitBreakSkillParamFromID(uint unID)
	{
		if (unID == 0 || GetManager() == null || GetManager().m_MasterDataSkillLimitBreak == null) return null;
		foreach (MasterDataSkillLimitBreak cData in GetManager().m_MasterDataSkillLimitBreak)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	//! ブーストスキル：ConvertMasterSkillBoost で fix_id 順に並んでいる
	public static MasterDataSkillBoost GetBoostSkillParamFromID(uint unID)
	{
		if (unID == 0 || GetManager() == null || GetManager().m_MasterDataSkillBoost == null) return null;
		MasterDataSkillBoost[] acData = GetManager().m_MasterDataSkillBoost;
		// The key array is rebuilt on every call, with null rows mapped to key 0. This matches the
		// comparer in ConvertMasterSkillBoost, which sorts null rows to the front, so the keys
		// stay in ascending order. A negative result from BinarySearch means no match and yields
		// null.
		int nIdx = Array.BinarySearch(Array.ConvertAll(acData, c => (c != null) ? c.fix_id : 0u), unID);
		return (nIdx >= 0) ? acData[nIdx] : null;
	}

	//! 常駐スキル(誰でも使えるアクティブスキル)の一覧。戻り値は個数
	public static uint GetMasterDataResidentSkillList(out uint[] aunSkillID)
	{
		TemplateList<uint> cList = new TemplateList<uint>();
		if (GetManager() != null && GetManager().m_MasterDataSkillActive != null)
		{
			foreach (MasterDataSkillActive cData in GetManager().m_MasterDataSkillActive)
			{
				// Only rows whose resident flag is 2 are collected, in table order. Without a
				// manager or table the output array is empty, not null, and the return value is 0.
				if (cData != null && cData.resident == 2) cList.Add(cData.fix_id);
			}
		}
		aunSkillID = cList.ToArray();
		return (uint)aunSkillID.Length;
	}

	//! value_00～value_15 を value_list にまとめる
	public static void ConvertMasterSkillLimitBreak(ref MasterDataSkillLimitBreak[] acData)
	{
		if (acData == null) return;
		foreach (MasterDataSkillLimitBreak c in acData)
		{
			if (c == null) continue;
			// value_list[n] holds value_n, always 16 entries. For example, value_list[3] equals
			// value_03 at the time of conversion. Later changes to the single fields are not
			// mirrored in the list.
			c.value_list = new int[] { c.value_00, c.value_01, c.value_02, c.value_03, c.value_04, c.value_05, c.value_06, c.value_07,
										c.value_08, c.value_09, c.value_10, c.value_11, c.value_12, c.value_13, c.value_14, c.value_15 };
		}
	}

	//! fix_id 順に並べ替え(GetBoostSkillParamFromID の二分探索用)
	public static void ConvertMasterSkillBoost(ref MasterDataSkillBoost[] acData)
	{
		if (acData == null) return;
		// Sorts in place, with null rows treated as fix_id 0 so they come first. Array.Sort is not
		// stable, so rows sharing a fix_id may end up in any order, and the binary search may
		// return any one of them.
		Array.Sort(acData, (a, b) => ((a != null) ? a.fix_id : 0u).CompareTo((b != null) ? b.fix_id : 0u));
	}

	//! fix_id 順に並べ替え(GetEnemyAbilityParamFromID の二分探索用)
	public static void ConvertMasterEnemyAbility(ref MasterDataEnemyAbility[] acData)
	{
		if (acData == null) return;
		// Same ordering rule as the boost table: null rows first, and equal fix_ids in no fixed
		// order.
		Array.Sort(acData, (a, b) => ((a != null) ? a.fix_id : 0u).CompareTo((b != null) ? b.fix_id : 0u));
	}

	//----------------------------------------------------------------
	// 敵
	//----------------------------------------------------------------
	public static MasterDataParamEnemy GetEnemyParamFromID(uint unID)
	{
		if (GetManager() == null || GetManager().m_MasterDataParamEnemy == null) return null;
		foreach (MasterDataParamEnemy cData in GetManager().m_MasterDataParamEnemy)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	public static MasterDataEnemyGroup GetEnemyGroupParamFromID(uint unID)
	{
		if (GetManager() == null || GetManager().m_MasterDataParamEnemyGroup == null) return null;
		foreach (MasterDataEnemyGroup cData in GetManager().m_MasterDataParamEnemyGroup)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	public static MasterDataEnemyAbility GetEnemyAbilityParamFromID(int nID)
	{
		// IDs of 0 or below return null. A positive ID is cast to uint to match fix_id, and the
		// search works only if ConvertMasterEnemyAbility has sorted the table.
		if (nID <= 0 || GetManager() == null || GetManager().m_MasterDataEnemyAbility == null) return null;
		MasterDataEnemyAbility[] acData = GetManager().m_MasterDataEnemyAbility;
		int nIdx = Array.BinarySearch(Array.ConvertAll(acData, c => (c != null) ? c.fix_id : 0u), (uint)nID);
		return (nIdx >= 0) ? acData[nIdx] : null;
	}

	public static MasterDataEnemyActionParam GetMasterDataEnemyActionParam(int nID)
	{
		// Non-positive IDs are rejected before the cast, so a negative int can never wrap to a
		// large uint and match a row.
		if (nID <= 0 || GetManager() == null || GetManager().m_MasterDataEnemyActionParam == null) return null;
		foreach (MasterDataEnemyActionParam cData in GetManager().m_MasterDataEnemyActionParam)
		{
			if (cData != null && cData.fix_id == (uint)nID) return cData;
		}
		return null;
	}

	public static MasterDataStatusAilmentParam GetMasterDataStatusAilmentParam(int nID)
	{
		if (nID <= 0 || GetManager() == null || GetManager().m_MasterDataStatusAilmentParam == null) return null;
		foreach (MasterDataStatusAilmentParam cData in GetManager().m_MasterDataStatusAilmentParam)
		{
			// Here fix_id is compared with the signed ID directly, because this row type stores
			// fix_id as int.
			if (cData != null && cData.fix_id == nID) return cData;
		}
		return null;
	}

	//----------------------------------------------------------------
	// エリア・クエスト
	//----------------------------------------------------------------
	public static MasterDataArea GetAreaParamFromID(uint unID)
	{
		if (GetManager() == null || GetManager().m_MasterDataArea == null) return null;
		foreach (MasterDataArea cData in GetManager().m_MasterDataArea)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	//! エリアカテゴリ内のエリア(無ければ null)
	public static MasterDataArea[] GetAreaParamFromCateID(uint unCateID)
	{
		if (GetManager() == null || GetManager().m_MasterDataArea == null) return null;
		TemplateList<MasterDataArea> cList = new TemplateList<MasterDataArea>();
		foreach (MasterDataArea cData in GetManager().m_MasterDataArea)
		{
			if (cData != null && cData.area_cate_id == unCateID) cList.Add(cData);
		}
		// m_BufferSize is the number of items added. Zero matches give null rather than an empty
		// array, so callers cannot tell "no table" from "no areas in this category".
		return (cList.m_BufferSize > 0) ? cList.ToArray() : null;
	}

	public static MasterDataAreaCategory GetAreaCategoryParamFromID(uint unID)
	{
		if (GetManager() == null || GetManager().m_MasterDataAreaCategory == null) return null;
		foreach (MasterDataAreaCategory cData in GetManager().m_MasterDataAreaCategory)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	//! 種別のエリアカテゴリ(無ければ null)
	public static MasterDataAreaCategory[] GetAreaCategoryParamFromCateType(uint unCateType)
	{
		if (GetManager() == null || GetManager().m_MasterDataAreaCategory == null) return null;
		TemplateList<MasterDataAreaCategory> cList = new TemplateList<MasterDataAreaCategory>();
		foreach (MasterDataAreaCategory cData in GetManager().m_MasterDataAreaCategory)
		{
			if (cData != null && cData.area_cate_type == unCateType) cList.Add(cData);
		}
		return (cList.m_BufferSize > 0) ? cList.ToArray() : null;
	}

	//! 開催中のエリア補正
	public static MasterDataAreaAmend GetAreaAmendParamFromAreaID(uint unAreaID, uint unAmendType)
	{
		if (GetManager() == null || GetManager().m_MasterDataAreaAmend == null) return null;
		foreach (MasterDataAreaAmend cData in GetManager().m_MasterDataAreaAmend)
		{
			// Rows must match both the area and the amend type before the timing check runs. The
			// first open match in table order wins.
			if (cData == null || cData.area_id != unAreaID || cData.amend != unAmendType) continue;
			if (ChkActiveTiming(cData.active, cData.user_group, cData.timing_start, cData.timing_end)) return cData;
		}
		return null;
	}

	public static MasterDataQuest GetQuestParamFromID(uint unID)
	{
		if (GetManager() == null || GetManager().m_MasterDataQuest == null) return null;
		foreach (MasterDataQuest cData in GetManager().m_MasterDataQuest)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	//! エリアの最初のクエスト
	public static MasterDataQuest GetQuestParamFromAreaID(uint unAreaID)
	{
		if (GetManager() == null || GetManager().m_MasterDataQuest == null) return null;
		foreach (MasterDataQuest cData in GetManager().m_MasterDataQuest)
		{
			// Only active rows count, and the first active one in table order is returned. This is
			// the same row that GetQuestSerialNumber numbers as 0 for that area.
			if (cData != null && cData.area_id == unAreaID && cData.active == 2) return cData;
		}
		return null;
	}

	//! エリア内で何番目のクエストか(0 から)とエリア内のクエスト数。並びはマスター順
	public static bool GetQuestSerialNumber(uint unQuestID, uint unAreaID, ref uint unSerial, ref uint unTotal)
	{
		if (GetManager() == null || GetManager().m_MasterDataQuest == null) return false;
		// unSerial is written only when the quest is found, so on a miss it keeps the caller's
		// value. unTotal is always written once the table exists.
		bool bFind = false;
		uint unCount = 0;
		foreach (MasterDataQuest cData in GetManager().m_MasterDataQuest)
		{
			// Inactive quests and quests of other areas are neither numbered nor counted. For
			// example, if active quests A, B and C appear in that order and B is requested,
			// unSerial is 1 and unTotal is 3.
			if (cData == null || cData.area_id != unAreaID || cData.active != 2) continue;
			if (cData.fix_id == unQuestID)
			{
				unSerial = unCount;
				bFind = true;
			}
			unCount++;
		}
		unTotal = unCount;
		return bFind;
	}

	//! クエストのエリア内クエスト数と、その中の何番目か
	public static void GetQuestAreaInsideNum(MasterDataQuest cQuest, ref uint unTotal, ref uint unSelect)
	{
		if (cQuest == null) return;
		// The arguments are passed as (unSelect, unTotal) to fill the serial and the total. The
		// found/not-found result is dropped, so on a miss unSelect keeps its prior value.
		GetQuestSerialNumber(cQuest.fix_id, cQuest.area_id, ref unSelect, ref unTotal);
	}

	public static bool GetQuestFriendPointEnabel(uint unQuestID)
	{
		MasterDataQuest cQuest = GetQuestParamFromID(unQuestID);
		// A missing quest gives false. Any nonzero enable_friendpoint counts as enabled.
		return cQuest != null && cQuest.enable_friendpoint != 0;
	}

	public static MasterDataQuestRequirement GetMasterDataQuestRequirementFromID(uint unID)
	{
		if (unID == 0 || GetManager() == null || GetManager().m_MasterDataQuestRequirement == null) return null;
		foreach (MasterDataQuestRequirement cData in GetManager().m_MasterDataQuestRequirement)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	//! クエスト内のボスキャラ：上の階層から探し、ボスグループ先頭の敵のキャラ(無ければ 1)
	public static uint SearchQuestBoss(uint unQuestID)
	{
		MasterDataQuest cQuest = GetQuestParamFromID(unQuestID);
		// If the quest was found, the manager exists, so the floor table access is reached only
		// when the manager is non-null. Both failures log an error and fall back to character ID
		// 1.
		if (cQuest == null || GetManager().m_MasterDataQuestFloor == null)
		{
			Debug.LogError("Master Data None!");
			return 1;
		}
		MasterDataQuestFloor[] acFloor = GetManager().m_MasterDataQuestFloor;
		// Floors are scanned from the end of the table, so the last matching floor with a boss
		// group decides. If its group or enemy row is missing, the scan moves to earlier floors
		// rather than failing.
		for (int i = acFloor.Length - 1; i >= 0; i--)
		{
			if (acFloor[i] == null || acFloor[i].quest_id != cQuest.fix_id || acFloor[i].boss_group_id == 0) continue;
			MasterDataEnemyGroup cGroup = GetEnemyGroupParamFromID(acFloor[i].boss_group_id);
			if (cGroup == null) continue;
			// Only the first enemy slot of the boss group is used to pick the character.
			MasterDataParamEnemy cEnemy = GetEnemyParamFromID(cGroup.enemy_id_1);
			if (cEnemy == null) continue;
			return cEnemy.chara_id;
		}
		return 1;
	}

	//! クエスト開始時に送る注目ユニット：ゲリラボス、ボスアイコン指定、クエストのボスの順
	public static uint GetQuestPickupUnit(uint unQuestID, MasterDataGuerrillaBoss cGuerrillaBoss)
	{
		if (cGuerrillaBoss != null)
		{
			// If the guerrilla boss's group or first enemy cannot be resolved, the code falls
			// through to the quest-based choices instead of returning.
			MasterDataEnemyGroup cGroup = GetEnemyGroupParamFromID(cGuerrillaBoss.enemy_group_id);
			MasterDataParamEnemy cEnemy = (cGroup != null) ? GetEnemyParamFromID(cGroup.enemy_id_1) : null;
			if (cEnemy != null) return cEnemy.chara_id;
		}
		MasterDataQuest cQuest = GetQuestParamFromID(unQuestID);
		// A missing quest gives 0 here, unlike SearchQuestBoss, which gives 1 for the same case.
		if (cQuest == null) return 0;
		if (cQuest.boss_icon_unit != 0) return cQuest.boss_icon_unit;
		return SearchQuestBoss(unQuestID);
	}

	//! 進化クエストの演出種別：クエストの階層の evol_direct_type
	public static int GetInGameEvolveType(uint unQuestID)
	{
		if (GetManager() == null || GetManager().m_MasterDataQuestFloor == null) return 0;
		foreach (MasterDataQuestFloor cData in GetManager().m_MasterDataQuestFloor)
		{
			// The first floor of the quest in table order with a nonzero type decides. A quest
			// with no such floor gives 0.
			if (cData != null && cData.quest_id == unQuestID && cData.evol_direct_type != 0) return cData.evol_direct_type;
		}
		return 0;
	}

	//! 開催中のゲリラボス
	public static MasterDataGuerrillaBoss GetGuerrillaBossParamFromQuestID(uint unQuestID)
	{
		if (GetManager() == null || GetManager().m_MasterDataGuerrillaBoss == null) return null;
		foreach (MasterDataGuerrillaBoss cData in GetManager().m_MasterDataGuerrillaBoss)
		{
			if (cData == null || cData.quest_id != unQuestID) continue;
			// The first row for the quest that is open now wins. Rows for the quest that are not
			// yet open or already closed are skipped.
			if (ChkActiveTiming(cData.active, cData.user_group, cData.timing_start, cData.timing_end)) return cData;
		}
		return null;
	}

	public static MasterDataParamPanel GetPanelParamFromID(uint unID)
	{
		if (GetManager() == null || GetManager().m_MasterDataParamPanel == null) return null;
		foreach (MasterDataParamPanel cData in GetManager().m_MasterDataParamPanel)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	//----------------------------------------------------------------
	// イベント・お知らせ
	//----------------------------------------------------------------
	//! 開催中のイベント(event_id で検索)
	public static MasterDataEvent GetMasterDataEventFromID(uint unEventID)
	{
		if (GetManager() == null || GetManager().m_MasterDataEvent == null) return null;
		foreach (MasterDataEvent cData in GetManager().m_MasterDataEvent)
		{
			// Several rows may share one event_id with different windows. This returns the first
			// one open now, matching on event_id rather than on fix_id.
			if (cData == null || cData.event_id != unEventID) continue;
			if (ChkActiveTiming(cData.active, cData.user_group, cData.timing_start, cData.timing_end)) return cData;
		}
		return null;
	}

	//! これから始まるイベント(event_id で検索、開始が一番近いもの)
	public static MasterDataEvent GetMasterDataFurtureEventFromID(uint unEventID)
	{
		if (GetManager() == null || GetManager().m_MasterDataEvent == null) return null;
		MasterDataEvent cRet = null;
		foreach (MasterDataEvent cData in GetManager().m_MasterDataEvent)
		{
			if (cData == null || cData.event_id != unEventID || cData.active != 2) continue;
			// The same active-flag and user-group rules as ChkActiveTiming are applied here by
			// hand, because the time test is "not yet started" instead of "within window".
			if (cData.user_group != 0 && cData.user_group != SystemUtil.GetUserGroup()) continue;
			if (ChkBeforeTiming(cData.timing_start) == false) continue;
			// The strict comparison keeps the earlier table row on equal starts. For example,
			// future starts of 300, 200 and 200 leave the first row with 200.
			if (cRet == null || cData.timing_start < cRet.timing_start) cRet = cData;
		}
		return cRet;
	}

	public static MasterDataNotification GetMasterDataNotification(uint unID)
	{
		if (GetManager() == null || GetManager().m_MasterDataNotification == null) return null;
		foreach (MasterDataNotification cData in GetManager().m_MasterDataNotification)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	//! 開催中のお知らせ本文(複数あれば改行でつなぐ)
	public static string GetInformationMessage()
	{
		string strMsg = string.Empty;
		if (GetManager() == null || GetManager().m_MasterDataInformation == null) return strMsg;
		foreach (MasterDataInformation cData in GetManager().m_MasterDataInformation)
		{
			if (cData == null || ChkActiveTiming(cData.active, cData.user_group, cData.timing_start, cData.timing_end) == false) continue;
			// Messages are joined with a newline only between entries. For example, open messages
			// "A" and "B" give "A\nB". With none open the result is an empty string.
			strMsg += (strMsg.Length > 0 ? "\n" : string.Empty) + cData.message;
		}
		return strMsg;
	}

	//! 開催中のトップページ(後の行が優先)
	public static MasterDataTopPage GetMasterDataTopPageFromID()
	{
		if (GetManager() == null || GetManager().m_MasterDataTopPage == null) return null;
		MasterDataTopPage[] acData = GetManager().m_MasterDataTopPage;
		// The loop runs backwards so that later rows take priority. User group 0 is passed, which
		// skips the group test for top pages.
		for (int i = acData.Length - 1; i >= 0; i--)
		{
			if (acData[i] != null && ChkActiveTiming(acData[i].active, 0, acData[i].timing_start, acData[i].timing_end)) return acData[i];
		}
		return null;
	}

	//! テキスト置き換え(無ければ null)
	public static string GetTextDefinitionTextFromKey(string strKey)
	{
		// A null key returns null before any scan. Matching uses exact string equality, and the
		// first matching row wins.
		if (strKey == null || GetManager() == null || GetManager().m_MasterDataTextDefinition == null) return null;
		foreach (MasterDataTextDefinition cData in GetManager().m_MasterDataTextDefinition)
		{
			if (cData != null && cData.key == strKey) return cData.text;
		}
		return null;
	}

	public static MasterDataPresent GetPresentParamFromID(uint unID)
	{
		if (GetManager() == null || GetManager().m_MasterDataPresent == null) return null;
		foreach (MasterDataPresent cData in GetManager().m_MasterDataPresent)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	//----------------------------------------------------------------
	// アチーブメント
	//----------------------------------------------------------------
	public static MasterDataAchievementConverted GetAchievementParamFromID(uint unID)
	{
		if (GetManager() == null || GetManager().m_MasterDataAchievementConverted == null) return null;
		foreach (MasterDataAchievementConverted cData in GetManager().m_MasterDataAchievementConverted)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	//! 一覧で保存したページ(カテゴリ 1 は初回配布、他はイベント配布)から検索。無ければマスターから
	public static MasterDataAchievementConverted GetAchievementParamFromID(uint unID, uint unCategory, int nSortType)
	{
		// Category 1 searches the base page list and every other category searches the event list.
		// nSortType selects the outer index, and each element there is an array of pages.
		TemplateList<MasterDataAchievementConverted>[][] acPageList = (unCategory == 1) ? MainMenuParam.m_AchievementMasterPageListBase : MainMenuParam.m_AchievementMasterPageListEvent;
		// An out-of-range nSortType or missing lists skip the saved pages entirely instead of
		// throwing, and the master table is searched.
		if (acPageList != null && nSortType >= 0 && nSortType < acPageList.Length && acPageList[nSortType] != null)
		{
			foreach (TemplateList<MasterDataAchievementConverted> cPage in acPageList[nSortType])
			{
				if (cPage == null) continue;
				for (int i = 0; i < cPage.m_BufferSize; i++)
				{
					if (cPage[i] != null && cPage[i].fix_id == unID) return cPage[i];
				}
			}
		}
		// Falls back to the master table when the ID is not on any saved page, so a result can
		// still come back for rows not saved in the lists.
		return GetAchievementParamFromID(unID);
	}

	public static MasterDataAchievementConverted[] GetAchievementParamListFromCategory(uint unCategory)
	{
		if (GetManager() == null || GetManager().m_MasterDataAchievementConverted == null) return null;
		TemplateList<MasterDataAchievementConverted> cList = new TemplateList<MasterDataAchievementConverted>();
		foreach (MasterDataAchievementConverted cData in GetManager().m_MasterDataAchievementConverted)
		{
			if (cData != null && cData.category == unCategory) cList.Add(cData);
		}
		// Unlike the area look-ups, no matches give an empty array. Null is returned only when the
		// manager or table is missing.
		return cList.ToArray();
	}

	//! 保存したページのアチーブメントが全て期間内か
	public static bool CheckActiveAchievementMaster(TemplateList<MasterDataAchievementConverted> cPage)
	{
		if (cPage == null) return false;
		for (int i = 0; i < cPage.m_BufferSize; i++)
		{
			if (cPage[i] == null) continue;
			// Null rows are skipped, and without a TimeManager no row can fail, so an empty page
			// or a missing TimeManager gives true. A null page gives false.
			if (Singleton<TimeManager>.Instance != null
			&& Singleton<TimeManager>.Instance.CheckWithinTime(cPage[i].timing_start, cPage[i].timing_end) == false) return false;
		}
		return true;
	}

	//! 達成して報酬を受け取っていないアチーブメント数(カテゴリ 0 は全て)
	public static int GetAchievementCt_Clear(uint unCategory)
	{
		if (GetManager() == null || GetManager().m_MasterDataAchievementConverted == null) return 0;
		int nCount = 0;
		foreach (MasterDataAchievementConverted cData in GetManager().m_MasterDataAchievementConverted)
		{
			// Category 0 disables the category filter. Rows count only if they are in one of the
			// two listed server states.
			if (cData == null || (unCategory != 0 && cData.category != unCategory)) continue;
			if (cData.server_state == (int)ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E0_S0
			|| cData.server_state == (int)ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S0) nCount++;
		}
		return nCount;
	}

	//----------------------------------------------------------------
	// ガチャ
	//----------------------------------------------------------------
	public static MasterDataGacha GetGachaParamFromID(uint unID)
	{
		if (GetManager() == null || GetManager().m_MasterDataGacha == null) return null;
		foreach (MasterDataGacha cData in GetManager().m_MasterDataGacha)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	//! 開催中か(イベント無しは常に開催)
	public static bool CheckActiveGachaMaster(MasterDataGacha cGacha)
	{
		if (cGacha == null) return false;
		// A gacha without an event (event_id 0) is always open. Otherwise it is open only while
		// some row with that event_id is open, as GetMasterDataEventFromID decides.
		return cGacha.event_id == 0 || GetMasterDataEventFromID(cGacha.event_id) != null;
	}

	//! タブ(GACHA_CATEGORY)の開催中ガチャ、priority の高い順(無ければ null)
	public static MasterDataGacha[] GetActiveGachaMaster(int nCategory)
	{
		if (GetManager() == null || GetManager().m_MasterDataGacha == null) return null;
		TemplateList<MasterDataGacha> cList = new TemplateList<MasterDataGacha>();
		foreach (MasterDataGacha cData in GetManager().m_MasterDataGacha)
		{
			if (cData != null && cData.tab_num == nCategory && CheckActiveGachaMaster(cData)) cList.Add(cData);
		}
		// No open gacha in the tab gives null rather than an empty array, which
		// GetTopPriorityActiveGachaMasterList relies on to leave that tab empty.
		if (cList.m_BufferSize <= 0) return null;
		// Descending order, so index 0 holds the highest priority.
		cList.Sort((a, b) => b.priority.CompareTo(a.priority));
		return cList.ToArray();
	}

	//! タブ番号(0 から)。タブ外は -1
	public static int ConvertGachaMasterToTabNum(MasterDataGacha cGacha)
	{
		if (cGacha == null || cGacha.tab_num < MasterDataDefineLabel.GACHA_CATEGORY.SCRATCH || cGacha.tab_num > MasterDataDefineLabel.GACHA_CATEGORY.GOLD) return -1;
		// The result counts tabs from SCRATCH. For example, a gacha with tab_num equal to SCRATCH
		// + 2 gives 2, and anything outside SCRATCH..GOLD gives -1.
		return cGacha.tab_num - MasterDataDefineLabel.GACHA_CATEGORY.SCRATCH;
	}

	//! タブ毎の最優先の開催中ガチャ
	public static MasterDataGacha[] GetTopPriorityActiveGachaMasterList()
	{
		// One slot per tab from SCRATCH to GOLD inclusive. Slot i matches the tab number from
		// ConvertGachaMasterToTabNum.
		int nTabNum = MasterDataDefineLabel.GACHA_CATEGORY.GOLD - MasterDataDefineLabel.GACHA_CATEGORY.SCRATCH + 1;
		MasterDataGacha[] acRet = new MasterDataGacha[nTabNum];
		for (int i = 0; i < nTabNum; i++)
		{
			MasterDataGacha[] acActive = GetActiveGachaMaster(MasterDataDefineLabel.GACHA_CATEGORY.SCRATCH + i);
			// Tabs with no open gacha keep a null slot.
			acRet[i] = (acActive != null) ? acActive[0] : null;
		}
		return acRet;
	}

	//! 今の所持で何回引けるか
	public static uint GetGachaCountFromMaster(MasterDataGacha cGacha)
	{
		if (cGacha == null || Singleton<UserDataAdmin>.Instance == null || Singleton<UserDataAdmin>.Instance.m_StructPlayer == null) return 0;
		// Type 5 always gives 1, whatever the player holds or the price is.
		if (cGacha.type == 5) return 1;		// ランチ
		// A price of 0 gives 0, which also keeps the division below from dividing by zero.
		if (cGacha.price == 0) return 0;
		ServerDataDefine.PacketStructPlayer cPlayer = Singleton<UserDataAdmin>.Instance.m_StructPlayer;
		// Type 1 is paid with friend points and every other type with stones. Both are cast to
		// uint before the division.
		uint unHave = (cGacha.type == 1) ? (uint)cPlayer.have_friend_pt : (uint)cPlayer.have_stone;
		// Integer division rounds down. For example, 25 held at price 10 gives 2 draws, and 9 held
		// gives 0.
		return unHave / cGacha.price;
	}

	//! タブ毎の最優先ガチャを引ける回数
	public static uint[] GetGachaCountMasterList()
	{
		MasterDataGacha[] acGacha = GetTopPriorityActiveGachaMasterList();
		uint[] aunRet = new uint[acGacha.Length];
		for (int i = 0; i < acGacha.Length; i++)
		{
			// Null tab slots come back as 0 draws, since GetGachaCountFromMaster returns 0 for a
			// null gacha.
			aunRet[i] = GetGachaCountFromMaster(acGacha[i]);
		}
		return aunRet;
	}

	//----------------------------------------------------------------
	// 初心者ブースト(値は百分率、100 で補正無し)
	//----------------------------------------------------------------
	//! 今受けられる初心者ブースト
	public static MasterDataBeginnerBoost GetMasterDataBeginnerBoost()
	{
		if (GetManager() == null || GetManager().m_MasterDataBeginnerBoost == null) return null;
		// Without player data the rank stays 0, so only rows with rank_min 0 can match.
		uint unRank = 0;
		if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null)
		{
			unRank = (uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.rank;
		}
		foreach (MasterDataBeginnerBoost cData in GetManager().m_MasterDataBeginnerBoost)
		{
			if (cData == null || ChkActiveTiming(cData.active, 0, cData.timing_start, cData.timing_end) == false) continue;
			// rank_max 0 means no upper bound. For example, rank 5 matches min 1 / max 10 and min
			// 1 / max 0, but not min 6. The first matching open row in table order wins.
			if (unRank < cData.rank_min || (cData.rank_max != 0 && unRank > cData.rank_max)) continue;
			return cData;
		}
		return null;
	}

	static private uint ConvertRate(uint unValue, int nRate)
	{
		// A rate of 100 returns the value untouched and skips the float round trip.
		if (nRate == 100) return unValue;
		// The product is truncated toward zero. For example, 30 at rate 50 gives 15, and 7 at rate
		// 150 gives 10.5, which becomes 10.
		return (uint)((float)unValue * ((float)nRate / 100f));
	}

	public static uint ConvertBeginnerBoostStamina(ref MasterDataBeginnerBoost cBoost, uint unStamina)
	{
		// A null boost returns the amount unchanged. The ref parameter is only read, here and in
		// the three converters below.
		return (cBoost != null) ? ConvertRate(unStamina, cBoost.boost_stamina_use) : unStamina;
	}

	public static uint ConvertBeginnerBoostExp(ref MasterDataBeginnerBoost cBoost, int nExp)
	{
		// Exp arrives as int and is cast to uint before scaling, both with and without a boost.
		return (cBoost != null) ? ConvertRate((uint)nExp, cBoost.boost_exp) : (uint)nExp;
	}

	public static uint ConvertBeginnerBoostMoney(ref MasterDataBeginnerBoost cBoost, int nMoney)
	{
		return (cBoost != null) ? ConvertRate((uint)nMoney, cBoost.boost_money) : (uint)nMoney;
	}

	public static uint ConvertBeginnerBoostBuildMoney(ref MasterDataBeginnerBoost cBoost, uint unMoney)
	{
		return (cBoost != null) ? ConvertRate(unMoney, cBoost.boost_build_money) : unMoney;
	}

	//! 表示用：倍率(150 → "1.5")
	static private string GetDrawRate(MasterDataBeginnerBoost cBoost, int nRate)
	{
		// The "0.##" format drops trailing zeros: 150 gives "1.5", 125 gives "1.25" and 100 gives
		// "1". A null boost always shows "1".
		return (cBoost != null) ? ((float)nRate / 100f).ToString("0.##") : "1";
	}

	public static string GetBeginnerBoostDrawStamina(ref MasterDataBeginnerBoost cBoost)
	{
		// The fallback of 100 is never formatted, because GetDrawRate returns "1" for a null boost
		// before using the rate. The same holds for the three display methods below.
		return GetDrawRate(cBoost, (cBoost != null) ? cBoost.boost_stamina_use : 100);
	}

	public static string GetBeginnerBoostDrawExp(ref MasterDataBeginnerBoost cBoost)
	{
		return GetDrawRate(cBoost, (cBoost != null) ? cBoost.boost_exp : 100);
	}

	public static string GetBeginnerBoostDrawMoney(ref MasterDataBeginnerBoost cBoost)
	{
		return GetDrawRate(cBoost, (cBoost != null) ? cBoost.boost_money : 100);
	}

	public static string GetBeginnerBoostDrawBuildMoney(ref MasterDataBeginnerBoost cBoost)
	{
		return GetDrawRate(cBoost, (cBoost != null) ? cBoost.boost_build_money : 100);
	}

	//----------------------------------------------------------------
	// アセットバンドル・音声
	//----------------------------------------------------------------
	//! 名前からアセットバンドルのパス情報。nMatchIdx は表の中の位置
	public static MasterDataAssetBundlePath GetMasterDataAssetPathFromName(string strName, ref int nMatchIdx)
	{
		// The index is reset first, so it is -1 on every miss, including a missing manager or
		// table.
		nMatchIdx = -1;
		if (GetManager() == null || GetManager().m_MasterDataAssetBundlePath == null) return null;
		MasterDataAssetBundlePath[] acData = GetManager().m_MasterDataAssetBundlePath;
		for (int i = 0; i < acData.Length; i++)
		{
			if (acData[i] != null && acData[i].name == strName)
			{
				// The index counts null rows too, so it is a position in the raw
				// m_MasterDataAssetBundlePath array.
				nMatchIdx = i;
				return acData[i];
			}
		}
		return null;
	}

	//! 各パスの更新回数(version)を表の順に
	public static void GetMasterDataAssetPathUpdateCtList(ref TemplateList<uint> cList)
	{
		// The list is created if null but not cleared, so versions are appended after any existing
		// items.
		if (cList == null) cList = new TemplateList<uint>();
		if (GetManager() == null || GetManager().m_MasterDataAssetBundlePath == null) return;
		foreach (MasterDataAssetBundlePath cData in GetManager().m_MasterDataAssetBundlePath)
		{
			// Null rows are skipped, so if the table holds nulls, list positions stop matching the
			// table indices used by GetMasterDataAssetPathFromName.
			if (cData != null) cList.Add(cData.version);
		}
	}

	public static MasterDataAudioData GetMasterDataAudioDataFromID(uint unID)
	{
		// ID 0 returns null without scanning, and the first row with a matching fix_id wins.
		if (unID == 0 || GetManager() == null || GetManager().m_MasterDataAudioData == null) return null;
		foreach (MasterDataAudioData cData in GetManager().m_MasterDataAudioData)
		{
			if (cData != null && cData.fix_id == unID) return cData;
		}
		return null;
	}

	//! 音声グループの行を cList に入れ直す
	public static void GetMasterDataAudioDataFromGroupID(uint unGroupID, ref TemplateList<MasterDataAudioData> cList)
	{
		if (cList == null) cList = new TemplateList<MasterDataAudioData>();
		// Unlike the asset path list, the list is cleared first, so it holds only this group's
		// rows, in table order. It stays empty when the table is missing or no row matches.
		cList.Clear();
		if (GetManager() == null || GetManager().m_MasterDataAudioData == null) return;
		foreach (MasterDataAudioData cData in GetManager().m_MasterDataAudioData)
		{
			if (cData != null && cData.group_id == unGroupID) cList.Add(cData);
		}
	}
}
