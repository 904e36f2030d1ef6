/// <summary>
/// When the page becomes active, it sets the quest caption and bottom message, resets the shared
/// quest selection state in MainMenuParam to a single area category with nothing saved or
/// preselected, and then requests a switch to the quest select sequence. Update only runs the
/// page-switch processing.
/// </summary>
public class MainMenuSeqQuestSelectStory : MainMenuSeq
{
	public MainMenuSeqQuestSelectStory()
	{
	}

	protected override void Start()
	{
		base.Start();
	}

	public void Update()
	{
		if (!PageSwitchUpdate())
		{
			return;
		}
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if (bActive)
		{
			MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_QUEST, GameTextUtil.GetText("CAPTION_SUB_MSG_QUEST_STORY"));
			MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_SELECT_STORY"));
			// Records this sequence as the page the quest flow treats as its previous page.
			MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY;
			MainMenuParam.m_QuestAreaCateType = new uint[1] { 1u };
			MainMenuParam.m_QuestAreaDirectSerectQuestId = 0u;
			// The saved selection is cleared and its flag set false, so no earlier choice is
			// restored.
			MainMenuParam.m_QuestSelectAreaCateTypeSave = null;
			MainMenuParam.m_QuestSelectAreaCateIDSave = 0u;
			MainMenuParam.m_QuestSelectAreaIDSave = 0u;
			MainMenuParam.m_QuestSelectQuestIDSave = 0u;
			MainMenuParam.m_QuestSaveSelectFlg = false;
			MainMenuParam.m_QuestSelectAreaCateID = 0u;
			MainMenuParam.m_QuestSelectAreaID = 0u;
			MainMenuParam.m_QuestSelectMissionID = 0u;
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT, false, false);
		}
	}
}
