/*
 * Runs the unit evolution screen of the main menu. The player picks a base unit from their own
 * units, the material units that the evolution master row asks for are filled in automatically,
 * and a helper unit is picked from a friend and helper list; the selection is then handed to the
 * quest select sequence. Start caches scene nodes, and PageSwitchSetting rebuilds both lists on
 * each fresh entry. Update runs once per frame as a priority chain: open error dialog, pending
 * sort request, premium helper fetch, evolve validation, tutorial gating, paging, shared input,
 * and finally the handler for the current window. Selection state lives in the m_EvolWork fields
 * and moves to other sequences through static MainMenuParam fields.
 */
using System;
using UnityEngine;

// *****************************************************************************
// * マイページシーケンス：(2.2)パーティー編集[ユニット合成] - ベース ***********
// ****— 【独自仕様 - アプリ】▼ マイページ - シーケンス - パーティ編集 - 合成 *
// *****************************************************************************

public class MainMenuSeqPartyEvolve2 : MainMenuSeq
{
	/// <summary>
	/// One row of the player's own unit list. It holds the server unit, the icon object and
	/// component (created lazily when a page first shows the row), the master row, and flags that
	/// decide what may be picked. PageSwitchSetting sets the favorite flag and SetupHaveUnitParam
	/// sets the party, level and evolution flags; the selection handlers and the NG marking read
	/// these flags.
	/// </summary>
	public class SortParamUnit{
		public ServerDataDefine.PacketStructUnit	m_UnitStruct		;
		public GameObject							m_UnitObject		;

		public MainMenuPartsCharaIcon 				m_UnitIconParts		;
		public MasterDataParamChara					m_UnitMasterData	;
		public bool									m_UnitFavorite		;

		public bool									m_CharaPartyAssign	;
		public bool									m_CharaLevelMax		; //経験値♥の有無
		public bool									m_CharaEvolEnable	; // = m_CharaLevelMax
		public bool									m_CharaEvolDataExist; //character_id(素材ではなくベース側)
		public bool									m_CharaEvolQuestOpen;

		/// <summary>
		/// Sort key written by SortCreateIDUnit or SortCreateID_Simple_Filter just before a sort.
		/// SortExec places larger keys first.
		/// </summary>
		public ulong								m_SortNum			;
	}
	/// <summary>
	/// One row of the helper list, built from friends, helpers, a tutorial dummy or a premium
	/// fetch. m_CharaPremium is set only on rows added by UpdatePremiumExec, so a later fetch can
	/// find and drop the rows of an earlier one.
	/// </summary>
	public class SortParamFriend{
		public ServerDataDefine.PacketStructFriend	m_FriendStruct		;
		public GameObject							m_UnitObject		;

		public MainMenuPartsCharaIcon 				m_UnitIconParts		;
		public MasterDataParamChara					m_UnitMasterData	;

		public bool									m_CharaLevelMax		; //経験値♥の有無
		public bool									m_CharaPremium		;

		public bool									m_Favorite		;

		/// <summary>
		/// Besides the sort keys, FriendListThinning stores here either the remaining hours of the
		/// 14 hour window or a random value, and then orders by it.
		/// </summary>
		public ulong								m_SortNum			;
	}

	// コールバック無
	const int WINDOW_NONE = -1;
	/// <summary>
	/// Window ids kept in m_WindowNow. Update picks the per-window handler from this value, and
	/// WindowSwitch uses it to turn the unit or the friend panel on.
	/// </summary>
	const int WINDOW_UNIT_BASE = 0;
	const int WINDOW_UNIT_PARTS = 1;
	const int WINDOW_FRIEND = 2;

	/// <summary>
	/// Indexes into m_LinkerObject for the nodes that Start looks up by name. The sort methods also
	/// write some of these numbers into MainMenuParam.m_SortTypeCommon as a marker of the chosen
	/// sort type.
	/// </summary>
	const int LINKER_BACK = 0;
	const int LINKER_BUTTON_SORT = 1;
	const int LINKER_BUTTON_FILTER = 2;
	const int LINKER_BUTTON_SORT_FRIEND = 3;
	const int LINKER_BUTTON_FILTER_FRIEND = 4;
	const int LINKER_BUTTON_CLEAR = 5;
	const int LINKER_BUTTON_FRIEND = 6;
	const int LINKER_BUTTON_UNIT_SELECT = 7;
	const int LINKER_BUTTON_PARTS_SELECT = 8;
	const int LINKER_BUTTON_PARTS_SELECT_2 = 9;
	const int LINKER_BUTTON_BLEND_OFF = 10;
	const int LINKER_BUTTON_BLEND_ON = 11;
	const int LINKER_BUTTON_PREMIUM = 12;
	const int LINKER_BUTTON_PREMIUM_OFF = 13;
	const int LINKER_BLEND_MONEY = 14;
	const int LINKER_LISTUNIT_PREV = 15;
	const int LINKER_LISTUNIT_NEXT = 16;
	const int LINKER_LISTUNIT_GROUP_RATE = 17;
	const int LINKER_LISTFRIEND_PREV = 18;
	const int LINKER_LISTFRIEND_NEXT = 19;
	const int LINKER_LISTFRIEND_GROUP_RATE = 20;
	const int LINKER_BUTTON_LINE_LEFT = 21;
	const int LINKER_BUTTON_LINE_RIGHT = 22;
	const int LINKER_LIST_EMPTY = 23;
	const int LINKER_MAX = 24;

	/// <summary>
	/// Indexes into m_BeginnerLabelSwitch: the beginner bonus caption and the boosted evolve cost
	/// label.
	/// </summary>
	const int OBJECT_BONUS_LABEL = 0;
	const int OBJECT_COST_BEGINNER = 1;
	const int OBJECT_MAX = 2;

	/// <summary>
	/// Slots of the evolve panel. These numbers index m_BlendUnitIconParts and
	/// m_EvolWorkMasterUnitID and are the values kept in m_EvolWorkAccessParts; material slot n
	/// corresponds to m_EvolWorkUnitParts[n - 1].
	/// </summary>
	const int UNIT_ICON_BASE = 0;
	const int UNIT_ICON_PARTS_1 = 1;
	const int UNIT_ICON_PARTS_2 = 2;
	const int UNIT_ICON_PARTS_3 = 3;
	const int UNIT_ICON_FRIEND = 4;
	const int UNIT_ICON_MAX = 5;

	/// <summary>
	/// Id of the pending premium helper request. The value 0 means nothing has been sent yet, which
	/// UpdatePremiumExec tests to decide whether to send or to poll.
	/// </summary>
	uint																m_PacketUniqueID				;
	/// <summary>
	/// Stays WINDOW_NONE until PageSwitchSetting calls WindowSwitch.
	/// </summary>
	int																	m_WindowNow						= WINDOW_NONE;
	GameObject															m_WindowObjectUnit				;
	GameObject															m_WindowObjectFriend			;
	GameObject															m_StatusWindow					;
	GameObject															m_EvolveButton					;
	GameObject[]														m_LinkerObject					= new GameObject[LINKER_MAX];

	/// <summary>
	/// Both lists are rebuilt by PageSwitchSetting. The filter sorts and the premium fetch replace
	/// these references with new list objects, so a list reference kept elsewhere can become stale.
	/// </summary>
	TemplateList<SortParamUnit>											m_SortListUnit					= new TemplateList<SortParamUnit>();
	TemplateList<SortParamFriend>										m_SortListFriend				= new TemplateList<SortParamFriend>();
	/// <summary>
	/// Last sort type applied to each list. The value 99 stands for the filter sort, and
	/// SetupHaveUnitIconAddParts checks it to reapply the filter mask.
	/// </summary>
	int																	m_SortListUnitSortType			;
	int																	m_SortListFriendSortType		;
	/// <summary>
	/// Set when a sort dialog is opened, so that Update hands the dialog's result to the friend
	/// list or to the unit list.
	/// </summary>
	bool																m_SortSelectFriend				;
	/// <summary>
	/// Evolution master row for the current base, found by the base's character id. It is null when
	/// no base is set or no row exists. When set, it enables the premium buttons, sets the helper
	/// requirements and the material ids, and supplies the cost.
	/// </summary>
	MasterDataParamCharaEvol											m_EvolWorkMasterData			;
	uint[]																m_EvolWorkMasterUnitID			= new uint[5];//0:Base 1～3:Parts 4:Friend unit_id
	/// <summary>
	/// Set true by SetupAutoPartsAssign whenever a master row is found; UpdateBlendExec refuses to
	/// proceed while it is false.
	/// </summary>
	bool																m_EvolWorkQuestOpen				;
	/// <summary>
	/// The working selection points at entries of m_SortListUnit and m_SortListFriend. Many checks
	/// compare these entries by reference, so PageSwitchSetting clears the selection before it
	/// rebuilds those lists.
	/// </summary>
	SortParamUnit														m_EvolWorkUnitBase				;
	SortParamUnit[]														m_EvolWorkUnitParts				= new SortParamUnit[3];
	SortParamFriend														m_EvolWorkFriend				;

	/// <summary>
	/// Slot being edited, one of the UNIT_ICON_* values. It indexes m_EvolWorkMasterUnitID to find
	/// the required character id, and it decides which m_EvolWorkUnitParts entry a tapped unit
	/// fills.
	/// </summary>
	int																	m_EvolWorkAccessParts			;

	/// <summary>
	/// Set by the premium button; while true, Update runs UpdatePremiumExec each frame instead of
	/// handling input.
	/// </summary>
	bool																m_PremiumExec					;
	/// <summary>
	/// True once premium helpers for the current base have been fetched, so the premium button only
	/// filters the list again locally. Confirming a new base clears it.
	/// </summary>
	bool																m_PremiumExecFinish				;
	/// <summary>
	/// Which half of the helper list is shown: premium entries or all the others.
	/// </summary>
	bool																m_PremiumListActive				;

	/// <summary>
	/// Modal error dialog. While it is non-null, Update handles nothing else until the dialog is
	/// answered or the back key is pressed.
	/// </summary>
	Dialog																m_BlendExecErrorDialog			;
	/// <summary>
	/// Set by the evolve button; while true, Update runs UpdateBlendExec each frame.
	/// </summary>
	bool																m_BlendExec						;
	MainMenuPartsCharaIcon[]											m_BlendUnitIconParts			= new MainMenuPartsCharaIcon[UNIT_ICON_MAX];
	/// <summary>
	/// Evolve cost computed by SetupBlendAfterStatus, compared with the player's coins, and passed
	/// on as MainMenuParam.m_EvolPrice.
	/// </summary>
	uint																m_BlendMoney					;
	CtrUILabelSwitch[]													m_BeginnerLabelSwitch			= new CtrUILabelSwitch[2];
	/// <summary>
	/// Confirmation dialog for losing or changing the limit break skill. The two OK flags below
	/// remember a "yes" across frames so that the checks in UpdateBlendExec don't ask again.
	/// PageSwitchSetting clears both flags.
	/// </summary>
	Dialog																m_BlendChkSkillChangeDialog		;
	bool																m_BlendChkSkillChangeOK			;
	bool																m_BlendChkPrmLimitOK			;

	/// <summary>
	/// Scroll panels of the two lists. The DraggablePanelMoveCheck added in Start reports
	/// m_DraggablePanelMoved, which the handlers read to ignore taps and long presses that were
	/// really swipes.
	/// </summary>
	GameObject															m_DragNGUIDragPanelObjUnit		;
	DraggablePanelMoveCheck												m_DragNGUIDragPanelChkUnit		;
	GameObject															m_DragNGUIDragPanelObjFriend	;
	DraggablePanelMoveCheck												m_DragNGUIDragPanelChkFriend	;

	GameObject															m_DragNGUIGlidObjUnit			;
	GameObject															m_DragNGUIGlidObjFriend			;

	/// <summary>
	/// Input locks for this frame: true means the action is blocked. Update clears them all each
	/// frame; during the tutorial it sets them all and then unlocks only the action the current
	/// step waits for.
	/// </summary>
	bool																m_ButtonClipAreaSwitch			;
	bool																m_ButtonClipUnitDetail			;
	bool																m_ButtonClipAssignBase			;
	bool																m_ButtonClipAssignParts			;
	bool																m_ButtonClipAssignFriend		;
	bool																m_ButtonClipExec				;
	bool																m_ButtonClipGoFriend			;
	bool																m_ButtonClipGoParts				;
	bool																m_ButtonClipPremium				;
	bool																m_ButtonClipSort				;

	/// <summary>
	/// Locks the unit page arrows in the same way as the clip flags.
	/// </summary>
	bool																m_ButtonListUnitSwitch			;
	/// <summary>
	/// Page count and current page of the unit list, with 100 units per page, as computed by
	/// MainMenuUtil.GetListPageMaxNo.
	/// </summary>
	int																	m_ListUnitNum					;
	int																	m_ListUnitCurrent				;
	/// <summary>
	/// Unit count shown in the "NumMsg" label. SetupAutoPartsAssign lowers it by the number of
	/// materials that were auto-assigned.
	/// </summary>
	uint																m_UnitTotal						;
	bool																m_ButtonListFriendSwitch		;
	int																	m_ListFriendNum					;
	int																	m_ListFriendCurrent				;

	/// <summary>
	/// Two-button dialog shown when the helper's friend points would hit the limit.
	/// </summary>
	Dialog																m_DialogLimitError				;

	//------------------------------------

	MainMenuUtil.FilterSelectInfo[]										m_FilterInfoList				= new MainMenuUtil.FilterSelectInfo[7];
	/// <summary>
	/// Filter icon state of each list, built in Start from the filter button nodes.
	/// </summary>
	MainMenuUtil.FilterSelectInfo[]										m_FilterInfoListFriend			= new MainMenuUtil.FilterSelectInfo[7];
	/// <summary>
	/// Entries that passed the simple filter in the last filter sort. In filter mode this list sets
	/// the page count and decides which rows are shown.
	/// </summary>
	TemplateList<SortParamUnit>											m_UnitFilterList				= new TemplateList<SortParamUnit>();
	TemplateList<SortParamFriend>										m_FriendFilterList				= new TemplateList<SortParamFriend>();

	/// <summary>
	/// Arrow nodes under the page buttons, passed by ref to GetListPageMaxNo along with the item
	/// count.
	/// </summary>
	GameObject															m_UnitObjPrev					;
	GameObject															m_UnitObjNext					;
	GameObject															m_FriendObjPrev					;
	GameObject															m_FriendObjNext					;

	/// <summary>
	/// Played by SwitchBlendBtn when the evolve button turns on.
	/// </summary>
	Animation															m_BtnEvolveAnimation			;
	
	Color																m_ColorYellow					;
	Color																m_ColorGray						;

