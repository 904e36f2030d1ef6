/*
 * Holds, in static fields, the values that main menu screens and dialogs pass to one another. One
 * screen writes a field and a later screen reads it; nothing here checks who wrote it or in which
 * order. Fields are grouped by screen. ParamReset puts most of them back to the value their
 * initializer gives, so a fresh start and a reset look the same. A few fields are left out of the
 * reset and carry over. SortCategory gives int names to MAINMENU_SORT_SEQ members.
 */
using System;

/// <summary>
/// MainMenu内の各画面間通信で一時的に使用するパラメータ
/// </summary>
public static class MainMenuParam
{
	/// <summary>
	/// No unit master id: ids start at 1, so 0 marks an empty slot.
	/// </summary>
	public const uint INVALID_MASTER_UNIT_ID = 0;

	/// <summary>
	/// Unit sort dialog entries (0 to 9); the filter entry is 99.
	/// </summary>
	public const int SORT_TYPE_ELEMENT	= 0;
	public const int SORT_TYPE_KIND		= 1;
	public const int SORT_TYPE_ATK		= 2;
	public const int SORT_TYPE_HP		= 3;
	public const int SORT_TYPE_PLUS		= 4;
	public const int SORT_TYPE_ID		= 5;
	public const int SORT_TYPE_GET		= 6;
	public const int SORT_TYPE_FAVORITE	= 7;
	public const int SORT_TYPE_LEVEL	= 8;
	public const int SORT_TYPE_RARE		= 9;
	/// <summary>
	/// The filter entry is 99, far above the 0 to 9 sort keys, so a test for the range 0 to 9
	/// treats the filter as outside it.
	/// </summary>
	public const int SORT_TYPE_FILTER	= 99;

	/// <summary>
	/// m_SortTypeCommon values: the sort keys in MAINMENU_SORT_SEQ order.
	/// </summary>
	public static class SortCategory
	{
		/// <summary>
		/// Each value is the enum member cast to int as a compile-time constant, so reordering or
		/// renumbering MAINMENU_SORT_SEQ shifts these numbers too. Some names differ from the enum:
		/// Pow is SEQ_SORT_TYPE_ATTACK, StateChange is SEQ_SORT_TYPE_WAIT_HIM and CategoryResult is
		/// SEQ_SORT_TYPE_WAIT_ME.
		/// </summary>
		public const int Filter			= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER;
		public const int Pow			= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ATTACK;
		public const int Favorite		= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FAVORITE;
		public const int Cost			= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_COST;
		public const int HP				= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_HP;
		public const int Element		= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ELEMENT;
		public const int ID				= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ID;
		public const int GetTime		= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_GET;
		public const int Kind			= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_KIND;
		public const int Plus			= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_PLUS;
		public const int Default		= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_DEFAULT;
		public const int Login			= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LOGIN_TIME;
		public const int Rank			= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RANK;
		public const int StateChange	= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_WAIT_HIM;
		public const int CategoryResult	= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_WAIT_ME;
		public const int Level			= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LEVEL;
		public const int Rare			= (int)MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RARE;
	}

	// 共通
	public static bool						m_IsDialog;
	/// <summary>
	/// ParamReset does not touch this field, so it keeps the time written on an earlier menu entry
	/// until code writes it again. Before the first write it holds DateTime's default value.
	/// </summary>
	public static DateTime					m_TimeEnterMenu;
	public static bool						m_DialogDateChange;
	public static bool						m_ReqestSort;
	public static int						m_SortTypeCommon;
	/// <summary>
	/// Both element filters start at -1, and ParamReset restores -1 rather than 0, so -1 and
	/// element 0 are distinct values here.
	/// </summary>
	public static int						m_FilterSelectElement			= -1;
	public static int						m_FilterSelectElementFriend		= -1;
	/// <summary>
	/// These filter arrays start as null and ParamReset sets them back to null, so readers meet
	/// null both before a dialog fills them and after each reset.
	/// </summary>
	public static int[]						m_DialogFilterSelectElement;
	public static int[]						m_DialogFilterSelectKind;
	public static int[]						m_DialogFilterSelectKindSub;
	public static int						m_DialogFilterSelectPriority;
	public static MAINMENU_SORT_SEQ[]		m_DialogSelectSortType;
	public static MAINMENU_SORT_SEQ			m_DialogNowSortType;
	public static int						m_DialogEnterSortType;
	public static string					m_DialogWebViewURL;
	public static string					m_DialogWebViewBackKey;
	public static string					m_DialogEnemyAbilityTitleText;
	public static string					m_DialogEnemyAbilityContentText;
	public static string					m_DialogQuestLimitText;
	public static bool						m_StaminaRecoveryExec;
	public static MasterDataBeginnerBoost	m_BeginnerBoost;

