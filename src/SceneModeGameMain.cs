/*
 * Drives the in-game scene. Awake fills in launch parameters when none were passed and attaches
 * the in-game manager components to this GameObject. Start requests every asset bundle the quest
 * needs, and Update polls those requests each frame until the field, icons, BGM, sound effects and
 * character assets have all finished. Finished results are moved into the SceneObjReferGameMain
 * singleton and the pending field is set to null, so a null field means nothing is left to wait
 * for. Once everything is ready, the static s_AssetBundleReady flag is raised, quest data is set
 * up and InGameManager is allowed to start. On the result or error step, Update hands parameters
 * to the next scene through SceneGoesParam and local save; OnDestroy releases the requests and
 * raises the flag again.
 */
using UnityEngine;

/// <summary>
/// ゲームメイン シーンの制御クラス
/// </summary>
public class SceneModeGameMain : SceneMode<SceneModeGameMain>
{
	/// <summary>
	/// Text keys resolved through GameTextManager in Start. They give the title and message of the
	/// busy dialog that Update shows while asset downloads make no progress.
	/// </summary>
	const string DEADLOCK_DLG_TITLE_KEY = "ASSETBUNDLE_BUSY_TITLE";
	const string DEADLOCK_DLG_MSG_KEY = "ASSETBUNDLE_BUSY_DETAIL";

	// members
	// Components
	[HideInInspector]
	public InGameManager m_ManagerInGame;

	[HideInInspector]
	public InGameHidingManager m_ManagerInGameHiding;

	[HideInInspector]
	public DrawAcquireManager m_ManagerInGameAcquire;

	[HideInInspector]
	public BattleManager m_ManagerBattle;

	[HideInInspector]
	public BattleReqManager m_ManagerBattleReq;

	[HideInInspector]
	public DrawSkillIconManager m_ManagerBattleSkillIcon;

	[HideInInspector]
	public DrawSkillCutinManager m_ManagerBattleSkillCutin;

	[HideInInspector]
	public DrawCharaCutinManager m_ManagerBattleCharaCutin;

	[HideInInspector]
	public DrawProgressManager m_ManagerProgress;

	[HideInInspector]
	public StatusAilmentsManager m_ManagerStatusAilment = null;

	[HideInInspector]
	public InGameShopManager m_InGameShopManager = null;

	/// <summary>
	/// Private, unlike its neighbours. Awake adds the component, but Update and the result step
	/// reach quest data through Singleton&lt;InGameQuestData&gt;.Instance rather than through this
	/// field.
	/// </summary>
	[HideInInspector]
	InGameQuestData m_ManagerUserDataQuest;

	[HideInInspector]
	public InGameSkillWindow m_InGameSkillWindow = null;

	[HideInInspector]
	public FieldManager m_ManagerField;

	[HideInInspector]
	public DrawDamageManager m_ManagerDamage;

	[HideInInspector]
	public EnemyActionTableControlManager m_ManagerEnemyActionTableControl;

	// member variables
	UILabel m_LabelMoney = null;
	/// <summary>
	/// Cached UILabel of the unit-count UI instance, looked up on the first frame that instance
	/// exists; the money label above is cached the same way.
	/// </summary>
	UILabel m_LabelUnitNum = null;
	/// <summary>
	/// Last totals written to the two labels. Update rewrites a label only when the live total
	/// differs from these, so an unchanged total costs no string formatting. Both start at 0, so a
	/// total that stays 0 never writes its label and the label keeps whatever text it already had.
	/// </summary>
	uint m_AcquireMoney = 0;
	uint m_AcquireUnit = 0;

	/// <summary>
	/// Pending BGM requests for the area. Each one is set to null once its load has left LOAD_INIT
	/// and LOAD_LOADING and its clip has been handed to SceneObjReferGameMain. The fields are also
	/// null when the area has no BGM pack, which the READY gate treats as nothing to wait for.
	/// </summary>
	AssetBundleResource m_ABResourceBGMNormalIntro = null;
	AssetBundleResource m_ABResourceBGMNormalBody = null;
	AssetBundleResource m_ABResourceBGMBossIntro = null;
	AssetBundleResource m_ABResourceBGMBossBody = null;

	/// <summary>
	/// One request array per sound effect, each given five slots in Awake. Slot 0 requests the base
	/// asset name and slots 1 to 4 the names with suffixes _1 to _4. The arrays themselves stay
	/// allocated; AssetBundleLoaded_SE judges the finished state element by element.
	/// </summary>
	AssetBundleResource[] m_ABResourceSEReadyTo = null;
	AssetBundleResource[] m_ABResourceSEMoveOn = null;
	AssetBundleResource[] m_ABResourceSEBossAppers = null;
	AssetBundleResource[] m_ABResourceSEQuestClear = null;
	AssetBundleResource[] m_ABResourceSEGameOver = null;
	AssetBundleResource[] m_ABResourceSEGoToTheOpenedGate = null;
	AssetBundleResource[] m_ABResourceSESPLimitOver = null;
	AssetBundleResource[] m_ABResourceSEBackAttack = null;
	AssetBundleResource[] m_ABResourceSEFirstAttack = null;
	AssetBundleResource[] m_ABResourceSEHandSet = null;
	AssetBundleResource[] m_ABResourceSECount09 = null;
	AssetBundleResource[] m_ABResourceSECount08 = null;
	AssetBundleResource[] m_ABResourceSECount07 = null;
	AssetBundleResource[] m_ABResourceSECount06 = null;
	AssetBundleResource[] m_ABResourceSECount05 = null;
	AssetBundleResource[] m_ABResourceSECount04 = null;
	AssetBundleResource[] m_ABResourceSECount03 = null;
	AssetBundleResource[] m_ABResourceSECount02 = null;
	AssetBundleResource[] m_ABResourceSECount01 = null;
	AssetBundleResource[] m_ABResourceSEStandReady = null;
	AssetBundleResource[] m_ABResourceSENice = null;
	AssetBundleResource[] m_ABResourceSEGood = null;
	AssetBundleResource[] m_ABResourceSEBeauty = null;
	AssetBundleResource[] m_ABResourceSEExcellent = null;

	/// <summary>
	/// Map requests for the field, door and effect prefabs, the map texture and the floor material,
	/// all from one bundle whose name is derived from the area's mesh_map. Each is nulled in Update
	/// once finished.
	/// </summary>
	AssetBundleResource m_ABResourceMapField = null;
	AssetBundleResource m_ABResourceMapDoor = null;
	AssetBundleResource m_ABResourceMapEffect = null;
	AssetBundleResource m_ABResourceMapTex = null;
	AssetBundleResource m_ABResourceMapMat = null;

	/// <summary>
	/// Nine panel atlas requests. The array is replaced by null only after every request has
	/// finished and the successful atlases have been extracted into SceneObjReferGameMain.
	/// </summary>
	AssetBundleResource[] m_ABResourceIconPanel = null;
	/// <summary>
	/// Becomes true once Update has filled the 50-entry unit icon atlas table, so that table is
	/// built only once per scene.
	/// </summary>
	bool			m_ABResourceIconUnit = false;

	/// <summary>
	/// Busy dialog obtained from SceneFadeManager. It is hidden in Start and toggled in the READY
	/// step according to AssetBundleManager.isDownLoadNoProgress. It stays null when no fade
	/// manager exists, which disables the stall check.
	/// </summary>
	GameObject m_DeadLockDialog = null;

	/// <summary>
	/// Character mesh and texture requests made in AssetBundleLoad. Update waits until every
	/// non-null entry has left LOAD_INIT and LOAD_LOADING, and AssetBundleRelease releases the list
	/// when the scene is destroyed.
	/// </summary>
	TemplateList<AssetBundleResource> m_AssetLoader = new TemplateList<AssetBundleResource>();
	
