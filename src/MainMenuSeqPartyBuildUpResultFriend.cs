/*
 * Shows the result screen for the friend who helped in a party build-up, and lets the player send
 * that friend a request or move on. Start resolves the screen's child nodes into the
 * m_LinkerObject slots. PageSwitchSetting fills them from MainMenuParam.m_BlendBuildUpFriend each
 * time the page becomes active. Update then checks, in order, an open dialog, a pending request
 * packet and finally touches. m_Dialog and m_PacketUniqueID are the shared state that keeps those
 * three stages apart. The Yes-success, No and Chk paths each leave through the same
 * tutorial-or-achievement branch toward SEQ_PARTY_BUILDUP2.
 */
using System;
using UnityEngine;

public class MainMenuSeqPartyBuildUpResultFriend : MainMenuSeq
{
    /// <summary>
    /// Each LINKER_ constant is a slot index into m_LinkerObject. LINKER_MAX is 12, matching the
    /// literal array size, so a new slot needs both values raised.
    /// </summary>
    private const int LINKER_BUTTON_YES = 0;
    private const int LINKER_BUTTON_NO = 1;
    private const int LINKER_BUTTON_CHK = 2;
    private const int LINKER_FRIEND_NAME = 3;
    private const int LINKER_FRIEND_RANK = 4;
    private const int LINKER_FRIEND_ID = 5;
    private const int LINKER_FRIEND_ICON = 6;
    private const int LINKER_FRIEND_LAST_PLAY = 7;
    private const int LINKER_FRIEND_PLUS = 8;
    private const int LINKER_GROUP_FRIEND_NEW = 9;
    private const int LINKER_GROUP_FRIEND_HAS_BEEN = 10;
    private const int LINKER_FP_MSG = 11;
    private const int LINKER_MAX = 12;

    private MainMenuPartsCharaIcon m_CharaIconParts;

    private GameObject[] m_LinkerObject = new GameObject[12];
    /// <summary>
    /// Zero means no request is in flight. While it is non-zero, Update polls the packet every
    /// frame and never reaches the touch handling, so Yes cannot be sent twice.
    /// </summary>
    private uint m_PacketUniqueID;
    /// <summary>
    /// While set, Update returns right after checking it, so no packet result or button touch is
    /// handled until the dialog finishes.
    /// </summary>
    private Dialog m_Dialog;

    public MainMenuSeqPartyBuildUpResultFriend()
    {
    }

    protected override void Start()
    {
        base.Start();

        // The two group nodes must be resolved before the buttons, because ButtonYes and ButtonNo
        // are searched under GroupFriendNew and ButtonChk under GroupFriendHasBeen.
        m_LinkerObject[LINKER_GROUP_FRIEND_NEW] = UnityUtil.GetChildNode(base.gameObject, "GroupFriendNew");
        m_LinkerObject[LINKER_GROUP_FRIEND_HAS_BEEN] = UnityUtil.GetChildNode(base.gameObject, "GroupFriendHasBeen");
        m_LinkerObject[LINKER_BUTTON_YES] = UnityUtil.GetChildNode(m_LinkerObject[LINKER_GROUP_FRIEND_NEW], "ButtonYes");
        m_LinkerObject[LINKER_BUTTON_NO] = UnityUtil.GetChildNode(m_LinkerObject[LINKER_GROUP_FRIEND_NEW], "ButtonNo");
        m_LinkerObject[LINKER_BUTTON_CHK] = UnityUtil.GetChildNode(m_LinkerObject[LINKER_GROUP_FRIEND_HAS_BEEN], "ButtonChk");
        m_LinkerObject[LINKER_FRIEND_NAME] = UnityUtil.GetChildNode(base.gameObject, "ValueName");
        m_LinkerObject[LINKER_FRIEND_RANK] = UnityUtil.GetChildNode(base.gameObject, "ValueRank");
        m_LinkerObject[LINKER_FRIEND_ID] = UnityUtil.GetChildNode(base.gameObject, "ValueID");
        m_LinkerObject[LINKER_FRIEND_ICON] = UnityUtil.GetChildNode(base.gameObject, "CharaIconRoot");
        m_LinkerObject[LINKER_FRIEND_LAST_PLAY] = UnityUtil.GetChildNode(base.gameObject, "ValuePlayTime");
        m_LinkerObject[LINKER_FRIEND_PLUS] = UnityUtil.GetChildNode(base.gameObject, "GroupUnitPlus", "ElemValue");
        m_LinkerObject[LINKER_FP_MSG] = UnityUtil.GetChildNode(base.gameObject, "FriendPointGetMsg");

        // The icon component is added at runtime on the icon root, and only when that root exists.
        if (m_LinkerObject[LINKER_FRIEND_ICON] != null)
        {
            m_CharaIconParts = m_LinkerObject[LINKER_FRIEND_ICON].AddComponent<MainMenuPartsCharaIcon>();
            m_CharaIconParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_105;
        }

        m_ResumePatchUpdateRequest = false;
    }