	/// <summary>
	/// Caches scene nodes by name, adds icon components to the five evolve slots, attaches the
	/// swipe checkers and prepares the two beginner labels. PageSwitchSetting and Update use these
	/// references, so this must run first.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		m_StatusWindow					= UnityUtil.GetChildNode(this.gameObject, "SelectUnitWindow");
		// The window objects must be found before the lookups below, because most buttons are
		// searched inside them.
		m_WindowObjectUnit				= UnityUtil.GetChildNode(this.gameObject, "WindowUnit");
		m_WindowObjectFriend			= UnityUtil.GetChildNode(this.gameObject, "WindowFriend");
		m_EvolveButton					= UnityUtil.GetChildNode(this.gameObject, "ButtonEvolutionFix");
		m_LinkerObject[LINKER_BUTTON_SORT]							= UnityUtil.GetChildNode(m_WindowObjectUnit		,"ListSort");
		m_LinkerObject[LINKER_BUTTON_SORT_FRIEND]					= UnityUtil.GetChildNode(m_WindowObjectFriend	,"ListSort");
		m_LinkerObject[LINKER_BUTTON_CLEAR]							= UnityUtil.GetChildNode(m_WindowObjectUnit		,"SwitchButtonClear");
		m_LinkerObject[LINKER_BUTTON_FRIEND]						= UnityUtil.GetChildNode(m_WindowObjectUnit		,"SwitchButtonFriend");
		m_LinkerObject[LINKER_BUTTON_PARTS_SELECT]					= UnityUtil.GetChildNode(m_WindowObjectFriend	,"SwitchButtonParts");
		m_LinkerObject[LINKER_BUTTON_PARTS_SELECT_2]				= UnityUtil.GetChildNode(m_WindowObjectFriend	,"SwitchButtonPartsRet");
		m_LinkerObject[LINKER_BUTTON_PREMIUM]						= UnityUtil.GetChildNode(m_WindowObjectFriend	,"ButtonPremium");
		m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF]					= UnityUtil.GetChildNode(m_WindowObjectFriend	,"ButtonPremiumOff");

		m_LinkerObject[LINKER_LISTUNIT_PREV]						= UnityUtil.GetChildNode(m_WindowObjectUnit		,"BackPage");
		m_LinkerObject[LINKER_LISTUNIT_NEXT]						= UnityUtil.GetChildNode(m_WindowObjectUnit		,"NextPage");
		m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE]					= UnityUtil.GetChildNode(m_WindowObjectUnit		,"ListNumMsg");
		m_LinkerObject[LINKER_LISTFRIEND_PREV]						= UnityUtil.GetChildNode(m_WindowObjectFriend	,"BackPage");
		m_LinkerObject[LINKER_LISTFRIEND_NEXT]						= UnityUtil.GetChildNode(m_WindowObjectFriend	,"NextPage");
		m_LinkerObject[LINKER_LISTFRIEND_GROUP_RATE]				= UnityUtil.GetChildNode(m_WindowObjectFriend	,"ListNumMsg");
		m_LinkerObject[LINKER_BUTTON_LINE_LEFT]						= UnityUtil.GetChildNode(this.gameObject		,"LineL");
		m_LinkerObject[LINKER_BUTTON_LINE_RIGHT]					= UnityUtil.GetChildNode(this.gameObject		,"LineR");

		m_LinkerObject[LINKER_BUTTON_BLEND_OFF]						= UnityUtil.GetChildNode(m_EvolveButton			,"ButtonEvolutionOff");
		m_LinkerObject[LINKER_BUTTON_BLEND_ON]						= UnityUtil.GetChildNode(m_EvolveButton			,"ButtonEvolution");
		m_LinkerObject[LINKER_LIST_EMPTY]							= UnityUtil.GetChildNode(m_WindowObjectFriend	,"ListEmptyLabel");

		// The arrows are looked up under the page button nodes, so those nodes must be stored
		// first.
		m_UnitObjPrev	= UnityUtil.GetChildNode( m_LinkerObject[LINKER_LISTUNIT_PREV]		,"SwitchArrow");
		m_UnitObjNext	= UnityUtil.GetChildNode( m_LinkerObject[LINKER_LISTUNIT_NEXT]		,"SwitchArrow");
		m_FriendObjPrev	= UnityUtil.GetChildNode( m_LinkerObject[LINKER_LISTFRIEND_PREV]	,"SwitchArrow");
		m_FriendObjNext	= UnityUtil.GetChildNode( m_LinkerObject[LINKER_LISTFRIEND_NEXT]	,"SwitchArrow");

		m_LinkerObject[LINKER_BUTTON_FILTER]						= UnityUtil.GetChildNode(m_WindowObjectUnit		,"ListFilterBtn");
		m_LinkerObject[LINKER_BUTTON_FILTER_FRIEND]					= UnityUtil.GetChildNode(m_WindowObjectFriend	,"ListFilterBtn");
		// Replaces the seven-slot arrays from the field initializers with the info built from the
		// filter button nodes.
		m_FilterInfoList	= MainMenuUtil.SetFilterElementsInfoList( m_LinkerObject[LINKER_BUTTON_FILTER] );
		m_FilterInfoListFriend	= MainMenuUtil.SetFilterElementsInfoList( m_LinkerObject[LINKER_BUTTON_FILTER_FRIEND] );

		GameObject[] tmpCharaPartsIcon = new GameObject[UNIT_ICON_MAX];
		tmpCharaPartsIcon[ UNIT_ICON_BASE			]	= UnityUtil.GetChildNode(this.gameObject, "CharaBase");
		tmpCharaPartsIcon[ UNIT_ICON_PARTS_1		]	= UnityUtil.GetChildNode(this.gameObject, "CharaParts1");
		tmpCharaPartsIcon[ UNIT_ICON_PARTS_2		]	= UnityUtil.GetChildNode(this.gameObject, "CharaParts2");
		tmpCharaPartsIcon[ UNIT_ICON_PARTS_3		]	= UnityUtil.GetChildNode(this.gameObject, "CharaParts3");
		tmpCharaPartsIcon[ UNIT_ICON_FRIEND			]	= UnityUtil.GetChildNode(this.gameObject, "CharaFriend");
		// Each slot gets a fresh MainMenuPartsCharaIcon here. The rest of the class reaches the
		// slots only through m_BlendUnitIconParts, using the UNIT_ICON_* indexes.
		m_BlendUnitIconParts[ UNIT_ICON_BASE		]		= tmpCharaPartsIcon[ UNIT_ICON_BASE			].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[ UNIT_ICON_PARTS_1		]		= tmpCharaPartsIcon[ UNIT_ICON_PARTS_1		].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[ UNIT_ICON_PARTS_2		]		= tmpCharaPartsIcon[ UNIT_ICON_PARTS_2		].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[ UNIT_ICON_PARTS_3		]		= tmpCharaPartsIcon[ UNIT_ICON_PARTS_3		].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[ UNIT_ICON_FRIEND		]		= tmpCharaPartsIcon[ UNIT_ICON_FRIEND		].AddComponent<MainMenuPartsCharaIcon>();
		m_BlendUnitIconParts[ UNIT_ICON_BASE		].m_CharaIconType	= MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
		m_BlendUnitIconParts[ UNIT_ICON_PARTS_1		].m_CharaIconType	= MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_BlendUnitIconParts[ UNIT_ICON_PARTS_2		].m_CharaIconType	= MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_BlendUnitIconParts[ UNIT_ICON_PARTS_3		].m_CharaIconType	= MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_BlendUnitIconParts[ UNIT_ICON_FRIEND		].m_CharaIconType	= MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
		m_BlendUnitIconParts[ UNIT_ICON_BASE		].m_CharaEmptySprite= "chara_icon_empty";
		// Empty material slots show a lock sprite, while the empty base and helper slots show the
		// empty frame.
		m_BlendUnitIconParts[ UNIT_ICON_PARTS_1		].m_CharaEmptySprite= "lock1";
		m_BlendUnitIconParts[ UNIT_ICON_PARTS_2		].m_CharaEmptySprite= "lock1";
		m_BlendUnitIconParts[ UNIT_ICON_PARTS_3		].m_CharaEmptySprite= "lock1";
		m_BlendUnitIconParts[ UNIT_ICON_FRIEND		].m_CharaEmptySprite= "chara_icon_empty";

		m_ColorYellow		= ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
		m_ColorGray			= ColorUtil.GetColor(APP_COLOR.LABEL_GRAY);

		m_BtnEvolveAnimation = m_LinkerObject[LINKER_BUTTON_BLEND_ON].GetComponent<Animation>();

		//一覧表示スワイプ関連
		m_DragNGUIDragPanelObjUnit	= UnityUtil.GetChildNode(m_WindowObjectUnit,"UIDraggablePanel");
		m_DragNGUIGlidObjUnit		= UnityUtil.GetChildNode(m_WindowObjectUnit,"UIGrid");
		// When the panel node is missing, the checker stays null, and every swipe check treats
		// null as "not moved".
		if(m_DragNGUIDragPanelObjUnit != null) m_DragNGUIDragPanelChkUnit = m_DragNGUIDragPanelObjUnit.AddComponent<DraggablePanelMoveCheck>();
		m_DragNGUIDragPanelObjFriend	= UnityUtil.GetChildNode( m_WindowObjectFriend, "UIDraggablePanel");
		m_DragNGUIGlidObjFriend		= UnityUtil.GetChildNode( m_WindowObjectFriend, "UIGrid");
		if(m_DragNGUIDragPanelObjFriend != null) m_DragNGUIDragPanelChkFriend = m_DragNGUIDragPanelObjFriend.AddComponent<DraggablePanelMoveCheck>();

		// An existing CtrUILabelSwitch is reused; otherwise one is added and fetched again. The
		// bonus label uses the default layout and the cost label the overwrite layout, both
		// yellow.
		GameObject tmpObjBonus = UnityUtil.GetChildNode( this.gameObject, "BonusLabel" );
		if( tmpObjBonus != null ){
			m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ]		= tmpObjBonus.GetComponent<CtrUILabelSwitch>();
			if(	m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ] == null){ 
				UnityUtil.AddComponent(tmpObjBonus, "CtrUILabelSwitch");
				m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ]	= tmpObjBonus.GetComponent<CtrUILabelSwitch>();
			}
			m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ].SetUILayoutDefaultParam();
			m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ].SetColor( ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
			m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ].IsFadeOne( true );
		}

		GameObject tmpCostBeginner = UnityUtil.GetChildNode( this.gameObject, "ValueMoneyBeginner" );
		if( tmpCostBeginner != null ){
			m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ]		= tmpCostBeginner.GetComponent<CtrUILabelSwitch>();
			if(	m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ] == null){ 
				UnityUtil.AddComponent(tmpCostBeginner, "CtrUILabelSwitch");
				m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ]	= tmpCostBeginner.GetComponent<CtrUILabelSwitch>();
			}
			m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ].SetUILayoutOverwriteParam();
			m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ].SetColor( ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
			m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ].IsFadeOne( true );
		}
	}

	public void Update()
	{
		// No input or state is handled in a frame where PageSwitchUpdate returns false.
		if(PageSwitchUpdate() == false) return;

		// The error dialog is modal. Whether it is closed by a button or by the back key, the
		// reference is dropped and the whole frame ends here.
		if(m_BlendExecErrorDialog != null){
			if(m_BlendExecErrorDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE){
				m_BlendExecErrorDialog= null;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}else if(Input2DManager.Instance.m_BackButonInputTrigger){
				m_BlendExecErrorDialog.Close();
				m_BlendExecErrorDialog= null;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
			return;
		}

		//ダイアログ側処理中ならSkip
		if( Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SORT_UNIT_AREA))return;

		//遷移リクエスト有
		if(MainMenuParam.m_ReqestSort){
			// The sort dialog's result goes to the list chosen when the dialog was opened. The
			// sort methods clear MainMenuParam.m_ReqestSort, so the result is applied once.
			if( m_SortSelectFriend ){
				m_SortListFriendSortType = SortTypeChangeFriend(MainMenuParam.m_DialogEnterSortType,m_PremiumListActive);
			}else{
				m_SortListUnitSortType = SortTypeChange(MainMenuParam.m_DialogEnterSortType);
			}
		}

		// The premium fetch and the evolve validation are exclusive modes and take whole frames;
		// the fetch is checked first.
		if(m_PremiumExec){
			UpdatePremiumExec();
			return;
		}
		
		if(m_BlendExec){
			UpdateBlendExec();
			return;
		}

		//ボタン制御▽
		m_ButtonClipAreaSwitch		= false;
		// Every frame starts with all inputs unlocked; only the tutorial block below can lock them
		// again.
		m_ButtonClipUnitDetail		= false;
		m_ButtonClipAssignBase		= false;
		m_ButtonClipAssignParts		= false;
		m_ButtonClipAssignFriend	= false;
		m_ButtonClipExec			= false;
		m_ButtonClipGoFriend		= false;
		m_ButtonClipGoParts			= false;
		m_ButtonClipPremium			= false;
		m_ButtonClipSort			= false;
		//一覧内容の切り替え及び、ボタンのクリック補正
		m_ButtonListUnitSwitch		= false;
		m_ButtonListFriendSwitch	= false;
		//ボタン制御△
		if(Singleton<TutorialManager>.Instance != null){
			// While the tutorial is unfinished, any evolution step that is next in line is started
			// here.
			if(!Singleton<TutorialManager>.Instance.TutorialChkAllFinish()){
				if(		Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5210_00_EVOL_BASE_MSG		//- 5210-00 - [ユニット進化] ▼（チュートリアル）ユニット進化 - ベースユニット選択1
					||	Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5210_10_EVOL_BASE_TAP		//- 5210-10 - [ユニット進化] ▼（チュートリアル）ユニット進化 - ベースユニット選択2
					||	Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5210_20_EVOL_BASE_TAP		//- 5210-20 - [ユニット進化] ▼（チュートリアル）ユニット進化 - ベースユニット選択3
					||	Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5220_00_EVOL_PARTS_PRESENT	//- 5220-00 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 既定素材ユニット
					||	Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5230_00_EVOL_GO_FRIEND_MSG	//- 5230-00 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択説明
					||	Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5230_10_EVOL_GO_FRIEND_TAP	//- 5230-10 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択▷援助素材一覧へ
					||	Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5240_00_EVOL_FRIEND_MSG	//- 5240-00 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択説明
					||	Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5240_10_EVOL_FRIEND_TAP	//- 5240-10 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択1
					||	Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5240_20_EVOL_FRIEND_TAP	//- 5240-20 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択2
					||	Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5240_30_EVOL_FRIEND_FIX	//- 5240-30 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択3
				){
					Singleton<TutorialManager>.Instance.TutorialStepStart( Singleton<TutorialManager>.Instance.m_TutorialStepNext );
				}

				// When no tutorial layout is on screen and the working step is one of the message
				// steps, the step is ended and the frame returns, so input is ignored for that
				// frame.
				if(!Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk()){
					if(		Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5210_00_EVOL_BASE_MSG		//- 5210-00 - [ユニット進化] ▼（チュートリアル）ユニット進化 - ベースユニット選択1
						||	Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5220_00_EVOL_PARTS_PRESENT	//- 5220-00 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 既定素材ユニット
						||	Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5230_00_EVOL_GO_FRIEND_MSG	//- 5230-00 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択説明
						||	Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5240_00_EVOL_FRIEND_MSG	//- 5240-00 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択説明
					){
						if( Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5220_00_EVOL_PARTS_PRESENT	//- 5220-00 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 既定素材ユニット
						){
							// The preset material unit is chosen by first_select_num, with the
							// first case as the default. SortTypeChange hid this unit during the
							// tutorial; here it is put back into the grid and shown with the
							// assign effect.
							uint tmpCharaID = 43;
							switch((uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
							{
								case 1: tmpCharaID = 43; break;
								case 2: tmpCharaID = 45; break;
								case 3: tmpCharaID = 47; break;
							}
							for(int i = 0 ; i < m_SortListUnit.m_BufferSize; i++){
								if(m_SortListUnit[i] == null){continue;}
								if(m_SortListUnit[i].m_UnitStruct == null){continue;}
								if(m_SortListUnit[i].m_UnitStruct.id != tmpCharaID){continue;}
								m_SortListUnit[i].m_UnitObject.transform.parent		= m_DragNGUIGlidObjUnit.transform;
								m_SortListUnit[i].m_UnitObject.transform.localScale		= new Vector3(1,1,1);
								m_SortListUnit[i].m_UnitObject.transform.localPosition	= new Vector3(0,0,1);
								m_SortListUnit[i].m_UnitIconParts.SetAssignEffect();
								UnityUtil.SetObjectEnabled(m_SortListUnit[i].m_UnitObject,true);
								break;
							}

							// SetupAutoPartsAssign runs again after the unit becomes visible,
							// because in the tutorial it skips units whose icon is inactive.
							// Repositioning the grid places the unit in the list.
							SetupAutoPartsAssign(m_EvolWorkUnitBase,false);
							GlidRefresh();
						}
						Singleton<TutorialManager>.Instance.TutorialStepEnd();
						return;
					}
				}

				// Locks every action, then the checks below unlock the one action the current step
				// expects.
				m_ButtonClipAreaSwitch		= true;
				m_ButtonClipUnitDetail		= true;
				m_ButtonClipAssignBase		= true;
				m_ButtonClipAssignParts		= true;
				m_ButtonClipAssignFriend	= true;
				m_ButtonClipExec			= true;
				m_ButtonClipGoFriend		= true;
				m_ButtonClipGoParts			= true;
				m_ButtonClipPremium			= true;
				m_ButtonClipSort			= true;
				m_ButtonListUnitSwitch		= true;
				m_ButtonListFriendSwitch	= true;

				if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5210_10_EVOL_BASE_TAP		//- 5210-10 - [ユニット進化] ▼（チュートリアル）ユニット進化 - ベースユニット選択2
				){
					m_ButtonClipAssignBase		= false;
				}
				if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5230_10_EVOL_GO_FRIEND_TAP	//- 5230-10 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択▷援助素材一覧へ
				){
					m_ButtonClipGoFriend		= false;
				}
				if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5240_10_EVOL_FRIEND_TAP		//- 5240-10 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択1
				){
					m_ButtonClipAssignFriend	= false;
				}
				if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5240_30_EVOL_FRIEND_FIX		//- 5240-30 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択3
				){
					m_ButtonClipExec			= false;
				}

				// This step ends as soon as the screen is reached.
				if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5200_20_GO_EVOL_TAP				//- 5200-20 - [スタート] ▼（チュートリアル）スタート - ユニット進化 / ユニット進化ボタン押下
				){
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
				}

			}
		}

		// Paging runs before the shared and window handlers and doesn't stop them.
		ChangeListUnit();
		ChangeListFriend();

		//共有系で使用出来るウインドウ処理
		bool UpdateReserve = UpdateWindowWideUse();

		//通常選択ウインドウ処理
		if( UpdateReserve == false){
			// The per-window handler runs only when UpdateWindowWideUse reported that it did not
			// handle the input.
			switch(m_WindowNow){
				case WINDOW_UNIT_BASE		: UpdateWindowUnitBase();		break;
				case WINDOW_UNIT_PARTS		: UpdateWindowUnitMaterial();	break;
				case WINDOW_FRIEND			: UpdateWindowFriend();			break;
			}
		}

		// Button visibility is synced every frame from the window and the selection, including the
		// evolve button.
		ButtonSwitch();
	}

	/// <summary>
	/// Runs after the frame's Updates and passes the current scroll offset of the visible panel to
	/// every list icon that has a visible switch, so off-screen icons can hide themselves. The
	/// friend panel is read in the friend window; the unit panel is read in every other state.
	/// </summary>
	void LateUpdate()
	{
		if( m_WindowNow == WINDOW_FRIEND ){
			//援助
			float nowScroll = m_DragNGUIDragPanelObjFriend.transform.localPosition.y;
			for(int i = 0 ; i < m_SortListFriend.m_BufferSize; i++){
				if(m_SortListFriend[i] == null){ continue; }
				if(null == m_SortListFriend[i].m_UnitIconParts){ continue; }
				if(false == m_SortListFriend[i].m_UnitIconParts.m_bHasVisibleSwitch){ continue; } // 個数...の場合
				m_SortListFriend[i].m_UnitIconParts.UpdateVisibleSwitch(nowScroll);
			}
		}else{
			float nowScroll = m_DragNGUIDragPanelObjUnit.transform.localPosition.y;
			// ユニット系
			for(int i = 0 ; i < m_SortListUnit.m_BufferSize; i++){
				if(m_SortListUnit[i] == null){ continue; }
				if(null == m_SortListUnit[i].m_UnitIconParts){ continue; }
				if(false == m_SortListUnit[i].m_UnitIconParts.m_bHasVisibleSwitch){ continue; } // 個数...の場合
				m_SortListUnit[i].m_UnitIconParts.UpdateVisibleSwitch(nowScroll);
			}
		}
	}


	/// <summary>
	/// Runs every frame while m_BlendExec is set. Each pass waits on an open confirmation, stops
	/// with an error dialog, opens a new confirmation and returns, or passes every check and hands
	/// the selection to quest select. A "yes" sets the dialog's OK flag and leaves m_BlendExec set,
	/// so the next frame runs the checks again and skips the one already confirmed.
	/// </summary>
	void UpdateBlendExec()
	{
		//確認ダイアログ
		if(m_BlendChkSkillChangeDialog != null){
			// Button 01 is the "yes" button; any other answer, or the back key, cancels the whole
			// evolve attempt.
			if(m_BlendChkSkillChangeDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE){
				if(m_BlendChkSkillChangeDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01){
					m_BlendChkSkillChangeOK	= true;
				}else{
					m_BlendChkSkillChangeOK	= false;
					m_BlendExec			= false;
					SoundUtil.PlaySE(SEID.SE_MENU_RET);
				}
				m_BlendChkSkillChangeDialog= null;
			}else if(Input2DManager.Instance.m_BackButonInputTrigger){
				m_BlendChkSkillChangeDialog.Close();
				m_BlendChkSkillChangeDialog= null;
				m_BlendChkSkillChangeOK	= false;
				m_BlendExec			= false;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
			return;
		}

		//扱い上限到達時
		if( m_DialogLimitError != null ) {
			// A "no" here also clears the skill answer, so the next attempt asks both questions
			// again.
			if( m_DialogLimitError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE ) {
				if( m_DialogLimitError.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 ) {
					m_BlendChkPrmLimitOK = true;
				}else {
					m_BlendChkSkillChangeOK	= false;
					m_BlendChkPrmLimitOK	= false;
					m_BlendExec				= false;
					SoundUtil.PlaySE(SEID.SE_MENU_RET);
				}
				m_DialogLimitError.Close();
				m_DialogLimitError = null;
			}else if(Input2DManager.Instance != null && Input2DManager.Instance.m_BackButonInputTrigger){
				m_DialogLimitError.Close();
				m_DialogLimitError= null;
				m_BlendChkSkillChangeOK	= false;
				m_BlendChkPrmLimitOK	= false;
				m_BlendExec			= false;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
			return;
		}

		//強制エラーチェック
		bool ForceErrorDataChk = true;
		if(Singleton<TutorialManager>.Instance != null){
			if(!Singleton<TutorialManager>.Instance.TutorialChkAllFinish()){
				ForceErrorDataChk = false;
			}
		}
		if(ForceErrorDataChk){
			if( m_EvolWorkUnitBase != null ){
				// A base that has an evolution row but is not at max level fails here.
				if(!m_EvolWorkUnitBase.m_CharaEvolEnable){
					m_BlendExecErrorDialog =  DialogManager.Open1B("UNIT_EVOL_ERR_LEVEL_TITLE","UNIT_EVOL_ERR_LEVEL_DETAIL","BTN_OK",true,false);
					m_BlendExec			= false;
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					return;
				}
			}
			if((m_EvolWorkUnitBase == null) || ( m_EvolWorkFriend == null )){
				m_BlendExecErrorDialog =  DialogManager.Open1B("UNIT_EVOL_ERR_UNIT_TITLE","UNIT_EVOL_ERR_UNIT_DETAIL","BTN_OK",true,false);
				m_BlendExec			= false;
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				return;
			}
			//Masterの接続/データ存在チェックはＢＡ担当側が行わないので
			if(m_EvolWorkMasterData == null ){
				m_BlendExecErrorDialog =  DialogManager.Open1B("UNIT_EVOL_ERR_UNIT_TITLE","UNIT_EVOL_ERR_UNIT_DETAIL","BTN_OK",true,false);
				m_BlendExec			= false;
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				return;
			}
			// Each material slot whose master id is nonzero must hold a unit; slots whose id is 0
			// may stay empty. For example, ids {A, B, 0} with parts[1] null fail.
			bool dataAnalisys = true;
			if(m_EvolWorkMasterUnitID[ 1] != 0		&& m_EvolWorkUnitParts[0] == null){dataAnalisys=false;}
			if(m_EvolWorkMasterUnitID[ 2] != 0		&& m_EvolWorkUnitParts[1] == null){dataAnalisys=false;}
			if(m_EvolWorkMasterUnitID[ 3] != 0		&& m_EvolWorkUnitParts[2] == null){dataAnalisys=false;}
			if(!dataAnalisys){
				m_BlendExecErrorDialog =  DialogManager.Open1B("UNIT_EVOL_ERR_UNIT_TITLE","UNIT_EVOL_ERR_UNIT_DETAIL","BTN_OK",true,false);
				m_BlendExec			= false;
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				return;
			}
			// m_BlendMoney has already had any beginner boost applied by SetupBlendAfterStatus.
			if(m_BlendMoney > Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_money){
				m_BlendExecErrorDialog =  DialogManager.Open1B("UNIT_EVOL_ERR_COIN_TITLE","UNIT_EVOL_ERR_COIN_DETAIL","BTN_OK",true,false);
				m_BlendExec			= false;
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				return;
			}
			// The dialog text is chosen by the base's element. For an element not listed, only an
			// error is logged and no dialog opens, but the attempt is still cancelled.
			if(!m_EvolWorkQuestOpen){
					switch(m_EvolWorkUnitBase.m_UnitMasterData.element){
						case 2:m_BlendExecErrorDialog =  DialogManager.Open1B("UNIT_EVOL_ERR_QUEST_TITLE","UNIT_EVOL_ERR_QUEST_DETAIL_FIRE"	,"BTN_OK",true,false);	break;
						case 3:m_BlendExecErrorDialog =  DialogManager.Open1B("UNIT_EVOL_ERR_QUEST_TITLE","UNIT_EVOL_ERR_QUEST_DETAIL_WATER","BTN_OK",true,false);	break;
						case 6:m_BlendExecErrorDialog =  DialogManager.Open1B("UNIT_EVOL_ERR_QUEST_TITLE","UNIT_EVOL_ERR_QUEST_DETAIL_WIND","BTN_OK",true,false);	break;
						case 5:m_BlendExecErrorDialog =  DialogManager.Open1B("UNIT_EVOL_ERR_QUEST_TITLE","UNIT_EVOL_ERR_QUEST_DETAIL_DARK"	,"BTN_OK",true,false);	break;
						case 4:m_BlendExecErrorDialog =  DialogManager.Open1B("UNIT_EVOL_ERR_QUEST_TITLE","UNIT_EVOL_ERR_QUEST_DETAIL_LIGHT","BTN_OK",true,false);	break;
						case 1:m_BlendExecErrorDialog =  DialogManager.Open1B("UNIT_EVOL_ERR_QUEST_TITLE","UNIT_EVOL_ERR_QUEST_DETAIL_NAUGHT","BTN_OK",true,false);	break;
						default:Debug.LogError("Element Error!! - " + m_EvolWorkUnitBase.m_UnitMasterData.element);break;
					}
					m_BlendExec			= false;
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					return;
			}
			// The limit break skill of the pre-evolution row is compared with that of the
			// post-evolution row. For example, 12 and 12 ask nothing; 12 and 15 ask about a
			// change; 12 and 0 ask about deletion; a pre value of 0 never asks.
			if(!m_BlendChkSkillChangeOK){
				//進化結果で合体スキルが失われる場合は確認ダイアログ
				bool SkillLostChk = false;
				MasterDataParamChara nowBaseMaster	= MasterDataUtil.GetCharaParamFromID(m_EvolWorkMasterData.unit_id_pre);
				MasterDataParamChara nowLvMaxMaster	= MasterDataUtil.GetCharaParamFromID(m_EvolWorkMasterData.unit_id_after);
				if(nowLvMaxMaster  != null){
					if(nowBaseMaster != null){
						if(nowBaseMaster.skill_limitbreak != 0){
							if(nowBaseMaster.skill_limitbreak != nowLvMaxMaster.skill_limitbreak){
								SkillLostChk = true;
							}
						}
					}
				}
				if(SkillLostChk){
					//変更有
					if(nowLvMaxMaster.skill_limitbreak != 0){
						m_BlendChkSkillChangeDialog =  DialogManager.Open2B("UNIT_EVOL_SKILL_CHANGE_TITLE"	,"UNIT_EVOL_SKILL_CHANGE"	,"BTN_HAI","BTN_IIE",true,false);
					}else{
						m_BlendChkSkillChangeDialog =  DialogManager.Open2B("UNIT_EVOL_SKILL_DELETE_TITLE"	,"UNIT_EVOL_SKILL_DELETE"	,"BTN_HAI","BTN_IIE",true,false);
					}
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					return;
				}
			}
			// Computes the friend points this helper would grant, taking the event id in
			// m_EvolEventFP into account, and asks ChkPrmLimit whether the friend point limit
			// would be passed. If so, it asks before going on.
			if(!m_BlendChkPrmLimitOK){
				// 備考：ここ以外にはイベント名などで絞らない
				//       タイミングが、間に遷移をいれている
				uint nBlendFPEventID = MainMenuUtil.GetSelectFriendPoint( m_EvolWorkFriend.m_FriendStruct, MainMenuParam.m_EvolEventFP );
				PRM_LIMIT_ERROR_TYPE cCheckLimit = MainMenuUtil.ChkPrmLimit( 0, 0, nBlendFPEventID, 0 );
				if( cCheckLimit == PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_FP ) {
					m_DialogLimitError = DialogManager.Open2B2("UNIT_EVOL_LIMIT_FP_TITLE","UNIT_EVOL_LIMIT_FP","BTN_OK","BTN_RETURN",true,false);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					return;
				}
			}
		}

		SoundUtil.PlaySE(SEID.SE_MENU_OK);
		//進化実行時に必要なユニット情報を一時保存しておく
		//※この時もらう情報は使わない可能性もあり、キャラクエストの中での要否で使い分ける
		ServerDataDefine.PacketStructUnit[] tmpEvolWorkUnitParts = new ServerDataDefine.PacketStructUnit[ m_EvolWorkUnitParts.Length ];
		for(int p = 0 ; p < m_EvolWorkUnitParts.Length ; p++){
			if(m_EvolWorkUnitParts[p] == null){
				tmpEvolWorkUnitParts[p] = null;
				continue;
			}
			tmpEvolWorkUnitParts[p] = m_EvolWorkUnitParts[p].m_UnitStruct;
		}
		// Hands everything to quest select through MainMenuParam and preselects the evolution
		// quest id. m_BlendExec stays set after the request; PageSwitchSetting clears it when this
		// page is activated again.
		MainMenuParam.m_EvolMasterData			= m_EvolWorkMasterData;
		MainMenuParam.m_EvolQuestUnitBase		= m_EvolWorkUnitBase.m_UnitStruct;
		MainMenuParam.m_EvolQuestUnitHelper	= m_EvolWorkFriend.m_FriendStruct;
		MainMenuParam.m_EvolQuestUnitParts	= tmpEvolWorkUnitParts;
		MainMenuParam.m_EvolPrice				= m_BlendMoney;
		MainMenuParam.m_QuestBeforePage			= MAINMENU_SEQ.SEQ_PARTY_EVOLVE2;
		MainMenuParam.m_QuestAreaDirectSerectQuestId = MainMenuParam.m_EvolMasterData.quest_id;
		Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_QUEST_SELECT, false, false );
		if(Singleton<TutorialManager>.Instance != null){
			if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5240_30_EVOL_FRIEND_FIX){		//- (実装) 5240-30 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択3
				Singleton<TutorialManager>.Instance.TutorialStepEnd();
			}
		}

		return;
	}

	/**
	 *	プレミアム情報取得
	 */
	void UpdatePremiumExec()
	{
		// Runs over several frames: send the request, poll until it finishes, then merge the
		// result. Without a master row there is nothing to ask for, so the mode ends at once.
		if(m_EvolWorkMasterData == null){
			Debug.LogError("Premium Get Error!");
			m_PacketUniqueID = 0;
			m_PremiumExec = false;
			return;
		}

		if(m_PacketUniqueID == 0){
			// Sends the base's unique id and the master row's fix id, then waits for the next
			// frame.
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_QuestHelperGetEvol(m_EvolWorkUnitBase.m_UnitStruct.unique_id,m_EvolWorkMasterData.fix_id);
			return;
		}

		if(!ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID)){return;}

		PacketDataResult tmpResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);

		//共通エラーダイアログ表示／通信成功まで先に進めない
		if(tmpResult == null || tmpResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS){
			// On a failed request the id is reset, so the next premium tap sends a new request.
			m_BlendExecErrorDialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE","ERROR_MSG_WIDEUSE","BTN_OK",true,false);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			m_PacketUniqueID = 0;
			m_PremiumExec = false;
			return;
		}

		//プレミアムカード情報の書き換え
		if(m_SortListFriend != null){
			// Rebuilds the list without rows from an earlier premium fetch, destroying their
			// icons; all other rows keep their order.
			TemplateList<SortParamFriend> newSortListFriend = new TemplateList<SortParamFriend>();
			newSortListFriend.Clear();
			for(int loopnum = 0 ; loopnum < m_SortListFriend.m_BufferSize ; loopnum++){
				if(!m_SortListFriend[loopnum].m_CharaPremium){
					newSortListFriend.Add(m_SortListFriend[loopnum]);
				}else{
					m_SortListFriend[loopnum].m_UnitObject.transform.parent	= null;
					GameObject.DestroyObject( m_SortListFriend[loopnum].m_UnitObject );
					m_SortListFriend[loopnum] = null;
				}
			}
			m_SortListFriend.Release();
			m_SortListFriend = newSortListFriend;
		}
		if(ServerDataParam.m_RecvPacketQuestHelperGetEvol != null && ServerDataParam.m_RecvPacketQuestHelperGetEvol.result != null){
			// Each returned helper becomes a new row whose state is forced to premium, so
			// SetupFriendListRemake shows it on the premium side.
			ServerDataDefine.PacketStructFriend[] newFriendList = UserDataAdmin.FriendListClipNotExist( ServerDataParam.m_RecvPacketQuestHelperGetEvol.result.friend );

			if(newFriendList != null){
				for(int loopnum = 0 ; loopnum < newFriendList.Length ; loopnum++){
					SortParamFriend tmp = new SortParamFriend();
					tmp.m_FriendStruct		= newFriendList[loopnum];
					tmp.m_UnitObject		= null;
					tmp.m_UnitIconParts		= null;
					tmp.m_CharaLevelMax		= false;
					tmp.m_CharaPremium		= true;
					if(tmp.m_FriendStruct.friend_state != (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM){
						Debug.LogError("Friend Premium Flag Error!");
						tmp.m_FriendStruct.friend_state = (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM;
					}
					m_SortListFriend.Add(tmp);
				}
			}
		}
		// Marks the fetch as done for this base, so later premium taps only filter the list again
		// locally, then shows the premium side.
		ServerDataParam.m_RecvPacketQuestHelperGetEvol = null;
		m_PacketUniqueID	= 0;
		m_PremiumExec = false;
		m_PremiumExecFinish = true;

		SetupFriendListRemake(true);
	}

	void ButtonSwitch()
	{
		//BACKボタンで戻る可能な状態にあるのは、一覧表示だけ

		// ベースユニット▼
		if(m_WindowNow == WINDOW_UNIT_BASE){
			// Sets which window buttons show from m_WindowNow and the selection; the go-to-helper
			// button appears in the base window only once a base is chosen.
			if( m_EvolWorkUnitBase == null){
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_CLEAR]		,false);
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_FRIEND]	,false);
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_UNIT_SELECT]	,false);
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PARTS_SELECT]	,false);
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PARTS_SELECT_2]	,false);
			}else{
				// The activation effect plays only on the frame when the button goes from hidden
				// to shown, because the check runs before the button is enabled.
				if(!UnityUtil.ChkObjectEnabled(m_LinkerObject[LINKER_BUTTON_FRIEND])){
					Vector3 effectPos = m_LinkerObject[LINKER_BUTTON_FRIEND].transform.position;
					Singleton<EffectManager>.Instance.CreateEffect2D( ref effectPos, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveS,this.gameObject );
				}
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_CLEAR]		,false);
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_FRIEND]	,true);
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_UNIT_SELECT]	,false);
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PARTS_SELECT]	,false);
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PARTS_SELECT_2]	,false);
			}
		}
		// ベースユニット▲
		// 必須素材ユニット▼
		else if(m_WindowNow == WINDOW_UNIT_PARTS){
			if(!UnityUtil.ChkObjectEnabled(m_LinkerObject[LINKER_BUTTON_FRIEND])){
				Vector3 effectPos = m_LinkerObject[LINKER_BUTTON_FRIEND].transform.position;
				Singleton<EffectManager>.Instance.CreateEffect2D( ref effectPos, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveS,this.gameObject );
			}
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_CLEAR]		,false);
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_FRIEND]	,true);
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_UNIT_SELECT]	,false);
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PARTS_SELECT]	,false);
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PARTS_SELECT_2]	,false);
		}
		// 必須素材ユニット▲
		// 援助素材ユニット▼
		else if(m_WindowNow == WINDOW_FRIEND){
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_CLEAR]		,false);
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_FRIEND]	,false);
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_UNIT_SELECT]	,false);
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PARTS_SELECT]	,false);
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PARTS_SELECT_2]	,true);

			// The premium buttons need a base; after that, premium and premium-off are shown the
			// opposite way to m_PremiumListActive.
			if(m_EvolWorkUnitBase == null){
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PREMIUM]		,false);
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF]	,false);
			}else{
				if(m_PremiumListActive){
					UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PREMIUM]		,false);
					UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF]	,true);
				}else{
					UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PREMIUM]		,true);
					UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF]	,false);
				}
			}
		}
		// The evolve button is refreshed in every window state, including WINDOW_NONE.
		SwitchBlendBtn();
	}

	/**
	 *	共有系で使用出来るウインドウ処理
	 */
	bool UpdateWindowWideUse()
	{
		//合成用ダイアログ表示中は処理しない
		if(		Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_BLEND_EVOLVE_BASE)
			||	Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_BLEND_EVOLVE_FRIEND)
		){
			// While a base or helper confirmation dialog is open, this reports that nothing was
			// handled, so the window handler that reads that dialog's result still runs.
			return false;
		}

		// Taps are the released objects that Input2DManager flags with
		// m_TouchObjectReleaseEqualTriger.
		if(Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger){
			//進化実行
			if(!m_ButtonClipExec && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_BLEND_ON]){
				m_BlendExec = true;
				return true;
			}
			//ユニット一覧のソート
			if(!m_ButtonClipSort && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_SORT]){
				// Lists the sort types the dialog offers for own units; the dialog opens on the
				// sort type saved last time.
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
				MainMenuParam.m_DialogNowSortType = MainMenuUtil.GetSelectNowSortType( MainMenuParam.m_DialogSelectSortType, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveUnit() );
				MainMenuParam.m_IsDialog = true;
				Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SORT_UNIT_AREA);
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				m_SortSelectFriend = false;
				return true;
			}
			//援助一覧のソート
			if(!m_ButtonClipSort && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_SORT_FRIEND]){
				MainMenuParam.m_DialogSelectSortType = new MAINMENU_SORT_SEQ[]{
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER,
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_DEFAULT,
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FAVORITE,
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LOGIN_TIME,
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RANK,
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ELEMENT,
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_KIND,
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ATTACK,
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_HP,
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LEVEL,
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RARE
				};
				MainMenuParam.m_DialogNowSortType = MainMenuUtil.GetSelectNowSortType( MainMenuParam.m_DialogSelectSortType, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveFriend() );
				m_SortSelectFriend = true;
				MainMenuParam.m_IsDialog = true;
				Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SORT_UNIT_AREA);
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				return true;
			}
			//フィルターアイコン
			if(Singleton<TutorialManager>.Instance.TutorialChkAllFinish() && m_WindowNow != WINDOW_FRIEND){
				for(int posLp = 0 ; posLp < m_FilterInfoList.Length ; posLp++){
					if(!m_ButtonClipSort && Input2DManager.Instance.m_TouchObjectRelease == m_FilterInfoList[posLp].m_Obj){
						MainMenuUtil.SwitchFilterIcon( m_FilterInfoList[posLp].m_ObjNo, ref m_FilterInfoList, false );
						if(m_FilterInfoList[posLp].m_ObjNo == -1){
							m_SortListUnitSortType = SortTypeChange( Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveUnit() );
						}else{
							m_SortListUnitSortType = SortTypeChangeFilter( Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveUnit() );
						}
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						return true;
					}
				}
			}else{
				for(int posLp = 0 ; posLp < m_FilterInfoListFriend.Length ; posLp++){
					if(!m_ButtonClipSort && Input2DManager.Instance.m_TouchObjectRelease == m_FilterInfoListFriend[posLp].m_Obj){
						MainMenuUtil.SwitchFilterIcon( m_FilterInfoListFriend[posLp].m_ObjNo, ref m_FilterInfoListFriend, true );
						if(m_FilterInfoListFriend[posLp].m_ObjNo == -1){
							m_SortListFriendSortType = SortTypeChangeFriend( Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveFriend(), m_PremiumListActive );
						}else{
							m_SortListFriendSortType = SortTypeChangeFilterFriend( Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveFriend(), m_PremiumListActive );
						}
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						return true;
					}
				}
			}
			//援助素材選択へ
			if(!m_ButtonClipGoFriend && m_EvolWorkUnitBase != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_FRIEND]){
				m_EvolWorkAccessParts	= UNIT_ICON_FRIEND;
				SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
				WindowSwitch( WINDOW_FRIEND );
				SetupFriendListRemake(m_PremiumListActive);
				SetupHaveUnitIconAddParts();
				SetupBlendUnitIcon();
				SetupBlendUnitSelectArea();
				if(Singleton<TutorialManager>.Instance != null){
					if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5230_10_EVOL_GO_FRIEND_TAP	//- 5230-10 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択▷援助素材一覧へ
					){
						Singleton<TutorialManager>.Instance.TutorialStepEnd();
					}
				}
				return true;
			}
			//ユニット選択へ
			if(!m_ButtonClipGoParts && m_EvolWorkUnitBase != null){
				if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_PARTS_SELECT] || Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_PARTS_SELECT_2]){
					m_EvolWorkAccessParts	= UNIT_ICON_BASE;
					SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
					WindowSwitch( WINDOW_UNIT_BASE );
					SetupHaveUnitIconAddParts();
					SetupBlendUnitIcon();
					SetupBlendUnitSelectArea();
					return true;
				}
			}
		}

		// Long press on a filled evolve slot opens character detail for that unit. In the helper
		// window the block is also entered without the detail lock check, but nothing happens
		// unless a slot object was pressed.
		if(Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish()){
			//合成枠のユニットの詳細ダイアログ
			if(	(!m_ButtonClipUnitDetail && Input2DManager.Instance.m_LongPressObject != null && m_WindowNow != WINDOW_FRIEND && (m_DragNGUIDragPanelChkUnit == null || !m_DragNGUIDragPanelChkUnit.m_DraggablePanelMoved))
			||	(m_WindowNow == WINDOW_FRIEND && (m_DragNGUIDragPanelChkFriend == null || !m_DragNGUIDragPanelChkFriend.m_DraggablePanelMoved))
			){
				int tmpSelectParts = -1;
				if(Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[ UNIT_ICON_BASE		].gameObject){ tmpSelectParts = UNIT_ICON_BASE;		}
				if(Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[ UNIT_ICON_PARTS_1	].gameObject){ tmpSelectParts = UNIT_ICON_PARTS_1;	}
				if(Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[ UNIT_ICON_PARTS_2	].gameObject){ tmpSelectParts = UNIT_ICON_PARTS_2;	}
				if(Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[ UNIT_ICON_PARTS_3	].gameObject){ tmpSelectParts = UNIT_ICON_PARTS_3;	}
				if(Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[ UNIT_ICON_FRIEND	].gameObject){ tmpSelectParts = UNIT_ICON_FRIEND;	}

				ServerDataDefine.PacketStructUnit tmpSelectUnit = null;
				switch(tmpSelectParts){
					case UNIT_ICON_BASE		: tmpSelectUnit = m_EvolWorkUnitBase		!= null ? m_EvolWorkUnitBase.m_UnitStruct			: null; break;
					case UNIT_ICON_PARTS_1	: tmpSelectUnit = m_EvolWorkUnitParts[0]	!= null ? m_EvolWorkUnitParts[0].m_UnitStruct		: null; break;
					case UNIT_ICON_PARTS_2	: tmpSelectUnit = m_EvolWorkUnitParts[1]	!= null ? m_EvolWorkUnitParts[1].m_UnitStruct		: null; break;
					case UNIT_ICON_PARTS_3	: tmpSelectUnit = m_EvolWorkUnitParts[2]	!= null ? m_EvolWorkUnitParts[2].m_UnitStruct		: null; break;
					case UNIT_ICON_FRIEND	: tmpSelectUnit = m_EvolWorkFriend			!= null ? m_EvolWorkFriend.m_FriendStruct.unit		: null; break;
				}
				if(tmpSelectUnit != null){
					ServerDataDefine.PacketStructUnit tmpSelectLink = null;
					if(tmpSelectParts != UNIT_ICON_FRIEND){
						// Own units look up their linked unit by link_unique_id; the helper
						// carries its link in unit_link.
						tmpSelectLink = CharaLinkUtil.GetLinkUnit(tmpSelectUnit.link_unique_id);
					}else{
						tmpSelectLink = m_EvolWorkFriend.m_FriendStruct.unit_link;
					}
					MainMenuParam.m_CharaDetailCharaLevel		= tmpSelectUnit.level;
					MainMenuParam.m_CharaDetailCharaID			= tmpSelectUnit.id;
					MainMenuParam.m_CharaDetailCharaExp			= tmpSelectUnit.exp;
					MainMenuParam.m_CharaDetailCharaAddPow		= tmpSelectUnit.add_pow;
					MainMenuParam.m_CharaDetailCharaAddHP		= tmpSelectUnit.add_hp;
					MainMenuParam.m_CharaDetailCharaLBSkillLV	= tmpSelectUnit.limitbreak_lv;
					if (tmpSelectLink != null) {
						MainMenuParam.m_CharaDetailCharaLinkTYPE = tmpSelectLink.link_info;
						MainMenuParam.m_CharaDetailCharaLinkID = tmpSelectLink.id;
						MainMenuParam.m_CharaDetailCharaLinkLv = tmpSelectLink.level;
						MainMenuParam.m_CharaDetailCharaLinkAddPow = tmpSelectLink.add_pow;
						MainMenuParam.m_CharaDetailCharaLinkAddHP = tmpSelectLink.add_hp;
						// For an assist link the link points come from the unit itself; for any
						// other link they come from the linked unit.
						if(tmpSelectLink.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST ){
							MainMenuParam.m_CharaDetailCharaLinkPoint	= tmpSelectUnit.link_point;
						}else {
							MainMenuParam.m_CharaDetailCharaLinkPoint = tmpSelectLink.link_point;
						}
					}else {
						MainMenuParam.m_CharaDetailCharaLinkTYPE = 0;
						MainMenuParam.m_CharaDetailCharaLinkID = 0;
						MainMenuParam.m_CharaDetailCharaLinkLv = 0;
						MainMenuParam.m_CharaDetailCharaLinkAddPow = 0;
						MainMenuParam.m_CharaDetailCharaLinkAddHP = 0;
						MainMenuParam.m_CharaDetailCharaLinkPoint = 0;
					}
					MainMenuParam.m_CharaDetailBack	= MAINMENU_SEQ.SEQ_PARTY_EVOLVE2;
					Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false );
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					return true;
				}
				//未割り当ての素材枠はマスターデータで詳細表示
				if(tmpSelectParts >= UNIT_ICON_PARTS_1 && tmpSelectParts <= UNIT_ICON_PARTS_3){
					bool showDetail = showDetailChara(tmpSelectParts);
					if(showDetail){
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
					}
					return true;
				}
			}
			//合成枠の選択切り替え
			if(!m_ButtonClipAreaSwitch && Input2DManager.Instance.m_LongPressObject == null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger){
				int tmpSelectParts = -1;
				if(Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[ UNIT_ICON_BASE		].gameObject){ tmpSelectParts = UNIT_ICON_BASE;		}
				if(Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[ UNIT_ICON_PARTS_1	].gameObject){ tmpSelectParts = UNIT_ICON_PARTS_1;	}
				if(Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[ UNIT_ICON_PARTS_2	].gameObject){ tmpSelectParts = UNIT_ICON_PARTS_2;	}
				if(Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[ UNIT_ICON_PARTS_3	].gameObject){ tmpSelectParts = UNIT_ICON_PARTS_3;	}
				if(Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[ UNIT_ICON_FRIEND	].gameObject){ tmpSelectParts = UNIT_ICON_FRIEND;	}

				if(tmpSelectParts == UNIT_ICON_BASE && m_EvolWorkAccessParts != tmpSelectParts){
					m_EvolWorkAccessParts	= tmpSelectParts;
					SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
					WindowSwitch( WINDOW_UNIT_BASE );
					SetupHaveUnitIconAddParts();
					SetupBlendUnitIcon();
					SetupBlendUnitSelectArea();
					return true;
				}
				if(tmpSelectParts == UNIT_ICON_PARTS_1 || tmpSelectParts == UNIT_ICON_PARTS_2 || tmpSelectParts == UNIT_ICON_PARTS_3){
					// A material slot with no required character plays the NG sound and is not
					// selected.
					if(m_EvolWorkMasterUnitID[ tmpSelectParts ] == 0){
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
						return true;
					}
					if(m_EvolWorkAccessParts != tmpSelectParts){
						m_EvolWorkAccessParts	= tmpSelectParts;
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
						WindowSwitch( WINDOW_UNIT_PARTS );
						SetupHaveUnitIconAddParts();
						SetupBlendUnitIcon();
						SetupBlendUnitSelectArea();
						return true;
					}
				}
				if(tmpSelectParts == UNIT_ICON_FRIEND && m_EvolWorkAccessParts != tmpSelectParts){
					m_EvolWorkAccessParts	= tmpSelectParts;
					SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
					WindowSwitch( WINDOW_FRIEND );
					SetupFriendListRemake(m_PremiumListActive);
					SetupHaveUnitIconAddParts();
					SetupBlendUnitIcon();
					SetupBlendUnitSelectArea();
					return true;
				}
			}
		}

		//タイトルへ戻る
		if(!MainMenuParam.m_IsDialog){
			// Back-to-title is offered only outside dialogs and outside the tutorial.
			if(Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish()){
				if(BackToTitleCommon()){
					return true;
				}
			}
		}
		return false;
	}

	/**
	 *	未割り当て素材のマスターデータでキャラ詳細を表示
	 */
	bool showDetailChara( int nSelectParts )
	{
		// Returns true only when the slot is empty and a character id is required; the caller
		// plays the OK sound only then. nSelectParts must be 1 to 3.
		if(m_EvolWorkUnitParts[ nSelectParts - 1 ] != null){
			return false;
		}
		if(m_EvolWorkMasterUnitID[ nSelectParts ] != 0){
			// Detail is shown as level 1 with no bonuses and no link, since no owned unit exists.
			MainMenuParam.m_CharaDetailCharaLevel		= 1;
			MainMenuParam.m_CharaDetailCharaID			= m_EvolWorkMasterUnitID[ nSelectParts ];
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
			MainMenuParam.m_CharaDetailBack	= MAINMENU_SEQ.SEQ_PARTY_EVOLVE2;
			Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false );
			return true;
		}
		return false;
	}

	//////////////////////////////////////////////////////////////////

	/**
	 *	操作[ユニットベース選択]
	 */
	void UpdateWindowUnitBase()
	{
		//[ダイアログ]合成用キャラクター情報▽
		if( Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_BLEND_EVOLVE_BASE)){
			// The confirmation dialog writes its answer into MainMenuParam. Once it is confirmed,
			// the list entry whose struct is the same object becomes the base.
			if( MainMenuParam.m_DialogBlendBuildBaseOK && MainMenuParam.m_DialogBlendBuildBase != null){
				for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
					if(m_SortListUnit[posLp].m_UnitStruct != MainMenuParam.m_DialogBlendBuildBase){continue;}
					m_EvolWorkUnitBase = m_SortListUnit[posLp];
					SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
					m_BlendUnitIconParts[ UNIT_ICON_BASE ].SetAssignEffect();
					SetupHaveUnitIconAddParts();
					SetupBlendUnitIcon();
					SetupBlendUnitSelectArea();
					// SetupAutoPartsAssign resets the materials, the helper and the edited slot,
					// then auto-fills the materials for the new base. Clearing m_PremiumExecFinish
					// makes the next premium tap fetch again for this base.
					SetupAutoPartsAssign(m_EvolWorkUnitBase,false);
					m_PremiumExecFinish = false;
					if(Singleton<TutorialManager>.Instance != null){
						if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5210_20_EVOL_BASE_TAP	//- 5210-20 - [ユニット進化] ▼（チュートリアル）ユニット進化 - ベースユニット選択3
						){
							Singleton<TutorialManager>.Instance.TutorialStepEnd();
						}
					}
					break;
				}
				// The dialog fields are cleared even when no entry matched, so the same answer is
				// not used twice.
				MainMenuParam.m_DialogBlendBuildBaseOK	= false;
				MainMenuParam.m_DialogBlendBuildBase		= null;
				ResetFadeTiming();
			}
			return;
		}
		//[ダイアログ]合成用キャラクター情報△

		//左右へスワイプしていたらSkip
		if(m_DragNGUIDragPanelChkUnit == null || m_DragNGUIDragPanelChkUnit.m_DraggablePanelMoved == false){
			//ユニットの詳細ダイアログ
			if(!m_ButtonClipUnitDetail){
				// Long press on a list unit fills the character detail fields and switches to the
				// detail sequence.
				if(Input2DManager.Instance.m_LongPressObject != null){
					ServerDataDefine.PacketStructUnit tmpSelectData	= null;
					for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
						if(m_SortListUnit[posLp] == null || m_SortListUnit[posLp].m_UnitObject == null || m_SortListUnit[posLp].m_UnitObject != Input2DManager.Instance.m_LongPressObject){continue;}
						if(m_SortListUnit[posLp].m_UnitStruct == null){continue;}
						MainMenuParam.m_CharaDetailCharaLevel		= m_SortListUnit[posLp].m_UnitStruct.level;
						MainMenuParam.m_CharaDetailCharaID			= m_SortListUnit[posLp].m_UnitStruct.id;
						MainMenuParam.m_CharaDetailCharaExp			= m_SortListUnit[posLp].m_UnitStruct.exp;
						MainMenuParam.m_CharaDetailCharaAddPow		= m_SortListUnit[posLp].m_UnitStruct.add_pow;
						MainMenuParam.m_CharaDetailCharaAddHP		= m_SortListUnit[posLp].m_UnitStruct.add_hp;
						MainMenuParam.m_CharaDetailCharaLBSkillLV	= m_SortListUnit[posLp].m_UnitStruct.limitbreak_lv;
						tmpSelectData = CharaLinkUtil.GetLinkUnit(m_SortListUnit[posLp].m_UnitStruct.link_unique_id);
						if (tmpSelectData != null) {
							MainMenuParam.m_CharaDetailCharaLinkTYPE = tmpSelectData.link_info;
							MainMenuParam.m_CharaDetailCharaLinkID = tmpSelectData.id;
							MainMenuParam.m_CharaDetailCharaLinkLv = tmpSelectData.level;
							MainMenuParam.m_CharaDetailCharaLinkAddPow = tmpSelectData.add_pow;
							MainMenuParam.m_CharaDetailCharaLinkAddHP = tmpSelectData.add_hp;
							if(tmpSelectData.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST ){
								MainMenuParam.m_CharaDetailCharaLinkPoint	= m_SortListUnit[posLp].m_UnitStruct.link_point;
							}else {
								MainMenuParam.m_CharaDetailCharaLinkPoint = tmpSelectData.link_point;
							}
						}else {
							MainMenuParam.m_CharaDetailCharaLinkTYPE = 0;
							MainMenuParam.m_CharaDetailCharaLinkID = 0;
							MainMenuParam.m_CharaDetailCharaLinkLv = 0;
							MainMenuParam.m_CharaDetailCharaLinkAddPow = 0;
							MainMenuParam.m_CharaDetailCharaLinkAddHP = 0;
							MainMenuParam.m_CharaDetailCharaLinkPoint = 0;
						}
						MainMenuParam.m_CharaDetailBack	= MAINMENU_SEQ.SEQ_PARTY_EVOLVE2;
						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false );
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						return;
					}
				}
			}
			//ベースユニットの選択
			if(!m_ButtonClipAssignBase){
				if(Input2DManager.Instance.m_LongPressObject == null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger){
					for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
						if(m_SortListUnit[posLp] == null || m_SortListUnit[posLp].m_UnitObject == null || m_SortListUnit[posLp].m_UnitObject != Input2DManager.Instance.m_TouchObjectRelease	|| m_SortListUnit[posLp].m_UnitStruct == null){continue;}
						// A unit without an evolution row, or one with an assist or self link, is
						// refused with the NG sound. The loop ends at the tapped entry whether or
						// not it was accepted.
						if(!m_SortListUnit[posLp].m_CharaEvolDataExist){
							SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT_NG);
							break;
						}else if(m_SortListUnit[posLp].m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST || m_SortListUnit[posLp].m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK ){ //unit_idでチェックしていないので
							SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT_NG);
							break;
						}
						//編成デバイスにアサインされていても、ベースを選択するときはＯＫ▽
						if(Singleton<TutorialManager>.Instance != null){
							if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5210_10_EVOL_BASE_TAP	//- 5210-10 - [ユニット進化] ▼（チュートリアル）ユニット進化 - ベースユニット選択2
							){
								// In this tutorial step only the unit matching chara0 of the
								// default party for first_select_num is accepted.
								MasterDataDefaultParty tmp = MasterDataUtil.GetPartyParamFromID((uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num);
								if(tmp == null){
									Debug.LogError("Party SelectNum Error! - " + Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num);
									break;
								}
								if(tmp.party_chara0_id != m_SortListUnit[posLp].m_UnitStruct.id){
									SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT_NG);
									break;
								}
								Singleton<TutorialManager>.Instance.TutorialStepEnd();
							}
						}

						//編成デバイスにアサインされていても、ベースを選択するときはＯＫ△

						MainMenuParam.m_DialogBlendBuildBaseOK		= false;
						MainMenuParam.m_DialogBlendBuildBase		= m_SortListUnit[posLp].m_UnitStruct;
						Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_BLEND_EVOLVE_BASE);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						break;
					}
				}
			}
		}
	}

	/**
	 *	操作[必須素材ユニット選択]
	 */
	void UpdateWindowUnitMaterial()
	{
		//左右へスワイプしていたらSkip
		if(m_DragNGUIDragPanelChkUnit  == null || m_DragNGUIDragPanelChkUnit.m_DraggablePanelMoved == false){
			//ユニットの詳細ダイアログ
			if(!m_ButtonClipUnitDetail){
				if(Input2DManager.Instance.m_LongPressObject != null){
					ServerDataDefine.PacketStructUnit tmpSelectData	= null;
					for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
						if(m_SortListUnit[posLp] == null || m_SortListUnit[posLp].m_UnitObject == null || m_SortListUnit[posLp].m_UnitObject != Input2DManager.Instance.m_LongPressObject	|| m_SortListUnit[posLp].m_UnitStruct == null){continue;}
						MainMenuParam.m_CharaDetailCharaLevel		= m_SortListUnit[posLp].m_UnitStruct.level;
						MainMenuParam.m_CharaDetailCharaID			= m_SortListUnit[posLp].m_UnitStruct.id;
						MainMenuParam.m_CharaDetailCharaExp			= m_SortListUnit[posLp].m_UnitStruct.exp;
						MainMenuParam.m_CharaDetailCharaAddPow		= m_SortListUnit[posLp].m_UnitStruct.add_pow;
						MainMenuParam.m_CharaDetailCharaAddHP		= m_SortListUnit[posLp].m_UnitStruct.add_hp;
						MainMenuParam.m_CharaDetailCharaLBSkillLV	= m_SortListUnit[posLp].m_UnitStruct.limitbreak_lv;
						tmpSelectData = CharaLinkUtil.GetLinkUnit(m_SortListUnit[posLp].m_UnitStruct.link_unique_id);
						if (tmpSelectData != null) {
							MainMenuParam.m_CharaDetailCharaLinkTYPE = tmpSelectData.link_info;
							MainMenuParam.m_CharaDetailCharaLinkID = tmpSelectData.id;
							MainMenuParam.m_CharaDetailCharaLinkLv = tmpSelectData.level;
							MainMenuParam.m_CharaDetailCharaLinkAddPow = tmpSelectData.add_pow;
							MainMenuParam.m_CharaDetailCharaLinkAddHP = tmpSelectData.add_hp;
							if(tmpSelectData.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST ){
								MainMenuParam.m_CharaDetailCharaLinkPoint	= m_SortListUnit[posLp].m_UnitStruct.link_point;
							}else {
								MainMenuParam.m_CharaDetailCharaLinkPoint = tmpSelectData.link_point;
							}
						}else {
							MainMenuParam.m_CharaDetailCharaLinkTYPE = 0;
							MainMenuParam.m_CharaDetailCharaLinkID = 0;
							MainMenuParam.m_CharaDetailCharaLinkLv = 0;
							MainMenuParam.m_CharaDetailCharaLinkAddPow = 0;
							MainMenuParam.m_CharaDetailCharaLinkAddHP = 0;
							MainMenuParam.m_CharaDetailCharaLinkPoint = 0;
						}
						MainMenuParam.m_CharaDetailBack	= MAINMENU_SEQ.SEQ_PARTY_EVOLVE2;
						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false );
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						return;
					}
				}
			}
			//素材ユニットの選択
			if(!m_ButtonClipAssignParts){
				// A material is refused when it is in a party, already used as base or as any
				// material, marked favorite, or linked as assist or self link.
				if(Input2DManager.Instance.m_LongPressObject == null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger){
					for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
						if(m_SortListUnit[posLp] == null	|| m_SortListUnit[posLp].m_UnitObject == null	|| m_SortListUnit[posLp].m_UnitObject != Input2DManager.Instance.m_TouchObjectRelease	|| m_SortListUnit[posLp].m_UnitStruct == null){continue;}
							 
						if(	 m_SortListUnit[posLp].m_CharaPartyAssign
							|| m_SortListUnit[posLp]						== m_EvolWorkUnitBase
							|| m_SortListUnit[posLp]						== m_EvolWorkUnitParts[0]
							|| m_SortListUnit[posLp]						== m_EvolWorkUnitParts[1]
							|| m_SortListUnit[posLp]						== m_EvolWorkUnitParts[2]
						){
							SoundUtil.PlaySE(SEID.SE_MENU_NG);
							break;
						}else if(m_SortListUnit[posLp].m_UnitFavorite){
							SoundUtil.PlaySE(SEID.SE_MENU_NG);
							break;
						}else if(m_SortListUnit[posLp].m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST ||	m_SortListUnit[posLp].m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK ){
							SoundUtil.PlaySE(SEID.SE_MENU_NG);
							break;
						}
						// The unit's character id must equal the id required by the slot being
						// edited; a required id of 0 accepts any id.
						uint tmpMaterialMasterID = m_EvolWorkMasterUnitID[m_EvolWorkAccessParts];
						if(tmpMaterialMasterID != 0 && tmpMaterialMasterID != m_SortListUnit[posLp].m_UnitStruct.id){
							SoundUtil.PlaySE(SEID.SE_MENU_NG);
							break;
						}
						bool Assignok = false;
						// Slots 1 to 3 fill parts[0] to parts[2]. Picking a unit that is already
						// in the edited slot is refused above, since it equals an assigned
						// material.
						switch(m_EvolWorkAccessParts){
							case 1:m_EvolWorkUnitParts[0] =  m_SortListUnit[posLp];Assignok = true;break;
							case 2:m_EvolWorkUnitParts[1] =  m_SortListUnit[posLp];Assignok = true;break;
							case 3:m_EvolWorkUnitParts[2] =  m_SortListUnit[posLp];Assignok = true;break;
						}
						// The cost is recomputed because the assigned materials changed.
						if(Assignok){
							SoundUtil.PlaySE(SEID.SE_MENU_OK);
							m_BlendUnitIconParts[ m_EvolWorkAccessParts].SetAssignEffect();
							SetupHaveUnitIconAddParts();
							SetupBlendUnitIcon();
							SetupBlendUnitSelectArea();
							SetupBlendAfterStatus();
						}
						break;
					}
					// Runs after any tap release in the parts window, whether or not a unit was
					// assigned.
					ResetFadeTiming();
				}
			}
		}
	}

	/**
	 *	操作[援助素材ユニット選択]
	 */
	void UpdateWindowFriend()
	{
		//援助素材選択画面側から、ベース画面側にいった時も、援助素材違いだと入れ替わるので、援助素材ダイアログ▽
		if( Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_BLEND_EVOLVE_FRIEND)){
			// Handles the confirmed helper dialog. Rows before the match lose their selected mark;
			// the loop stops at the match, so later rows keep theirs.
			if( MainMenuParam.m_DialogBlendBuildFriendOK && MainMenuParam.m_DialogBlendBuildFriend != null){
				for(int posLp = 0 ; posLp < m_SortListFriend.m_BufferSize ; posLp++){
					if(m_SortListFriend[posLp].m_FriendStruct != MainMenuParam.m_DialogBlendBuildFriend){ 
						m_SortListFriend[posLp].m_UnitIconParts.DelObjectSelected();
						continue; 
					}
					m_EvolWorkFriend = m_SortListFriend[posLp];
					SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
					m_BlendUnitIconParts[ UNIT_ICON_FRIEND ].SetAssignEffect();
					SetupHaveUnitIconAddParts();
					SetupBlendUnitIcon();
					SetupBlendUnitSelectArea();
					ButtonSwitch();
					if(Singleton<TutorialManager>.Instance != null){
						if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5240_20_EVOL_FRIEND_TAP	//- 5240-20 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択2
						){
							Singleton<TutorialManager>.Instance.TutorialStepEnd();
						}
					}
					break;
				}
				MainMenuParam.m_DialogBlendBuildFriendOK	= false;
				MainMenuParam.m_DialogBlendBuildFriend		= null;
				ResetFadeTiming();
			}
			return;
		}

		if(Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger){
			//プレミアム切り替え▽
			if(!m_ButtonClipPremium && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_PREMIUM]){
				SoundUtil.PlaySE(SEID.SE_MENU_OK2);
				// Once helpers for this base are fetched, the list is only filtered again locally;
				// otherwise the next frames run the fetch.
				if(m_PremiumExecFinish){//データロード済みなら、ローカルで切り替えちゃう
					SetupFriendListRemake(true);
					return;
				}else{
					m_PremiumExec = true;
					return;
				}
			}else if(!m_ButtonClipPremium && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF]){
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				SetupFriendListRemake(false);
			}
			//プレミアム切り替え△
			//ユニットへ▼
			if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_PARTS_SELECT] || Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_PARTS_SELECT_2]){
				if(!m_ButtonClipGoParts){
					m_EvolWorkFriend		= null;
					m_EvolWorkAccessParts	= 0;
					SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
					WindowSwitch( WINDOW_UNIT_BASE );
					SetupHaveUnitIconAddParts();
					SetupBlendUnitIcon();
					SetupBlendUnitSelectArea();
					return;
				}
			}
			//ユニットへ△
		}

		//左右へスワイプしていたらSkip
		if(m_DragNGUIDragPanelChkFriend  == null || m_DragNGUIDragPanelChkFriend.m_DraggablePanelMoved == false){
			//ユニットの詳細ダイアログ
			if(!m_ButtonClipUnitDetail){
				if(Input2DManager.Instance.m_LongPressObject != null){
					for(int posLp = 0 ; posLp < m_SortListFriend.m_BufferSize ; posLp++){
						// Helper detail takes the link data from the friend's unit_link and the
						// link points from the helper unit.
						if(m_SortListFriend[posLp] == null || m_SortListFriend[posLp].m_FriendStruct == null || m_SortListFriend[posLp].m_UnitObject == null || m_SortListFriend[posLp].m_UnitObject != Input2DManager.Instance.m_LongPressObject){continue;}
						MainMenuParam.m_CharaDetailCharaLevel		= m_SortListFriend[posLp].m_FriendStruct.unit.level;
						MainMenuParam.m_CharaDetailCharaID			= m_SortListFriend[posLp].m_FriendStruct.unit.id;
						MainMenuParam.m_CharaDetailCharaExp			= m_SortListFriend[posLp].m_FriendStruct.unit.exp;
						MainMenuParam.m_CharaDetailCharaAddPow		= m_SortListFriend[posLp].m_FriendStruct.unit.add_pow;
						MainMenuParam.m_CharaDetailCharaAddHP		= m_SortListFriend[posLp].m_FriendStruct.unit.add_hp;
						MainMenuParam.m_CharaDetailCharaLBSkillLV	= m_SortListFriend[posLp].m_FriendStruct.unit.limitbreak_lv;
						MainMenuParam.m_CharaDetailCharaLinkTYPE	= m_SortListFriend[posLp].m_FriendStruct.unit_link.link_info;
						MainMenuParam.m_CharaDetailCharaLinkID		= m_SortListFriend[posLp].m_FriendStruct.unit_link.id;
						MainMenuParam.m_CharaDetailCharaLinkLv		= m_SortListFriend[posLp].m_FriendStruct.unit_link.level;
						MainMenuParam.m_CharaDetailCharaLinkAddPow	= m_SortListFriend[posLp].m_FriendStruct.unit_link.add_pow;
						MainMenuParam.m_CharaDetailCharaLinkAddHP	= m_SortListFriend[posLp].m_FriendStruct.unit_link.add_hp;
						MainMenuParam.m_CharaDetailCharaLinkPoint	= m_SortListFriend[posLp].m_FriendStruct.unit.link_point;
						MainMenuParam.m_CharaDetailBack	= MAINMENU_SEQ.SEQ_PARTY_EVOLVE2;
						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false );
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						return;
					}
				}
			}
			//ユニットの選択
			if(!m_ButtonClipAssignFriend){
				if(Input2DManager.Instance.m_LongPressObject == null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger){
					for(int posLp = 0 ; posLp < m_SortListFriend.m_BufferSize ; posLp++){
						if(m_SortListFriend[posLp] == null || m_SortListFriend[posLp].m_FriendStruct == null || m_SortListFriend[posLp].m_UnitObject == null || m_SortListFriend[posLp].m_UnitObject != Input2DManager.Instance.m_TouchObjectRelease){continue;}
						// Rows marked NG by SetupFriendListRemake for failing the helper
						// requirements cannot be picked.
						if(m_SortListFriend[posLp].m_UnitIconParts.ChkObjectSelectNG()){
							SoundUtil.PlaySE(SEID.SE_MENU_NG);
							break;
						}else{
							//アサイン済みのものを更に選択したら、アサイン解除状態へ戻す
							if(m_EvolWorkFriend == m_SortListFriend[posLp]){
								m_EvolWorkFriend = null;
								SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_CLEAR);
								SetupHaveUnitIconAddParts();
								SetupBlendUnitIcon();
								SetupBlendUnitSelectArea();
								ButtonSwitch();
								break;
							}
							if(Singleton<TutorialManager>.Instance != null){
								if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5240_10_EVOL_FRIEND_TAP	//- 5240-10 - [ユニット進化] ▼（チュートリアル）ユニット進化 - 援助素材選択1
								){
									Singleton<TutorialManager>.Instance.TutorialStepEnd();
								}
							}
							MainMenuParam.m_DialogBlendBuildFriendOK	= false;
							MainMenuParam.m_DialogBlendBuildFriend		= m_SortListFriend[posLp].m_FriendStruct;
							Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_BLEND_EVOLVE_FRIEND);
							SoundUtil.PlaySE(SEID.SE_MENU_OK);
							break;
						}
					}
					ResetFadeTiming();
				}
			}
		}
	}
	/**
	 * 合成後のステータスセットアップ
	 */
	void SetupBlendAfterStatus()
	{
		//素材の[lvの合計 * 0] ＋ [ベース + 進化素材1 + 進化素材2 ＋ 進化素材3] ベースコイン＋発生したコイン
		uint tmpMtAddSum = 0;
		tmpMtAddSum	+= m_EvolWorkUnitParts[0] != null?	(m_EvolWorkUnitParts[0].m_UnitStruct.add_hp		+ m_EvolWorkUnitParts[0].m_UnitStruct.add_pow	) : 0;
		tmpMtAddSum	+= m_EvolWorkUnitParts[1] != null?	(m_EvolWorkUnitParts[1].m_UnitStruct.add_hp		+ m_EvolWorkUnitParts[1].m_UnitStruct.add_pow	) : 0;
		tmpMtAddSum	+= m_EvolWorkUnitParts[2] != null?	(m_EvolWorkUnitParts[2].m_UnitStruct.add_hp		+ m_EvolWorkUnitParts[2].m_UnitStruct.add_pow	) : 0;
		m_BlendMoney = 0;
		m_BlendMoney += tmpMtAddSum * 0;
		// The cost is the money value of the master row, or 0 without a row. During the tutorial
		// it is forced to 0.
		m_BlendMoney += m_EvolWorkMasterData != null?					m_EvolWorkMasterData.money : 0;

		// 初期チュートリアル
		if(Singleton<TutorialManager>.Instance != null){
			if(!Singleton<TutorialManager>.Instance.TutorialChkAllFinish()){
				m_BlendMoney = 0;
			}
		}

		// Without a base or a master row, the cost label shows a placeholder and the beginner cost
		// label is cleared.
		if( m_EvolWorkUnitBase == null || m_EvolWorkUnitBase.m_UnitStruct == null || m_EvolWorkMasterData == null){
			UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode(m_StatusWindow, "ValueMoney"		), "-----");
			UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(m_StatusWindow, "ValueMoney"		), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE) );

			if(m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ] != null ){
				m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ].ClrText();
			}
			return;
		}
		//ステータスのセットアップ
		MasterDataParamChara	nowBaseMaster	= MasterDataUtil.GetCharaParamFromID(m_EvolWorkUnitBase.m_UnitStruct.id);
		MasterDataParamChara	nowLvMaxMaster	= MasterDataUtil.GetCharaParamFromID(m_EvolWorkMasterData.unit_id_after);
		if(nowBaseMaster != null && nowLvMaxMaster != null){
			CharaOnce nowBaseChara				= new CharaOnce();
			CharaOnce nowLvMaxChara				= new CharaOnce();
			nowBaseChara.CharaSetupFromID(m_EvolWorkUnitBase.m_UnitStruct.id,(int)m_EvolWorkUnitBase.m_UnitStruct.level,(int)m_EvolWorkUnitBase.m_UnitStruct.limitbreak_lv,(int)m_EvolWorkUnitBase.m_UnitStruct.add_pow,(int)m_EvolWorkUnitBase.m_UnitStruct.add_hp,m_EvolWorkUnitBase.m_UnitStruct.link_unique_id,m_EvolWorkUnitBase.m_UnitStruct.link_point);
			nowLvMaxChara.CharaSetupFromID(		nowLvMaxMaster.fix_id					,nowLvMaxMaster.level_min				,(int)m_EvolWorkUnitBase.m_UnitStruct.limitbreak_lv,(int)m_EvolWorkUnitBase.m_UnitStruct.add_pow,(int)m_EvolWorkUnitBase.m_UnitStruct.add_hp,m_EvolWorkUnitBase.m_UnitStruct.link_unique_id,m_EvolWorkUnitBase.m_UnitStruct.link_point);
			int NowAtk = nowBaseChara.m_CharaPow;
			int NowHP = nowBaseChara.m_CharaHP;
			int MaxAtk = nowLvMaxChara.m_CharaPow;
			int MaxHP = nowLvMaxChara.m_CharaHP;

			// A beginner boost whose build money value is not 100 changes m_BlendMoney itself, so
			// the coin comparison here and the coin check in UpdateBlendExec both use the boosted
			// cost.
			if( MainMenuParam.m_BeginnerBoost != null && MainMenuParam.m_BeginnerBoost.boost_build_money != 100 ){
				m_BlendMoney = MasterDataUtil.ConvertBeginnerBoostBuildMoney( ref MainMenuParam.m_BeginnerBoost, m_BlendMoney );
				if( m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ] != null ){
					m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ].ClrText();
					m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ].AddText( m_BlendMoney.ToString() );
					m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ].MessageFixUpdate();
				}
			}else{
				if( m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ] != null ){
					m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ].ClrText();
				}
			}

			// The cost is shown in red when it is more than the player's coins, and then the
			// boosted cost label is hidden.
			if(m_BlendMoney <= Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_money){
				UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(m_StatusWindow, "ValueMoney"		), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE) );
			}else{
				UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(m_StatusWindow, "ValueMoney"		), ColorUtil.GetColor(APP_COLOR.LABEL_RED) );

				// 超過したので、初期導入ラベルは描画させない
				if( m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ] != null ){
					m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ].ClrText();
				}
			}
			UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode(m_StatusWindow, "ValueMoney"		), m_BlendMoney);
		}else{
			UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode(m_StatusWindow, "ValueMoney"		), "-----");
			UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(m_StatusWindow, "ValueMoney"		), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE) );
			if( m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ] != null ){
				m_BeginnerLabelSwitch[ OBJECT_COST_BEGINNER ].ClrText();
			}
			Debug.LogError("MasterData None!");
		}
	}
	/**
	 *	所持リストのパーティクルを表示非表示するかするかしないか
	 */
	void SetupHaveUnitIconAddParts()
	{
		// Refreshes the markers on every list icon for the current window: NG, base or material
		// assigned, party assigned, and link. Icons not created yet are skipped.
		if( m_SortListUnit == null || m_SortListUnit.m_BufferSize <= 0){return;}
		if( m_WindowNow == WINDOW_UNIT_BASE){
			//ベースを選んでいるときは、SelectNGフラグを出すマーク
			for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
				if(m_SortListUnit[posLp] == null || m_SortListUnit[posLp].m_UnitIconParts == null){continue;}
				// In the base window a unit can be picked only if it has an evolution row and is
				// not linked as assist or self link; every other unit is marked NG.
				if(m_SortListUnit[posLp].m_CharaEvolDataExist && m_SortListUnit[posLp].m_UnitStruct.link_info != (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST && m_SortListUnit[posLp].m_UnitStruct.link_info != (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK ){
					m_SortListUnit[posLp].m_UnitIconParts.DelObjectSelectNG();
				}else{
					m_SortListUnit[posLp].m_UnitIconParts.SetObjectSelectNG();
				}
				bool blendAssignIcon = false;
				if( m_SortListUnit[posLp] == m_EvolWorkUnitBase ){
					//ベースで選択しているものにはマーク
					blendAssignIcon = true;
					m_SortListUnit[posLp].m_UnitIconParts.SetObjectBlendBase();
					m_SortListUnit[posLp].m_UnitIconParts.DelObjectBlendParts();
				}else if( m_SortListUnit[posLp] == m_EvolWorkUnitParts[0] ||  m_SortListUnit[posLp] == m_EvolWorkUnitParts[1] || m_SortListUnit[posLp] == m_EvolWorkUnitParts[2] ){
					//素材で選択しているものにはマーク
					blendAssignIcon = true;
					m_SortListUnit[posLp].m_UnitIconParts.DelObjectBlendBase();
					m_SortListUnit[posLp].m_UnitIconParts.SetObjectBlendParts();
				}else{
					m_SortListUnit[posLp].m_UnitIconParts.DelObjectBlendBase();
					m_SortListUnit[posLp].m_UnitIconParts.DelObjectBlendParts();
				}
				// The party marker is hidden on units already used as base or material, so only
				// one kind of marker shows.
				if(	m_SortListUnit[posLp].m_CharaPartyAssign == false || blendAssignIcon == true){
					m_SortListUnit[posLp].m_UnitIconParts.DelObjectPartyAssign();
				}else{
					m_SortListUnit[posLp].m_UnitIconParts.SetObjectPartyAssign();
				}
				// キズナ
				if(m_SortListUnit[posLp].m_UnitStruct.link_info != (uint)ServerDataDefine.LINK_INFO.LINK_INFO_NONE )
				{
					m_SortListUnit[posLp].m_UnitIconParts.SetObjectLink( m_SortListUnit[posLp].m_UnitStruct, null );
				}
				else
				{
					m_SortListUnit[posLp].m_UnitIconParts.DelObjectLink();
				}
			}
			// ベース特別処理
			if(MainMenuParam.m_FilterSelectElement == -1){
				// The filter mask is applied again only when no element filter is active and the
				// last unit sort was the filter sort.
				if(m_SortListUnitSortType == 99 ){
					SetUnitListFilterMask(m_SortListUnitSortType);
				}
			}
		}else if( m_WindowNow == WINDOW_UNIT_PARTS){
			//小素材を選んでいるときは、SelectNGフラグを出すマーク
			uint tmpEvolCharaID = m_EvolWorkMasterUnitID[ m_EvolWorkAccessParts ];
			// In the parts window, units with a character id other than the edited slot's required
			// id are NG. Units with the right id are NG when in a party, favorite, linked, or
			// already used as base or in another slot; the unit already in the edited slot stays
			// selectable. A required id of 0 applies these rules to every unit.
			for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
				//SelectNGフラグの処理
				if(m_SortListUnit[posLp] == null || m_SortListUnit[posLp].m_UnitIconParts == null){continue;}
				if( tmpEvolCharaID == 0 || tmpEvolCharaID == m_SortListUnit[posLp].m_UnitStruct.id){
					if(	m_SortListUnit[posLp].m_CharaPartyAssign
					 || m_SortListUnit[posLp] == m_EvolWorkUnitBase
					 || m_SortListUnit[posLp] == m_EvolWorkUnitParts[0]
					 || m_SortListUnit[posLp] == m_EvolWorkUnitParts[1]
					 || m_SortListUnit[posLp] == m_EvolWorkUnitParts[2]
					){
						bool blendAssignOK = false;
						switch(m_EvolWorkAccessParts){
							case 1:if(m_SortListUnit[posLp]	== m_EvolWorkUnitParts[0]) {blendAssignOK = true;}break;
							case 2:if(m_SortListUnit[posLp]	== m_EvolWorkUnitParts[1]) {blendAssignOK = true;}break;
							case 3:if(m_SortListUnit[posLp] == m_EvolWorkUnitParts[2]) {blendAssignOK = true;}break;
						}
						if(!blendAssignOK){
							m_SortListUnit[posLp].m_UnitIconParts.SetObjectSelectNG();
						}else{
							m_SortListUnit[posLp].m_UnitIconParts.DelObjectSelectNG();
						}
					}else if(m_SortListUnit[posLp].m_UnitFavorite){
						m_SortListUnit[posLp].m_UnitIconParts.SetObjectSelectNG();
					}else if(m_SortListUnit[posLp].m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST){
						m_SortListUnit[posLp].m_UnitIconParts.SetObjectSelectNG();
					}else if(m_SortListUnit[posLp].m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK){
						m_SortListUnit[posLp].m_UnitIconParts.SetObjectSelectNG();
					}else{
						m_SortListUnit[posLp].m_UnitIconParts.DelObjectSelectNG();
					}
				}else{
					m_SortListUnit[posLp].m_UnitIconParts.SetObjectSelectNG();
				}
				//マークフラグの処理
				bool blendAssignIcon = false;
				if( m_SortListUnit[posLp] == m_EvolWorkUnitBase ){
					//ベースで選択しているものにはマーク
					blendAssignIcon = true;
					m_SortListUnit[posLp].m_UnitIconParts.SetObjectBlendBase();
					m_SortListUnit[posLp].m_UnitIconParts.DelObjectBlendParts();
				}else if( m_SortListUnit[posLp] == m_EvolWorkUnitParts[0] ||  m_SortListUnit[posLp] == m_EvolWorkUnitParts[1] || m_SortListUnit[posLp] == m_EvolWorkUnitParts[2] ){
					//素材で選択しているものにはマーク
					blendAssignIcon = true;
					m_SortListUnit[posLp].m_UnitIconParts.DelObjectBlendBase();
					m_SortListUnit[posLp].m_UnitIconParts.SetObjectBlendParts();
				}else{
					m_SortListUnit[posLp].m_UnitIconParts.DelObjectBlendBase();
					m_SortListUnit[posLp].m_UnitIconParts.DelObjectBlendParts();
				}
				if(	m_SortListUnit[posLp].m_CharaPartyAssign == false || blendAssignIcon == true){
					m_SortListUnit[posLp].m_UnitIconParts.DelObjectPartyAssign();
				}else{
					m_SortListUnit[posLp].m_UnitIconParts.SetObjectPartyAssign();
				}


			}
			// ベース特別処理
			if(MainMenuParam.m_FilterSelectElement == -1){
				if(m_SortListUnitSortType == 99 ){
					SetUnitListFilterMask(m_SortListUnitSortType);
				}
			}
		}
		// Syncs the filter icons with the element filter saved for the list on screen.
		if( m_WindowNow == WINDOW_FRIEND ){
			MainMenuUtil.SwitchFilterIcon( MainMenuParam.m_FilterSelectElementFriend, ref m_FilterInfoListFriend, true );
		}else{
			MainMenuUtil.SwitchFilterIcon( MainMenuParam.m_FilterSelectElement, ref m_FilterInfoList, false );
		}
		ResetFadeTiming();

	}
	
	//////////////////////////////////////////////////////////////////

	void WindowSwitch( int nWindowType )
	{
		// The window is stored first, so the ButtonSwitch call at the end uses the new window.
		m_WindowNow = nWindowType;

		switch(nWindowType){
			case WINDOW_NONE:
				//何もしないウインドウ切り替えタイミング
				break;
			case WINDOW_UNIT_BASE:
				// The effect marks the go-to-helper button when it is about to appear for an
				// existing base.
				if( m_EvolWorkUnitBase != null && !UnityUtil.ChkObjectEnabled(m_LinkerObject[LINKER_BUTTON_FRIEND])){
					Vector3 effectPos = m_LinkerObject[LINKER_BUTTON_FRIEND].transform.position;
					Singleton<EffectManager>.Instance.CreateEffect2D( ref effectPos, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveS,this.gameObject );
				}
				UnityUtil.SetObjectEnabled( m_WindowObjectUnit		,true);
				UnityUtil.SetObjectEnabled( m_WindowObjectFriend	,false);
				MainMenuFixPlayerParam.UnderMsgRequest( Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_EVO_SEL_BASE") );
				// Loads the saved filter for this list into the dialog fields, so the filter
				// dialog opens with that list's own settings.
				LocalSaveFilter tmpFilter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeEvolveUnit();
				if(tmpFilter != null){
					MainMenuParam.m_DialogFilterSelectElement	= tmpFilter.m_FilterElements;
					MainMenuParam.m_DialogFilterSelectKind		= tmpFilter.m_FilterKinds;
					MainMenuParam.m_DialogFilterSelectKindSub	= tmpFilter.m_FilterKindsSub;
					MainMenuParam.m_DialogFilterSelectPriority	= tmpFilter.m_FilterPriority;
				}
				break;
			case WINDOW_UNIT_PARTS:
				if(!UnityUtil.ChkObjectEnabled(m_LinkerObject[LINKER_BUTTON_FRIEND])){
					Vector3 effectPos = m_LinkerObject[LINKER_BUTTON_FRIEND].transform.position;
					Singleton<EffectManager>.Instance.CreateEffect2D( ref effectPos, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveS,this.gameObject );
				}
				UnityUtil.SetObjectEnabled( m_WindowObjectUnit		,true);
				UnityUtil.SetObjectEnabled( m_WindowObjectFriend	,false);
				MainMenuFixPlayerParam.UnderMsgRequest( Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_EVO_SEL_PARTS") );
				tmpFilter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeEvolveUnit();
				if(tmpFilter != null){
					MainMenuParam.m_DialogFilterSelectElement	= tmpFilter.m_FilterElements;
					MainMenuParam.m_DialogFilterSelectKind		= tmpFilter.m_FilterKinds;
					MainMenuParam.m_DialogFilterSelectKindSub	= tmpFilter.m_FilterKindsSub;
					MainMenuParam.m_DialogFilterSelectPriority	= tmpFilter.m_FilterPriority;
				}
				break;
			case WINDOW_FRIEND:
				UnityUtil.SetObjectEnabled( m_WindowObjectUnit		,false);
				UnityUtil.SetObjectEnabled( m_WindowObjectFriend	,true);
				MainMenuFixPlayerParam.UnderMsgRequest( Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_EVO_SEL_FRIEND") );
				tmpFilter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeEvolveFriend();
				if(tmpFilter != null){
					MainMenuParam.m_DialogFilterSelectElement	= tmpFilter.m_FilterElements;
					MainMenuParam.m_DialogFilterSelectKind		= tmpFilter.m_FilterKinds;
					MainMenuParam.m_DialogFilterSelectKindSub	= tmpFilter.m_FilterKindsSub;
					MainMenuParam.m_DialogFilterSelectPriority	= tmpFilter.m_FilterPriority;
				}
				break;
			default:Debug.LogError("WindowSwitch Type Error!");break;
		}
		ButtonSwitch();
	}

	/**
	 *	パーティアサインを管理しているか
	 */
	void SetupHaveUnitParam()
	{
		if(m_SortListUnit == null){
			return;
		}
		// All four flags are cleared first, so each pass computes them from the current data
		// alone.
		for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
			if(m_SortListUnit[posLp] == null){ continue;}
			m_SortListUnit[posLp].m_CharaPartyAssign			= false;
			m_SortListUnit[posLp].m_CharaLevelMax				= false;
			m_SortListUnit[posLp].m_CharaEvolEnable				= false;
			m_SortListUnit[posLp].m_CharaEvolDataExist			= false;
		}
		for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
			if(m_SortListUnit[posLp] == null){ continue;}
			long tmpPlayerUnitUniqueID	= m_SortListUnit[posLp].m_UnitStruct.unique_id;
			bool tmpPlayerUnitAssigned	= false;
			// A unit counts as party assigned when its unique id appears in any slot of any party.
			for(int assignSeq = 0 ; assignSeq < Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length ; assignSeq++){
				if(Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[assignSeq] == null){continue;}
				for(int assignSlot = 0 ; assignSlot < Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[assignSeq].Length ; assignSlot++){
					if(Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[assignSeq][assignSlot] == null){continue;}
					if(Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[assignSeq][assignSlot].unique_id != tmpPlayerUnitUniqueID){continue;}
					tmpPlayerUnitAssigned	= true;
					break;
				}
			}
			m_SortListUnit[posLp].m_CharaPartyAssign	= tmpPlayerUnitAssigned;
		}
		//LVMaxの処理
		for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
			if(m_SortListUnit[posLp] == null || m_SortListUnit[posLp].m_UnitMasterData == null){continue;}
			// Level max when the level is at least level_max; for example level 50 with level_max
			// 50 sets the flag, and level 49 does not.
			if(m_SortListUnit[posLp].m_UnitMasterData.level_max > m_SortListUnit[posLp].m_UnitStruct.level){continue;}
			m_SortListUnit[posLp].m_CharaLevelMax	= true;
		}
		//進化データの可否の確認▽
		for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
			if(m_SortListUnit[posLp] == null){ continue;}
			// A unit can be evolved when an evolution row exists for its character id and it is at
			// max level; without a row both flags stay false.
			MasterDataParamCharaEvol tmpCharaEvol = MasterDataUtil.GetCharaEvolParamFromCharaID( m_SortListUnit[posLp].m_UnitStruct.id );
			if( tmpCharaEvol == null ){ continue;}
			m_SortListUnit[posLp].m_CharaEvolDataExist	= true;
			if(m_SortListUnit[posLp].m_UnitMasterData != null && m_SortListUnit[posLp].m_UnitMasterData.level_max <= m_SortListUnit[posLp].m_UnitStruct.level){
				m_SortListUnit[posLp].m_CharaEvolEnable		= true;
			}
		}
		//進化データの可否の確認△
	}

	void SetupBlendPartsUnitIcon(MainMenuPartsCharaIcon cCharaIconParts, ServerDataDefine.PacketStructUnit cPacketUnit, ServerDataDefine.PacketStructUnit cPacketFriendLink, uint unUnitID)
	{
		// Fills one evolve slot icon: an owned unit shows level, plus and link; with no usable
		// unit, the required character's master icon is shown without level or link; with an id of
		// 0 the slot is shown empty.
		if( null == cCharaIconParts )
		{ 
			return; 
		}

		bool tmpLoadOK = false;
		if(cPacketUnit != null){
			MasterDataParamChara tmpMasterChara		= MasterDataUtil.GetCharaParamFromID( cPacketUnit.id);
			if(tmpMasterChara != null){
				tmpLoadOK	= true;
				cCharaIconParts.SetObjectIconAlpha( tmpMasterChara );
				// The plus value is the sum of the HP and attack bonuses; for example 3 and 4 give
				// 7.
				uint tmpPLUS = cPacketUnit.add_hp + cPacketUnit.add_pow;
				uint tmpLv	 = cPacketUnit.level;
				uint tmpLvMax= (uint)tmpMasterChara.level_max;
				cCharaIconParts.SetObjectLevelAndPlus( tmpLv , tmpLvMax , tmpPLUS );

				//絆セット
				if (cPacketUnit.link_info != 0)
				{
					//一度削除
					cCharaIconParts.DelObjectLink();
					// The old link marker is removed before a new one is set. The helper slot
					// passes its unit_link as the second argument.
					cCharaIconParts.SetObjectLink(cPacketUnit, cPacketFriendLink);
				}else{
					//絆非設定
					cCharaIconParts.DelObjectLink();
				}
			}else{
				Debug.LogError( "MasterData None! - " + cPacketUnit.id);
			}
		}
		if(!tmpLoadOK){
			if(unUnitID != 0){
				MasterDataParamChara tmpMasterChara		= MasterDataUtil.GetCharaParamFromID( unUnitID );
				if(tmpMasterChara != null){
					cCharaIconParts.SetObjectIcon( tmpMasterChara );
					cCharaIconParts.DelObjectLevel();	//レベル
					cCharaIconParts.DelObjectLink();	//絆
				}else{
					Debug.LogError( "CharaMaster None! - " + unUnitID);
					cCharaIconParts.SetObjectIcon( null );
					cCharaIconParts.DelObjectLevel();	//レベル
					cCharaIconParts.DelObjectLink();	//絆
				}
			}else{
				cCharaIconParts.SetObjectIcon( null );
				cCharaIconParts.DelObjectLevel();	//レベル
				cCharaIconParts.DelObjectLink();	//絆
			}
		}
	}
	void SetupBlendUnitIcon()
	{
		// Own slots look up links themselves; only the helper slot passes a link struct, since a
		// helper's link is not among the player's units.
		ServerDataDefine.PacketStructUnit tmpBasePacketUnit		= m_EvolWorkUnitBase   != null? m_EvolWorkUnitBase.m_UnitStruct  : null;
		ServerDataDefine.PacketStructUnit tmpMt1PacketUnit		= m_EvolWorkUnitParts[0] != null? m_EvolWorkUnitParts[0].m_UnitStruct  : null;
		ServerDataDefine.PacketStructUnit tmpMt2PacketUnit		= m_EvolWorkUnitParts[1] != null? m_EvolWorkUnitParts[1].m_UnitStruct  : null;
		ServerDataDefine.PacketStructUnit tmpMt3PacketUnit		= m_EvolWorkUnitParts[2] != null? m_EvolWorkUnitParts[2].m_UnitStruct  : null;
		ServerDataDefine.PacketStructUnit tmpFrPacketUnit		= m_EvolWorkFriend != null?		  m_EvolWorkFriend.m_FriendStruct.unit  : null;
		ServerDataDefine.PacketStructUnit tmpFrPacketLink		= m_EvolWorkFriend != null?		  m_EvolWorkFriend.m_FriendStruct.unit_link  : null;
		SetupBlendPartsUnitIcon( m_BlendUnitIconParts[ UNIT_ICON_BASE		], tmpBasePacketUnit	, null, 					m_EvolWorkMasterUnitID[ 0 ]	);
		SetupBlendPartsUnitIcon( m_BlendUnitIconParts[ UNIT_ICON_PARTS_1	], tmpMt1PacketUnit		, null,						m_EvolWorkMasterUnitID[ 1 ]	);
		SetupBlendPartsUnitIcon( m_BlendUnitIconParts[ UNIT_ICON_PARTS_2	], tmpMt2PacketUnit		, null,						m_EvolWorkMasterUnitID[ 2 ]	);
		SetupBlendPartsUnitIcon( m_BlendUnitIconParts[ UNIT_ICON_PARTS_3	], tmpMt3PacketUnit		, null,						m_EvolWorkMasterUnitID[ 3 ]	);
		SetupBlendPartsUnitIcon( m_BlendUnitIconParts[ UNIT_ICON_FRIEND		], tmpFrPacketUnit		, tmpFrPacketLink,			m_EvolWorkMasterUnitID[ 4 ]	);
	}
	void SetupBlendUnitSelectArea()
	{
		// Highlights the group being edited in purple on both its label and its slot frames; the
		// other labels turn yellow. The plain select area marker goes on the helper slot when the
		// base is edited, on base and helper when a material is edited, and on the base when the
		// helper is edited.
		bool tmpSelectBase		= false;
		bool tmpSelectParts		= false;
		bool tmpSelectFriend	= false;
		switch(m_EvolWorkAccessParts){
			case 0: tmpSelectBase		= true;break;
			case 1: tmpSelectParts		= true;break;
			case 2: tmpSelectParts		= true;break;
			case 3: tmpSelectParts		= true;break;
			case 4: tmpSelectFriend		= true;break;
		}
		if(tmpSelectBase){
			UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(this.gameObject, "MarkBase"		), ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE) );
			UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(this.gameObject, "MarkMaterial"	), ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
			UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(this.gameObject, "MarkFriend"	), ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
			m_BlendUnitIconParts[ UNIT_ICON_BASE			].SetObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_1			].DelObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_2			].DelObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_3			].DelObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_FRIEND			].DelObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_BASE			].DelObjectSelectArea();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_1			].DelObjectSelectArea();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_2			].DelObjectSelectArea();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_3			].DelObjectSelectArea();
			m_BlendUnitIconParts[ UNIT_ICON_FRIEND			].SetObjectSelectArea();
		}else if(tmpSelectParts){
			UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(this.gameObject, "MarkBase"		), ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
			UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(this.gameObject, "MarkMaterial"	), ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE) );
			UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(this.gameObject, "MarkFriend"	), ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
			m_BlendUnitIconParts[ UNIT_ICON_BASE			].DelObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_1			].SetObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_2			].SetObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_3			].SetObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_FRIEND			].DelObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_BASE			].SetObjectSelectArea();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_1			].DelObjectSelectArea();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_2			].DelObjectSelectArea();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_3			].DelObjectSelectArea();
			m_BlendUnitIconParts[ UNIT_ICON_FRIEND			].SetObjectSelectArea();
		}else if(tmpSelectFriend){
			UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(this.gameObject, "MarkBase"		), ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
			UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(this.gameObject, "MarkMaterial"	), ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
			UnityUtil.SetUILabelColor(	UnityUtil.GetChildNode(this.gameObject, "MarkFriend"	), ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE) );
			m_BlendUnitIconParts[ UNIT_ICON_BASE			].DelObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_1			].DelObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_2			].DelObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_3			].DelObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_FRIEND			].SetObjectSelectAreaPurple();
			m_BlendUnitIconParts[ UNIT_ICON_BASE			].SetObjectSelectArea();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_1			].DelObjectSelectArea();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_2			].DelObjectSelectArea();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_3			].DelObjectSelectArea();
			m_BlendUnitIconParts[ UNIT_ICON_FRIEND			].DelObjectSelectArea();
		}
	}
	
	//////////////////////////////////////////////////////////////////
	
	//PageSwitchUpdateの終わり際に呼ばれる関数
	protected override void PageSwitchSetting(bool bActive,bool bBack)
	{
		// The base class runs first; nothing else happens when the page is being deactivated.
		base.PageSwitchSetting(bActive,bBack);

		if(bActive ==false){return;}

		MainMenuFixPlayerParam.CaptionRequest( MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_UNITS, GameTextUtil.GetText("CAPTION_SUB_MSG_UNIT_EVOLVE") );

		MainMenuFixPlayerParam.UnderMsgRequest( Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_EVO_SEL_BASE") );
		// Any evolve or premium mode left from the last visit is stopped, and earlier
		// confirmations are forgotten.
		m_PacketUniqueID	= 0;
		m_BlendExec			= false;
		m_PremiumExec		= false;
		m_BlendChkSkillChangeOK	= false;
		m_BlendChkPrmLimitOK	= false;
		// Returning from another sequence keeps the lists and the selection. Only the window, the
		// empty label, the filter icons and the panel height lock are set again.
		if(bBack){
			WindowSwitch( m_WindowNow );
			int FriendCount = 0;
			if(MainMenuParam.m_FilterSelectElementFriend == -1){
				FriendCount	= GetFriendListStateCnt(m_SortListFriend);
			}else{
				FriendCount	= GetFriendListStateCnt(m_FriendFilterList);
			}
			if(FriendCount >0){
				UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_LIST_EMPTY],false);				
			}else{
				UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_LIST_EMPTY],true);
			}

			if( m_WindowNow == WINDOW_FRIEND ){
				MainMenuUtil.SwitchFilterIcon( MainMenuParam.m_FilterSelectElementFriend, ref m_FilterInfoListFriend, true );
			}else{
				MainMenuUtil.SwitchFilterIcon( MainMenuParam.m_FilterSelectElement, ref m_FilterInfoList, false );
			}
			UnityUtil.SetDraggablePanelAutoLockHeight( m_DragNGUIDragPanelObjUnit, m_DragNGUIGlidObjUnit, 220f );
			UnityUtil.SetDraggablePanelAutoLockHeight( m_DragNGUIDragPanelObjFriend, m_DragNGUIGlidObjFriend, 220f );
			return;
		}
		//決定済みのサブメニュー選択情報へ強制リセット
		MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);
		MainMenuUtil.InitFilterIcon(ref m_FilterInfoListFriend, true);

		//プレミアムのステートを初期化
		MainMenuParam.m_EvolEventFP = 0;
		//参照時間の調査
		MasterDataEvent	evoEvent = null;
		// The event ids are tried in a fixed order and the first one found gives m_EvolEventFP; if
		// none is found it stays 0. The tutorial forces it back to 0.
		if(evoEvent == null){evoEvent = MasterDataUtil.GetMasterDataEventFromID( 110700 );}
		if(evoEvent == null){evoEvent = MasterDataUtil.GetMasterDataEventFromID( 110600 );}
		if(evoEvent == null){evoEvent = MasterDataUtil.GetMasterDataEventFromID( 110500 );}
		if(evoEvent == null){evoEvent = MasterDataUtil.GetMasterDataEventFromID( 110400 );}
		if(evoEvent == null){evoEvent = MasterDataUtil.GetMasterDataEventFromID( 110300 );}
		if(evoEvent == null){evoEvent = MasterDataUtil.GetMasterDataEventFromID( 110200 );}
		if(evoEvent == null){evoEvent = MasterDataUtil.GetMasterDataEventFromID( 110100 );}
		if(evoEvent != null){
			MainMenuParam.m_EvolEventFP = evoEvent.event_id;
		}
		// 初期チュートリアルのときはイベントにかかわらず友達サラクヲヒラケ
		if(Singleton<TutorialManager>.Instance != null){
			if(!Singleton<TutorialManager>.Instance.TutorialChkAllFinish()){
				MainMenuParam.m_EvolEventFP = 0;
			}
		}
		// Premium helpers belong to one base, so the fetch is marked not done and the normal side
		// is shown.
		m_PremiumExecFinish	= false;
		m_PremiumListActive	= false;
		UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode( m_StatusWindow, "ValueBonusElement"		), "-");
		UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode( m_StatusWindow, "ValueBonusKind"		), "-");
		UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode( m_StatusWindow, "ValueBonusLevel"		), "-");

		// 初期導入用ラベル表示
		if( MainMenuParam.m_BeginnerBoost != null ){
			// The bonus label lists each boost whose value is not 100, using its text template.
			if( m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ] != null ){
				m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ].ClrText();

				if( MainMenuParam.m_BeginnerBoost.boost_stamina_use != 100 ){
					m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ].AddText( 
						string.Format(
							GameTextUtil.GetText("BEGINNER_BOOST_USE_STAMINA_LABEL"),
							MasterDataUtil.GetBeginnerBoostDrawStamina( ref MainMenuParam.m_BeginnerBoost )
						)
					);
				}
				if( MainMenuParam.m_BeginnerBoost.boost_build_money != 100 ){
					m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ].AddText( 
						string.Format(
							GameTextUtil.GetText("BEGINNER_BOOST_USE_COIN_LABEL"),
							MasterDataUtil.GetBeginnerBoostDrawBuildMoney( ref MainMenuParam.m_BeginnerBoost )
						)
					);
				}
				m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ].MessageFixUpdate();
			}
		}else{
			if( m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ] != null ){
				m_BeginnerLabelSwitch[ OBJECT_BONUS_LABEL ].ClrText();
			}
		}


		// New arrays are made instead of clearing the old ones, so nothing keeps pointing at last
		// visit's selection.
		m_EvolWorkMasterData	= null;
		m_EvolWorkMasterUnitID	= new uint[5];
		m_EvolWorkQuestOpen		= false;
		m_EvolWorkUnitBase		= null;
		m_EvolWorkUnitParts		= new SortParamUnit[3];
		m_EvolWorkFriend		= null;

		m_EvolWorkAccessParts	= 0;
		//ユニットリスト▼
		if(m_SortListUnit != null){
			// Each icon is detached from the grid before it is destroyed, and the reference is
			// dropped so later passes create new icons.
			for(int releaseLp = 0 ; releaseLp < m_SortListUnit.m_BufferSize ; releaseLp++){
				if(m_SortListUnit[releaseLp].m_UnitObject != null) m_SortListUnit[releaseLp].m_UnitObject.transform.parent	= null;
				GameObject.DestroyObject(m_SortListUnit[releaseLp].m_UnitObject);
				m_SortListUnit[releaseLp].m_UnitObject = null;
			}
			m_SortListUnit.Clear();
		}
		if(m_SortListFriend != null){
			for(int releaseLp = 0 ; releaseLp < m_SortListFriend.m_BufferSize ; releaseLp++){
				if(m_SortListFriend[releaseLp].m_UnitObject != null) m_SortListFriend[releaseLp].m_UnitObject.transform.parent	= null;
				GameObject.DestroyObject(m_SortListFriend[releaseLp].m_UnitObject);
				m_SortListFriend[releaseLp].m_UnitObject = null;
			}
			m_SortListFriend.Clear();
		}
		TemplateList<long>		tmpFavoCharaUnitList	= Singleton<LocalSaveManager>.Instance.LoadFuncAddFavoriteUnit();
		m_SortListUnit.Clear();
		// The capacity follows the player's unit list length; null slots in that list are skipped.
		m_SortListUnit.Alloc(Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length);
		for( int posLp = 0 ; posLp < Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length ; posLp++){
			if( Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[posLp] == null ){ continue;}

			SortParamUnit	tmpList					= new SortParamUnit();
			tmpList.m_UnitStruct		= Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[posLp];
			tmpList.m_UnitObject		= null;
			tmpList.m_UnitIconParts		= null;

			tmpList.m_CharaPartyAssign	= false;
			tmpList.m_CharaLevelMax		= false;
			tmpList.m_CharaEvolEnable		= false;
			tmpList.m_CharaEvolDataExist	= false;
			tmpList.m_CharaEvolQuestOpen	= false;
			if(tmpFavoCharaUnitList != null){
				// Favorites are matched by unit unique id against the locally saved list.
				tmpList.m_UnitFavorite		= tmpFavoCharaUnitList.ChkInside( TemplateListSort.ChkInsideLong , tmpList.m_UnitStruct.unique_id);
			}else{
				tmpList.m_UnitFavorite		= false;
			}
			m_SortListUnit.Add( tmpList);

		}
		//ユニットリスト▲

		//援助リスト▼
		if(Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL) && Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL))
		{
			// While the evolution tutorial group is active and unfinished, the helper list is one
			// dummy friend built from chara4 and its level in the default party of
			// first_select_num.
			MasterDataDefaultParty tmpMaster = MasterDataUtil.GetPartyParamFromID((uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num);
			if(tmpMaster != null){
				SortParamFriend tmp = new SortParamFriend();
				tmp.m_FriendStruct		= MainMenuUtil.CreateDummyFriend(tmpMaster.party_chara4_id,tmpMaster.party_chara4_level,"Acquire");
				tmp.m_UnitObject		= null;
				tmp.m_UnitIconParts		= null;
				tmp.m_UnitMasterData	=  null;
				tmp.m_CharaLevelMax		= false;
				tmp.m_CharaPremium		= false;
				tmp.m_Favorite			= false;
				m_SortListFriend.Add(tmp);
			}
		}else 
		{
			TemplateList<uint> tmpFavoFriendUserIDList = Singleton<LocalSaveManager>.Instance.LoadFuncAddFavoriteFriend(); //お気に入り参照
			//援助の全データ分の長さを確保
			int remakeSaveCount = 0;
			// The capacity covers friends and helpers together; FriendListThinning then builds the
			// list that is actually used.
			if(Singleton<UserDataAdmin>.Instance.m_StructHelperList != null){
				 remakeSaveCount += Singleton<UserDataAdmin>.Instance.m_StructHelperList.Length;
			}
			if(Singleton<UserDataAdmin>.Instance.m_StructFriendList != null){
				 remakeSaveCount += Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length;
			}
			m_SortListFriend.Clear();
			m_SortListFriend.Alloc(remakeSaveCount);
			//フレンドの書き込み
			if(Singleton<UserDataAdmin>.Instance.m_StructFriendList != null){
				for(int posLp = 0 ; posLp < Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length ; posLp++){
					if( Singleton<UserDataAdmin>.Instance.m_StructFriendList[posLp] == null ){ continue;}
					SortParamFriend	tmp = new SortParamFriend();
					tmp.m_FriendStruct		= Singleton<UserDataAdmin>.Instance.m_StructFriendList[posLp];
					tmp.m_UnitObject		= null;
					tmp.m_UnitIconParts		= null;
					tmp.m_CharaLevelMax		= false;
					tmp.m_CharaPremium		= false;
					if(tmpFavoFriendUserIDList != null){
						tmp.m_Favorite			= tmpFavoFriendUserIDList.ChkInside( TemplateListSort.ChkInsideUint , tmp.m_FriendStruct.user_id);
					}else{
						tmp.m_Favorite			= false;
					}
					m_SortListFriend.Add( tmp);
				}
			}
			//助っ人の書き込み
			if(Singleton<UserDataAdmin>.Instance.m_StructHelperList != null){
				for(int posLp = 0 ; posLp < Singleton<UserDataAdmin>.Instance.m_StructHelperList.Length ; posLp++){
					if( Singleton<UserDataAdmin>.Instance.m_StructHelperList[posLp] == null ){ continue;}
					SortParamFriend	tmp = new SortParamFriend();
					tmp.m_FriendStruct		= Singleton<UserDataAdmin>.Instance.m_StructHelperList[posLp];
					tmp.m_UnitObject		= null;
					tmp.m_UnitIconParts		= null;
					tmp.m_CharaLevelMax		= false;
					tmp.m_CharaPremium		= false;
					if(tmpFavoFriendUserIDList != null){
						tmp.m_Favorite			= tmpFavoFriendUserIDList.ChkInside( TemplateListSort.ChkInsideUint , tmp.m_FriendStruct.user_id);
					}else{
						tmp.m_Favorite			= false;
					}
					m_SortListFriend.Add( tmp);
				}
			}
			m_SortListFriend	= FriendListThinning(m_SortListFriend);
		}
		//助っ人リスト△

		//MasterDataの書き込み▼
		for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
			if(m_SortListUnit[posLp] == null){continue;}
			if(m_SortListUnit[posLp].m_UnitStruct == null){continue;}
			// Master rows are attached after the lists are built; the sort keys and the filters
			// below read them.
			m_SortListUnit[posLp].m_UnitMasterData	= MasterDataUtil.GetCharaParamFromID( m_SortListUnit[posLp].m_UnitStruct.id);
			if(m_SortListUnit[posLp].m_UnitMasterData == null){
				Debug.LogError("MasterData None! - " + m_SortListUnit[posLp].m_UnitStruct.id);
			}

		}

		//ソート系
		m_SortListFriendSortType	= Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveFriend();

		//ソート系::フィルタリング系読み込み
		LocalSaveFilter tmpSaveFilter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeEvolveFriend();
		// The saved helper filter is loaded into the shared dialog fields before
		// SetupFriendListRemake sorts the helper list.
		if(tmpSaveFilter  != null){
			MainMenuParam.m_DialogFilterSelectElement	= tmpSaveFilter.m_FilterElements		;
			MainMenuParam.m_DialogFilterSelectKind		= tmpSaveFilter.m_FilterKinds			;
			MainMenuParam.m_DialogFilterSelectKindSub	= tmpSaveFilter.m_FilterKindsSub		;
			MainMenuParam.m_DialogFilterSelectPriority	= tmpSaveFilter.m_FilterPriority		;
		}

		SetupFriendListRemake(false);
		// Party, level and evolution flags must be ready before the unit sort below, because
		// SortCreateIDUnit reads the party flag.
		SetupHaveUnitParam();
		m_ListUnitNum							= MainMenuUtil.GetListPageMaxNo(Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length, 100, ref m_UnitObjPrev, ref m_UnitObjNext );

		//チュートリアル中は固定のソートからスタート
		bool skipSort = true;
		// During the evolution tutorial the unit list starts with sort type 5 instead of the saved
		// type.
		if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL) && !Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL)){
			m_SortListUnitSortType		= SortTypeChange(5);
			skipSort	= false;
		}
		if(skipSort){
			// Each sort method saves the dialog filter fields back under its own list, so the
			// matching saved filter is loaded into them just before each sort.
			tmpSaveFilter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeEvolveUnit();
			if(tmpSaveFilter  != null){
				MainMenuParam.m_DialogFilterSelectElement	= tmpSaveFilter.m_FilterElements		;
				MainMenuParam.m_DialogFilterSelectKind		= tmpSaveFilter.m_FilterKinds			;
				MainMenuParam.m_DialogFilterSelectKindSub	= tmpSaveFilter.m_FilterKindsSub		;
				MainMenuParam.m_DialogFilterSelectPriority	= tmpSaveFilter.m_FilterPriority		;
			}
			m_SortListUnitSortType		= SortTypeChange(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveUnit()	);
		}

		tmpSaveFilter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeEvolveFriend();
		if(tmpSaveFilter  != null){
			MainMenuParam.m_DialogFilterSelectElement	= tmpSaveFilter.m_FilterElements		;
			MainMenuParam.m_DialogFilterSelectKind		= tmpSaveFilter.m_FilterKinds			;
			MainMenuParam.m_DialogFilterSelectKindSub	= tmpSaveFilter.m_FilterKindsSub		;
			MainMenuParam.m_DialogFilterSelectPriority	= tmpSaveFilter.m_FilterPriority		;
		}
		m_SortListFriendSortType	= SortTypeChangeFriend(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveFriend()	,false);

		bool tmpDefaultWindowInit = true;
		if(tmpDefaultWindowInit){
			// The page opens in the base window.
			WindowSwitch( WINDOW_NONE );
			WindowSwitch( WINDOW_UNIT_BASE );
		}

		//初期状態で素材の割り当て状態を作っておく
		SetupAutoPartsAssign(m_EvolWorkUnitBase ,false);

		// Refreshes markers, slot icons, highlights and cost for the empty selection, then
		// repositions the grid.
		SetupHaveUnitIconAddParts();
		SetupBlendUnitIcon();
		SetupBlendUnitSelectArea();
		SetupBlendAfterStatus();
		GlidRefresh();
		uint tmpCharaUnitTotalnum	= Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;
		m_UnitTotal					= (uint)m_SortListUnit.m_BufferSize;
		// When the list holds more units than total_unit, the count is wrapped in NGUI red color
		// tags.
		if(m_UnitTotal <= tmpCharaUnitTotalnum){
			UnityUtil.SetUILabelValue( UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, tmpCharaUnitTotalnum) );
		}else{
			UnityUtil.SetUILabelValue( UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]" + m_UnitTotal +"[-]", tmpCharaUnitTotalnum) );
		}
	}
	public void SetupFriendListRemake( bool bPremium )
	{
		// Rebuilds the visible helper rows for the chosen side: premium or normal. The premium
		// buttons appear only when a master row exists.
		m_PremiumListActive	= bPremium;

		if( m_EvolWorkMasterData == null ){
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PREMIUM]		, false );
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF]	, false);
		}else{
			if( m_PremiumListActive ){
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PREMIUM]		, false );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF]	, true);
			}else{
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PREMIUM]		, true );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF]	, false);
			}
		}

		//いったん、全ての援助リストを外しておく
		for(int posLp = 0 ; posLp < m_SortListFriend.m_BufferSize ; posLp++){
			// Every helper icon is first detached and hidden; only rows that pass below are given
			// fresh icon data.
			if(	m_SortListFriend[posLp] != null && m_SortListFriend[posLp].m_UnitObject != null ){
				m_SortListFriend[posLp].m_UnitObject.transform.parent = null;
				UnityUtil.SetObjectEnabledOnce( m_SortListFriend[posLp].m_UnitObject,false);
			}
		}
		//そして、使う分だけリストセットする
		for(int posLp = 0 ; posLp < m_SortListFriend.m_BufferSize ; posLp++){
			// Rows of the other side are skipped and stay hidden.
			if( m_SortListFriend[posLp].m_FriendStruct == null){ continue;}
			//現在のプレミアム表示する側のキャラをReject
			if( m_PremiumListActive ){
				if(	m_SortListFriend[posLp].m_FriendStruct.friend_state !=  (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM ){
					continue;
				}
			}else{
				if(	m_SortListFriend[posLp].m_FriendStruct.friend_state ==  (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM ){
					continue;
				}
			}
			//アイコンのデータが無いキャラをリジェクト
			if(m_SortListFriend[posLp].m_UnitMasterData == null){
				// The master row is looked up lazily; rows whose unit has no master row are logged
				// and stay hidden.
				m_SortListFriend[posLp].m_UnitMasterData	= MasterDataUtil.GetCharaParamFromID( m_SortListFriend[posLp].m_FriendStruct.unit.id);
			}
			if(m_SortListFriend[posLp].m_UnitMasterData == null){
				Debug.LogError("MasterData None!");
				continue;
			}

			//一覧はselscting以外では常に表示する
			if(m_SortListFriend[posLp].m_UnitObject == null){
				// An icon is created only the first time a row is shown, and is reused after that.
				m_SortListFriend[posLp].m_UnitObject = UnityEngine.Object.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084) as GameObject;
				m_SortListFriend[posLp].m_UnitObject.transform.localScale		= new Vector3(1,1,1);
				m_SortListFriend[posLp].m_UnitObject.transform.localPosition	= new Vector3(0,0,0);
			}
			if(m_SortListFriend[posLp].m_UnitIconParts == null){
				m_SortListFriend[posLp].m_UnitIconParts = m_SortListFriend[posLp].m_UnitObject.AddComponent<MainMenuPartsCharaIcon>();
			}
			m_SortListFriend[posLp].m_UnitIconParts.m_CharaIconType		= MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
			m_SortListFriend[posLp].m_UnitIconParts.SetDraggablePanel();
			m_SortListFriend[posLp].m_UnitIconParts.SetObjectIconAlpha( m_SortListFriend[posLp].m_UnitMasterData );
			m_SortListFriend[posLp].m_UnitIconParts.SetObjectUserName( m_SortListFriend[posLp].m_FriendStruct.user_name ,5);
			if (m_SortListFriend[posLp].m_FriendStruct.unit.link_info != (uint)ServerDataDefine.LINK_INFO.LINK_INFO_NONE)
			{
				m_SortListFriend[posLp].m_UnitIconParts.SetObjectLink( m_SortListFriend[posLp].m_FriendStruct.unit , m_SortListFriend[posLp].m_FriendStruct.unit_link );
			}
			else
			{
				m_SortListFriend[posLp].m_UnitIconParts.DelObjectLink();
			}

			//友情度
			MainMenuPartsCharaIcon cCharaIcon = m_SortListFriend[posLp].m_UnitIconParts;

			// A helper without a local use record counts as a first visit for the friend point
			// display; premium rows always pass true.
			bool isVisitationFriend = ( Singleton<LocalSaveManager>.Instance.GetLocalSaveUseFriend( m_SortListFriend[posLp].m_FriendStruct.user_id ) == null );

			switch( (ServerDataDefine.FRIEND_STATE)m_SortListFriend[posLp].m_FriendStruct.friend_state )
			{
				case ServerDataDefine.FRIEND_STATE.FRIEND_STATE_SUCCESS:				//!< 友達状態：成立
					cCharaIcon.SetObjectFriendPt( MainMenuPartsCharaIcon.FRIENDPOINT.PT_FRIEND, isVisitationFriend, MainMenuParam.m_EvolEventFP );
					break;
				case ServerDataDefine.FRIEND_STATE.FRIEND_STATE_WAIT_ME:				//!< 友達状態：申請中（自分から）
					cCharaIcon.SetObjectFriendPt( MainMenuPartsCharaIcon.FRIENDPOINT.PT_SUPPORT, isVisitationFriend, MainMenuParam.m_EvolEventFP );
					break;
				case ServerDataDefine.FRIEND_STATE.FRIEND_STATE_WAIT_HIM:				//!< 友達状態：申請確認中
					cCharaIcon.SetObjectFriendPt( MainMenuPartsCharaIcon.FRIENDPOINT.PT_SUPPORT, isVisitationFriend, MainMenuParam.m_EvolEventFP );
					break;
				case ServerDataDefine.FRIEND_STATE.FRIEND_STATE_UNRELATED:				//!< 友達状態：助っ人（申請なし）
					cCharaIcon.SetObjectFriendPt( MainMenuPartsCharaIcon.FRIENDPOINT.PT_SUPPORT, isVisitationFriend, MainMenuParam.m_EvolEventFP );
					break;
				case ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM:				//!< 特殊：プレミアム
					cCharaIcon.SetObjectFriendPt( MainMenuPartsCharaIcon.FRIENDPOINT.PT_PREMIUM, true, MainMenuParam.m_EvolEventFP );
					break;
			}//Switch

			//友情度√

			//援助素材の条件チェック
			if(m_EvolWorkMasterData != null){
				// Requirement check: the element must match unless friend_elem is 0, the kind must
				// match either the main kind or the sub kind unless friend_kind is 0, and the
				// unit's level must be at least friend_level. For example, with friend_elem 0,
				// friend_kind 0 and friend_level 30, a level 29 helper is marked NG and cannot be
				// picked.
				bool bMatchISkindAndElem = true;
				if(		m_EvolWorkMasterData.friend_elem  != 0						&& m_EvolWorkMasterData.friend_elem != m_SortListFriend[posLp].m_UnitMasterData.element){	//属性しっかりチェック
					bMatchISkindAndElem = false;
				}else if(	m_EvolWorkMasterData.friend_kind  != 0						&& m_EvolWorkMasterData.friend_kind != m_SortListFriend[posLp].m_UnitMasterData.kind && m_EvolWorkMasterData.friend_kind != m_SortListFriend[posLp].m_UnitMasterData.sub_kind){	//メイン種族か種族タイプの初代２キャラで被らないのでこれで
					bMatchISkindAndElem = false;
				}else if(	m_EvolWorkMasterData.friend_level > m_SortListFriend[posLp].m_FriendStruct.unit.level ){	//LVはしっかりLv
	 				bMatchISkindAndElem = false;
	 			}
	 			if(!bMatchISkindAndElem) {
					m_SortListFriend[posLp].m_UnitIconParts.SetObjectSelectNG();
				}else {
					m_SortListFriend[posLp].m_UnitIconParts.DelObjectSelectNG();
				}
			}
		}
		// The page count and the empty label use only the rows on the side being shown.
		int FriendCount	= GetFriendListStateCnt(m_SortListFriend);
		m_ListFriendNum							= MainMenuUtil.GetListPageMaxNo(FriendCount, 100, ref m_FriendObjPrev, ref m_FriendObjNext );
		if(FriendCount >0){
			UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_LIST_EMPTY],false);
		}else{
			UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_LIST_EMPTY],true);
		}
		// The premium side always uses sort type 0 and never the filter sort.
		if(m_PremiumListActive){
			m_SortListFriendSortType = 0;
		}
		
		if(m_PremiumListActive || MainMenuParam.m_FilterSelectElementFriend == -1 ){
			m_SortListFriendSortType	= SortTypeChangeFriend(m_SortListFriendSortType,m_PremiumListActive);
		}else{
			m_SortListFriendSortType	= SortTypeChangeFilterFriend(m_SortListFriendSortType,m_PremiumListActive);
		}
		
		
		ResetFadeTiming();
	}

	public void GlidRefresh()
	{
		// Asks the grid to reposition its children, resets the scroll, and limits scrolling by
		// height 220.
		UIGrid tmpGrid =m_DragNGUIGlidObjUnit.GetComponent<UIGrid>();
		if(tmpGrid){
			tmpGrid.repositionNow = true;
		}
		UnityUtil.SetDraggablePanelReset(m_DragNGUIDragPanelObjUnit);
		UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObjUnit, m_DragNGUIGlidObjUnit, 220f);
	}
	public void GlidRefreshFriend()
	{
		UIGrid tmpGrid =m_DragNGUIGlidObjFriend.GetComponent<UIGrid>();
		if(tmpGrid){
			tmpGrid.repositionNow = true;
		}
		UnityUtil.SetDraggablePanelReset(m_DragNGUIDragPanelObjFriend);
		UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObjFriend, m_DragNGUIGlidObjFriend, 220f);
	}

	public void SetupAutoPartsAssign( SortParamUnit cBaseUnit , bool bEffect ){
		// Clears the whole selection, including the helper and the edited slot, then sets the new
		// base and auto-fills its materials. Passing null leaves every slot empty.
		m_EvolWorkUnitBase		= null;
		m_EvolWorkUnitParts[0]	= null;
		m_EvolWorkUnitParts[1]	= null;
		m_EvolWorkUnitParts[2]	= null;
		m_EvolWorkFriend		= null;
		m_EvolWorkMasterUnitID	= new uint[5];
		m_EvolWorkAccessParts	= 0;
		m_EvolWorkQuestOpen		= false;
		m_EvolWorkMasterData	= null;
		//	主役のマスターデータ取得
		m_EvolWorkUnitBase		= cBaseUnit;
		//	ベースIDの設定
		if(m_EvolWorkUnitBase != null){
			m_EvolWorkMasterData	= MasterDataUtil.GetCharaEvolParamFromCharaID( m_EvolWorkUnitBase.m_UnitStruct.id );
			if(m_EvolWorkMasterData == null){
				Debug.LogError("Blend Evolution Data None!");
				// Without an evolution row the base stays set but the master row is null, and the
				// slot icons and labels are not refreshed on this path.
				return;
			}
		}
		if(m_EvolWorkUnitBase != null){
			m_EvolWorkMasterUnitID[ 0 ]	= 0;																								//ベース
			m_EvolWorkMasterUnitID[ 1 ]	= m_EvolWorkMasterData.unit_id_parts1;															//サブ1
			m_EvolWorkMasterUnitID[ 2 ]	= m_EvolWorkMasterData.unit_id_parts2;															//サブ2
			m_EvolWorkMasterUnitID[ 3 ]	= m_EvolWorkMasterData.unit_id_parts3;															//サブ3
			m_EvolWorkMasterUnitID[ 4 ]	= 0;																								//フレンド
		}else{
			m_EvolWorkMasterUnitID[ 0 ]	= 0;																								//ベース
			m_EvolWorkMasterUnitID[ 1 ]	= 0;																								//サブ1
			m_EvolWorkMasterUnitID[ 2 ]	= 0;																								//サブ2
			m_EvolWorkMasterUnitID[ 3 ]	= 0;																								//サブ3
			m_EvolWorkMasterUnitID[ 4 ]	= 0;																								//フレンド
		}
		//master クエスト存在チェック
		if(m_EvolWorkMasterData != null){
			// The quest is treated as open whenever a master row exists.
			m_EvolWorkQuestOpen	= true;
			Debug.Log("EvolveQuest EventChk Skip!");
		}
		
		uint setupAssignBuild = 0;
		// Only slots 1 to 3 take materials from the master row; the base and helper slots are
		// skipped.
		for(int posLp = 0 ; posLp < 5 ; posLp++){
			if(posLp == 0 || posLp == 4 ){
				//ベースと援助はMaster割り当てではない
			}else{
				MasterDataParamChara tmpMasterCharaData = null;
				
				// An unused slot gets an empty icon; a used slot shows the required character from
				// master data until a unit is found.
				if(m_EvolWorkMasterUnitID[ posLp ] == 0){
					m_BlendUnitIconParts[ posLp ].SetObjectIconAlpha( null );
					m_BlendUnitIconParts[ posLp ].DelObjectLevel();
				}else{
					tmpMasterCharaData	= MasterDataUtil.GetCharaParamFromID( m_EvolWorkMasterUnitID[ posLp ] );
					m_BlendUnitIconParts[ posLp ].SetObjectIconAlpha( tmpMasterCharaData );
					m_BlendUnitIconParts[ posLp ].DelObjectLevel();
				}
				
				bool assignMtLockCheck = false;
				//ベースの指定
				for(int plus = 0 ; plus < m_SortListUnit.m_BufferSize ; plus++){
					// The first owned unit with the required id that is not in a party, not
					// favorite and not linked as assist or self link is taken. During the
					// tutorial, units whose icon is missing or inactive are also skipped.
					if(m_SortListUnit[plus] == null || m_SortListUnit[plus].m_UnitStruct == null || m_SortListUnit[plus].m_UnitStruct.id != m_EvolWorkMasterUnitID[ posLp ]){continue;}									//所持キャラがMaster要求と違う
					if(m_SortListUnit[plus].m_CharaPartyAssign){continue;}																						//ロック確認
					if(m_SortListUnit[plus].m_UnitFavorite){continue;}																							//お気に入り設定
					if(m_SortListUnit[plus].m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST ||	m_SortListUnit[plus].m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK ){continue;}
					if(Singleton<TutorialManager>.Instance != null){
						if(Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL)
						&&	(m_SortListUnit[plus].m_UnitObject == null || !UnityUtil.ChkObjectEnabled(m_SortListUnit[plus].m_UnitObject))
						){continue;	}
					}
					// Units already taken by the base or an earlier slot are skipped, so two slots
					// that need the same character get two different units.
					if(	(m_SortListUnit[plus] == m_EvolWorkUnitBase || m_SortListUnit[plus] == m_EvolWorkUnitParts[0] || m_SortListUnit[plus] == m_EvolWorkUnitParts[1] || m_SortListUnit[plus] == m_EvolWorkUnitParts[2])){
							continue;
					}
					
					
					switch(posLp){
						//素材ユニット(1～3)
						case 1:m_EvolWorkUnitParts[0] =  m_SortListUnit[plus];break;
						case 2:m_EvolWorkUnitParts[1] =  m_SortListUnit[plus];break;
						case 3:m_EvolWorkUnitParts[2] =  m_SortListUnit[plus];break;
					}
					
					uint tmpPLUS = m_SortListUnit[plus].m_UnitStruct.add_hp + m_SortListUnit[plus].m_UnitStruct.add_pow;
					uint tmpLv	 = m_SortListUnit[plus].m_UnitStruct.level;
					uint tmpLvMax= (uint)m_SortListUnit[plus].m_UnitMasterData.level_max;
					m_BlendUnitIconParts[ posLp ].SetObjectLevelAndPlus( tmpLv , tmpLvMax , tmpPLUS );
					assignMtLockCheck = true;
					break;
				}
				
				// A required slot with no matching unit is marked as not owned; each filled slot
				// adds one to setupAssignBuild.
				if(m_EvolWorkMasterUnitID[ posLp ] != 0){
					if(assignMtLockCheck){
						m_BlendUnitIconParts[ posLp ].DelObjectHaveNot();
						setupAssignBuild++;
					}else{
						m_BlendUnitIconParts[ posLp ].SetObjectHaveNot();
					}
				}else{
					m_BlendUnitIconParts[ posLp ].DelObjectHaveNot();
				}
			}
		}
		if(bEffect){
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_1 ].SetAssignEffect();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_2 ].SetAssignEffect();
			m_BlendUnitIconParts[ UNIT_ICON_PARTS_3 ].SetAssignEffect();
		}
		uint tmpCharaUnitTotalnum	= Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;
		m_UnitTotal					= (uint)m_SortListUnit.m_BufferSize;
		// Auto-assigned materials are subtracted from the shown unit count; for example 120 units
		// with 2 materials filled show 118.
		m_UnitTotal					-= setupAssignBuild;
		if(m_UnitTotal <= tmpCharaUnitTotalnum){
			UnityUtil.SetUILabelValue( UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, tmpCharaUnitTotalnum) );
		}else{
			UnityUtil.SetUILabelValue( UnityUtil.GetChildNode(this.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]" + m_UnitTotal +"[-]", tmpCharaUnitTotalnum) );
		}
		// Markers, slot icons, helper requirements and cost are refreshed for the new selection.
		SetupHaveUnitIconAddParts();
		SetupBlendUnitIcon();
		SetupFriendRequisite();
		SetupBlendAfterStatus();
	}
	public void SetupFriendRequisite()
	{
		// Shows the helper requirements of the master row. Values not in the tables, including 0,
		// use the WORD_TOWAZU text key, and the level is shown as a number.
		if(m_EvolWorkMasterData == null){
			UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode( m_StatusWindow, "ValueBonusElement"		), "-");
			UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode( m_StatusWindow, "ValueBonusKind"		), "-");
			UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode( m_StatusWindow, "ValueBonusLevel"		), "-");
		}else{
			string tmpTextElement	= "WORD_TOWAZU";
			string tmpTextKind		= "WORD_TOWAZU";
			switch(m_EvolWorkMasterData.friend_elem){
				case 2		:tmpTextElement = "ELEM_FIRE"		;break;
				case 3		:tmpTextElement = "ELEM_WATER"		;break;
				case 6		:tmpTextElement = "ELEM_WIND"		;break;
				case 5		:tmpTextElement = "ELEM_DARK"		;break;
				case 4		:tmpTextElement = "ELEM_LIGHT"		;break;
				case 1		:tmpTextElement = "ELEM_NAUGHT"		;break;
				case 7		:tmpTextElement = "ELEM_HEAL"		;break;
				default:break;
			}
			switch(m_EvolWorkMasterData.friend_kind){
				case 1				:tmpTextKind = "KIND_HUMAN"			;break;
				case 2				:tmpTextKind = "KIND_DRAGON"		;break;
				case 3				:tmpTextKind = "KIND_GOD"			;break;
				case 4				:tmpTextKind = "KIND_DEMON"			;break;
				case 5				:tmpTextKind = "KIND_CREATURE"		;break;
				case 6				:tmpTextKind = "KIND_BEAST"			;break;
				case 7				:tmpTextKind = "KIND_MACHINE"		;break;
				case 8				:tmpTextKind = "KIND_EGG"			;break;
				default:break;
			}
			UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode( m_StatusWindow, "ValueBonusElement"	), GameTextUtil.GetText(tmpTextElement));
			UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode( m_StatusWindow, "ValueBonusKind"	), GameTextUtil.GetText(tmpTextKind));
			UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode( m_StatusWindow, "ValueBonusLevel"	), m_EvolWorkMasterData.friend_level);
		}
	}
	
	private int SortTypeChangeFriend(int nSortType , bool bPremium)
	{
		// m_SortTypeCommon is set to LINKER_BACK first and then to the index mapped from
		// nSortType; unknown types use the same index as type 0.
		MainMenuParam.m_SortTypeCommon = LINKER_BACK;
		int nIdx;
		string strKey;

		switch( nSortType )
		{
			//フィルターソート
		case 99:					nIdx = LINKER_BUTTON_SORT		; strKey = "SORT_TYPE_FILTER"	;	break;
			//通常
		case 0:						nIdx = LINKER_BUTTON_BLEND_ON	; strKey = "SORT_TYPE_DEFAULT"	;	break;
			//お気に入り優先
		case 1:						nIdx = LINKER_BUTTON_SORT_FRIEND; strKey = "SORT_TYPE_FAVORITE"	;	break;
			//再生日
		case 2:						nIdx = LINKER_BUTTON_PREMIUM	; strKey = "SORT_TYPE_LOGIN_TIME"	;	break;
			//レイド貢献度
		case 3:						nIdx = LINKER_BUTTON_PREMIUM_OFF; strKey = "SORT_TYPE_RANK"	;	break;
			//属性
		case 4:						nIdx = LINKER_BUTTON_FRIEND		; strKey = "SORT_TYPE_ELEMENT"	;	break;
			//種類
		case 5:						nIdx = LINKER_BUTTON_PARTS_SELECT_2; strKey = "SORT_TYPE_KIND"		;	break;
			//ATK
		case 6:						nIdx = LINKER_BUTTON_FILTER		; strKey = "SORT_TYPE_ATK"		;	break;
			//HP
		case 7:						nIdx = LINKER_BUTTON_CLEAR		; strKey = "SORT_TYPE_HP"		;	break;
			//レベル
		case 8:						nIdx = LINKER_LISTUNIT_NEXT		; strKey = "SORT_TYPE_LEVEL"	;	break;
			//レア度
		case 9:						nIdx = LINKER_LISTUNIT_GROUP_RATE; strKey = "SORT_TYPE_RARE"	;	break;
			//それでもmaster順
		default:					nIdx = LINKER_BUTTON_BLEND_ON	; strKey = "SORT_TYPE_DEFAULT"	;	break;
		}

		MainMenuParam.m_SortTypeCommon = nIdx;

		// Sorts the helper list by SortCreateIDFriend keys, with larger keys first, and clears the
		// pending sort request.
		while( true )
		{
			//マスター順にする
			m_SortListFriend.Sort(SortExec, SortCreateIDFriend);
			
			//遷移リクエスト 解除
			MainMenuParam.m_ReqestSort = false;
			break;
		}

		UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode( m_LinkerObject[LINKER_BUTTON_SORT_FRIEND], "ListSortLabel"	), GameTextUtil.GetText("SORT_TITLE"));

		// Shows the first page of the current side without filtering, then applies the filter mask
		// for the filter sort type.
		SetupCurrentListFriend( 0, bPremium,false );
		SetFriendListFilterMask(nSortType);
		for(int posLp = 0 ; posLp < m_SortListFriend.m_BufferSize ; posLp++){
			m_SortListFriend[ posLp ].m_UnitIconParts.SetupVisibleSwitch(m_SortListFriend[posLp].m_UnitObject ,m_DragNGUIDragPanelObjFriend );//#S_O
		}

		// The helper sort type and the current dialog filter fields are saved, so the next visit
		// starts with them.
		MainMenuUtil.InitFilterIcon( ref m_FilterInfoListFriend, true );
		Singleton<LocalSaveManager>.Instance.SaveFuncSortTypeEvolveFriend( nSortType );
		LocalSaveFilter tmpSaveFilter	= new LocalSaveFilter();
		tmpSaveFilter.m_FilterElements		= MainMenuParam.m_DialogFilterSelectElement	;
		tmpSaveFilter.m_FilterKinds			= MainMenuParam.m_DialogFilterSelectKind	;
		tmpSaveFilter.m_FilterKindsSub		= MainMenuParam.m_DialogFilterSelectKindSub	;
		tmpSaveFilter.m_FilterPriority		= MainMenuParam.m_DialogFilterSelectPriority;
		Singleton<LocalSaveManager>.Instance.SaveFuncFilterTypeEvolveFriend(tmpSaveFilter);

		return nSortType;
	}
	private int SortTypeChangeFilterFriend(int nSortType , bool bPremium)
	{
		// Splits the helper list into rows that fail the simple filter and rows that pass. Each
		// group is sorted by the normal key, and the new list holds the failing rows first and
		// then the passing rows. The passing rows are also copied into m_FriendFilterList, which
		// sets the page count in filter mode.
		TemplateList<SortParamFriend> iTriggerFriend	= new TemplateList<SortParamFriend>();
		TemplateList<SortParamFriend> iTriggerRemake	= new TemplateList<SortParamFriend>();
		TemplateList<SortParamFriend> iFixedFriend		= new TemplateList<SortParamFriend>();
		MainMenuParam.m_SortTypeCommon = LINKER_BACK;
		int nIdx;

		switch( nSortType )
		{
			//フィルターソート
			case 99:
				nIdx				= LINKER_BUTTON_SORT;
				break;
				//通常
				case 0:
					nIdx				= LINKER_BUTTON_BLEND_ON;
					break;
				//お気に入り優先
				case 1:
					nIdx				= LINKER_BUTTON_SORT_FRIEND;
					break;
				//再生日
				case 2:
					nIdx				= LINKER_BUTTON_PREMIUM;
					break;
				//レイド貢献度
				case 3:
					nIdx				= LINKER_BUTTON_PREMIUM_OFF;
					break;
				//属性
				case 4:
					nIdx				= LINKER_BUTTON_FRIEND;
					break;
				//種類
				case 5:
					nIdx				= LINKER_BUTTON_PARTS_SELECT_2;
					break;
				//ATK
				case 6:
					nIdx				= LINKER_BUTTON_FILTER;
					break;
				//HP
				case 7:
					nIdx				= LINKER_BUTTON_CLEAR;
						break;
				//レベル
				case 8:
					nIdx				= LINKER_LISTUNIT_NEXT;
					break;
				//レア度
				case 9:
					nIdx				= LINKER_LISTUNIT_GROUP_RATE;
					break;
				//それでもmaster順
				default:
					nIdx				= LINKER_BUTTON_BLEND_ON;
					break;
			}
		MainMenuParam.m_SortTypeCommon = nIdx;

		//フィルターのある分は前倒し
		//マスター順にする
		m_SortListFriend.Sort(SortExec, SortFriendCreateID_Simple_Filter);

		
		m_FriendFilterList.Release();
		for(int posLp = 0 ; posLp < m_SortListFriend.m_BufferSize ; posLp++){
			// The filter test uses the saved helper sort type, not nSortType.
			if( MainMenuListSort.CheckSimpleFilterTarget( m_SortListFriend[ posLp ].m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveFriend(), true ) ){
				iTriggerRemake.Add(m_SortListFriend[ posLp ]);
				m_FriendFilterList.Add(m_SortListFriend[ posLp ]);
			} else {
				iTriggerFriend.Add(m_SortListFriend[ posLp ]);
			}
		}
		//フィルターに該当していないユニットはSortNum順そのまま
		if(	iTriggerFriend != null ){
			iTriggerFriend.Sort(SortExec, SortCreateIDFriend);
			for(int posLp = 0 ; posLp < iTriggerFriend.m_BufferSize ; posLp++){
				iFixedFriend.Add(iTriggerFriend[ posLp ]);
			}
			iTriggerFriend.Release();
		}
		//フィルターを通ったユニットをSortNum再整列後、SortNum順そのまま
		if(	iTriggerRemake != null ){
			iTriggerRemake.Sort(SortExec, SortCreateIDFriend);
			for(int posLp = 0 ; posLp < iTriggerRemake.m_BufferSize ; posLp++){
				iFixedFriend.Add(iTriggerRemake[ posLp ]);
			}
			iTriggerRemake.Release();
		}
		//新リストが配置し直されたので、上書き
		m_SortListFriend	= iFixedFriend;

		// Shows the first page in filter mode, refreshes the grid and restarts the icon message
		// timing.
		SetupCurrentListFriend( 0, bPremium,true);
		for(int posLp = 0 ; posLp < m_SortListFriend.m_BufferSize ; posLp++){
			m_SortListFriend[ posLp ].m_UnitIconParts.SetupVisibleSwitch(m_SortListFriend[posLp].m_UnitObject ,m_DragNGUIDragPanelObjFriend );//#S_O
		}
		GlidRefreshFriend();
		ResetFadeTiming();

		return nSortType;
	}
	public static void SortCreateIDFriend( SortParamFriend	cFriendA)
	{
		// The normal helper key comes from MainMenuListSort.SortUnitNum with the helper's unit,
		// friend struct, master row and favorite flag.
		cFriendA.m_SortNum = MainMenuListSort.SortUnitNum( cFriendA.m_FriendStruct.unit, cFriendA.m_FriendStruct, cFriendA.m_UnitMasterData, cFriendA.m_Favorite , false , false );
	}
	public static void SortFriendCreateID_Simple_Filter( SortParamFriend	cFriendA)
	{
		// The filter key uses the saved helper sort type as its filter setting.
		cFriendA.m_SortNum = MainMenuListSort.SortFriendCreateID_Simple_Filter( cFriendA.m_FriendStruct, cFriendA.m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveFriend(), true);
	}
	public static int SortExec( SortParamFriend	cFriendA , SortParamFriend cFriendB )
	{
		// Orders by descending key, so keys 7, 3 and 9 end up as 9, 7, 3.
		if( cFriendA.m_SortNum < cFriendB.m_SortNum ){ return 1;	}
		if( cFriendA.m_SortNum > cFriendB.m_SortNum ){ return -1;	}
		return 0;
	}

	private int SortTypeChange(int nSortType)
	{
		// Same flow as SortTypeChangeFriend for the unit list; unknown sort types use the same
		// index as type 0.
		MainMenuParam.m_SortTypeCommon = LINKER_BACK;
		int nIdx;
		string strKey;

		switch( nSortType )
		{
			//フィルターソート
		case 99:		nIdx = LINKER_BUTTON_SORT			; strKey = "SORT_TYPE_FILTER"	;	break;
			//属性
		case 0:			nIdx = LINKER_BUTTON_FRIEND			; strKey = "SORT_TYPE_ELEMENT"	;	break;
			//種類
		case 1:			nIdx = LINKER_BUTTON_PARTS_SELECT_2	; strKey = "SORT_TYPE_KIND"		;	break;
			//ATK
		case 2:			nIdx = LINKER_BUTTON_FILTER			; strKey = "SORT_TYPE_ATK"		;	break;
			//HP
		case 3:			nIdx = LINKER_BUTTON_CLEAR			; strKey = "SORT_TYPE_HP"		;	break;
			//進化アイテムに存在
		case 4:			nIdx = LINKER_BUTTON_BLEND_OFF		; strKey = "SORT_TYPE_PLUS"		;	break;
			//キャラID(gettime)
		case 5:			nIdx = LINKER_BUTTON_UNIT_SELECT	; strKey = "SORT_TYPE_ID"		;	break;
			//gettime順(キャラID)
		case 6:			nIdx = LINKER_BUTTON_PARTS_SELECT	; strKey = "SORT_TYPE_GET"		;	break;
			//お気に入り優先
		case 7:			nIdx = LINKER_BUTTON_SORT_FRIEND	; strKey = "SORT_TYPE_FAVORITE"	;	break;
			//レベル
		case 8:			nIdx = LINKER_LISTUNIT_NEXT			; strKey = "SORT_TYPE_LEVEL"	;	break;
			//レアリティ
		case 9:			nIdx = LINKER_LISTUNIT_GROUP_RATE	; strKey = "SORT_TYPE_RARE"		;	break;
			//それでもElement順
		default:		nIdx = LINKER_BUTTON_FRIEND			; strKey = "SORT_TYPE_ELEMENT"	;	break;
		}

		MainMenuParam.m_SortTypeCommon = nIdx;

		while( true )
		{
			//マスター順にする
			m_SortListUnit.Sort(SortExec, SortCreateIDUnit);
			
			//遷移リクエスト 解除
			MainMenuParam.m_ReqestSort = false;
			break;
		}
		UnityUtil.SetUILabelValue(	UnityUtil.GetChildNode( m_LinkerObject[LINKER_BUTTON_SORT], "ListSortLabel"	), GameTextUtil.GetText("SORT_TITLE"));

		//チュートリアル中ならデータストラクトから読んでしまう
		if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL))
		{
			// During the evolution tutorial the preset material unit chosen by first_select_num is
			// taken out of the grid and hidden; the tutorial step in Update shows it again later.
			SetupCurrentListUnit(0,false);
			uint tmpCharaID = 43;
			switch((uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
			{
				case 1: tmpCharaID = 43; break;
				case 2: tmpCharaID = 45; break;
				case 3: tmpCharaID = 47; break;
			}
			for(int i = 0 ; i < m_SortListUnit.m_BufferSize; i++){
				if(m_SortListUnit[i].m_UnitStruct.id == tmpCharaID){
					m_SortListUnit[i].m_UnitObject.transform.parent			= null;
					UnityUtil.SetObjectEnabled(m_SortListUnit[i].m_UnitObject,false);
				}
			}
			GlidRefresh();
		}else {
			SetupCurrentListUnit(0,false);
		}

		// The filter mask is set only for sort type 99 and cleared for every other type.
		SetUnitListFilterMask(nSortType);

		MainMenuUtil.InitFilterIcon( ref m_FilterInfoList, false );
		// The unit sort type and the current dialog filter fields are saved for the next visit.
		Singleton<LocalSaveManager>.Instance.SaveFuncSortTypeEvolveUnit( nSortType );
		LocalSaveFilter tmpSaveFilter	= new LocalSaveFilter();
		tmpSaveFilter.m_FilterElements		= MainMenuParam.m_DialogFilterSelectElement	;
		tmpSaveFilter.m_FilterKinds			= MainMenuParam.m_DialogFilterSelectKind	;
		tmpSaveFilter.m_FilterKindsSub		= MainMenuParam.m_DialogFilterSelectKindSub	;
		tmpSaveFilter.m_FilterPriority		= MainMenuParam.m_DialogFilterSelectPriority;
		Singleton<LocalSaveManager>.Instance.SaveFuncFilterTypeEvolveUnit(tmpSaveFilter);

		ResetFadeTiming();

		return nSortType;
	}

	private int SortTypeChangeFilter(int nSortType)
	{
		// Unit version of the split sort: rows that fail the filter come first, then the rows that
		// pass. Each group is sorted by SortCreateIDUnit keys, and the passing rows are copied
		// into m_UnitFilterList.
		TemplateList<SortParamUnit> iTriggerUnit	= new TemplateList<SortParamUnit>();
		TemplateList<SortParamUnit> iTriggerRemake	= new TemplateList<SortParamUnit>();
		TemplateList<SortParamUnit> iFixedUnit		= new TemplateList<SortParamUnit>();
		MainMenuParam.m_SortTypeCommon = LINKER_BACK;
		int nIdx;

		switch( nSortType )
		{
			//フィルターソート
			case 99:
				nIdx = LINKER_BUTTON_SORT;
				break;
				//属性
			case 0:
				nIdx = LINKER_BUTTON_FRIEND;
				break;
				//種類
			case 1:
				nIdx = LINKER_BUTTON_PARTS_SELECT_2;
				break;
				//ATK
			case 2:
				nIdx = LINKER_BUTTON_FILTER;
				break;
				//HP
			case 3:
				nIdx = LINKER_BUTTON_CLEAR;
				break;
				//進化アイテムに存在
			case 4:
				nIdx = LINKER_BUTTON_BLEND_OFF;
				break;
				//キャラID(gettime)
			case 5:
				nIdx = LINKER_BUTTON_UNIT_SELECT;
				break;
				//gettime順(キャラID)
			case 6:
				nIdx = LINKER_BUTTON_PARTS_SELECT;
				break;
				//お気に入り優先
			case 7:
				nIdx = LINKER_BUTTON_SORT_FRIEND;
				break;
				//レベル
			case 8:
				nIdx = LINKER_LISTUNIT_NEXT;
				break;
				//レア度
			case 9:
				nIdx = LINKER_LISTUNIT_GROUP_RATE;
				break;
				//それでもElement順
			default:
				nIdx = LINKER_BUTTON_FRIEND;
				break;
		}
		MainMenuParam.m_SortTypeCommon = nIdx;

		//フィルターのある分は前倒し
		//マスター順にする
		m_SortListUnit.Sort(SortExec, SortCreateID_Simple_Filter);

		// The filter list from the previous filter sort is released before it is filled again.
		m_UnitFilterList.Release();
		for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
			if( MainMenuListSort.CheckSimpleFilterTarget( m_SortListUnit[ posLp ].m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveUnit(), false ) ){
				iTriggerRemake.Add(m_SortListUnit[ posLp ]);
				m_UnitFilterList.Add(m_SortListUnit[ posLp ]);
			} else {
				iTriggerUnit.Add(m_SortListUnit[ posLp ] );
			}
		}
		//フィルターに該当していないユニットはSortNum順そのまま
		if(	iTriggerUnit != null ){
			iTriggerUnit.Sort(SortExec, SortCreateIDUnit);
			for(int posLp = 0 ; posLp < iTriggerUnit.m_BufferSize ; posLp++){
				iFixedUnit.Add(iTriggerUnit[ posLp ]);
			}
			iTriggerUnit.Release();
		}
		//フィルターを通ったユニットをSortNum再整列後、SortNum順そのまま
		if(	iTriggerRemake != null ){
			iTriggerRemake.Sort(SortExec, SortCreateIDUnit);
			for(int posLp = 0 ; posLp < iTriggerRemake.m_BufferSize ; posLp++){
				iFixedUnit.Add(iTriggerRemake[ posLp ]);
			}
			iTriggerRemake.Release();
		}
		//新リストが配置し直されたので、上書き
		m_SortListUnit	= iFixedUnit;

		SetupCurrentListUnit(0,true);
		ResetFadeTiming();
		return nSortType;
	}

	public static void SortCreateIDUnit( SortParamUnit	cUnitA)
	{
		// The key includes the party flag, so SetupHaveUnitParam must run before this sort.
		cUnitA.m_SortNum = MainMenuListSort.SortUnitNum( cUnitA.m_UnitStruct, null, cUnitA.m_UnitMasterData, cUnitA.m_UnitFavorite , true , cUnitA.m_CharaPartyAssign );
	}
	public static void SortCreateID_Simple_Filter( SortParamUnit	cUnitA)
	{
		// The filter key uses the saved unit sort type as its filter setting.
		cUnitA.m_SortNum = MainMenuListSort.SortCreateID_Simple_Filter( cUnitA.m_UnitStruct, cUnitA.m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeEvolveUnit(), false);
	}
	public static int SortExec( SortParamUnit	cUnitA , SortParamUnit cUnitB )
	{
		if( cUnitA.m_SortNum < cUnitB.m_SortNum ){ return 1;	}
		if( cUnitA.m_SortNum > cUnitB.m_SortNum ){ return -1;	}
		return 0;
	}

	/**
	 *	パーティシステム：通信取得による援助リストの連続性を整地
	 *	通信した分を取得出来ていても、中抜けして表示不可が存在しているため
	 *	連続する先頭以外は句点してしまう事と
	 *	２コール以上の最終要素は直前にリストに存在していた内容と極力近い状態に並べる方向にする
	 */
	private TemplateList<SortParamFriend> FriendListThinning( TemplateList<SortParamFriend> cFriendList )
	{
		// Builds the helper list in three groups, each sorted on its own and appended in this
		// order. First come established friends with no local use record who played within the
		// last 14 hours. Next come established friends used more than an hour ago who also played
		// within 14 hours. Last come unrelated helpers not used in the last hour, in random order.
		// Rows in any other state are left out.
		TemplateList<SortParamFriend> iReturnList	= new TemplateList<SortParamFriend>();
		TemplateList<SortParamFriend> iTempList	= new TemplateList<SortParamFriend>();
		TemplateList<LocalSaveFriendUse> lsfUseFriend = Singleton<LocalSaveManager>.Instance.LoadFuncUseFriend();

		//フレンドをlastlogin順で取得
		for(int posLp = 0 ; posLp < cFriendList.m_BufferSize ; posLp++){
			if(cFriendList[posLp] == null || cFriendList[posLp].m_FriendStruct.friend_state != (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_SUCCESS){ continue;}

			{
				//使用履歴のあるフレンドは後段で扱う
				LocalSaveFriendUse lsuFndUse = Singleton<LocalSaveManager>.Instance.GetLocalSaveUseFriend(cFriendList[posLp].m_FriendStruct.user_id);
				// Friends with a use record are left for the second group.
				if (lsuFndUse != null)
					continue;
			}

			//X時間すぎた過去のものは配置しない
			TimeSpan lastPlayTime = Singleton<TimeManager>.Instance.m_TimeNow - TimeUtil.ConvertServerTimeToLocalTime( cFriendList[posLp].m_FriendStruct.last_play );
			// The key is the whole number of hours left in a 14 hour window since the last play.
			// For example, a friend who played 3.5 hours ago gets 10.5 and key 10, and one who
			// played 15 hours ago is dropped.
			float RemainTime = (float)(14 - lastPlayTime.TotalHours);
			if(RemainTime < 0){continue;}
			cFriendList[posLp].m_SortNum	= (uint)RemainTime;
			iTempList.Add(cFriendList[posLp]);
		}
		// Within the group, more hours left comes first.
		iTempList.Sort(SortExec);
		for(int posLp = 0 ; posLp < iTempList.m_BufferSize ; posLp++){
			iReturnList.Add(iTempList[ posLp ]);
		}
		iTempList.Release();

		//使用履歴のあるフレンドを取得。使用から間もないものは除外する
		for(int posLp = 0 ; posLp < cFriendList.m_BufferSize ; posLp++){
			if(cFriendList[posLp] == null || cFriendList[posLp].m_FriendStruct.friend_state != (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_SUCCESS){ continue;}

			LocalSaveFriendUse lsuFndUse = Singleton<LocalSaveManager>.Instance.GetLocalSaveUseFriend(cFriendList[posLp].m_FriendStruct.user_id);
			if (lsuFndUse == null)
				continue;

			//フレンド使用フラグ確認
			DateTime dtLastUsedTime = TimeUtil.ConvertServerTimeToLocalTime( lsuFndUse.m_FriendUseTime );
			TimeSpan LastUsedTime = Singleton<TimeManager>.Instance.m_TimeNow - dtLastUsedTime;
			// A friend used one hour ago or less is left out.
			if (LastUsedTime.TotalHours <= 1)
				continue;

			TimeSpan lastPlayTime = Singleton<TimeManager>.Instance.m_TimeNow - TimeUtil.ConvertServerTimeToLocalTime( cFriendList[posLp].m_FriendStruct.last_play );
			float RemainTime = (float)(14 - lastPlayTime.TotalHours);
			if (RemainTime < 0) continue;

			cFriendList[posLp].m_SortNum = (uint)RemainTime;
			iTempList.Add(cFriendList[posLp]);
		}
		iTempList.Sort(SortExec);
		for (int posLp = 0; posLp < iTempList.m_BufferSize; posLp++)
			iReturnList.Add(iTempList[posLp]);
		iTempList.Release();

		//助っ人は通信ランダムで取得しているものだ
		for(int posLp = 0 ; posLp < cFriendList.m_BufferSize ; posLp++){
			// Unrelated helpers used within the last hour are left out.
			if(cFriendList[posLp] == null || cFriendList[posLp].m_FriendStruct.friend_state != (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_UNRELATED){ continue;}

			//使用中はスキップする
			LocalSaveFriendUse lsuFndUse = Singleton<LocalSaveManager>.Instance.GetLocalSaveUseFriend(cFriendList[posLp].m_FriendStruct.user_id);
			if (lsuFndUse != null)
			{
				DateTime dtLastUsedTime = TimeUtil.ConvertServerTimeToLocalTime(lsuFndUse.m_FriendUseTime);
				TimeSpan LastUsedTime = Singleton<TimeManager>.Instance.m_TimeNow - dtLastUsedTime;
				if (LastUsedTime.TotalHours <= 1)
					continue;
			}


			//同じユーザーを二重表示はしない
			bool alreadyListIn = false;
			// A helper is skipped when any other row in the input, friend or helper, has the same
			// user id.
			for(int linkLp = 0 ; linkLp < cFriendList.m_BufferSize ; linkLp++){
				if(posLp == linkLp){continue;}
				if(cFriendList[linkLp] == null || cFriendList[linkLp].m_FriendStruct.user_id != cFriendList[posLp].m_FriendStruct.user_id){continue;}
				alreadyListIn = true;
				break;
			}
			if(alreadyListIn){continue;}
			
			//ランダムソートで配置
			cFriendList[posLp].m_SortNum	= RandManager.GetRand(0, 100);
			iTempList.Add(cFriendList[posLp]);
		}
		iTempList.Sort(SortExec);
		for(int posLp = 0 ; posLp < iTempList.m_BufferSize ; posLp++){
			iReturnList.Add(iTempList[ posLp ]);
		}
		iTempList.Release();

		return iReturnList;
	}


	//リストのアイテムの数を変更したタイミングでリストを更新する
	private void ChangeListUnit(){
		//通常のボタン
		if( Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger ){
			// Page arrows for the unit list; -1 and +1 move one page, and SetupCurrentListUnit
			// wraps the result.
			if(!m_ButtonListUnitSwitch)
			{
				int NumChangeVal = 0;
				if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTUNIT_PREV]){
					NumChangeVal = -1;
				}
				if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTUNIT_NEXT]){
					NumChangeVal = 1;
				}
				if( NumChangeVal != 0 )
				{
					// With one page or fewer the arrows only play the NG sound.
					if(m_ListUnitNum <= 1){
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
						return;
					}
					// Filter mode is used for paging whenever an element filter is active.
					if(MainMenuParam.m_FilterSelectElement == -1){
						SetupCurrentListUnit( m_ListUnitCurrent + NumChangeVal,false);
					}else{
						SetupCurrentListUnit( m_ListUnitCurrent + NumChangeVal,true);
					}
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					ResetFadeTiming();
				}
			}
		}
	}

	private void SetupCurrentListUnit( int nListUnitNum ,bool bFilter)
	{
		// The item count is the full list, or in filter mode the filter list; it sets the page
		// count with 100 units per page.
		int BuilderNum = m_SortListUnit.m_BufferSize;
		if(bFilter){
			BuilderNum = m_UnitFilterList.m_BufferSize;
		}
		m_ListUnitNum		= MainMenuUtil.GetListPageMaxNo(BuilderNum, 100, ref m_UnitObjPrev, ref m_UnitObjNext );
		//範囲外に収めるロジック
		if ( nListUnitNum >= m_ListUnitNum) {
			// Pages wrap: with 3 pages, a request for page 3 shows page 0 and a request for page
			// -1 shows page 2.
			nListUnitNum = 0;
		} else if ( nListUnitNum < 0 ) {
			nListUnitNum = m_ListUnitNum-1;
		}
		m_ListUnitCurrent = nListUnitNum;

		UnityUtil.SetUILabelValue(	m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE]	,string.Format(GameTextUtil.GetText( "PAGE_NUM_RATE" ), m_ListUnitCurrent + 1 , m_ListUnitNum));

		// Every existing icon is detached from the grid; only the rows on the chosen page are
		// attached again below.
		for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
			if(m_SortListUnit[ posLp ].m_UnitObject == null){ 
				continue;
			}
			m_SortListUnit[ posLp ].m_UnitObject.transform.parent = null;
		}
		// Pages count from the end of the list. With 250 units, page 0 shows the rows with order
		// 150 to 249, page 1 shows 50 to 149, and page 2 shows 0 to 49, where orderMa is clamped
		// at 0.
		int orderLp	= m_ListUnitCurrent * 100;
		int orderMa	= BuilderNum - ((m_ListUnitCurrent + 1) * 100);
		if(orderMa < 0){ orderMa = 0; }
		int order = BuilderNum;
		bool filterHit = false;
		for(int posLp = m_SortListUnit.m_BufferSize - 1 ; posLp >= 0 ; posLp--){
			filterHit = false;
			// In filter mode a row is shown only if its master fix id appears in the filter list.
			// The counter still moves for every row.
			if(bFilter){
				for(int loopFilter = m_UnitFilterList.m_BufferSize - 1 ; loopFilter >= 0 ; loopFilter--){
					if(m_SortListUnit[posLp].m_UnitMasterData.fix_id == m_UnitFilterList[loopFilter].m_UnitMasterData.fix_id){
						filterHit = true;
						break;
					}
				}
				order--;
			}else{
				order--;
				filterHit = true;
			}
			if( order >= orderMa && order < BuilderNum - orderLp && filterHit){
				// Icons are created only when a row is first shown on a page.
				if(m_SortListUnit[posLp].m_UnitObject == null){
					CreateListObjElem(posLp);
				}else{
					m_SortListUnit[posLp].m_UnitObject.transform.parent	= m_DragNGUIGlidObjUnit.transform;
					m_SortListUnit[posLp].m_UnitObject.transform.localScale		= new Vector3(1,1,1);
					m_SortListUnit[posLp].m_UnitObject.transform.localPosition	= new Vector3(0,0,0);
				}
				MainMenuListSort.AddPartsToUnitIcon( m_SortListUnit[ posLp ].m_UnitIconParts, m_SortListUnit[ posLp ].m_UnitStruct, null, m_SortListUnit[ posLp ].m_UnitMasterData );
				UnityUtil.SetObjectEnabled(m_SortListUnit[ posLp ].m_UnitObject,true);
			}else{
				UnityUtil.SetObjectEnabled(m_SortListUnit[ posLp ].m_UnitObject,false);
			}
		}

		// Markers are refreshed for the rows now shown, and the grid lays them out.
		SetupHaveUnitIconAddParts();
		GlidRefresh();
	}
	private void CreateListObjElem(int nNum){
		// Creates the icon from the 84 size prefab under the unit grid, marks it as draggable
		// panel content, sets up its visible switch for LateUpdate, and shows the master icon with
		// the favorite marker.
		m_SortListUnit[ nNum ].m_UnitObject = UnityEngine.Object.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084) as GameObject;
		m_SortListUnit[ nNum ].m_UnitObject.transform.parent	= m_DragNGUIGlidObjUnit.transform;
		m_SortListUnit[ nNum ].m_UnitObject.transform.localScale		= new Vector3(1,1,1);
		m_SortListUnit[ nNum ].m_UnitObject.transform.localPosition	= new Vector3(0,0,1);

		m_SortListUnit[ nNum ].m_UnitIconParts = m_SortListUnit[ nNum ].m_UnitObject.AddComponent<MainMenuPartsCharaIcon>();
		m_SortListUnit[ nNum ].m_UnitIconParts.m_CharaIconType		= MainMenuPartsCharaIcon.CHARAICON.SIZE_084;

		UnityUtil.AddComponent(m_SortListUnit[ nNum ].m_UnitObject, "UIDragPanelContents");
		m_SortListUnit[ nNum ].m_UnitIconParts.SetupVisibleSwitch(m_SortListUnit[ nNum ].m_UnitObject ,m_DragNGUIDragPanelObjUnit );		// #S_O
		
		m_SortListUnit[ nNum ].m_UnitIconParts.SetObjectIconAlpha( m_SortListUnit[ nNum ].m_UnitMasterData );

		//お気に入り確認
		if(m_SortListUnit[ nNum ].m_UnitFavorite){
			m_SortListUnit[ nNum ].m_UnitIconParts.SetObjectFavorite();
		}else{
			m_SortListUnit[ nNum ].m_UnitIconParts.DelObjectFavorite();
		}
	}

	private void ChangeListFriend(){
		//通常のボタン
		if( Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger ){
			// Page arrows for the helper list; the premium side and the element filter decide how
			// the page is built.
			if(!m_ButtonListFriendSwitch){
				int NumChangeVal = 0;
				if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTFRIEND_PREV]){
					NumChangeVal = -1;
				}
				if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTFRIEND_NEXT]){
					NumChangeVal = 1;
				}
				if( NumChangeVal != 0 )
				{
					if(m_ListFriendNum <= 1){
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
						return;
					}
					if(MainMenuParam.m_FilterSelectElementFriend == -1){
						SetupCurrentListFriend( m_ListFriendCurrent + NumChangeVal , m_PremiumListActive,false);
					}else{
						SetupCurrentListFriend( m_ListFriendCurrent + NumChangeVal , m_PremiumListActive,true);
					}
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					ResetFadeTiming();
				}
			}
		}
	}

	private void SetupCurrentListFriend( int nListFriendNum , bool bPremium,bool bFilter)
	{
		// The page count covers only rows on the side being shown, using the filter list in filter
		// mode.
		int BuilderNum = 0;
		if(bFilter){
			BuilderNum = GetFriendListStateCnt(m_FriendFilterList);
		}else{
			BuilderNum = GetFriendListStateCnt(m_SortListFriend);
		}
		m_ListFriendNum		= MainMenuUtil.GetListPageMaxNo(BuilderNum, 100, ref m_FriendObjPrev, ref m_FriendObjNext );
		//範囲外に収めるロジック
		if ( nListFriendNum >= m_ListFriendNum) {
			nListFriendNum = 0;
		} else if ( nListFriendNum < 0 ) {
			nListFriendNum = m_ListFriendNum-1;
		}
		m_ListFriendCurrent = nListFriendNum;

		UnityUtil.SetUILabelValue(	m_LinkerObject[LINKER_LISTFRIEND_GROUP_RATE]	,string.Format(GameTextUtil.GetText( "PAGE_NUM_RATE" ), m_ListFriendCurrent + 1 , m_ListFriendNum));

		for(int posLp = 0 ; posLp < m_SortListFriend.m_BufferSize ; posLp++){
			if(m_SortListFriend[ posLp ].m_UnitObject == null){ 
				continue;
			}
			m_SortListFriend[ posLp ].m_UnitObject.transform.parent = null;
		}
		int orderLp	= m_ListFriendCurrent * 100;
		int orderMa	= BuilderNum - ((m_ListFriendCurrent + 1) * 100);
		if(orderMa < 0){ orderMa = 0; }
		int order = BuilderNum;
		bool filterHit = false;
		for(int posLp = m_SortListFriend.m_BufferSize - 1 ; posLp >= 0 ; posLp--){
			// Rows without an icon, which are rows SetupFriendListRemake rejected, are skipped
			// without moving the counter.
			if(m_SortListFriend[ posLp ].m_UnitObject == null){ continue;}
			filterHit = false;
			//一度立っているのを落とす
			if(bPremium){
				// Rows of the other side are hidden and don't move the counter, so paging counts
				// only the side being shown.
				if(	m_SortListFriend[ posLp ].m_FriendStruct.friend_state !=  (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM ){
					UnityUtil.SetObjectEnabled(m_SortListFriend[ posLp ].m_UnitObject,false);
					continue;
				}
			}else{
				if(	m_SortListFriend[ posLp ].m_FriendStruct.friend_state ==  (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM ){
					UnityUtil.SetObjectEnabled(m_SortListFriend[ posLp ].m_UnitObject,false);
					continue;
				}
			}
			if(bFilter){
				for(int loopFilter = m_FriendFilterList.m_BufferSize - 1 ; loopFilter >= 0 ; loopFilter--){
					if(m_SortListFriend[posLp].m_UnitMasterData.fix_id == m_FriendFilterList[loopFilter].m_UnitMasterData.fix_id){
						filterHit = true;
						break;
					}
				}
				order--;
			}else{
				order--;
				filterHit = true;
			}
			// Uses the same window from the end of the list as SetupCurrentListUnit; shown rows
			// get fresh icon parts from AddPartsToUnitIcon.
			if( order >= orderMa && order < BuilderNum - orderLp && filterHit){
				m_SortListFriend[ posLp ].m_UnitObject.transform.parent	= m_DragNGUIGlidObjFriend.transform;
				m_SortListFriend[ posLp ].m_UnitObject.transform.localScale		= new Vector3(1,1,1);
				m_SortListFriend[ posLp ].m_UnitObject.transform.localPosition	= new Vector3(0,0,0);
				MainMenuListSort.AddPartsToUnitIcon( m_SortListFriend[ posLp ].m_UnitIconParts, m_SortListFriend[ posLp ].m_FriendStruct.unit, m_SortListFriend[ posLp ].m_FriendStruct, m_SortListFriend[ posLp ].m_UnitMasterData );
				UnityUtil.SetObjectEnabled(m_SortListFriend[ posLp ].m_UnitObject,true);
			}else{
				UnityUtil.SetObjectEnabled(m_SortListFriend[ posLp ].m_UnitObject,false);
			}
		}

		GlidRefreshFriend();
	}

	private void SetUnitListFilterMask(int nSortType)
	{
		// For the filter sort, rows that fail the filter get the filter mask, unless they already
		// carry the NG marker, so each icon shows at most one of the two. Every other sort type
		// clears the mask.
		for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
			if(m_SortListUnit[ posLp ].m_UnitObject == null){continue;}
			if(nSortType == 99)
			{
				if( MainMenuListSort.CheckFilterTarget( m_SortListUnit[ posLp ].m_UnitMasterData ) ){
					m_SortListUnit[ posLp ].m_UnitIconParts.DelObjectFilterNG();
				}else {
					if( m_SortListUnit[ posLp ].m_UnitIconParts.ChkObjectSelectNG() == false){
						m_SortListUnit[ posLp ].m_UnitIconParts.SetObjectFilterNG();
					}else {
						m_SortListUnit[ posLp ].m_UnitIconParts.DelObjectFilterNG();
					}
				}
			}else {
				m_SortListUnit[ posLp ].m_UnitIconParts.DelObjectFilterNG();
			}
		}
	}
	private void SetFriendListFilterMask(int nSortType)
	{
		// Helper version of SetUnitListFilterMask, with the same rule about NG rows.
		for(int posLp = 0 ; posLp < m_SortListFriend.m_BufferSize ; posLp++){
			if(m_SortListFriend[ posLp ].m_UnitObject == null){continue;}
			if(nSortType == 99)
			{
				if( MainMenuListSort.CheckFilterTarget( m_SortListFriend[ posLp ].m_UnitMasterData ) ){
					m_SortListFriend[ posLp ].m_UnitIconParts.DelObjectFilterNG();
				}else {
					if( m_SortListFriend[ posLp ].m_UnitIconParts.ChkObjectSelectNG() == false){
						m_SortListFriend[ posLp ].m_UnitIconParts.SetObjectFilterNG();
					}else {
						m_SortListFriend[ posLp ].m_UnitIconParts.DelObjectFilterNG();
					}
				}
			}else {
				m_SortListFriend[ posLp ].m_UnitIconParts.DelObjectFilterNG();
			}
		}
	}
	
	/**
	 *	演出タイミング初期化
	 */
	public void ResetFadeTiming()
	{
		// Restarts the message timing on every icon: list icons, evolve slot icons, and the list
		// icons of the current selection.
		if(m_SortListUnit != null){
			for(int posLp = 0 ; posLp < m_SortListUnit.m_BufferSize ; posLp++){
				if(m_SortListUnit[ posLp ] == null || m_SortListUnit[ posLp ].m_UnitIconParts == null){continue;}
				m_SortListUnit[ posLp ].m_UnitIconParts.SetDrawMessageTimingReset();
			}
		}
		if(m_SortListFriend != null){
			for(int posLp = 0 ; posLp < m_SortListFriend.m_BufferSize ; posLp++){
				if(m_SortListFriend[ posLp ] == null || m_SortListFriend[ posLp ].m_UnitIconParts == null){continue;}
				m_SortListFriend[ posLp ].m_UnitIconParts.SetDrawMessageTimingReset();
			}
		}
		if(m_BlendUnitIconParts != null){
			for(int posLp = 0 ; posLp < m_BlendUnitIconParts.Length ; posLp++){
				if(m_BlendUnitIconParts[ posLp ] == null){continue;}
				m_BlendUnitIconParts[ posLp ].SetDrawMessageTimingReset();
			}
		}
		if(m_EvolWorkUnitBase != null && m_EvolWorkUnitBase.m_UnitIconParts != null){
			m_EvolWorkUnitBase.m_UnitIconParts.SetDrawMessageTimingReset();
		}
		if(m_EvolWorkFriend != null && m_EvolWorkFriend.m_UnitIconParts != null){
			m_EvolWorkFriend.m_UnitIconParts.SetDrawMessageTimingReset();
		}
		if(m_EvolWorkUnitParts != null){
			for(int posLp = 0 ; posLp < m_EvolWorkUnitParts.Length ; posLp++){
				if(m_EvolWorkUnitParts[ posLp ] == null || m_EvolWorkUnitParts[ posLp ].m_UnitIconParts == null){continue;}
				m_EvolWorkUnitParts[ posLp ].m_UnitIconParts.SetDrawMessageTimingReset();
			}
		}
	}

	private int GetFriendListStateCnt( TemplateList<SortParamFriend> cSortListFriend ){
		int rtnCount = 0;
		// Counts only the rows on the side chosen by m_PremiumListActive, whatever list is passed
		// in; an empty or null list counts as 0.
		if(cSortListFriend == null || cSortListFriend.m_BufferSize == 0){return 0;}
		
		//現在のプレミアム表示する側のキャラをReject
		if( m_PremiumListActive ){
			for(int loopnum = 0 ; loopnum < cSortListFriend.m_BufferSize ; loopnum++){
				if(	cSortListFriend[loopnum].m_FriendStruct.friend_state ==  (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM ){
					rtnCount++;
				}
			}
		}else{
			for(int loopnum = 0 ; loopnum < cSortListFriend.m_BufferSize ; loopnum++){
				if(	cSortListFriend[loopnum].m_FriendStruct.friend_state !=  (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM ){
					rtnCount++;
				}
			}
		}
		return rtnCount;
	}
	
	private void SwitchBlendBtn(){
		// The evolve button turns on only when both a base and a helper are chosen; materials are
		// checked later in UpdateBlendExec. The effect and the animation play only on the frame
		// when the button turns on.
		if( m_EvolWorkFriend != null && m_EvolWorkUnitBase != null ){
			if(!UnityUtil.ChkObjectEnabled(m_LinkerObject[LINKER_BUTTON_BLEND_ON])){
				Vector3 effectPos = m_LinkerObject[LINKER_BUTTON_BLEND_ON].transform.position;
				Singleton<EffectManager>.Instance.CreateEffect2D( ref effectPos, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveM,this.gameObject );

				m_BtnEvolveAnimation.Play();
			}
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_BLEND_OFF]	,false);
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_BLEND_ON]	,true);
		}else{
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_BLEND_OFF]	,true);
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_BLEND_ON]	,false);
		}
	}

	//============================================================
	//============================================================
	//============================================================
	/**
	 *フィルタリング後ソートの群
	 */

	public struct SRankRate
	{
		/// <summary>
		/// Pairs a minimum rank with a rate.
		/// </summary>
		public		int			nRankMin;
		public		float		fRankRate;
		public SRankRate( int rnRankMin, float rfRankRate )
		{
			nRankMin	= rnRankMin;
			fRankRate	= rfRankRate;
		}
	}


	public static int SortUnitFromID( SortParamUnit cUnit0, SortParamUnit cUnit1 )
	{
		// Comparison by character id, from low to high; for equal ids the higher level comes
		// first. For example, id 5 at level 40 comes before id 5 at level 20, which comes before
		// id 6.
		if( cUnit0.m_UnitStruct.id > cUnit1.m_UnitStruct.id ) return 1;
		if( cUnit0.m_UnitStruct.id < cUnit1.m_UnitStruct.id ) return -1;
		//キャラIDが同じなら、レベルが高い方が先に登場する
		if( cUnit0.m_UnitStruct.level < cUnit1.m_UnitStruct.level ) return 1;
		if( cUnit0.m_UnitStruct.level > cUnit1.m_UnitStruct.level ) return -1;		
		
		return 0;
	}

	public static int SortFriendFromUnitID( SortParamFriend cFriend0, SortParamFriend cFriend1 )
	{
		// Same ordering as SortUnitFromID, applied to the helper's unit: by character id, then by
		// higher level first.
		if( cFriend0.m_FriendStruct.unit.id > cFriend1.m_FriendStruct.unit.id ) return 1;
		if( cFriend0.m_FriendStruct.unit.id < cFriend1.m_FriendStruct.unit.id ) return -1;
		//同じユニットだったら、レベルが高い方が先に登場する
		if( cFriend0.m_FriendStruct.unit.level < cFriend1.m_FriendStruct.unit.level ) return 1;
		if( cFriend0.m_FriendStruct.unit.level > cFriend1.m_FriendStruct.unit.level ) return -1;		

		return 0;
	}
}
