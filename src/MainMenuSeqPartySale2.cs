/*
 * Runs the unit sale screen. PageSwitchSetting builds m_SortListUnit from the player's unit list,
 * SortTypeChange or SortTypeChangeFilter orders it, and SetupCurrentListUnit shows one page of up
 * to 100 icons in a draggable grid. Taps in UpdateWindowUnit move units, with their link partner,
 * into or out of the 16 slots of m_SaleUnitAssign, and then rerun SetupHaveUnitParam before the
 * icon, slot and price setup that read its flags. The active sale button copies the chosen unique
 * ids and the summed price into MainMenuParam and requests SEQ_PARTY_SALE_FIX, through a caution
 * dialog when a chosen unit has rarity 2 or more, plus values or a link.
 */
using UnityEngine;
using System;

/// <summary>
/// Selection state lives in m_SaleUnitAssign, m_SortListUnit and m_UnitTotal; PageSwitchSetting
/// rebuilds it when bBack is false and keeps it when bBack is true, and the detail screen opened
/// from here is given SEQ_PARTY_SALE2 as its back target.
/// </summary>
public class MainMenuSeqPartySale2 : MainMenuSeq{
    /// <summary>
    /// Indexes into m_LinkerObject, filled by child name in Start. Index 0 is never assigned and
    /// LINKER_MAX sizes the array. LINKER_BUTTON_LINE_LEFT also serves as the divisor 10 when Start
    /// builds the slot icon names.
    /// </summary>
    private const int	LINKER_BUTTON_SORT          = 1;
    private const int	LINKER_BUTTON_FILTER        = 2;
    private const int	LINKER_BUTTON_CLEAR         = 3;
    private const int	LINKER_BUTTON_SALE          = 4;
    private const int	LINKER_BUTTON_SALE_ON       = 5;
    private const int	LINKER_UNIT_TOTAL_RATE      = 6;
    private const int	LINKER_LISTUNIT_PREV        = 7;
    private const int	LINKER_LISTUNIT_NEXT        = 8;
    private const int	LINKER_LISTUNIT_GROUP_RATE  = 9;
    private const int	LINKER_BUTTON_LINE_LEFT     = 10;
    private const int	LINKER_BUTTON_LINE_RIGHT    = 11;
    private const int	LINKER_MAX                  = 12;
    private GameObject[] m_LinkerObject         = new GameObject[LINKER_MAX];

    private const int	UNIT_MAX                    = 16;
    private const int	UNIT_PARTS_MAX              = 6;
    /// <summary>
    /// Three parallel arrays indexed by sale slot 0 to 15: slot icon object, its icon component,
    /// and the unit in that slot. A null m_SaleUnitAssign entry is an empty slot; a filled one must
    /// be the same SortParamUnit object held in m_SortListUnit, because the code matches slots to
    /// list entries by reference.
    /// </summary>
    private GameObject[] m_SaleUnitIcon	            = new GameObject[UNIT_MAX];
    private MainMenuPartsCharaIcon[] m_SaleUnitIconParts	= new MainMenuPartsCharaIcon[UNIT_MAX];
    private SortParamUnit[] m_SaleUnitAssign            = new SortParamUnit[UNIT_MAX];
    /// <summary>
    /// Sort type code as stored by LocalSaveManager: 0 to 9 pick a sort category in SortTypeChange
    /// and 99 is the filter-only category, which also turns on the filter mask in PartsTraceUpdate
    /// and SetupHaveUnitIconAddParts.
    /// </summary>
    private int m_SortListUnitSortType          = 0;
    /// <summary>
    /// Sum computed by SetupSaleStatusValue over the filled slots; copied into
    /// MainMenuParam.m_UnitSalePrice when the sale button is pressed.
    /// </summary>
    private uint m_SalePrice                    = 0;
    private GameObject m_DragNGUIDragPanelObj               = null;
    /// <summary>
    /// Reports whether the panel was dragged. While m_DraggablePanelMoved is true, long presses on
    /// slot icons and all presses on list icons are ignored in UpdateWindowUnit; taps on slot icons
    /// are not checked against it. A null check object counts as not dragged.
    /// </summary>
    private DraggablePanelMoveCheck m_DragNGUIDragPanelChk  = null;
    private GameObject m_DragNGUIGridObj                    = null;
    private UIGrid m_DragNGUIGrid                           = null;

    // フィルター表示
    private MainMenuUtil.FilterSelectInfo[] m_FilterInfoList   = new MainMenuUtil.FilterSelectInfo[7];

    /// <summary>
    /// One entry per owned unit: server struct, master data, and the list icon object and
    /// component, which stay null until CreateListObjElem runs for a page showing the unit. The
    /// party, selected, level-max and link-block flags are recomputed by SetupHaveUnitParam; the
    /// favorite flags are set once when the list is built. m_SortNum is the key written by the
    /// SortCreate callbacks and compared by SortExec.
    /// </summary>
    public class SortParamUnit{
        public ServerDataDefine.PacketStructUnit    m_UnitStruct        = null;
        public GameObject                           m_UnitObject        = null;
        public MainMenuPartsCharaIcon               m_UnitIconParts     = null;
        public MasterDataParamChara                 m_UnitMasterData    = null;
        public bool                                 m_UnitFavorite      = false;
        public bool                                 m_CharaPartyAssign  = false;
        public bool                                 m_CharaSelected     = false;
        public bool                                 m_CharaLevelMax     = false;
        public bool                                 m_CharaFavorite     = false;
        public bool                                 m_CharaLinkSaleNG   = false;
        public ulong                                m_SortNum           = 0;
    }
    /// <summary>
    /// Owned units in display order. SortTypeChangeFilter swaps in a new list object, so no other
    /// code may keep a reference to the old list.
    /// </summary>
    private TemplateList<SortParamUnit>	m_SortListUnit              = new TemplateList<SortParamUnit>();

    /// <summary>
    /// Sixteen slot-number markers. Marker i is set up with SetObjectSale(i + 1), so slot 0 shows
    /// 1, and PartsTraceUpdate parents it under the list icon of the unit in slot i, or parks it
    /// under this screen when the slot is empty.
    /// </summary>
    private GameObject[] m_IconPartsObjPartsUnit                    = null; 
    private MainMenuPartsCharaIcon[] m_IconPartsObjPartsUnitMark    = null;

    //保護
    private Dialog  m_DialogCaution             = null; //ダイアログクラス
    /// <summary>
    /// Page count as returned by GetListPageMaxNo, and the zero-based page shown, which
    /// SetupCurrentListUnit wraps into range.
    /// </summary>
    private int     m_ListUnitNum               = 0; //キャラリストの個数
    private int     m_ListUnitCurrent           = 0; //キャラリストのカレント
    /// <summary>
    /// Count shown in the NumMsg label against the player's total_unit: reset to the list size on
    /// build and on clear, lowered by 1 or 2 per selection and raised again on removal. When it
    /// exceeds total_unit the number is wrapped in an NGUI color tag.
    /// </summary>
    private uint    m_UnitTotal                 = 0;
 
    private GameObject  m_ObjPrev           = null;
    private GameObject  m_ObjNext           = null;

    // フィルター
    private TemplateList<SortParamUnit>	m_UnitFilterList    = new TemplateList<SortParamUnit>();
    /// <summary>
    /// Slot index whose marker PartsTraceUpdate has just reparented; it is read only while
    /// b_FilterMarkChk is true, and both are cleared on the next PartsTraceUpdate call.
    /// </summary>
    private int     m_FilterPartsNum            = -1; // フィルターに引っかかったアンロック系パーツ用
    private bool    b_FilterMarkChk             = false;

    /// <summary>
    /// Animation on the active sale button, played by ButtonSwitch when that button first appears
    /// and by PageSwitchSetting on return.
    /// </summary>
    private Animation m_BtnSaleAnimation	= null;
    private UnityEngine.Color m_ColorYellow	= UnityEngine.Color.white;
    private UnityEngine.Color m_ColorGray	= UnityEngine.Color.white;
    /// <summary>
    /// Resolves the linked child objects, filter icons and the 16 slot icons, attaches the drag
    /// check, finds the grid, then creates the 16 slot-number markers. Later code uses most of
    /// these without null checks, so the named children must exist in the scene.
    /// </summary>
    protected override void Start () {
        base.Start();

        m_LinkerObject[LINKER_BUTTON_SORT]  = UnityUtil.GetChildNode(this.gameObject,  "ListSort");

        m_LinkerObject[LINKER_BUTTON_CLEAR] = UnityUtil.GetChildNode(this.gameObject,  "SwitchButtonClear");
        m_LinkerObject[LINKER_BUTTON_SALE] = UnityUtil.GetChildNode(this.gameObject, "SwitchButtonSale");
        m_LinkerObject[LINKER_BUTTON_SALE_ON] = UnityUtil.GetChildNode(this.gameObject, "SwitchButtonSaleOn");

        m_LinkerObject[LINKER_UNIT_TOTAL_RATE]  = UnityUtil.GetChildNode(this.gameObject,  "UnitTotalRate");
        m_LinkerObject[LINKER_LISTUNIT_PREV]    = UnityUtil.GetChildNode(this.gameObject,  "BackPage");
        m_LinkerObject[LINKER_LISTUNIT_NEXT]    = UnityUtil.GetChildNode(this.gameObject,  "NextPage");
        m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE]  = UnityUtil.GetChildNode(this.gameObject,  "ListNumMsg");

        m_LinkerObject[LINKER_BUTTON_LINE_LEFT]     = UnityUtil.GetChildNode(this.gameObject,  "LineL");
        m_LinkerObject[LINKER_BUTTON_LINE_RIGHT]    = UnityUtil.GetChildNode(this.gameObject,  "LineR");

        m_LinkerObject[LINKER_BUTTON_FILTER] = UnityUtil.GetChildNode(this.gameObject, "ListFilterBtn");

        m_ObjPrev = UnityUtil.GetChildNode(m_LinkerObject[LINKER_LISTUNIT_PREV], "SwitchArrow");
        m_ObjNext = UnityUtil.GetChildNode(m_LinkerObject[LINKER_LISTUNIT_NEXT], "SwitchArrow");


        // Replaces the default seven-element array with the entries found under the filter button.
        m_FilterInfoList = MainMenuUtil.SetFilterElementsInfoList(m_LinkerObject[LINKER_BUTTON_FILTER]);

