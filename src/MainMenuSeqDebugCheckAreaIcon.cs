/*
 * Debug page that loads nine area-icon atlases from the IconPackArea asset bundle and lists every
 * sprite in them with its name. Update polls the loads through ResourceLoadUpdate until all have
 * finished, builds the list once with InitGuiList, and only then runs the page-switch update.
 * m_ResidentResourceList holds one entry per DEBUG_RESOURCE_TYPE slot, each carrying its pending
 * bundle request until it resolves to a UIAtlas.
 */
using System.Collections;
using System;
using UnityEngine;

public class MainMenuSeqDebugCheckAreaIcon : MainMenuSeq
{
	/// <summary>
	/// Slot numbers into m_ResidentResourceList; MAX is the slot count and bounds both the request
	/// array and the list-building loop.
	/// </summary>
	public enum DEBUG_RESOURCE_TYPE
    {
        AREA_ICON_000_020    = 0,
        AREA_ICON_021_040    = 1,
        AREA_ICON_041_060    = 2,
        AREA_ICON_061_080    = 3,
        AREA_ICON_081_100    = 4,
        AREA_ICON_121_140    = 5,
        AREA_ICON_141_160    = 6,
        AREA_ICON_161_180    = 7,
        AREA_ICON_181_200    = 8,
		MAX                  = 9,
    };
	
	private GameObject m_DraggablePanelObj;
	private DraggablePanelMoveCheck m_DraggablePanelChk;
	
	private ArrayList m_QuestInfoList = null;
	
	private bool m_ABRequested = false;
	private bool m_IsInitLoaded = false;
	
    protected GameObject m_PageRoot = null;
    protected GameObject m_AreaListObject = null;
    protected GameObject m_AreaUIDraggablePanel = null;
    protected GameObject m_AreaUIGrid = null;
    
    public  bool               m_AllResourceOK = false;

    public  ResidentResource[] m_ResidentResourceList = null;
	
	/// <summary>
	/// Requests all atlases on the first call made while the bundle manager exists, then on each
	/// call resolves finished entries. A resolved entry has its request cleared and its bundle set
	/// to null, so later passes skip it; m_AllResourceOK becomes true on the first pass in which no
	/// entry is still loading.
	/// </summary>
	private void ResourceLoadUpdate()
	{
		// AssetBundleマネージャー関連
		if ( Singleton<AssetBundleManager>.Instance!=null && m_ABRequested == false )
		{
			Debug.Log(m_ABRequested + "AssetBundle Load Requested!!");
			m_ABRequested = true;
			LoadResidentResourceRequest();	// AssetBundle ロード開始処理
		}
		// @note リソーステーブル使用関連
		if ( m_ResidentResourceList != null )
		{
			bool bAllLoad = true;
			for( int i=0; i<m_ResidentResourceList.Length; i++)
			{
				if ( m_ResidentResourceList[i] != null && m_ResidentResourceList[i].m_ResourceAssetBundle != null )
				{
					// Any step other than LOAD_INIT or LOAD_LOADING counts as finished, including a
					// failed load; that entry then keeps a null atlas and InitGuiList skips it.
					if (m_ResidentResourceList[i].m_ResourceAssetBundle.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT &&
						m_ResidentResourceList[i].m_ResourceAssetBundle.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING )
					{
						GameObject assetObject = m_ResidentResourceList[i].m_ResourceAssetBundle.m_ResultObject as GameObject;
						if ( assetObject != null )
						{
							m_ResidentResourceList[i].m_ResourceAtlas = assetObject.GetComponent<UIAtlas>();
						}
						else
						{
							Debug.LogError("AssetBundle Resource None! - " + m_ResidentResourceList[i].m_ResourceAssetBundle.m_RequestAssetBundleName + " , " + m_ResidentResourceList[i].m_ResourceAssetBundle.m_RequestName);
						}
						Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest( m_ResidentResourceList[i].m_ResourceAssetBundle );
						m_ResidentResourceList[i].m_ResourceAssetBundle = null;
					}
					else
					{
						bAllLoad = false; 
					}
				}
			}
			if ( bAllLoad == true )
			{
				m_AllResourceOK = true;
			}
		}
	}
    
    /// <summary>
    /// Replaces the list with a fresh nine-slot array and requests every atlas; the
    /// AREA_ICON_121_140 slot requests the AtlasAreaIcon_101_120 element.
    /// </summary>
    public void LoadResidentResourceRequest()
	{
		if ( Singleton<AssetBundleManager>.Instance == null )
		{
			Debug.LogError("ResidentResource Request Error!");
			return;
		}
		
		m_AllResourceOK = false;
		m_ResidentResourceList = null;
		m_ResidentResourceList = new ResidentResource[ (int)DEBUG_RESOURCE_TYPE.MAX ];
		
		LoadResidentResourceRequest( DEBUG_RESOURCE_TYPE.AREA_ICON_000_020, "IconPackArea", "AtlasAreaIcon_000_020", typeof(GameObject) );
		LoadResidentResourceRequest( DEBUG_RESOURCE_TYPE.AREA_ICON_021_040, "IconPackArea", "AtlasAreaIcon_021_040", typeof(GameObject) );
		LoadResidentResourceRequest( DEBUG_RESOURCE_TYPE.AREA_ICON_041_060, "IconPackArea", "AtlasAreaIcon_041_060", typeof(GameObject) );
		LoadResidentResourceRequest( DEBUG_RESOURCE_TYPE.AREA_ICON_061_080, "IconPackArea", "AtlasAreaIcon_061_080", typeof(GameObject) );
		LoadResidentResourceRequest( DEBUG_RESOURCE_TYPE.AREA_ICON_081_100, "IconPackArea", "AtlasAreaIcon_081_100", typeof(GameObject) );
		LoadResidentResourceRequest( DEBUG_RESOURCE_TYPE.AREA_ICON_121_140, "IconPackArea", "AtlasAreaIcon_101_120", typeof(GameObject) );
		LoadResidentResourceRequest( DEBUG_RESOURCE_TYPE.AREA_ICON_141_160, "IconPackArea", "AtlasAreaIcon_141_160", typeof(GameObject) );
		LoadResidentResourceRequest( DEBUG_RESOURCE_TYPE.AREA_ICON_161_180, "IconPackArea", "AtlasAreaIcon_161_180", typeof(GameObject) );
		LoadResidentResourceRequest( DEBUG_RESOURCE_TYPE.AREA_ICON_181_200, "IconPackArea", "AtlasAreaIcon_181_200", typeof(GameObject) );
	}
	
