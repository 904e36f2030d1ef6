/*
 * Caches the UI of a screen that holds one base unit, up to six material units and a friend, shown
 * through a unit list window and a friend list window. Start finds child objects and stores them
 * in index-keyed arrays. It also attaches character icon components and creates offscreen mark
 * objects for the base slot and for each material slot. PartsTraceUpdate depends on those marks,
 * so it must run after Start. It moves each mark onto the list object of the unit chosen for its
 * slot, or parks it back under this object, and refreshes the unit list filter mask in one sort
 * state. Two static comparers order units and friends by unit id, then by level.
 */
using UnityEngine;


public partial class MainMenuSeqPartyBuildUp2 : MainMenuSeq{	

	// 描画制御(アクティブ制御)リンク用物理キー
	private const int WINDOW_NONE = -1;
	/// <summary>
	/// Window keys for m_WindowNow; WINDOW_NONE (-1) is its starting value before any window is
	/// set.
	/// </summary>
	private const int WINDOW_UNIT_BASE = 0;
	private const int WINDOW_UNIT_PARTS = 1;
	private const int WINDOW_FRIEND = 2;
	// オブジェクトリンク用物理キー
	private const int LINKER_BACK = 0;
	/// <summary>
	/// Slot indices into m_LinkerObject. LINKER_MAX (21) is that array's length, so a new key must
	/// stay below it or LINKER_MAX must grow with it.
	/// </summary>
	private const int LINKER_BUTTON_SORT = 1;
	private const int LINKER_BUTTON_FILTER = 2;
	private const int LINKER_BUTTON_SORT_FRIEND = 3;
	private const int LINKER_BUTTON_FILTER_FRIEND = 4;
	private const int LINKER_BUTTON_CLEAR = 5;
	private const int LINKER_BUTTON_FRIEND = 6;
	private const int LINKER_BUTTON_UNIT_SELECT = 7;
	private const int LINKER_BUTTON_BLEND_OFF = 8;
	private const int LINKER_BUTTON_BLEND_ON = 9;
	private const int LINKER_BUTTON_PREMIUM = 10;
	private const int LINKER_BUTTON_PREMIUM_OFF = 11;
	private const int LINKER_LISTUNIT_PREV = 12;
	private const int LINKER_LISTUNIT_NEXT = 13;
	private const int LINKER_LISTUNIT_GROUP_RATE = 14;
	private const int LINKER_LISTFRIEND_PREV = 15;
	private const int LINKER_LISTFRIEND_NEXT = 16;
	private const int LINKER_LISTFRIEND_GROUP_RATE = 17;
	private const int LINKER_BUTTON_LINE_LEFT = 18;
	private const int LINKER_BUTTON_LINE_RIGHT = 19;
	private const int LINKER_LIST_EMPTY = 20;
	private const int LINKER_MAX = 21;
	// 更新オブジェクトリンク用物理キー
	private const int OBJECT_BONUS_LABEL = 0;
	/// <summary>
	/// Indices into m_BeginnerLabelSwitch, which OBJECT_MAX sizes to two entries.
	/// </summary>
	private const int OBJECT_COST_BEGINNER = 1;
	private const int OBJECT_MAX = 2;
	// キャラアイコンキャッシュリンク用物理キー
	private const int UNIT_ICON_BASE = 0;
	/// <summary>
	/// Indices into m_BlendUnitIconParts: 0 is the base unit, 1 to 6 the material slots and 7 the
	/// friend, eight in all. UNIT_PARTS_MAX counts only the six material slots and sizes
	/// m_EvolWorkUnitParts and both material mark arrays.
	/// </summary>
	private const int UNIT_ICON_PARTS_1 = 1;
	private const int UNIT_ICON_PARTS_2 = 2;
	private const int UNIT_ICON_PARTS_3 = 3;
	private const int UNIT_ICON_PARTS_4 = 4;
	private const int UNIT_ICON_PARTS_5 = 5;
	private const int UNIT_ICON_PARTS_6 = 6;
	private const int UNIT_ICON_FRIEND = 7;
	private const int UNIT_ICON_MAX = 8;
	private const int UNIT_PARTS_MAX = 6;	

