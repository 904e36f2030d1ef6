/*
 * Sets up and drives the title menu's screen flow through two LayoutSwitchManager components added
 * to this object at Start. One maps every TITLEMENU_SEQ ID to a page prefab, a parent anchor and a
 * sequence class, and the other does the same for the two TITLELOGO_SEQ logo states. Each manager
 * gets its first request in Start, but neither is told to start its layout until the public
 * m_TitleMenuStartOK turns nonzero. After that, other pages navigate only through the wrapper
 * methods, which cast the enums to the managers' int slots. The manager fields are null until
 * Start has run, so the wrappers must not be called before then.
 */
using UnityEngine;

/**
 *	TitleMenu内の各画面の遷移を管理するクラス
 */
public class TitleMenuManager : Singleton<TitleMenuManager>
{
	//	.unity定数反映する
	public int m_TitleMenuStartOK = 0;

	//	レイアウトスイッチの制御管理者（下記はメニュー全編）
	private LayoutSwitchManager m_LayoutSwitchFlow = null;
	/// <summary>
	/// A second manager for the logo layer, so the logo can switch state independently of the
	/// current menu page.
	/// </summary>
	private LayoutSwitchManager m_LayoutSwitchLogo = null;

	/// <summary>
	/// Added in Start; AddSwitchRequest sets its touch flag on every page request.
	/// </summary>
	private TitleMenuFixLayerBanner m_FixLayerBanner = null;

	//	==============================================================================
	//	Unityから直接呼ばれる関数（継承処理）
	//	==============================================================================

	/**
	 *	Awake()
	 */
	protected override void Awake()
	{
		// No setup of its own; everything is built in Start, once the scene reference singleton
		// can be read.
		base.Awake();
	}

