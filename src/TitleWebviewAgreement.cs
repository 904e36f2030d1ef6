/*
 * Title-screen layout that shows a terms or privacy page in a native web view. When
 * LayoutSwitchSetting activates the layout, it creates the view once through SetWebView and loads
 * the page chosen by the PlayerPrefs "agree_ok" flag. Update handles the Android back key and a
 * close button, which hide and destroy the view. They then request the policy dialog if the flag
 * is set, or the agreement dialog if not. Start must run first because it fills the linker slots
 * that the other methods read.
 */
using UnityEngine;

public class TitleWebviewAgreement : LayoutSwitchSeq
{

    // TitleWebviewAgreementのLinker
    const int LINKER_OK				 = 0;
    /// <summary>
    /// These constants index m_LinkerObject and LINKER_MAX sizes it. Start fills only the root,
    /// close and back slots.
    /// </summary>
    const int LINKER_INFORMATION		 = 1;
    const int LINKER_WEBVIEW_ROOT		 = 2;
    const int LINKER_WEBVIEW_BUTTON_CLOSE = 3;
    const int LINKER_WEBVIEW_BUTTON_BACK = 4;
    const int LINKER_WEBVIEW_BUTTON_BACK_MSG = 5;
    const int LINKER_MAX				 = 6;

    // NGUI作成時のスクリーン解像度
    private const float NGUI_SCREEN_RESOLUTION_W = 640.0f;
    /// <summary>
    /// The reference layout is 640x960. Its width-to-height ratio, 2:3, equals the NGUI_ASPECT of
    /// 0.6666667 in SetWebView.
    /// </summary>
    private const float NGUI_SCREEN_RESOLUTION_H = 960.0f;

    Dialog m_DialogTransferDisable; // 複雑なのでConfirmDialogを使わない糞仕様なパネル

    //各コンポーネント格納
    private UILabel m_CloseButtonText;
    private UILabel m_TopButtonText;