	// ユニット詳細
	public static MAINMENU_SEQ				m_CharaDetailBack;
	public static uint						m_CharaDetailCharaID;
	/// <summary>
	/// The detail level starts at 1, and ParamReset puts 1 back, while the other detail values go
	/// to 0.
	/// </summary>
	public static uint						m_CharaDetailCharaLevel			= 1;
	public static uint						m_CharaDetailCharaExp;
	public static uint						m_CharaDetailCharaLBSkillLV;
	public static uint						m_CharaDetailCharaAddPow;
	public static uint						m_CharaDetailCharaAddHP;
	public static uint						m_CharaDetailCharaLinkID;
	public static uint						m_CharaDetailCharaLinkLv;
	public static uint						m_CharaDetailCharaLinkAddPow;
	public static uint						m_CharaDetailCharaLinkAddHP;
	public static uint						m_CharaDetailCharaLinkPoint;
	public static uint						m_CharaDetailCharaLinkTYPE;

	// ユニット選択ダイアログ
	public static ServerDataDefine.PacketStructUnit		m_DialogSelectUnit;
	public static bool						m_DialogSelectUnitOK;
	public static bool						m_DialogSelectUnitFavorite;
	public static bool						m_DialogSelectUnitCostOver;
	public static MAINMENU_SEQ				m_DialogSelectUnitBack;
	public static ServerDataDefine.PacketStructUnit		m_DialogSelectUnitArea;
	public static bool						m_DialogSelectUnitAreaOK;
	public static bool						m_DialogSelectUnitAreaFavorite;
	/// <summary>
	/// The area slot number is -1, not 0, before anything is chosen and again after each reset.
	/// </summary>
	public static int						m_DialogSelectUnitAreaNum		= -1;
	public static MAINMENU_SEQ				m_DialogSelectUnitAreaBack;

	// 強化合成
	public static ServerDataDefine.PacketStructUnit		m_DialogBlendBuildBase;
	public static bool						m_DialogBlendBuildBaseOK;
	public static ServerDataDefine.PacketStructFriend	m_DialogBlendBuildFriend;
	public static bool						m_DialogBlendBuildFriendOK;
	public static uint						m_BlendBuildEventFP;
	public static uint						m_BlendBuildEventSLV;
	public static long						m_BlendBuildUpBaseUnitId;
	public static uint						m_BlendBuildUpType;
	public static ServerDataDefine.PacketStructUnit		m_BlendBuildUpUnitPrev;
	public static ServerDataDefine.PacketStructUnit		m_BlendBuildUpUnitAfter;
	/// <summary>
	/// This list is created once here. ParamReset empties it with Release instead of assigning a
	/// new list, so this class never sets the field to null. The same holds for m_LinkParts, and
	/// for m_UnitSaleList, which is emptied with Clear.
	/// </summary>
	public static TemplateList<ServerDataDefine.PacketStructUnit>	m_BlendBuildUpParts = new TemplateList<ServerDataDefine.PacketStructUnit>();
	public static ServerDataDefine.PacketStructFriend	m_BlendBuildUpFriend;
	public static uint						m_BlendBuildUpPrevFP;
	public static uint						m_BlendBuildUpPrevGetFP;

	// 進化合成
	public static MasterDataParamCharaEvol	m_EvolMasterData;
	public static uint						m_EvolPrice;
	public static uint						m_EvolEventFP;
	/// <summary>
	/// ParamReset leaves this base unit alone but clears the evolution price, event FP, parts and
	/// helper. After a reset the base can still hold a unit while m_EvolQuestUnitParts is null.
	/// </summary>
	public static ServerDataDefine.PacketStructUnit		m_EvolQuestUnitBase;
	public static ServerDataDefine.PacketStructUnit[]	m_EvolQuestUnitParts;
	public static ServerDataDefine.PacketStructFriend	m_EvolQuestUnitHelper;
	/// <summary>
	/// Each amend value starts at 100, and ParamReset puts 100 back, both here and in the
	/// quest-select group below. A new amend field needs the same value in both places, or a fresh
	/// start and a reset would differ.
	/// </summary>
	public static int						m_EvolQuestSelectAreaAmendStamina	= 100;
	public static int						m_EvolQuestSelectAreaAmendEXP		= 100;
	public static int						m_EvolQuestSelectAreaAmendCoin		= 100;
	public static int						m_EvolQuestSelectAreaAmendDrop		= 100;
	public static int						m_EvolQuestSelectAreaAmendTicket	= 100;

