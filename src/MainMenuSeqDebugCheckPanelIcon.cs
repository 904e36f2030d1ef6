/*
 * Debug screen that loads nine panel-icon atlases from the "IconPackPanel" asset bundle and lists
 * every sprite of each atlas, as an icon with its name, in a scrollable grid. Update runs three
 * phases in order. It polls ResourceLoadUpdate until no bundle request is still loading, builds
 * the grid once through InitGuiList, and then passes each later frame to the inherited page-switch
 * logic. The loader, the poller and the grid builder share m_ResidentResourceList, which is
 * indexed by DEBUG_RESOURCE_TYPE, and the grid must not be built before m_AllResourceOK turns
 * true.
 */
using System;
using System.Collections;
using UnityEngine;

public class MainMenuSeqDebugCheckPanelIcon : MainMenuSeq
{
    //Resident Resource

    public enum DEBUG_RESOURCE_TYPE
    {
        PANEL_ICON_ATLAS_01 = 0,
        PANEL_ICON_ATLAS_02,
        PANEL_ICON_ATLAS_03,
        PANEL_ICON_ATLAS_04,
        PANEL_ICON_ATLAS_05,
        PANEL_ICON_ATLAS_06,
        PANEL_ICON_ATLAS_07,
        PANEL_ICON_ATLAS_08,
        PANEL_ICON_ATLAS_09,

        /// <summary>
        /// MAX equals the number of atlases (nine) and sets the size of m_ResidentResourceList, so
        /// a new atlas needs an entry above it and a matching request call.
        /// </summary>
        MAX
    }



    private GameObject m_DraggablePanelObj;
    private DraggablePanelMoveCheck m_DraggablePanelChk;
    private ArrayList m_QuestInfoList;
    /// <summary>
    /// Set once, so the bundle requests go out only on the first frame on which
    /// AssetBundleManager.Instance exists; later frames only poll.
    /// </summary>
    private bool m_ABRequested = false;
    /// <summary>
    /// Guards InitGuiList so the grid children are cloned only once, even though m_AllResourceOK
    /// stays true on every later frame.
    /// </summary>
    private bool m_IsInitLoaded = false; // all data completed load

    //PageRoot
    protected GameObject m_PageRoot;

    //UIObject
    protected GameObject m_PanelListObject;

    //UIElement
    protected GameObject m_PanelUIDraggablePanel;
    protected GameObject m_PanelUIGrid;

    /////

    public bool m_AllResourceOK;
    /// <summary>
    /// One slot per DEBUG_RESOURCE_TYPE value. A slot's m_ResourceAssetBundle is non-null only
    /// while its request is pending, and m_ResourceAtlas holds the result afterwards.
    /// </summary>
    public ResidentResource[] m_ResidentResourceList;

    /// <summary>
    /// Called every frame until loading is done. Finished slots lose their request handle, so later
    /// passes skip them and they no longer hold up completion. With nine slots, if eight have
    /// finished and one is still LOAD_LOADING, bIsAllCompleted ends false. On the next frame the
    /// eight are skipped, the last one finishes, and m_AllResourceOK becomes true.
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

