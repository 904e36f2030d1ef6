/*
 * Builds and shows a paged list of unit icons for friend entries whose friend_state is 1, and
 * handles the taps on it. PageSwitchSetting rebuilds the rows from UserDataAdmin's friend list,
 * capped at 200. It then restores the saved filter and calls SortTypeChangeFriend, which sorts the
 * rows, shows page 0 and saves the sort type and filter. Update routes input: the sort button
 * opens a sort dialog, filter icons re-sort with or without a filter, a long press opens character
 * detail, a tap opens the request-cancel dialog, and the page arrows page through 100 icons at a
 * time. The rows, the filtered subset and the page counters are shared through the fields, and
 * many settings pass through static MainMenuParam fields.
 */
using UnityEngine;
using System;

public class MainMenuSeqFriendListWaitHim : MainMenuSeq
{

    /// <summary>
    /// One list row. It ties the server friend data to its own instantiated icon, that icon's parts
    /// component and the unit master data. It also holds the key that a SortCreate function writes
    /// and SortExec compares.
    /// </summary>
    public class SortParamFriend
    {
        public ServerDataDefine.PacketStructFriend m_FriendStruct; // プレイヤー情報
        public GameObject m_UnitObject; // ユニット情報GameObject
        public MainMenuPartsCharaIcon m_UnitIconParts; // ユニットアイコンParts
        public MasterDataParamChara m_UnitMasterData; // ユニットマスターデータ
        /// <summary>
        /// A SortCreate function fills this before each sort. SortExec returns 1 when A's key is
        /// smaller, so larger keys come first.
        /// </summary>
        public UInt64 m_SortNum; // ソート用のナンバー
    }

    /// <summary>
    /// These are indices into m_ObjectLinker. Start fills each one by child name, and LINKER_MAX
    /// must stay one past the highest index.
    /// </summary>
    private const int LINKER_BUTTON_SORT_FRIEND = 0; // ソート
    private const int LINKER_BUTTON_FILTER      = 1; // 絞込み
    private const int LINKER_BUTTON_PAGE_BACK   = 2; // ページ切り替え（←）
    private const int LINKER_BUTTON_PAGE_NEXT   = 3; // ページ切り替え（→）
    private const int LINKER_LABEL_GROUP_RATE   = 4; // 所持数/上限 
    private const int LINKER_LIST_EMPTY         = 5; // リスト未設定

    private const int LINKER_MAX                =6;  // Linkerの最大数

    GameObject m_DragNGUIDragPanelObj; // ドラッグ可能なパネル
    DraggablePanelMoveCheck m_DragNGUIDragPanelChk; // ドラッグ可能なパネルの移動確認用のスクリプト
    GameObject m_DragNGUIGridObj; // グリッド
    /// <summary>
    /// These are the arrow objects found under the BackPage and NextPage children. They are passed
    /// by ref to GetListPageMaxNo on every page-count update.
    /// </summary>
    GameObject m_FriendObjPrev; // 矢印オブジェクト
    GameObject m_FriendObjNext; // 矢印オブジェクト
    GameObject[] m_ObjectLinker = new GameObject[LINKER_MAX]; // Linkerオブジェクト
    /// <summary>
    /// Start replaces this 7-element array with the one built by
    /// MainMenuUtil.SetFilterElementsInfoList.
    /// </summary>
    MainMenuUtil.FilterSelectInfo[] m_FilterInfoList = new MainMenuUtil.FilterSelectInfo[7]; // フィルターオブジェクト
    /// <summary>
    /// This is recomputed from the row count at 100 per page. ChangeAchievementList refuses to page
    /// when it is 1 or less.
    /// </summary>
    int m_ListNum; // リストページの数
    int m_ListCurrent; // リストページの現在のナンバー
    /// <summary>
    /// Rows that passed the simple filter, rebuilt by SortTypeChangeFriendFilter. It holds the same
    /// SortParamFriend objects as m_FriendList, not copies. SetupCurrentList reads it when bFilter
    /// is true.
    /// </summary>
    TemplateList<SortParamFriend> m_FriendFilterList = new TemplateList<SortParamFriend>(); // フレンドリクエストリストリスト
    /// <summary>
    /// Every built row. SortTypeChangeFriendFilter replaces this reference with a newly assembled
    /// list in a different order.
    /// </summary>
    TemplateList<SortParamFriend> m_FriendList = new TemplateList<SortParamFriend>(); // フレンドリクエストリダリスト


