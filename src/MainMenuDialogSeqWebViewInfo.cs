/*
 * Shows the page at MainMenuParam.m_DialogWebViewURL in a native web view fitted to the 640x960
 * layout area, with close and back-to-top buttons. On activation, LayoutSwitchSetting creates the
 * WebViewObject component through SetWebView if there is none. It then loads the URL, marks the
 * dialog open and sets the back button's label. Update closes the view on the hardware back key or
 * the close button by hiding and destroying the component and calling DialogEnd. The back button
 * reloads the starting URL.
 */
using UnityEngine;

public class MainMenuDialogSeqWebViewInfo : LayoutSwitchSeq
{
	private const int LINKER_OK = 0;
	private const int LINKER_INFORMATION = 1;
	private const int LINKER_WEBVIEW_ROOT = 2;
	private const int LINKER_WEBVIEW_BUTTON_CLOSE = 3;
	private const int LINKER_WEBVIEW_BUTTON_BACK = 4;
	private const int LINKER_WEBVIEW_BUTTON_BACK_MSG = 5;
	private const int LINKER_MAX = 6;

	//画面サイズ 640 x 960
	private const float NGUI_SCREEN_RESOLUTION_W = 640f;
	private const float NGUI_SCREEN_RESOLUTION_H = 960f;

	/***********************************/
	/*	WebView
	/***********************************/
	private WebViewObject m_WebViewObject = null;
	private GameObject m_WebViewObjectRoot = null;

	/// <summary>
	/// Left and right margin in pixels, set only on screens wider than 2:3. SetWebView subtracts it
	/// twice from the width when scaling the bottom margin.
	/// </summary>
	private float m_WidthMarzine = 0f;				//	確保したマージン幅

	//	スペルカードなどをウエブ表示中フラグ
	private bool m_IsWebView = false;

	GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];

	protected override void Start()
	{
		base.Start();
		
		m_WebViewObjectRoot = UnityUtil.GetChildNode( gameObject, "WebViewObject" );
		
		//WebView ROOT
		m_LinkerObject[LINKER_WEBVIEW_ROOT] = UnityUtil.GetChildNode( gameObject, "WebViewRoot" );
		m_LinkerObject[LINKER_WEBVIEW_BUTTON_CLOSE] = UnityUtil.GetChildNode( m_LinkerObject[LINKER_WEBVIEW_ROOT], "ButtonClose" );
		m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK] = UnityUtil.GetChildNode( m_LinkerObject[LINKER_WEBVIEW_ROOT], "ButtonBack" );
		m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK_MSG] = UnityUtil.GetChildNode( m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK], "ButtonMsg" );
	}

	
	public void Update( )
	{
		if( LayoutSwitchUpdate() == false )
		{
			return;
		}


		// The hardware back key is acted on only while m_IsWebView is set, so a press after
		// closing does nothing here.
		if( Input2DManager.Instance.m_BackButonInputTrigger &&
		    m_IsWebView )
	    {
			//ユーザーの入力を無視する
			UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_WEBVIEW_ROOT], false );
			
			if (m_WebViewObject != null)
			{
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
				
				m_WebViewObject.SetVisibility(false);
				// Destroy removes only the component, at the end of the frame. After that, Unity's
				// null comparison treats m_WebViewObject as null, so the next activation builds a
				// new one.
				Destroy(m_WebViewObject);
			}

			m_IsWebView = false;
		    Singleton<MainMenuDialogManager>.Instance.DialogEnd();

			MainMenuParam.m_IsDialog = false;
	    }

		if( Input2DManager.Instance.m_TouchObjectRelease != null && 
			Input2DManager.Instance.m_TouchObjectReleaseEqualTriger  )
		{
			if( m_WebViewObject != null )
			{
				if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK] )
				{
					//トップページへ戻る
					m_WebViewObject.LoadURL( MainMenuParam.m_DialogWebViewURL );
				}
			}
			
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_WEBVIEW_BUTTON_CLOSE] )
			{
				//ユーザーの入力を無視する
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_WEBVIEW_ROOT], false );
				
				if (m_WebViewObject != null)
				{
					SoundUtil.PlaySE( SEID.SE_MENU_RET );

					m_WebViewObject.SetVisibility(false);
					Destroy(m_WebViewObject);
				}

				m_IsWebView = false;
				
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();

			    MainMenuParam.m_IsDialog = false;
			}
				
			return;
		}


	}

	//override
	protected override void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting( bActive );
		if( bActive == false )
		{
			return;
		}

		// A component from an earlier activation is reused while it still exists.
		if( m_WebViewObject == null )
		{
			SetWebView();
		}
				
		UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_WEBVIEW_ROOT], false);

		if (m_WebViewObject != null)
		{
			m_WebViewObject.LoadURL(MainMenuParam.m_DialogWebViewURL);
			m_WebViewObject.SetVisibility(true);
		}

		m_IsWebView = true;

	    MainMenuParam.m_IsDialog = true;

		UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_WEBVIEW_ROOT], true);

		// A caller-supplied text key is used for one opening only, since it is cleared here;
		// without one the news label is shown.
		if(MainMenuParam.m_DialogWebViewBackKey != null)
		{
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK_MSG], GameTextUtil.GetText( MainMenuParam.m_DialogWebViewBackKey ));
			MainMenuParam.m_DialogWebViewBackKey = null;
		}
		else
		{
			//	ニュース用（1番最初の初期化でつかう）
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK_MSG], GameTextUtil.GetText( "BTN_BACK_TOPPAGE_NEWS" ));
		}
	}

	private void SetWebView()
	{
		float marginL = 0f;
		float marginT = 0f;
		float marginR = 0f;
		// Bottom margin of 67 in 640-wide layout units, converted to screen pixels below.
		float marginB = 67f;

		float width = Screen.width;
		float height = Screen.height;

		//横長の画面では左右に隙間を設ける
		float scale = NGUI_SCREEN_RESOLUTION_W / NGUI_SCREEN_RESOLUTION_H;
		float screenRatio = width / height;
		// On a 1536x2048 screen the ratio 0.75 exceeds 0.667, so the view is 2048*640/960 =
		// 1365.33 wide and each side gets (1536-1365.33)/2 = 85.33. A 1080x1920 screen (0.5625)
		// gets no side margins.
		if (scale < screenRatio)
		{
			float webViewWidth = height * NGUI_SCREEN_RESOLUTION_W / NGUI_SCREEN_RESOLUTION_H;
			marginL = (width - webViewWidth) / 2;
			marginR = marginL;
			
			m_WidthMarzine = marginR;
		}

		// This is the ratio of the used width to 640. For example, 1365.33/640 = 2.13 gives a
		// bottom margin of 142 after the int cast, and 1080/640 = 1.6875 gives 113.
		float scaleMargin = ( ( ( width - m_WidthMarzine * 2 ) / NGUI_SCREEN_RESOLUTION_W ) );

		marginT *= scaleMargin;
		marginB *= scaleMargin;

		// The component goes on the WebViewObject child found in Start, so Start must have run
		// before the first activation.
		m_WebViewObject = m_WebViewObjectRoot.AddComponent<WebViewObject>();
		m_WebViewObject.Init();

		m_WebViewObject.SetMargins((int)marginL, (int)marginT, (int)marginR, (int)marginB);
	}
}
