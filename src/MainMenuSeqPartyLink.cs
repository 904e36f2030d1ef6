/*
 * Drives the main-menu link screen. The player fills a base slot, up to three part slots and a
 * link slot from their owned units, then sends a create-link or remove-link request, and the
 * screen shows the link unit's bonus, race, skill and passive details. PageSwitchSetting rebuilds
 * the owned-unit list from UserDataAdmin on a forward entry. Update runs each frame and gives open
 * dialogs, a running link request or the sort dialog priority before it handles slot taps and list
 * taps. Selections live in the m_Work* fields, and most changes are followed by the same refresh
 * chain (SetupHaveUnitIconAddParts, SetupBlendUnitIcon, SetupBlendUnitSelectArea,
 * SetupBlendStatus, ButtonSwitch) so that icons, cost and buttons agree.
 */
using UnityEngine;
using System;


/// <summary>
/// メインメニュー リンク作成.
/// </summary>
public class MainMenuSeqPartyLink : MainMenuSeq
{
	//-------------------------------------------.
	// ウィンドウ.
	//-------------------------------------------.
	/// <summary> ウィンドウ. なし</summary>
	private const int WINDOW_NONE = ( -1 );
	/// <summary> ウィンドウ. 素材の割り当て</summary>
	private const int WINDOW_UNIT_BASE = ( 0 );
	/// <summary> ウィンドウ. リンク割り当て</summary>
	private const int WINDOW_UNIT_LINK = ( 1 );
	/// <summary> ウィンドウ. パーツ素材の割り当て</summary>
	private const int WINDOW_UNIT_PARTS = ( 2 );

	//-------------------------------------------.
	// リンカーID.
	//-------------------------------------------.
	/// <summary> リンカー. Createボタン</summary>
	private const int LINKER_BUTTON_LINK_ON = 0;
	/// <summary> リンカー. Removeボタン </summary>
	private const int LINKER_BUTTON_LINK_OFF = 1;
	/// <summary> リンカー　ボタン光りアニメーション</summary>
	private const int LINKER_BUTTON_LINK_ANIM = 2;
	/// <summary> リンカー. 並び替え</summary>
	private const int LINKER_BUTTON_SORT = 3;
	/// <summary> リンカー. 絞り込み</summary>
	private const int LINKER_BUTTON_FILTER = 4;
	/// <summary> リンカー. リンクユニットリスト ページ変更(－) </summary>
	private const int LINKER_LISTUNIT_PREV = 5;
	/// <summary> リンカー. リンクユニットリスト ページ変更(＋) </summary>
	private const int LINKER_LISTUNIT_NEXT = 6;
	/// <summary> 現在のページ.</summary>
	private const int LINKER_LISTUNIT_GROUP_RATE = 7;
	/// <summary> リンカー. 最大数 </summary>
	private const int LINKER_MAX = 8;

	//-------------------------------------------.
	// オブジェクトID.
	//-------------------------------------------.
	/// <summary> オブジェクト. コインバッグ増加ラベル </summary>
	private const int OBJECT_BONUS_LABEL = 0;
	/// <summary> オブジェクト. ビギナービーストコイン </summary>
	private const int OBJECT_COST_BEGINNER = 1;


	/// <summary> オブジェクト. 最大数 </summary>
	private const int OBJECT_MAX = 2;

	//-------------------------------------------.
	// ユニットアイコンID.
	//-------------------------------------------.
	/// <summary> ユニットアイコン. 合成素材 </summary>
	private const int UNIT_ICON_BASE = 0;
	/// <summary> ユニットアイコン. パーツ素材1 </summary>
	private const int UNIT_ICON_PARTS_1 = 1;
	/// <summary> ユニットアイコン. パーツ素材2</summary>
	private const int UNIT_ICON_PARTS_2 = 2;
	/// <summary> ユニットアイコン. パーツ素材3</summary>
	private const int UNIT_ICON_PARTS_3 = 3;
	/// <summary> ユニットアイコン. リンク素材 </summary>
	private const int UNIT_ICON_LINK = 4;
	/// <summary> ユニットアイコン. 最大数 </summary>
	private const int UNIT_ICON_MAX = 5;
	/// <summary> リンク可能な最大数 </summary>
	private const int UNIT_PARTS_MAX = 3;

	//-------------------------------------------.
	// 情報ラベルID.
	//-------------------------------------------.
	/// <summary> 情報. リセット</summary>
	private const int INFO_RESET = ( -1 );
	/// <summary> 情報. リンクボーナス</summary>
	private const int INFO_LINKBONUS = 0;
	/// <summary> 情報. レース別ボーナス</summary>
	private const int INFO_RACEBONUS = 1;
	/// <summary> 情報. リンクスキル</summary>
	private const int INFO_LINKSKILL = 2;
	/// <summary> 情報. リンクパッシブスキル</summary>
	private const int INFO_LINKPASSIVE = 3;
	/// <summary> 情報. 最大数 </summary>
	private const int INFO_MAX = 4;

	//-------------------------------------------.
	// ウィンドウ管理.
	//-------------------------------------------.
	/// <summary> 現在のウィンドウ </summary>
	private int m_WindowNow = WINDOW_NONE;

	//-------------------------------------------.
	// リストユニット関連.
	//-------------------------------------------.
	public class SortParamUnit
	{
		/// <summary>
		/// One entry of the owned-unit list. m_UnitStruct is the player's server record, and
		/// m_UnitMasterData is looked up from its id in PageSwitchSetting; it stays null when no
		/// master row exists. m_UnitObject and m_UnitIconParts stay null until CreateListObjElem
		/// builds the icon for a displayed page. The work slots hold references to these same
		/// entries, so an identity comparison (==) decides whether a list unit is already in use.
		/// </summary>
		public ServerDataDefine.PacketStructUnit m_UnitStruct = null;
		public GameObject m_UnitObject = null;
		public MainMenuPartsCharaIcon m_UnitIconParts = null;
		public MasterDataParamChara m_UnitMasterData = null;

		/// <summary>
		/// These flags gate which units may be picked and feed the sort key. SetupHaveUnitParam
		/// fills party membership and level cap, and PageSwitchSetting fills the favorite flag from
		/// the saved favorite list. This class only ever resets the skill and plus flags to false.
		/// </summary>
		public bool m_CharaPartyAssign = false;
		public bool m_CharaLevelMax = false;
		public bool m_CharaSkillMax = false;
		public bool m_CharaPlusMaxPow = false;
		public bool m_CharaPlusMaxHP = false;
		public bool m_CharaFavorite = false;
		/// <summary>
		/// Sort key written by SortCreateIDUnit or SortCreateID_Simple_Filter before a sort;
		/// SortExec orders entries by this value, largest first.
		/// </summary>
		public ulong m_SortNum = 0;
	}
	/// <summary> ソートリスト. &lt;SortParamUnit></summary>
	private TemplateList<SortParamUnit> m_SortListUnit = new TemplateList<SortParamUnit>();
	/// <summary> ソート方式 </summary>
	private int m_SortListUnitSortType = 0;
	/// <summary> リストユニットの総数 </summary>
	private int m_ListUnitNum = 0;
	/// <summary> 現在のリストユニット </summary>
	private int m_ListUnitCurrent = 0;
	/// <summary> 現在の所持ユニット数 </summary>
	private uint m_UnitTotal = 0;

	//-------------------------------------------.
	// 通信用.
	//-------------------------------------------.
	/// <summary> リンク通信ユニークID </summary>
	private uint m_PacketUniqueID = 0;

	//-------------------------------------------.
	// ユニットの割り当て.
	//-------------------------------------------.
	// ワーク.
	/// <summary> 常時作業用ユニット情報</summary>
	private SortParamUnit m_WorkUnitBase = null;
	/// <summary> パーツ作業用ユニット情報</summary>
	private SortParamUnit[] m_WorkUnitParts = new SortParamUnit[UNIT_PARTS_MAX];
	/// <summary> パーツ作業用ユニットのマスターID</summary>
	private uint[] m_WorkMasterUnitID = new uint[UNIT_ICON_MAX];
	/// <summary> リンク作業用ユニット情報</summary>
	private SortParamUnit m_WorkUnitLink = null;
	/// <summary> 割り当て作業エリア</summary>
	private int m_WorkUnitAccess = 0;
	/// <summary> リンク操作中</summary>
	private bool m_LinkOnExec = false;
	/// <summary> リンク解除中</summary>
	private bool m_LinkOffExec = false;
	/// <summary> リンクに必要なコイン</summary>
	private uint m_LinkMoney = 0;

	/// <summary> ユニットアイコンリスト. &lt;MainMenuPartsCharaIcon></summary>
	private MainMenuPartsCharaIcon[] m_LinkUnitIconParts = new MainMenuPartsCharaIcon[UNIT_ICON_MAX];

	//-------------------------------------------.
	// ビギナーブースト.
	//-------------------------------------------.
	/// <summary> ビギナーブーストのスイッチラベル </summary>
	private CtrUILabelSwitch[] m_BeginnerLabelSwitch = new CtrUILabelSwitch[ OBJECT_MAX ];

	//-------------------------------------------.
	// ダイアログ.
	//-------------------------------------------.
	/// <summary> ダイアログ</summary>
	private Dialog m_BlendErrDialogWideUse = null;
	/// <summary>ダイアログ（ビギナーブースト一致エラー用）</summary>
	private Dialog m_DialogErrorBeginnerBoost = null;
	/// <summary> ダイアログ(リンク操作確認)</summary>
	private Dialog m_DialogCaution = null;

	//-------------------------------------------.
	// リスト操作.
	//-------------------------------------------.
	/// <summary> パネル判定用スクリプト</summary>
	private GameObject m_DraggablePanelObj = null;
	/// <summary> パネル判定用スクリプト</summary>
	private DraggablePanelMoveCheck m_DraggablePanelChk = null;
	/// <summary> リストグリットオブジェクト</summary>
	private GameObject m_DraggableGlidObj = null;

	/// <summary> ユニット選択オブジェクト</summary>
	private GameObject m_IconPartsObjBaseUnit = null;
	/// <summary> ユニット選択オブジェクトパーツ</summary>
	private MainMenuPartsCharaIcon m_IconPartsObjBaseUnitMark = null;
	/// <summary> リンク素材オブジェクト</summary>
	private GameObject m_IconPartsObjLinkUnit = null;
	/// <summary> リンク素材オブジェクトパーツ</summary>
	private MainMenuPartsCharaIcon m_IconPartsObjLinkUnitMark = null;

	/// <summary> ページ変更ボタン(－) </summary>
	private GameObject m_ObjPrev = null;
	/// <summary> ページ変更ボタン(＋) </summary>
	private GameObject m_ObjNext = null;

	/// <summary> リンクラベル（リンク作成）</summary>
	private UILabel m_cBtnLinkCreateMsg = null;
	/// <summary> リンクラベル（リンク解除）</summary>
	private UILabel m_cBtnLinkDeleteMsg = null;

	//--------------------------------------------------.
	// ラベル.
	//--------------------------------------------------.

	/// <summary> 赤色 </summary>
	private Color m_cColorRed = new Color();
	/// <summary> 灰色 </summary>
	private Color m_cColorGray = new Color();
	/// <summary> 灰色　タブ用</summary>
	private Color m_cColorGrayTab = new Color();
	/// <summary> 白色 </summary>
	private Color m_cColorWhite = new Color();
	/// <summary> 黄色 </summary>
	private Color m_cColorYellow = new Color();
	/// <summary> 水色</summary>
	private Color m_cColorLightBlue = new Color();

	/// <summary> linkボタンアニメ用</summary>
	private Animation m_BtnLinkAnimation = null;

	//--------------------------------------------------.
	// リンカー.
	//--------------------------------------------------.
	/// <summary> リンカーオブジェクト</summary>
	private GameObject[] m_LinkerObject = new GameObject[ LINKER_MAX ];

	//--------------------------------------------------.
	// 絞込み管理.
	//--------------------------------------------------.
	/// <summary> 絞込み情報リスト</summary>
	private MainMenuUtil.FilterSelectInfo[] m_FilterInfoList = new MainMenuUtil.FilterSelectInfo[7];
	/// <summary> 絞込みリスト</summary>
	private TemplateList<SortParamUnit> m_UnitFilterList = new TemplateList<SortParamUnit>();

	//-------------------------------------------.
	// 情報ページ.
	//-------------------------------------------.
	/// <summary> 情報ページ. </summary>
	private GameObject[] m_acInfoPage = new GameObject[ INFO_MAX ];
	/// <summary> 情報タブ. </summary>
	private GameObject[] m_acInfoTab = new GameObject[ INFO_MAX ];
	/// <summary> 現在の情報ページ. </summary>
	private int m_nInfoNow = INFO_RESET;
	
	
	//--------------------------------------------------.
	// ソート処理.
	//--------------------------------------------------.
	public static int SortUnitFromID( SortParamUnit cUnit0, SortParamUnit cUnit1 )
	{
		// Orders by unit id ascending. For example, ids 5 and 3 return 1, so the unit with id 3
		// comes first.
		if( cUnit0.m_UnitStruct.id > cUnit1.m_UnitStruct.id )
		{
			return (  1 );
		}
		else
		if( cUnit0.m_UnitStruct.id < cUnit1.m_UnitStruct.id )
		{
			return ( -1 );
		}
		
		if( cUnit0.m_UnitStruct.level < cUnit1.m_UnitStruct.level )
		{
			return (  1 );
		}
		else
		if( cUnit0.m_UnitStruct.level > cUnit1.m_UnitStruct.level )
		{
			return ( -1 );
		}
		
		// Within the same id, a higher level comes first: levels 40 and 20 return -1 for the
		// level-40 unit. Equal id and equal level compare as equal.
		return ( 0 );
	}
	
	//--------------------------------------------------.
	// Unityから呼び出されるメソッド.
	//--------------------------------------------------.
	/// <summary>
	/// Start
	/// </summary>
	protected override void Start()
	{
		// The base class runs first. Everything below only resolves child nodes by name and adds
		// components; nothing here reads the unit list, which PageSwitchSetting builds.
		base.Start();

		//--------------------------------------------------.
		// リンカーの設定.
		//--------------------------------------------------.
		m_LinkerObject[ LINKER_BUTTON_SORT ]		= UnityUtil.GetChildNode( this.gameObject, "ListSort" );
		// Buttons are found by child name, so renaming a node in the hierarchy leaves its entry
		// null. Update's input handlers identify a button by comparing the touched object against
		// these entries.
		m_LinkerObject[ LINKER_BUTTON_FILTER ]		= UnityUtil.GetChildNode( this.gameObject, "ListFilterBtn" );
		m_LinkerObject[ LINKER_BUTTON_LINK_ON ]		= UnityUtil.GetChildNode( this.gameObject, "Create" );
		m_LinkerObject[ LINKER_BUTTON_LINK_OFF ]	= UnityUtil.GetChildNode( this.gameObject, "Delete" );
		m_LinkerObject[ LINKER_BUTTON_LINK_ANIM ]	= UnityUtil.GetChildNode( this.gameObject, "LinkBtnOnAnim" );
		m_LinkerObject[ LINKER_LISTUNIT_PREV ]		= UnityUtil.GetChildNode( this.gameObject, "BackPage" );
		m_LinkerObject[ LINKER_LISTUNIT_NEXT ]		= UnityUtil.GetChildNode( this.gameObject, "NextPage" );
		m_LinkerObject[ LINKER_LISTUNIT_GROUP_RATE ]= UnityUtil.GetChildNode( this.gameObject, "ListNumMsg" );
		
		//--------------------------------------------------.
		// リンクユニット割り当てパーツ群の設定.
		//--------------------------------------------------.
		m_cBtnLinkCreateMsg = UnityUtil.GetUILabel(
			UnityUtil.GetChildNode( m_LinkerObject[ LINKER_BUTTON_LINK_ON  ], "ButtonMsg"     ) );
		// The Create and Remove labels double as button state. ButtonSwitch paints them yellow or
		// gray, and CheckButtonLinkStart accepts a tap only while the matching label is yellow.
		m_cBtnLinkDeleteMsg = UnityUtil.GetUILabel(
			UnityUtil.GetChildNode( m_LinkerObject[ LINKER_BUTTON_LINK_OFF  ], "ButtonMsg"     ) );
		
		//--------------------------------------------------.
		// リンク操作素材アイコンパーツ群.
		//--------------------------------------------------.
		GameObject[] LinkUnitObject = new GameObject[ UNIT_ICON_MAX ];
		// Slot objects are indexed by the UNIT_ICON_* constants: base 0, parts 1 to 3, link 4.
		// m_WorkMasterUnitID uses the same index, while m_WorkUnitParts uses the part index minus
		// one.
		LinkUnitObject[ UNIT_ICON_BASE		] = UnityUtil.GetChildNode( this.gameObject, "UnitBase"		);
		LinkUnitObject[ UNIT_ICON_PARTS_1	] = UnityUtil.GetChildNode( this.gameObject, "UnitParts1"	);
		LinkUnitObject[ UNIT_ICON_PARTS_2	] = UnityUtil.GetChildNode( this.gameObject, "UnitParts2"	);
		LinkUnitObject[ UNIT_ICON_PARTS_3	] = UnityUtil.GetChildNode( this.gameObject, "UnitParts3"	);
		LinkUnitObject[ UNIT_ICON_LINK		] = UnityUtil.GetChildNode( this.gameObject, "UnitLink"		);

		// Each slot gets a new MainMenuPartsCharaIcon. UpdateWindowWideUse compares the
		// gameObjects of these components against tap and long-press targets to find the slot that
		// was touched.
		m_LinkUnitIconParts[ UNIT_ICON_BASE		] = LinkUnitObject[ UNIT_ICON_BASE		].AddComponent<MainMenuPartsCharaIcon>();
		m_LinkUnitIconParts[ UNIT_ICON_PARTS_1	] = LinkUnitObject[ UNIT_ICON_PARTS_1	].AddComponent<MainMenuPartsCharaIcon>();
		m_LinkUnitIconParts[ UNIT_ICON_PARTS_2	] = LinkUnitObject[ UNIT_ICON_PARTS_2	].AddComponent<MainMenuPartsCharaIcon>();
		m_LinkUnitIconParts[ UNIT_ICON_PARTS_3	] = LinkUnitObject[ UNIT_ICON_PARTS_3	].AddComponent<MainMenuPartsCharaIcon>();
		m_LinkUnitIconParts[ UNIT_ICON_LINK		] = LinkUnitObject[ UNIT_ICON_LINK		].AddComponent<MainMenuPartsCharaIcon>();

		// The base and link slots use the larger 084 icon size and the part slots the 064 size.
		// Part slots are given a lock sprite name as their empty image, and base and link slots an
		// empty-icon name.
		m_LinkUnitIconParts[ UNIT_ICON_BASE		].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
		m_LinkUnitIconParts[ UNIT_ICON_PARTS_1	].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_LinkUnitIconParts[ UNIT_ICON_PARTS_2	].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_LinkUnitIconParts[ UNIT_ICON_PARTS_3	].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_LinkUnitIconParts[ UNIT_ICON_LINK		].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;

		m_LinkUnitIconParts[ UNIT_ICON_BASE		].m_CharaEmptySprite = "chara_icon_empty";
		m_LinkUnitIconParts[ UNIT_ICON_PARTS_1	].m_CharaEmptySprite = "lock1";
		m_LinkUnitIconParts[ UNIT_ICON_PARTS_2	].m_CharaEmptySprite = "lock1";
		m_LinkUnitIconParts[ UNIT_ICON_PARTS_3	].m_CharaEmptySprite = "lock1";
		m_LinkUnitIconParts[ UNIT_ICON_LINK		].m_CharaEmptySprite = "chara_icon_empty";
		
		//--------------------------------------------------.
		// 情報ページの設定.
		//--------------------------------------------------.
		m_acInfoPage[ INFO_LINKBONUS	] = UnityUtil.GetChildNode( this.gameObject, "PageLinkBonus"	);
		// Info pages and their tabs share the INFO_* index. ChangePageTabSwitch keeps one page
		// enabled at a time, and SetupLinkWindow fills all four pages from the unit in the link
		// slot.
		m_acInfoPage[ INFO_RACEBONUS	] = UnityUtil.GetChildNode( this.gameObject, "PageRaceBonus"	);
		m_acInfoPage[ INFO_LINKSKILL	] = UnityUtil.GetChildNode( this.gameObject, "PageLinkSkill"	);
		m_acInfoPage[ INFO_LINKPASSIVE	] = UnityUtil.GetChildNode( this.gameObject, "PageLinkPassive"	);

		m_acInfoTab[ INFO_LINKBONUS		] = UnityUtil.GetChildNode( this.gameObject, "TabLinkBonus"		);
		m_acInfoTab[ INFO_RACEBONUS		] = UnityUtil.GetChildNode( this.gameObject, "TabRaceBonus"		);
		m_acInfoTab[ INFO_LINKSKILL		] = UnityUtil.GetChildNode( this.gameObject, "TabLinkSkill"		);
		m_acInfoTab[ INFO_LINKPASSIVE	] = UnityUtil.GetChildNode( this.gameObject, "TabLinkPassive"	);

		//--------------------------------------------------.
		// ボタンエリアの設定.
		//--------------------------------------------------.
		m_ObjPrev	= UnityUtil.GetChildNode( m_LinkerObject[LINKER_LISTUNIT_PREV], "SwitchArrow" );
		m_ObjNext	= UnityUtil.GetChildNode( m_LinkerObject[LINKER_LISTUNIT_NEXT], "SwitchArrow" );
		// Filter buttons are collected from under the filter root. UpdateWindowWideUse matches
		// released taps against each entry's m_Obj.
		m_FilterInfoList = MainMenuUtil.SetFilterElementsInfoList(m_LinkerObject[LINKER_BUTTON_FILTER]);

		m_BtnLinkAnimation			= m_LinkerObject[LINKER_BUTTON_LINK_ANIM].GetComponent<Animation>();

		//--------------------------------------------------.
		// リストスクロールの設定.
		//--------------------------------------------------.
		GameObject UserUnitInfoObj	= UnityUtil.GetChildNode(this.gameObject, "UserUnitInfo");
		// The list panel and its grid. LateUpdate reads the panel's local y every frame, and
		// SetupCurrentListUnit reparents the icons it displays under the grid.
		m_DraggableGlidObj			= UnityUtil.GetChildNode(UserUnitInfoObj, "UIGrid");
		m_DraggablePanelObj			= UnityUtil.GetChildNode(UserUnitInfoObj, "UIDraggablePanel");

		if(null != m_DraggablePanelObj)
		{
			// The move checker reports whether the list panel is being dragged. List taps and long
			// presses are ignored while m_DraggablePanelMoved is true, so a scroll is not read as
			// a selection. If the panel node is missing, the checker stays null and the guards let
			// input through.
			m_DraggablePanelChk	= m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
		
		//--------------------------------------------------.
		// ユニット割当トレースの設定.
		//--------------------------------------------------.
		m_IconPartsObjBaseUnit = ( GameObject )GameObject.Instantiate( Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjEmpty ); // OriginObjEmpty
		// Marker that follows the selected base unit in the list. It starts parked at local x 1000
		// under this object, and PartsTraceUpdate later moves it onto the chosen list icon or back
		// here.
		m_IconPartsObjBaseUnit.transform.parent			= this.gameObject.transform;
		m_IconPartsObjBaseUnit.transform.localScale		= GlobalDefine.VECTOR_ONE;
		m_IconPartsObjBaseUnit.transform.localPosition	= new Vector3( 1000.0f,  1.0f, 1.0f );
		m_IconPartsObjBaseUnit.layer					= this.gameObject.layer;
		m_IconPartsObjBaseUnitMark						= m_IconPartsObjBaseUnit.AddComponent<MainMenuPartsCharaIcon>();
		m_IconPartsObjBaseUnitMark.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
		m_IconPartsObjBaseUnitMark.SetObjectBlendBase();

		//--------------------------------------------------.
		// リンク素材アイコンの設定.
		//--------------------------------------------------.
		m_IconPartsObjLinkUnit = ( GameObject ) GameObject.Instantiate( Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjEmpty );
		// The link-unit marker is set up the same way but styled with SetObjectBlendLink instead
		// of SetObjectBlendBase.
		m_IconPartsObjLinkUnit.transform.parent			= this.gameObject.transform;
		m_IconPartsObjLinkUnit.transform.localScale		= GlobalDefine.VECTOR_ONE;
		m_IconPartsObjLinkUnit.transform.localPosition	= new Vector3( 1000.0f, 1.0f,  1.0f );
		m_IconPartsObjLinkUnit.layer					= this.gameObject.layer;
		m_IconPartsObjLinkUnitMark						= m_IconPartsObjLinkUnit.AddComponent<MainMenuPartsCharaIcon>();
		m_IconPartsObjLinkUnitMark.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
		m_IconPartsObjLinkUnitMark.SetObjectBlendLink();
		
		//--------------------------------------------------.
		// ビギナーブーストの設定.
		//--------------------------------------------------.
		// ビギナーブーストのコインラベル.
		GameObject BeginnerBonusObj = UnityUtil.GetChildNode( this.gameObject, "BonusLabel" );
		if ( null != BeginnerBonusObj )
		{
			// Reuses an existing CtrUILabelSwitch or adds one by type name and reads it back. A
			// missing BonusLabel node leaves this entry null, and each later use checks for null
			// first.
			m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL] = BeginnerBonusObj.GetComponent<CtrUILabelSwitch>();
			if ( null == m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL] )
			{
				UnityUtil.AddComponent( BeginnerBonusObj, "CtrUILabelSwitch" );
				m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL] = BeginnerBonusObj.GetComponent<CtrUILabelSwitch>();
			}

