/*
 * Downloads two JSON lists, keyed text entries and banner entries, and answers lookups on them
 * once they have arrived. Callers raise per-list request counters with PatchUpdateRequest. From
 * the second Update on, any mismatch with the working counters starts PatchUpdateMainLoop, which
 * copies the counts, clears the matching acquired flags and runs PatchUpdateMain to fetch and
 * parse. Text fetches repeat until a body arrives, while banner fetches give up after a bounded
 * number of failures and fall back to a default entry. Readers poll CheckRequestFinishText or
 * CheckRequestFinishBanner, and the lookups return empty or null until the flags are set.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

using UnityEngine;
using System;

/// <summary>
/// LitJson fills these public fields by matching JSON property names to field names, so renaming a
/// field changes which property it reads. The key is matched by exact, case-sensitive comparison in
/// GetPatchText and IsFindPatchKey.
/// </summary>
public class PatchStructText
{
    public string key;
    public string param;
};
/// <summary>
/// One banner entry, filled by LitJson from JSON properties of the same names. GetActiveBanner
/// keeps it only when platform is 1 or 2, and checks the timing window only when both timing fields
/// are non-zero.
/// </summary>
public class PatchStructBanner
{
    public string name;
    public int platform;
    public uint timing_start;
    public uint timing_end;

    public string banner;
    public string web_link;
    public string app_name;
    public string app_scheme;
    public string app_store;
};



public class PatchManager : Singleton<PatchManager>
{
    // 共通パッチ(テキスト)
    public PatchStructText[] m_PatchStructText = null;
    /// <summary>
    /// Set true only at the end of a successful text fetch, and cleared when a new text run starts;
    /// while it is false, every text lookup answers as if no data existed.
    /// </summary>
    public bool m_PatchStructTextAcquired = false;

    // 共通パッチ(バナー)
    public PatchStructBanner[] m_PatchStructBanner = null;
    /// <summary>
    /// Set true at the end of every banner run, including one that gave up and used the default
    /// entry, so true does not by itself mean the download succeeded.
    /// </summary>
    public bool m_PatchStructBannerAcquired = false;

    // ---------------------------

    public bool m_Setup = false;

    /// <summary>
    /// The failure counter is tested after it is incremented, so 11 failed attempts happen before a
    /// banner run gives up.
    /// </summary>
    const int BANNER_RETRY_MAX	= 10;

    const string BANNER_ADDRESS = "http://patch.example/BannerDataList.txt";

    const string BANNER_SAFETY_IMAGE = "http://www.banner.example/bn/Default_Banner.jpg";
    const string BANNER_SAFETY_LINK = "http://mobile.banner.example/news/info.html";

    /// <summary>
    /// Set after each run finishes, from TimeManager's current time when that singleton exists,
    /// otherwise from the device clock.
    /// </summary>
    public DateTime m_PatchUpdateTime = new DateTime();

    /// <summary>
    /// Request counters only grow, through PatchUpdateRequest, and working counters are copied from
    /// them when a run starts. A pair that differs means a fetch is pending, so several requests
    /// made between frames collapse into one run.
    /// </summary>
    int m_PatchUpdateCtRequestText = 0;
    int m_PatchUpdateCtWorkingText = 0;
    int m_PatchUpdateCtRequestBanner = 0;
    int m_PatchUpdateCtWorkingBanner = 0;

    public void PatchUpdateRequest(bool bUpdateText, bool bUpdateBanner)
    {
        if(bUpdateText){
            m_PatchUpdateCtRequestText++;
        }
        if(bUpdateBanner){
            m_PatchUpdateCtRequestBanner++;
        }
    }

    //============================================================
    //  MonoBehaviour
    //============================================================
    protected override void Start()
    {
        base.Start();
    }

    void Update()
    {
        // The first Update only marks setup as done, so no fetch can start before the second
        // frame.
        if( m_Setup == false ){
            m_Setup = true;
            return;
        }

        // PatchUpdateMainLoop copies the counters before its first yield, so the next frame sees
        // them equal and starts no second run. A request that arrives during a run makes them
        // differ again, and another run then starts alongside it.
        if( (m_PatchUpdateCtWorkingBanner != m_PatchUpdateCtRequestBanner) ||
            (m_PatchUpdateCtWorkingText != m_PatchUpdateCtRequestText) )
        {
            StartCoroutine( PatchUpdateMainLoop() );          
        }
    }


    public bool CheckRequestFinishText()
    {
        // False while a text request is pending even if an earlier run succeeded: after
        // PatchUpdateRequest(true, false) this stays false until that run ends.
        if (m_PatchUpdateCtWorkingText != m_PatchUpdateCtRequestText) {
            return false;
        }

        if (m_PatchStructTextAcquired == false) {
            return false;
        }
        return true;
    }

    public bool CheckRequestFinishBanner()
    {
        // Because the banner run always sets its flag, this turns true even when every download
        // failed and only the default banner is present.
        if (m_PatchUpdateCtWorkingBanner != m_PatchUpdateCtRequestBanner) {
            return false;
        }

        if (m_PatchStructBannerAcquired == false) {
            return false;
        }
        return true;
    }



    //---------------------------------------------------
    // メインループ
    //---------------------------------------------------
    public IEnumerator PatchUpdateMainLoop()
    {
        // Each list is refetched only if its own counters differ, so a banner-only request leaves
        // the text data and its flag untouched.
        bool bUpdateText = (m_PatchUpdateCtWorkingText != m_PatchUpdateCtRequestText);
        bool bUpdateBanner = (m_PatchUpdateCtWorkingBanner != m_PatchUpdateCtRequestBanner);

        if( bUpdateBanner ){
            m_PatchStructBannerAcquired = false;
        }
        if( bUpdateText ){
            m_PatchStructTextAcquired = false;
        }

        m_PatchUpdateCtWorkingBanner = m_PatchUpdateCtRequestBanner;
        m_PatchUpdateCtWorkingText = m_PatchUpdateCtRequestText;

        yield return (StartCoroutine( PatchUpdateMain(bUpdateText, bUpdateBanner) ));

        // 更新時間取得
        if( Singleton<TimeManager>.Instance != null){
          m_PatchUpdateTime = Singleton<TimeManager>.Instance.m_TimeNow;
        }
        else{
          m_PatchUpdateTime = System.DateTime.Now;
        }

        PlayGameServiceUtil.AutoSignIn();

       yield return 0;
    }

    public IEnumerator PatchUpdateMain(bool bUpdateText, bool bUpdateBanner)
    {
        if (bUpdateText)
        {
            // There is no retry cap: the loop makes one attempt per completed download until a
            // non-empty body arrives, so the text flag and this coroutine wait as long as the
            // fetch keeps failing.
            while (true)
            {
                string strPatchMsg = string.Empty;

                // The tick count appended as a query value makes every attempt use a different
                // address.
                string strAddress = "http://patch.example/PatchDataList_3_2_0.txt?time=" + System.DateTime.Now.Ticks;

                WWW WWWPatchData = new WWW(strAddress);
                yield return WWWPatchData;

                // On an error the body is dropped and strPatchMsg stays empty, which sends the
                // loop round again.
                if (WWWPatchData.text != null && WWWPatchData.error == null)
                {
                    strPatchMsg = WWWPatchData.text;
                }
                else
                {
                    Debug.LogError("PatchDataList Error! - " + WWWPatchData.error);
                }
                WWWPatchData.Dispose();
                WWWPatchData = null;

                // 正常
                if (strPatchMsg != null && strPatchMsg.Length > 0)
                {
                    // Replaces the whole text array; any non-empty body ends the loop here.
                    m_PatchStructText = JsonMapper.ToObject<PatchStructText[]>(strPatchMsg);
                    yield return 0;
                    break;
                }

                Debug.LogError("PatchDataList Get Error... Continue!");
            }

            // コンテンツ取得完了
            m_PatchStructTextAcquired = true;


        }

        if (bUpdateBanner)
        {
            int nLoopCt = 0;
            while (true)
            {
                string strPatchMsg = string.Empty;
                string strAddress = "http://patch.example/BannerDataList.txt?time=" + System.DateTime.Now.Ticks;

                WWW WWWPatchData = new WWW(strAddress);
                yield return WWWPatchData;

                if (WWWPatchData.text != null && WWWPatchData.error == null)
                {
                    strPatchMsg = WWWPatchData.text;
                }
                else
                {
                    Debug.LogError("BannerDataList Error! - " + WWWPatchData.error);
                }
                WWWPatchData.Dispose();
                WWWPatchData = null;

                // 正常
                if (strPatchMsg != null && strPatchMsg.Length > 0)
                {
                    m_PatchStructBanner = JsonMapper.ToObject<PatchStructBanner[]>(strPatchMsg);
                    yield return 0;
                    break;
                }

                nLoopCt++;
                // Failures 1 to 10 retry, and the 11th gives up.
                if (nLoopCt > BANNER_RETRY_MAX)
                {
                    Debug.LogError("BannerDataList Get Error... GiveUp!");
                    break;
                }


                Debug.LogError("BannerDataList Get Error... Continue!");

            }

            // The array is not cleared before fetching, so after a give-up a list from an earlier
            // successful run is kept. The single default entry is used only when no list ever
            // arrived.
            if (m_PatchStructBanner == null)
            {
                Debug.LogError("Banner Safety ...");
                m_PatchStructBanner = new PatchStructBanner[1];
                m_PatchStructBanner[0] = GetDefaultBanner();
            }

            // コンテンツ取得完了
            m_PatchStructBannerAcquired = true;
        }
    }

    //---------------------------------------------------
    // キー存在確認(共通パッチ)
    //---------------------------------------------------
    public bool IsFindPatchKey(string strKey)
    {
        // Until the first text run completes, and while a new one is running, every key is
        // reported missing.
        if (m_PatchStructText == null || m_PatchStructTextAcquired == false)
        {
            return false;
        }

        for (int ii = 0; ii < m_PatchStructText.Length; ii++)
        {
            if (m_PatchStructText[ii].key != strKey)
            {
                continue;
            }

            return true;
        }
        return false;
    }

    //---------------------------------------------------
    // パッチテキスト取得(共通パッチ)
    //---------------------------------------------------
    public string GetPatchText(string strKey)
    {
        if (m_PatchStructText == null || m_PatchStructTextAcquired == false)
        {
            Debug.LogError("Patch TextInstance None! - " + strKey);
            return string.Empty;
        }

        // Returns the first match, so when keys are duplicated the later entries are never read. A
        // missing key and an unfetched list both give an empty string, logged at different levels.
        for (int ii = 0; ii < m_PatchStructText.Length; ii++)
        {
            if (m_PatchStructText[ii].key != strKey)
            {
                continue;
            }
            return m_PatchStructText[ii].param;
        }
        Debug.Log("Patch Key None! - " + strKey);
        return string.Empty;
    }

    public bool CheckPatchText(string strKey, string strText)
    {
        string strContents = GetPatchText(strKey);
        // An empty result passes, so a missing key never fails the check: a stored "abc" against
        // "abc" is true, against "abd" is false, and no entry at all is true.
        if (strContents.Length > 0 && strContents != strText)
        {
            return false;
        }
        return true;
    }


    //---------------------------------------------------
    // 有効バナー取得
    //---------------------------------------------------
    public PatchStructBanner GetActiveBanner()
    {
        if (m_PatchStructBannerAcquired == false)
        {
            Debug.LogError("Banner Not Acquire!");
            return null;
        }

        if (m_PatchStructBanner == null)
        {
            Debug.LogError("Banner None!");
            return null;
        }

        //----------------------------
        // プラットフォーム構築
        //----------------------------
        const int nVersion = 1;
        const int nPlatform = nVersion;

        //----------------------------
        // 期間内バナー取得
        //----------------------------
        TemplateList<PatchStructBanner> pArrayBanner = new TemplateList<PatchStructBanner>();
        // Keeps entries whose platform is nPlatform or 2; any other platform value is skipped.
        for (int ii = 0; ii < m_PatchStructBanner.Length; ii++)
        {
            // プラットホームが一致 or 全OS対応 以外不対象
            if (m_PatchStructBanner[ii].platform != nPlatform && m_PatchStructBanner[ii].platform != 2)
            {
                continue;
            }

            // 期間の中?
            if (m_PatchStructBanner[ii].timing_start != 0 && m_PatchStructBanner[ii].timing_end != 0)
            {
                // A zero in either timing field skips this test, so such an entry is shown at any
                // time. TimeManager must exist when a window is present.
                bool bResult = Singleton<TimeManager>.Instance.CheckWithinTime(
                                        m_PatchStructBanner[ii].timing_start,
                                        m_PatchStructBanner[ii].timing_end);
                if (bResult == false)
                {
                    continue;
                }
            }

            pArrayBanner.Add(m_PatchStructBanner[ii]);
        }

        //----------------------------
        // 登録数最低は?
        //----------------------------
        if (pArrayBanner.m_BufferSize > 0)
        {
            // Product of two draws, each from 1 to 999, so it is at most 998001 and fits in uint.
            // Example: draws of 37 and 500 give 18500, and with 3 eligible banners 18500 % 3 = 2
            // selects the third.
            uint nSeed = RandManager.GetRand(1, 1000) * RandManager.GetRand(1, 1000);
            int nIndex = (int)(nSeed % pArrayBanner.m_BufferSize);
            return pArrayBanner[nIndex];
        }

        //----------------------------
        // None
        //----------------------------
        return null;
    }


    //---------------------------------------------------
    // 初期Banner(リクエストBanner取得できない場合、時期を逃して表示されない場合)
    //---------------------------------------------------
    public static PatchStructBanner GetDefaultBanner()
    {
        // Built fresh on every call. Platform 2 and zero timings let it pass both filters in
        // GetActiveBanner at any time; the image field stays empty and only web_link is set.
        PatchStructBanner pData = new PatchStructBanner();

        pData.web_link = BANNER_SAFETY_LINK;
        pData.timing_start = 0;
        pData.timing_end = 0;
        pData.platform = 2;
        pData.name = string.Empty;
        pData.banner = string.Empty;
        pData.app_name = string.Empty;
        pData.app_scheme = string.Empty;
        pData.app_store = string.Empty;

        return pData;
    }
    
}
