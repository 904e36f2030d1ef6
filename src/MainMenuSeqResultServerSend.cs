/*
 * Sends the quest-clear result when the page is shown. First it keeps the player's exp, rank, a
 * copy of the unit-get flags and the friend for the result display. It then sends the evolution
 * quest-clear packet or the normal quest-clear packet, depending on m_QuestEvolve. Update waits
 * for the packet, copies rewards from the matching receive buffer into MainMenuParam and clears
 * both buffers. On success it replaces the player data and goes to the evolution page or the
 * result info page. Codes meaning the server has no valid order show a dialog and drop the stored
 * result once it is closed; other failures request this page again.
 */
using UnityEngine;

//----------------------------------------------------------------------------
//	MainMenu : SEQ : ResultServerSend
//	クエストクリアの結果を送って、結果画面用のパラメータを作る（進化クエストは進化結果画面から）
//----------------------------------------------------------------------------
public class MainMenuSeqResultServerSend : MainMenuSeq
{
	private uint			m_PacketUniqueID = 0;
	/// <summary>
	/// Chosen in PageSwitchSetting and kept so Update reads the matching receive buffer and picks
	/// the matching next page.
	/// </summary>
	private bool			m_PacketEvol = false;
	/// <summary>
	/// Set only for the codes that cannot be resent; while it is open, Update does nothing else.
	/// </summary>
	private Dialog			m_ErrorDialog = null;

	protected override void Start()
	{
		base.Start();
		m_ResumePatchUpdateRequest = false;
	}

	private void Update()
	{
		if (PageSwitchUpdate() == false)
		{
			return;
		}

		//	送り直せない結果：ダイアログを閉じたら結果を捨てて進む
		if (m_ErrorDialog != null)
		{
			// Any button counts as closing the dialog.
			if (m_ErrorDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				m_ErrorDialog = null;
				ResultClear();
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE);
			}
			return;
		}

		if (m_PacketUniqueID == 0 || ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false)
		{
			return;
		}

		PacketDataResult cResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
		m_PacketUniqueID = 0;

		ServerDataDefine.PacketStructPlayer cPlayer = null;
		// Only the buffer for the packet that was sent is read, and rewards are copied before the
		// result code is checked.
		if (m_PacketEvol && ServerDataParam.m_RecvPacketEvolQuestClear != null && ServerDataParam.m_RecvPacketEvolQuestClear.result != null)
		{
			ServerDataDefine.RecvEvolQuestClearValue cValue = ServerDataParam.m_RecvPacketEvolQuestClear.result;
			cPlayer = cValue.player;
			SetResult(cValue.get_exp, cValue.get_money, cValue.get_ticket, cValue.get_stone, cValue.get_unit, cValue.clear_unit);
			// Passes the evolved unit's unique id to MainMenuSeqResultEvol, which looks it up when
			// it is shown.
			MainMenuSeqResultEvol.s_EvolUnitUniqueID = cValue.unit_unique;
		}
		if (!m_PacketEvol && ServerDataParam.m_RecvPacketQuestClear != null && ServerDataParam.m_RecvPacketQuestClear.result != null)
		{
			ServerDataDefine.RecvQuestClearValue cValue = ServerDataParam.m_RecvPacketQuestClear.result;
			cPlayer = cValue.player;
			SetResult(cValue.get_exp, cValue.get_money, cValue.get_ticket, cValue.get_stone, cValue.get_unit, cValue.clear_unit);
		}
		// Both buffers are cleared whatever the outcome, so a later send never reads an old
		// response.
		ServerDataParam.m_RecvPacketQuestClear = null;
		ServerDataParam.m_RecvPacketEvolQuestClear = null;

		// A success code with no player data is still treated as a failure and resent.
		if (cResult == null || cResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS || cPlayer == null)
		{
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			if (cResult != null
			&& (cResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_QUEST_RESULT_ORDER_NONE
			 || cResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_QUEST_RESULT_ORDER_ERR
			 || cResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_QUEST_RESULT_INJUSTICE))
			{
				// サーバーにクエストが無い
				m_ErrorDialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK");
				return;
			}
			// 送り直し
			DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK");
			// This dialog is not tracked, so the resend request is made at once without waiting
			// for a button.
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_RESULT_SERVER_SEND);
			return;
		}

		//	ユーザー情報更新
		Singleton<UserDataAdmin>.Instance.m_StructPlayer = cPlayer;
		Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();

		// The stored result is cleared only after the new player data is in place.
		ResultClear();
		Singleton<MainMenuManager>.Instance.AddSwitchRequest(m_PacketEvol ? MAINMENU_SEQ.SEQ_RESULT_EVOL : MAINMENU_SEQ.SEQ_RESULT_INFO);
	}

	private static void SetResult(uint unExp, uint unMoney, uint unTicket, uint unStone, long[] anUnit, long nClearUnit)
	{
		MainMenuParam.m_ResultExp		= unExp;
		MainMenuParam.m_ResultMoney		= unMoney;
		MainMenuParam.m_ResultTicket	= unTicket;
		MainMenuParam.m_ResultStone		= unStone;
		MainMenuParam.m_ResultUnit		= anUnit;
		MainMenuParam.m_ResultClearUnit	= nClearUnit;
	}

	//	送った結果を消す（メモリ・ローカル保存とも）
	private static void ResultClear()
	{
		Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu = null;
		Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuResult(null);
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if (bActive == false)
		{
			return;
		}

		SceneGoesParamToMainMenu cGoes = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu;
		ServerDataDefine.PacketStructPlayer cPlayer = Singleton<UserDataAdmin>.Instance.m_StructPlayer;

		//	送る前の状態（結果画面の演出用）
		MainMenuParam.m_ResultQuestID			= cGoes.m_QuestID;
		MainMenuParam.m_ResultPrevExp			= cPlayer.exp;
		MainMenuParam.m_ResultPrevRank			= cPlayer.rank;
		// Cloned so later in-place changes to the player's flag array leave the saved before-state
		// unchanged.
		MainMenuParam.m_ResultPrevUnitGetFlag	= (cPlayer.flag_unit_get != null) ? (byte[])cPlayer.flag_unit_get.Clone() : null;
		MainMenuParam.m_ResultPrevFriend		= cGoes.m_PartyFriend;

		m_PacketEvol = cGoes.m_QuestEvolve;
		if (m_PacketEvol)
		{
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_QuestEvolClear(cGoes.m_QuestID, cGoes.m_GetMoney, cGoes.m_GetEXP, cGoes.m_GetUnit, cGoes.m_OpenPanel);
		}
		else
		{
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_QuestClear(cGoes.m_QuestID, cGoes.m_GetMoney, cGoes.m_GetEXP, cGoes.m_GetUnit, cGoes.m_OpenPanel);
		}
	}
}