	// パケット関連
	private uint m_PacketUniqueID;								// リクエストユニークID

	// オブジェクト制御関連
	private int m_WindowNow = WINDOW_NONE;						// 画面描画状態
	/// <summary>
	/// Filled once in Start and indexed by the LINKER_ constants.
	/// </summary>
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];	// 「機能」に必要になるリンクオブジェクト
	private GameObject m_WindowObjectUnit;						// ユニット一覧画面ウィンドウオブジェクト
	private GameObject m_WindowObjectFriend;					// フレンド一覧画面ウィンドウオブジェクト
	private GameObject m_StatusWindow;							// ユニットステータスではなく更新前後ステータスウィンドウ
	private GameObject m_LevelUpButton;							// 更新実行ボタン

	// ソート関連
	private int m_SortListUnitSortType;							// ユニット一覧のソートタイプキャッシュ(最後に処理したタイプ)
	/// <summary>
	/// m_SortListUnitSortType is read by PartsTraceUpdate: only the value 99 lets a moved mark
	/// trigger SetUnitListFilterMask.
	/// </summary>
	private int m_SortListFriendSortType;						// フレンド一覧のソートタイプキャッシュ(最後に処理したタイプ)
	private bool m_SortFriendSelect;							// フレンド画面で切り替え選択(true : 通常リスト, false 特例リスト)

	// 更新処理関連
	private SortParamUnit m_EvolWorkUnitBase = null;			// 対象ユニットキャッシュ
	/// <summary>
	/// Entry i pairs with mark object i in m_IconPartsObjPartsUnit. A null entry is an empty slot,
	/// and PartsTraceUpdate parks that slot's mark.
	/// </summary>
	private SortParamUnit[] m_EvolWorkUnitParts = new SortParamUnit[UNIT_PARTS_MAX];	// 材料ユニットキャッシュ
	private SortParamFriend m_EvolWorkFriend = null;			// フレンドキャッシュ
	private int m_EvolWorkAccessParts;							// ユニット詳細画面からのアクセスユニット対象
	private bool m_PremiumExec = false;							// プレミアム実行
	private bool m_PremiumExecFinish = false;					// プレミアム実行結果受信
	private bool m_PremiumListActive;							// プレミアム実行のためのリスト名表示切替
	private bool m_BlendExec;									// 合成実行用
	private uint m_BlendMoney;									// クォータパーティ合成用のブースト金額が帰ってくるので表示切替の為に保存

	// ダイアログ処理関連
	private Dialog m_BlendChkDialogParamMax= null;					// 更新実行確認ダイアログ(最大まで上がりますorもう上がりません)
	private Dialog m_BlendChkDialogPremium= null;					// プレミアム権飴ですダイアログ
	private Dialog m_BlendErrDialogPremium= null;					// プレミアム権利用不可ダイアログ
	private Dialog m_BlendErrDialogWideUse= null;					// プレミアム権利用不可ダイアログ	
	private Dialog m_BlendErrDialogEventFP= null;					// フェスタ・ポイント更新不可ダイアログ
	private Dialog m_BlendErrDialogEventSLV= null;					// サバイバル・シリアル更新不可ダイアログ
	private Dialog m_DialogErrorBeginnerBoost = null;				// ビギナーブーストの消化ダイアログ
	private Dialog m_DialogErrorEventStop = null;					// イベント開催禁止ダイアログ
	private Dialog m_BlendErrDialogLink = null;						// リンクユニット強化合成不可ダイアログ

	// ドラッグビューパネル補助処理関連
	private GameObject m_DragNGUIDragPanelObjUnit;					// フィルターパネルツール(ユニット一覧Window)			
	private DraggablePanelMoveCheck m_DragNGUIDragPanelChkUnit;		// フィルターパネル検査フラグ用(ユニット一覧Window)
	private GameObject m_DragNGUIDragPanelObjFriend;				// フィルターパネルツール(フレンド一覧Window)			
	private DraggablePanelMoveCheck m_DragNGUIDragPanelChkFriend;	// フィルターパネル検査フラグ用(フレンド一覧Window)
	private GameObject m_DragNGUIGlidObjUnit;						// フィルターパネルグリッドオブジェクト(ユニット一覧Window)
	private GameObject m_DragNGUIGlidObjFriend;						// フィルターパネルグリッドオブジェクト(フレンド一覧Window)

	// 更新処理アイコン制御
	private MainMenuPartsCharaIcon[] m_BlendUnitIconParts = new MainMenuPartsCharaIcon[UNIT_ICON_MAX];	// ユニット及びボタン用キャラアイコンキャッシュ

	// ボタンズ
	private CtrUILabelSwitch m_PremiumBtnLabelSwitch;			// プレミアム更新ボタンのスイッチラベルキャッシュ(中何をやるかが2種類あるので)
	private Animation m_BtnBuildUpAnimation;					// 更新実行ボタンのアニメーション

	// クリップ制御
	private bool	m_ButtonClipAreaSwitch;						// 更新エリアのボタン制御用
	private bool	m_ButtonClipUnitDetail;						// ユニット詳細アクセスボタン制御用
	private bool	m_ButtonClipAssignBase;						// 強化先キャラ割り当てボタン制御用
	private bool	m_ButtonClipAssignParts;					// 素材キャラ割り当てボタン制御用
	private bool	m_ButtonClipAssignFriend;					// フレンド割り当てボタン制御用
	private bool	m_ButtonClipExec;							// 更新実行ボタン制御用
	private bool	m_ButtonClipGoFriend;						// フレンド画面キャラアイコン制御用
	private bool	m_ButtonClipGoParts;						// ユニットパーツ選択画面キャラアイコン制御用
	private bool	m_ButtonClipPremium;						// プレミアム権実行ボタン制御用
	private bool	m_ButtonClipPartsClear;						// ユニットパーツ解除ボタン制御用
	private bool	m_ButtonClipSort;							// ソートウィンドウを開くボタン制御用
	private bool	m_ButtonListUnitSwitch;						//ユニット右にめくる左にめくる制御用
	private bool	m_ButtonListFriendSwitch;					//フレンド右にめくる左にめくる制御用

	// リストページめくり用矢印オブジェクト
	private GameObject m_UnitObjPrev;
	private GameObject m_UnitObjNext;
	private GameObject m_FriendObjPrev;
	private GameObject m_FriendObjNext;

	// ステータスウィンドウ色
	private Color m_ColorYellow;
	private Color m_ColorGray;

	// フィルター関連
	private bool b_FilterMarkChk = false;						// フィルターマークをつけるか否か
	/// <summary>
	/// b_FilterMarkChk and m_FilterPartsNum are set together when PartsTraceUpdate reparents a
	/// material mark, and cleared together on its next call. -1 means no slot is pending, so
	/// m_FilterPartsNum is used as an index only while the flag is true.
	/// </summary>
	private int m_FilterPartsNum = -1;							// フィルターマークをつけるユニット
	/// <summary>
	/// Both arrays start with seven entries, but Start replaces them with whatever
	/// SetFilterElementsInfoList returns for each window's filter button.
	/// </summary>
	private MainMenuUtil.FilterSelectInfo[] m_FilterInfoList = new MainMenuUtil.FilterSelectInfo[7];		// 絞込みボタン情報(ユニット一覧Window)
	private MainMenuUtil.FilterSelectInfo[] m_FilterInfoListFriend = new MainMenuUtil.FilterSelectInfo[7];	// 絞込みボタン情報(フレンド一覧Window)

	// ユニット更新オブジェクト管理
	private GameObject m_IconPartsObjBaseUnit;					// ベースユニット強化マークアイコンオブジェクト
	private MainMenuPartsCharaIcon m_IconPartsObjBaseUnitMark;	// ベースユニット強化マークアイコンオブジェクトMainMenuPardParts	
	/// <summary>
	/// Created in Start, one per material slot. PartsTraceUpdate moves them between this object and
	/// the list objects of the chosen material units.
	/// </summary>
	private GameObject[] m_IconPartsObjPartsUnit = null;		// ユニットパーツマークアイコンオブジェクト
	private MainMenuPartsCharaIcon[] m_IconPartsObjPartsUnitMark;// ユニットパーツマークアイコンオブジェクトMainMenuPardParts
	private CtrUILabelSwitch[] m_BeginnerLabelSwitch = new CtrUILabelSwitch[OBJECT_MAX];	//ビギナーブーストの数値の表示/非表示制御
	
	// リスト制御関連
	private TemplateList<SortParamUnit> m_SortListUnit = new TemplateList<SortParamUnit>();			// ソート対象になるユニットリスト(全ユニット)
	/// <summary>
	/// The full lists feed the sort; the filter lists below hold what remains after narrowing, one
	/// pair per window.
	/// </summary>
	private TemplateList<SortParamFriend> m_SortListFriend = new TemplateList<SortParamFriend>();	// ソート対象になるフレンドリスト
	private TemplateList<SortParamUnit> m_UnitFilterList = new TemplateList<SortParamUnit>();			// 絞込み後のユニットリスト
	private TemplateList<SortParamFriend> m_FriendFilterList = new TemplateList<SortParamFriend>();	// 絞込み後のフレンドリスト
	private int m_ListUnitNum;							// ユニット一覧の項目数
	private int m_ListUnitCurrent;						// ユニット一覧の開始時項目番号
	private uint m_UnitTotal;							// ユニット総数
	private int m_ListFriendNum;						// フレンド一覧の項目数
	private int m_ListFriendCurrent;					// フレンド一覧の開始時項目番号
	/// <summary>
	/// Calls base.Start first, then caches objects. The two window objects and m_LevelUpButton must
	/// be found before the lookups that search beneath them. PartsTraceUpdate uses the mark objects
	/// created here, so it must not run before Start.
	/// </summary>
	protected override void Start(){
		base.Start();

		// オブジェクトリンクセット
		m_StatusWindow = UnityUtil.GetChildNode(gameObject, "SelectUnitWindow");
		m_WindowObjectUnit = UnityUtil.GetChildNode(gameObject, "WindowUnit");
		m_WindowObjectFriend = UnityUtil.GetChildNode(gameObject, "WindowFriend");
		m_LevelUpButton = UnityUtil.GetChildNode(gameObject, "ButtonLevelUpFix");
		// Sort and filter buttons are looked up beneath each window separately, because both
		// windows use the same child names and only the parent tells them apart.
		m_LinkerObject[LINKER_BUTTON_SORT] = UnityUtil.GetChildNode(m_WindowObjectUnit, "ListSort");
		m_LinkerObject[LINKER_BUTTON_SORT_FRIEND] = UnityUtil.GetChildNode(m_WindowObjectFriend, "ListSort");
		m_LinkerObject[LINKER_BUTTON_CLEAR] = UnityUtil.GetChildNode(m_WindowObjectUnit, "SwitchButtonClear");
		m_LinkerObject[LINKER_BUTTON_FRIEND] = UnityUtil.GetChildNode(m_WindowObjectUnit, "SwitchButtonFriend");
		m_LinkerObject[LINKER_BUTTON_UNIT_SELECT] = UnityUtil.GetChildNode(m_WindowObjectFriend, "SwitchButtonUnitSelect");
		m_LinkerObject[LINKER_BUTTON_PREMIUM] = UnityUtil.GetChildNode(m_WindowObjectFriend, "ButtonPremium");
		m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF] = UnityUtil.GetChildNode(m_WindowObjectFriend, "ButtonPremiumOff");
		m_LinkerObject[LINKER_LISTUNIT_PREV] = UnityUtil.GetChildNode(m_WindowObjectUnit, "BackPage");
		m_LinkerObject[LINKER_LISTUNIT_NEXT] = UnityUtil.GetChildNode(m_WindowObjectUnit, "NextPage");
		m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE] = UnityUtil.GetChildNode(m_WindowObjectUnit, "ListNumMsg");
		m_LinkerObject[LINKER_LISTFRIEND_PREV] = UnityUtil.GetChildNode(m_WindowObjectFriend, "BackPage");
		m_LinkerObject[LINKER_LISTFRIEND_NEXT] = UnityUtil.GetChildNode(m_WindowObjectFriend, "NextPage");
		m_LinkerObject[LINKER_LISTFRIEND_GROUP_RATE] = UnityUtil.GetChildNode(m_WindowObjectFriend, "ListNumMsg");
		m_LinkerObject[LINKER_BUTTON_LINE_LEFT] = UnityUtil.GetChildNode(gameObject, "LineL");
		m_LinkerObject[LINKER_BUTTON_LINE_RIGHT] = UnityUtil.GetChildNode(gameObject, "LineR");
		m_LinkerObject[LINKER_BUTTON_BLEND_OFF] = UnityUtil.GetChildNode(m_LevelUpButton, "ButtonLevelUpOff");
		m_LinkerObject[LINKER_BUTTON_BLEND_ON] = UnityUtil.GetChildNode(m_LevelUpButton, "ButtonLevelUp");
		m_LinkerObject[LINKER_LIST_EMPTY] = UnityUtil.GetChildNode(m_WindowObjectFriend, "ListEmptyLabel");
		m_LinkerObject[LINKER_BUTTON_FILTER] = UnityUtil.GetChildNode(m_WindowObjectUnit, "ListFilterBtn");
		m_LinkerObject[LINKER_BUTTON_FILTER_FRIEND] = UnityUtil.GetChildNode(m_WindowObjectFriend, "ListFilterBtn");
		// 絞込みボタンの初期化はセット初期化方式に変更した
		m_FilterInfoList = MainMenuUtil.SetFilterElementsInfoList(m_LinkerObject[LINKER_BUTTON_FILTER]);
		m_FilterInfoListFriend = MainMenuUtil.SetFilterElementsInfoList(m_LinkerObject[LINKER_BUTTON_FILTER_FRIEND]);


		// リストページめくり用の左矢印と右矢印オブジェクトセット
		m_UnitObjPrev= UnityUtil.GetChildNode(m_LinkerObject[LINKER_LISTUNIT_PREV], "SwitchArrow");
		m_UnitObjNext = UnityUtil.GetChildNode(m_LinkerObject[LINKER_LISTUNIT_NEXT], "SwitchArrow");
		m_FriendObjPrev= UnityUtil.GetChildNode(m_LinkerObject[LINKER_LISTFRIEND_PREV], "SwitchArrow");
		m_FriendObjNext = UnityUtil.GetChildNode(m_LinkerObject[LINKER_LISTFRIEND_NEXT], "SwitchArrow");

		// ユニットアイコン関連(ユニットパーツのままだが、プレミアムもこれを使用する)
		GameObject[] iPartsUnit = new GameObject[UNIT_ICON_MAX];
		// The eight icon nodes are found directly under this object, in the UNIT_ICON_ order.
		iPartsUnit[UNIT_ICON_BASE] = UnityUtil.GetChildNode(gameObject, "CharaBase");
		iPartsUnit[UNIT_ICON_PARTS_1] = UnityUtil.GetChildNode(gameObject, "CharaParts1");
		iPartsUnit[UNIT_ICON_PARTS_2] = UnityUtil.GetChildNode(gameObject, "CharaParts2");
		iPartsUnit[UNIT_ICON_PARTS_3] = UnityUtil.GetChildNode(gameObject, "CharaParts3");
		iPartsUnit[UNIT_ICON_PARTS_4] = UnityUtil.GetChildNode(gameObject, "CharaParts4");
		iPartsUnit[UNIT_ICON_PARTS_5] = UnityUtil.GetChildNode(gameObject, "CharaParts5");
		iPartsUnit[UNIT_ICON_PARTS_6] = UnityUtil.GetChildNode(gameObject, "CharaParts6");
		iPartsUnit[UNIT_ICON_FRIEND] = UnityUtil.GetChildNode(gameObject, "CharaFriend");
		// A new MainMenuPartsCharaIcon is added to each of the eight nodes. The base (0) and
		// friend (7) use the 84 size; the six material slots use the 64 size.
		m_BlendUnitIconParts[0] = iPartsUnit[0].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[1] = iPartsUnit[1].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[2] = iPartsUnit[2].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[3] = iPartsUnit[3].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[4] = iPartsUnit[4].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[5] = iPartsUnit[5].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[6] = iPartsUnit[6].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[7] = iPartsUnit[7].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[0].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
		m_BlendUnitIconParts[1].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_BlendUnitIconParts[2].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_BlendUnitIconParts[3].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_BlendUnitIconParts[4].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_BlendUnitIconParts[5].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_BlendUnitIconParts[6].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_BlendUnitIconParts[7].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;	

		// ステータスウィンドウ色セット
		m_ColorYellow = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
		m_ColorGray = ColorUtil.GetColor(APP_COLOR.LABEL_GRAY);

		// ボタンにアニメーション登録
		m_BtnBuildUpAnimation = m_LinkerObject[LINKER_BUTTON_BLEND_ON].GetComponent<Animation>();

		// プレミアム権の強化ボタンラベル取得
		m_PremiumBtnLabelSwitch = null;
		GameObject iButtonMassageObject = UnityUtil.GetChildNode(m_LinkerObject[LINKER_BUTTON_PREMIUM], "ButtonMsg");
		if(iButtonMassageObject != null){
			m_PremiumBtnLabelSwitch = iButtonMassageObject.GetComponent<CtrUILabelSwitch>();
		}

		// フィルターパネルツール絡み
		m_DragNGUIDragPanelObjUnit = UnityUtil.GetChildNode(m_WindowObjectUnit, "UIDraggablePanel");
		m_DragNGUIGlidObjUnit = UnityUtil.GetChildNode(m_WindowObjectUnit, "UIGrid");
		// The move-check component is added only when the panel node was found; otherwise
		// m_DragNGUIDragPanelChkUnit stays null.
		if(m_DragNGUIDragPanelObjUnit != null){
			// NGUI用フィルターパネルツールの挙動確認用
			m_DragNGUIDragPanelChkUnit = m_DragNGUIDragPanelObjUnit.AddComponent<DraggablePanelMoveCheck>();
		}
		m_DragNGUIDragPanelObjFriend = UnityUtil.GetChildNode(m_WindowObjectFriend, "UIDraggablePanel");
		m_DragNGUIGlidObjFriend = UnityUtil.GetChildNode(m_WindowObjectFriend, "UIGrid");
		if(m_DragNGUIDragPanelObjFriend != null){
			// NGUI用フィルターパネルツールの挙動確認用
			m_DragNGUIDragPanelChkFriend = m_DragNGUIDragPanelObjFriend.AddComponent<DraggablePanelMoveCheck>();
		}

		// ユニット更新アイコン用原点オブジェクト生成及びアイコンマーク生成
		m_IconPartsObjBaseUnit = Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjEmpty) as GameObject;
		m_IconPartsObjBaseUnit.transform.parent = gameObject.transform;
		m_IconPartsObjBaseUnit.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_IconPartsObjBaseUnit.transform.localPosition = new Vector3(1000.0f, 1.0f, 1.0f);
		m_IconPartsObjBaseUnit.layer = gameObject.layer;
		m_IconPartsObjBaseUnitMark = m_IconPartsObjBaseUnit.AddComponent<MainMenuPartsCharaIcon>();
		m_IconPartsObjBaseUnitMark.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
		// Sets this mark up as the base-unit indicator, unlike the material marks below.
		m_IconPartsObjBaseUnitMark.SetObjectBlendBase();

		// 素材用ユニット用アイコン生成
		m_IconPartsObjPartsUnit = new GameObject[UNIT_PARTS_MAX];
		m_IconPartsObjPartsUnitMark = new MainMenuPartsCharaIcon[UNIT_PARTS_MAX];
		// Builds the six material marks the same way as the base mark, at the same parking
		// position.
		for(int i=0; i<m_IconPartsObjPartsUnit.Length; ++i){
			m_IconPartsObjPartsUnit[i] = Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjEmpty) as GameObject;
			m_IconPartsObjPartsUnit[i].transform.parent = gameObject.transform;
			m_IconPartsObjPartsUnit[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			m_IconPartsObjPartsUnit[i].transform.localPosition = new Vector3(1000.0f, 1.0f, 1.0f);
			m_IconPartsObjPartsUnit[i].layer = gameObject.layer;
			m_IconPartsObjPartsUnitMark[i] = m_IconPartsObjPartsUnit[i].AddComponent<MainMenuPartsCharaIcon>();
			m_IconPartsObjPartsUnitMark[i].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
			// Material marks get both the select-NG and the blend-parts setup, in that order.
			m_IconPartsObjPartsUnitMark[i].SetObjectSelectNG();
			m_IconPartsObjPartsUnitMark[i].SetObjectBlendParts();
		}

		//ビギナー情報ラベル制御
		GameObject iBeginnerObject = UnityUtil.GetChildNode(gameObject, "BonusLabel");
		// If the label has no CtrUILabelSwitch, one is added by type name and then fetched again
		// before being configured.
		if(iBeginnerObject != null){
			m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL] = iBeginnerObject.GetComponent<CtrUILabelSwitch>();
			if(m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL] == null){
				UnityUtil.AddComponent(iBeginnerObject, "CtrUILabelSwitch");
				m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL] = iBeginnerObject.GetComponent<CtrUILabelSwitch>();
			}
			m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].SetUILayoutDefaultParam();
			m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
			m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].IsFadeOne(true);
		}
		//ビギナー情報内の心数数値ラベル制御
		GameObject iBeginnerHeartObject = UnityUtil.GetChildNode(gameObject, "ValueMoneyBeginner");
		if(iBeginnerHeartObject != null){
			m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] = iBeginnerHeartObject.GetComponent<CtrUILabelSwitch>();
			if(m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] == null){
				UnityUtil.AddComponent(iBeginnerHeartObject, "CtrUILabelSwitch");
				m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] = iBeginnerHeartObject.GetComponent<CtrUILabelSwitch>();
			}
			// Unlike the bonus label, the cost value uses the overwrite layout parameters. Both
			// labels are yellow and fade once.
			m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].SetUILayoutOverwriteParam();
			m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
			m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].IsFadeOne(true);
		}
	}

	// ユニットパーツのステータスをストックから更新する(MainMenuIconPartsから移設)
	public void PartsTraceUpdate(){
		// A base unit counts as chosen only when both the cache and its list object exist;
		// otherwise its mark is parked.
		if(m_EvolWorkUnitBase != null && m_EvolWorkUnitBase.m_UnitObject != null){
			// ユニット用アイコン処理
			if(m_IconPartsObjBaseUnit.transform.parent != m_EvolWorkUnitBase.m_UnitObject.transform){
				m_IconPartsObjBaseUnit.transform.parent = m_EvolWorkUnitBase.m_UnitObject.transform;
				m_IconPartsObjBaseUnit.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				m_IconPartsObjBaseUnit.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				UnityUtil.SetObjectEnabledOnce(m_IconPartsObjBaseUnit, true);
				// フィルターについて
				if(MainMenuParam.m_FilterSelectElement == -1){
					if(m_SortListUnitSortType == 99){
						SetUnitListFilterMask(m_SortListUnitSortType);
					}
				}
				else{
				}

			}
		}
		else{
			// Parking puts the mark back under this object at x = 10000 and disables it. Because
			// of the parent check, this happens once per deselection rather than on every call.
			if(m_IconPartsObjBaseUnit.transform.parent != gameObject.transform){
				m_IconPartsObjBaseUnit.transform.parent = gameObject.transform;
				m_IconPartsObjBaseUnit.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				m_IconPartsObjBaseUnit.transform.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
				UnityUtil.SetObjectEnabledOnce(m_IconPartsObjBaseUnit, false);
				// フィルターについて
				if(MainMenuParam.m_FilterSelectElement == -1){
					if(m_SortListUnitSortType == 99){
						SetUnitListFilterMask(m_SortListUnitSortType);
					}
				}
				else{
				}
			}
		}

		// ユニットパーツ用アイコン毎に個別に制御
		if(m_EvolWorkUnitParts != null){
			// m_FilterPartsNum is a valid slot here because the loop below only sets it alongside
			// the flag. Both are cleared before the loop, which may set them again.
			if(b_FilterMarkChk){
				m_IconPartsObjPartsUnit[m_FilterPartsNum].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				m_IconPartsObjPartsUnit[m_FilterPartsNum].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				// フィルターについて
				if(MainMenuParam.m_FilterSelectElement == -1){
					if(m_SortListUnitSortType == 99){
						SetUnitListFilterMask(m_SortListUnitSortType);
					}
				}
				else{
				}
				b_FilterMarkChk = false;
				m_FilterPartsNum = -1;
			}
			// Example: with slots 0 and 2 filled and the others null, marks 1, 3, 4 and 5 are
			// parked if not already. Marks 0 and 2 move onto their units, and if both changed
			// parent on this call, m_FilterPartsNum ends as 2.
			for(int i=0; i<m_EvolWorkUnitParts.Length; ++i){
				if(m_EvolWorkUnitParts[i] == null){
					if(m_IconPartsObjPartsUnit[i].transform.parent != gameObject.transform){
						m_IconPartsObjPartsUnit[i].transform.parent = gameObject.transform;
						m_IconPartsObjPartsUnit[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						m_IconPartsObjPartsUnit[i].transform.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
						UnityUtil.SetObjectEnabledOnce(m_IconPartsObjPartsUnit[i], false);
						// フィルターについて
						if(MainMenuParam.m_FilterSelectElement == -1){
							if(m_SortListUnitSortType == 99){
								SetUnitListFilterMask(m_SortListUnitSortType);
							}
						}
						else{
						}
					}
				}
				else{
					// A filled slot whose list object is missing is skipped, and its mark stays
					// where it was; an empty slot is parked instead.
					if(m_EvolWorkUnitParts[i].m_UnitObject == null){
						continue;
					}
					if(m_IconPartsObjPartsUnit[i].transform.parent != m_EvolWorkUnitParts[i].m_UnitObject.transform){
						m_IconPartsObjPartsUnit[i].transform.parent = m_EvolWorkUnitParts[i].m_UnitObject.transform;
						// Each reparented slot has its transform reset here. Only the last one is
						// recorded, and that one is reset again on the next call.
						m_IconPartsObjPartsUnit[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						m_IconPartsObjPartsUnit[i].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
						UnityUtil.SetObjectEnabledOnce(m_IconPartsObjPartsUnit[i], true);
						b_FilterMarkChk = true;
						m_FilterPartsNum = i;
					}
				}
			}
		}
	}
	// ユニット一覧リストのソート状態を切り替える(当初のみ使用になる)
	static public int SortUnitFromID(SortParamUnit cUnit0, SortParamUnit cUnit1){
		if(cUnit0.m_UnitStruct.id > cUnit1.m_UnitStruct.id)return 1;
		if(cUnit0.m_UnitStruct.id < cUnit1.m_UnitStruct.id)return -1;
		if(cUnit0.m_UnitStruct.level < cUnit1.m_UnitStruct.level)return 1;
		if(cUnit0.m_UnitStruct.level > cUnit1.m_UnitStruct.level)return -1;
		return 0;
	}
	// フレンド一覧リストのソート状態を切り替える(当初のみ使用になる)
	static public int SortFriendFromUnitID(SortParamFriend cFriend0, SortParamFriend cFriend1){
		if(cFriend0.m_FriendStruct.unit.id > cFriend1.m_FriendStruct.unit.id)return 1;
		if(cFriend0.m_FriendStruct.unit.id < cFriend1.m_FriendStruct.unit.id)return -1;
		if(cFriend0.m_FriendStruct.unit.level < cFriend1.m_FriendStruct.unit.level)return 1;
		if(cFriend0.m_FriendStruct.unit.level > cFriend1.m_FriendStruct.unit.level)return -1;
		return 0;
	}
}