			// 基礎情報の割り当て.
			m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].SetUILayoutDefaultParam();
			m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].SetColor( ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW ) );
			m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].IsFadeOne( true );
		}
		
		// ビギナーブーストのコインラベル(値)
		GameObject BeginnerCoinObj = UnityUtil.GetChildNode( this.gameObject, "ValueMoneyBeginner" );
		if ( null != BeginnerCoinObj )
		{
			// The cost label gets the overwrite layout instead of the default one.
			// SetupBlendStatus writes the boosted cost into it.
			m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] = BeginnerCoinObj.GetComponent<CtrUILabelSwitch>();
			if ( null == m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] )
			{
				UnityUtil.AddComponent( BeginnerCoinObj, "CtrUILabelSwitch" );
				m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] = BeginnerCoinObj.GetComponent<CtrUILabelSwitch>();
			}
			
			// 基礎情報の割り当て.
			m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].SetUILayoutOverwriteParam();
			m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].SetColor( ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW ) );
			m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].IsFadeOne( true );
		}
		
		//--------------------------------------------------.
		// ラベルの掛け合わせ.
		//--------------------------------------------------.
		m_cColorRed		= ColorUtil.GetColor( APP_COLOR.LABEL_RED			);
		// Cached label colours. ButtonSwitch and CheckButtonLinkStart read button state by
		// comparing label colour with m_cColorYellow and m_cColorGray, so the values written to
		// the labels must be these exact instances.
		m_cColorGray	= ColorUtil.GetColor( APP_COLOR.LABEL_GRAY			);
		m_cColorGrayTab	= ColorUtil.GetColor( APP_COLOR.LABEL_GRAY_TAB		);
		m_cColorWhite	= ColorUtil.GetColor( APP_COLOR.LABEL_WHITE			);
		m_cColorYellow	= ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW		);
		m_cColorLightBlue= ColorUtil.GetColor( APP_COLOR.LABEL_LIGHT_BLUE	);
	}
	
	/// <summary>
	/// パーツトレース
	/// 配置変更前にドラッグ動作するとパーツの追跡が停止するため、毎秒これとは別に位置を合わせにいく
	/// あとの場合は別途lateUpdate動作のMainMenuPartsCharaIconが担当している形です
	/// </summary>
	public void PartsTraceUpdate()
	{
		// Called each normal frame from Update. A marker is only moved when its parent differs
		// from the target, so a selection that has not changed costs one comparison per frame.
		if(null != m_WorkUnitBase && null != m_WorkUnitBase.m_UnitObject)
		{
			if( m_IconPartsObjBaseUnit.transform.parent != m_WorkUnitBase.m_UnitObject.transform )
			{
				// Attaching the marker to the list icon at local zero makes it scroll with the
				// grid. On a back navigation, PageSwitchSetting uses that zero local position to
				// decide whether to show the marker again.
				m_IconPartsObjBaseUnit.transform.parent				= m_WorkUnitBase.m_UnitObject.transform;
				m_IconPartsObjBaseUnit.transform.localScale		= GlobalDefine.VECTOR_ONE;
				m_IconPartsObjBaseUnit.transform.localPosition	= GlobalDefine.VECTOR_ZERO;
				
				UnityUtil.SetObjectEnabledOnce(m_IconPartsObjBaseUnit, true);

				// Reparenting changes which list icons carry a child marker, and
				// SetUnitListFilterMask inspects icon children. The mask is therefore reapplied
				// when m_FilterSelectElement is -1 and the sort type is 99.
				if(MainMenuParam.m_FilterSelectElement == -1)
				{
					if(m_SortListUnitSortType == 99)
					{
						SetUnitListFilterMask(m_SortListUnitSortType);
					}
				}
				else
				{
					//NoFunc
				}

			}
		}
		else
		{
			// With no base selected, the marker goes back under this object, parked at local x
			// 10000 and disabled.
			if( m_IconPartsObjBaseUnit.transform.parent != this.gameObject.transform )
			{
				m_IconPartsObjBaseUnit.transform.parent					= this.gameObject.transform;
				m_IconPartsObjBaseUnit.transform.localScale		= GlobalDefine.VECTOR_ONE;
				m_IconPartsObjBaseUnit.transform.localPosition	= new Vector3( 10000.0f, 0.0f, 0.0f );

				UnityUtil.SetObjectEnabledOnce(m_IconPartsObjBaseUnit, false);

				if(MainMenuParam.m_FilterSelectElement == -1)
				{
					if(m_SortListUnitSortType == 99)
					{
						SetUnitListFilterMask(m_SortListUnitSortType);
					}
				}
				else
				{
					//NoFunc
				}
			}
		}//if(null != m_WorkUnitBase && null != m_WorkUnitBase.m_UnitObject)

		// The link marker follows m_WorkUnitLink under the same rules as the base marker,
		// including the filter-mask reapply.
		if(null != m_WorkUnitLink && null != m_WorkUnitLink.m_UnitObject)
		{
			if( m_IconPartsObjLinkUnit.transform.parent != m_WorkUnitLink.m_UnitObject.transform )
			{
				m_IconPartsObjLinkUnit.transform.parent = m_WorkUnitLink.m_UnitObject.transform;
				m_IconPartsObjLinkUnit.transform.localScale = GlobalDefine.VECTOR_ONE;
				m_IconPartsObjLinkUnit.transform.localPosition = GlobalDefine.VECTOR_ZERO;
				
				UnityUtil.SetObjectEnabledOnce(m_IconPartsObjLinkUnit, true);

				if(MainMenuParam.m_FilterSelectElement == -1)
				{
					if(m_SortListUnitSortType == 99)
					{
						SetUnitListFilterMask(m_SortListUnitSortType);
					}
				}
				else
				{
					//NoFunc
				}

			}
		}
		else
		{
			if( m_IconPartsObjLinkUnit.transform.parent != this.gameObject.transform )
			{
				m_IconPartsObjLinkUnit.transform.parent					= this.gameObject.transform;
				m_IconPartsObjLinkUnit.transform.localScale		= GlobalDefine.VECTOR_ONE;
				m_IconPartsObjLinkUnit.transform.localPosition	= new Vector3( 10000.0f, 0.0f, 0.0f );


				UnityUtil.SetObjectEnabledOnce(m_IconPartsObjLinkUnit, false);

				if(MainMenuParam.m_FilterSelectElement == -1)
				{
					if(m_SortListUnitSortType == 99)
					{
						SetUnitListFilterMask(m_SortListUnitSortType);
					}
				}
				else
				{
					//NoFunc
				}
			}
		}//		if(null != m_WorkUnitLink && null != m_WorkUnitLink.m_UnitObject)
		
	}//public void PartsTraceUpdate()
	
	/// <summary>
	/// 更新処理.
	/// </summary>
	public void Update()
	{
		//-------------------------------------------.
		// ページ切り替え中なら抜ける用.
		//-------------------------------------------.
		if(PageSwitchUpdate() == false)
		{
			// Nothing else runs while the base class reports a page transition in progress.
			return;
		}
		
		//--------------------------------------------------.
		// 常時ダイアログの管理.
		//--------------------------------------------------.
		// リンク確認ダイアログ(はい、いいえ 構成ダイアログ).
		if(null != m_DialogCaution)
		{
			// This is the confirmation dialog opened by CheckButtonLinkStart, which has already
			// set m_LinkOnExec or m_LinkOffExec. Button 02 clears both flags. Any other button
			// leaves the flag set, so once the dialog is gone the request routine below runs.
			if( EDIALOG_BTN.eDIALOG_BTN_NONE != m_DialogCaution.m_DialogPushButton )
			{
				if( EDIALOG_BTN.eDIALOG_BTN_02 == m_DialogCaution.m_DialogPushButton )
				{
					m_LinkOnExec	= false;
					m_LinkOffExec	= false;
				}
				
				m_DialogCaution.Close();
			}
			else
			{
				// The back button is handled as a cancel: both flags are cleared, the dialog
				// closes and the return sound plays.
				if( Input2DManager.Instance.m_BackButonInputTrigger )
				{
					// 戻るボタンはキャンセル扱いとする.
					m_LinkOnExec	= false;
					m_LinkOffExec	= false;
					
					m_DialogCaution.Close();
					
					SoundUtil.PlaySE( SEID.SE_MENU_RET );
				}
			}
			
			// ダイアログが閉じきったら参照を外す.
			if( Singleton<DialogManager>.Instance.IsDialogActive( DIALOG_TYPE.TYPE_MULTI ) == false )
			{
				// The reference is kept, and Update returns early each frame, until the dialog
				// manager reports no multi-button dialog active. The link request therefore starts
				// only after the confirmation has fully closed.
				m_DialogCaution = null;
			}
			
			// Returning here blocks list, slot and button input while the confirmation is open.
			return;
		}
		
		
		// リンクNGダイアログ.
		if(null != m_BlendErrDialogWideUse)
		{
			// This is the error dialog from a failed precondition or a server error. A pushed
			// button only drops the reference, while the back button closes the dialog explicitly.
			// Input stays blocked until one of the two happens.
			if( EDIALOG_BTN.eDIALOG_BTN_NONE != m_BlendErrDialogWideUse.m_DialogPushButton )
			{
				m_BlendErrDialogWideUse = null;
				
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
			}
			else
			{
				if( Input2DManager.Instance.m_BackButonInputTrigger )
				{
					m_BlendErrDialogWideUse.Close();
					m_BlendErrDialogWideUse = null;
					
					SoundUtil.PlaySE(SEID.SE_MENU_RET);
				}
			}
			
			return;
		}
		
		// ブーストエラーダイアログ.
		if ( null != m_DialogErrorBeginnerBoost )
		{
			if( EDIALOG_BTN.eDIALOG_BTN_NONE != m_DialogErrorBeginnerBoost.m_DialogPushButton )
			{
				// After a beginner-boost error, any button requests a switch back into
				// SEQ_PARTY_LINK and drops the dialog reference.
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_PARTY_LINK, false, false );
				m_DialogErrorBeginnerBoost = null;
			}
			return ;
		}
		
		//--------------------------------------------------.
		// 通常ダイアログじゃない場合に実行する.
		//--------------------------------------------------.
		if(Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SORT_UNIT_AREA))
		{
			// The sort dialog owns input while it is open; Update applies its result further down
			// through MainMenuParam.m_ReqestSort.
			return;
		}
		
		//--------------------------------------------------
		// リンク作成、リンク解除しているさいの動作
		//--------------------------------------------------
		// リンク実行中.
		if(m_LinkOnExec)
		{
			// A create request is in progress. UpdateLinkOnExec validates and sends on its first
			// call, then polls on each later frame until the response is parsed.
			UpdateLinkOnExec();
			
			return;
		}
		
		// リンク解除中.
		if(m_LinkOffExec == true)
		{
			// A remove request is handled the same way by UpdateLinkOffExec.
			UpdateLinkOffExec();
			
			return;
		}
		
		//--------------------------------------------------.
		// 通常動作.
		//--------------------------------------------------.
		// ユニット選択カーソルのトレース
		PartsTraceUpdate();
		
		// 並べ替えからの戻りを許可.
		if(MainMenuParam.m_ReqestSort == true)
		{
			// Applies the sort chosen in the sort dialog. SortTypeChange also clears m_ReqestSort,
			// so this runs once per dialog result.
			m_SortListUnitSortType = SortTypeChange(MainMenuParam.m_DialogEnterSortType);
		}
		
		// タブ切り替え.
		ChangePageTabSwitch();
		
		// リスト更新.
		ChangeListUnit();
		
		// ダイアログからの選択肢.
		bool bWindowUse = UpdateWindowWideUse();
		
		// The per-window handler runs only when UpdateWindowWideUse did not consume this frame's
		// input. m_WindowNow is set by WindowSwitch.
		if(bWindowUse == false)
		{
			switch(m_WindowNow)
			{
			//---------------------.
			// ユニットの選択.
			//---------------------.
			case WINDOW_UNIT_BASE:
				UpdateWindowUnitBase();
				break;

			//---------------------.
			// 素材の選択.
			//---------------------.
			case WINDOW_UNIT_PARTS:
				UpdateWindowUnitMaterial();
				break;

			//---------------------.
			// リンク先の選択.
			//---------------------.
			case WINDOW_UNIT_LINK:
				UpdateWindowUnitLink();
				break;
			}
		}

		//--------------------------------------------------.
		// 割り当てメニューが更新されていた場合にボタンの点灯状態を操作する.
		//--------------------------------------------------.
		// リンクボタンの更新.
		CheckButtonLinkStart();
	}

	/// <summary>
	/// Runs after Update each frame and passes the panel's current local y to every list icon that
	/// was given a visible switch in CreateListObjElem. Entries whose icon has not been created are
	/// skipped.
	/// </summary>
	private void LateUpdate()
	{
		float fScrollPos = this.m_DraggablePanelObj.transform.localPosition.y;
		for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
		{
			if (this.m_SortListUnit[i] == null) continue;
			if (null == this.m_SortListUnit[i].m_UnitIconParts) continue;
			if (this.m_SortListUnit[i].m_UnitIconParts.m_bHasVisibleSwitch == false) continue;
			this.m_SortListUnit[i].m_UnitIconParts.UpdateVisibleSwitch(fScrollPos);
		}
	}
	
	/// <summary>
	/// リンク作成実行中の更新処理.
	/// </summary>
	private void UpdateLinkOnExec()
	{
		// ネットがまだ.
		if( m_PacketUniqueID == 0 )
		{
			// リンク先・素材の選択枠がNULLならリンクは不可能.
			if(null == m_WorkUnitBase || null == m_WorkUnitLink)
			{
				// Phase one runs while m_PacketUniqueID is 0: validate, then send. Base and link
				// must both be set. Each failed check opens an error dialog, clears m_LinkOnExec
				// and returns, so the user has to press the button again.
				m_BlendErrDialogWideUse = DialogManager.Open1B(
					"UNIT_LINK_ERR_UNIT_TITLE",
					"UNIT_LINK_ERR_UNIT_DETAIL_ON",
					"BTN_OK",
					true,
					false);

				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				
				m_LinkOnExec = false;	// リンク割り当て解除.
				
				return;
			}
			
			// パーツ素材が必要なら割り当てをチェックする.
			bool bLinkPartsOK = true;
			
			// A part slot is required when m_WorkMasterUnitID, indexed by icon slot 1 to 3, holds
			// a valid master id. It is filled when m_WorkUnitParts, indexed 0 to 2 (hence the
			// minus one), holds an entry.
			if(m_WorkMasterUnitID[UNIT_ICON_PARTS_1] != MainMenuParam.INVALID_MASTER_UNIT_ID &&
				null == m_WorkUnitParts[UNIT_ICON_PARTS_1-1] )
			{
				// パーツ1に必要.
				bLinkPartsOK = false;
			}
			if(m_WorkMasterUnitID[UNIT_ICON_PARTS_2] != MainMenuParam.INVALID_MASTER_UNIT_ID &&
				null == m_WorkUnitParts[UNIT_ICON_PARTS_2-1] )
			{
				// パーツ2に必要.
				bLinkPartsOK = false;
			}
			if(m_WorkMasterUnitID[UNIT_ICON_PARTS_3] != MainMenuParam.INVALID_MASTER_UNIT_ID &&
				null == m_WorkUnitParts[UNIT_ICON_PARTS_3-1] )
			{
				// パーツ3に必要.
				bLinkPartsOK = false;
			}
			
			// パーツが不足しているため抜ける.
			if(bLinkPartsOK == false)
			{
				m_BlendErrDialogWideUse = DialogManager.Open1B(
					"UNIT_LINK_ERR_PARTS_TITLE",
					"UNIT_LINK_ERR_PARTS_DETAIL_ON",
					"BTN_OK",
					true,
					false);

				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				
				m_LinkOnExec = false;	// リンク割り当て解除.

				return;
			}

			// お金チェック.
			if(Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_money < m_LinkMoney)
			{
				// m_LinkMoney is the cost computed by SetupBlendStatus, already reduced by any
				// beginner boost. Having exactly that much money passes.
				m_BlendErrDialogWideUse = DialogManager.Open1B(
					"UNIT_LINK_ERR_COIN_TITLE",
					"UNIT_LINK_ERR_COIN_DETAIL_ON",
					"BTN_OK",
					true,
					false);

				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				
				m_LinkOnExec = false;	// リンク割り当て解除.

				return;
			}

			// リンク実行前のユニット情報を保存
			MainMenuParam.m_LinkBaseBefore = m_WorkUnitBase.m_UnitStruct;
			// Before-link data is left in MainMenuParam for the SEQ_PARTY_LINK_CREATE sequence
			// that is requested after success. The base record is stored by reference;
			// m_LinkBaseAfter is filled from the refreshed player data later.
			MainMenuParam.m_LinkUnit	   = m_WorkUnitLink.m_UnitStruct;

			// リンク先が確定する前にパーツ情報を保存.
			MainMenuParam.m_LinkParts.Release();
			// The list of consumed parts is rebuilt from scratch. Each assigned part record is
			// copied into a new record with Copy, because the player record is replaced by the
			// server response.
			for(int i = 0; i < m_WorkUnitParts.Length; ++i)
			{
				if(null == m_WorkUnitParts[i] || null == m_WorkUnitParts[i].m_UnitStruct)
				{
					continue;
				}
				
				ServerDataDefine.PacketStructUnit structLinkUnit = new ServerDataDefine.PacketStructUnit();
				structLinkUnit.Copy(m_WorkUnitParts[i].m_UnitStruct);
				
				MainMenuParam.m_LinkParts.Add(structLinkUnit);
			}
			
			// リンク先が正常かチェック.
			// ※ここに来た時点でリンクOKの判断が出ているので、あまり行われないはず.
			//   リンク確認ダイアログの間で状態が変わってる場合に起動します.
			TemplateList<long> uniqueIDList = new TemplateList<long>();
			// Re-checks the link unit's master requirements against the slot masters in case they
			// changed while the confirmation was open. A mismatch logs an error and reloads the
			// page instead of sending.
			MasterDataParamChara unitMaster = m_WorkUnitLink.m_UnitMasterData;
			if(unitMaster.link_unit_id_parts1 != MainMenuParam.INVALID_MASTER_UNIT_ID &&
				unitMaster.link_unit_id_parts1 != m_WorkMasterUnitID[UNIT_ICON_PARTS_1])
			{
				// パーツ1のチェック.
				bLinkPartsOK = false;
				Debug.LogError("Parts Assign Error!");	// ログメッセージは制作担当者の間違いとして扱う.
			}
			if(unitMaster.link_unit_id_parts2 != MainMenuParam.INVALID_MASTER_UNIT_ID &&
				unitMaster.link_unit_id_parts2 != m_WorkMasterUnitID[UNIT_ICON_PARTS_2])
			{
				// パーツ2のチェック.
				bLinkPartsOK = false;
				Debug.LogError("Parts Assign Error!");	// ログメッセージは制作担当者の間違いとして扱う.
			}
			if(unitMaster.link_unit_id_parts3 != MainMenuParam.INVALID_MASTER_UNIT_ID &&
				unitMaster.link_unit_id_parts3 != m_WorkMasterUnitID[UNIT_ICON_PARTS_3])
			{
				// パーツ3のチェック.
				bLinkPartsOK = false;
				Debug.LogError("Parts Assign Error!");	// ログメッセージは制作担当者の間違いとして扱う.
			}
			
			if(bLinkPartsOK == false)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_LINK, false, false);
				m_LinkOnExec = false;	// リンク割り当て解除.
				return;
			}
			
			// Part unique ids are collected in slot order for each slot the link master requires.
			// The checks above guarantee that every such slot matches the master and is filled.
			if(unitMaster.link_unit_id_parts1 != MainMenuParam.INVALID_MASTER_UNIT_ID)
			{
				uniqueIDList.Add(m_WorkUnitParts[UNIT_ICON_PARTS_1-1].m_UnitStruct.unique_id);
			}
			if(unitMaster.link_unit_id_parts2 != MainMenuParam.INVALID_MASTER_UNIT_ID)
			{
				uniqueIDList.Add(m_WorkUnitParts[UNIT_ICON_PARTS_2-1].m_UnitStruct.unique_id);
			}
			if(unitMaster.link_unit_id_parts3 != MainMenuParam.INVALID_MASTER_UNIT_ID)
			{
				uniqueIDList.Add(m_WorkUnitParts[UNIT_ICON_PARTS_3-1].m_UnitStruct.unique_id);
			}
			// With no parts, the buffer is replaced by an empty array, so the request receives an
			// array in every case.
			if(uniqueIDList.m_BufferSize <= 0)
			{
				uniqueIDList.m_Buffer = new long[]{};
			}
			else
			{
				uniqueIDList.ToArray();
			}
			
			// リンク作成アクセス.
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_UnitLinkCreate(
				m_WorkUnitBase.m_UnitStruct.unique_id,
				m_WorkUnitLink.m_UnitStruct.unique_id,
				uniqueIDList.m_Buffer,
				(MainMenuParam.m_BeginnerBoost != null) ? MainMenuParam.m_BeginnerBoost.fix_id : 0 );

			// The nonzero id returned by the send moves this routine to its polling phase from the
			// next frame on. The beginner boost's fix_id is sent when a boost is active, otherwise
			// 0.
			SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
			
			return;
		}
		// 解析が終了したか.
		if( ServerDataUtilSend.CheckPacketFinish( m_PacketUniqueID ) == false )
		{
			// Phase two: return until the packet for m_PacketUniqueID is finished, then check the
			// result for errors.
			return;
		}
		
		//
		if( ChkRecvErrCode() )
		{
			// エラー
			return;
		}
		
		// 通信問題なし.
		if( ServerDataParam.m_RecvPacketUnitLink							!= null &&
			ServerDataParam.m_RecvPacketUnitLink.result						!= null )
		{
			// On success the whole player record is replaced by the one in the response, and party
			// assignments are rebuilt from it.
			Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketUnitLink.result.player;
			Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
		}
		else
		{
			Debug.LogError("Link Create Result None!");
		}
		// The response slot, packet id and flag are cleared before the sequence switch, so the
		// next request starts from phase one.
		ServerDataParam.m_RecvPacketUnitLink = null;
		m_PacketUniqueID		= 0;
		m_LinkOnExec			= false;
		
		// リンク実行後のユニット情報を取得する(リンク先はm_WorkUnitLinkを参照)
		ServerDataDefine.PacketStructUnit pkStructUnitDeta = Singleton<UserDataAdmin>.Instance.SearchChara(m_WorkUnitBase.m_UnitStruct.unique_id);
		if( null != pkStructUnitDeta )
		{
			MainMenuParam.m_LinkBaseAfter	= pkStructUnitDeta;
		}
		else
		{
			Debug.LogError("Link Create After None!");
		}
		
		SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_EXEC);
		// Success hands off to the link result sequence instead of reloading this page.
		Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_LINK_CREATE, false, false);
	}
	
	/// <summary>
	/// リンク解除中の更新.
	/// </summary>
	private void UpdateLinkOffExec()
	{
		// Removal follows the same two phases as UpdateLinkOnExec. Its part requirements come from
		// the base master's link_del_* fields, which SetupAutoPartsAssign loads when the base has
		// link_info 1.
		if( m_PacketUniqueID == 0 )
		{
			// 合成リンク先か素材の選択枠がNULLならリンクは不可能.
			if(null == m_WorkUnitBase || null == m_WorkUnitLink)
			{
				m_BlendErrDialogWideUse = DialogManager.Open1B(
					"UNIT_LINK_ERR_UNIT_TITLE",
					"UNIT_LINK_ERR_UNIT_DETAIL_OFF",
					"BTN_OK",
					true,
					false);

				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				
				m_LinkOffExec = false;	// リンク割り当て解除.

				return;
			}
			
			// パーツ素材が必要なら割り当てをチェックする.
			bool bLinkPartsOK = true;
			if(m_WorkMasterUnitID[UNIT_ICON_PARTS_1] != MainMenuParam.INVALID_MASTER_UNIT_ID &&
				null == m_WorkUnitParts[UNIT_ICON_PARTS_1-1] )
			{
				// パーツ1に必要.
				bLinkPartsOK = false;
			}
			if(m_WorkMasterUnitID[UNIT_ICON_PARTS_2] != MainMenuParam.INVALID_MASTER_UNIT_ID &&
				null == m_WorkUnitParts[UNIT_ICON_PARTS_2-1] )
			{
				// パーツ2に必要.
				bLinkPartsOK = false;
			}
			if(m_WorkMasterUnitID[UNIT_ICON_PARTS_3] != MainMenuParam.INVALID_MASTER_UNIT_ID &&
				null == m_WorkUnitParts[UNIT_ICON_PARTS_3-1] )
			{
				// パーツ3に必要.
				bLinkPartsOK = false;
			}
			
			// パーツが不足しているため抜ける.
			if(bLinkPartsOK == false)
			{
				m_BlendErrDialogWideUse = DialogManager.Open1B(
					"UNIT_LINK_ERR_PARTS_TITLE",
					"UNIT_LINK_ERR_PARTS_DETAIL_OFF",
					"BTN_OK",
					true,
					false);

				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				
				m_LinkOffExec = false;	// リンク割り当て解除.

				return;
			}

			// お金チェック.
			if(Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_money < m_LinkMoney)
			{
				m_BlendErrDialogWideUse = DialogManager.Open1B(
					"UNIT_LINK_ERR_COIN_TITLE",
					"UNIT_LINK_ERR_COIN_DETAIL_OFF",
					"BTN_OK",
					true,
					false);

				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				
				m_LinkOffExec = false;	// リンク割り当て解除.

				return;
			}
			
			// リンク先が正常かチェック.
			// ※ここに来た時点でリンクOKの判断が出ているので、あまり行われないはず.
			//   リンク確認ダイアログの間で状態が変わってる場合に起動します.
			TemplateList<long> uniqueIDList = new TemplateList<long>();
			// Validation here reads the base unit's master, whereas the create path reads the link
			// unit's master.
			MasterDataParamChara unitMaster = m_WorkUnitBase.m_UnitMasterData;
			if(unitMaster.link_del_unit_id_parts1 != MainMenuParam.INVALID_MASTER_UNIT_ID &&
				unitMaster.link_del_unit_id_parts1 != m_WorkMasterUnitID[UNIT_ICON_PARTS_1])
			{
				// パーツ1のチェック.
				bLinkPartsOK = false;
				Debug.LogError("Parts Assign Error!");	// ログメッセージは制作担当者の間違いとして扱う.
			}
			if(unitMaster.link_del_unit_id_parts2 != MainMenuParam.INVALID_MASTER_UNIT_ID &&
				unitMaster.link_del_unit_id_parts2 != m_WorkMasterUnitID[UNIT_ICON_PARTS_2])
			{
				// パーツ2のチェック.
				bLinkPartsOK = false;
				Debug.LogError("Parts Assign Error!");	// ログメッセージは制作担当者の間違いとして扱う.
			}
			if(unitMaster.link_del_unit_id_parts3 != MainMenuParam.INVALID_MASTER_UNIT_ID &&
				unitMaster.link_del_unit_id_parts3 != m_WorkMasterUnitID[UNIT_ICON_PARTS_3])
			{
				// パーツ3のチェック.
				bLinkPartsOK = false;
				Debug.LogError("Parts Assign Error!");	// ログメッセージは制作担当者の間違いとして扱う.
			}
			
			if(bLinkPartsOK == false)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_LINK, false, false);
				m_LinkOffExec = false;	// リンク割り当て解除.
				return;
			}
			
			if(unitMaster.link_del_unit_id_parts1 != MainMenuParam.INVALID_MASTER_UNIT_ID)
			{
				uniqueIDList.Add(m_WorkUnitParts[UNIT_ICON_PARTS_1-1].m_UnitStruct.unique_id);	// パーツはスロット位置で管理(自ユニットは固定).
			}
			if(unitMaster.link_del_unit_id_parts2 != MainMenuParam.INVALID_MASTER_UNIT_ID)
			{
				uniqueIDList.Add(m_WorkUnitParts[UNIT_ICON_PARTS_2-1].m_UnitStruct.unique_id);	// パーツはスロット位置で管理(自ユニットは固定).
			}
			if(unitMaster.link_del_unit_id_parts3 != MainMenuParam.INVALID_MASTER_UNIT_ID)
			{
				uniqueIDList.Add(m_WorkUnitParts[UNIT_ICON_PARTS_3-1].m_UnitStruct.unique_id);	// パーツはスロット位置で管理(自ユニットは固定).
			}
			if(uniqueIDList.m_BufferSize <= 0)
			{
				uniqueIDList.m_Buffer = new long[]{};
			}
			else
			{
				uniqueIDList.ToArray();
			}
			
			// リンク解除アクセス.
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_UnitLinkDelete(
				m_WorkUnitBase.m_UnitStruct.unique_id,
				uniqueIDList.m_Buffer,
				(MainMenuParam.m_BeginnerBoost != null) ? MainMenuParam.m_BeginnerBoost.fix_id : 0 );

			// The remove request carries only the base unique id and the part ids; the partner's
			// id is not sent.
			SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
			
			return;
		}
		// 解析が終了したか.
		if( ServerDataUtilSend.CheckPacketFinish( m_PacketUniqueID ) == false )
		{
			return;
		}
		
		//
		if( ChkRecvErrCode() )
		{
			// エラー
			return;
		}
		
		// 通信問題なし.
		if( ServerDataParam.m_RecvPacketUnitLink							!= null &&
			ServerDataParam.m_RecvPacketUnitLink.result						!= null )
		{
			Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketUnitLink.result.player;
			Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
		}
		else
		{
			Debug.LogError("Link Delete Result None!");
		}
		ServerDataParam.m_RecvPacketUnitLink = null;

		// After a removal the page itself is reloaded; no result sequence is opened.
		m_PacketUniqueID		= 0;
		m_LinkOffExec			= false;
		
		SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_EXEC);
		
		Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_LINK, false, false);
	}
	
	/// <summary>
	/// リンクボタンの更新
	/// </summary>
	private void ButtonSwitch()
	{
		// Chooses which link button is shown and lit from the link_info of both selected units.
		// Both zero lights Create, and both nonzero lights Remove. A mixed pair leaves labels and
		// buttons as they were.
		if(null != m_WorkUnitBase && null != m_WorkUnitLink)
		{
			// リンク先も素材ともに健全.
			if( m_WorkUnitBase.m_UnitStruct.link_info == 0 &&
				m_WorkUnitLink.m_UnitStruct.link_info == 0)
			{
				// The effect and glow animation fire only on a gray-to-yellow change, so repeated
				// calls with an unchanged state do not replay them.
				if(m_cBtnLinkCreateMsg.color == m_cColorGray)
				{
					Vector3 v3EffectPos = m_LinkerObject[LINKER_BUTTON_LINK_ON].transform.position;
					Singleton<EffectManager>.Instance.CreateEffect2D( ref v3EffectPos,
																		Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveM,
																		this.gameObject );
					UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BUTTON_LINK_ANIM], true);
					m_BtnLinkAnimation.Play();
				}
				
				m_cBtnLinkCreateMsg.color = m_cColorYellow;
				m_cBtnLinkDeleteMsg.color = m_cColorGray;
				
				UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BUTTON_LINK_ON], true);
				UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BUTTON_LINK_OFF], false);
			}
			else if(m_WorkUnitBase.m_UnitStruct.link_info != 0 &&
					m_WorkUnitLink.m_UnitStruct.link_info != 0)
			{
				if(m_cBtnLinkDeleteMsg.color == m_cColorGray)
				{
					Vector3 v3EffectPos = m_LinkerObject[LINKER_BUTTON_LINK_OFF].transform.position;
					Singleton<EffectManager>.Instance.CreateEffect2D( ref v3EffectPos,
																		Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveM,
																		this.gameObject );
					UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BUTTON_LINK_ANIM], true);
					m_BtnLinkAnimation.Play();
				}
				
				m_cBtnLinkCreateMsg.color = m_cColorGray;
				m_cBtnLinkDeleteMsg.color = m_cColorYellow;
				
				UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BUTTON_LINK_ON], false);
				UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BUTTON_LINK_OFF], true);
			}
		}
		else
		{
			// リンクボタンのアクティブラベルを処理.
			m_cBtnLinkCreateMsg.color = m_cColorGray;
			// With either slot empty, both labels go gray, the glow object is hidden and Create is
			// the visible button, so CheckButtonLinkStart ignores taps on it.
			m_cBtnLinkDeleteMsg.color = m_cColorGray;
			
			UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BUTTON_LINK_ANIM], false);
			UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BUTTON_LINK_ON], true);
			UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BUTTON_LINK_OFF], false);
		}
	}//private void ButtonSwitch() {

	/// <summary>
	/// ウィンドウナシの状況の更新を行う
	/// </summary>
	private bool UpdateWindowWideUse()
	{
		// 操作反映しない条件.
		if(Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_LINK_BASE) ||
			Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_LINK_UNIT))
		{
			// While the base or link confirmation dialog is open, returning false lets the window
			// handler read that dialog's result.
			return false;
		}
		
		//---------------------------------------------------.
		// ボタン操作.
		//---------------------------------------------------.
		Input2DManager pkInput = Input2DManager.Instance;
		// Sort and filter buttons react to a released tap when m_TouchObjectReleaseEqualTriger is
		// true.
		if(null != pkInput.m_TouchObjectRelease &&
			pkInput.m_TouchObjectReleaseEqualTriger == true)
		{
			//---------------------------------------------------.
			// リスト並べ替え.
			//---------------------------------------------------.
			if( pkInput.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_SORT] )
			{
				// The sort button lists these sort choices, marks the current one from the saved
				// link-unit sort type, sets m_IsDialog and opens the shared sort dialog. Update
				// applies the result later through m_ReqestSort.
				MainMenuParam.m_DialogSelectSortType = new MAINMENU_SORT_SEQ[]{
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
				MainMenuParam.m_DialogNowSortType = MainMenuUtil.GetSelectNowSortType(MainMenuParam.m_DialogSelectSortType, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeLinkUnit());
				MainMenuParam.m_IsDialog = true;
				Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SORT_UNIT_AREA);
				
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
				
				return true;
			}
			
			//---------------------------------------------------.
			// リスト絞込み決定.
			//---------------------------------------------------.
			for(int i = 0; i < m_FilterInfoList.Length; ++i)
			{
				// A filter button updates the filter icons, then re-sorts with the saved sort
				// type. An m_ObjNo of -1 uses the plain sort; any other value uses the filtering
				// sort.
				if(pkInput.m_TouchObjectRelease == m_FilterInfoList[i].m_Obj)
				{
					// 見た目を変更.
					MainMenuUtil.SwitchFilterIcon(m_FilterInfoList[i].m_ObjNo, ref m_FilterInfoList, false);
					
					// データを変更.
					if (m_FilterInfoList[i].m_ObjNo == -1)
					{
						m_SortListUnitSortType = SortTypeChange(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeLinkUnit());
					}
					else
					{
						m_SortListUnitSortType = SortTypeChangeFilter(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeLinkUnit());
					}

					SoundUtil.PlaySE( SEID.SE_MENU_OK );
					
					return true;
				}
			}
		}
		
		//---------------------------------------------------.
		// 持ちキャラ一覧からの処理.
		//---------------------------------------------------.
		if(pkInput.m_LongPressObject != null)
		{
			if(null == m_DraggablePanelChk || false == m_DraggablePanelChk.m_DraggablePanelMoved)
			{
				// ユニットパーツの場合の選択.
				int nSelectParts = ( -1 );

				// A long press on a slot icon opens a detail screen, but only while the list panel
				// is not being dragged. nSelectParts becomes the UNIT_ICON_* index of the pressed
				// slot, or stays -1.
				if(pkInput.m_LongPressObject == m_LinkUnitIconParts[ UNIT_ICON_BASE		].gameObject) nSelectParts = 0;
				if(pkInput.m_LongPressObject == m_LinkUnitIconParts[ UNIT_ICON_PARTS_1	].gameObject) nSelectParts = 1;
				if(pkInput.m_LongPressObject == m_LinkUnitIconParts[ UNIT_ICON_PARTS_2	].gameObject) nSelectParts = 2;
				if(pkInput.m_LongPressObject == m_LinkUnitIconParts[ UNIT_ICON_PARTS_3	].gameObject) nSelectParts = 3;
				if(pkInput.m_LongPressObject == m_LinkUnitIconParts[ UNIT_ICON_LINK		].gameObject) nSelectParts = 4;
				
				if(nSelectParts != -1)
				{
					ServerDataDefine.PacketStructUnit pkShowDetailStructUnit = null;
					switch(nSelectParts)
					{
					case 0: pkShowDetailStructUnit = (null != m_WorkUnitBase  ) ? m_WorkUnitBase.m_UnitStruct		 : null; break;
					case 1: pkShowDetailStructUnit = (null != m_WorkUnitParts[0]) ? m_WorkUnitParts[0].m_UnitStruct : null; break;
					case 2: pkShowDetailStructUnit = (null != m_WorkUnitParts[1]) ? m_WorkUnitParts[1].m_UnitStruct : null; break;
					case 3: pkShowDetailStructUnit = (null != m_WorkUnitParts[2]) ? m_WorkUnitParts[2].m_UnitStruct : null; break;
					case 4: pkShowDetailStructUnit = (null != m_WorkUnitLink  ) ? m_WorkUnitLink.m_UnitStruct		 : null; break;
					}
					
					// 情報の受渡.
					if(null != pkShowDetailStructUnit)
					{
						// Detail data is passed through static MainMenuParam fields. The link
						// fields come from the unit's partner, found by link_unique_id, or are
						// zeroed when there is no partner.
						MainMenuParam.m_CharaDetailCharaLevel		= pkShowDetailStructUnit.level;
						MainMenuParam.m_CharaDetailCharaID			= pkShowDetailStructUnit.id;
						MainMenuParam.m_CharaDetailCharaExp			= pkShowDetailStructUnit.exp;
						MainMenuParam.m_CharaDetailCharaAddPow		= pkShowDetailStructUnit.add_pow;
						MainMenuParam.m_CharaDetailCharaAddHP		= pkShowDetailStructUnit.add_hp;
						MainMenuParam.m_CharaDetailCharaLBSkillLV	= pkShowDetailStructUnit.limitbreak_lv;
						
						ServerDataDefine.PacketStructUnit pkLinkUnit = CharaLinkUtil.GetLinkUnit(pkShowDetailStructUnit.link_unique_id);
						if(null != pkLinkUnit)
						{
							MainMenuParam.m_CharaDetailCharaLinkTYPE		= pkLinkUnit.link_info;
							MainMenuParam.m_CharaDetailCharaLinkID			= pkLinkUnit.id;
							MainMenuParam.m_CharaDetailCharaLinkLv			= pkLinkUnit.level;
							MainMenuParam.m_CharaDetailCharaLinkAddPow		= pkLinkUnit.add_pow;
							MainMenuParam.m_CharaDetailCharaLinkAddHP		= pkLinkUnit.add_hp;
							
							// The link point comes from the shown unit when the partner's
							// link_info is 2, otherwise from the partner. DispUnitDetail uses the
							// same rule.
							if( pkLinkUnit.link_info == 2 )
							{
								MainMenuParam.m_CharaDetailCharaLinkPoint			= pkShowDetailStructUnit.link_point;
							}
							else
							{
								MainMenuParam.m_CharaDetailCharaLinkPoint			= pkLinkUnit.link_point;
							}
							
						}
						else
						{
							MainMenuParam.m_CharaDetailCharaLinkTYPE		= 0;
							MainMenuParam.m_CharaDetailCharaLinkID			= 0;
							MainMenuParam.m_CharaDetailCharaLinkLv			= 0;
							MainMenuParam.m_CharaDetailCharaLinkAddPow		= 0;
							MainMenuParam.m_CharaDetailCharaLinkAddHP		= 0;
							MainMenuParam.m_CharaDetailCharaLinkPoint		= 0;
						}
						
						// SEQ_PARTY_LINK is recorded as the detail screen's back target before the
						// switch request.
						MainMenuParam.m_CharaDetailBack					= MAINMENU_SEQ.SEQ_PARTY_LINK;
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);
						
						SoundUtil.PlaySE( SEID.SE_MENU_OK );
						
						return true;
					}
					
					// An empty part slot with a required master shows that master's details
					// through ShowDetailChara. In either case the long press on a part slot is
					// consumed.
					if(nSelectParts >= 1 && nSelectParts <= 3)
					{
						bool bDetailSee = ShowDetailChara(nSelectParts);
						if(bDetailSee == true)
						{
							SoundUtil.PlaySE( SEID.SE_MENU_OK );
						}
						
						return true;
					}
				}
			}
		}
		
		// タッチリリースの場合の選択.
		if(pkInput.m_LongPressObject == null)
		{
			// A plain tap on a slot icon makes it the active slot and refreshes the list overlays.
			// Tapping the slot that is already active does nothing, except on the link slot, where
			// it clears an unlinked link unit.
			if(null != pkInput.m_TouchObjectRelease &&
				pkInput.m_TouchObjectReleaseEqualTriger == true)
			{
				int nAccessParts = ( -1 );
				if(pkInput.m_TouchObjectRelease == m_LinkUnitIconParts[UNIT_ICON_BASE		].gameObject) nAccessParts = UNIT_ICON_BASE		;
				if(pkInput.m_TouchObjectRelease == m_LinkUnitIconParts[UNIT_ICON_PARTS_1	].gameObject) nAccessParts = UNIT_ICON_PARTS_1	;
				if(pkInput.m_TouchObjectRelease == m_LinkUnitIconParts[UNIT_ICON_PARTS_2	].gameObject) nAccessParts = UNIT_ICON_PARTS_2	;
				if(pkInput.m_TouchObjectRelease == m_LinkUnitIconParts[UNIT_ICON_PARTS_3	].gameObject) nAccessParts = UNIT_ICON_PARTS_3	;
				if(pkInput.m_TouchObjectRelease == m_LinkUnitIconParts[UNIT_ICON_LINK		].gameObject) nAccessParts = UNIT_ICON_LINK		;

				switch(nAccessParts)
				{
				case UNIT_ICON_BASE:
					// 選択を許可する条件.
					if(m_WorkUnitAccess != nAccessParts)
					{
						m_WorkUnitAccess = nAccessParts;
						
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
						
						WindowSwitch(WINDOW_UNIT_BASE);
						
						SetupHaveUnitIconAddParts();
						SetupBlendUnitIcon();
						SetupBlendUnitSelectArea();
						
						return true;
					}
					break;

				case UNIT_ICON_PARTS_1:
				case UNIT_ICON_PARTS_2:
				case UNIT_ICON_PARTS_3:
					// 選択を許可しない条件.
					if( m_WorkMasterUnitID[nAccessParts] == MainMenuParam.INVALID_MASTER_UNIT_ID )
					{
						// A part slot with no required master cannot be activated; the NG sound
						// plays and the tap is consumed.
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
						
						return true;
					}
					
					// 選択を許可する条件.
					if(m_WorkUnitAccess != nAccessParts)
					{
						m_WorkUnitAccess = nAccessParts;
						
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
						
						WindowSwitch(WINDOW_UNIT_PARTS);
						
						SetupHaveUnitIconAddParts();
						SetupBlendUnitIcon();
						SetupBlendUnitSelectArea();
						
						return true;
					}
					break;
					
				case UNIT_ICON_LINK:
					// 選択を許可する条件.
					if(m_WorkUnitAccess != nAccessParts)
					{
						m_WorkUnitAccess = nAccessParts;
						
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
						
						WindowSwitch(WINDOW_UNIT_LINK);
						
						SetupHaveUnitIconAddParts();
						SetupBlendUnitIcon();
						SetupBlendUnitSelectArea();
						
						return true;
					}
					
					// A second tap on the active link slot clears an unlinked link unit. The part
					// slots are then cleared and every view refreshed. A link unit with nonzero
					// link_info is kept.
					if(null != m_WorkUnitLink && m_WorkUnitLink.m_UnitStruct.link_info == 0)
					{
						// リンク先が有効な場合、リンク先を消去.
						m_WorkMasterUnitID[nAccessParts] = 0;
						m_WorkUnitLink = null;
						
						SoundUtil.PlaySE( SEID.SE_MENU_RET );
						
						// リンク素材の自動割り当て解除.
						SetupAutoPartsAssign(m_WorkUnitLink, false);

						// 持ち物の割り当て状況を再設定(ボタンの選択状況が変わるため).
						SetupHaveUnitIconAddParts();
						
						// リンク対象の見た目の情報を更新.
						SetupBlendUnitIcon();
						
						// ステータス情報を更新.
						SetupBlendStatus();
						
						// リンク情報を更新.
						SetupLinkWindow(m_WorkUnitLink, 0);
						
						// ボタンの状況.
						ButtonSwitch();
						
						return true;
					}
					break;
				}
			}
		}
		
		// 戻れる環境なら実行.
		if( MainMenuParam.m_IsDialog == false && BackToTitleCommon() )
		{
			// When BackToTitleCommon returns true, the input counts as consumed. This is tried
			// only while MainMenuParam.m_IsDialog is false.
			return true;
		}

		// Returning false lets Update run the handler for the current window.
		return false;
	}

	/// <summary>
	/// 割り当てエリアの選択をする.
	/// </summary>
	private void SelectAssignArea(int nAccessParts)
	{
		// Index outside 0 to 4 is logged and ignored.
		if(nAccessParts < 0 || nAccessParts >= UNIT_ICON_MAX)
		{
			Debug.LogError("Parts Assign Area Index Error!");
			return;
		}

		// The window changes only when the active slot changes; the refresh calls after this run
		// in every case.
		if(m_WorkUnitAccess != nAccessParts)
		{
			m_WorkUnitAccess = nAccessParts;
		
			switch(m_WorkUnitAccess)
			{
			case UNIT_ICON_BASE:	WindowSwitch(WINDOW_UNIT_BASE);		break;
			case UNIT_ICON_PARTS_1:	WindowSwitch(WINDOW_UNIT_PARTS);	break;
			case UNIT_ICON_PARTS_2:	WindowSwitch(WINDOW_UNIT_PARTS);	break;
			case UNIT_ICON_PARTS_3:	WindowSwitch(WINDOW_UNIT_PARTS);	break;
			case UNIT_ICON_LINK:	WindowSwitch(WINDOW_UNIT_LINK);		break;
			default:				Debug.LogError("Assign Area Index Error!");break;
			}
		}

		// 必要に応じて絞込み.
		if(m_SortListUnitSortType == 99)
		{
			// For sort type 99, the saved link-unit filter is copied into the MainMenuParam dialog
			// filter fields, and then the filter mask is reapplied.
			LocalSaveFilter LoadFilter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeLinkUnit();
			if(LoadFilter != null)
			{
				MainMenuParam.m_DialogFilterSelectElement = LoadFilter.m_FilterElements;
				MainMenuParam.m_DialogFilterSelectKind	  = LoadFilter.m_FilterKinds;
				MainMenuParam.m_DialogFilterSelectKindSub = LoadFilter.m_FilterKindsSub;
				MainMenuParam.m_DialogFilterSelectPriority= LoadFilter.m_FilterPriority;
			}
			SetUnitListFilterMask(m_SortListUnitSortType);
		}

		// 選択してる場所に何か持ってる場合の演出.
		SetupHaveUnitIconAddParts();
		
		// 情報の更新.
		SetupBlendUnitIcon();
		
		// 割り当て枠の操作を更新.
		SetupBlendUnitSelectArea();
		
		// ステータス情報の更新.
		SetupBlendStatus();
		
		// ボタンの状態変更.
		ButtonSwitch();
		
		// 更新の際のフェードタイミング指定.
		ResetFadeTiming();
	}

	/// <summary>
	/// リンク元の合成状況を制御
	/// </summary>
	private void UpdateWindowUnitBase()
	{
		// ダイアログ操作を反映.
		if(Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_LINK_BASE))
		{
			// Dialog mode. Once the base confirmation reports OK, the chosen record is matched
			// back to its list entry by reference and placed according to its link_info.
			if(null != MainMenuParam.m_DialogLinkBase && true == MainMenuParam.m_DialogLinkBaseOK)
			{
				int nUnitLinkPoint = 0;	// リンク親の情報があるリンク元から取得する必要があるため.
				
				// ダイアログで選択されたユニット情報を登録.
				for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
				{
					if(m_SortListUnit[i].m_UnitStruct != MainMenuParam.m_DialogLinkBase)
					{
						continue;
					}
					
					// リンク情報によって割り当て状態を変える.
					switch(m_SortListUnit[i].m_UnitStruct.link_info)
					{
					// Case 0 puts an unlinked unit in the base slot. If the link slot holds a unit
					// with nonzero link_info, that unit is cleared together with the link info
					// pages.
					case 0:	// リンクユニット.
						
						// リンク元に割り当て.
						m_WorkUnitBase = m_SortListUnit[i];
						
						if( null != m_WorkUnitBase.m_UnitMasterData )
						{
							m_WorkMasterUnitID[UNIT_ICON_BASE] = m_WorkUnitBase.m_UnitMasterData.fix_id;
						}
						
						
						// 反対側がリンク元の場合は、反対側の情報を削除.
						if(m_WorkUnitLink != null && m_WorkUnitLink.m_UnitStruct.link_info != 0)
						{
							m_WorkUnitLink = null;
							m_WorkMasterUnitID[UNIT_ICON_LINK] = MainMenuParam.INVALID_MASTER_UNIT_ID;
							// リンク点情報を破壊.
							SetupLinkWindow(null);
						}
						
						// 見た目処理.
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
						// Part requirements are then rebuilt from the unit in the link slot, or
						// cleared when that slot is empty, and focus moves on to the link slot.
						m_LinkUnitIconParts[UNIT_ICON_BASE	].SetAssignEffect();
						
						// リンク素材の解除.
						SetupAutoPartsAssign(m_WorkUnitLink, false);

						// リンク割り当てエリアに移動.
						SelectAssignArea(UNIT_ICON_LINK);
						
						break;
						
					// Case 1 puts the unit in the base slot and brings its partner along: the list
					// is searched for the entry whose unique_id equals the base's link_unique_id,
					// and that entry becomes the link unit. The base's link_point is kept for the
					// info pages, and parts come from its link_del_* master fields.
					case 1:	// リンク元の場合.
						
						// リンク元に割り当て.
						m_WorkUnitBase = m_SortListUnit[i];
						
						if( null != m_WorkUnitBase.m_UnitMasterData )
						{
							nUnitLinkPoint						= ( int )m_WorkUnitBase.m_UnitStruct.link_point;/*ここでリンク点をとっておく*/
							m_WorkMasterUnitID[UNIT_ICON_BASE]	= m_WorkUnitBase.m_UnitMasterData.fix_id;
						}
						
						// リンク先の割り当て.
						m_WorkUnitLink = null;
						// If no list entry matches, the link slot stays empty with an invalid
						// master id.
						m_WorkMasterUnitID[UNIT_ICON_LINK] = MainMenuParam.INVALID_MASTER_UNIT_ID;
						
						// リンク先を取得.
						for(int j = 0; j < m_SortListUnit.m_BufferSize; ++j)
						{
							if(m_SortListUnit[j].m_UnitStruct.unique_id ==
								m_WorkUnitBase.m_UnitStruct.link_unique_id)
							{
								// リンク先として設定.
								m_WorkUnitLink = m_SortListUnit[j];
								
								if( null != m_WorkUnitLink.m_UnitMasterData )
								{
									m_WorkMasterUnitID[UNIT_ICON_LINK] = m_WorkUnitLink.m_UnitMasterData.fix_id;
								}
								
								break;
							}
						}
						
						// 見た目処理.
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
						m_LinkUnitIconParts[UNIT_ICON_BASE	].SetAssignEffect();
						m_LinkUnitIconParts[UNIT_ICON_LINK	].SetAssignEffect();
						
						// リンク素材の自動割り当て
						SetupAutoPartsAssign(m_WorkUnitBase, false);
						
						// リンク情報.
						SetupLinkWindow(m_WorkUnitLink, nUnitLinkPoint);
						
						break;
						
					// Case 2 puts the unit in the link slot and makes its partner, found by
					// link_unique_id, the base. The link point is read from that partner. Parts
					// are derived from the partner's own link_info through SetupAutoPartsAssign.
					case 2:	// リンク先の場合.
						
						// リンク先に割り当て.
						m_WorkUnitLink = m_SortListUnit[i];
						
						if( null != m_WorkUnitLink.m_UnitMasterData )
						{
							m_WorkMasterUnitID[UNIT_ICON_LINK] = m_WorkUnitLink.m_UnitMasterData.fix_id;
						}
						
						// リンク元の割り当て.
						m_WorkUnitBase = null;
						m_WorkMasterUnitID[UNIT_ICON_BASE] = MainMenuParam.INVALID_MASTER_UNIT_ID;
						
						// リンク元を取得.
						for(int j = 0; j < m_SortListUnit.m_BufferSize; ++j)
						{
							if(m_SortListUnit[j].m_UnitStruct.unique_id ==
								m_WorkUnitLink.m_UnitStruct.link_unique_id)
							{
								// リンク元として設定.
								m_WorkUnitBase = m_SortListUnit[j];
								
								if( null != m_WorkUnitBase.m_UnitMasterData )
								{
									nUnitLinkPoint = ( int )m_WorkUnitBase.m_UnitStruct.link_point;	/*リンク点*/
									m_WorkMasterUnitID[UNIT_ICON_BASE] = m_WorkUnitBase.m_UnitMasterData.fix_id;
								}
								
								break;
							}
						}
						
						// 見た目処理.
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
						m_LinkUnitIconParts[UNIT_ICON_BASE	].SetAssignEffect();
						m_LinkUnitIconParts[UNIT_ICON_LINK	].SetAssignEffect();
						
						// リンク素材の自動割り当て
						SetupAutoPartsAssign(m_WorkUnitBase, false);
						
						// リンク情報.
						SetupLinkWindow(m_WorkUnitLink, nUnitLinkPoint);
						
						break;
					}
					
					// ユニットのダブり判定など必要.
					SetupHaveUnitIconAddParts();
					
					// 情報の更新.
					SetupBlendUnitIcon();
					
					// リンク対象の情報の更新.
					SetupBlendUnitSelectArea();
					
					// ステータス情報の更新.
					SetupBlendStatus();
					
					// ボタンの状態変更.
					ButtonSwitch();
					
					// Only the first entry that matches the dialog record is applied.
					break;
				}

				// 絞込み解除.
				if(MainMenuParam.m_FilterSelectElement == -1)
				{
					if(m_SortListUnitSortType == 99)
					{
						SetUnitListFilterMask(m_SortListUnitSortType);
					}
				}
				else
				{
					//NoFunc
				}

				// The dialog fields are cleared so the same result is not applied on a later
				// frame.
				MainMenuParam.m_DialogLinkBase		= null;
				MainMenuParam.m_DialogLinkBaseOK	= false;
				
				// 更新の際のフェードタイミング指定.
				ResetFadeTiming();
			}
			
			return;
		}

		// ダイアログを受け付けないならここから.
		
		//---------------------------------------------------.
		// リストからの制御.
		//---------------------------------------------------.
		if(null == m_DraggablePanelChk || false == m_DraggablePanelChk.m_DraggablePanelMoved)
		{
			// List mode. A long press on a list unit opens its detail screen, and a tap opens the
			// base confirmation dialog.
			DispUnitDetail();
			
			if(Input2DManager.Instance.m_LongPressObject == null &&
				Input2DManager.Instance.m_TouchObjectRelease != null &&
				Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
			{
				SortParamUnit structSortUnit = null;
				for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
				{
					structSortUnit = m_SortListUnit[i];
					if(null == structSortUnit || null == structSortUnit.m_UnitObject || null == structSortUnit.m_UnitStruct)
					{
						continue;
					}
					if(structSortUnit.m_UnitObject != Input2DManager.Instance.m_TouchObjectRelease)
					{
						continue;
					}
					
					// 選択できないユニットの判定.
					if(structSortUnit == m_WorkUnitBase ||	// 大元はリンク先にはできない.
						structSortUnit == m_WorkUnitLink ||	// リンク先はリンク元になれない.
						(structSortUnit.m_UnitMasterData.fix_id == m_WorkMasterUnitID[UNIT_ICON_LINK] &&
						 structSortUnit.m_UnitStruct.link_info == 0 &&
						 m_WorkUnitLink.m_UnitStruct.link_info == 0		// リンク先に設定されてないリンク親はリンク元にしない.
						))
					{
						// These picks are refused: the current base, the current link unit, and an
						// unlinked unit that shares the master of an unlinked link unit.
						// SetupHaveUnitIconAddParts marks the same set with SetObjectSelectNG, so
						// the two rules must change together.
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT_NG);
					}
					else
					{
						// ダイアログ表示内容のセット.
						MainMenuParam.m_DialogLinkBase		= structSortUnit.m_UnitStruct;
						// OK starts as false. The dialog sets m_DialogLinkBaseOK, and the dialog
						// branch at the top of this method applies the result on a later frame.
						MainMenuParam.m_DialogLinkBaseOK		= false;
						
						// ダイアログの表示を切り替え.
						Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_LINK_BASE);
						
						// ユニット選択音を操作.
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						
						break;
					}
				}
			}
		}
	}//private void UpdateWindowUnitBase() {

	/// <summary>
	/// リンクパーツの制御を行う
	/// </summary>
	private void UpdateWindowUnitMaterial()
	{
		// ダイアログを受け付けない.(ユニットの選択がなしとして確定している).
		// ※ダイアログがないためパス.
		
		//---------------------------------------------------.
		// リストからの制御.
		//---------------------------------------------------.
		if(null == m_DraggablePanelChk || false == m_DraggablePanelChk.m_DraggablePanelMoved)
		{
			// Parts mode has no confirmation dialog; a valid tap fills the active part slot at
			// once. m_WorkUnitAccess is expected to be 1, 2 or 3 here.
			DispUnitDetail();

			if(Input2DManager.Instance.m_LongPressObject == null &&
				Input2DManager.Instance.m_TouchObjectRelease != null &&
				Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
			{
				SortParamUnit structSortUnit = null;
				for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
				{
					structSortUnit = m_SortListUnit[i];
					if(null == structSortUnit || null == structSortUnit.m_UnitObject || null == structSortUnit.m_UnitStruct)
					{
						continue;
					}
					if(structSortUnit.m_UnitObject != Input2DManager.Instance.m_TouchObjectRelease)
					{
						continue;
					}
					
					// ユニットが決まっている,幸福度最大,パーティ入りの場合は比較はしない.
					if(	structSortUnit == m_WorkUnitBase ||			// 合成元は選択させない(itemのほうでしてる)
						structSortUnit == m_WorkUnitParts[0] ||		// すでに割り当ててあるパーツは選択させない.
						structSortUnit == m_WorkUnitParts[1] ||
						structSortUnit == m_WorkUnitParts[2] ||
						structSortUnit == m_WorkUnitLink			// リンク先に設定されているユニットは使用させない.
					)
					{
						// Units already in any slot, party members, favorites and units with
						// nonzero link_info are refused. This matches what
						// SetupHaveUnitIconAddParts marks in the parts window.
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
					}
					else if( structSortUnit.m_CharaPartyAssign ||		// ※要求仕様 パーティ
							structSortUnit.m_CharaFavorite				// ※要求仕様 お気に入り
					)
					{
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
					}
					else if (structSortUnit.m_UnitStruct.link_info != 0)
					{
						// リンク登録ユニットは使用させない.
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
					}
					else
					{
						// 決まっている場合は選択権がないので抜ける.
						uint unMaterialMasterUnit = m_WorkMasterUnitID[m_WorkUnitAccess];
						// A slot with a required master accepts only units whose id equals it; a
						// slot requiring master 120 rejects a unit with id 121.
						// UpdateWindowWideUse does not activate slots with an invalid master.
						if( unMaterialMasterUnit != MainMenuParam.INVALID_MASTER_UNIT_ID &&
							unMaterialMasterUnit != structSortUnit.m_UnitStruct.id)
						{
							SoundUtil.PlaySE(SEID.SE_MENU_NG);
							
							break;
						}
						
						bool bAssignOK = false;
						switch(m_WorkUnitAccess)
						{
						case UNIT_ICON_PARTS_1:
							m_WorkUnitParts[0] = structSortUnit;
							bAssignOK = true;
							break;

						case UNIT_ICON_PARTS_2:
							m_WorkUnitParts[1] = structSortUnit;
							bAssignOK = true;
							break;

						case UNIT_ICON_PARTS_3:
							m_WorkUnitParts[2] = structSortUnit;
							bAssignOK = true;
							break;
						}
						
						if(bAssignOK)
						{
							// ユニット選択音を操作.
							SoundUtil.PlaySE(SEID.SE_MENU_OK);
							// The tapped unit replaces whatever was in the slot. The replaced unit
							// loses its part mark when SetupHaveUnitIconAddParts recomputes the
							// overlays just below.
							m_LinkUnitIconParts[(int)m_WorkUnitAccess].SetAssignEffect();
							
							// ユニットのダブり判定など必要.
							SetupHaveUnitIconAddParts();
							
							// 情報の更新.
							SetupBlendUnitIcon();
							
							// リンク対象の情報の更新.
							SetupBlendUnitSelectArea();
							
							// ボタンの状態変更.
							ButtonSwitch();
						}
						
						break;
					}
				}
				
				// 更新の際のフェードタイミング指定.
				ResetFadeTiming();
			}
		}
	}

	/// <summary>
	/// ユニット対象を制御する
	/// </summary>
	private void UpdateWindowUnitLink()
	{
		// ダイアログ操作を反映.
		if(Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_LINK_UNIT))
		{
			// Dialog mode for the link slot, mirroring UpdateWindowUnitBase but starting from the
			// link side. Unlike the base window, the link info pages are refreshed after every
			// case, using the link point captured in that case (0 for an unlinked pick).
			if(null != MainMenuParam.m_DialogLinkUnit && true == MainMenuParam.m_DialogLinkUnitOK)
			{
				int nUnitLinkPoint = 0;	// リンク親の情報があるリンク元から取得する必要があるため.
				
				// ダイアログで選択されたユニット情報を登録.
				for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
				{
					if(m_SortListUnit[i].m_UnitStruct != MainMenuParam.m_DialogLinkUnit)
					{
						continue;
					}
					
					// リンク情報によって割り当て状態を変える.
					switch(m_SortListUnit[i].m_UnitStruct.link_info)
					{
					// Case 0 makes an unlinked unit the link unit. A base with nonzero link_info
					// is cleared, and focus goes to the base slot through SelectAssignArea. Parts
					// then come from this unit's link_unit_id_* master fields.
					case 0:	// リンクユニット.
						
						// リンク先に割り当て.
						m_WorkUnitLink = m_SortListUnit[i];

						if( null != m_WorkUnitLink.m_UnitMasterData )
						{
							m_WorkMasterUnitID[UNIT_ICON_LINK] = m_WorkUnitLink.m_UnitMasterData.fix_id;
						}
						
						// 反対側がリンク先の場合は、反対側の情報を削除.
						if(m_WorkUnitBase != null && m_WorkUnitBase.m_UnitStruct.link_info != 0)
						{
							m_WorkUnitBase = null;
							m_WorkMasterUnitID[UNIT_ICON_BASE] = MainMenuParam.INVALID_MASTER_UNIT_ID;
							// 合成解除の動作を挟む.
							SelectAssignArea(UNIT_ICON_BASE);
						}

						// 見た目処理.
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
						m_LinkUnitIconParts[UNIT_ICON_LINK	].SetAssignEffect();
						
						// リンク素材の解除.
						SetupAutoPartsAssign(m_WorkUnitLink, false);

						break;
						
					// A unit with link_info 1 chosen here still goes to the base slot and loads
					// its partner into the link slot, as in the base window.
					case 1:	// リンク元の場合.

						// リンク元に割り当て.
						m_WorkUnitBase = m_SortListUnit[i];
						
						if( null != m_WorkUnitBase.m_UnitMasterData )
						{
							nUnitLinkPoint						= ( int )m_WorkUnitBase.m_UnitStruct.link_point;/*ここでリンク点をとっておく*/
							m_WorkMasterUnitID[UNIT_ICON_BASE]	= m_WorkUnitBase.m_UnitMasterData.fix_id;
						}
						
						// リンク先の割り当て.
						m_WorkUnitLink = null;
						m_WorkMasterUnitID[UNIT_ICON_LINK] = MainMenuParam.INVALID_MASTER_UNIT_ID;
						
						// リンク先を取得.
						for(int j = 0; j < m_SortListUnit.m_BufferSize; ++j)
						{
							if(m_SortListUnit[j].m_UnitStruct.unique_id ==
								m_WorkUnitBase.m_UnitStruct.link_unique_id)
							{
								// リンク先として設定.
								m_WorkUnitLink = m_SortListUnit[j];
								
								if( null != m_WorkUnitLink.m_UnitMasterData )
								{
									m_WorkMasterUnitID[UNIT_ICON_LINK] = m_WorkUnitLink.m_UnitMasterData.fix_id;
								}
								
								break;
							}
						}

						// 見た目処理.
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
						m_LinkUnitIconParts[UNIT_ICON_BASE	].SetAssignEffect();
						m_LinkUnitIconParts[UNIT_ICON_LINK	].SetAssignEffect();
						
						// リンク素材の自動割り当て
						SetupAutoPartsAssign(m_WorkUnitBase, false);
						
						break;
						
					// A unit with link_info 2 goes to the link slot, and its partner goes to the
					// base slot.
					case 2:	// リンク先の場合.
						
						// リンク先に割り当て.
						m_WorkUnitLink = m_SortListUnit[i];
						
						if( null != m_WorkUnitLink.m_UnitMasterData )
						{
							m_WorkMasterUnitID[UNIT_ICON_LINK] = m_WorkUnitLink.m_UnitMasterData.fix_id;
						}
						
						// リンク元の割り当て.
						m_WorkUnitBase = null;
						m_WorkMasterUnitID[UNIT_ICON_BASE] = MainMenuParam.INVALID_MASTER_UNIT_ID;
						
						// リンク元を取得.
						for(int j = 0; j < m_SortListUnit.m_BufferSize; ++j)
						{
							if(m_SortListUnit[j].m_UnitStruct.unique_id ==
								m_WorkUnitLink.m_UnitStruct.link_unique_id)
							{
								// リンク元として設定.
								m_WorkUnitBase = m_SortListUnit[j];
								
								if( null != m_WorkUnitBase.m_UnitMasterData )
								{
									nUnitLinkPoint = ( int )m_WorkUnitBase.m_UnitStruct.link_point;	/*リンク点*/
									m_WorkMasterUnitID[UNIT_ICON_BASE] = m_WorkUnitBase.m_UnitMasterData.fix_id;
								}
								
								break;
							}
						}

						// 見た目処理.
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
						m_LinkUnitIconParts[UNIT_ICON_BASE	].SetAssignEffect();
						m_LinkUnitIconParts[UNIT_ICON_LINK	].SetAssignEffect();
						
						// リンク素材の自動割り当て
						SetupAutoPartsAssign(m_WorkUnitBase, false);
						
						break;
					}
					
					// ユニットのダブり判定など必要.
					SetupHaveUnitIconAddParts();
					
					// 情報の更新.
					SetupBlendUnitIcon();
					
					// リンク対象の情報の更新.
					SetupBlendUnitSelectArea();
					
					// ステータス情報の更新.
					SetupBlendStatus();
					
					// リンク情報の更新.
					SetupLinkWindow(m_WorkUnitLink, nUnitLinkPoint);
					
					// ボタンの状態変更.
					ButtonSwitch();

					break;
				}
				
				MainMenuParam.m_DialogLinkUnit		= null;
				MainMenuParam.m_DialogLinkUnitOK		= false;
				
				// 更新の際のフェードタイミング指定.
				ResetFadeTiming();
			}
			
			return;
		}
		
		// ダイアログを受け付けないならここから.
		
		//---------------------------------------------------.
		// リストからの制御.
		//---------------------------------------------------.
		if(null == m_DraggablePanelChk || false == m_DraggablePanelChk.m_DraggablePanelMoved)
		{
			// List mode for the link window. A long press opens details, and a tap opens the link
			// confirmation dialog.
			DispUnitDetail();
			
			if(Input2DManager.Instance.m_LongPressObject == null &&
				Input2DManager.Instance.m_TouchObjectRelease != null &&
				Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
			{
				SortParamUnit structSortUnit = null;
				for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
				{
					structSortUnit = m_SortListUnit[i];
					if(null == structSortUnit || null == structSortUnit.m_UnitObject || null == structSortUnit.m_UnitStruct)
					{
						continue;
					}
					if(structSortUnit.m_UnitObject != Input2DManager.Instance.m_TouchObjectRelease)
					{
						continue;
					}
					// マスターデータが無い場合は判定しない.
					if(null == structSortUnit.m_UnitMasterData)
					{
						continue;
					}
					
					// ユニットが決まっている、または手持ちをリンク先候補に出来ない場合は比較をしない.
					if(	structSortUnit == m_WorkUnitBase ||			// 合成元はリンク先になれない.
						structSortUnit == m_WorkUnitLink ||			// リンク先は自分自身の双方向リンクになれない.
						(structSortUnit.m_UnitMasterData.fix_id == m_WorkMasterUnitID[UNIT_ICON_BASE	] &&
						 structSortUnit.m_UnitStruct.link_info == 0	&&
						 m_WorkUnitBase.m_UnitStruct.link_info == 0) ||	// リンク元に設定されてないリンク先をリンク元にしない.
						// マスター側でリンク先に規定されていない、合成先に設定できないものは比較しない.
						(structSortUnit.m_UnitMasterData.link_enable != 2 &&
						 structSortUnit.m_UnitStruct.link_info == 0		) ||
						// リンク先はパーティ入りは不可.
						(structSortUnit.m_CharaPartyAssign &&
						 structSortUnit.m_UnitStruct.link_info == 0		)
					)
					{
						// These picks are refused: the current base or link unit, an unlinked unit
						// sharing the base's master while the base is unlinked, and any unlinked
						// unit whose master link_enable is not 2 or that is in a party. The
						// link-window branch of SetupHaveUnitIconAddParts repeats this test.
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT_NG);
					}
					else
					{
						// ダイアログ表示内容のセット.
						MainMenuParam.m_DialogLinkUnit		= structSortUnit.m_UnitStruct;
						// The dialog branch at the top of this method reads the confirmation
						// result.
						MainMenuParam.m_DialogLinkUnitOK	= false;
						
						// ダイアログの表示を切り替え.
						Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_LINK_UNIT);
						
						// ユニット選択音を操作.
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// エリアステータスの値を変更
	/// </summary>
	private void SetupBlendStatus()
	{
		// 共通 コインコスト.
		if(null != m_WorkUnitBase			&&
			null != m_WorkUnitBase.m_UnitStruct	&&
			null != m_WorkUnitLink			&&
			null != m_WorkUnitLink.m_UnitStruct)
		{
			// With both slots filled, the cost is the base master's link_money when both units are
			// unlinked, and its link_del_money when both are linked.
			if(m_WorkUnitBase.m_UnitStruct.link_info == 0 &&
				m_WorkUnitLink.m_UnitStruct.link_info == 0)
			{
				m_LinkMoney = m_WorkUnitBase.m_UnitMasterData.link_money;
			}
			else if(m_WorkUnitBase.m_UnitStruct.link_info != 0 &&
					m_WorkUnitLink.m_UnitStruct.link_info != 0)
			{
				m_LinkMoney = m_WorkUnitBase.m_UnitMasterData.link_del_money;
			}
			
			//--------------------------------------------------.
			// ビギナーブーストの効果.
			//--------------------------------------------------.
			// ビギナーブーストデータがある & 効果が違う場合.
			if ( ( MainMenuParam.m_BeginnerBoost != null ) && ( MainMenuParam.m_BeginnerBoost.boost_build_money != 100 ) )
			{	
				// 効果を適応させる.
				m_LinkMoney = MasterDataUtil.ConvertBeginnerBoostBuildMoney( ref MainMenuParam.m_BeginnerBoost, m_LinkMoney );
				
				// ビギナーブーストの表記.
				if ( null != m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] )
				{
					// 表記情報を初期化.
					m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].ClrText();

					// テキストを再構築する.
					m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].AddText( m_LinkMoney.ToString() );
					
					// メッセージを必要に応じてスイッチさせる.
					m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].MessageFixUpdate();
				}
			}
			else if ( null != m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] )
			{
				// 表記情報を初期化して、ビギナーブーストオブジェクトを不可視化する.
				m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].ClrText();
			}
			
			// お金.
			if(m_LinkMoney <= Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_money)
			{
				// The cost shown and checked is the boosted one whenever a beginner boost with a
				// build-money value other than 100 is active; the boost label repeats that value.
				// The money label is white when the player can afford the cost and red otherwise,
				// and the boost label is cleared when the cost is unaffordable.
				UnityUtil.SetUILabelColor(
					UnityUtil.GetChildNode(this.gameObject, "ValueMoney"),
					m_cColorWhite );
			}
			else
			{
				UnityUtil.SetUILabelColor(
					UnityUtil.GetChildNode(this.gameObject, "ValueMoney"),
					m_cColorRed );
	
				// ビギナーブーストの表記をクリアする.
				if ( null != m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] )
				{
					m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].ClrText();
				}
			}
			// The value label is written after the colours, and the colour test is repeated on
			// unchanged inputs.
			UnityUtil.SetUILabelValue(
				UnityUtil.GetChildNode(this.gameObject, "ValueMoney"),
				m_LinkMoney );
			
			if(m_LinkMoney <= Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_money)
			{
				UnityUtil.SetUILabelColor(
					UnityUtil.GetChildNode(this.gameObject, "ValueMoney"),
					m_cColorWhite );
			}
			else
			{
				UnityUtil.SetUILabelColor(
					UnityUtil.GetChildNode(this.gameObject, "ValueMoney"),
					m_cColorRed );
			}
		}
		else
		{
			// With either slot empty, the cost label shows dashes; m_LinkMoney keeps its last
			// value.
			UnityUtil.SetUILabelValue(
				UnityUtil.GetChildNode(this.gameObject, "ValueMoney"),
				"-----");
			UnityUtil.SetUILabelColor(
				UnityUtil.GetChildNode(this.gameObject, "ValueMoney"),
				m_cColorWhite );
				
			// ビギナーブーストの表記をクリアする.
			if ( null != m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] )
			{
				m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].ClrText();
			}
		}
	}
	
	/// <summary>
	/// 持ちキャラ一覧に反映を行う.
	/// </summary>
	private void SetupHaveUnitIconAddParts()
	{
		// Recomputes the overlays on each list icon (not selectable, used as part, in party) for
		// the window in m_WindowNow. It is called after selection changes and page layouts.
		// Entries whose icon has not been created are skipped.
		if(null == m_SortListUnit || m_SortListUnit.m_BufferSize <= 0)
		{
			return;
		}
		
		SortParamUnit structSortUnit = null;
		// ユニットアイコンに対する状況設定.
		switch(m_WindowNow)
		{
		case WINDOW_UNIT_BASE:	// ユニット選択者が選ばれていない場合.
			for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
			{
				structSortUnit = m_SortListUnit[i];
				if(null == structSortUnit || null == structSortUnit.m_UnitIconParts || null == structSortUnit.m_UnitMasterData)
				{
					continue;
				}
				
				//------------------
				// ニュートラル状態.
				//------------------
				if( structSortUnit == m_WorkUnitBase ||		// ユニットが決まっている場合は比較はしない.
					structSortUnit == m_WorkUnitLink ||		// リンク先に設定されているユニットは使用させない.
					(structSortUnit.m_UnitMasterData.fix_id == m_WorkMasterUnitID[UNIT_ICON_LINK	] &&
					 structSortUnit.m_UnitStruct.link_info == 0	&&
					 m_WorkUnitLink.m_UnitStruct.link_info == 0	) )	// リンク元に設定されてないリンク先をリンク元にしない.
				{
					// The base window's NG rule; UpdateWindowUnitBase refuses taps on the same
					// set.
					structSortUnit.m_UnitIconParts.SetObjectSelectNG();
				}
				else
				{
					structSortUnit.m_UnitIconParts.DelObjectSelectNG();
				}
				
				//------------------
				// パーツ素材状態.
				//------------------
				bool bObjectNone = false;
				// bObjectNone hides the party mark on a unit sitting in the base or link slot.
				if(structSortUnit == m_WorkUnitBase)							{ bObjectNone = true; }	// 割り当ての際に消滅.
				else
				if(structSortUnit == m_WorkUnitLink)							{ bObjectNone = true; }	// 割り当ての際に消滅.
				else
				{
				}
				
				if(structSortUnit == m_WorkUnitParts[0] ||
					structSortUnit == m_WorkUnitParts[1] ||
					structSortUnit == m_WorkUnitParts[2])
				{
					structSortUnit.m_UnitIconParts.SetObjectBlendParts();
				}
				else
				{
					structSortUnit.m_UnitIconParts.DelObjectBlendParts();
				}

				//------------------
				// パーティ入り状態.
				//------------------
				if(structSortUnit.m_CharaPartyAssign && false == bObjectNone)
				{
					structSortUnit.m_UnitIconParts.SetObjectPartyAssign();
				}
				else
				{
					structSortUnit.m_UnitIconParts.DelObjectPartyAssign();
				}
			}
			break;
		// ユニット選択者選ばれているが、ユニット素材が選ばれていない場合.
		case WINDOW_UNIT_PARTS:
			// ユニットマスターで判定する場合もあり.
			uint uniMasterUnitNo = m_WorkMasterUnitID[m_WorkUnitAccess];

			// In the parts window, only units whose id equals the active slot's required master
			// can be selectable; an invalid master leaves every id open.
			for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
			{
				structSortUnit = m_SortListUnit[i];
				if(null == structSortUnit ||null == structSortUnit.m_UnitStruct ||
					null == structSortUnit.m_UnitIconParts)
				{
					continue;
				}
				
				//------------------
				// ニュートラル状態.
				//------------------
				if(uniMasterUnitNo == MainMenuParam.INVALID_MASTER_UNIT_ID ||	// 未確定ならフリー状態.
					uniMasterUnitNo == structSortUnit.m_UnitStruct.id)	// 合致なら選択可能と出す.
				{
					// 条件外ふるい分け.
					if(
						structSortUnit.m_CharaPartyAssign ||			// パーティ入りは選択させない.
						structSortUnit == m_WorkUnitBase ||				// すでに割り当ててあるパーツは選択させない.
						structSortUnit == m_WorkUnitParts[0] ||
						structSortUnit == m_WorkUnitParts[1] ||
						structSortUnit == m_WorkUnitParts[2] ||
						structSortUnit == m_WorkUnitLink				// リンク先に設定されているユニットは使用させない.
					)
					{
						// The unit in the slot being edited keeps no NG mark, while units in other
						// slots, the base, the link unit and party members get one.
						bool bUpSelectOK = false;
						switch(m_WorkUnitAccess)
						{
						case UNIT_ICON_PARTS_1:if(structSortUnit == m_WorkUnitParts[0]) bUpSelectOK = true; break;
						case UNIT_ICON_PARTS_2:if(structSortUnit == m_WorkUnitParts[1]) bUpSelectOK = true; break;
						case UNIT_ICON_PARTS_3:if(structSortUnit == m_WorkUnitParts[2]) bUpSelectOK = true; break;
						}
						
						// パーツを剥がすのはOKとする.
						if(bUpSelectOK == false)
						{
							structSortUnit.m_UnitIconParts.SetObjectSelectNG();
						}
						else
						{
							structSortUnit.m_UnitIconParts.DelObjectSelectNG();
						}
					}
					else
					if( structSortUnit.m_CharaFavorite			// ※要求仕様
					)
					{
						structSortUnit.m_UnitIconParts.SetObjectSelectNG();
					}
					else
					if( structSortUnit.m_UnitStruct.link_info != 0)
					{
						// リンク登録ユニットは使用させない.
						structSortUnit.m_UnitIconParts.SetObjectSelectNG();
					}
					else
					{
						structSortUnit.m_UnitIconParts.DelObjectSelectNG();
					}
				}
				else
				{
					structSortUnit.m_UnitIconParts.SetObjectSelectNG();
				}
				
				//------------------
				// パーツ素材状態.
				//------------------
				bool bObjectNone = false;
				// Here bObjectNone also covers part units, so a unit used in any slot shows no
				// party mark.
				if(structSortUnit == m_WorkUnitBase)	// 合成する割り当てを行う.
				{
					bObjectNone = true;
					structSortUnit.m_UnitIconParts.DelObjectBlendParts();
				}
				else
				if(structSortUnit == m_WorkUnitParts[0] ||
					structSortUnit == m_WorkUnitParts[1] ||
					structSortUnit == m_WorkUnitParts[2])
				{
					bObjectNone = true;
					structSortUnit.m_UnitIconParts.SetObjectBlendParts();
				}
				else
				if(structSortUnit == m_WorkUnitLink)			// 選択中はタッチできない.
				{
					bObjectNone = true;
					structSortUnit.m_UnitIconParts.DelObjectBlendParts();
				}
				else
				{
					structSortUnit.m_UnitIconParts.DelObjectBlendParts();
				}
				
				//------------------
				// パーティ入り状態.
				//------------------
				if(structSortUnit.m_CharaPartyAssign && false == bObjectNone)
				{
					structSortUnit.m_UnitIconParts.SetObjectPartyAssign();
				}
				else
				{
					structSortUnit.m_UnitIconParts.DelObjectPartyAssign();
				}
			}
			break;
			
		// ユニット選択者選ばれているが、リンク素材が選ばれていない場合.
		case WINDOW_UNIT_LINK:
			for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
			{
				structSortUnit = m_SortListUnit[i];
				if(null == structSortUnit || null == structSortUnit.m_UnitIconParts || null == structSortUnit.m_UnitMasterData)
				{
					continue;
				}
				
				//------------------
				// ニュートラル状態.
				//------------------
				if(	structSortUnit == m_WorkUnitBase ||	// 合成元は廃止.
					structSortUnit == m_WorkUnitLink ||	// リンク先はリンク元になれない.
					(structSortUnit.m_UnitMasterData.fix_id == m_WorkMasterUnitID[UNIT_ICON_BASE	] &&
					 structSortUnit.m_UnitStruct.link_info == 0	&&
					 m_WorkUnitBase.m_UnitStruct.link_info == 0	) ||	// リンク元に設定されてないリンク先をリンク元にしない.
					(structSortUnit.m_UnitMasterData.link_enable != 2 &&	// マスター側でリンク先に規定されていない、合成先に設定できないものは比較しない.
					 structSortUnit.m_UnitStruct.link_info == 0		) ||
					(structSortUnit.m_CharaPartyAssign &&					// リンク先はパーティ入りは不可.
					 structSortUnit.m_UnitStruct.link_info == 0		)
				)
				{
					// Mirrors the refusal test in UpdateWindowUnitLink.
					structSortUnit.m_UnitIconParts.SetObjectSelectNG();
				}
				else
				{
					structSortUnit.m_UnitIconParts.DelObjectSelectNG();
				}
				
				//------------------
				// パーツ素材状態.
				//------------------
				bool bObjectNone = false;
				if(structSortUnit == m_WorkUnitBase)									{ bObjectNone = true; }	// 割り当ての際に消滅.
				else
				if(structSortUnit == m_WorkUnitLink)								{ bObjectNone = true; }	// 割り当ての際に消滅.
				else
				{
				}
				
				if(structSortUnit == m_WorkUnitParts[0] ||
					structSortUnit == m_WorkUnitParts[1] ||
					structSortUnit == m_WorkUnitParts[2])
				{
					structSortUnit.m_UnitIconParts.SetObjectBlendParts();
				}
				else
				{
					structSortUnit.m_UnitIconParts.DelObjectBlendParts();
				}
				
				//------------------
				// パーティ入り状態.
				//------------------
				if(structSortUnit.m_CharaPartyAssign && false == bObjectNone)
				{
					structSortUnit.m_UnitIconParts.SetObjectPartyAssign();
				}
				else
				{
					structSortUnit.m_UnitIconParts.DelObjectPartyAssign();
				}
			}
			break;
		}
		
		// 絞込み再設定.
		if(MainMenuParam.m_FilterSelectElement == -1)
		{
			// Overlay changes affect the select-NG test inside SetUnitListFilterMask, so the mask
			// is reapplied for sort type 99.
			if(m_SortListUnitSortType == 99)
			{
				SetUnitListFilterMask(m_SortListUnitSortType);
			}
		}
		else
		{
			//NoFunc
		}

		// 更新の際のフェードタイミング指定.
		ResetFadeTiming();
	}
	
	/// <summary>
	/// ウィンドウ切り替え.
	/// </summary>
	/// <param name="nWindowType"></param>
	private void WindowSwitch(int nWindowType)
	{
		// Sets the window, posts its hint text as the bottom message and reloads the saved
		// link-unit filter into MainMenuParam. It does not rebuild list overlays; callers follow
		// it with SetupHaveUnitIconAddParts where needed.
		m_WindowNow = nWindowType;
		
		switch(m_WindowNow)
		{
		case WINDOW_UNIT_BASE:	MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_LINK_SEL_BASE"));	break;
		case WINDOW_UNIT_PARTS:	MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_LINK_SEL_PARTS"));	break;
		case WINDOW_UNIT_LINK:	MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_LINK_SEL_LINK"));	break;
		}
		
		// 必要に応じて絞込み.
		LocalSaveFilter LoadFilter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeLinkUnit();
		if(LoadFilter != null)
		{
			MainMenuParam.m_DialogFilterSelectElement = LoadFilter.m_FilterElements;
			MainMenuParam.m_DialogFilterSelectKind	  = LoadFilter.m_FilterKinds;
			MainMenuParam.m_DialogFilterSelectKindSub = LoadFilter.m_FilterKindsSub;
			MainMenuParam.m_DialogFilterSelectPriority= LoadFilter.m_FilterPriority;
		}
		
		// ボタンの状態.
		ButtonSwitch();
	}

	/// <summary>
	/// ユニットパーティ情報.
	/// </summary>
	private void SetupHaveUnitParam()
	{
		if(null == m_SortListUnit)
		{
			return;
		}
		
		// 全ユニットをパーティ入り&レベルマックスでない状態にする.
		{
			// All flags are reset first, so units that left a party do not keep a stale flag.
			for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
			{
				if(null == m_SortListUnit[i])
				{
					continue;
				}
				m_SortListUnit[i].m_CharaPartyAssign		= false;
				m_SortListUnit[i].m_CharaLevelMax			= false;
				m_SortListUnit[i].m_CharaSkillMax			= false;
				m_SortListUnit[i].m_CharaPlusMaxPow			= false;
				m_SortListUnit[i].m_CharaPlusMaxHP			= false;
			}
		}
		
		for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
		{
			// キャラが見つからない場合も無いとは思うが一応.
			if(null == m_SortListUnit[i])
			{
				continue;
			}
			
			// パーティ入りの判定.
			long lCharaUniqueID = m_SortListUnit[i].m_UnitStruct.unique_id;
			bool bSortCharaUniqueMatch = false;
			// Party membership is a nested scan over every party and every slot, comparing
			// unique_id; its cost grows with the number of units times the number of party slots.
			for(int j = 0; j < Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length; ++j)
			{
				// パーティは後でもチェックされることはあるためここでのチェックは不要.
				if(null == Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[j])
				{
					continue;
				}
				
				// スロットの中身を見る.
				for(int k = 0; k < Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[j].Length; ++k)
				{
					if(null == Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[j][k] ||
						Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[j][k].unique_id != lCharaUniqueID)
					{
						continue;
					}
					
					// 合致していればパーティ入り.
					bSortCharaUniqueMatch = true;
					// The break leaves only the slot loop. The party loop keeps going, but the
					// flag is already set.
					break;
				}
			}
			
			m_SortListUnit[i].m_CharaPartyAssign = bSortCharaUniqueMatch;
		}

		for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
		{
			// レベルはパーティ編成時にも書かれるが、ここでも書いておく.
			if(null == m_SortListUnit[i] || null == m_SortListUnit[i].m_UnitMasterData || m_SortListUnit[i].m_UnitMasterData.level_max > m_SortListUnit[i].m_UnitStruct.level )
			{
				continue;
			}
			// A unit is at its level cap when level_max is not above its level; level_max 99 with
			// level 99 sets the flag. Units without master data stay false.
			m_SortListUnit[i].m_CharaLevelMax = true;
		}
	}//private void SetupHaveUnitParam() {

	/// <summary>
	/// リンク関連のユニットアイコンの見た目を決める.
	/// </summary>
	/// <param name="cPacketUnit"></param>
	private void SetupBlendPartsUnitIcon(MainMenuPartsCharaIcon cCharaIconParts, ServerDataDefine.PacketStructUnit cPacketUnit, uint unUnitID)
	{
		// Draws one slot icon. A unit record takes priority. Without one, a valid master id draws
		// that master's icon with no level or link marks, and an invalid id shows the empty state.
		if(null == cCharaIconParts)
		{
			return;
		}

		bool bSetupMasterData = false;
		
		// 参照情報がユニット情報ありの場.
		if(cPacketUnit != null)
		{
			// パーツにマスター情報がある場合は描画可能と判断して見た目を合わせる.
			MasterDataParamChara cMasterData = MasterDataUtil.GetCharaParamFromID(cPacketUnit.id);
			if(cMasterData != null)
			{
				// マスターデータを探し、あればアイコンを割り当てる.
				bSetupMasterData = true;
				{
					cCharaIconParts.SetObjectIconAlpha(cMasterData);
					
					// レベルと+値.
					uint unPlusValue = cPacketUnit.add_hp + cPacketUnit.add_pow;
					uint unCharaLevel = cPacketUnit.level;
					uint unLevelMax = ( uint )cMasterData.level_max;
					// The plus value is add_hp + add_pow, so 3 and 5 show 8, drawn next to the
					// level and level_max.
					cCharaIconParts.SetObjectLevelAndPlus(unCharaLevel, unLevelMax, unPlusValue);
					
					// リンク状態.
					if(cPacketUnit.link_info != 0)
					{
						cCharaIconParts.SetObjectLink(cPacketUnit, null);
					}
					else
					{
						cCharaIconParts.DelObjectLink();
					}
				}
			}
			else
			{
				// A record without master data falls through to the master-id path below.
				Debug.LogError("MasterData None! - " + cPacketUnit.id);
			}
		}
		
		// 情報に無い場合で無効値でなければここから.
		if(false == bSetupMasterData)
		{
			if(unUnitID != MainMenuParam.INVALID_MASTER_UNIT_ID)
			{
				MasterDataParamChara cMasterData = MasterDataUtil.GetCharaParamFromID(unUnitID);
				if(cMasterData != null)
				{
					cCharaIconParts.SetObjectIconAlpha(cMasterData);
					cCharaIconParts.DelObjectLevel();
					cCharaIconParts.DelObjectLink();
				}
				else
				{
					Debug.LogError("CharaMaster None! - " + unUnitID);
					cCharaIconParts.SetObjectIconAlpha(null);
					cCharaIconParts.DelObjectLevel();
					cCharaIconParts.DelObjectLink();
				}
			}
			else
			{
				cCharaIconParts.SetObjectIconAlpha(null);
				cCharaIconParts.DelObjectLevel();
				cCharaIconParts.DelObjectLink();
			}
		}
	}//private void SetupBlendPartsUnitIcon(MainMenuPartsCharaIcon cCharaIconParts, PacketStructUnit cPacketUnit, uint unUnitID) {
	
	/// <summary>
	/// リンクのユニットアイコンの見た目を変更する.
	/// </summary>
	private void SetupBlendUnitIcon()
	{
		// ユニット情報がない場合は送られるはずはない.
		ServerDataDefine.PacketStructUnit cBasePacketUnit	= (null != m_WorkUnitBase	) ? m_WorkUnitBase.m_UnitStruct	: null;
		// Each slot is drawn from its assigned record when there is one and from its required
		// master id otherwise, so an empty required part slot shows which unit it needs.
		ServerDataDefine.PacketStructUnit cPartsPacketUnit1	= (null != m_WorkUnitParts[0]) ? m_WorkUnitParts[0].m_UnitStruct	: null;
		ServerDataDefine.PacketStructUnit cPartsPacketUnit2	= (null != m_WorkUnitParts[1]) ? m_WorkUnitParts[1].m_UnitStruct	: null;
		ServerDataDefine.PacketStructUnit cPartsPacketUnit3	= (null != m_WorkUnitParts[2]) ? m_WorkUnitParts[2].m_UnitStruct	: null;
		ServerDataDefine.PacketStructUnit cLinkPacketUnit	= (null != m_WorkUnitLink	) ? m_WorkUnitLink.m_UnitStruct	: null;
		
		// 常時スロットリンク系情報の設定.
		SetupBlendPartsUnitIcon(m_LinkUnitIconParts[UNIT_ICON_BASE		], cBasePacketUnit	, m_WorkMasterUnitID[UNIT_ICON_BASE		]);
		SetupBlendPartsUnitIcon(m_LinkUnitIconParts[UNIT_ICON_PARTS_1	], cPartsPacketUnit1, m_WorkMasterUnitID[UNIT_ICON_PARTS_1	]);
		SetupBlendPartsUnitIcon(m_LinkUnitIconParts[UNIT_ICON_PARTS_2	], cPartsPacketUnit2, m_WorkMasterUnitID[UNIT_ICON_PARTS_2	]);
		SetupBlendPartsUnitIcon(m_LinkUnitIconParts[UNIT_ICON_PARTS_3	], cPartsPacketUnit3, m_WorkMasterUnitID[UNIT_ICON_PARTS_3	]);
		SetupBlendPartsUnitIcon(m_LinkUnitIconParts[UNIT_ICON_LINK		], cLinkPacketUnit	, m_WorkMasterUnitID[UNIT_ICON_LINK		]);
	}
	
	
	/// <summary>
	/// ユニットの明暗.
	/// </summary>
	private void SetupBlendUnitSelectArea()
	{
		// Highlights the active slot group in purple and marks the other slots with
		// SetObjectSelectArea. With base active the link slot is marked, with a part active base
		// and link are marked, and with link active the base is marked. The case values equal the
		// UNIT_ICON_* indexes.
		switch(m_WorkUnitAccess)
		{
		case 0:
			// ラベルの変更.
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode( this.gameObject, "MarkBase"		), ColorUtil.GetColor( APP_COLOR.LABEL_PURPLE ) );
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode( this.gameObject, "MarkMaterial"	), ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW ) );
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode( this.gameObject, "MarkLink"		), ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW ) );
			
			// 見た目の変更.
			m_LinkUnitIconParts[UNIT_ICON_BASE			].SetObjectSelectAreaPurple();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_1		].DelObjectSelectAreaPurple();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_2		].DelObjectSelectAreaPurple();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_3		].DelObjectSelectAreaPurple();
			m_LinkUnitIconParts[UNIT_ICON_LINK			].DelObjectSelectAreaPurple();
			
			// 選択範囲.
			m_LinkUnitIconParts[UNIT_ICON_BASE			].DelObjectSelectArea();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_1		].DelObjectSelectArea();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_2		].DelObjectSelectArea();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_3		].DelObjectSelectArea();
			m_LinkUnitIconParts[UNIT_ICON_LINK			].SetObjectSelectArea();
			
			break;
			
		case 1:
		case 2:
		case 3:
			// ラベルの変更.
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode( this.gameObject, "MarkBase"		), ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW ) );
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode( this.gameObject, "MarkMaterial"	), ColorUtil.GetColor( APP_COLOR.LABEL_PURPLE ) );
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode( this.gameObject, "MarkLink"		), ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW ) );
			
			// 見た目の変更.
			m_LinkUnitIconParts[UNIT_ICON_BASE			].DelObjectSelectAreaPurple();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_1		].SetObjectSelectAreaPurple();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_2		].SetObjectSelectAreaPurple();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_3		].SetObjectSelectAreaPurple();
			m_LinkUnitIconParts[UNIT_ICON_LINK			].DelObjectSelectAreaPurple();
			
			// 選択範囲.
			m_LinkUnitIconParts[UNIT_ICON_BASE			].SetObjectSelectArea();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_1		].DelObjectSelectArea();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_2		].DelObjectSelectArea();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_3		].DelObjectSelectArea();
			m_LinkUnitIconParts[UNIT_ICON_LINK			].SetObjectSelectArea();
			
			break;
			
		case 4:
			// ラベルの変更.
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode( this.gameObject, "MarkBase"		), ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW ) );
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode( this.gameObject, "MarkMaterial"	), ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW ) );
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode( this.gameObject, "MarkLink"		), ColorUtil.GetColor( APP_COLOR.LABEL_PURPLE ) );
			
			// 見た目の変更.
			m_LinkUnitIconParts[UNIT_ICON_BASE			].DelObjectSelectAreaPurple();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_1		].DelObjectSelectAreaPurple();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_2		].DelObjectSelectAreaPurple();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_3		].DelObjectSelectAreaPurple();
			m_LinkUnitIconParts[UNIT_ICON_LINK			].SetObjectSelectAreaPurple();
			
			// 選択範囲.
			m_LinkUnitIconParts[UNIT_ICON_BASE			].SetObjectSelectArea();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_1		].DelObjectSelectArea();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_2		].DelObjectSelectArea();
			m_LinkUnitIconParts[UNIT_ICON_PARTS_3		].DelObjectSelectArea();
			m_LinkUnitIconParts[UNIT_ICON_LINK			].DelObjectSelectArea();
			
			break;
		}
	}//private void SetupBlendUnitSelectArea() {
	
	/// <summary>
	/// ページ切り替わり処理.
	/// </summary>
	/// <param name="bActive">true ページ表示, false ページ破棄.</param>
	/// <param name="bBack">true 戻り, false 進み.</param>
	protected override void PageSwitchSetting( bool bActive, bool bBack )
	{
		// Leaving the page only runs the base class.
		base.PageSwitchSetting( bActive, bBack );
		
		if( bActive == false )
		{
			return;
		}
		
		MainMenuFixPlayerParam.CaptionRequest(
			MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_UNITS,
			GameTextUtil.GetText("CAPTION_SUB_MSG_UNIT_LINK") );

		//---------------------------------------------------.
		// 初期化.
		//---------------------------------------------------.
		m_PacketUniqueID	= 0;
		// Resetting m_nInfoNow makes the next ChangePageTabSwitch call without a tab tap select
		// the link bonus tab.
		m_nInfoNow			= INFO_RESET;

		// Any pending link request is dropped on every page entry.
		m_LinkOnExec		= false;
		m_LinkOffExec		= false;

		if( bBack == true )
		{
			//---------------------------------------------------.
			// 「戻る」指定.
			//---------------------------------------------------.
			// 割り当て状況の切り替え.
			WindowSwitch(m_WindowNow);
			
			// ページの状態.
			ChangePageTabSwitch();
			
			// ユニット選択トレース用のパーツを表示切替.
			if(null != m_IconPartsObjBaseUnit)
			{
				// リストの再読み込みを回避する(好ましくはないが).
				UnityUtil.SetObjectEnabledOnce(m_IconPartsObjBaseUnit, false);
				// On a back entry the work selection is kept. Markers are hidden, then shown again
				// only if they are still at local zero, the position PartsTraceUpdate gives them
				// under a list icon.
				if(m_IconPartsObjBaseUnit.transform.localPosition == Vector3.zero)
				{
					UnityUtil.SetObjectEnabledOnce(m_IconPartsObjBaseUnit, true);
				}
			}
			if(null != m_IconPartsObjLinkUnit)
			{
				// リストの再読み込みを回避する(好ましくはないが).
				UnityUtil.SetObjectEnabledOnce(m_IconPartsObjLinkUnit, false);
				if(m_IconPartsObjLinkUnit.transform.localPosition == Vector3.zero)
				{
					UnityUtil.SetObjectEnabledOnce(m_IconPartsObjLinkUnit, true);
				}
			}
			
			// 絞込み.
			MainMenuUtil.SwitchFilterIcon(MainMenuParam.m_FilterSelectElement, ref m_FilterInfoList, false);
			
			// パネルの初期位置を再設定(注意! この次にドラッグ操作をしたらスクロール位置が最上部に戻ります)
			UnityUtil.SetDraggablePanelAutoLockHeight(
				m_DraggablePanelObj,
				m_DraggableGlidObj,
				220f );
			
			// The back path returns here, so the list, sort order and selection from before stay
			// as they were.
			return;
		}
		else
		{
			// 絞込みの初期化.
			MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);
			
			//--------------------------------------------------.
			// ビギナーブースト.
			//--------------------------------------------------.
			// ビギナーブーストのデータがある & 効果が等倍でない場合.
			if ( ( MainMenuParam.m_BeginnerBoost != null ) && ( MainMenuParam.m_BeginnerBoost.boost_build_money != 100 ) )
			{
				// ビギナーブーストの表記.
				if ( null != m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL] )
				{
					// 表記情報を初期化.
					m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].ClrText();
					
					// 表記の更新.
					m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].AddText( string.Format( GameTextUtil.GetText("BEGINNER_BOOST_USE_COIN_LABEL"),
						MasterDataUtil.GetBeginnerBoostDrawBuildMoney( ref MainMenuParam.m_BeginnerBoost ) ) );
					
					// メッセージを必要に応じてスイッチさせる.
					m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].MessageFixUpdate();
				}
			}
			else if ( null != m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL] )
			{
				// 表記情報を初期化して、ビギナーブーストオブジェクトを不可視化する.
				m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].ClrText();
			}
			
			//---------------------------------------------------.
			// 「進む」指定.
			//---------------------------------------------------.

			//---------------------------------------------------.
			// リンク初期値ユニットの設定.
			//---------------------------------------------------.
			bool bSetupInitLink = true;
			
			// A forward entry starts at the base window.
			if(bSetupInitLink)
			{
				// 割り当て状況を最初の設定に戻す.
				WindowSwitch(WINDOW_UNIT_BASE);
			}
			
			// ユニット選択トレース用のパーツをワールド外の画面外に移動させておく(ポップアップ演出先行で先に隠す)
			m_IconPartsObjBaseUnit.transform.parent				= this.gameObject.transform;
			// Markers are parked off screen, and all work slots, master ids and the active slot
			// are reset before the list is rebuilt.
			m_IconPartsObjBaseUnit.transform.localPosition		= new Vector3(1000.0f, 0.0f, 0.0f);
			m_IconPartsObjLinkUnit.transform.parent			= this.gameObject.transform;
			m_IconPartsObjLinkUnit.transform.localPosition		= new Vector3(1000.0f, 0.0f, 0.0f);
			
			m_WorkMasterUnitID	= new uint[UNIT_ICON_MAX];
			m_WorkUnitBase		= null;
			m_WorkUnitParts		= new SortParamUnit[UNIT_PARTS_MAX];
			m_WorkUnitLink		= null;
			m_WorkUnitAccess	= 0;
		}
		
		
		//--------------------------------------------------.
		// リストユニットの再取得.
		//--------------------------------------------------.
		// 以前にとった情報を失くす.
		if(null != m_SortListUnit)
		{
			// Old icons are detached before destruction, and their references are cleared.
			for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
			{
				if(null != m_SortListUnit[i].m_UnitObject)
				{
					m_SortListUnit[i].m_UnitObject.transform.parent = null;
				}
				GameObject.DestroyObject(m_SortListUnit[i].m_UnitObject);
				m_SortListUnit[i].m_UnitObject = null;
			}
			m_SortListUnit.Clear();
		}

		// カウントされているお気に入り情報をロード
		TemplateList<long> sortEntryList = Singleton<LocalSaveManager>.Instance.LoadFuncAddFavoriteUnit();

		// 所有ユニットを読み込んで、一覧の素材にする.
		{
			m_SortListUnit.Clear();
			// Capacity matches the player's unit_list. Null records are skipped, so the list may
			// end up shorter.
			m_SortListUnit.Alloc(Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length);

			for(int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length; ++i)
			{
				ServerDataDefine.PacketStructUnit cLoopPacketUnit = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[i];
				if(null == cLoopPacketUnit)
				{
					continue;
				}
				
				//--------------------------------------------------.
				// 情報セット.
				//--------------------------------------------------.
				SortParamUnit sortPramUnit = new SortParamUnit();
				sortPramUnit.m_UnitStruct = cLoopPacketUnit;
				sortPramUnit.m_UnitObject = null;
				sortPramUnit.m_UnitIconParts = null;
				sortPramUnit.m_CharaPartyAssign = false;
				sortPramUnit.m_CharaLevelMax = false;
				
				// お気に入り判定.
				if(sortEntryList != null && sortEntryList.ChkInside(new Comparison<long>(TemplateListSort.ChkInsideLong), sortPramUnit.m_UnitStruct.unique_id))
				{
					// A unit is a favorite when its unique_id is in the saved favorite list.
					sortPramUnit.m_CharaFavorite = true;
				}
				else
				{
					sortPramUnit.m_CharaFavorite = false;
				}
				
				//--------------------------------------------------.
				// リスト登録.
				//--------------------------------------------------.
				m_SortListUnit.Add(sortPramUnit);
			}
			
			// マスターデータ取得.
			for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
			{
				if(null == m_SortListUnit[i]) continue;
				if(null == m_SortListUnit[i].m_UnitStruct) continue;
				
				//--------------------------------------------------.
				// マスターデータ取得して追加.
				//--------------------------------------------------.
				m_SortListUnit[i].m_UnitMasterData = MasterDataUtil.GetCharaParamFromID(m_SortListUnit[i].m_UnitStruct.id);
				// Missing master data is logged but the entry stays in the list; several handlers
				// skip entries with no master data.
				if(m_SortListUnit[i].m_UnitMasterData == null)
				{
					// 見つからない.
					Debug.LogError("MasterData None! - " + m_SortListUnit[i].m_UnitStruct.id);
				}
			}
			
			SetupHaveUnitParam();
			
			
			// The page count uses the full unit_list length at 100 units per page.
			// SetupCurrentListUnit recomputes it from the list it lays out.
			m_ListUnitNum = MainMenuUtil.GetListPageMaxNo( Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length, 100, ref m_ObjPrev, ref m_ObjNext );
			
			// リンク対象の選び方.
			SelectAssignArea(UNIT_ICON_BASE);
			
			// 並び替えの処理.
			bool bSetupSortUnit = true;
			// Loads the saved filter and sort type. SortTypeChange sorts the list, lays out page 0
			// and saves the sort and filter back.
			if(bSetupSortUnit == true)
			{
				// 必要に応じて絞込み.
				LocalSaveFilter LoadFilter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeLinkUnit();
				if(LoadFilter != null)
				{
					MainMenuParam.m_DialogFilterSelectElement = LoadFilter.m_FilterElements;
					MainMenuParam.m_DialogFilterSelectKind	  = LoadFilter.m_FilterKinds;
					MainMenuParam.m_DialogFilterSelectKindSub = LoadFilter.m_FilterKindsSub;
					MainMenuParam.m_DialogFilterSelectPriority= LoadFilter.m_FilterPriority;
				}
				
				// 初期並び替え状態は共通データから持ってきます.
				m_SortListUnitSortType = SortTypeChange(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeLinkUnit());
			}
			
			// 初期合成では素材を取り除いておく.
			SetupAutoPartsAssign(null, false);
			
			// 初期リンク点関連.
			SetupLinkWindow(null);
			
			// ページの初期化.
			ChangePageTabSwitch();
			
			// 持ちユニット.
			uint uniHaveUnitMax     = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;
			
			// The count compares the list size with total_unit. When the list is larger, the count
			// is wrapped in NGUI colour markup to show in red. SetupAutoPartsAssign above already
			// wrote this label, and since no parts are required at that point both writes give the
			// same number.
			m_UnitTotal             = ( uint )m_SortListUnit.m_BufferSize;

			if(uniHaveUnitMax >= m_UnitTotal)	// 上限内.
			{
				UnityUtil.SetUILabelValue(
					UnityUtil.GetChildNode(this.gameObject, "NumMsg"),
					string.Format( GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, uniHaveUnitMax ));
			}
			else	// 上限超え(リンク素材だけ表示の状況だとこうなることが・・・このページに限定したことではない.
			{
				UnityUtil.SetUILabelValue(
					UnityUtil.GetChildNode(this.gameObject, "NumMsg"),
					string.Format( GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]"+m_UnitTotal+"[-]", uniHaveUnitMax ));
			}
		}
		
		// それぞれの状態を再度とる.
		UnityUtil.SetObjectEnabledOnce(m_IconPartsObjBaseUnit, false);
		// Markers stay hidden until PartsTraceUpdate attaches them to a selected unit.
		UnityUtil.SetObjectEnabledOnce(m_IconPartsObjLinkUnit, false);
	}
	
	
	/// <summary>
	/// リストのグリット情報を更新する
	/// </summary>
	public void GlidRefresh()
	{
		// Asks the grid to reposition, resets the panel, then locks the panel height to the grid
		// with 220 as the height argument.
		UIGrid pkGrid = m_DraggableGlidObj.GetComponent<UIGrid>();
		
		if ((bool)pkGrid)
		{
			pkGrid.repositionNow = true;
		}
		
		UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);
		UnityUtil.SetDraggablePanelAutoLockHeight(
			m_DraggablePanelObj,
			m_DraggableGlidObj,
			220f );
	}

	/// <summary>
	/// パーティー一覧の絞込み.
	/// </summary>
	/// <param name="nSortType"></param>
	/// <returns></returns>
	private int SortTypeChangeFilter(int nSortType)
	{
		// 並び替えによって絞り込み.
		TemplateList<SortParamUnit> TemplateSortParamUnitFilter	  = new TemplateList<SortParamUnit>();
		TemplateList<SortParamUnit> TemplateSortParamUnitNotAdopt = new TemplateList<SortParamUnit>();
		TemplateList<SortParamUnit> TemplateSortParamUnitNew	  = new TemplateList<SortParamUnit>();

		MainMenuParam.m_SortTypeCommon = 0;

		// Maps the saved sort choice to the common sort code read by MainMenuListSort, using the
		// same table as SortTypeChange: 99 gives 1, 0 gives 6, 5 gives 7, and unknown values give
		// 6.
		int _nSortType = 0;
		switch (nSortType)
		{
		case 99:	// 絞込み.
			_nSortType = 1;
			break;
		case 0:		// 属性.
			_nSortType = 6;
			break;
		case 1:		// 種族.
			_nSortType = 9;
			break;
		case 2:		// 攻撃.
			_nSortType = 2;
			break;
		case 3:		// HP.
			_nSortType = 5;
			break;
		case 4:		// プラス.
			_nSortType = 10;
			break;
		case 5:		// ID.
			_nSortType = 7;
			break;
		case 6:		// 入手順.
			_nSortType = 8;
			break;
		case 7:		// お気に入り.
			_nSortType = 3;
			break;
		case 8:		// レベル.
			_nSortType = 16;
			break;
		case 9:		// レア.
			_nSortType = 17;
			break;

		default:
			_nSortType = 6;
			break;
		}

		MainMenuParam.m_SortTypeCommon = _nSortType;

		// The first pass sorts with the filter-aware key. The list is then split: units passing
		// CheckSimpleFilterTarget go to the adopted list and to m_UnitFilterList, and the rest go
		// to the not-adopted list.
		m_SortListUnit.Sort(SortExec, SortCreateID_Simple_Filter);

		m_UnitFilterList.Release();

		for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
		{
			if(MainMenuListSort.CheckSimpleFilterTarget(m_SortListUnit[i].m_UnitMasterData ,Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeLinkUnit(), false))
			{
				TemplateSortParamUnitFilter.Add(m_SortListUnit[i]);
				m_UnitFilterList.Add(m_SortListUnit[i]);

			}
			else
			{
				TemplateSortParamUnitNotAdopt.Add(m_SortListUnit[i]);
			}
		}

		// Each group is re-sorted with the normal key and the groups are joined, not-adopted
		// first, adopted second; the result replaces m_SortListUnit. With 10 units of which 3
		// pass, entries 0 to 6 are the failing ones and 7 to 9 the passing ones.
		if (TemplateSortParamUnitNotAdopt != null)
		{
			//不採用
			TemplateSortParamUnitNotAdopt.Sort(SortExec, SortCreateIDUnit);
			for (int i = 0; i < TemplateSortParamUnitNotAdopt.m_BufferSize; i++)
			{
				TemplateSortParamUnitNew.Add(TemplateSortParamUnitNotAdopt[i]);
			}

			TemplateSortParamUnitNotAdopt.Release();
		}

		if (TemplateSortParamUnitFilter != null)
		{
			//採用
			TemplateSortParamUnitFilter.Sort(SortExec, SortCreateIDUnit);
			for (int i = 0; i < TemplateSortParamUnitFilter.m_BufferSize; i++)
			{
				TemplateSortParamUnitNew.Add(TemplateSortParamUnitFilter[i]);
			}

			TemplateSortParamUnitFilter.Release();
		}

		m_SortListUnit = TemplateSortParamUnitNew;
		
		// Layout restarts at page 0 in filtered mode.
		SetupCurrentListUnit(0, true);

		// 更新の際のフェードタイミング指定.
		ResetFadeTiming();

		// Returns the input unchanged; callers store it as the current sort type.
		return nSortType;
	
	}

	/// <summary>
	/// パーティー一覧の並び替え.
	/// </summary>
	/// <param name="nSortType"></param>
	/// <returns></returns>
	private int SortTypeChange(int nSortType)
	{
		// 絞込み共通 クリア
		MainMenuParam.m_SortTypeCommon = 0;

		int _nSortType = 0;
		string _sDebugSortType = string.Empty;
		// Same mapping table as SortTypeChangeFilter; change both together.
		switch (nSortType)
		{
		case 99:
			_nSortType = 1;
			_sDebugSortType = "SORT_TYPE_FILTER";
			break;
		case 0:
			_nSortType = 6;
			_sDebugSortType = "SORT_TYPE_ELEMENT";
			break;
		case 1:
			_nSortType = 9;
			_sDebugSortType = "SORT_TYPE_KIND";
			break;
		case 2:
			_nSortType = 2;
			_sDebugSortType = "SORT_TYPE_ATK";
			break;
		case 3:
			_nSortType = 5;
			_sDebugSortType = "SORT_TYPE_HP";
			break;
		case 4:
			_nSortType = 10;
			_sDebugSortType = "SORT_TYPE_PLUS";
			break;
		case 5:
			_nSortType = 7;
			_sDebugSortType = "SORT_TYPE_ID";
			break;
		case 6:
			_nSortType = 8;
			_sDebugSortType = "SORT_TYPE_GET";
			break;
		case 7:
			_nSortType = 3;
			_sDebugSortType = "SORT_TYPE_FAVORITE";
			break;
		case 8:
			_nSortType = 16;
			_sDebugSortType = "SORT_TYPE_LEVEL";
			break;
		case 9:
			_nSortType = 17;
			_sDebugSortType = "SORT_TYPE_RARE";
			break;

		default:
			_nSortType = 6;
			_sDebugSortType = "SORT_TYPE_ELEMENT";
			break;
		}
		
		MainMenuParam.m_SortTypeCommon = _nSortType;

		// The loop body runs once: sort by the normal key, then clear the sort request flag that
		// Update reads.
		while (true)
		{
			m_SortListUnit.Sort(SortExec, SortCreateIDUnit);
			MainMenuParam.m_ReqestSort = false;
			break;
		}
		
		// ソートラベルを更新
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_LinkerObject[ LINKER_BUTTON_SORT ], "ListSortLabel"), GameTextUtil.GetText("SORT_TITLE"));

		// Lays out page 0 unfiltered, applies the filter masks for this sort type and resets the
		// filter icons.
		SetupCurrentListUnit(0, false);
		
		// それぞれの状態を再度とる.
		SetUnitListFilterMask(nSortType);

		// 絞込みアイコンの初期化.
		MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);
		
		// 並べ替えを共通情報にセーブ.
		Singleton<LocalSaveManager>.Instance.SaveFuncSortTypeLinkUnit( nSortType );

		// フィルタをセーブ.
		LocalSaveFilter SaveInfo = new LocalSaveFilter();
		// The sort type and the current MainMenuParam filter fields are saved; WindowSwitch and
		// PageSwitchSetting load them again later.
		SaveInfo.m_FilterElements = MainMenuParam.m_DialogFilterSelectElement;
		SaveInfo.m_FilterKinds    = MainMenuParam.m_DialogFilterSelectKind;
		SaveInfo.m_FilterKindsSub = MainMenuParam.m_DialogFilterSelectKindSub;
		SaveInfo.m_FilterPriority = MainMenuParam.m_DialogFilterSelectPriority;
		Singleton<LocalSaveManager>.Instance.SaveFuncFilterTypeLinkUnit(SaveInfo);

		// 更新の際のフェードタイミング指定.
		ResetFadeTiming();
		
		return nSortType;
	}

	/// <summary>
	/// ソート値の算出.
	/// </summary>
	/// <param name="cUnitA"></param>
	public static void SortCreateIDUnit( SortParamUnit cUnitA )
	{
		// Key for the normal sort, from MainMenuListSort, built from the record, the master data
		// and the favorite and party flags.
		cUnitA.m_SortNum = MainMenuListSort.SortUnitNum( cUnitA.m_UnitStruct, null, cUnitA.m_UnitMasterData, cUnitA.m_CharaFavorite, true, cUnitA.m_CharaPartyAssign );
	}

	public static void SortCreateID_Simple_Filter (SortParamUnit cUnitA)
	{
		// Key for the filter-aware sort, which also reads the saved link-unit sort type.
		cUnitA.m_SortNum = MainMenuListSort.SortCreateID_Simple_Filter(cUnitA.m_UnitStruct, cUnitA.m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeLinkUnit(), false);
	}
	
	/// <summary>
	/// ソート演算.
	/// </summary>
	/// <param name="cUnitA"></param>
	/// <param name="cUnitB"></param>
	/// <returns></returns>
	public static int SortExec( SortParamUnit cUnitA, SortParamUnit cUnitB )
	{
		// Descending by m_SortNum: A with 5 and B with 3 returns -1, so A comes first.
		if( cUnitA.m_SortNum < cUnitB.m_SortNum )
		{
			return ( 1 );
		}
		else if( cUnitA.m_SortNum > cUnitB.m_SortNum )
		{
			return ( -1 );
		}

		return ( 0 );
	}
	
	/// <summary>
	/// リスト切り替え
	/// </summary>
	private void ChangeListUnit()
	{
		Input2DManager pkInput = Input2DManager.Instance;
		// Handles taps on the previous and next page buttons. With one page or fewer, the NG sound
		// plays. If m_FilterSelectElement is -1 the page is laid out unfiltered; otherwise it is
		// laid out filtered.
		if(null != pkInput && null != pkInput.m_TouchObjectRelease && pkInput.m_TouchObjectReleaseEqualTriger == true)
		{
			int nListSwitch = 0;
			if(pkInput.m_TouchObjectRelease == m_LinkerObject[ LINKER_LISTUNIT_PREV ])	{ nListSwitch = -1; 	}
			if(pkInput.m_TouchObjectRelease == m_LinkerObject[ LINKER_LISTUNIT_NEXT ])	{ nListSwitch =  1; 	}
			if(nListSwitch != 0)
			{
				// ページ数が1の場合は，切り替えできないです！.
				if(m_ListUnitNum <= 1)
				{
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					
					return;
				}

				// 表示リストの変更.
				//すで絞込みされていれば絞込みをし絞込みがされていなければ絞込みをしない.
				if (MainMenuParam.m_FilterSelectElement == -1)
				{
					SetupCurrentListUnit(m_ListUnitCurrent + nListSwitch,false);
				}
				else
				{
					SetupCurrentListUnit(m_ListUnitCurrent + nListSwitch,true);
				}
				
				// 再取得.
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				
				// 更新の際のフェードタイミング指定.
				ResetFadeTiming();
			}
		}
	}
	
	/// <summary>
	/// ユニットリスト表示の変更
	/// </summary>
	/// <param name="nListUnitNum"></param>
	/// <param name="bFilter"></param>
	private void SetupCurrentListUnit(int nListUnitNum,bool bFilter)
	{
		// Lays out one page of up to 100 entries. The count comes from the filtered list in filter
		// mode and from the full list otherwise. The page index wraps at both ends: with 3 pages,
		// asking for page 3 gives 0 and asking for -1 gives 2.
		int nUnitNum = m_SortListUnit.m_BufferSize;
		if (bFilter)
		{
			nUnitNum = m_UnitFilterList.m_BufferSize;
		}

		// リストユニットの値は内部で補正される.
		m_ListUnitNum = MainMenuUtil.GetListPageMaxNo( nUnitNum , 100, ref m_ObjPrev, ref m_ObjNext );
		if(nListUnitNum >= m_ListUnitNum)
		{
			// 折り返しの対処.
			nListUnitNum = 0;
		}
		else
		if(nListUnitNum < 0)
		{
			// 折り返しの対処.
			nListUnitNum = m_ListUnitNum - 1;
		}
		m_ListUnitCurrent = nListUnitNum;
		
		// The page label shows a 1-based page number over the page count.
		UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE], string.Format(GameTextUtil.GetText("PAGE_NUM_RATE"), m_ListUnitCurrent + 1, m_ListUnitNum));

		
		for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
		{
			// Every existing icon is detached first, so only the icons reattached below end up in
			// the grid.
			if(null == m_SortListUnit[i].m_UnitObject)
			{
				continue;
			}
			
			// 現状全データの親を切る.
			m_SortListUnit[i].m_UnitObject.transform.parent = null;
		}

		// データを展開する.
		//---------------------------------.
		// 要素数.
		int nListCurrentNum = (m_ListUnitCurrent + 0) * 100;
		// Unfiltered with 250 units on page 1, nListCurrentNum is 100 and nListBackIndex is 50,
		// and nUnitIndex runs from 249 down to 0 alongside i, so entries 50 to 149 are shown. Page
		// 0 shows 150 to 249, and page 2 shows 0 to 49.
		int nListBackIndex =  nUnitNum - (m_ListUnitCurrent + 1) * 100;
		if(nListBackIndex < 0)	nListBackIndex = 0;

		// 要素.
		int nUnitIndex = nUnitNum;
		//---------------------------------.
		bool bFilterAdopt;

		for(int i = m_SortListUnit.m_BufferSize - 1; i >= 0; --i)
		{
			bFilterAdopt = false;

			if (bFilter)
			{
				// In filter mode an entry is shown only if some filtered entry has the same master
				// fix_id. nUnitIndex starts from the filtered count and still steps down once for
				// every entry of the full list.
				for (int j = m_UnitFilterList.m_BufferSize - 1; j >= 0; j--)
				{
					if(m_SortListUnit[i].m_UnitMasterData.fix_id == m_UnitFilterList[j].m_UnitMasterData.fix_id)
					{
						bFilterAdopt = true;
						break;
					}
				}

				nUnitIndex--;

			}
			else
			{
				nUnitIndex--;

				bFilterAdopt = true;

			}
			
			// 情報の個数を判断して表示をスイッチ.
			if( nUnitIndex				>= nListBackIndex				&&
				nUnitIndex				<  nUnitNum - nListCurrentNum	&&
				bFilterAdopt == true)	// 範囲内.
			{
				// Icons are created on first display and reused afterwards, reattached to the grid
				// at scale one and local zero.
				if(null == m_SortListUnit[i].m_UnitObject)
				{
					// パーツの存在を確認しておく.
					CreateListObjElem(i);
				}
				else
				{
					//収拾する.
					m_SortListUnit[i].m_UnitObject.transform.parent = m_DraggableGlidObj.transform;
					m_SortListUnit[i].m_UnitObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					m_SortListUnit[i].m_UnitObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				}
				// Per-unit parts are refreshed for every shown entry. Hidden entries are only
				// disabled, not destroyed.
				MainMenuListSort.AddPartsToUnitIcon( m_SortListUnit [ i ].m_UnitIconParts, m_SortListUnit [ i ].m_UnitStruct, null, m_SortListUnit [ i ].m_UnitMasterData );
				UnityUtil.SetObjectEnabled(m_SortListUnit[i].m_UnitObject, true);
			}
			else
			{
				// 範囲外は非表示.
				UnityUtil.SetObjectEnabled(m_SortListUnit[i].m_UnitObject, false);
			}
		}
		
		// ユニットリストへ割り当て中の方演出のみ更新.
		SetupHaveUnitIconAddParts();
		
		// グリッドを再配置する.
		GlidRefresh();
	}//private void SetupCurrentListUnit(int nListUnitNum, bool bFilter) {
	
	/// <summary>
	/// リストユニットの項目を作成させる.
	/// </summary>
	/// <param name="nNum"></param>
	private void CreateListObjElem(int nNum)
	{
		// Instantiates the 084 icon prefab under the grid.
		m_SortListUnit[nNum].m_UnitObject = ( GameObject )GameObject.Instantiate( Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084 );
		
		// リストへ配置.
		m_SortListUnit[nNum].m_UnitObject.transform.parent				= m_DraggableGlidObj.transform;
		m_SortListUnit[nNum].m_UnitObject.transform.localScale			= new Vector3(1.0f, 1.0f, 1.0f);
		m_SortListUnit[nNum].m_UnitObject.transform.localPosition		= new Vector3(0.0f, 0.0f, 1.0f);
		// Adds the icon component used by slot handlers and overlays. The UIDragPanelContents
		// added next lets drags on the icon scroll the panel, and SetupVisibleSwitch registers the
		// icon for LateUpdate's visibility updates.
		m_SortListUnit[nNum].m_UnitIconParts = m_SortListUnit[nNum].m_UnitObject.AddComponent<MainMenuPartsCharaIcon>();
		m_SortListUnit[nNum].m_UnitIconParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
		
		// ドラッグパネルが受け取るために必要.
		UnityUtil.AddComponent(m_SortListUnit[nNum].m_UnitObject, "UIDragPanelContents");
		
		// リスト描画切り替え.
		m_SortListUnit[nNum].m_UnitIconParts.SetupVisibleSwitch( m_SortListUnit[nNum].m_UnitObject, m_DraggablePanelObj );
		
		// 静的な内容を先に設定.
		m_SortListUnit[nNum].m_UnitIconParts.SetObjectIconAlpha(m_SortListUnit[nNum].m_UnitMasterData);

		// お気に入り.
		if(m_SortListUnit[nNum].m_CharaFavorite == true)
		{
			m_SortListUnit[nNum].m_UnitIconParts.SetObjectFavorite();
		}
		
		// リンク.
		if(m_SortListUnit[nNum].m_UnitStruct.link_info != 0)
		{
			// Link marks are drawn from the record alone; link_info 0 removes them.
			m_SortListUnit[nNum].m_UnitIconParts.SetObjectLink(m_SortListUnit[nNum].m_UnitStruct, null);
		}
		else
		{
			m_SortListUnit[nNum].m_UnitIconParts.DelObjectLink();
		}
	}//private void CreateListObjElem(int nNum) {
	
	/// <summary>
	/// ユニットの詳細画面への分岐共通.
	/// </summary>
	private void DispUnitDetail()
	{
		// Long-press handler shared by the list windows. It finds the pressed list icon and opens
		// its detail screen, filling the same MainMenuParam fields as the slot long press.
		if(Input2DManager.Instance.m_LongPressObject != null)
		{
			ServerDataDefine.PacketStructUnit pkLoadServerUnit = null;
			
			for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
			{
				if(null == m_SortListUnit[i]) 					continue;
				if(null == m_SortListUnit[i].m_UnitStruct) 	continue;
				if(null == m_SortListUnit[i].m_UnitObject)		continue;
				if(m_SortListUnit[i].m_UnitObject != Input2DManager.Instance.m_LongPressObject)	continue;
				
				// 情報を取得する.
				MainMenuParam.m_CharaDetailCharaLevel		= m_SortListUnit[i].m_UnitStruct.level;
				MainMenuParam.m_CharaDetailCharaID			= m_SortListUnit[i].m_UnitStruct.id;
				MainMenuParam.m_CharaDetailCharaExp			= m_SortListUnit[i].m_UnitStruct.exp;
				MainMenuParam.m_CharaDetailCharaAddPow		= m_SortListUnit[i].m_UnitStruct.add_pow;
				MainMenuParam.m_CharaDetailCharaAddHP		= m_SortListUnit[i].m_UnitStruct.add_hp;
				MainMenuParam.m_CharaDetailCharaLBSkillLV	= m_SortListUnit[i].m_UnitStruct.limitbreak_lv;
				pkLoadServerUnit = CharaLinkUtil.GetLinkUnit(m_SortListUnit[i].m_UnitStruct.link_unique_id);
				if(null != pkLoadServerUnit)
				{
					MainMenuParam.m_CharaDetailCharaLinkTYPE		= pkLoadServerUnit.link_info;
					MainMenuParam.m_CharaDetailCharaLinkID			= pkLoadServerUnit.id;
					MainMenuParam.m_CharaDetailCharaLinkLv			= pkLoadServerUnit.level;
					MainMenuParam.m_CharaDetailCharaLinkAddPow		= pkLoadServerUnit.add_pow;
					MainMenuParam.m_CharaDetailCharaLinkAddHP		= pkLoadServerUnit.add_hp;
					
					if( pkLoadServerUnit.link_info == 2 )
					{
						MainMenuParam.m_CharaDetailCharaLinkPoint			= m_SortListUnit[i].m_UnitStruct.link_point;
					}
					else
					{
						MainMenuParam.m_CharaDetailCharaLinkPoint			= pkLoadServerUnit.link_point;
					}
					
				}
				else
				{
					MainMenuParam.m_CharaDetailCharaLinkTYPE		= 0;
					MainMenuParam.m_CharaDetailCharaLinkID			= 0;
					MainMenuParam.m_CharaDetailCharaLinkLv			= 0;
					MainMenuParam.m_CharaDetailCharaLinkAddPow		= 0;
					MainMenuParam.m_CharaDetailCharaLinkAddHP		= 0;
					MainMenuParam.m_CharaDetailCharaLinkPoint		= 0;
				}
				
				MainMenuParam.m_CharaDetailBack					= MAINMENU_SEQ.SEQ_PARTY_LINK;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);
				
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
				
				// Only the first matching entry is handled.
				break;
			}
		}
	}//private void DispUnitDetail() {
	
	/// <summary>
	/// 選んだユニットの情報を表示.
	/// </summary>
	/// <param name="nSelectParts"></param>
	/// <returns></returns>
	private bool ShowDetailChara(int nSelectParts)
	{
		// 割当がある場合は見ない.
		if(m_WorkUnitParts[nSelectParts - 1] != null)
		{
			// Applies to part slots 1 to 3 left empty; the caller handles an assigned slot.
			return false;
		}
		
		// 未マスターIDでなければ処理.
		if(null != m_WorkMasterUnitID && m_WorkMasterUnitID[nSelectParts] != MainMenuParam.INVALID_MASTER_UNIT_ID)	// パーツ値.
		{
			// 必要情報を設定.
			MainMenuParam.m_CharaDetailCharaLevel		= 1;
			// Shows the required master as a level-1 unit with no exp, plus values, skill level or
			// link.
			MainMenuParam.m_CharaDetailCharaID			= m_WorkMasterUnitID[nSelectParts];
			MainMenuParam.m_CharaDetailCharaExp			= 0;
			MainMenuParam.m_CharaDetailCharaAddPow		= 0;
			MainMenuParam.m_CharaDetailCharaAddHP		= 0;
			MainMenuParam.m_CharaDetailCharaLBSkillLV	= 0;
			MainMenuParam.m_CharaDetailCharaLinkTYPE	= 0;
			MainMenuParam.m_CharaDetailCharaLinkID		= 0;
			MainMenuParam.m_CharaDetailCharaLinkLv		= 0;
			MainMenuParam.m_CharaDetailCharaLinkAddPow	= 0;
			MainMenuParam.m_CharaDetailCharaLinkAddHP	= 0;
			MainMenuParam.m_CharaDetailCharaLinkPoint	= 0;
			
			MainMenuParam.m_CharaDetailBack				= MAINMENU_SEQ.SEQ_PARTY_LINK;
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// ユニットリストの絞込み処理.
	/// </summary>
	/// <param name="nSortType"></param>
	private void SetUnitListFilterMask(int nSortType)
	{
		// Applies or clears the filter overlay on created icons. For any sort type other than 99,
		// every filter mark is removed. Under 99, units passing CheckFilterTarget are cleared, and
		// failing ones are marked unless they already carry a select-NG mark or an EmptyObj(Clone)
		// child.
		for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
		{
			if(null == m_SortListUnit[i].m_UnitObject)
			{
				continue;
			}
			
			//------------------
			// ニュートラル状態.
			//------------------
			if(nSortType == 99)
			{
				if(MainMenuListSort.CheckFilterTarget(m_SortListUnit[i].m_UnitMasterData))
				{
					m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
				}
				else
				if(m_SortListUnit[i].m_UnitIconParts.ChkObjectSelectNG() == false &&
					UnityUtil.GetChildNode(m_SortListUnit[i].m_UnitObject, "EmptyObj(Clone)") == null)	// 既に画像を張り付けてるアイコンかどうか.
				{
					m_SortListUnit[i].m_UnitIconParts.SetObjectFilterNG();
				}
				else
				{
					m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
				}
			}
			else
			{
				m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
			}
		}
	}//private void SetUnitListFilterMask(int nSortType) {
	
	
	/// <summary>
	/// ページ切り替え.
	/// </summary>
	private void ChangePageTabSwitch()
	{
		// ヌル判定.
		Input2DManager pkInput = Input2DManager.Instance;
		if( pkInput == null )
		{
			return;
		}
		
		// 簡易判定追加.
		if(null != pkInput.m_TouchObjectTriger &&
			pkInput.m_TouchInputTriger == true )	// タップで起動しないとスクロールでタブ移動になってくれない(移動中に触ってもTouchObjectRelease != nullになるので).
		{
			int nInfoNext = ( -1 );

			if(pkInput.m_TouchObjectTriger == m_acInfoTab[INFO_LINKBONUS	]) nInfoNext = INFO_LINKBONUS;
			if(pkInput.m_TouchObjectTriger == m_acInfoTab[INFO_RACEBONUS	]) nInfoNext = INFO_RACEBONUS;
			if(pkInput.m_TouchObjectTriger == m_acInfoTab[INFO_LINKSKILL	]) nInfoNext = INFO_LINKSKILL;
			if(pkInput.m_TouchObjectTriger == m_acInfoTab[INFO_LINKPASSIVE	]) nInfoNext = INFO_LINKPASSIVE;
			
			// A touch that is not on a tab, or that is on the tab already active, changes nothing.
			if(nInfoNext == ( -1 ) || m_nInfoNow == nInfoNext )
			{
				return;
			}
			
			SoundUtil.PlaySE( SEID.SE_MM_A03_TAB );
			
			// The new tab turns white and its page is enabled; the previous tab turns gray and its
			// page is disabled.
			UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( m_acInfoTab[ nInfoNext ], "Button" ), m_cColorWhite );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_acInfoTab[ nInfoNext ], "Text" ), m_cColorWhite );
			
			UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( m_acInfoTab[ m_nInfoNow ], "Button" ), m_cColorGrayTab );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_acInfoTab[ m_nInfoNow ], "Text" ), m_cColorGray );
			
			UnityUtil.SetObjectEnabledOnce( m_acInfoPage[ nInfoNext ], true );
			UnityUtil.SetObjectEnabledOnce( m_acInfoPage[ m_nInfoNow ], false );
			
			m_nInfoNow = nInfoNext;
		}
		else if( m_nInfoNow == INFO_RESET )	// デフォルト状態.
		{
			// The first call after a reset selects the link bonus tab and page and greys the other
			// three.
			UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( m_acInfoTab[ INFO_LINKBONUS ], "Button" ), m_cColorWhite );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_acInfoTab[ INFO_LINKBONUS ], "Text" ), m_cColorWhite );
			
			UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( m_acInfoTab[ INFO_RACEBONUS ], "Button" ), m_cColorGrayTab );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_acInfoTab[ INFO_RACEBONUS ], "Text" ), m_cColorGray );
			
			UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( m_acInfoTab[ INFO_LINKSKILL ], "Button" ), m_cColorGrayTab );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_acInfoTab[ INFO_LINKSKILL ], "Text" ), m_cColorGray );
			
			UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( m_acInfoTab[ INFO_LINKPASSIVE ], "Button" ), m_cColorGrayTab );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_acInfoTab[ INFO_LINKPASSIVE ], "Text" ), m_cColorGray );
			
			UnityUtil.SetObjectEnabledOnce( m_acInfoPage[ INFO_LINKBONUS ], true );
			UnityUtil.SetObjectEnabledOnce( m_acInfoPage[ INFO_RACEBONUS ], false );
			UnityUtil.SetObjectEnabledOnce( m_acInfoPage[ INFO_LINKSKILL ], false );
			UnityUtil.SetObjectEnabledOnce( m_acInfoPage[ INFO_LINKPASSIVE ], false );
			
			m_nInfoNow = INFO_LINKBONUS;
		}
	}

	/// <summary>
	/// 更新の際のフェードタイミング指定.
	/// </summary>
	public void ResetFadeTiming()
	{
		//--------------------------------------------------
		// 割り当て枠の反映
		//--------------------------------------------------
		if (m_LinkUnitIconParts != null)
		{
			// Resets message timing on all five slot icons and on every list icon that has been
			// created.
			for (int i = 0; i < m_LinkUnitIconParts.Length; i++)
			{
				if (m_LinkUnitIconParts[i] == null)
				{
					continue;
				}
				m_LinkUnitIconParts[i].SetDrawMessageTimingReset();
			}
		}

		//--------------------------------------------------
		// 一覧の反映
		//--------------------------------------------------
		if (m_SortListUnit != null)
		{
			for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
			{
				if (m_SortListUnit[i] == null || m_SortListUnit[i].m_UnitIconParts == null)
				{
					continue;
				}

				m_SortListUnit[i].m_UnitIconParts.SetDrawMessageTimingReset();
			}
		}
	}

	/// <summary>
	/// リンク情報.
	/// </summary>
	/// <param name="cLinkUnitParam"></param>
	/// <param name="nLinkPoint"></param>
	public void SetupLinkWindow(SortParamUnit cLinkUnitParam, int nLinkPoint = 0)
	{
		// 確定:情報が存在する
		if(
			null != cLinkUnitParam &&
			null != cLinkUnitParam.m_UnitStruct &&
			null != cLinkUnitParam.m_UnitMasterData
		)
		{
			//---------------------------------------------------------------------------.
			// リンクボーナス.
			//---------------------------------------------------------------------------.
			// 情報を出す場所を変数化
			GameObject pkLebelLv		= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "ValueLv");
			// The info pages are filled from the given unit. A null unit, record or master makes
			// every field show a dash.
			GameObject pkLebelHp		= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "ValueHp");
			GameObject pkLebelAtk		= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "ValueAtk");
			GameObject pkLebelCost		= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "ValueCost");
			GameObject pkLabelPoint		= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "ValuePoint");
			GameObject pkLabelName		= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "Name");
			GameObject pkUnitIconObj	= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "Icon");

			// 情報を表示用に集約
			int nCharaLevel = ( int ) cLinkUnitParam.m_UnitStruct.level;
			int nCharaAdd_HP = ( int ) cLinkUnitParam.m_UnitStruct.add_hp;
			int nCharaAdd_POW = ( int ) cLinkUnitParam.m_UnitStruct.add_pow;
			int nCharaCost = cLinkUnitParam.m_UnitMasterData.party_cost;
			uint unCharaMasterID = cLinkUnitParam.m_UnitMasterData.fix_id;
			
			// The point is passed through InGameUtil.GetDBRevisionValue and shown with one decimal
			// place.
			float fLinkPoint	= InGameUtil.GetDBRevisionValue(nLinkPoint);
			string szPoint		= string.Format( GameTextUtil.GetText("UNIT_DETAIL_LINK_POINT_RATE"), fLinkPoint.ToString("F1"));
			string szName		= cLinkUnitParam.m_UnitMasterData.name;
			
			// 値の追加をする場合の追加フォーマット.
			string szFormat_Status		= GameTextUtil.GetText("LINK_UNIT_STATUS_FORMAT");
			string szFormat_StatusPlus	= GameTextUtil.GetText("CHARA_DETAIL_FORMAT_PLUS");
			
			string szLabelPlus_HP   = string.Empty;
			if ( 0 < nCharaAdd_HP )
			{
				szLabelPlus_HP = string.Format( szFormat_StatusPlus, nCharaAdd_HP );
			}
			
			// The HP bonus is the element bonus for this master at this level plus the bonus from
			// add_hp. The plus suffix appears only when add_hp is above zero, and ATK below uses
			// add_pow the same way.
			string szDataHP_Info    = string.Format( szFormat_Status, ( CharaLinkUtil.GetLinkUnitBonusElement( unCharaMasterID, nCharaLevel, 2 ) + CharaLinkUtil.GetLinkUnitBonusPlus( nCharaAdd_HP, 2 ) ), szLabelPlus_HP );
			
			string szLabelPlus_POW = string.Empty;
			if ( 0 < nCharaAdd_POW )
			{
				szLabelPlus_POW = string.Format( szFormat_StatusPlus, nCharaAdd_POW );
			}
			
			string szDataATK_Info   = string.Format( szFormat_Status, ( CharaLinkUtil.GetLinkUnitBonusElement( unCharaMasterID, nCharaLevel, 0 ) + CharaLinkUtil.GetLinkUnitBonusPlus( nCharaAdd_POW, 0 ) ), szLabelPlus_POW );

			// 表示のアトラス/スプライト設定.
			UIAtlas	pkAtlasCharaIcon	= ResidentResourceUtil.GetCharaIconAtlas( unCharaMasterID, false );
			string	szSpriteIconName	= ResidentResourceUtil.GetCharaIconSpriteName( unCharaMasterID );

			// 情報をセット.
			UnityUtil.SetUILabelValue(pkLebelLv			,nCharaLevel);
			UnityUtil.SetUILabelValue(pkLebelHp			,szDataHP_Info);
			UnityUtil.SetUILabelValue(pkLebelAtk		,szDataATK_Info);
			UnityUtil.SetUILabelValue(pkLebelCost		,nCharaCost);
			UnityUtil.SetUILabelValue(pkLabelPoint		,szPoint);
			UnityUtil.SetUILabelValue(pkLabelName		,szName);
			UnityUtil.SetUIAtlasSprite(pkUnitIconObj	,pkAtlasCharaIcon,szSpriteIconName);
			
			// リンク点が一定以上になったら水色.
			if(nLinkPoint >= 10000)
			{
				// A point of 10000 or more is shown in light blue.
				UnityUtil.SetUILabelColor(pkLabelPoint,m_cColorLightBlue);
			}
			else
			{
				UnityUtil.SetUILabelColor(pkLabelPoint,m_cColorWhite);
			}

			//---------------------------------------------------------------------------.
			// レース別ボーナス.
			//---------------------------------------------------------------------------.
			// 情報を出す場所を変数化
			GameObject pkLebelKind = UnityUtil.GetChildNode(m_acInfoPage[INFO_RACEBONUS], "Name");
			GameObject pkLebelRace = UnityUtil.GetChildNode(m_acInfoPage[INFO_RACEBONUS], "Text");
			
			// The race bonus text and the kind label come from the unit's master.
			string strRace = CharaLinkUtil.GetLinkBonusRaceText( cLinkUnitParam.m_UnitMasterData );

			// 情報を表示用に集約
			string szKind			= GameTextUtil.GetKindToText(cLinkUnitParam.m_UnitMasterData.kind, cLinkUnitParam.m_UnitMasterData.sub_kind);
			string szRaceBonusText	= strRace;

			// 情報をセット.
			UnityUtil.SetUILabelValue( pkLebelKind, szKind );
			UnityUtil.SetUILabelValue(pkLebelRace,szRaceBonusText);
			
			//---------------------------------------------------------------------------.
			// リンクスキル.
			//---------------------------------------------------------------------------.
			// 情報を出す場所を変数化
			GameObject pkLebelSkillName = UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKSKILL], "Name");
			GameObject pkLebelSkillText = UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKSKILL], "Text");
			GameObject pkLebelSkillOdds = UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKSKILL], "Odds");
			
			// 情報を表示用に集約
			MasterDataSkillActive structActiveSkill = MasterDataUtil.GetActiveSkillParamFromID(cLinkUnitParam.m_UnitMasterData.link_skill_active);
			if(null != structActiveSkill)
			{
				// The skill odds depend on the link point and use the same scaling and one-decimal
				// format as the point label.
				float fOrrds		= InGameUtil.GetDBRevisionValue((float)CharaLinkUtil.GetLinkSkillOdds(structActiveSkill,nLinkPoint));
				
				string szLinkSkillOddsText	= string.Format( GameTextUtil.GetText("UNIT_DETAIL_LINK_ODDS_RATE"), fOrrds.ToString("F1"));

				UnityUtil.SetUILabelValue(pkLebelSkillName	,structActiveSkill.skill_link_name	);
				UnityUtil.SetUILabelValue(pkLebelSkillText	,structActiveSkill.skill_link_detail);
				UnityUtil.SetUILabelValue(pkLebelSkillOdds	,szLinkSkillOddsText				);
			}
			else
			{
				UnityUtil.SetUILabelValue(pkLebelSkillName	,"-");
				UnityUtil.SetUILabelValue(pkLebelSkillText	,"-");
				UnityUtil.SetUILabelValue(pkLebelSkillOdds	,"-");
			}
		
			//---------------------------------------------------------------------------.
			// リンクパッシブスキル.
			//---------------------------------------------------------------------------.
		
			// 情報を出す場所を変数化
			GameObject pkLebelPassiveName = UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKPASSIVE], "Name");
			GameObject pkLebelPassiveText = UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKPASSIVE], "Text");
			
			// 情報を表示用に集約
			MasterDataSkillPassive structPassiveSkill = MasterDataUtil.GetPassiveSkillParamFromID(cLinkUnitParam.m_UnitMasterData.link_skill_passive);
			// A missing skill shows dashes.
			if(null != structPassiveSkill)
			{
				UnityUtil.SetUILabelValue(pkLebelPassiveName	,structPassiveSkill.name	);
				UnityUtil.SetUILabelValue(pkLebelPassiveText	,structPassiveSkill.detail	);
			}
			else
			{
				UnityUtil.SetUILabelValue(pkLebelPassiveName	,"-");
				UnityUtil.SetUILabelValue(pkLebelPassiveText	,"-");
			}
		}
		// リンク生成が現状ない:リンクボーナスすら無い場合は記述を消す場合があるため
		else
		{
			//----------------------------
			GameObject pkLebelLv		= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "ValueLv");
			GameObject pkLebelHp		= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "ValueHp");
			GameObject pkLebelAtk		= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "ValueAtk");
			GameObject pkLebelCost		= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "ValueCost");
			GameObject pkLabelPoint		= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "ValuePoint");
			GameObject pkLabelName		= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "Name");
			GameObject pkUnitIconObj	= UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKBONUS], "Icon");

			UnityUtil.SetUILabelValue(pkLebelLv			,"-");
			UnityUtil.SetUILabelValue(pkLebelHp			,"-");
			UnityUtil.SetUILabelValue(pkLebelAtk		,"-");
			UnityUtil.SetUILabelValue(pkLebelCost		,"-");
			UnityUtil.SetUILabelValue(pkLabelPoint		,"-");
			UnityUtil.SetUILabelValue(pkLabelName		,"-");
			// The icon falls back to the empty sprite.
			MainMenuPartsCharaIcon.StatSetObjectIcon(pkUnitIconObj, null, "chara_icon_empty");
			UnityUtil.SetUILabelColor(pkLabelPoint,m_cColorWhite);
			
			//----------------------------
			GameObject pkLebelKind = UnityUtil.GetChildNode(m_acInfoPage[INFO_RACEBONUS], "Name");
			GameObject pkLebelRace = UnityUtil.GetChildNode(m_acInfoPage[INFO_RACEBONUS], "Text");

			UnityUtil.SetUILabelValue(pkLebelKind	,"-");
			UnityUtil.SetUILabelValue(pkLebelRace	,"-");
			
			//----------------------------
			GameObject pkLebelSkillName = UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKSKILL], "Name");
			GameObject pkLebelSkillText = UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKSKILL], "Text");
			GameObject pkLebelSkillOdds = UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKSKILL], "Odds");
			
			UnityUtil.SetUILabelValue(pkLebelSkillName	,"-");
			UnityUtil.SetUILabelValue(pkLebelSkillText	,"-");
			UnityUtil.SetUILabelValue(pkLebelSkillOdds	,"-");
			
			//----------------------------
			GameObject pkLebelPassiveName = UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKPASSIVE], "Name");
			GameObject pkLebelPassiveText = UnityUtil.GetChildNode(m_acInfoPage[INFO_LINKPASSIVE], "Text");
			
			UnityUtil.SetUILabelValue(pkLebelPassiveName	,"-");
			UnityUtil.SetUILabelValue(pkLebelPassiveText	,"-");
		}
	}//public void SetupLinkWindow(SortParamUnit cLinkUnitParam, int nLinkPoint) {
	
	/// <summary>
	/// リンク割り当ての自動設定を行う
	/// </summary>
	private void SetupAutoPartsAssign(SortParamUnit cLinkUnit, bool bEffect)
	{
		//---------------------------------------------------.
		// リンク素材IDの再設定.
		//---------------------------------------------------.
		m_WorkUnitParts[0]	= null;
		// Clears all three part slots, then sets their required masters from cLinkUnit's master:
		// link_unit_id_* for link_info 0 or 2, and link_del_unit_id_* for 1. A null unit leaves
		// all three slots unrequired.
		m_WorkUnitParts[1]	= null;
		m_WorkUnitParts[2]	= null;
		m_WorkMasterUnitID[UNIT_ICON_PARTS_1] = MainMenuParam.INVALID_MASTER_UNIT_ID;
		m_WorkMasterUnitID[UNIT_ICON_PARTS_2] = MainMenuParam.INVALID_MASTER_UNIT_ID;
		m_WorkMasterUnitID[UNIT_ICON_PARTS_3] = MainMenuParam.INVALID_MASTER_UNIT_ID;

		// 設定チェック.
		MasterDataParamChara md = null;
		if(cLinkUnit != null)
		{
			if(null == cLinkUnit.m_UnitStruct || null == cLinkUnit.m_UnitMasterData)
			{
				// A unit without a record or master returns right after clearing, before the slot
				// icons and the unit count are touched.
				return;
			}
			md = cLinkUnit.m_UnitMasterData;
		}
		// リンク情報が取れた場合はマスターデータ部分を再設定する.
		if(md != null)
		{
			switch(cLinkUnit.m_UnitStruct.link_info)
			{
			case 0:	// リンク先.
			case 2:	// リンク先.
				m_WorkMasterUnitID[UNIT_ICON_PARTS_1] = md.link_unit_id_parts1;
				m_WorkMasterUnitID[UNIT_ICON_PARTS_2] = md.link_unit_id_parts2;
				m_WorkMasterUnitID[UNIT_ICON_PARTS_3] = md.link_unit_id_parts3;
				break;
			case 1:	// リンク元.
				m_WorkMasterUnitID[UNIT_ICON_PARTS_1] = md.link_del_unit_id_parts1;
				m_WorkMasterUnitID[UNIT_ICON_PARTS_2] = md.link_del_unit_id_parts2;
				m_WorkMasterUnitID[UNIT_ICON_PARTS_3] = md.link_del_unit_id_parts3;
				break;
			}
		}
		
		
		//---------------------------------------------------.
		// リンク素材の割り当て群による探索.
		//---------------------------------------------------.
		uint unHaveLinkSeporateParts = 0;
		// For each part slot, draws the required master's icon, then scans the sorted list in
		// order for the first owned unit with that id that is not in a party, not a favorite,
		// unlinked and not already in a slot.
		for(int i = 0; i < UNIT_ICON_MAX; ++i)
		{
			// リンク元とリンク先は再設定対象外.
			if(i == UNIT_ICON_BASE){ continue; } if(i == UNIT_ICON_LINK) continue;

			//--------------------.
			// データ整備.
			//--------------------.
			md = null;
			// LOCAL リンク素材IDが無効ならば何も描画しない.
			if(m_WorkMasterUnitID[i] == MainMenuParam.INVALID_MASTER_UNIT_ID)
			{
				m_LinkUnitIconParts[i].SetObjectIconAlpha(null);		// アイコン設定.
				m_LinkUnitIconParts[i].DelObjectLevel();					// レベル表示消去.
			}
			else
			{
				// LOCAL
				md = MasterDataUtil.GetCharaParamFromID(m_WorkMasterUnitID[i]);
				m_LinkUnitIconParts[i].SetObjectIconAlpha(md);			// アイコン設定.
				m_LinkUnitIconParts[i].DelObjectLevel();					// ペラ描画対策で呼んでおく.
			}


			//--------------------.
			// ユニットリスト確認.
			//--------------------.
			bool bHaveSeporateParts = false;
			for(int j = 0; j < m_SortListUnit.m_BufferSize; ++j)
			{
				if( m_SortListUnit[j] == null						||
					m_SortListUnit[j].m_UnitStruct == null			||
					m_SortListUnit[j].m_UnitStruct.id != m_WorkMasterUnitID[i])
				{
					// IDが違うとかの場合は全然判定しない.
					continue;
				}

				// 条件外(合致しているとパスされる).
				if( m_SortListUnit[j].m_CharaPartyAssign == true	||
					m_SortListUnit[j].m_CharaFavorite == true		||
					(m_SortListUnit[j].m_UnitStruct.link_info != 0)	// すでにリンク割り当てされているユニット.
				)
				{
					continue;
				}
				
				// 既に割り当て済みのユニットは除外.
				if( m_SortListUnit[j] == m_WorkUnitBase			||
					m_SortListUnit[j] == m_WorkUnitParts[0]		||
					m_SortListUnit[j] == m_WorkUnitParts[1]		||
					m_SortListUnit[j] == m_WorkUnitParts[2]		||
					m_SortListUnit[j] == m_WorkUnitLink)
				{
					// 素材で選んでいたりリンクで選んでいたリンク対象と同じ場合.
					continue;
				}
				
				// ここに来た場合は見つかっている.
				switch(i)
				{
				// Units placed in earlier slots are excluded, so two slots requiring the same
				// master get two different units, or the second slot is marked missing.
				case UNIT_ICON_PARTS_1:	m_WorkUnitParts[0] = m_SortListUnit[j];	break;
				case UNIT_ICON_PARTS_2:	m_WorkUnitParts[1] = m_SortListUnit[j];	break;
				case UNIT_ICON_PARTS_3:	m_WorkUnitParts[2] = m_SortListUnit[j];	break;
				}

				//--顔アイコン情報更新--
				// +値表示.
				uint unPlusValue = m_SortListUnit[j].m_UnitStruct.add_hp + m_SortListUnit[j].m_UnitStruct.add_pow;
				uint unCharaLevel = m_SortListUnit[j].m_UnitStruct.level;
				uint unLevelMax = (uint)m_SortListUnit[j].m_UnitMasterData.level_max;
				// レベルと+値.
				m_LinkUnitIconParts[i].SetObjectLevelAndPlus(unCharaLevel, unLevelMax, unPlusValue);
				
				// 素材が見つかった.
				bHaveSeporateParts = true;
				// The first match in sort order wins.
				break;
			}

			//--------------------.
			// 素材不足の判定.
			//--------------------.
			// 必要なユニットが判定していないアイコンを使ってしまっていたとき.
			if( m_WorkMasterUnitID[i] != MainMenuParam.INVALID_MASTER_UNIT_ID )
			{
				// パーツ素材は足りている状態.
				if( bHaveSeporateParts == true )
				{
					// Counts the parts found and marks each required slot whose unit was not
					// found.
					m_LinkUnitIconParts[i].DelObjectHaveNot();
					++unHaveLinkSeporateParts;
				}
				// パーツ素材が足りていない状態.
				else
				{
					m_LinkUnitIconParts[i].SetObjectHaveNot();
				}
			}
			else
			{
				m_LinkUnitIconParts[i].DelObjectHaveNot();
			}
		}//for(int i = 0; i < UNIT_ICON_MAX; ++i) {
		
		// パーツ群の演出.
		if(false != bEffect)
		{
			// Optional flash on all three part slots.
			m_LinkUnitIconParts[(int)UNIT_ICON_PARTS_1]	.SetAssignEffect();
			m_LinkUnitIconParts[(int)UNIT_ICON_PARTS_2]	.SetAssignEffect();
			m_LinkUnitIconParts[(int)UNIT_ICON_PARTS_3]	.SetAssignEffect();
		}

		//---------------------------------------------------.
		// 持ちユニット総数の設定.
		//---------------------------------------------------.
		uint uniHaveUnitNow = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;
		// The shown count is the list size minus the parts found: 120 units with 2 parts found
		// shows 118 against total_unit, in red if it exceeds total_unit.
		m_UnitTotal = ( uint )m_SortListUnit.m_BufferSize;
		// ローカルにパーツを探した結果、分の足し引きを行う.
		m_UnitTotal -= unHaveLinkSeporateParts;
		if(uniHaveUnitNow >= m_UnitTotal)	// 上限内.
		{
			UnityUtil.SetUILabelValue(
				UnityUtil.GetChildNode(this.gameObject, "NumMsg"),
				string.Format( GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, uniHaveUnitNow ));
		}
		else	// 上限超え(リンク素材だけ表示の状況だとこうなることが・・・このページに限定したことではない.
		{
			UnityUtil.SetUILabelValue(
				UnityUtil.GetChildNode(this.gameObject, "NumMsg"),
				string.Format( GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]"+m_UnitTotal+"[-]", uniHaveUnitNow ));
		}
	}//private void SetupAutoPartsAssign(SortParamUnit cLinkUnit, bool bEffect) {
	
	/// <summary>
	/// 受信コードがエラーかチェックする.
	/// </summary>
	/// <returns>エラー有りの場合はTRUE.</returns>
	public bool ChkRecvErrCode()
	{
		// Returns true for any failure and opens a dialog. A missing result or an unhandled
		// non-success code also requests a reload here. Beginner-boost codes reload when Update
		// sees their dialog dismissed. Short-coin and disabled-unit errors only show the dialog.
		bool bRetCode = false;
		
		// 共通情報の取得
		PacketDataResult structPacketResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);

		// 読み込みなし.
		if( structPacketResult == null )
		{
			// With no result at all: a generic error, a reload request and an early return with
			// its own cleanup.
			m_BlendErrDialogWideUse = DialogManager.Open1B(
			"ERROR_MSG_WIDEUSE_TITLE",
			"ERROR_MSG_WIDEUSE",
			"BTN_OK",
			true,
			true );
			
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_LINK, false, false);
			
			m_PacketUniqueID = 0;
			m_LinkOnExec	 = false;
			
			bRetCode = true;
			
			return bRetCode;
		}
		
		// 種別によってエラー枠を変更
		if(structPacketResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_COIN)
		{
			// お金が足りない場合.
			string szDetail = string.Format( GameTextUtil.GetText("UNIT_BUILD_ERR_MONEY_DETAIL"), m_LinkMoney);
			
			// The short-coin message includes the current m_LinkMoney.
			m_BlendErrDialogWideUse = DialogManager.Open1B_Direct(
			GameTextUtil.GetText("UNIT_BUILD_ERR_MONEY_TITLE"),
			szDetail,
			"BTN_OK",
			true,
			true );
			
			bRetCode = true;
		}
		else if(structPacketResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_LINKSYSTEM_UNIT_DISABLE_ERROR)
		{
			// リンクできないユニットの場合.
			string szTitle	= GameTextUtil.GetText("UNIT_LINK_ERROR_DISABLE_TITLE");
			string szDetail	= GameTextUtil.GetText("UNIT_LINK_ERROR_DISABLE_DETAIL");
			
			m_BlendErrDialogWideUse = DialogManager.Open1B_Direct(
			szTitle,
			szDetail,
			"BTN_OK",
			true,
			true );
			
			bRetCode = true;
		}
		else if ( ( structPacketResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_FIXID_ERROR ) ||		// fix_id の不一致.
				 ( structPacketResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_RANK_ERROR ) ||		// ユーザーランク制限の取り付け.
				 ( structPacketResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_PERIOD_OUTSIDE ) )		// 開催期間外の誤送信.
		{
			// Beginner-boost errors use m_DialogErrorBeginnerBoost so Update can reload the page
			// when that dialog is dismissed.
			string szTitle = "ERROR_MSG_IRREGULAR_TITLE";
			string szDetail = "ERROR_MSG_IRREGULAR";
			switch ( structPacketResult.m_PacketCode )
			{
			case ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_FIXID_ERROR:
				{
					szTitle = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_FIXID_TITLE");
					szDetail = string.Format( GameTextUtil.GetText("ERROR_BEGINNER_BOOST_FIXID"), ( int )structPacketResult.m_PacketCode );
				}
				break;
			case ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_RANK_ERROR:
				{
					szTitle = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_RANK_TITLE");
					szDetail = string.Format( GameTextUtil.GetText("ERROR_BEGINNER_BOOST_RANK"), ( int )structPacketResult.m_PacketCode );
				}
				break;
			case ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_PERIOD_OUTSIDE:
				{
					szTitle		= GameTextUtil.GetText("ERROR_BEGINNER_BOOST_EVENT_TITLE");
					szDetail	= GameTextUtil.GetText("ERROR_BEGINNER_BOOST_EVENT");
				}
				break;
			}
			
			m_DialogErrorBeginnerBoost = DialogManager.Open1B_Direct(
			szTitle,
			szDetail,
			"BTN_OK",
			true,
			true );

			bRetCode = true;
		}
		else if(structPacketResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
		{
			// 成功以外はエラー.
			string szTitle  = GameTextUtil.GetText("ERROR_MSG_CANCEL_TITLE");
			// Any other non-success code is shown as its numeric value.
			string szDetail = string.Format( GameTextUtil.GetText("ERROR_MSG_CANCEL"), ( int )structPacketResult.m_PacketCode );
			
			m_BlendErrDialogWideUse = DialogManager.Open1B_Direct(
				szTitle,
				szDetail,
				"BTN_OK",
				true,
				true );
			
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_LINK, false, false);
			
			bRetCode = true;
		}

		// エラー時の対処.
		if(bRetCode)
		{
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			
			m_PacketUniqueID = 0;
			m_LinkOnExec	 = false;
		}
		
		return bRetCode;
	}

	/// <summary>
	/// リンク操作ボタンの更新を行う.
	/// </summary>
	private void CheckButtonLinkStart()
	{
		//--------------------------------------------------.
		// ウィンドウでダイアログからの影響を受ける.
		//--------------------------------------------------.
		if(Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_LINK_BASE) ||
			Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_LINK_UNIT))
		{
			// The link buttons do nothing while a base or link confirmation dialog is open.
			return;
		}
		
		//--------------------------------------------------.
		// リンクボタンの点灯状態を参照したボタン操作.
		//--------------------------------------------------.
		if(Input2DManager.Instance.m_TouchObjectRelease != null &&
			Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
		{
			// Create is accepted only while its label is yellow, which ButtonSwitch sets when both
			// slots hold unlinked units. The flag is set before the confirmation is answered, and
			// Update's dialog branch clears it on cancel.
			if(m_cBtnLinkCreateMsg.color == m_cColorYellow &&
				(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_BUTTON_LINK_ON ]))
			{
				// リンクをメインとして考えれば交換素材が必要であることを伝える必要がある.
				m_DialogCaution = DialogManager.Open2B2_Direct(
					GameTextUtil.GetText("UNIT_BUILD_ALERT"),
					GameTextUtil.GetText("UNIT_LINK_ALERAT_CREATE"),
					"BTN_HAI", "BTN_IIE",
					true,
					true );

				// 実行直前でのロックを掛けていないので、反映されるまでの予約をしておく.
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				m_LinkOnExec = true;
			}
			else
			if(m_cBtnLinkDeleteMsg.color == m_cColorYellow &&
				(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_BUTTON_LINK_OFF ]))
			{
				// Remove follows the same pattern with m_LinkOffExec, accepted only while the
				// Remove label is yellow.
				m_DialogCaution = DialogManager.Open2B2_Direct(
					GameTextUtil.GetText("UNIT_BUILD_ALERT"),
					GameTextUtil.GetText("UNIT_LINK_ALERAT_DELETE"),
					"BTN_HAI", "BTN_IIE",
					true,
					true );

				// 実行直前でのロックを掛けていないので、反映されるまでの予約をしておく.
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				m_LinkOffExec = true;
			}
		}
	}//private void CheckButtonLinkStart() {
}