        // Stays null while AssetBundleManager.Instance is missing, so nothing more happens here
        // and Update keeps polling.
        if (m_ResidentResourceList != null)
        {
            bool bIsAllCompleted = true;

            for (int iIdx = 0; iIdx < m_ResidentResourceList.Length; iIdx++)
            {
                if (m_ResidentResourceList[iIdx] != null &&
                     m_ResidentResourceList[iIdx].m_ResourceAssetBundle != null)
                {
                    // A request counts as finished on any step other than LOAD_INIT or LOAD_LOADING, so
                    // a failed load is also treated as done and just leaves the atlas null.
                    if ((m_ResidentResourceList[iIdx].m_ResourceAssetBundle.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT) &&
                        (m_ResidentResourceList[iIdx].m_ResourceAssetBundle.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING))
                    {
                        GameObject go = (m_ResidentResourceList[iIdx].m_ResourceAssetBundle.m_ResultObject as GameObject);

                        if (go != null)
                        {
                            m_ResidentResourceList[iIdx].m_ResourceAtlas = go.GetComponent<UIAtlas>();
                        }
                        else
                        {
                            Debug.LogError("AssetBundle Resource None! - " + m_ResidentResourceList[iIdx].m_ResourceAssetBundle.m_RequestAssetBundleName + " , " + m_ResidentResourceList[iIdx].m_ResourceAssetBundle.m_RequestName);
                        }

                        // The request goes back to the manager and the slot's handle is nulled,
                        // which marks this slot as done for later passes.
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
    /// Starts from a fresh array, which discards any earlier slots and clears m_AllResourceOK, so
    /// Update goes back to polling until the new requests finish.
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
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.PANEL_ICON_ATLAS_01, "IconPackPanel", "AtlasPanelIcon", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.PANEL_ICON_ATLAS_02, "IconPackPanel", "AtlasPanelIcon_2", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.PANEL_ICON_ATLAS_03, "IconPackPanel", "AtlasPanelIcon_3", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.PANEL_ICON_ATLAS_04, "IconPackPanel", "AtlasPanelIcon_4", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.PANEL_ICON_ATLAS_05, "IconPackPanel", "AtlasPanelIcon_5", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.PANEL_ICON_ATLAS_06, "IconPackPanel", "AtlasPanelIcon_6", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.PANEL_ICON_ATLAS_07, "IconPackPanel", "AtlasPanelIcon_7", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.PANEL_ICON_ATLAS_08, "IconPackPanel", "AtlasPanelIcon_8", typeof(GameObject));
        LoadResidentResourceRequest(DEBUG_RESOURCE_TYPE.PANEL_ICON_ATLAS_09, "IconPackPanel", "AtlasPanelIcon_9", typeof(GameObject));
        //-------------------------------------------------------------------------------------------------------------------
    }

    /// <summary>
    /// Fills one slot with a new request; its atlas stays null until ResourceLoadUpdate sees the
    /// request finish. A missing buffer or an already filled slot only logs an error and leaves the
    /// slot as it was.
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
    /// Once the grid exists, each frame goes to PageSwitchUpdate; a false result or a moved
    /// draggable panel ends the frame early.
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
    /// Runs once, after all requests have finished. Slots whose atlas failed to load are skipped.
    /// Every sprite of the other atlases gets one clone of the debug panel-icon prefab under the
    /// grid, so an atlas with 40 sprites adds 40 children.
    /// </summary>
    public void InitGuiList()
    {
        m_PageRoot = UnityUtil.GetChildNode(gameObject, "PageRoot");

        // 패널 아이콘 데이터 그리기.
        m_PanelListObject = UnityUtil.GetChildNode(m_PageRoot, "ListPanelObject");
        m_PanelUIDraggablePanel = UnityUtil.GetChildNode(m_PanelListObject, "UIDraggablePanel");
        m_PanelUIGrid = UnityUtil.GetChildNode(m_PanelUIDraggablePanel, "UIGrid");

        for (int iDx = 0; iDx < (int)DEBUG_RESOURCE_TYPE.MAX; iDx++)
        {
            // 아이콘 데이터가 없으면 패스.
            if (m_ResidentResourceList[iDx].m_ResourceAtlas == null)
                continue;

            int nCount = m_ResidentResourceList[iDx].m_ResourceAtlas.spriteList.Count;
            for (int iLoop = 0; iLoop < nCount; iLoop++)
            {
                GameObject originObj = Instantiate(SceneObjReferMainMenu.Instance.m_OriginObjDebugPanelIcon) as GameObject;
                // Assigning transform.parent keeps the world transform. The local position and
                // scale are therefore reset afterwards, placing the clone at the grid's origin at
                // unit scale before the grid lays it out.
                originObj.transform.parent = m_PanelUIGrid.transform;
                originObj.transform.localPosition = GlobalDefine.VECTOR_ZERO;
                originObj.transform.localScale = GlobalDefine.VECTOR_ONE;

                // 아이콘 및 이름 설정.
                UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(originObj, "ElementIcon"), m_ResidentResourceList[iDx].m_ResourceAtlas, m_ResidentResourceList[iDx].m_ResourceAtlas.spriteList[iLoop].name);
                // The sprite name picks the sprite to show and also becomes the label text.
                UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(originObj, "ElementLabel"), m_ResidentResourceList[iDx].m_ResourceAtlas.spriteList[iLoop].name);
            }
        }

        // After the clones are added, the grid is flagged to reposition and is also repositioned
        // directly, after the draggable panel is reset through UnityUtil.
        UIGrid grid = m_PanelUIGrid.GetComponent<UIGrid>();

        if (grid)
        {
            grid.repositionNow = true;
        }

        UnityUtil.SetDraggablePanelReset(m_PanelUIDraggablePanel);
        grid.Reposition();
    }

    /// <summary>
    /// Beyond the base behaviour, activating the page whose counter matches
    /// QUEST_SEQ_PAGE.QUEST_LIST resets m_DraggablePanelObj and creates m_QuestInfoList if it does
    /// not exist yet. Deactivation only runs the base logic.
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
