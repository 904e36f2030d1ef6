/*
 * Drives page switching in the main menu. Start builds the fixed header and footer layers,
 * registers a table of pages indexed by MAINMENU_SEQ, and queues a first switch. Callers queue
 * switch requests through AddSwitchRequest into a ten-slot ring buffer. Update then walks a
 * seven-state machine each frame: it fades out the instantiated pages, loads and instantiates the
 * next page on demand, fades that page in, and removes the request only at that point. Each state
 * calls the pages' MainMenuSeq components and waits while they report busy. The machine runs only
 * when m_MainMenuStartOK is set, every instantiated page reports start-ok and the transition
 * effect has completed.
 */
using UnityEngine;

// -------------------------
// メインメニュー：管理クラス
// -------------------------
public class MainMenuManager : Singleton<MainMenuManager>
{
	// ---------------
	// 定数定義
	// ---------------

	private const string DATAPATH_MAINMENU_PAGE = "Prefab/MainMenu/MainMenuPage/";					// メインメニュー専用
	private const string DATAPATH_MAINMENU_PAGE_DBG = "Prefab/MainMenu/MainMenuPageDebug/";			// メインメニュー専用・デバッグ用

	/// <summary>
	/// Capacity of the switch-request ring buffer m_SwitchRequest. Both m_SwitchRequestInput and
	/// m_SwitchRequestAccess wrap modulo this value, so index 9 advances to 0.
	/// </summary>
	private const int DEF_PAGE_MEMORY_MAX = 10;														// 処理記憶上限


	// ---------------
	// 非公開変数
	// ---------------

	/// <summary>入力された変更要求をスタックする(受付側)</summary>
	private int m_SwitchRequestAccess;
	/// <summary>入力された変更要求をスタックする(入力側)</summary>
	private int m_SwitchRequestInput;
	/// <summary>リクエスト発行IDカウンタ</summary>
	private int m_SwitchRequestUniqueID;

	/// <summary>固定レイヤー(ヘッダー・フッター)</summary>
	private MainMenuFixLayerLinker			m_FixLayerLinker;
	/// <summary>
	/// Start creates each fixed layer as a GameObject and then adds its controlling component to
	/// it, and both are kept here. OnDestroy destroys the objects and clears the references.
	/// </summary>
	private GameObject						m_FixLayerLinkerObj;
	private MainMenuFixPlayerParam			m_FixLayerPlayerParam;
	private GameObject						m_FixLayerPlayerParamObj;
	private MainMenuFixReviewBtn			m_FixLayerReviewBtn;
	private GameObject						m_FixLayerReviewBtnObj;
	private MainMenuFixAchievementLink		m_FixLayerAchievementLink;
	private GameObject						m_FixLayerAchievementLinkObj;

	/// <summary>画面遷移トランジション</summary>
	private MainMenuTransition				m_Transition; 


	/// <summary>メインメニュー：ページ設定</summary>
	private MainMenuPageParam[]	m_MainMenuPageParam = new MainMenuPageParam[113];
	/// <summary>変更要求スタック配列</summary>
	private MainMenuSwitchReq[]	m_SwitchRequest = new MainMenuSwitchReq[DEF_PAGE_MEMORY_MAX];


	/// <summary>ページの変更時の動きの状態記憶</summary>
	private int m_WorkSwitchState;
	/// <summary>変更動作の開始トリガー</summary>
	private bool m_WorkSwitchTriger;
	/// <summary>変更動作のワーク（直前のページ）</summary>
	private MAINMENU_SEQ m_WorkSwitchPagePrev = MAINMENU_SEQ.SEQ_MAX;
	/// <summary>変更動作のワーク（現在のページ）</summary>
	private MAINMENU_SEQ m_WorkSwitchPageNow = MAINMENU_SEQ.SEQ_MAX;

	/// <summary>メインメニュー動作可能フラグ</summary>
	public int m_MainMenuStartOK = 0;

	// -----------------------
	// 非公開メソッド・宣言
	// -----------------------

	private const int SWITCH_STATE_REQUEST_CHK			= 0;	// 側画面変更要求待機：予約された変更要求がないか検索する

	/// <summary>
	/// Update moves through the states in numeric order: 1→2→3 for the old page, 4→5→6 for the new
	/// page, then back to SWITCH_STATE_REQUEST_CHK. Entering 2 also starts the OUT transition, and
	/// entering 6 starts the IN transition.
	/// </summary>
	private const int SWITCH_STATE_OLD_FADE_OUT_BEFORE	= 1;	// 旧画面変更遷移前処理
	private const int SWITCH_STATE_OLD_FADE_OUT			= 2;	// 旧画面フェード～遷移
	private const int SWITCH_STATE_OLD_FADE_OUT_AFTER	= 3;	// 旧画面フェード～遷移後処理

	private const int SWITCH_STATE_NEW_FADE_IN_BEFORE	= 4;	// 次画面フェード～遷移前処理
	private const int SWITCH_STATE_NEW_FADE_IN			= 5;	// 次画面遷移～フェード
	private const int SWITCH_STATE_NEW_FADE_IN_AFTER	= 6;	// 次画面遷移～フェード後処理


	/// <summary>固定レイヤー</summary>
	public void SetFixLayerPlayerParamDraw(bool enable)
	{
		// Shows or hides the header object. The switch states call this with the header-draw flag
		// taken from the request.
		UnityUtil.SetObjectEnabledOnce(m_FixLayerPlayerParamObj, enable);
	}

	/// <summary>
	/// Toggles whether the header accepts touches. Nothing happens if Start found no header prefab
	/// and so never created the component.
	/// </summary>
	public void SetFixLayerPlayerParamActive(bool enable)
	{
		if (m_FixLayerPlayerParam != null)
		{
			m_FixLayerPlayerParam.SetHeaderTouchActive(enable);
		}
	}

	// ライフサイクル:初期化

