/*
 * Prepares and starts a quest from the main menu's final confirm page. When the page becomes
 * active, PageSwitchSetting builds the five-slot party (four units from the player's current party
 * plus the helper's unit). It also applies any fixed-unit rules of the quest and stores the result
 * as game-start parameters, both in memory and in the local save. Update then sends one
 * quest-start request through ServerCommunicate and polls it until it finishes. An error code
 * opens a dialog, and Update waits on that dialog before moving to another menu page. A success
 * code loads the game scene.
 */
using UnityEngine;

/// <summary>
/// Uses PageSwitchSetting and PageSwitchUpdate from MainMenuSeq; activation runs PageSwitchSetting
/// first, and Update does nothing until PageSwitchUpdate reports true.
/// </summary>
public class MainMenuSeqQuestFix : MainMenuSeq
{
    //-------------------------------------------------------------
    //	RootLinker
    //-------------------------------------------------------------	
    private const int LINKER_CHARA_0 = 0;
    private const int LINKER_CHARA_1 = 1;
    private const int LINKER_CHARA_2 = 2;
    private const int LINKER_CHARA_3 = 3;
    private const int LINKER_CHARA_4 = 4;
    /// <summary>
    /// Slots 0 to 4 have names and LINKER_CHARA_MAX is 5; the back and fix entries follow at 6 and
    /// 7, so no name maps to index 5.
    /// </summary>
    private const int LINKER_CHARA_MAX = 5;
    private const int LINKER_BACK = 6;
    private const int LINKER_FIX = 7;
    private const int LINKER_MAX = 8;

    //-------------------------------------------------------------
    //	通信用パラメータ
    //-------------------------------------------------------------
    private uint m_PacketUniqueID = 0;

