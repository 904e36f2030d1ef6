/*
 * Builds and runs the main menu's dialog layer. Start takes an anchor object from the main menu
 * scene references and attaches a LayoutSwitchManager to this object. It sizes that manager to
 * MM_DIALOG.DIALOG_MAX, registers one prefab path and one sequence component type per MM_DIALOG
 * value, and then queues the empty dialog. Callers open a dialog with DialogStart, close it with
 * DialogEnd and query state with the two DialogActiveChk overloads, all through the shared
 * m_DialogLayout. Update sets the manager's start flag once it is created. Only Update and the
 * parameterless check test m_DialogLayout for null, so the other calls need Start to have run
 * first.
 */
using UnityEngine;

//	MainMenu画面用
public class MainMenuDialogManager : Singleton<MainMenuDialogManager>
{
	/// <summary>
	/// Prefab folder; each registration appends a prefab name to it, giving for example
	/// "Prefab/MainMenu/MainMenuPage/DialogEmpty".
	/// </summary>
	private const string DATAPATH_MAINMENU_PAGE			= "Prefab/MainMenu/MainMenuPage/";

	//================================================================
	//	メンバ変数
	//================================================================
	private GameObject			m_DialogRoot;						//	ダイアログルート
	/// <summary>
	/// Added to this object in Start and null before that, which is why Update and the
	/// parameterless DialogActiveChk test it for null.
	/// </summary>
	private LayoutSwitchManager m_DialogLayout;						//	ダイアログ管理

	//================================================================
	//	初期化関係
	//================================================================
	//	生成
	protected override void Awake()
	{
		// Adds nothing beyond the base singleton setup.
		base.Awake();
	}

