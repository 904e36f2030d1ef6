/*
 * Runs a tabbed gacha screen with four slots, each with a MasterDataGacha entry, a child window
 * and a banner texture. On activation, PageSwitchSetting reloads the active master data, picks a
 * starting tab, labels the tabs, requests banner loads and calls WindowSwitch. On deactivation it
 * removes the web view. WindowSwitch records the tab and derives m_GachaMoreCt from the player's
 * currency. Update handles back, tab presses, the detail web view and the play button. On other
 * frames it polls RenderGachaTexture, which hides the buttons and banner until GachaResourceMaster
 * reports that banner as loaded.
 */
using UnityEngine;

public class MainMenuSeqGachaRootNew : MainMenuSeq
{
	// ========================================================
	
	private const float	NGUI_SCREEN_RESOLUTION_W	= 640f;					// NGUIの解像度幅
	/// <summary>
	/// SetWebView compares the screen aspect with this 640x960 layout, a ratio of about 0.667.
	/// </summary>
	private const float	NGUI_SCREEN_RESOLUTION_H	= 960f;					// NGUIの解像度高さ
	private const int	LUNCH_TIME_GACHA_COUNT		= 1;					// ランチガチャガチャボタン押せる回数
	
	// オブジェクトリンカースタート ***
	
	private const int LINKER_GACHA_DETAIL		= 0;

	/// <summary>
	/// Update compares the pressed object with these four switches to choose tab 0 to 3.
	/// </summary>
	private const int LINKER_SWITCH_TAB1			= 1;
	private const int LINKER_SWITCH_TAB2			= 2;
	private const int LINKER_SWITCH_TAB3			= 3;
	private const int LINKER_SWITCH_TAB4			= 4;
	
	private const int LINKER_BACK				= 5;
	
	/// <summary>
	/// The same four URLTexture nodes are also stored in m_LinkerTexObj, and RenderGachaTexture
	/// indexes that array by tab.
	/// </summary>
	private const int LINKER_GACHA_TEX_TAB1		= 6;
	private const int LINKER_GACHA_TEX_TAB2		= 7;
	private const int LINKER_GACHA_TEX_TAB3		= 8;
	private const int LINKER_GACHA_TEX_TAB4		= 9;
	
	/// <summary>
	/// Each window's own label, which WindowSwitch fills with tab_name when that tab is shown.
	/// </summary>
	private const int LINKER_ACTIVE_TAB_LABEL_0	= 10;
	private const int LINKER_ACTIVE_TAB_LABEL_1	= 11;
	private const int LINKER_ACTIVE_TAB_LABEL_2	= 12;
	private const int LINKER_ACTIVE_TAB_LABEL_3	= 13;
	
	/// <summary>
	/// Labels on the tab strip. PageSwitchSetting sets them to tab_name or to the
	/// SCRATCH_ROOT_TYPE_COMING_TAB text.
	/// </summary>
	private const int LINKER_TAB_LABEL_0		= 14;
	private const int LINKER_TAB_LABEL_1		= 15;
	private const int LINKER_TAB_LABEL_2		= 16;
	private const int LINKER_TAB_LABEL_3		= 17;

	/// <summary>
	/// The web-view root is hidden on entry, on close and on deactivation, and shown only when a
	/// detail page loads.
	/// </summary>
	private const int LINKER_GACHA_WEBVIEW_ROOT		= 18;
	private const int LINKER_GACHA_WINDOW_ROOT		= 19;

	/// <summary>
	/// Both buttons are looked up under the web-view root, and BACK_MSG under the back button, so
	/// Start resolves the root first.
	/// </summary>
	private const int LINKER_WEBVIEW_BUTTON_BACK		= 20;
	private const int LINKER_WEBVIEW_BUTTON_CLOSE		= 21;
	private const int LINKER_WEBVIEW_BUTTON_BACK_MSG	= 22;

	private const int LINKER_GACHA_PLAY			= 23;

	/// <summary>
	/// The mark is shown, with m_GachaMoreCt in the number label, only while m_GachaMoreCt is
	/// greater than zero.
	/// </summary>
	private const int LINKER_GACHA_COUNT_MARK	= 24;
	private const int LINKER_GACHA_COUNT_NUM	= 25;
	
	/// <summary>
	/// Disabled while the current banner is still loading, which blocks the gacha buttons until the
	/// texture is applied.
	/// </summary>
	private const int LINKER_GACHA_BUTTONS		= 26;
	
	private const int LINKER_MAX				= 27;

	// オブジェクトリンカー終了 ***