	/// <summary>
	/// リソースの読み込みが完了しているか
	/// </summary>
	public static bool s_AssetBundleReady = true;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	protected override void Awake ()
	{
		base.Awake();

		// Lowered here and raised again only when Update has seen every request finish, or in
		// OnDestroy. Because the field is public and static, other code can read it to tell
		// whether this scene's assets are still loading.
		s_AssetBundleReady = false;

		// Five slots per effect. AssetBundleLoadRequest_SE fills as many slots as the array has,
		// so changing this size changes how many numbered variants are requested; for example, a
		// size of 3 would request only the base name, _1 and _2.
		m_ABResourceSEReadyTo = new AssetBundleResource[5];
		m_ABResourceSEMoveOn = new AssetBundleResource[5];
		m_ABResourceSEBossAppers = new AssetBundleResource[5];
		m_ABResourceSEQuestClear = new AssetBundleResource[5];
		m_ABResourceSEGameOver = new AssetBundleResource[5];
		m_ABResourceSEGoToTheOpenedGate = new AssetBundleResource[5];
		m_ABResourceSESPLimitOver = new AssetBundleResource[5];
		m_ABResourceSEBackAttack = new AssetBundleResource[5];
		m_ABResourceSEFirstAttack = new AssetBundleResource[5];
		m_ABResourceSEHandSet = new AssetBundleResource[5];
		m_ABResourceSECount09 = new AssetBundleResource[5];
		m_ABResourceSECount08 = new AssetBundleResource[5];
		m_ABResourceSECount07 = new AssetBundleResource[5];
		m_ABResourceSECount06 = new AssetBundleResource[5];
		m_ABResourceSECount05 = new AssetBundleResource[5];
		m_ABResourceSECount04 = new AssetBundleResource[5];
		m_ABResourceSECount03 = new AssetBundleResource[5];
		m_ABResourceSECount02 = new AssetBundleResource[5];
		m_ABResourceSECount01 = new AssetBundleResource[5];
		m_ABResourceSEStandReady = new AssetBundleResource[5];
		m_ABResourceSENice = new AssetBundleResource[5];
		m_ABResourceSEGood = new AssetBundleResource[5];
		m_ABResourceSEBeauty = new AssetBundleResource[5];
		m_ABResourceSEExcellent = new AssetBundleResource[5];

		// Fallback for entering this scene without start parameters. It runs only when the
		// scene-parameter singleton exists and holds no start parameters, and master data with
		// both the quest and default-party tables is loaded. Local save is tried first, and
		// defaults are built only if it yields nothing.
		if( Singleton<SceneGoesParam>.Instance != null && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain == null
			&& Singleton<MasterDataManager>.Instance != null
			&& Singleton<MasterDataManager>.Instance.m_MasterDataQuest != null
			&& Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty != null )
		{
			// Restore data is read from local save only if none is held yet. AssetBundleLoad falls
			// back to it for the quest and area ids when start parameters are still missing.
			if( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore == null && Singleton<LocalSaveManager>.Instance != null )
			{
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore = Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameRestore();
			}
			// Start parameters saved earlier by SaveFuncGoesToGameStart. The result step writes
			// null to this slot, so after a finished quest this load does not return that quest
			// again.
			if( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain == null && Singleton<LocalSaveManager>.Instance != null )
			{
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain = Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameStart();
			}
			// Neither memory nor local save provided start parameters, so a default quest and
			// party are assembled from master data.
			if( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain == null )
			{
				// The area and quest ids come from the quest master entry at index 80, so this
				// path requires the quest table to hold at least 81 entries. The five party
				// members come from the first default-party entry.
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain = new SceneGoesParamToGameMain();
				
				// エリアID, クエストID取得
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestAreaID = Singleton<MasterDataManager>.Instance.m_MasterDataQuest[80].area_id;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestMissionID = Singleton<MasterDataManager>.Instance.m_MasterDataQuest[80].fix_id;
				
				// Each of the five party slots gets a fresh parameter object. Only the unit id,
				// the level, the EXP (fixed at 100) and a unique id from 1 to 5 are set here;
				// every other field keeps its constructor default.
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara0Param = new UserDataUnitParam();
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara1Param = new UserDataUnitParam();
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara2Param = new UserDataUnitParam();
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara3Param = new UserDataUnitParam();
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara4Param = new UserDataUnitParam();
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara0Param.m_UnitDataID = Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty[0].party_chara0_id;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara1Param.m_UnitDataID = Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty[0].party_chara1_id;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara2Param.m_UnitDataID = Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty[0].party_chara2_id;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara3Param.m_UnitDataID = Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty[0].party_chara3_id;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara4Param.m_UnitDataID = Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty[0].party_chara4_id;
				// Master level values are cast to int to fit m_UnitParamLevel.
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara0Param.m_UnitParamLevel = (int)Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty[0].party_chara0_level;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara1Param.m_UnitParamLevel = (int)Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty[0].party_chara1_level;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara2Param.m_UnitParamLevel = (int)Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty[0].party_chara2_level;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara3Param.m_UnitParamLevel = (int)Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty[0].party_chara3_level;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara4Param.m_UnitParamLevel = (int)Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty[0].party_chara4_level;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara0Param.m_UnitParamEXP = 100;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara1Param.m_UnitParamEXP = 100;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara2Param.m_UnitParamEXP = 100;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara3Param.m_UnitParamEXP = 100;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara4Param.m_UnitParamEXP = 100;
				// Distinct unique ids 1 to 5 keep the five default members apart from one another.
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara0Param.m_UnitParamUniqueID = 1;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara1Param.m_UnitParamUniqueID = 2;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara2Param.m_UnitParamUniqueID = 3;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara3Param.m_UnitParamUniqueID = 4;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara4Param.m_UnitParamUniqueID = 5;

				// The friend slot is filled only when the ServerForgery singleton exists, using
				// CreateMobUser with 0 and the success friend state; otherwise m_PartyFriend keeps
				// its default value.
				if( Singleton<ServerForgery>.Instance != null )
				{
					// 友達2
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyFriend
						= Singleton<ServerForgery>.Instance.CreateMobUser( 0 ,ServerDataDefine.FRIEND_STATE.FRIEND_STATE_SUCCESS );
				}
			}
		}

		// Every manager is added as a component on this same GameObject, so they share its
		// lifetime and are destroyed with the scene. If the GameObject is active, Unity runs each
		// added component's Awake during AddComponent, while this Awake is still running.
		m_ManagerInGame = gameObject.AddComponent<InGameManager>();
		m_ManagerInGameHiding = gameObject.AddComponent<InGameHidingManager>();
		m_ManagerInGameAcquire = gameObject.AddComponent<DrawAcquireManager>();
		m_ManagerBattle = gameObject.AddComponent<BattleManager>();
		m_ManagerBattleReq = gameObject.AddComponent<BattleReqManager>();
		m_ManagerBattleSkillIcon = gameObject.AddComponent<DrawSkillIconManager>();
		m_ManagerField = gameObject.AddComponent<FieldManager>();
		m_ManagerDamage = gameObject.AddComponent<DrawDamageManager>();
		
		// Progress drawing, the skill window and quest data are attached next. Quest data is the
		// component that Update later reaches as Singleton<InGameQuestData>.Instance.
		m_ManagerProgress = gameObject.AddComponent<DrawProgressManager>();
		m_InGameSkillWindow = gameObject.AddComponent<InGameSkillWindow>();
		m_ManagerUserDataQuest = gameObject.AddComponent<InGameQuestData>();

		// The cut-in managers and the enemy action table control follow. They are only attached
		// and referenced by this class; it makes no other calls on them.
		m_ManagerBattleSkillCutin = gameObject.AddComponent<DrawSkillCutinManager>();
		m_ManagerBattleCharaCutin = gameObject.AddComponent<DrawCharaCutinManager>();
		m_ManagerEnemyActionTableControl = gameObject.AddComponent<EnemyActionTableControlManager>();

		// The status ailment and in-game shop managers come last. OnDestroy clears both references
		// together with the others.
		m_ManagerStatusAilment = gameObject.AddComponent<StatusAilmentsManager>();
		m_InGameShopManager = gameObject.AddComponent<InGameShopManager>();		
	}

	protected override void Start ()
	{
		base.Start();

		// The busy dialog is set up only when the fade manager exists. Otherwise m_DeadLockDialog
		// stays null and the READY step skips the stall check entirely.
		if( Singleton<SceneFadeManager>.Instance != null )
		{
			m_DeadLockDialog = Singleton<SceneFadeManager>.Instance.GetDialogProgressBusy();
			// Hidden at first; it appears only when Update detects a download that has stopped
			// making progress.
			UnityUtil.SetObjectEnabled( m_DeadLockDialog, false );

			// The message and title are looked up by key and passed to the fade manager's progress
			// dialog, title first.
			string szMsg = Singleton<GameTextManager>.Instance.GetText(DEADLOCK_DLG_MSG_KEY);
			string szTitle = Singleton<GameTextManager>.Instance.GetText(DEADLOCK_DLG_TITLE_KEY);
			Singleton<SceneFadeManager>.Instance.SetProgressDlgMsg( szTitle, szMsg );
		}
		
		// Requests are issued here, after Awake has prepared launch parameters and added the
		// managers. From the next frames on, Update's READY step polls them.
		AssetBundleLoad();
	}

