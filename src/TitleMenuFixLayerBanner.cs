/*
 * Shows a patch-supplied banner on the title menu and opens its link when tapped.
 * TitleMenuFixLayerBanner hides the banner root at Start and adds a BannerSetting component. That
 * component waits for PatchManager's banner request, loads the image or falls back to a bundled
 * texture and default data, and then sets m_BannerSettingOK. Each frame, Update shows the root
 * once that flag is set, unless the patch text BANNER_DISABLE is "1". It handles taps only when
 * m_BannerTouchActive is true and banner data exists.
 */
using UnityEngine;
using System.Collections;

public class TitleMenuFixLayerBanner : MonoBehaviour {

    GameObject m_BannerRoot = null;
    GameObject m_BannerButton = null;
    BannerSetting m_BannerSetting = null;
	
	public bool m_BannerTouchActive = false;
	
	protected virtual void Start () 
	{
        m_BannerRoot = UnityUtil.GetChildNode(this.gameObject, "CustomURLScheme");
        m_BannerButton = UnityUtil.GetChildNode(m_BannerRoot, "Button");
        // The added component's Start runs later than this method, so m_BannerObj is assigned
        // before the coroutine uses it.
        m_BannerSetting = this.gameObject.AddComponent<BannerSetting>();
        m_BannerSetting.m_BannerObj = m_BannerButton;
        UnityUtil.SetObjectEnabled(m_BannerRoot, false);
	}
	
	public void Update () 
	{

        if (m_BannerSetting != null && m_BannerSetting.m_BannerSettingOK == true)
        {
            //リソースダウンロードが完了している＆収録物の画像表示がOKの時
            if (Singleton<PatchManager>.Instance != null)
            {
                string v_disable = Singleton<PatchManager>.Instance.GetPatchText("BANNER_DISABLE");
                // When the banner is disabled, this return also skips the touch handling below, so
                // the banner can be neither shown nor tapped.
                if (v_disable != null && v_disable == "1")
                {
                    //バナー表示自体がオフなので再度表示する必要はない
                    return;
                }
            }
	
            if (m_BannerSetting.m_BannerStruct == null)
            {
                //データがまだ取得できていない
                return;
            }

            if (UnityUtil.ChkObjectEnabled(m_BannerRoot) == false)
            {
                UnityUtil.SetObjectEnabled(m_BannerRoot, true);
            }
        }
		
		// This flag is set from outside. While it is false, taps are ignored even if the banner is
		// visible.
		if (m_BannerTouchActive == false)
		{
			//タッチ無効
			return;
		}
	
		if (Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_BannerButton && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true &&
            m_BannerSetting != null && m_BannerSetting.m_BannerStruct != null)
		{
            // A non-empty web_link wins. Otherwise a non-empty app_name leads to install checks on
            // app_name and then app_scheme, and either match opens app_scheme. If neither matches,
            // app_store opens. For example, with web_link empty and neither name installed,
            // app_store opens.
            if (m_BannerSetting.m_BannerStruct.web_link != null && m_BannerSetting.m_BannerStruct.web_link.Length > 0)
            {
                //URL直なので直接アクセス
                Application.OpenURL(m_BannerSetting.m_BannerStruct.web_link);
            }
            else if (m_BannerSetting.m_BannerStruct.app_name != null && m_BannerSetting.m_BannerStruct.app_name.Length > 0)
            {
                //アプリパスの場合
                if (CustomURLSchemeUtil.CheckInstalledPackage(m_BannerSetting.m_BannerStruct.app_name) == true)
                {
                    //インストール済み
                    Application.OpenURL(m_BannerSetting.m_BannerStruct.app_scheme);
                }
                else if (CustomURLSchemeUtil.CheckInstalledPackage(m_BannerSetting.m_BannerStruct.app_scheme) == true)
                {
                    //インストール済み
                    Application.OpenURL(m_BannerSetting.m_BannerStruct.app_scheme);
                }
                else
                {
                    //ストアへ
                    Application.OpenURL(m_BannerSetting.m_BannerStruct.app_store);
                }
            }
		}
	
	}
	
	
}

public class BannerSetting : MonoBehaviour
{
    public GameObject m_BannerObj = null;
    public bool m_BannerSettingOK = false;
    public PatchStructBanner m_BannerStruct = null;

    protected void Start()
    {
        StartCoroutine(PatchUpdateMain());
    }

    public IEnumerator PatchUpdateMain()
    {
        //----------------------------------
        //バナー取得
        //----------------------------------
        //取得完了まで待つ
        while (true)
        {
            // Yields before the first check, so at least one frame passes. The loop runs until
            // PatchManager exists and reports the banner request finished.
            yield return 0;
            if (Singleton<PatchManager>.Instance != null && Singleton<PatchManager>.Instance.CheckRequestFinishBanner() == true)
            {
                //完了している
                break;
            }
        }

        m_BannerStruct = Singleton<PatchManager>.Instance.GetActiveBanner();

        bool v_bBannerAllOK = false;

        if (m_BannerStruct != null && m_BannerStruct.banner != null && m_BannerStruct.banner != string.Empty)
        {
            WWW v_cWWW = new WWW(m_BannerStruct.banner);

            yield return v_cWWW;

            // A texture 10 pixels wide or narrower counts as a failure, the same as an error or a
            // missing texture.
            if (v_cWWW != null && v_cWWW.isDone == true && v_cWWW.error == null && v_cWWW.texture != null && v_cWWW.texture.width > 10)
            {
                //成功
                m_BannerObj.renderer.material.SetTexture("_MainTex", v_cWWW.texture);
                v_bBannerAllOK = true;
            }
            else
            {
                //取得失敗
                Debug.LogError("Banner Resource Error!");
            }

            // Reached on both success and failure, so the request is always disposed once it was
            // made.
            v_cWWW.Dispose();
            v_cWWW = null;
        }

        // This is also reached when there is no banner URL at all. In that case the bundled
        // texture and PatchManager.GetDefaultBanner replace whatever was fetched.
        if (v_bBannerAllOK == false)
        {
            //失敗時のデフォルト設定
            Debug.LogError("Default Banner Setting");
            m_BannerObj.renderer.material.SetTexture("_MainTex", Resources.Load("CardDM/Banner/DG_Banner") as Texture2D);
            m_BannerStruct = PatchManager.GetDefaultBanner();
        }
        
        // Set last, so Update only sees the ready flag after the texture and data are in place.
        m_BannerSettingOK = true;
    }

}
