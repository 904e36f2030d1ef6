/*
 * Each method reads the player's bit flags through ServerDataUtil.ChkBitFlag, derives a count or a
 * single flag from them and logs the result.
 */
using UnityEngine;
using ServerDataDefine;

/// <summary>
/// メインメニューから送る Game Center (Play Games) の実績・リーダーボード.
/// The Play Games stand-in has no achievement or leaderboard send, so each report is only logged,
/// as InGameUtil does for the battle ones. Nothing is sent while signed out.
/// </summary>
public class MainMenuAchievement
{
	//! EACHIEVEMENT.eCOLLECT_010 .. eCOLLECT_350 に必要な入手ユニット種類数
	private static readonly int[] COLLECT_BORDER = { 10, 50, 100, 150, 200, 250, 300, 350 };

	private static PacketStructPlayer GetPlayer()
	{
		if (!PlayGameServiceUtil.isSignedIn() || Singleton<UserDataAdmin>.Instance == null) return null;
		return Singleton<UserDataAdmin>.Instance.m_StructPlayer;
	}

	//! 入手したユニット種類数(flag_unit_get)の実績
	public static void GameCenterUnlockUnit()
	{
		PacketStructPlayer cPlayer = GetPlayer();
		if (cPlayer == null || cPlayer.flag_unit_get == null) return;

		int nCount = 0;
		// Counts every set bit across flag_unit_get, at 8 bits per byte.
		for (uint i = 0; i < cPlayer.flag_unit_get.Length * 8; i++)
		{
			if (ServerDataUtil.ChkBitFlag(ref cPlayer.flag_unit_get, i)) nCount++;
		}
		for (int i = 0; i < COLLECT_BORDER.Length; i++)
		{
			// Logs each border reached: with 120 units, the first three, eCOLLECT_010 plus 0, 1
			// and 2. This relies on the eCOLLECT values being consecutive in border order.
			if (nCount >= COLLECT_BORDER[i]) Debug.Log("Achievement: " + (EACHIEVEMENT)((int)EACHIEVEMENT.eCOLLECT_010 + i));
		}
	}

	//! クリアしたクエストの実績
	public static void GameCenterUnlockQuest(uint unQuestID)
	{
		PacketStructPlayer cPlayer = GetPlayer();
		// Logs only when the quest's clear bit is set.
		if (cPlayer == null || !ServerDataUtil.ChkBitFlag(ref cPlayer.flag_quest_clear, unQuestID)) return;
		Debug.Log("Achievement: quest " + unQuestID);
	}

	//! クリアしたエリア数(全クエストをクリアしたエリア)をリーダーボードへ
	public static void GameCenterUnlockQuestRanking()
	{
		PacketStructPlayer cPlayer = GetPlayer();
		MasterDataManager cMaster = Singleton<MasterDataManager>.Instance;
		if (cPlayer == null || cMaster == null || cMaster.m_MasterDataArea == null || cMaster.m_MasterDataQuest == null) return;

		int nAreaCount = 0;
		foreach (MasterDataArea cArea in cMaster.m_MasterDataArea)
		{
			if (cArea == null) continue;
			bool bQuest = false;
			bool bClear = true;
			foreach (MasterDataQuest cQuest in cMaster.m_MasterDataQuest)
			{
				if (cQuest == null || cQuest.area_id != cArea.fix_id) continue;
				bQuest = true;
				// An area counts only if it has at least one quest and all of its quests are
				// cleared; the first uncleared quest stops the check for that area.
				if (!ServerDataUtil.ChkBitFlag(ref cPlayer.flag_quest_clear, cQuest.fix_id)) { bClear = false; break; }
			}
			if (bQuest && bClear) nAreaCount++;
		}
		Debug.Log("Ranking " + ELEADERBORAD.eCLEAR_AREA_COUNT + ": " + nAreaCount);
	}
}