	private const int GACHA_TAB_NONE	= -1;
	/// <summary>
	/// Tab indices into m_GachaMasterData, m_LinkerTexObj and the windows. GACHA_TAB_NONE (-1)
	/// means no tab is selected.
	/// </summary>
	private const int GACHA_TAB_1		= 0;
	private const int GACHA_TAB_2		= 1;
	private const int GACHA_TAB_3		= 2;
	private const int GACHA_TAB_4		= 3;
	private const int GACHA_TAB_MAX		= 4;
	/// <summary>
	/// Equal to GACHA_TAB_2. While the tutorial is unfinished, this slot is overwritten and forced
	/// as the starting tab.
	/// </summary>
	private const int GACHA_TAB_TUTORIAL = 1;

	// ========================================================
	
	GameObject m_WindowCurrentTab1;
	GameObject m_WindowCurrentTab2;
	GameObject m_WindowCurrentTab3;
	GameObject m_WindowCurrentTab4;

	/// <summary>
	/// WindowSwitch does nothing when asked for the current value, so PageSwitchSetting resets this
	/// to GACHA_TAB_NONE to force a full refresh.
	/// </summary>
	int			m_WindowNow				= GACHA_TAB_NONE;
	GameObject[]				m_LinkerObject	= new GameObject[LINKER_MAX];
	
	GameObject[]				m_LinkerTexObj	= new GameObject[GACHA_TAB_MAX];
	/// <summary>
	/// Replaced in PageSwitchSetting by UnityUtil.GetActiveGachaMaster(). A null slot means that
	/// tab has no gacha and cannot be selected.
	/// </summary>
	MasterDataGacha[]			m_GachaMasterData	= new MasterDataGacha[GACHA_TAB_MAX];
	
	/// <summary>
	/// Non-null while the return-to-title dialog is open. Update polls its pushed button every
	/// frame and ignores other input until it closes.
	/// </summary>
	Dialog m_DialogGotoTitle = null;
	
	private WebViewObject						m_WebViewObject	= null;
	private GameObject							m_WebViewObjectRoot = null;
	private uint m_PacketUniqueID;
	private uint m_PacketGachaCt;
	/// <summary>
	/// Set per tab in WindowSwitch. A value of zero makes the play button open DIALOG_GACHA_NONE
	/// instead of DIALOG_GACHA.
	/// </summary>
	private uint m_GachaMoreCt = 0u;

	/// <summary>
	/// True while a detail page is shown. The back trigger then closes the page instead of offering
	/// a return to title.
	/// </summary>
	private bool m_IsWebView = false;
	/// <summary>
	/// Set once the current banner has been applied. It stops RenderGachaTexture repeating the work
	/// each frame until a tab or page change clears it.
	/// </summary>
	private bool m_ResourceAllOK = false;

	private float	m_TestRate;
	
	private float m_Marzine = 0f;
	/// <summary>
	/// Side-bar width in pixels, set by SetWebView only when the screen is wider than 2:3.
	/// </summary>
	private float m_WidthMarzine = 0f;
	private bool m_GachaNormal = true;
	