    /// <summary>
    /// Logs an error and returns when there is no list or the slot is already filled, so each slot
    /// is requested at most once per list. The atlas stays null until ResourceLoadUpdate resolves
    /// it.
    /// </summary>
    private void LoadResidentResourceRequest( DEBUG_RESOURCE_TYPE eResidentResourceType, string strAssetBundleName, string strAssetBundleElemName, Type eType )
    {
        if ( m_ResidentResourceList == null )
        {
            Debug.LogError("Resident Resource Buffer None!!");
            return;
        }

        if ( m_ResidentResourceList[(int)eResidentResourceType] != null )
        {
            Debug.LogError("Resident Resource Already Request!!");
            return ;
        }
        m_ResidentResourceList[(int)eResidentResourceType] = new ResidentResource();

        m_ResidentResourceList[(int)eResidentResourceType].m_ResourceAssetBundle = Singleton<AssetBundleManager>.Instance.Request(strAssetBundleName, strAssetBundleElemName, ASSETBUNDLE_TAG.NONE, eType);
        m_ResidentResourceList[(int)eResidentResourceType].m_ResourceAtlas = null;
    }

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Loading and the one-time list build run before PageSwitchUpdate, so they proceed even while
	/// a page transition is in progress.
	/// </summary>
	public void Update()
	{
		if ( m_AllResourceOK == false )
		{
			ResourceLoadUpdate();
			return;
		}
		if ( m_AllResourceOK == true && m_IsInitLoaded == false )
		{
			InitGuiList();
			m_IsInitLoaded = true;
		}
		
		if ( !PageSwitchUpdate() )
			return;
		
		if ( m_DraggablePanelChk != null && m_DraggablePanelChk.m_DraggablePanelMoved )
			return;
	}
	
	/// <summary>
	/// Finds PageRoot, ListAreaObject, UIDraggablePanel and UIGrid by name, then adds one entry per
	/// sprite of each loaded atlas, skipping slots whose atlas is null; two atlases of 20 sprites
	/// give 40 entries. Each prefab copy is parented to the grid at zero position and unit scale
	/// and shows the sprite and its name.
	/// </summary>
	public void InitGuiList()
	{
        m_PageRoot				= UnityUtil.GetChildNode(this.gameObject, "PageRoot");
        m_AreaListObject		= UnityUtil.GetChildNode(m_PageRoot, "ListAreaObject");
        m_AreaUIDraggablePanel	= UnityUtil.GetChildNode(m_AreaListObject, "UIDraggablePanel");
        m_AreaUIGrid			= UnityUtil.GetChildNode(m_AreaUIDraggablePanel, "UIGrid");

		for(int j=0; j<(int)DEBUG_RESOURCE_TYPE.MAX; j++)
		{
			if ( m_ResidentResourceList[j].m_ResourceAtlas == null )
				continue;
		
			int listSize = m_ResidentResourceList[j].m_ResourceAtlas.spriteList.Count;
			for(int i=0; i<listSize; i++)
			{
				GameObject insObj = GameObject.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjDebugAreaIcon) as GameObject;
				insObj.transform.parent = m_AreaUIGrid.transform;
				insObj.transform.localPosition = GlobalDefine.VECTOR_ZERO;
				insObj.transform.localScale = GlobalDefine.VECTOR_ONE;
				UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode(insObj, "ElementIcon"), m_ResidentResourceList[j].m_ResourceAtlas, m_ResidentResourceList[j].m_ResourceAtlas.spriteList[i].name );
				UnityUtil.SetUILabelValue( UnityUtil.GetChildNode(insObj, "ElementLabel"), m_ResidentResourceList[j].m_ResourceAtlas.spriteList[i].name );
			}
		}
        // Once every entry exists the grid is laid out again and the draggable panel is reset.
        UIGrid uigrid = m_AreaUIGrid.GetComponent<UIGrid>();
        if (uigrid)
        {
            uigrid.repositionNow = true;
        }
        UnityUtil.SetDraggablePanelReset(m_AreaUIDraggablePanel);
		uigrid.Reposition();
	}

	/// <summary>
	/// On activation with m_PageCurrentCt equal to 1, resets the draggable panel and creates the
	/// quest list if it does not exist yet.
	/// </summary>
	protected override void PageSwitchSetting( bool bActive, bool bBack )
	{
		base.PageSwitchSetting( bActive, bBack );
		
		if ( !bActive )
			return;
		
		if ( m_PageCurrentCt == 1 )
		{
			UnityUtil.SetDraggablePanelReset( m_DraggablePanelObj );
			
			if ( m_QuestInfoList == null )
				m_QuestInfoList = new ArrayList();
		}
	}
	
	protected void RemoveAll()
	{
	}
}
