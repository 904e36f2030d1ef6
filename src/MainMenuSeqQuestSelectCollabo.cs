/*
 * Sets up quest selection for one area category type when this page becomes active, clears any
 * saved selection in the shared MainMenuParam fields, and asks MainMenuUtil whether any quest
 * there is playable. If one is, it sets the caption and bottom message and requests a switch to
 * the quest selection page. If none is, it opens a one-button error dialog and plays the failure
 * sound. Update then keeps that dialog alive until a dialog button or the back trigger closes it,
 * then requests the story area selection page.
 */
using UnityEngine;

public class MainMenuSeqQuestSelectCollabo : MainMenuSeq
{
	private Dialog m_EventErrDialog;

	public MainMenuSeqQuestSelectCollabo()
	{
	}

	protected override void Start()
	{
		base.Start();
	}

	public void Update()
	{
		// While PageSwitchUpdate returns false, nothing else runs this frame.
		if (!base.PageSwitchUpdate())
		{
			return;
		}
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
		MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_COLLABO;
		// Only one category type is listed, so the playable check below looks at that single type.
		MainMenuParam.m_QuestAreaCateType = new uint[]
		{
			9U
		};
		// Clearing the saved IDs and flag keeps a selection from another page from being restored
		// here.
		MainMenuParam.m_QuestAreaDirectSerectQuestId = 0U;
		MainMenuParam.m_QuestSelectAreaCateTypeSave = null;
		MainMenuParam.m_QuestSelectAreaCateIDSave = 0U;
		MainMenuParam.m_QuestSelectAreaIDSave = 0U;
		MainMenuParam.m_QuestSelectQuestIDSave = 0U;
		MainMenuParam.m_QuestSaveSelectFlg = false;
		MainMenuParam.m_QuestSelectAreaCateID = 0U;
		MainMenuParam.m_QuestSelectAreaID = 0U;
		MainMenuParam.m_QuestSelectMissionID = 0U;
		bool flag = false;
		for (int i = 0; i < MainMenuParam.m_QuestAreaCateType.Length; i++)
		{
			if (MainMenuUtil.ChkQuestPlayableFmAreaCateType(MainMenuParam.m_QuestAreaCateType[i], 0U))
			{
				flag = true;
				break;
			}
		}
		// Leaving before the switch request keeps this page active, so Update can watch the error
		// dialog.
		if (!flag)
		{
			this.m_EventErrDialog = DialogManager.Open1B("ERROR_QUEST_EVENT_FINISH_TITLE", "ERROR_QUEST_EVENT_FINISH", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			return;
		}
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_QUEST, GameTextUtil.GetText("CAPTION_SUB_MSG_QUEST_COLLABO"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_SELECT_COLLABO"));
		Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT, false, false);
	}
}
