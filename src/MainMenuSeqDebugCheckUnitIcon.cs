/*
 * Debug screen that loads twenty-five unit-icon atlases from the "IconPackUnit" asset bundle and
 * shows every sprite in them, as an icon with its name, in a scrollable grid. Update runs the work
 * in order. ResourceLoadUpdate issues all bundle requests on the first frame the
 * AssetBundleManager exists and polls them until none is still loading. InitGuiList then builds
 * the grid once through InitUnitIcon, and from then on frames go to the inherited page-switch
 * handling. m_ResidentResourceList, with one slot per DEBUG_RESOURCE_TYPE value, carries each
 * request and then its atlas between these steps.
 */
using System;
using System.Collections;
using UnityEngine;

public class MainMenuSeqDebugCheckUnitIcon : MainMenuSeq
{
    //Resident Resource

    public enum DEBUG_RESOURCE_TYPE
    {
        UNIT_ICON_000_199_ALPHA = 0,
        UNIT_ICON_200_399_ALPHA,
        UNIT_ICON_400_599_ALPHA,
        UNIT_ICON_600_799_ALPHA,
        UNIT_ICON_800_999_ALPHA,
        UNIT_ICON_1000_1199_ALPHA,
        UNIT_ICON_1200_1399_ALPHA,
        UNIT_ICON_1400_1599_ALPHA,
        UNIT_ICON_1600_1799_ALPHA,
        UNIT_ICON_1800_1999_ALPHA,
        UNIT_ICON_2000_2199_ALPHA,
        UNIT_ICON_2200_2399_ALPHA,
        UNIT_ICON_2400_2599_ALPHA,
        UNIT_ICON_2600_2799_ALPHA,
        UNIT_ICON_2800_2999_ALPHA,
        UNIT_ICON_3000_3199_ALPHA,
        UNIT_ICON_3200_3399_ALPHA,
        UNIT_ICON_3400_3599_ALPHA,
        UNIT_ICON_3600_3799_ALPHA,
        UNIT_ICON_3800_3999_ALPHA,
        UNIT_ICON_4000_4199_ALPHA,
        UNIT_ICON_4200_4399_ALPHA,
        UNIT_ICON_4400_4599_ALPHA,
        UNIT_ICON_4600_4799_ALPHA,
        UNIT_ICON_4800_4999_ALPHA,

        /// <summary>
        /// MAX is the atlas count, 25 here. It is the length of m_ResidentResourceList and the
        /// upper bound of the grid loop, and each enum value is the slot index under which its
        /// request is stored.
        /// </summary>
        MAX
    }



    private GameObject m_DraggablePanelObj;
    private DraggablePanelMoveCheck m_DraggablePanelChk;
    private ArrayList m_QuestInfoList;
    /// <summary>
    /// Keeps the requests from being issued twice: the first frame with a manager instance sets it,
    /// and nothing here clears it.
    /// </summary>
    private bool m_ABRequested = false;
    /// <summary>
    /// Lets Update build the grid a single time; without it, every frame after loading would clone
    /// the whole icon set again.
    /// </summary>
    private bool m_IsInitLoaded = false; // all data completed load

    //PageRoot
    protected GameObject m_PageRoot;

    //UIObject
    protected GameObject m_UnitListObject;

    //UIElement
    protected GameObject m_UnitUIDraggablePanel;
    protected GameObject m_UnitUIGrid;

    /////

    public bool m_AllResourceOK;
    /// <summary>
    /// While a request is pending, the slot holds its handle in m_ResourceAssetBundle. Once the
    /// request finishes, the handle is released and nulled, and m_ResourceAtlas keeps the loaded
    /// UIAtlas, or stays null if nothing usable came back.
    /// </summary>
    public ResidentResource[] m_ResidentResourceList;