    protected override void Start()
    {
        base.Start();

        m_ObjectLinker[LINKER_BUTTON_SORT_FRIEND] = UnityUtil.GetChildNode(gameObject, "ListSort");

        m_ObjectLinker[LINKER_BUTTON_FILTER] = UnityUtil.GetChildNode(gameObject, "ListFilterBtn");

        m_ObjectLinker[LINKER_BUTTON_PAGE_BACK] = UnityUtil.GetChildNode(gameObject, "BackPage");
        m_ObjectLinker[LINKER_BUTTON_PAGE_NEXT] = UnityUtil.GetChildNode(gameObject, "NextPage");
        m_ObjectLinker[LINKER_LABEL_GROUP_RATE] = UnityUtil.GetChildNode(gameObject, "PageNumMsg");
        m_ObjectLinker[LINKER_LIST_EMPTY]       = UnityUtil.GetChildNode(gameObject, "ListEmptyLabel");

        // BackPage and NextPage must already be in m_ObjectLinker, because the arrows are searched
        // for under them.
        m_FriendObjPrev = UnityUtil.GetChildNode(m_ObjectLinker[LINKER_BUTTON_PAGE_BACK], "SwitchArrow");
        m_FriendObjNext = UnityUtil.GetChildNode(m_ObjectLinker[LINKER_BUTTON_PAGE_NEXT], "SwitchArrow");

        m_FilterInfoList = MainMenuUtil.SetFilterElementsInfoList(m_ObjectLinker[LINKER_BUTTON_FILTER]);

        // The move checker is attached only when the panel is found. Update skips all icon taps
        // while m_DragNGUIDragPanelChk is null.
        m_DragNGUIDragPanelObj = UnityUtil.GetChildNode(gameObject, "UIDraggablePanel");
        m_DragNGUIGridObj = UnityUtil.GetChildNode(m_DragNGUIDragPanelObj, "UIGrid");
        if (m_DragNGUIDragPanelObj != null)
        {
            m_DragNGUIDragPanelChk = m_DragNGUIDragPanelObj.AddComponent<DraggablePanelMoveCheck>();
        }
    }



    public void Update()
    {
        // Input is ignored until the page switch reports ready. It is also ignored while either
        // dialog is open, so taps don't reach the list under a dialog.
        if (PageSwitchUpdate() == false)
        {
            return;
        }

        if(MainMenuDialogManager.Instance.DialogActiveChk(MM_DIALOG.DIALOG_FRIEND_REQUEST_CANCEL) == true)
        {
            return;
        }

        if (MainMenuDialogManager.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SORT_UNIT_AREA) == true)
        {
            return;
        }

        if (MainMenuParam.m_IsDialog == false)
        {
            // The back-to-title check runs only when no dialog is flagged and the tutorial is
            // finished or has no manager.
            if(TutorialManager.Instance == null || TutorialManager.Instance.TutorialChkAllFinish() == true)
            {
                if (BackToTitleCommon() == true)
                {
                    return;
                }
            }
        }

