/*
 * Sends the quest retire when the page is shown, using the quest id stored in SceneGoesParam, then
 * polls in Update until the packet finishes. On success, or on a code saying the server has no
 * quest order, the stored retire data is cleared in memory and in local save and the menu moves
 * on. Any other failure shows an error and requests this page again.
 */
using UnityEngine;

//----------------------------------------------------------------------------
//	MainMenu : SEQ : ResultRetire
//	クエストのリタイヤ（全滅）を送る
//----------------------------------------------------------------------------
public class MainMenuSeqResultRetire : MainMenuSeq
{
	private uint			m_PacketUniqueID = 0;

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
		// 0 means nothing is in flight; it is reset as soon as the result is read, so each result
		// is handled once.
		if (m_PacketUniqueID == 0 || ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false)
		{
			return;
		}

		PacketDataResult cResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
		m_PacketUniqueID = 0;
		ServerDataParam.m_RecvPacketQuestRetire = null;

		if (cResult == null || cResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
		{
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK");
			// サーバーにクエストが無ければ送り直さない
			if (cResult == null
			|| (cResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_QUEST_RESULT_ORDER_NONE
			 && cResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_QUEST_RESULT_ORDER_ERR))
			{
				// The retire data is still kept here, so the page can send it again with the same
				// quest id.
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_RESULT_RETIRE);
				return;
			}
		}

		//	送ったリタイヤ情報を消す（メモリ・ローカル保存とも）
		Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenuRetire = null;
		Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuRetire(null);
		Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE);
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if (bActive == false)
		{
			return;
		}
		// Requires m_SceneGoesParamToMainMenuRetire to be set before the page is shown; the quest
		// id is also kept in MainMenuParam.
		MainMenuParam.m_RetireQuestID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenuRetire.m_QuestID;
		m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_QuestRetire(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenuRetire.m_QuestID);
	}
}
