/*
 * Runs a menu page for editing parties. It keeps an editable copy of every stored party (four unit
 * slots each), shows one party at a time, and lists the player's units in a sorted, filterable,
 * paged grid beneath it. PageSwitchSetting builds that copy and the unit list on entry, so it must
 * run before Update reads m_PartyAssign or m_SortListUnit. Update polls touches each frame and
 * opens the select, info, sort and detail dialogs through MainMenuParam fields. It applies a
 * dialog's result on a later frame, once that dialog reports OK. Edits only set
 * m_PartyAssignChanged; PartyAssignServerSend posts all parties to the server when the page
 * switches away, and it polls the request across calls.
 */
using System;
using UnityEngine;

//----------------------------------------------------------
// 編成（一新版）
//----------------------------------------------------------
public class MainMenuSeqPartyForm2 : MainMenuSeq
{

    // ウィンドウの切替え
    private const int WINDOW_NONE = -1;
    private const int WINDOW_STATUS = 0;
    private const int WINDOW_LEADER_SKILL = 1;

    // リンク項目
    private const int LINKER_BACK = 0;
    /// <summary>
    /// Indices into m_LinkerObject. Start looks up each entry as a child node by name, and Update
    /// compares the released touch object against these entries to find which control was tapped.
    /// </summary>
    private const int LINKER_PARTY_NEXT = 1;
    private const int LINKER_PARTY_PREV = 2;
    //
    private const int LINKER_PARTY_GROUP_RATE = 4;
    /// <summary>
    /// Labels for the shown party's total HP and total cost, written by SetupCurrentPartyParam each
    /// time the party view is redrawn.
    /// </summary>
    private const int LINKER_PARTY_HP = 5;
    private const int LINKER_PARTY_COST = 6;
    //
    private const int LINKER_BUTTON_SORT = 7;
    /// <summary>
    /// Sort opens the sort dialog. The filter button's node is handed to
    /// MainMenuUtil.SetFilterElementsInfoList in Start to build the filter icon list.
    /// </summary>
    private const int LINKER_BUTTON_FILTER = 8;
    //
    private const int LINKER_LISTUNIT_PREV = 9;
    /// <summary>
    /// Paging controls for the unit grid and its page-number label, read by ChangeListUnit and
    /// SetupCurrentListUnit.
    /// </summary>
    private const int LINKER_LISTUNIT_NEXT = 10;
    private const int LINKER_LISTUNIT_GROUP_RATE = 11;
    //
    private const int LINKER_MAX = 12;

