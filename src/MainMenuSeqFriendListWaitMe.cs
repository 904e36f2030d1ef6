/*
 * Drives the friend-list screen for the "waiting for me" list, built from the player's cached
 * friend array. Each time the page opens fresh, PageSwitchSetting rebuilds one icon per qualifying
 * friend, applies the saved sort and filter, and shows the pending count. After that, Update
 * handles one input per frame in priority order: open dialogs, a pending refuse-all request,
 * back-to-title, refuse-all, sort, filter, icon taps and page buttons. The two sort methods
 * reorder m_FriendList and save the choice, and SetupCurrentList puts the current 100-entry page
 * under the grid. Icons, page state and the filtered subset live in fields that all these methods
 * share.
 */
using UnityEngine;

/// <summary>
/// フレンド一覧.
/// </summary>
public class MainMenuSeqFriendListWaitMe : MainMenuSeq
{
    /// <summary>
    /// Indexes into m_ObjectLinker, filled by child-name lookups in Start. LINKER_MAX (7) sizes
    /// that array; m_FilterInfoList also starts at this size but Start replaces it.
    /// </summary>
    private const int LINKER_BUTTON_SORT_FRIEND = 0;
    private const int LINKER_BUTTON_DELETE = 1;
    private const int LINKER_BUTTON_FILTER = 2;
    private const int LINKER_BUTTON_PAGE_BACK = 3;
    private const int LINKER_BUTTON_PAGE_NEXT = 4;
    private const int LINKER_LABEL_GROUP_RATE = 5;
    private const int LINKER_LIST_EMPTY = 6;
    private const int LINKER_MAX = 7;

    /// <summary>
    /// Draggable panel whose grid child holds the icons of the current page. m_DragNGUIDragPanelChk
    /// reports whether the panel moved, so a drag is not taken as a tap.
    /// </summary>
    private GameObject m_DragNGUIDragPanelObj = null;
    private DraggablePanelMoveCheck m_DragNGUIDragPanelChk = null;
    private GameObject m_DragNGUIGridObj = null;
    /// <summary>
    /// Id of the pending refuse-all request. Zero means none is in flight; any other value makes
    /// Update poll that request each frame until it finishes.
    /// </summary>
    private uint m_PacketUniqueIDRefusal = 0;
    /// <summary>
    /// m_DeleteChkDialog is the yes/no refuse-all confirmation. m_Dialog is the one-button error
    /// dialog shown when that request fails. While either is set, Update returns early.
    /// </summary>
    private Dialog m_DeleteChkDialog = null;
    private Dialog m_Dialog = null;

    /// <summary>
    /// Scene objects looked up by the LINKER_* indexes; the touch handling in Update compares the
    /// released object against these.
    /// </summary>
    private GameObject[] m_ObjectLinker = new GameObject[LINKER_MAX];
    private MainMenuUtil.FilterSelectInfo[] m_FilterInfoList = new MainMenuUtil.FilterSelectInfo[LINKER_MAX];

    /// <summary>
    /// Arrow objects inside the page buttons, passed by ref to GetListPageMaxNo each time the page
    /// count is recomputed.
    /// </summary>
    private GameObject m_FriendObjPrev = null;
    private GameObject m_FriendObjNext = null;
    /// <summary>
    /// m_ListNum is the page count from the last GetListPageMaxNo call. m_ListCurrent is the
    /// zero-based page shown, kept in range by SetupCurrentList.
    /// </summary>
    private int m_ListNum = 0;
    private int m_ListCurrent = 0;

    /// <summary>
    /// One entry per listed friend, owning its instantiated icon. Sort and filter reorder or
    /// replace this list; the icons are destroyed only when the page is rebuilt.
    /// </summary>
    private TemplateList<SortParamFriend> m_FriendList = new TemplateList<SortParamFriend>();
    /// <summary>
    /// Entries that matched the last simple filter, filled by SortTypeChangeFriendFilter.
    /// SetupCurrentList uses its count as the list size in filter mode.
    /// </summary>
    private TemplateList<SortParamFriend> m_FriendFilterList = new TemplateList<SortParamFriend>();

    ////////////////////////////////////////////////////////////
    //
    // function.
    //
    ////////////////////////////////////////////////////////////
    // *********************************************************
    //! @brief 初期化.
    // *********************************************************
    protected override void Start()
    {
        // Base setup runs first; the rest only looks up child objects and attaches a component.
        base.Start();

        m_ObjectLinker[LINKER_BUTTON_SORT_FRIEND] = UnityUtil.GetChildNode(this.gameObject, "ListSort");
        m_ObjectLinker[LINKER_BUTTON_DELETE] = UnityUtil.GetChildNode(this.gameObject, "SwitchButtonAllNo");
        m_ObjectLinker[LINKER_BUTTON_FILTER] = UnityUtil.GetChildNode(this.gameObject, "ListFilterBtn");
        m_ObjectLinker[LINKER_BUTTON_PAGE_BACK] = UnityUtil.GetChildNode(this.gameObject, "BackPage");
        m_ObjectLinker[LINKER_BUTTON_PAGE_NEXT] = UnityUtil.GetChildNode(this.gameObject, "NextPage");
        m_ObjectLinker[LINKER_LABEL_GROUP_RATE] = UnityUtil.GetChildNode(this.gameObject, "PageNumMsg");
        m_ObjectLinker[LINKER_LIST_EMPTY] = UnityUtil.GetChildNode(this.gameObject, "ListEmptyLabel");
        // Both arrows are found under the page buttons, so the lookups above must run first.
        m_FriendObjPrev = UnityUtil.GetChildNode(m_ObjectLinker[LINKER_BUTTON_PAGE_BACK], "SwitchArrow");
        m_FriendObjNext = UnityUtil.GetChildNode(m_ObjectLinker[LINKER_BUTTON_PAGE_NEXT], "SwitchArrow");

        // Builds the filter button entries from the filter button object. This replaces the
        // placeholder array made at construction.
        m_FilterInfoList = MainMenuUtil.SetFilterElementsInfoList(m_ObjectLinker[LINKER_BUTTON_FILTER]);

        m_DragNGUIDragPanelObj = UnityUtil.GetChildNode(this.gameObject, "UIDraggablePanel");
        m_DragNGUIGridObj = UnityUtil.GetChildNode(m_DragNGUIDragPanelObj, "UIGrid");
        // The move checker is added only when the panel exists. Without it, Update skips all icon
        // tap and long-press handling.
        if (m_DragNGUIDragPanelObj != null)
        {
            m_DragNGUIDragPanelChk = m_DragNGUIDragPanelObj.AddComponent<DraggablePanelMoveCheck>();
        }
    }