    public void Update()
    {
        // When PageSwitchUpdate returns false, this frame does nothing at all, including dialog
        // and packet handling.
        if (!PageSwitchUpdate())
        {
            return;
        }

        if (m_Dialog != null)
        {
            // Once the dialog records any pushed button, the reference is dropped and normal
            // handling resumes on the next frame.
            if (m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
            {
                m_Dialog = null;
            }
            else
            {
                // Backボタンが押された.
                if (Input2DManager.Instance.m_BackButonInputTrigger == true)
                {
                    // 閉じる.
                    m_Dialog.Close();
                    m_Dialog = null;
                }
            }

            // Returning here stops a touch in the same frame from reaching the buttons underneath
            // the dialog.
            return;
        }

        // The same packet ID is polled frame after frame until CheckPacketFinish reports
        // completion.
        if (m_PacketUniqueID != 0)
        {
            // 結果待ち.
            if (ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false) return;

            // 結果取得.
            PacketDataResult packetResultData = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
            // A missing result gets the generic error. Each known friend-request failure code
            // below gets its own title and message key.
            if (packetResultData == null)
            {
                m_Dialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
            }
            else if (packetResultData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SEARCH_NONE ||
                     packetResultData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_USER_NONE)
            {
                m_Dialog = DialogManager.Open1B("FRIEND_SEARCH_ERR_NO_USER_TITLE", "FRIEND_SEARCH_ERR_NO_USER", "BTN_OK", true, true);
            }
            else if (packetResultData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_ME)
            {
                m_Dialog = DialogManager.Open1B("FRIEND_SEARCH_ERR_SELF_TITLE", "FRIEND_SEARCH_ERR_SELF", "BTN_OK", true, true);
            }
            else if (packetResultData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_FULL_ME)
            {
                m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_FULL_ME_TITLE", "ERROR_FRIEND_REQ_FULL_ME", "BTN_OK", true, true);
            }
            else if (packetResultData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_FULL_HIM)
            {
                m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_FULL_HIM_TITLE", "ERROR_FRIEND_REQ_FULL_HIM", "BTN_OK", true, true);
            }
            else if (packetResultData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_FRIEND)
            {
                m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_ALREADY_TITLE", "ERROR_FRIEND_REQ_ALREADY", "BTN_OK", true, true);
            }
            else if (packetResultData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_RECEIVED)
            {
                m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_RECEIVED_TITLE", "ERROR_FRIEND_REQ_RECEIVED", "BTN_OK", true, true);
            }
            else if (packetResultData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE ||
                     packetResultData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE2)
            {
                m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_WAITING_TITLE", "ERROR_FRIEND_REQ_WAITING", "BTN_OK", true, true);
            }
            else if (packetResultData.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
            {
                m_Dialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
            }

            // m_Dialog can only be non-null here if one of the branches above set it this frame,
            // since an earlier dialog would have returned already. Clearing the ID brings back the
            // touch branch, so the player can press Yes again after the error.
            if (m_Dialog != null)
            {
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueID = 0;
                return;
            }

            // フレンドリクエストのフレンド一覧再録.
            if (ServerDataParam.m_RecvPacketFriendRequest != null &&
                ServerDataParam.m_RecvPacketFriendRequest.result != null)
            {
                // The stored friend list is replaced by one built from the friend field of the
                // request response.
                Singleton<UserDataAdmin>.Instance.m_StructFriendList =
                    UserDataAdmin.FriendListClipNotExist(ServerDataParam.m_RecvPacketFriendRequest.result.friend);
            }
            // The cached response is cleared even when it had no result, so a later screen cannot
            // reuse it.
            ServerDataParam.m_RecvPacketFriendRequest = null;


            // 待機終了.
            m_PacketUniqueID = 0;

            // While the tutorial is unfinished, the game goes straight to SEQ_PARTY_BUILDUP2.
            // Otherwise the achievement-clear page is shown first, with SEQ_PARTY_BUILDUP2 stored
            // as the page to continue to. No and Chk use the same branch.
            if (Singleton<TutorialManager>.Instance != null &&
                Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
            {
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2, false, false);
            }
            else
            {
                // 次ページをセットしてAC開始.
                MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_PARTY_BUILDUP2;
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
            }
            SoundUtil.PlaySE(SEID.SE_MENU_OK2);
        }
        else
        {
            // Touch Switch.
            if (Input2DManager.Instance != null)
            {
                // Only a touch that triggered this frame on a specific object is handled. The
                // three button checks compare that object against the cached button nodes.
                if (Input2DManager.Instance.m_TouchObjectTriger != null &&
                    Input2DManager.Instance.m_TouchInputTriger)
                {
                    // Yes sends a one-element ID array holding the helper's user_id. The returned
                    // ID moves Update into polling from the next frame onward.
                    if (Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_BUTTON_YES])
                    {
                        // リクエスト送信.
                        uint[] wUserID = new uint[1];
                        wUserID[0] = MainMenuParam.m_BlendBuildUpFriend.user_id;
                        m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_FriendRequest(wUserID);
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    }

                    // No leaves without sending anything and plays the return sound instead of the
                    // OK sound.
                    if (Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_BUTTON_NO])
                    {
                        if (Singleton<TutorialManager>.Instance != null &&
                            Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
                        {
                            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2, false, false);
                        }
                        else
                        {
                            // 次ページをセットしてAC開始.
                            MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_PARTY_BUILDUP2;
                            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
                        }
                        SoundUtil.PlaySE(SEID.SE_MENU_RET);
                    }

                    // Chk belongs to the already-friend group, so it only continues onward.
                    if (Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_BUTTON_CHK])
                    {
                        if (Singleton<TutorialManager>.Instance != null &&
                            Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
                        {
                            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2, false, false);
                        }
                        else
                        {
                            // 次ページをセットしてAC開始.
                            MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_PARTY_BUILDUP2;
                            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
                        }
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The base setting runs first. Labels are only refilled when the page is being activated, not
    /// when it is being hidden.
    /// </summary>
    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
        base.PageSwitchSetting(bActive, bBack);
        if (!bActive)
        {
            return;
        }

        // Without helper data the screen cannot be filled. An error dialog is opened and a page
        // switch is requested. This dialog is not stored in m_Dialog, so Update does not wait for
        // it.
        if (MainMenuParam.m_BlendBuildUpFriend == null)
        {
            Debug.LogError("Quest Friend None!");

            DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);

            // 遷移.
            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
            SoundUtil.PlaySE(SEID.SE_MENU_OK);
            return;
        }

        MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_LEVELUP,
                                                GameTextUtil.GetText("CAPTION_SUB_MSG_UNIT_LEVELUP_RT"));

        bool bNewFriend = false;
        // Only FRIEND_STATE_SUCCESS sets the flag. The other listed states, and any value not
        // listed, leave it false. For example, FRIEND_STATE_WAIT_HIM still shows the Yes/No
        // request group.
        switch (MainMenuParam.m_BlendBuildUpFriend.friend_state)
        {
            case (int)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_SUCCESS:
                bNewFriend = true;
                break;
            case (int)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_WAIT_HIM:
                bNewFriend = false;
                break;
            case (int)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_WAIT_ME:
                bNewFriend = false;
                break;
            case (int)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_UNRELATED:
                bNewFriend = false;
                break;
            case (int)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM:
                bNewFriend = false;
                break;
        }
        // false shows the request group with Yes/No and the apply message. true shows the
        // already-friend group with Chk and the applied message.
        if (bNewFriend == false)
        {
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_GROUP_FRIEND_NEW], true);
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_GROUP_FRIEND_HAS_BEEN], false);
            MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_RESULT_FRIEND_APPLY"));
        }
        else
        {
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_GROUP_FRIEND_NEW], false);
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_GROUP_FRIEND_HAS_BEEN], true);
            MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_RESULT_FRIEND_APPLIED"));
        }

        // フレンド.
        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_FRIEND_NAME], MainMenuParam.m_BlendBuildUpFriend.user_name);
        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_FRIEND_RANK], MainMenuParam.m_BlendBuildUpFriend.user_rank);
        // リーダーユニットアイコン.
        MasterDataParamChara wCharaParam = MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_BlendBuildUpFriend.unit.id);
        if (wCharaParam != null)
        {
            // The plus value is the sum of the two bonus stats. For example, add_hp 3 plus add_pow
            // 2 passes 5 to the icon with the unit's level. The icon is only set when the chara
            // master data is found.
            uint wPlus = MainMenuParam.m_BlendBuildUpFriend.unit.add_hp + MainMenuParam.m_BlendBuildUpFriend.unit.add_pow;
            uint wLevel = MainMenuParam.m_BlendBuildUpFriend.unit.level;
            m_CharaIconParts.SetObjectIconAndLevel(wCharaParam, wLevel, wPlus);
        }
        // 最後に遊んだ時.
        DateTime wLastDateTime = TimeUtil.ConvertServerTimeToLocalTime(MainMenuParam.m_BlendBuildUpFriend.last_play);
        // The elapsed time runs from the friend's last play, converted from server to local time,
        // up to the current time held by TimeManager.
        DateTime wNowTime = Singleton<TimeManager>.Instance.m_TimeNow;
        TimeSpan wSpan = wNowTime - wLastDateTime;
        string wMsg = string.Empty;
        // Each unit is truncated by the int cast, and the largest unit that reaches one wins. 1.2
        // days shows 1 day, 3 h 40 min shows 3 hours, and 45 seconds shows 1 minute through the
        // last branch. A negative span, with last play after now, also ends in that 1-minute
        // fallback.
        if ((int)wSpan.TotalDays > 0)
        {
            wMsg = string.Format(GameTextUtil.GetText("LAST_PLAY_DAY"), (int)wSpan.TotalDays);
        }
        else if ((int)wSpan.TotalHours > 0)
        {
            wMsg = string.Format(GameTextUtil.GetText("LAST_PLAY_HOUR"), (int)wSpan.TotalHours);
        }
        else if ((int)wSpan.TotalMinutes > 0)
        {
            wMsg = string.Format(GameTextUtil.GetText("LAST_PLAY_MINUTE"), (int)wSpan.TotalMinutes);
        }
        else
        {
            wMsg = string.Format(GameTextUtil.GetText("LAST_PLAY_MINUTE"), 1);
        }
        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_FRIEND_LAST_PLAY], wMsg);
        // SHOW: PLUS.
        if (MainMenuParam.m_BlendBuildUpFriend.unit.add_hp + MainMenuParam.m_BlendBuildUpFriend.unit.add_pow > 0)
        {
            // The two values are unsigned, so the sum is never negative. A sum of 5 shows "+5",
            // and a sum of 0 shows a single space instead.
            UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_FRIEND_PLUS],
                "+" + (MainMenuParam.m_BlendBuildUpFriend.unit.add_hp + MainMenuParam.m_BlendBuildUpFriend.unit.add_pow));
        }
        else
        {
            UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_FRIEND_PLUS],
                " ");
        }
        // ファレンドID.
        string wDrawID = UnityUtil.CreateDrawUserID(MainMenuParam.m_BlendBuildUpFriend.user_id);
        // The raw user_id is shown only after formatting by CreateDrawUserID.
        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_FRIEND_ID], wDrawID);

        // FP: 指定が無ければ「おめでとう」、指定がある場合は、値表示.
        if (MainMenuParam.m_BlendBuildUpPrevGetFP > 0)
        {
            // The gain comes from MainMenuParam, while the total comes from the player data as it
            // stands when the page activates. Both fill the two placeholders of the text.
            uint wGetFP = MainMenuParam.m_BlendBuildUpPrevGetFP;
            uint wHavePoint = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt;
            string wMsg2 = string.Format(GameTextUtil.GetText("RESULT_FRIEND_PT_GET"), wGetFP, wHavePoint);
            UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_FP_MSG], wMsg2);
        }
        else
        {
            // With no gain recorded, which includes a gain of 0, only the current total is filled
            // into the "nothing gained" text.
            uint wHavePoint = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt;
            string wMsg2 = string.Format(GameTextUtil.GetText("RESULT_FRIEND_PT_NOTHING"), wHavePoint);
            UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_FP_MSG], wMsg2);
        }
    }
}