    //-------------------------------------------------------------
    //	出撃用情報
    //-------------------------------------------------------------
    private MasterDataGuerrillaBoss m_GuerrillaBoss = null;
    /// <summary>
    /// Sized by LINKER_MAX (8), so LINKER_FIX (7) is the highest index that fits in this array.
    /// </summary>
    private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];

    //-------------------------------------------------------------
    //	ダイアログ情報
    //-------------------------------------------------------------
    private Dialog m_DialogError = null;
    /// <summary>
    /// Each dialog field is non-null only while its dialog is open; Update checks the fields in a
    /// fixed order, returns while one is set, and nulls it once a button has been pressed.
    /// </summary>
    private Dialog m_DialogErrorOverUnit = null;
    private Dialog m_DialogErrorOverCost = null;
    private Dialog m_DialogErrorShortStamina = null;
    private Dialog m_DialogErrorShortTicket = null;
    private Dialog m_DialogErrorEventFP = null;
    private Dialog m_DialogErrorBeginnerBoost = null;
    private Dialog m_DialogErrorQuestRequire = null;
    private Dialog m_DialogErrorEventStop = null;
    private Dialog m_DialogErrorAreaAmend = null;
    private Dialog m_DialogErrorShortStaminaMax = null;

    //-------------------------------------------------------------
    //	MonoBehaviour
    //-------------------------------------------------------------
    public MainMenuSeqQuestFix()
    {
    }

    //-------------------------------------------------------------
    //	ルートシーケンスメインループ
    //-------------------------------------------------------------
    protected override void Start()
    {
        // Only the base start-up runs here; party building and the request happen later in
        // PageSwitchSetting and Update.
        base.Start();

    }

    //-------------------------------------------------------------
    //	ルートシーケンスメインループ
    //-------------------------------------------------------------
    public void Update()
    {
		// While the page switch has not finished, nothing below runs in this frame, so no request
		// is sent and no dialog is checked.
		if (PageSwitchUpdate() == false)
		{
			return;
		}

        // These dialog checks come before the server step, so an open error dialog blocks any
        // further quest-start request until it is dismissed.
        if (m_DialogError != null)
        {
            // m_DialogPushButton stays at eDIALOG_BTN_NONE until the player presses a button, so
            // the field is kept and the frame ends each time through.
            if ( m_DialogError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
            {
                m_DialogError = null;
            }
            // The frame also ends on the press itself, so the next step starts on the following
            // Update.
            return;
        }

        if ( m_DialogErrorOverUnit != null )
        {
            if ( m_DialogErrorOverUnit.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
            {
                // Button 01 is the first button of the Open2B call that opened this dialog (the
                // shop-unit "yes" label), so it leads to the shop; the other button ("return")
                // goes back to helper selection.
                if ( m_DialogErrorOverUnit.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
                {
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false);
                }
                else
                {
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND, false, true);
                }
                m_DialogErrorOverUnit = null;
            }

            return;
        }

        // Same two-button pattern as the unit-over dialog: the first button (the stamina "use"
        // label) opens the shop, and any other button returns to helper selection.
        if (m_DialogErrorShortStamina != null)
        {
            if (m_DialogErrorShortStamina.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
            {
                if ( m_DialogErrorShortStamina.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
                {
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false);
                }
                else
                {
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND, false, true);
                }
                m_DialogErrorShortStamina = null;
            }

            return;
        }

        // This dialog is one-button; only a press equal to eDIALOG_BTN_01 queues the move to area
        // story selection, and any other value just clears the field.
        if (m_DialogErrorShortStaminaMax != null)
        {
            if (m_DialogErrorShortStaminaMax.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
            {
                if (m_DialogErrorShortStaminaMax.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
                {
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false);
                }
                m_DialogErrorShortStaminaMax = null;
            }

            return;
        }

        // The ticket shortage dialog follows the same rule: eDIALOG_BTN_01 returns to area story
        // selection, and other values only clear the field.
        if (m_DialogErrorShortTicket != null)
        {
            if ( m_DialogErrorShortTicket.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
            {
                if ( m_DialogErrorShortTicket.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
                {
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false);
                }
                m_DialogErrorShortTicket = null;
            }

            return;
        }

        // Any button press leads to area story selection here; the back key is handled as well.
        if ( m_DialogErrorQuestRequire != null )
        {
            if ( m_DialogErrorQuestRequire.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
            {
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false);
                m_DialogErrorQuestRequire = null;
            }
			//バックキー
			else if (Input2DManager.Instance != null && Input2DManager.Instance.m_BackButonInputTrigger)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false);
				m_DialogErrorQuestRequire.Close();
				m_DialogErrorQuestRequire = null;

				//決定SE
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
            return;
        }

        // The first button (the party label) opens party editing so the cost can be lowered; the
        // other button returns to helper selection.
        if ( m_DialogErrorOverCost != null )
        {
            if ( m_DialogErrorOverCost.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
            {
                if ( m_DialogErrorOverCost.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
                {
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_FORM2, false);
                }
                else
                {
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND, false, true);
                }
                m_DialogErrorOverCost = null;
            }

            return;
        }

        // Beginner-boost errors always return to area story selection, whatever button is pressed.
        if (m_DialogErrorBeginnerBoost != null)
        {
            if (m_DialogErrorBeginnerBoost.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
            {
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false);
                m_DialogErrorBeginnerBoost = null;
            }
            return;
        }

        // All three area-amend error codes share this field, so any of them sends the player back
        // to area story selection on any button.
        if (m_DialogErrorAreaAmend != null)
        {
            if (m_DialogErrorAreaAmend.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
            {
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false);
                m_DialogErrorAreaAmend = null;
            }
            return;
        }

        if (m_DialogErrorEventFP != null)
        {
            if ( m_DialogErrorEventFP.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
            {
                // Unlike the other helper-selection moves, this request passes no third argument.
                if (m_DialogErrorEventFP.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
                {
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND, false);
                }

                m_DialogErrorEventFP = null;
            }
            return;
        }

        // Only eDIALOG_BTN_01 leads to area story selection; other values just clear the field.
        if (m_DialogErrorEventStop != null)
        {
            if ( m_DialogErrorEventStop.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
            {
                if (m_DialogErrorEventStop.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
                {
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false);
                }

                m_DialogErrorEventStop = null;
            }
            return;
        }

        // An id of 0 means no request is in flight. ServerCommunicate stores the new id; if it
        // returns early (no helper), the id stays 0 and the send is tried again on the next frame.
        if (m_PacketUniqueID == 0)
        {
            ServerCommunicate();
        }
        else
        {
            // The id is polled each frame until the packet reports finished.
            if (false == ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID))
            {
                return;
            }

            PacketDataResult instData = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);

            // A finished packet with no result goes to the page-switch sequence, and the
            // game-start save written in PageSwitchSetting is overwritten with null.
            if (instData == null)
            {
                SoundUtil.PlaySE(SEID.SE_MENU_NG);

				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_QUEST_START_OVER_UNIT ||
                instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_QUEST_START_OVER_UNIT2)
            {
                // Every error branch below sets m_PacketUniqueID back to 0 and nulls the
                // game-start save, so any later Update with no dialog open sends a fresh request.
                m_DialogErrorOverUnit = DialogManager.Open2B(
                    "ERROR_QUEST_START_OVER_UNIT_TITLE", "ERROR_QUEST_START_OVER_UNIT",
                    "SHOP_DIALOG_UNIT_BTN_YES", "BTN_RETURN",
                    true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_QUEST_START_OVER_PARTY_COST)
            {
                m_DialogErrorOverCost = DialogManager.Open2B(
                    "ERROR_MSG_COST_OVER_TITLE", "ERROR_MSG_COST_OVER",
                    "UNIT_ROOT_BTN_PARTY", "BTN_RETURN",
                    true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_QUEST_START_BAD_CONDITION)
            {
                // This dialog is not stored, so Update does not wait for it; the move to area
                // story selection is queued at once, alongside it.
                DialogManager.Open1B(
                    "ERROR_QUEST_EVENT_FINISH_TITLE", "ERROR_QUEST_EVENT_FINISH",
                    "BTN_OK", true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false);
                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_FIXID_ERROR
            || instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_RANK_ERROR
            || instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_PERIOD_OUTSIDE)
            {
                // Each of the three codes admitted by the condition above overwrites both strings
                // in the switch below, so these initial keys only remain as a fallback.
                string l_strTitle = "ERROR_MSG_IRREGULAR_TITLE";
                string l_strDetail = "ERROR_MSG_IRREGULAR";

                switch (instData.m_PacketCode)
                {
                    case ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_FIXID_ERROR:
                        l_strTitle = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_FIXID_TITLE");
                        // string.Format puts the numeric API code into the localized text, for
                        // example into a {0} placeholder, so the shown message carries the code.
                        l_strDetail = string.Format(GameTextUtil.GetText("ERROR_BEGINNER_BOOST_FIXID"), (int)instData.m_PacketCode);
                        break;
                    case ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_RANK_ERROR:
                        l_strTitle = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_RANK_TITLE");
                        l_strDetail = string.Format(GameTextUtil.GetText("ERROR_BEGINNER_BOOST_RANK"), (int)instData.m_PacketCode);
                        break;
                    case ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_PERIOD_OUTSIDE:
                        l_strTitle = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_EVENT_TITLE");
                        l_strDetail = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_EVENT");
                        break;
                    default:
                        break;
                }
                // The _Direct variant is given text already resolved through GetText, while the
                // Open1B calls elsewhere receive text keys.
                m_DialogErrorBeginnerBoost = DialogManager.Open1B_Direct(l_strTitle, l_strDetail, "BTN_OK", true, true);
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;
                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_AREA_AMEND_FIXID_ERROR)
            {
                string l_strTitle = GameTextUtil.GetText("ERROR_AREA_AMEND_FIXID_TITLE");
                // The area-amend fix-id and area errors both embed the numeric API code, as the
                // beginner-boost texts do.
                string l_strDetail = string.Format(GameTextUtil.GetText("ERROR_AREA_AMEND_FIXID"), (int)instData.m_PacketCode);
                m_DialogErrorAreaAmend = DialogManager.Open1B_Direct(l_strTitle, l_strDetail, "BTN_OK", true, true);
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;
                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_AREA_AMEND_AREA_ERROR)
            {
                string l_strTitle = GameTextUtil.GetText("ERROR_AREA_AMEND_AREA_TITLE");
                string l_strDetail = string.Format(GameTextUtil.GetText("ERROR_AREA_AMEND_AREA"), (int)instData.m_PacketCode);
                m_DialogErrorAreaAmend = DialogManager.Open1B_Direct(l_strTitle, l_strDetail, "BTN_OK", true, true);
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;
                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_AREA_AMEND_PERIOD_OUTSIDE)
            {
                // The period-outside case has no numeric code, so it uses key-based Open1B, yet it
                // still goes through m_DialogErrorAreaAmend and the same dismiss path.
                m_DialogErrorAreaAmend = DialogManager.Open1B(
                        "ERROR_AREA_AMEND_PERIOD_OUTSIDE_TITLE", "ERROR_AREA_AMEND_PERIOD_OUTSIDE",
                        "BTN_OK", true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_EVENT_ERR_FP)
            {
                m_DialogErrorEventFP = DialogManager.Open1B(
                    "ERROR_EVENT_END_FPUP", "ERROR_EVENT_END_FPUP_DETAIL",
                    "ERROR_EVENT_END_FPUP_BTN_OK", true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);

                // A server time of 0 is treated as not received. Otherwise the time is passed to
                // TimeManager and copied into the system struct, each only when its instance
                // exists.
                if (ServerDataParam.m_ServerTime != 0)
                {
                    if (Singleton<TimeManager>.Instance != null)
                    {
                        Singleton<TimeManager>.Instance.SetupServerTime(ServerDataParam.m_ServerTime);
                    }
                    if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructSystem != null)
                    {
                        Singleton<UserDataAdmin>.Instance.m_StructSystem.server_time = ServerDataParam.m_ServerTime;
                    }
                }
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_STAMINA)
            {
                m_DialogErrorShortStamina = DialogManager.Open2B(
                    "ERROR_SHORT_STAMINA_TITLE", "ERROR_SHORT_STAMINA",
                    "ERROR_SHORT_STAMINA_BTN_USE", "BTN_RETURN", true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_STAMINA_MAX)
            {
                m_DialogErrorShortStaminaMax = DialogManager.Open1B(
                    "ERROR_SHORT_STAMINA_TITLE", "ERROR_SHORT_STAMINA_LOW",
                    "BTN_RETURN", true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_QUEST_START_HELPER_ME)
            {
                // The generic m_DialogError only waits for a press and then clears itself; no page
                // switch follows, so the player stays on this page.
                m_DialogError = DialogManager.Open1B(
                    "ERROR_MSG_USER_SELF_TITLE", "ERROR_MSG_USER_SELF_DETAIL",
                    "BTN_OK", true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TICKET)
            {
                m_DialogErrorShortTicket = DialogManager.Open1B(
                    "ERROR_SHORT_TICKET_TITLE", "ERROR_SHORT_TICKET_LOW",
                    "BTN_RETURN", true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_REQUIRE_QUEST_ERROR)
            {
                m_DialogErrorQuestRequire = DialogManager.Open1B(
                    "ERROR_MSG_QUEST_REQUIREMENT_TITLE", "ERROR_MSG_QUEST_REQUIREMENT",
                    "BTN_RETURN", true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_NOT ||
                instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_NOT2 ||
                instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_USER_NONE ||
                instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_ME)
            {
                // Helper-selection failures show an untracked dialog and queue the return to
                // helper selection at once, with the same third argument true used by the other
                // helper returns.
                DialogManager.Open1B(
                    "ERROR_MSG_USER_TITLE", "ERROR_MSG_USER",
                    "BTN_OK", true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND, false, true);
                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STOP_AREA)
            {
                m_DialogErrorEventStop = DialogManager.Open1B(
                        "ERROR_QUEST_STOP_AREA_TITLE", "ERROR_QUEST_STOP_AREA",
                        "BTN_OK", true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else if (instData.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
            {
                DialogManager.Open1B(
                    "ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE",
                    "BTN_OK", true, true);

                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;

				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false);
                Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
            }
            else
            {
				// On success the helper is recorded as used in the local save; this record is what
				// ServerCommunicate checks to decide whether a helper is new.
				Singleton<LocalSaveManager>.Instance.SaveFuncUseFriend(MainMenuParam.m_QuestHelper.user_id);
				// The stamina from the response goes both to the notification utility and to the
				// player struct, so the two match before the game scene loads.
				if ((null != ServerDataParam.m_RecvPacketQuestStart)
				 && (null != ServerDataParam.m_RecvPacketQuestStart.result))
				{
					LocalNotificationUtil.m_StaminaNow = ServerDataParam.m_RecvPacketQuestStart.result.stamina_now;
					Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now = ServerDataParam.m_RecvPacketQuestStart.result.stamina_now;
					Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_recover = ServerDataParam.m_RecvPacketQuestStart.result.stamina_recover;
				}
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild = new SceneGoesParamToGameMainBuild();
				// The quest build from the response goes into the game-main build parameter. The
				// received packet is cleared afterwards, so the same response is not used again.
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild = ServerDataParam.m_RecvPacketQuestStart.result.quest;
				ServerDataParam.m_RecvPacketQuestStart = null;

				// The menu BGM stops before the game-main scene load is requested.
				SoundUtil.StopBGM(false);
				SoundUtil.PlaySE(SEID.SE_MENU_OK2);

				Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_GAMEMAIN);
            }
        }
    }

	/// <summary>
	/// Runs on each page switch. Deactivation stops after the base call, while activation rebuilds
	/// the game-start parameters that Update's request and the game scene depend on.
	/// </summary>
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);

		if (bActive == false)
		{
			return;
		}

        // This reset makes the first Update after activation send a new quest-start request.
        m_PacketUniqueID = 0;

        MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_FIX"));

        // m_GuerrillaBoss is set here and read later by ServerCommunicate for the pickup-unit
        // argument, so this must run before the first send.
        m_GuerrillaBoss = MasterDataUtil.GetGuerrillaBossParamFromQuestID(MainMenuParam.m_QuestSelectMissionID);

        ServerDataDefine.PacketStructFriend friend = MainMenuParam.m_QuestHelper;

        if (friend == null)
        {
            Debug.LogError("SelectFriendNone");
        }

        // unit_party_current picks the deck; slots 0 to 3 come from that deck's assignment and
        // slot 4 is the helper's unit.
        int deck_id = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;

        ServerDataDefine.PacketStructUnit[] unit_param = new ServerDataDefine.PacketStructUnit[]
        {
            Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[deck_id][0],
        	Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[deck_id][1],
            Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[deck_id][2],
            Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[deck_id][3],
            friend.unit,
		};        

        ServerDataDefine.PacketStructUnit link_unit_param = null;

        // A slot whose packet unit is null stays null in this array, so an empty party position
        // reaches FixPartyAssign as null.
        UserDataUnitParam[] user_data_unit_param = new UserDataUnitParam[unit_param.Length];

        for (int i = 0; i < unit_param.Length; ++i)
        {
            if (unit_param[i] == null)
            {
                continue;
            }

            user_data_unit_param[i] = new UserDataUnitParam();
            user_data_unit_param[i].m_UnitDataID = unit_param[i].id;
            user_data_unit_param[i].m_UnitParamLevel = (int)unit_param[i].level;
            user_data_unit_param[i].m_UnitParamEXP = (int)unit_param[i].exp;
            user_data_unit_param[i].m_UnitParamUniqueID = unit_param[i].unique_id;
            user_data_unit_param[i].m_UnitParamLimitBreakLV = (int)unit_param[i].limitbreak_lv;
            user_data_unit_param[i].m_UnitParamPlusPow = (int)unit_param[i].add_pow;
            user_data_unit_param[i].m_UnitParamPlusHP = (int)unit_param[i].add_hp;

            // The player's own units look up their link unit by link_unique_id. The last slot is
            // the helper, whose link unit comes with the friend data.
            if (i != unit_param.Length - 1)
            {
                link_unit_param = CharaLinkUtil.GetLinkUnit(unit_param[i].link_unique_id);
            }
            else
            {
                link_unit_param = friend.unit_link;
            }

            // With no link unit, the link fields keep their defaults, and the unit's own stats
            // stay filled in.
            if (link_unit_param == null)
            {
                continue;
            }

            user_data_unit_param[i].m_UnitParamLinkID = link_unit_param.id;
            user_data_unit_param[i].m_UnitParamLinkLv = (int)link_unit_param.level;
            user_data_unit_param[i].m_UnitParamLinkPlusPow = (int)link_unit_param.add_pow;
            user_data_unit_param[i].m_UnitParamLinkPlusHP = (int)link_unit_param.add_hp;
            // The link point is read from the base unit, not from the link unit.
            user_data_unit_param[i].m_UnitParamLinkPoint  = (int)unit_param[i].link_point;
        }

        // Runs after the party is built, so quest rules can replace units, remove units (set to
        // null) or rewrite link data for each slot.
        FixPartyAssign(ref user_data_unit_param, MainMenuParam.m_QuestSelectMissionID);

        // The area amend values and mission selection come from MainMenuParam as set by earlier
        // menu pages. m_QuestEvolve is false for this quest start.
        SceneGoesParamToGameMain l_Param = new SceneGoesParamToGameMain();
        l_Param.m_QuestEvolve = false;
        l_Param.m_QuestAreaID = MainMenuParam.m_QuestSelectAreaID;
        l_Param.m_QuestAreaAmendCoin = MainMenuParam.m_QuestSelectAreaAmendCoin;
        l_Param.m_QuestAreaAmendDrop = MainMenuParam.m_QuestSelectAreaAmendDrop;
        l_Param.m_QuestAreaAmendExp = MainMenuParam.m_QuestSelectAreaAmendEXP;
        l_Param.m_QuestMissionID = MainMenuParam.m_QuestSelectMissionID;
        l_Param.m_QuestAreaInsideMissionTotal = MainMenuParam.m_QuestAreaInsideMissionTotal;
        l_Param.m_QuestAreaInsideMissionSelect = MainMenuParam.m_QuestAreaInsideMissionSelect;
        l_Param.m_QuestGuerrillaBoss = m_GuerrillaBoss;
        l_Param.m_PartyFriend = friend;
        l_Param.m_PartyChara0Param = user_data_unit_param[0];
        l_Param.m_PartyChara1Param = user_data_unit_param[1];
        l_Param.m_PartyChara2Param = user_data_unit_param[2];
        l_Param.m_PartyChara3Param = user_data_unit_param[3];
        l_Param.m_PartyChara4Param = user_data_unit_param[4];

        // Kept in memory here and also written to the local save below.
        Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain = l_Param;

        if (Singleton<LocalSaveManager>.Instance != null)
        {
            // Clears the other save slots and stores l_Param as the game-start parameters; the
            // error branches in Update later overwrite this with null.
            Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuResult(null);
            Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuRetire(null);
            Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameRestore(null);
            Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(l_Param);
            Singleton<LocalSaveManager>.Instance.SaveFuncInGameContinue(null);
            Singleton<LocalSaveManager>.Instance.SaveFuncInGameReset(null);
        }
	}

    /// <summary>
    /// Builds and sends the quest-start request. Its return value is the packet id that Update
    /// polls. It also records the friend points due for the helper.
    /// </summary>
    private void ServerCommunicate()
    {
        uint questID = MainMenuParam.m_QuestSelectMissionID;
        uint areaAmendType = 0;  //!< 更新情報（0: 更新無し、1: スタミナ回復値、2: 獲得経験値、3: 獲得コイン、4: ドロップ率、5: チケット回復速度）

        // Only one amend type is sent: the first rate that differs from 100, in this order. For
        // example, stamina 100 and EXP 150 gives 2; stamina 80 and EXP 150 gives 1.
        if (MainMenuParam.m_QuestSelectAreaAmendStamina != 100)
        {
            areaAmendType = 1;
        }
        else if (MainMenuParam.m_QuestSelectAreaAmendEXP != 100)
        {
            areaAmendType = 2;
        }
        else if (MainMenuParam.m_QuestSelectAreaAmendCoin != 100)
        {
            areaAmendType = 3;
        }
        else if (MainMenuParam.m_QuestSelectAreaAmendDrop != 100)
        {
            areaAmendType = 4;
        }
        else if (MainMenuParam.m_QuestSelectAreaAmendTicket != 100)
        {
            areaAmendType = 5;
        }

        ServerDataDefine.PacketStructFriend friend = MainMenuParam.m_QuestHelper;
        // Without a helper nothing is sent and m_PacketUniqueID stays 0.
        if (friend == null)
        {
            Debug.LogError("SelectFriendNone");
            return;
        }
        // A helper with no local use record counts as new, and only a new helper earns friend
        // points; a helper used before gives 0.
        bool l_bNewFriend = Singleton<LocalSaveManager>.Instance.GetLocalSaveUseFriend(friend.user_id) == null;
        uint l_unFriendPoint = 0;
        if (l_bNewFriend == true)
        {
            l_unFriendPoint = MainMenuUtil.GetSelectFriendPoint(friend, MainMenuParam.m_QuestEventFP);
        }
        // Stores the points to be granted together with the player's current friend point total.
        Singleton<LocalSaveManager>.Instance.SaveFuncQuestFriendPointActive(
        	l_unFriendPoint
        	, Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt);

        TemplateList<MasterDataAreaAmend> list = MainMenuParam.m_QuestAreaAmendList;
        // One fix_id per entry in the area amend list, in list order; an empty list sends an empty
        // array.
        uint[] fixids = new uint[list.m_BufferSize];
        for (int i = 0; i < list.m_BufferSize; i++)
        {
            fixids[i] = list[i].fix_id;
        }

		m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_QuestStart(
				questID, 
				areaAmendType, 
				friend.user_id, 
				friend.unit, 
				l_bNewFriend, 
				Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current,
				MasterDataUtil.GetQuestPickupUnit(questID, m_GuerrillaBoss),
				MainMenuParam.m_QuestEventFP,
				MainMenuParam.m_BeginnerBoost != null ? MainMenuParam.m_BeginnerBoost.fix_id : 0u,
				fixids);
    }

    /// <summary>
    /// クエスト条件によるユニット固定パーティーの解決
    /// </summary>
    /// <param name="acUnitParam"></param>
    /// <param name="unMissonID"></param>
    private void FixPartyAssign(ref UserDataUnitParam[] acUnitParam, uint unMissonID)
    {
        // Applies the quest's requirement rules to each of the five slots; with no quest or no
        // requirement record, the party is left unchanged.
        MasterDataQuest l_QuestParam = MasterDataUtil.GetQuestParamFromID(unMissonID);
        if (l_QuestParam == null)
        {
            return;
        }

        MasterDataQuestRequirement l_QuestRequireMaster = MasterDataUtil.GetMasterDataQuestRequirementFromID(l_QuestParam.quest_requirement_id);
        if (l_QuestRequireMaster == null)
        {
            return;
        }

        // Each element is passed by ref, so FixUnitAssign can create a new unit in the slot or set
        // it to null.
        FixUnitAssign(ref acUnitParam[0], 0, l_QuestRequireMaster);
        FixUnitAssign(ref acUnitParam[1], 1, l_QuestRequireMaster);
        FixUnitAssign(ref acUnitParam[2], 2, l_QuestRequireMaster);
        FixUnitAssign(ref acUnitParam[3], 3, l_QuestRequireMaster);
        FixUnitAssign(ref acUnitParam[4], 4, l_QuestRequireMaster);
    }

    /// <summary>
    /// Reads the requirement columns for one slot. The enable value 2 forces a unit, 1 removes
    /// slots 1 to 3, and 0 leaves the slot unchanged. The link settings are then applied the same
    /// way.
    /// </summary>
    private void FixUnitAssign(ref UserDataUnitParam unit, int party_index, MasterDataQuestRequirement requirement_param)
    {
        int l_enable = 0;
        uint l_fix_unit_id = 0;
        int l_lv = 0;
        int l_lv_lbs = 0;
        int l_plus_hp = 0;
        int l_plus_atk = 0;

        int l_link_enable = 0;
        uint l_fix_link_unit_id = 0;
        int l_link_lv = 0;
        int l_link_plus_hp = 0;
        int l_link_plus_atk = 0;
        int l_link_point = 0;

        switch (party_index)
        {
            // Sharing a label with default, slot 0's columns are also used for any index outside 0
            // to 4.
            case 0:
            default:
                l_enable = requirement_param.fix_unit_00_enable;
                l_fix_unit_id = requirement_param.fix_unit_00_id;
                l_lv = requirement_param.fix_unit_00_lv;
                l_lv_lbs = requirement_param.fix_unit_00_lv_lbs;
                l_plus_hp = requirement_param.fix_unit_00_plus_hp;
                l_plus_atk = requirement_param.fix_unit_00_plus_atk;
                l_link_enable = requirement_param.fix_unit_00_link_enable;
                l_fix_link_unit_id = requirement_param.fix_unit_00_link_id;
                l_link_lv = requirement_param.fix_unit_00_link_lv;
                l_link_plus_hp = requirement_param.fix_unit_00_link_plus_hp;
                l_link_plus_atk = requirement_param.fix_unit_00_link_plus_atk;
                l_link_point = requirement_param.fix_unit_00_link_point;
                break;
            case 1:
                l_enable = requirement_param.fix_unit_01_enable;
                l_fix_unit_id = requirement_param.fix_unit_01_id;
                l_lv = requirement_param.fix_unit_01_lv;
                l_lv_lbs = requirement_param.fix_unit_01_lv_lbs;
                l_plus_hp = requirement_param.fix_unit_01_plus_hp;
                l_plus_atk = requirement_param.fix_unit_01_plus_atk;
                l_link_enable = requirement_param.fix_unit_01_link_enable;
                l_fix_link_unit_id = requirement_param.fix_unit_01_link_id;
                l_link_lv = requirement_param.fix_unit_01_link_lv;
                l_link_plus_hp = requirement_param.fix_unit_01_link_plus_hp;
                l_link_plus_atk = requirement_param.fix_unit_01_link_plus_atk;
                l_link_point = requirement_param.fix_unit_01_link_point;
                break;
            case 2:
                l_enable = requirement_param.fix_unit_02_enable;
                l_fix_unit_id = requirement_param.fix_unit_02_id;
                l_lv = requirement_param.fix_unit_02_lv;
                l_lv_lbs = requirement_param.fix_unit_02_lv_lbs;
                l_plus_hp = requirement_param.fix_unit_02_plus_hp;
                l_plus_atk = requirement_param.fix_unit_02_plus_atk;
                l_link_enable = requirement_param.fix_unit_02_link_enable;
                l_fix_link_unit_id = requirement_param.fix_unit_02_link_id;
                l_link_lv = requirement_param.fix_unit_02_link_lv;
                l_link_plus_hp = requirement_param.fix_unit_02_link_plus_hp;
                l_link_plus_atk = requirement_param.fix_unit_02_link_plus_atk;
                l_link_point = requirement_param.fix_unit_02_link_point;
                break;
            case 3:
                l_enable = requirement_param.fix_unit_03_enable;
                l_fix_unit_id = requirement_param.fix_unit_03_id;
                l_lv = requirement_param.fix_unit_03_lv;
                l_lv_lbs = requirement_param.fix_unit_03_lv_lbs;
                l_plus_hp = requirement_param.fix_unit_03_plus_hp;
                l_plus_atk = requirement_param.fix_unit_03_plus_atk;
                l_link_enable = requirement_param.fix_unit_03_link_enable;
                l_fix_link_unit_id = requirement_param.fix_unit_03_link_id;
                l_link_lv = requirement_param.fix_unit_03_link_lv;
                l_link_plus_hp = requirement_param.fix_unit_03_link_plus_hp;
                l_link_plus_atk = requirement_param.fix_unit_03_link_plus_atk;
                l_link_point = requirement_param.fix_unit_03_link_point;
                break;
            case 4:
                l_enable = requirement_param.fix_unit_04_enable;
                l_fix_unit_id = requirement_param.fix_unit_04_id;
                l_lv = requirement_param.fix_unit_04_lv;
                l_lv_lbs = requirement_param.fix_unit_04_lv_lbs;
                l_plus_hp = requirement_param.fix_unit_04_plus_hp;
                l_plus_atk = requirement_param.fix_unit_04_plus_atk;
                l_link_enable = requirement_param.fix_unit_04_link_enable;
                l_fix_link_unit_id = requirement_param.fix_unit_04_link_id;
                l_link_lv = requirement_param.fix_unit_04_link_lv;
                l_link_plus_hp = requirement_param.fix_unit_04_link_plus_hp;
                l_link_plus_atk = requirement_param.fix_unit_04_link_plus_atk;
                l_link_point = requirement_param.fix_unit_04_link_point;
                break;
        }

        switch (l_enable)
        {
            // Fixed mode with id 0 on an empty slot does nothing; with a non-zero id, an empty
            // slot gets a new unit and then the fixed values.
            case 2: 	// 固定指定.
                if (unit == null)
                {
                    if (l_fix_unit_id == 0) { break; }
                    unit = new UserDataUnitParam();
                }
                // Only the listed fields are overwritten; the unique id, EXP and the link fields
                // set earlier remain unless the link step below changes them.
                if (l_fix_unit_id != 0)
                {
                    unit.m_UnitDataID = l_fix_unit_id;
                    unit.m_UnitParamLevel = l_lv;
                    unit.m_UnitParamLimitBreakLV = l_lv_lbs;
                    unit.m_UnitParamPlusHP = l_plus_hp;
                    unit.m_UnitParamPlusPow = l_plus_atk;
                    unit.m_UnitParamLinkPoint = l_link_point;
                }
                else
                {
                    // サブと先頭以外は削る.
                    if (party_index != 0 && party_index != 4)
                    {
                        unit = null;
                    }
                }
                break;
            case 1:	// 未編成（サブと先頭以外を削る）
                // Slots 1, 2 and 3 are emptied; the lead slot 0 and the helper slot 4 remain.
                if (party_index != 0 && party_index != 4)
                {
                    unit = null;
                }
                break;
            case 0:
            default: /* 変更無し */
                break;
        }

        // A removed or still-empty slot gets no link changes.
        if (unit == null)
        {
            return;
        }
        
        switch(l_link_enable)
        {
            case 2: 	// 固定指定.
                // Fixed link mode with id 0 clears every link field, the same as mode 1.
                if (l_fix_link_unit_id != 0)
                {
                    unit.m_UnitParamLinkID = l_fix_link_unit_id;
                    unit.m_UnitParamLinkLv = l_link_lv;
                    unit.m_UnitParamLinkPlusPow = l_link_plus_atk;
                    unit.m_UnitParamLinkPlusHP = l_link_plus_hp;
                    // This overwrites the link point that was also written from l_link_point in
                    // the fixed-unit step.
                    unit.m_UnitParamLinkPoint = l_link_point;
                }
                else
                {
                    unit.m_UnitParamLinkID = 0;
                    unit.m_UnitParamLinkLv = 0;
                    unit.m_UnitParamLinkPlusPow = 0;
                    unit.m_UnitParamLinkPlusHP = 0;
                    unit.m_UnitParamLinkPoint = 0;
                }
                break;
            case 1:	// 未編成（リンクを削る）.
                unit.m_UnitParamLinkID = 0;
                unit.m_UnitParamLinkLv = 0;
                unit.m_UnitParamLinkPlusPow = 0;
                unit.m_UnitParamLinkPlusHP = 0;
                unit.m_UnitParamLinkPoint  = 0;
                break;
            case 0:
            default: /* 変更無し */
                break;
        }
    }
}