    // *********************************************************
    //! @brief 更新.
    // *********************************************************
    public void Update()
    {
        // Nothing runs until the base page switch reports that it is ready.
        if (!PageSwitchUpdate())
        {
            return;
        }

        // 各更新開始.
        if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_FRIEND_CONSENT))
        {
            return;
        }
        // While the friend consent dialog or the sort dialog is open, this screen takes no input
        // of its own.
        if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SORT_UNIT_AREA))
        {
            return;
        }

        // The error dialog is released once any button is pressed. The back button closes it
        // instead. Either way the frame ends here, so nothing below runs while it is up.
        if(m_Dialog != null){
            if (m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
            {
                m_Dialog = null;
            }else if (Input2DManager.Instance.m_BackButonInputTrigger == true)
            {
                m_Dialog.Close();
                m_Dialog = null;
            }
            return;
        }

        // フレンド拒否.
        if (0 != m_PacketUniqueIDRefusal)
        {
            // The request is still in flight, so wait for the next frame.
            if (false == ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueIDRefusal))
            {
                return;
            }

            // 成功とかなら先に戻る.
            PacketDataResult pData = ServerDataUtilSend.GetPacketResult(m_PacketUniqueIDRefusal);
            // A missing result, a no-such-user code or any other non-success code each opens a
            // one-button error dialog. A success result opens none and falls through.
            if(null == pData){
                m_Dialog = DialogManager.Open1B(
                    "ERROR_MSG_WIDEUSE_TITLE",
                    "ERROR_MSG_WIDEUSE",
                    "BTN_OK",
                    true,
                    true);
            }else if (ServerDataDefine.API_CODE.API_CODE_FRIEND_SEARCH_NONE == pData.m_PacketCode ||
                pData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_USER_NONE)
            {
                m_Dialog = DialogManager.Open1B(
                    "FRIEND_SEARCH_ERR_NO_USER_TITLE",
                    "FRIEND_SEARCH_ERR_NO_USER",
                    "BTN_OK",
                    true,
                    true);
            }
            else if (pData.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
            {
                m_Dialog = DialogManager.Open1B(
                    "ERROR_MSG_WIDEUSE_TITLE",
                    "ERROR_MSG_WIDEUSE",
                    "BTN_OK",
                    true,
                    true);
            }
            // The dialog is set only in the error branches. It stops the request and skips the
            // list update, and the m_Dialog check at the top then handles the dialog on later
            // frames.
            if(m_Dialog != null){
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                m_PacketUniqueIDRefusal = 0;
                return;
            }

            // レスポンスデータをもとにユーザー情報を補正.
            if (ServerDataParam.m_RecvPacketFriendRefusal != null &&
                ServerDataParam.m_RecvPacketFriendRefusal.result != null)
            {
                // On success, the cached friend array is replaced by FriendListClipNotExist
                // applied to the friend data returned in the response.
                Singleton<UserDataAdmin>.Instance.m_StructFriendList
                    = UserDataAdmin.FriendListClipNotExist(ServerDataParam.m_RecvPacketFriendRefusal.result.friend);
            }

            // The received packet and the request id are both cleared, so this branch does not run
            // again on the next frame.
            ServerDataParam.m_RecvPacketFriendRefusal = null;
            m_PacketUniqueIDRefusal = 0;

            // The NG sound below is also played on this success path.
            Singleton<MainMenuDialogManager>.Instance.DialogEnd();

            // SE.
            SoundUtil.PlaySE(SEID.SE_MENU_NG);

            // 次のシーケンスへ。.
            if (Singleton<TutorialManager>.Instance != null &&
                false == Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
            {
                // During an unfinished tutorial, the screen asks to switch to this same sequence
                // so it is rebuilt from the trimmed list. Otherwise it goes to the
                // achievement-clear sequence, with this sequence stored as the page to return to.
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME, false);
            }
            else
            {
                MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME;
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false);
            }

            return;
        }

        // While the confirmation is open, each frame only checks for a button press, then returns.
        if (m_DeleteChkDialog != null)
        {
            if (m_DeleteChkDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
            {
                // 全拒否押したね.
                if (m_DeleteChkDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
                {
                    // User ids are collected from every entry of m_FriendList, not only the
                    // current page. Entries without friend data are skipped. In filter mode the
                    // list still holds every friend, so all of them are included.
                    TemplateList<uint> idBuf = new TemplateList<uint>();
                    for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
                    {
                        if (m_FriendList[i] == null || null == m_FriendList[i].m_FriendStruct)
                        {
                            continue;
                        }

                        idBuf.Add(m_FriendList[i].m_FriendStruct.user_id);
                    }

                    // 通信.
                    if (idBuf.m_BufferSize > 0)
                    {
                        // The request id is stored so the refusal branch above polls it. If no ids
                        // were collected, nothing is sent and no request is pending.
                        m_PacketUniqueIDRefusal = ServerDataUtilSend.SendPacketAPI_FriendRefusal(idBuf.ToArray());
                    }
                    else
                    {
                        // フレンドいないけど.
                    }
                }

                // Any button clears the dialog. Only the first button ("BTN_HAI") sends a request.
                m_DeleteChkDialog = null;
            }

            return;
        }

        // The common back-to-title handling is tried only when no menu dialog is flagged and the
        // tutorial is absent or finished.
        if (false == MainMenuParam.m_IsDialog)
        {
            if (null == Singleton<TutorialManager>.Instance || Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
            {
                if (BackToTitleCommon())
                {
                    return;
                }
            }
        }

        // 全拒否.
        if (null != Input2DManager.Instance.m_TouchObjectRelease &&
            Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_DELETE] &&
            Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
        {
            // The refuse-all button does not send anything directly. It opens a yes/no
            // confirmation that the m_DeleteChkDialog branch resolves on later frames.
            MultiDialogStatus dialogData = new MultiDialogStatus();
            dialogData.SetParamDialog2B(
                GameTextUtil.GetText("FRIEND_DIALOG_REFUSAL"),
                GameTextUtil.GetText("FRIEND_DIALOG_REFUSAL_DETAIL"),
                "BTN_HAI",
                "BTN_IIE",
                true);
            // The back key acts as the second button ("BTN_IIE"), so backing out never refuses
            // anyone.
            dialogData.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_02;
            dialogData.backkey_se = SEID.SE_MENU_RET;
            m_DeleteChkDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(dialogData);

            SoundUtil.PlaySE(SEID.SE_MENU_OK);

            return;
        }
        else if (null != Input2DManager.Instance.m_TouchObjectRelease &&
            Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true &&
            Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_SORT_FRIEND])
        {
            // The sort dialog lists these ten options, filter first. The saved sort type is mapped
            // onto them to preselect the current choice.
            MainMenuParam.m_DialogSelectSortType = new MAINMENU_SORT_SEQ[]{
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_WAIT_ME,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LOGIN_TIME,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RANK,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ELEMENT,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_KIND,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ATTACK,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_HP,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LEVEL,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RARE,
            };

            // GetSelectNowSortType receives the option list and the saved sort type, and its
            // result becomes the dialog's current selection.
            MainMenuParam.m_DialogNowSortType =
                MainMenuUtil.GetSelectNowSortType(
                MainMenuParam.m_DialogSelectSortType,
                Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeFriendWaitMe());

            // This flag makes the back-to-title check above skip while the sort dialog is flagged.
            MainMenuParam.m_IsDialog = true;
            Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SORT_UNIT_AREA);

            SoundUtil.PlaySE(SEID.SE_MENU_OK);

            return;
        }
        else if (MainMenuParam.m_ReqestSort)
        {
            // A pending sort request is applied using the type entered in the dialog.
            // SortTypeChangeFriend clears m_ReqestSort, so this runs only once per request.
            SortTypeChangeFriend(MainMenuParam.m_DialogEnterSortType, false);
        }

        // フィルター切り替え.
        if (null != Input2DManager.Instance.m_TouchObjectRelease &&
            Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true &&
            (null == Singleton<TutorialManager>.Instance || Singleton<TutorialManager>.Instance.TutorialChkAllFinish()))
        {
            // Only a released tap on one of the filter buttons counts, and only outside the
            // tutorial. The first match switches the icons, re-sorts and ends the frame.
            for (int i = 0; i < m_FilterInfoList.Length; i++)
            {
                if (Input2DManager.Instance.m_TouchObjectRelease == m_FilterInfoList[i].m_Obj)
                {
                    MainMenuUtil.SwitchFilterIcon(m_FilterInfoList[i].m_ObjNo, ref m_FilterInfoList);

                    // An entry with m_ObjNo -1 leads to the full re-sort without filtering. Any
                    // other entry takes the split filter sort. Both use the saved sort type.
                    if (m_FilterInfoList[i].m_ObjNo == -1)
                    {
                        SortTypeChangeFriend(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeFriendWaitMe(), false);
                    }
                    else
                    {
                        SortTypeChangeFriendFilter(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeFriendWaitMe(), false);
                    }
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);

                    return;
                }
            }
        }

        // ドラッグ中に選んでたら飛ばない.
        if (m_DragNGUIDragPanelChk != null &&
            false == m_DragNGUIDragPanelChk.m_DraggablePanelMoved)
        {
            // A long press takes priority over a tap. A long press on a friend's icon opens that
            // friend's unit in the character detail screen.
            if (null != Input2DManager.Instance.m_LongPressObject)
            {
                for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
                {
                    if (m_FriendList[i] == null || null == m_FriendList[i].m_UnitObject ||
                        m_FriendList[i].m_UnitObject != Input2DManager.Instance.m_LongPressObject ||
                        null == m_FriendList[i].m_FriendStruct)
                    {
                        continue;
                    }

                    // The friend's unit and link-unit stats are copied into the detail parameters
                    // before the switch request, since the detail sequence reads them from
                    // MainMenuParam.
                    MainMenuParam.m_CharaDetailCharaLevel = m_FriendList[i].m_FriendStruct.unit.level;
                    MainMenuParam.m_CharaDetailCharaID = m_FriendList[i].m_FriendStruct.unit.id;
                    MainMenuParam.m_CharaDetailCharaExp = m_FriendList[i].m_FriendStruct.unit.exp;
                    MainMenuParam.m_CharaDetailCharaAddPow = m_FriendList[i].m_FriendStruct.unit.add_pow;
                    MainMenuParam.m_CharaDetailCharaAddHP = m_FriendList[i].m_FriendStruct.unit.add_hp;
                    MainMenuParam.m_CharaDetailCharaLBSkillLV = m_FriendList[i].m_FriendStruct.unit.limitbreak_lv;
                    MainMenuParam.m_CharaDetailCharaLinkTYPE = m_FriendList[i].m_FriendStruct.unit_link.link_info;
                    MainMenuParam.m_CharaDetailCharaLinkID = m_FriendList[i].m_FriendStruct.unit_link.id;
                    MainMenuParam.m_CharaDetailCharaLinkLv = m_FriendList[i].m_FriendStruct.unit_link.level;
                    MainMenuParam.m_CharaDetailCharaLinkAddPow = m_FriendList[i].m_FriendStruct.unit_link.add_pow;
                    MainMenuParam.m_CharaDetailCharaLinkAddHP = m_FriendList[i].m_FriendStruct.unit_link.add_hp;
                    MainMenuParam.m_CharaDetailCharaLinkPoint = m_FriendList[i].m_FriendStruct.unit.link_point;
                    // Marks this sequence as the one the detail screen returns to.
                    MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME;
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false);
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);

                    return;
                }
            }
            else if (null != Input2DManager.Instance.m_TouchObjectRelease &&
                Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
            {
                // A released tap on a friend's icon opens the consent dialog for that friend. The
                // early return at the top of Update then blocks input until that dialog closes.
                for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
                {
                    if (null == m_FriendList[i] || null == m_FriendList[i].m_UnitObject ||
                        m_FriendList[i].m_UnitObject != Input2DManager.Instance.m_TouchObjectRelease ||
                        null == m_FriendList[i].m_FriendStruct)
                    {
                        continue;
                    }

                    MainMenuParam.m_DialogFriendConsent = m_FriendList[i].m_FriendStruct;
                    Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_FRIEND_CONSENT);
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);

                    return;
                }
            }
        }

        // Page buttons are checked last, only when no earlier input ended the frame.
        ChangeAchievementList();

        // 各更新終了.
    }

    /// <summary>
    /// Runs when the page is switched in or out. A fresh entry rebuilds the whole list; a return
    /// from another page only restores the filter icons and the empty label.
    /// </summary>
    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
        base.PageSwitchSetting(bActive, bBack);

        // 透過無しでの設定はここまで.
        if (!bActive)
        {
            return;
        }
        // 下メッセージ.
        MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_FRIEND_LIST_WAIT_ME"));
        MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_FRIENDS, GameTextUtil.GetText("CAPTION_SUB_MSG_FRIEND_WAITME"));

        // 戻ってきた.
        if (bBack)
        {
            // フィルター状態をセット.
            MainMenuUtil.SwitchFilterIcon(MainMenuParam.m_FilterSelectElement, ref m_FilterInfoList);

            // On return, the icons and their order are kept as they were. Only the filter icon
            // state, the empty label and the panel height lock are refreshed.
            if (m_FriendList.m_BufferSize > 0)
            {
                UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_LIST_EMPTY], false);
            }
            else
            {
                UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_LIST_EMPTY], true);
            }
            UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObj, m_DragNGUIGridObj);
        }
        else
        {
            // Fresh entry resets the filter icons, then destroys the old icons before rebuilding.
            MainMenuUtil.InitFilterIcon(ref m_FilterInfoList);

            // リスト.
            for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
            {
                if (m_FriendList[i] == null)
                {
                    continue;
                }

                // Each icon is detached from its parent before destruction. The list is released
                // right after, so no entry keeps a destroyed object.
                if (null != m_FriendList[i].m_UnitObject)
                {
                    m_FriendList[i].m_UnitObject.transform.parent = null;
                }
                Object.DestroyObject(m_FriendList[i].m_UnitObject);
            }
            // The list is emptied before it is refilled below.
            m_FriendList.Release();

            // フレンドリスト.
            if ((Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084 != null) &&
                Singleton<UserDataAdmin>.Instance.m_StructFriendList != null &&
                Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length > 0)
            {
                // Icons are built only if the icon template exists and the cached friend array is
                // non-empty. Otherwise the list stays empty and the empty label is shown.
                for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length; ++i)
                {
                    if (Singleton<UserDataAdmin>.Instance.m_StructFriendList[i] == null)
                    {
                        continue;
                    }

                    // FriendStatus
                    bool FriendStateChk = true;
                    // Only friend_state 2 is listed. States 0, 1, 3 and 4 are skipped. Any other
                    // value keeps the initial true and is listed too.
                    switch (Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].friend_state)
                    {
                        case 0: FriendStateChk = false; break;
                        case 2: FriendStateChk = true; break;
                        case 1:
                        case 3:
                        case 4:
                            FriendStateChk = false;
                            break;
                    }
                    if (false == FriendStateChk)
                    {
                        continue;
                    }

                    // ユニット.
                    MasterDataParamChara cUnitData = MasterDataUtil.GetCharaParamFromID(Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].unit.id);
                    // Friends whose unit id has no master data get no icon.
                    if (null == cUnitData)
                    {
                        continue;
                    }

                    // ボタン追加.
                    SortParamFriend cNewParam = new SortParamFriend();
                    cNewParam.m_FriendStruct = Singleton<UserDataAdmin>.Instance.m_StructFriendList[i];
                    cNewParam.m_UnitMasterData = cUnitData;
                    // Each entry gets its own copy of the 84-size icon template, reset to unit
                    // scale and origin. SetupCurrentList parents it under the grid later.
                    cNewParam.m_UnitObject = Object.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084) as GameObject;
                    cNewParam.m_UnitObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    cNewParam.m_UnitObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    cNewParam.m_UnitIconParts = cNewParam.m_UnitObject.AddComponent<MainMenuPartsCharaIcon>();

                    cNewParam.m_UnitIconParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
                    cNewParam.m_UnitIconParts.SetDraggablePanel();
                    cNewParam.m_UnitIconParts.SetObjectIconAlpha(cNewParam.m_UnitMasterData);
                    cNewParam.m_UnitIconParts.SetObjectUserName(cNewParam.m_FriendStruct.user_name, 5);
                    // The link overlay is shown only when the unit has a non-zero link_info;
                    // otherwise it is removed.
                    if (cNewParam.m_FriendStruct.unit.link_info != 0)
                    {
                        cNewParam.m_UnitIconParts.SetObjectLink(cNewParam.m_FriendStruct.unit, cNewParam.m_FriendStruct.unit_link);
                    }
                    else
                    {
                        cNewParam.m_UnitIconParts.DelObjectLink();
                    }

                    UnityUtil.SetObjectEnabled(cNewParam.m_UnitObject, true);

                    m_FriendList.Add(cNewParam);

                    // At most 200 entries are built. With 100 per page, that is at most two pages.
                    if (m_FriendList.m_BufferSize >= 200)
                    {
                        break;
                    }
                }
            }

            if (m_FriendList.m_BufferSize > 0)
            {
                UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_LIST_EMPTY], false);
            }
            else
            {
                UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_LIST_EMPTY], true);
            }
            // The page count is computed here from the full list. SortTypeChangeFriend below
            // recomputes it through SetupCurrentList.
            m_ListNum = MainMenuUtil.GetListPageMaxNo(m_FriendList.m_BufferSize, 100, ref m_FriendObjPrev, ref m_FriendObjNext);

            ////////////////////////////////////////////////////////

            // 保存されてるフィルタ情報.
            LocalSaveFilter filterData = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeFriendWaitMe();
            if (filterData != null)
            {
                // The saved filter settings are copied into the dialog fields before sorting. This
                // matters because SortTypeChangeFriend saves those same fields back.
                MainMenuParam.m_DialogFilterSelectElement = filterData.m_FilterElements;
                MainMenuParam.m_DialogFilterSelectKind = filterData.m_FilterKinds;
                MainMenuParam.m_DialogFilterSelectKindSub = filterData.m_FilterKindsSub;
                MainMenuParam.m_DialogFilterSelectPriority = filterData.m_FilterPriority;
            }

            // 表示.
            SortTypeChangeFriend(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeFriendWaitMe(), false);

            //------------------------------------
            // 承認可能数表示
            //-------------------------------------
            uint rq_cnt = 0;
            // rq_cnt counts every non-null friend with friend_state 0 in the whole cached array,
            // not only listed entries. total_friend stays 0 if the player data is missing.
            uint total_friend = 0;
            if ((null != Singleton<UserDataAdmin>.Instance) &&
                (null != Singleton<UserDataAdmin>.Instance.m_StructPlayer))
            {
                total_friend = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_friend;
            }
            if (null != Singleton<UserDataAdmin>.Instance.m_StructFriendList)
            {
                for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length; i++)
                {
                    if (null == Singleton<UserDataAdmin>.Instance.m_StructFriendList[i])
                    {
                        continue;
                    }
                    if (0 == Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].friend_state)
                    {
                        rq_cnt++;
                    }
                }
            }
            // The MAX text is used once the count reaches the total. For example, 5 of 5 and 0 of
            // 0 both use "FRIEND_LIST_NUM_MAX", while 3 of 5 uses "FRIEND_LIST_NUM".
            if (rq_cnt >= total_friend)
            {
                string num = string.Format(GameTextUtil.GetText("FRIEND_LIST_NUM_MAX"), rq_cnt, total_friend);
                UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumWindow", "NumMsg"), num);
            }
            else
            {
                string num = string.Format(GameTextUtil.GetText("FRIEND_LIST_NUM"), rq_cnt, total_friend);
                UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumWindow", "NumMsg"), num);
            }
        }
    }

    // *********************************************************
    //! @brief ソートタイプ切り替え.
    // *********************************************************
    private int SortTypeChangeFriend(int nSortType, bool bPremium)
    {
        // Re-sorts the whole list by a saved sort type, shows page 0 unfiltered, dims icons for
        // the filter type, and saves the sort type and filter settings. It returns the type it was
        // given.
        MainMenuParam.m_SortTypeCommon = 0;

        int SortMenuBarState = 0;
        string sortStr = "";
        // Maps the sort type to a sort-bar state; for example, type 3 gives 6. Type 99 gives 1,
        // and unknown types fall back to 15, the same as type 0.
        switch (nSortType)
        {
            case 99:
                SortMenuBarState = 1;
                sortStr = "SORT_TYPE_FILTER";       // フィルター.
                break;
            case 0:
                SortMenuBarState = 15;
                sortStr = "SORT_TYPE_WAIT_ME";      // 承認不足順.
                break;
            case 1:
                SortMenuBarState = 12;
                sortStr = "SORT_TYPE_LOGIN_TIME";   // ログイン順.
                break;
            case 2:
                SortMenuBarState = 13;
                sortStr = "SORT_TYPE_RANK";         // リーダーランク順.
                break;
            case 3:
                SortMenuBarState = 6;
                sortStr = "SORT_TYPE_ELEMENT";      // 属性順.
                break;
            case 4:
                SortMenuBarState = 9;
                sortStr = "SORT_TYPE_KIND";         // 種族順.
                break;
            case 5:
                SortMenuBarState = 2;
                sortStr = "SORT_TYPE_ATK";          // 攻撃力順
                break;
            case 6:
                SortMenuBarState = 5;
                sortStr = "SORT_TYPE_HP";           // リーダーHP順
                break;
            case 7:
                SortMenuBarState = 16;
                sortStr = "SORT_TYPE_LEVEL";        // レベル順.
                break;
            case 8:
                SortMenuBarState = 17;
                sortStr = "SORT_TYPE_RARE";         // レア度順.
                break;
            default:
                SortMenuBarState = 15;
                sortStr = "SORT_TYPE_WAIT_ME";      // 承認不足順.
                break;
        }
        // 共通に使うソートタイプを保存しておく.
        MainMenuParam.m_SortTypeCommon = SortMenuBarState;

        {
            // SortCreateIDFriend assigns each entry's m_SortNum, and SortExec orders entries by
            // it, larger first.
            m_FriendList.Sort(SortExec, SortCreateIDFriend);

            // Clearing the request flag stops Update from re-applying the dialog's sort every
            // frame.
            MainMenuParam.m_ReqestSort = false;
        }

        // ソートボタンのラベル書き換え.
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_ObjectLinker[LINKER_BUTTON_SORT_FRIEND], "ListSortLabel"), GameTextUtil.GetText("SORT_TITLE"));

        // 始めのページから表示.
        SetupCurrentList(0, false);
        // With type 99, icons that fail the filter check are marked; with any other type, every
        // mark is removed.
        SetFriendListFilterMask(nSortType);

        // Filter icons are reset on every full sort, including the one run when the unfiltered
        // filter entry is tapped.
        MainMenuUtil.InitFilterIcon(ref m_FilterInfoList);

        // セーブ、データのシャッフル.
        Singleton<LocalSaveManager>.Instance.SaveFuncSortTypeFriendWaitMe(nSortType);

        // フィルタ保存.
        LocalSaveFilter saveFilter = new LocalSaveFilter();
        // The dialog filter fields are saved together with the sort type, so the next fresh entry
        // restores both.
        saveFilter.m_FilterElements = MainMenuParam.m_DialogFilterSelectElement;
        saveFilter.m_FilterKinds = MainMenuParam.m_DialogFilterSelectKind;
        saveFilter.m_FilterKindsSub = MainMenuParam.m_DialogFilterSelectKindSub;
        saveFilter.m_FilterPriority = MainMenuParam.m_DialogFilterSelectPriority;
        Singleton<LocalSaveManager>.Instance.SaveFuncFilterTypeFriendWaitMe(saveFilter);

        return nSortType;
    }

    // *********************************************************
    //! @brief ソートタイプ切り替え.
    // *********************************************************
    private int SortTypeChangeFriendFilter(int nSortType, bool bPremium)
    {
        // Splits the list into friends that pass the simple filter and the rest. Each group is
        // sorted on its own, non-matching first and matching last. The page is then shown in
        // filter mode, which shows only the matching tail.
        TemplateList<SortParamFriend> FilterTarget = new TemplateList<SortParamFriend>();
        TemplateList<SortParamFriend> FilterEtc = new TemplateList<SortParamFriend>();
        TemplateList<SortParamFriend> FilterLast = new TemplateList<SortParamFriend>();

        // Same type-to-state mapping as SortTypeChangeFriend, without the label string.
        MainMenuParam.m_SortTypeCommon = 0;

        int SortMenuBarState = 0;
        switch (nSortType)
        {
            case 99:
                SortMenuBarState = 1;
                break;
            case 0:
                SortMenuBarState = 15;
                break;
            case 1:
                SortMenuBarState = 12;
                break;
            case 2:
                SortMenuBarState = 13;
                break;
            case 3:
                SortMenuBarState = 6;
                break;
            case 4:
                SortMenuBarState = 9;
                break;
            case 5:
                SortMenuBarState = 2;
                break;
            case 6:
                SortMenuBarState = 5;
                break;
            case 7:
                SortMenuBarState = 16;
                break;
            case 8:
                SortMenuBarState = 17;
                break;
            default:
                SortMenuBarState = 15;
                break;
        }
        // 共通に使うソートタイプを保存しておく.
        MainMenuParam.m_SortTypeCommon = SortMenuBarState;

        // ソート用に番号を付ける.
        m_FriendList.Sort(SortExec, SortFriendCreateID_Simple_Filter);

        // m_FriendFilterList is rebuilt from scratch. It keeps the order of the simple-filter
        // sort, not the final order, and shares entries with m_FriendList.
        m_FriendFilterList.Release();
        for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
        {
            // The second argument is the sort type (the saved one, which the caller also passed as
            // nSortType); the tapped element is read from MainMenuParam.m_FilterSelectElement.
            if (MainMenuListSort.CheckSimpleFilterTarget(m_FriendList[i].m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeFriendWaitMe(), false))
            {
                // Matching entries go into both the target group and m_FriendFilterList. The
                // target count becomes the list size SetupCurrentList uses in filter mode.
                FilterTarget.Add(m_FriendList[i]);

                // 比較チェック用に保存.
                m_FriendFilterList.Add(m_FriendList[i]);
            }
            else
            {
                FilterEtc.Add(m_FriendList[i]);
            }
        }

        // ソートしてもらって新しいリストへ.
        if (FilterEtc != null)
        {
            // Non-matching entries are re-sorted with the normal sort number and appended first.
            FilterEtc.Sort(SortExec, SortCreateIDFriend);
            for (int i = 0; i < FilterEtc.m_BufferSize; ++i)
            {
                FilterLast.Add(FilterEtc[i]);
            }
            FilterEtc.Release();
        }
        if (FilterTarget != null)
        {
            // Matching entries are appended last. SetupCurrentList counts back from the end of the
            // list, so the last listSize entries are the ones shown in filter mode.
            FilterTarget.Sort(SortExec, SortCreateIDFriend);
            for (int i = 0; i < FilterTarget.m_BufferSize; ++i)
            {
                FilterLast.Add(FilterTarget[i]);
            }
            FilterTarget.Release();
        }
        // The combined list replaces m_FriendList and holds the same entries, so no icons are lost
        // or duplicated.
        m_FriendList = FilterLast;

        // 始めのページから表示.
        SetupCurrentList(0, true);

        // セーブ、データのシャッフル.
        Singleton<LocalSaveManager>.Instance.SaveFuncSortTypeFriendWaitMe(nSortType);

        // フィルタ保存.
        LocalSaveFilter saveFilter = new LocalSaveFilter();
        saveFilter.m_FilterElements = MainMenuParam.m_DialogFilterSelectElement;
        saveFilter.m_FilterKinds = MainMenuParam.m_DialogFilterSelectKind;
        saveFilter.m_FilterKindsSub = MainMenuParam.m_DialogFilterSelectKindSub;
        saveFilter.m_FilterPriority = MainMenuParam.m_DialogFilterSelectPriority;
        Singleton<LocalSaveManager>.Instance.SaveFuncFilterTypeFriendWaitMe(saveFilter);

        return nSortType;
    }

    // *********************************************************
    //! @brief ソート用に生成IDを付けなおす.
    // *********************************************************
    public static void SortCreateIDFriend(SortParamFriend cFriendA)
    {
        // Stores the normal sort key for one friend, computed by SortUnitNum from the friend's
        // unit, friend data and master data. The sort itself reads only m_SortNum.
        cFriendA.m_SortNum = MainMenuListSort.SortUnitNum(
            cFriendA.m_FriendStruct.unit,
            cFriendA.m_FriendStruct,
            cFriendA.m_UnitMasterData,
            false, false, false);
    }

    // *********************************************************
    //! @brief ソート用に生成IDを付けなおす.
    // *********************************************************
    public static void SortFriendCreateID_Simple_Filter(SortParamFriend cFriendA)
    {
        // Stores the simple-filter key for one friend, computed from the saved sort type.
        // SortTypeChangeFriendFilter uses this key before splitting the list.
        cFriendA.m_SortNum = MainMenuListSort.SortFriendCreateID_Simple_Filter(
            cFriendA.m_FriendStruct,
            cFriendA.m_UnitMasterData,
            Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeFriendWaitMe());
    }

    // *********************************************************
    //! @brief ソート.
    // *********************************************************
    public static int SortExec(SortParamFriend cFriendA, SortParamFriend cFriendB)
    {
        // A descending comparer: returning 1 when A's key is smaller puts A after B. For keys 5
        // and 9, the result is 1, so the entry with 9 comes first; equal keys return 0.
        if (cFriendA.m_SortNum < cFriendB.m_SortNum)
        {
            return 1;
        }
        if (cFriendA.m_SortNum > cFriendB.m_SortNum)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// フレンド情報構造体.
    /// </summary>
    public class SortParamFriend
    {
        /// <summary>
        /// m_UnitObject is the instantiated icon owned by this entry, m_UnitIconParts is the
        /// component added to it, and m_SortNum is the key rewritten before each sort.
        /// </summary>
        public ServerDataDefine.PacketStructFriend m_FriendStruct = null;
        public GameObject m_UnitObject = null;
        public MainMenuPartsCharaIcon m_UnitIconParts = null;
        public MasterDataParamChara m_UnitMasterData = null;
        public ulong m_SortNum = 0;
    }
    #region Change page

    /// <summary>
    /// ページ切り替え
    /// </summary>
    private void ChangeAchievementList()
    {

        // Handles a released tap on the back or next page button. With one page or fewer it only
        // plays the NG sound; otherwise it moves one page, and SetupCurrentList wraps the index.
        if ((Input2DManager.Instance != null) && (Input2DManager.Instance.m_TouchObjectRelease != null) && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger))
        {
            int switchPage = 0;
            if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_PAGE_BACK])
            {
                switchPage = -1;
            }
            if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_PAGE_NEXT])
            {
                switchPage = 1;
            }
            if (0 != switchPage)
            {
                // マルチページ数の確認
                if (m_ListNum <= 1)
                {
                    // 切り替えなし
                    SoundUtil.PlaySE(SEID.SE_MENU_NG);
                }
                else
                {
                    // 切り替え
                    if (MainMenuParam.m_FilterSelectElement == -1)
                    {
                        // Pages are stepped in filter mode unless
                        // MainMenuParam.m_FilterSelectElement is -1. SetupCurrentList wraps the
                        // result, so stepping back from page 0 lands on the last page.
                        SetupCurrentList(m_ListCurrent + switchPage, false);
                    }
                    else
                    {
                        SetupCurrentList(m_ListCurrent + switchPage, true);
                    }
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// マルチページ対象の切り替え
    /// </summary>
    /// <param name="listNum">対象ページNo</param>
    private void SetupCurrentList(int listNum, bool bFilter)
    {
        // In filter mode the page size is the matching count, and only the matching entries at the
        // end of m_FriendList can fall inside the window.
        int listSize = m_FriendList.m_BufferSize;
        if (bFilter)
        {
            listSize = m_FriendFilterList.m_BufferSize;
        }

        m_ListNum = MainMenuUtil.GetListPageMaxNo(listSize, 100, ref m_FriendObjPrev, ref m_FriendObjNext);
        // Out-of-range page numbers wrap around: for example, with 2 pages, 2 becomes 0 and -1
        // becomes 1.
        if (listNum >= m_ListNum)
        {
            listNum = 0;
        }
        else if (listNum < 0)
        {
            listNum = m_ListNum - 1;
        }
        m_ListCurrent = listNum;

        //ページ数表示
        UnityUtil.SetUILabelValue(m_ObjectLinker[LINKER_LABEL_GROUP_RATE], string.Format(GameTextUtil.GetText("PAGE_NUM_RATE"), (m_ListCurrent + 1), m_ListNum));

        // Every icon is detached from the grid first, so after this pass only the icons of the
        // chosen page are parented to it.
        for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
        {
            if (null == m_FriendList[i].m_UnitObject)
            {
                continue;
            }
            m_FriendList[i].m_UnitObject.transform.parent = null;
        }

        // The window is counted from the end of the list. With 250 entries, page 0 takes ListNum
        // 150–249, page 1 takes 50–149, and page 2 takes 0–49, since -50 is clamped to 0.
        int ListNumBegin = m_ListCurrent * 100;
        int ListNumEnd = listSize - (m_ListCurrent + 1) * 100;

        if (ListNumEnd < 0)
        {
            ListNumEnd = 0;
        }

        // The loop walks from the last entry down. ListNum drops by one for each entry with an
        // icon, so the last entry gets listSize - 1.
        int ListNum = listSize;
        bool bFilterOn = false;
        for (int i = m_FriendList.m_BufferSize - 1; i >= 0; --i)
        {
            if (m_FriendList[i].m_UnitObject == null)
            {
                continue;
            }

            bFilterOn = false;

            // In filter mode ListNum starts at the matching count. For example, with 30 friends
            // and 8 matches, the last 8 entries get 7 down to 0 and are shown; the other 22 go
            // negative and are hidden.
            if (bFilter)
            {
                for (int j = m_FriendFilterList.m_BufferSize - 1; j >= 0; --j)
                {
                    if (m_FriendList[i].m_UnitMasterData.fix_id == m_FriendFilterList[j].m_UnitMasterData.fix_id)
                    {
                        bFilterOn = true;
                        break;
                    }
                }
                ListNum--;
            }
            else
            {
                ListNum--;
                bFilterOn = true;
            }

            // Entries inside the window are parented to the grid, reset to unit scale and origin,
            // refreshed with their unit parts, and enabled. All others are disabled.
            if (ListNum >= ListNumEnd && ListNum < listSize - ListNumBegin)
            {
                m_FriendList[i].m_UnitObject.transform.parent = m_DragNGUIGridObj.transform;
                m_FriendList[i].m_UnitObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                m_FriendList[i].m_UnitObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                MainMenuListSort.AddPartsToUnitIcon(
                    m_FriendList[i].m_UnitIconParts,
                    m_FriendList[i].m_FriendStruct.unit,
                    m_FriendList[i].m_FriendStruct,
                    m_FriendList[i].m_UnitMasterData);

                UnityUtil.SetObjectEnabled(m_FriendList[i].m_UnitObject, true);
            }
            else
            {
                UnityUtil.SetObjectEnabled(m_FriendList[i].m_UnitObject, false);
            }
        }

        // The grid is told to lay out its children again, and the panel is reset and its height
        // lock reapplied for the new page contents.
        UIGrid gridComponent = m_DragNGUIGridObj.GetComponent<UIGrid>();
        if (gridComponent)
        {
            gridComponent.repositionNow = true;
        }
        UnityUtil.SetDraggablePanelReset(m_DragNGUIDragPanelObj);
        UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObj, m_DragNGUIGridObj);
    }

    /// <summary>
    /// フィルター表示.
    /// </summary>
    private void SetFriendListFilterMask(int nSortType)
    {
        // Entries without an icon are skipped. For type 99, icons that fail the filter check get
        // the NG mark and matching icons lose it; for every other type, the mark is removed from
        // all icons.
        for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
        {
            if (null == m_FriendList[i].m_UnitObject)
            {
                continue;
            }

            if (nSortType == 99)
            {
                if (MainMenuListSort.CheckFilterTarget(m_FriendList[i].m_UnitMasterData))
                {
                    m_FriendList[i].m_UnitIconParts.DelObjectFilterNG();
                }
                else
                {
                    m_FriendList[i].m_UnitIconParts.SetObjectFilterNG();
                }
            }
            else
            {
                m_FriendList[i].m_UnitIconParts.DelObjectFilterNG();
            }
        }
    }
}