    /// <summary>
    /// Polls the outstanding requests each frame. A slot counts toward completion only while it
    /// still holds a handle, and slots already harvested are skipped. With 25 slots, a frame on
    /// which 24 are harvested and one is at LOAD_INIT leaves bIsAllCompleted false. The first frame
    /// on which that last one has moved past loading sets m_AllResourceOK.
    /// </summary>
    private void ResourceLoadUpdate()
    {
        //----------------------

        //request assetbundle 

        if (AssetBundleManager.Instance != null && !m_ABRequested)
        {
            Debug.Log(m_ABRequested + "AssetBundle Load Requested!!");
            m_ABRequested = true;
            LoadResidentResourceRequest();
        }

        // Null until the requests have been issued, which needs AssetBundleManager.Instance; until
        // then no completion can be reported.
        if (m_ResidentResourceList != null)
        {
            bool bIsAllCompleted = true;

            for (int iIdx = 0; iIdx < m_ResidentResourceList.Length; iIdx++)
            {
                if (m_ResidentResourceList[iIdx] != null &&
                     m_ResidentResourceList[iIdx].m_ResourceAssetBundle != null)
                {
                    // Any step other than LOAD_INIT or LOAD_LOADING is taken as finished, including a
                    // failed load, which just leaves the atlas null and logs an error.
                    if ((m_ResidentResourceList[iIdx].m_ResourceAssetBundle.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT) &&
                        (m_ResidentResourceList[iIdx].m_ResourceAssetBundle.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING))
                    {
                        // The result is expected to be a GameObject carrying the atlas component.
                        // A null result, or one of another type, logs the bundle and element names
                        // instead.
                        GameObject go = (m_ResidentResourceList[iIdx].m_ResourceAssetBundle.m_ResultObject as GameObject);

                        if (go != null)
                        {
                            // GetComponent returns null when the object has no UIAtlas, and that
                            // slot then adds no icons.
                            m_ResidentResourceList[iIdx].m_ResourceAtlas = go.GetComponent<UIAtlas>();
                        }
                        else
                        {
                            Debug.LogError("AssetBundle Resource None! - " + m_ResidentResourceList[iIdx].m_ResourceAssetBundle.m_RequestAssetBundleName + " , " + m_ResidentResourceList[iIdx].m_ResourceAssetBundle.m_RequestName);
                        }

                        // Releasing and nulling the handle is what moves the slot into the
                        // finished state checked by the null test above.
                        AssetBundleManager.Instance.ClearAssetBundleRequest(m_ResidentResourceList[iIdx].m_ResourceAssetBundle);
                        m_ResidentResourceList[iIdx].m_ResourceAssetBundle = null;
                    }
                    else
                    {
                        bIsAllCompleted = false;
                    }
                }
            }

            if (bIsAllCompleted)
            {
                m_AllResourceOK = true;
            }
        }
    }

    /// <summary>
    /// Rebuilds the request table from scratch. A new 25-slot array replaces the old one and
    /// m_AllResourceOK is cleared, so Update falls back to polling until the new requests finish.
    /// Each call below maps one enum slot to an element of the same bundle.
    /// </summary>
    public void LoadResidentResourceRequest()
    {
        //초기화
        if (AssetBundleManager.Instance == null)
        {
            Debug.LogError("ResidentResource Request Error!");
            return;
        }

        m_AllResourceOK = false;
        m_ResidentResourceList = null;
        m_ResidentResourceList = new ResidentResource[(int)DEBUG_RESOURCE_TYPE.MAX];

        //1. Atlas
        //-------------------------------------------------------------------------------------------------------------------
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_000_199_ALPHA, "IconPackUnit", "AtlasCharaIcon_000_199Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_200_399_ALPHA, "IconPackUnit", "AtlasCharaIcon_200_399Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_400_599_ALPHA, "IconPackUnit", "AtlasCharaIcon_400_599Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_600_799_ALPHA, "IconPackUnit", "AtlasCharaIcon_600_799Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_800_999_ALPHA, "IconPackUnit", "AtlasCharaIcon_800_999Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_1000_1199_ALPHA, "IconPackUnit", "AtlasCharaIcon_1000_1199Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_1200_1399_ALPHA, "IconPackUnit", "AtlasCharaIcon_1200_1399Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_1400_1599_ALPHA, "IconPackUnit", "AtlasCharaIcon_1400_1599Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_1600_1799_ALPHA, "IconPackUnit", "AtlasCharaIcon_1600_1799Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_1800_1999_ALPHA, "IconPackUnit", "AtlasCharaIcon_1800_1999Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_2000_2199_ALPHA, "IconPackUnit", "AtlasCharaIcon_2000_2199Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_2200_2399_ALPHA, "IconPackUnit", "AtlasCharaIcon_2200_2399Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_2400_2599_ALPHA, "IconPackUnit", "AtlasCharaIcon_2400_2599Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_2600_2799_ALPHA, "IconPackUnit", "AtlasCharaIcon_2600_2799Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_2800_2999_ALPHA, "IconPackUnit", "AtlasCharaIcon_2800_2999Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_3000_3199_ALPHA, "IconPackUnit", "AtlasCharaIcon_3000_3199Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_3200_3399_ALPHA, "IconPackUnit", "AtlasCharaIcon_3200_3399Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_3400_3599_ALPHA, "IconPackUnit", "AtlasCharaIcon_3400_3599Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_3600_3799_ALPHA, "IconPackUnit", "AtlasCharaIcon_3600_3799Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_3800_3999_ALPHA, "IconPackUnit", "AtlasCharaIcon_3800_3999Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_4000_4199_ALPHA, "IconPackUnit", "AtlasCharaIcon_4000_4199Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_4200_4399_ALPHA, "IconPackUnit", "AtlasCharaIcon_4200_4399Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_4400_4599_ALPHA, "IconPackUnit", "AtlasCharaIcon_4400_4599Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_4600_4799_ALPHA, "IconPackUnit", "AtlasCharaIcon_4600_4799Alpha", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.UNIT_ICON_4800_4999_ALPHA, "IconPackUnit", "AtlasCharaIcon_4800_4999Alpha", typeof(GameObject));
        //-------------------------------------------------------------------------------------------------------------------
    }