	// リンク
	public static ServerDataDefine.PacketStructUnit		m_DialogLinkBase;
	public static bool						m_DialogLinkBaseOK;
	public static ServerDataDefine.PacketStructUnit		m_DialogLinkUnit;
	public static bool						m_DialogLinkUnitOK;
	public static ServerDataDefine.PacketStructUnit		m_LinkUnit;
	public static TemplateList<ServerDataDefine.PacketStructUnit>	m_LinkParts = new TemplateList<ServerDataDefine.PacketStructUnit>();
	public static ServerDataDefine.PacketStructUnit		m_LinkBaseBefore;
	public static ServerDataDefine.PacketStructUnit		m_LinkBaseAfter;

	// 売却
	public static TemplateList<long>		m_UnitSaleList = new TemplateList<long>();
	public static uint						m_UnitSalePrice;

	// フレンド
	public static ServerDataDefine.PacketStructFriend	m_DialogFriendRequest;
	public static ServerDataDefine.PacketStructFriend	m_DialogFriendRequestCancel;
	public static ServerDataDefine.PacketStructFriend	m_DialogFriendConsent;
	public static ServerDataDefine.PacketStructFriend	m_DialogFriendFavorite;
	public static bool						m_DialogFriendFavoriteTriger;
	public static bool						m_DialogFriendFavoriteRelease;

	// クエスト
	public static uint[]					m_QuestAreaCateType = new uint[1] { 1u };	// 未選択はストーリー
	/// <summary>
	/// ParamReset leaves this field and m_QuestAreaCateType above untouched, so both outlast a
	/// reset. Before any write, this page field holds the enum's zero value and the category type
	/// array holds the single entry 1.
	/// </summary>
	public static MAINMENU_SEQ				m_QuestBeforePage;
	public static uint						m_QuestSelectAreaCateID;
	public static uint						m_QuestSelectAreaID;
	public static uint						m_QuestSelectMissionID;
	/// <summary>
	/// ParamReset never writes the four ...Save fields, so a stored quest selection survives it.
	/// ParamReset does set m_QuestSaveSelectFlg to false, so after a reset the saved ids can hold
	/// values while the flag beside them reads false.
	/// </summary>
	public static uint[]					m_QuestSelectAreaCateTypeSave;
	public static uint						m_QuestSelectAreaCateIDSave;
	public static uint						m_QuestSelectAreaIDSave;
	public static uint						m_QuestSelectQuestIDSave;
	public static bool						m_QuestSaveSelectFlg;
	public static uint						m_QuestAreaDirectSerectQuestId;
	public static uint						m_QuestAreaInsideMissionTotal;
	public static uint						m_QuestAreaInsideMissionSelect;
	public static TemplateList<MasterDataAreaAmend>	m_QuestAreaAmendList;
	public static int						m_QuestSelectAreaAmendStamina		= 100;
	public static int						m_QuestSelectAreaAmendEXP			= 100;
	public static int						m_QuestSelectAreaAmendCoin			= 100;
	public static int						m_QuestSelectAreaAmendDrop			= 100;
	public static int						m_QuestSelectAreaAmendTicket		= 100;
	public static int						m_QuestSelectAreaAmendGuerrillaBoss	= 100;
	public static int						m_QuestSelectAreaAmendLinkPoint		= 100;
	public static uint						m_QuestStamina;
	public static int						m_QuestNeedTicketNum;
	public static uint						m_QuestAddMoney;
	public static uint						m_QuestEventFP;
	public static ServerDataDefine.PacketStructFriend	m_QuestHelper;
	public static ServerDataDefine.PacketStructFriend	m_DialogQuestFriend;
	public static bool						m_DialogQuestFriendOK;

