/*
 * Debug page that loads character meshes from asset bundles, ten per page, and lays them out on
 * screen for inspection. SelectInfo and TestAssetBundle are plain data holders that the sequence
 * in this file does not use. PageSwitchSetting releases old requests and, when activating, loads
 * page 0 through SetupAssetBundle. SetupAssetBundle wraps the page number, clears old objects and
 * requests, and requests ids page*10 to page*10+9. Update waits until the manager is idle, then
 * places one finished result per frame into a five-by-two grid, and its buttons move between pages
 * by 1 or 10.
 */
using System;
using UnityEngine;

public class SelectInfo
{
    /// <summary>
    /// SELECT_NONE is the starting value of m_ObjNo and stands for no selection.
    /// </summary>
    public const int SELECT_NONE = -1;

    public GameObject m_Obj;

    public GameObject m_ObjButtonBg;
    public GameObject m_ObjButtonMsg;

    public bool m_ObjSelect;
    public int m_ObjNo = SELECT_NONE;
}

/// <summary>
/// Pairs a pack name with a file name. The parameterless constructor sets both to empty strings
/// rather than null.
/// </summary>
public class TestAssetBundle
{
    public string m_AssetBundlePack;

    public string m_AssetBundleFileName;

    public TestAssetBundle()
    {
        m_AssetBundlePack = string.Empty;
        m_AssetBundleFileName = string.Empty;
    }

    public TestAssetBundle(string strAssetBundlePack, string strAssetBundleName)
    {
        m_AssetBundlePack = strAssetBundlePack;
        m_AssetBundleFileName = strAssetBundleName;
    }
}

/// <summary>
/// アセットバンドル：デバッグ
/// </summary>
public class MainMenuSeqDebugAssetBundle : MainMenuSeq
{
    #region Enum

    private enum LINKER
    {
        LINKER_NEXT = 0,

        LINKER_PREV,

        LINKER_NEXT_02,

        LINKER_PREV_02,

        LINKER_ASSETBUNDLE_CURRENT,

        LINKER_ASSETBUNDLE_NAME,

        LINKER_ASSETBUNDLE_ID,

        LINKER_MAX = 14,
    }

    #endregion

    #region Variable

    /// <summary>
    /// The current page index. It is always the value returned by SetupAssetBundle, so it stays
    /// between 0 and the page count minus one.
    /// </summary>
    private int m_AssetBundleAccess = 0;

    /// <summary>
    /// Has ten slots, where slot i holds the request for character id page*10+i. A slot is set back
    /// to null once its result has been handled or released.
    /// </summary>
    private AssetBundleResource[] m_AssetBundleResource;

    /// <summary>
    /// Holds the object instantiated for each request slot, by the same index, and is destroyed on
    /// each page change.
    /// </summary>
    private GameObject[] m_AssetBundleTestObj;

    private GameObject[] m_LinkerObject = new GameObject[(int)LINKER.LINKER_MAX];

	#endregion

	#region Main methods

	protected override void Start()
	{
		base.Start();

        m_AssetBundleResource = new AssetBundleResource[10];
        m_AssetBundleTestObj = new GameObject[10];

        m_LinkerObject[(int)LINKER.LINKER_NEXT] = UnityUtil.GetChildNode(this.gameObject, "ButtonNext");
        m_LinkerObject[(int)LINKER.LINKER_PREV] = UnityUtil.GetChildNode(this.gameObject, "ButtonPrev");
        m_LinkerObject[(int)LINKER.LINKER_NEXT_02] = UnityUtil.GetChildNode(this.gameObject, "ButtonNext_02");
        m_LinkerObject[(int)LINKER.LINKER_PREV_02] = UnityUtil.GetChildNode(this.gameObject, "ButtonPrev_02");
        m_LinkerObject[(int)LINKER.LINKER_ASSETBUNDLE_CURRENT] = UnityUtil.GetChildNode(this.gameObject, "AssetBundleObjCurrent");
        m_LinkerObject[(int)LINKER.LINKER_ASSETBUNDLE_NAME] = UnityUtil.GetChildNode(this.gameObject, "AssetBundleName");
        m_LinkerObject[(int)LINKER.LINKER_ASSETBUNDLE_ID] = UnityUtil.GetChildNode(this.gameObject, "AssetBundleID");

        return;
	}

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        if (PageSwitchUpdate() == false)
        {
            return;
        }

