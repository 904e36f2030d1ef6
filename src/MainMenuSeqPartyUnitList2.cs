/*
 * Drives a paged list of every unit the player owns inside an NGUI draggable panel, 100 icons per
 * page. PageSwitchSetting rebuilds m_UnitList from player data and saved favorites. SortTypeChange
 * or SortTypeChangeFilter then computes each entry's m_SortNum, reorders the list and calls
 * SetupCurrentListUnit, which attaches the current page's icons to the grid and detaches or
 * disables the rest. Each frame, Update reads touch results from Input2DManager to open the sort
 * dialog, re-sort from filter buttons, page, open character detail on long press, or open the
 * select-unit dialog on tap. State passes to dialogs and other sequences through static
 * MainMenuParam fields, and LocalSaveManager keeps favorites, sort type and filter between visits.
 */
using UnityEngine;

public class MainMenuSeqPartyUnitList2 : MainMenuSeq
{
	//----------------------------------------------------------------------------------
	//!	@brief	定数定義
	//----------------------------------------------------------------------------------
	private const int LINKER_BUTTON_SORT			= 1;				//!< 並び替えボタン
	private const int LINKER_BUTTON_FILTER			= 2;				//!< 絞り込みボタン
	private const int LINKER_LISTUNIT_PREV			= 3;				//!< ユニットリスト前へ
	private const int LINKER_LISTUNIT_NEXT			= 4;				//!< ユニットリスト次へ
	private const int LINKER_LISTUNIT_GROUP_RATE	= 5;				//!< ユニットグループ数
	private const int LINKER_MAX					= 6;				//!< 最大数

