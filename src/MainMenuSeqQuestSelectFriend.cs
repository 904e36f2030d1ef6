/*
 * Runs the screen where the player picks a helper for the selected quest and checks the party
 * before departure. Start resolves the scene objects once. On a fresh entry PageSwitchSetting
 * rebuilds the helper list, its icons, the sort and the party display; on a return it only
 * restores visuals. Update then polls touch input, tutorial steps and open dialogs every frame.
 * Picking a helper goes through FriendSelectChange, which re-runs SetupPlayerParty. Sorting,
 * filtering and paging all reorder the shared m_FriendList before SetupCurrentListFriend chooses
 * which icons to show. A changed party number is sent to the server when the page is left.
 */
using UnityEngine;
using System;

/*
    ・出撃フレンド選択画面
*/
public class MainMenuSeqQuestSelectFriend : MainMenuSeq
{

	// リンク系
	const int LINKER_BACK							= 0;
	/// <summary>
	/// The start button is a pair of objects, the live one and the one under
	/// LINKER_START_QUEST_OFF. FriendSelectChange and PageSwitchSetting always enable one of the
	/// two and disable the other.
	/// </summary>
	const int LINKER_START_QUEST					= 1;
	const int LINKER_START_QUEST_OFF				= 2;
	const int LINKER_TAB_LEADER_SKILL				= 4;
	const int LINKER_TAB_FRIEND_SKILL				= 5;
	const int LINKER_PARTY_NEXT						= 7;
	const int LINKER_PARTY_PREV						= 8;
	const int LINKER_PARTY_GROUP_RATE				= 9;
	const int LINKER_PARTY_HP						= 10;
	/// <summary>
	/// Besides indexing m_ObjectLinker, several of these constants are also read by
	/// SortTypeChangeFriend and SortTypeChangeFriendFilter as sort mask numbers: LINKER_PARTY_COST
	/// (11), LINKER_BUTTON_SORT_FRIEND (12), LINKER_BUTTON_FILTER (13),
	/// LINKER_LISTFRIEND_GROUP_RATE (16) and LINKER_QUEST_LINE_LEFT (17). Renumbering any of them
	/// also changes the value written to MainMenuParam.m_SortTypeCommon.
	/// </summary>
	const int LINKER_PARTY_COST						= 11;
	const int LINKER_BUTTON_SORT_FRIEND				= 12;
	const int LINKER_BUTTON_FILTER					= 13;
	const int LINKER_LISTFRIEND_PREV				= 14;
	const int LINKER_LISTFRIEND_NEXT				= 15;
	const int LINKER_LISTFRIEND_GROUP_RATE			= 16;
	const int LINKER_QUEST_LINE_LEFT				= 17;
	const int LINKER_QUEST_LINE_RIGHT				= 18;
	const int LINKER_LIST_EMPTY						= 19;
	/// <summary>
	/// Sizes m_ObjectLinker. Start fills each slot by a child-name lookup, so any LINKER_ index
	/// must stay below this value.
	/// </summary>
	const int LINKER_MAX							= 20;

    // window
    const int   WINDOW_NONE                         = -1;
    /// <summary>
    /// WINDOW_LEADER_SKILL and WINDOW_FRIEND_SKILL index m_WindowObject. WINDOW_NONE is only stored
    /// in m_WindowNow; WindowSwitch shows or hides nothing for it.
    /// </summary>
    const int   WINDOW_LEADER_SKILL                 = 1;
    const int   WINDOW_FRIEND_SKILL                 = 2;
    /// <summary>
    /// Sizes m_WindowObject. Only indices 1 and 2 are filled in Start.
    /// </summary>
    const int   WINDOW_MAX                          = 4;

    // リンク
    private GameObject[]                            m_ObjectLinker                              = new GameObject[LINKER_MAX];
    /// <summary>
    /// Remembers the last tab passed to WindowSwitch, so that returning to this page can re-apply
    /// the same tab.
    /// </summary>
    private int                                     m_WindowNow                                 = WINDOW_NONE;
    private GameObject[]                            m_WindowObject                              = new GameObject[WINDOW_MAX];
    /// <summary>
    /// Slot order used by every five-element array in this class: 0 is the leader, 1 to 3 are the
    /// other own members, and 4 is the helper. The same index is used in m_PartyObjectParts,
    /// m_PartyObjectFix and the CharaOnce arrays in SetupPlayerParty.
    /// </summary>
    private GameObject[]                            m_PartyObject                               = new GameObject[5];                            // パーティ編成のオブジェクト
    private MainMenuPartsCharaIcon[]                m_PartyObjectParts                          = new MainMenuPartsCharaIcon[5];                // //
    private GameObject[]                            m_PartyObjectFix                            = new GameObject[5];                            // ↑に対してのキャラ固定マーク
    /// <summary>
    /// Receives the return value of the sort methods, which is the sort type they were given.
    /// </summary>
    private int                                     m_FriendListSortType;                                                                       // 選択中フレンドリストソートタイプ
    /// <summary>
    /// The picked helper entry. It is null until one is chosen, and CreateFriendList resets it to
    /// null on every rebuild. The start-button handling in Update only runs while it is set, and
    /// ChkQuestRequirement reads its unit without a further null check on the entry itself.
    /// </summary>
    private MainMenuSeqQuestSelectFriend.SortParamFriend m_FriendSelect                         = null;                                         // 選択中フレンド
    /// <summary>
    /// Set by SetupPlayerParty from the total cost compared with the player's allowance. It is
    /// forced true whenever the quest requirement overrides any slot.
    /// </summary>
    private bool                                    m_PartyCostOK;                                                                              // 設定パーティが合計Cost以下なのかどうか。
    /// <summary>
    /// While this confirmation dialog is non-null, Update handles only this dialog and returns
    /// before any other input.
    /// </summary>
    private Dialog                                  m_LostChkDialog                             = null;                                         // lost override チェックダイアログ
    /// <summary>
    /// Set when the start button fails a check; it is handled after the start block in Update and
    /// blocks later input until closed.
    /// </summary>
    private Dialog                                  m_DialogError                               = null;                                         // エラーダイアログ
    /// <summary>
    /// Set once every start check has passed. Whichever branch sets it returns from Update, so it
    /// is consumed on a later frame. That frame stores the helper as the quest helper, requests the
    /// quest-fix sequence and clears the flag.
    /// </summary>
    private bool                                    m_CanQuestFix                               = false;                                        // 出撃フラグ
    /// <summary>
    /// Replaced in Start by the array that MainMenuUtil.SetFilterElementsInfoList builds from the
    /// filter button.
    /// </summary>
    private MainMenuUtil.FilterSelectInfo[]         m_FilterInfoList                            = new MainMenuUtil.FilterSelectInfo[7];         // フィルター確認用
    /// <summary>
    /// Entries that passed the simple filter, rebuilt by SortTypeChangeFriendFilter.
    /// SetupCurrentListFriend uses its size as the page total in filter mode and matches against it
    /// by character fix_id.
    /// </summary>
    private TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend> m_FriendFilterList = new TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend>(); // フレンドフィルターリスト。
    /// <summary>
    /// Captured on a fresh entry and passed back to the caption when the page is re-entered from
    /// another sequence.
    /// </summary>
    private string                                  m_SubTitle                                  = string.Empty;                                 // 一時保持用キャプションサブ文字列。
    private GameObject                              m_DraggablePanelObj;                                                                        // DraggablePanelオブジェクト。
    /// <summary>
    /// Added in Start only when the panel child exists. While it is null, the friend long-press,
    /// friend-tap and party long-press handling in Update never runs.
    /// </summary>
    private DraggablePanelMoveCheck                 m_DraggablePanelChk;                                                                        // DraggablePanelドラッグ判定コンポーネント。
    private GameObject                              m_DraggableGridObj;                                                                         // スクロール項目オブジェクト。
    private UIGrid                                  m_DraggableGrid;                                                                            // スクロール項目グリッドコンポーネント。
    /// <summary>
    /// Party number recorded when the page is entered fresh. PartyAssignServerSend sends only when
    /// the current party number differs from this.
    /// </summary>
    private int                                     m_PartyAssignChangedPrev                    = 0;                                            // パーティ番号切り替え変更前番号。
    /// <summary>
    /// Zero means no party-number request is in flight; any other value is the packet being polled.
    /// </summary>
    private uint                                    m_PartyAssignChangePacketID                 = 0;                                            // パーティ番号切り替え変更通信中パケットID。
    /// <summary>
    /// While this limit-warning dialog is non-null, Update processes only it.
    /// </summary>
    private Dialog                                  m_DialogLimitError                          = null;                                         // 制限エラーダイアログ
    /// <summary>
    /// Becomes true when the player accepts the parameter-limit warning. Later start taps then skip
    /// the limit check and go straight to the ticket check. It is reset on cancel and on every page
    /// activation.
    /// </summary>
    private bool                                    m_BlendChkPrmLimitOK                        = false;                                        // Prm制限が誤ったが、あえて出撃可能かどうか。
    /// <summary>
    /// One link unit per own slot 0 to 3, written by FixUnitAssign when the quest requirement
    /// rewrites the slot. It is read for icons and character details only while m_OverrideAssign is
    /// true.
    /// </summary>
    private ServerDataDefine.PacketStructUnit[]     m_OverrideLinkUnit                          = new ServerDataDefine.PacketStructUnit[4];     // 固定時のリンク先オーバーライドデータバッファ。
    /// <summary>
    /// Recomputed at the start of each SetupPlayerParty call. It decides whether the cost label
    /// shows "-" and whether override link units are used.
    /// </summary>
    private bool                                    m_OverrideAssign                            = false;                                        // 固定でかついずれかのユニットをオーバーライドする時はtrue。
    /// <summary>
    /// Rebuilt by CreateElemAndKindChkList on each requirement check. Only its size is read, as a
    /// test of whether any element or kind is mandatory.
    /// </summary>
    private TemplateList<int>                       m_ElemRequireList                           = null;                                         // 属性必須記録リスト。
    private TemplateList<int>                       m_KindRequireList                           = null;                                         // 種族必須記録リスト。
    /// <summary>
    /// A new four-slot array on every SetupPlayerParty call. Replacing a slot here, as
    /// FixUnitAssign does, leaves the entries of m_StructPartyAssign in place.
    /// </summary>
    private ServerDataDefine.PacketStructUnit[]     m_PartyCurrent;                                                                             // 現在のパーティ
    private GameObject                              m_FriendObjPrev;                                                                            // フレンドリスト前ページ矢印
    private GameObject                              m_FriendObjNext;                                                                            // フレンドリスト次ページ矢印
    /// <summary>
    /// Page count from MainMenuUtil.GetListPageMaxNo with 100 icons per page; recomputed whenever
    /// the list is redrawn.
    /// </summary>
    private int                                     m_ListFriendNum;                                                                            // フレンドリストページ数
    /// <summary>
    /// Zero-based index of the shown page, wrapped by SetupCurrentListFriend.
    /// </summary>
    private int                                     m_ListFriendCurrent;                                                                        // フレンドリスト現在ページ
    private Color                                   m_ColorYellow;
    private Color                                   m_ColorGray;
    private Animation                               m_BtnQuestSelectFriendAnimation;                                                            // 出撃ボタンアニメーションコンポーネント

	private class PartyGroupGameObject
	{
		public GameObject cChara0;
		public GameObject cChara1;
		public GameObject cChara2;
		public GameObject cChara3;
		public GameObject cChara4;
	}

	private class PartyFixMark
	{
		private GameObject mark_;
		private CtrUIFadeLabel fade_label_;
		private bool fix_;
        
		public PartyFixMark()
		{
			
		}
		
        public bool bFix { get { return fix_; } set { fix_ = value; } }

		public void Setup( GameObject mark )
		{
			if( mark == null ){ return; }

			mark_ = mark;
			fade_label_ = mark_.AddComponent<CtrUIFadeLabel>();
		}

		public void DelText( bool reset_text = false )
		{
			if( fade_label_ == null ){ return; }
			fade_label_.DelAllText( reset_text );
		}

		public void AddText( string text, Color color )
		{
			if( fade_label_ == null ){ return; }
			fade_label_.AddText( text, color );
		}
        
		public void DispMark( bool disp )
		{
			UnityUtil.SetObjectEnabledOnce( mark_, disp );
		}

		public void ResetFade()
		{
			if( fade_label_ == null ){ return; }
			fade_label_.ResetFade();
		}
	}
    

    /// <summary>
    /// One row of the helper list. It holds the server friend record and its icon object and
    /// component, which stay null until PageSwitchSetting instantiates them and stay null for rival
    /// or waiting states. It also holds the character master row looked up from the unit id, a
    /// favorite flag and the numeric key SortExec orders by.
    /// </summary>
    public class SortParamFriend
    {
        public ServerDataDefine.PacketStructFriend  m_FriendStruct;                                     // フレンドデータ
        public GameObject                           m_FriendObject;                                     // フレンドオブジェクト
        public MainMenuPartsCharaIcon               m_FriendObjectParts;                          // //
        public MasterDataParamChara                 m_FriendCharaMaster;                                // キャラパラメータデータ
        public bool                                 m_Favorite;                                         // お気に入りフラグ
        /// <summary>
        /// Key written by the sort callbacks or by FriendListThinning before each sort; larger
        /// values come first.
        /// </summary>
        public ulong                                m_SortNum;                                          // ソートナンバー
    }
    /// <summary>
    /// The list object can be swapped: both FriendListThinning and SortTypeChangeFriendFilter
    /// assign a new list to it. Any reference kept to the old list goes stale after those calls.
    /// </summary>
    private TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend> m_FriendList              = new TemplateList<SortParamFriend>();  // フレンドリスト

    public struct SRankRate
    {
        public int nRankMin;
        public float fRankRate;

        public SRankRate(int rnRankMin, float rfRankRate)
        {
            nRankMin = rnRankMin;
            fRankRate = rfRankRate;
        }
    }


    // Use this for initialization
    protected override void Start()
    {
        // Resolves every named child object once. A missing child leaves its slot null because the
        // lookups use an "as" cast.
        base.Start();

        m_ObjectLinker[(int)LINKER_BACK]                    = UnityUtil.GetChildNode(gameObject, "ButtonBack")                      as GameObject;  // 戻る
        m_ObjectLinker[(int)LINKER_TAB_LEADER_SKILL]        = UnityUtil.GetChildNode(gameObject, "SwitchTabLeaderSkill")            as GameObject;  // タブリーダースキル
        m_ObjectLinker[(int)LINKER_TAB_FRIEND_SKILL]        = UnityUtil.GetChildNode(gameObject, "SwitchTabFriendSkill")            as GameObject;  // タブフレンドスキル
        m_ObjectLinker[(int)LINKER_START_QUEST]             = UnityUtil.GetChildNode(gameObject, "ButtonQuestStartOn")              as GameObject;  // クエストスタート
        m_ObjectLinker[(int)LINKER_START_QUEST_OFF]         = UnityUtil.GetChildNode(gameObject, "ButtonQuestStartOff")             as GameObject;  // クエストスタートオフ
        m_ObjectLinker[(int)LINKER_PARTY_NEXT]              = UnityUtil.GetChildNode(gameObject, "PartySwitchR")                    as GameObject;  // パーティ切り替え
        m_ObjectLinker[(int)LINKER_PARTY_PREV]              = UnityUtil.GetChildNode(gameObject, "PartySwitchL")                    as GameObject;  // パーティ切り替え
        m_ObjectLinker[(int)LINKER_PARTY_GROUP_RATE]        = UnityUtil.GetChildNode(gameObject, "PartyGroupNum")                   as GameObject;  // パーティ番号表示
        m_ObjectLinker[(int)LINKER_PARTY_HP]                = UnityUtil.GetChildNode(gameObject, "PartyHP")                         as GameObject;  // パーティHP
        m_ObjectLinker[(int)LINKER_PARTY_COST]              = UnityUtil.GetChildNode(gameObject, "PartyCost")                       as GameObject;  // パーティコスト
        m_ObjectLinker[(int)LINKER_BUTTON_SORT_FRIEND]      = UnityUtil.GetChildNode(gameObject, "ListSort")                        as GameObject;  // フレンドソートボタン
        m_ObjectLinker[(int)LINKER_BUTTON_FILTER]           = UnityUtil.GetChildNode(gameObject, "ListFilterBtn")                   as GameObject;  // フィルターボタン
        m_ObjectLinker[(int)LINKER_LISTFRIEND_PREV]         = UnityUtil.GetChildNode(gameObject, "BackPage")                        as GameObject;  // フレンドリスト切り替え値
        m_ObjectLinker[(int)LINKER_LISTFRIEND_NEXT]         = UnityUtil.GetChildNode(gameObject, "NextPage")                        as GameObject;  // //
        m_ObjectLinker[(int)LINKER_LISTFRIEND_GROUP_RATE]   = UnityUtil.GetChildNode(gameObject, "ListNumMsg")                      as GameObject;  // フレンドリスト番号
        m_ObjectLinker[(int)LINKER_QUEST_LINE_LEFT]         = UnityUtil.GetChildNode(gameObject, "LineLQuestFix")                   as GameObject;  // クエスト固定ライン
        m_ObjectLinker[(int)LINKER_QUEST_LINE_RIGHT]        = UnityUtil.GetChildNode(gameObject, "LineRQuestFix")                   as GameObject;  // //
        m_ObjectLinker[(int)LINKER_LIST_EMPTY]              = UnityUtil.GetChildNode(gameObject, "ListEmptyLabel")                  as GameObject;  // フレンドリストが空の時のラベル。

        m_WindowObject[(int)WINDOW_LEADER_SKILL]            = UnityUtil.GetChildNode(gameObject, "TabWindowLeaderSkill")            as GameObject;
        m_WindowObject[(int)WINDOW_FRIEND_SKILL]            = UnityUtil.GetChildNode(gameObject, "TabWindowFriendSkill")            as GameObject;

        // The arrow children of the page buttons are handed by reference to GetListPageMaxNo
        // whenever the page count is recomputed.
        m_FriendObjPrev = (GameObject)UnityUtil.GetChildNode(m_ObjectLinker[(int)LINKER_LISTFRIEND_PREV], "SwitchArrow");
        m_FriendObjNext = (GameObject)UnityUtil.GetChildNode(m_ObjectLinker[(int)LINKER_LISTFRIEND_NEXT], "SwitchArrow");

        // Builds the filter icon table from the children of the filter button. Update compares
        // each released object against its entries.
        m_FilterInfoList = MainMenuUtil.SetFilterElementsInfoList( m_ObjectLinker[(int)LINKER_BUTTON_FILTER] );

        // The five party slots are looked up under PartyGroup0 in the fixed order leader, members
        // 1 to 3, helper.
        GameObject party_group = (GameObject)UnityUtil.GetChildNode( gameObject, "PartyGroup0" );
        m_PartyObject[0]                                    = (GameObject)UnityUtil.GetChildNode(party_group, "PartyCharaLeader");          // キャラパーティ
        m_PartyObject[1]                                    = (GameObject)UnityUtil.GetChildNode(party_group, "PartyChara1");               // //
        m_PartyObject[2]                                    = (GameObject)UnityUtil.GetChildNode(party_group, "PartyChara2");               // //
        m_PartyObject[3]                                    = (GameObject)UnityUtil.GetChildNode(party_group, "PartyChara3");               // //
        m_PartyObject[4]                                    = (GameObject)UnityUtil.GetChildNode(party_group, "PartyCharaFriend");          // //
        

        // Each slot's fixed-character mark is shown or hidden by SetupPlayerParty and
        // PageSwitchSetting from the quest requirement.
        m_PartyObjectFix[0] = (GameObject)UnityUtil.GetChildNode( m_PartyObject[0], "MarkFix" );
        m_PartyObjectFix[1] = (GameObject)UnityUtil.GetChildNode( m_PartyObject[1], "MarkFix" );
        m_PartyObjectFix[2] = (GameObject)UnityUtil.GetChildNode( m_PartyObject[2], "MarkFix" );
        m_PartyObjectFix[3] = (GameObject)UnityUtil.GetChildNode( m_PartyObject[3], "MarkFix" );
        m_PartyObjectFix[4] = (GameObject)UnityUtil.GetChildNode( m_PartyObject[4], "MarkFix" );
        
        // Icon components are added here, once, so SetupPlayerParty and FriendSelectChange can
        // draw into them on every later page entry.
        m_PartyObjectParts[0]                               = m_PartyObject[0].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[1]                               = m_PartyObject[1].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[2]                               = m_PartyObject[2].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[3]                               = m_PartyObject[3].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[4]                               = m_PartyObject[4].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[0].m_CharaIconType               = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
        m_PartyObjectParts[1].m_CharaIconType               = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
        m_PartyObjectParts[2].m_CharaIconType               = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
        m_PartyObjectParts[3].m_CharaIconType               = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
        m_PartyObjectParts[4].m_CharaIconType               = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;

        // Cached label colors; they are not read anywhere else in this class.
        m_ColorYellow                                       = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
        m_ColorGray                                         = ColorUtil.GetColor(APP_COLOR.LABEL_GRAY);                                     // カラー指定初期化
        // Played, together with a 2D effect, when the start button switches from disabled to
        // enabled.
        m_BtnQuestSelectFriendAnimation                                 = m_ObjectLinker[(int)LINKER_START_QUEST].GetComponent<Animation>();               // 出撃ボタンアニメーションコンポーネント

        // The panel object also feeds LateUpdate's visibility switching and the auto-lock height
        // calls. The move-check component added here tells Update whether the panel was dragged
        // this touch.
        m_DraggablePanelObj = UnityUtil.GetChildNode( gameObject, "UIDraggablePanel" ) as GameObject;
        if( m_DraggablePanelObj != null )
        {
            m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
        }

        // Helper icons are parented under this grid. Setting repositionNow on its UIGrid makes it
        // lay them out again after a page or sort change.
        m_DraggableGridObj = UnityUtil.GetChildNode( gameObject, "UIGrid" ) as GameObject;
        if( m_DraggableGridObj != null )
        {
            m_DraggableGrid = m_DraggableGridObj.GetComponent<UIGrid>();
        }
   }