	/**
	 *	Start()
	 */
	protected override void Start()
	{
		base.Start();

		//	パーツ親ノードを参照
		GameObject anchorObj1 = Singleton<SceneObjReferTitle>.Instance.m_TitleMenuGroupAnchor;
		// The second anchor is used only by the agreement webview page and the active logo state;
		// every other layout is parented under the first anchor.
		GameObject anchorObj2 = Singleton<SceneObjReferTitle>.Instance.m_TitleMenuStatusBarAnchor;
		SceneObjReferTitle targetScript = Singleton<SceneObjReferTitle>.Instance;
		//	レイアウトスイッチの管理クラスを自身に追加
		m_LayoutSwitchFlow = gameObject.AddComponent<LayoutSwitchManager>();
		// The slot count comes from SEQ_MAX, and each SetLayoutSwitch below fills the slot named
		// by its sequence ID with a prefab, a parent and the sequence class to run.
		m_LayoutSwitchFlow.SetLayoutMax((int)TITLEMENU_SEQ.SEQ_MAX);
		// Several slots share the empty page prefab (this one, logo wait, both information checks
		// and the transfer sequence near the end), so what those pages do comes only from the
		// class passed last.
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_SWITCH_PAGE, targetScript.m_TitleMenuPageEmpty, true, anchorObj1, typeof(TitleMenuSeqSwitchPage));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_LOGO_WAIT, targetScript.m_TitleMenuPageEmpty, true, anchorObj1, typeof(TitleMenuSeqWaitLogo));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_INFORMATION_FOX, targetScript.m_TitleMenuPageEmpty, true, anchorObj1, typeof(TitleMenuSeqInformationFox));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_INFORMATION_POLICY, targetScript.m_TitleMenuPageEmpty, true, anchorObj1, typeof(TitleMenuSeqInformationPolicy));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_APP_VERSION_UP, targetScript.m_TitleMenuPageAppVersionUp, true, anchorObj1, typeof(TitleMenuSeqAppVersionUp));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_USER_AUTHENTICATION, targetScript.m_TitleMenuPageUserAuthentication, true, anchorObj1, typeof(TitleMenuSeqUserAuthentication));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_LOAD_ASSETBUNDLE, targetScript.m_TitleMenuPageLoadAssetBundle, true, anchorObj1, typeof(TitleMenuSeqLoadMasterAndAssetBundle));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_LOAD_STORE_PRODUCT, targetScript.m_TitleMenuPageLoadStoreProduct, true, anchorObj1, typeof(TitleMenuSeqLoadStoreProduct));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_OPEN_SUBMENU, targetScript.m_TitleMenuPageSubMenuList, true, anchorObj1, typeof(TitleMenuSeqSubMenuSelect));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_TRANSFER_MENU, targetScript.m_TitleMenuPageTransferMenu, true, anchorObj1, typeof(TitleMenuSeqTransferSelect));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_RESTORE_CHK, targetScript.m_TitleMenuPageRestoreChk, true, anchorObj1, typeof(TitleMenuSeqRestoreChk));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_WAIT_INPUT, targetScript.m_TitleMenuPageWaitInput, true, anchorObj1, typeof(TitleMenuSeqWaitInput));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_TRANSFER_EXEC, targetScript.m_TitleMenuPageTransferExec, true, anchorObj1, typeof(TitleMenuSeqTransferExec));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_TRANSFER_GOOGLE, targetScript.m_TitleMenuPageEmpty, true, anchorObj1, typeof(TitleMenuSeqTransferGoogle));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_LOCAL_MASTER_CLEAR, targetScript.m_TitleMenuPageLocalMasterClear, true, anchorObj1, typeof(TitleMenuSeqLocalMasterClear));
		// TitleAgreementDialog and its return and confirmation classes are each registered twice:
		// once with the terms prefabs here and once with the policy prefabs below.
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_OPEN_AGREEMENT_DIALOG, targetScript.m_AgreementDialog, true, anchorObj1, typeof(TitleAgreementDialog));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_OPEN_WEBVIEW_AGREEMENT, targetScript.m_Webview, true, anchorObj2, typeof(TitleWebviewAgreement));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_OPEN_RETURN_DIALOG, targetScript.m_ReturnDialog, true, anchorObj1, typeof(TitleAgreementReturnDialog));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_OPEN_CONFIRMATION_DIALOG, targetScript.m_ConfirmationDialog, true, anchorObj1, typeof(TitleAgreementConfirmationDialog));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_OPEN_POLICY_DIALOG, targetScript.m_PolicyAgreementDialog, true, anchorObj1, typeof(TitleAgreementDialog));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_OPEN_POLICY_RETURN_DIALOG, targetScript.m_PolicyReturnDialog, true, anchorObj1, typeof(TitleAgreementReturnDialog));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_OPEN_POLICY_CONFIRMATION_DIALOG, targetScript.m_PolicyConfirmationDialog, true, anchorObj1, typeof(TitleAgreementConfirmationDialog));
		m_LayoutSwitchFlow.SetLayoutSwitch((int)TITLEMENU_SEQ.SEQ_DEBUG_ASSETBUNDLE_SELECT, targetScript.m_TitleMenuPageAssetBundleSelectFull, true, anchorObj1, typeof(TitleMenuSeqAssetBundleSelect));
		// The first page queued is SEQ_SWITCH_PAGE, requested with the fast flag set.
		m_LayoutSwitchFlow.AddSwitchRequest((int)TITLEMENU_SEQ.SEQ_SWITCH_PAGE, true);

		m_LayoutSwitchLogo = gameObject.AddComponent<LayoutSwitchManager>();
		m_LayoutSwitchLogo.SetLayoutMax((int)TITLELOGO_SEQ.SEQ_MAX);
		m_LayoutSwitchLogo.SetLayoutSwitch((int)TITLELOGO_SEQ.SEQ_EMPTY, targetScript.m_TitleLogoSeqEmpty, true, anchorObj1, typeof(TitleLogoSeqEmpty));
		m_LayoutSwitchLogo.SetLayoutSwitch((int)TITLELOGO_SEQ.SEQ_LOGO_ACTIVE, targetScript.m_TitleLogoSeqLogoActive, true, anchorObj2, typeof(TitleLogoSeqActive));
		// The logo layer starts in its empty state; other code moves it to SEQ_LOGO_ACTIVE through
		// AddLogoSwitchRequest.
		m_LayoutSwitchLogo.AddSwitchRequest((int)TITLELOGO_SEQ.SEQ_EMPTY, true);

		//	常駐バナー（幅固定）を見える様に管理する
		m_FixLayerBanner = gameObject.AddComponent<TitleMenuFixLayerBanner>();
	}

	/**
	 *	Update()
	 */
	public void Update()
	{
		//	外部のパラメータ確認
		if(m_TitleMenuStartOK != 0)
		{
			//	初回レイアウト展開
			if( m_LayoutSwitchFlow.m_LayoutStartOK == false ) m_LayoutSwitchFlow.SetLayoutStartOK();
			// The m_LayoutStartOK checks make SetLayoutStartOK a one-time call per manager. While
			// m_TitleMenuStartOK stays 0, neither manager is ever started.
			if( m_LayoutSwitchLogo.m_LayoutStartOK == false ) m_LayoutSwitchLogo.SetLayoutStartOK();
		}

	}

	/// <summary>
	/// 指定ページに遷移
	/// </summary>
	/// <param name="eNextPage">遷移先ページ</param>
	/// <param name="bFast">アニメーションカット</param>
	public bool AddSwitchRequest(TITLEMENU_SEQ eNextPage, bool bFast = false)
	{
		// Null only before Start has run.
		if( m_FixLayerBanner != null )
		{
			// Banner touches are enabled only for SEQ_WAIT_INPUT, and any other target disables
			// them. The flag is set before the request is made, so it changes even if the manager
			// then refuses the request.
			if( eNextPage == TITLEMENU_SEQ.SEQ_WAIT_INPUT )
			{
				m_FixLayerBanner.m_BannerTouchActive = true;
			}
			else
			{
				m_FixLayerBanner.m_BannerTouchActive = false;
			}
		}
		// Returns the flow manager's answer, so callers can tell whether the request was accepted.
		return m_LayoutSwitchFlow.AddSwitchRequest( (int)eNextPage, bFast );
	}
	/// <summary>
	/// シーケンス/アクティブチェック
	/// </summary>
	/// <param name="ePageID">ページ指定ID</param>
	public bool ChkLayoutActive(TITLEMENU_SEQ ePageID)
	{
		// Answers for the main page flow only; the logo layer has its own check below.
		return m_LayoutSwitchFlow.ChkLayoutActive( (int)ePageID );
	}

	/// <summary>
	/// 指定ページに遷移
	/// </summary>
	/// <param name="eNextSeq">遷移先ページ</param>
	/// <param name="bFast">アニメーションカット</param>
	public bool AddLogoSwitchRequest(TITLELOGO_SEQ eNextSeq, bool bFast = false)
	{
		// Same as AddSwitchRequest but for the logo layer, and it leaves the banner flag alone.
		return m_LayoutSwitchLogo.AddSwitchRequest( (int)eNextSeq, bFast );
	}

	/// <summary>
	/// シーケンス/アクティブチェック
	/// </summary>
	/// <param name="eSeqID">ページ指定ID</param>
	public bool ChkLogoLayoutActive(TITLELOGO_SEQ eSeqID)
	{
		return m_LayoutSwitchLogo.ChkLayoutActive((int)eSeqID);
	}

	/// <summary>
	/// 切替え時のフェード終了チェック（ページアクティブに関らず）
	/// </summary>
	/// <param name="eSeqID">ページ指定ID</param>
	public bool ChkLogoLayoutAnimationFinish(TITLELOGO_SEQ eSeqID)
	{
		// Asks about the logo switch's fade, whether or not that state is active.
		return m_LayoutSwitchLogo.ChkLayoutAnimationFinish((int)eSeqID);
	}

	/// <summary>
	/// 本シーンに対して変更リクエストが来れるかチェック
	/// </summary>
	public bool ChkLayoutRequestNG()
	{
		// Both the main flow and the logo manager are asked, so a pending change in either makes
		// this report a refusal.
		return m_LayoutSwitchFlow.ChkLayoutRequestNG() || m_LayoutSwitchLogo.ChkLayoutRequestNG();
	}
}