        // Nothing else runs while the manager reports that anything is loading, including page
        // buttons.
        if (Singleton<AssetBundleManager>.Instance != null &&
            Singleton<AssetBundleManager>.Instance.ChkLoading() == true)
        {
            return;
        }

        // The finish request is sent on every frame that gets past the loading check, which
        // matches the start request made in SetupAssetBundle.
        if (Singleton<LoadingManager>.Instance != null)
        {
            // ローディング画面停止リクエスト（必ず実行しないとローディング画面が消えない）
            Singleton<LoadingManager>.Instance.RequestLoadingFinish(LOADING_TYPE.ASSETBUNDLE);
        }

        // The return handles at most one finished slot per frame. A slot counts as finished once
        // its step is neither LOAD_INIT nor LOAD_LOADING, which includes results without a
        // GameObject, and those only log an error.
        for (int i = 0; i < m_AssetBundleResource.Length; i++)
        {
            if (m_AssetBundleResource[i] != null &&
                m_AssetBundleResource[i].m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING &&
                m_AssetBundleResource[i].m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT)
            {
                if (m_AssetBundleTestObj[i] != null)
                {
                    Destroy(m_AssetBundleTestObj[i]);
                }

                GameObject result_obj = null;

                if (m_AssetBundleResource[i].m_ResultObject != null)
                {
                    result_obj = m_AssetBundleResource[i].m_ResultObject as GameObject;
                }

                if (result_obj != null)
                {
                    m_AssetBundleTestObj[i] = Instantiate(result_obj) as GameObject;
                    m_AssetBundleTestObj[i].transform.parent = m_LinkerObject[(int)LINKER.LINKER_ASSETBUNDLE_CURRENT].transform;

                    Vector3 postmp = new Vector3();

                    // Builds a grid of five columns spaced 125 apart starting at x = -250, with
                    // rows at y = 100 and y = -100. For example, i = 7 gives x = -250 + 2*125 = 0
                    // and y = -200 + 100 = -100.
                    postmp.x = -250 + (((i % 5)) * 125);
                    postmp.y = ((i / 5) * -200) + 100;
                    postmp.z = 0;

                    m_AssetBundleTestObj[i].transform.localScale = result_obj.transform.localScale;
                    m_AssetBundleTestObj[i].transform.localPosition = result_obj.transform.localPosition + postmp;

                    UnityUtil.SetObjectEnabled(m_AssetBundleTestObj[i], true);

                    // This fixed scale replaces the scale copied from the prefab a few lines
                    // earlier.
                    m_AssetBundleTestObj[i].transform.localScale = new Vector3(180, 180, 1);
                }
                else
                {
                    Debug.LogError("AssetBundle GameObject None! - " + m_AssetBundleResource[i].m_RequestName);
                }

                // Releases the request and nulls the slot, so that the finished result is not
                // instantiated again on a later frame.
                Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest(m_AssetBundleResource[i]);
                m_AssetBundleResource[i] = null;

                return;
            }
        }