	//----------------------------------------------------------------------------------
	//!	@brief	メンバ変数
	//----------------------------------------------------------------------------------
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];					//!< リンカーオブジェクト
	/// <summary>
	/// Every owned unit that has master data, in current sort order; after a filtered sort the
	/// units passing the filter sit at the tail, which SetupCurrentListUnit relies on.
	/// </summary>
	private TemplateList<SortParamUnit> m_UnitList = new TemplateList<SortParamUnit>();	//!< ユニットリスト
	/// <summary>
	/// Start replaces this array with the list MainMenuUtil builds from the filter button node, so
	/// its length of 7 only holds before Start runs.
	/// </summary>
	private MainMenuUtil.FilterSelectInfo[] m_FilterInfoList = new MainMenuUtil.FilterSelectInfo[7];
	/// <summary>
	/// Receives the sort type returned by the filter-button sorts in Update.
	/// </summary>
	private int m_UnitListSortType = 0;				//!< 並び替えタイプ

	private GameObject m_DragNGUIDragPanelObj = null;
	/// <summary>
	/// While its m_DraggablePanelMoved is true, Update ignores icon taps and long presses so a drag
	/// is not taken as a selection.
	/// </summary>
	private DraggablePanelMoveCheck m_DragNGUIDragPanelChk;
	/// <summary>
	/// Parent of the icons on the shown page; SetupCurrentListUnit and CreateListObjElem attach
	/// icons under it.
	/// </summary>
	private GameObject m_DragNGUIGridObj;
	private UIGrid m_DragNGUIGrid;

	/// <summary>
	/// Page count from MainMenuUtil.GetListPageMaxNo at 100 units per page; ChangeListUnit refuses
	/// to page when it is 1 or less.
	/// </summary>
	private int m_ListUnitNum;
	/// <summary>
	/// Zero-based shown page, wrapped into range by SetupCurrentListUnit.
	/// </summary>
	private int m_ListUnitCurrent;
	private GameObject m_ObjPrev;
	private GameObject m_ObjNext;
	private Color m_ColorYellow;
	private Color m_ColorGray;

	//!< 絞り込み済みリスト
	private TemplateList<SortParamUnit> m_UnitFilterList = new TemplateList<SortParamUnit>();

	// ソート情報
	public class SortParamUnit
	{
		public ServerDataDefine.PacketStructUnit	m_UnitStruct = null;								//!< ユニット本体
		/// <summary>
		/// Null until the entry's page is first shown; CreateListObjElem creates it, and later page
		/// changes only reparent or disable it.
		/// </summary>
		public GameObject							m_UnitObject;										//!< オブジェクト本体
		public MainMenuPartsCharaIcon				m_UnitIconParts;									//!< アイコンパーツ
		public MasterDataParamChara					m_UnitMasterData;									//!< マスターデータ
		public bool									m_UnitFavorite = false;								//!< お気に入り
		public bool									m_UnitParty = false;								//!< 編成済み

		/// <summary>
		/// Written by SortCreateIDUnit or SortCreateID_Simple_Filter for the sort in progress;
		/// SortExec orders entries by it, largest first.
		/// </summary>
		public ulong								m_SortNum;											//!< ソートした時点の番号
	};

	//----------------------------------------------------------------------------------
	//!	@brief	初期化処理
	//----------------------------------------------------------------------------------
	protected override void Start()
	{
		base.Start();

		//ユニットボタン取得
		m_LinkerObject[LINKER_BUTTON_SORT] = UnityUtil.GetChildNode(gameObject, "ListSort");
		// A missing child leaves a null entry; Update and ChangeListUnit compare only against a
		// non-null released object, so a null entry never matches.
		m_LinkerObject[LINKER_LISTUNIT_PREV] = UnityUtil.GetChildNode(gameObject, "BackPage");
		m_LinkerObject[LINKER_LISTUNIT_NEXT] = UnityUtil.GetChildNode(gameObject, "NextPage");
		m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE] = UnityUtil.GetChildNode(gameObject, "ListNumMsg");
		//フィルタボタン
		m_LinkerObject[LINKER_BUTTON_FILTER] = UnityUtil.GetChildNode(gameObject, "ListFilterBtn");
		//ページボタン生成
		m_ObjPrev = UnityUtil.GetChildNode(m_LinkerObject[LINKER_LISTUNIT_PREV], "SwitchArrow");
		m_ObjNext = UnityUtil.GetChildNode(m_LinkerObject[LINKER_LISTUNIT_NEXT], "SwitchArrow");
		m_FilterInfoList = MainMenuUtil.SetFilterElementsInfoList(m_LinkerObject[LINKER_BUTTON_FILTER]);

		m_ColorYellow = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
		m_ColorGray = ColorUtil.GetColor(APP_COLOR.LABEL_GRAY);

		// The move-check component is added only when the panel exists, so m_DragNGUIDragPanelChk
		// can stay null, which Update treats as not dragged.
		m_DragNGUIDragPanelObj = UnityUtil.GetChildNode(gameObject, "UIDraggablePanel");
		m_DragNGUIGridObj = UnityUtil.GetChildNode(m_DragNGUIDragPanelObj, "UIGrid");
		if (m_DragNGUIDragPanelObj != null)
		{
			m_DragNGUIDragPanelChk = m_DragNGUIDragPanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
		if (m_DragNGUIGridObj != null)
		{
			m_DragNGUIGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
		}
	}

	//----------------------------------------------------------------------------------
	//!	@brief	更新処理
	//----------------------------------------------------------------------------------
	public void Update()
	{
		// Nothing below runs until the page switch reports it can continue.
		if (!PageSwitchUpdate()) return;

		// While the select-unit dialog is open the rest of Update is skipped; the favorite toggle
		// runs once the dialog sets OK, with m_DialogSelectUnit still holding the unit set by the
		// tap handler below.
		if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SELECT_UNIT))
		{
			if (MainMenuParam.m_DialogSelectUnit != null)
			{
				if (MainMenuParam.m_DialogSelectUnitOK == true)
				{
					// テンプレートリストロードして存在チェック
					TemplateList<long> list = Singleton<LocalSaveManager>.Instance.LoadFuncAddFavoriteUnit();
					// With no saved favorite list bOld stays false, so the unit is added.
					bool bOld = false;

					if( list != null ){
						bOld = list.ChkInside( TemplateListSort.ChkInsideLong, MainMenuParam.m_DialogSelectUnit.unique_id );
					}

					// A unique_id already saved is removed from favorites and its mark cleared,
					// otherwise it is saved and marked; in both branches only the first list entry
					// with that unique_id is updated.
					if (bOld == true)	// あったら削除
					{
						// セーブに登録不登録
						Singleton<LocalSaveManager>.Instance.SaveFuncAddFavoriteUnit(MainMenuParam.m_DialogSelectUnit.unique_id, false, true);
						// リスト更新
						for (int i = 0; i < m_UnitList.m_BufferSize; ++i)
						{
							if (m_UnitList[i].m_UnitStruct.unique_id == MainMenuParam.m_DialogSelectUnit.unique_id)
							{
								m_UnitList[i].m_UnitIconParts.DelObjectFavorite();
								m_UnitList[i].m_UnitFavorite = false;
								break;
							}
						}
					}
					else	// なかったら追加
					{
						// セーブに登録
						Singleton<LocalSaveManager>.Instance.SaveFuncAddFavoriteUnit(MainMenuParam.m_DialogSelectUnit.unique_id, true, false);
						// リスト更新
						for (int i = 0; i < m_UnitList.m_BufferSize; ++i)
						{
							if (m_UnitList[i].m_UnitStruct.unique_id == MainMenuParam.m_DialogSelectUnit.unique_id)
							{
								m_UnitList[i].m_UnitIconParts.SetObjectFavorite();
								m_UnitList[i].m_UnitFavorite = true;
								break;
							}
						}
					}

					// Clearing these ends the toggle so it does not repeat on later frames while
					// the dialog is still reported active.
					MainMenuParam.m_DialogSelectUnit = null;
					MainMenuParam.m_DialogSelectUnitOK = false;
					MainMenuParam.m_DialogSelectUnitFavorite = false;
				}
			}
			return;
		}
		// No input is handled while the sort dialog is open; its choice comes back through
		// m_ReqestSort and m_DialogEnterSortType.
		if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SORT_UNIT_AREA))
		{
			return;
		}
		if (MainMenuParam.m_ReqestSort)
		{
			// SortTypeChange clears m_ReqestSort, so each request is applied once.
			SortTypeChange( MainMenuParam.m_DialogEnterSortType );
		}

		if (MainMenuParam.m_IsDialog == false)
		{
			// Back-to-title is checked only with no dialog flagged and the tutorial finished or
			// absent; when it acts, the frame ends.
			if (Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
			{
				if (BackToTitleCommon()) return;
			}
		}

		//ユニットリスト切り替え
		ChangeListUnit();

		//ソートポップアップ
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_SORT])
			{
				SoundUtil.PlaySE(SEID.SE_MENU_OK);

				// The order of this array sets the entries offered by the sort dialog, and
				// GetSelectNowSortType picks the entry matching the saved sort type so the dialog
				// opens on it.
				MainMenuParam.m_DialogSelectSortType = new MAINMENU_SORT_SEQ[]
					{
						MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER,		//0
						MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ELEMENT,	//1
						MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_KIND,		//2
						MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ATTACK,		//3
						MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_HP,			//4
						MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_PLUS,		//5
						MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ID,			//6
						MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_GET,		//7
						MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FAVORITE,	//8
						MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LEVEL,		//9
						MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RARE,		//10
					};
				MainMenuParam.m_DialogNowSortType = MainMenuUtil.GetSelectNowSortType(
					MainMenuParam.m_DialogSelectSortType, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitList());

				// With m_IsDialog set, the back-to-title check above is skipped until it is
				// cleared.
				MainMenuParam.m_IsDialog = true;
				Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SORT_UNIT_AREA);
				return ;
			}
		}
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			// A missing tutorial manager counts as finished, as in the tutorial check above.
			if (Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
			{
				for (int i = 0; i < m_FilterInfoList.Length; ++i)
				{
					if (Input2DManager.Instance.m_TouchObjectRelease == m_FilterInfoList[i].m_Obj)
					{
						// An m_ObjNo of -1 takes SortTypeChange, which rebuilds the unfiltered
						// order and saves settings; any other button runs SortTypeChangeFilter
						// with the saved sort type, which saves nothing.
						MainMenuUtil.SwitchFilterIcon(m_FilterInfoList[i].m_ObjNo, ref m_FilterInfoList, false);
						if (m_FilterInfoList[i].m_ObjNo == -1)
						{
							m_UnitListSortType = SortTypeChange(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitList());
						}
						else
						{
							m_UnitListSortType = SortTypeChangeFilter(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitList());
						}
	
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						return ;
					}
				}
			}
		}

		// Icon taps and long presses count only when the panel did not move, or when no move-check
		// component exists.
		if (m_DragNGUIDragPanelChk == null || m_DragNGUIDragPanelChk.m_DraggablePanelMoved == false)
		{
			// キャラクター詳細ロングクリック
			if (Input2DManager.Instance.m_LongPressObject != null)
			{
				// ロングプレス
				for (int i = 0; i < m_UnitList.m_BufferSize; ++i)
				{
					if (m_UnitList[i] == null)
						continue;

					// Entries whose page was never shown have no object and are skipped.
					if (m_UnitList[i].m_UnitObject == null)
						continue;

					if (m_UnitList[i].m_UnitObject == Input2DManager.Instance.m_LongPressObject)
					{
						if (m_UnitList[i].m_UnitStruct == null)
							continue;

						// The unit's stats are copied into MainMenuParam for the character-detail
						// sequence requested below.
						MainMenuParam.m_CharaDetailCharaLevel = m_UnitList[i].m_UnitStruct.level;
						MainMenuParam.m_CharaDetailCharaID = m_UnitList[i].m_UnitStruct.id;
						MainMenuParam.m_CharaDetailCharaExp = m_UnitList[i].m_UnitStruct.exp;
						MainMenuParam.m_CharaDetailCharaAddPow = m_UnitList[i].m_UnitStruct.add_pow;
						MainMenuParam.m_CharaDetailCharaAddHP = m_UnitList[i].m_UnitStruct.add_hp;
						MainMenuParam.m_CharaDetailCharaLBSkillLV = m_UnitList[i].m_UnitStruct.limitbreak_lv;

						// リンクキャラ情報のセット
						ServerDataDefine.PacketStructUnit cLinkUnit = CharaLinkUtil.GetLinkUnit(m_UnitList[i].m_UnitStruct.link_unique_id);

						if(cLinkUnit != null){
							MainMenuParam.m_CharaDetailCharaLinkTYPE	= cLinkUnit.link_info;
							MainMenuParam.m_CharaDetailCharaLinkID		= cLinkUnit.id;
							MainMenuParam.m_CharaDetailCharaLinkLv		= cLinkUnit.level;
							MainMenuParam.m_CharaDetailCharaLinkAddPow	= cLinkUnit.add_pow;
							MainMenuParam.m_CharaDetailCharaLinkAddHP	= cLinkUnit.add_hp;

							// For link_info 2 the link point comes from this unit's own struct;
							// for any other value it comes from the linked unit.
							if( cLinkUnit.link_info == 2 )
							{
								MainMenuParam.m_CharaDetailCharaLinkPoint = m_UnitList[i].m_UnitStruct.link_point;
							}
							else
							{
								MainMenuParam.m_CharaDetailCharaLinkPoint	= cLinkUnit.link_point;
							}
						} else {
							MainMenuParam.m_CharaDetailCharaLinkTYPE	= 0;
							MainMenuParam.m_CharaDetailCharaLinkID		= 0;
							MainMenuParam.m_CharaDetailCharaLinkLv		= 0;
							MainMenuParam.m_CharaDetailCharaLinkAddPow	= 0;
							MainMenuParam.m_CharaDetailCharaLinkAddHP	= 0;
							MainMenuParam.m_CharaDetailCharaLinkPoint	= 0;
						}

						// Makes the detail screen return to this sequence.
						MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_UNIT_LIST2;
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						return;
					}
				}
			}

			// クリック
			if (Input2DManager.Instance.m_LongPressObject == null)
			{
				if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
				{
					for (int i = 0; i < m_UnitList.m_BufferSize; ++i)
					{
						if (m_UnitList[i] == null)
							continue;

						if (m_UnitList[i].m_UnitObject == null)
							continue;

						if (m_UnitList[i].m_UnitObject == Input2DManager.Instance.m_TouchObjectRelease)
						{
							if (m_UnitList[i].m_UnitStruct == null)
								continue;

							// Hands the unit to the select-unit dialog with OK cleared; the
							// favorite toggle at the top of Update waits for the dialog to set it.
							MainMenuParam.m_DialogSelectUnit = m_UnitList[i].m_UnitStruct;
							MainMenuParam.m_DialogSelectUnitOK = false;
							MainMenuParam.m_DialogSelectUnitFavorite = true;
							MainMenuParam.m_DialogSelectUnitBack = MAINMENU_SEQ.SEQ_PARTY_UNIT_LIST2;
							MainMenuParam.m_DialogSelectUnitCostOver = false;
							Singleton<MainMenuDialogManager>.Instance.DialogStart( MM_DIALOG.DIALOG_SELECT_UNIT );
							SoundUtil.PlaySE(SEID.SE_MENU_OK);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// After Update each frame, passes the panel's local Y to every icon that registered a
	/// visibility switch in CreateListObjElem, so icons can react to the scroll position.
	/// </summary>
	void LateUpdate()
	{
		float fLocalPosY = m_DragNGUIDragPanelObj.transform.localPosition.y;

		for( int i = 0 ; i < m_UnitList.m_BufferSize ; i++ )
		{
			if( m_UnitList[i] == null )
			{
				continue;
			}

			if( null == m_UnitList[i].m_UnitIconParts )
			{
				continue;
			}

			if( !m_UnitList[i].m_UnitIconParts.m_bHasVisibleSwitch )
			{
				continue;
			}

			m_UnitList[i].m_UnitIconParts.UpdateVisibleSwitch( fLocalPosY );
		}
	}

	//----------------------------------------------------------------------------------
	//!	@brief	ページ切り替えセッティング
	//!	@param	bActive	アクティブか
	//!	@param	bBack	後退かどうか
	//----------------------------------------------------------------------------------
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);

		if (!bActive) return;

		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_UNITS, GameTextUtil.GetText("CAPTION_SUB_MSG_UNIT_LIST"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_LIST"));

		// Coming back keeps the built list and its order, only restoring the filter icon and the
		// panel's lock height of 420.
		if (bBack)
		{
			MainMenuUtil.SwitchFilterIcon(MainMenuParam.m_FilterSelectElement, ref m_FilterInfoList, false);
			UnityUtil.SetDraggablePanelAutoLockHeight( m_DragNGUIDragPanelObj , m_DragNGUIGridObj , 420f );
			return;
		}

		//ユニットボタン生成
		MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);

		// リスト削除
		for (int loop = 0; loop < m_UnitList.m_BufferSize; ++loop)
		{
			if (m_UnitList[loop] != null)
			{
				// Each icon is detached before Object.DestroyObject, because destruction takes
				// effect later and the grid would otherwise still count it.
				if (m_UnitList[loop].m_UnitObject != null)
				{
					m_UnitList[loop].m_UnitObject.transform.parent = null;
				}
				Object.DestroyObject(m_UnitList[loop].m_UnitObject);
			}
		}
		m_UnitList.Release();

		// テンプレートリストロード
		TemplateList<long> list = Singleton<LocalSaveManager>.Instance.LoadFuncAddFavoriteUnit();
		// リスト再生成
		m_UnitList.Alloc(Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length);

		for (int loop = 0; loop < Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length; ++loop)
		{
			if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[loop] == null)
				continue;

			// マスターデータ収集
			MasterDataParamChara charaParam = MasterDataUtil.GetCharaParamFromID(Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[loop].id);
			if (charaParam == null)
			{
				Debug.LogError("Unit MasterData None! - " + Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[loop].id);
				continue;
			}

			bool bParty = false;
			// A unit counts as in a party if its unique_id is in any of the four slots of any
			// party assignment.
			for (int num = 0; num < Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_assign.Length; ++num)
			{
				if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_assign[num].unit0_unique_id == Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[loop].unique_id ||
					Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_assign[num].unit1_unique_id == Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[loop].unique_id ||
					Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_assign[num].unit2_unique_id == Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[loop].unique_id ||
					Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_assign[num].unit3_unique_id == Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[loop].unique_id)
				{
					bParty = true;
				}
			}


			// ソート要素をリストに格納
			SortParamUnit add = new SortParamUnit();
			add.m_UnitStruct = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[loop];
			add.m_UnitMasterData = charaParam;
			add.m_UnitParty = bParty;

			// テンプレートリストで該当するユニットが存在チェック
			if( list != null ){
				// With no saved favorite list every unit starts as non-favorite.
				add.m_UnitFavorite = list.ChkInside( TemplateListSort.ChkInsideLong, add.m_UnitStruct.unique_id );
			} else {
				add.m_UnitFavorite = false;
			}

			m_UnitList.Add(add);
		}

		// This count uses unit_list.Length, skipped entries included; SortTypeChange recomputes it
		// from the built list through SetupCurrentListUnit.
		m_ListUnitNum = MainMenuUtil.GetListPageMaxNo(Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length, 100, ref m_ObjPrev, ref m_ObjNext);

		//ソートの前にフィルタ取って来る
		LocalSaveFilter filter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeUnitList();
		// The saved filter goes into MainMenuParam before sorting, because SortTypeChange writes
		// these same fields back to the save.
		if (filter != null)
		{
			MainMenuParam.m_DialogFilterSelectElement = filter.m_FilterElements;
			MainMenuParam.m_DialogFilterSelectKind = filter.m_FilterKinds;
			MainMenuParam.m_DialogFilterSelectKindSub = filter.m_FilterKindsSub;
			MainMenuParam.m_DialogFilterSelectPriority = filter.m_FilterPriority;
		}

		//ソートをしてリストを生成。ここではアイコンパーツは生成しない
		m_UnitListSortType = SortTypeChange(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitList());

		//所有数確認から表示
		uint have = (uint)m_UnitList.m_BufferSize;
		uint max = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;

		// have counts built entries; when it exceeds total_unit, for example 105 against 100, the
		// number is wrapped in NGUI color markup.
		if (have <= max)
		{
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), have, max));
		}
		else
		{
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]" + have + "[-]", max));
		}

	}

	//----------------------------------------------------------------------------------
	//!	@brief	並び替えタイプ変更
	//!	@param	int		並び替えタイプ
	//!	@retval	int				実際ソートされた番号
	//----------------------------------------------------------------------------------
	private int SortTypeChange(int nSortType)
	{
		// Maps the saved sort type (0 to 9, or 99) to the code placed in
		// MainMenuParam.m_SortTypeCommon before sorting, and any other value gets the same code as
		// 0; for example type 8 gives 16 and type 99 gives 1. It returns nSortType unchanged, even
		// when the default branch was taken.
		MainMenuParam.m_SortTypeCommon = 0;

		int nSortNum = 0;
		string strLabel = "";

		switch( nSortType )
		{
			case 99:
				nSortNum = 1;
				strLabel = "SORT_TYPE_FILTER";
				break;
			case 0:
				nSortNum = 6;
				strLabel = "SORT_TYPE_ELEMENT";
				break;
			case 1:
				nSortNum = 9;
				strLabel = "SORT_TYPE_KIND";
				break;
			case 2:
				nSortNum = 2;
				strLabel = "SORT_TYPE_ATK";
				break;
			case 3:
				nSortNum = 5;
				strLabel = "SORT_TYPE_HP";
				break;
			case 4:
				nSortNum = 10;
				strLabel = "SORT_TYPE_PLUS";
				break;
			case 5:
				nSortNum = 7;
				strLabel = "SORT_TYPE_ID";
				break;
			case 6:
				nSortNum = 8;
				strLabel = "SORT_TYPE_GET";
				break;
			case 7:
				nSortNum = 3;
				strLabel = "SORT_TYPE_FAVORITE";
				break;
			case 8:
				nSortNum = 16;
				strLabel = "SORT_TYPE_LEVEL";
				break;
			case 9:
				nSortNum = 17;
				strLabel = "SORT_TYPE_RARE";
				break;

			default:
				nSortNum = 6;
				strLabel = "SORT_TYPE_ELEMENT";
				break;
		}

		MainMenuParam.m_SortTypeCommon = nSortNum;

		// 作成時にソートあるけれど格納してない
		while (true)
		{
			// SortCreateIDUnit fills each entry's m_SortNum and SortExec orders by it; the loop
			// body runs exactly once.
			m_UnitList.Sort( SortExec, SortCreateIDUnit );
			MainMenuParam.m_ReqestSort = false;
			break;
		}
		//set label
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_LinkerObject[LINKER_BUTTON_SORT], "ListSortLabel"), GameTextUtil.GetText("SORT_TITLE"));

		// Showing page 0 must come before SetUnitListFilterMask, which skips entries that have no
		// icon yet.
		SetupCurrentListUnit(0, false);	//最初のページを表示してみる、無条件で

		//絞り込みをするかしないか。してなかったらチェック用ウィジェットを無効化する
		SetUnitListFilterMask(nSortType);
		MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);

		//Save
		Singleton<LocalSaveManager>.Instance.SaveFuncSortTypeUnitList(nSortType);

		//filter save type
		LocalSaveFilter save_filter = new LocalSaveFilter();
		save_filter.m_FilterElements = MainMenuParam.m_DialogFilterSelectElement;
		save_filter.m_FilterKinds = MainMenuParam.m_DialogFilterSelectKind;
		save_filter.m_FilterKindsSub = MainMenuParam.m_DialogFilterSelectKindSub;
		save_filter.m_FilterPriority = MainMenuParam.m_DialogFilterSelectPriority;
		Singleton<LocalSaveManager>.Instance.SaveFuncFilterTypeUnitList(save_filter);

		return nSortType;
	}

	//!< フィルタした時並び替え関数
	private int SortTypeChangeFilter(int nSortType)
	{
		// Reorders m_UnitList so units passing the simple filter end up at the tail. A first sort
		// with SortCreateID_Simple_Filter keys fixes the split order, then non-matching units are
		// re-sorted and appended, followed by matching units re-sorted the same way. For example,
		// 300 units with 30 matches gives non-matches at indices 0 to 269 and matches at 270 to
		// 299.
		TemplateList<SortParamUnit> UnitIsFilterList = new TemplateList<SortParamUnit>();
		TemplateList<SortParamUnit> UnitNoFilterList = new TemplateList<SortParamUnit>();
		TemplateList<SortParamUnit> DataList = new TemplateList<SortParamUnit>();

		MainMenuParam.m_SortTypeCommon = 0;

		int nSortNum = 0;

		// Same type-to-code mapping as SortTypeChange, without the label.
		switch( nSortType )
		{
			case 99:
				nSortNum = 1;
				break;
			case 0:
				nSortNum = 6;
				break;
			case 1:
				nSortNum = 9;
				break;
			case 2:
				nSortNum = 2;
				break;
			case 3:
				nSortNum = 5;
				break;
			case 4:
				nSortNum = 10;
				break;
			case 5:
				nSortNum = 7;
				break;
			case 6:
				nSortNum = 8;
				break;
			case 7:
				nSortNum = 3;
				break;
			case 8:
				nSortNum = 16;
				break;
			case 9:
				nSortNum = 17;
				break;

			default:
				nSortNum = 6;
				break;
		}

		MainMenuParam.m_SortTypeCommon = nSortNum;

		// 作成時にソートあるけれど格納してない
		m_UnitList.Sort( SortExec, SortCreateID_Simple_Filter );

		// Rebuilt from scratch on every filtered sort, in the order of the first sort.
		m_UnitFilterList.Release();

		for (int i = 0; i < m_UnitList.m_BufferSize; ++i)
		{
			// フィルタされているかのチェック
			if (MainMenuListSort.CheckSimpleFilterTarget(
				m_UnitList[i].m_UnitMasterData,
				Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitList(),
				false))
			{
				UnitIsFilterList.Add( m_UnitList[i] );
				m_UnitFilterList.Add( m_UnitList[i] );
			}
			else
			{
				UnitNoFilterList.Add( m_UnitList[i] );
			}
		}

		if (UnitNoFilterList != null)
		{
			// フィルタにひっかからなかったのはソートし直す
			UnitNoFilterList.Sort( SortExec, SortCreateIDUnit );

			for (int i = 0; i < UnitNoFilterList.m_BufferSize; ++i)
			{
				DataList.Add( UnitNoFilterList[i] );
			}
			// 削除しておく
			UnitNoFilterList.Release();
		}

		if (UnitIsFilterList != null)
		{
			// フィルタにひっかかったのものソートし直す
			UnitIsFilterList.Sort( SortExec, SortCreateIDUnit );

			for (int i = 0; i < UnitIsFilterList.m_BufferSize; ++i)
			{
				DataList.Add( UnitIsFilterList[i] );
			}
			// 削除しておく
			UnitIsFilterList.Release();
		}

		// m_UnitFilterList holds the same entry objects as the new m_UnitList, so icon and flag
		// changes through either list are shared.
		m_UnitList = DataList;

		// Unlike SortTypeChange, this saves nothing and leaves m_ReqestSort as it is.
		SetupCurrentListUnit(0, true);	//最初のページを表示してみる、無条件で

		return nSortType;
	}

	/// <summary>
	/// Key builder for the normal order, passing the unit, its master data and favorite flag, with
	/// null and false for the other arguments.
	/// </summary>
	public static void SortCreateIDUnit(SortParamUnit cUnitA)
	{
		cUnitA.m_SortNum = MainMenuListSort.SortUnitNum(cUnitA.m_UnitStruct, null, cUnitA.m_UnitMasterData,
			cUnitA.m_UnitFavorite, false, false);
	}

	/// <summary>
	/// Key builder for the first pass of SortTypeChangeFilter; reads the saved sort type from
	/// LocalSaveManager for each entry.
	/// </summary>
	public static void SortCreateID_Simple_Filter(SortParamUnit cUnitA)
	{
		cUnitA.m_SortNum = MainMenuListSort.SortCreateID_Simple_Filter(cUnitA.m_UnitStruct, cUnitA.m_UnitMasterData,
			Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitList(),
			false);
	}

	//----------------------------------------------------------------------------------
	//!	@brief	ソートの処理
	//!	@param	cDataA		データA
	//!	@param	cDataB		データB
	//----------------------------------------------------------------------------------
	public static int SortExec(SortParamUnit cUnitA, SortParamUnit cUnitB)
	{
		// Larger m_SortNum comes first: with A at 5 and B at 9 this returns 1, placing A after B;
		// equal keys return 0.
		if (cUnitA.m_SortNum < cUnitB.m_SortNum)
		{
			return 1;
		}
		else if (cUnitA.m_SortNum > cUnitB.m_SortNum)
		{
			return -1;
		}

		return 0;
	}

	//----------------------------------------------------------------------------------
	//!	@brief	ユニットリスト切り替え処理
	//----------------------------------------------------------------------------------
	private void ChangeListUnit()
	{
		//ページアップダウン用のイベントを検知
		if (Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			// PREV gives -1 and NEXT gives +1; any other released object leaves 0 and nothing
			// happens.
			int nListUnitMove = 0;

			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTUNIT_PREV])
			{
				nListUnitMove = -1;
			}

			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTUNIT_NEXT])
			{
				nListUnitMove = 1;
			}

			//動作確認
			if (nListUnitMove != 0)
			{
				//ページが１以下なら終了
				if (m_ListUnitNum <= 1)
				{
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					return;
				}

				// Filtered paging is used when m_FilterSelectElement is not -1;
				// SetupCurrentListUnit wraps the page, so NEXT on the last page goes to page 0 and
				// PREV on page 0 goes to the last.
				if (MainMenuParam.m_FilterSelectElement == -1)
				{
					SetupCurrentListUnit(m_ListUnitCurrent + nListUnitMove, false);
				}
				else
				{
					SetupCurrentListUnit(m_ListUnitCurrent + nListUnitMove, true);
				}
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
		}
	}

	//----------------------------------------------------------------------------------
	//!	@brief	キャラ枠のセットアップ
	//!	@param	nListUnitNum	現在のリストページ番号
	//!	@param	bFilter			フィルタされているかどうか
	//----------------------------------------------------------------------------------
	private void SetupCurrentListUnit(int nListUnitNum, bool bFilter)
	{
		//指定ページ番号が指定可能数以上だったら０ページ目に戻すこと
		int nListMaxNum = m_UnitList.m_BufferSize;
		// In filtered mode pages are counted over the matches only.
		if (bFilter)
		{
			nListMaxNum = m_UnitFilterList.m_BufferSize;
		}
		m_ListUnitNum = MainMenuUtil.GetListPageMaxNo(nListMaxNum, 100, ref m_ObjPrev, ref m_ObjNext);
		// Requested pages wrap: with 3 pages, asking for page 3 gives 0 and asking for -1 gives 2.
		if (nListUnitNum >= m_ListUnitNum)
		{
			nListUnitNum = 0;
		}
		else if (nListUnitNum < 0)
		{
			nListUnitNum = m_ListUnitNum - 1;
		}
		m_ListUnitCurrent = nListUnitNum;
		UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE], string.Format(GameTextUtil.GetText("PAGE_NUM_RATE"), m_ListUnitCurrent + 1, m_ListUnitNum));

		// クリア
		for (int num = 0; num < m_UnitList.m_BufferSize; ++num)
		{
			if (m_UnitList[num].m_UnitObject == null)
			{
				continue;
			}
			// Every icon is detached first so only this page's icons end up under the grid.
			m_UnitList[num].m_UnitObject.transform.parent = null;
		}

		// Pages count back from the list's end. With 250 entries unfiltered, page 0 shows indices
		// 150 to 249, page 1 shows 50 to 149, and page 2 shows 0 to 49 because nPushFrom is
		// clamped from -50 to 0.
		int nPushCurrent = m_ListUnitCurrent * 100;
		int nPushFrom = nListMaxNum - ((m_ListUnitCurrent + 1) * 100);
		if (nPushFrom < 0)
		{
			nPushFrom = 0;
		}
		int nPushNum = nListMaxNum;

		bool bFilterChk = false;

		// Unfiltered, nPushNum equals num. Filtered, it starts at the match count and drops for
		// every entry, so tail matches get 0 up to the count minus one; this only lines up because
		// SortTypeChangeFilter puts every match last.
		for (int num = m_UnitList.m_BufferSize - 1; num >= 0; --num)
		{
			bFilterChk = false;
			if (bFilter)
			{
				for (int i = m_UnitFilterList.m_BufferSize - 1; i >= 0; --i)
				{
					// Membership is tested by master data fix_id, so every unit sharing a match's
					// master data also counts as matching.
					if (m_UnitList[num].m_UnitMasterData.fix_id == m_UnitFilterList[i].m_UnitMasterData.fix_id)
					{
						bFilterChk = true;
						break;
					}
				}
				--nPushNum;
			}
			else
			{
				--nPushNum;
				bFilterChk = true;
			}

			// Only entries inside the window that pass the check are shown; the rest are disabled
			// but keep their icons for reuse.
			if (nPushNum >= nPushFrom && nPushNum < nListMaxNum - nPushCurrent && bFilterChk)
			{
				if (m_UnitList[num].m_UnitObject == null)
				{
					CreateListObjElem(num);
				}
				else
				{
					m_UnitList[num].m_UnitObject.transform.parent = m_DragNGUIGridObj.transform;
					m_UnitList[num].m_UnitObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					m_UnitList[num].m_UnitObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				}
				// Part overlays are refreshed each time an entry is shown, whether its icon is new
				// or reused.
				MainMenuListSort.AddPartsToUnitIcon(m_UnitList[num].m_UnitIconParts, m_UnitList[num].m_UnitStruct, null, m_UnitList[num].m_UnitMasterData);

				UnityUtil.SetObjectEnabled(m_UnitList[num].m_UnitObject, true);
			}
			else
			{
				// Kill Objects
				UnityUtil.SetObjectEnabled(m_UnitList[num].m_UnitObject, false);
			}
		}

		//ソートの方法でマスク処理するかしないか指定
		int nSortType = Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeUnitList();
		// Here the filter mask is applied only for sort type 99 with no filter element selected.
		if (MainMenuParam.m_FilterSelectElement == -1)
		{
			if (nSortType == 99)
			{
				SetUnitListFilterMask(nSortType);
			}
		}

		// 現在のスロールを設定しなおす
		GlidRefresh();
	}

	//----------------------------------------------------------------------------------
	//!	@brief	キャラ枠の個別作成
	//!	@param	nNum			eventlistのどの位置に作成すればいいか
	//----------------------------------------------------------------------------------
	private void CreateListObjElem(int nNum)
	{
		// Creates the icon for entry nNum under the grid. Party and link marks and the starting
		// favorite mark come from the entry at creation time, and the visibility switch set up
		// here is what LateUpdate drives.
		m_UnitList[nNum].m_UnitObject = Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084) as GameObject;
		m_UnitList[nNum].m_UnitObject.transform.parent = m_DragNGUIGridObj.transform;
		m_UnitList[nNum].m_UnitObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_UnitList[nNum].m_UnitObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

		m_UnitList[nNum].m_UnitIconParts = m_UnitList[nNum].m_UnitObject.AddComponent<MainMenuPartsCharaIcon>();
		m_UnitList[nNum].m_UnitIconParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;

		m_UnitList[nNum].m_UnitIconParts.SetDraggablePanel();
		m_UnitList[nNum].m_UnitIconParts.SetupVisibleSwitch(m_UnitList[nNum].m_UnitObject, m_DragNGUIDragPanelObj);

		m_UnitList[nNum].m_UnitIconParts.SetObjectIconAlpha(m_UnitList[nNum].m_UnitMasterData);
		if (m_UnitList[nNum].m_UnitParty)
		{
			m_UnitList[nNum].m_UnitIconParts.SetObjectPartyAssign();
		}
		if (m_UnitList[nNum].m_UnitFavorite)
		{
			m_UnitList[nNum].m_UnitIconParts.SetObjectFavorite();
		}
		// Any nonzero link_info adds the link mark.
		if (m_UnitList[nNum].m_UnitStruct.link_info != 0)
		{
			m_UnitList[nNum].m_UnitIconParts.SetObjectLink(m_UnitList[nNum].m_UnitStruct, null );
		}

		UnityUtil.SetObjectEnabled(m_UnitList[nNum].m_UnitObject, true);
	}

	//----------------------------------------------------------------------------------
	//!	@brief	ユニットリストからフィルター関係をチェックする
	//!	@param	nSortType	並び替えタイプ
	//----------------------------------------------------------------------------------
	private void SetUnitListFilterMask(int nSortType)
	{
		// Only entries that have an icon are touched. For sort type 99, units failing
		// CheckFilterTarget get the filter NG overlay unless their icon already reports select NG;
		// every other case removes the overlay.
		for (int loop = 0; loop < m_UnitList.m_BufferSize; ++loop)
		{
			if (m_UnitList[loop].m_UnitObject == null)
				continue;

			// フィルタされている状態から以外なら即off
			if (nSortType == 99)
			{
				if (MainMenuListSort.CheckFilterTarget(m_UnitList[loop].m_UnitMasterData) )
				{
					m_UnitList[loop].m_UnitIconParts.DelObjectFilterNG();
				}
				else
				{
					// 編成に使用するもの以外なら着色
					if (m_UnitList[loop].m_UnitIconParts.ChkObjectSelectNG() == false)
					{
						m_UnitList[loop].m_UnitIconParts.SetObjectFilterNG();
					}
					else
					{
						m_UnitList[loop].m_UnitIconParts.DelObjectFilterNG();
					}
				}
			}
			else
			{
				m_UnitList[loop].m_UnitIconParts.DelObjectFilterNG();
			}
		}
	}

	//----------------------------------------------------------------------------------
	//!	@brief	グリッド再配置とドラッグパネルのリセット
	//----------------------------------------------------------------------------------
	public void GlidRefresh()
	{
		// Flags the grid to lay out its children again, then resets the panel's scroll and relocks
		// its height at 420.
		UIGrid grid = m_DragNGUIGridObj.GetComponent<UIGrid>();
		if (grid)
		{
			grid.repositionNow = true;
		}
		UnityUtil.SetDraggablePanelReset(m_DragNGUIDragPanelObj);
		UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObj, m_DragNGUIGridObj, 420f);
	}
}
