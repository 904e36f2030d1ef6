/*
 * Shows one achievement's detail dialog and, if the player confirms, asks the server to open that
 * achievement. Start looks up the child UI nodes once and adds a character-icon component to each
 * of the six term slots. LayoutSwitchSetting then fills those icons, the title, the comment, the
 * reward text and the reward icon from the master entry for
 * MainMenuParam.m_AchievementDetail_FixID, and it shows the buttons that fit that entry's
 * server_state. Update polls every frame in a fixed order: first an open error dialog, then a
 * pending open request, and only after both is input handled. The dialog's answer leaves through
 * the MainMenuParam flags and DialogEnd, or through a request to switch to the clear sequence
 * after a successful open.
 */
using System;
using UnityEngine;

/// <summary>
/// 実績ページ：ダイアログ
/// </summary>
public class MainMenuDialogSeqAchievementDetail3 : LayoutSwitchSeq {
    #region Enum

    /// <summary>
    /// Each value indexes m_LinkerObject, and LINKER_MAX sets the array length, so any new entry
    /// has to go before LINKER_MAX.
    /// </summary>
    private enum LINKER
    {
        LINKER_BUTTON_YES = 0,

        LINKER_BUTTON_NO,

        LINKER_BUTTON_RET,

        LINKER_BUTTON_TRY,

        LINKER_BUTTON_RET2,

        LINKER_DIALOG_TITLE,

        LINKER_DIALOG_COMMENT,

        LINKER_DIALOG_MESSAGE,

        LINKER_DIALOG_MISSION,

        LINKER_DIALOG_PRESENT_ICON,

        LINKER_DIALOG_TERMS_ICON_1,

        LINKER_DIALOG_TERMS_ICON_2,

        LINKER_DIALOG_TERMS_ICON_3,

        LINKER_DIALOG_TERMS_ICON_4,

        LINKER_DIALOG_TERMS_ICON_5,

        LINKER_DIALOG_TERMS_ICON_6,

        LINKER_MAX,
    }
    #endregion

    #region Variable

    /// <summary>
    /// Holds a nonzero id while an achievement-open request is in flight. Update treats 0 as no
    /// request and sets it back to 0 once the reply has been handled, on error as well as on
    /// success.
    /// </summary>
    private uint m_PacketUniqueID = 0U;

    /// <summary>
    /// Holds the error dialog that is currently shown. While it is non-null, Update does nothing
    /// except wait for that dialog to be answered or dismissed with back.
    /// </summary>
    private Dialog m_PacketErrDialog;

    private ServerDataDefine.RecvAchievementCount m_AchievementCount;

    /// <summary>
    /// The six term icons are kept in the same order as achievement_param_1 to achievement_param_6
    /// and as bits 0 to 5 of counter in LayoutSwitchSetting.
    /// </summary>
    private MainMenuPartsCharaIcon m_Terms_Icon_1;
    private MainMenuPartsCharaIcon m_Terms_Icon_2;
    private MainMenuPartsCharaIcon m_Terms_Icon_3;
    private MainMenuPartsCharaIcon m_Terms_Icon_4;
    private MainMenuPartsCharaIcon m_Terms_Icon_5;
    private MainMenuPartsCharaIcon m_Terms_Icon_6;

    /// <summary>
    /// Holds the child nodes found in Start, indexed by LINKER, for both button hit tests and label
    /// updates.
    /// </summary>
    private GameObject[] m_LinkerObject = new GameObject[(int)LINKER.LINKER_MAX];
    #endregion

    #region MonoBehaviour methods