    // データ反映用
    private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];

    // 観えのデータ
    private GameObject[] m_PartyObject = new GameObject[5];
    /// <summary>
    /// Icon components for the party slots, with slot 0 as the leader. Element 4 is kept null, and
    /// the loops that run over all five entries skip it by their null checks.
    /// </summary>
    private MainMenuPartsCharaIcon[] m_PartyObjectParts = new MainMenuPartsCharaIcon[5];

    // 編成データ
    public class FormPartyAssign
    {
        /// <summary>
        /// A null field means the slot is empty. Slot 0 is the leader, which the empty-icon tap in
        /// Update refuses to clear.
        /// </summary>
        public ServerDataDefine.PacketStructUnit m_Unit0;
        public ServerDataDefine.PacketStructUnit m_Unit1;
        public ServerDataDefine.PacketStructUnit m_Unit2;
        public ServerDataDefine.PacketStructUnit m_Unit3;
    }
    /// <summary>
    /// Editable copy of every party, one entry per element of UserDataAdmin.m_StructPartyAssign,
    /// filled in PageSwitchSetting. Edits change only these slot fields; UserDataAdmin is replaced
    /// from the server reply in PartyAssignServerSend.
    /// </summary>
    private FormPartyAssign[] m_PartyAssign;

    // 編成データ切替え中可否
    private int m_PartyAssignAccess = 0;

    // 編成データに変化が発生しているか？
    private bool m_PartyAssignChanged = false;

    // キャラの編成枠指定
    private int m_CharaAssignAreaNum = -1;

    // パーティアサインサーバー通信用
    private uint m_PacketUniqueID = 0;

    // サーバーAPIエラーダイアログID
    private Dialog m_ServerAPIErrorDialog = null;

    // 所持ユニットリスト
    private TemplateList<SortParamUnit> m_SortListUnit = new TemplateList<SortParamUnit>();
    /// <summary>
    /// Sort type last applied. The value 99 marks the filter sort, which makes SetupUnitListMark
    /// reapply the filter mask after it changes the NG marks.
    /// </summary>
    private int m_SortListUnitSortType = 0;

    // 表示用のユニット情報
    public class SortParamUnit
    {
        /// <summary>
        /// One row of the owned-unit list. It holds the server data, the icon object and its parts
        /// (created only when the row first lands on a shown page), master data looked up by unit
        /// id, the favorite flag and the key that SortExec orders by.
        /// </summary>
        public ServerDataDefine.PacketStructUnit m_UnitStruct;
        public GameObject m_UnitObject;
        public MainMenuPartsCharaIcon m_UnitIconParts;
        public MasterDataParamChara m_UnitMasterData;
        public bool m_CharaLevelMax;
        public bool m_CharaFavorite;
        /// <summary>
        /// Key filled by the second callback passed to TemplateList.Sort. SortExec places larger
        /// values first.
        /// </summary>
        public ulong m_SortNum;
    }

    // 空キャラ
    private GameObject m_CharaIconEmpty;
    /// <summary>
    /// Extra icon placed in the grid. When a non-leader slot is selected, tapping it clears that
    /// slot. PageSwitchSetting destroys and rebuilds it on each fresh entry.
    /// </summary>
    private MainMenuPartsCharaIcon m_CharaIconEmptyParts;

    // ウィンドウ
    private GameObject m_WindowObjectLeaderSkill;

    // ドラッグ用
    private GameObject m_DraggablePanelObj;
    /// <summary>
    /// Tracks whether the drag panel has moved, so long presses and list taps are ignored while the
    /// player is scrolling. It stays null if the panel node is missing, and the checks then treat
    /// the panel as not moved.
    /// </summary>
    private DraggablePanelMoveCheck m_DraggablePanelChk;
    private GameObject m_DraggableGlidObj;

    // ユニット一覧ページ管理変数
    private int m_ListUnitNum;
    /// <summary>
    /// Page count and zero-based current page of the unit grid, both set by SetupCurrentListUnit.
    /// </summary>
    private int m_ListUnitCurrent;

    // ユニット選択ページ遷移の表示オブジェクト
    private GameObject m_ObjPrev;
    /// <summary>
    /// Arrow objects passed by ref to MainMenuUtil.GetListPageMaxNo together with the item count,
    /// each time the page count is recomputed.
    /// </summary>
    private GameObject m_ObjNext;

    // フィルター用
    private MainMenuUtil.FilterSelectInfo[] m_FilterInfoList = new MainMenuUtil.FilterSelectInfo[7];
    /// <summary>
    /// Units that pass the simple element filter, rebuilt by SortTypeChangeFilter. In filter mode,
    /// SetupCurrentListUnit uses its size as the item count for paging.
    /// </summary>
    private TemplateList<SortParamUnit> m_UnitFilterList = new TemplateList<SortParamUnit>();

    // カラー
    private Color m_ColorYellow;
    private Color m_ColorGray;

    //----------------------------------------------------------
    // 初期化
    //----------------------------------------------------------

    protected override void Start()
    {
        // Base setup runs first. The lookups below then cache child nodes by name, so renaming a
        // node in the prefab leaves the matching entry null.
        base.Start();

        // リンク階層を取得
        m_LinkerObject[LINKER_PARTY_NEXT] = UnityUtil.GetChildNode(gameObject, "PartySwitchR");
        m_LinkerObject[LINKER_PARTY_PREV] = UnityUtil.GetChildNode(gameObject, "PartySwitchL");
        //
        m_LinkerObject[LINKER_PARTY_GROUP_RATE] = UnityUtil.GetChildNode(gameObject, "PartyGroupNum");
        m_LinkerObject[LINKER_PARTY_HP] = UnityUtil.GetChildNode(gameObject, "PartyHP");
        m_LinkerObject[LINKER_PARTY_COST] = UnityUtil.GetChildNode(gameObject, "PartyCost");
        //
        m_LinkerObject[LINKER_BUTTON_SORT] = UnityUtil.GetChildNode(gameObject, "ListSort");
        m_LinkerObject[LINKER_BUTTON_FILTER] = UnityUtil.GetChildNode(gameObject, "ListFilterBtn");
        //
        m_LinkerObject[LINKER_LISTUNIT_PREV] = UnityUtil.GetChildNode(gameObject, "BackPage");
        m_LinkerObject[LINKER_LISTUNIT_NEXT] = UnityUtil.GetChildNode(gameObject, "NextPage");
        m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE] = UnityUtil.GetChildNode(gameObject, "ListNumMsg");
        //
        m_WindowObjectLeaderSkill = UnityUtil.GetChildNode(gameObject, "TabWindowLeaderSkill");

        //
        m_ObjPrev = UnityUtil.GetChildNode(m_LinkerObject[LINKER_LISTUNIT_PREV], "SwitchArrow");
        // The page arrows live under the prev/next page buttons and are later handed to
        // GetListPageMaxNo.
        m_ObjNext = UnityUtil.GetChildNode(m_LinkerObject[LINKER_LISTUNIT_NEXT], "SwitchArrow");

        // パーティ観え
        GameObject tObjPartyBase = UnityUtil.GetChildNode(gameObject, "PartyGroup0");
        // Slots 0 to 3 come from fixed child names under PartyGroup0. Each one gets a
        // MainMenuPartsCharaIcon added at runtime, which later calls use to draw icons, levels,
        // links and the selection frame.
        m_PartyObject[0] = UnityUtil.GetChildNode(tObjPartyBase, "PartyCharaLeader");
        m_PartyObject[1] = UnityUtil.GetChildNode(tObjPartyBase, "PartyChara1");
        m_PartyObject[2] = UnityUtil.GetChildNode(tObjPartyBase, "PartyChara2");
        m_PartyObject[3] = UnityUtil.GetChildNode(tObjPartyBase, "PartyChara3");
        // Element 4 has no slot object. Keeping it null lets SetupCurrentPartyParam,
        // CharaAssignNumSwitch and ResetFadeTiming loop over five entries while skipping it.
        m_PartyObject[4] = null;
        m_PartyObjectParts[0] = m_PartyObject[0].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[1] = m_PartyObject[1].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[2] = m_PartyObject[2].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[3] = m_PartyObject[3].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[4] = null;
        // All four party slots use the 84-size icon type, the same type the list icons and the
        // empty icon use.
        m_PartyObjectParts[0].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
        m_PartyObjectParts[1].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
        m_PartyObjectParts[2].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
        m_PartyObjectParts[3].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;

        // フィルター内容を設定
        m_FilterInfoList = MainMenuUtil.SetFilterElementsInfoList(m_LinkerObject[LINKER_BUTTON_FILTER]);

        // ドラッグ用の情報
        m_DraggableGlidObj = UnityUtil.GetChildNode(gameObject, "UIGrid");
        // The drag panel and its UIGrid are used by every icon placement, page change and grid
        // refresh that follows.
        m_DraggablePanelObj = UnityUtil.GetChildNode(gameObject, "UIDraggablePanel");
        if (m_DraggablePanelObj != null)
        {
            m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
        }

        // カラーの設定
        m_ColorYellow = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
        m_ColorGray = ColorUtil.GetColor(APP_COLOR.LABEL_GRAY);

        return;
    }

    /// <summary>
    /// Per-frame input handler. Tutorial state first decides which controls are locked. Next come
    /// the open dialogs; if any is up, the frame ends there, so no other input is handled. After
    /// that the order is back-to-title, sort button, pending sort request, filter icons, list
    /// paging, party switching, slot taps, slot long presses, list long presses and, last, list
    /// taps that fill the selected slot.
    /// </summary>
    public void Update()
    {
        //
        if (PageSwitchUpdate() == false) return;

        // ボタンの使用可否
        bool tButtonPartyAreaDisableUnit0 = false;
        // The lock flags start open. Only the tutorial block below sets them.
        bool tButtonPartyAreaDisableUnit1 = false;
        bool tButtonPartyAreaDisableUnit2 = false;
        bool tButtonPartyAreaDisableUnit3 = false;
        //
        bool tButtonDisablePartySwitching = false;
        bool tButtonDisableListUnitTouch = false;
        bool tButtonDisableListUnitLongPress = false;
        bool tButtonListUnitSwitch = false;
        //
        bool tButtonFilterEnabled = false;

        // チュートリアル時操作禁止
        if (Singleton<TutorialManager>.Instance != null)
        {
            // The tutorial lock applies only while the tutorial is unfinished and either the
            // party-form group or the unit-blend group is active.
            if (Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
            {
                if (Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_FORM) == true ||
                    Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND) == true)
                {
                    // When the queued step is one of these form steps, it is started here, so the
                    // tutorial overlay follows this page.
                    if (Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5010_00_FORM_BASE_MSG ||
                        Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5010_10_FORM_BASE_TAP ||
                        Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5010_20_FORM_BASE_ASSIGN ||
                        Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5010_30_FORM_BASE_FIX ||
                        Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5020_00_FORM_FINISH_MSG ||
                        Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5020_10_FORM_FINISH_TAP)
                    {
                        Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
                    }

                    // OK入力へ移動
                    if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5000_10_GO_FORM_TAP)
                    {
                        // The go-to-form tap step ends as soon as this page is running, and the
                        // frame stops there.
                        Singleton<TutorialManager>.Instance.TutorialStepEnd();
                        return;
                    }

                    // ステップ無効時撤退
                    if (Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk() == false)
                    {
                        // If the tutorial layout is not showing during these early steps, the step
                        // is ended and the frame stops, so the tutorial can move on to the next
                        // step.
                        if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5000_START ||
                            Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5010_00_FORM_BASE_MSG ||
                            Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5010_10_FORM_BASE_TAP ||
                            Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5020_00_FORM_FINISH_MSG)
                        {
                            Singleton<TutorialManager>.Instance.TutorialStepEnd();
                            return;
                        }
                    }
 
                    // 無効扱い
                    tButtonPartyAreaDisableUnit0 = true;
                    // From here every control is locked. The switches below reopen exactly one
                    // control for a given step, so the player can only do the action the tutorial
                    // asks for.
                    tButtonPartyAreaDisableUnit1 = true;
                    tButtonPartyAreaDisableUnit2 = true;
                    tButtonPartyAreaDisableUnit3 = true;
                    //
                    tButtonDisablePartySwitching = true;
                    tButtonDisableListUnitTouch = true;
                    tButtonDisableListUnitLongPress = true;
                    // tButtonFilterEnabled, set next, blocks the sort button, because the sort
                    // check below runs only when the flag is false.
                    tButtonListUnitSwitch = true;
                    //
                    tButtonFilterEnabled = true;

                    // ボタンの使用可否

                    // キャラパーティー枠
                    switch (Singleton<TutorialManager>.Instance.m_TutorialStepWork)
                    {
                        // The slot-tap step reopens only slot 3, so the player can only pick the
                        // last member slot.
                        case TUTORIAL_STEP.STEP_NEW_5010_10_FORM_BASE_TAP:
                            tButtonPartyAreaDisableUnit3 = false;
                            break;
                    }

                    // ユニット一覧画面
                    switch (Singleton<TutorialManager>.Instance.m_TutorialStepWork)
                    {
                        // The assign step reopens list taps. The tap handler then limits further
                        // which unit id it accepts.
                        case TUTORIAL_STEP.STEP_NEW_5010_20_FORM_BASE_ASSIGN:
                            tButtonDisableListUnitTouch = false;
                            break;
                    }
                }
            }
        }

        //
        if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SELECT_UNIT) == true)
        {
            // ダイアログの結果を確認
            if (MainMenuParam.m_DialogSelectUnit != null && MainMenuParam.m_DialogSelectUnitOK == true)
            {
                // キャラを選択した枠に連れて行く

                // データを抜き出す
                for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
                {
                    // エントリー情報検索
                    if (m_SortListUnit[i] == null || m_SortListUnit[i].m_UnitStruct == null ||
                        m_SortListUnit[i].m_UnitStruct.unique_id != MainMenuParam.m_DialogSelectUnit.unique_id) continue;

                    // 情報を変える
                    switch (m_CharaAssignAreaNum)
                    {
                        // The result is matched by unique_id against the owned list, and that
                        // entry's unit is stored into the slot picked earlier in
                        // m_CharaAssignAreaNum. With no slot selected (-1), no case matches and
                        // the slot contents stay as they were.
                        case 0: m_PartyAssign[m_PartyAssignAccess].m_Unit0 = m_SortListUnit[i].m_UnitStruct; break;
                        case 1: m_PartyAssign[m_PartyAssignAccess].m_Unit1 = m_SortListUnit[i].m_UnitStruct; break;
                        case 2: m_PartyAssign[m_PartyAssignAccess].m_Unit2 = m_SortListUnit[i].m_UnitStruct; break;
                        case 3: m_PartyAssign[m_PartyAssignAccess].m_Unit3 = m_SortListUnit[i].m_UnitStruct; break;
                    }

                    // パーティ内容を反映
                    SetupCurrentPartyParam(m_PartyAssignAccess);

                    // 編成済みマーク
                    SetupUnitListMark();

                    // アサイン演出開始
                    if (m_CharaAssignAreaNum >= 0) m_PartyObjectParts[m_CharaAssignAreaNum].SetAssignEffect();

                    // 編成データの変更有り
                    m_PartyAssignChanged = true;

                    // Only the first entry with a matching unique_id is used.
                    break;
                }

                // チュートリアル終了
                if (Singleton<TutorialManager>.Instance != null)
                {
                    // Confirming a unit ends the tutorial's fix step.
                    if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5010_30_FORM_BASE_FIX)
                        Singleton<TutorialManager>.Instance.TutorialStepEnd();
                }

                // ダイアログ値をクリア
                MainMenuParam.m_DialogSelectUnitBack = MAINMENU_SEQ.SEQ_SWITCH_PAGE;
                // Clearing the dialog fields keeps the same result from being applied again on the
                // next frame while the dialog still reports active.
                MainMenuParam.m_DialogSelectUnit = null;
                MainMenuParam.m_DialogSelectUnitOK = false;
                MainMenuParam.m_DialogSelectUnitFavorite = false;
                MainMenuParam.m_DialogSelectUnitCostOver = false;

                //ポップアップが出ちゃう
                ResetFadeTiming();
            }
            // While the select-unit dialog is active the rest of Update is skipped, whether or not
            // a result has arrived.
            return;
        }
        else if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SELECT_UNIT_AREA) == true)
        {
            // ダイアログの結果を確認(情報参照)
            if (MainMenuParam.m_DialogSelectUnitArea != null && MainMenuParam.m_DialogSelectUnitAreaOK == true)
            {
                // エリアを切替える
                CharaAssignNumSwitch(MainMenuParam.m_DialogSelectUnitAreaNum);

                // SE
                SoundUtil.PlaySE(SEID.SE_MENU_OK);

                // ダイアログ値をクリア
                MainMenuParam.m_DialogSelectUnitAreaBack = MAINMENU_SEQ.SEQ_SWITCH_PAGE;
                MainMenuParam.m_DialogSelectUnitArea = null;
                MainMenuParam.m_DialogSelectUnitAreaNum = -1;
                MainMenuParam.m_DialogSelectUnitAreaOK = false;
                MainMenuParam.m_DialogSelectUnitAreaFavorite = false;
            }
            // The area dialog's OK result moves the slot selection to the slot it was opened for
            // (m_DialogSelectUnitAreaNum). A later list tap then replaces the unit in that slot.
            return;
        }
        else if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SORT_UNIT_AREA) == true)
        {
            // ソートダイアログの動作結果
            return;
        }

        //
        if (MainMenuParam.m_IsDialog == false)
        {
            // タイトル画面へ戻る
            if (Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true)
            {
                // The back-to-title check runs only when no dialog is flagged and the tutorial is
                // absent or fully finished. A true result ends the frame.
                if (BackToTitleCommon() == true) return;
            }
        }

        // 汎用リンク確認
        if ((Input2DManager.Instance.m_TouchObjectRelease != null) && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) &&
            (tButtonFilterEnabled == false))
        {
            // ソートボタンの選択処理
            if ((Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_SORT]))
            {
                // ダイアログ値をセット
                MainMenuParam.m_DialogSelectSortType = new MAINMENU_SORT_SEQ[]
                    {
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ELEMENT,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_KIND,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ATTACK,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_HP,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_PLUS,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_COST,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ID,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_GET,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FAVORITE,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LEVEL,
                        MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RARE,
                    };
                // Picks, among the twelve listed choices, the entry that matches the saved
                // party-form sort type. MainMenuParam carries both values to the sort dialog.
                MainMenuParam.m_DialogNowSortType = MainMenuUtil.GetSelectNowSortType(MainMenuParam.m_DialogSelectSortType,
                                                                                            Singleton<LocalSaveManager>.Instance.LoadFuncSortTypePartyForm());

                // ダイアログ開始
                MainMenuParam.m_IsDialog = true;
                // m_IsDialog is set before the dialog starts, so the back-to-title check above is
                // skipped while it is open.
                Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SORT_UNIT_AREA);

                // SE
                SoundUtil.PlaySE(SEID.SE_MENU_OK);

                return;
            }
        }

        //
        if (MainMenuParam.m_ReqestSort == true)
        {
            // ソートをかける
            m_SortListUnitSortType = SortTypeChange(MainMenuParam.m_DialogEnterSortType);
            // When m_ReqestSort is true, SortTypeChange resorts the list with
            // m_DialogEnterSortType, rebuilds page 0 and clears the flag, so the request runs only
            // once.
            ResetFadeTiming();
        }

        // フィルター変更
        if ((Input2DManager.Instance.m_TouchObjectRelease != null) && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))
        {
            // チュートリアル中無効
            if (Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true)
            {
                // Filter icons respond only after the whole tutorial is finished. A tap switches
                // the icon state; then m_ObjNo -1 falls back to the normal sort, and any other
                // value runs the filter sort. Both use the saved sort type.
                for (int i = 0; i < m_FilterInfoList.Length; i++)
                {
                    if (Input2DManager.Instance.m_TouchObjectRelease == m_FilterInfoList[i].m_Obj)
                    {
                        // フィルター切替え
                        MainMenuUtil.SwitchFilterIcon(m_FilterInfoList[i].m_ObjNo, ref m_FilterInfoList, false);

                        // ソートをかける
                        if (m_FilterInfoList[i].m_ObjNo == -1)
                        {
                            m_SortListUnitSortType = SortTypeChange(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypePartyForm());
                        }
                        else
                        {
                            m_SortListUnitSortType = SortTypeChangeFilter(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypePartyForm());
                        }

                        // SE
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);

                        // Returning here keeps a filter tap from also being read as a paging,
                        // party or slot tap in the same frame.
                        return;
                    }
                }
            }
        }

        // ページ切り替え
        ChangeListUnit(tButtonListUnitSwitch);

        // 区画切替＆表示内容確認
        if (tButtonDisablePartySwitching == false)
        {
            // The party arrows change the shown party with wraparound, drop any slot selection and
            // mark the data as changed. The current party index is sent with the server request.
            if ((Input2DManager.Instance.m_TouchObjectRelease != null) && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))
            {
                // 切替え
                int tSwitchDirection = 0;
                if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PARTY_NEXT]) tSwitchDirection = 1;
                if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PARTY_PREV]) tSwitchDirection = -1;

                // 情報反映
                if (tSwitchDirection != 0)
                {
                    // SetupCurrentPartyParam wraps out-of-range indices, so this sum may be -1 or
                    // equal to the party count.
                    SetupCurrentPartyParam(m_PartyAssignAccess + tSwitchDirection);

                    // 編成キャラ指定を解除
                    CharaAssignNumSwitch(-1);

                    // SE
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);

                    // 編成データの変更有り
                    m_PartyAssignChanged = true;

                    //
                    ResetFadeTiming();
                }
            }
        }

        // キャラクター編成グループ内の操作
        if ((Input2DManager.Instance.m_TouchObjectRelease != null) && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))
        {
            // 反応確認
            int tCheckAssignNum = -1;
            // A tap on an unlocked slot: a filled slot opens the unit-area dialog for that unit,
            // and an empty slot becomes the selected slot for the next list tap.
            GameObject ttGameObject = Input2DManager.Instance.m_TouchObjectRelease;
            // Each check fires only if the tutorial has not locked its slot.
            if (tButtonPartyAreaDisableUnit0 == false && ttGameObject == m_PartyObject[0]) tCheckAssignNum = 0;
            if (tButtonPartyAreaDisableUnit1 == false && ttGameObject == m_PartyObject[1]) tCheckAssignNum = 1;
            if (tButtonPartyAreaDisableUnit2 == false && ttGameObject == m_PartyObject[2]) tCheckAssignNum = 2;
            if (tButtonPartyAreaDisableUnit3 == false && ttGameObject == m_PartyObject[3]) tCheckAssignNum = 3;

            // オブジェクト選択
            if (tCheckAssignNum >= 0)
            {
                // 反映キャラデータ取得
                ServerDataDefine.PacketStructUnit tCharaUnit = null;
                switch (tCheckAssignNum)
                {
                    case 0: tCharaUnit = m_PartyAssign[m_PartyAssignAccess].m_Unit0; break;
                    case 1: tCharaUnit = m_PartyAssign[m_PartyAssignAccess].m_Unit1; break;
                    case 2: tCharaUnit = m_PartyAssign[m_PartyAssignAccess].m_Unit2; break;
                    case 3: tCharaUnit = m_PartyAssign[m_PartyAssignAccess].m_Unit3; break;
                }

                // キャラ数確認
                if (tCharaUnit != null)
                {
                    // 対象キャラ情報ダイアログ

                    // ダイアログ値をセット
                    MainMenuParam.m_DialogSelectUnitArea = tCharaUnit;
                    // The DIALOG_SELECT_UNIT_AREA branch above handles this dialog's OK result on
                    // a later frame. Back points the flow at this page's sequence.
                    MainMenuParam.m_DialogSelectUnitAreaOK = false;
                    MainMenuParam.m_DialogSelectUnitAreaFavorite = false;
                    MainMenuParam.m_DialogSelectUnitAreaNum = tCheckAssignNum;
                    MainMenuParam.m_DialogSelectUnitAreaBack = MAINMENU_SEQ.SEQ_PARTY_FORM2;

                    // ダイアログ開始
                    Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SELECT_UNIT_AREA);

                    // SE
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                }
                else
                {
                    // キャラ観え切替
                    CharaAssignNumSwitch(tCheckAssignNum);

                    // SE
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);

                    // チュートリアル
                    if (Singleton<TutorialManager>.Instance != null)
                    {
                        // Selecting an empty slot ends the tutorial's slot-tap step.
                        if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5010_10_FORM_BASE_TAP)
                        {
                            Singleton<TutorialManager>.Instance.TutorialStepEnd();
                        }
                    }
                }
            }
        }

        // 編成枠ロングタッチ
        if (tButtonDisableListUnitLongPress == false)
        {
            // ロングタッチ
            if (Input2DManager.Instance.m_LongPressObject != null)
            {
                // ドラッグ中は除外
                if (m_DraggablePanelChk == null || m_DraggablePanelChk.m_DraggablePanelMoved == false)
                {
                    // 枠反応確認
                    int tCheckAssignNum = -1;
                    // Slot long presses ignore the per-slot tutorial locks. Only the long-press
                    // lock and the drag state filter them.
                    if (Input2DManager.Instance.m_LongPressObject == m_PartyObject[0]) tCheckAssignNum = 0;
                    if (Input2DManager.Instance.m_LongPressObject == m_PartyObject[1]) tCheckAssignNum = 1;
                    if (Input2DManager.Instance.m_LongPressObject == m_PartyObject[2]) tCheckAssignNum = 2;
                    if (Input2DManager.Instance.m_LongPressObject == m_PartyObject[3]) tCheckAssignNum = 3;

                    // オブジェクト選択
                    if (tCheckAssignNum != -1)
                    {
                        // 反映キャラデータ取得
                        ServerDataDefine.PacketStructUnit tCharaUnit = null;
                        switch (tCheckAssignNum)
                        {
                            case 0: tCharaUnit = m_PartyAssign[m_PartyAssignAccess].m_Unit0; break;
                            case 1: tCharaUnit = m_PartyAssign[m_PartyAssignAccess].m_Unit1; break;
                            case 2: tCharaUnit = m_PartyAssign[m_PartyAssignAccess].m_Unit2; break;
                            case 3: tCharaUnit = m_PartyAssign[m_PartyAssignAccess].m_Unit3; break;
                        }

                        // キャラ数確認
                        if (tCharaUnit != null)
                        {
                            // キャラ情報へパラメータを反映
                            MainMenuParam.m_CharaDetailCharaLevel = tCharaUnit.level;
                            // The detail page reads these MainMenuParam fields, so every field is
                            // written here. The link fields are zeroed when the unit has no linked
                            // unit.
                            MainMenuParam.m_CharaDetailCharaID = tCharaUnit.id;
                            MainMenuParam.m_CharaDetailCharaExp = tCharaUnit.exp;
                            MainMenuParam.m_CharaDetailCharaAddPow = tCharaUnit.add_pow;
                            MainMenuParam.m_CharaDetailCharaAddHP = tCharaUnit.add_hp;
                            MainMenuParam.m_CharaDetailCharaLBSkillLV = tCharaUnit.limitbreak_lv;

                            //　絆情報を引っ張ってくる
                            ServerDataDefine.PacketStructUnit tLinkUnit = CharaLinkUtil.GetLinkUnit(tCharaUnit.link_unique_id);
                            if (tLinkUnit != null)
                            {
                                MainMenuParam.m_CharaDetailCharaLinkTYPE = tLinkUnit.link_info;
                                MainMenuParam.m_CharaDetailCharaLinkID = tLinkUnit.id;
                                MainMenuParam.m_CharaDetailCharaLinkLv = tLinkUnit.level;
                                MainMenuParam.m_CharaDetailCharaLinkAddPow = tLinkUnit.add_pow;
                                MainMenuParam.m_CharaDetailCharaLinkAddHP = tLinkUnit.add_hp;
                                // For an assist link, the link point shown is the unit's own;
                                // otherwise it is the linked unit's.
                                if (tLinkUnit.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST)
                                {
                                    // サポート絆は自身のポイントを参照
                                    MainMenuParam.m_CharaDetailCharaLinkPoint = tCharaUnit.link_point;
                                }
                                else
                                {
                                    MainMenuParam.m_CharaDetailCharaLinkPoint = tLinkUnit.link_point;
                                }
                            }
                            else
                            {
                                MainMenuParam.m_CharaDetailCharaLinkTYPE = 0;
                                MainMenuParam.m_CharaDetailCharaLinkID = 0;
                                MainMenuParam.m_CharaDetailCharaLinkLv = 0;
                                MainMenuParam.m_CharaDetailCharaLinkAddPow = 0;
                                MainMenuParam.m_CharaDetailCharaLinkAddHP = 0;
                                MainMenuParam.m_CharaDetailCharaLinkPoint = 0;
                            }

                            // 戻り先を指定
                            MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_FORM2;

                            // 情報にシーケンスを投げる
                            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL);

                            // SE
                            SoundUtil.PlaySE(SEID.SE_MENU_OK);
                        }
                    }
                }
            }
        }

        // ユニットボタン
        if (m_DraggablePanelChk == null || m_DraggablePanelChk.m_DraggablePanelMoved == false)
        {
            // ロングタッチ
            if (tButtonDisableListUnitLongPress == false && Input2DManager.Instance.m_LongPressObject != null)
            {
                // キャラ情報反映を確認
                SortParamUnit tCharaStruct = null;
                // A long press on a list icon fills the same detail fields from the entry whose
                // object was pressed. It then returns, so no tap is handled in this frame.
                for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
                {
                    //
                    if (m_SortListUnit[i] == null || m_SortListUnit[i].m_UnitStruct == null || m_SortListUnit[i].m_UnitObject == null ||
                        m_SortListUnit[i].m_UnitObject != Input2DManager.Instance.m_LongPressObject) continue;

                    // キャラ情報へパラメータを反映
                    MainMenuParam.m_CharaDetailCharaLevel = m_SortListUnit[i].m_UnitStruct.level;
                    MainMenuParam.m_CharaDetailCharaID = m_SortListUnit[i].m_UnitStruct.id;
                    MainMenuParam.m_CharaDetailCharaExp = m_SortListUnit[i].m_UnitStruct.exp;
                    MainMenuParam.m_CharaDetailCharaAddPow = m_SortListUnit[i].m_UnitStruct.add_pow;
                    MainMenuParam.m_CharaDetailCharaAddHP = m_SortListUnit[i].m_UnitStruct.add_hp;
                    MainMenuParam.m_CharaDetailCharaLBSkillLV = m_SortListUnit[i].m_UnitStruct.limitbreak_lv;

                    //　絆情報を引っ張ってくる
                    tCharaStruct = m_SortListUnit[i];
                    ServerDataDefine.PacketStructUnit tLinkUnit = CharaLinkUtil.GetLinkUnit(tCharaStruct.m_UnitStruct.link_unique_id);
                    if (tLinkUnit != null)
                    {
                        MainMenuParam.m_CharaDetailCharaLinkTYPE = tLinkUnit.link_info;
                        MainMenuParam.m_CharaDetailCharaLinkID = tLinkUnit.id;
                        MainMenuParam.m_CharaDetailCharaLinkLv = tLinkUnit.level;
                        MainMenuParam.m_CharaDetailCharaLinkAddPow = tLinkUnit.add_pow;
                        MainMenuParam.m_CharaDetailCharaLinkAddHP = tLinkUnit.add_hp;
                        if (tLinkUnit.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST)
                        {
                            MainMenuParam.m_CharaDetailCharaLinkPoint = tCharaStruct.m_UnitStruct.link_point;
                        }
                        else
                        {
                            MainMenuParam.m_CharaDetailCharaLinkPoint = tLinkUnit.link_point;
                        }
                    }
                    else
                    {
                        MainMenuParam.m_CharaDetailCharaLinkTYPE = 0;
                        MainMenuParam.m_CharaDetailCharaLinkID = 0;
                        MainMenuParam.m_CharaDetailCharaLinkLv = 0;
                        MainMenuParam.m_CharaDetailCharaLinkAddPow = 0;
                        MainMenuParam.m_CharaDetailCharaLinkAddHP = 0;
                        MainMenuParam.m_CharaDetailCharaLinkPoint = 0;
                    }

                    // 戻り先を指定
                    MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_FORM2;

                    // 情報にシーケンスを投げる
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL);

                    // SE
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);

                    return;
                }
            }

            // キャラ編成グループの編集
            if (tButtonDisableListUnitTouch == false && m_CharaAssignAreaNum >= 0 &&
                Input2DManager.Instance.m_LongPressObject == null)
            {
                // タッチ
                if ((Input2DManager.Instance.m_TouchObjectRelease != null) && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))
                {
                    // はずす
                    if (Input2DManager.Instance.m_TouchObjectRelease == m_CharaIconEmpty)
                    {
                        // アサイン内容を削除
                        if (m_CharaAssignAreaNum != 0)
                        {
                            // This runs only for slots 1 to 3; the leader slot gets the NG sound
                            // instead. Clearing nulls the slot in the working copy, then the party
                            // view and list marks are redrawn, so the removed unit becomes
                            // selectable again.
                            switch (m_CharaAssignAreaNum)
                            {
                                case 0: m_PartyAssign[m_PartyAssignAccess].m_Unit0 = null; break;
                                case 1: m_PartyAssign[m_PartyAssignAccess].m_Unit1 = null; break;
                                case 2: m_PartyAssign[m_PartyAssignAccess].m_Unit2 = null; break;
                                case 3: m_PartyAssign[m_PartyAssignAccess].m_Unit3 = null; break;
                            }

                            // パーティ内容を反映
                            SetupCurrentPartyParam(m_PartyAssignAccess);

                            // 編成済みマーク
                            SetupUnitListMark();

                            // アサインデータに変化あり
                            m_PartyAssignChanged = true;

                            // SE
                            SoundUtil.PlaySE(SEID.SE_MENU_RET);
                        }
                        else
                        {
                            // SE
                            SoundUtil.PlaySE(SEID.SE_MENU_NG);
                        }
                    }

                    // ユニットリスト確認
                    for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
                    {
                        // 反応確認
                        if (m_SortListUnit[i] == null || m_SortListUnit[i].m_UnitStruct == null || m_SortListUnit[i].m_UnitObject == null ||
                            m_SortListUnit[i].m_UnitObject != Input2DManager.Instance.m_TouchObjectRelease) continue;

                        // アサイン済みならスルー
                        bool tCheckAssign = false;
                        // A unit already in any slot of the shown party is rejected with the NG
                        // sound, as is an assist-linked unit. continue keeps scanning, though the
                        // tap matches at most one icon.
                        if (m_PartyAssign[m_PartyAssignAccess].m_Unit0 != null && m_PartyAssign[m_PartyAssignAccess].m_Unit0.unique_id == m_SortListUnit[i].m_UnitStruct.unique_id ||
                            m_PartyAssign[m_PartyAssignAccess].m_Unit1 != null && m_PartyAssign[m_PartyAssignAccess].m_Unit1.unique_id == m_SortListUnit[i].m_UnitStruct.unique_id ||
                            m_PartyAssign[m_PartyAssignAccess].m_Unit2 != null && m_PartyAssign[m_PartyAssignAccess].m_Unit2.unique_id == m_SortListUnit[i].m_UnitStruct.unique_id ||
                            m_PartyAssign[m_PartyAssignAccess].m_Unit3 != null && m_PartyAssign[m_PartyAssignAccess].m_Unit3.unique_id == m_SortListUnit[i].m_UnitStruct.unique_id)
                        {
                            tCheckAssign = true;
                        }

                        // サポートキャラも選べない
                        bool tSupportChara = false;
                        if (m_SortListUnit[i].m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST)
                        {
                            // サポートキャラ
                            tSupportChara = true;
                        }

                        // 選択不可
                        if (tCheckAssign == true || tSupportChara == true)
                        {
                            // SE
                            SoundUtil.PlaySE(SEID.SE_MENU_NG);
                            continue;
                        }

                        // チュートリアル時は指定キャラ以外は選べない
                        if (Singleton<TutorialManager>.Instance != null &&
                            Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5010_20_FORM_BASE_ASSIGN)
                        {
                            // During the tutorial assign step only one unit id is accepted. It is
                            // picked by first_select_num, and 31 is kept for any value other than
                            // 1 to 3. A match ends the step before the cost check.
                            uint tTutorialCharaID = 31;
                            switch ((uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
                            {
                                case 1:
                                    tTutorialCharaID = 31;
                                    break;
                                case 2:
                                    tTutorialCharaID = 25;
                                    break;
                                case 3:
                                    tTutorialCharaID = 28;
                                    break;
                            }

                            if (m_SortListUnit[i].m_UnitStruct.id != tTutorialCharaID)
                            {
                                // SE
                                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                                continue;
                            }

                            Singleton<TutorialManager>.Instance.TutorialStepEnd();
                        }

                        // コストチェック
                        bool tCostOver = false;
                        // Cost check: add up the unit and link costs of all four slots, subtract
                        // the slot being replaced and add the candidate. Example: slots cost 10,
                        // 8, 0 and 5 with no links, slot 1 is selected and the candidate costs 12,
                        // so 23 - 8 + 12 = 27. With total_party 25 the party is over its cap.
                        int i32AssignAreaCost = 0;
                        i32AssignAreaCost += ServerDataUtil.GetPacketUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit0);
                        i32AssignAreaCost += ServerDataUtil.GetPacketUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit1);
                        i32AssignAreaCost += ServerDataUtil.GetPacketUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit2);
                        i32AssignAreaCost += ServerDataUtil.GetPacketUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit3);
                        i32AssignAreaCost += CharaLinkUtil.GetLinkUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit0);
                        i32AssignAreaCost += CharaLinkUtil.GetLinkUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit1);
                        i32AssignAreaCost += CharaLinkUtil.GetLinkUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit2);
                        i32AssignAreaCost += CharaLinkUtil.GetLinkUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit3);
                        switch (m_CharaAssignAreaNum)
                        {
                            case 0: i32AssignAreaCost -= ServerDataUtil.GetPacketUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit0);
                                i32AssignAreaCost -= CharaLinkUtil.GetLinkUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit0);
                                break;
                            case 1: i32AssignAreaCost -= ServerDataUtil.GetPacketUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit1);
                                i32AssignAreaCost -= CharaLinkUtil.GetLinkUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit1);
                                break;
                            case 2: i32AssignAreaCost -= ServerDataUtil.GetPacketUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit2);
                                i32AssignAreaCost -= CharaLinkUtil.GetLinkUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit2);
                                break;
                            case 3: i32AssignAreaCost -= ServerDataUtil.GetPacketUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit3);
                                i32AssignAreaCost -= CharaLinkUtil.GetLinkUnitCost(m_PartyAssign[m_PartyAssignAccess].m_Unit3);
                                break;
                        }
                        i32AssignAreaCost += ServerDataUtil.GetPacketUnitCost(m_SortListUnit[i].m_UnitStruct);
                        i32AssignAreaCost += CharaLinkUtil.GetLinkUnitCost(m_SortListUnit[i].m_UnitStruct);
                        // Going over the cap does not block the choice. The flag travels to the
                        // select dialog in m_DialogSelectUnitCostOver.
                        if (i32AssignAreaCost > (long)Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_party)
                        {
                            Debug.LogError("Party Cost Over!");
                            tCostOver = true;
                        }

                        // ダイアログ値をセット
                        MainMenuParam.m_DialogSelectUnit = m_SortListUnit[i].m_UnitStruct;
                        // The dialog receives the candidate unit. The DIALOG_SELECT_UNIT branch
                        // applies its OK result on a later frame.
                        MainMenuParam.m_DialogSelectUnitOK = false;
                        MainMenuParam.m_DialogSelectUnitFavorite = false;
                        MainMenuParam.m_DialogSelectUnitBack = MAINMENU_SEQ.SEQ_PARTY_FORM2;
                        MainMenuParam.m_DialogSelectUnitCostOver = tCostOver;

                        // ダイアログ開始
                        Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SELECT_UNIT);

                        // SE
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);

                        // One matching icon opens one dialog, and the scan stops.
                        break;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Runs after Update each frame. It passes the drag panel's current local Y to every list icon
    /// that registered a visible switch, so icons can toggle as the grid scrolls. It needs
    /// m_DraggablePanelObj from Start.
    /// </summary>
    void LateUpdate()
    {
        // 表示切替判定
        float tDragPosY = m_DraggablePanelObj.transform.localPosition.y;
        for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
        {
            if (m_SortListUnit[i] == null)
                continue;
            if (m_SortListUnit[i].m_UnitIconParts == null)
                continue;
            if (m_SortListUnit[i].m_UnitIconParts.m_bHasVisibleSwitch == false)
                continue;

            m_SortListUnit[i].m_UnitIconParts.UpdateVisibleSwitch(tDragPosY);
        }
    }

    //----------------------------------------------------------
    // 編成
    //----------------------------------------------------------

    // 編成枠の指定切替え
    private void CharaAssignNumSwitch(int nCharaAssignNum)
    {
        // 情報を変える
        m_CharaAssignAreaNum = nCharaAssignNum;

        // ノードの情報を変える(編成枠)
        for (int i = 0; i < 5; i++)
        {
            // Passing -1 deselects every slot. Example: passing 2 highlights slot 2 and clears
            // slots 0, 1 and 3, while null element 4 is skipped.
            if (m_PartyObjectParts[i] == null) continue;

            if (i == m_CharaAssignAreaNum)
            {
                m_PartyObjectParts[i].SetObjectSelectArea();
            }
            else
            {
                m_PartyObjectParts[i].DelObjectSelectArea();
            }
        }

        // 編成済み判別のマークの付け方を切り替え
        SetupUnitListMark();
    }

    // 編成データの表示
    private void SetupCurrentPartyParam(int nPartyNum)
    {
        // 編成データの境界値確認
        if (nPartyNum >= Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length) nPartyNum = 0;
        // Wraps the party index. With 5 parties, 5 becomes 0 and -1 becomes 4; any value at or
        // above the count, such as 7, also becomes 0.
        if (nPartyNum < 0) nPartyNum = Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length - 1;

        // 情報保持
        m_PartyAssignAccess = nPartyNum;

        // 情報取得
        int tPartyAssing = nPartyNum + 1;

        // 項目に反映
        switch (tPartyAssing)
        {
            // The label shows the one-based number with an English suffix. Index 0 gives 1st, 1
            // gives 2nd, 2 gives 3rd, and every later index uses th, so index 3 reads 4th.
            case 1: UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_PARTY_GROUP_RATE], string.Format(GameTextUtil.GetText("PARTY_NUM_RATE"), (tPartyAssing + "st"))); break;
            case 2: UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_PARTY_GROUP_RATE], string.Format(GameTextUtil.GetText("PARTY_NUM_RATE"), (tPartyAssing + "nd"))); break;
            case 3: UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_PARTY_GROUP_RATE], string.Format(GameTextUtil.GetText("PARTY_NUM_RATE"), (tPartyAssing + "rd"))); break;
            default: UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_PARTY_GROUP_RATE], string.Format(GameTextUtil.GetText("PARTY_NUM_RATE"), (tPartyAssing + "th"))); break;
        }

        // 編成項目を更新(リーダースキル)
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectLeaderSkill, "SkillName"), " ");
        // The leader skill labels are blanked first, so a party without a leader, or a leader
        // without skill data, shows nothing left over from the previous party.
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectLeaderSkill, "SkillDetail"), " ");

        // 編成項目を更新(全キャラ)
        // 反映キャラデータ取得
        ServerDataDefine.PacketStructUnit[] tCharaUnit = new ServerDataDefine.PacketStructUnit[5];
        // Five entries are built although only four slots exist. The fifth stays null, which
        // matches the null fifth party icon.
        tCharaUnit[0] = (m_PartyAssign[m_PartyAssignAccess].m_Unit0 != null) ? m_PartyAssign[m_PartyAssignAccess].m_Unit0 : null;
        tCharaUnit[1] = (m_PartyAssign[m_PartyAssignAccess].m_Unit1 != null) ? m_PartyAssign[m_PartyAssignAccess].m_Unit1 : null;
        tCharaUnit[2] = (m_PartyAssign[m_PartyAssignAccess].m_Unit2 != null) ? m_PartyAssign[m_PartyAssignAccess].m_Unit2 : null;
        tCharaUnit[3] = (m_PartyAssign[m_PartyAssignAccess].m_Unit3 != null) ? m_PartyAssign[m_PartyAssignAccess].m_Unit3 : null;

        // 編成データの生成
        CharaOnce[] tCharaOnce = new CharaOnce[5];
        CharaParty tCharaParty = new CharaParty();
        // Each filled slot becomes a CharaOnce set up from its id, level, limit-break level, plus
        // values and link data, while empty slots stay null. PartySetupMenu then computes the
        // totals shown below.
        for (int i = 0; i < tCharaUnit.Length; i++)
        {
            // 編成データへの変換
            if (tCharaUnit[i] != null)
            {
                tCharaOnce[i] = new CharaOnce();
                tCharaOnce[i].CharaSetupFromID(tCharaUnit[i].id, (int)tCharaUnit[i].level,
                                                (int)tCharaUnit[i].limitbreak_lv, (int)tCharaUnit[i].add_pow, (int)tCharaUnit[i].add_hp,
                                                tCharaUnit[i].link_unique_id, tCharaUnit[i].link_point);
            }
        }

        // データ取得
        tCharaParty.PartySetupMenu(tCharaOnce);

        // 自陣営コスト上限
        uint tHavePartyPointMax = 0;
        // The cost cap falls back to 0 when player data is missing, and then any non-zero cost is
        // shown in red.
        if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null)
        {
            tHavePartyPointMax = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_party;
        }

        // コスト
        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_PARTY_COST], tCharaParty.m_PartyTotalCost + " / " + tHavePartyPointMax);
        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_PARTY_HP], tCharaParty.m_PartyTotalHPMax);
        // The cost text is white while the total is at or under the cap and red above it; for
        // example, 27 / 25 shows red.
        if (tHavePartyPointMax >= tCharaParty.m_PartyTotalCost) UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_PARTY_COST], Color.white);
        else UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_PARTY_COST], Color.red);

        // 編成項目を更新(キャラ情報)
        for (int i = 0; i < m_PartyObject.Length; i++)
        {
            // 編成データ情報取得
            MasterDataParamChara tCharaParamMaster = null;
            if (tCharaOnce[i] != null)
            {
                tCharaParamMaster = tCharaOnce[i].m_CharaMasterDataParam;
            }

            // 編成項目へ情報反映
            if (m_PartyObjectParts[i] != null)
            {
                // データ反映
                if (tCharaParamMaster != null)
                {
                    // The level label shows the sum of plus HP and plus attack as a single plus
                    // value.
                    uint tAddPow = (uint)(tCharaOnce[i].m_CharaPlusHP + tCharaOnce[i].m_CharaPlusPow);
                    uint tCharaLevel = (uint)tCharaOnce[i].m_CharaLevel;
                    m_PartyObjectParts[i].SetObjectIconAndLevel(tCharaParamMaster, tCharaLevel, tAddPow);
                }
                else
                {
                    m_PartyObjectParts[i].SetObjectIcon(null);
                    m_PartyObjectParts[i].DelObjectLevel();
                }

                //　絆マーク
                if (tCharaUnit[i] != null)
                {
                    // For linked units the link mark is removed and then redrawn, so switching
                    // parties does not leave an old mark behind.
                    if (tCharaUnit[i].link_info != (uint)ServerDataDefine.LINK_INFO.LINK_INFO_NONE)
                    {
                        m_PartyObjectParts[i].DelObjectLink();
                        m_PartyObjectParts[i].SetObjectLink(tCharaUnit[i], null);
                    }
                    else
                    {
                        m_PartyObjectParts[i].DelObjectLink();
                    }
                }
                else
                {
                    m_PartyObjectParts[i].DelObjectLink();
                }
            }

            // リーダースキル情報反映
            if (tCharaParamMaster != null && i == 0)
            {
                // Only slot 0's master data feeds the leader skill window.
                MasterDataSkillLeader tCharaLeaderSkill = MasterDataUtil.GetLeaderSkillParamFromID(tCharaParamMaster.skill_leader);
                if (tCharaLeaderSkill != null)
                {
                    UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectLeaderSkill, "SkillName"), tCharaLeaderSkill.name);
                    UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectLeaderSkill, "SkillDetail"), tCharaLeaderSkill.detail);
                }
            }
        }
    }

    // アサイン内容のサーバー送信
    // メインループ抜ける場合: false
    public bool PartyAssignServerSend()
    {
        // エラーダイアログ表示中
        if (m_ServerAPIErrorDialog != null)
        {
            // エラーダイアログ押しボタン反応確認
            if (m_ServerAPIErrorDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
            {
                // エラーダイアログを解放
                m_ServerAPIErrorDialog = null;

                // メインメニュートップへ戻る
                Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_MAINMENU);
                // After the error dialog is answered, the page requests the main menu scene and
                // drops the tracked send and the changed flag. It returns false, so the caller
                // stops waiting; while the dialog is still open it keeps returning true.
                m_PacketUniqueID = 0;
                m_PartyAssignChanged = false;
                return (false);
            }

            // ダイアログ表示中
            return (true);
        }

        //
        if (m_PacketUniqueID == 0)
        {
            //
            if (m_PartyAssignChanged == false) return (false);

            // アサインデータ読み込みと送信
            ServerDataDefine.PacketStructPartyAssign[] tPartyAssignPacket = new ServerDataDefine.PacketStructPartyAssign[Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length];
            // Every party is sent, not just the shown one, with 0 for an empty slot, and the shown
            // party index goes along as the second argument. The returned id is stored, and while
            // it is non-zero, later calls poll it instead of sending again.
            for (int i = 0; i < tPartyAssignPacket.Length; i++)
            {
                // 編成データ内容を設定
                tPartyAssignPacket[i] = new ServerDataDefine.PacketStructPartyAssign();
                tPartyAssignPacket[i].unit0_unique_id = (m_PartyAssign[i].m_Unit0 != null) ? m_PartyAssign[i].m_Unit0.unique_id : 0;
                tPartyAssignPacket[i].unit1_unique_id = (m_PartyAssign[i].m_Unit1 != null) ? m_PartyAssign[i].m_Unit1.unique_id : 0;
                tPartyAssignPacket[i].unit2_unique_id = (m_PartyAssign[i].m_Unit2 != null) ? m_PartyAssign[i].m_Unit2.unique_id : 0;
                tPartyAssignPacket[i].unit3_unique_id = (m_PartyAssign[i].m_Unit3 != null) ? m_PartyAssign[i].m_Unit3.unique_id : 0;
            }

            // サーバーリクエスト
            m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_UnitPartyAssign(tPartyAssignPacket, m_PartyAssignAccess);

            // 他行程への以降確認
            return (true);
        }

        // 通信処理待ち状態確認
        if (ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false)
        {
            // その他の通信中状態の表現
            return (true);
        }

        // A missing result or any code other than success shows an error dialog, and the method
        // keeps returning true until the dialog is answered.
        PacketDataResult tDateResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
        if (tDateResult == null || tDateResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
        {
            Debug.LogError("ServerPacketError!");
            SoundUtil.PlaySE(SEID.SE_MENU_NG);

            if (tDateResult != null)
            {
                // The link-sale error has its own text. Any other code is formatted as a number
                // into the generic cancel message.
                if (tDateResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_LINKSYSTEM_SALE_ERROR)
                {
                    m_ServerAPIErrorDialog = DialogManager.Open1B("UNIT_PARTY_ERR_LINK_TITLE", "UNIT_PARTY_ERR_LINK_DETAIL", "BTN_OK", true, true);
                }
                else
                {
                    string tmpMessageTitle = GameTextUtil.GetText("ERROR_MSG_CANCEL_TITLE");
                    string tmpMessage = string.Format(GameTextUtil.GetText("ERROR_MSG_CANCEL"), (int)tDateResult.m_PacketCode);
                    m_ServerAPIErrorDialog = DialogManager.Open1B_Direct(tmpMessageTitle, tmpMessage, "BTN_HAI", true, true);
                }
            }
            else
            {
                string tmpMessageTitle = GameTextUtil.GetText("ERROR_MSG_CANCEL_TITLE");
                // With no result object, a fixed code is formatted into the message instead.
                string tmpMessage = string.Format(GameTextUtil.GetText("ERROR_MSG_CANCEL"), 65520);
                m_ServerAPIErrorDialog = DialogManager.Open1B_Direct(tmpMessageTitle, tmpMessage, "BTN_HAI", true, true);
            }

            // ダイアログ表示中
            return (true);
        }

        // 情報反映
        if (ServerDataParam.m_RecvPacketUnitPartyAssign != null && ServerDataParam.m_RecvPacketUnitPartyAssign.result != null &&
            ServerDataParam.m_RecvPacketUnitPartyAssign.result.player != null)
        {
            // プレイヤー情報を置き換える
            Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketUnitPartyAssign.result.player;
            // On success the player record is replaced from the reply and ConvertPartyAssing is
            // called, and the received packet is released.
            Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();

            // 情報の更新
            ServerDataParam.m_RecvPacketUnitPartyAssign = null;
        }

        // 送信情報を消す
        m_PacketUniqueID = 0;
        // Clearing both fields makes later calls return false at once until another edit is made.
        m_PartyAssignChanged = false;
        if (Singleton<TutorialManager>.Instance != null)
        {
            // Finishing the send ends the form-finish tutorial step and activates the unit-blend
            // tutorial group if that group is not finished.
            if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5020_10_FORM_FINISH_TAP)
            {
                // リーダースキル単体演出終了
                Singleton<TutorialManager>.Instance.TutorialStepEnd();

                // 釣り書き増えるよ
                if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND))
                {
                    Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND);
                }
            }
        }

        //
        return (false);
    }

    // base
    public override bool PageSwitchEventDisableAfter(MAINMENU_SEQ eNextMainMenuSeq)
    {
        base.PageSwitchEventDisableAfter(eNextMainMenuSeq);

        // Moving to the character detail page skips the send. m_PartyAssignChanged stays set, so
        // the edits are sent on a later page switch. Every other destination passes on
        // PartyAssignServerSend's result.
        if (eNextMainMenuSeq == MAINMENU_SEQ.SEQ_CHARA_DETAIL)
        {
            // 遷移先が指定キャラ詳細
            // 編成送信状態だとサーバー側が怒ってくるのでスキップ
            return (false);
        }

        // 編成送信
        return (PartyAssignServerSend());
    }

    // ページ切替え設定
    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
        base.PageSwitchSetting(bActive, bBack);
        // Nothing more runs on deactivation. On activation the caption and under-message are set
        // and any tracked send id is dropped. When returning to the page (bBack), only the filter
        // icons and the drag panel height are restored; the lists, party copy and changed flag are
        // kept, so edits made before opening the detail page survive.
        if (bActive == false) return;

        // キャプション表示
        MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_UNITS,
                                                GameTextUtil.GetText("CAPTION_SUB_MSG_UNIT_PARTY"));

        // 下線表示の切替え
        MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_FORM_SEL_ASSIGN"));

        // 初期化
        m_PacketUniqueID = 0;

        // 戻る場合
        if (bBack == true)
        {
            // 設定したフィルタの脱着
            MainMenuUtil.SwitchFilterIcon(MainMenuParam.m_FilterSelectElement, ref m_FilterInfoList, false);

            // ドラッグパネルの最下部を調整
            UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj, m_DraggableGlidObj, 220.0f);

            // 戻る時以外の処理はしない
            return;
        }

        // フィルターの初期化
        MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);

        // 編成への変化なし
        m_PartyAssignChanged = false;

        // 空キャラの設定
        if (m_CharaIconEmpty != null)
        {
            // On each fresh entry the empty icon is destroyed and recreated. It is unparented
            // first so it leaves the grid at once, because Destroy only takes effect at the end of
            // the frame.
            if (m_CharaIconEmpty != null) m_CharaIconEmpty.transform.parent = null;
            Destroy(m_CharaIconEmpty);
            m_CharaIconEmpty = null;
        }
        //
        m_CharaIconEmpty = Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084) as GameObject;
        m_CharaIconEmpty.transform.parent = m_DraggableGlidObj.transform;
        m_CharaIconEmpty.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        m_CharaIconEmpty.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
        m_CharaIconEmptyParts = m_CharaIconEmpty.AddComponent<MainMenuPartsCharaIcon>();
        m_CharaIconEmptyParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
        // The reject sprite with null master data makes this icon look like an empty slot.
        // SetupUnitListMark marks it NG unless a non-leader slot is selected.
        m_CharaIconEmptyParts.m_CharaEmptySprite = "chara_icon_reject";
        m_CharaIconEmptyParts.SetObjectIconAlpha(null);
        // UIDragPanelContents lets a drag that starts on the icon scroll the panel.
        UnityUtil.AddComponent(m_CharaIconEmpty, "UIDragPanelContents");
        UnityUtil.SetObjectEnabled(m_CharaIconEmpty, true);
        m_CharaIconEmptyParts.SetupVisibleSwitch(m_CharaIconEmpty, m_DraggablePanelObj);

        // 既存のユニットアイコンを破棄
        if (m_SortListUnit != null)
        {
            // Each entry owns its icon object, so the old objects are destroyed before the list is
            // rebuilt.
            for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
            {
                if (m_SortListUnit[i].m_UnitObject != null) m_SortListUnit[i].m_UnitObject.transform.parent = null;
                Destroy(m_SortListUnit[i].m_UnitObject);
                m_SortListUnit[i].m_UnitObject = null;
            }
            m_SortListUnit.Clear();
        }

        // キャラ所持情報
        TemplateList<long> tFavorLongList = Singleton<LocalSaveManager>.Instance.LoadFuncAddFavoriteUnit();

        // ユニット一覧を初期化
        m_SortListUnit.Release();

        // パケットデータ確認
        m_SortListUnit.Alloc(Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length);

        // サーバー情報反映
        for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length; i++)
        {
            // Null entries in unit_list are skipped. The favorite flag comes from the unique ids
            // saved locally.
            ServerDataDefine.PacketStructUnit tPacketUnit = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[i];
            if (tPacketUnit == null) continue;

            // ユニット情報に変換
            SortParamUnit tUnitStruct = new SortParamUnit();
            tUnitStruct.m_UnitStruct = tPacketUnit;
            tUnitStruct.m_UnitMasterData = null;
            tUnitStruct.m_UnitIconParts = null;
            tUnitStruct.m_UnitObject = null;
            tUnitStruct.m_CharaLevelMax = false;
            if (tFavorLongList != null && tFavorLongList.ChkInside(TemplateListSort.ChkInsideLong, tUnitStruct.m_UnitStruct.unique_id) == true)
                tUnitStruct.m_CharaFavorite = true;
            else
                tUnitStruct.m_CharaFavorite = false;

            // ユニット情報を登録
            m_SortListUnit.Add(tUnitStruct);
        }

        // マスターデータを参照
        for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
        {
            // エントリー情報検索
            if (m_SortListUnit[i] == null || m_SortListUnit[i].m_UnitStruct == null)
                continue;

            // パケットを元にマスターデータを検索
            m_SortListUnit[i].m_UnitMasterData = MasterDataUtil.GetCharaParamFromID(m_SortListUnit[i].m_UnitStruct.id);

            // マスターデータが見つからない場合エラー表示
            if (m_SortListUnit[i].m_UnitMasterData == null)
            {
                // Missing master data is only logged. The entry stays in the list with a null
                // m_UnitMasterData.
                Debug.LogError("MasterData None! - " + m_SortListUnit[i].m_UnitStruct.id);
            }
        }

        // 編成キャラ内容を設定
        m_PartyAssign = new FormPartyAssign[Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length];
        for (int i = 0; i < m_PartyAssign.Length; i++)
        {
            // パラメータをセットアップ
            m_PartyAssign[i] = new FormPartyAssign();
            // Each party's four slots are copied from UserDataAdmin. Later edits replace these
            // fields of the copy and leave UserDataAdmin's arrays as they are.
            m_PartyAssign[i].m_Unit0 = Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[i][0];
            m_PartyAssign[i].m_Unit1 = Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[i][1];
            m_PartyAssign[i].m_Unit2 = Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[i][2];
            m_PartyAssign[i].m_Unit3 = Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[i][3];
        }

        // ページ設定
        m_ListUnitNum = MainMenuUtil.GetListPageMaxNo(Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length,
                                                        100, ref m_ObjPrev, ref m_ObjNext);

        // 編成キャラ情報
        int tCurrentParty = (int)Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
        // The shown party starts at the player's current party, wrapped by SetupCurrentPartyParam
        // if it is out of range.
        SetupCurrentPartyParam(tCurrentParty);

        // チュートリアル中はソート順を固定
        if (Singleton<TutorialManager>.Instance != null)
        {
            // ID順で並べる
            if (Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
                Singleton<LocalSaveManager>.Instance.SaveFuncSortTypePartyForm(6);
        }

        // 表示内容の設定(セーブ内容)
        LocalSaveFilter tLocalSaveFilter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypePartyForm();
        if (tLocalSaveFilter != null)
        {
            // The saved filter choices are copied into the dialog fields before SortTypeChange,
            // which saves them back together with the sort type.
            MainMenuParam.m_DialogFilterSelectElement = tLocalSaveFilter.m_FilterElements;
            MainMenuParam.m_DialogFilterSelectKind = tLocalSaveFilter.m_FilterKinds;
            MainMenuParam.m_DialogFilterSelectKindSub = tLocalSaveFilter.m_FilterKindsSub;
            MainMenuParam.m_DialogFilterSelectPriority = tLocalSaveFilter.m_FilterPriority;
        }
        // During the tutorial the saved type was just forced to 6, so the list comes up in that
        // fixed order. This call also builds page 0 and the list marks.
        m_SortListUnitSortType = SortTypeChange(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypePartyForm());

        // キャラ配置枠情報
        CharaAssignNumSwitch(-1);

        //その他
        uint tNumH = (uint)m_SortListUnit.m_BufferSize;
        // The held count is the list size. When it exceeds total_unit it is wrapped in a red color
        // tag; for example, 105 held out of 100 shows the 105 in red.
        uint tNumM = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;
        if (tNumH <= tNumM)
        {
            UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), tNumH, tNumM));
        }
        else
        {
            UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), ("[ff0000]" + tNumH + "[-]"), tNumM));
        }
    }

    //ユニット所有リストの表示・非表示のスイッチング情報
    public void SetupUnitListMark()
    {
        // Refreshes the marks on icons that exist. Units assigned to the shown party get the
        // assigned mark and NG; when a slot is selected, the other units are cleared to
        // selectable.
        if (m_SortListUnit != null)
        {
            for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
            {
                // エントリー情報検索
                if (m_SortListUnit[i].m_UnitStruct == null)
                {
                    // Entries without server data are logged and left untouched.
                    Debug.LogError("haveUnit Packet Error!");
                    continue;
                }

                // アサインされていないのはスルー
                if (m_SortListUnit[i].m_UnitObject == null) continue;
                // Assist-linked units are skipped so the NG mark set in CreateListObjElem stays in
                // place.
                if (m_SortListUnit[i].m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST) continue;

                // アサインリストと照合
                bool tAssignMatch = true;
                // tAssignMatch is true when the unit's unique_id equals that of any of the four
                // slots of the shown party.
                if ((m_PartyAssign[m_PartyAssignAccess].m_Unit0 == null || m_PartyAssign[m_PartyAssignAccess].m_Unit0.unique_id != m_SortListUnit[i].m_UnitStruct.unique_id) &&
                    (m_PartyAssign[m_PartyAssignAccess].m_Unit1 == null || m_PartyAssign[m_PartyAssignAccess].m_Unit1.unique_id != m_SortListUnit[i].m_UnitStruct.unique_id) &&
                    (m_PartyAssign[m_PartyAssignAccess].m_Unit2 == null || m_PartyAssign[m_PartyAssignAccess].m_Unit2.unique_id != m_SortListUnit[i].m_UnitStruct.unique_id) &&
                    (m_PartyAssign[m_PartyAssignAccess].m_Unit3 == null || m_PartyAssign[m_PartyAssignAccess].m_Unit3.unique_id != m_SortListUnit[i].m_UnitStruct.unique_id))
                {
                    tAssignMatch = false;
                }

                // 編成入れ替え項目
                if (m_CharaAssignAreaNum < 0)
                {
                    // 編成対象になってない
                    if (tAssignMatch == true)
                    {
                        // With no slot selected, every icon is marked NG; only the assigned mark
                        // differs.
                        m_SortListUnit[i].m_UnitIconParts.SetObjectPartyAssign();
                        m_SortListUnit[i].m_UnitIconParts.SetObjectSelectNG();
                    }
                    else
                    {
                        m_SortListUnit[i].m_UnitIconParts.DelObjectPartyAssign();
                        m_SortListUnit[i].m_UnitIconParts.SetObjectSelectNG();
                    }
                }
                else
                {
                    // 編成済みは選択不可
                    if (tAssignMatch == true)
                    {
                        // With a slot selected, unassigned units lose NG and become tappable.
                        m_SortListUnit[i].m_UnitIconParts.SetObjectPartyAssign();
                        m_SortListUnit[i].m_UnitIconParts.SetObjectSelectNG();
                    }
                    else
                    {
                        m_SortListUnit[i].m_UnitIconParts.DelObjectPartyAssign();
                        m_SortListUnit[i].m_UnitIconParts.DelObjectSelectNG();
                    }
                }
            }

            // アサインキャラに色を付ける
            if (MainMenuParam.m_FilterSelectElement == -1)
            {
                // When no element filter is set and the filter sort is active, the filter mask is
                // reapplied, because the NG marks above decide whether it is shown.
                if (m_SortListUnitSortType == 99)
                {
                    SetUnitListFilterMask(m_SortListUnitSortType);
                }
            }
        }

        // 空アイコンを切り替える
        if (m_CharaIconEmptyParts != null)
        {
            // The empty icon is tappable only when a slot other than the leader is selected, which
            // matches the clear rule in Update.
            if (m_CharaAssignAreaNum >= 0 && m_CharaAssignAreaNum != 0)
                m_CharaIconEmptyParts.DelObjectSelectNG();
            else
                m_CharaIconEmptyParts.SetObjectSelectNG();
        }
    }

    //----------------------------------------------------------
    // ソート
    //----------------------------------------------------------

    // ソート切替え
    private int SortTypeChange(int nSortType)
    {
        // ダイアログには無効
        MainMenuParam.m_SortTypeCommon = 0;

        //
        int tSortTypeID = 0;
        // Maps the saved sort type to the common sort id and its label key. For example, 6 gives
        // id 7 with SORT_TYPE_ID, 99 gives 1 with SORT_TYPE_FILTER, and an unknown type falls back
        // to the element sort, id 6.
        string tSortTypeTextName = string.Empty;

        //
        switch (nSortType)
        {
            //
            case 99: tSortTypeID = 1; tSortTypeTextName = "SORT_TYPE_FILTER"; break;
            case 0: tSortTypeID = 6; tSortTypeTextName = "SORT_TYPE_ELEMENT"; break;
            case 1: tSortTypeID = 9; tSortTypeTextName = "SORT_TYPE_KIND"; break;
            case 2: tSortTypeID = 2; tSortTypeTextName = "SORT_TYPE_ATK"; break;
            case 3: tSortTypeID = 5; tSortTypeTextName = "SORT_TYPE_HP"; break;
            case 4: tSortTypeID = 10; tSortTypeTextName = "SORT_TYPE_PLUS"; break;
            case 5: tSortTypeID = 4; tSortTypeTextName = "WORD_COST"; break;
            case 6: tSortTypeID = 7; tSortTypeTextName = "SORT_TYPE_ID"; break;
            case 7: tSortTypeID = 8; tSortTypeTextName = "SORT_TYPE_GET"; break;
            case 8: tSortTypeID = 3; tSortTypeTextName = "SORT_TYPE_FAVORITE"; break;
            case 9: tSortTypeID = 16; tSortTypeTextName = "SORT_TYPE_LEVEL"; break;
            case 10: tSortTypeID = 17; tSortTypeTextName = "SORT_TYPE_RARE"; break;
            default: tSortTypeID = 6; tSortTypeTextName = "SORT_TYPE_ELEMENT"; break;
        }

        //
        MainMenuParam.m_SortTypeCommon = tSortTypeID;

        // ソートアルゴリズム
        while (true)
        {
            //
            m_SortListUnit.Sort(SortExec, SortCreateIDUnit);

            // ソート結果反映待ち
            MainMenuParam.m_ReqestSort = false;
            // The loop body runs once. The flag is cleared right after sorting, so Update does not
            // run the request again.
            break;
        }

        // ソート切替え反映のページ戻し
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_LinkerObject[LINKER_BUTTON_SORT], "ListSortLabel"), GameTextUtil.GetText("SORT_TITLE"));
        // After sorting, the grid returns to page 0 in unfiltered mode, the filter mask follows
        // the sort type and the filter icons are reset.
        SetupCurrentListUnit(0, false);

        // ソートタイプから
        SetUnitListFilterMask(nSortType);

        // フィルター初期化
        MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);

        // セーブ
        Singleton<LocalSaveManager>.Instance.SaveFuncSortTypePartyForm(nSortType);

        // Both the sort type and the current dialog filter selections are saved, so
        // PageSwitchSetting can restore them on the next entry.
        LocalSaveFilter tLocalSaveFilter = new LocalSaveFilter();
        tLocalSaveFilter.m_FilterElements = MainMenuParam.m_DialogFilterSelectElement;
        tLocalSaveFilter.m_FilterKinds = MainMenuParam.m_DialogFilterSelectKind;
        tLocalSaveFilter.m_FilterKindsSub = MainMenuParam.m_DialogFilterSelectKindSub;
        tLocalSaveFilter.m_FilterPriority = MainMenuParam.m_DialogFilterSelectPriority;
        Singleton<LocalSaveManager>.Instance.SaveFuncFilterTypePartyForm(tLocalSaveFilter);

        // Returns the input type unchanged, even when it fell through to the default case.
        return (nSortType);
    }

    // 属性フィルターのソートタイプ切替え
    private int SortTypeChangeFilter(int nSortType)
    {
        // 項目ごとに別のテンプレートリスト
        TemplateList<SortParamUnit> tList_DispCharaBase = new TemplateList<SortParamUnit>();
        // Temporary lists split the units into those that pass the simple filter and those that do
        // not, and the main list is then rebuilt from them.
        TemplateList<SortParamUnit> tList_HideCharaBase = new TemplateList<SortParamUnit>();
        TemplateList<SortParamUnit> tList_HideCharaSort = new TemplateList<SortParamUnit>();

        // ソート名を設定
        MainMenuParam.m_SortTypeCommon = 0;
        // Same mapping as SortTypeChange, without the label.
        int tSortTypeID = 0;

        //
        switch (nSortType)
        {
            // 基本フィルター
            case 99: tSortTypeID = 1; break;
            // 並び順
            case 0: tSortTypeID = 6; break;
            case 1: tSortTypeID = 9; break;
            case 2: tSortTypeID = 2; break;
            case 3: tSortTypeID = 5; break;
            case 4: tSortTypeID = 10; break;
            case 5: tSortTypeID = 4; break;
            case 6: tSortTypeID = 7; break;
            // 取得順
            case 7: tSortTypeID = 8; break;
            case 8: tSortTypeID = 3; break;
            case 9: tSortTypeID = 16; break;
            case 10: tSortTypeID = 17; break;
            default: tSortTypeID = 6; break;
        }

        //
        MainMenuParam.m_SortTypeCommon = tSortTypeID;

        // ソートアルゴリズム
        m_SortListUnit.Sort(SortExec, SortCreateID_Simple_Filter);
        // m_UnitFilterList is rebuilt from scratch each time, in the order of the first sort.
        m_UnitFilterList.Release();

        // フィルター有効キャラを抜き出す
        for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
        {
            // 合致キャラの追出し
            if (MainMenuListSort.CheckSimpleFilterTarget(m_SortListUnit[i].m_UnitMasterData,
                                                        Singleton<LocalSaveManager>.Instance.LoadFuncSortTypePartyForm()) == true)
            {
                // 有効
                tList_DispCharaBase.Add(m_SortListUnit[i]);
                m_UnitFilterList.Add(m_SortListUnit[i]);
            }
            else
            {
                // 非表示
                tList_HideCharaBase.Add(m_SortListUnit[i]);
            }
        }

        // 非表示のソート
        if (tList_HideCharaBase != null)
        {
            // Hidden units are resorted by the normal key and added first; passing units are
            // resorted the same way and added after them. Keeping the passing units at the end
            // lets filter-mode paging count from the end of the list. Example: 200 units with 30
            // passing puts the passing ones at indices 170 to 199.
            tList_HideCharaBase.Sort(SortExec, SortCreateIDUnit);
            for (int i = 0; i < tList_HideCharaBase.m_BufferSize; i++)
            {
                tList_HideCharaSort.Add(tList_HideCharaBase[i]);
            }
            tList_HideCharaBase.Release();
        }

        // フィルターでソートしたキャラ情報も書き出す
        if (tList_DispCharaBase != null)
        {
            tList_DispCharaBase.Sort(SortExec, SortCreateIDUnit);
            for (int i = 0; i < tList_DispCharaBase.m_BufferSize; i++)
            {
                tList_HideCharaSort.Add(tList_DispCharaBase[i]);
            }
            tList_DispCharaBase.Release();
        }

        // 並べ直したリストに差し替え
        m_SortListUnit = tList_HideCharaSort;

        // フィルターのページは0
        SetupCurrentListUnit(0, true);

        return (nSortType);
    }

    // ソート値の生成
    public static void SortCreateIDUnit(SortParamUnit cUnitA)
    {
        //
        ulong tSortNum = MainMenuListSort.SortUnitNum(cUnitA.m_UnitStruct, null,
                                                                cUnitA.m_UnitMasterData, cUnitA.m_CharaFavorite);

        // 情報格納
        cUnitA.m_SortNum = tSortNum;
    }

    /// <summary>
    /// Key from the simple-filter routine, computed with the saved sort type. It is used only for
    /// the first sort in SortTypeChangeFilter.
    /// </summary>
    public static void SortCreateID_Simple_Filter(SortParamUnit cUnitA)
    {
        // 情報格納
        cUnitA.m_SortNum = MainMenuListSort.SortCreateID_Simple_Filter(cUnitA.m_UnitStruct, cUnitA.m_UnitMasterData,
                                                                        Singleton<LocalSaveManager>.Instance.LoadFuncSortTypePartyForm());
    }

    // データ比較用の関数
    public static int SortExec(SortParamUnit cUnitA, SortParamUnit cUnitB)
    {
        // 比較対象と比べて優劣を決める。
        if (cUnitA.m_SortNum < cUnitB.m_SortNum)
            return (1);
        // Descending order: a larger key returns -1 and goes first. Example: keys 500 and 300 give
        // -1, so the 500 entry leads; equal keys give 0.
        if (cUnitA.m_SortNum > cUnitB.m_SortNum)
            return (-1);

        // 値が同じ
        return 0;
    }

    //----------------------------------------------------------
    // キャラCell
    //----------------------------------------------------------

    // ページ切り替え
    private void ChangeListUnit(bool bButtonListUnitSwitch)
    {
        // Flips the unit page on a prev/next tap unless the tutorial has locked paging. With a
        // page count of 1 or less, the tap only plays the NG sound.
        if (Input2DManager.Instance != null)
        {
            if ((Input2DManager.Instance.m_TouchObjectRelease != null) && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))
            {
                // 切替え
                if (bButtonListUnitSwitch == false)
                {
                    int tSwitchDirection = 0;
                    if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTUNIT_PREV]) tSwitchDirection = -1;
                    if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTUNIT_NEXT]) tSwitchDirection = 1;

                    if (tSwitchDirection != 0)
                    {
                        if (m_ListUnitNum > 1)
                        {
                            // ページ送り
                            if (MainMenuParam.m_FilterSelectElement == -1)
                            {
                                // The filter mode follows MainMenuParam.m_FilterSelectElement,
                                // where -1 means no element filter. SetupCurrentListUnit wraps the
                                // page number.
                                SetupCurrentListUnit(m_ListUnitCurrent + tSwitchDirection, false);
                            }
                            else
                            {
                                SetupCurrentListUnit(m_ListUnitCurrent + tSwitchDirection, true);
                            }

                            // SE
                            SoundUtil.PlaySE(SEID.SE_MENU_OK);

                            ResetFadeTiming();
                        }
                        else
                        {
                            // SE
                            SoundUtil.PlaySE(SEID.SE_MENU_NG);
                        }
                    }
                }
            }
        }
    }

    // ページ切替ページ番号の更新
    private void SetupCurrentListUnit(int nListUnitNum, bool bFilter)
    {
        // ページ数の算出
        int tListUnitMax = m_SortListUnit.m_BufferSize;
        // In filter mode the page count uses only the filtered units.
        if (bFilter) tListUnitMax = m_UnitFilterList.m_BufferSize;
        m_ListUnitNum = MainMenuUtil.GetListPageMaxNo(tListUnitMax, 100, ref m_ObjPrev, ref m_ObjNext);

        // ページ切替
        if (nListUnitNum >= m_ListUnitNum)
        {
            nListUnitNum = 0;
        }
        else if (nListUnitNum < 0)
        {
            nListUnitNum = m_ListUnitNum - 1;
        }
        // Wrap example with 3 pages: 3 becomes 0 and -1 becomes 2.
        m_ListUnitCurrent = nListUnitNum;

        // 表示情報の切り替え
        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE], string.Format(GameTextUtil.GetText("PAGE_NUM_RATE"), (m_ListUnitCurrent + 1), m_ListUnitNum));

        // DRAG用のGRIDから親を外す(生成前に)
        for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
        {
            // All icons are unparented first, and only this page's icons are put back under the
            // grid, so the grid lays out just the current page.
            if (m_SortListUnit[i].m_UnitObject == null) continue;
            m_SortListUnit[i].m_UnitObject.transform.parent = null;
        }

        // 余白用のIcon
        UnityUtil.SetObjectEnabled(m_CharaIconEmpty, true);

        // ページ変更
        int tEnableSummonNum = m_ListUnitCurrent * 99;
        // Each page shows 99 entries, counted down from the end of the list. Example: 250 units on
        // page 1 gives tEnableSummonNum 99 and tDisableSummonNum 250 - 198 = 52, so entries whose
        // count runs from 52 to 150 are shown.
        int tDisableSummonNum = tListUnitMax - (m_ListUnitCurrent + 1) * 99;
        // Clamped so the last page reaches down to count 0.
        if (tDisableSummonNum < 0) tDisableSummonNum = 0;
        // tCountMax is decremented before the test, so in unfiltered mode it equals i. Page 0 of
        // 250 units therefore shows indices 151 to 249.
        int tCountMax = tListUnitMax;
        bool tFiltSuccess = false;
        for (int i = m_SortListUnit.m_BufferSize - 1; i >= 0; i--)
        {
            // フィルター管理
            tFiltSuccess = false;
            // In filter mode an entry matches when its master fix_id equals that of any filtered
            // unit. tCountMax still drops for every entry, and because the passing units sit at
            // the end, it runs from the filtered count down to 0 over exactly those units.
            if (bFilter == true)
            {
                for (int m = (m_UnitFilterList.m_BufferSize - 1); m >= 0; m--)
                {
                    if (m_SortListUnit[i].m_UnitMasterData.fix_id == m_UnitFilterList[m].m_UnitMasterData.fix_id)
                    {
                        tFiltSuccess = true;
                        break;
                    }
                }
                tCountMax--;
            }
            else
            {
                tCountMax--;
                tFiltSuccess = true;
            }

            // 所定数確認
            if (tCountMax >= tDisableSummonNum && tCountMax < (tListUnitMax - tEnableSummonNum) && tFiltSuccess == true)
            {
                // 情報作り直し
                bool tCreateEnableSW = true;
                // An icon is created only the first time its entry lands on a shown page. Later
                // visits reparent the existing object with scale 1 and z 0.
                if (m_SortListUnit[i].m_UnitObject == null)
                {
                    tCreateEnableSW = CreateListObjElem(i);
                }
                else
                {
                    // GRIDに入れる
                    m_SortListUnit[i].m_UnitObject.transform.parent = m_DraggableGlidObj.transform;
                    m_SortListUnit[i].m_UnitObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    m_SortListUnit[i].m_UnitObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                }

                // キャラクター情報
                MainMenuListSort.AddPartsToUnitIcon(m_SortListUnit[i].m_UnitIconParts, m_SortListUnit[i].m_UnitStruct, null, m_SortListUnit[i].m_UnitMasterData);

                // 有効化
                if (tCreateEnableSW == true) UnityUtil.SetObjectEnabled(m_SortListUnit[i].m_UnitObject, true);
            }
            else
            {
                // Entries off the page are disabled rather than destroyed. The object may still be
                // null here if it was never created.
                UnityUtil.SetObjectEnabled(m_SortListUnit[i].m_UnitObject, false);
            }
        }

        //
        SetupUnitListMark();
        // GlidRefresh repositions the grid and scrolls the panel back to the top after each page
        // build.
        GlidRefresh();
    }
    /// <summary>
    /// Creates the 84-size icon for entry nNum under the grid, registers it for visibility
    /// switching and drag scrolling, and draws the icon, favorite and link marks. It returns false
    /// when the tutorial hides the unit, and the caller then skips enabling it.
    /// </summary>
    private bool CreateListObjElem(int nNum)
    {
        // オブジェクト生成
        bool tCreateSW = true;
        m_SortListUnit[nNum].m_UnitObject = Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084) as GameObject;
        m_SortListUnit[nNum].m_UnitObject.transform.parent = m_DraggableGlidObj.transform;
        m_SortListUnit[nNum].m_UnitObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        m_SortListUnit[nNum].m_UnitObject.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
        m_SortListUnit[nNum].m_UnitIconParts = m_SortListUnit[nNum].m_UnitObject.AddComponent<MainMenuPartsCharaIcon>();
        m_SortListUnit[nNum].m_UnitIconParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
        UnityUtil.AddComponent(m_SortListUnit[nNum].m_UnitObject, "UIDragPanelContents");
        // The visible switch registered here is what LateUpdate drives with the panel's Y
        // position.
        m_SortListUnit[nNum].m_UnitIconParts.SetupVisibleSwitch(m_SortListUnit[nNum].m_UnitObject, m_DraggablePanelObj);

        // 属性に応じたアイコンを表示
        m_SortListUnit[nNum].m_UnitIconParts.SetObjectIconAlpha(m_SortListUnit[nNum].m_UnitMasterData);

        // お気に入り
        if (m_SortListUnit[nNum].m_CharaFavorite == true)
            m_SortListUnit[nNum].m_UnitIconParts.SetObjectFavorite();

        //　絆情報を引っ張ってくる
        switch (m_SortListUnit[nNum].m_UnitStruct.link_info)
        {
            case (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK:
                m_SortListUnit[nNum].m_UnitIconParts.SetObjectLink(m_SortListUnit[nNum].m_UnitStruct, null);
                break;
            // Assist-linked units are marked NG when created. SetupUnitListMark skips them, so the
            // mark stays.
            case (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST:
                m_SortListUnit[nNum].m_UnitIconParts.SetObjectLink(m_SortListUnit[nNum].m_UnitStruct, null);
                m_SortListUnit[nNum].m_UnitIconParts.SetObjectSelectNG();
                break;
        }

        // チュートリアル初回時に特定キャラを非表示にする
        if (Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_FORM))
        {
            // While the party-form tutorial group is active, three unit ids chosen by
            // first_select_num are hidden from the list. Values other than 1 to 3 keep the first
            // case's ids.
            uint tSelectIchigoID = 43;
            uint tSelectRukiaID = 93;
            uint tSelectHinamoriID = 205;
            switch ((uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
            {
                case 1:
                    tSelectIchigoID = 43;
                    break;
                case 2:
                    tSelectIchigoID = 45;
                    break;
                case 3:
                    tSelectIchigoID = 47;
                    break;
            }

            switch ((uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
            {
                case 1:
                    tSelectRukiaID = 93;
                    break;
                case 2:
                    tSelectRukiaID = 95;
                    break;
                case 3:
                    tSelectRukiaID = 91;
                    break;
            }

            switch ((uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
            {
                case 1:
                    tSelectHinamoriID = 205;
                    break;
                case 2:
                    tSelectHinamoriID = 208;
                    break;
                case 3:
                    tSelectHinamoriID = 211;
                    break;
            }

            // 非表示
            if (m_SortListUnit[nNum].m_UnitStruct.id == tSelectIchigoID ||
                m_SortListUnit[nNum].m_UnitStruct.id == tSelectRukiaID ||
                m_SortListUnit[nNum].m_UnitStruct.id == tSelectHinamoriID)
            {
                tCreateSW = false;
            }
        }

        return tCreateSW;
    }

    // フィルターの切替え
    private void SetUnitListFilterMask(int nSortType)
    {
        // With the filter sort (99), icons that fail CheckFilterTarget get the filter mask unless
        // they already show NG; any other sort clears the mask. Entries without an icon object are
        // skipped.
        for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
        {
            if (m_SortListUnit[i].m_UnitObject == null) continue;

            if (nSortType == 99)
            {
                if (MainMenuListSort.CheckFilterTarget(m_SortListUnit[i].m_UnitMasterData) == true)
                    m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
                else
                {
                    // 選択不可表示中はフィルター表示しない
                    if (m_SortListUnit[i].m_UnitIconParts.ChkObjectSelectNG() == false)
                        m_SortListUnit[i].m_UnitIconParts.SetObjectFilterNG();
                    else
                        m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
                }
            }
            else
            {
                m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
            }
        }
    }

    // Gridのリフレッシュ
    public void GlidRefresh()
    {
        // Sets repositionNow on the UIGrid so it lays out the reparented icons, then resets the
        // scroll and sets the panel's bottom lock height to 220.
        UIGrid tUIGrid = m_DraggableGlidObj.GetComponent<UIGrid>();
        if (tUIGrid) tUIGrid.repositionNow = true;

        // スクロールを上端へ
        UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);

        // ドラッグパネルの最下部を調整
        UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj, m_DraggableGlidObj, 220.0f);
    }

    //
    public void ResetFadeTiming()
    {
        // タイミング初期化

        // パーティ
        if (m_PartyObjectParts != null)
        {
            // Resets the message timing on every party icon and on every list icon that has been
            // created, so their message drawing restarts together after a party, page or sort
            // change.
            for (int i = 0; i < m_PartyObjectParts.Length; i++)
            {
                if (m_PartyObjectParts[i] == null) continue;
                m_PartyObjectParts[i].SetDrawMessageTimingReset();
            }
        }

        // 一覧
        if (m_SortListUnit != null)
        {
            for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
            {
                if (m_SortListUnit[i] == null || m_SortListUnit[i].m_UnitIconParts == null) continue;
                m_SortListUnit[i].m_UnitIconParts.SetDrawMessageTimingReset();
            }
        }
    }

}