	// 初期化
	// 画面が最初に生成された時
	protected override void Start()
	{
		base.Start();	// 基底クラスのStart()をコールする
		
		// オブジェクトのリンク設定
		m_WebViewObjectRoot = UnityUtil.GetChildNode( this.gameObject, "WebViewObject" );

		// Window0 to Window3 belong to tabs 0 to 3. WindowSwitch enables exactly one of them.
		m_WindowCurrentTab1 = UnityUtil.GetChildNode( this.gameObject, "Window0" );
		m_WindowCurrentTab2 = UnityUtil.GetChildNode( this.gameObject, "Window1" );
		m_WindowCurrentTab3 = UnityUtil.GetChildNode( this.gameObject, "Window2" );
		m_WindowCurrentTab4 = UnityUtil.GetChildNode( this.gameObject, "Window3" );
		
		m_LinkerObject[LINKER_GACHA_WEBVIEW_ROOT] = UnityUtil.GetChildNode( this.gameObject, "WebViewRoot" );
		m_LinkerObject[LINKER_GACHA_WINDOW_ROOT] = UnityUtil.GetChildNode( this.gameObject, "WindowRootBottom" );
		m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK] = UnityUtil.GetChildNode( m_LinkerObject[LINKER_GACHA_WEBVIEW_ROOT], "ButtonBack" );
		m_LinkerObject[LINKER_WEBVIEW_BUTTON_CLOSE] = UnityUtil.GetChildNode( m_LinkerObject[LINKER_GACHA_WEBVIEW_ROOT], "ButtonClose" );
		m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK_MSG] = UnityUtil.GetChildNode( m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK], "ButtonMsg" );

		m_LinkerObject[LINKER_ACTIVE_TAB_LABEL_0] = UnityUtil.GetChildNode( m_WindowCurrentTab1, "WindowTabLabel" );
		m_LinkerObject[LINKER_ACTIVE_TAB_LABEL_1] = UnityUtil.GetChildNode( m_WindowCurrentTab2, "WindowTabLabel" );
		m_LinkerObject[LINKER_ACTIVE_TAB_LABEL_2] = UnityUtil.GetChildNode( m_WindowCurrentTab3, "WindowTabLabel" );
		m_LinkerObject[LINKER_ACTIVE_TAB_LABEL_3] = UnityUtil.GetChildNode( m_WindowCurrentTab4, "WindowTabLabel" );

		m_LinkerObject[LINKER_TAB_LABEL_0] = UnityUtil.GetChildNode( this.gameObject, "TabLabel0" );
		m_LinkerObject[LINKER_TAB_LABEL_1] = UnityUtil.GetChildNode( this.gameObject, "TabLabel1" );
		m_LinkerObject[LINKER_TAB_LABEL_2] = UnityUtil.GetChildNode( this.gameObject, "TabLabel2" );
		m_LinkerObject[LINKER_TAB_LABEL_3] = UnityUtil.GetChildNode( this.gameObject, "TabLabel3" );

		m_LinkerObject[LINKER_SWITCH_TAB1]	= UnityUtil.GetChildNode( this.gameObject, "Switch0" );
		m_LinkerObject[LINKER_SWITCH_TAB2]	= UnityUtil.GetChildNode( this.gameObject, "Switch1" );
		m_LinkerObject[LINKER_SWITCH_TAB3]	= UnityUtil.GetChildNode( this.gameObject, "Switch2" );
		m_LinkerObject[LINKER_SWITCH_TAB4]	= UnityUtil.GetChildNode( this.gameObject, "Switch3" );
		
		m_LinkerObject[LINKER_GACHA_TEX_TAB1]	= UnityUtil.GetChildNode( m_WindowCurrentTab1, "URLTexture" );
		m_LinkerObject[LINKER_GACHA_TEX_TAB2]	= UnityUtil.GetChildNode( m_WindowCurrentTab2, "URLTexture" );
		m_LinkerObject[LINKER_GACHA_TEX_TAB3]	= UnityUtil.GetChildNode( m_WindowCurrentTab3, "URLTexture" );
		m_LinkerObject[LINKER_GACHA_TEX_TAB4]	= UnityUtil.GetChildNode( m_WindowCurrentTab4, "URLTexture" );
		
		m_LinkerObject[LINKER_GACHA_PLAY]	= UnityUtil.GetChildNode( this.gameObject, "ButtonOK" );
		
		m_LinkerObject[LINKER_GACHA_DETAIL]	= UnityUtil.GetChildNode( this.gameObject, "ButtonDetail" );

		m_LinkerObject[LINKER_GACHA_BUTTONS]	= UnityUtil.GetChildNode( this.gameObject, "GachaButtons" );

		m_LinkerTexObj[0]					= UnityUtil.GetChildNode( m_WindowCurrentTab1, "URLTexture" );
		m_LinkerTexObj[1]					= UnityUtil.GetChildNode( m_WindowCurrentTab2, "URLTexture" );
		m_LinkerTexObj[2]					= UnityUtil.GetChildNode( m_WindowCurrentTab3, "URLTexture" );
		m_LinkerTexObj[3]					= UnityUtil.GetChildNode( m_WindowCurrentTab4, "URLTexture" );

		m_LinkerObject[LINKER_GACHA_COUNT_MARK]		= UnityUtil.GetChildNode( this.gameObject, "CountMark" );
		m_LinkerObject[LINKER_GACHA_COUNT_NUM]		= UnityUtil.GetChildNode( this.gameObject, "MarkNum" );


		// The web view's back-button caption is set once at startup.
		UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK_MSG], GameTextUtil.GetText("BTN_BACK_TOPPAGE_SCRATCH") );
	}

	// ***************************************************
	// 更新
	// return		: なし
	// ***************************************************
	public void Update()
	{
		if( !PageSwitchUpdate() )
		{
			return;
		}
		
		// The back trigger is handled here only when no menu dialog is flagged and the tutorial is
		// finished or absent.
		if( MainMenuParam.m_IsDialog == false )
		{
		    if ((Singleton<TutorialManager>.Instance == null) || Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		    {
    			// Button 01 loads the title scene and stops the BGM; any other button just drops
    			// the reference. The back trigger closes the dialog unanswered. Either way the
    			// frame ends here.
    			if( m_DialogGotoTitle != null )
    			{
    				if( m_DialogGotoTitle.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
    				{
    					if( m_DialogGotoTitle.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
    					{
    						Singleton<SceneManager>.Instance.RequestLoad( ESCENE.eSCENE_TITLE );
    						SoundUtil.StopBGM( false );
    					}
    					m_DialogGotoTitle = null;
    				}
    				else if ( Input2DManager.Instance.m_BackButonInputTrigger == true )
    				{
    					m_DialogGotoTitle.Close();
    					m_DialogGotoTitle = null;
    				}
    				return;
    			}

    			if( Input2DManager.Instance.m_BackButonInputTrigger == true )
    			{
    				// With a detail page open, the back trigger hides and removes the web view
    				// rather than opening the title dialog.
    				if( m_IsWebView == true )
    				{
    					UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_GACHA_WEBVIEW_ROOT], false );
    					if( m_WebViewObject != null )
    					{
    						SoundUtil.PlaySE( SEID.SE_MENU_RET );
    						m_WebViewObject.ClearCache();
    						m_WebViewObject.SetVisibility(false);
    					}
    					WindowSwitch( m_WindowNow );
    					m_IsWebView = false;
    					GameObject.Destroy(m_WebViewObject);
    				}
    				else if(Singleton<DialogManager>.Instance.CheckDialogActive() == false)
    				{
    					// The title dialog opens only when DialogManager reports no active dialog,
    					// so a second one is never stacked.
    					m_DialogGotoTitle = DialogManager.Open2B2("BACKBTN_GOTO_TITLE", "BACKBTN_GOTO_TITLE_DETAIL", "BTN_HAI", "BTN_IIE",true);
    				}
    				return;
    			}
    		}
    	}

		// bTutorialUpdateWait blocks tab presses; bTutorialSwitchOff blocks the detail button.
		// Both are set while the tutorial is unfinished, unless the message step ends and the
		// frame returns.
		bool bTutorialUpdateWait = false;
		bool bTutorialSwitchOff = false;
		if( Singleton<TutorialManager>.Instance != null ){
			if( Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false ){
				// Starts the pending step only if it is one of the two scratch steps.
				if(Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7110_00_SCRATCH_MSG
                || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7110_10_SCRATCH_TAP)
				{
					Singleton<TutorialManager>.Instance.TutorialStepStart( Singleton<TutorialManager>.Instance.m_TutorialStepNext );
				}
				   
				// Once the message step's layout is closed, the step is ended and this frame's
				// input is skipped.
				if(Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk()==false
                && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7110_00_SCRATCH_MSG )
				{
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
					return;
				}
				else
				{
					bTutorialUpdateWait = true;
				}						   
				bTutorialSwitchOff = true;
			}
		}
		// Tabs react to the press trigger, while the buttons further down react to the release.
		if( Input2DManager.Instance.m_TouchObjectTriger != null )
		{
			if(  ( Input2DManager.Instance.m_TouchInputTriger == true ) && !( bTutorialUpdateWait ) )
			{
				// When a switch matches, the later check wins. A slot with no master data falls
				// back to GACHA_TAB_NONE, so empty tabs cannot be selected.
				int nGachaTabType = GACHA_TAB_NONE;

				if( Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_SWITCH_TAB1] )
				{
					nGachaTabType = GACHA_TAB_1;
				}
				if( Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_SWITCH_TAB2] )
				{
					nGachaTabType = GACHA_TAB_2;
				}
				if( Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_SWITCH_TAB3] )
				{
					nGachaTabType = GACHA_TAB_3;
				}
				if( Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_SWITCH_TAB4] )
				{
					nGachaTabType = GACHA_TAB_4;
				}
				if( nGachaTabType >= 0 )
				{
					if(m_GachaMasterData.Length <= nGachaTabType || m_GachaMasterData[nGachaTabType] == null)
					{
						nGachaTabType = GACHA_TAB_NONE;
					}
				}
				
				if( nGachaTabType >= 0 )
				{
					// ウインドウを切り替える
					WindowSwitch(nGachaTabType);

					SoundUtil.PlaySE( SEID.SE_MM_A03_TAB );
				}
				
			}
		}

		// Only a release with m_TouchObjectReleaseEqualTriger set is handled. On all other frames
		// the else branch polls the banner load instead.
		if( Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true )
		{
			// During the tutorial the detail button is ignored. The return means the play and
			// web-view buttons are not checked in the same frame.
			if( !bTutorialSwitchOff && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_GACHA_DETAIL] )
			{
				if( m_WindowNow >= 0  && m_GachaMasterData[m_WindowNow] != null )
				{
					// A null or empty url_web leaves the detail tap with no effect.
					if( m_GachaMasterData[m_WindowNow].url_web != null && !m_GachaMasterData[m_WindowNow].url_web.Equals("") )
					{
						SetWebView();

						if( m_WebViewObject != null )
						{
							string detailURL;
							detailURL = m_GachaMasterData[m_WindowNow].url_web;

							m_WebViewObject.LoadURL( detailURL );

							SoundUtil.PlaySE( SEID.SE_MENU_OK );

							UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_GACHA_WEBVIEW_ROOT], true );
							m_WebViewObject.SetVisibility(true);
							m_IsWebView = true;
						}
					}
				}
				return;
			}
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_GACHA_PLAY] )
			{
				if( m_WindowNow >= 0 && m_WindowNow < m_GachaMasterData.Length && m_GachaMasterData[m_WindowNow] != null  ) 
				{
					// The chosen gacha's fix_id and the player's flag_unit_get are stored in
					// MainMenuParam before either dialog opens.
					MainMenuParam.m_GachaID = this.m_GachaMasterData[this.m_WindowNow].fix_id;
					MainMenuParam.m_GachaPrevUnitGetFlag = Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_unit_get;
					bool fullUnit = false;
					// For example, with m_GachaMoreCt 3 and 799 units, DIALOG_GACHA opens. With
					// 800 or more units, or a count of zero, DIALOG_GACHA_NONE opens.
					if(Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length >= 800)
					{
						fullUnit = true;
					}
					if(m_GachaMoreCt <= 0 || fullUnit == true)
					{
						//ガチャ回す権利なし
						Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_GACHA_NONE);
						MainMenuParam.m_IsDialog = true;
					}
					else
					{
						//ダイヤログアクティブ
						MainMenuParam.m_GachaWindowType = this.m_WindowNow;
						Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_GACHA);
						MainMenuParam.m_IsDialog = true;
					}
					SoundUtil.PlaySE( SEID.SE_MENU_OK );
					// A play tap completes the tutorial's scratch-tap step.
					if (Singleton<TutorialManager>.Instance != null)
					{
						if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7110_10_SCRATCH_TAP)
						{
							Singleton<TutorialManager>.Instance.TutorialStepEnd();
						}
					}
					
				}
			}
			// Reloads the current tab's url_web, returning the web view to the detail top page.
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK] )
			{
				m_WebViewObject.LoadURL(m_GachaMasterData[this.m_WindowNow].url_web);
			}

			// The close button hides the root and removes the web view, clearing its cache first.
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_WEBVIEW_BUTTON_CLOSE] )
			{
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_GACHA_WEBVIEW_ROOT], false );
				if( m_WebViewObject != null )
				{
					SoundUtil.PlaySE( SEID.SE_MENU_RET );
					m_WebViewObject.ClearCache();
					m_WebViewObject.SetVisibility(false);
					GameObject.Destroy(m_WebViewObject);
				}
				WindowSwitch( m_WindowNow );
				m_IsWebView = false;
			}
		}
		else
		{

			// Banner polling runs only on frames without a handled release.
			RenderGachaTexture();
		}
	}

	private void RenderGachaTexture()
	{
		// Skipped once the banner is applied, or when no tab is selected.
		if(m_ResourceAllOK == true || m_WindowNow < 0)
		{
			return;
		}
		
		bool bLoaded = false;
		int nIDchk;
		// A result of zero or more is an index into m_GachaTextureStructList for this tab's loaded
		// texture.
		nIDchk = Singleton<GachaResourceMaster>.Instance.CheckResourceLoaded(m_WindowNow);
		if(nIDchk >= 0)
		{
			bLoaded = true;
		}

		if( bLoaded == true )
		{
			// Ends the SCRATCH loading overlay only if this screen started it.
			if( Singleton<LoadingManager>.Instance.ChkRequestLoadingActive( LOADING_TYPE.SCRATCH ) == true )
			{
				Singleton<LoadingManager>.Instance.RequestLoadingFinish( LOADING_TYPE.SCRATCH );
			}

	
			GachaTextureStruct setGTS;
			setGTS = Singleton<GachaResourceMaster>.Instance.m_GachaTextureStructList[nIDchk];
			if(setGTS != null)
			{
				Texture2D resTex = setGTS.texture;
				// The loaded texture replaces _MainTex on the tab's URLTexture renderer material.
				m_LinkerTexObj[m_WindowNow].renderer.material.SetTexture("_MainTex", resTex);
			}

			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_GACHA_BUTTONS], true );

			//このガチャあと何回まわせる!
			if(m_GachaMoreCt > 0)
			{
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_GACHA_COUNT_MARK], true );
				UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_GACHA_COUNT_NUM], m_GachaMoreCt );
			}
			else
			{
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_GACHA_COUNT_MARK], false );
			}
			

			UnityUtil.SetObjectEnabled( m_LinkerTexObj[this.m_WindowNow], true );
			m_ResourceAllOK = true;
		}
		else
		{
			// While loading, the overlay is requested once, and the buttons and this tab's banner
			// stay hidden.
			if( Singleton<LoadingManager>.Instance.ChkRequestLoadingActive( LOADING_TYPE.SCRATCH ) == false )
			{
				Singleton<LoadingManager>.Instance.RequestLoadingStart( LOADING_TYPE.SCRATCH );
			}

			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_GACHA_BUTTONS], false );

			UnityUtil.SetObjectEnabled( m_LinkerTexObj[this.m_WindowNow], false );
		}
	}


	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{	
		base.PageSwitchSetting( bActive, bBack );

		// On deactivation the web view is removed and its reference cleared, so a later detail tap
		// creates a fresh one.
		if( !bActive )
		{
			if( m_WebViewObject != null )
			{
				m_WebViewObject.SetVisibility(false);
				GameObject.Destroy(m_WebViewObject);
				m_WebViewObject = null;
			}
			m_IsWebView = false;
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_GACHA_WEBVIEW_ROOT], false );
			return;
		}

		MainMenuFixLayerLinker.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_GACHA"));

		// Without gacha master data the page keeps its previous tab state and labels.
		if(Singleton<MasterDataManager>.Instance == null || Singleton<MasterDataManager>.Instance.m_MasterDataGacha == null)
		{
			Debug.LogError("Gacha Master Data None!!");
			return;
		}

		m_ResourceAllOK = false;

		m_GachaMasterData = UnityUtil.GetActiveGachaMaster();

			//チュートリアル時はノーマルガチャ固定。
			if( Singleton<TutorialManager>.Instance != null ){
				// The lookup by id may return null. The checks further down then turn that slot
				// into GACHA_TAB_NONE.
				if( Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false ) {
					//稀に配信メンテでガチャＩＤが存在しない場合あり
					m_GachaMasterData[GACHA_TAB_TUTORIAL] = MasterDataUtil.GetGachaParamFromID(10u);
				}
			}
			//リプレイゼットアウトを失敗表示中にガチャ引いた時になる無理やり処置
			if( MainMenuParam.m_GachaPlayed == true ){
				// If the previously played tab no longer has data, the replay flags are cleared so
				// selection falls back to priority.
				if( MainMenuParam.m_GachaWindowType >= 0 && MainMenuParam.m_GachaWindowType < m_GachaMasterData.Length )
				{
					if( m_GachaMasterData[MainMenuParam.m_GachaWindowType] == null ){
						MainMenuParam.m_GachaWindowType = GACHA_TAB_NONE;
						MainMenuParam.m_GachaPlayed = false;
					}
				}
			}

		// Clearing the current tab makes the WindowSwitch call below run fully, even for the same
		// tab.
		m_WindowNow = GACHA_TAB_NONE;

		// Selection order: the tutorial tab, then the replayed tab, then the highest
		// priority_show. Ties keep the lower index because of the <= test. For priorities [5,
		// null, 5, 7], tab 3 is chosen; a priority below zero is never chosen.
		int nWindowType = -1;
		//チュートリアル時はノーマルガチャ固定。
		if( Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false ){
				nWindowType = GACHA_TAB_TUTORIAL;
		} else
		{
				if( MainMenuParam.m_GachaPlayed == true && MainMenuParam.m_GachaWindowType >= 0 )
				{
					nWindowType = MainMenuParam.m_GachaWindowType;
				} else
				{
					int activeID = -1;
					int activeProp = -1;
					for( int idx = 0; idx < GACHA_TAB_MAX; idx++ )
					{
						if( m_GachaMasterData[idx] == null || m_GachaMasterData[idx].priority_show <= activeProp )
						{
							continue;
						}
						activeID = idx;
						activeProp = m_GachaMasterData[idx].priority_show;
					}
					if( activeID == -1 )
					{
						Debug.LogError("Active Sctarch None ... !!");
					}
					nWindowType = activeID;
				}	
		}
		//ルートにはいってくるとき、リプレイが実行された場合は使用ガチャから始める
		MainMenuParam.m_GachaPlayed = false;
		MainMenuParam.m_GachaWindowType = GACHA_TAB_NONE;

		if( nWindowType >= 0 && m_GachaMasterData[nWindowType] == null )
		{
			nWindowType = GACHA_TAB_NONE;
		}

		if( nWindowType >= 0 && m_GachaMasterData[nWindowType] != null  ) 
		{
			// The selected tab's banner is requested first. The loop below requests every non-null
			// tab, this one included.
			Singleton<GachaResourceMaster>.Instance.ResourceLoadRequest(this.m_GachaMasterData[nWindowType].url_img, nWindowType);
		}

		WindowSwitch(nWindowType);

		//----------------------------------------v201404ev----------------------------------
		//もしガチャがアクティブの場合はガチャ名、なかったら準備中

		for( int idx = 0; idx < GACHA_TAB_MAX; idx++ )
		{
			if(m_GachaMasterData[idx] != null)
			{
				if( idx == GACHA_TAB_1 )
				{
					UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_TAB_LABEL_0], m_GachaMasterData[GACHA_TAB_1].tab_name );
				}
				if( idx == GACHA_TAB_2 )
				{
					UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_TAB_LABEL_1], m_GachaMasterData[GACHA_TAB_2].tab_name );
				}
				if( idx == GACHA_TAB_3 )
				{
					UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_TAB_LABEL_2], m_GachaMasterData[GACHA_TAB_3].tab_name );
				}
				if( idx == GACHA_TAB_4 )
				{
					UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_TAB_LABEL_3], m_GachaMasterData[GACHA_TAB_4].tab_name );
				}
			}
			else
			{
				if( idx == GACHA_TAB_1 )
				{
					UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_TAB_LABEL_0], GameTextUtil.GetText("SCRATCH_ROOT_TYPE_COMING_TAB") );
				}
				if( idx == GACHA_TAB_2 )
				{
					UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_TAB_LABEL_1], GameTextUtil.GetText("SCRATCH_ROOT_TYPE_COMING_TAB") );
				}
				if( idx == GACHA_TAB_3 )
				{
					UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_TAB_LABEL_2], GameTextUtil.GetText("SCRATCH_ROOT_TYPE_COMING_TAB") );
				}
				if( idx == GACHA_TAB_4 )
				{
					UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_TAB_LABEL_3], GameTextUtil.GetText("SCRATCH_ROOT_TYPE_COMING_TAB") );
				}
			}
		}
		//----------------------------------------v201404ev----------------------------------

		for( int idx = 0; idx < GACHA_TAB_MAX; idx++ )
		{
			if( m_GachaMasterData[idx] == null )
			{
				continue;
			}
			Singleton<GachaResourceMaster>.Instance.ResourceLoadRequest(this.m_GachaMasterData[idx].url_img, idx);
		}

		// Polls once more after all the requests. A banner already loaded is shown at once;
		// otherwise the overlay starts.
		RenderGachaTexture();

		UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_GACHA_WEBVIEW_ROOT], false );
	}
	
	/// <summary>
	/// Leaving the page always ends the SCRATCH loading overlay. The method always returns false.
	/// </summary>
	public override bool PageSwitchEventDisableAfter(MAINMENU_SEQ eNextMainMenuSeq)
	{
		base.PageSwitchEventDisableAfter( eNextMainMenuSeq );
		if(Singleton<LoadingManager>.Instance != null )
		{
			Singleton<LoadingManager>.Instance.RequestLoadingFinish( LOADING_TYPE.SCRATCH );
		}
		return false;
	}

	private void WindowSwitch( int nWindowType )
	{
		// A repeat call for the current tab changes nothing, including the count and the banner
		// latch.
		if(m_WindowNow == nWindowType)
		{
			return;
		}

		m_WindowNow = nWindowType;
		if( m_WindowNow == GACHA_TAB_NONE )
		{
			return;
		}

		MasterDataGacha getGachaData;
		getGachaData = m_GachaMasterData[nWindowType];

		// The count uses integer division of currency by price. For example, have_stone 25 with
		// price 5 gives 5 plays. Types 1 to 6 are handled; any other type keeps the previous
		// m_GachaMoreCt.
		switch(getGachaData.type){
		case 1://看板娘100
			this.m_GachaMoreCt = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt/getGachaData.price;
			MainMenuFixLayerLinker.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_GACHA_NORMAL"));
			break;
		case 2://レアガチャ
		case 4://プレミウムガチャ
			this.m_GachaMoreCt = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone/getGachaData.price;
			MainMenuFixLayerLinker.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_GACHA_RARE"));
			break;
		case 3://コラボ
		case 6://ゆめたまタイムガチャ
			this.m_GachaMoreCt = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone/getGachaData.price;
			MainMenuFixLayerLinker.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_GACHA_COLLABO"));
			break;
		case 5://ランチガチャ
			//ランチガチャではあと何回まわせる！がでていないので、1を代入。
			this.m_GachaMoreCt = 1;
			MainMenuFixLayerLinker.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_GACHA_LUNCH"));
			break;
		}
		// Only the selected tab's window is enabled, and its in-window label gets tab_name.
		switch( nWindowType )
		{
			case 0:
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab1, true );
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab2, false );
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab3, false );
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab4, false );
				UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_ACTIVE_TAB_LABEL_0], getGachaData.tab_name );
				break;
			case 1:
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab1, false );
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab2, true );
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab3, false );
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab4, false );
				UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_ACTIVE_TAB_LABEL_1], getGachaData.tab_name );
				break;
			case 2:
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab1, false );
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab2, false );
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab3, true );
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab4, false );
				UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_ACTIVE_TAB_LABEL_2], getGachaData.tab_name );
				break;
			case 3:
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab1, false );
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab2, false );
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab3, false );
				UnityUtil.SetObjectEnabledOnce( m_WindowCurrentTab4, true );
				UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_ACTIVE_TAB_LABEL_3], getGachaData.tab_name );
				break;
			default:
				Debug.LogError("WindowSwitch Type Error!");
				break;
		}

		//このガチャあと何回まわせる!
		if(m_GachaMoreCt > 0)
		{
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_GACHA_COUNT_MARK], true );
			UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_GACHA_COUNT_NUM], m_GachaMoreCt );
		}
		else
		{
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_GACHA_COUNT_MARK], false );
		}

		// Clearing the latch makes RenderGachaTexture apply the new tab's banner, or start the
		// overlay if that banner is still loading.
		m_ResourceAllOK = false;
		RenderGachaTexture();
	}

	/// <summary>
	/// Passed to WebViewObject.Init as the JavaScript callback. It only logs the message.
	/// </summary>
	public static void CallFromJS( string strCallBackMsg )
	{
		Debug.Log( string.Format( "CallFromJS[{0}]", strCallBackMsg ) );
		DebugLogger.StatAdd( string.Format( "CallFromJS[{0}]", strCallBackMsg ) );
	}

	private void SetWebView()
	{
		// Margins in screen pixels for the web view. Only the bottom starts non-zero (78 layout
		// units), leaving room below the page.
		float webBackTop = 0;
		float webBackRight = 0;
		float webBackLeft = 0;
		float webBottom = 78f;

		float scrW = UnityEngine.Screen.width;
		float scrH = UnityEngine.Screen.height;
		
		// 画面がNGUIの解像度より横長だったら、左右にはみ出るので黒帯をつける
		float ratio = NGUI_SCREEN_RESOLUTION_W / NGUI_SCREEN_RESOLUTION_H;
		float ratio2 = scrW / scrH;	
		// For example, on a 1280x960 screen, fittingW = 960 * 640 / 960 = 640, giving 320-pixel
		// bars on each side.
		if( ratio < ratio2 )
		{
			float fittingW = scrH * NGUI_SCREEN_RESOLUTION_W / NGUI_SCREEN_RESOLUTION_H;
			webBackLeft = (scrW - fittingW) / 2;
			webBackRight = webBackLeft;
			
			m_WidthMarzine = webBackRight;
		}
		
		// Pixels per layout unit across the usable width. In the same example, (1280 - 640) / 640
		// = 1, so the bottom margin stays 78.
		float rate = (scrW - m_WidthMarzine*2f) / NGUI_SCREEN_RESOLUTION_W;
		webBottom = webBottom * rate;

		m_WebViewObject = new WebViewObject();
		// The component added to the WebViewObject node is the reference the rest of the class
		// uses.
		m_WebViewObject = m_WebViewObjectRoot.AddComponent<WebViewObject>();

		m_WebViewObject.ClearCache();
		m_WebViewObject.Init( new System.Action<string>(CallFromJS) );
		// Each margin is truncated to an int.
		m_WebViewObject.SetMargins( (int)webBackLeft, (int)webBackTop, (int)webBackRight, (int)webBottom );
		m_WebViewObject.SetBounce();
	}
}