    /// <summary>
    /// LayoutSwitchSetting depends on the nodes and icon components set up here, because it reads
    /// m_LinkerObject and m_Terms_Icon_1 to m_Terms_Icon_6.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_LinkerObject[(int)LINKER.LINKER_BUTTON_YES] = UnityUtil.GetChildNode(gameObject, "ButtonYes");
        m_LinkerObject[(int)LINKER.LINKER_BUTTON_NO] = UnityUtil.GetChildNode(gameObject, "ButtonNo");
        m_LinkerObject[(int)LINKER.LINKER_BUTTON_RET] = UnityUtil.GetChildNode(gameObject, "ButtonRet");
        m_LinkerObject[(int)LINKER.LINKER_BUTTON_TRY] = UnityUtil.GetChildNode(gameObject, "ButtonTry");
        m_LinkerObject[(int)LINKER.LINKER_BUTTON_RET2] = UnityUtil.GetChildNode(gameObject, "ButtonRet2");

        m_LinkerObject[(int)LINKER.LINKER_DIALOG_TITLE] = UnityUtil.GetChildNode(gameObject, "_PageTitle");
        m_LinkerObject[(int)LINKER.LINKER_DIALOG_COMMENT] = UnityUtil.GetChildNode(gameObject, "_PageMsg");
        // The reward and mission labels are not direct children; each is the ElemValue node under
        // its own group, found by a two-level path.
        m_LinkerObject[(int)LINKER.LINKER_DIALOG_MESSAGE] = UnityUtil.GetChildNode(gameObject, "GroupReward", "ElemValue");
        m_LinkerObject[(int)LINKER.LINKER_DIALOG_MISSION] = UnityUtil.GetChildNode(gameObject, "GroupMission", "ElemValue");

        m_LinkerObject[(int)LINKER.LINKER_DIALOG_PRESENT_ICON] = UnityUtil.GetChildNode(gameObject, "PresentIcon");

        m_LinkerObject[(int)LINKER.LINKER_DIALOG_TERMS_ICON_1] = UnityUtil.GetChildNode(gameObject, "TermsIcon1");
        m_LinkerObject[(int)LINKER.LINKER_DIALOG_TERMS_ICON_2] = UnityUtil.GetChildNode(gameObject, "TermsIcon2");
        m_LinkerObject[(int)LINKER.LINKER_DIALOG_TERMS_ICON_3] = UnityUtil.GetChildNode(gameObject, "TermsIcon3");
        m_LinkerObject[(int)LINKER.LINKER_DIALOG_TERMS_ICON_4] = UnityUtil.GetChildNode(gameObject, "TermsIcon4");
        m_LinkerObject[(int)LINKER.LINKER_DIALOG_TERMS_ICON_5] = UnityUtil.GetChildNode(gameObject, "TermsIcon5");
        m_LinkerObject[(int)LINKER.LINKER_DIALOG_TERMS_ICON_6] = UnityUtil.GetChildNode(gameObject, "TermsIcon6");

        // Each term slot gets a new MainMenuPartsCharaIcon component, and all six are given the
        // same empty sprite name.
        m_Terms_Icon_1 = m_LinkerObject[(int)LINKER.LINKER_DIALOG_TERMS_ICON_1].AddComponent<MainMenuPartsCharaIcon>();
        m_Terms_Icon_1.m_CharaEmptySprite = "chara_icon_empty";
        m_Terms_Icon_2 = m_LinkerObject[(int)LINKER.LINKER_DIALOG_TERMS_ICON_2].AddComponent<MainMenuPartsCharaIcon>();
        m_Terms_Icon_2.m_CharaEmptySprite = "chara_icon_empty";
        m_Terms_Icon_3 = m_LinkerObject[(int)LINKER.LINKER_DIALOG_TERMS_ICON_3].AddComponent<MainMenuPartsCharaIcon>();
        m_Terms_Icon_3.m_CharaEmptySprite = "chara_icon_empty";
        m_Terms_Icon_4 = m_LinkerObject[(int)LINKER.LINKER_DIALOG_TERMS_ICON_4].AddComponent<MainMenuPartsCharaIcon>();
        m_Terms_Icon_4.m_CharaEmptySprite = "chara_icon_empty";
        m_Terms_Icon_5 = m_LinkerObject[(int)LINKER.LINKER_DIALOG_TERMS_ICON_5].AddComponent<MainMenuPartsCharaIcon>();
        m_Terms_Icon_5.m_CharaEmptySprite = "chara_icon_empty";
        m_Terms_Icon_6 = m_LinkerObject[(int)LINKER.LINKER_DIALOG_TERMS_ICON_6].AddComponent<MainMenuPartsCharaIcon>();
        m_Terms_Icon_6.m_CharaEmptySprite = "chara_icon_empty";