	/// <summary>
	/// 破棄
	/// </summary>
	protected override void OnDestroy()
	{
		// Restores the flag to its static initial value of true, so a reader after this scene is
		// gone does not see its unfinished loading state.
		s_AssetBundleReady = true;
		// Drops the references to the manager components. The components themselves belong to this
		// GameObject and are destroyed with it.
		m_ManagerInGame = null;
		m_ManagerInGameHiding = null;
		m_ManagerInGameAcquire = null;
		m_ManagerBattle = null;
		m_ManagerBattleReq = null;
		m_ManagerBattleSkillIcon = null;
		m_ManagerBattleSkillCutin = null;
		m_ManagerBattleCharaCutin = null;
		m_ManagerField = null;
		m_ManagerDamage = null;
		m_ManagerProgress = null;
		m_ManagerStatusAilment = null;
		m_InGameShopManager = null;
		m_InGameSkillWindow = null;
		m_ManagerEnemyActionTableControl = null;
		
		// Releases the mesh and texture request list and clears the asset manager's pending
		// requests before the base class tears down.
		AssetBundleRelease();

		base.OnDestroy();
	}


	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// UpdateSceneReady comes from the base class. Until it reports true, nothing below runs,
		// including the label refresh and step handling.
		bool bSceneReady = UpdateSceneReady();
		if( !bSceneReady )
		{
			return;
		}


		// Money label: on the first frame the UI instance exists, only its UILabel is cached, and
		// text updates start on the next frame.
		if (null != Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceMoney)
		{
			if (null == m_LabelMoney)
			{
				m_LabelMoney = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceMoney.GetComponent<UILabel>();
			}
			else
			{
				// 取得gold
				uint amount = 0;
				// Without the quest-data singleton, the total reads as 0.
				if (null != Singleton<InGameQuestData>.Instance)
				{
					amount = Singleton<InGameQuestData>.Instance.GetAcquireMoneyTotal();
				}
				// 取得したセリの獲得量
				if (m_AcquireMoney != amount)
				{
					m_AcquireMoney = amount;
					// The "#,0" format inserts group separators and drops decimals. For example,
					// 1234567 becomes 1,234,567 under a culture that groups digits with commas.
					m_LabelMoney.text = amount.ToString("#,0");
				}
			}
		}
		// Unit-count label, following the same cache-then-update pattern as the money label above.
		if (null != Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceUnit)
		{
			if (null == m_LabelUnitNum)
			{
				m_LabelUnitNum = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceUnit.GetComponent<UILabel>();
			}
			else
			{
				// left unit amount
				uint unit = 0;
				if (null != Singleton<InGameQuestData>.Instance)
				{
					unit = Singleton<InGameQuestData>.Instance.GetAcquireUnitTotal();
				}
				if (m_AcquireUnit != unit)
				{
					m_AcquireUnit = unit;
					// Plain ToString without grouping, so 12 is shown as 12.
					m_LabelUnitNum.text = unit.ToString();
				}
			}
		}

	

