using UnityEngine;

public class MainMenuSeqQuestSelectEvent : MainMenuSeq
{
	private Dialog m_EventErrDialog;

	public MainMenuSeqQuestSelectEvent()
	{
	}

	protected override void Start()
	{
		base.Start();
	}

	public void Update()
	{
		if (!base.PageSwitchUpdate())
		{
			return;
		}
		// The dialog field is set only when no category was playable, so it doubles as the flag
		// for that error state.
		if (this.m_EventErrDialog != null)
		{
			if (this.m_EventErrDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				this.m_EventErrDialog.Close();
				this.m_EventErrDialog = null;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false, false);
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				this.m_EventErrDialog.Close();
				this.m_EventErrDialog = null;
				// The back trigger plays the return sound; a dialog button press closes silently.
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false, false);
			}
			return;
		}
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if (!bActive)
		{
			return;
		}
		MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_EVENT;
		MainMenuParam.m_QuestAreaCateType = new uint[]
		{
			2U,
			3U,
			4U,
			5U,
			7U,
			8U
		};
		MainMenuParam.m_QuestAreaDirectSerectQuestId = 0U;
		MainMenuParam.m_QuestSelectAreaCateTypeSave = null;
		MainMenuParam.m_QuestSelectAreaCateIDSave = 0U;
		MainMenuParam.m_QuestSelectAreaIDSave = 0U;
		MainMenuParam.m_QuestSelectQuestIDSave = 0U;
		MainMenuParam.m_QuestSaveSelectFlg = false;
		MainMenuParam.m_QuestSelectAreaCateID = 0U;
		MainMenuParam.m_QuestSelectAreaID = 0U;
		MainMenuParam.m_QuestSelectMissionID = 0U;
		// The loop stops at the first playable type, so with six types it makes between one and
		// six checks.
		bool flag = false;
		for (int i = 0; i < MainMenuParam.m_QuestAreaCateType.Length; i++)
		{
			if (MainMenuUtil.ChkQuestPlayableFmAreaCateType(MainMenuParam.m_QuestAreaCateType[i], 0U))
			{
				flag = true;
				break;
			}
		}
		// With no playable type the switch request is skipped, so the page stays active and Update
		// handles the dialog.
		if (!flag)
		{
			this.m_EventErrDialog = DialogManager.Open1B("ERROR_QUEST_EVENT_FINISH_TITLE", "ERROR_QUEST_EVENT_FINISH", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			return;
		}
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_QUEST, GameTextUtil.GetText("CAPTION_SUB_MSG_QUEST_EVENT"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_SELECT_EVENT"));
		Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT, false, false);
	}
}