	// リザルト
	public static uint						m_ResultQuestID;
	public static uint						m_RetireQuestID;
	public static uint						m_ResultExp;
	public static uint						m_ResultMoney;
	public static uint						m_ResultTicket;
	public static uint						m_ResultStone;
	public static long[]					m_ResultUnit;
	public static long						m_ResultClearUnit;
	public static uint						m_ResultPrevExp;
	public static uint						m_ResultPrevRank;
	public static byte[]					m_ResultPrevUnitGetFlag;
	public static ServerDataDefine.PacketStructFriend	m_ResultPrevFriend;

	// ガチャ
	public static MAINMENU_SEQ				m_GachaTabSeq					= MAINMENU_SEQ.SEQ_GACHA_TAB1;
	public static MasterDataGacha[]			m_GachaListItem;
	/// <summary>
	/// The gacha window type starts at -1, and ParamReset puts -1 back. m_GachaTabSeq above starts
	/// at SEQ_GACHA_TAB1, and ParamReset sets that same member.
	/// </summary>
	public static int						m_GachaWindowType				= -1;
	public static uint						m_GachaID;
	public static uint						m_GachaDirectSelectGachaID;
	public static bool						m_GachaPlayed;
	public static long[]					m_GachaUnitUniqueID;
	public static uint[]					m_GachaBlankUnitID;
	public static byte[]					m_GachaPrevUnitGetFlag;

	// ログイン
	public static ServerDataDefine.PacketStructLoginBonus[]	m_LoginBonus;
	public static uint						m_LoginChain;
	public static uint						m_LoginTotal;
	public static uint						m_LoginFriendHelpCt;
	public static uint						m_LoginFriendPointGet;
	public static uint						m_LoginFriendPointNow;
	public static int						m_LoginLastDate;
	public static int						m_LoginLastIdx;
	public static int						m_LoginPresentDialogCount;
	public static int						m_LunchTimeStart;
	public static int						m_LunchTimeEnd;

	// プレゼント・ショップ
	public static ServerDataDefine.PacketStructPresent	m_PresentOpen;
	public static StoreProduct				m_ShopBuyProduct;

	// データ引継ぎ
	public static string					m_TransferSnsID;
	public static uint						m_TransferCheckPacketUniqueID;
	public static uint						m_TransferSetPacketUniqueID;
	public static uint						m_TransferGetSnsIDPacketUniqueID;

	// イベント
	public static bool						m_EventScheduleListOpenPageOn;

	// アチーブメント
	public static MAINMENU_SEQ				m_AchievementClear_NextPage;
	public static uint						m_AchievementClear_FixID;
	public static bool						m_AchievementClear_AnswerOpen;
	public static bool						m_AchievementClear_AnswerWait;
	public static uint						m_AchievementDetail_FixID;
	public static bool						m_AchievementDetail_AnswerOpen;
	public static bool						m_AchievementDetail_AnswerWait;
	public static uint						m_AchievementList_Category;
	public static uint						m_AchievementList_Category_Bf;
	public static bool						m_AchievementListGet;
	public static int						m_AchievementListAllBase;
	public static int						m_AchievementListAllEvent;
	public static int						m_AchievementListClearBase;
	public static int						m_AchievementListClearEvent;
	public static int						m_AchievementListCurrentSave;
	public static bool						m_AchievementReturnFlg;
	public static float						m_AchievementScrollPosXSave;
	public static TemplateList<MasterDataAchievementConverted>[][]	m_AchievementMasterPageListBase;
	public static TemplateList<MasterDataAchievementConverted>[][]	m_AchievementMasterPageListEvent;