    /// <summary>
    /// Creates the slot for one atlas and starts its bundle request. It needs the array from the
    /// public overload and refuses a slot that is already filled, logging an error in both cases
    /// rather than replacing anything.
    /// </summary>
    private void LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE eResidentResourceType,
string strAssetBundleName, string strAssetBundleElemName, System.Type eType)
    {
        if (m_ResidentResourceList == null)
        {
            Debug.LogError("Resident Resource Buffer None!!");
            return;
        }

        if (m_ResidentResourceList[(int)eResidentResourceType] != null)
        {
            Debug.LogError("Resident Resource Already Request!!");
            return;
        }

        m_ResidentResourceList[(int)eResidentResourceType] = new ResidentResource();
        m_ResidentResourceList[(int)eResidentResourceType].m_ResourceAssetBundle = AssetBundleManager.Instance.Request(strAssetBundleName, strAssetBundleElemName, ASSETBUNDLE_TAG.NONE, eType);
        m_ResidentResourceList[(int)eResidentResourceType].m_ResourceAtlas = null;
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Order matters: polling runs until all requests are settled, then the grid is built once,
    /// then PageSwitchUpdate handles the page. A false result from it or a moved draggable panel
    /// ends the frame.
    /// </summary>
    public void Update()
    {
        if (!m_AllResourceOK)
        {
            ResourceLoadUpdate();
            return;
        }
        else if (m_AllResourceOK && !m_IsInitLoaded)
        {
            InitGuiList();
            m_IsInitLoaded = true;

        }

        if (!PageSwitchUpdate())
            return;

        if (m_DraggablePanelChk != null && m_DraggablePanelChk.m_DraggablePanelMoved)
            return;
    }

    /// <summary>
    /// Looks up PageRoot first, because InitUnitIcon finds the list objects below it.
    /// </summary>
    public void InitGuiList()
    {
        m_PageRoot = UnityUtil.GetChildNode(gameObject, "PageRoot");

        InitUnitIcon();
    }

    // 유닛 아이콘 데이터 - 메인메뉴 유닛 리스트
    private void InitUnitIcon()
    {
        // 유닛 아이콘 데이터 그리기.
        m_UnitListObject = UnityUtil.GetChildNode(m_PageRoot, "ListUnitObject");
        // Walks ListUnitObject, UIDraggablePanel and UIGrid under PageRoot. The grid receives one
        // clone of the debug unit-icon prefab for each sprite of every loaded atlas.
        m_UnitUIDraggablePanel = UnityUtil.GetChildNode(m_UnitListObject, "UIDraggablePanel");
        m_UnitUIGrid = UnityUtil.GetChildNode(m_UnitUIDraggablePanel, "UIGrid");


        int startCount = 0;
        int endCount = (int)DEBUG_RESOURCE_TYPE.MAX;

        // All 25 slots are visited. An atlas of 200 sprites adds 200 grid children, and a slot
        // whose atlas is null adds none.
        for (int iDx = startCount; iDx < endCount; iDx++)
        {
            // 아이콘 데이터가 없으면 패스.
            if (m_ResidentResourceList[iDx].m_ResourceAtlas == null)
                continue;

            int nCount = m_ResidentResourceList[iDx].m_ResourceAtlas.spriteList.Count;
            for (int iLoop = 0; iLoop < nCount; iLoop++)
            {
                GameObject originObj = Instantiate(SceneObjReferMainMenu.Instance.m_OriginObjDebugUnitIcon) as GameObject;
                // Setting transform.parent preserves world position and scale, so both are reset
                // to local zero and one, putting the clone at the grid origin before the grid
                // arranges it.
                originObj.transform.parent = m_UnitUIGrid.transform;
                originObj.transform.localPosition = GlobalDefine.VECTOR_ZERO;
                originObj.transform.localScale = GlobalDefine.VECTOR_ONE;

                // 아이콘 및 이름 설정.
                UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(originObj, "ElementIcon"), m_ResidentResourceList[iDx].m_ResourceAtlas, m_ResidentResourceList[iDx].m_ResourceAtlas.spriteList[iLoop].name);
                // The same sprite name picks the icon and becomes the label, so each cell shows
                // which sprite it displays.
                UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(originObj, "ElementLabel"), m_ResidentResourceList[iDx].m_ResourceAtlas.spriteList[iLoop].name);
            }
        }

        UIGrid grid = m_UnitUIGrid.GetComponent<UIGrid>();

        if (grid)
        {
            // The grid is marked for repositioning and is also repositioned directly below, after
            // the draggable panel is reset, so the layout is applied within this call as well.
            grid.repositionNow = true;
        }

        UnityUtil.SetDraggablePanelReset(m_UnitUIDraggablePanel);
        grid.Reposition();
    }

    /// <summary>
    /// Base handling runs on every switch. Only when the page counted as QUEST_SEQ_PAGE.QUEST_LIST
    /// is activated does this also reset m_DraggablePanelObj and create m_QuestInfoList on first
    /// use.
    /// </summary>
    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
        base.PageSwitchSetting(bActive, bBack);

        if (!bActive)
            return;

        if (m_PageCurrentCt == (int)QUEST_SEQ_PAGE.QUEST_LIST)
        {
            UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);

            if (m_QuestInfoList == null)
                m_QuestInfoList = new ArrayList();
        }
    }

    protected void RemoveAll()
    {
    }
}
