using UnityEngine;

/// <summary>
/// m_ResourceAtlas is filled once the bundle finishes loading; m_ResourceAssetBundle is then
/// cleared, so it is non-null only while loading.
/// </summary>
public class ResidentResource
{
    public UIAtlas m_ResourceAtlas = null;
    public AssetBundleResource m_ResourceAssetBundle = null;
}

//--------------------------------------
// 常駐リソース管理
//--------------------------------------
public class ResidentResourceManager : Singleton<ResidentResourceManager>
{
    public bool m_AllResourceOK = false;
    public ResidentResource[] m_ResidentResourceList = null;

    //=========================================================
    // アトラス取得
    //=========================================================
    public static UIAtlas GetResourceAtlas(RESIDENT_RESOURCE eResource)
    {
        // Returns null before LoadResidentResourceRequest has run, and gives a null atlas while
        // the bundle is still loading or failed to load. eResource must be below 100.
        if(Singleton<ResidentResourceManager>.Instance == null || Singleton<ResidentResourceManager>.Instance.m_ResidentResourceList == null){
            return null;
        }
        return Singleton<ResidentResourceManager>.Instance.m_ResidentResourceList[(int)eResource].m_ResourceAtlas;
    }

    public void Update()
    {
        // Once every slot is resolved, Update does nothing until LoadResidentResourceRequest
        // clears the flag.
        if (m_AllResourceOK)
        {
            return;
        }

        if (m_ResidentResourceList != null)
        {
            bool bResult = true;
            for (int ii = 0; ii < m_ResidentResourceList.Length; ii++)
            {
                // Empty slots and slots already resolved count as done.
                if (m_ResidentResourceList[ii] == null ||
                     m_ResidentResourceList[ii].m_ResourceAssetBundle == null)
                {
                    continue;
                }

                // Any step other than init or loading counts as finished, including a failed load.
                // A failure leaves the atlas null and is logged.
                if (m_ResidentResourceList[ii].m_ResourceAssetBundle.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT && 
                    m_ResidentResourceList[ii].m_ResourceAssetBundle.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING)
                {
                    GameObject rResourceObject = m_ResidentResourceList[ii].m_ResourceAssetBundle.m_ResultObject as GameObject;
                    if (rResourceObject != null)
                    {
                        m_ResidentResourceList[ii].m_ResourceAtlas = rResourceObject.GetComponent<UIAtlas>();
                    }
                    else
                    {
                        Debug.LogError("AssetBundle Resource None! - " + 
                                        m_ResidentResourceList[ii].m_ResourceAssetBundle.m_RequestAssetBundleName + " , " + 
                                        m_ResidentResourceList[ii].m_ResourceAssetBundle.m_RequestName);

                    }

                    // ロードが完了した時点で開放(リソースマネージャで管理される)
                    m_ResidentResourceList[ii].m_ResourceAssetBundle = null;
                }
                else
                {
                    bResult = false;
                }
            }

            // If the list is null the flag stays false, so waiters keep waiting.
            if (bResult)
            {
                m_AllResourceOK = true;
            }
        }
    }


    //=========================================================
    // リクエスト
    //=========================================================
    public void LoadResidentResourceRequest()
    {
        if (Singleton<AssetBundleManager>.Instance == null) {
            Debug.LogError("ResidentResource Request Error!");
            return;
        }

        // A fresh array is required because the private overload rejects slots that are already
        // filled.
        m_AllResourceOK = false;
        m_ResidentResourceList = null;
        m_ResidentResourceList = new ResidentResource[100];

        // Fills 50 pairs of slots: the even slot gets the plain atlas and the odd slot the Alpha
        // atlas for 200 ids. Example: nIndex 2 gives "200_399". "000" pads to at least three
        // digits, so the first pair is "000_199". The casts rely on RESIDENT_RESOURCE numbering
        // the plain and Alpha bands in this order.
        int nStartUID = 0;
        int nAddUID = 200;
        for (int nIndex = 0; nIndex < 100; nIndex += 2)
        {
            string strUIDs = nStartUID.ToString("000");
            string strUIDe = (nStartUID + nAddUID - 1).ToString("000");
            string strUIDMidSlim = strUIDs + "_" + strUIDe;

            LoadResidentResourceRequest((RESIDENT_RESOURCE)nIndex, "IconPackUnit_" + strUIDMidSlim, "AtlasCharaIcon_" + strUIDMidSlim, typeof(GameObject));
            LoadResidentResourceRequest((RESIDENT_RESOURCE)(nIndex + 1), "IconPackUnit_" + strUIDMidSlim, "AtlasCharaIcon_" + strUIDMidSlim + "Alpha", typeof(GameObject));

            nStartUID += nAddUID;
        }
    }

    private void LoadResidentResourceRequest(RESIDENT_RESOURCE eResidentResourceType, string strAssetBundleName, string strAssetBundleElemName, System.Type eType)
    {
        if (m_ResidentResourceList == null) {
            Debug.LogError("Resident Resource Buffer None!!");
            return;
        }
        // A second request for the same slot is refused, so the slot keeps its first bundle.
        if (m_ResidentResourceList[(int)eResidentResourceType] != null) {
            Debug.LogError("Resident Resource Already Request!! - " + eResidentResourceType);
            return;
        }

        m_ResidentResourceList[(int)eResidentResourceType] = new ResidentResource();
        // Update polls this request's m_ResultStep to learn when loading ends.
        m_ResidentResourceList[(int)eResidentResourceType].m_ResourceAssetBundle = Singleton<AssetBundleManager>.Instance.Request(strAssetBundleName, strAssetBundleElemName, ASSETBUNDLE_TAG.NONE, eType);
        m_ResidentResourceList[(int)eResidentResourceType].m_ResourceAtlas = null;

    } 
}