	/// <summary>
	/// パラメータリセット
	/// メニューに入る時と出る時に呼ばれるので、クエストをまたいで使うもの（メニューに入った時刻、クエスト選択の保存、進化クエストのベース）は残す
	/// </summary>
	public static void ParamReset()
	{
		// The values written here match the initializers above: -1 for the filters, the unit area
		// number and the gacha window type, 1 for the detail level, and 100 for the amend values.
		// Fields with no initializer go to null, 0 or false. The exceptions are the MAINMENU_SEQ
		// and MAINMENU_SORT_SEQ fields, which are set to SEQ_INIT. A new field needs its reset
		// line here with the same value as its initializer.
		m_IsDialog						= false;
		m_DialogDateChange				= false;
		m_ReqestSort					= false;
		m_SortTypeCommon				= 0;
		m_FilterSelectElement			= -1;
		m_FilterSelectElementFriend		= -1;
		m_DialogFilterSelectElement		= null;
		m_DialogFilterSelectKind		= null;
		m_DialogFilterSelectKindSub		= null;
		m_DialogFilterSelectPriority	= 0;
		m_DialogSelectSortType			= null;
		m_DialogNowSortType				= MAINMENU_SORT_SEQ.SEQ_INIT;
		m_DialogEnterSortType			= 0;
		m_DialogWebViewURL				= null;
		m_DialogWebViewBackKey			= null;
		m_DialogEnemyAbilityTitleText	= null;
		m_DialogEnemyAbilityContentText	= null;
		m_DialogQuestLimitText			= null;
		m_StaminaRecoveryExec			= false;
		m_BeginnerBoost					= null;

		// The return-page fields in this method, for unit detail, unit select, area select and
		// achievement next page, all go to SEQ_INIT.
		m_CharaDetailBack				= MAINMENU_SEQ.SEQ_INIT;
		m_CharaDetailCharaID			= 0;
		m_CharaDetailCharaLevel			= 1;
		m_CharaDetailCharaExp			= 0;
		m_CharaDetailCharaLBSkillLV		= 0;
		m_CharaDetailCharaAddPow		= 0;
		m_CharaDetailCharaAddHP			= 0;
		m_CharaDetailCharaLinkID		= 0;
		m_CharaDetailCharaLinkLv		= 0;
		m_CharaDetailCharaLinkAddPow	= 0;
		m_CharaDetailCharaLinkAddHP		= 0;
		m_CharaDetailCharaLinkPoint		= 0;
		m_CharaDetailCharaLinkTYPE		= 0;

		m_DialogSelectUnit				= null;
		m_DialogSelectUnitOK			= false;
		m_DialogSelectUnitFavorite		= false;
		m_DialogSelectUnitCostOver		= false;
		m_DialogSelectUnitBack			= MAINMENU_SEQ.SEQ_INIT;
		m_DialogSelectUnitArea			= null;
		m_DialogSelectUnitAreaOK		= false;
		m_DialogSelectUnitAreaFavorite	= false;
		m_DialogSelectUnitAreaNum		= -1;
		m_DialogSelectUnitAreaBack		= MAINMENU_SEQ.SEQ_INIT;

		m_DialogBlendBuildBase			= null;
		m_DialogBlendBuildBaseOK		= false;
		m_DialogBlendBuildFriend		= null;
		m_DialogBlendBuildFriendOK		= false;
		m_BlendBuildEventFP				= 0;
		m_BlendBuildEventSLV			= 0;
		m_BlendBuildUpBaseUnitId		= 0;
		m_BlendBuildUpType				= 0;
		m_BlendBuildUpUnitPrev			= null;
		m_BlendBuildUpUnitAfter			= null;
		// Release is called on the existing object and the field is not reassigned, so
		// m_BlendBuildUpParts stays non-null after a reset.
		m_BlendBuildUpParts.Release();
		m_BlendBuildUpFriend			= null;
		m_BlendBuildUpPrevFP			= 0;
		m_BlendBuildUpPrevGetFP			= 0;

		m_EvolMasterData				= null;
		m_EvolPrice						= 0;
		m_EvolEventFP					= 0;
		m_EvolQuestUnitParts			= null;
		m_EvolQuestUnitHelper			= null;
		m_EvolQuestSelectAreaAmendStamina	= 100;
		m_EvolQuestSelectAreaAmendEXP		= 100;
		m_EvolQuestSelectAreaAmendCoin		= 100;
		m_EvolQuestSelectAreaAmendDrop		= 100;
		m_EvolQuestSelectAreaAmendTicket	= 100;

		m_DialogLinkBase				= null;
		m_DialogLinkBaseOK				= false;
		m_DialogLinkUnit				= null;
		m_DialogLinkUnitOK				= false;
		m_LinkUnit						= null;
		m_LinkParts.Release();
		m_LinkBaseBefore				= null;
		m_LinkBaseAfter					= null;

		// The sale list is emptied in place, so it keeps the same list object.
		m_UnitSaleList.Clear();
		m_UnitSalePrice					= 0;

		m_DialogFriendRequest			= null;
		m_DialogFriendRequestCancel		= null;
		m_DialogFriendConsent			= null;
		m_DialogFriendFavorite			= null;
		m_DialogFriendFavoriteTriger	= false;
		m_DialogFriendFavoriteRelease	= false;

		// Only the current selection ids go to 0 here. The saved ids, the category type array and
		// the return page keep their values.
		m_QuestSelectAreaCateID			= 0;
		m_QuestSelectAreaID				= 0;
		m_QuestSelectMissionID			= 0;
		m_QuestSaveSelectFlg			= false;
		m_QuestAreaDirectSerectQuestId	= 0;
		m_QuestAreaInsideMissionTotal	= 0;
		m_QuestAreaInsideMissionSelect	= 0;
		m_QuestAreaAmendList			= null;
		m_QuestSelectAreaAmendStamina		= 100;
		m_QuestSelectAreaAmendEXP			= 100;
		m_QuestSelectAreaAmendCoin			= 100;
		m_QuestSelectAreaAmendDrop			= 100;
		m_QuestSelectAreaAmendTicket		= 100;
		m_QuestSelectAreaAmendGuerrillaBoss	= 100;
		m_QuestSelectAreaAmendLinkPoint		= 100;
		m_QuestStamina					= 0;
		m_QuestNeedTicketNum			= 0;
		m_QuestAddMoney					= 0;
		m_QuestEventFP					= 0;
		m_QuestHelper					= null;
		m_DialogQuestFriend				= null;
		m_DialogQuestFriendOK			= false;

		// The result fields are zeroed or nulled, so a result screen reached after a reset, with
		// no new result written, sees 0 ids and null arrays.
		m_ResultQuestID					= 0;
		m_RetireQuestID					= 0;
		m_ResultExp						= 0;
		m_ResultMoney					= 0;
		m_ResultTicket					= 0;
		m_ResultStone					= 0;
		m_ResultUnit					= null;
		m_ResultClearUnit				= 0;
		m_ResultPrevExp					= 0;
		m_ResultPrevRank				= 0;
		m_ResultPrevUnitGetFlag			= null;
		m_ResultPrevFriend				= null;

		m_GachaTabSeq					= MAINMENU_SEQ.SEQ_GACHA_TAB1;
		m_GachaListItem					= null;
		m_GachaWindowType				= -1;
		m_GachaID						= 0;
		m_GachaDirectSelectGachaID		= 0;
		m_GachaPlayed					= false;
		m_GachaUnitUniqueID				= null;
		m_GachaBlankUnitID				= null;
		m_GachaPrevUnitGetFlag			= null;

		m_LoginBonus					= null;
		m_LoginChain					= 0;
		m_LoginTotal					= 0;
		m_LoginFriendHelpCt				= 0;
		m_LoginFriendPointGet			= 0;
		m_LoginFriendPointNow			= 0;
		m_LoginLastDate					= 0;
		m_LoginLastIdx					= 0;
		m_LoginPresentDialogCount		= 0;
		m_LunchTimeStart				= 0;
		m_LunchTimeEnd					= 0;

		m_PresentOpen					= null;
		m_ShopBuyProduct				= null;

		m_TransferSnsID					= null;
		m_TransferCheckPacketUniqueID	= 0;
		m_TransferSetPacketUniqueID		= 0;
		m_TransferGetSnsIDPacketUniqueID = 0;

		m_EventScheduleListOpenPageOn	= false;

		// The achievement page-list arrays are set to null, not emptied, so indexing them after a
		// reset without rebuilding them reaches null.
		m_AchievementClear_NextPage		= MAINMENU_SEQ.SEQ_INIT;
		m_AchievementClear_FixID		= 0;
		m_AchievementClear_AnswerOpen	= false;
		m_AchievementClear_AnswerWait	= false;
		m_AchievementDetail_FixID		= 0;
		m_AchievementDetail_AnswerOpen	= false;
		m_AchievementDetail_AnswerWait	= false;
		m_AchievementList_Category		= 0;
		m_AchievementList_Category_Bf	= 0;
		m_AchievementListGet			= false;
		m_AchievementListAllBase		= 0;
		m_AchievementListAllEvent		= 0;
		m_AchievementListClearBase		= 0;
		m_AchievementListClearEvent		= 0;
		m_AchievementListCurrentSave	= 0;
		m_AchievementReturnFlg			= false;
		m_AchievementScrollPosXSave		= 0.0f;
		m_AchievementMasterPageListBase	= null;
		m_AchievementMasterPageListEvent = null;
	}
}