    //オブジェクト格納
    private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];

    //webview格納
    private WebViewObject m_webViewObject;

    //webviewのURL
    private string m_WebviewUrl = string.Empty;
    /// <summary>
    /// This page is loaded while "agree_ok" is 0. The URL on the next line is loaded when the flag
    /// is nonzero.
    /// </summary>
    private string m_AgreementUrl = "http://mobile.publisher.example/reg/rules/index2.html";
    private string m_PolicytUrl = "http://mobile.publisher.example/reg/dg/privacy/";
    //webviewが有効かどうか
    private bool m_IsWebviewActive;
    /// <summary>
    /// Set to true when the page is shown and false when it is dismissed. It gates the back-key
    /// handling in Update.
    /// </summary>
    private bool m_IsWebView;

    //webviewのマージン（左）
    private float m_WidthMarzine;

    protected override void Start()
    {
        base.Start();
        // Looks up the buttons and web-view root by child name and fills the button labels from
        // game text keys.
        m_LinkerObject[LINKER_WEBVIEW_BUTTON_CLOSE] = UnityUtil.GetChildNode(gameObject, "ButtonClose");
        m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK] = UnityUtil.GetChildNode(gameObject, "ButtonBack");
        m_LinkerObject[LINKER_WEBVIEW_ROOT] = UnityUtil.GetChildNode(gameObject, "WebViewObject");
        m_CloseButtonText = UnityUtil.GetChildNode(gameObject, "ButtonMsg1").GetComponent<UILabel>();
        m_TopButtonText = UnityUtil.GetChildNode(gameObject, "ButtonMsg2").GetComponent<UILabel>();
        m_CloseButtonText.text = Singleton<GameTextManager>.Instance.GetText("BTN_BACK_WEBVIEW_CLOSE");
        m_TopButtonText.text = Singleton<GameTextManager>.Instance.GetText("BTN_BACK_WEBVIEW_TOPPAGE");
        return;
    }
    // Update is called once per frame
    public void Update()
    {
        // Input is ignored while the layout switch is still in progress.
        if (!LayoutSwitchUpdate())
        {
            return;
        }



        //Androidの戻るボタンが押されたときの処理
        if (Input2DManager.Instance.m_BackButonInputTrigger && m_IsWebView)
        {
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_WEBVIEW_ROOT], false);
            if (m_webViewObject != null)
            {
                SoundUtil.PlaySE(SEID.SE_MENU_RET);
                m_webViewObject.SetVisibility(false);
                Destroy(m_webViewObject);
            }
            m_IsWebView = false;

            // A nonzero flag means the agreement was already accepted, so the flow returns to the
            // policy dialog.
            if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
            {
                Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_POLICY_DIALOG, false);
            }
            else
            {
                Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_AGREEMENT_DIALOG, false);
            }

        }

        //アップデート処理
        if (Input2DManager.Instance.m_TouchObjectRelease != null &&
            Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
        {
            //リロードボタン
            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_WEBVIEW_BUTTON_BACK] && m_webViewObject != null)
            {

                // The back button reloads the starting page for the current flag rather than
                // navigating back in history.
                if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
                {
                    m_WebviewUrl = m_PolicytUrl;
                }
                else
                {
                    m_WebviewUrl = m_AgreementUrl;
                }
                m_webViewObject.LoadURL(m_WebviewUrl);
            }
            //戻るボタン
            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_WEBVIEW_BUTTON_CLOSE])
            {
                UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_WEBVIEW_ROOT], false);
                if (m_webViewObject != null)
                {
                    //キャンセル音
                    SoundUtil.PlaySE(SEID.SE_MENU_RET);
                }
                m_webViewObject.SetVisibility(false);
                Destroy(m_webViewObject);

                if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
                {
                    Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_POLICY_DIALOG, false);
                }
                else
                {
                    Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_AGREEMENT_DIALOG, false);
                }
                m_IsWebView = false;
            }
        }
    }
    //アクティブ時のグラフィック設定
    //SwitchSequence::Setup から呼ばれます、
    //クエストに入ったときなどのState下がるタイミングでフォールスになります。
    protected override void LayoutSwitchSetting(bool bActive)
    {
        base.LayoutSwitchSetting(bActive);
        if (!bActive)
        {
            return;
        }
		// The view is built only on the first activation. Later activations reuse it and just
		// reload the URL.
		if (m_webViewObject == null) {
            //webview生成処理
            SetWebView();
         }
        UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_WEBVIEW_ROOT], false);

        //webview起動時にURL指定
        if (m_webViewObject != null)
        {

            if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
            {
                m_WebviewUrl = m_PolicytUrl;
            }
            else
            {
                m_WebviewUrl = m_AgreementUrl;
            }
            m_webViewObject.LoadURL(m_WebviewUrl);
            m_webViewObject.SetVisibility(true);
        }
        m_IsWebView = true;
        // Marks a dialog as open for other menus through the shared MainMenuParam state.
        MainMenuParam.m_IsDialog = true;
        UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_WEBVIEW_ROOT], true);

        return;
    }

    //webview開始処理
    private void SetWebView()
    {
        float left = 0f;
        float top = 0f;
        float right = 0f;
        // The bottom margin of 67 is in 640-wide reference units and is scaled below.
        float bottom = 67f;

        float devWidth = Screen.width;
        float devHeight = Screen.height;

        // 機種の解像度ごとの小センター位置の設定
        const float NGUI_ASPECT = 0.6666667f;

        float assumedWidth = devWidth;

        // Example: on 1536x2048 the aspect is 0.75, which is wider than 2:3. The 2:3 width is
        // 2048*640/960 ≈ 1365.3, so left and right are both ≈ 85.3. On 1080x1920 the aspect is
        // 0.5625, so no side margin is added.
        float nowAspect = devWidth / devHeight;

        // 3:2 より横幅がある機種はガードして中央寄せにする
        if (NGUI_ASPECT < nowAspect)
        {
            // 3:2に対して調節しなくていけない場合
            float onlyNgui3_2width = (devHeight * NGUI_SCREEN_RESOLUTION_W) / NGUI_SCREEN_RESOLUTION_H;
            left = (devWidth - onlyNgui3_2width) / 2.0f;
            right = left;

            m_WidthMarzine = right;
        }
        // 実機の解像度（左右）に比率を合わせて拡大率を算出
        float changShape = (devWidth - m_WidthMarzine * 2f) / NGUI_SCREEN_RESOLUTION_W;

        // 底面と上面と拡大率比較して上げる
        top *= changShape;
        bottom *= changShape;

        // webview描画の設定
        m_webViewObject = m_LinkerObject[LINKER_WEBVIEW_ROOT].AddComponent<WebViewObject>();
        m_webViewObject.Init(null);
        // The int casts truncate, so 142.9 becomes 142 and 85.3 becomes 85.
        m_webViewObject.SetMargins((int)left, (int)top, (int)right, (int)bottom);

        return;
    }


}
