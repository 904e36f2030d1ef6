/*
 * Debug page that steps through the area master data one entry at a time and shows the chosen
 * area's name, element sprite, map texture, icon, resource names, and a row of meshes for every
 * distinct enemy character in that area's quests. Start links the Next and Prev buttons.
 * PageSwitchSetting clears the map texture and, on activation, shows area 1. Update turns button
 * releases into SetupArea calls with the current index plus or minus one. SetupArea wraps the
 * index, fills the UI and passes the area's fix_id to SetupAreaChara, which destroys the previous
 * row before building the new one.
 */
using UnityEngine;

public class MainMenuSeqDebugMapCheck : MainMenuSeq
{
	private const int LINKER_NEXT = 0;
	private const int LINKER_PREV = 1;
	private const int LINKER_MAX = 19;
	/// <summary>
	/// Holds whatever SetupArea last returned, including -1 after a failed setup; the next button
	/// press still recovers through SetupArea's wrap-around.
	/// </summary>
	private int m_AccessAreaNum;					// 選択エリア
	/// <summary>
	/// Holder objects for the enemy character meshes, one per distinct character ID; SetupAreaChara
	/// destroys them before building a new set.
	/// </summary>
	private GameObject[] m_AccessAreaAssignCharaObj;
	/// <summary>
	/// Mesh components added to the objects in m_AccessAreaAssignCharaObj, with the same length and
	/// index order.
	/// </summary>
	private AssetAutoSetCharaMesh[] m_AccessAreaAssignChara;
	/// <summary>
	/// Button objects found by child name under this page, indexed by the LINKER_ constants; Update
	/// compares the released object against these entries.
	/// </summary>
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];
	
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();
		
		//操作レイヤー以下に配置されたパーツをリンク
		m_LinkerObject[LINKER_NEXT] = UnityUtil.GetChildNode(gameObject, "ButtonNext");
		m_LinkerObject[LINKER_PREV] = UnityUtil.GetChildNode(gameObject, "ButtonPrev");
	}
	
	// Use this for destruction
	void OnDestroy()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Input is ignored on frames where PageSwitchUpdate returns false.
		if(PageSwitchUpdate() == false)
			return;
		
		// Taps are ignored while the asset bundle manager reports loading, so no new area setup
		// starts while a load is pending.
		if(Singleton<AssetBundleManager>.Instance != null && Singleton<AssetBundleManager>.Instance.ChkLoading())
			return;
		
		if(Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			// UG移動
			if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_NEXT])
				m_AccessAreaNum = SetupArea (m_AccessAreaNum + 1);
			// Prev passes the current index minus one and SetupArea does the wrapping, so from
			// index 1 this becomes 0, which is mapped to the last entry.
			if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PREV])
				m_AccessAreaNum = SetupArea (m_AccessAreaNum - 1);
		}
	}
	
	protected override void PageSwitchSetting (bool bActive, bool bBack)
	{
		base.PageSwitchSetting (bActive, bBack);
		
		// The texture is cleared on every switch, both when the page opens and when it closes, so
		// the material does not keep the previous area's map.
		DestroyObject ();
		
		// On deactivation only the texture is cleared; the spawned character objects stay in place
		// until the next SetupAreaChara call.
		if(bActive == false)
			return;
		
		// Each activation restarts at index 1, and index 0 of the area table is never shown
		// because SetupArea wraps non-positive values to the last entry.
		m_AccessAreaNum = SetupArea (1);
	}
	
	private void DestroyObject ()
	{
		// Only the _MainTex slot of the AreaResource UITexture's material is cleared; the object
		// itself stays enabled.
		GameObject objArea = UnityUtil.GetChildNode(gameObject, "AreaResource");
		if(objArea != null)
		{
			UITexture objTex = objArea.GetComponent<UITexture>();
			if(objTex != null)
				objTex.material.SetTexture("_MainTex", null);
		}
	}
	
	/// <summary>
	/// Returns the index actually displayed after wrapping, or -1 when the area table is empty or
	/// the chosen entry is null; the caller stores the result as the new current index.
	/// </summary>
	private int SetupArea(int nAccess)
	{
		if(Singleton<MasterDataManager>.Instance.m_MasterDataArea == null || Singleton<MasterDataManager>.Instance.m_MasterDataArea.Length <= 0)
			return -1;
		
		GameObject objName = UnityUtil.GetChildNode(gameObject, "AreaName");
		GameObject objIcon = UnityUtil.GetChildNode(gameObject, "AreaIcon");
		GameObject objTex  = UnityUtil.GetChildNode(gameObject, "AreaResource");
		GameObject objElem = UnityUtil.GetChildNode(gameObject, "AreaElem");
		// The icon and texture objects are re-enabled first because an earlier area may have
		// hidden them when its texture or icon was missing.
		UnityUtil.SetObjectEnabled(objIcon, true);
		UnityUtil.SetObjectEnabled(objTex, true);

		GameObject objResNameIcon = UnityUtil.GetChildNode(gameObject, "AreaResNameIcon");
		GameObject objResNameTex = UnityUtil.GetChildNode(gameObject, "AreaResNameTex");
		
		// Wraps over indices 1 to Length-1. With Length 5, 5 becomes 1 and 0 becomes 4; after a
		// stored -1, Next gives 0 and Prev gives -2, and both become 4.
		if(nAccess >= Singleton<MasterDataManager>.Instance.m_MasterDataArea.Length)
			nAccess = 1;	// manager側で持ってない区画はスキップ
		if(nAccess <= 0)
			nAccess = Singleton<MasterDataManager>.Instance.m_MasterDataArea.Length - 1;
		
		MasterDataArea dataArea = Singleton<MasterDataManager>.Instance.m_MasterDataArea[nAccess];
		if(dataArea == null)
			return -1;
		string strResTex   = dataArea.res_map;
		string strResIcon  = dataArea.res_map_icon;
		int nElem = (int)dataArea.area_element;
		UnityUtil.SetUILabelValue(objName, dataArea.area_name);
		// These labels show the raw resource names that the texture and icon loads below use.
		UnityUtil.SetUILabelValue(objResNameIcon, "icon:" + strResIcon);
		UnityUtil.SetUILabelValue(objResNameTex, "tex." + strResTex);
		
		
		
		// Values 1 to 6 each pick their own sprite; 7 and any other value, including 0, use the
		// same sprite as 1.
		switch(nElem)
		{
		case 1 :
			UnityUtil.SetUIAtlasSprite(objElem, "chara_detail_elem_mu");
			break;
		case 2 :
			UnityUtil.SetUIAtlasSprite(objElem, "chara_detail_elem_hi");
			break;
		case 3 :
			UnityUtil.SetUIAtlasSprite(objElem, "chara_detail_elem_mizu");
			break;
		case 4 :
			UnityUtil.SetUIAtlasSprite(objElem, "chara_detail_elem_hikari");
			break;
		case 5 :
			UnityUtil.SetUIAtlasSprite(objElem, "chara_detail_elem_yami");
			break;
		case 6 :
			UnityUtil.SetUIAtlasSprite(objElem, "chara_detail_elem_kaze");
			break;
		case 7 :
			UnityUtil.SetUIAtlasSprite(objElem, "chara_detail_elem_mu");
			break;
		default:
			UnityUtil.SetUIAtlasSprite(objElem, "chara_detail_elem_mu");
			break;
		}
		
		// テクスチャ設定
		Texture texRes = Resources.Load("CardDM/ModelMapTexture/" + strResTex) as Texture;
		// If nothing loads from the fixed Resources folder plus res_map, or the object has no
		// UITexture, the texture object is hidden rather than showing stale content.
		if(texRes != null)
		{
			UITexture objTexture = objTex.GetComponent<UITexture>();
			if(objTexture != null)
			{
				objTexture.material.SetTexture("_MainTex", texRes);
			}
			else
			{
				UnityUtil.SetObjectEnabled(objTex, false);
			}
		}
		else
		{
			UnityUtil.SetObjectEnabled(objTex, false);
		}
		
		// アイコン設定
		if(strResIcon.Length > 0)
		{
			// The icon name is looked up in the main menu area atlas; an empty res_map_icon hides
			// the icon object instead.
			UnityUtil.SetUIAtlasSprite(objIcon, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasArea, strResIcon);
		}
		else
		{
			UnityUtil.SetObjectEnabled(objIcon, false);
		}
		
		// Characters are gathered by the area's fix_id, not by the array index used for
		// navigation.
		SetupAreaChara (dataArea.fix_id);
		
		return nAccess;
	}
	
	/// <summary>
	/// Tears down the previous row, collects every enemy character ID from quests whose area_id is
	/// unAreaID, sorts and de-duplicates the IDs, then lays out one mesh per distinct ID under
	/// AreaEnemy.
	/// </summary>
	private void SetupAreaChara(uint unAreaID)
	{
		bool bCleanup = false;
		// The refresh and garbage collection run only when a previous row existed, so the first
		// call after the page starts skips them.
		if(m_AccessAreaAssignChara != null || m_AccessAreaAssignCharaObj != null)
			bCleanup = true;
		
		if(m_AccessAreaAssignCharaObj != null)
		{
			for(int i = 0; i < m_AccessAreaAssignCharaObj.Length; i++)
			{
				if(m_AccessAreaAssignCharaObj[i] == null)
					continue;
				
				Destroy (m_AccessAreaAssignCharaObj[i]);
			}
		}
		// The arrays are dropped after destroying so that a later call does not destroy the same
		// objects again.
		m_AccessAreaAssignChara    = null;
		m_AccessAreaAssignCharaObj = null;
		
		if(bCleanup)
			UnityUtil.ResourceRefreshAndGC();

		// Asset bundles and pending requests are cleared before any new mesh component is created.
		Singleton<AssetBundleManager>.Instance.ClearAssetBundle ();
		Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest ();
		
		TemplateList<uint> unCharaIDList = new TemplateList<uint>();
		
		// Gets one line for each enemy whose character master entry is missing, and is written to
		// AreaEnemyLog at the end.
		string		strLog = string.Empty;
		uint		unListNumCnt;
		// Every quest whose area_id matches is visited, and for each one every floor carrying its
		// quest_id is scanned from last to first.
		for (int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length; i++)
		{
			if(Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i].area_id != unAreaID)
				continue;
			
			uint unQuestID = Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i].fix_id;
			int j;
			for(j = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length - 1; j >= 0; j--)
			{
				MasterDataQuestFloor dataFloor = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[j];
				if(dataFloor == null)
					continue;
				if(dataFloor.quest_id != unQuestID)
					continue;

				// Boss
				if(dataFloor.boss_group_id != 0)
				{
					// A floor with boss_group_id 0 has no boss, and a boss group that is not found
					// is skipped without a log.
					MasterDataEnemyGroup dataGroupBoss = MasterDataUtil.GetEnemyGroupParamFromID (dataFloor.boss_group_id);
					if(dataGroupBoss != null)
					{
						// Each group has seven fixed enemy slots; a zero slot is empty and is
						// skipped.
						uint[] bossEnemyId = new uint[]{
														dataGroupBoss.enemy_id_1,
														dataGroupBoss.enemy_id_2,
														dataGroupBoss.enemy_id_3,
														dataGroupBoss.enemy_id_4,
														dataGroupBoss.enemy_id_5,
														dataGroupBoss.enemy_id_6,
														dataGroupBoss.enemy_id_7,
														};
						for(int k = 0; k < bossEnemyId.Length; k++)
						{
							if(bossEnemyId[k] == 0)
								continue;
							
							MasterDataParamEnemy dataEnemy = MasterDataUtil.GetEnemyParamFromID (bossEnemyId[k]);
							if(dataEnemy == null)
							{
								Debug.LogError("EnemyData None! - " + bossEnemyId[k]);
								// An enemy ID with no enemy entry is logged and contributes no
								// character ID.
								continue;
							}
							
							MasterDataParamChara dataChara = MasterDataUtil.GetCharaParamFromID (dataEnemy.chara_id);
							// A missing character entry is reported and added to strLog, but its
							// ID is still added, so an object is still created for it.
							if(dataChara == null)
							{
								string strErr = string.Empty;
								strErr += "CharaMasterData NG!!! - Boss \n";
								strErr += "CharaID:" + dataEnemy.chara_id + "  FixID:" + dataEnemy.fix_id + "\n";
								strErr += "EnemyGroup:" + dataGroupBoss.fix_id;
								Debug.LogError(strErr);
								strLog += "EnemyGroup:" + dataGroupBoss.fix_id + "  CharaID:" + dataEnemy.chara_id + "  FixID:" + dataEnemy.fix_id + "\n";
							}

							unCharaIDList.Add (dataEnemy.chara_id);
						}
					}
				}
				
				// 雑魚
				uint[] normalEnemyGroupId = new uint[]{
														dataFloor.enemy_group_id_1,
														dataFloor.enemy_group_id_2,
														dataFloor.enemy_group_id_3,
														dataFloor.enemy_group_id_4,
														dataFloor.enemy_group_id_5,
														dataFloor.enemy_group_id_6,
														dataFloor.enemy_group_id_7,
														};
				// A floor has up to seven normal groups of seven slots each, so it adds at most 49
				// normal IDs plus 7 boss IDs before de-duplication.
				for(int k = 0; k < normalEnemyGroupId.Length; k++)
				{
					if(normalEnemyGroupId[k] == 0)
						continue;
					
					MasterDataEnemyGroup dataGroup = MasterDataUtil.GetEnemyGroupParamFromID (normalEnemyGroupId[k]);
					if(dataGroup == null)
						continue;
					
					uint[] normalEnemyId = new uint[]{
														dataGroup.enemy_id_1,
														dataGroup.enemy_id_2,
														dataGroup.enemy_id_3,
														dataGroup.enemy_id_4,
														dataGroup.enemy_id_5,
														dataGroup.enemy_id_6,
														dataGroup.enemy_id_7,
														};
					for(int l = 0; l < normalEnemyId.Length; l++)
					{
						if(normalEnemyId[l] == 0)
							continue;
						
						MasterDataParamEnemy dataEnemy = MasterDataUtil.GetEnemyParamFromID (normalEnemyId[l]);
						if(dataEnemy == null)
						{
							Debug.LogError("EnemyData None! - " + normalEnemyId[l]);
							continue;
						}
						
						MasterDataParamChara dataChara = MasterDataUtil.GetCharaParamFromID (dataEnemy.chara_id);
						if(dataChara == null)
						{
							string strErr = string.Empty;
							strErr += "CharaMasterData NG!!!\n";
							strErr += "CharaID:" + dataEnemy.chara_id + "  FixID:" + dataEnemy.fix_id + "\n";
							strErr += "EnemyGroup:" + dataGroup.fix_id;
							Debug.LogError(strErr);
							strLog += "EnemyGroup:" + dataGroup.fix_id + "  CharaID:" + dataEnemy.chara_id + "  FixID:" + dataEnemy.fix_id + "\n";
						}

						unCharaIDList.Add (dataEnemy.chara_id);
					}
				}
			}
		}
		
		// ソート
		unCharaIDList.Sort (TemplateListSort.SortUint);
		
		// 重複処理
		unListNumCnt = 0;
		// Sorting puts equal IDs next to each other, so comparing each element with the previous
		// one counts the distinct IDs; 3,3,5,8,8 gives 3.
		for(int i = 0; i < unCharaIDList.m_BufferSize; i++)
		{
			if(i > 0 && unCharaIDList[i] == unCharaIDList[i - 1])
				continue;
			
			unListNumCnt ++;
		}
		
		GameObject objParent = UnityUtil.GetChildNode(gameObject, "AreaEnemy");
		// Both arrays are sized to the distinct count, and the loop below repeats the same
		// adjacency test, so unWriteCnt never exceeds that count.
		m_AccessAreaAssignChara = new AssetAutoSetCharaMesh[unListNumCnt];
		m_AccessAreaAssignCharaObj = new GameObject[unListNumCnt];
		
		float fScale;
		float fDistance;
		uint  unWriteCnt = 0;

		// A width of 640 is shared evenly: with 4 IDs the scale is 640/4/300 ≈ 0.533 and the
		// spacing is 160, giving x positions 0, 160, 320 and 480. With no IDs, both arrays are
		// empty and the loop creates nothing.
		fScale = 640.0f / (float)unListNumCnt / 300.0f;
		fDistance = 640.0f / (float)unListNumCnt;

		for(int i = 0; i < unCharaIDList.m_BufferSize; i++)
		{
			if(i > 0 && unCharaIDList[i] == unCharaIDList[i - 1])
				continue;
			
			// Each character gets a fresh copy of the scene's empty origin object, which is
			// parented under AreaEnemy before its scale and position are set.
			m_AccessAreaAssignCharaObj[unWriteCnt] = GameObject.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjEmpty) as GameObject;
			m_AccessAreaAssignCharaObj[unWriteCnt].transform.parent				 = objParent.transform;
			m_AccessAreaAssignCharaObj[unWriteCnt].transform.localScale			 = new Vector3( fScale, fScale, fScale );
			m_AccessAreaAssignCharaObj[unWriteCnt].transform.localPosition		 = new Vector3((float)unWriteCnt * fDistance, 0.0f, 0.0f);
			
			m_AccessAreaAssignChara[unWriteCnt] = m_AccessAreaAssignCharaObj[unWriteCnt].AddComponent<AssetAutoSetCharaMesh>();
			m_AccessAreaAssignChara[unWriteCnt].SetCharaID(unCharaIDList[i], false);
			
			UnityUtil.SetObjectEnabled(m_AccessAreaAssignCharaObj[unWriteCnt], true);
			
			unWriteCnt ++;
		}
		
		// The log label is overwritten on each call, so it becomes empty when no character entry
		// is missing.
		GameObject objCharaAreaLog = UnityUtil.GetChildNode(gameObject, "AreaEnemyLog");
		UnityUtil.SetUILabelValue(objCharaAreaLog, strLog);
	}
}