        m_ColorYellow = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
        m_ColorGray   = ColorUtil.GetColor(APP_COLOR.LABEL_GRAY);
        m_BtnSaleAnimation	= m_LinkerObject[LINKER_BUTTON_SALE_ON].GetComponent<Animation>();

        GameObject cWindow = UnityUtil.GetChildNode(this.gameObject, "SaleUnitWindow");
        for (int i = 0; i < UNIT_MAX; i++) {
            string strName = "CharaParts";
            // Slots below 10 get a leading zero: i = 3 gives CharaParts03, i = 12 gives
            // CharaParts12.
            if ((i/LINKER_BUTTON_LINE_LEFT) == 0) {
                strName += "0";
            }
            strName += i;

            m_SaleUnitIcon[i] = UnityUtil.GetChildNode(cWindow, strName);
            if (null == m_SaleUnitIcon[i]) {
                Debug.LogError("Object None! - " + strName);
            }
            // Each slot icon gets its own MainMenuPartsCharaIcon at the 064 size;
            // SetupSaleUnitAddParts fills it later with the slot's unit.
            m_SaleUnitIconParts[i] = m_SaleUnitIcon[i].AddComponent<MainMenuPartsCharaIcon>();
            m_SaleUnitIconParts[i].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
        }

        m_DragNGUIDragPanelObj = UnityUtil.GetChildNode(this.gameObject, "UIDraggablePanel");
        m_DragNGUIGridObj = UnityUtil.GetChildNode(m_DragNGUIDragPanelObj, "UIGrid");

        if (m_DragNGUIDragPanelObj != null) {
            m_DragNGUIDragPanelChk = m_DragNGUIDragPanelObj.AddComponent<DraggablePanelMoveCheck>();
        }
        if (m_DragNGUIGridObj != null) {
            m_DragNGUIGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
        }

        m_IconPartsObjPartsUnit = new GameObject[UNIT_MAX];
        m_IconPartsObjPartsUnitMark = new MainMenuPartsCharaIcon[UNIT_MAX];
        // Markers are cloned from the shared empty origin object, parented to this screen on the
        // same layer and parked at x = 1000 until PartsTraceUpdate attaches one to a list icon.
        for (int i = 0; i < m_IconPartsObjPartsUnit.Length; i++) {
            m_IconPartsObjPartsUnit[i] = Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjEmpty) as GameObject;
            m_IconPartsObjPartsUnit[i].transform.parent = this.gameObject.transform;
            m_IconPartsObjPartsUnit[i].transform.localScale = new Vector3(1f, 1f, 1f);
            m_IconPartsObjPartsUnit[i].transform.localPosition = new Vector3(1000f, 1f, 1f);
            m_IconPartsObjPartsUnit[i].layer = this.gameObject.layer;