        return;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // Nothing below runs until LayoutSwitchUpdate returns true.
        if (LayoutSwitchUpdate() == false)
        {
            return;
        }

        // An open error dialog takes over the whole frame. The return at the end of this block
        // stops packet and input handling until the dialog reference has been dropped.
        if (m_PacketErrDialog != null)
        {
            // When any dialog button has been recorded, the reference is simply dropped. On a back
            // press, Close is called first and then the reference is dropped.
            if (m_PacketErrDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
            {
                m_PacketErrDialog = null;
                SoundUtil.PlaySE(SEID.SE_MENU_RET);
            }
            else
            {
                if (Input2DManager.Instance.m_BackButonInputTrigger == true)
                {
                    m_PacketErrDialog.Close();
                    m_PacketErrDialog = null;

                    SoundUtil.PlaySE(SEID.SE_MENU_RET);
                }
            }

            return;
        }

        // While a request is pending, Update returns each frame until CheckPacketFinish reports
        // true, and then reads the result once.
        if (m_PacketUniqueID != 0)
        {
            if (ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false)
            {
                return;
            }

            PacketDataResult result_code = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
            // A null result and a non-success code lead to the same generic error dialog. In both
            // cases the id is cleared so that the finished request is not checked again.
            if (result_code == null)
            {
                m_PacketErrDialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true);
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0U;
                return;
            }
            else if (result_code.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
            {
                m_PacketErrDialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true);
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0U;
                return;
            }

            // bIdOpened becomes true only if the reply lists at least one opened achievement. If
            // the reply or its result is null, it stays false.
            bool bIdOpened = false;

            if (ServerDataParam.m_RecvPacketOpenAchievdement != null &&
                ServerDataParam.m_RecvPacketOpenAchievdement.result != null)
            {
                if (ServerDataParam.m_RecvPacketOpenAchievdement.result.player != null)
                {
                    // Replaces the stored player struct with the one from the reply, then calls
                    // ConvertPartyAssing.
                    Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketOpenAchievdement.result.player;
                    Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
                }

                if (ServerDataParam.m_RecvPacketOpenAchievdement.result.achievement_opened != null &&
                    ServerDataParam.m_RecvPacketOpenAchievdement.result.achievement_opened.Length > 0)
                {
                    bIdOpened = true;
                }

                if (ServerDataParam.m_RecvPacketOpenAchievdement.result.achievement_opened != null)
                {
                    // For each opened id, the first master entry with a matching fix_id gets
                    // server_state ACHIEVEMENT_STATE_S1_T1_E1_S1, and the break ends the inner
                    // scan at that match. For example, a reply of [105] updates only the entry
                    // whose fix_id is 105; an id with no match changes nothing.
                    for (int i = 0; i < ServerDataParam.m_RecvPacketOpenAchievdement.result.achievement_opened.Length; i++)
                    {
                        for (int j = 0; j < Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted.Length; j++)
                        {
                            if (ServerDataParam.m_RecvPacketOpenAchievdement.result.achievement_opened[i] != Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted[j].fix_id)
                            {
                                continue;
                            }

                            Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted[j].server_state = (int)ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S1;

                            break;
                        }
                    }
                }
            }

            // Clears the received reply, so that a later request cannot apply this one again.
            ServerDataParam.m_RecvPacketOpenAchievdement = null;

            m_PacketUniqueID = 0U;
            // An empty or missing opened list shows the ACHIEVEMENT_ERR_DIALOG_OVER error.
            // Otherwise the dialog ends, the list page is stored as the next page, and a switch to
            // the clear sequence is requested.
            if (bIdOpened == false)
            {
                m_PacketErrDialog = DialogManager.Open1B("ACHIEVEMENT_ERR_DIALOG_OVER", "ACHIEVEMENT_ERR_DIALOG_OVER_MSG", "BTN_OK", true);
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0U;
            }
            else
            {
                Singleton<MainMenuDialogManager>.Instance.DialogEnd();
                MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_ACHIEVEMENT_LIST;
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);

                SoundUtil.PlaySE(SEID.SE_MENU_OK2);
                m_PacketUniqueID = 0U;
            }
            return;
        }

        if (Input2DManager.Instance.m_BackButonInputTrigger == true)
        {
            SoundUtil.PlaySE(SEID.SE_MENU_RET);

            // Back sets AnswerOpen false and AnswerWait true, as No and Ret do;
            // the caller reads these flags to tell the answers apart.
            MainMenuParam.m_AchievementDetail_AnswerOpen = false;
            MainMenuParam.m_AchievementDetail_AnswerWait = true;

            Singleton<MainMenuDialogManager>.Instance.DialogEnd();
        }

        // Touches are handled only when a released object is present and the equal-trigger flag is
        // set. A frame with a back press still reaches this check.
        if ((Input2DManager.Instance != null) &&
           (Input2DManager.Instance.m_TouchObjectRelease != null) &&
           (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))
        {
            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[(int)LINKER.LINKER_BUTTON_YES])
            {
                SoundUtil.PlaySE(SEID.SE_MENU_OK);
                
                // Yes sends a one-element array holding the current fix id. The returned id makes
                // the pending-request branch above run on later frames, and the error-dialog
                // branch runs if the request fails.
                uint[] rq_achievement = new uint[]{ MainMenuParam.m_AchievementDetail_FixID };

                m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_AchievementOpen(rq_achievement);
            }

            // No and Ret set exactly the same flags as back and then end the dialog. The caller
            // therefore cannot tell these three answers apart.
            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[(int)LINKER.LINKER_BUTTON_NO])
            {
                SoundUtil.PlaySE(SEID.SE_MENU_RET);

                MainMenuParam.m_AchievementDetail_AnswerOpen = false;
                MainMenuParam.m_AchievementDetail_AnswerWait = true;

                Singleton<MainMenuDialogManager>.Instance.DialogEnd();
            }

            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[(int)LINKER.LINKER_BUTTON_RET])
            {
                SoundUtil.PlaySE(SEID.SE_MENU_RET);

                MainMenuParam.m_AchievementDetail_AnswerOpen = false;
                MainMenuParam.m_AchievementDetail_AnswerWait = true;

                Singleton<MainMenuDialogManager>.Instance.DialogEnd();
            }
        }

        return;
    }

    /// <summary>
    /// レイアウト切り替えのセットアップ
    /// </summary>
    /// <param name="bActive">有効/無効フラグ</param>
    protected override void LayoutSwitchSetting(bool bActive)
    {
        // The base setup always runs, but the dialog is filled only when it is being activated.
        base.LayoutSwitchSetting(bActive);
        if (bActive == false)
        {
            return;
        }

        // If the fix id has no master entry, an error is logged and icons, buttons and labels all
        // keep their previous contents.
        MasterDataAchievementConverted achievement_result = MasterDataUtil.GetAchievementParamFromID(MainMenuParam.m_AchievementDetail_FixID);
        if (achievement_result == null)
        {
            Debug.LogError("Achievement Error!");
            return;
        }

        MainMenuPartsCharaIcon[] icon_list = new MainMenuPartsCharaIcon[]{
            m_Terms_Icon_1, m_Terms_Icon_2, m_Terms_Icon_3, m_Terms_Icon_4, m_Terms_Icon_5, m_Terms_Icon_6
        };
        uint[] is_terms = new uint[]{
            achievement_result.achievement_param_1,
            achievement_result.achievement_param_2,
            achievement_result.achievement_param_3,
            achievement_result.achievement_param_4,
            achievement_result.achievement_param_5,
            achievement_result.achievement_param_6,
        };
        // Bit i of counter marks term slot i as met, and for a met slot DelObjectQuestion undoes
        // the SetObjectQuestion call. For example, counter 5 (binary 101) clears slots 1 and 3,
        // which are i = 0 and 2. A term id of 0 shows no character and no question object,
        // whatever the bit is.
        uint counter = achievement_result.counter;
        for (int i = 0; i < icon_list.Length; i++)
        {
            uint character_id = is_terms[i];
            MainMenuPartsCharaIcon icon_obj = icon_list[i];

            if (character_id != 0)
            {
                icon_obj.SetObjectIcon(character_id);
                icon_obj.SetObjectQuestion();

                if ((counter & (0x01 << i)) != 0)
                {
                    icon_obj.DelObjectQuestion();
                }
            }
            else
            {
                // The cast picks the MasterDataParamChara overload, so that null can be passed to
                // clear the slot.
                icon_obj.SetObjectIcon((MasterDataParamChara)null);
                icon_obj.DelObjectQuestion();
            }
        }

        // server_state decides the buttons and texts. ACHIEVEMENT_STATE_S1_T0_E0_S0 and
        // ACHIEVEMENT_STATE_S1_T1_E1_S1 show only Ret, each with its own texts. The two middle
        // states show Yes and No with the cleared texts. Try and Ret2 are hidden in every listed
        // case, and NONE or any unlisted value leaves buttons and labels as they were.
        switch ((ServerDataDefine.ACHIEVEMENT_STATE)achievement_result.server_state)
        {
            case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_NONE:
            {
                break;
            }

            case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T0_E0_S0:
            {
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_YES], false);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_NO], false);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_RET], true);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_TRY], false);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_RET2], false);

                UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER.LINKER_DIALOG_TITLE], GameTextUtil.GetText("ACHIEVEMENT_DIALOG_CHECK_TITLE"));
                UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER.LINKER_DIALOG_COMMENT], GameTextUtil.GetText("ACHIEVEMENT_DIALOG_CHECK_MSG"));

                break;
            }

            case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E0_S0:
            {
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_YES], true);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_NO], true);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_RET], false);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_TRY], false);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_RET2], false);

                UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER.LINKER_DIALOG_TITLE], GameTextUtil.GetText("ACHIEVEMENT_DIALOG_CHECK_CLEARED_TITLE"));
                UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER.LINKER_DIALOG_COMMENT], GameTextUtil.GetText("ACHIEVEMENT_DIALOG_CHECK_CLEARED_MSG"));

                break;
            }

            case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S0:
            {
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_YES], true);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_NO], true);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_RET], false);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_TRY], false);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_RET2], false);

                UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER.LINKER_DIALOG_TITLE], GameTextUtil.GetText("ACHIEVEMENT_DIALOG_CHECK_CLEARED_TITLE"));
                UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER.LINKER_DIALOG_COMMENT], GameTextUtil.GetText("ACHIEVEMENT_DIALOG_CHECK_CLEARED_MSG"));

                break;
            }

            case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S1:
            {
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_YES], false);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_NO], false);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_RET], true);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_TRY], false);
                UnityUtil.SetObjectEnabled(m_LinkerObject[(int)LINKER.LINKER_BUTTON_RET2], false);

                UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER.LINKER_DIALOG_TITLE], GameTextUtil.GetText("ACHIEVEMENT_DIALOG_ACQUIRED_TITLE"));
                UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER.LINKER_DIALOG_COMMENT], GameTextUtil.GetText("ACHIEVEMENT_DIALOG_ACQUIRED_MSG"));

                break;
            }
        }

        // Clears any request id left over, so that a dialog shown again starts with no pending
        // packet.
        m_PacketUniqueID = 0U;

        // ダイアログ

        if (achievement_result.present_ids == null ||
            achievement_result.present_ids.Length <= 0)
        {
            // An empty or missing present list only logs an error, and the mission, reward and
            // icon stay unchanged.
            Debug.LogError("AchievementMaster.present_ids None!");
        }
        else
        {
            // Only the first present id is displayed. If that id has no present entry, even the
            // mission text is left unset.
            MasterDataPresent present_result = MasterDataUtil.GetPresentParamFromID(achievement_result.present_ids[0]);
            if (present_result != null)
            {
                UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER.LINKER_DIALOG_MISSION], achievement_result.draw_msg);

                // バナー
                string bonus = string.Empty;
                // present_type picks the reward text. Most types format present_param1 into their
                // own text key, and types 3 and 5 share the tip text. Type 7 formats the character
                // name for that id instead. Types 0, 6 and any value not listed leave the text
                // empty.
                switch (present_result.present_type)
                {
                    case 0:
                    {
                        break;
                    }
                    case 1:
                    {
                        bonus = String.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_COIN"), present_result.present_param1);
                        break;
                    }
                    case 2:
                    {
                        bonus = String.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_FP"), present_result.present_param1);
                        break;
                    }
                    case 3:
                    {
                        bonus = String.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_TIP"), present_result.present_param1);
                        break;
                    }
                    case 5:
                    {
                        bonus = String.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_TIP"), present_result.present_param1);
                        break;
                    }
                    case 6:
                    {
                        bonus = String.Empty;
                        break;
                    }
                    case 7:
                    {
                        bonus = String.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_UNIT"), MasterDataUtil.GetCharaNameFromID((uint)present_result.present_param1));
                        break;
                    }
                    case 8:
                    {
                        bonus = String.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_TICKET"), present_result.present_param1);
                        break;
                    }
                    case 9:
                    {
                        bonus = String.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_PARTY_PRESET"), present_result.present_param1);
                        break;
                    }
                }

                UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER.LINKER_DIALOG_MESSAGE], bonus);

                // The icon defaults to zenvitia_icon in the main menu atlas, and types 6 and 9
                // share divine1. Type 7 replaces both the atlas and the sprite with the icon of
                // the character whose id is present_param1.
                string sprite_icon = "zenvitia_icon";
                UIAtlas atlas_icon = Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlas;
                switch (present_result.present_type)
                {
                    case 0: { sprite_icon = "zenvitia_icon"; break; }
                    case 1: { sprite_icon = "coin_icon"; break; }
                    case 2: { sprite_icon = "friend_point_icon"; break; }
                    case 3: { sprite_icon = "tip_icon"; break; }
                    case 5: { sprite_icon = "tip_icon"; break; }
                    case 6: { sprite_icon = "divine1"; break; }
                    case 8: { sprite_icon = "casino_ticket"; break; }
                    case 9: { sprite_icon = "divine1"; break; }
                    case 7:
                        {
                            MasterDataParamChara chara_param = MasterDataUtil.GetCharaParamFromID((uint)present_result.present_param1);
                            atlas_icon = ResidentResourceUtil.GetCharaIconAtlas(chara_param.fix_id, false);
                            sprite_icon = ResidentResourceUtil.GetCharaIconSpriteName(chara_param.fix_id);
                            break;
                        }
                }

                // The atlas and sprite chosen above are applied together in one call, so type 7
                // gets the character atlas rather than the main menu atlas.
                UnityUtil.SetUIAtlasSprite(m_LinkerObject[(int)LINKER.LINKER_DIALOG_PRESENT_ICON], atlas_icon, sprite_icon);
            }
        }

        return;
    }
    #endregion
}