		// Dispatches on InGameManager's step. READY polls loading until everything is in place,
		// GO_RESULT prepares the main-menu hand-off, and ERROR returns to the title; GO_NEXT and
		// other steps do nothing here.
		switch (m_ManagerInGame.m_InGameStep)
		{
		case EINGAME_STEP.eINGAME_STEP_READY:

			// The stall check comes first. While AssetBundleManager reports no download progress,
			// the dialog is shown and the rest of READY is skipped for this frame. As soon as
			// progress resumes, the dialog is hidden and loading checks continue.
			if( m_DeadLockDialog != null )
			{
				if( Singleton<AssetBundleManager>.Instance != null && Singleton<AssetBundleManager>.Instance.isDownLoadNoProgress )
				{
					UnityUtil.SetObjectEnabled( m_DeadLockDialog, true );
					break;
				}else{
					UnityUtil.SetObjectEnabled( m_DeadLockDialog, false );
				}
			}

			// アイコン読み込み
			if( !m_ABResourceIconUnit )
			{
				// Unit icon atlases come from resident resources, so building the table waits
				// until that manager reports all its resources ready. A missing
				// ResidentResourceManager does not block the build.
				if( Singleton<ResidentResourceManager>.Instance != null && !Singleton<ResidentResourceManager>.Instance.m_AllResourceOK )
				{
					break;
				}
			
				// Fifty atlases in enum order, each covering the 200-id icon range named by its
				// enum: entry 0 is UNIT_ICON_0000_0199 and entry 49 is UNIT_ICON_9800_9999.
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray = new UIAtlas[50];
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[0] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_0000_0199);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[1] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_0200_0399);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[2] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_0400_0599);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[3] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_0600_0799);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[4] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_0800_0999);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[5] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_1000_1199);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[6] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_1200_1399);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[7] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_1400_1599);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[8] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_1600_1799);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[9] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_1800_1999);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[10] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_2000_2199);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[11] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_2200_2399);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[12] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_2400_2599);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[13] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_2600_2799);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[14] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_2800_2999);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[15] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_3000_3199);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[16] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_3200_3399);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[17] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_3400_3599);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[18] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_3600_3799);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[19] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_3800_3999);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[20] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_4000_4199);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[21] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_4200_4399);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[22] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_4400_4599);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[23] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_4600_4799);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[24] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_4800_4999);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[25] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_5000_5199);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[26] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_5200_5399);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[27] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_5400_5599);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[28] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_5600_5799);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[29] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_5800_5999);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[30] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_6000_6199);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[31] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_6200_6399);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[32] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_6400_6599);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[33] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_6600_6799);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[34] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_6800_6999);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[35] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_7000_7199); 
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[36] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_7200_7399);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[37] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_7400_7599);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[38] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_7600_7799);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[39] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_7800_7999);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[40] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_8000_8199);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[41] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_8200_8399);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[42] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_8400_8599);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[43] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_8600_8799);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[44] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_8800_8999);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[45] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_9000_9199);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[46] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_9200_9399);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[47] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_9400_9599);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[48] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_9600_9799);
				Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjCharaIconArray[49] = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_9800_9999);
				
				// Set after the table is filled, so later frames skip the whole block.
				m_ABResourceIconUnit = true;
			}
			// Panel atlases are handled only as a batch. Nothing is extracted until none of the
			// nine requests is still initialising or loading.
			if( m_ABResourceIconPanel != null )
			{
				bool bAllFinished = true;
				uint iLoadSuccessCnt = 0;
				for( int i=0; i<m_ABResourceIconPanel.Length; i++ )
				{
					if( m_ABResourceIconPanel[i] == null )
					{
						continue;
					}
				
					// A request that is still pending keeps the whole batch waiting. Finished
					// failures are neither counted nor waited for.
					if( m_ABResourceIconPanel[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT
					|| m_ABResourceIconPanel[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING )
					{
						bAllFinished = false;
					}else if( m_ABResourceIconPanel[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS ) {
						iLoadSuccessCnt ++;
					}
				}
				// The atlas array is sized by the number of successful loads only and filled in
				// request order, so failures close the gap. With nine requests where slots 2 and 5
				// failed, the array has 7 entries and request 3 lands at index 2.
				if( bAllFinished )
				{
					Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjPanel = new UIAtlas[ iLoadSuccessCnt ];
					int iPanelAtlasIdx = 0;
					for( int i=0; i<m_ABResourceIconPanel.Length; i++ )
					{
						if( m_ABResourceIconPanel[i] == null )
						{
							continue;
						}
						
						if( m_ABResourceIconPanel[i].m_ResultStep != ASSETBUNDLE_STEP.LOAD_SUCCESS )
						{
							continue;
						}
						
						UIAtlas atlas = null;
						// Pulls the UIAtlas out of the loaded resource. Both arguments are passed
						// by reference, so the helper can change the resource slot as well as set
						// atlas.
						UnityUtil.ExtractUIAtlas( ref m_ABResourceIconPanel[i], ref atlas );
						
						Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjPanel[ iPanelAtlasIdx ] = atlas;
						iPanelAtlasIdx ++;
					}
					
					// Null marks the panel batch as done for the READY gate and keeps this block
					// from running again.
					m_ABResourceIconPanel = null;
				}
			}

			// Each map request is accepted once it leaves INIT and LOADING, whether it succeeded
			// or not. The value handed over is m_ResultObject cast with 'as', which is null when
			// it is not a GameObject. The field is cleared either way, so the gate below stops
			// waiting for it.
			if( m_ABResourceMapField != null )
			{
				if( m_ABResourceMapField.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING
				&& m_ABResourceMapField.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT )
				{
					Singleton<SceneObjReferGameMain>.Instance.m_ResourceMapField = m_ABResourceMapField.m_ResultObject as GameObject;
					m_ABResourceMapField = null;
				}
			}
			if( m_ABResourceMapDoor != null )
			{
				if( m_ABResourceMapDoor.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING
				&& m_ABResourceMapDoor.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT )
				{
					Singleton<SceneObjReferGameMain>.Instance.m_ResourceMapDoor = m_ABResourceMapDoor.m_ResultObject as GameObject;
					m_ABResourceMapDoor = null;
				}
			}
			if( m_ABResourceMapEffect != null )
			{
				if( m_ABResourceMapEffect.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING
				&& m_ABResourceMapEffect.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT )
				{
					Singleton<SceneObjReferGameMain>.Instance.m_ResourceMapEffect = m_ABResourceMapEffect.m_ResultObject as GameObject;
					m_ABResourceMapEffect = null;
				}
			}
			if( m_ABResourceMapTex != null )
			{
				if( m_ABResourceMapTex.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING
				&& m_ABResourceMapTex.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT )
				{
					// The map texture is stored as a Texture under the same accept-when-finished
					// rule.
					Singleton<SceneObjReferGameMain>.Instance.m_ResourceMapTex = m_ABResourceMapTex.m_ResultObject as Texture;
					m_ABResourceMapTex = null;
				}
			}
			if( m_ABResourceMapMat != null )
			{
				if( m_ABResourceMapMat.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING
				&& m_ABResourceMapMat.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT )
				{
					// The material requested as "mapMaterial" is stored as the floor material.
					Singleton<SceneObjReferGameMain>.Instance.m_MaterialFloor = m_ABResourceMapMat.m_ResultObject as Material;
					m_ABResourceMapMat = null;
				}
			}

			// BGM follows the same rule as the map: a finished request, successful or not, hands
			// its result cast to AudioClip to SceneObjReferGameMain and is then cleared.
			if( m_ABResourceBGMNormalIntro != null )
			{
				if( m_ABResourceBGMNormalIntro.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING
					&& m_ABResourceBGMNormalIntro.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT )
				{
					Singleton<SceneObjReferGameMain>.Instance.m_BGMNormalIntro = m_ABResourceBGMNormalIntro.m_ResultObject as AudioClip;
					m_ABResourceBGMNormalIntro = null;
				}
			}
			if( m_ABResourceBGMNormalBody != null )
			{
				if( m_ABResourceBGMNormalBody.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING
					&& m_ABResourceBGMNormalBody.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT )
				{
					Singleton<SceneObjReferGameMain>.Instance.m_BGMNormalBody = m_ABResourceBGMNormalBody.m_ResultObject as AudioClip;
					m_ABResourceBGMNormalBody = null;
				}
			}
			if( m_ABResourceBGMBossIntro != null )
			{
				if( m_ABResourceBGMBossIntro.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING
					&& m_ABResourceBGMBossIntro.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT )
				{
					Singleton<SceneObjReferGameMain>.Instance.m_BGMBossIntro = m_ABResourceBGMBossIntro.m_ResultObject as AudioClip;
					m_ABResourceBGMBossIntro = null;
				}
			}
			if( m_ABResourceBGMBossBody != null )
			{
				if( m_ABResourceBGMBossBody.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING
					&& m_ABResourceBGMBossBody.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT )
				{
					Singleton<SceneObjReferGameMain>.Instance.m_BGMBossBody = m_ABResourceBGMBossBody.m_ResultObject as AudioClip;
					m_ABResourceBGMBossBody = null;
				}
			}

			// Every effect is checked on every frame, without stopping at the first unfinished
			// one. As a result, the clip lists of finished effects are filled even while other
			// effects are still loading.
			bool bSEOK = true;
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEReadyTo, ref Singleton<SceneObjReferGameMain>.Instance.m_SEReadyTo ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEMoveOn, ref Singleton<SceneObjReferGameMain>.Instance.m_SEMoveOn ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEBossAppers, ref Singleton<SceneObjReferGameMain>.Instance.m_SEBossAppers ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEQuestClear, ref Singleton<SceneObjReferGameMain>.Instance.m_SEQuestClear ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEGameOver, ref Singleton<SceneObjReferGameMain>.Instance.m_SEGameOver ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEGoToTheOpenedGate, ref Singleton<SceneObjReferGameMain>.Instance.m_SEGoToTheOpenedGate ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSESPLimitOver, ref Singleton<SceneObjReferGameMain>.Instance.m_SESPLimitOver ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEBackAttack, ref Singleton<SceneObjReferGameMain>.Instance.m_SEBackAttack ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEFirstAttack, ref Singleton<SceneObjReferGameMain>.Instance.m_SEFirstAttack ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEHandSet, ref Singleton<SceneObjReferGameMain>.Instance.m_SEHandSet ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSECount09, ref Singleton<SceneObjReferGameMain>.Instance.m_SECount09 ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSECount08, ref Singleton<SceneObjReferGameMain>.Instance.m_SECount08 ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSECount07, ref Singleton<SceneObjReferGameMain>.Instance.m_SECount07 ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSECount06, ref Singleton<SceneObjReferGameMain>.Instance.m_SECount06 ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSECount05, ref Singleton<SceneObjReferGameMain>.Instance.m_SECount05 ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSECount04, ref Singleton<SceneObjReferGameMain>.Instance.m_SECount04 ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSECount03, ref Singleton<SceneObjReferGameMain>.Instance.m_SECount03 ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSECount02, ref Singleton<SceneObjReferGameMain>.Instance.m_SECount02 ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSECount01, ref Singleton<SceneObjReferGameMain>.Instance.m_SECount01 ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEStandReady, ref Singleton<SceneObjReferGameMain>.Instance.m_SEStandReady ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSENice, ref Singleton<SceneObjReferGameMain>.Instance.m_SENice ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEGood, ref Singleton<SceneObjReferGameMain>.Instance.m_SEGood ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEBeauty, ref Singleton<SceneObjReferGameMain>.Instance.m_SEBeauty ) )
			{
				bSEOK = false;
			}
			if( !AssetBundleLoaded_SE( ref m_ABResourceSEExcellent, ref Singleton<SceneObjReferGameMain>.Instance.m_SEExcellent ) )
			{
				bSEOK = false;
			}
			// The gate is closed while any pending field is non-null, any effect is unfinished, or
			// SoundManager has not loaded the voice audio. In that case Update returns and
			// everything is checked again next frame.
			if( m_ABResourceMapField != null
			|| m_ABResourceMapDoor != null
			|| m_ABResourceMapEffect != null
			|| m_ABResourceMapTex != null
			|| m_ABResourceMapMat != null
			|| m_ABResourceIconPanel != null
			|| m_ABResourceBGMNormalIntro != null
			|| m_ABResourceBGMNormalBody != null
			|| m_ABResourceBGMBossIntro != null
			|| m_ABResourceBGMBossBody != null
			|| !bSEOK
			|| !Singleton<SoundManager>.Instance.isLoeded )
			{
				return;
			}

			// Character mesh and texture requests are checked last; a single request still
			// initialising or loading ends this frame as above.
			for( int i=0; i<m_AssetLoader.m_BufferSize; i++ )
			{
				if( m_AssetLoader[i] == null )
				{
					continue;
				}
			
				if( m_AssetLoader[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT
				|| m_AssetLoader[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING )
				{
					return;
				}
			}
			
			// Every request has finished, so from here on the flag reads true.
			s_AssetBundleReady = true;
			
			// Acquired units and money are cleared before QuestSetup, so the counters shown on the
			// labels start from zero for the new quest.
			if( Singleton<InGameQuestData>.Instance != null )
			{
				Singleton<InGameQuestData>.Instance.ClrAcquireUnitParam();
				Singleton<InGameQuestData>.Instance.ClrAcquireMoneyParam();

				// ミッション設定
				Singleton<InGameQuestData>.Instance.QuestSetup( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestMissionID );
			}

			// Lets InGameManager leave its ready state. This is the only place in this class that
			// sets the flag.
			m_ManagerInGame.m_InGameStartOK = true;
			break;
		case EINGAME_STEP.eINGAME_STEP_GO_NEXT:

			break;
		case EINGAME_STEP.eINGAME_STEP_GO_RESULT:
			// The next scene is requested first. The rest of this step only fills SceneGoesParam
			// and local save for the main menu to read.
			Singleton<SceneManager>.Instance.RequestLoad( ESCENE.eSCENE_MAINMENU );
			// A cleared quest produces a full result hand-off; any other ending produces only a
			// retire record holding the quest id.
			if( Singleton<InGameQuestData>.Instance.m_InGameClear )
			{
				uint iQuestID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestMissionID;

				// Area amend values are percentages, so 150 gives a rate of 1.5. The coin rate
				// scales only the quest's clear_money, and the EXP rate scales the in-game EXP
				// total. Casting to uint truncates, so 333 × 1.5 = 499.5 becomes 499.
				float fCoinRate = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestAreaAmendCoin * 0.01f;
				float fExpRate = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestAreaAmendExp * 0.01f;

				MasterDataQuest cMasterDataQuest = MasterDataUtil.GetQuestParamFromID( iQuestID );

				uint iAcquireMoney = 0;
				uint iAcquireEXP = 0;

				if( Singleton<InGameQuestData>.Instance != null )
				{
					// Money is the in-game total, left unscaled, plus the scaled clear money. For
					// example, 1200 collected with clear_money 200 at 150% gives 1200 + 300 =
					// 1500.
					iAcquireMoney += Singleton<InGameQuestData>.Instance.GetAcquireMoneyTotal();
					iAcquireEXP += (uint)(Singleton<InGameQuestData>.Instance.m_InGameEXP * fExpRate);
				}
				// If the quest has no master entry, no clear money is added and the collected
				// money alone is passed on.
				if( cMasterDataQuest != null )
				{
					iAcquireMoney += (uint)(cMasterDataQuest.clear_money * fCoinRate);
				}

				// A fresh parameter object replaces any earlier one, so no values from a previous
				// result remain.
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu = new SceneGoesParamToMainMenu();

				// クエスト結果
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_GetEXP  = iAcquireEXP ;					// 取得エクスペリエンス
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_GetMoney = iAcquireMoney ;					// 取得マネー
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_QuestID  = iQuestID ;						// クエストＩＤ
				// Stays null unless at least one unit was acquired.
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_GetUnit = null;
				
				if( Singleton<InGameQuestData>.Instance.m_AcquireUnit != null
					&& Singleton<InGameQuestData>.Instance.m_AcquireUnit.Length > 0
				)
				{
					// The array has the same length as the acquired-unit list, so indices line up
					// with it. A null entry in the source stays null here rather than being
					// compacted away.
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_GetUnit = new ServerDataDefine.PacketStructUnitGet[ Singleton<InGameQuestData>.Instance.m_AcquireUnit.Length ];
					for( int i=0; i<Singleton<InGameQuestData>.Instance.m_AcquireUnit.Length; i++ )
					{
						if( Singleton<InGameQuestData>.Instance.m_AcquireUnit[i] == null )
						{
							continue;
						}
						
						Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_GetUnit[i] = new ServerDataDefine.PacketStructUnitGet();
						Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_GetUnit[i].id = Singleton<InGameQuestData>.Instance.m_AcquireUnit[i].m_UnitID;
						// Level, added power and added HP are cast to uint for the packet
						// structure.
						Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_GetUnit[i].level = (uint)Singleton<InGameQuestData>.Instance.m_AcquireUnit[i].m_UnitLevel;
						Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_GetUnit[i].add_pow = (uint)Singleton<InGameQuestData>.Instance.m_AcquireUnit[i].m_UnitAddPow;
						Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_GetUnit[i].add_hp = (uint)Singleton<InGameQuestData>.Instance.m_AcquireUnit[i].m_UnitAddHP;
					}
				}

				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_QuestEvolve = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestEvolve ;				// クエスト結果（進化）
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_PartyFriend = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyFriend ;				// フレンドパーティ（とりあえず取得したユーザー情報をそのまま渡す）

				// 解放パネル
				if( Singleton<FieldManager>.Instance != null )
				{
					// Opened panels come from FieldManager when it exists.
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_OpenPanel = Singleton<FieldManager>.Instance.GetOpenedPanel();
				}else{
					// Without FieldManager, a one-element array holding 0 is sent, so the menu
					// always receives a non-null array.
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_OpenPanel = new int[1];
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu.m_OpenPanel[0] = 0;
				}

				// Awake reads the start and restore saves when the scene is entered without
				// parameters, so clearing them here keeps the finished quest from loading again.
				// Only the result slot is filled, and the retire slot is cleared so that just one
				// hand-off is stored.
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameRestore( null );
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart( null );
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuResult( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenu );
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuRetire( null );
			}else{
				// The retire path records only the quest id; no EXP, money or units are passed on.
				uint iQuestID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestMissionID;

				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenuRetire = new SceneGoesParamToMainMenuRetire();

				// クエスト結果
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenuRetire.m_QuestID  = iQuestID ;						// クエストＩＤ

				// Mirrors the clear path: start, restore and result slots are cleared and only the
				// retire record is saved.
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameRestore( null );
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart( null );
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuResult( null );
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuRetire( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToMainMenuRetire );
			}
			break;
		case EINGAME_STEP.eINGAME_STEP_ERROR:
			// The error step sets the out-of-memory flag in ResidentParam and then requests the
			// title scene.
			ResidentParam.m_OutOfMemoryError = true;
			
			Singleton<SceneManager>.Instance.RequestLoad( ESCENE.eSCENE_TITLE );
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Appends the chara id of each enemy in the group to rcUnitList, then follows chain_id to the
	/// next group and repeats, so a whole chain of groups ends up in one list. Duplicates are kept
	/// here; AssetBundleLoad removes them after sorting.
	/// </summary>
	void AssetBundleLoadEnemyGroup( ref TemplateList<uint> rcUnitList, MasterDataEnemyGroup cEnemyGroup )
	{
		// A null group adds nothing.
		if( cEnemyGroup == null )
		{
			return;
		}
		uint[] aEnemyGroup = new uint[]{ cEnemyGroup.enemy_id_1
										,cEnemyGroup.enemy_id_2
										,cEnemyGroup.enemy_id_3
										,cEnemyGroup.enemy_id_4
										,cEnemyGroup.enemy_id_5
										,cEnemyGroup.enemy_id_6
										,cEnemyGroup.enemy_id_7 };
		
		for( int i=0; i<aEnemyGroup.Length; i++ )
		{
			// An enemy id of 0 marks an empty slot among the seven.
			if( aEnemyGroup[i] == 0 )
			{
				continue;
			}
		
			MasterDataParamEnemy pUnitData = MasterDataUtil.GetEnemyParamFromID( aEnemyGroup[i] );
			if( pUnitData == null )
			{
				// An enemy missing from master data is logged and skipped; the remaining slots are
				// still processed.
				Debug.LogError("EnemyData None! - "+aEnemyGroup[i]);
				continue;
			}
		
			// The list collects the enemy's chara_id rather than its enemy id, because
			// AssetBundleLoad passes these values to RequestCharaMesh.
			rcUnitList.Add( pUnitData.chara_id );
		}
		
		// If no group exists for chain_id, the lookup returns null and the recursion stops here.
		MasterDataEnemyGroup cChaindEnemyGroup = MasterDataUtil.GetEnemyGroupParamFromID( cEnemyGroup.chain_id );
		if( cChaindEnemyGroup != null )
		{
			AssetBundleLoadEnemyGroup( ref rcUnitList, cChaindEnemyGroup );
		}
	}

	// アセットバンドルの読み込み開始
	void AssetBundleLoad()
	{
		// Without an asset manager nothing is requested. The pending fields stay null and the
		// sound effect arrays keep null slots, so the READY gate treats all of them as finished.
		if( Singleton<AssetBundleManager>.Instance == null )
		{
			return;
		}

		// Previous bundles and pending requests are cleared before this scene issues its own.
		Singleton<AssetBundleManager>.Instance.ClearAssetBundle();
		Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();

		// キャラデータ取得
		TemplateList<uint> tUnitDataList = new TemplateList<uint>();
		// Two id lists are built: party unit ids, which are used for texture requests, and enemy
		// chara ids, which are used for mesh requests.
		TemplateList<uint> tEnemyDataList = new TemplateList<uint>();
		
		// Each of the five party slots contributes its unit id, and its link unit when that id is
		// non-zero; empty slots are skipped.
		if(Singleton<SceneGoesParam>.Instance != null && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain != null)
		{
			UserDataUnitParam[] aUnitParamArray = new UserDataUnitParam[]{ Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara0Param
																			,Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara1Param
																			,Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara2Param
																			,Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara3Param
																			,Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara4Param };
			for( int i=0; i<aUnitParamArray.Length; i++ )
			{
				if( aUnitParamArray[i] == null )
				{
					continue;
				}
				
				tUnitDataList.Add( aUnitParamArray[i].m_UnitDataID );
				if( aUnitParamArray[i].m_UnitParamLinkID != 0 )
				{
					tUnitDataList.Add( aUnitParamArray[i].m_UnitParamLinkID );
				}
			}
		}
		
		// The mission id is taken from the start parameters, or failing that from the restore
		// data.
		uint iQuestMissionID = 0;
		if( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain != null )
		{
			iQuestMissionID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestMissionID;
		}else if( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore != null ){
			iQuestMissionID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestMissionID;
		}else{
			// With neither source available, the method logs and returns before any stage, icon or
			// sound request is made.
			Debug.LogError("Quest AssetBundle Preload Error!");
			return;
		}
		
		// A guerrilla boss adds its enemy group, and any chained groups, to the enemy list.
		if( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain != null
				&& Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestGuerrillaBoss != null )
		{
			MasterDataEnemyGroup cEnemyGroup = MasterDataUtil.GetEnemyGroupParamFromID( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestGuerrillaBoss.enemy_group_id );
			
			if( cEnemyGroup != null )
			{
				AssetBundleLoadEnemyGroup( ref tEnemyDataList, cEnemyGroup );
			}
		}
		
		// Every floor whose quest_id matches contributes its boss group and up to seven enemy
		// groups. Floors are walked from the last table entry to the first; the order does not
		// affect the result, because the lists are sorted afterwards.
		for( int i=Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length-1; 0<=i; i-- )
		{
			MasterDataQuestFloor cMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[i];
			if( cMasterData == null
			||  cMasterData.quest_id != iQuestMissionID )
			{
				continue;
			}
			
			// A boss group id of 0 means the floor has no boss.
			if( cMasterData.boss_group_id != 0 )
			{
				MasterDataEnemyGroup cEnemyGroup = MasterDataUtil.GetEnemyGroupParamFromID( cMasterData.boss_group_id );
			
				if( cEnemyGroup != null )
				{
					AssetBundleLoadEnemyGroup( ref tEnemyDataList, cEnemyGroup );
				}
			}			
			uint[] aEnemyGroup = new uint[]{ cMasterData.enemy_group_id_1
											,cMasterData.enemy_group_id_2
											,cMasterData.enemy_group_id_3
											,cMasterData.enemy_group_id_4
											,cMasterData.enemy_group_id_5
											,cMasterData.enemy_group_id_6
											,cMasterData.enemy_group_id_7 };
			// Zero group ids are empty slots, and ids with no master group are skipped without
			// logging.
			for( int j=0; j<aEnemyGroup.Length; j++ )
			{
				if( aEnemyGroup[j] == 0 )
				{
					continue;
				}
				
				MasterDataEnemyGroup cEnemyGroup = MasterDataUtil.GetEnemyGroupParamFromID( aEnemyGroup[j] );
				if( cEnemyGroup == null )
				{
					continue;
				}

				AssetBundleLoadEnemyGroup( ref tEnemyDataList, cEnemyGroup );
			}
		}
		
		// Sorting puts equal ids next to each other, so the loops below can skip duplicates by
		// comparing each element with the previous one. For example, [5, 3, 5, 1] becomes [1, 3,
		// 5, 5] and only 1, 3 and 5 are requested.
		tEnemyDataList.Sort( new System.Comparison<uint>( TemplateListSort.SortUint ) );
		tUnitDataList.Sort( new System.Comparison<uint>( TemplateListSort.SortUint ) );
		
		// メッシュ
		for( int i=0; i<tEnemyDataList.m_BufferSize; i++ )
		{
			// The i>0 guard keeps index 0 from comparing against index -1.
			if( i>0 && tEnemyDataList[i] == tEnemyDataList[i-1] )
			{
				continue;
			}
			// Each mesh request goes into m_AssetLoader. Update skips null entries there and waits
			// on the rest.
			m_AssetLoader.Add( AssetBundleUtil.RequestCharaMesh( tEnemyDataList[i] ) );
		}
		// テクスチャ
		for( int i=0; i<tUnitDataList.m_BufferSize; i++ )
		{
			if( i>0 && tUnitDataList[i] == tUnitDataList[i-1] )
			{
				continue;
			}
			// Textures are requested only for party units, with duplicates skipped in the same way
			// as for meshes.
			m_AssetLoader.Add( AssetBundleUtil.RequestCharaTexture( tUnitDataList[i] ) );
		}

		// ステージ取得
		uint iAreaID = 0;
		// The area id comes from the start parameters, or otherwise from the restore data.
		if( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain != null )
		{
			iAreaID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestAreaID;
		}else{
			iAreaID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestAreaID;
		}
		// An area id with no master entry issues no map requests; the map fields stay null and the
		// gate treats them as finished.
		MasterDataArea cAreaData = MasterDataUtil.GetAreaParamFromID( iAreaID );
		if( cAreaData != null )
		{
			string strMap = cAreaData.mesh_map;
			string strDoor = cAreaData.mesh_door;
			string strTex = cAreaData.res_map;
			string strEffect = cAreaData.area_effect;
		
			// The bundle name is mesh_map with "_mesh" removed, so "stage01_mesh" becomes
			// "stage01". Replace removes every occurrence of "_mesh", not only a trailing one.
			string strMaterialKeyPack = strMap.Replace( "_mesh", "" );		// サフィックスを除いたバンドル名

			// All five map assets come from that one bundle with the INGAME tag. The material's
			// asset name is always "mapMaterial".
			m_ABResourceMapField = Singleton<AssetBundleManager>.Instance.Request( strMaterialKeyPack, strMap, ASSETBUNDLE_TAG.INGAME, typeof( GameObject ) );
			m_ABResourceMapDoor = Singleton<AssetBundleManager>.Instance.Request( strMaterialKeyPack, strDoor, ASSETBUNDLE_TAG.INGAME, typeof( GameObject ) );
			m_ABResourceMapEffect = Singleton<AssetBundleManager>.Instance.Request( strMaterialKeyPack, strEffect, ASSETBUNDLE_TAG.INGAME, typeof( GameObject ) );
			m_ABResourceMapTex = Singleton<AssetBundleManager>.Instance.Request( strMaterialKeyPack, strTex, ASSETBUNDLE_TAG.INGAME, typeof( Texture ) );
			m_ABResourceMapMat = Singleton<AssetBundleManager>.Instance.Request( strMaterialKeyPack, "mapMaterial", ASSETBUNDLE_TAG.INGAME, typeof( Material ) );
		}

		// パネルアトラス
		m_ABResourceIconPanel = new AssetBundleResource[9];
		
		// Nine panel atlases from one bundle: the first without a suffix, then _2 to _9. These
		// requests use the NONE tag, unlike the in-game assets.
		m_ABResourceIconPanel[0] = Singleton<AssetBundleManager>.Instance.Request( "IconPackPanel", "AtlasPanelIcon", ASSETBUNDLE_TAG.NONE, typeof( GameObject ) );
		m_ABResourceIconPanel[1] = Singleton<AssetBundleManager>.Instance.Request( "IconPackPanel", "AtlasPanelIcon_2", ASSETBUNDLE_TAG.NONE, typeof( GameObject ) );
		m_ABResourceIconPanel[2] = Singleton<AssetBundleManager>.Instance.Request( "IconPackPanel", "AtlasPanelIcon_3", ASSETBUNDLE_TAG.NONE, typeof( GameObject ) );
		m_ABResourceIconPanel[3] = Singleton<AssetBundleManager>.Instance.Request( "IconPackPanel", "AtlasPanelIcon_4", ASSETBUNDLE_TAG.NONE, typeof( GameObject ) );
		m_ABResourceIconPanel[4] = Singleton<AssetBundleManager>.Instance.Request( "IconPackPanel", "AtlasPanelIcon_5", ASSETBUNDLE_TAG.NONE, typeof( GameObject ) );
		m_ABResourceIconPanel[5] = Singleton<AssetBundleManager>.Instance.Request( "IconPackPanel", "AtlasPanelIcon_6", ASSETBUNDLE_TAG.NONE, typeof( GameObject ) );
		m_ABResourceIconPanel[6] = Singleton<AssetBundleManager>.Instance.Request( "IconPackPanel", "AtlasPanelIcon_7", ASSETBUNDLE_TAG.NONE, typeof( GameObject ) );
		m_ABResourceIconPanel[7] = Singleton<AssetBundleManager>.Instance.Request( "IconPackPanel", "AtlasPanelIcon_8", ASSETBUNDLE_TAG.NONE, typeof( GameObject ) );
		m_ABResourceIconPanel[8] = Singleton<AssetBundleManager>.Instance.Request( "IconPackPanel", "AtlasPanelIcon_9", ASSETBUNDLE_TAG.NONE, typeof( GameObject ) );

		// SE1 - SE28
		uint iResAreaID = iAreaID;
		MasterDataArea cResAreaData = MasterDataUtil.GetAreaParamFromID( iResAreaID );
		if( cResAreaData != null )
		{
			string strPackname_SE = cResAreaData.packname_se;
			string strPackname_BGM = cResAreaData.packname_bgm;
		
			
			// strPackPre is empty, so each bundle name is the area's pack name exactly as it is
			// stored.
			string strPackPre = "";
			string strSE_name_intro = "bgm_normal_intro";
			string strSE_name_body = "bgm_normal_body";
			string strSE_name_BossIntro = "bgm_boss_intro";
			string strSE_name_BossBody = "bgm_boss_body";

			string strName_ReadyTo = "se_ingame_readyto";
			string strName_MoveOn = "se_ingame_moveon";
			string strName_BossAppers = "se_ingame_bossappers";
			
			string strName_QuestClear = "se_ingame_questclear";
			string strName_GameOver = "se_ingame_gameover";			
			string strName_GoToTheOpenedGate = "se_ingame_gototheopenedgate";			
			string strName_SPLimitOver = "se_ingame_splimitover";			
			
			string strName_BackAttack = "se_battle_backattack";			
			string strName_FirstAttack = "se_battle_firstattack";			
			string strName_HandSet = "se_battle_handset";			

			string strName_Count_9 = "se_battle_count_9";			
			string strName_Count_8 = "se_battle_count_8";			
			string strName_Count_7 = "se_battle_count_7";			
			string strName_Count_6 = "se_battle_count_6";			
			string strName_Count_5 = "se_battle_count_5";			
			string strName_Count_4 = "se_battle_count_4";			
			string strName_Count_3 = "se_battle_count_3";			
			string strName_Count_2 = "se_battle_count_2";			
			string strName_Count_1 = "se_battle_count_1";			

			string strName_StandReady = "se_battle_standready";			

			string strName_Nice = "se_battle_result_nice";			
			string strName_Good= "se_battle_result_good";			
			string strName_Beauty = "se_battle_result_beauty";			
			string strName_Excellent = "se_battle_result_excellent";			

			// BGM
			if( strPackname_BGM != "" )
			{
				// Four BGM tracks, normal and boss, each with an intro and a body, come from the
				// BGM pack.
				m_ABResourceBGMNormalIntro = Singleton<AssetBundleManager>.Instance.Request( strPackname_BGM+strPackPre, strSE_name_intro, ASSETBUNDLE_TAG.INGAME, typeof( AudioClip ) );
				m_ABResourceBGMNormalBody = Singleton<AssetBundleManager>.Instance.Request( strPackname_BGM+strPackPre, strSE_name_body, ASSETBUNDLE_TAG.INGAME, typeof( AudioClip ) );
				m_ABResourceBGMBossIntro = Singleton<AssetBundleManager>.Instance.Request( strPackname_BGM+strPackPre, strSE_name_BossIntro, ASSETBUNDLE_TAG.INGAME, typeof( AudioClip ) );
				m_ABResourceBGMBossBody = Singleton<AssetBundleManager>.Instance.Request( strPackname_BGM+strPackPre, strSE_name_BossBody, ASSETBUNDLE_TAG.INGAME, typeof( AudioClip ) );
			}else{
				// With no BGM pack the fields are null, the gate does not wait for them, and the
				// BGM fields in SceneObjReferGameMain are left as they were.
				m_ABResourceBGMNormalIntro = null;
				m_ABResourceBGMNormalBody = null;
				m_ABResourceBGMBossIntro = null;
				m_ABResourceBGMBossBody = null;
			}

			if( strPackname_SE != "" )
			{
				// Each effect requests its base name plus numbered variants into its five-slot
				// array.
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_ReadyTo,		ref m_ABResourceSEReadyTo );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_MoveOn,		ref m_ABResourceSEMoveOn );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_BossAppers,	ref m_ABResourceSEBossAppers );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_QuestClear,	ref m_ABResourceSEQuestClear );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_GameOver,		ref m_ABResourceSEGameOver );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_GoToTheOpenedGate,ref m_ABResourceSEGoToTheOpenedGate );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_SPLimitOver,	ref m_ABResourceSESPLimitOver );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_BackAttack,	ref m_ABResourceSEBackAttack );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_FirstAttack,	ref m_ABResourceSEFirstAttack );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_HandSet,		ref m_ABResourceSEHandSet );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Count_9,		ref m_ABResourceSECount09 );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Count_8,		ref m_ABResourceSECount08 );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Count_7,		ref m_ABResourceSECount07 );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Count_6,		ref m_ABResourceSECount06 );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Count_5,		ref m_ABResourceSECount05 );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Count_4,		ref m_ABResourceSECount04 );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Count_3,		ref m_ABResourceSECount03 );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Count_2,		ref m_ABResourceSECount02 );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Count_1,		ref m_ABResourceSECount01 );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_StandReady,	ref m_ABResourceSEStandReady );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Nice,			ref m_ABResourceSENice );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Good,			ref m_ABResourceSEGood );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Beauty,		ref m_ABResourceSEBeauty );
				AssetBundleLoadRequest_SE( strPackname_SE+strPackPre, strName_Excellent,	ref m_ABResourceSEExcellent );
			}else{
				// With no SE pack every slot is emptied. AssetBundleLoaded_SE then sees no pending
				// request and leaves the matching clip list empty.
				AssetBundleBufferClear_SE( ref m_ABResourceSEReadyTo );
				AssetBundleBufferClear_SE( ref m_ABResourceSEMoveOn );
				AssetBundleBufferClear_SE( ref m_ABResourceSEBossAppers );
				AssetBundleBufferClear_SE( ref m_ABResourceSEQuestClear );
				AssetBundleBufferClear_SE( ref m_ABResourceSEGameOver );
				AssetBundleBufferClear_SE( ref m_ABResourceSEGoToTheOpenedGate );
				AssetBundleBufferClear_SE( ref m_ABResourceSESPLimitOver );
				AssetBundleBufferClear_SE( ref m_ABResourceSEBackAttack );
				AssetBundleBufferClear_SE( ref m_ABResourceSEFirstAttack );
				AssetBundleBufferClear_SE( ref m_ABResourceSEHandSet );
				AssetBundleBufferClear_SE( ref m_ABResourceSECount09 );
				AssetBundleBufferClear_SE( ref m_ABResourceSECount08 );
				AssetBundleBufferClear_SE( ref m_ABResourceSECount07 );
				AssetBundleBufferClear_SE( ref m_ABResourceSECount06 );
				AssetBundleBufferClear_SE( ref m_ABResourceSECount05 );
				AssetBundleBufferClear_SE( ref m_ABResourceSECount04 );
				AssetBundleBufferClear_SE( ref m_ABResourceSECount03 );
				AssetBundleBufferClear_SE( ref m_ABResourceSECount02 );
				AssetBundleBufferClear_SE( ref m_ABResourceSECount01 );
				AssetBundleBufferClear_SE( ref m_ABResourceSEStandReady );
				AssetBundleBufferClear_SE( ref m_ABResourceSENice );
				AssetBundleBufferClear_SE( ref m_ABResourceSEGood );
				AssetBundleBufferClear_SE( ref m_ABResourceSEBeauty );
				AssetBundleBufferClear_SE( ref m_ABResourceSEExcellent );
			}
		}

		uint iResQuestMissionID = iQuestMissionID;
		MasterDataQuest cResQuestData = MasterDataUtil.GetQuestParamFromID( iResQuestMissionID );
		// Voice audio is loaded only when the quest has a voice pack name. The READY gate waits on
		// SoundManager.isLoeded regardless of whether a load was started here.
		if( cResQuestData != null && cResQuestData.packname_voice != null )
		{
			Singleton<SoundManager>.Instance.LoadAudioResource( cResQuestData.voice_group_id, cResQuestData.packname_voice );
		}


		// デッドロック対策 ロード中のリソースを伝達する
		if( Singleton<SceneFadeManager>.Instance != null )
		{
			// Counts the requests not already cached. If any exist, the fade manager is told that
			// asset bundle loading is active.
			int iResourceCnt = 0;
			for( int i=0; i<m_AssetLoader.m_BufferSize; i++ )
			{
				if( m_AssetLoader[i] == null || m_AssetLoader[i].m_CacheAlready )
				{
					continue;
				}
				iResourceCnt ++;
			}
			
			if( m_ABResourceIconPanel != null )
			{
				for( int i=0; i<m_ABResourceIconPanel.Length; i++ )
				{
					if( m_ABResourceIconPanel[i] != null && !m_ABResourceIconPanel[i].m_CacheAlready )
					{
						iResourceCnt ++;
					}
				}
			}
			if( m_ABResourceMapField != null && !m_ABResourceMapField.m_CacheAlready )
			{
				iResourceCnt ++;
			}
			if( m_ABResourceMapDoor != null && !m_ABResourceMapDoor.m_CacheAlready )
			{
				iResourceCnt ++;
			}
			if( m_ABResourceMapEffect != null && !m_ABResourceMapEffect.m_CacheAlready )
			{
				iResourceCnt ++;
			}
			if( m_ABResourceMapTex != null && !m_ABResourceMapTex.m_CacheAlready )
			{
				iResourceCnt ++;
			}
			if( m_ABResourceMapMat != null && !m_ABResourceMapMat.m_CacheAlready )
			{
				iResourceCnt ++;
			}
			if( m_ABResourceBGMNormalIntro != null && !m_ABResourceBGMNormalIntro.m_CacheAlready )
			{
				iResourceCnt ++;
			}
			if( m_ABResourceBGMNormalBody != null && !m_ABResourceBGMNormalBody.m_CacheAlready )
			{
				iResourceCnt ++;
			}
			if( m_ABResourceBGMBossIntro != null && !m_ABResourceBGMBossIntro.m_CacheAlready )
			{
				iResourceCnt ++;
			}
			if( m_ABResourceBGMBossBody != null && !m_ABResourceBGMBossBody.m_CacheAlready )
			{
				iResourceCnt ++;
			}
			// This two-argument overload does not clear anything. It adds one to the counter for
			// each non-null slot whose resource is not already cached.
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEReadyTo );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEMoveOn );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEBossAppers );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEQuestClear );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEGameOver );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEGoToTheOpenedGate );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSESPLimitOver );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEBackAttack );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEFirstAttack );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEHandSet );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSECount09 );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSECount08 );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSECount07 );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSECount06 );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSECount05 );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSECount04 );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSECount03 );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSECount02 );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSECount01 );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEStandReady );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSENice );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEGood );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEBeauty );
			AssetBundleBufferClear_SE( ref iResourceCnt, ref m_ABResourceSEExcellent );

			// Voice audio that has not loaded yet counts as one more resource.
			if( !Singleton<SoundManager>.Instance.isLoeded )
			{
				iResourceCnt ++;
			}

			// For example, three cached textures and two uncached meshes give a count of 2, so
			// loading is reported as active; a count of 0 only logs that everything came from
			// cache.
			if( iResourceCnt > 0 )
			{
				Singleton<SceneFadeManager>.Instance.SceneLoadAssetBundleActive();
			}else{
				Debug.Log("All Resource Cache!!");
			}
		}
	}
	/// <summary>
	/// Releases this scene's request list and then clears the asset manager's pending requests; it
	/// is called from OnDestroy.
	/// </summary>
	void AssetBundleRelease()
	{
		if( m_AssetLoader != null )
		{
			m_AssetLoader.Release();
		}
		m_AssetLoader = null;

		if( Singleton<AssetBundleManager>.Instance == null )
		{
			return;
		}

		Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();
	}
	
	/// <summary>
	/// Fills every slot of the array. Slot 0 uses se_name as given, and slot i uses se_name plus
	/// "_" plus i, so a five-slot array for "se_ingame_moveon" requests "se_ingame_moveon" and then
	/// "se_ingame_moveon_1" through "se_ingame_moveon_4".
	/// </summary>
	void AssetBundleLoadRequest_SE( string package_name, string se_name, ref AssetBundleResource[] array )
	{
		array[0] = Singleton<AssetBundleManager>.Instance.Request( package_name, se_name, ASSETBUNDLE_TAG.INGAME, typeof( AudioClip ) );
		for( int i=1; i<array.Length; i++ )
		{
			array[i] = Singleton<AssetBundleManager>.Instance.Request( package_name, se_name+"_"+i, ASSETBUNDLE_TAG.INGAME, typeof( AudioClip ) );
		}
	}
	
	/// <summary>
	/// Nulls every slot but keeps the array itself, so the loaded check treats this effect as
	/// finished with no clips.
	/// </summary>
	void AssetBundleBufferClear_SE( ref AssetBundleResource[] array )
	{
		for( int i=0; i<array.Length; i++ )
		{
			array[i] = null;
		}
	}

	/// <summary>
	/// Counting overload used for the busy report. It increments the counter once for each
	/// non-null, uncached request and leaves the array unchanged.
	/// </summary>
	void AssetBundleBufferClear_SE( ref int counter, ref AssetBundleResource[] array )
	{
		for( int i=0; i<array.Length; i++ )
		{
			if( array[i] == null || array[i].m_CacheAlready )
			{
				continue;
			}
			counter ++;
		}
	}

	/// <summary>
	/// Returns false while any request is LOAD_INIT or LOAD_LOADING. Once all have finished, it rebuilds
	/// clip_array from the successful loads only and returns true. A null array counts as done.
	/// Because the method is called every frame, the clip list is rebuilt each time it returns
	/// true.
	/// </summary>
	bool AssetBundleLoaded_SE( ref AssetBundleResource[] asset_array, ref BetterList<AudioClip> clip_array )
	{
		// A null array has nothing to wait for and its clip list is left untouched.
		if( asset_array == null )
		{
			return true;
		}
	
		bool bSEOK = true;
		for( int i=0; i<asset_array.Length; i++ )
		{
			if( asset_array[i] == null )
			{
				continue;
			}
		
			// The scan stops at the first request still initialising or loading; null slots are
			// skipped.
			if( asset_array[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT
			|| asset_array[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING )
			{
				bSEOK = false;
				break;
			}
		}
		
		if( bSEOK )
		{
			// The list the caller passed, here a field of SceneObjReferGameMain, is emptied and
			// refilled in place, so clips from a previous call never pile up.
			clip_array.Clear();
			for( int i=0; i<asset_array.Length; i++ )
			{
				if( asset_array[i] == null )
				{
					continue;
				}
				
				// Finished failures are left out, so the list can be shorter than the array; for
				// example, two failed variants out of five leave three clips.
				if( asset_array[i].m_ResultStep != ASSETBUNDLE_STEP.LOAD_SUCCESS )
				{
					continue;
				}
				
				clip_array.Add( asset_array[i].m_ResultObject as AudioClip );
			}
			
			return true;
		}
		
		return false;
	}
}
