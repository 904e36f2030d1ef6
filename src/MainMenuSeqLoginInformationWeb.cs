/*
 * Shows a web view over the menu and goes back to the previous page when it is closed. Start finds
 * the view root and close button, attaches a WebViewObject and sizes it with SetWebView. Each
 * forward entry re-adds the component if it was destroyed, loads a fixed URL and shows it. Closing
 * by the back button or the close button hides the root, destroys the component and requests
 * SEQ_SWITCH_PAGE.
 */
using UnityEngine;


public class MainMenuSeqLoginInformationWeb : MainMenuSeq {

	private const int LINKER_OK				= 0;
	private const int LINKER_INFORMATION	= 1;
	private const int LINKER_WEBVIEW_ROOT	= 2;
	private const int LINKER_WEBVIEW_BUTTON_CLOSE	= 3;
	private const int LINKER_MAX			= 4;
	private GameObject[]	m_LinkerObject	= new GameObject[LINKER_MAX];

	private WebViewObject m_WebViewObject;
	private GameObject m_WebViewObjectRoot;

	/// <summary>
	/// This is the NGUI layout size; SetWebView fits the web view to this 640x960 (2:3) area.
	/// </summary>
	private const float NGUI_SCREEN_RESOLUTION_W	= 640f;
	private const float NGUI_SCREEN_RESOLUTION_H	= 960f;

	/// <summary>
	/// This is the side margin in screen pixels, set by SetWebView only when the screen is wider
	/// than 2:3. It stays 0 otherwise and is kept between calls.
	/// </summary>
	private float m_WidthMarzine = 0f;

	/// <summary>
	/// This is true while the web view is shown, and the back button acts only when it is set.
	/// </summary>
	private bool m_IsWebView		= false;

	public MainMenuSeqLoginInformationWeb() {
	}

	protected override void Start() {
		base.Start();

		m_WebViewObjectRoot = UnityUtil.GetChildNode(gameObject, "WebViewObject");

		m_LinkerObject[LINKER_WEBVIEW_ROOT]		= UnityUtil.GetChildNode(gameObject, "WebViewRoot");
		m_LinkerObject[LINKER_WEBVIEW_BUTTON_CLOSE]		= UnityUtil.GetChildNode(m_LinkerObject[LINKER_WEBVIEW_ROOT], "ButtonClose");

		m_WebViewObject = new WebViewObject();
		m_WebViewObject = m_WebViewObjectRoot.AddComponent<WebViewObject>();
		SetWebView();

		m_ResumePatchUpdateRequest = false;
	}

	public void Update() {
		if (PageSwitchUpdate() == false) {
			return;
		}

		// さかのぼる
		if (Input2DManager.Instance.m_BackButonInputTrigger == true) {
			// Back input does nothing unless the web view is showing.
			if (m_IsWebView == true) {
				UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_WEBVIEW_ROOT], false);
				if(m_WebViewObject != null)
				{
					SoundUtil.PlaySE(SEID.SE_MENU_RET);
					m_WebViewObject.SetVisibility(false);
					// Destroying the component leaves m_WebViewObject as a destroyed Unity object,
					// which compares equal to null, so a later page entry adds a new component
					// before loading the URL.
					Destroy(m_WebViewObject);
				}
				m_IsWebView = false;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
			}
		}

		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_WEBVIEW_BUTTON_CLOSE]) {
				UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_WEBVIEW_ROOT], false);
				if(m_WebViewObject != null)
				{
					SoundUtil.PlaySE(SEID.SE_MENU_RET);
					m_WebViewObject.SetVisibility(false);
					Destroy(m_WebViewObject);
				}
				m_IsWebView = false;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
			}
		}
	}

	//--------------------------------------------------------------------------
	// ページ切り替え時のステートへの指定
	//--------------------------------------------------------------------------
	protected override void PageSwitchSetting(bool bActive, bool bBack) {
		base.PageSwitchSetting(bActive, bBack);
		if (bActive == false) {
			return;
		}

		// A return from another page leaves the web view as it is.
		if (bBack == true) {
			// 戻った
			return;
		}

		UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_WEBVIEW_ROOT], false);
		// Re-adding the component also reruns SetWebView, so Init and the margins are applied to
		// the new component before loading.
		if(m_WebViewObject == null && m_WebViewObjectRoot != null)
		{
			m_WebViewObject = m_WebViewObjectRoot.AddComponent<WebViewObject>();
			SetWebView();
		}
		if(m_WebViewObject != null)
		{
			m_WebViewObject.LoadURL("https://www.google.co.jp/");
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			m_WebViewObject.SetVisibility(true);
			m_IsWebView = true;

			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_WEBVIEW_ROOT], true);
		}
	}

	private void SetWebView()
	{
		float l_Left = 0f;	// 左端からの距離
		float l_Top = 0f;	// 上端からの距離
		float l_Right = 0f;	// 右端からの距離
		float l_Bottom = 78f;	// 下端からの距離

		float l_ScreenWidth = Screen.width;
		float l_ScreenHeight = Screen.height;

		float l_GameScreenAspect1 = NGUI_SCREEN_RESOLUTION_W / NGUI_SCREEN_RESOLUTION_H;
		float l_GameScreenAspect2 = l_ScreenWidth / l_ScreenHeight;
		
		// 640 : 960に表示する処理
		if (l_GameScreenAspect1 < l_GameScreenAspect2) {
			float l_ScreenWidthBase = l_ScreenHeight * NGUI_SCREEN_RESOLUTION_W / NGUI_SCREEN_RESOLUTION_H;
			l_Left = (l_ScreenWidth - l_ScreenWidthBase) / 2.0f;
			l_Right = l_Left;
			m_WidthMarzine = l_Right;
		}

		// The scale maps NGUI units to pixels over the used width, so the 78-unit bottom margin
		// follows the screen. At 1080x1920 no side margin applies, the scale is 1.6875, and the
		// bottom becomes 131.625, truncated to 131.
		float l_Scale = (l_ScreenWidth - m_WidthMarzine * 2) / NGUI_SCREEN_RESOLUTION_W;
		l_Bottom *= l_Scale;


		m_WebViewObject.Init(null);
		m_WebViewObject.SetMargins((int)l_Left, (int)l_Top, (int)l_Right, (int)l_Bottom);
	}
}