        if (Input2DManager.Instance.m_TouchObjectRelease != null)
        {
            if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
            {
                if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[(int)LINKER_BUTTON_SORT_FRIEND])
                {
                    // These are the choices offered in the sort dialog, in order.
                    // GetSelectNowSortType matches the saved sort type against this array to
                    // preselect one. The chosen type comes back on a later frame through
                    // m_ReqestSort and m_DialogEnterSortType.
                    MainMenuParam.m_DialogSelectSortType = new MAINMENU_SORT_SEQ[]
                    {
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_WAIT_HIM,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LOGIN_TIME,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RANK,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ELEMENT,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_KIND,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ATTACK,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_HP,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LEVEL,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RARE,
                    };
                    MainMenuParam.m_DialogNowSortType    = MainMenuUtil.GetSelectNowSortType(MainMenuParam.m_DialogSelectSortType, LocalSaveManager.Instance.LoadFuncSortTypeFriendWaitHim());
                    MainMenuParam.m_IsDialog             = true;
                    MainMenuDialogManager.Instance.DialogStart(MM_DIALOG.DIALOG_SORT_UNIT_AREA);
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    return;
                }
            }
        }

        if (MainMenuParam.m_ReqestSort == true)
        {
            // SortTypeChangeFriend clears m_ReqestSort, so each request is applied once.
            SortTypeChangeFriend(MainMenuParam.m_DialogEnterSortType, false);
        }

        // This uses the same tutorial check as above, treating a missing tutorial manager as finished.
        if (Input2DManager.Instance.m_TouchObjectRelease != null
          && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger
          && (TutorialManager.Instance == null || TutorialManager.Instance.TutorialChkAllFinish())
          )
        {
            // Tapping a filter icon toggles it through its m_ObjNo. An m_ObjNo of -1 re-sorts the
            // whole list without a filter; any other value runs the filtered sort. Both use the
            // saved sort type.
            for(int i = 0; i < m_FilterInfoList.Length; ++i)
            {
                if (Input2DManager.Instance.m_TouchObjectRelease == m_FilterInfoList[i].m_Obj)
                {
                    MainMenuUtil.SwitchFilterIcon(m_FilterInfoList[i].m_ObjNo, ref m_FilterInfoList, false);
                    if(m_FilterInfoList[i].m_ObjNo == -1)
                    {
                        SortTypeChangeFriend(LocalSaveManager.Instance.LoadFuncSortTypeFriendWaitHim(), false);
                    }
                    else
                    {
                        SortTypeChangeFriendFilter(LocalSaveManager.Instance.LoadFuncSortTypeFriendWaitHim(), false);
                    }
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    return;
                }
            }
        }
        

        // Icon presses count only when the panel has not been dragged, so a drag does not open
        // anything. A long press is checked before a plain release.
        if (m_DragNGUIDragPanelChk != null && m_DragNGUIDragPanelChk.m_DraggablePanelMoved == false)
        {
            if (Input2DManager.Instance.m_LongPressObject != null)
            {
                // This is a linear search for the row whose icon was long-pressed. It copies that
                // unit's and its linked unit's stats into MainMenuParam for the detail screen. It
                // also records this sequence as the place to come back to.
                for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
                {
                    if ((m_FriendList[i] != null)
                        && (m_FriendList[i].m_UnitObject != null)
                        && (m_FriendList[i].m_UnitObject == Input2DManager.Instance.m_LongPressObject)
                        && (m_FriendList[i].m_FriendStruct != null)
                        )
                    {
                        // キャラ情報取得
                        MainMenuParam.m_CharaDetailCharaLevel     = m_FriendList[i].m_FriendStruct.unit.level;
                        MainMenuParam.m_CharaDetailCharaID        = m_FriendList[i].m_FriendStruct.unit.id;
                        MainMenuParam.m_CharaDetailCharaExp       = m_FriendList[i].m_FriendStruct.unit.exp;
                        MainMenuParam.m_CharaDetailCharaAddPow    = m_FriendList[i].m_FriendStruct.unit.add_pow;
                        MainMenuParam.m_CharaDetailCharaAddHP     = m_FriendList[i].m_FriendStruct.unit.add_hp;
                        MainMenuParam.m_CharaDetailCharaLBSkillLV = m_FriendList[i].m_FriendStruct.unit.limitbreak_lv;
                        MainMenuParam.m_CharaDetailCharaLinkTYPE  = m_FriendList[i].m_FriendStruct.unit_link.link_info;
                        MainMenuParam.m_CharaDetailCharaLinkID    = m_FriendList[i].m_FriendStruct.unit_link.id;
                        MainMenuParam.m_CharaDetailCharaLinkLv    = m_FriendList[i].m_FriendStruct.unit_link.level;
                        MainMenuParam.m_CharaDetailCharaLinkAddPow= m_FriendList[i].m_FriendStruct.unit_link.add_pow;
                        MainMenuParam.m_CharaDetailCharaLinkAddHP = m_FriendList[i].m_FriendStruct.unit_link.add_hp;
                        MainMenuParam.m_CharaDetailCharaLinkPoint = m_FriendList[i].m_FriendStruct.unit.link_point;

                        // キャラ詳細へ飛ぶ
                        MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_HIM;
                        MainMenuManager.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);

                        SoundUtil.PlaySE(SEID.SE_MENU_OK);
                        return;
                    }
                }
            }
            else if (Input2DManager.Instance.m_TouchObjectRelease != null
            && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
            {
                // A plain tap on an icon stores that friend's data and opens the cancel dialog.
                // The dialog check at the top of Update then blocks further input until the dialog
                // closes.
                for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
                {
                    if ((m_FriendList[i] != null)
                        && (m_FriendList[i].m_UnitObject != null)
                        && (m_FriendList[i].m_UnitObject == Input2DManager.Instance.m_TouchObjectRelease)
                        && (m_FriendList[i].m_FriendStruct != null)
                        )
                    {

                        // ダイアログ表示
                        MainMenuParam.m_DialogFriendRequestCancel = m_FriendList[i].m_FriendStruct;
                        MainMenuDialogManager.Instance.DialogStart(MM_DIALOG.DIALOG_FRIEND_REQUEST_CANCEL);

                        SoundUtil.PlaySE(SEID.SE_MENU_OK);
                        return;

                    }
                }
            }
        }

        // Paging is reached only when no earlier branch returned this frame.
        ChangeAchievementList();
    }



    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
        // When bBack is true the existing icons are kept, and only the empty label, the filter
        // icon from m_FilterSelectElement and the panel lock height are restored. Otherwise the
        // whole list is destroyed and rebuilt from the server data.
        base.PageSwitchSetting(bActive, bBack);

        if (bActive == false)
        {
            return;
        }
        else
        {
            MainMenuFixPlayerParam.UnderMsgRequest(GameTextManager.Instance.GetText("MM_UNDERMSG_FRIEND_LIST_WAIT_HIM"));
            MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_FRIENDS, GameTextUtil.GetText("CAPTION_SUB_MSG_FRIEND_WAITHIM"));
        }

        if (bBack == true)
        {
            if (0 < m_FriendList.m_BufferSize)
            {
                // 空だったらフォントを表示する
                UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_LIST_EMPTY], false);
            }
            else
            {
                // 空だったらフォントを表示する
                UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_LIST_EMPTY], true);
            }

            MainMenuUtil.SwitchFilterIcon(MainMenuParam.m_FilterSelectElement, ref m_FilterInfoList, false);

            UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObj, m_DragNGUIGridObj, 420.0f);
            return;
        }

        // 念のため抜けたり一度も通っていなかった時は初期設定にしておく
        MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);

        // Each icon is unparented before DestroyObject. Unity defers destruction to the end of the
        // frame, so this takes the icon out of the grid at once.
        for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
        {
            if (m_FriendList[i] == null)
            {
                continue;
            }
            if (m_FriendList[i].m_UnitObject != null)
            {
                m_FriendList[i].m_UnitObject.transform.parent = null;
            }
            DestroyObject(m_FriendList[i].m_UnitObject);
        }
        m_FriendList.Release();

        // オブジェクトの作成
        if (SceneObjReferMainMenu.Instance.m_CharaIcon084 != null)
        {
            if (UserDataAdmin.Instance.m_StructFriendList != null && UserDataAdmin.Instance.m_StructFriendList.Length > 0)
            {
                for (int i = 0; i < UserDataAdmin.Instance.m_StructFriendList.Length; ++i)
                {
                    if (UserDataAdmin.Instance.m_StructFriendList[i] == null)
                    {
                        continue;
                    }

                    bool bIsAddItem = true;
                    // Only state 1 is listed as added. A value outside 0 to 4 has no case, so
                    // bIsAddItem stays true and that entry is added as well.
                    switch (UserDataAdmin.Instance.m_StructFriendList[i].friend_state)
                    {
                        case 0: bIsAddItem = false; break;
                        case 1: bIsAddItem = true;  break;
                        case 2: bIsAddItem = false; break;
                        case 3: bIsAddItem = false; break;
                        case 4: bIsAddItem = false; break;
                    }
                    
                    // ここ以下は加算しない場合の処理
                    if(bIsAddItem == false)
                    {
                        continue;
                    }

                    // Entries whose unit id has no master data are skipped, so each row always has
                    // m_UnitMasterData.
                    MasterDataParamChara paramChara = MasterDataUtil.GetCharaParamFromID(UserDataAdmin.Instance.m_StructFriendList[i].unit.id);

                    if (paramChara == null)
                    {
                        continue;
                    }
                    SortParamFriend sortParam_0 = new SortParamFriend();
                    sortParam_0.m_FriendStruct  = UserDataAdmin.Instance.m_StructFriendList[i];
                    sortParam_0.m_UnitMasterData= paramChara;

                    // Each row gets its own icon copy at unit scale and zero position, with a
                    // size-084 parts component attached. The link mark is set only when
                    // unit.link_info is nonzero and is removed otherwise.
                    sortParam_0.m_UnitObject = GameObject.Instantiate(SceneObjReferMainMenu.Instance.m_CharaIcon084) as GameObject;
                    sortParam_0.m_UnitObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    sortParam_0.m_UnitObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    sortParam_0.m_UnitIconParts = sortParam_0.m_UnitObject.AddComponent<MainMenuPartsCharaIcon>();
                    sortParam_0.m_UnitIconParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
                    sortParam_0.m_UnitIconParts.SetDraggablePanel();
                    sortParam_0.m_UnitIconParts.SetObjectIconAlpha(sortParam_0.m_UnitMasterData);
                    sortParam_0.m_UnitIconParts.SetObjectUserName(sortParam_0.m_FriendStruct.user_name, 5);
                    if (sortParam_0.m_FriendStruct.unit.link_info != 0)
                    {
                        sortParam_0.m_UnitIconParts.SetObjectLink(sortParam_0.m_FriendStruct.unit, sortParam_0.m_FriendStruct.unit_link);
                    }
                    else
                    {
                        sortParam_0.m_UnitIconParts.DelObjectLink();
                    }

                    UnityUtil.SetObjectEnabled(sortParam_0.m_UnitObject, true);


                    m_FriendList.Add(sortParam_0);

                    // Building stops at 200 rows, which is at most two pages of 100.
                    if (200 <= m_FriendList.m_BufferSize)
                    {
                        break;
                    }

                }
            }
        } // プレファブが無かったら作成できない

        if (0 < m_FriendList.m_BufferSize)
        {
            // 空だったらフォントを表示する
            UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_LIST_EMPTY], false);
        }
        else
        {
            // 空だったらフォントを表示する
            UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_LIST_EMPTY], true);
        }

        // リストページの数を決める
        m_ListNum = MainMenuUtil.GetListPageMaxNo(m_FriendList.m_BufferSize, 100, ref m_FriendObjPrev, ref m_FriendObjNext);

        // The saved filter is loaded into the MainMenuParam dialog fields before sorting.
        // SortTypeChangeFriend writes those same fields back to the save, so skipping this would
        // overwrite the saved filter.
        LocalSaveFilter localSave = LocalSaveManager.Instance.LoadFuncFilterTypeFriendWaitHim();
        if (localSave != null)
        {
            MainMenuParam.m_DialogFilterSelectElement = localSave.m_FilterElements;
            MainMenuParam.m_DialogFilterSelectKind = localSave.m_FilterKinds;
            MainMenuParam.m_DialogFilterSelectKindSub = localSave.m_FilterKindsSub;
            MainMenuParam.m_DialogFilterSelectPriority = localSave.m_FilterPriority;
        }
        SortTypeChangeFriend(LocalSaveManager.Instance.LoadFuncSortTypeFriendWaitHim(), false);
        
        // num counts server entries with friend_state 0, not the displayed state-1 rows, and max
        // is the player's total_friend. The max text is shown when num reaches max. For example,
        // num 30 and max 30 pick FRIEND_LIST_NUM_MAX, and without a player struct max stays 0, so
        // the max text always shows.
        uint num = 0;
        uint max = 0;
        if ( UserDataAdmin.Instance != null 
          && UserDataAdmin.Instance.m_StructPlayer != null)
        {
			max = UserDataAdmin.Instance.m_StructPlayer.total_friend;
        }
        if (UserDataAdmin.Instance.m_StructFriendList != null)
		{
			for (int j = 0; j < UserDataAdmin.Instance.m_StructFriendList.Length; ++j)
			{
				if (UserDataAdmin.Instance.m_StructFriendList[j] == null)
				{
					continue;
				}
				if (UserDataAdmin.Instance.m_StructFriendList[j].friend_state == 0)
				{
					num++;
				}
			}
		}
		if (max <= num)
		{
			string name = string.Format(GameTextUtil.GetText("FRIEND_LIST_NUM_MAX"), num, max);
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(gameObject, "NumWindow", "NumMsg"), name);
		}
		else
		{
			string name2 = string.Format(GameTextUtil.GetText("FRIEND_LIST_NUM"), num, max);
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(gameObject, "NumWindow", "NumMsg"), name2);
		}
    }



    // ソートタイプの切り替え
    int SortTypeChangeFriend(int nSortType, bool bPremium)
    {
        // This maps the saved sort index to the value that MainMenuListSort reads from
        // m_SortTypeCommon. For example, index 5 gives 2, index 99 (the filter choice) gives 1,
        // and unknown indices fall back to 14, the same as index 0.
        MainMenuParam.m_SortTypeCommon = 0; // まずはソート列挙数の初期値に設定しておく

        int sortParam = 0;
        string name = string.Empty;

        switch (nSortType)
        {
            case 99:
                sortParam = 1;
                name = "SORT_TYPE_FILTER";
                break;
            case 0:
                sortParam = 14;
                name = "SORT_TYPE_WAIT_HIM";
                break;
            case 1:
                sortParam = 12;
                name = "SORT_TYPE_LOGIN_TIME";
                break;
            case 2:
                sortParam = 13;
                name = "SORT_TYPE_RANK";
                break;
            case 3:
                sortParam = 6;
                name = "SORT_TYPE_ELEMENT";
                break;
            case 4:
                sortParam = 9;
                name = "SORT_TYPE_KIND";
                break;
            case 5:
                sortParam = 2;
                name = "SORT_TYPE_ATK";
                break;
            case 6:
                sortParam = 5;
                name = "SORT_TYPE_HP";
                break;
            case 7:
                sortParam = 16;
                name = "SORT_TYPE_LEVEL";
                break;
            case 8:
                sortParam = 17;
                name = "SORT_TYPE_RARE";
                break;
            default:
                sortParam = 14;
                name = "SORT_TYPE_WAIT_HIM";
                break;
        }


        MainMenuParam.m_SortTypeCommon = sortParam; // ソート列挙数の設定

        //★ Sort
        while (true)
        {
            // The loop body runs exactly once. The sort computes every row's key with
            // SortCreateIDFriend and orders them with SortExec, then clears the pending sort
            // request.
            m_FriendList.Sort(SortExec, SortCreateIDFriend);
            MainMenuParam.m_ReqestSort = false;
            break;
        }

        // The button label is always SORT_TITLE, whatever the sort type.
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_ObjectLinker[LINKER_BUTTON_SORT_FRIEND], "ListSortLabel"), GameTextUtil.GetText("SORT_TITLE"));

        // This shows page 0 unfiltered. Rows are greyed out only for type 99, and the filter icons
        // are reset to their initial state.
        SetupCurrentList(0, false);

        SetFriendListFilterMask(nSortType);
        MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);

        // ソートタイプを記憶しておく
        LocalSaveManager.Instance.SaveFuncSortTypeFriendWaitHim(nSortType);
        // This saves the sort type and the current MainMenuParam filter selections.
        // PageSwitchSetting loads these on the next full rebuild.
        LocalSaveFilter localSave = new LocalSaveFilter();
        localSave.m_FilterElements = MainMenuParam.m_DialogFilterSelectElement;
        localSave.m_FilterKinds = MainMenuParam.m_DialogFilterSelectKind;
        localSave.m_FilterKindsSub = MainMenuParam.m_DialogFilterSelectKindSub;
        localSave.m_FilterPriority = MainMenuParam.m_DialogFilterSelectPriority;
        LocalSaveManager.Instance.SaveFuncFilterTypeFriendWaitHim(localSave);

        return nSortType;
    }



    // ソートタイプの切り替え
    int SortTypeChangeFriendFilter(int nSortType, bool bPremium)
    {
        // filterList and notFilterList are scratch lists that collect the two groups. templateList
        // receives them in order and then becomes m_FriendList.
        TemplateList<SortParamFriend> filterList = new TemplateList<SortParamFriend>();
        TemplateList<SortParamFriend> notFilterList = new TemplateList<SortParamFriend>();
        TemplateList<SortParamFriend> templateList = new TemplateList<SortParamFriend>();


        MainMenuParam.m_SortTypeCommon = 0; // まずはソート列挙数の初期値に設定しておく

        int sortParam = 0;

        switch (nSortType)
        {
            case 99:
                sortParam = 1;
                break;
            case 0:
                sortParam = 14;
                break;
            case 1:
                sortParam = 12;
                break;
            case 2:
                sortParam = 13;
                break;
            case 3:
                sortParam = 6;
                break;
            case 4:
                sortParam = 9;
                break;
            case 5:
                sortParam = 2;
                break;
            case 6:
                sortParam = 5;
                break;
            case 7:
                sortParam = 16;
                break;
            case 8:
                sortParam = 17;
                break;
            default:
                sortParam = 14;
                break;
        }


        MainMenuParam.m_SortTypeCommon = sortParam; // ソート列挙数の設定

        // This first sort uses the simple-filter key, and it also sets the order in which
        // m_FriendFilterList is filled.
        m_FriendList.Sort(SortExec, SortFriendCreateID_Simple_Filter);

        // フィルター通ったリストと通らなかったリストに分けてソート
        // リストのポインタでの受け渡しなので必ずReleaseを呼び出すこと
        m_FriendFilterList.Release();
        for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
        {
            // The saved sort type is read on every row, so each row is tested against the same
            // type. Matching rows are added to both filterList and m_FriendFilterList.
            if (MainMenuListSort.CheckSimpleFilterTarget(m_FriendList[i].m_UnitMasterData, LocalSaveManager.Instance.LoadFuncSortTypeFriendWaitHim(), false))
            {
                filterList.Add(m_FriendList[i]);
                m_FriendFilterList.Add(m_FriendList[i]);
            }
            else
            {
                notFilterList.Add(m_FriendList[i]);
            }
        }

        if (notFilterList != null)
        {
            // Non-matching rows are re-sorted by the normal key and appended first, and matching
            // rows follow them. m_FriendList ends up with every row in that order.
            notFilterList.Sort(SortExec, SortCreateIDFriend);
            for (int i = 0; i < notFilterList.m_BufferSize; ++i)
            {
                templateList.Add(notFilterList[i]);
            }
            notFilterList.Release();
        }
        if (filterList != null)
        {
            filterList.Sort(SortExec, SortCreateIDFriend);
            // 上記ソートの先頭に付け加える（フィルターが通らなかった表示を後にするため）
            for (int i = 0; i < filterList.m_BufferSize; ++i)
            {
                templateList.Add(filterList[i]);
            }
            filterList.Release();
        }
        // m_FriendList now refers to templateList. The row objects and their icons are the same
        // ones as before, only reordered.
        m_FriendList = templateList;


        // Filter mode shows only rows whose fix_id appears in m_FriendFilterList, and it pages by
        // that list's count.
        SetupCurrentList(0, true);

        // ソートタイプを記憶しておく
        LocalSaveManager.Instance.SaveFuncSortTypeFriendWaitHim(nSortType);
        LocalSaveFilter localSave = new LocalSaveFilter();
        localSave.m_FilterElements = MainMenuParam.m_DialogFilterSelectElement;
        localSave.m_FilterKinds = MainMenuParam.m_DialogFilterSelectKind;
        localSave.m_FilterKindsSub = MainMenuParam.m_DialogFilterSelectKindSub;
        localSave.m_FilterPriority = MainMenuParam.m_DialogFilterSelectPriority;
        LocalSaveManager.Instance.SaveFuncFilterTypeFriendWaitHim(localSave);

        return nSortType;
    }
    
    //--- ソート関連 ------------------------------------
    // ソート比較関数に渡す前に、比較結果のソート基準数値を算出しておく関数、名前はこれで固定、Delegate.Sort内で使われている。
    public static void SortCreateIDFriend(SortParamFriend cFriendA)
    {
        // The key comes from the friend's unit, the friend data and the master data through
        // MainMenuListSort.SortUnitNum.
        cFriendA.m_SortNum = MainMenuListSort.SortUnitNum(cFriendA.m_FriendStruct.unit, cFriendA.m_FriendStruct, cFriendA.m_UnitMasterData, false, false, false);
    }
    /// <summary>
    /// This reads the saved sort type on each call, so a sort keys every row with the type saved at
    /// that moment.
    /// </summary>
    public static void SortFriendCreateID_Simple_Filter(SortParamFriend cFriendA)
    {
        cFriendA.m_SortNum = MainMenuListSort.SortFriendCreateID_Simple_Filter(cFriendA.m_FriendStruct, cFriendA.m_UnitMasterData, LocalSaveManager.Instance.LoadFuncSortTypeFriendWaitHim(), false);
    }
    /// <summary>
    /// Equal keys return 0, so their relative order is left to TemplateList.Sort. For example, keys
    /// A 5 and B 9 return 1, placing B before A under the usual comparison convention.
    /// </summary>
    public static int SortExec(SortParamFriend cFriendA, SortParamFriend cFriendB)
    {
        if (cFriendA.m_SortNum < cFriendB.m_SortNum)
        {
            return 1;
        }
        else if (cFriendA.m_SortNum > cFriendB.m_SortNum)
        {
            return -1;
        }
        return 0;
    }

    // リストを切り替え
    void ChangeAchievementList()
    {
        // Back sets the step to -1 and Next sets it to +1, and any other released object leaves it
        // at 0, which does nothing. The filtered page count is used whenever m_FilterSelectElement
        // is not -1.
        if (Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null)
        {

            if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
            {

                int nValue = 0;

                if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_PAGE_BACK])
                {
                    nValue = -1;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_PAGE_NEXT])
                {
                    nValue = 1;
                }

                if (nValue != 0)
                {
                    // リストページの数が１以下はScrollButtonが動かない
                    if (m_ListNum <= 1)
                    {
                        SoundUtil.PlaySE(SEID.SE_MENU_NG);
                        return;
                    }

                    if (MainMenuParam.m_FilterSelectElement == -1)
                    {
                        SetupCurrentList(m_ListCurrent + nValue, false);
                    }
                    else
                    {
                        SetupCurrentList(m_ListCurrent + nValue, true);
                    }
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                }
            }
        }
    }

    // 現在のページを確認させて、リストを生成する
    // 一度Gridの子GameObjectにしてから、テンプレートを切り詰める
    void SetupCurrentList(int nListNum, bool bFilter)
    {

        // リストページの数
        int allNum = m_FriendList.m_BufferSize;
        // The page count comes from the filtered subset in filter mode, otherwise from every row.
        if (bFilter == true)
        {
            allNum = m_FriendFilterList.m_BufferSize;
        }
        m_ListNum = MainMenuUtil.GetListPageMaxNo(allNum, 100, ref m_FriendObjPrev, ref m_FriendObjNext);

        // リストの数を確認して番号修正
        if (nListNum >= m_ListNum)
        {
            nListNum = 0;
        }
        else if (nListNum < 0)
        {
            nListNum = m_ListNum - 1;
        }
        m_ListCurrent = nListNum;

        // LabelMsk
        UnityUtil.SetUILabelValue(m_ObjectLinker[LINKER_LABEL_GROUP_RATE], string.Format(GameTextUtil.GetText("PAGE_NUM_RATE"), (m_ListCurrent + 1), m_ListNum));

        // First 表示している「最後のリストが表示されているとは限らない」ので全部NULLにｓ
        for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
        {
            if (m_FriendList[i].m_UnitObject == null)
            {
                continue;
            }
            m_FriendList[i].m_UnitObject.transform.parent = null;
        }



        // 表示するもの
        int start   = m_ListCurrent * 100;
        int end     = allNum - (m_ListCurrent + 1) * 100;

        if (end < 0)
        {
            end = 0;
        }

        int num = allNum;
        bool bFilterCountIncrement = false;

        for (int i = m_FriendList.m_BufferSize - 1; i >= 0; --i)
        {
            if (m_FriendList[i].m_UnitObject == null)
            {
                continue;
            }

            //フィルターで表示されてるのかどうかのチェック
            bFilterCountIncrement = false;
            // In filter mode, num also drops for rows that do not match. A row is shown only when
            // its unit fix_id equals that of some row in m_FriendFilterList, so rows sharing a
            // fix_id match together.
            if (bFilter == true)
            {
                for (int j = m_FriendFilterList.m_BufferSize - 1; j >= 0; --j)
                {
                    if (m_FriendList[i].m_UnitMasterData.fix_id == m_FriendFilterList[j].m_UnitMasterData.fix_id)
                    {
                        bFilterCountIncrement = true;
                        break;
                    }
                }
                --num;
            }
            else
            {
                --num;
                bFilterCountIncrement = true;
            }


            if (num >= end
                && num < allNum - start
                && bFilterCountIncrement == true
                )
            {
                // Shown icons are put under the grid, reset to unit scale and zero position, and
                // have their parts refreshed by AddPartsToUnitIcon. Every other icon is disabled.
                m_FriendList[i].m_UnitObject.transform.parent = m_DragNGUIGridObj.transform;
                m_FriendList[i].m_UnitObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                m_FriendList[i].m_UnitObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                
                // set
                MainMenuListSort.AddPartsToUnitIcon(m_FriendList[i].m_UnitIconParts, m_FriendList[i].m_FriendStruct.unit, m_FriendList[i].m_FriendStruct, m_FriendList[i].m_UnitMasterData);

                UnityUtil.SetObjectEnabled(m_FriendList[i].m_UnitObject, true);
            }
            else
            {
                UnityUtil.SetObjectEnabled(m_FriendList[i].m_UnitObject, false);
            }
        }

        // GridをRepositionする
        UIGrid gridScript = m_DragNGUIGridObj.GetComponent<UIGrid>();
        if (gridScript)
        {
            gridScript.repositionNow = true;
        }
        UnityUtil.SetDraggablePanelReset(m_DragNGUIDragPanelObj);
        UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObj, m_DragNGUIGridObj, 420.0f);
    }

    // リストセット時にソートタイプによってフィルターを掛ける
    private void SetFriendListFilterMask(int nSortType)
    {
        // For type 99, icons whose master data fails CheckFilterTarget are greyed out and the rest
        // are cleared. For any other type, every icon's grey-out is cleared. Rows without an icon
        // are skipped.
        for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
        {
            if (m_FriendList[i].m_UnitObject == null)
            {
                continue;
            }

            // Attributeだった場合はグレーアウト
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