            m_IconPartsObjPartsUnitMark[i] = m_IconPartsObjPartsUnit[i].AddComponent<MainMenuPartsCharaIcon>();
            m_IconPartsObjPartsUnitMark[i].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
            m_IconPartsObjPartsUnitMark[i].SetObjectSale(i + 1);
        }
    }
    /// <summary>
    /// Keeps the markers in step with m_SaleUnitAssign each frame: a filled slot whose unit has a
    /// list icon gets marker i as a child at the icon's origin, and an empty slot sends marker i
    /// back under this screen at x = 10000 and disables it.
    /// </summary>
    public void PartsTraceUpdate () {

        if (m_SaleUnitAssign != null) {

            // フィルター関連のパーツ追従
            if (b_FilterMarkChk) {
                // Runs on the call after a marker was reparented: its scale and position are set
                // again and, when no element filter is selected and the sort type is 99, the
                // filter mask is recomputed with the marker in its new place.
                m_IconPartsObjPartsUnit[m_FilterPartsNum].transform.localScale = new Vector3(1f, 1f, 1f);
                m_IconPartsObjPartsUnit[m_FilterPartsNum].transform.localPosition = new Vector3(0f, 0f, 0f);

                if (MainMenuParam.m_FilterSelectElement == -1) {
                    if (m_SortListUnitSortType == 99) {
                        SetUnitListFilterMask(m_SortListUnitSortType);
                    }
                }
                b_FilterMarkChk = false;
                m_FilterPartsNum = -1;
            }

            for (int i = 0; i < m_SaleUnitAssign.Length; i++) {
                if (m_SaleUnitAssign[i] != null) {
                    // The slot's unit has no list icon object, so its marker is left where it is.
                    if (null == m_SaleUnitAssign[i].m_UnitObject) {
                        continue;
                    }
                    // Only a marker not already under this unit's icon is moved; when several move
                    // in one call, m_FilterPartsNum keeps the last slot index.
                    if (m_IconPartsObjPartsUnit[i].transform.parent != m_SaleUnitAssign[i].m_UnitObject.transform) {
                        UnityUtil.SetObjectEnabledOnce(m_IconPartsObjPartsUnit[i], true);
                        m_IconPartsObjPartsUnit[i].transform.parent = m_SaleUnitAssign[i].m_UnitObject.transform;
                        m_IconPartsObjPartsUnit[i].transform.localScale = new Vector3(1f, 1f, 1f);
                        m_IconPartsObjPartsUnit[i].transform.localPosition = new Vector3(0f, 0f, 0f);
         
                        // フィルター関連のチェック
                        b_FilterMarkChk = true;
                        m_FilterPartsNum = i;
                    }
                }
                else {
                    // The parent check makes the move back happen once per emptied slot, and each
                    // such move recomputes the filter mask under the filter-only sort.
                    if (m_IconPartsObjPartsUnit[i].transform.parent != this.gameObject.transform) {

                        m_IconPartsObjPartsUnit[i].transform.parent = this.gameObject.transform;
                        m_IconPartsObjPartsUnit[i].transform.localScale = new Vector3(1f, 1f, 1f);
                        m_IconPartsObjPartsUnit[i].transform.localPosition = new Vector3(10000f, 0f, 0f);
                        UnityUtil.SetObjectEnabledOnce(m_IconPartsObjPartsUnit[i], false);

                        // フィルター関連解除のコール.
                        if (MainMenuParam.m_FilterSelectElement == -1) {
                            if (m_SortListUnitSortType == 99) {
                                SetUnitListFilterMask(m_SortListUnitSortType);
                            }
                        }
                    }
                }
            }
        }
    }
     /// <summary>
     /// Per-frame input in a fixed order: page-switch and sort-dialog gates, the caution dialog,
     /// marker tracking, sort button, pending sort, filter icons, back-to-title, then page arrows,
     /// slot and list taps and the sale button state. Each early return leaves the later steps for
     /// another frame.
     /// </summary>
     public void Update () {
        if (this.PageSwitchUpdate() == false) return;

        // While the sort dialog is open nothing on this screen reacts, marker tracking included.
        if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SORT_UNIT_AREA) == true) return;

        //ダイアログが開いていた時
        if (m_DialogCaution != null) {
            // The caution dialog opened by the sale button blocks all other input: button 01
            // requests the sale-confirm sequence, any pressed button closes it, and the back
            // button closes it with the return sound without selling.
            if (m_DialogCaution.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
                if (m_DialogCaution.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01) {
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_SALE_FIX, false, false);
                }
                m_DialogCaution.Close();
                m_DialogCaution = null;
            }
            else if (Input2DManager.Instance.m_BackButonInputTrigger == true) {
                SoundUtil.PlaySE( SEID.SE_MENU_RET );
                m_DialogCaution.Close();
                m_DialogCaution = null;
            }

            return;
        }

        PartsTraceUpdate();

        // ソート選択画面への切り替えチェック
        if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_SORT] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
            // Offers the eleven sort choices in the dialog, marks the saved sale sort type as
            // current and opens the dialog. SortTypeChange applies
            // MainMenuParam.m_DialogEnterSortType on a frame where m_ReqestSort is set.
            MainMenuParam.m_DialogSelectSortType = new MAINMENU_SORT_SEQ[] {
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ELEMENT,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_KIND,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ATTACK,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_HP,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_PLUS,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ID,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_GET,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FAVORITE,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LEVEL,
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RARE
            };
            MainMenuParam.m_DialogNowSortType = MainMenuUtil.GetSelectNowSortType(MainMenuParam.m_DialogSelectSortType, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitSale());
            MainMenuParam.m_IsDialog = true;
            Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SORT_UNIT_AREA);
            SoundUtil.PlaySE (SEID.SE_MENU_OK);
            return;
        }

        // ソートを実行
        if (MainMenuParam.m_ReqestSort == true) {
            // SortTypeChange clears m_ReqestSort itself, so each request is applied once.
            m_SortListUnitSortType = SortTypeChange(MainMenuParam.m_DialogEnterSortType);
        }

        // フィルター選択
        if (Input2DManager.Instance.m_TouchObjectRelease != null) {
            if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
                if (Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true) {
                    // Filter icon taps wait until all tutorials are finished. An icon whose
                    // m_ObjNo is -1 returns to the saved plain sort; any other icon regroups the
                    // list with SortTypeChangeFilter using the saved sort type.
                    for (int i = 0; i < m_FilterInfoList.Length; i++) {
                        if (Input2DManager.Instance.m_TouchObjectRelease == m_FilterInfoList[i].m_Obj) {
                            MainMenuUtil.SwitchFilterIcon(m_FilterInfoList[i].m_ObjNo, ref m_FilterInfoList, false);

                            if(m_FilterInfoList[i].m_ObjNo == -1){
                                m_SortListUnitSortType = SortTypeChange(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitSale());
                            }
                            else {
                                m_SortListUnitSortType = SortTypeChangeFilter(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitSale());
                            }
                            SoundUtil.PlaySE(SEID.SE_MENU_OK);
                            return;
                        }
                    }
                }
            }
        }

        // Back-to-title is skipped while a dialog is flagged open and, when a tutorial manager
        // exists, until its tutorials are done.
        if (MainMenuParam.m_IsDialog == false) {
            if (Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true) {
                if (BackToTitleCommon() == true) return;
            }
        }

        // ButtonSwitch runs last so the sale and clear buttons reflect any slot change made in
        // UpdateWindowUnit this frame.
        ChangeListUnit();	// ユニットリストの切り替えチェック
        UpdateWindowUnit();	// ユニットリストボタン状態チェック
        ButtonSwitch();		// コンテニュースイッチウィンドウ
    }

    //リスト下方移動中、パーツを非表示にする
    private void LateUpdate()
    {
       // Runs after Update and passes the panel's current y offset to each list icon that set up a
       // visible switch in CreateListObjElem. m_DragNGUIDragPanelObj must exist here.
       float DragCurrentY = m_DragNGUIDragPanelObj.transform.localPosition.y;
       for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
       {
           if (m_SortListUnit[i] == null) continue;
           if (null == m_SortListUnit[i].m_UnitIconParts) continue;
           if (false == m_SortListUnit[i].m_UnitIconParts.m_bHasVisibleSwitch) continue;

           m_SortListUnit[i].m_UnitIconParts.UpdateVisibleSwitch(DragCurrentY);
       }
    }

    // ボタンステータス
    private void ButtonSwitch () {

        // Counts filled slots. With none, only the inactive sale button shows; with one or more,
        // the clear button and active sale button show.
        int nCharaNum = 0;
        for (int i = 0; i < m_SaleUnitAssign.Length; i++) {
            if (m_SaleUnitAssign[i] == null) continue;
            nCharaNum++;
        }

        if (nCharaNum <= 0) {
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_CLEAR], false);
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_SALE], true);
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_SALE_ON], false);
        }
        else {
            // The button effect and animation fire only on the frame the active button goes from
            // hidden to shown, because its state is read before it is enabled below.
            if (UnityUtil.ChkObjectEnabled(m_LinkerObject[LINKER_BUTTON_SALE_ON]) == false) {
                Vector3 cPos = m_LinkerObject[LINKER_BUTTON_SALE].transform.position;
                Singleton<EffectManager>.Instance.CreateEffect2D(ref cPos , Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveS, this.gameObject);
                m_BtnSaleAnimation.Play();
            }

            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_CLEAR], true);
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_SALE], false);
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_SALE_ON], true);
        }
    }
    // ユニットリスト選択状態チェック
    private void UpdateWindowUnit () {

        // Handles the sale and clear buttons, then long press and tap on slot icons, then long
        // press and tap on list icons while the panel is not dragged. The first action that
        // matches ends the method or its loop, so one release changes at most one thing.
        if (Input2DManager.Instance.m_TouchObjectRelease != null) {
            if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {

                // 配合ボタン
                if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_SALE_ON]) {

                    // Rebuilds MainMenuParam.m_UnitSaleList from the filled slots' unique ids, and
                    // marks the sale for a caution when any unit has rarity 2 or more, nonzero
                    // add_hp or add_pow, or nonzero link_info.
                    Boolean bSalePartsChk = false;
                    MainMenuParam.m_UnitSalePrice = m_SalePrice;
                    MainMenuParam.m_UnitSaleList.Clear();       // 消進するユニットを選択してから
                    for( int i = 0; i < m_SaleUnitAssign.Length; i++ ) {
                        if (m_SaleUnitAssign[i] == null || m_SaleUnitAssign[i].m_UnitStruct == null) continue;

                        MainMenuParam.m_UnitSaleList.Add(m_SaleUnitAssign[i].m_UnitStruct.unique_id);
                        if (m_SaleUnitAssign[i].m_UnitMasterData.rare >= 2) {
                            bSalePartsChk = true;
                        }
                        if (m_SaleUnitAssign[i].m_UnitStruct.add_hp > 0 || m_SaleUnitAssign[i].m_UnitStruct.add_pow > 0) {
                            bSalePartsChk = true;
                        }
                        if (m_SaleUnitAssign[i].m_UnitStruct.link_info != 0) {
                            bSalePartsChk = true;
                        }
                    }

                    // フォールトトレランス. データが取れなかった時
                    if (MainMenuParam.m_UnitSaleList.m_BufferSize <= 0) {
                        // Reached when no slot held a unit with a server struct; the sale is
                        // refused with the NG sound.
                        SoundUtil.PlaySE(SEID.SE_MENU_NG);
                        Debug.LogError("Sale Parts Error!!");
                        return;
                    }

                    SoundUtil.PlaySE (SEID.SE_MENU_OK);
                    if(bSalePartsChk){
                        // The caution text looks the collected unique ids up again in
                        // UserDataAdmin and adds one line per reason found (rarity, plus values,
                        // link), then a blank line and the closing text.
                        string dialogTitle = GameTextUtil.GetText("UNIT_SALE_CHK_RARE_TITLE");
                        bool rare = false;
                        bool rarePlus = false;
                        bool linkChara = false;
                        for (int i = 0; i < MainMenuParam.m_UnitSaleList.m_BufferSize; i++) {
                            if (MainMenuParam.m_UnitSaleList[i] == 0) continue;
                            ServerDataDefine.PacketStructUnit data = Singleton<UserDataAdmin>.Instance.SearchChara(MainMenuParam.m_UnitSaleList[i]);
                            if (data == null) continue;
                            // ＋のあるキャラを配置しているかチェック
                            if (data.add_hp > 0 || data.add_pow > 0) {
                                rarePlus = true;
                            }
                            // レアリティ2以上のキャラを配置しているかチェック
                            MasterDataParamChara unitParamTmp = MasterDataUtil.GetCharaParamFromID(data.id);
                            if (unitParamTmp.rare >= 2) {
                                rare = true;
                            }
                            // リンク状態かどうかチェック
                            if (data.link_info != 0) {
                                linkChara = true;
                            }
                        }
                        string dialogMessage = string.Empty;
                        if (rare) {
                            dialogMessage += GameTextUtil.GetText("UNIT_SALE_CHK_RARE_DETAIL_RARE") + "\n";
                        }
                        if (rarePlus) {
                            dialogMessage += GameTextUtil.GetText("UNIT_SALE_CHK_RARE_DETAIL_PLUS") + "\n";
                        }
                        if (linkChara) {
                            dialogMessage += GameTextUtil.GetText("UNIT_SALE_CHK_LINK_DETAIL") + "\n";
                        }
                        dialogMessage += "\n";
                        dialogMessage += GameTextUtil.GetText("UNIT_SALE_CHK_RARE_DETAIL");
                        // Kept in m_DialogCaution; Update switches to the sale-confirm sequence
                        // only if button 01 is pressed.
                        m_DialogCaution = DialogManager.Open2B2_Direct(dialogTitle, dialogMessage, "BTN_HAI", "BTN_IIE", true, true);
                    }
                    else{
                        Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_PARTY_SALE_FIX, false, false );
                    }
                    return;
                }
                else if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_CLEAR]) {
                    // 選択をすべてクリア
                    for (int i = 0; i < m_SaleUnitAssign.Length; i++) {
                        // Clearing empties every slot, reruns the setup chain and resets
                        // m_UnitTotal to the full list size, since nothing is selected any more.
                        m_SaleUnitAssign[i] = null;
                    }

                    SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_CLEAR);

                    SetupHaveUnitParam();
                    SetupHaveUnitIconAddParts();
                    SetupSaleUnitAddParts();
                    SetupSaleStatusValue();

                    // 持ち数取得
                    uint total = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;
                    m_UnitTotal = (uint)m_SortListUnit.m_BufferSize;
                    if (m_UnitTotal <= total) {
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, total));
                    }
                    else {
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]" + m_UnitTotal + "[-]", total));
                    }

                    ResetFadeTiming();
                    return;
                }
            }
        }
        {
            // ロングプレス検出
            if (Input2DManager.Instance.m_LongPressObject != null) {
                // A long press on a filled slot icon opens the character detail screen for that
                // unit, copying level, exp, plus values and limit-break level into MainMenuParam
                // and setting this sequence as the back target.
                if (m_DragNGUIDragPanelChk == null || m_DragNGUIDragPanelChk.m_DraggablePanelMoved == false) {
                    // キャラのアイコンのチェック
                    ServerDataDefine.PacketStructUnit link = null;
                    for (int i = 0; i < m_SaleUnitIcon.Length; i++) {
                        if (m_SaleUnitAssign[i] == null) continue;

                        if (m_SaleUnitIcon[i] != null && m_SaleUnitIcon[i] == Input2DManager.Instance.m_LongPressObject) {
                            for (int j = 0; j < m_SortListUnit.m_BufferSize; j++) {
                                if (m_SortListUnit[j] == null || m_SortListUnit[j].m_UnitStruct == null) continue;

                                if (m_SortListUnit[j] == m_SaleUnitAssign[i]) {

                                    MainMenuParam.m_CharaDetailCharaLevel	                = m_SortListUnit[j].m_UnitStruct.level;
                                    MainMenuParam.m_CharaDetailCharaID		                = m_SortListUnit[j].m_UnitStruct.id;
                                    MainMenuParam.m_CharaDetailCharaExp		                = m_SortListUnit[j].m_UnitStruct.exp;
                                    MainMenuParam.m_CharaDetailCharaAddPow	                = m_SortListUnit[j].m_UnitStruct.add_pow;
                                    MainMenuParam.m_CharaDetailCharaAddHP		            = m_SortListUnit[j].m_UnitStruct.add_hp;
                                    MainMenuParam.m_CharaDetailCharaLBSkillLV               = m_SortListUnit[j].m_UnitStruct.limitbreak_lv;

                                    // リンクしてるキャラ情報
                                    link = CharaLinkUtil.GetLinkUnit(m_SortListUnit[j].m_UnitStruct.link_unique_id);
                                    // Link fields come from the partner returned by
                                    // CharaLinkUtil.GetLinkUnit, or are zeroed when there is none.
                                    // When the partner's link_info is 2 the link points come from
                                    // this unit's own link_point; otherwise from the partner's.
                                    if (link != null) {
                                        MainMenuParam.m_CharaDetailCharaLinkTYPE                = link.link_info;
                                        MainMenuParam.m_CharaDetailCharaLinkID                  = link.id;
                                        MainMenuParam.m_CharaDetailCharaLinkLv                  = link.level;
                                        MainMenuParam.m_CharaDetailCharaLinkAddPow              = link.add_pow;
                                        MainMenuParam.m_CharaDetailCharaLinkAddHP               = link.add_hp;

                                        // 送りリンクかの判定
                                        if (link.link_info == 2) {
                                            MainMenuParam.m_CharaDetailCharaLinkPoint           = m_SortListUnit[j].m_UnitStruct.link_point;
                                        }
                                        else {
                                            MainMenuParam.m_CharaDetailCharaLinkPoint           = link.link_point;
                                        }
                                    }
                                    else {
                                        MainMenuParam.m_CharaDetailCharaLinkTYPE                = 0;
                                        MainMenuParam.m_CharaDetailCharaLinkID                  = 0;
                                        MainMenuParam.m_CharaDetailCharaLinkLv                  = 0;
                                        MainMenuParam.m_CharaDetailCharaLinkAddPow              = 0;
                                        MainMenuParam.m_CharaDetailCharaLinkAddHP               = 0;
                                        MainMenuParam.m_CharaDetailCharaLinkPoint               = 0;
                                    }

                                    MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_SALE2;
                                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);

                                    SoundUtil.PlaySE( SEID.SE_MENU_OK );
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            // キャラのアイコンのチェック
            if (Input2DManager.Instance.m_LongPressObject == null && Input2DManager.Instance.m_TouchObjectRelease != null) {
                if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
                    // A tap on a filled slot icon removes that unit. For a linked unit the first
                    // list entry whose link_unique_id equals the partner's link_unique_id is found
                    // and its slot, if any, is emptied too; add records that two units were
                    // released.
                    for (int i = 0; i < m_SaleUnitIcon.Length; i++) {
                        if (m_SaleUnitAssign[i] == null) continue;

                        if (m_SaleUnitIcon[i] != null && m_SaleUnitIcon[i] == Input2DManager.Instance.m_TouchObjectRelease) {
                            Boolean add = false;
                            for (int j = 0; j < m_SortListUnit.m_BufferSize; j++) {
                                if (m_SortListUnit[j] == null || m_SortListUnit[j].m_UnitStruct == null) continue;
                                if (m_SortListUnit[j] == m_SaleUnitAssign[i]) {

                                    m_SaleUnitAssign[i] = null; // 素材の選択からキャラを外す

                                    // リンクしていたら、もう一方も外す
                                    ServerDataDefine.PacketStructUnit delLink = null;
                                    if (m_SortListUnit[j].m_UnitStruct.link_info != 0) {
                                        delLink = CharaLinkUtil.GetLinkUnit(m_SortListUnit[j].m_UnitStruct.link_unique_id);
                                        if (delLink == null) break;

                                        // リンク先の検出
                                        for (int k = 0; k < m_SortListUnit.m_BufferSize; k++) {
                                            if (m_SortListUnit[k] == null || m_SortListUnit[k].m_UnitStruct == null) continue;
                                            if (m_SortListUnit[k].m_UnitStruct.link_unique_id != delLink.link_unique_id) continue;

                                            for (int l = 0; l < m_SaleUnitAssign.Length; l++) {
                                                if (m_SaleUnitAssign[l] != m_SortListUnit[k]) continue;
                                                m_SaleUnitAssign[l] = null; // 素材の選択からキャラを外す
                                                add = true;
                                                break;
                                            }
                                            break;
                                        }
                                    }

                                    SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_CLEAR);

                                    SetupHaveUnitParam();
                                    SetupHaveUnitIconAddParts();
                                    SetupSaleUnitAddParts();
                                    SetupSaleStatusValue();

                                    // 持ち数取得
                                    uint total	= Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;

                                    // 選択状態の変更		
                                    if (add == true) {
                                        // Released units go back to the count: m_UnitTotal 95 with
                                        // a linked pair removed becomes 97.
                                        m_UnitTotal += 2;
                                    }
                                    else {
                                        m_UnitTotal += 1;
                                    }
                                    if (m_UnitTotal <= total) {
                                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, total));
                                    }
                                    else {
                                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]" + m_UnitTotal + "[-]", total));
                                    }

                                    ResetFadeTiming();
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
        // The list icon checks below run only while the panel is not being dragged, so a drag that
        // ends on an icon does not select it.
        if (m_DragNGUIDragPanelChk == null || m_DragNGUIDragPanelChk.m_DraggablePanelMoved == false) {
            // ロングプレス検出
            if (Input2DManager.Instance.m_LongPressObject != null) {
                // キャラのアイコンのチェック
                ServerDataDefine.PacketStructUnit link = null;
                // Same detail-screen hand-off as the slot long press, for any listed unit with an
                // icon, selected or not.
                for (int i = 0; i < m_SortListUnit.m_BufferSize; i++) {
                    if (m_SortListUnit[i] == null || m_SortListUnit[i].m_UnitStruct == null || m_SortListUnit[i].m_UnitObject == null) continue;

                    if (m_SortListUnit[i].m_UnitObject != null && m_SortListUnit[i].m_UnitObject == Input2DManager.Instance.m_LongPressObject) {
                        MainMenuParam.m_CharaDetailCharaLevel	                = m_SortListUnit[i].m_UnitStruct.level;
                        MainMenuParam.m_CharaDetailCharaID		                = m_SortListUnit[i].m_UnitStruct.id;
                        MainMenuParam.m_CharaDetailCharaExp		                = m_SortListUnit[i].m_UnitStruct.exp;
                        MainMenuParam.m_CharaDetailCharaAddPow	                = m_SortListUnit[i].m_UnitStruct.add_pow;
                        MainMenuParam.m_CharaDetailCharaAddHP		            = m_SortListUnit[i].m_UnitStruct.add_hp;
                        MainMenuParam.m_CharaDetailCharaLBSkillLV               = m_SortListUnit[i].m_UnitStruct.limitbreak_lv;

                        // リンクしてるキャラ情報
                        link = CharaLinkUtil.GetLinkUnit(m_SortListUnit[i].m_UnitStruct.link_unique_id);
                        if (link != null) {
                            MainMenuParam.m_CharaDetailCharaLinkTYPE                = link.link_info;
                            MainMenuParam.m_CharaDetailCharaLinkID                  = link.id;
                            MainMenuParam.m_CharaDetailCharaLinkLv                  = link.level;
                            MainMenuParam.m_CharaDetailCharaLinkAddPow              = link.add_pow;
                            MainMenuParam.m_CharaDetailCharaLinkAddHP               = link.add_hp;

                            // 送りリンクかの判定
                            if (link.link_info == 2) {
                                MainMenuParam.m_CharaDetailCharaLinkPoint           = m_SortListUnit[i].m_UnitStruct.link_point;
                            }
                            else {
                                MainMenuParam.m_CharaDetailCharaLinkPoint           = link.link_point;
                            }
                        }
                        else {
                            MainMenuParam.m_CharaDetailCharaLinkTYPE                = 0;
                            MainMenuParam.m_CharaDetailCharaLinkID                  = 0;
                            MainMenuParam.m_CharaDetailCharaLinkLv                  = 0;
                            MainMenuParam.m_CharaDetailCharaLinkAddPow              = 0;
                            MainMenuParam.m_CharaDetailCharaLinkAddHP               = 0;
                            MainMenuParam.m_CharaDetailCharaLinkPoint               = 0;
                        }

                        MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_SALE2;
                        Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);

                        SoundUtil.PlaySE( SEID.SE_MENU_OK );
                        return;
                    }
                }
            }
            // キャラのアイコンの処理選択チェック
            if (Input2DManager.Instance.m_LongPressObject == null && Input2DManager.Instance.m_TouchObjectRelease != null) {
                if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
                    // A tap on a list icon toggles the unit: removed when already in a slot
                    // (chk4), otherwise placed in the first empty slot with its partner in a later
                    // empty slot (chk1, chk2), or refused (chk3) when it is in a party, a
                    // favorite, link-blocked, or there is no room.
                    for (int i = 0; i < m_SortListUnit.m_BufferSize; i++) {
                        if (m_SortListUnit[i] == null || m_SortListUnit[i].m_UnitStruct == null || m_SortListUnit[i].m_UnitObject == null) continue;

                        if (m_SortListUnit[i].m_UnitObject != null && m_SortListUnit[i].m_UnitObject == Input2DManager.Instance.m_TouchObjectRelease) {
                            // 追加予定のキャラとリンク相手からセール対象に選択できるキャラの判別
                            ServerDataDefine.PacketStructUnit link = null;
                            // A linked unit needs its partner record; if GetLinkUnit returns none
                            // the tap ends without any change.
                            if (m_SortListUnit[i].m_UnitStruct.link_info != 0) {
                                link = CharaLinkUtil.GetLinkUnit(m_SortListUnit[i].m_UnitStruct.link_unique_id);
                                if (link == null) break;
                            }

                            bool chk1 = false;	// クリックの選択チェック
                            bool chk2 = false;	// 追加の選択チェック
                            bool chk3 = false;	// 枠が足りなくて処理NGの場合
                            bool chk4 = false;	// 選択されていて除外の処理

                            // 削除する対象に足りているチェック(何らかの理由で消去できない処理になってないか？)
                            for (int j = 0; j < m_SaleUnitAssign.Length; j++) {
                                if (m_SaleUnitAssign[j] != m_SortListUnit[i]) continue;
                                // すでに該当キャラが選択されていた場合
                                m_SaleUnitAssign[j] = null;
                                // もしリンクしてるキャラなら、もう片方のキャラも外す
                                if (m_SortListUnit[i].m_UnitStruct.link_info != 0) {
                                    for (int k = 0; k < m_SortListUnit.m_BufferSize; k++) {
                                        if (m_SortListUnit[k] == null || m_SortListUnit[k].m_UnitStruct == null || m_SortListUnit[k].m_UnitStruct.link_unique_id != link.link_unique_id) continue;

                                        for (int l = 0; l < m_SaleUnitAssign.Length; l++) {
                                            if (m_SaleUnitAssign[l] != m_SortListUnit[k]) continue;
                                            m_SaleUnitAssign[l] = null;
                                            chk2 = true;
                                            break;
                                        }
                                        break;
                                    }
                                }
                                chk1 = true;
                                chk4 = true;
                                break;
                            }

                            // Add path: j is the first empty slot. Units flagged by
                            // SetupHaveUnitParam as party members, favorites or link-blocked are
                            // refused here before anything is assigned.
                            if (chk4 == false) {
                                // 削除する対象ではなく、元の枠が足りているかのチェック
                                for (int j = 0; j < m_SaleUnitAssign.Length; j++) {
                                    if (m_SaleUnitAssign[j] != null) continue;
                                    if (m_SortListUnit[i].m_CharaPartyAssign == true || m_SortListUnit[i].m_CharaFavorite == true || m_SortListUnit[i].m_CharaLinkSaleNG == true) {
                                        chk3 = true;
                                        break;
                                    }
                                    int storeHead = j;
                                    int addLinkerNum = -1;
                                    if (m_SortListUnit[i].m_UnitStruct.link_info != 0) {
                                        Boolean linkRestChk = false;
                                        for (int k = j; k < m_SaleUnitAssign.Length; k++) {
                                            // A linked unit's partner goes in the next empty slot
                                            // after j. Example: slots 0 and 1 filled gives j = 2,
                                            // and k = 2 finds slot 3 empty, so storeHead = 3. With
                                            // only slot 15 free, j = 15, the last index is
                                            // skipped, no slot is found and the pair is refused.
                                            if (m_SaleUnitAssign.Length == (k + 1)) continue;
                                            if (m_SaleUnitAssign[k + 1] != null) continue;

                                            linkRestChk = true;
                                            storeHead = k + 1;
                                            break;
                                        }
                                        if (linkRestChk == true) {
                                            // リンク先の検出
                                            for (int k = 0; k < m_SortListUnit.m_BufferSize; k++) {
                                                if (m_SortListUnit[k] == null || m_SortListUnit[k].m_UnitStruct == null) continue;
                                                if (m_SortListUnit[k].m_UnitStruct.link_unique_id != link.link_unique_id) continue;

                                                addLinkerNum = k;
                                                break;
                                            }
                                            // If no list entry carries the partner's
                                            // link_unique_id, the loop ends with chk1 still false,
                                            // which the check below turns into a refusal.
                                            if (addLinkerNum < 0) break;
                                        }
                                        else {
                                            chk3 = true;
                                            break;
                                        }
                                    }

                                    // 選択状態の変更
                                    m_SaleUnitAssign[j] = m_SortListUnit[i];
                                    m_SaleUnitIconParts[j].SetAssignEffect();
                                    // The unit and, when found, its partner are assigned, and
                                    // their slot icons play the assign effect.
                                    if (addLinkerNum >= 0) {
                                        m_SaleUnitAssign[storeHead] = m_SortListUnit[addLinkerNum];
                                        m_SaleUnitIconParts[storeHead].SetAssignEffect();
                                        chk2 = true;
                                    }
                                    chk1 = true;
                                    break;
                                }

                                // 最終判定... 配合できるリストのチェックで外れていた場合
                                if (chk1 == false) {
                                    // No empty slot was found, or the partner lookup failed, so
                                    // the tap counts as refused.
                                    chk3 = true;
                                }
                            }

                            // 前処理が成功したかどうかによって、音を変化させる。失敗は残りプレイヤーに与えている枠の数によって変化する
                            if (chk4 == true) {
                                // Sound and count follow the outcome: removal raises m_UnitTotal
                                // by 1, or 2 with a partner; a refusal only plays the NG sound; an
                                // addition lowers it by 1 or 2. Example: 120 owned, adding a
                                // linked pair shows 118.
                                SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_CLEAR);

                                // 持ち数取得

                                uint total	= Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;

                                // 選択状態の変更		配合するキャラの数を増やせるか
                                if (chk2 == true) {
                                    m_UnitTotal += 2;
                                }
                                else {
                                    m_UnitTotal += 1;
                                }

                                if (m_UnitTotal <= total) {
                                    UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, total));
                                }
                                else {
                                    UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]" + m_UnitTotal + "[-]", total));
                                }
                            }
                            else if (chk3 == true) {
                                SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT_NG);
                            }
                            else if (chk1 == true) {
                                SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);

                                // 持ち数取得
                                uint total	= Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;

                                if (chk2 == true) {
                                    m_UnitTotal -= 2;
                                }
                                else {
                                    m_UnitTotal -= 1;
                                }

                                if (m_UnitTotal <= Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit) {
                                    UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, total));
                                }
                                else {
                                    UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]" + m_UnitTotal + "[-]", total));
                                }
                            }

                            // 追加できるものがあるはずなので、
                            SetupHaveUnitParam();
                            // The setup chain runs after each handled tap, refusals included, so
                            // flags, selectability marks, slot icons and price are rebuilt from
                            // m_SaleUnitAssign.
                            SetupHaveUnitIconAddParts();
                            SetupSaleUnitAddParts();
                            SetupSaleStatusValue();

                            break;
                        }
                    }
                    // Icon message timing is reset after any released tap while the panel is
                    // still, whether or not it hit an icon.
                    ResetFadeTiming();
                }
            }
        }
    }

    // 合成コストのセットアップ
    private void SetupSaleStatusValue () {
        // Price is the sum over filled slots of CharaUtil.GetStatusValue for the unit's master
        // data and level, plus 10000 per point of add_pow and of add_hp. Example: add_pow 2 and
        // add_hp 1 add 30000 on top of the status value. Slot entries are found in m_SortListUnit
        // by reference; entries lacking struct or master data add nothing.
        uint saleValue = 0;
        for (int i = 0; i < m_SaleUnitAssign.Length; i++) {
            if (m_SaleUnitAssign[i] == null) continue;
            for (int k = 0; k < m_SortListUnit.m_BufferSize; k++) {
                if (m_SortListUnit[k] == null || m_SortListUnit[k] != m_SaleUnitAssign[i] || m_SortListUnit[k].m_UnitStruct == null || m_SortListUnit[k].m_UnitMasterData == null) continue;
                saleValue += (uint)CharaUtil.GetStatusValue(m_SortListUnit[k].m_UnitMasterData, (int)m_SortListUnit[k].m_UnitStruct.level, 5);
                saleValue += (uint)(m_SortListUnit[k].m_UnitStruct.add_pow * 10000);
                saleValue += (uint)(m_SortListUnit[k].m_UnitStruct.add_hp * 10000);
                break;
            }
        }
        m_SalePrice = saleValue;
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "MoneyValue"), m_SalePrice);
    }


    // その他、ユニット選択状態チェック
    private void SetupHaveUnitIconAddParts () {

        // 確認
        if (m_SortListUnit == null) return;

        // Refreshes marks on each list icon from the flags SetupHaveUnitParam computed, so it must
        // run after that method: party and link marks, then the select-NG mark for units that
        // cannot be chosen. nEmptySlotCount decides whether a linked pair still fits.
        uint nEmptySlotCount = 0;
        for (int i = 0; i < m_SaleUnitAssign.Length; i++) {
            if (m_SaleUnitAssign[i] == null) {
                nEmptySlotCount++;
            }
        }

        for (int i = 0; i < m_SortListUnit.m_BufferSize; i++) {
            if (m_SortListUnit[i] == null || m_SortListUnit[i].m_UnitIconParts == null || m_SortListUnit[i].m_UnitStruct == null || m_SortListUnit[i].m_UnitObject == null) continue;

            // キャラがパーティーに編成されている場合
            if (m_SortListUnit[i].m_CharaPartyAssign == false) {
                m_SortListUnit[i].m_UnitIconParts.DelObjectPartyAssign();
            }
            else {
                m_SortListUnit[i].m_UnitIconParts.SetObjectPartyAssign();
            }
            // リンク状態の場合
            if (m_SortListUnit[i].m_UnitStruct.link_info != 0) {
                m_SortListUnit[i].m_UnitIconParts.SetObjectLink(m_SortListUnit[i].m_UnitStruct);
            }
            else {
                m_SortListUnit[i].m_UnitIconParts.DelObjectLink();
            }

            // ビーコンの設定
            Boolean chk = true;

            // パーティーに編成されているキャラは選択できない
            if (m_SortListUnit[i].m_CharaPartyAssign == true) {
                chk = false;
            }
            // お気に入りのキャラは選択できない
            else if (m_SortListUnit[i].m_CharaFavorite == true) {
                chk = false;
            }
            else if (m_SortListUnit[i].m_CharaLinkSaleNG == true) {
                chk = false;
            } 
            else if (m_SortListUnit[i].m_UnitStruct.link_info != 0) {
                // A linked unit needs two free slots. With fewer, it stays selectable only when a
                // slot holds a unit with the same link_unique_id, such as the unit itself.
                // Example: one empty slot and the unit not selected gives the NG mark.
                if (nEmptySlotCount < 2) {
                    Boolean linkChk = false;
                    for (int j = 0; j < m_SaleUnitAssign.Length; j++) {
                        if (m_SaleUnitAssign[j] == null) continue;
                        if ((m_SaleUnitAssign[j].m_UnitStruct.link_unique_id == m_SortListUnit[i].m_UnitStruct.link_unique_id ) == true) {
                            linkChk = true;
                            break;
                        }
                    }
                    chk = linkChk;
                }
            }
            else {
                chk = true;
            }
            

            if( chk == true){
                m_SortListUnit[i].m_UnitIconParts.DelObjectSelectNG();
            }
            else{
                m_SortListUnit[i].m_UnitIconParts.SetObjectSelectNG();
            }  
        }


        // フィルターのチェック. ユニットの見た目に色等関わるからここに追加
        if (MainMenuParam.m_FilterSelectElement == -1) {
            // The filter mask is reapplied under the filter-only sort because
            // SetUnitListFilterMask reads the select-NG marks set just above.
            if (m_SortListUnitSortType == 99) {
                SetUnitListFilterMask(m_SortListUnitSortType);
            }
        }

    }
    
    // 配合用のパラメーターのセットアップ
    private void SetupHaveUnitParam () {

        // 確認
        if (m_SortListUnit == null) return;

        // Recomputes per-unit flags in dependency order: clear party, selected, level-max and
        // link-block flags; mark units held in a slot; mark units found by unique_id in any party
        // of UserDataAdmin; block linked pairs; flag level max. Favorite flags are left as built.
        for (int i = 0; i < m_SortListUnit.m_BufferSize; i++) {
            if (m_SortListUnit[i] == null) continue;

            m_SortListUnit[i].m_CharaPartyAssign        = false;
            m_SortListUnit[i].m_CharaSelected           = false;
            m_SortListUnit[i].m_CharaLevelMax           = false;
            m_SortListUnit[i].m_CharaLinkSaleNG         = false;
        }

        // フラグ処理だけこっちで処理して、早い方がいいなんか。作るパラメーターでそれ以外は同じだけど・・
        for (int i = 0; i < m_SaleUnitAssign.Length; i++) {
            if (m_SaleUnitAssign[i] == null) continue;
            for (int j = 0; j < m_SortListUnit.m_BufferSize; j++) {
                if (m_SortListUnit[j] == null || m_SortListUnit[j] != m_SaleUnitAssign[i]) continue;
                m_SortListUnit[j].m_CharaSelected = true;
                break;
            }
        }

        // Party assignment must be known before the link pass below, which reads
        // m_CharaPartyAssign.
        for (int i = 0; i < m_SortListUnit.m_BufferSize; i++) {
            if (m_SortListUnit[i] == null) continue;
            Boolean chk = false;
            for (int j = 0; j < Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length; j++) {
                if (Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[j] == null) continue;
                for (int k = 0; k < Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[j].Length; k++) {
                    if (Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[j][k] == null ||
                        Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[j][k].unique_id != m_SortListUnit[i].m_UnitStruct.unique_id) continue;
                    chk = true;
                    break;
                }
            }
            m_SortListUnit[i].m_CharaPartyAssign = chk;
        }

        {
            // A linked unit that is a favorite or in a party blocks itself and the first list
            // entry whose link_unique_id equals its partner's, so neither of the pair can be
            // picked. Entries already blocked earlier in this pass are skipped.
            Boolean addChk = false;
            ServerDataDefine.PacketStructUnit link = null;
            TemplateList<SortParamUnit>	saleList = new TemplateList<MainMenuSeqPartySale2.SortParamUnit>();
            saleList = m_SortListUnit;
            for (int i = 0; i < m_SortListUnit.m_BufferSize; i++) {
                if (m_SortListUnit[i] == null) continue;
                if (m_SortListUnit[i].m_CharaLinkSaleNG == true) continue;

                addChk = false;
                link = CharaLinkUtil.GetLinkUnit(m_SortListUnit[i].m_UnitStruct.link_unique_id);
                if (link != null) {
                    // 付属キャラがパーティー編成されている場合
                    if (m_SortListUnit[i].m_CharaFavorite == true) {
                        addChk = true;
                    }
                    if (m_SortListUnit[i].m_CharaPartyAssign == true) {
                        addChk = true;
                    }
                    if (addChk == true) {
                        m_SortListUnit[i].m_CharaLinkSaleNG = true;
                    }

                    for(int j = 0; j < m_SortListUnit.m_BufferSize; j++) {
                        if (m_SortListUnit[j] == null || m_SortListUnit[j].m_UnitStruct.link_unique_id != link.link_unique_id) continue;

                        if (addChk == true) {
                            m_SortListUnit[j].m_CharaLinkSaleNG = true;
                            break;
                        }                      
                    }
                }
            }
        }


        for (int i = 0; i < m_SortListUnit.m_BufferSize; i++) {
            // m_CharaLevelMax is set when the master level_max is not above the unit's level;
            // entries without master data keep false.
            if (m_SortListUnit[i] == null || m_SortListUnit[i].m_UnitMasterData == null || m_SortListUnit[i].m_UnitMasterData.level_max > m_SortListUnit[i].m_UnitStruct.level) continue;
            m_SortListUnit[i].m_CharaLevelMax = true;
        }


    }

    // その他、配合に足すパーツのセットアップ 
    private void SetupSaleUnitAddParts () {

        // 確認
        if (m_SortListUnit == null) return;

        // Redraws each slot icon: a filled slot shows the unit with its level, add_hp + add_pow as
        // the plus value and its link mark; an empty slot clears icon, level and link. Slot icon
        // objects stay enabled either way.
        for (int i = 0; i < m_SaleUnitAssign.Length; i++) {
            if (m_SaleUnitAssign[i] != null && m_SaleUnitAssign[i].m_UnitMasterData != null && m_SaleUnitAssign[i].m_UnitStruct != null) {
                uint Plus       = m_SaleUnitAssign[i].m_UnitStruct.add_hp + m_SaleUnitAssign[i].m_UnitStruct.add_pow;
                uint Level      = m_SaleUnitAssign[i].m_UnitStruct.level;
                m_SaleUnitIconParts[i].SetObjectIconAndLevel(m_SaleUnitAssign[i].m_UnitMasterData, Level, Plus);

                // リンク情報指定
                if (m_SaleUnitAssign[i].m_UnitStruct.link_info != 0) {
                    m_SaleUnitIconParts[i].DelObjectLink();
                    m_SaleUnitIconParts[i].SetObjectLink(m_SaleUnitAssign[i].m_UnitStruct);
                }
                else {
                    m_SaleUnitIconParts[i].DelObjectLink();
                }

                UnityUtil.SetObjectEnabled(m_SaleUnitIcon[i], true);
            }
            else {
                m_SaleUnitIconParts[i].SetObjectIconAlpha(null);
                m_SaleUnitIconParts[i].DelObjectLevel();
                m_SaleUnitIconParts[i].DelObjectLink();
                UnityUtil.SetObjectEnabled(m_SaleUnitIcon[i], true);
            }
        }
        
    }

    // セットアップ
    protected override void PageSwitchSetting (bool bActive, bool bBack) {
        // Does nothing more when the page is being deactivated. With bBack true the current list
        // and slots are kept and only display state is restored; otherwise the whole list is
        // rebuilt from UserDataAdmin.
        base.PageSwitchSetting (bActive, bBack);
        if (bActive == false) {
            return;
        }

        // メッセージ・アンダーメッセージの指定
        MainMenuFixPlayerParam.CaptionRequest(
            MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_UNITS,
            GameTextUtil.GetText("CAPTION_SUB_MSG_UNIT_SALE"));
        MainMenuFixPlayerParam.UnderMsgRequest ( Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_SALE") );

        // 記録していたボタン状態に戻す場合
        if (bBack == true) {
            ButtonSwitch();
            //パーツ持ち数の初期化
            if (m_IconPartsObjPartsUnit != null) {
                // Markers are all disabled, then only those at local position zero, which
                // PartsTraceUpdate sets when attaching one to a list icon, are enabled again;
                // parked markers sit at x = 1000 or 10000.
                for (int i = 0; i < m_IconPartsObjPartsUnit.Length; i++) {
                    UnityUtil.SetObjectEnabledOnce(m_IconPartsObjPartsUnit[i], false);
                }
                for (int i = 0; i < m_IconPartsObjPartsUnit.Length; i++) {
                    if (m_IconPartsObjPartsUnit[i].transform.localPosition == Vector3.zero) {
                        UnityUtil.SetObjectEnabledOnce(m_IconPartsObjPartsUnit[i], true);
                    }
                }

                m_BtnSaleAnimation.Play();
            }
            else {
                m_BtnSaleAnimation.Stop();
            }

            MainMenuUtil.SwitchFilterIcon(MainMenuParam.m_FilterSelectElement, ref m_FilterInfoList, false);

            UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObj, m_DragNGUIGridObj, 220f);

            return;
        }

        {
            // Fresh entry: filter icons reset, slots emptied, markers parked under this screen at
            // x = 1000, and old list icons detached and destroyed before the list is cleared.
            MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);
        }

        //パーツ持ち数の初期化
        {
            for (int i = 0; i < m_SaleUnitAssign.Length; i++) {
                m_SaleUnitAssign[i] = null;
            }
            for (int i = 0; i < m_IconPartsObjPartsUnit.Length; i++) {
                m_IconPartsObjPartsUnit[i].transform.parent = this.gameObject.transform;
                m_IconPartsObjPartsUnit[i].transform.localPosition = new Vector3(1000f, 0f, 0f);
            }

            if (m_SortListUnit != null) {
                for (int i = 0; i < m_SortListUnit.m_BufferSize; i++) {
                    if (m_SortListUnit[i].m_UnitObject != null) {
                        m_SortListUnit[i].m_UnitObject.transform.parent = null;
                    }
                    DestroyObject(m_SortListUnit[i].m_UnitObject);
                    m_SortListUnit[i].m_UnitObject = null;
                }
                m_SortListUnit.Clear();
            }
        }

        // お気に入り済みのリスト取得
        TemplateList<long> SettingNumList = Singleton<LocalSaveManager>.Instance.LoadFuncAddFavoriteUnit();
        

        //ユーザーデータからキャラクターリスト取得
        {
            // One entry per non-null unit in unit_list whose master data is found; both favorite
            // flags come from the saved favorite unique ids and are false when nothing is saved.
            m_SortListUnit.Alloc( Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length);
            for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length; i++) {
                if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[i] == null) continue;

                MasterDataParamChara unitParam = 
                    MasterDataUtil.GetCharaParamFromID( Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[i].id );
                if (unitParam == null) continue;

                SortParamUnit cUnit = new SortParamUnit();
                cUnit.m_UnitStruct          = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[i];
                cUnit.m_UnitMasterData      = unitParam;

                // リストに含まれているかチェック
                if (SettingNumList != null) {
                    cUnit.m_UnitFavorite    = SettingNumList.ChkInside(TemplateListSort.ChkInsideLong, cUnit.m_UnitStruct.unique_id);
                }
                else {
                    cUnit.m_UnitFavorite    = false;
                }

                // 設定
                if (cUnit.m_UnitFavorite == true) {
                    cUnit.m_CharaFavorite = true;
                }
                else {
                    cUnit.m_CharaFavorite = false;
                }

                m_SortListUnit.Add(cUnit);	// リストに登録
            }
        }

        // 配合消失リストの初期化
        {
            for (int i = 0; i < m_SaleUnitAssign.Length; i++) {
                m_SaleUnitAssign[i] = null;
            }
        }

        // ユニットリスト移動パラメーターの記録
        m_ListUnitNum = MainMenuUtil.GetListPageMaxNo( Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length, 100, ref m_ObjPrev, ref m_ObjNext);

        {
            // The saved filter selection is copied into the dialog parameters, which
            // SortTypeChange saves back.
            LocalSaveFilter cFilter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeUnitSale();
            if (cFilter != null) {
                MainMenuParam.m_DialogFilterSelectElement = cFilter.m_FilterElements;
                MainMenuParam.m_DialogFilterSelectKind = cFilter.m_FilterKinds;
                MainMenuParam.m_DialogFilterSelectKindSub = cFilter.m_FilterKindsSub;
                MainMenuParam.m_DialogFilterSelectPriority = cFilter.m_FilterPriority;
            }
        }

        //ソート実行（表示準備）
        {
            // Sorting also shows page 0, applies the filter mask and saves the sort type.
            m_SortListUnitSortType = SortTypeChange(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitSale());
        }

        // 持ち数取得
        uint total          = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;
        // Starts at the number of entries built, which is below unit_list.Length when entries were
        // skipped.
        m_UnitTotal         = (uint)m_SortListUnit.m_BufferSize;
        if (m_UnitTotal <= total) {
            UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, total));
        }
        else {
            UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]" + m_UnitTotal + "[-]", total));
        }

        // SetupHaveUnitParam comes before SetupHaveUnitIconAddParts, which reads its flags; with
        // all slots empty ButtonSwitch shows the inactive sale button.
        SetupHaveUnitParam();
        SetupSaleUnitAddParts();
        SetupSaleStatusValue();
        SetupHaveUnitIconAddParts();
        ButtonSwitch();
        GlidRefresh();


        //時間差で更新するアイコンの初期化
        for (int i = 0; i < m_IconPartsObjPartsUnit.Length; i++) {
            // Markers start disabled; PartsTraceUpdate enables each one when its slot is filled.
            UnityUtil.SetObjectEnabledOnce(m_IconPartsObjPartsUnit[i], false);
        }
    }

    // ソートタイプの変更
    private int SortTypeChange (int nSortType) {
        // Maps the code to a SortCategory in m_SortTypeCommon, sorts the whole list by
        // SortCreateIDUnit keys, shows page 0 unfiltered, dims filtered-out icons for type 99,
        // resets the filter icons and saves sort type and dialog filter. Codes outside 0 to 9 and
        // 99, such as 42, fall back to the element category but are returned and saved unchanged.
        MainMenuParam.m_SortTypeCommon      = MainMenuParam.SortCategory.Default; // ソートの類似設定

        int label                           = MainMenuParam.SortCategory.Default;
        string labelMessage                 = string.Empty;

        switch (nSortType) {
            case 99:
                label           = MainMenuParam.SortCategory.Filter;
                labelMessage    = "SORT_TYPE_FILTER";
                break;
            case 0:
                label           = MainMenuParam.SortCategory.Element;
                labelMessage    = "SORT_TYPE_ELEMENT";
                break;
            case 1:
                label           = MainMenuParam.SortCategory.Kind;
                labelMessage    = "SORT_TYPE_KIND";
                break;
            case 2:
                label           = MainMenuParam.SortCategory.Pow;
                labelMessage    = "SORT_TYPE_ATK";
                break;
            case 3:
                label           = MainMenuParam.SortCategory.HP;
                labelMessage    = "SORT_TYPE_HP";
                break;
            case 4:
                label           = MainMenuParam.SortCategory.Plus;
                labelMessage    = "SORT_TYPE_PLUS";
                break;
            case 5:
                label           = MainMenuParam.SortCategory.ID;
                labelMessage    = "SORT_TYPE_ID";
                break;
            case 6:
                label           = MainMenuParam.SortCategory.GetTime;
                labelMessage    = "SORT_TYPE_GET";
                break;
            case 7:
                label           = MainMenuParam.SortCategory.Favorite;
                labelMessage    = "SORT_TYPE_FAVORITE";
                break;
            case 8:
                label           = MainMenuParam.SortCategory.Level;
                labelMessage    = "SORT_TYPE_LEVEL";
                break;
            case 9:
                label           = MainMenuParam.SortCategory.Rare;
                labelMessage    = "SORT_TYPE_RARE";
                break;
            default:
                label           = MainMenuParam.SortCategory.Element;
                labelMessage    = "SORT_TYPE_ELEMENT";
                break;
        }
        MainMenuParam.m_SortTypeCommon = (int)label;


        Boolean FinSortChk = false;
        // The body runs once: the flag is set right after sorting, so the request flag is cleared
        // and the loop exits.
        while (true) {
            m_SortListUnit.Sort(SortExec, SortCreateIDUnit);

            FinSortChk = true;	// ソート終了判定フラグ
            if (FinSortChk == true) {
                MainMenuParam.m_ReqestSort = false;	// ソート要求フラグのOFF
                break;
            }
        }

        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.m_LinkerObject[LINKER_BUTTON_SORT], "ListSortLabel"), GameTextUtil.GetText("SORT_TITLE"));



        //先頭ページ番号に対して、すすむ・もどるの遷移判定の表示状態を変更する。
        {
            SetupCurrentListUnit(0,false);
        }
        //フィルター対象から外れたキャラのComponentを非表示にする
        SetUnitListFilterMask(nSortType);


        // フィルターボタンのクリア
        {
            MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);
        }


        // ソートの状態を保存しておく. LocalSave.cs
        {
            Singleton<LocalSaveManager>.Instance.SaveFuncSortTypeUnitSale(nSortType);

            LocalSaveFilter filt = new LocalSaveFilter();
            filt.m_FilterElements   = MainMenuParam.m_DialogFilterSelectElement;
            filt.m_FilterKinds      = MainMenuParam.m_DialogFilterSelectKind;
            filt.m_FilterKindsSub   = MainMenuParam.m_DialogFilterSelectKindSub;
            filt.m_FilterPriority   = MainMenuParam.m_DialogFilterSelectPriority;
            Singleton<LocalSaveManager>.Instance.SaveFuncFilterTypeUnitSale(filt);
        }


        // 時間差で更新するアイコンの初期化
        ResetFadeTiming();


        return nSortType;
    }

    // フィルター&ソートタイプの変更
    private int SortTypeChangeFilter (int nSortType) {
        // Sorts by filter keys, then puts entries that CheckSimpleFilterTarget accepts for the
        // saved sort type into enableList and m_UnitFilterList and the rest into sourceList. Each
        // part is sorted by SortCreateIDUnit keys, and viewList gets the non-matching part first
        // and the matching part last, where SetupCurrentListUnit pages from.
        TemplateList<SortParamUnit> enableList = new TemplateList<SortParamUnit>();	//転送先の有効リスト
        TemplateList<SortParamUnit> sourceList = new TemplateList<SortParamUnit>();	//転送先の非有効リスト
        TemplateList<SortParamUnit> viewList = new TemplateList<SortParamUnit>();	//転送先のソートリスト

        MainMenuParam.m_SortTypeCommon = MainMenuParam.SortCategory.Default; // ソートの類似設定

        int label;
        switch (nSortType) {
            case 99:	// フィルターのみ
                label = MainMenuParam.SortCategory.Filter;
                break;
            case 0:		// 属性
                label = MainMenuParam.SortCategory.Element;
                break;
            case 1:		// 種類
                label = MainMenuParam.SortCategory.Kind;
                break;
            case 2:		// 攻撃力
                label = MainMenuParam.SortCategory.Pow;
                break;
            case 3:		// HP
                label = MainMenuParam.SortCategory.HP;
                break;
            case 4:		// 限界突破数
                label = MainMenuParam.SortCategory.Plus;
                break;
            case 5:		// ID
                label = MainMenuParam.SortCategory.ID;
                break;
            case 6:		// 取得
                label = MainMenuParam.SortCategory.GetTime;
                break;
            case 7:		// お気に入り
                label = MainMenuParam.SortCategory.Favorite;
                break;
            case 8:		// レベル
                label = MainMenuParam.SortCategory.Level;
                break;
            case 9:		// レア
                label = MainMenuParam.SortCategory.Rare;
                break;
            default:
                label = MainMenuParam.SortCategory.Element;
                break;
        }

        MainMenuParam.m_SortTypeCommon = label;

        // フィルター対応のソート作る
        m_SortListUnit.Sort(SortExec, SortCreateID_Simple_Filter);

        // フィルターに合致しているリストを作る
        {
            // Released first, so it holds only this call's matches; SetupCurrentListUnit uses its
            // size as the paging length when filtering.
            m_UnitFilterList.Release();
            for (int i = 0; i < m_SortListUnit.m_BufferSize; i++) {
                if (MainMenuListSort.CheckSimpleFilterTarget(m_SortListUnit[i].m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitSale()) == true) {
                    enableList.Add(m_SortListUnit[i]);
                    m_UnitFilterList.Add(m_SortListUnit[i]);
                }
                else {
                    sourceList.Add(m_SortListUnit[i]);
                }
            }
        }

        // 捨てられたリストをソートし、再度、新リストに登録
        if (sourceList != null) {
            sourceList.Sort(SortExec, SortCreateIDUnit);

            for (int i = 0; i < sourceList.m_BufferSize; i++) {
                viewList.Add(sourceList[i]);
            }
            sourceList.Release();
        }

        // 登録していたリストをソートし、新リストに登録
        if (enableList != null) {
            enableList.Sort(SortExec, SortCreateIDUnit);

            for (int i = 0; i < enableList.m_BufferSize; i++) {
                viewList.Add(enableList[i]);
            }
            enableList.Release();
        }
        // The entries, and their icon objects, are the same objects as before, so slots still
        // match them by reference.
        m_SortListUnit = viewList;	// リストを差し替える
        //ソートしたリストのはじめを表示
        SetupCurrentListUnit(0, true);

        // 時間差で更新するアイコンの初期化
        ResetFadeTiming();

        return nSortType;
    }

    // ソートのコール（コミュニティ）
    public static void SortCreateIDUnit (SortParamUnit cUnitA) {
        // Key for plain sorts, from MainMenuListSort.SortUnitNum with unit struct, master data and
        // favorite flag.
        cUnitA.m_SortNum = MainMenuListSort.SortUnitNum( cUnitA.m_UnitStruct, null, cUnitA.m_UnitMasterData, cUnitA.m_UnitFavorite);
    }

    // ソートのスクリプトコール(フィルター処理)
    public static void SortCreateID_Simple_Filter (SortParamUnit cUnitA) {
        // Key for the filter regrouping, from MainMenuListSort.SortCreateID_Simple_Filter with the
        // saved sale sort type.
        cUnitA.m_SortNum = MainMenuListSort.SortCreateID_Simple_Filter(cUnitA.m_UnitStruct, cUnitA.m_UnitMasterData,  Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitSale());
    }

    // ソートの実行
    public static int SortExec (SortParamUnit cUnitA, SortParamUnit cUnitB) {
        // Orders by m_SortNum from high to low: a larger key returns -1 and comes first; equal
        // keys give 0.
        if (cUnitA.m_SortNum < cUnitB.m_SortNum) return 1;
        if (cUnitA.m_SortNum > cUnitB.m_SortNum) return -1;
        return 0;
    }
    
    // 情報ウィンドウの切り替えチェック
    private void ChangeListUnit () {
        // The arrows move the page by -1 or +1; with one page or fewer the NG sound plays and
        // nothing moves. SetupCurrentListUnit wraps the index, so next on the last page shows the
        // first. Paging uses the filter list when an element filter is selected.
        if (Input2DManager.Instance != null) {
            if (Input2DManager.Instance.m_TouchObjectRelease != null) {
                if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {

                    int nSelect = 0;
                    if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTUNIT_PREV]) {
                        nSelect = -1;
                    }
                    if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTUNIT_NEXT]) {
                        nSelect = 1;
                    }

                    // 変更の必要がある場合
                    if (nSelect != 0) {
                        if (m_ListUnitNum <= 1) {
                            SoundUtil.PlaySE (SEID.SE_MENU_NG);
                            return;
                        }
                        else {
                            if (MainMenuParam.m_FilterSelectElement == -1) {
                                SetupCurrentListUnit(m_ListUnitCurrent + nSelect, false);
                            }
                            else {
                                SetupCurrentListUnit(m_ListUnitCurrent + nSelect, true);
                            }

                            SoundUtil.PlaySE (SEID.SE_MENU_OK);
                        }
                        // 時間差で更新するアイコンの初期化
                        ResetFadeTiming();
                    }
                }
            }
        }
    }

    // ユニットリストカレントの検出
    private void SetupCurrentListUnit (int nListUnitNum, bool bFilter) {
        // Shows one page of up to 100 icons: page count from the list or filter-list size, wrap,
        // page label, detach every icon from the grid, then reattach or create only the icons in
        // range, then refresh marks and grid.
        Int32 pageNumMax = m_SortListUnit.m_BufferSize;
        if (bFilter == true) {
            pageNumMax = m_UnitFilterList.m_BufferSize;
        }
        
        // キャラリスト数の取得
        m_ListUnitNum = MainMenuUtil.GetListPageMaxNo(pageNumMax, 100, ref m_ObjPrev, ref m_ObjNext);

        // カレントの検出開始		note: stage/quest/etc sequnce と同じ検出をする
        if (nListUnitNum >= m_ListUnitNum) nListUnitNum = 0;
        // A page at or past the count becomes 0 and a negative page the last; with 3 pages, -1
        // becomes 2.
        if (nListUnitNum < 0) nListUnitNum = m_ListUnitNum - 1;
        m_ListUnitCurrent = nListUnitNum;

        // ページ数表示.  例)  1/5
        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE], string.Format(GameTextUtil.GetText("PAGE_NUM_RATE"), m_ListUnitCurrent + 1, m_ListUnitNum));

        {
            // リストアイテムの親オブジェクト設定
            for (int i = 0; i < m_SortListUnit.m_BufferSize; i++) {
                if (m_SortListUnit[i].m_UnitObject == null) continue;
                m_SortListUnit[i].m_UnitObject.transform.parent = null;
            }

            // 表示カレントの設定
            int dispMax     = m_ListUnitCurrent * 100;
            // Pages count from the end. Example, 250 units unfiltered: page 0 has nRangeMin 150
            // and shows indices 150 to 249, page 1 shows 50 to 149, page 2 clamps nRangeMin to 0
            // and shows 0 to 49. nRangeMax drops once per entry walked from the last index down,
            // so unfiltered it equals the entry's index.
            int nRangeMin   = pageNumMax - (m_ListUnitCurrent + 1) * 100;
            if (nRangeMin < 0) nRangeMin = 0;
            int nRangeMax   = pageNumMax;



            Boolean filterOk = false;
            for (int i = m_SortListUnit.m_BufferSize - 1; i >= 0; i--) {
                filterOk = false;

                // Filtering makes pageNumMax the match count while nRangeMax still drops for every
                // entry. Example: 300 entries, 120 matches at 180 to 299: page 0 shows 200 to 299,
                // page 1 shows 180 to 199, and the non-matching entries fall below zero and stay
                // hidden. filterOk also requires a fix_id match.
                if (bFilter == true) {
                    for (int j = m_UnitFilterList.m_BufferSize - 1; j >= 0; j--) {
                        // フィルター対象かどうか
                        if (m_SortListUnit[i].m_UnitMasterData.fix_id == m_UnitFilterList[j].m_UnitMasterData.fix_id) {
                            filterOk = true;
                            break;
                        }
                    }
                    --nRangeMax;
                }
                else {
                    --nRangeMax;// フィルター無しで通る場合

                    filterOk = true;
                }


                if (nRangeMax >= nRangeMin && nRangeMax < (pageNumMax - dispMax) && filterOk == true) {
                    // Icons are created only for shown entries that have none; an existing icon is
                    // reattached to the grid at scale 1 and position 0, and AddPartsToUnitIcon is
                    // applied either way.
                    if (m_SortListUnit[i].m_UnitObject == null) {
                        CreateListObjElem(i);
                    }
                    else {
                        m_SortListUnit[i].m_UnitObject.transform.parent = m_DragNGUIGridObj.transform;
                        m_SortListUnit[i].m_UnitObject.transform.localScale = new Vector3(1f, 1f, 1f);
                        m_SortListUnit[i].m_UnitObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                    }
                    MainMenuListSort.AddPartsToUnitIcon(m_SortListUnit[i].m_UnitIconParts, m_SortListUnit[i].m_UnitStruct, null, m_SortListUnit[i].m_UnitMasterData);
                    UnityUtil.SetObjectEnabled(m_SortListUnit[i].m_UnitObject, true);
                }
                else {
                    // Entries out of range or not matching stay detached from the grid with their
                    // icon disabled.
                    UnityUtil.SetObjectEnabled(m_SortListUnit[i].m_UnitObject, false);
                }
            }
        }

        // ビーコンのセットアップ
        SetupHaveUnitIconAddParts();

        GlidRefresh();
    }

    // オブジェクトアイテムの生成
    private void CreateListObjElem (Int32 nNum) {
        // オブジェクト生成
        m_SortListUnit[nNum].m_UnitObject       = Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084) as GameObject;
        // Creates the 084-size list icon under the grid, adds its MainMenuPartsCharaIcon, ties its
        // visible switch to the drag panel for LateUpdate and draws the icon with the favorite
        // mark when set. Party, link and select marks come later from SetupHaveUnitIconAddParts.
        m_SortListUnit[nNum].m_UnitObject.transform.parent      = m_DragNGUIGrid.transform;
        m_SortListUnit[nNum].m_UnitObject.transform.localScale  = new Vector3(1.0f, 1.0f, 1.0f);
        m_SortListUnit[nNum].m_UnitObject.transform.localPosition = new Vector3(0f, 0f, 0f);

        // パーツ制御の作成
        m_SortListUnit[nNum].m_UnitIconParts                    = m_SortListUnit[nNum].m_UnitObject.AddComponent<MainMenuPartsCharaIcon>();

        m_SortListUnit[nNum].m_UnitIconParts.m_CharaIconType    = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
        m_SortListUnit[nNum].m_UnitIconParts.SetDraggablePanel();
        m_SortListUnit[nNum].m_UnitIconParts.SetupVisibleSwitch(m_SortListUnit[nNum].m_UnitObject, m_DragNGUIDragPanelObj);

        m_SortListUnit[nNum].m_UnitIconParts.SetObjectIconAlpha(m_SortListUnit[nNum].m_UnitMasterData);

        if (m_SortListUnit[nNum].m_UnitFavorite == true) {
            m_SortListUnit[nNum].m_UnitIconParts.SetObjectFavorite();
        }

        UnityUtil.SetObjectEnabled(m_SortListUnit[nNum].m_UnitObject, true);
    }

    // ユニットリストにフィルターマスク適応
    private void SetUnitListFilterMask (int nSortType) {
        // Under sort type 99, an icon that passes CheckFilterTarget, already has the select-NG
        // mark, or has a child named EmptyObj(Clone) is left unmarked; the rest get the filter NG
        // mark. Any other type clears the mark from every created icon. Entries without an icon
        // are skipped.
        for (int i = 0; i < m_SortListUnit.m_BufferSize; i++) {
            if (m_SortListUnit[i].m_UnitObject == null) continue;

            if (nSortType == 99) {
                if (MainMenuListSort.CheckFilterTarget(m_SortListUnit[i].m_UnitMasterData)) {
                    m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
                }
                else {
                    if (m_SortListUnit[i].m_UnitIconParts.ChkObjectSelectNG() == true) {
                        m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
                    }
                    else if (UnityUtil.GetChildNode(m_SortListUnit[i].m_UnitObject, "EmptyObj(Clone)") != null) {
                        m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
                    }
                    else {
                        m_SortListUnit[i].m_UnitIconParts.SetObjectFilterNG();
                    }
                }
            }
            else {
                m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
            }
        }
    }

    // プレハブガリッドのリフレッシュ
    public void GlidRefresh () {
        // Asks the grid to reposition, resets the drag panel and sets its auto-lock height from
        // the grid with the value 220; needed after icons are added, removed or reparented.
        UIGrid cGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
        if (cGrid) cGrid.repositionNow = true;
        
        UnityUtil.SetDraggablePanelReset(m_DragNGUIDragPanelObj);
        // プレハブアイテムの数など増えて来たら調整が必要
        
        UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObj, m_DragNGUIGridObj, 220f);
    }

    // 時間差で更新するアイコンのリセットとオリジナルで保持しているデータの更新
    public void ResetFadeTiming () {
        // Resets message draw timing on every list icon and every slot icon; called after sorting,
        // paging and selection changes.
        if (m_SortListUnit != null) {
            for (int i = 0; i < m_SortListUnit.m_BufferSize; i++) {
                if (m_SortListUnit[i] == null || m_SortListUnit[i].m_UnitIconParts == null) continue;
                m_SortListUnit[i].m_UnitIconParts.SetDrawMessageTimingReset();
            }
        }

        if (m_SaleUnitIconParts != null) {
            for (int i = 0; i < m_SaleUnitIconParts.Length; i++) {
                if (m_SaleUnitIconParts[i] == null) continue;
                m_SaleUnitIconParts[i].SetDrawMessageTimingReset();
            }
        }
    }

}