        if (Input2DManager.Instance != null &&
            Input2DManager.Instance.m_TouchObjectRelease != null &&
            Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
        {
            // NEXT and PREV move by one page, while the _02 buttons move by ten. SetupAssetBundle
            // wraps any value that goes out of range.
            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[(int)LINKER.LINKER_NEXT])
            {
                m_AssetBundleAccess = SetupAssetBundle(m_AssetBundleAccess + 1);
            }

            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[(int)LINKER.LINKER_PREV])
            {
                m_AssetBundleAccess = SetupAssetBundle(m_AssetBundleAccess - 1);
            }

            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[(int)LINKER.LINKER_NEXT_02])
            {
                m_AssetBundleAccess = SetupAssetBundle(m_AssetBundleAccess + 10);
            }

            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[(int)LINKER.LINKER_PREV_02])
            {
                m_AssetBundleAccess = SetupAssetBundle(m_AssetBundleAccess - 10);
            }
        }
    }

    /// <summary>
    /// ページ切り替え時の準備
    /// </summary>
    /// <param name="bActive"></param>
    /// <param name="bBack"></param>
    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
        base.PageSwitchSetting(bActive, bBack);

        // Outstanding requests are released both when the page is left and when it is entered.
        DestroyObject();
        if (bActive == false)
        {
            return;
        }

        m_AssetBundleAccess = SetupAssetBundle(0);
    }

    /// <summary>
    /// 破棄する
    /// </summary>
    private void DestroyObject()
    {
        // アセットバンドル
        for (int i = 0; i < m_AssetBundleResource.Length; i++)
        {
            if (m_AssetBundleResource[i] == null)
            {
                continue;
            }

            Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest(m_AssetBundleResource[i]);
            m_AssetBundleResource[i] = null;
        }
    }

    /// <summary>
    /// アセットバンドル検査
    /// </summary>
    /// <param name="nAssetBundleAccess"></param>
    private int SetupAssetBundle(int nAssetBundleAccess)
    {
        for (int j = 0; j < m_AssetBundleTestObj.Length; j++)
        {
            if (m_AssetBundleTestObj[j] == null)
            {
                continue;
            }

            Destroy(m_AssetBundleTestObj[j]);
            m_AssetBundleTestObj[j] = null;
        }

        int nMax = 0;
        for (int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataAssetBundlePath.Length; i++)
        {
            if (Singleton<MasterDataManager>.Instance.m_MasterDataAssetBundlePath[i].category != 3)
            {
                continue;
            }

            nMax++;
        }


        // nMax becomes the page count: the number of category 3 entries divided by ten, plus one.
        // For example, 25 entries give 3 pages, 30 give 4, and 0 give 1.
        nMax = (nMax / 10) + 1;

        Debug.Log("AssetBundle Max - " + nMax);

        // Wrapping does not use modulo. Any value below 0 goes to the last page, and any value at
        // or past nMax goes to page 0. With 3 pages, page 1 minus 10 gives -9, which becomes page
        // 2.
        if (nAssetBundleAccess < 0)
        {
            nAssetBundleAccess = nMax - 1;
        }
        else if (nAssetBundleAccess >= nMax)
        {
            nAssetBundleAccess = 0;
        }

        // Without a manager, no requests are made and page 0 is reported.
        if (Singleton<AssetBundleManager>.Instance == null)
        {
            Debug.LogError("AssetBundleManager None!");
            return 0;
        }

        // ローカルアセットバンドル
        if (Singleton<AssetBundleManager>.Instance != null &&
            Singleton<AssetBundleManager>.Instance.ChkLoading() == false)
        {
            // The global request clear happens only when the manager is idle. This page's own
            // requests are still released one by one below.
            Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();
        }
        for (int i = 0; i < m_AssetBundleResource.Length; i++)
        {
            if (m_AssetBundleResource[i] == null)
            {
                continue;
            }

            Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest(m_AssetBundleResource[i]);
            m_AssetBundleResource[i] = null;
        }
        for (int i = 0; i < m_AssetBundleResource.Length; i++)
        {
            // Requests consecutive character ids, for example 30 to 39 for page 3, with no check
            // against nMax or the category.
            m_AssetBundleResource[i] = AssetBundleUtil.RequestCharaMesh((uint)((nAssetBundleAccess * 10) + i));
        }

        UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER.LINKER_ASSETBUNDLE_ID], "AssetBundleID:\n   " + nAssetBundleAccess);
        // The name label shows the bundle name of request slot 1 only.
        UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER.LINKER_ASSETBUNDLE_NAME], "AssetBundleName:\n   " + m_AssetBundleResource[1].m_RequestAssetBundleName);

        if (Singleton<LoadingManager>.Instance != null)
        {
            // ローディング画面開始リクエスト
            Singleton<LoadingManager>.Instance.RequestLoadingStart(LOADING_TYPE.ASSETBUNDLE);
        }

        return nAssetBundleAccess;
    }

	#endregion
}