    // Update is called once per frame
    public void Update()
    {
        // When PageSwitchUpdate returns false, the frame is skipped entirely, before any tutorial
        // or input handling.
        if (!PageSwitchUpdate())
        {
            return;
        }
        // Each flag disables one group of input when true. They stay false unless the tutorial is
        // unfinished, so outside the tutorial every group runs.
        bool exec_check = false;
        bool friends_add_check = false;
        bool long_press_check = false;
        bool page_check = false;
        bool party_check = false;
        bool party_long_press_check = false;
        bool support_check = false;

        // チュートリアル中に無効にする項目
        if( TutorialManager.Instance != null)
        {
            if(!TutorialManager.Instance.TutorialChkAllFinish())
            {
                // These three tutorial steps are started again on every frame while they are the
                // next step.
                if( TutorialManager.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_9000_50_TAP
                 || TutorialManager.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_9000_70_TAP
                 || TutorialManager.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_9000_80_TAP
                 )
                {
                    TutorialManager.Instance.TutorialStepStart(TutorialManager.Instance.m_TutorialStepNext );
                }

                // チュートリアルの変化によっては、フレンド選択画面に移動することもある。その時は終了。
                if (!TutorialManager.Instance.TutorialLayoutActiveChk()
                 && TutorialManager.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_70_TAP)
                {
                    // When the tutorial layout is inactive at step 70, that step is ended and the
                    // frame stops here.
                    TutorialManager.Instance.TutorialStepEnd();
                    return;
                }

                // During the tutorial everything starts disabled. Step 50 then re-enables tapping
                // a helper, and step 80 re-enables the start button.
                exec_check = true;
                friends_add_check = true;
                long_press_check = true;
                page_check = true;
                party_check = true;
                party_long_press_check = true;
                support_check = true;

                if(TutorialManager.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_50_TAP)
                {
                    friends_add_check = false;
                }
                if( TutorialManager.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_80_TAP)
                {
                    support_check = false;
                }
                
            }
        }


        // Dialog order matters: the limit warning is checked first, then the ticket confirmation.
        // Either one swallows the whole frame while open.
        if (m_DialogLimitError != null)
        {
            if (m_DialogLimitError.m_DialogPushButton != default(EDIALOG_BTN))
            {
                // The first button of the limit dialog, labelled BTN_OK by its opener, accepts
                // going over the limit. Acceptance then moves on to the ticket confirmation, or
                // straight to departure when no ticket is needed.
                if (m_DialogLimitError.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
                {
                    m_BlendChkPrmLimitOK = true;
                    m_DialogLimitError.Close();
                    m_DialogLimitError = null;

                    // A quest needing tickets asks for confirmation with the ticket count
                    // formatted into the text. For example, m_QuestNeedTicketNum 3 puts 3 into
                    // QUEST_SELECT_DIALOG_CHK_DETAIL.
                    if (MainMenuParam.m_QuestNeedTicketNum > 0)
                    {
                        m_CanQuestFix = false;
                    
                        int num = (int)MainMenuParam.m_QuestNeedTicketNum;
                        string strValue = string.Format( GameTextUtil.GetText("QUEST_SELECT_DIALOG_CHK_DETAIL"), num );
                        m_LostChkDialog = DialogManager.Open2B2_Direct(GameTextUtil.GetText("QUEST_SELECT_DIALOG_CHK_TITLE"), strValue, "FRIEND_DIALOG_DELETE_BTN_YES", "FRIEND_DIALOG_DELETE_BTN_NO", true, true);
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    }
                    else
                    {
                        m_CanQuestFix = true;
                    }
                }
                else
                {
                    // Any other button cancels. The acceptance is cleared, so the next start tap
                    // runs the limit check again.
                    SoundUtil.PlaySE(SEID.SE_MENU_RET);
                    m_BlendChkPrmLimitOK = false;
                    m_CanQuestFix = false;
                    m_DialogLimitError.Close();
                    m_DialogLimitError = null;
                }
            }
            else
            {
                // The hardware back key cancels the limit dialog the same way as its return
                // button.
                if( Input2DManager.Instance != null )
                {
                    if( Input2DManager.Instance.m_BackButonInputTrigger)
                    {
                        SoundUtil.PlaySE(SEID.SE_MENU_RET);
                        m_DialogLimitError.Close();
                        m_DialogLimitError = null;
                        m_BlendChkPrmLimitOK = false;
                        m_CanQuestFix = false;
                    }
                }
            }
            // Nothing else is processed while the limit dialog exists.
            return;
        }
        else if (m_LostChkDialog != null)
        {
            if (m_LostChkDialog.m_DialogPushButton != default(EDIALOG_BTN))
            {
                // Confirming the ticket use marks the quest as ready. The request itself is made
                // on a later frame by the m_CanQuestFix block.
                if (m_LostChkDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
                {
                    m_CanQuestFix = true;
                    m_LostChkDialog = null;
                }
                else
                {
                    // Declining also drops any earlier limit acceptance, so both checks run again
                    // on the next start tap.
                    m_BlendChkPrmLimitOK = false;
                    m_LostChkDialog.Close();
                    m_LostChkDialog = null;
                }
            }
            else
            {
                // The back key declines the ticket dialog.
                if( Input2DManager.Instance != null )
                {
                    if( Input2DManager.Instance.m_BackButonInputTrigger)
                    {
                        SoundUtil.PlaySE(SEID.SE_MENU_RET);
                        m_BlendChkPrmLimitOK = false;
                        m_LostChkDialog.Close();
                        m_LostChkDialog = null;
                    }
                }
            }
            return;
        }

        // フレンド情報へクイック突入
        if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_QUEST_FRIEND))
        {
            // After the helper-info dialog reports OK, the entry whose user_id matches the
            // dialog's friend is selected. If several entries share that user_id an error is
            // logged, and each match is selected in turn, so the last one wins.
            if (MainMenuParam.m_DialogQuestFriendOK && MainMenuParam.m_DialogQuestFriend != null )
            {
                bool same_check = false;

                for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
                {
                    if (m_FriendList[i].m_FriendStruct.user_id != MainMenuParam.m_DialogQuestFriend.user_id) continue;

                    if (same_check == true)
                    {
                        Debug.LogError("SameUserID Error!");
                    }
                    same_check = true;

                    FriendSelectChange(m_FriendList[i]);

                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    ResetFadeObject();
                }
                // Both dialog hand-off values are cleared so a later open starts clean.
                MainMenuParam.m_DialogQuestFriendOK = false;
                MainMenuParam.m_DialogQuestFriend = null;

                // Finishing the helper pick ends tutorial step 50-10, which was started when the
                // helper was tapped.
                if (TutorialManager.Instance != null)
                {
                    if (TutorialManager.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_50_10_TAP)
                    {
                        TutorialManager.Instance.TutorialStepEnd();
                    }
                }
            }
            // While the helper-info dialog is active, no other input is handled.
            return;
        }

        // The sort dialog blocks this screen's input until it closes.
        if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SORT_UNIT_AREA))
        {
            return;
        }

        // Tapping the sort button opens the sort dialog with this screen's option list. The
        // highlighted option comes from the saved helper sort type. The sort button is ignored
        // until the tutorial is finished.
        if ( (Input2DManager.Instance != null)
             && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
             && (Input2DManager.Instance.m_TouchObjectRelease != null)
             && Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[(int)LINKER_BUTTON_SORT_FRIEND]
             && (TutorialManager.Instance.TutorialChkAllFinish())
            )
        {
            MainMenuParam.m_DialogSelectSortType = new MAINMENU_SORT_SEQ[]                    // フレンドソート
            {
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
                MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RARE,
            };
            
            MainMenuParam.m_DialogNowSortType = MainMenuUtil.GetSelectNowSortType( MainMenuParam.m_DialogSelectSortType, LocalSaveManager.Instance.LoadFuncSortTypeQuestFriend() );
            MainMenuParam.m_IsDialog = true;
            Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SORT_UNIT_AREA);
            SoundUtil.PlaySE(SEID.SE_MENU_OK);
            
            return;
        }

        // The sort dialog leaves MainMenuParam.m_ReqestSort set with the chosen type in
        // m_DialogEnterSortType. SortTypeChangeFriend applies that type and clears the request.
        if (MainMenuParam.m_ReqestSort)
        {
            // ソート
            m_FriendListSortType = SortTypeChangeFriend(MainMenuParam.m_DialogEnterSortType, false);
            ResetFadeObject();
        }

        // タッチトリガー
        if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger && TutorialManager.Instance.TutorialChkAllFinish())
        {
            // Tapping a filter icon toggles it. An m_ObjNo of -1 re-sorts the whole list normally;
            // any other value re-sorts it with the filter applied. Both use the saved sort type.
            for (int i = 0; i < m_FilterInfoList.Length; ++i)
            {
                if (Input2DManager.Instance.m_TouchObjectRelease == m_FilterInfoList[i].m_Obj )
                {
                    MainMenuUtil.SwitchFilterIcon( m_FilterInfoList[i].m_ObjNo, ref m_FilterInfoList, false );
                    if( m_FilterInfoList[i].m_ObjNo == -1 )
                    {
                        m_FriendListSortType = SortTypeChangeFriend( LocalSaveManager.Instance.LoadFuncSortTypeQuestFriend(), false);
                    }
                    else
                    {
                        m_FriendListSortType = SortTypeChangeFriendFilter( LocalSaveManager.Instance.LoadFuncSortTypeQuestFriend(), false);
                    }

                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    return;
                }
            }
        }

        // パーティー切り替え切り替え
        if (!party_check)
        {
            // The party arrows step the party number by one. SetupPlayerParty wraps it, so with
            // five parties, stepping next from the fifth shows the first.
            if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
            {
                int change_party_dir = 0;

                if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[(int)LINKER_PARTY_NEXT])
                {
                    change_party_dir = 1;
                }
                if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[(int)LINKER_PARTY_PREV])
                {
                    change_party_dir = -1;
                }

                // The new number is written into the player data right away. It reaches the server
                // only when the page is left.
                if( change_party_dir != 0 )
                {
                    int party_current = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
                    SetupPlayerParty(party_current + change_party_dir, MainMenuParam.m_QuestSelectMissionID, false);
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    ResetFadeObject();
                }
            }
        }
    
        // ウィンドウ切り替え
        if (Input2DManager.Instance.m_TouchObjectTriger != null && Input2DManager.Instance.m_TouchInputTriger)
        {
            // The tabs react to the press trigger, not the release that the other buttons use.
            if (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[(int)LINKER_TAB_LEADER_SKILL])
            {
                WindowSwitch((int)WINDOW_LEADER_SKILL);
                SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
            }
            if (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[(int)LINKER_TAB_FRIEND_SKILL])
            {
                WindowSwitch((int)WINDOW_FRIEND_SKILL);
                SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
            }
        }

        // DRAG中は処理しない
        if (m_DraggablePanelChk != null && m_DraggablePanelChk.m_DraggablePanelMoved == false)
        {
            // 長押し検知
            if (long_press_check == false )
            {
                // フレンドキャラ
                if (Input2DManager.Instance.m_LongPressObject != null)
                {
            		// Long-pressing a helper icon copies the helper's unit and link values into
            		// MainMenuParam. It then opens the character detail, which returns to this
            		// sequence.
            		for(int i = 0; i < m_FriendList.m_BufferSize; ++i)
                    {
                        if( m_FriendList[i].m_FriendObject == null ) continue;

        				if(m_FriendList[i].m_FriendObject == Input2DManager.Instance.m_LongPressObject)
                        {
                            ServerDataDefine.PacketStructFriend s = m_FriendList[i].m_FriendStruct;
                            if( s != null )
                            {
                                MainMenuParam.m_CharaDetailCharaLevel           = s.unit.level;
                                MainMenuParam.m_CharaDetailCharaID              = s.unit.id;
                                MainMenuParam.m_CharaDetailCharaExp             = s.unit.exp;
                                MainMenuParam.m_CharaDetailCharaAddPow          = s.unit.add_pow;
                                MainMenuParam.m_CharaDetailCharaAddHP           = s.unit.add_hp;
                                MainMenuParam.m_CharaDetailCharaLBSkillLV       = s.unit.limitbreak_lv;
                                MainMenuParam.m_CharaDetailCharaLinkTYPE        = s.unit_link.link_info;
                                MainMenuParam.m_CharaDetailCharaLinkID          = s.unit_link.id;
                                MainMenuParam.m_CharaDetailCharaLinkLv          = s.unit_link.level;
                                MainMenuParam.m_CharaDetailCharaLinkAddPow      = s.unit_link.add_pow;
                                MainMenuParam.m_CharaDetailCharaLinkAddHP       = s.unit_link.add_hp;
                                MainMenuParam.m_CharaDetailCharaLinkPoint       = s.unit.link_point;
                                MainMenuParam.m_CharaDetailBack                 = MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND;
                                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);
                                SoundUtil.PlaySE(SEID.SE_MENU_OK);
                            }
                            else
                            {
                            	// An entry whose friend record is null ends the search without
                            	// opening anything.
                            	break;
                            }

                            // After a detail request the frame ends, so the tap handling below
                            // cannot also fire.
                            return;
                        }
                    }
                }
            }
	
            // タップ検知
            if( friends_add_check == false )
            { 
                // A short tap on a helper icon does not pick it yet. It opens the helper-info
                // dialog, and the actual selection happens in the dialog branch above once that
                // dialog reports OK.
                if (Input2DManager.Instance.m_LongPressObject == null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
                {
            		for(int i = 0; i < m_FriendList.m_BufferSize; ++i)
                    {
                        if( m_FriendList[i].m_FriendObject == null ) continue;

        				if(m_FriendList[i].m_FriendObject == Input2DManager.Instance.m_TouchObjectRelease)
                        {
                            MainMenuParam.m_DialogQuestFriendOK = false;
                            MainMenuParam.m_DialogQuestFriend = m_FriendList[i].m_FriendStruct;
                            Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_QUEST_FRIEND);
                            SoundUtil.PlaySE(SEID.SE_MENU_OK);
                            
                            // At tutorial step 50 the tap ends that step and starts step 50-10,
                            // which the dialog branch later ends.
                            if (TutorialManager.Instance != null)
                            {
                                if (TutorialManager.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_50_TAP)
                                {
                                    TutorialManager.Instance.TutorialStepEnd();
                                    TutorialManager.Instance.TutorialStepStart(TUTORIAL_STEP.STEP_NEW_9000_50_10_TAP);
                                }
                            }
                            
                            break;
                        }
                    }
                }
            }
        }

        if( party_long_press_check == false )
        { 
            // Long-pressing a party slot opens its character detail, but only while the list panel
            // has not been dragged.
            if (Input2DManager.Instance.m_LongPressObject != null && m_DraggablePanelChk != null && m_DraggablePanelChk.m_DraggablePanelMoved == false)
            {
		    	int party_num = -1;
		    
		    	if(Input2DManager.Instance.m_LongPressObject == m_PartyObject[0])party_num = 0;
		    	if(Input2DManager.Instance.m_LongPressObject == m_PartyObject[1])party_num = 1;
		    	if(Input2DManager.Instance.m_LongPressObject == m_PartyObject[2])party_num = 2;
		    	if(Input2DManager.Instance.m_LongPressObject == m_PartyObject[3])party_num = 3;
		    	if(Input2DManager.Instance.m_LongPressObject == m_PartyObject[4])party_num = 4;

                ServerDataDefine.PacketStructUnit s = null;
                ServerDataDefine.PacketStructUnit l = null;
                // Slot 4 shows the picked helper; with no helper picked, nothing opens.
                if( party_num == 4 )
                {
                    if( m_FriendSelect != null )
                    {
                        s = m_FriendSelect.m_FriendStruct.unit;
                        l = m_FriendSelect.m_FriendStruct.unit_link;
                    }
                }
                else if( party_num != -1 )
                {
                    // An own member's link unit is looked up by link_unique_id. When the quest
                    // overrides the party and the member has a link, the override link unit from
                    // SetupPlayerParty replaces it.
                    s = m_PartyCurrent[party_num];
                    if( s != null )
                    {
                        l = CharaLinkUtil.GetLinkUnit( s.link_unique_id );
                    
                        if( m_OverrideAssign )
                        {
                            if( s.link_info != 0 )
                            {
                                l = m_OverrideLinkUnit[party_num];
                            }
                        }
                    }
                }

                if( s != null )
                {
                    MainMenuParam.m_CharaDetailCharaLevel           = s.level;
                    MainMenuParam.m_CharaDetailCharaID              = s.id;
                    MainMenuParam.m_CharaDetailCharaExp             = s.exp;
                    MainMenuParam.m_CharaDetailCharaAddPow          = s.add_pow;
                    MainMenuParam.m_CharaDetailCharaAddHP           = s.add_hp;
                    MainMenuParam.m_CharaDetailCharaLBSkillLV       = s.limitbreak_lv;

                    if( l != null )
                    { 
                        MainMenuParam.m_CharaDetailCharaLinkTYPE        = l.link_info;
                        MainMenuParam.m_CharaDetailCharaLinkID          = l.id;
                        MainMenuParam.m_CharaDetailCharaLinkLv          = l.level;
                        MainMenuParam.m_CharaDetailCharaLinkAddPow      = l.add_pow;
                        MainMenuParam.m_CharaDetailCharaLinkAddHP       = l.add_hp;

                        // A friend-support link takes its link point from the base unit; any other
                        // link type uses the link unit's own point.
                        if( l.link_info == MasterDataDefineLabel.UNIT_LINK_TYPE.FRIEND_SUPPORT )
                        {
                            MainMenuParam.m_CharaDetailCharaLinkPoint   = s.link_point;
                        }
                        else
                        {
                            MainMenuParam.m_CharaDetailCharaLinkPoint   = l.link_point;    // ※link_pointは通常状態で表示。しかし、支援キャラのはユーザーデータ参照。
                        }
                    }
                    else
                    {
                        // With no link unit, the link fields are zeroed so values left in
                        // MainMenuParam by an earlier detail request are not shown.
                        MainMenuParam.m_CharaDetailCharaLinkTYPE        = 0;
                        MainMenuParam.m_CharaDetailCharaLinkID          = 0;
                        MainMenuParam.m_CharaDetailCharaLinkLv          = 0;
                        MainMenuParam.m_CharaDetailCharaLinkAddPow      = 0;
                        MainMenuParam.m_CharaDetailCharaLinkAddHP       = 0;
                        MainMenuParam.m_CharaDetailCharaLinkPoint       = 0;
                    }

                    MainMenuParam.m_CharaDetailBack                     = MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND;
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                }
            }
        }

        // クエストスタート～

        if (support_check == false )
        {
            // The start button is only handled while a helper is picked.
            if (m_FriendSelect != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[(int)LINKER_START_QUEST] )
            {
                if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
                {
                    // Checks run in a fixed order, each stopping at the first failure: party cost,
                    // quest requirement, parameter limit (unless already accepted), ticket
                    // confirmation.
                    if( m_PartyCostOK == false )
                    {
                        m_DialogError = DialogManager.Open1B("ERROR_MSG_COST_OVER_TITLE", "ERROR_MSG_COST_OVER", "BTN_OK", true, true);
                        SoundUtil.PlaySE(SEID.SE_MENU_NG);
                    }
                    else if( ChkQuestRequirement( MainMenuParam.m_QuestSelectMissionID ) == false )
                    {
                        m_DialogError = DialogManager.Open1B("ERROR_MSG_QUEST_REQUIREMENT_TITLE", "ERROR_MSG_QUEST_REQUIREMENT", "BTN_OK", true, true);
                        SoundUtil.PlaySE(SEID.SE_MENU_NG);
                    }
                    else if ( m_BlendChkPrmLimitOK == false )
                    {
                        // The friend points this helper would give, including the event points set
                        // on page entry, go into the limit check together with the quest's money
                        // reward.
                        uint event_fp = MainMenuUtil.GetSelectFriendPoint(m_FriendSelect.m_FriendStruct, MainMenuParam.m_QuestEventFP);
                        PRM_LIMIT_ERROR_TYPE ret = MainMenuUtil.ChkPrmLimit(MainMenuParam.m_QuestAddMoney, 0, event_fp, 1);     // FPは1体1。

                        // Each limit error type picks a title and caption key; an unknown type
                        // falls back to the OTHER title with the AF caption.
                        if (ret != PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_NONE)
                        {
                            string title = string.Empty;
                            string caption = string.Empty;
                            switch (ret)
                            {
                                case PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_COIN:
                                    title = "ERROR_QUEST_LIMIT_COIN_TITLE";
                                    caption = "ERROR_QUEST_BF_LIMIT_COIN";
                                    break;
                                case PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_FP:
                                    title = "ERROR_QUEST_LIMIT_FP_TITLE";
                                    caption = "ERROR_QUEST_BF_LIMIT_FP";
                                    break;
                                case PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_TIP:
                                    title = "ERROR_QUEST_LIMIT_TIP_TITLE";
                                    caption = "ERROR_QUEST_BF_LIMIT_TIP";
                                    break;
                                case PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_OTHER:
                                    title = "ERROR_QUEST_LIMIT_OTHER_TITLE";
                                    caption = "ERROR_QUEST_BF_LIMIT_OTHER";
                                    break;
                                default:
                                    title = "ERROR_QUEST_LIMIT_OTHER_TITLE";
                                    caption = "ERROR_QUEST_AF_LIMIT_OTHER";
                                    break;
                            }
                            // The limit warning offers OK and RETURN. The dialog branch at the top
                            // of Update turns OK into acceptance.
                            m_DialogLimitError = DialogManager.Open2B(title, caption, "BTN_OK", "BTN_RETURN", true, false);
                            SoundUtil.PlaySE(SEID.SE_MENU_OK);
                        }
                        else
                        {
                            if (MainMenuParam.m_QuestNeedTicketNum > 0)
                            {
                                int num = (int)MainMenuParam.m_QuestNeedTicketNum;
                                string strValue = string.Format( GameTextUtil.GetText("QUEST_SELECT_DIALOG_CHK_DETAIL"), num );
                                m_LostChkDialog = DialogManager.Open2B_Direct(GameTextUtil.GetText("QUEST_SELECT_DIALOG_CHK_TITLE"), strValue, "FRIEND_DIALOG_DELETE_BTN_YES", "FRIEND_DIALOG_DELETE_BTN_NO", true, true);
                                SoundUtil.PlaySE(SEID.SE_MENU_OK);
                            }
                            else
                            {
                                m_CanQuestFix = true;
                            }
                        }
                    }
                    else
                    {
                        // Limit already accepted earlier: only the ticket confirmation remains.
                        if (MainMenuParam.m_QuestNeedTicketNum > 0)
                        {
                            int num = (int)MainMenuParam.m_QuestNeedTicketNum;
                            string strValue = string.Format( GameTextUtil.GetText("QUEST_SELECT_DIALOG_CHK_DETAIL"), num );
                            m_LostChkDialog = DialogManager.Open2B_Direct(GameTextUtil.GetText("QUEST_SELECT_DIALOG_CHK_TITLE"), strValue, "FRIEND_DIALOG_DELETE_BTN_YES", "FRIEND_DIALOG_DELETE_BTN_NO", true, true);
                            SoundUtil.PlaySE(SEID.SE_MENU_OK);
                        }
                        else
                        {
                            m_CanQuestFix = true;
                        }
                    }

                    // Whichever check ran, the frame ends here. A ready flag set above is consumed
                    // on the next frame.
                    return;
                }
            }
        }

        // The error dialog goes away on any button press or on the back key, and blocks the rest
        // of the frame until then.
        if (m_DialogError != null)
        {
            if (m_DialogError.m_DialogPushButton != default(EDIALOG_BTN))
            {
                m_DialogError = null;
            }
            else
            {
                if( Input2DManager.Instance != null )
                {
                    if( Input2DManager.Instance.m_BackButonInputTrigger)
                    {
                        m_DialogError.Close();
                        m_DialogError = null;
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    }
                }
            }
            return;
        }

        // Departure: the picked helper's friend record becomes the quest helper and the quest-fix
        // sequence is requested. At tutorial step 80 that step ends, and when all steps are
        // finished the tutorial is renewed.
        if (m_CanQuestFix)
        {
            MainMenuParam.m_QuestHelper = m_FriendSelect.m_FriendStruct;
            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_FIX, false, false);
            SoundUtil.PlaySE(SEID.SE_MENU_OK);
            if (TutorialManager.Instance != null)
            {
                if (TutorialManager.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_80_TAP)
                {
                    TutorialManager.Instance.TutorialStepEnd();
                    if (TutorialManager.Instance.TutorialChkAllFinish())
                    {
                        TutorialManager.Instance.TutorialStepRenew();
                    }
                }
            }
            m_CanQuestFix = false;
            return;
        }

        // Page arrows for the helper list, disabled during the tutorial.
        if (page_check == false)
        {
            ChangeListFriend();
        }

        if (exec_check == false)
        {
            // Leaving goes back to quest selection, triggered by the back key when no dialog is
            // flagged or by tapping the back button.
            bool back_button_operation = false;
            if ( (Input2DManager.Instance.m_BackButonInputTrigger) && (!MainMenuParam.m_IsDialog) )
            {
                back_button_operation = true;
            }
            if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[(int)LINKER_BACK])
            {
                if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
                {
                    back_button_operation = true;
                }
            }
            if (back_button_operation)
            {
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT, false, true);
                SoundUtil.PlaySE(SEID.SE_MENU_RET);
            }
        }
    }
    void LateUpdate()
    {
        // The panel's current y position is handed to each icon that has a visible switch, so the
        // icons update their own visibility as the list scrolls.
        float y = m_DraggablePanelObj.transform.localPosition.y;
        for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
        {
            if(m_FriendList[i] == null ) continue;

            if( null == m_FriendList[i].m_FriendObjectParts ) continue;
            if( !m_FriendList[i].m_FriendObjectParts.m_bHasVisibleSwitch ) continue;

            m_FriendList[i].m_FriendObjectParts.UpdateVisibleSwitch(y);
        }
    }


    private void FriendSelectChange(MainMenuSeqQuestSelectFriend.SortParamFriend cSelectFriend)
    {
        // Selecting null clears every highlight; selecting an entry highlights all icons sharing
        // its user_id and clears the rest.
        m_FriendSelect = cSelectFriend;
        if (m_FriendSelect != null)
        {
	        for(int i = 0; i < m_FriendList.m_BufferSize; ++i)
	        {
                if (m_FriendList[i].m_FriendObjectParts == null) continue;

		        if(m_FriendList[i].m_FriendStruct.user_id == m_FriendSelect.m_FriendStruct.user_id)
		        {
			        m_FriendList[i].m_FriendObjectParts.SetObjectSelectArea();
		        }	
		        else
		        {
			        m_FriendList[i].m_FriendObjectParts.DelObjectSelectArea();
		        }	
	        }
        }
        else
        {
            for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
            {
                if (m_FriendList[i].m_FriendObjectParts == null) continue;
                m_FriendList[i].m_FriendObjectParts.DelObjectSelectArea();
            }
        }

        // With no helper, or a helper whose character master is missing, the start button is
        // switched to its disabled object and the helper slot icon is cleared.
        if (m_FriendSelect == null || m_FriendSelect.m_FriendCharaMaster == null)
        {
            UnityUtil.SetObjectEnabled(m_ObjectLinker[(int)LINKER_START_QUEST], false);            // 決定ボタン
            UnityUtil.SetObjectEnabled(m_ObjectLinker[(int)LINKER_START_QUEST_OFF], true);         // //
            if (m_PartyObjectParts[4] != null)
            {
                m_PartyObjectParts[4].SetObjectIcon(null);
            }
        }
        else
        {
            // ボタン動かい
            if (!UnityUtil.ChkObjectEnabled(m_ObjectLinker[(int)LINKER_START_QUEST]))
            {
                // The activation effect and the button animation play only when the button was
                // disabled before, so re-picking a helper does not replay them.
                Vector3 EffectPos = m_ObjectLinker[(int)LINKER_START_QUEST].transform.position;
                EffectManager.Instance.CreateEffect2D(ref EffectPos, SceneObjReferMainMenu.Instance.m_EffectButtonActiveM, gameObject);
                m_BtnQuestSelectFriendAnimation.Play();
            }

            UnityUtil.SetObjectEnabled(m_ObjectLinker[(int)LINKER_START_QUEST], true);  // 決定ボタン
            UnityUtil.SetObjectEnabled(m_ObjectLinker[(int)LINKER_START_QUEST_OFF], false);             // //

            if (m_PartyObjectParts[4] != null)
            {
                // キャラアイコン
                uint plus_param = m_FriendSelect.m_FriendStruct.unit.add_hp + m_FriendSelect.m_FriendStruct.unit.add_pow;
                // The slot-4 icon shows the helper's level and its add_hp plus add_pow total. For
                // example, 10 and 5 give a plus value of 15.
                uint level = m_FriendSelect.m_FriendStruct.unit.level;
                m_PartyObjectParts[4].SetObjectIconAndLevel(m_FriendSelect.m_FriendCharaMaster, level, plus_param);

                // アサインエフェクト
                m_PartyObjectParts[4].SetAssignEffect();

                // リンクキャラ
                if (m_FriendSelect.m_FriendStruct.unit.link_info != 0)
                {
                    // The old link mark is always removed first, and a new one is drawn only when
                    // the helper's unit has link_info set.
                    m_PartyObjectParts[4].DelObjectLink();
                    m_PartyObjectParts[4].SetObjectLink(m_FriendSelect.m_FriendStruct.unit, m_FriendSelect.m_FriendStruct.unit_link);
                }
                else
                {
                    m_PartyObjectParts[4].DelObjectLink();
                }
            }
        }

        // The party display is rebuilt with the current party number, so HP, cost and the
        // helper-skill tab include the new helper.
        int party_current = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
        SetupPlayerParty(party_current, MainMenuParam.m_QuestSelectMissionID, false);
    }

    private void WindowSwitch(int nWindowType)
    {
        // The value is stored before the switch, so even WINDOW_NONE or an unknown type is
        // remembered for PageSwitchSetting to re-apply.
        m_WindowNow = nWindowType;

        switch (nWindowType)
        {
            case WINDOW_NONE:
                break;

            case WINDOW_LEADER_SKILL:
                UnityUtil.SetObjectEnabled(m_WindowObject[(int)WINDOW_LEADER_SKILL], true);
                UnityUtil.SetObjectEnabled(m_WindowObject[(int)WINDOW_FRIEND_SKILL], false);
                break;

            case WINDOW_FRIEND_SKILL:
                UnityUtil.SetObjectEnabled(m_WindowObject[(int)WINDOW_LEADER_SKILL], false);
                UnityUtil.SetObjectEnabled(m_WindowObject[(int)WINDOW_FRIEND_SKILL], true);
                break;

            default:
                Debug.LogError("WindowSwitch Type Error!");
                break;
        }
    }

	/// <summary>
	/// Rebuilds the whole party display for one party number: the wrapped index, slot units,
	/// fixed-character marks and quest overrides, HP and cost labels, icons, links and both skill
	/// tabs. Callers include Update's party arrows, FriendSelectChange and PageSwitchSetting, so it
	/// must stay cheap enough to run on every helper pick.
	/// </summary>
	private void SetupPlayerParty(int nPartyNum, uint mission_id, bool reset_text = false)
	{
		// リーダーパーティ編成を代入
		int nPartyAssignLength = Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length;
        // The number wraps both ways. With five parties, 5 becomes 0 and -1 becomes 4.
        if (nPartyNum >= nPartyAssignLength)
        {
            nPartyNum = 0;
        }
        if (nPartyNum < 0)
        {
            nPartyNum = nPartyAssignLength - 1;
        }
        // Writing the wrapped number into the player data is what PartyAssignServerSend later
        // compares with m_PartyAssignChangedPrev.
        Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current = nPartyNum;
		
        // The slot array is rebuilt each time, so overrides applied on an earlier call do not
        // carry over.
        m_PartyCurrent = new ServerDataDefine.PacketStructUnit[4];
        m_PartyCurrent[0]                                   = Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[nPartyNum][0];    
        m_PartyCurrent[1]                                   = Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[nPartyNum][1];    
        m_PartyCurrent[2]                                   = Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[nPartyNum][2];    
        m_PartyCurrent[3]                                   = Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[nPartyNum][3];
       
		// ウィンドウスキルをリセット
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObject[(int)WINDOW_LEADER_SKILL], "SkillName"), " ");        // リーダースキル
        // Both skill tabs are blanked first, so a slot without a skill never keeps an earlier
        // text.
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObject[(int)WINDOW_LEADER_SKILL], "SkillDetail"), " ");      // //
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObject[(int)WINDOW_FRIEND_SKILL], "SkillName"), " ");        // フレンドスキル
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObject[(int)WINDOW_FRIEND_SKILL], "SkillDetail"), " ");      // //

        // The party label gets an English ordinal suffix. Parties 1, 2 and 3 get "st", "nd" and
        // "rd", and every later number gets "th", so 11 shows as "11th".
        int party_num = nPartyNum + 1;
        switch (party_num)
        {
            case 1:
                UnityUtil.SetUILabelValue(m_ObjectLinker[(int)LINKER_PARTY_GROUP_RATE], string.Format( GameTextUtil.GetText("PARTY_NUM_RATE"), party_num + "st" ) );
                break;
            case 2:
                UnityUtil.SetUILabelValue(m_ObjectLinker[(int)LINKER_PARTY_GROUP_RATE], string.Format( GameTextUtil.GetText("PARTY_NUM_RATE"), party_num + "nd" ) );
                break;
            case 3:
                UnityUtil.SetUILabelValue(m_ObjectLinker[(int)LINKER_PARTY_GROUP_RATE], string.Format( GameTextUtil.GetText("PARTY_NUM_RATE"), party_num + "rd" ) );
                break;
            default:
                UnityUtil.SetUILabelValue(m_ObjectLinker[(int)LINKER_PARTY_GROUP_RATE], string.Format( GameTextUtil.GetText("PARTY_NUM_RATE"), party_num + "th" ) );
                break;
        }

		// CHARA系クラス
		CharaOnce[] chara_once = new CharaOnce[5];
        // Two party builds are kept. chara_once includes the helper in slot 4 and feeds the HP
        // label and icons. chara_once_detail holds only the four own members and feeds the cost
        // check, so the helper never counts toward cost.
        CharaOnce[] chara_once_detail = new CharaOnce[5];
        CharaParty chara_party = new CharaParty();
        CharaParty chara_party_cost = new CharaParty();

		// パーティーオブジェクトを更新
		for(int i = 0; i < 5; ++i)
		{
			// The loop covers five slots but only fills 0 to 3 from the party; slot 4 is filled
			// from the helper below.
			if(i >= 4) continue;

            if (m_PartyCurrent[i] == null) continue;
			
			// CharaOnce
			chara_once[i] = new CharaOnce();
    		chara_once[i].CharaSetupFromID(m_PartyCurrent[i].id, (int)m_PartyCurrent[i].level, (int)m_PartyCurrent[i].limitbreak_lv,
                                                (int)m_PartyCurrent[i].add_pow, (int)m_PartyCurrent[i].add_hp
                                                , m_PartyCurrent[i].link_unique_id, m_PartyCurrent[i].link_point);

            chara_once_detail[i] = new CharaOnce();
            chara_once_detail[i].CharaSetupFromID(m_PartyCurrent[i].id, (int)m_PartyCurrent[i].level, (int)m_PartyCurrent[i].limitbreak_lv,
                                                (int)m_PartyCurrent[i].add_pow, (int)m_PartyCurrent[i].add_hp,
                                                m_PartyCurrent[i].link_unique_id, m_PartyCurrent[i].link_point);
		}

    	// フレンドパーティを更新
        if (m_FriendSelect != null)
        {
            // The helper's CharaOnce takes its link values from the friend record's separate
            // unit_link entry instead of a link unique id.
            chara_once[4] = new CharaOnce();

            chara_once[4].CharaSetupFromID(
                m_FriendSelect.m_FriendStruct.unit.id,
                (int)m_FriendSelect.m_FriendStruct.unit.level,
                (int)m_FriendSelect.m_FriendStruct.unit.limitbreak_lv,
                (int)m_FriendSelect.m_FriendStruct.unit.add_pow,
                (int)m_FriendSelect.m_FriendStruct.unit.add_hp,
                m_FriendSelect.m_FriendStruct.unit_link.id,
                (int)m_FriendSelect.m_FriendStruct.unit_link.level,
                (int)m_FriendSelect.m_FriendStruct.unit_link.add_pow,
                (int)m_FriendSelect.m_FriendStruct.unit_link.add_hp,
                (int)m_FriendSelect.m_FriendStruct.unit.link_point
                );
        }

        // パーティが固定の場合は上書き処理。
        m_OverrideAssign = false;
        // When the quest has a requirement row, each slot's fixed-character mark is decided here
        // and own slots are rewritten to the forced setup.
        MasterDataQuest quest_param = MasterDataUtil.GetQuestParamFromID( mission_id );
        if( quest_param != null )
        {
            MasterDataQuestRequirement requirement_param = MasterDataUtil.GetMasterDataQuestRequirementFromID( quest_param.quest_requirement_id );
            if( requirement_param != null )
            {
                uint fix_unit_id = 0;
                // The mark is shown only for a slot that IsFixUnitAssign reports and whose forced
                // character id is non-zero. Any reported slot, even with id 0, still turns on
                // m_OverrideAssign.
                for( int i=0; i<5; i++ )
                {
                    if( IsFixUnitAssign( i, requirement_param ) )
                    {
                        // 固定パーティなのでキャラ固定マーク表示。
                        switch( i )
                        {
                            case 0:
                                fix_unit_id = requirement_param.fix_unit_00_id;
                                break;
                            case 1:
                                fix_unit_id = requirement_param.fix_unit_01_id;
                                break;
                            case 2:
                                fix_unit_id = requirement_param.fix_unit_02_id;
                                break;
                            case 3:
                                fix_unit_id = requirement_param.fix_unit_03_id;
                                break;
                            case 4:
                                fix_unit_id = requirement_param.fix_unit_04_id;
                                break;
                        }
                        
                        if( fix_unit_id != 0 )
                        {
                            UnityUtil.SetObjectEnabledFix( m_PartyObjectFix[i], true );
                        }
                        else
                        {
                            UnityUtil.SetObjectEnabledFix( m_PartyObjectFix[i], false );
                        }
                        
                        m_OverrideAssign = true;
                    }
                    else
                    {
                        UnityUtil.SetObjectEnabledFix( m_PartyObjectFix[i], false );
                    }
                       
                    // Slot 4 only gets its mark here. The helper's forced setup is instead built
                    // into the helper list by CreateFriendList.
                    if( i != 4 )    // ゲスト以外は普通に。
                    {
                        // 固定処理
                        FixUnitAssign( ref m_PartyCurrent[i], ref m_OverrideLinkUnit[i], i, requirement_param );
                        // The same override is applied to the packet unit and to both CharaOnce
                        // builds, so the icons, HP and cost all agree.
                        FixUnitAssign( ref chara_once_detail[i], i, requirement_param );
                        FixUnitAssign( ref chara_once[i], i, requirement_param );
                    }
                       
                }
            }
        }


    	// BODY_PARTY 編成
    	chara_party.PartySetupMenu(chara_once);
    	// Cost is computed from the own-members build only.
    	chara_party_cost.PartySetupMenu(chara_once_detail);

        // パーティTotalCost及びCost照合
        uint total_cost = 0;
        // The allowance is the player's total_party, or 0 when player data is missing.
        if( (Singleton<UserDataAdmin>.Instance != null ) && (Singleton<UserDataAdmin>.Instance.m_StructPlayer != null) )
        {
            total_cost = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_party;
        }
    	UnityUtil.SetUILabelValue(m_ObjectLinker[(int)LINKER_PARTY_HP], chara_party.m_PartyTotalHPMax);
    	UnityUtil.SetUILabelValue(m_ObjectLinker[(int)LINKER_PARTY_COST], chara_party_cost.m_PartyTotalCost + " / " + total_cost);
        // A cost equal to the allowance still passes. For example, an allowance of 80 with a cost
        // of 80 is white and OK, while 81 is red and blocks the start.
        if ( total_cost >= chara_party_cost.m_PartyTotalCost )
        {
            m_PartyCostOK = true;
    		UnityUtil.SetUILabelColor(m_ObjectLinker[(int)LINKER_PARTY_COST], Color.white);
        }
        else
        {
	        m_PartyCostOK = false;
    		UnityUtil.SetUILabelColor(m_ObjectLinker[(int)LINKER_PARTY_COST], Color.red);
        }
        // Under a quest override the cost check is waived, and the label shows "-" in white.
        if( m_OverrideAssign )
        {
            m_PartyCostOK = true;
            UnityUtil.SetUILabelValue(m_ObjectLinker[(int)LINKER_PARTY_COST], "-");
            UnityUtil.SetUILabelColor(m_ObjectLinker[(int)LINKER_PARTY_COST], Color.white );
        }
        

        // 各パーティーオブジェクトにCHARAパーツを付ける
        for (int i = 0; i < chara_once.Length; ++i)
        {
            // Slots without a CharaOnce get their icon, level and link mark cleared.
            MasterDataParamChara param = null;
            if( chara_once[i] != null )
            {
                param = chara_once[i].m_CharaMasterDataParam;
            }

            if (chara_once[i] != null)
        	{
                uint plus_param = (uint)(chara_once[i].m_CharaPlusHP + chara_once[i].m_CharaPlusPow);
                uint level = (uint)chara_once[i].m_CharaLevel;

                // キャラアイコン
                m_PartyObjectParts[i].SetObjectIconAndLevel(param, level, plus_param);

                // The helper slot's link mark comes from the friend record on every rebuild,
                // matching what FriendSelectChange drew.
                if( i == 4 )
                {
                    // 支援キャラのリンク情報を前フレーム中でももぎ取ってくる。
                    if( m_FriendSelect != null && m_FriendSelect.m_FriendStruct.unit.link_info != 0 )
                    {
                        m_PartyObjectParts[i].DelObjectLink();
                        m_PartyObjectParts[i].SetObjectLink(m_FriendSelect.m_FriendStruct.unit, m_FriendSelect.m_FriendStruct.unit_link);
                    }
                    else
                    {
                        m_PartyObjectParts[i].DelObjectLink();
                    }
                }
                else if( (m_PartyCurrent[i] != null) && (m_PartyCurrent[i].link_info != 0) )
                {
                    // An own member's link mark uses the override link unit while the party is
                    // overridden; otherwise it passes null as the link.
                    m_PartyObjectParts[i].DelObjectLink();

                    if (!m_OverrideAssign)
                    {
                        m_PartyObjectParts[i].SetObjectLink(m_PartyCurrent[i], null);
                    }
                    else
                    {
                        m_PartyObjectParts[i].SetObjectLink(m_PartyCurrent[i], m_OverrideLinkUnit[i] );
                    }
                }
                else
                {
                    m_PartyObjectParts[i].DelObjectLink();
                }
        	}
            else
            {
                m_PartyObjectParts[i].SetObjectIcon(null);
                m_PartyObjectParts[i].DelObjectLevel();
                m_PartyObjectParts[i].DelObjectLink();
            }

            if( param != null )
            {
                // The leader skill tab always shows slot 0's leader skill when it exists.
                if (i == 0)
                {
                    MasterDataSkillLeader skill_leader = MasterDataUtil.GetLeaderSkillParamFromID(param.skill_leader);
                    if (skill_leader != null)
                    {
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObject[(int)WINDOW_LEADER_SKILL], "SkillName"), skill_leader.name);
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObject[(int)WINDOW_LEADER_SKILL], "SkillDetail"), skill_leader.detail);
                    }
                }
                // The helper-skill tab shows slot 4's leader skill. Without one, both labels
                // become "-".
                if( i == 4 )
                {
                    bool self_check = true;

                    MasterDataSkillLeader skill_leader = MasterDataUtil.GetLeaderSkillParamFromID(param.skill_leader);
                    if (skill_leader != null)
                    {
                        string detail = skill_leader.detail;
                        if( self_check == false )
                        {
                            detail = GameTextUtil.GetText("FRIEND_SELECT_QUEST_ALERT");
                        }
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObject[(int)WINDOW_FRIEND_SKILL], "SkillName"), skill_leader.name);
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObject[(int)WINDOW_FRIEND_SKILL], "SkillDetail"), detail);
                    }
                    else if( self_check == false )
                    {
                        string detail = GameTextUtil.GetText("FRIEND_SELECT_QUEST_ALERT");
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObject[(int)WINDOW_FRIEND_SKILL], "SkillName"), "-");
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObject[(int)WINDOW_FRIEND_SKILL], "SkillDetail"), detail );
                    }
                    else
                    {
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObject[(int)WINDOW_FRIEND_SKILL], "SkillName"), "-");
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObject[(int)WINDOW_FRIEND_SKILL], "SkillDetail"), "-");
                    }
                }
            }
        }
	}

    // 固定処理用旧関数 ユーザーデータを直接上書きしてしまう。
	private bool FixPartyAssign(ref CharaOnce charaOnce, int enable, uint unit_id, int unit_lv, int unit_lv_lbs, int plus_atk, int plus_hp,
                                uint unit_link_id, int unit_link_lv, int unit_link_plus_atk, int unit_link_plus_hp, int unit_link_point )
    {
        bool changed = false;
        switch (enable)
        {
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE:
                if (charaOnce == null)
                {
                    charaOnce = new CharaOnce();
                }
                charaOnce.CharaSetupFromID( unit_id, unit_lv, unit_lv_lbs,
                                            plus_atk, plus_hp,
                                            unit_link_id, unit_link_lv, unit_link_plus_atk, unit_link_plus_hp, unit_link_point );
                changed = true;
                break;
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE_NOT:
                charaOnce = null;
                changed = true;
                break;
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.NOT_EDIT:
            default:
                changed = false;
                break;
        }

        return changed;
    }

	public bool PartyAssignServerSend()
	{
		// サーバー通信状態チェック
		if( m_PartyAssignChangePacketID == 0 )
		{
            // 変化がなければ送信しない。
            if (m_PartyAssignChangedPrev == Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current)
            {
                // Nothing to send when the party number has not changed since the page was
                // entered.
                return false;
            }

			// 初期処理
			m_PartyAssignChangePacketID = ServerDataUtilSend.SendPacketAPI_UnitPartyAssign(
				Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_assign, Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current);
            
            // True means a request is now in flight. Later calls poll it until the server answers.
            return true;
		}
		else if( ServerDataUtilSend.CheckPacketFinish( m_PartyAssignChangePacketID ) )
		{
            PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(m_PartyAssignChangePacketID);
		    // A missing or unsuccessful result shows a cancel dialog with the result code. When
		    // there is no result at all, the fixed code 0xfff0 is shown instead.
		    if ( ( packetResult == null ) || ( packetResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS ) )
		    {
			    Debug.LogError( "ServerPacketError!" );
		    
		    	SoundUtil.PlaySE( SEID.SE_MENU_NG );
			    if( packetResult != null )
                {
                    string errorTitle = GameTextUtil.GetText("ERROR_MSG_CANCEL_TITLE");
                    string errorCaption = string.Format(GameTextUtil.GetText("ERROR_MSG_CANCEL"), (int)packetResult.m_PacketCode);
		    	    DialogManager.Open1B_Direct( errorTitle,errorCaption, "BTN_HAI", true, true ); 
			    }
			    else
			    {
                    string errorTitle = GameTextUtil.GetText("ERROR_MSG_CANCEL_TITLE");
                    string errorCaption = string.Format(GameTextUtil.GetText("ERROR_MSG_CANCEL"), 0xfff0);
                    DialogManager.Open1B_Direct( errorTitle,errorCaption, "BTN_HAI", true, true ); 
			    }

			    // Even on failure, the recorded number is moved to the current one so the same
			    // change is not sent again.
			    m_PartyAssignChangePacketID = 0;
                m_PartyAssignChangedPrev = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
				return false;
		    }
            
            // On success the player data from the reply replaces the local copy, the party
            // assignment is converted from it, and the received packet is cleared.
            if (ServerDataParam.m_RecvPacketUnitPartyAssign != null && ServerDataParam.m_RecvPacketUnitPartyAssign.result != null 
                && ServerDataParam.m_RecvPacketUnitPartyAssign.result.player != null )
            {
                // ユーザー共通データ格納
                Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketUnitPartyAssign.result.player;
                Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
                ServerDataParam.m_RecvPacketUnitPartyAssign = null;
            }
		    

			m_PartyAssignChangePacketID = 0;
            m_PartyAssignChangedPrev = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;

			return false;
		}
		
		// Still waiting for the server.
		return true;
	}
    

    public override bool PageSwitchEventDisableAfter(MAINMENU_SEQ eNextMainMenuSeq)
    {
        base.PageSwitchEventDisableAfter(eNextMainMenuSeq);

        // Moving to quest fix or character detail skips the party send; every other destination
        // returns the send state.
        if( (eNextMainMenuSeq == MAINMENU_SEQ.SEQ_QUEST_FIX) || (eNextMainMenuSeq == MAINMENU_SEQ.SEQ_CHARA_DETAIL) )
        {
            return false;
        }

		return PartyAssignServerSend();
	}


    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
        base.PageSwitchSetting(bActive, bBack);

        // Nothing is set up when the page is being deactivated.
        if( bActive == false ) return;
        
        MainMenuFixPlayerParam.UnderMsgRequest( Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_HELPER") );

        if (Singleton<UserDataAdmin>.Instance == null)
        {
            return;
        }

        // The limit acceptance never survives a page entry, so the limit check always runs once
        // per visit.
        m_BlendChkPrmLimitOK = false;

        // Coming back from another sequence only restores visuals; the list, sort and party number
        // are kept as they were.
        if (bBack)
        {
            MainMenuFixPlayerParam.CaptionRequest( MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_QUEST, m_SubTitle );

            WindowSwitch(m_WindowNow);

            if( m_FriendList != null )
            {
        		if( m_FriendList.m_BufferSize > 0 )
        		{
        			UnityUtil.SetObjectEnabledOnce( m_ObjectLinker[(int)LINKER_LIST_EMPTY], false );
        		}
        		else
        		{
        			UnityUtil.SetObjectEnabledOnce( m_ObjectLinker[(int)LINKER_LIST_EMPTY], true );
        		}
            }

            // The start button is restored from the kept selection, playing the activation effect
            // only when it was disabled.
            if( m_FriendSelect != null )
            {
                // ボタン動かい
                if (!UnityUtil.ChkObjectEnabled(m_ObjectLinker[(int)LINKER_START_QUEST]))
                {
                    Vector3 EffectPos = m_ObjectLinker[(int)LINKER_START_QUEST].transform.position;
                    EffectManager.Instance.CreateEffect2D(ref EffectPos, SceneObjReferMainMenu.Instance.m_EffectButtonActiveM, gameObject);
                    m_BtnQuestSelectFriendAnimation.Play();
                }

                UnityUtil.SetObjectEnabled(m_ObjectLinker[(int)LINKER_START_QUEST], true);  // 決定ボタン
                UnityUtil.SetObjectEnabled(m_ObjectLinker[(int)LINKER_START_QUEST_OFF], false);             // //
            }
            else
            {
                UnityUtil.SetObjectEnabled(m_ObjectLinker[(int)LINKER_START_QUEST], false);
                UnityUtil.SetObjectEnabled(m_ObjectLinker[(int)LINKER_START_QUEST_OFF], true);
            }

            MainMenuUtil.SwitchFilterIcon( MainMenuParam.m_FilterSelectElement, ref m_FilterInfoList, false );

            MasterDataQuest quest_param = MasterDataUtil.GetQuestParamFromID( MainMenuParam.m_QuestSelectMissionID );
            if( quest_param != null )
            {
                MasterDataQuestRequirement requirement_param = MasterDataUtil.GetMasterDataQuestRequirementFromID( quest_param.quest_requirement_id );
                if( requirement_param != null )
                {
                    uint fix_unit_id = 0;
                    // Fixed-character marks are redrawn with the same rules as in
                    // SetupPlayerParty, because that method is not called on a return.
                    for( int i=0; i<5; i++ )
                    {
                        if( IsFixUnitAssign( i, requirement_param ) )
                        {
                            // 固定パーティなのでキャラ固定マーク表示。
                            switch( i )
                            {
                                case 0:
                                    fix_unit_id = requirement_param.fix_unit_00_id;
                                    break;
                                case 1:
                                    fix_unit_id = requirement_param.fix_unit_01_id;
                                    break;
                                case 2:
                                    fix_unit_id = requirement_param.fix_unit_02_id;
                                    break;
                                case 3:
                                    fix_unit_id = requirement_param.fix_unit_03_id;
                                    break;
                                case 4:
                                    fix_unit_id = requirement_param.fix_unit_04_id;
                                    break;
                            }

                            if( fix_unit_id != 0 )
                            {
                                UnityUtil.SetObjectEnabledFix( m_PartyObjectFix[i], true );
                            }
                            else
                            {
                                UnityUtil.SetObjectEnabledFix( m_PartyObjectFix[i], false );
                            }
                        }
                        else
                        {
                            UnityUtil.SetObjectEnabledFix( m_PartyObjectFix[i], false );
                        }
                    }
                }
            }
        
            UnityUtil.SetDraggablePanelAutoLockHeight( m_DraggablePanelObj, m_DraggableGridObj, 220f );

            return;
        }
        
        // A fresh entry rebuilds everything, starting with the caption subtitle kept for later
        // returns.
        m_SubTitle = MainMenuFixPlayerParam.GetCaptionSubMsg();

        MainMenuUtil.InitFilterIcon( ref m_FilterInfoList, false );

        // FP設定
        MainMenuParam.m_QuestEventFP = 0;
        // The event friend points come from the first event master row found among the listed ids,
        // tried in the order written. When none is found the value stays 0, and it is also forced
        // to 0 while the tutorial is unfinished.
        MasterDataEvent eventData = null;
        if (eventData == null)
        {
            eventData = MasterDataUtil.GetMasterDataEventFromID(110700);
        }
        if (eventData == null)
        {
            eventData = MasterDataUtil.GetMasterDataEventFromID(110600);
        }
        if (eventData == null)
        {
            eventData = MasterDataUtil.GetMasterDataEventFromID(110500);
        }
        if (eventData == null)
        {
            eventData = MasterDataUtil.GetMasterDataEventFromID(110400);
        }
        if (eventData == null)
        {
            eventData = MasterDataUtil.GetMasterDataEventFromID(110300);
        }
        if (eventData == null)
        {
            eventData = MasterDataUtil.GetMasterDataEventFromID(110200);
        }
        if (eventData == null)
        {
            eventData = MasterDataUtil.GetMasterDataEventFromID(110100);
        }
        
        if( eventData != null )
        {
            MainMenuParam.m_QuestEventFP = eventData.event_id;
        }
        if (TutorialManager.Instance != null)
        {
            if (!TutorialManager.Instance.TutorialChkAllFinish())
            {
                MainMenuParam.m_QuestEventFP = 0;
            }
        }

        // フレンド選択画面に入るときは、選択自分に設定。
        if( m_PartyObjectParts[4] != null )
        {
            // The helper slot is highlighted on entry.
            m_PartyObjectParts[4].SetObjectSelectArea();
        }


        // フレンドリスト
        MasterDataQuest quest_param_list = MasterDataUtil.GetQuestParamFromID(MainMenuParam.m_QuestSelectMissionID);
        // A missing quest leaves the requirement id at 0.
        uint requirement_id = 0;
        if (quest_param_list != null)
        {
            requirement_id = quest_param_list.quest_requirement_id;
        }
        CreateFriendList(ref m_FriendList, requirement_id);

        // 人数0の時はメッセージを出す。
		if( m_FriendList != null )
		{
		    // The empty-list label is shown only when the rebuilt list has no entries.
		    if( m_FriendList.m_BufferSize > 0 )
		    {
		    	UnityUtil.SetObjectEnabledOnce( m_ObjectLinker[(int)LINKER_LIST_EMPTY], false );
		    }
		    else
		    {
		    	UnityUtil.SetObjectEnabledOnce( m_ObjectLinker[(int)LINKER_LIST_EMPTY], true );
		    }
		}

        if (Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084 != null)
       	{
            Vector3 tmpPos084 = Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084.transform.localPosition;
            Vector3 tmpScale084 = Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084.transform.localScale;
            Vector3 tmpOffset084 = new Vector3(0.0f, -100.0f, 0.0f);	// CHARA084のアイコンoffset取得   

			// Icons are created only for entries whose state passes below. Rival and waiting
			// entries keep a null icon and are skipped by every later loop that checks the icon
			// object.
			for(int i = 0; i < m_FriendList.m_BufferSize; ++i)
	        {
                if( m_FriendList[i] == null || m_FriendList[i].m_FriendStruct == null ) continue;

                bool ng_check = false;
                switch (m_FriendList[i].m_FriendStruct.friend_state)
                {
                    case MasterDataDefineLabel.FRIEND_STATUS_LABEL.NOT_REQUEST:       // 未申請
                        ng_check = false;
                        break;
                    case MasterDataDefineLabel.FRIEND_STATUS_LABEL.LIVAL_FRIEND:       // 有効なライバルのフレンド
                        ng_check = true;
                        break;
                    case MasterDataDefineLabel.FRIEND_STATUS_LABEL.WAIT_FRIEND:       // 未承認状態
                        ng_check = true;
                        break;
                    case MasterDataDefineLabel.FRIEND_STATUS_LABEL.REQUEST:           // 申請中
                        ng_check = false;
                        break;
                    case MasterDataDefineLabel.FRIEND_STATUS_LABEL.FRIEND:            // フレンド成立状態
                        ng_check = false;
                        break;
                }

                if( ng_check ) continue;

                // Each icon is a copy of the shared 084 icon template, placed under the grid at
                // the template's scale.
                m_FriendList[i].m_FriendObject 													= (GameObject)GameObject.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084);
                m_FriendList[i].m_FriendObject.transform.parent = m_DraggableGridObj.transform;
                m_FriendList[i].m_FriendObject.transform.localScale								= tmpScale084;
                m_FriendList[i].m_FriendObject.transform.localPosition							= new Vector3(0.0f, 0.0f, 0.0f);
				m_FriendList[i].m_FriendObjectParts 											= m_FriendList[i].m_FriendObject.AddComponent<MainMenuPartsCharaIcon>();
				m_FriendList[i].m_FriendObjectParts.m_CharaIconType	 							= MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
                m_FriendList[i].m_FriendObjectParts.SetDraggablePanel();
    			
                // Registers the icon for the panel-position visibility check that LateUpdate
                // drives.
                m_FriendList[i].m_FriendObjectParts.SetupVisibleSwitch( m_FriendList[i].m_FriendObject, m_DraggablePanelObj );


				MasterDataParamChara param = m_FriendList[i].m_FriendCharaMaster;
				if(param != null)
            	{
					m_FriendList[i].m_FriendObjectParts.SetObjectIconAlpha(param);
					m_FriendList[i].m_FriendObjectParts.SetObjectUserName( m_FriendList[i].m_FriendStruct.user_name, 5 );
                    
                    // The friend-point mark is drawn as "none" when the quest gives no friend
                    // points. When it does give points, the mark is "none" unless this user
                    // already has a local use record.
                    bool bt3_none_flag = true;
                    if( MasterDataUtil.GetQuestFriendPointEnabel( MainMenuParam.m_QuestSelectMissionID ) == false )
                    {
                        bt3_none_flag = false;
                    }
                    else
                    {
                        bt3_none_flag = (LocalSaveManager.Instance.GetLocalSaveUseFriend(m_FriendList[i].m_FriendStruct.user_id) == null);
                    }


                    // The point type depends on the friend state: not-requested users show friend
                    // points, established friends show premium, and the other listed states show
                    // support.
                    switch( m_FriendList[i].m_FriendStruct.friend_state )
                    {
						case MasterDataDefineLabel.FRIEND_STATUS_LABEL.NOT_REQUEST:       // 未申請
							m_FriendList[i].m_FriendObjectParts.SetObjectFriendPt( MainMenuPartsCharaIcon.FRIENDPOINT.PT_FRIEND, bt3_none_flag, MainMenuParam.m_QuestEventFP );
							break;
						case MasterDataDefineLabel.FRIEND_STATUS_LABEL.LIVAL_FRIEND:       // 有効なライバルのフレンド
							m_FriendList[i].m_FriendObjectParts.SetObjectFriendPt( MainMenuPartsCharaIcon.FRIENDPOINT.PT_SUPPORT, bt3_none_flag, MainMenuParam.m_QuestEventFP );
							break;
						case MasterDataDefineLabel.FRIEND_STATUS_LABEL.WAIT_FRIEND:       // 未承認状態
							m_FriendList[i].m_FriendObjectParts.SetObjectFriendPt( MainMenuPartsCharaIcon.FRIENDPOINT.PT_SUPPORT, bt3_none_flag, MainMenuParam.m_QuestEventFP );
							break;
						case MasterDataDefineLabel.FRIEND_STATUS_LABEL.REQUEST:           // 申請中
							m_FriendList[i].m_FriendObjectParts.SetObjectFriendPt( MainMenuPartsCharaIcon.FRIENDPOINT.PT_SUPPORT, bt3_none_flag, MainMenuParam.m_QuestEventFP );
							break;
						case MasterDataDefineLabel.FRIEND_STATUS_LABEL.FRIEND:            // フレンド成立状態
							m_FriendList[i].m_FriendObjectParts.SetObjectFriendPt( MainMenuPartsCharaIcon.FRIENDPOINT.PT_PREMIUM, bt3_none_flag, MainMenuParam.m_QuestEventFP );
							break;
                    }
                }

				if( m_FriendList[i].m_FriendStruct.unit.link_info != 0 )
				{
					m_FriendList[i].m_FriendObjectParts.SetObjectLink( m_FriendList[i].m_FriendStruct.unit, m_FriendList[i].m_FriendStruct.unit_link );
				}
				else
				{
					m_FriendList[i].m_FriendObjectParts.DelObjectLink();
				}
			}
		}
		else
		{
			Debug.LogError("Origin SelectFriend Instance None!");
		}
		
        // The page count is computed from the full list right after it is rebuilt.
        m_ListFriendNum = MainMenuUtil.GetListPageMaxNo( m_FriendList.m_BufferSize, 100, ref m_FriendObjPrev, ref m_FriendObjNext );

        // フィルター設定読み込み
        LocalSaveFilter saveFilter = LocalSaveManager.Instance.LoadFuncFilterTypeQuestFriend();
        // Saved filter choices are loaded into the dialog parameters before the first sort, so
        // SortTypeChangeFriend saves them back unchanged.
        if( saveFilter != null )
        {
            MainMenuParam.m_DialogFilterSelectElement       = saveFilter.m_FilterElements;
            MainMenuParam.m_DialogFilterSelectKind      	= saveFilter.m_FilterKinds;
            MainMenuParam.m_DialogFilterSelectKindSub       = saveFilter.m_FilterKindsSub;
            MainMenuParam.m_DialogFilterSelectPriority      = saveFilter.m_FilterPriority;
        }
        m_FriendListSortType = SortTypeChangeFriend(LocalSaveManager.Instance.LoadFuncSortTypeQuestFriend(), false );

        // The entry party number is recorded for the later send check.
        m_PartyAssignChangedPrev = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
        int party_current = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
        // The party display is built before a helper exists, so slot 4 starts empty.
        SetupPlayerParty(party_current, MainMenuParam.m_QuestSelectMissionID, true);
        

        ResetFadeObject();
        // Clears any highlight and shows the disabled start button.
        FriendSelectChange(null);
        // WINDOW_NONE is set before the leader tab so that m_WindowNow always ends on the leader
        // tab.
        WindowSwitch((int)WINDOW_NONE);
        WindowSwitch((int)WINDOW_LEADER_SKILL);
    }

    /*
     * フレンドリスト作成
     * @param   friend_list     フレンドリストデータ
     * @param   requirement_id  クエスト条件ID
     */
    private void CreateFriendList(ref TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend> friend_list, uint requirement_id)
    {
        // A null list is left untouched, and m_FriendSelect is not reset in that case.
        if (friend_list == null)
        {
            return;
        }

        // unit_once is non-null only when the quest forces a helper character. In that case the
        // list holds just that one guest entry.
        ServerDataDefine.PacketStructUnit unit_once = null;
        ServerDataDefine.PacketStructUnit unit_link_once = null;
        MasterDataQuestRequirement requirement_param = null;
        uint unit_link_point = 0;
        bool dummy_flag = false;

        // クエスト指定で、リンクポイント上書きがある場合はデータ更新。
        requirement_param = MasterDataUtil.GetMasterDataQuestRequirementFromID( requirement_id );
        if( requirement_param != null )
        {
            // The requirement's link point for the helper slot is applied to every entry built
            // below.
            unit_link_point = (uint)requirement_param.fix_unit_04_link_point;

            // キャラが指定されているならサポートデータを作っておく。
            if( requirement_param.fix_unit_04_enable == MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE && requirement_param.fix_unit_04_id != 0 )
            {
                // A forced helper needs both the FORCE setting and a non-zero character id.
                unit_once = MainMenuUtil.CreateDummyFriendUnit( requirement_param.fix_unit_04_id, (uint)requirement_param.fix_unit_04_lv
                                                , (uint)requirement_param.fix_unit_04_plus_atk, (uint)requirement_param.fix_unit_04_plus_hp
                                                , 0, (uint)requirement_param.fix_unit_04_lv_lbs, unit_link_point, 0 );
            }

            switch( requirement_param.fix_unit_04_link_enable )
            {
                case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE:
                    // A forced link with an id builds a friend-support link unit. A forced link
                    // with id 0 builds an empty link of type NONE.
                    if( requirement_param.fix_unit_04_link_id != 0 )
                    {
                        unit_link_once = MainMenuUtil.CreateDummyUnit( requirement_param.fix_unit_04_link_id
                                                , (uint)requirement_param.fix_unit_04_link_lv, 0
                                                , (uint)requirement_param.fix_unit_04_link_plus_atk , (uint)requirement_param.fix_unit_04_link_plus_hp
                                                , 0, MasterDataDefineLabel.UNIT_LINK_TYPE.FRIEND_SUPPORT );
                    }
                    else
                    {
                        unit_link_once = MainMenuUtil.CreateDummyUnit( 0, 0, 0, 0, 0, 0, MasterDataDefineLabel.UNIT_LINK_TYPE.NONE );
                    }
                    // With a forced helper, its link flags follow whether a link unit exists.
                    // Without one, dummy_flag makes every listed helper be rebuilt with the forced
                    // link setting.
                    if( unit_once != null )     // 合致しないダミー挿入対策。
                    {
                        if( unit_link_once != null )
                        {
                        	unit_once.link_info = 1;
                        	unit_once.link_unique_id = 1;
                        }
                        else
                        {
                        	unit_once.link_info = 0;
                        	unit_once.link_unique_id = 0;
                        }
                    }
                    else
                    {
                        dummy_flag = true;
                    }
                    break;
                // A forbidden link always uses an empty link unit. The forced helper, if any,
                // loses its link flags; otherwise dummy_flag rebuilds every helper.
                case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE_NOT:
                    unit_link_once = MainMenuUtil.CreateDummyUnit( 0, 0, 0, 0, 0, 0, MasterDataDefineLabel.UNIT_LINK_TYPE.NONE );
                    if( unit_once != null )     // 合致しないダミー挿入対策。
                    {
                    	unit_once.link_info = 0;
                    	unit_once.link_unique_id = 0;
                    }
                    else
                    {
                        dummy_flag = true;
                    }
                    break;
                case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.NOT_EDIT:
                    break;
            }
        }

        // フレンドセレクト画面は何度も入りなおすので、前回の情報は破棄する。
        m_FriendSelect = null;

        // 前回のオブジェクトを破棄
        for (int i = 0; i < friend_list.m_BufferSize; ++i)
        {
            // Icons from the previous visit are destroyed and the slots nulled before the list is
            // released.
            Destroy(friend_list[i].m_FriendObject);
            friend_list[i] = null;
        }
        friend_list.Release();

        if (unit_once == null)
        {

            // ヘルパーの数とフレンド数を計って、ソートリスト作成準備
            int max_list_num = 0;
            // Capacity is the helper count plus the friend count.
            if (Singleton<UserDataAdmin>.Instance.m_StructHelperList != null )
            {
                max_list_num += Singleton<UserDataAdmin>.Instance.m_StructHelperList.Length;
            }
            if (Singleton<UserDataAdmin>.Instance.m_StructFriendList != null)
            {
                max_list_num += Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length;
            }
            TemplateList<uint> lcFavarit = LocalSaveManager.Instance.LoadFuncAddFavoriteFriend();

            // 領域アロケート
            friend_list.Alloc(max_list_num);

            // ヘルパーリストから
            if (Singleton<UserDataAdmin>.Instance.m_StructHelperList != null )
            {
                for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructHelperList.Length; ++i)
                {
                    if (Singleton<UserDataAdmin>.Instance.m_StructHelperList[i] == null) continue;

                    MainMenuSeqQuestSelectFriend.SortParamFriend param = new MainMenuSeqQuestSelectFriend.SortParamFriend();
                    param.m_FriendObject = null;
                    param.m_FriendObjectParts = null;

                    // Without dummy_flag, the server record is used as it stands.
                    if (dummy_flag == false)
                    {
                        param.m_FriendStruct = Singleton<UserDataAdmin>.Instance.m_StructHelperList[i];
                    }
                    else
                    {
                        // With dummy_flag, a new record copies the user fields. Its unit is
                        // rebuilt from the original unit's values with the requirement's link
                        // point, and its link flag is 1 only when a link unit was made above.
                        param.m_FriendStruct = new ServerDataDefine.PacketStructFriend();

                        param.m_FriendStruct.user_id                    = Singleton<UserDataAdmin>.Instance.m_StructHelperList[i].user_id;
                        param.m_FriendStruct.user_name                  = Singleton<UserDataAdmin>.Instance.m_StructHelperList[i].user_name;
                        param.m_FriendStruct.user_rank                  = Singleton<UserDataAdmin>.Instance.m_StructHelperList[i].user_rank;
                        param.m_FriendStruct.last_play                  = Singleton<UserDataAdmin>.Instance.m_StructHelperList[i].last_play;
                        param.m_FriendStruct.friend_point               = Singleton<UserDataAdmin>.Instance.m_StructHelperList[i].friend_point;
                        param.m_FriendStruct.friend_state               = Singleton<UserDataAdmin>.Instance.m_StructHelperList[i].friend_state;
                        param.m_FriendStruct.friend_state_update        = Singleton<UserDataAdmin>.Instance.m_StructHelperList[i].friend_state_update;
                       

                        unit_once = Singleton<UserDataAdmin>.Instance.m_StructHelperList[i].unit;

                        if (unit_link_once != null)
                        {
                            param.m_FriendStruct.unit = MainMenuUtil.CreateDummyFriendUnit(unit_once.id, unit_once.level, unit_once.add_pow, unit_once.add_hp, 0, unit_once.limitbreak_lv,
                                                                                            unit_link_point, 1 );
                            param.m_FriendStruct.unit_link = unit_link_once;
                        }
                        else
                        {
                            param.m_FriendStruct.unit = MainMenuUtil.CreateDummyFriendUnit(unit_once.id, unit_once.level, unit_once.add_pow, unit_once.add_hp, 0, unit_once.limitbreak_lv,
                                                                                            unit_link_point, 0 );
                        }
                    }

                    param.m_FriendCharaMaster = MasterDataUtil.GetCharaParamFromID( param.m_FriendStruct.unit.id );

                    // Helper-list entries are never favorites; only friend-list entries are
                    // checked against the saved favorites.
                    param.m_Favorite = false;
                    friend_list.Add(param);
                }

            }
			

            // フレンドリストから
            if (Singleton<UserDataAdmin>.Instance.m_StructFriendList != null )
            {
                for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length; ++i)
                {
                    if (Singleton<UserDataAdmin>.Instance.m_StructFriendList[i] == null) continue;

                    MainMenuSeqQuestSelectFriend.SortParamFriend param = new MainMenuSeqQuestSelectFriend.SortParamFriend();
                    param.m_FriendObject = null;
                    param.m_FriendObjectParts = null;


                    if (dummy_flag == false)
                    {
                        param.m_FriendStruct = Singleton<UserDataAdmin>.Instance.m_StructFriendList[i];
                    }
                    else
                    {
                        param.m_FriendStruct = new ServerDataDefine.PacketStructFriend();

                        param.m_FriendStruct.user_id                    = Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].user_id;
                        param.m_FriendStruct.user_name                  = Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].user_name;
                        param.m_FriendStruct.user_rank                  = Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].user_rank;
                        param.m_FriendStruct.last_play                  = Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].last_play;
                        param.m_FriendStruct.friend_point               = Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].friend_point;
                        param.m_FriendStruct.friend_state               = Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].friend_state;
                        param.m_FriendStruct.friend_state_update        = Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].friend_state_update;


                        unit_once = Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].unit;

                        if (unit_link_once != null)
                        {
                            param.m_FriendStruct.unit = MainMenuUtil.CreateDummyFriendUnit(unit_once.id, unit_once.level, unit_once.add_pow, unit_once.add_hp, 0, unit_once.limitbreak_lv, unit_link_point, 1);
                            param.m_FriendStruct.unit_link = unit_link_once;
                        }
                        else
                        {
                            param.m_FriendStruct.unit = MainMenuUtil.CreateDummyFriendUnit(unit_once.id, unit_once.level, unit_once.add_pow, unit_once.add_hp, 0, unit_once.limitbreak_lv,
                                                                                            unit_link_point, 0 );
                        }
                    }


                    param.m_FriendCharaMaster = MasterDataUtil.GetCharaParamFromID( param.m_FriendStruct.unit.id );

                    if (lcFavarit != null)
                    {
                        param.m_Favorite = lcFavarit.ChkInside(TemplateListSort.ChkInsideUint, param.m_FriendStruct.user_id);
                    }
                    else
                    {
                        param.m_Favorite = false;
                    }
                    
                    friend_list.Add(param);
                }

            }

            // Only this path is thinned, so friend states outside the thinning groups are dropped
            // here. The single forced guest below is never thinned.
            friend_list = FriendListThinning(friend_list);
        }
        else
        {
            // The forced guest appears only when its character master exists. It gets user_id 0,
            // the character's name as user name, rank 999 and the unit's get_time as last play.
            MasterDataParamChara chara_param = MasterDataUtil.GetCharaParamFromID( unit_once.id );
            if( chara_param != null )
            {
                ServerDataDefine.PacketStructFriend packet = new ServerDataDefine.PacketStructFriend();
                packet.unit = unit_once;
                packet.user_id = 0;
                packet.user_name = chara_param.name;
                packet.user_rank = 999;
                packet.last_play = unit_once.get_time;
                packet.friend_point = 0;
                packet.friend_state = 0;
                
                if( unit_link_once != null )
                {
                    packet.unit_link = unit_link_once;
                }
                
                MainMenuSeqQuestSelectFriend.SortParamFriend param = new MainMenuSeqQuestSelectFriend.SortParamFriend();
                param.m_FriendObject = null;
                param.m_FriendObjectParts = null;
                param.m_FriendStruct = packet;
                param.m_FriendCharaMaster = chara_param;
               
                friend_list.Add(param);
            }
        }
    }


    private TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend> FriendListThinning(TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend> cFriendList)
    {
        // Builds the shown helper list in three groups, each sorted by SortExec and appended in
        // order: fresh non-requested users, non-requested users used again, then requested users
        // in random order. Entries in no group are left out.
        TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend> rtnList = new TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend>();
        TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend> tempList = new TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend>();
        TemplateList<LocalSaveFriendUse> useFriendData = null;
        useFriendData = LocalSaveManager.Instance.LoadFuncUseFriend();

        // 一番目
        for (int i = 0; i < cFriendList.m_BufferSize; ++i)
        {
            if (cFriendList[i] == null) continue;
            // Group one takes only non-requested users with no local use record.
            if (cFriendList[i].m_FriendStruct.friend_state != MasterDataDefineLabel.FRIEND_STATUS_LABEL.NOT_REQUEST ) continue;     // 未申請ではない場合ははずす


            LocalSaveFriendUse data = LocalSaveManager.Instance.GetLocalSaveUseFriend(cFriendList[i].m_FriendStruct.user_id);
            if (data != null) continue;                                                                                            // 出撃ローカルセーブデータがある場合もはずす


            // The key is the hours left inside a 14-hour window since last play, truncated. For
            // example, 3.5 hours ago gives 10.5, stored as 10; 15 hours ago gives -1 and the entry
            // is dropped.
            TimeSpan timespan = TimeManager.Instance.m_TimeNow - TimeUtil.ConvertServerTimeToLocalTime(cFriendList[i].m_FriendStruct.last_play);      // 最終ログインから14時間以上経過したものは省く
            float dayTime = (14.0f - (float)timespan.TotalHours);

            if (dayTime < 0.0f) continue;


            cFriendList[i].m_SortNum = (uint)dayTime;
            tempList.Add(cFriendList[i]);
        }

        // Sorted descending, so the most recently active users come first.
        tempList.Sort(SortExec);

        for (int i = 0; i < tempList.m_BufferSize; ++i)
        {
            rtnList.Add(tempList[i]);
        }
        tempList.Release();




        // 二番目

        for (int i = 0; i < cFriendList.m_BufferSize; ++i)
        {
            if (cFriendList[i] == null) continue;
            if (cFriendList[i].m_FriendStruct.friend_state != MasterDataDefineLabel.FRIEND_STATUS_LABEL.NOT_REQUEST) continue;     // 未申請ではない場合ははずす


            // Group two takes non-requested users that do have a local use record older than one
            // hour. They then pass the same 14-hour last-play test and key.
            LocalSaveFriendUse data = LocalSaveManager.Instance.GetLocalSaveUseFriend(cFriendList[i].m_FriendStruct.user_id);
            if (data == null) continue;                                                                     // 出撃ローカルセーブデータがnullならはずす

            DateTime friendEntryDate = TimeUtil.ConvertServerTimeToLocalTime(data.m_FriendUseTime);
            TimeSpan entryTimeSpan = TimeManager.Instance.m_TimeNow - friendEntryDate;
            if(entryTimeSpan.TotalHours <= 1.0d) continue;      // 出撃から１時間以上経過していないものは受け付けない。


            TimeSpan timespan = TimeManager.Instance.m_TimeNow - TimeUtil.ConvertServerTimeToLocalTime(cFriendList[i].m_FriendStruct.last_play);      // 最終ログインから14時間以上経過したものは省く
            float dayTime = (14.0f - (float)timespan.TotalHours);


            if (dayTime < 0.0f) continue;


            cFriendList[i].m_SortNum = (uint)dayTime;
            tempList.Add(cFriendList[i]);
        }

        tempList.Sort(SortExec);

        for (int i = 0; i < tempList.m_BufferSize; ++i)
        {
            rtnList.Add(tempList[i]);
        }
        tempList.Release();


        // 三番目
        for (int i = 0; i < cFriendList.m_BufferSize; ++i)
        {
            if (cFriendList[i] == null) continue;
            // Group three takes only users in the requested state.
            if (cFriendList[i].m_FriendStruct.friend_state != MasterDataDefineLabel.FRIEND_STATUS_LABEL.REQUEST ) continue;       // 申請中ではない場合ははずす


            // A use record within the last hour hides the entry; no record lets it through.
            LocalSaveFriendUse data = LocalSaveManager.Instance.GetLocalSaveUseFriend(cFriendList[i].m_FriendStruct.user_id);      // 出撃ローカルセーブデータを取得
            if (data != null)                                                                                         // 出撃ローカルセーブデータがある場合、その出撃から１時間は表示させない。
            {
                DateTime friendEntryDate = TimeUtil.ConvertServerTimeToLocalTime(data.m_FriendUseTime);
                TimeSpan entryTimeSpan = TimeManager.Instance.m_TimeNow - friendEntryDate;
                if(entryTimeSpan.TotalHours <= 1.0d) continue;
            }


            // A requested user whose user_id appears on any other entry of the input list is left
            // out.
            bool friend_check = false;                                                                  // 同じユーザーがリストに他にもいる場合は選出しない。
            for (int j = 0; j < cFriendList.m_BufferSize; ++j)
            {
                if (i == j) continue;
                if (cFriendList[j] == null) continue;
                if (cFriendList[j].m_FriendStruct.user_id != cFriendList[i].m_FriendStruct.user_id) continue;

                friend_check = true;
                break;
            }
            if (friend_check) continue;


            // The random key from RandManager.GetRand(0u, 100u) shuffles this group when it is
            // sorted.
            cFriendList[i].m_SortNum = RandManager.GetRand(0u, 100u);
            tempList.Add(cFriendList[i]);
        }

        tempList.Sort(SortExec);

        for (int i = 0; i < tempList.m_BufferSize; ++i)
        {
            rtnList.Add(tempList[i]);
        }
        tempList.Release();


        return rtnList;
    }





	private int SortTypeChangeFriend(int nSortType, bool bPremium)
	{
		// Maps a sort type to a mask number stored in MainMenuParam.m_SortTypeCommon, then
		// re-sorts the whole list. It also redraws page 0 unfiltered, refreshes the filter marks,
		// resets the panel and saves the sort type and filter settings. Unknown types fall back to
		// the default mask and text.
		int nSortMask = 0;
		MainMenuParam.m_SortTypeCommon = 0;
		string sortRateText = string.Empty;
		switch(nSortType)
		{
			case MainMenuParam.SORT_TYPE_FILTER:
				nSortMask = 1;
				sortRateText = "SORT_TYPE_FILTER";
				break;
			case 0:
				nSortMask = (int)LINKER_PARTY_COST;
				sortRateText = "SORT_TYPE_DEFAULT";
				break;
			case 1:
				nSortMask = 3;
				sortRateText = "SORT_TYPE_FAVORITE";
				break;
			case 2:
				nSortMask = (int)LINKER_BUTTON_SORT_FRIEND;
				sortRateText = "SORT_TYPE_LOGIN_TIME";
				break;
			case 3:
				nSortMask = (int)LINKER_BUTTON_FILTER;
				sortRateText = "SORT_TYPE_RANK";
				break;
			case 4:
				nSortMask = 6;
				sortRateText = "SORT_TYPE_ELEMENT";
				break;
			case 5:
				nSortMask = 9;
				sortRateText = "SORT_TYPE_KIND";
				break;
			case 6:
				nSortMask = 2;
				sortRateText = "SORT_TYPE_ATK";
				break;
			case 7:
				nSortMask = 5;
				sortRateText = "SORT_TYPE_HP";
				break;
			case 8:
				nSortMask = (int)LINKER_LISTFRIEND_GROUP_RATE;
				sortRateText = "SORT_TYPE_LEVEL";
				break;
			case 9:
				nSortMask = (int)LINKER_QUEST_LINE_LEFT;
				sortRateText = "SORT_TYPE_RARE";
				break;
			default:
				nSortMask = (int)LINKER_PARTY_COST;
				sortRateText = "SORT_TYPE_DEFAULT";
				break;
		}
		
		MainMenuParam.m_SortTypeCommon = nSortMask;
        while (true)
        {
            // SortCreateIDFriend writes each entry's key before SortExec orders the entries. The
            // sort request flag is cleared afterwards.
            m_FriendList.Sort(SortExec, SortCreateIDFriend);
            MainMenuParam.m_ReqestSort = false;
            break;
        }

		// The sort button label is set to the fixed title text; the type-specific text chosen
		// above is not used for it.
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_ObjectLinker[(int)LINKER_BUTTON_SORT_FRIEND], "ListSortLabel"), GameTextUtil.GetText("SORT_TITLE") );

        // Sorting always returns to the first page and leaves filter mode.
        SetupCurrentListFriend(0, false );
        
        // Dims icons that fail the detailed filter when the filter type is chosen; otherwise
        // clears every dim.
        SetFriendListFilterMask(nSortType);
        
        if( m_DraggableGrid != null )
        {
            m_DraggableGrid.repositionNow = true;
        }

        UnityUtil.SetDraggablePanelReset( m_DraggablePanelObj );
        UnityUtil.SetDraggablePanelAutoLockHeight( m_DraggablePanelObj, m_DraggableGridObj, 220f );
        MainMenuUtil.InitFilterIcon( ref m_FilterInfoList, false );
        
        // Both the sort type and the current dialog filter choices are saved, so the next fresh
        // entry restores them.
        LocalSaveManager.Instance.SaveFuncSortTypeQuestFriend(nSortType);
        LocalSaveFilter saveFilter = new LocalSaveFilter();
        saveFilter.m_FilterElements         = MainMenuParam.m_DialogFilterSelectElement;
        saveFilter.m_FilterKinds            = MainMenuParam.m_DialogFilterSelectKind;
        saveFilter.m_FilterKindsSub         = MainMenuParam.m_DialogFilterSelectKindSub;
        saveFilter.m_FilterPriority         = MainMenuParam.m_DialogFilterSelectPriority;
        LocalSaveManager.Instance.SaveFuncFilterTypeQuestFriend(saveFilter);

		return nSortType;
	}

    /// <summary>
    /// Reorders the list so entries failing the simple filter come first and matching entries last,
    /// each group sorted normally. It keeps the matching entries in m_FriendFilterList and shows
    /// page 0 in filter mode.
    /// </summary>
    private int SortTypeChangeFriendFilter(int nSortType, bool bPremium)
    {
        TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend> filterOnList = new TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend>();
        TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend> filterOffList = new TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend>();
        TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend> filterTotallList = new TemplateList<MainMenuSeqQuestSelectFriend.SortParamFriend>();
        
        int nSortMask = 0;
        MainMenuParam.m_SortTypeCommon = 0;
        switch (nSortType)
        {
            case MainMenuParam.SORT_TYPE_FILTER:
                nSortMask = 1;
                break;
            case 0:
                nSortMask = (int)LINKER_PARTY_COST;
                break;
            case 1:
                nSortMask = 3;
                break;
            case 2:
                nSortMask = (int)LINKER_BUTTON_SORT_FRIEND;
                break;
            case 3:
                nSortMask = (int)LINKER_BUTTON_FILTER;
                break;
            case 4:
                nSortMask = 6;
                break;
            case 5:
                nSortMask = 9;
                break;
            case 6:
                nSortMask = 2;
                break;
            case 7:
                nSortMask = 5;
                break;
            case 8:
                nSortMask = (int)LINKER_LISTFRIEND_GROUP_RATE;
                break;
            case 9:
                nSortMask = (int)LINKER_QUEST_LINE_LEFT;
                break;
            default:
                nSortMask = (int)LINKER_PARTY_COST;
                break;
        }
        MainMenuParam.m_SortTypeCommon = nSortMask;
        // This first sort uses the simple-filter key. The per-group sorts below then re-sort each
        // group with the normal key.
        m_FriendList.Sort(SortExec, SortFriendCreateID_Simple_Filter);

        m_FriendFilterList.Release();

        for( int i=0; i<m_FriendList.m_BufferSize; ++i )
        {
            // The filter test reads the saved sort type for every entry.
            bool bFilterApplicable = MainMenuListSort.CheckSimpleFilterTarget( m_FriendList[i].m_FriendCharaMaster, LocalSaveManager.Instance.LoadFuncSortTypeQuestFriend(),false );

            if (bFilterApplicable)
            {
                // フィルター対象なのでtrueリストに入れる
                filterOnList.Add(m_FriendList[i]);
                m_FriendFilterList.Add(m_FriendList[i]);
            }
            else
            {

                // フィルター対象外なのでfalseリストに入れる
                filterOffList.Add(m_FriendList[i]);
            }
        }



        // 除外されたリストをソート
        if (filterOffList != null)
        {
            filterOffList.Sort(SortExec, SortCreateIDFriend);
            for (int i = 0; i < filterOffList.m_BufferSize; ++i)
            {
                filterTotallList.Add(filterOffList[i]);
            }
            filterOffList.Release();
        }

        // 除外されなかったリストをソートして除外リストのデータの後に追加
        if ( filterOnList != null )
        {
            filterOnList.Sort(SortExec, SortCreateIDFriend);
            for( int i=0; i<filterOnList.m_BufferSize; ++i )
            {
                filterTotallList.Add(filterOnList[i]);
            }
            filterOnList.Release();
        }

        // The member list is swapped for the rebuilt one. Both groups hold the same entry objects,
        // so their icons are kept.
        m_FriendList = filterTotallList;
        SetupCurrentListFriend(0, true);

        if (m_DraggableGrid != null)
        {
            m_DraggableGrid.repositionNow = true;
        }

        UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);
        UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj, m_DraggableGridObj, 220f);
        return nSortType;
    }



	public static void SortCreateIDFriend(MainMenuSeqQuestSelectFriend.SortParamFriend cFriendA)
	{
		// Writes the normal sort key for one entry from its unit, friend record, character master
		// and favorite flag.
		cFriendA.m_SortNum = MainMenuListSort.SortUnitNum( cFriendA.m_FriendStruct.unit, cFriendA.m_FriendStruct, cFriendA.m_FriendCharaMaster, cFriendA.m_Favorite, false, false );
	}

	public static void SortFriendCreateID_Simple_Filter(MainMenuSeqQuestSelectFriend.SortParamFriend cFriendA)
	{
		// Writes the simple-filter sort key for one entry, using the saved sort type.
		cFriendA.m_SortNum = MainMenuListSort.SortFriendCreateID_Simple_Filter( cFriendA.m_FriendStruct, cFriendA.m_FriendCharaMaster, LocalSaveManager.Instance.LoadFuncSortTypeQuestFriend(),false );
	}

	/// <summary>
	/// Orders by descending key. For example, keys 5 and 3 return -1, so the entry with 5 comes
	/// first; equal keys return 0.
	/// </summary>
	public static int SortExec(MainMenuSeqQuestSelectFriend.SortParamFriend cFriendA, MainMenuSeqQuestSelectFriend.SortParamFriend cFriendB){
		if(cFriendA.m_SortNum < cFriendB.m_SortNum)
		{
			return 1;
		}
		if(cFriendA.m_SortNum > cFriendB.m_SortNum)
		{
			return -1;
		}

		return 0;
	}

    // クエスト条件チェック
    private bool ChkQuestRequirement( uint quest_id  )
    {
        // A missing quest fails, a quest without a requirement id passes, and a missing
        // requirement row fails.
        MasterDataQuest questParam = MasterDataUtil.GetQuestParamFromID( quest_id );
        if( questParam == null ) return false;

        uint rqst_id = questParam.quest_requirement_id;
        if( rqst_id == 0 ) return true;

        MasterDataQuestRequirement cRqstParam = MasterDataUtil.GetMasterDataQuestRequirementFromID( rqst_id );
        if( cRqstParam == null ) return false;
        
        // Requires a picked helper. Update only reaches this call when m_FriendSelect is set.
        ServerDataDefine.PacketStructFriend cFriend = m_FriendSelect.m_FriendStruct;
        if (cFriend == null)
        {
            Debug.LogError("SelectFriendNone");
            return false;
        }

        int nPartyNum = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
        // The checked party is the four own slots, which may be overridden, plus the helper's
        // unit.
        ServerDataDefine.PacketStructUnit[] cPlayerParty = new ServerDataDefine.PacketStructUnit[] 
        {
            m_PartyCurrent[0],  
            m_PartyCurrent[1],
            m_PartyCurrent[2],
            m_PartyCurrent[3],
            cFriend.unit
        };


        // 縛りクリア判定用の属性別・種族の必須リストを作っておく
        CreateElemAndKindChkList( cRqstParam );

        // nNumElem counts members with a character master; nElemFlg and nKindFlg collect one bit
        // per element or kind seen; the two _chk_cnt values count matches of mandatory elements
        // and kinds.
        MasterDataParamChara cChara = null;
        int nNumElemFront = 0;
        int nNumKindFront = 0;
        int nNumElem = 0;
        int nNumPartyCost = 0;
        uint nNumLvTotal = 0;
        int nElemFlg = 0;
        int nKindFlg = 0;
        int elem_chk_cnt = 0;
        int kind_chk_cnt = 0;

        // 各キャラの縛り条件合致判定。
        UserDataUnitParam[] unitList = new UserDataUnitParam[cPlayerParty.Length];
        // Slots that are empty or have no character master are skipped and count toward no total.
        for( int i=0; i<cPlayerParty.Length; ++i )
        {
            if( cPlayerParty[i] == null )   continue;
            cChara = MasterDataUtil.GetCharaParamFromID( cPlayerParty[i].id );
            if( cChara == null ) continue;

            nNumElem++;
            // Element 0 and kind 0 set no bit. A sub kind sets a bit in the same mask as the main
            // kind.
            if( cChara.element != 0 )
            {
                nElemFlg |= (1 << cChara.element);
            }
            if( cChara.kind != 0 )
            {
                nKindFlg |= (1 << cChara.kind);
            }
            if( cChara.sub_kind != 0 )
            {
                nKindFlg |= (1 << cChara.sub_kind);
            }

            // 属性が許可されているか。必須属性なら数える。
            bool elem_flag = false;
            // Each member must match at least one element whose flag is not NOT_TARGET, or the
            // check fails at once. For example, with only fire and water allowed, a wind member
            // returns false.
            if( cRqstParam.elem_fire != CONDITION_FLAG.NOT_TARGET && cChara.element == (int)MasterDataDefineLabel.ELEMENT_TYPE.FIRE )
            {                                 
                if( cRqstParam.elem_fire == CONDITION_FLAG.MUST_REQUIRE )
                {
                    elem_chk_cnt++;
                }
                elem_flag = true;
            }
            if( cRqstParam.elem_water != CONDITION_FLAG.NOT_TARGET && cChara.element == (int)MasterDataDefineLabel.ELEMENT_TYPE.WATER )   
            {
                if( cRqstParam.elem_water == CONDITION_FLAG.MUST_REQUIRE )
                {
                    elem_chk_cnt++;
                }
                elem_flag = true;
            }
            if( cRqstParam.elem_wind != CONDITION_FLAG.NOT_TARGET && cChara.element == (int)MasterDataDefineLabel.ELEMENT_TYPE.WIND )
            {
                if( cRqstParam.elem_wind == CONDITION_FLAG.MUST_REQUIRE )
                {
                    elem_chk_cnt++;
                }
                elem_flag = true;
            }
            if( cRqstParam.elem_light != CONDITION_FLAG.NOT_TARGET && cChara.element == (int)MasterDataDefineLabel.ELEMENT_TYPE.LIGHT )
            {
                if( cRqstParam.elem_light == CONDITION_FLAG.MUST_REQUIRE )
                {
                    elem_chk_cnt++;
                }
                elem_flag = true;
            }
            if( cRqstParam.elem_dark != CONDITION_FLAG.NOT_TARGET && cChara.element == (int)MasterDataDefineLabel.ELEMENT_TYPE.DARK )
            {
                if( cRqstParam.elem_dark == CONDITION_FLAG.MUST_REQUIRE )
                {
                    elem_chk_cnt++;
                }
                elem_flag = true;
            }
            if( cRqstParam.elem_naught != CONDITION_FLAG.NOT_TARGET && cChara.element == (int)MasterDataDefineLabel.ELEMENT_TYPE.NAUGHT )
            {
                if( cRqstParam.elem_naught == CONDITION_FLAG.MUST_REQUIRE )
                {
                    elem_chk_cnt++;
                }
                elem_flag = true;
            }


            if( elem_flag == false ) return false;

            // 種族が許可されているか。必須種族なら数える。
            bool kind_flag = false;
            bool kind_flag_sub = false;
            // The main kind must match an allowed kind. The sub kind must also match one, or be
            // NONE. A match on a mandatory kind adds to kind_chk_cnt, and a member can add twice,
            // once for each kind.
            if( cRqstParam.kind_human != CONDITION_FLAG.NOT_TARGET && cChara.kind == (int)MasterDataDefineLabel.KIND_TYPE.HUMAN )
            {
                if( cRqstParam.kind_human == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag = true;
            }
            if( cRqstParam.kind_fairy != CONDITION_FLAG.NOT_TARGET && cChara.kind == (int)MasterDataDefineLabel.KIND_TYPE.ELF )
            {
                if( cRqstParam.kind_fairy == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag = true;
            }
            if( cRqstParam.kind_demon != CONDITION_FLAG.NOT_TARGET && cChara.kind == (int)MasterDataDefineLabel.KIND_TYPE.DEAMONS )
            {
                if( cRqstParam.kind_demon == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag = true;
            }
            if( cRqstParam.kind_dragon != CONDITION_FLAG.NOT_TARGET && cChara.kind == (int)MasterDataDefineLabel.KIND_TYPE.DRAGON )
            {
                if( cRqstParam.kind_dragon == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag = true;
            }
            if( cRqstParam.kind_machine != CONDITION_FLAG.NOT_TARGET && cChara.kind == (int)MasterDataDefineLabel.KIND_TYPE.MACHINE )
            {
                if( cRqstParam.kind_machine == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag = true;
            }
            if( cRqstParam.kind_beast != CONDITION_FLAG.NOT_TARGET && cChara.kind == (int)MasterDataDefineLabel.KIND_TYPE.BEAST )
            {
                if( cRqstParam.kind_beast == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag = true;
            }
            if( cRqstParam.kind_god != CONDITION_FLAG.NOT_TARGET && cChara.kind == (int)MasterDataDefineLabel.KIND_TYPE.GOD )
            {
                if( cRqstParam.kind_god == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag = true;
            }
            if( cRqstParam.kind_egg != CONDITION_FLAG.NOT_TARGET && cChara.kind == (int)MasterDataDefineLabel.KIND_TYPE.EGG )
            {
                if( cRqstParam.kind_egg == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag = true;
            }

            // 副種族
            if( cRqstParam.kind_human != CONDITION_FLAG.NOT_TARGET && cChara.sub_kind == (int)MasterDataDefineLabel.KIND_TYPE.HUMAN )
            {
                if( cRqstParam.kind_human == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag_sub = true;
            }
            if( cRqstParam.kind_fairy != CONDITION_FLAG.NOT_TARGET && cChara.sub_kind == (int)MasterDataDefineLabel.KIND_TYPE.ELF )
            {
                if( cRqstParam.kind_fairy == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag_sub = true;
            }
            if( cRqstParam.kind_demon != CONDITION_FLAG.NOT_TARGET && cChara.sub_kind == (int)MasterDataDefineLabel.KIND_TYPE.DEAMONS )
            {
                if( cRqstParam.kind_demon == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag_sub = true;
            }
            if( cRqstParam.kind_dragon != CONDITION_FLAG.NOT_TARGET && cChara.sub_kind == (int)MasterDataDefineLabel.KIND_TYPE.DRAGON )
            {
                if( cRqstParam.kind_dragon == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag_sub = true;
            }
            if( cRqstParam.kind_machine != CONDITION_FLAG.NOT_TARGET && cChara.sub_kind == (int)MasterDataDefineLabel.KIND_TYPE.MACHINE )
            {
                if( cRqstParam.kind_machine == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag_sub = true;
            }
            if( cRqstParam.kind_beast != CONDITION_FLAG.NOT_TARGET && cChara.sub_kind == (int)MasterDataDefineLabel.KIND_TYPE.BEAST )
            {
                if( cRqstParam.kind_beast == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag_sub = true;
            }
            if( cRqstParam.kind_god != CONDITION_FLAG.NOT_TARGET && cChara.sub_kind == (int)MasterDataDefineLabel.KIND_TYPE.GOD )
            {
                if( cRqstParam.kind_god == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag_sub = true;
            }
            if( cRqstParam.kind_egg != CONDITION_FLAG.NOT_TARGET && cChara.sub_kind == (int)MasterDataDefineLabel.KIND_TYPE.EGG )
            {
                if( cRqstParam.kind_egg == CONDITION_FLAG.MUST_REQUIRE )
                {
                    kind_chk_cnt++;
                }
                kind_flag_sub = true;
            }



            if( cChara.sub_kind == MasterDataDefineLabel.KIND_TYPE_DETAIL.NONE )
            {
                kind_flag_sub = true;
            }

            // Failing either the main-kind or the sub-kind test ends the check.
            if( (kind_flag == false) || (kind_flag_sub == false) ) return false;


            
            // 同一キャラの重複チェック
            if( cRqstParam.much_name == CONDITION_FLAG.MUST_REQUIRE )
            {
    			// When much_name is mandatory, any other slot holding a unit whose id equals this
    			// member's fix_id fails the check.
    			for( int j=0; j<cPlayerParty.Length; ++j )
    			{
    				if( j == i ) continue;
                    if( cPlayerParty[j] == null ) continue;
    					
    				if( cPlayerParty[j].id != cChara.fix_id ) continue;
                	
    				return false;
    			}
            }

            // キャラのレベル制限を超過している
            if( cRqstParam.limit_unit_lv != 0 && cRqstParam.limit_unit_lv < cPlayerParty[i].level ) return false;
            
            // Lv.の総数取得
            nNumLvTotal += cPlayerParty[i].level;

            // レアリティ制限を超過している
            if( cRqstParam.limit_rare < cChara.rare ) return false;

            // キャラのcost制限を超過している
            if( cRqstParam.limit_cost != 0 && cRqstParam.limit_cost < cChara.party_cost ) return false;

            // Party cost and level totals include the helper, unlike the cost shown on screen. A
            // zero total limit below means no limit.
            nNumPartyCost += cChara.party_cost;
        }

        // 総cost制限を超過している
        if( cRqstParam.limit_cost_total != 0 && cRqstParam.limit_cost_total < nNumPartyCost ) return false;

        // 総Lv制限を超過
        if( cRqstParam.limit_unit_lv_total != 0 && cRqstParam.limit_unit_lv_total < nNumLvTotal ) return false;
        
        // 必須属性・必須種族の条件は満たしているか。
        if( (m_ElemRequireList.m_BufferSize > 0) && (elem_chk_cnt <= 0) ) return false;
        // When any element or kind is mandatory, at least one member must match it.
        if( (m_KindRequireList.m_BufferSize > 0) && (kind_chk_cnt <= 0) ) return false;

        // 属性の種類数が条件と合わない
        if( cRqstParam.num_elem != 0 )
        {
            // Counts the distinct element bits 0 to 7. For example, elements 1, 1 and 3 give bits
            // 1 and 3, so a count of 2: num_elem 2 passes and 3 fails. Kinds use bits 0 to 8 the
            // same way.
            for( int i=0; i<8; ++i )
            {
                if( (nElemFlg & (1 << i)) != 0)
                {
                    nElemFlg ^= (1 << i);
                    nNumElemFront++;
                }
            }
            if( cRqstParam.num_elem != nNumElemFront ) return false;
        }

        // 種族の種類数が条件と合わない
        if( cRqstParam.num_kind != 0 )
        {
            for( int i=0; i<9; ++i )
            {
                if( (nKindFlg & (1 << i)) != 0)
                {
                    nKindFlg ^= (1 << i);
                    nNumKindFront++;
                }
            }
            if( cRqstParam.num_kind != nNumKindFront ) return false;
        }

        // 出席合計数の条件を満たしていない
        if( cRqstParam.num_unit != 0 && cRqstParam.num_unit < nNumElem ) return false;
        
        // プレイヤー自身の条件を満たしていない
        if( cRqstParam.limit_rank != 0 && cRqstParam.limit_rank > Singleton<UserDataAdmin>.Instance.m_StructPlayer.rank ) return false;
        
        // 出席必要キャラが出席しているか？
        bool nFindFlg = false;
        // Each non-zero required unit id must be found in a different slot. Matched ids are
        // zeroed, so listing one id twice needs two members with that id.
        uint[] reqUnitList = new uint[]{ cRqstParam.require_unit_00, cRqstParam.require_unit_01, cRqstParam.require_unit_02, cRqstParam.require_unit_03, cRqstParam.require_unit_04 };
        uint[] fclPartyIDList = new uint[cPlayerParty.Length];
        for( int i=0; i<cPlayerParty.Length; i++ ) { if( cPlayerParty[i] == null )	continue; fclPartyIDList[i] = cPlayerParty[i].id; }

        for( int i=0; i<reqUnitList.Length; i++ )
        {
            if( reqUnitList[i] == 0 )	continue;

            nFindFlg = false;
            for( int j=0; j<fclPartyIDList.Length; j++ )
            {
                if( fclPartyIDList[j] == 0 )	continue;

                if( fclPartyIDList[j] == reqUnitList[i] )
                {                                   
                    fclPartyIDList[j] = 0;
                    nFindFlg = true;
                    break;
                }
            }

            if( !nFindFlg ) return false;
        }

        return true;
    }


    /// <summary>
    /// Records which elements and kinds the requirement marks as mandatory. ChkQuestRequirement
    /// reads only whether each list is empty.
    /// </summary>
    void CreateElemAndKindChkList( MasterDataQuestRequirement cQuestRequirement )
    {
        m_ElemRequireList = new TemplateList<int>();
        m_KindRequireList = new TemplateList<int>();

        if( cQuestRequirement.elem_fire == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_ElemRequireList.Add( (int)MasterDataDefineLabel.ELEMENT_TYPE.FIRE );
        }
        if( cQuestRequirement.elem_water == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_ElemRequireList.Add( (int)MasterDataDefineLabel.ELEMENT_TYPE.WATER );
        }
        if( cQuestRequirement.elem_wind == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_ElemRequireList.Add( (int)MasterDataDefineLabel.ELEMENT_TYPE.WIND );
        }
        if( cQuestRequirement.elem_light == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_ElemRequireList.Add( (int)MasterDataDefineLabel.ELEMENT_TYPE.LIGHT );
        }
        if( cQuestRequirement.elem_dark == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_ElemRequireList.Add( (int)MasterDataDefineLabel.ELEMENT_TYPE.DARK );
        }
        if( cQuestRequirement.elem_naught == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_ElemRequireList.Add( (int)MasterDataDefineLabel.ELEMENT_TYPE.NAUGHT );
        }

        if( cQuestRequirement.kind_human == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_KindRequireList.Add( (int)MasterDataDefineLabel.KIND_TYPE.HUMAN );
        }
        if( cQuestRequirement.kind_fairy == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_KindRequireList.Add( (int)MasterDataDefineLabel.KIND_TYPE.ELF );
        }
        if( cQuestRequirement.kind_demon == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_KindRequireList.Add( (int)MasterDataDefineLabel.KIND_TYPE.DEAMONS );
        }
        if( cQuestRequirement.kind_dragon == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_KindRequireList.Add( (int)MasterDataDefineLabel.KIND_TYPE.DRAGON );
        }
        if( cQuestRequirement.kind_machine == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_KindRequireList.Add( (int)MasterDataDefineLabel.KIND_TYPE.MACHINE );
        }
        if( cQuestRequirement.kind_beast == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_KindRequireList.Add( (int)MasterDataDefineLabel.KIND_TYPE.BEAST );
        }
        if( cQuestRequirement.kind_god == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_KindRequireList.Add( (int)MasterDataDefineLabel.KIND_TYPE.GOD );
        }
        if( cQuestRequirement.kind_egg == CONDITION_FLAG.MUST_REQUIRE )
        {
            m_KindRequireList.Add( (int)MasterDataDefineLabel.KIND_TYPE.EGG );
        }
    }


    bool IsFixUnitAssign( int party_index, MasterDataQuestRequirement requirement_param )
    {
        // Reports whether a slot is rewritten by the requirement. A forced unit or forced link
        // always counts, and so does a forbidden link. A forbidden unit counts only for slots 1 to
        // 3, because the leader and helper slots are never emptied. Any index other than 1 to 4
        // reads slot 0's settings.
        bool is_fix = false;

        int unit_enable = 0;
        int unit_link_enable = 0;

        switch( party_index )
        {
            case 0:
            default:
                unit_enable = requirement_param.fix_unit_00_enable;
                unit_link_enable = requirement_param.fix_unit_00_link_enable;
                break;
            case 1:
                unit_enable = requirement_param.fix_unit_01_enable;
                unit_link_enable = requirement_param.fix_unit_01_link_enable;
                break;
            case 2:
                unit_enable = requirement_param.fix_unit_02_enable;
                unit_link_enable = requirement_param.fix_unit_02_link_enable;
                break;
            case 3:
                unit_enable = requirement_param.fix_unit_03_enable;
                unit_link_enable = requirement_param.fix_unit_03_link_enable;
                break;
            case 4:
                unit_enable = requirement_param.fix_unit_04_enable;
                unit_link_enable = requirement_param.fix_unit_04_link_enable;
                break;
        }

        if( unit_enable == MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE
        ||  unit_link_enable == MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE )
        {
            is_fix = true;
        }
        else if( unit_enable == MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE_NOT )
        {
            if( (party_index != 0) && (party_index != 4) )
            {
                is_fix = true;
            }
        }
        
        if( unit_link_enable == MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE_NOT )
        {
            is_fix = true;
        }

        return is_fix;
    }

	private bool FixUnitAssign( ref CharaOnce unit, int party_index, MasterDataQuestRequirement requirement_param )
    {
        // Rewrites one CharaOnce to the requirement's setup for its slot. The link part is settled
        // first, because the unit's setup takes the link values as arguments.
        bool is_fixed = false;
        int unit_enable = 0;
        uint unit_id = 0;
        int unit_lv = 0;
        int unit_lv_lbs = 0;
        int unit_plus_hp = 0;
        int unit_plus_atk = 0;
        int unit_link_enable = 0;
        uint unit_link_id = 0;
        int unit_link_lv = 0;
        int unit_link_plus_hp = 0 ;
        int unit_link_plus_atk = 0;
        int unit_link_point = 0;

        switch( party_index )
        {
            case 0:
            default:
                unit_enable = requirement_param.fix_unit_00_enable;
                unit_id = requirement_param.fix_unit_00_id;
                unit_lv = requirement_param.fix_unit_00_lv;
                unit_lv_lbs = requirement_param.fix_unit_00_lv_lbs;
                unit_plus_hp = requirement_param.fix_unit_00_plus_hp;
                unit_plus_atk = requirement_param.fix_unit_00_plus_atk;
                unit_link_enable = requirement_param.fix_unit_00_link_enable;
                unit_link_id = requirement_param.fix_unit_00_link_id;
                unit_link_lv = requirement_param.fix_unit_00_link_lv;
                unit_link_plus_hp = requirement_param.fix_unit_00_link_plus_hp;
                unit_link_plus_atk = requirement_param.fix_unit_00_link_plus_atk;
                unit_link_point = requirement_param.fix_unit_00_link_point;
                break;
            case 1:
                unit_enable = requirement_param.fix_unit_01_enable;
                unit_id = requirement_param.fix_unit_01_id;
                unit_lv = requirement_param.fix_unit_01_lv;
                unit_lv_lbs = requirement_param.fix_unit_01_lv_lbs;
                unit_plus_hp = requirement_param.fix_unit_01_plus_hp;
                unit_plus_atk = requirement_param.fix_unit_01_plus_atk;
                unit_link_enable = requirement_param.fix_unit_01_link_enable;
                unit_link_id = requirement_param.fix_unit_01_link_id;
                unit_link_lv = requirement_param.fix_unit_01_link_lv;
                unit_link_plus_hp = requirement_param.fix_unit_01_link_plus_hp;
                unit_link_plus_atk = requirement_param.fix_unit_01_link_plus_atk;
                unit_link_point = requirement_param.fix_unit_01_link_point;
                break;
            case 2:
                unit_enable = requirement_param.fix_unit_02_enable;
                unit_id = requirement_param.fix_unit_02_id;
                unit_lv = requirement_param.fix_unit_02_lv;
                unit_lv_lbs = requirement_param.fix_unit_02_lv_lbs;
                unit_plus_hp = requirement_param.fix_unit_02_plus_hp;
                unit_plus_atk = requirement_param.fix_unit_02_plus_atk;
                unit_link_enable = requirement_param.fix_unit_02_link_enable;
                unit_link_id = requirement_param.fix_unit_02_link_id;
                unit_link_lv = requirement_param.fix_unit_02_link_lv;
                unit_link_plus_hp = requirement_param.fix_unit_02_link_plus_hp;
                unit_link_plus_atk = requirement_param.fix_unit_02_link_plus_atk;
                unit_link_point = requirement_param.fix_unit_02_link_point;
                break;
            case 3:
                unit_enable = requirement_param.fix_unit_03_enable;
                unit_id = requirement_param.fix_unit_03_id;
                unit_lv = requirement_param.fix_unit_03_lv;
                unit_lv_lbs = requirement_param.fix_unit_03_lv_lbs;
                unit_plus_hp = requirement_param.fix_unit_03_plus_hp;
                unit_plus_atk = requirement_param.fix_unit_03_plus_atk;
                unit_link_enable = requirement_param.fix_unit_03_link_enable;
                unit_link_id = requirement_param.fix_unit_03_link_id;
                unit_link_lv = requirement_param.fix_unit_03_link_lv;
                unit_link_plus_hp = requirement_param.fix_unit_03_link_plus_hp;
                unit_link_plus_atk = requirement_param.fix_unit_03_link_plus_atk;
                unit_link_point = requirement_param.fix_unit_03_link_point;
                break;
            case 4:
                unit_enable = requirement_param.fix_unit_04_enable;
                unit_id = requirement_param.fix_unit_04_id;
                unit_lv = requirement_param.fix_unit_04_lv;
                unit_lv_lbs = requirement_param.fix_unit_04_lv_lbs;
                unit_plus_hp = requirement_param.fix_unit_04_plus_hp;
                unit_plus_atk = requirement_param.fix_unit_04_plus_atk;
                unit_link_enable = requirement_param.fix_unit_04_link_enable;
                unit_link_id = requirement_param.fix_unit_04_link_id;
                unit_link_lv = requirement_param.fix_unit_04_link_lv;
                unit_link_plus_hp = requirement_param.fix_unit_04_link_plus_hp;
                unit_link_plus_atk = requirement_param.fix_unit_04_link_plus_atk;
                unit_link_point = requirement_param.fix_unit_04_link_point;
                break;
        }

        // リンク先は、本体リンク設定状態を参照しているので、何はともあれリンク先を取得しておく。
        switch( unit_link_enable )
        {
            // A forced link keeps the requirement's link values; a forbidden link zeroes them.
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE:
                is_fixed = true;
                break;
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE_NOT:
                unit_link_id = 0;
                unit_link_lv = 0;
                unit_link_plus_hp = 0;
                unit_link_plus_atk = 0;
                unit_link_point = 0;
                is_fixed = true;
                break;
            // An editable link copies the unit's current link values. The link point is kept only
            // when the unit itself is also editable.
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.NOT_EDIT:
                if( unit != null && unit.m_LinkParam != null )
                {
                    unit_link_id = unit.m_LinkParam.m_CharaID;
                    unit_link_lv = unit.m_LinkParam.m_CharaLv;
                    unit_link_plus_hp = unit.m_LinkParam.m_CharaPlusHP;
                    unit_link_plus_atk = unit.m_LinkParam.m_CharaPlusPow;
                    if( unit_enable == MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.NOT_EDIT )
                    {
                        unit_link_point = unit.m_LinkParam.m_CharaLinkPoint;    // 本体も操作不可ならリンクポイントを残す。
                    }
                }
                break;
        }

        switch( unit_enable )
        {
            // A forced unit with id 0 is removed from slots 1 to 3, while slot 0 keeps an empty
            // CharaOnce created here.
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE:
                if( unit == null )
                {
                    unit = new CharaOnce();
                }
                if( unit_id != 0 )
                {
                    unit.CharaSetupFromID( unit_id, unit_lv, unit_lv_lbs,
                                            unit_plus_atk, unit_plus_hp,
                                            unit_link_id, unit_link_lv, unit_link_plus_atk, unit_link_plus_hp, unit_link_point );
                }
                else if( (party_index != 0) && (party_index != 4) )
                {
                    unit = null;
                }
                is_fixed = true;
                break;
            // Forbidding a unit empties slots 1 to 3 only; the leader and helper slots are left as
            // they are.
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE_NOT:
                if( (party_index != 0) && (party_index != 4) )
                {
                    unit = null;
                    is_fixed = true;
                }
                break;
            // An editable unit is set up again as the same character with the link values settled
            // above.
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.NOT_EDIT:
                if( unit != null )
                {
                    // リンク先は、本体リンク設定状態を参照してるので、常に指定する。
                    unit.CharaSetupFromID( unit.m_CharaMasterDataParam.fix_id, unit.m_CharaLevel, unit.m_CharaLBSLv,
                                            unit.m_CharaPlusPow, unit.m_CharaPlusHP,
                                            unit_link_id, unit_link_lv, unit_link_plus_atk, unit_link_plus_hp, unit_link_point );
                }
                break;
        }
        
        return is_fixed;
    }

	private bool FixUnitAssign( ref ServerDataDefine.PacketStructUnit unit, ref ServerDataDefine.PacketStructUnit linkUnit, int party_index, MasterDataQuestRequirement requirement_param )
    {
        // Rewrites one packet unit and its link unit to the requirement's setup for the slot. The
        // unit's link unique id is captured first, because the unit may be replaced before the
        // link lookup.
        bool is_fixed = false;
        int unit_enable = 0;
        uint unit_id = 0;
        int unit_lv = 0;
        int unit_lv_lbs = 0;
        int unit_plus_hp = 0;
        int unit_plus_atk = 0;
        int unit_link_enable = 0;
        uint unit_link_id = 0;
        int unit_link_lv = 0;
        int unit_link_plus_hp = 0 ;
        int unit_link_plus_atk = 0;
        int unit_link_point = 0;

        switch( party_index )
        {
            case 0:
            default:
                unit_enable = requirement_param.fix_unit_00_enable;
                unit_id = requirement_param.fix_unit_00_id;
                unit_lv = requirement_param.fix_unit_00_lv;
                unit_lv_lbs = requirement_param.fix_unit_00_lv_lbs;
                unit_plus_hp = requirement_param.fix_unit_00_plus_hp;
                unit_plus_atk = requirement_param.fix_unit_00_plus_atk;
                unit_link_enable = requirement_param.fix_unit_00_link_enable;
                unit_link_id = requirement_param.fix_unit_00_link_id;
                unit_link_lv = requirement_param.fix_unit_00_link_lv;
                unit_link_plus_hp = requirement_param.fix_unit_00_link_plus_hp;
                unit_link_plus_atk = requirement_param.fix_unit_00_link_plus_atk;
                unit_link_point = requirement_param.fix_unit_00_link_point;
                break;
            case 1:
                unit_enable = requirement_param.fix_unit_01_enable;
                unit_id = requirement_param.fix_unit_01_id;
                unit_lv = requirement_param.fix_unit_01_lv;
                unit_lv_lbs = requirement_param.fix_unit_01_lv_lbs;
                unit_plus_hp = requirement_param.fix_unit_01_plus_hp;
                unit_plus_atk = requirement_param.fix_unit_01_plus_atk;
                unit_link_enable = requirement_param.fix_unit_01_link_enable;
                unit_link_id = requirement_param.fix_unit_01_link_id;
                unit_link_lv = requirement_param.fix_unit_01_link_lv;
                unit_link_plus_hp = requirement_param.fix_unit_01_link_plus_hp;
                unit_link_plus_atk = requirement_param.fix_unit_01_link_plus_atk;
                unit_link_point = requirement_param.fix_unit_01_link_point;
                break;
            case 2:
                unit_enable = requirement_param.fix_unit_02_enable;
                unit_id = requirement_param.fix_unit_02_id;
                unit_lv = requirement_param.fix_unit_02_lv;
                unit_lv_lbs = requirement_param.fix_unit_02_lv_lbs;
                unit_plus_hp = requirement_param.fix_unit_02_plus_hp;
                unit_plus_atk = requirement_param.fix_unit_02_plus_atk;
                unit_link_enable = requirement_param.fix_unit_02_link_enable;
                unit_link_id = requirement_param.fix_unit_02_link_id;
                unit_link_lv = requirement_param.fix_unit_02_link_lv;
                unit_link_plus_hp = requirement_param.fix_unit_02_link_plus_hp;
                unit_link_plus_atk = requirement_param.fix_unit_02_link_plus_atk;
                unit_link_point = requirement_param.fix_unit_02_link_point;
                break;
            case 3:
                unit_enable = requirement_param.fix_unit_03_enable;
                unit_id = requirement_param.fix_unit_03_id;
                unit_lv = requirement_param.fix_unit_03_lv;
                unit_lv_lbs = requirement_param.fix_unit_03_lv_lbs;
                unit_plus_hp = requirement_param.fix_unit_03_plus_hp;
                unit_plus_atk = requirement_param.fix_unit_03_plus_atk;
                unit_link_enable = requirement_param.fix_unit_03_link_enable;
                unit_link_id = requirement_param.fix_unit_03_link_id;
                unit_link_lv = requirement_param.fix_unit_03_link_lv;
                unit_link_plus_hp = requirement_param.fix_unit_03_link_plus_hp;
                unit_link_plus_atk = requirement_param.fix_unit_03_link_plus_atk;
                unit_link_point = requirement_param.fix_unit_03_link_point;
                break;
            case 4:
                unit_enable = requirement_param.fix_unit_04_enable;
                unit_id = requirement_param.fix_unit_04_id;
                unit_lv = requirement_param.fix_unit_04_lv;
                unit_lv_lbs = requirement_param.fix_unit_04_lv_lbs;
                unit_plus_hp = requirement_param.fix_unit_04_plus_hp;
                unit_plus_atk = requirement_param.fix_unit_04_plus_atk;
                unit_link_enable = requirement_param.fix_unit_04_link_enable;
                unit_link_id = requirement_param.fix_unit_04_link_id;
                unit_link_lv = requirement_param.fix_unit_04_link_lv;
                unit_link_plus_hp = requirement_param.fix_unit_04_link_plus_hp;
                unit_link_plus_atk = requirement_param.fix_unit_04_link_plus_atk;
                unit_link_point = requirement_param.fix_unit_04_link_point;
                break;
        }

        // リンク先は、本体リンク設定状態を参照しているので、何はともあれリンク先を取得しておく。
        long unit_once_link_unique_id = 0;
        // Taken before any replacement so an editable link can still find the original link unit.
        if (unit != null)
        {
            unit_once_link_unique_id = unit.link_unique_id;
        }

        switch( unit_enable )
        {
            // A forced unit becomes a new unit from the requirement with no link. With id 0, slots
            // 1 to 3 are emptied instead.
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE:
                if( unit_id != 0 )
                {
                    unit = MainMenuUtil.CreateDummyUnit( unit_id, (uint)unit_lv, (uint)unit_lv_lbs
                                                        , (uint)unit_plus_atk, (uint)unit_plus_hp, 0, MasterDataDefineLabel.UNIT_LINK_TYPE.NONE );
                                            
                }
                else if( (party_index != 0) && (party_index != 4) )
                {
                    unit = null;
                }
                is_fixed = true;
                break;
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE_NOT:
                if( (party_index != 0) && (party_index != 4) )
                {
                    unit = null;
                    is_fixed = true;
                }
                break;
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.NOT_EDIT:
                // An editable unit whose link is being changed is rebuilt from its own values with
                // no link, so the link fields written below land on that rebuilt unit.
                if (unit_link_enable != MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.NOT_EDIT)
                {
                    if( unit == null )
                    {
                        return is_fixed;
                    }
                	unit = MainMenuUtil.CreateDummyUnit(unit.id, unit.level, unit.limitbreak_lv, unit.add_pow, unit.add_hp, 0,  MasterDataDefineLabel.UNIT_LINK_TYPE.NONE);
                }
                break;
        }

        // An emptied slot gets no link changes, and linkUnit keeps its earlier value.
        if( unit == null )
        {
            return is_fixed;
        }

        switch( unit_link_enable )                                        
        {
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE:
                // A forced link with an id marks the unit as linked with the requirement's link
                // point, and builds a friend-support link unit. With id 0 the link is cleared.
                if( unit_link_id != 0 )
                {
                    unit.link_unique_id = 1;
                    unit.link_point = (uint)unit_link_point;
                    unit.link_info = MasterDataDefineLabel.UNIT_LINK_TYPE.SUPPORT;

                    linkUnit = MainMenuUtil.CreateDummyUnit( unit_link_id, (uint)unit_link_lv, 0,
                                                            (uint)unit_link_plus_atk, (uint)unit_link_plus_hp, 0, MasterDataDefineLabel.UNIT_LINK_TYPE.FRIEND_SUPPORT );
                }
                else
                {
                    unit.link_unique_id = 0;
                    unit.link_point = 0;
                    unit.link_info = MasterDataDefineLabel.UNIT_LINK_TYPE.NONE;
                    linkUnit = MainMenuUtil.CreateDummyUnit( 0, 0, 0,
                                                            0, 0, 0, MasterDataDefineLabel.UNIT_LINK_TYPE.NONE );
                }
                is_fixed = true;
                break;
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.FORCE_NOT:
                unit.link_unique_id = 0;
                unit.link_point = 0;
                unit.link_info = MasterDataDefineLabel.UNIT_LINK_TYPE.NONE;
                linkUnit = MainMenuUtil.CreateDummyUnit( 0, 0, 0,
                                                            0, 0, 0, MasterDataDefineLabel.UNIT_LINK_TYPE.NONE );
                is_fixed = true;
                break;
            case MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.NOT_EDIT:  // 編集不可状態の場合は、本体のリンク設定状態のを参照して動作。
                // With both unit and link editable, the real link unit is returned as it is.
                // Otherwise the link is rebuilt as a friend-support copy when one exists, or
                // cleared.
                linkUnit = CharaLinkUtil.GetLinkUnit( unit_once_link_unique_id );
                if (unit_enable != MasterDataDefineLabel.QUEST_REQUIREMENT_FIX_UNIT_ENABLE.NOT_EDIT)   // 本体が有効時
                {
                	if(linkUnit != null)    // 本体がリンクされているとき
                	{
                		unit.link_unique_id = 1;
                		unit.link_point = (uint)unit_link_point;
                		unit.link_info = MasterDataDefineLabel.UNIT_LINK_TYPE.SUPPORT;
                		linkUnit = MainMenuUtil.CreateDummyUnit( linkUnit.id, linkUnit.level, 0,
                                                            linkUnit.add_pow, linkUnit.add_hp, 0, MasterDataDefineLabel.UNIT_LINK_TYPE.FRIEND_SUPPORT );
                    }
                    else                    // 本体がリンクされていないとき
                    {
                		unit.link_unique_id = 0;
                		unit.link_point = 0;
                		unit.link_info = MasterDataDefineLabel.UNIT_LINK_TYPE.NONE;
                		linkUnit = MainMenuUtil.CreateDummyUnit( 0, 0, 0,
                                                            0, 0, 0, MasterDataDefineLabel.UNIT_LINK_TYPE.NONE );
                    }
                }
                break;
        }
        
        return is_fixed;

    }


    // 元ページ戻りにする場合にフェードを復活させる。
    public void ResetFadeObject()
    {
        // Resets the message timing of every party and helper icon that exists. Update calls it
        // after re-sorting, switching parties, changing pages and picking a helper.
        if( m_PartyObjectParts != null )
        {
            for (int i=0; i<m_PartyObjectParts.Length; ++i)
            {
                if (m_PartyObjectParts[i] == null) continue;
                m_PartyObjectParts[i].SetDrawMessageTimingReset();
            }
        }

        if( m_FriendList != null )
        {
            for( int i=0; i<m_FriendList.GetLength(); ++i )
            {
                if( m_FriendList[i] == null ) continue;
                if( m_FriendList[i].m_FriendObjectParts == null) continue;            // パーツがなければ飛ばす

                m_FriendList[i].m_FriendObjectParts.SetDrawMessageTimingReset();
            }
        }
    }

    private void ChangeListFriend()
    {
        // フレンド一覧画面の操作
        if( Input2DManager.Instance != null )
        {
            // Only the previous and next page buttons are handled, with a release on the same
            // object.
            if( (Input2DManager.Instance.m_TouchObjectRelease != null) && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger) )
            {
                int nWindowLeftRightStep = 0;
                if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[(int)LINKER_LISTFRIEND_PREV] )
                {
                    nWindowLeftRightStep = -1;
                }
        		if( Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[(int)LINKER_LISTFRIEND_NEXT])
				{
					nWindowLeftRightStep = 1;
				}
				if( nWindowLeftRightStep != 0 )
				{
					// With one page or none, the arrows only play the error sound.
					if( m_ListFriendNum <= 1 )
					{
						SoundUtil.PlaySE( SEID.SE_MENU_NG );
						return;
					}
				
					// Filter mode is chosen from whether an element filter is selected, so page
					// stepping keeps the mode the list was drawn in.
					if( MainMenuParam.m_FilterSelectElement == -1 )
					{
						SetupCurrentListFriend( m_ListFriendCurrent + nWindowLeftRightStep, false );
					}
					else
					{
                        SetupCurrentListFriend(m_ListFriendCurrent + nWindowLeftRightStep, true);
					}
					
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
        		    ResetFadeObject();
				}
            }
        }
    }

    private void SetupCurrentListFriend( int nListFriendNum, bool bFilter )
	{
        // In filter mode the page total is the filter list's size, not the full list's size.
        int friendMaxNum = m_FriendList.m_BufferSize;
        if (bFilter == true)
        {
            friendMaxNum = m_FriendFilterList.m_BufferSize;
        }

        m_ListFriendNum = MainMenuUtil.GetListPageMaxNo( friendMaxNum, 100, ref m_FriendObjPrev, ref m_FriendObjNext );

        // The page wraps both ways. With 3 pages, page 3 becomes 0 and -1 becomes 2.
        if( nListFriendNum >= m_ListFriendNum )
        {
            nListFriendNum = 0;
        }
        else if( nListFriendNum < 0 )
        {
            nListFriendNum = m_ListFriendNum - 1;
        }

		m_ListFriendCurrent = nListFriendNum;
        UnityUtil.SetUILabelValue(m_ObjectLinker[(int)LINKER_LISTFRIEND_GROUP_RATE], string.Format(GameTextUtil.GetText("PAGE_NUM_RATE"), m_ListFriendCurrent+1, m_ListFriendNum ));

        // フレンドリストを描画
        for (int i = 0; i < m_FriendList.m_BufferSize; ++i )
        {
            // Every icon is first detached from the grid, and only the current page's icons are
            // re-attached below.
            if( m_FriendList[i].m_FriendObject == null ) continue;

            // 処理速度向上対策の為に一時ドラッギングパネルから外す。
            m_FriendList[i].m_FriendObject.transform.parent = null;
        }

        // calc_cnt_idx starts at the total and drops by one for each counted entry while walking
        // from the end of the list. When every entry is counted, it equals the entry's position.
        // With 250 entries, page 0 shows positions 150 to 249, page 1 shows 50 to 149, and page 2
        // shows 0 to 49.
        int start_disp_idx = m_ListFriendCurrent * 100;
        int start_calc_num = friendMaxNum - ((m_ListFriendCurrent+1) * 100);

        if (start_calc_num < 0 )
        {
            start_calc_num = 0;
        }

        int calc_cnt_idx = friendMaxNum;
        bool filter_ok_flag = false;
        for( int i= m_FriendList.m_BufferSize - 1; i>=0; --i )
        {
            if( m_FriendList[i].m_FriendObject == null ) continue;
            filter_ok_flag = false;

            // 一定の状態のフレンド以外は、画面に出ないように仕組む。
            if( 
                    (m_FriendList[i].m_FriendStruct.friend_state != MasterDataDefineLabel.FRIEND_STATUS_LABEL.NOT_REQUEST ) 
                 && (m_FriendList[i].m_FriendStruct.friend_state != MasterDataDefineLabel.FRIEND_STATUS_LABEL.REQUEST) 
              )
            {
                 // Only entries in the not-requested or requested state are ever shown; the rest
                 // are hidden and not counted.
                 UnityUtil.SetObjectEnabled( m_FriendList[i].m_FriendObject, false );
                continue;
            }

            if (bFilter == true )
            { 
                // An entry passes the filter when any filtered entry shares its character fix_id.
                // Matching entries sit last in the list, so walking backwards they take the first
                // indices.
                for( int j= m_FriendFilterList.m_BufferSize - 1; j >= 0; --j )
                {
                    if( m_FriendList[i].m_FriendCharaMaster.fix_id == m_FriendFilterList[j].m_FriendCharaMaster.fix_id )
                    {
                        filter_ok_flag = true;
                        break;
                    }
                }

                --calc_cnt_idx;
            }
            else
            {
                filter_ok_flag = true;
                --calc_cnt_idx;
            }

            // An icon is re-attached, reset in place, given its sort-specific parts and enabled
            // only inside the page window and when it passes the filter.
            if ( (calc_cnt_idx >= start_calc_num )
              && (calc_cnt_idx < (friendMaxNum - start_disp_idx) ) 
              && (filter_ok_flag == true) )   // フィルターに引っかかっているかどうか。
            {
                m_FriendList[i].m_FriendObject.transform.parent = m_DraggableGridObj.transform;
                m_FriendList[i].m_FriendObject.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
                m_FriendList[i].m_FriendObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                MainMenuListSort.AddPartsToUnitIcon(m_FriendList[i].m_FriendObjectParts, m_FriendList[i].m_FriendStruct.unit, m_FriendList[i].m_FriendStruct, m_FriendList[i].m_FriendCharaMaster);
                UnityUtil.SetObjectEnabled( m_FriendList[i].m_FriendObject, true );
            }
            else
            {
                UnityUtil.SetObjectEnabled( m_FriendList[i].m_FriendObject, false ); 
            }
        }


        // ソート完了（反映しない限り、ドラッグを邪魔する）
        if( m_DraggableGrid != null )
        {
            // The grid is re-laid out and the panel reset to the top after every redraw.
            m_DraggableGrid.repositionNow = true;
        }

        // フレンドリストの一番上にカーソルを持っていってソートの整合性を保つ
        UnityUtil.SetDraggablePanelReset( m_DraggablePanelObj );
        UnityUtil.SetDraggablePanelAutoLockHeight( m_DraggablePanelObj, m_DraggableGridObj, 220f );
	}

    private void SetFriendListFilterMask(int nSortType )
    {
        // Icons are dimmed only under the filter sort type, by the detailed filter test. Any other
        // type clears every dim.
        for(int i = 0; i < m_FriendList.m_BufferSize; ++i)
        {
            if( m_FriendList[i].m_FriendObject == null ) continue;

            if( nSortType == MainMenuParam.SORT_TYPE_FILTER )
            {
                if( MainMenuListSort.CheckFilterTarget( m_FriendList[i].m_FriendCharaMaster ) )
                {
                    m_FriendList[i].m_FriendObjectParts.DelObjectFilterNG();
                }
                else
                {
                    m_FriendList[i].m_FriendObjectParts.SetObjectFilterNG();
                }
            }
            else
            {
                m_FriendList[i].m_FriendObjectParts.DelObjectFilterNG();
            }
        }
    }
}