	//	初期化
	protected override void Start()
	{
		// The base Start runs before the anchor lookup and the layout registrations.
		base.Start();

		//	親
		m_DialogRoot = Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuStatusBarAnchor;

		//	このオブジェクトに紐付けして設定
		m_DialogLayout = this.gameObject.AddComponent<LayoutSwitchManager>();

		//	レイアウト数指定
		m_DialogLayout.SetLayoutMax((int)MM_DIALOG.DIALOG_MAX);

		// Each call binds one MM_DIALOG index to a prefab path, the anchor as parent, and the
		// sequence component type that drives that dialog. Many entries share the DialogEmpty
		// prefab and differ only by their sequence type; every entry passes true.
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_EMPTY,							DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqWait ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_QUEST_FRIEND,		DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqQuestFriend ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_BLEND_BUILD_BASE,				DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqBlendBuildBase ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_BLEND_BUILD_FRIEND,		DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqBlendBuildFriend ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_BLEND_EVOLVE_BASE,				DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqBlendEvolveBase ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_BLEND_EVOLVE_FRIEND,		DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqBlendEvolveFriend  ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_LINK_BASE,			DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqLinkBase ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_LINK_UNIT,			DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqLinkUnit ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_FRIEND_CONSENT,	DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqFriendConsent ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_FRIEND_REQUEST,	DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqFriendRequest ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_FRIEND_REQUEST_CANCEL,DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqFriendRequestCancel ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_FRIEND_FAVORITE,	DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqFriendFavorite ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_INFO_PRESENT,		DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqPresentOpen ) );
		// The transfer, web view, sort, filter, monthly bonus, achievement, quest limit and enemy
		// ability entries load their own prefabs instead of DialogEmpty.
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_TRANSFER_ORDER,   DATAPATH_MAINMENU_PAGE + "DialogTransferOrder",	true, m_DialogRoot, typeof( MainMenuDialogSeqTransferOrder ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_TRANSFER_EXEC,    DATAPATH_MAINMENU_PAGE + "DialogTransferExec",		true, m_DialogRoot, typeof( MainMenuDialogSeqTransferExec ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_SELECT_UNIT,				DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqUnitSelect	) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_SELECT_UNIT_AREA,	DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqUnitSelectArea ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_WEBVIEW_INFO,   DATAPATH_MAINMENU_PAGE + "DialogWebViewInfo",		true, m_DialogRoot, typeof( MainMenuDialogSeqWebViewInfo ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_SORT_UNIT_AREA,			DATAPATH_MAINMENU_PAGE + "DialogSortSelect",	true, m_DialogRoot, typeof( MainMenuDialogSeqSortSelect ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_FILTER_UNIT_AREA,		DATAPATH_MAINMENU_PAGE + "DialogFilterSelect",	true, m_DialogRoot, typeof( MainMenuDialogSeqFilterSelect ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_MONTHLY_BONUS,			DATAPATH_MAINMENU_PAGE + "DialogMonthlyBonus",	true, m_DialogRoot, typeof( MainMenuDialogSeqMonthlyBonus ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_GACHA,			DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqGachaConfirm ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_ACHIEVEMENT_CLEAR,DATAPATH_MAINMENU_PAGE + "DialogAchievementClear2",true, m_DialogRoot, typeof( MainMenuDialogSeqAchievementClear ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_ACHIEVEMENT_DETAIL,DATAPATH_MAINMENU_PAGE + "DialogAchievementDetail",	true, m_DialogRoot, typeof( MainMenuDialogSeqAchievementDetail ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_ACHIEVEMENT_DETAIL_UNITS,DATAPATH_MAINMENU_PAGE + "DialogAchievementDetailUnits",	true, m_DialogRoot, typeof( MainMenuDialogSeqAchievementDetailUnits ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_STAMINA_RECOVERY,	DATAPATH_MAINMENU_PAGE + "DialogEmpty",					true, m_DialogRoot, typeof( MainMenuDialogSeqStaminaRecovery ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_QUEST_LIMIT,			DATAPATH_MAINMENU_PAGE + "DialogQuestLimit",			true, m_DialogRoot, typeof( MainMenuDialogSeqQuestLimit ) );
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_QUEST_ENEMY_ABILITY,		DATAPATH_MAINMENU_PAGE + "DialogEnemyAbility",			true, m_DialogRoot, typeof( MainMenuDialogSeqEnemyAbility ) );
		// This is the last registration, so the DIALOG_EMPTY request that follows targets an index
		// that is already registered.
		m_DialogLayout.SetLayoutSwitchFromName(  (int)MM_DIALOG.DIALOG_USER_TRANSFER_BACKUP,	DATAPATH_MAINMENU_PAGE + "DialogEmpty",									true, m_DialogRoot, typeof( MainMenuDialogSeqTransferBackup ) );

		//	NONEタグ
		m_DialogLayout.AddSwitchRequest((int)MM_DIALOG.DIALOG_EMPTY, true);
	}

	//	更新
	public void Update()
	{
		//	初回起動時の入力を封じる
		if( m_DialogLayout != null && !m_DialogLayout.m_LayoutStartOK )
		{
			// Runs on each frame until m_LayoutStartOK turns true, then stops calling. The null
			// check covers any frames that run before Start has created the manager.
			m_DialogLayout.SetLayoutStartOK();
		}
	}

	//================================================================
	//	ダイアログ系
	//================================================================
	//	ダイアログ表示関数
	public bool DialogStart(MM_DIALOG eDialog)
	{
		// Only queues a switch to the given index, passing false where Start's initial empty
		// request passed true. The method returns true whatever the manager does with the request.
		m_DialogLayout.AddSwitchRequest((int)eDialog, false);
		return true;
	}
	
	//	ダイアログ非表示関数
	public bool DialogEnd()
	{
		//	無しを指定する
		m_DialogLayout.AddSwitchRequest(0, false);
		// Slot 0 is requested directly. This matches MM_DIALOG.DIALOG_EMPTY only while that value is 0.
		return true;
	}
	
	//	ダイアログ表示状態確認
	public bool DialogActiveChk(MM_DIALOG eDialog)
	{
		// No null check here, so this overload depends on Start having created m_DialogLayout.
		return m_DialogLayout.ChkLayoutActive( (int)eDialog );
	}
	
	//	ダイアログ表示状態確認(全体)
	public bool DialogActiveChk()
	{
		// Reports any dialog other than the empty one as open. For example, a current index of
		// DIALOG_GACHA gives true, and DIALOG_EMPTY gives false. It also gives false before Start
		// has created the manager.
		if( m_DialogLayout != null && m_DialogLayout.GetLayoutCurrent() != (int)MM_DIALOG.DIALOG_EMPTY )
		{
			return true;
		}
		return false;
	}
}