	/// <summary>起動直後に呼ばれる：割りと自由に</summary>
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>最初のフレームの更新前：割りと自由に</summary>
	protected override void Start()
	{
		// Runs after every Awake in the scene, so SceneObjReferMainMenu.Instance must already hold
		// the prefabs and anchors read below.
		base.Start();

		// 固定レイヤー：リンカー(ヘッダー・フッター)
		if (SceneObjReferMainMenu.Instance.m_MainMenuFixLayerLinker != null)
		{
			// Each fixed layer is created only when its prefab is assigned in the scene reference.
			// The linker goes under the group anchor, while the other three layers go under the
			// status bar anchor.
			m_FixLayerLinkerObj = Instantiate(SceneObjReferMainMenu.Instance.m_MainMenuFixLayerLinker) as GameObject;
			// Assigning Transform.parent keeps the world transform, so local position and scale
			// are reset right after to place the object exactly on the anchor.
			m_FixLayerLinkerObj.transform.parent        = SceneObjReferMainMenu.Instance.m_MainMenuGroupAnchor.transform;
			m_FixLayerLinkerObj.transform.localPosition = GlobalDefine.VECTOR_ZERO;
			m_FixLayerLinkerObj.transform.localScale    = GlobalDefine.VECTOR_ONE;
			// The controlling component is added at runtime rather than expected to be on the
			// prefab.
			m_FixLayerLinker = m_FixLayerLinkerObj.AddComponent<MainMenuFixLayerLinker>();
			UnityUtil.SetObjectEnabled(m_FixLayerLinkerObj, true);
			// The lower part of the linker starts switched off. Later switch requests set it from
			// each target page's flags.
			m_FixLayerLinker.UnderLinkerOnOffRequest(false);
		}

		// 固定レイヤー：プレイヤの名前及びパラメータ情報、ゴールド、スターカウントなど(ヘッダー)
		if (SceneObjReferMainMenu.Instance.m_MainMenuFixLayerPlayerParam != null)
		{
			// Unlike the other layers, the header is not explicitly enabled here. Its visibility
			// is set on every switch through SetFixLayerPlayerParamDraw.
			m_FixLayerPlayerParamObj = Instantiate(SceneObjReferMainMenu.Instance.m_MainMenuFixLayerPlayerParam) as GameObject;
			m_FixLayerPlayerParamObj.transform.parent        = SceneObjReferMainMenu.Instance.m_MainMenuStatusBarAnchor.transform;
			m_FixLayerPlayerParamObj.transform.localPosition = GlobalDefine.VECTOR_ZERO;
			m_FixLayerPlayerParamObj.transform.localScale    = GlobalDefine.VECTOR_ONE;
			m_FixLayerPlayerParam = m_FixLayerPlayerParamObj.AddComponent<MainMenuFixPlayerParam>();
		}

		// 固定レイヤー：リザルト画面へ戻るボタン(ヘッダー)
		if (SceneObjReferMainMenu.Instance.m_MainMenuFixLayerReview != null)
		{
			// The review button is faded out at every fade-out kickoff in PageSwitchSeqOldFadeOut.
			m_FixLayerReviewBtnObj = Instantiate(SceneObjReferMainMenu.Instance.m_MainMenuFixLayerReview) as GameObject;
			m_FixLayerReviewBtnObj.transform.parent = SceneObjReferMainMenu.Instance.m_MainMenuStatusBarAnchor.transform;
			m_FixLayerReviewBtnObj.transform.localPosition = GlobalDefine.VECTOR_ZERO;
			m_FixLayerReviewBtnObj.transform.localScale = GlobalDefine.VECTOR_ONE;
			m_FixLayerReviewBtn = m_FixLayerReviewBtnObj.AddComponent<MainMenuFixReviewBtn>();
			UnityUtil.SetObjectEnabled(m_FixLayerReviewBtnObj, true);
		}

		// 固定レイヤー：クエストクリア演出へ戻るボタン(ヘッダー)
		if (SceneObjReferMainMenu.Instance.m_MainMenuFixLayerAchievementLink != null)
		{
			// The achievement link is faded out at every fade-out kickoff, in the same way as the
			// review button.
			m_FixLayerAchievementLinkObj = Instantiate(SceneObjReferMainMenu.Instance.m_MainMenuFixLayerAchievementLink) as GameObject;
			m_FixLayerAchievementLinkObj.transform.parent = SceneObjReferMainMenu.Instance.m_MainMenuStatusBarAnchor.transform;
			m_FixLayerAchievementLinkObj.transform.localPosition = GlobalDefine.VECTOR_ZERO;
			m_FixLayerAchievementLinkObj.transform.localScale = GlobalDefine.VECTOR_ONE;
			m_FixLayerAchievementLink = m_FixLayerAchievementLinkObj.AddComponent<MainMenuFixAchievementLink>();
			UnityUtil.SetObjectEnabled(m_FixLayerAchievementLinkObj, true);
		}

		// 切替用トランジション
		if (SceneObjReferMainMenu.Instance.m_MainMenuTransition != null)
		{
			// The transition is taken from an existing scene object, not instantiated. If it is
			// missing, CompleteTransition returns false and Update never advances the switch state
			// machine.
			m_Transition = SceneObjReferMainMenu.Instance.m_MainMenuTransition.GetComponent<MainMenuTransition>();
		}

		// メインメニューページ設定
		SceneObjReferMainMenu refGameObj;
		refGameObj = SceneObjReferMainMenu.Instance;

		// Named booleans keep the long registration table below readable. Each pair is only true
		// and false.
		bool linkerDraw = true;																			// 下部のリンカーを表示する
		bool linkerHide = false;																		// 下部のリンカーを表示しない
		bool linkerOn   = true;																			// 下部のリンカーを操作可能にする
		bool linkerOff  = false;																		// 下部のリンカーを操作不可にする
		bool headerOn   = true;																			// 上部のプレイヤ情報を操作可能にする
		bool headerOff  = false;																		// 上部のプレイヤ情報を操作不可にする
		bool headerDraw = true;																			// 上部のプレイヤ情報を表示する
		bool headerHide = false;																		// 上部のプレイヤ情報を表示しない
		bool refreshOn  = true;																			// リソースの再更新：有効
		bool refreshOff = false;																		// リソースの再更新：無効

		// SEQ_INIT has an empty path, so PageSetupFromName skips the existence check and registers
		// the slot with no prefab path.
		PageSetupFromName(MAINMENU_SEQ.SEQ_INIT                            , linkerDraw, linkerOn,  refreshOff, ""                                                 , typeof(MainMenuSeq));
		// The six-argument overload fills the header flags with draw on and active off, giving
		// this entry m_LinkerState 0x02|0x04|0x08 = 0x0E. For SEQ_SWITCH_PAGE, AddSwitchRequest
		// replaces these flags anyway.
		PageSetupFromName(MAINMENU_SEQ.SEQ_SWITCH_PAGE                     , linkerDraw, linkerOn,  refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"        , typeof(MainMenuSeqSwitchPage));
		PageSetupFromName(MAINMENU_SEQ.SEQ_SWITCH_WEBVIEW_PAGE             , linkerHide, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"        , typeof(MainMenuSeqSwitchWebViewPage));
		// This is the only page registered with refreshOn. PageSwitchSeqNewFadeIn therefore calls
		// UnityUtil.ResourceRefresh each time this page fades in.
		PageSetupFromName(MAINMENU_SEQ.SEQ_CHARA_DETAIL                    , linkerHide, linkerOn,  refreshOn,  DATAPATH_MAINMENU_PAGE + "PageWideUseCharaDetail"  , typeof(MainMenuSeqCharaDetail));
		PageSetupFromName(MAINMENU_SEQ.SEQ_CHARA_DETAIL_NEW                , linkerDraw, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageResultGettingDetail" , typeof(MainMenuSeqCharaDetailNew));
		// The eight-argument form sets the header flags explicitly. Here everything except
		// linker-active is off, giving m_LinkerState 0x04.
		PageSetupFromName(MAINMENU_SEQ.SEQ_SETUP_SERVER_SEND               , linkerHide, linkerOn,  headerHide, headerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"                , typeof(MainMenuSeqSetupServerSend));
		PageSetupFromName(MAINMENU_SEQ.SEQ_TUTORIAL_PARTY_SELECT           , linkerHide, linkerOn,  headerHide, headerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageTutorialPartySelect"         , typeof(MainMenuSeqTutorialPartySelect));
		PageSetupFromName(MAINMENU_SEQ.SEQ_TUTORIAL_NAME_INPUT_PREV        , linkerHide, linkerOn,  headerHide, headerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"                , typeof(MainMenuSeqTutorialNameInputPrev));
		PageSetupFromName(MAINMENU_SEQ.SEQ_TUTORIAL_NAME_INPUT             , linkerHide, linkerOn,  headerHide, headerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageTutorialNameInput"           , typeof(MainMenuSeqTutorialNameInput));
		PageSetupFromName(MAINMENU_SEQ.SEQ_FIRSTTIME_SELECT_PARTY_OLD      , linkerHide, linkerOn,  refreshOff, DATAPATH_MAINMENU_PAGE + "PageFirstTimeSelectParty_old"    , typeof(MainMenuSeqFirstTimeSelectParty_old));
		PageSetupFromName(MAINMENU_SEQ.SEQ_LOGIN_MONTHLY                   , linkerDraw, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageLoginMonthlyBonusAtlasCut"   , typeof(MainMenuSeqLoginMonthly));
		PageSetupFromName(MAINMENU_SEQ.SEQ_LOGIN_BEGINNER_INFO             , linkerDraw, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageLoginBeginnerInfo"           , typeof(MainMenuSeqLoginBeginnerInfo));
		PageSetupFromName(MAINMENU_SEQ.SEQ_LOGIN_PRESENT                   , linkerDraw, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageLoginPresent"                , typeof(MainMenuSeqLoginPresent));
		PageSetupFromName(MAINMENU_SEQ.SEQ_LOGIN_MASTER_UPDATE_CHK         , linkerDraw, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"                , typeof(MainMenuSeqMasterUpdateChk));
		// Fully enabled pages get all four bits: 0x02|0x04|0x08|0x10 = 0x1E.
		PageSetupFromName(MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND             , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageQuestSelectFriend"          , typeof(MainMenuSeqQuestSelectFriend));
		PageSetupFromName(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY         , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"               , typeof(MainMenuSeqQuestSelectStory));
		PageSetupFromName(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_EVENT         , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"               , typeof(MainMenuSeqQuestSelectEvent));
		PageSetupFromName(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_COLLABO       , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"               , typeof(MainMenuSeqQuestSelectCollabo));
		PageSetupFromName(MAINMENU_SEQ.SEQ_QUEST_SELECT                    , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageQuestSelect"                , typeof(MainMenuSeqQuestSelect));
		PageSetupFromName(MAINMENU_SEQ.SEQ_QUEST_SELECT_ACHIEVEMENT_LIST   , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"               , typeof(MainMenuSeqQuestAchievement));
		PageSetupFromName(MAINMENU_SEQ.SEQ_QUEST_FIX                       , linkerHide, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"               , typeof(MainMenuSeqQuestFix));
		PageSetupFromName(MAINMENU_SEQ.SEQ_PARTY_FORM2                     , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PagePartyForm2"                 , typeof(MainMenuSeqPartyForm2));
		PageSetupFromName(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2                   , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PagePartyBlendEvolve2"          , typeof(MainMenuSeqPartyEvolve2));
		PageSetupFromName(MAINMENU_SEQ.SEQ_PARTY_EVOLVE_QUEST_FIX          , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PagePartyBlendEvolveQuestFix"   , typeof(MainMenuSeqPartyEvolveQuestFix));
		PageSetupFromName(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2                  , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PagePartyBlendBuildUp2"         , typeof(MainMenuSeqPartyBuildUp2));
		// This page hides and locks the footer linker but keeps the header drawn and touchable:
		// 0x08|0x10 = 0x18.
		PageSetupFromName(MAINMENU_SEQ.SEQ_PARTY_BUILDUP_RESULT            , linkerHide, linkerOff, headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PagePartyBlendBuildUpResult"    , typeof(MainMenuSeqPartyBuildUpResult));
		PageSetupFromName(MAINMENU_SEQ.SEQ_PARTY_BUILDUP_RESULT_FRIEND     , linkerHide, linkerOff, headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PagePartyBlendBuildUpResultFriend", typeof(MainMenuSeqPartyBuildUpResultFriend));
		PageSetupFromName(MAINMENU_SEQ.SEQ_PARTY_LINK                      , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PagePartyLink"                  , typeof(MainMenuSeqPartyLink));
		PageSetupFromName(MAINMENU_SEQ.SEQ_PARTY_LINK_CREATE               , linkerHide, linkerOff, headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PagePartyLinkCreate"            , typeof(MainMenuSeqPartyLinkCreate));
		PageSetupFromName(MAINMENU_SEQ.SEQ_PARTY_SALE2                     , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PagePartySale2"                 , typeof(MainMenuSeqPartySale2));
		PageSetupFromName(MAINMENU_SEQ.SEQ_PARTY_SALE_FIX                  , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PagePartySaleFix"               , typeof(MainMenuSeqPartySaleFix));
		PageSetupFromName(MAINMENU_SEQ.SEQ_PARTY_UNIT_LIST2                , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PagePartyUnitList2"             , typeof(MainMenuSeqPartyUnitList2));
		PageSetupFromName(MAINMENU_SEQ.SEQ_PARTY_UNIT_CATALOG2             , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PagePartyUnitCatalog2"          , typeof(MainMenuSeqPartyUnitCatalog2));
		PageSetupFromName(MAINMENU_SEQ.SEQ_FRIEND_LIST                     , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageFriendList"                 , typeof(MainMenuSeqFriendList));
		PageSetupFromName(MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME             , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageFriendListStateWaitMe"      , typeof(MainMenuSeqFriendListWaitMe));
		PageSetupFromName(MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_HIM            , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageFriendListStateWaitHim"     , typeof(MainMenuSeqFriendListWaitHim));
		PageSetupFromName(MAINMENU_SEQ.SEQ_FRIEND_SEARCH                   , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageFriendSearch"               , typeof(MainMenuSeqFriendSearch));
		PageSetupFromName(MAINMENU_SEQ.SEQ_FRIEND_INFO                     , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageFriendInfo"                 , typeof(MainMenuSeqFriendInfo));
		PageSetupFromName(MAINMENU_SEQ.SEQ_GACHA_TAB1                      , linkerDraw, linkerOn,  refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"                , typeof(MainMenuSeqGachaTab1));
		PageSetupFromName(MAINMENU_SEQ.SEQ_GACHA_TAB2                      , linkerDraw, linkerOn,  refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"                , typeof(MainMenuSeqGachaTab2));
		PageSetupFromName(MAINMENU_SEQ.SEQ_GACHA_TAB3                      , linkerDraw, linkerOn,  refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"                , typeof(MainMenuSeqGachaTab3));
		PageSetupFromName(MAINMENU_SEQ.SEQ_GACHA_LIST                      , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageGachaList"                  , typeof(MainMenuSeqGachaList));
		PageSetupFromName(MAINMENU_SEQ.SEQ_GACHA_MAIN                      , linkerDraw, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageGachaMainAtlasCut"           , typeof(MainMenuSeqGachaMain));
		PageSetupFromName(MAINMENU_SEQ.SEQ_SHOP_ROOT                       , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageShopRoot"                   , typeof(MainMenuSeqShopRoot));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_INFO                     , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersInfo"                 , typeof(MainMenuSeqOthersInfo));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_OPTION                   , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersOption"               , typeof(MainMenuSeqOthersOption));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_QUEST                    , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersQuest"                , typeof(MainMenuSeqOthersQuest));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_SUPPORT                  , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersSupport"              , typeof(MainMenuSeqOthersSupport));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_HELP_RULE                , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersHelpRule"             , typeof(MainMenuSeqOthersHelpRule));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_HELP_TECH                , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersHelpTech"             , typeof(MainMenuSeqOthersHelpTech));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_HELP_USEFUL              , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersHelpUseful"           , typeof(MainMenuSeqOthersHelpUseful));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_USER_RENAME              , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersRenames"              , typeof(MainMenuSeqOthersRenames));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_TIP                      , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersTip"                  , typeof(MainMenuSeqOthersTip));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_CREDIT                   , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersCredit"               , typeof(MainMenuSeqOthersCredit));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_LICENSE                  , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersLicense"              , typeof(MainMenuSeqOthersLicense));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_GO_TITLE                 , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersGoTitle"              , typeof(MainMenuSeqOthersGoTitle));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_QUIT                     , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersQuit"                 , typeof(MainMenuSeqOthersQuit));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_USER_RENEW               , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersUserRenew"            , typeof(MainMenuSeqOthersUserRenew));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_KIYAKU                   , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersKiyaku"               , typeof(MainMenuSeqOthersKiyaku));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_TRANSFER                 , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersTransfer"             , typeof(MainMenuSeqOthersTransfer));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_USESR_PERFORMANCE        , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersUserPerformance"      , typeof(MainMenuSeqOthersUserPerformance));
		PageSetupFromName(MAINMENU_SEQ.SEQ_OTHERS_NOTIFICATION             , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageOthersNotification"         , typeof(MainMenuSeqOthersNotification));
		PageSetupFromName(MAINMENU_SEQ.SEQ_EVENT_SCHEDULE_LIST             , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageEventScheduleList"          , typeof(MainMenuSeqEventScheduleList));
		PageSetupFromName(MAINMENU_SEQ.SEQ_ACHIEVEMENT_LIST                , linkerDraw, linkerOn,  headerDraw, headerOn, refreshOff, DATAPATH_MAINMENU_PAGE + "PageAchievementListAtlasCut"    , typeof(MainMenuSeqAchievementList));
		PageSetupFromName(MAINMENU_SEQ.SEQ_RESULT_SERVER_SEND              , linkerHide, linkerOn,  refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"                , typeof(MainMenuSeqResultServerSend));
		PageSetupFromName(MAINMENU_SEQ.SEQ_RESULT_RETIRE                   , linkerHide, linkerOn,  refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"                , typeof(MainMenuSeqResultRetire));
		PageSetupFromName(MAINMENU_SEQ.SEQ_RESULT_INFO                     , linkerDraw, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageResultInfo"                  , typeof(MainMenuSeqResultInfo));
		PageSetupFromName(MAINMENU_SEQ.SEQ_RESULT_FRIEND                   , linkerDraw, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageResultFriend"                , typeof(MainMenuSeqResultFriend));
		PageSetupFromName(MAINMENU_SEQ.SEQ_RESULT_EVOL                     , linkerHide, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageResultEvol"                  , typeof(MainMenuSeqResultEvol));
		PageSetupFromName(MAINMENU_SEQ.SEQ_RESULT_CALL_COLLABO             , linkerDraw, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageCallCollabo"                 , typeof(MainMenuSeqCallCollabo));
		PageSetupFromName(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR               , linkerDraw, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageWideUseEmpty"                , typeof(MainMenuSeqAchievementClear));
		PageSetupFromName(MAINMENU_SEQ.SEQ_DATE_CHANGE                     , linkerDraw, linkerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageDateChange"                  , typeof(MainMenuSeqDateChange));
		// The top page clears every flag, so m_LinkerState is 0 and both the linker and the header
		// are hidden and inactive when switching to it.
		PageSetupFromName(MAINMENU_SEQ.SEQ_TOP_PAGE                        , linkerHide, linkerOff, headerHide, headerOff, refreshOff, DATAPATH_MAINMENU_PAGE + "PageMenuTop"                   , typeof(MainMenuSeqTopPage));

		// 処理記憶上限の回数分に伴って、変更要求バッファを作成
		for (int Index = 0; Index < DEF_PAGE_MEMORY_MAX; Index++)
		{
			// Slots are allocated once and then reused. AddSwitchRequest overwrites their fields
			// in place, so a request object returned earlier changes when its slot is reused.
			m_SwitchRequest[Index] = new MainMenuSwitchReq();
		}

		// メインメニュー初期表示っぽいもの
		AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, true, false);
	}

	/// <summary>ページのインスタンスを生成する</summary>
	private bool PageInstantiate(MAINMENU_SEQ eMainMenuSeq)
	{
		// The enum value is used directly as the slot index into m_MainMenuPageParam.
		int PageIndex = (int)eMainMenuSeq;

		// Slots whose prefab failed to load during registration stay null, so a switch to them
		// logs an error here and returns false.
		if (m_MainMenuPageParam.Length < PageIndex || m_MainMenuPageParam[PageIndex] == null)
		{
			// ページ不正な指定
			Debug.LogError("Page Instance None! - " + eMainMenuSeq);
			return false;
		}

		// Instantiation happens on demand, once per page. The object is kept and reused on later
		// visits until OnDestroy.
		if (m_MainMenuPageParam[PageIndex].m_GameObject == null)
		{
			// インスタンス
			if (m_MainMenuPageParam[PageIndex].m_OriginGameObject == null)
			{
				// 動的ロードが必要
				m_MainMenuPageParam[PageIndex].m_OriginGameObject = Resources.Load(m_MainMenuPageParam[PageIndex].m_OriginGameObjectPath) as GameObject;
			}
			// m_OriginGameObject caches the Resources.Load result from just above, so the path is
			// loaded only on first use.
			m_MainMenuPageParam[PageIndex].m_GameObject = Object.Instantiate(m_MainMenuPageParam[PageIndex].m_OriginGameObject) as GameObject;

			// 必要な親子関係をつくる
			if (SceneObjReferMainMenu.Instance.m_MainMenuGroupAnchor && SceneObjReferMainMenu.Instance.m_MainMenuStatusBarAnchor)
			{
				// The page is placed under the status bar anchor, but only when both anchors
				// exist. Otherwise it stays at the scene root and an error is logged.
				m_MainMenuPageParam[PageIndex].m_GameObject.transform.parent        = SceneObjReferMainMenu.Instance.m_MainMenuStatusBarAnchor.transform;
				m_MainMenuPageParam[PageIndex].m_GameObject.transform.localPosition = new Vector3(0, 0, 0);
				m_MainMenuPageParam[PageIndex].m_GameObject.transform.localScale    = new Vector3(1, 1, 1);
			}
			else
			{
				Debug.LogError("GroupAnchor Is Null!");
			}
			// The page and its children go to the DRAW_CLIP layer through
			// UnityUtil.SetObjectLayer.
			UnityUtil.SetObjectLayer(m_MainMenuPageParam[PageIndex].m_GameObject, LayerMask.NameToLayer("DRAW_CLIP"));
			UnityUtil.SetObjectEnabledFix(m_MainMenuPageParam[PageIndex].m_GameObject, true);
		}

		// The MainMenuSeq component is added using the registered type's Name. Until it exists,
		// the page takes no part in Update's start check or in the fade loops, because those skip
		// null components.
		if (m_MainMenuPageParam[PageIndex].m_MainMenuSeq == null)
		{
			// ゲームごとの進行処理コンポーネントを準備
			m_MainMenuPageParam[PageIndex].m_MainMenuSeq = m_MainMenuPageParam[PageIndex].m_GameObject.AddComponent(m_MainMenuPageParam[PageIndex].m_OriginComponent.Name) as MainMenuSeq;
		}

		// Returns true once the object and component are in place, even if the component has not
		// yet reported start-ok.
		return true;
	}

	/// <summary>ページ設定</summary>
	private void PageSetup(MAINMENU_SEQ eMainMenuSeq, bool bLinkerDraw, bool bLinkerActive, bool bRefreshResource, GameObject cOriginPage, System.Type cComponentType)
	{
		// Uses header draw on and header active off, matching the short PageSetupFromName
		// overload.
		PageSetup(eMainMenuSeq, bLinkerDraw, bLinkerActive, true, false, bRefreshResource, cOriginPage, cComponentType);
	}
	/// <summary>
	/// Registers a page from an already-loaded prefab rather than a Resources path.
	/// m_OriginGameObjectPath stays empty and PageInstantiate uses cOriginPage directly. A null
	/// prefab leaves the slot untouched.
	/// </summary>
	private void PageSetup(MAINMENU_SEQ eMainMenuSeq, bool bLinkerDraw, bool bLinkerActive, bool bHeaderDraw, bool bHeaderActive, bool bRefreshResource, GameObject cOriginPage, System.Type cComponentType)
	{
		if (cOriginPage == null)
		{
			return ;
		}

		int PageIndex = (int)eMainMenuSeq;
		// A fresh entry replaces any earlier registration for the same index.
		m_MainMenuPageParam[PageIndex] = new MainMenuPageParam();
		m_MainMenuPageParam[PageIndex].m_OriginGameObjectPath = string.Empty;
		m_MainMenuPageParam[PageIndex].m_OriginGameObject     = cOriginPage;
		m_MainMenuPageParam[PageIndex].m_OriginComponent      = cComponentType;
		m_MainMenuPageParam[PageIndex].m_RefreshResource      = bRefreshResource;
		m_MainMenuPageParam[PageIndex].m_GameObject           = null;
		m_MainMenuPageParam[PageIndex].m_MainMenuSeq          = null;
		// m_LinkerState is rebuilt from the flags below. The bits are 0x02 linker draw, 0x04
		// linker active, 0x08 header draw and 0x10 header active, and AddSwitchRequest decodes the
		// same bits.
		m_MainMenuPageParam[PageIndex].m_LinkerState          = 0;
		if (bLinkerActive)
		{
			// リンカー操作　ON が省略値
			m_MainMenuPageParam[PageIndex].m_LinkerState |= 0x04;
		}
		if (bLinkerDraw)
		{
			// リンカー表示　ON が省略値
			m_MainMenuPageParam[PageIndex].m_LinkerState |= 0x02;
		}
		if (bHeaderActive)
		{
			// プレイヤ情報表示操作　OFF が省略値
			m_MainMenuPageParam[PageIndex].m_LinkerState |= 0x10;
		}
		if (bHeaderDraw)
		{
			// プレイヤ情表示　OFF が省略値
			m_MainMenuPageParam[PageIndex].m_LinkerState |= 0x08;
		}
	}

	private void PageSetupFromName(MAINMENU_SEQ eMainMenuSeq, bool bLinkerDraw, bool bLinkerActive, bool bRefreshResource, string strOriginPagePath, System.Type cComponentType)
	{
		PageSetupFromName(eMainMenuSeq, bLinkerDraw, bLinkerActive, true, false, bRefreshResource, strOriginPagePath, cComponentType);
	}
	/// <summary>
	/// Checks at registration time that the prefab exists, but keeps only the path. The loaded
	/// object is discarded and PageInstantiate loads it again on first use. A missing prefab is
	/// logged and leaves the slot null.
	/// </summary>
	private void PageSetupFromName(MAINMENU_SEQ eMainMenuSeq, bool bLinkerDraw, bool bLinkerActive, bool bHeaderDraw, bool bHeaderActive, bool bRefreshResource, string strOriginPagePath, System.Type cComponentType)
	{
		// An empty path skips this check, as it does for SEQ_INIT.
		if (0 <  strOriginPagePath.Length)
		{
			GameObject temp = Resources.Load(strOriginPagePath) as GameObject;
			if (temp == null)
			{
				Debug.LogError("Page Not Found ... " + eMainMenuSeq + " , " + strOriginPagePath);
				return ;
			}
		}

		int PageIndex = (int)eMainMenuSeq;
		// Same layout as PageSetup, except that the prefab reference starts null and the path is
		// stored instead.
		m_MainMenuPageParam[PageIndex] = new MainMenuPageParam();
		m_MainMenuPageParam[PageIndex].m_OriginGameObjectPath = strOriginPagePath;
		m_MainMenuPageParam[PageIndex].m_OriginGameObject     = null;
		m_MainMenuPageParam[PageIndex].m_OriginComponent      = cComponentType;
		m_MainMenuPageParam[PageIndex].m_RefreshResource      = bRefreshResource;
		m_MainMenuPageParam[PageIndex].m_GameObject           = null;
		m_MainMenuPageParam[PageIndex].m_MainMenuSeq          = null;
		// The bit encoding is the same as in PageSetup. For example, SEQ_LOGIN_MONTHLY with
		// linkerDraw, linkerOff and the default header flags gives 0x02|0x08 = 0x0A.
		m_MainMenuPageParam[PageIndex].m_LinkerState          = 0;
		if (bLinkerActive)
		{
			// リンカー操作　ON が省略値
			m_MainMenuPageParam[PageIndex].m_LinkerState |= 0x04;
		}
		if (bLinkerDraw)
		{
			// リンカー表示　ON が省略値
			m_MainMenuPageParam[PageIndex].m_LinkerState |= 0x02;
		}
		if (bHeaderActive)
		{
			// プレイヤ情報表示操作　OFF が省略値
			m_MainMenuPageParam[PageIndex].m_LinkerState |= 0x10;
		}
		if (bHeaderDraw)
		{
			// プレイヤ情表示　OFF が省略値
			m_MainMenuPageParam[PageIndex].m_LinkerState |= 0x08;
		}
	}

	// ライフサイクル:終了処理

	/// <summary>破棄時に呼ばれる</summary>
	protected override void OnDestroy()
	{
		// The base singleton teardown runs first. The fixed layers and every instantiated page are
		// destroyed after it.
		base.OnDestroy();

		Destroy(m_FixLayerLinkerObj);
		Destroy(m_FixLayerPlayerParamObj);
		Destroy(m_FixLayerReviewBtnObj);
		Destroy(m_FixLayerAchievementLinkObj);

		// References to the destroyed objects are cleared.
		m_FixLayerLinkerObj                        = null;
		m_FixLayerLinker                           = null;
		m_FixLayerPlayerParamObj                   = null;
		m_FixLayerPlayerParam                      = null;
		m_FixLayerReviewBtnObj                     = null;
		m_FixLayerReviewBtn                        = null;
		m_FixLayerAchievementLink                  = null;

		// Loops over every slot and skips unregistered ones. Entries stay in the array with their
		// prefab and component type cleared.
		for (int Index = 0; Index < m_MainMenuPageParam.Length; Index++)
		{
			if (m_MainMenuPageParam[Index] == null)
			{
				continue;
			}
			if (m_MainMenuPageParam[Index].m_GameObject != null)
			{
				// Only the instantiated page objects are destroyed. The prefab in
				// m_OriginGameObject is just dereferenced.
				Destroy(m_MainMenuPageParam[Index].m_GameObject);
				m_MainMenuPageParam[Index].m_GameObject = null;
			}
			m_MainMenuPageParam[Index].m_OriginComponent  = null;
			m_MainMenuPageParam[Index].m_OriginGameObject = null;
		}
	}

	// ---------------
	// ルーチン
	// ---------------

	/// <summary>更新</summary>
	public void Update()
	{
		// Nothing runs until other code sets m_MainMenuStartOK to a nonzero value.
		if (m_MainMenuStartOK == 0)
		{
			return;
		}

		// bMakeSure is ANDed over all instantiated pages. Any page that has not yet reported
		// start-ok holds the whole state machine, including a page just created in
		// PageSwitchSeqNewFadeInBefore.
		bool bMakeSure = true;

		// 全ページの開始OKを待つ
		for (int Index = 0; Index < m_MainMenuPageParam.Length; Index++)
		{
			if ((m_MainMenuPageParam[Index] == null) || (m_MainMenuPageParam[Index].m_MainMenuSeq == null))
			{
				continue;
			}
			bMakeSure &= m_MainMenuPageParam[Index].m_MainMenuSeq.m_MainMenuSeqStartOK;
		}
		if (!bMakeSure)
		{
			return;
		}

		// 画面遷移トランジションが終わるまで待つ
		if(CompleteTransition() == false) return;

		// Each state handler returns true when its work is finished. False keeps the same state
		// for the next frame.
		bool isNext = false;

		// フェードアウト・遷移・フェードインの判定
		switch (m_WorkSwitchState)
		{
			// ------------------
			// 許可待ち
			// ------------------
			case SWITCH_STATE_REQUEST_CHK:
				{
					// Only checks that a request is queued. The request is not removed here.
					isNext = PageSwitchSeqRequestChk();
				}
				break;

			// ------------------
			// フェードアウト開始
			// ------------------

			// フェードアウト準備
			case SWITCH_STATE_OLD_FADE_OUT_BEFORE:
				{
					isNext = PageSwitchSeqOldFadeOutBefore();
				}
				break;

			// リンカーフェードアウト開始
			case SWITCH_STATE_OLD_FADE_OUT:
				{
					isNext = PageSwitchSeqOldFadeOut();
				}
				break;

			// リンカーフェードアウト終了
			case SWITCH_STATE_OLD_FADE_OUT_AFTER:
				{
					isNext = PageSwitchSeqOldFadeOutAfter();
				}
				break;

			// ------------------
			// フェードイン開始
			// ------------------

			// 画面操作準備
			case SWITCH_STATE_NEW_FADE_IN_BEFORE:
				{
					isNext = PageSwitchSeqNewFadeInBefore();
				}
				break;

			// 現在画面にフェードイン要求
			case SWITCH_STATE_NEW_FADE_IN:
				{
					isNext = PageSwitchSeqNewFadeIn();
				}
				break;

			// フェードインないの終了処理
			case SWITCH_STATE_NEW_FADE_IN_AFTER:
				{
					isNext = PageSwitchSeqNewFadeInAfter();
				}
				break;
		}

		// 次の状態へ
		if (isNext)
		{
			// m_WorkSwitchTriger is true only on the first frame after a state change. This lets
			// the fade-out and fade-in states run their kickoff once. For example, state 1
			// finishes, so the state becomes 2 with the trigger true. On the next frame state 2
			// kicks off and returns false, so the trigger becomes false and later frames only
			// poll.
			m_WorkSwitchTriger = true;
			switch (m_WorkSwitchState)
			{
				case SWITCH_STATE_REQUEST_CHK:			m_WorkSwitchState = SWITCH_STATE_OLD_FADE_OUT_BEFORE;	break;
				// Starts the OUT transition as state 2 begins. The next Update waits at
				// CompleteTransition until it has finished before the fade-out kickoff runs.
				case SWITCH_STATE_OLD_FADE_OUT_BEFORE:	m_WorkSwitchState = SWITCH_STATE_OLD_FADE_OUT;	TransitionOUT();break;
				case SWITCH_STATE_OLD_FADE_OUT:			m_WorkSwitchState = SWITCH_STATE_OLD_FADE_OUT_AFTER;	break;
				case SWITCH_STATE_OLD_FADE_OUT_AFTER:	m_WorkSwitchState = SWITCH_STATE_NEW_FADE_IN_BEFORE;	break;
				case SWITCH_STATE_NEW_FADE_IN_BEFORE:	m_WorkSwitchState = SWITCH_STATE_NEW_FADE_IN;	break;
				// Starts the IN transition after the new page's fade-in has finished. State 6 is
				// not processed until the transition completes.
				case SWITCH_STATE_NEW_FADE_IN:			m_WorkSwitchState = SWITCH_STATE_NEW_FADE_IN_AFTER;	TransitionIN();break;
				case SWITCH_STATE_NEW_FADE_IN_AFTER:	m_WorkSwitchState = SWITCH_STATE_REQUEST_CHK;	break;
			}
		}
		else
		{
			// Any frame that did not advance the state clears the trigger.
			m_WorkSwitchTriger = false;
		}
	}

	// ------------------
	// 各ステート処理
	// ------------------

	// 画面操作：リクエスト確認

	public bool PageSwitchSeqRequestChk()
	{
		// 処理要求を取得して処理する
		MainMenuSwitchReq cMainMenuSwitchReq = GetSwitchRequest();
		// Peeks at the queue only. The later states read the same request again, and it is removed
		// only in PageSwitchSeqNewFadeIn.
		if (cMainMenuSwitchReq == null)
		{
			return false;
		}

		return true;
	}
	
	// フェードアウト開始前処理

	public bool PageSwitchSeqOldFadeOutBefore()
	{
		bool chk = false;

		// 直前の変更前処理要求
		if (m_WorkSwitchPageNow != MAINMENU_SEQ.SEQ_MAX && m_MainMenuPageParam[(int)m_WorkSwitchPageNow].m_MainMenuSeq != null)
		{
			// PageSwitchEventDisableBefore returns true while the page is still working. On the
			// first switch m_WorkSwitchPageNow is SEQ_MAX, so this step passes at once.
			bool chk2 = m_MainMenuPageParam[(int)m_WorkSwitchPageNow].m_MainMenuSeq.PageSwitchEventDisableBefore();
			if (chk2) chk = true;
		}

		// 動作中ならチョットまつ
		if (chk)
		{
			return false;
		}

		return true;
	}

	// フェードアウト開始
	public bool PageSwitchSeqOldFadeOut()
	{
		// トリガー：フェードアウト開始
		if (m_WorkSwitchTriger)
		{
			// Kickoff frame. Reads the pending request without removing it, then tells every
			// instantiated page to start fading out with the request's fast and back flags, not
			// only the current page.
			MainMenuSwitchReq cMainMenuSwitchReq = GetSwitchRequest();
			if (cMainMenuSwitchReq == null)
			{
				Debug.LogError("Switch Request Error!");
				return false;
			}
			for (int Index = 0; Index < m_MainMenuPageParam.Length; Index++)
			{
				// フェードアウト開始
				if ((m_MainMenuPageParam[Index] == null) || (m_MainMenuPageParam[Index].m_MainMenuSeq == null))
				{
					continue;
				}
				m_MainMenuPageParam[Index].m_MainMenuSeq.PageSwitchTriger(false, cMainMenuSwitchReq.m_SwitchRequstFast, cMainMenuSwitchReq.m_SwitchRequstBack);
			}

			// フェードアウトの設定
			if (!cMainMenuSwitchReq.m_SwitchRequstLinkerDraw)
			{
				// リンカーはフェードアウトさせない
				m_FixLayerLinker.LinkerFadeOut(false);
			}
			// Linker input and header visibility and touch switch to the next page's flags already
			// at fade-out, before the new page exists.
			m_FixLayerLinker.UnderLinkerOnOffRequest(cMainMenuSwitchReq.m_SwitchRequstLinkerActive);
			SetFixLayerPlayerParamDraw(cMainMenuSwitchReq.m_SwitchRequstLinkerHeaderDraw);
			SetFixLayerPlayerParamActive(cMainMenuSwitchReq.m_SwitchRequstLinkerHeaderActive);

			// The current page becomes the previous one, and no page is current until
			// PageSwitchSeqNewFadeIn sets it. A SEQ_SWITCH_PAGE request queued in between
			// therefore gets all linker flags false.
			m_WorkSwitchPagePrev = m_WorkSwitchPageNow;
			m_WorkSwitchPageNow = MAINMENU_SEQ.SEQ_MAX;

			// リザルト画面に戻るボタンを非表示に
			if (m_FixLayerReviewBtn != null)
			{
				m_FixLayerReviewBtn.ReviewBtnFadeOut();
			}

			// クエストクリア演出へ戻るボタンを非表示に
			if (m_FixLayerAchievementLink != null)
			{
				m_FixLayerAchievementLink.AchievementLinkFadeOut();
			}

			// Returns false on the kickoff frame. The following frames, with the trigger cleared,
			// poll for completion.
			return false;
		}

		// Completion needs PageSwitchFinishCheck to be true for every instantiated page.
		bool chk = true;

		for (int Index = 0; Index < m_MainMenuPageParam.Length; Index++)
		{
			if ((m_MainMenuPageParam[Index] == null) || (m_MainMenuPageParam[Index].m_MainMenuSeq == null))
			{
				continue;
			}
			chk &= m_MainMenuPageParam[Index].m_MainMenuSeq.PageSwitchFinishCheck();
		}

		// 動作中ならチョットまつ
		if (!chk)
		{
			return false;
		}

		return true;
	}
	
	// フェードアウト終了後処理

	public bool PageSwitchSeqOldFadeOutAfter()
	{
		// This step is skipped when no page was current before the switch, as on the first switch
		// after Start, because m_WorkSwitchPagePrev is then SEQ_MAX.
		bool chk = false;

		// 直前の変更後処理要求
		if (m_WorkSwitchPagePrev != MAINMENU_SEQ.SEQ_MAX && m_MainMenuPageParam[(int)m_WorkSwitchPagePrev].m_MainMenuSeq != null)
		{
			// Peeks at the request only to tell the previous page where the menu is going. With no
			// request, the target defaults to SEQ_TOP_PAGE.
			MainMenuSwitchReq cMainMenuSwitchReq    = GetSwitchRequest();
			MAINMENU_SEQ      eNextSeqMainMenuSeq   = MAINMENU_SEQ.SEQ_TOP_PAGE;
			if (cMainMenuSwitchReq != null)
			{
				eNextSeqMainMenuSeq = (MAINMENU_SEQ)cMainMenuSwitchReq.m_SwitchRequstNextSeq;
			}
			// Returns true while the previous page is still busy with its post-disable step.
			bool chk2 = m_MainMenuPageParam[(int)m_WorkSwitchPagePrev].m_MainMenuSeq.PageSwitchEventDisableAfter(eNextSeqMainMenuSeq);
			if (chk2)
				chk = true;
		}

		// 動作中ならチョットまつ
		if (chk)
		{
			return false;
		}

		return true;
	}

	// フェードイン開始前処理
	public bool PageSwitchSeqNewFadeInBefore()
	{
		bool chk = false;

		// 変更要求の取得はしない、ページインスタンスの作成だけおこなう
		MainMenuSwitchReq cMainMenuSwitchReq = GetSwitchRequest();

		// Fallback slot used when no request is queued. The error is logged and the code continues
		// with this index.
		int   PageIndex = 16;
		if (cMainMenuSwitchReq != null)
		{
			// 次のページは、変更要求から入手
			PageIndex  = cMainMenuSwitchReq.m_SwitchRequstNextSeq;
		}
		else
		{
			Debug.LogError("Switch Page Request Error!");
		}

		// On the first pass this creates the page and returns false. The component must then
		// report start-ok before the page is asked to prepare.
		if (m_MainMenuPageParam[PageIndex].m_GameObject == null)
		{
			// ゲームオブジェクトが設定されていないので、インスタンスを作る
			PageInstantiate((MAINMENU_SEQ)PageIndex);
			return false;
		}
		// Waits while the new component has not reported start-ok. Update's global start check
		// also holds the machine meanwhile.
		if (m_MainMenuPageParam[PageIndex].m_MainMenuSeq != null && !m_MainMenuPageParam[PageIndex].m_MainMenuSeq.m_MainMenuSeqStartOK)
		{
			// 起動完了待ち
			return false;
		}

		// 次画面の変更前処理要求
		if (m_MainMenuPageParam[PageIndex].m_MainMenuSeq != null)
		{
			// PageSwitchEventEnableBefore returns true while the new page is still preparing.
			bool chk2 = m_MainMenuPageParam[PageIndex].m_MainMenuSeq.PageSwitchEventEnableBefore();
			if (chk2) chk = true;
		}

		// 動作中ならチョットまつ
		if (chk)
		{
			return false;
		}

		return true;
	}

	// フェードイン開始
	public bool PageSwitchSeqNewFadeIn()
	{
		// トリガー：フェードイン
		if (m_WorkSwitchTriger)
		{
			// Kickoff frame. This is the only place a request leaves the queue, by advancing
			// m_SwitchRequestAccess. Its fields stay readable because the slot is not rewritten
			// until AddSwitchRequest wraps round to it.
			MainMenuSwitchReq cMainMenuSwitchReq = ErsSwitchRequest();

			// Same fallback index as in PageSwitchSeqNewFadeInBefore, used only when no request is
			// queued.
			int   PageIndex = 16;
			if (cMainMenuSwitchReq != null)
			{
				// 次のページは、変更要求から入手
				PageIndex  = cMainMenuSwitchReq.m_SwitchRequstNextSeq;
			}
			else
			{
				Debug.LogError("Switch Page Request Error!");
			}

			// フェードイン開始
			m_MainMenuPageParam[PageIndex].m_MainMenuSeq.PageSwitchTriger(true, cMainMenuSwitchReq.m_SwitchRequstFast, cMainMenuSwitchReq.m_SwitchRequstBack);

			// リソース都合上、リソースの再更新処理のフラグが立っていたら処理する
			if (m_MainMenuPageParam[PageIndex].m_RefreshResource)
			{
				// Runs only for pages registered with refreshOn.
				UnityUtil.ResourceRefresh();
			}

			// リンカーの切り替え処理をする
			if (m_FixLayerLinker != null)
			{
				// The footer linker is told the target page so it can update its child menu state.
				m_FixLayerLinker.ChangeFooterChildMenuInfo((MAINMENU_SEQ)cMainMenuSwitchReq.m_SwitchRequstNextSeq);
			}

			// リンカーの操作を行う
			if (cMainMenuSwitchReq.m_SwitchRequstLinkerDraw)
			{
				// The linker fades in only when the target page draws it. Header touch is not set
				// here, because it was already set at fade-out.
				m_FixLayerLinker.LinkerFadeIn();
			}
			m_FixLayerLinker.UnderLinkerOnOffRequest(cMainMenuSwitchReq.m_SwitchRequstLinkerActive);

			// プレイヤ情報表示操作
			SetFixLayerPlayerParamDraw(cMainMenuSwitchReq.m_SwitchRequstLinkerHeaderDraw);

			// 現在画面のIDを記憶
			m_WorkSwitchPageNow = (MAINMENU_SEQ)PageIndex;
		}

		// Only the new page was triggered to fade in, but completion is still polled across every
		// instantiated page.
		bool chk = true;

		for (int Index = 0; Index < m_MainMenuPageParam.Length; Index++)
		{
			// フェードイン終了確認
			if ((m_MainMenuPageParam[Index] == null) || (m_MainMenuPageParam[Index].m_MainMenuSeq == null))
			{
				continue;
			}
			bool chk2 = m_MainMenuPageParam[Index].m_MainMenuSeq.PageSwitchFinishCheck();
			// chk2 is computed before the &&, so every page's PageSwitchFinishCheck is called on
			// every frame even after one reports unfinished.
			chk = chk && chk2;
		}

		// 動作中ならチョットまつ
		if (!chk)
		{
			return false;
		}

		return true;
	}

	// フェードイン終了後処理

	public bool PageSwitchSeqNewFadeInAfter()
	{
		bool chk = false;

		// 直前の変更後処理要求
		if (m_WorkSwitchPageNow != MAINMENU_SEQ.SEQ_MAX && m_MainMenuPageParam[(int)m_WorkSwitchPageNow].m_MainMenuSeq != null)
		{
			// The page now shown runs its post-enable step. True means busy, so the machine stays
			// in state 6 until it returns false.
			bool chk2 = m_MainMenuPageParam[(int)m_WorkSwitchPageNow].m_MainMenuSeq.PageSwitchEventEnableAfter();
			if (chk2) chk = true;
		}

		// 動作中ならチョットまつ
		if (chk)
		{
			return false;
		}

		return true;
	}




	// 日付変更時の遷移先差し替え
	public MAINMENU_SEQ getReplaceNextPage(MAINMENU_SEQ eNextPage)
	{
		// Returns eNextPage unchanged unless three conditions hold: the calendar day of
		// MainMenuParam.m_TimeEnterMenu differs from TimeManager's current time, the target is one
		// of the nine pages listed below, and m_DialogDateChange is still set. In that case the
		// flag is cleared and, once all tutorials are finished, SEQ_DATE_CHANGE is returned
		// instead.
		MAINMENU_SEQ reNextPage = eNextPage;

		try
		{
			// Year, month and day are compared separately, so any change of calendar day counts,
			// not 24 hours elapsed.
			if (Singleton<TimeManager>.Instance != null)
			{
				// 日付変更チェック追加
				if (MainMenuParam.m_TimeEnterMenu.Year != Singleton<TimeManager>.Instance.m_TimeNow.Year ||
					MainMenuParam.m_TimeEnterMenu.Month != Singleton<TimeManager>.Instance.m_TimeNow.Month ||
					MainMenuParam.m_TimeEnterMenu.Day != Singleton<TimeManager>.Instance.m_TimeNow.Day)
				{
					if (eNextPage == MAINMENU_SEQ.SEQ_QUEST_SELECT ||
						eNextPage == MAINMENU_SEQ.SEQ_FRIEND_LIST ||
						eNextPage == MAINMENU_SEQ.SEQ_GACHA_TAB1 ||
						eNextPage == MAINMENU_SEQ.SEQ_GACHA_TAB2 ||
						eNextPage == MAINMENU_SEQ.SEQ_GACHA_TAB3 ||
						eNextPage == MAINMENU_SEQ.SEQ_SHOP_ROOT ||
						eNextPage == MAINMENU_SEQ.SEQ_OTHERS_INFO ||
						eNextPage == MAINMENU_SEQ.SEQ_PARTY_FORM2 ||
						eNextPage == MAINMENU_SEQ.SEQ_FRIEND_INFO
						)
					{
						// 日付が変わっていたら、日付変更
						if (MainMenuParam.m_DialogDateChange == true)
						{
							// The flag is cleared even when the tutorial check fails, so the
							// date-change page is offered at most once per setting of the flag.
							// For example, the first request to SEQ_SHOP_ROOT after the day
							// changes becomes SEQ_DATE_CHANGE, and the next one goes to
							// SEQ_SHOP_ROOT.
							if (Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
							{
								reNextPage = MAINMENU_SEQ.SEQ_DATE_CHANGE;
							}
							MainMenuParam.m_DialogDateChange = false;
						}
					}
				}
			}
		}
		catch (System.Exception e)
		{
			// Any exception is logged and the original target is kept.
			Debug.LogError(e.Message);
		}

		return reNextPage;
	}



	// 変更要求記憶スタック
	public bool AddSwitchRequest(MAINMENU_SEQ eNextPage, bool bFast = false, bool bBack = false)
	{
		// 入力側が受付側よりも多い値になったら、上限オーバー
		if ((m_SwitchRequestInput - m_SwitchRequestAccess) >= DEF_PAGE_MEMORY_MAX)
		{
			return false ;
		}
		// Targets at or beyond 113, the length of m_MainMenuPageParam, are rejected before any
		// slot is written.
		if (113 <= (int)eNextPage)
		{
			return false;
		}
		// The date-change replacement happens when the request is queued, so the request and its
		// linker flags refer to the replacement page.
		int   nNextPage = (int)getReplaceNextPage(eNextPage);

		m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstNextSeq    = nNextPage;
		// Each request gets the next value of a running counter.
		m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstUniqueID   = m_SwitchRequestUniqueID++;
		m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstFast       = bFast;
		m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstBack       = bBack;
		// Flags are decoded from the target's m_LinkerState. For example, SEQ_TOP_PAGE with 0
		// gives all four false, and SEQ_QUEST_SELECT with 0x1E gives all four true.
		m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstLinkerDraw = (0 != (m_MainMenuPageParam[nNextPage].m_LinkerState & 0x02));
		m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstLinkerActive = (0 != (m_MainMenuPageParam[nNextPage].m_LinkerState & 0x04));
		m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstLinkerHeaderDraw = (0 != (m_MainMenuPageParam[nNextPage].m_LinkerState & 0x08));
		m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstLinkerHeaderActive = (0 != (m_MainMenuPageParam[nNextPage].m_LinkerState & 0x10));

		// ページの切り替え時の条件分岐
		if (eNextPage == MAINMENU_SEQ.SEQ_SWITCH_PAGE)
		{
			// SEQ_SWITCH_PAGE copies the current page's flags so the fixed layers stay as they
			// are. With no current page, as for the request queued by Start, all four flags are
			// false.
			if (m_WorkSwitchPageNow != MAINMENU_SEQ.SEQ_MAX)
			{
				// 旧状態を維持
				m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstLinkerDraw = (0 != (m_MainMenuPageParam[(int)m_WorkSwitchPageNow].m_LinkerState & 0x02));
				m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstLinkerActive = (0 != (m_MainMenuPageParam[(int)m_WorkSwitchPageNow].m_LinkerState & 0x04));
				m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstLinkerHeaderDraw = (0 != (m_MainMenuPageParam[(int)m_WorkSwitchPageNow].m_LinkerState & 0x08));
				m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstLinkerHeaderActive = (0 != (m_MainMenuPageParam[(int)m_WorkSwitchPageNow].m_LinkerState & 0x10));
			}
			else
			{
				// 何も表示しない
				m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstLinkerDraw = false;
				m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstLinkerActive = false;
				m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstLinkerHeaderDraw = false;
				m_SwitchRequest[m_SwitchRequestInput].m_SwitchRequstLinkerHeaderActive = false;
			}
		}

		// The write index advances modulo DEF_PAGE_MEMORY_MAX, so slot 9 is followed by slot 0.
		m_SwitchRequestInput = (m_SwitchRequestInput + 1) % DEF_PAGE_MEMORY_MAX;

		return true ;
	}

	/// <summary>現在要求を取得：入力が受付より後</summary>
	public MainMenuSwitchReq GetSwitchRequest()
	{
		// Equal indices mean the queue is empty. Otherwise the oldest request is returned without
		// being removed.
		if (m_SwitchRequestInput == m_SwitchRequestAccess)
		{
			// 入っていない
			return null ;
		}

		return m_SwitchRequest[m_SwitchRequestAccess] ;
	}

	/// <summary>要求を取得して、受付をすすめる：受付が入力より後</summary>
	public MainMenuSwitchReq ErsSwitchRequest()
	{
		if (m_SwitchRequestInput == m_SwitchRequestAccess)
		{
			// 入っていない
			return null ;
		}

		// Returns the oldest request and advances the read index modulo DEF_PAGE_MEMORY_MAX. The
		// returned object is still the buffer slot itself.
		int   nIndex = m_SwitchRequestAccess ;
		m_SwitchRequestAccess = (m_SwitchRequestAccess + 1) % DEF_PAGE_MEMORY_MAX ;

		return m_SwitchRequest[nIndex] ;
	}

	/// <summary>メインメニュー操作契機のチェック用</summary>
	public bool CheckMenuControlNG()
	{
		// 動作中チェック
		if ((SceneManager.Instance != null) && (SceneManager.Instance.isLoadingScene))
		{
			// ローディング動作中：使用NG
			return true;
		}
		// The method returns true when the menu must not start another action. That covers a scene
		// loading, a switch under way in any state other than SWITCH_STATE_REQUEST_CHK, or a
		// request still queued.
		if (m_WorkSwitchState != SWITCH_STATE_REQUEST_CHK)
		{
			// 画面遷移動作中：使用NG
			return true;
		}
		if (GetSwitchRequest() != null)
		{
			// 予約要求が入っていたので、使用NG
			return true;
		}
		return false;
	}

	/// <summary>現在読み込んでいる画面が表示されているかどうか</summary>
	public bool CheckPageActive(MAINMENU_SEQ ePageID)
	{
		// Reads the page instance for this slot. For a page never instantiated, a null
		// m_GameObject is passed to UnityUtil.ChkObjectEnabled.
		return UnityUtil.ChkObjectEnabled(m_MainMenuPageParam[(int)ePageID].m_GameObject);
	}

	/// <summary>ページスイッチ ガチャ画面</summary>
	public void PageSwitchGachaRoot()
	{
		if (m_FixLayerLinker != null)
		{
			// Delegates to the linker. Does nothing if Start created no linker.
			m_FixLayerLinker.PageSwitchGachaMenu();
		}
	}

	public void UpdatePlayerParam()
	{
		// Refreshes the scroll message and captions on the MainMenuFixPlayerParam component
		// created in Start.
		m_FixLayerPlayerParam.UpdateScrollMessage();
		m_FixLayerPlayerParam.UpdateCaption();
		m_FixLayerPlayerParam.UpdateCaptionUnitCutin();
	}

	/// <summary>フッター表示フラグの更新を強制的に行わせる</summary>
	/// <param name="eChangeMenuInfo">対象ヘッダー画面</param>
	public void ChangeFooterChildMenuForce(MAINMENU_SEQ eChangeMenuInfo)
	{
		if (m_FixLayerLinker != null)
		{
			// Pushes the given page to the footer linker outside of a switch, as
			// PageSwitchSeqNewFadeIn does during one.
			m_FixLayerLinker.ChangeFooterChildMenuInfo(eChangeMenuInfo);
		}
	}

	/// <summary>指定したフッター画面での強制情報更新</summary>
	public void ForceUpdateFooterChildMenuInfo(FOOTER_MENU_TYPE eType)
	{
		if (m_FixLayerLinker != null)
		{
			// Only the quest, friend and unit footers have a refresh. Any other type does nothing.
			switch (eType)
			{
			case FOOTER_MENU_TYPE.FOOTER_MENU_QUEST:
				m_FixLayerLinker.UpdateQuestChildMenuInfo();
				break;
			case FOOTER_MENU_TYPE.FOOTER_MENU_FRIEND:
				m_FixLayerLinker.UpdateFriendChildMenuInfo();
				break;
			case FOOTER_MENU_TYPE.FOOTER_MENU_UNITS:
				m_FixLayerLinker.UpdateUnitChildMenuInfo();
				break;
			}
		}
	}

	/// <summary>トランジション：表示</summary>
	public void TransitionIN()
	{
		// Without a transition object, TransitionIN and TransitionOUT do nothing.
		if (m_Transition == null) return;

		m_Transition.Transition(MainMenuTransition.MODE.IN);
	}

	/// <summary>トランジション：非表示</summary>
	public void TransitionOUT()
	{
		if (m_Transition == null) return;

		m_Transition.Transition(MainMenuTransition.MODE.OUT);
	}

	/// <summary>トランジション：表示・非表示同時に終わっていたらtrueを返す</summary>
	public bool CompleteTransition()
	{
		// Returning false when no transition exists keeps Update waiting at this check on every
		// frame.
		if (m_Transition == null) return false;

		// completeTransition is read from MainMenuTransition and gates every frame of the state
		// machine.
		return m_Transition.completeTransition;
	}
}
