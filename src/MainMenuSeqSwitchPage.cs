/*
 * Chooses the next main menu page after the menu starts or a quest scene returns, working as a
 * priority chain in Update. On each ready frame it walks the checks in a fixed order, and the
 * first one that matches issues one switch request through MainMenuManager and returns. Tutorial
 * groups come first, then quest results and retire, then a saved scratch, then the login-time
 * pages. Those are collabo, monthly login, information, beginner info, present, master data check
 * and achievements, with a final page chosen last. One-shot steps are guarded by instance flags
 * (m_Setup*) and by static ResidentParam flags that outlive this component.
 */
using System;
using System.Globalization;

public class MainMenuSeqSwitchPage : MainMenuSeq
{
	private const float PATCH_UPDATE_SPAN = 30f;

	private bool m_SetupServerSendFinish;

	private bool m_SetupResultCollaboFinish;

	private bool m_SetupBeginnerBoostFinish;

	private bool m_SetupAchievementNew;

	private bool m_GotoPresentPage;

	private bool m_SetupMasterUpdateChkFinish;

	protected override void Start()
	{
		base.Start();
		// Clears an inherited flag when the component starts.
		this.m_ResumePatchUpdateRequest = false;
	}

	public void Update()
	{
		if (!this.PageSwitchUpdate())
		{
			return;
		}
		if (!this.m_SetupServerSendFinish)
		{
			// The flag is set before the request so the next pass through Update skips straight to
			// the checks below.
			this.m_SetupServerSendFinish = true;
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SETUP_SERVER_SEND, false, false);
			return;
		}
		if (Singleton<TutorialManager>.HasInstance)
		{
			if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_SELECT))
			{
				Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_SELECT);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_TUTORIAL_PARTY_SELECT, false, false);
				return;
			}
		}
		// A pending result from a quest scene takes priority over everything below; an evolving
		// quest also activates every tutorial group from unit evolve onward that is not yet
		// finished.
		if (Singleton<SceneGoesParam>.HasInstance && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu != null)
		{
			if (Singleton<TutorialManager>.HasInstance)
			{
				if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_QuestEvolve)
				{
					if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL_AFTER))
					{
						Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL_AFTER);
					}
					if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_SCRATCH))
					{
						Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_SCRATCH);
					}
					if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_RENAME))
					{
						Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_RENAME);
					}
					if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_FINISH))
					{
						Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_FINISH);
					}
				}
			}
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_RESULT_SERVER_SEND, false, false);
			return;
		}
		// A retire result is handled the same way but goes to the retire result page.
		if (Singleton<SceneGoesParam>.Instance != null && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenuRetire != null)
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_RESULT_RETIRE, false, false);
			return;
		}
		if (Singleton<TutorialManager>.Instance != null)
		{
			if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_FORM))
			{
				// The party form tutorial is marked finished when party 0 already has
				// unit3_unique_id set; otherwise it is activated and the story area page opened.
				if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_assign[0].unit3_unique_id != 0L)
				{
					Singleton<TutorialManager>.Instance.TutorialGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_FORM);
				}
				else
				{
					Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_FORM);
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false, false);
					return;
				}
			}
		}
		if (Singleton<TutorialManager>.Instance != null)
		{
			if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND))
			{
				// If none of the listed character IDs is held, the blend tutorial is marked
				// finished and the chain continues; holding any one of them starts the tutorial at
				// the buildup page.
				if (Singleton<UserDataAdmin>.Instance.SearchCharaFromID(93u) == null && Singleton<UserDataAdmin>.Instance.SearchCharaFromID(95u) == null && Singleton<UserDataAdmin>.Instance.SearchCharaFromID(91u) == null && Singleton<UserDataAdmin>.Instance.SearchCharaFromID(205u) == null && Singleton<UserDataAdmin>.Instance.SearchCharaFromID(208u) == null && Singleton<UserDataAdmin>.Instance.SearchCharaFromID(211u) == null)
				{
					Singleton<TutorialManager>.Instance.TutorialGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND);
				}
				else
				{
					Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND);
					Singleton<TutorialManager>.Instance.TutorialStepStart(TUTORIAL_STEP.STEP_NEW_5100_START);
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2, false, false);
					return;
				}
			}
		}
		if (Singleton<TutorialManager>.Instance != null)
		{
			if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL))
			{
				// Same pattern for the evolve tutorial, except that the method also returns after
				// marking the group finished, so the remaining checks wait for the next call.
				if (Singleton<UserDataAdmin>.Instance.SearchCharaFromID(43u) == null && Singleton<UserDataAdmin>.Instance.SearchCharaFromID(45u) == null && Singleton<UserDataAdmin>.Instance.SearchCharaFromID(47u) == null)
				{
					Singleton<TutorialManager>.Instance.TutorialGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL);
				}
				else
				{
					Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL);
					Singleton<TutorialManager>.Instance.TutorialStepStart(TUTORIAL_STEP.STEP_NEW_5210_00_EVOL_BASE_MSG);
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2, false, false);
					return;
				}
				return;
			}
		}
		if (Singleton<TutorialManager>.HasInstance)
		{
			if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_SCRATCH))
			{
				// With fewer than 5 have_stone the scratch tutorial is marked finished; otherwise
				// it is activated and the page depends on TutorialChkSkip.
				if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone < 5u)
				{
					Singleton<TutorialManager>.Instance.TutorialGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_SCRATCH);
				}
				else
				{
					Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_SCRATCH);
					if (!Singleton<TutorialManager>.Instance.TutorialChkSkip())
					{
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false, false);
					}
					else
					{
						Singleton<MainMenuManager>.Instance.PageSwitchGachaRoot();
					}
					return;
				}
			}
		}
		if (Singleton<TutorialManager>.HasInstance)
		{
			if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_RENAME))
			{
				Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_RENAME);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_TUTORIAL_NAME_INPUT_PREV, false, false);
				return;
			}
		}
		if (Singleton<TutorialManager>.HasInstance)
		{
			if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_FINISH))
			{
				Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_FINISH);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false, false);
				return;
			}
		}
		// isTutorial is true only when a tutorial manager exists and not all groups are finished;
		// the login-time pages below are skipped while it is true.
		bool isTutorial = false;
		if (Singleton<TutorialManager>.HasInstance)
		{
			if (!Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
			{
				isTutorial = true;
			}
		}
		if (!isTutorial)
		{
			// A saved scratch result is loaded back into MainMenuParam and the gacha main page is
			// opened with it.
			LocalSaveScratch localSaveScratch = Singleton<LocalSaveManager>.Instance.LoadFuncScratch();
			if (localSaveScratch != null)
			{
				MainMenuParam.m_GachaID = localSaveScratch.unGachaID;
				MainMenuParam.m_GachaUnitUniqueID = localSaveScratch.anUnitUniqueID;
				MainMenuParam.m_GachaBlankUnitID = localSaveScratch.anUnitBlank;
				MainMenuParam.m_GachaPrevUnitGetFlag = localSaveScratch.abPrevUnitGetFlag;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_GACHA_MAIN, false, false);
				return;
			}
		}
		if (!this.m_SetupResultCollaboFinish)
		{
			// Checked once per instance, using the last result quest ID to find collabo data.
			this.m_SetupResultCollaboFinish = true;
			CollaboStruct collaboStructFromQuestID = CollaboUtil.GetCollaboStructFromQuestID(MainMenuParam.m_ResultQuestID);
			if (collaboStructFromQuestID != null)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_RESULT_CALL_COLLABO, false, false);
				return;
			}
		}
		// Only the resident flag is set here; no page is requested.
		if (!isTutorial && !ResidentParam.m_StartingFirstLoginBonus)
		{
			ResidentParam.m_StartingFirstLoginBonus = true;
		}
		if (Singleton<UserDataAdmin>.Instance.m_StructLoginMonthly != null && Singleton<UserDataAdmin>.Instance.m_StructLoginMonthly.login_list != null && Singleton<UserDataAdmin>.Instance.m_StructLoginMonthly.monthly_list != null)
		{
			bool isNewLogin = true;
			uint[] login_list = Singleton<UserDataAdmin>.Instance.m_StructLoginMonthly.login_list;
			// The login is treated as new unless the locally saved latest login equals the last
			// entry of login_list; a new login opens the monthly page only outside the tutorial.
			if (Singleton<LocalSaveManager>.Instance.LoadFuncLoginLastest() == login_list[login_list.Length - 1])
			{
				isNewLogin = false;
			}
			if (!isTutorial && isNewLogin)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_LOGIN_MONTHLY, false, false);
				return;
			}
		}
		// The span is in minutes and defaults to 30; patch text such as "60" becomes "60.0" and
		// parses with the invariant culture to 60.
		float patchUpdateSpan = PATCH_UPDATE_SPAN;
		bool isReviewVersion = false;
		if (Singleton<PatchManager>.Instance != null)
		{
			string patchText = Singleton<PatchManager>.Instance.GetPatchText("PATCH_UPDATE_SPAN");
			string reviewText = Singleton<PatchManager>.Instance.GetPatchText("PATCH_IOS_SHINSEI");
			if (patchText != null)
			{
				patchText += ".0";
				patchUpdateSpan = float.Parse(patchText, CultureInfo.InvariantCulture);
			}
			// This flag only suppresses the information page below.
			if (reviewText != null && reviewText == "3.2.0")
			{
				isReviewVersion = true;
			}
		}
		// The information page is shown at most once, tracked by a static ResidentParam flag
		// rather than this instance.
		if (!isTutorial && !ResidentParam.m_StartingFirstInformation && !isReviewVersion)
		{
			ResidentParam.m_StartingFirstInformation = true;
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_WEBVIEW_PAGE, false, false);
			return;
		}
		if (!isTutorial && !this.m_SetupBeginnerBoostFinish)
		{
			this.m_SetupBeginnerBoostFinish = true;
			// The beginner info page opens only when the boost's fix_id differs from the one
			// stored last time, so the same boost is not shown twice.
			MainMenuParam.m_BeginnerBoost = MasterDataUtil.GetMasterDataBeginnerBoost();
			if (MainMenuParam.m_BeginnerBoost != null && MainMenuParam.m_BeginnerBoost.fix_id != ResidentParam.m_StartingFirstBeginnerInfo)
			{
				ResidentParam.m_StartingFirstBeginnerInfo = MainMenuParam.m_BeginnerBoost.fix_id;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_LOGIN_BEGINNER_INFO, false, false);
				return;
			}
		}
		if (!isTutorial && !ResidentParam.m_StartingFirstPresent)
		{
			ResidentParam.m_StartingFirstPresent = true;
			// Runs once per resident flag; a non-empty list returns whether or not the page is
			// requested, so the chain resumes on the next call.
			if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPresentList != null && Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length > 0)
			{
				bool isEmptyPresent = false;
				// A list whose single entry is null or has present_type 0 counts as empty and does
				// not open the present page.
				if (Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length == 1 && Singleton<UserDataAdmin>.Instance.m_StructPresentList[0] != null && Singleton<UserDataAdmin>.Instance.m_StructPresentList[0].present_type == 0u)
				{
					isEmptyPresent = true;
				}
				if (Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length == 1 && Singleton<UserDataAdmin>.Instance.m_StructPresentList[0] == null)
				{
					isEmptyPresent = true;
				}
				if (!isEmptyPresent)
				{
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_LOGIN_PRESENT, false, false);
					this.m_GotoPresentPage = true;
				}
				return;
			}
			// With no presents, login friend points alone still open the present page.
			if (MainMenuParam.m_LoginFriendPointGet > 0u)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_LOGIN_PRESENT, false, false);
				return;
			}
		}
		if (!this.m_SetupMasterUpdateChkFinish)
		{
			bool isTutorialRunning = false;
			if (Singleton<TutorialManager>.HasInstance)
			{
				if (!Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
				{
					isTutorialRunning = true;
				}
			}
			// Outside the tutorial the check is made once per instance; inside it, the flag stays
			// false so it is tried again after the tutorial.
			if (!isTutorialRunning)
			{
				this.m_SetupMasterUpdateChkFinish = true;
				TimeSpan timeSpan = Singleton<TimeManager>.Instance.m_TimeNow - Singleton<PatchManager>.Instance.m_PatchUpdateTime;
				// A master update check is requested when more than the span has passed since the
				// last patch update or the clock reads earlier than it, e.g. span 30 with 45
				// minutes elapsed.
				if (timeSpan.TotalMinutes > patchUpdateSpan || timeSpan.TotalMinutes < 0.0)
				{
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_LOGIN_MASTER_UPDATE_CHK, false, false);
					return;
				}
			}
		}
		bool isAchievementCheck = false;
		// Achievements are checked once per instance and again whenever the clear buffer holds
		// entries; the achievement page is told to come back to this page.
		if (!this.m_SetupAchievementNew)
		{
			isAchievementCheck = true;
		}
		if (ResidentParam.m_AchievementClear != null && ResidentParam.m_AchievementClear.m_BufferSize > 0)
		{
			isAchievementCheck = true;
		}
		if (isAchievementCheck)
		{
			this.m_SetupAchievementNew = true;
			MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_SWITCH_PAGE;
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
		}
		else if (!ResidentParam.m_StartingFirstTopPage)
		{
			ResidentParam.m_StartingFirstTopPage = true;
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_TOP_PAGE, false, false);
		}
		else if (this.m_GotoPresentPage)
		{
			this.m_GotoPresentPage = false;
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_INFO, false, false);
		}
		else if (MainMenuParam.m_QuestBeforePage == MAINMENU_SEQ.SEQ_PARTY_EVOLVE2)
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2, false, false);
		}
		else if (MainMenuParam.m_ResultQuestID > 0u || MainMenuParam.m_RetireQuestID > 0u)
		{
			// Playable is true if any area category in m_QuestAreaCateType has a playable quest;
			// then quest select opens with the saved selection, otherwise the story area page.
			bool isQuestPlayable = false;
			for (int i = 0; i < MainMenuParam.m_QuestAreaCateType.Length; i++)
			{
				if (MainMenuUtil.ChkQuestPlayableFmAreaCateType(MainMenuParam.m_QuestAreaCateType[i], 0u))
				{
					isQuestPlayable = true;
					break;
				}
			}
			if (!isQuestPlayable)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false, false);
			}
			else
			{
				MainMenuParam.m_QuestAreaDirectSerectQuestId = 0u;
				MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_SWITCH_PAGE;
				MainMenuParam.m_QuestSaveSelectFlg = true;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT, false, false);
			}
		}
		else
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false, false);
		}
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if (!bActive)
		{
			return;
		}
		// Caption and unit cut-in are cleared only when returning with a quest result.
		if (Singleton<SceneGoesParam>.Instance != null && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu != null)
		{
			MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_NONE, null);
			MainMenuFixPlayerParam.CaptionUnitCutinRequest(MainMenuFixPlayerParam.CAPTION_CUTIN_TYPE.CUTIN_NONE, 0u);
		}
	}
}
