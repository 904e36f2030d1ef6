/*
 * Sets up the main menu scene. Awake attaches the menu and dialog manager components and clears
 * the static ready flag. Start resets the menu parameters and clears asset bundles. It then fills
 * in scene-transition results from local save where none were passed, finishes tutorial groups
 * left open in two quest ranges, and requests ten area icon atlases plus the current party
 * leader's mesh. Each frame after the base scene is ready, Update polls these requests and copies
 * the loaded atlases into SceneObjReferMainMenu. Once the resident resources, atlases and leader
 * mesh are all settled, it sets s_AssetBundleReady and moves the menu manager's start state to 1.
 */
using UnityEngine;

[AddComponentMenu("Scripts/SceneMode/SceneModeMainMenu")]

/// <summary>
/// シーンモード：メインメニュー
/// </summary>
public class SceneModeMainMenu : SceneMode<SceneModeMainMenu>
{
	/// <summary>メインメニュー進行管理クラスのインスタンス.</summary>
	[HideInInspector] public MainMenuManager m_ManagerMainMenu = null;
	/// <summary>メインメニュー内ダイアログ進行管理クラスのインスタンス.</summary>
	[HideInInspector] public MainMenuDialogManager m_ManagerMainMenuDialog = null;

	/// <summary>
	/// Each of these three flags turns true once its resource group is settled; Update only reaches
	/// the ready step when all three are true.
	/// </summary>
	private bool m_SetupResourceResident = false;
	private bool m_SetupResourceIconArea = false;
	private bool m_SetupResourceLeaderUnit = false;
	/// <summary>
	/// Filled with ten requests in Start; Update sets it back to null once all of them have
	/// finished, so later frames skip the atlas block.
	/// </summary>
	private AssetBundleResource[] m_ABResourceIconArea = null;
	/// <summary>
	/// Stays null when no leader unit is found, in which case Start sets the leader flag true at
	/// once.
	/// </summary>
	private AssetBundleResource m_ABResourceLeaderUnit = null;

	/// <summary>待機反転.</summary>
	public static bool s_AssetBundleReady = true;

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		this.m_ManagerMainMenu = this.gameObject.AddComponent<MainMenuManager>();
		this.m_ManagerMainMenuDialog = this.gameObject.AddComponent<MainMenuDialogManager>();

		// Cleared here and set back to true in Update when every resource is settled, or in
		// OnDestroy.
		SceneModeMainMenu.s_AssetBundleReady = false;
		if(TimeEventManager.Instance != null)
		{
			TimeEventManager.Instance.TimeEventUpdateRequest();
		}
	}

	/// <summary>
	/// 開始.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		SoundUtil.PlayBGM(BGMManager.EBGM_ID.eBGM_2_1, false);

		MainMenuParam.ParamReset();

		//最新情報が取得出来ていない可能性を考慮して、最初に初期化する.

		//all clear asset bundle.
		if(AssetBundleManager.Instance != null)
		{
			// Both clears run before the requests made later in Start.
			AssetBundleManager.Instance.ClearAssetBundle();
			AssetBundleManager.Instance.ClearAssetBundleRequest();
		}

		//一応最低限の情報をセット.
		if(SceneGoesParam.Instance != null && SceneGoesParam.Instance.m_SceneGoesParamToMainMenu == null)
		{
			// Only filled when still null, so a result already handed over by the previous scene
			// is kept instead of the saved one.
			SceneGoesParam.Instance.m_SceneGoesParamToMainMenu = LocalSaveManager.Instance.LoadFuncGoesToMenuResult();
		}
		if (SceneGoesParam.Instance != null && SceneGoesParam.Instance.m_SceneGoesParamToMainMenuRetire == null)
		{
			SceneGoesParam.Instance.m_SceneGoesParamToMainMenuRetire = LocalSaveManager.Instance.LoadFuncGoesToMenuRetire();
		}

		#region Tutorial_SafetyFinish
		//Tutorial Safetyr Group
		if (TutorialManager.Instance != null && TutorialManager.Instance.TutorialChkAllFinish() == false) {
			// Only runs while not all tutorials are finished. Each range is scanned from its START
			// value up to but not including END, and any group that is active but not finished is
			// logged as an error and then finished.
			var s = (int)TUTORIAL_GROUP.GROUP________________QUEST1_START;
			var e = (int)TUTORIAL_GROUP.GROUP________________QUEST1_END;

			for (int i = s; i < e; ++i) {
				if (TutorialManager.Instance.TutorialChkGroupActive ((TUTORIAL_GROUP)i) && TutorialManager.Instance.TutorialChkGroupFinish ((TUTORIAL_GROUP)i) == false) {
					Debug.LogError ("Tutorial Group Safety Finish - " + ((TUTORIAL_GROUP)i));
					// Finish the group left open (saved as finished).
					TutorialManager.Instance.TutorialGroupFinish ((TUTORIAL_GROUP)i);
				}
			}

			s = (int)TUTORIAL_GROUP.GROUP________________QUEST2_START;
			e = (int)TUTORIAL_GROUP.GROUP________________QUEST2_END;
			for (int i = s; i < e; ++i) {
				if (TutorialManager.Instance.TutorialChkGroupActive ((TUTORIAL_GROUP)i) && TutorialManager.Instance.TutorialChkGroupFinish ((TUTORIAL_GROUP)i) == false) {
					Debug.LogError ("Tutorial Group Safety Finish - " + ((TUTORIAL_GROUP)i));
					TutorialManager.Instance.TutorialGroupFinish ((TUTORIAL_GROUP)i);
				}
			}
		}
		#endregion

		//create active asset bundle resource.
		this.m_ABResourceIconArea = new AssetBundleResource[10];
		// One request per atlas name in the same bundle; indexes 0 to 9 fill the ten slots
		// allocated above.
		this.m_ABResourceIconArea[0] = AssetBundleManager.Instance.Request(
			"IconPackArea",
			"AtlasAreaIcon_000_020",//FileList.xlsxのアトラス名を見る.
			ASSETBUNDLE_TAG.NONE,
			typeof(GameObject)
			);
		this.m_ABResourceIconArea[1] = AssetBundleManager.Instance.Request(
			"IconPackArea",
			"AtlasAreaIcon_021_040",//FileList.xlsxのアトラス名を見る.
			ASSETBUNDLE_TAG.NONE,
			typeof(GameObject)
			);
		this.m_ABResourceIconArea[2] = AssetBundleManager.Instance.Request(
			"IconPackArea",
			"AtlasAreaIcon_041_060" ,//FileList.xlsxのアトラス名を見る.
			ASSETBUNDLE_TAG.NONE,
			typeof(GameObject)
			);
		this.m_ABResourceIconArea[3] = AssetBundleManager.Instance.Request(
			"IconPackArea",
			"AtlasAreaIcon_061_080",//FileList.xlsxのアトラス名を見る.
			ASSETBUNDLE_TAG.NONE,
			typeof(GameObject)
			);
		this.m_ABResourceIconArea[4] = AssetBundleManager.Instance.Request(
			"IconPackArea",
			"AtlasAreaIcon_081_100",//FileList.xlsxのアトラス名を見る.
			ASSETBUNDLE_TAG.NONE,
			typeof(GameObject)
			);
		this.m_ABResourceIconArea[5] = AssetBundleManager.Instance.Request(
			"IconPackArea",
			"AtlasAreaIcon_101_120",//FileList.xlsxのアトラス名を見る.
			ASSETBUNDLE_TAG.NONE,
			typeof(GameObject)
			);
		this.m_ABResourceIconArea[6] = AssetBundleManager.Instance.Request(
			"IconPackArea",
			"AtlasAreaIcon_121_140",//FileList.xlsxのアトラス名を見る.
			ASSETBUNDLE_TAG.NONE,
			typeof(GameObject)
			);
		this.m_ABResourceIconArea[7] = AssetBundleManager.Instance.Request(
			"IconPackArea",
			"AtlasAreaIcon_141_160",//FileList.xlsxのアトラス名を見る.
			ASSETBUNDLE_TAG.NONE,
			typeof(GameObject)
			);
		this.m_ABResourceIconArea[8] = AssetBundleManager.Instance.Request(
			"IconPackArea",
			"AtlasAreaIcon_161_180",//FileList.xlsxのアトラス名を見る.
			ASSETBUNDLE_TAG.NONE,
			typeof(GameObject)
			);
		this.m_ABResourceIconArea[9] = AssetBundleManager.Instance.Request(
			"IconPackArea",
			"AtlasAreaIcon_181_200",//FileList.xlsxのアトラス名を見る.
			ASSETBUNDLE_TAG.NONE,
			typeof(GameObject)
			);

		if(UserDataAdmin.Instance != null &&
			UserDataAdmin.Instance.m_StructPlayer != null)
		{
			// The leader is unit0 of the current party. For example, with two parties and current
			// index 2, the check 2 > 2 fails, no mesh is requested, and the leader flag is set
			// true below.
			if (UserDataAdmin.Instance.m_StructPlayer.unit_party_assign != null &&
				UserDataAdmin.Instance.m_StructPlayer.unit_party_current >= 0 &&
				UserDataAdmin.Instance.m_StructPlayer.unit_party_assign.Length > UserDataAdmin.Instance.m_StructPlayer.unit_party_current)
			{
				long CharaUniqueID = UserDataAdmin.Instance.m_StructPlayer.unit_party_assign[UserDataAdmin.Instance.m_StructPlayer.unit_party_current].unit0_unique_id;
				ServerDataDefine.PacketStructUnit Chara = UserDataAdmin.Instance.SearchChara(CharaUniqueID);
				if (Chara != null)
				{
					this.m_ABResourceLeaderUnit = AssetBundleUtil.RequestCharaMesh(Chara.id);
				}
			}
		}
		//OK? 1 set.
		bool cache_no_exist = false;
		if (this.m_ABResourceIconArea == null)
		{
			this.m_SetupResourceIconArea = true;
		}
		else
		{
			// Null slots and requests already cached are skipped; the first uncached one marks
			// cache_no_exist and ends the scan.
			for (int i = 0; i < this.m_ABResourceIconArea.Length; ++i)
			{
				if (this.m_ABResourceIconArea[i] == null || this.m_ABResourceIconArea[i].m_CacheAlready == true)
				{
					continue;
				}
				cache_no_exist = true;
				break;
			}
		}
		// With no leader request there is nothing to wait for, so its flag is set up front.
		if (this.m_ABResourceLeaderUnit == null)
		{
			this.m_SetupResourceLeaderUnit = true;
		}
		else
		{
			if (this.m_ABResourceLeaderUnit.m_CacheAlready == false)
			{
				cache_no_exist = true;
			}
		}

		// The fade manager's asset bundle loading state is only activated when at least one
		// request is not already cached.
		if (cache_no_exist == true && SceneFadeManager.Instance != null)
		{
			SceneFadeManager.Instance.SceneLoadAssetBundleActive();
		}

	}

	/// <summary>
	/// 破棄.
	/// </summary>
	protected override void OnDestroy()
	{
		// Returns the static flag to its default of true, undoing the clear made in Awake.
		SceneModeMainMenu.s_AssetBundleReady = true;
		this.m_ManagerMainMenu = null;
		this.m_ManagerMainMenuDialog = null;
		MainMenuParam.ParamReset();
		SoundUtil.StopBGM(false);

		base.OnDestroy();
	}

	/// <summary>
	/// 反復更新.
	/// </summary>
	private void Update()
	{
		// Nothing is polled until the base scene reports ready.
		bool scene_ready = this.UpdateSceneReady();
		if (scene_ready == false)
		{
			return;
		}

		//ResidentManager.
		if (this.m_SetupResourceResident == false && ResidentResourceManager.Instance != null && ResidentResourceManager.Instance.m_AllResourceOK == true)
		{
			// Set once and never cleared while this scene lives.
			this.m_SetupResourceResident = true;
		}

		//IconArea.
		if (this.m_ABResourceIconArea != null)
		{
			bool all_finished = true;
			uint cache_success = 0;
			for (int i = 0; i < this.m_ABResourceIconArea.Length; ++i)
			{
				// A request still at LOAD_INIT or LOAD_LOADING stops the scan for this frame. Any
				// other step counts as finished, but only LOAD_SUCCESS adds to the count.
				if (this.m_ABResourceIconArea[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT || this.m_ABResourceIconArea[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING)
				{
					all_finished = false;
					break;
				}
				if (this.m_ABResourceIconArea[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS)
				{
					++cache_success;
				}
			}

			if (all_finished == true)
			{
				int num = 0;
				// Sized to the success count and filled in request order without gaps. For
				// example, with 7 of 10 loaded, the array has 7 entries and the failed slots are
				// left out.
				SceneObjReferMainMenu.Instance.m_MainMenuAtlasArea = new UIAtlas[cache_success];
				for (int i = 0; i < this.m_ABResourceIconArea.Length; ++i)
				{
					if (this.m_ABResourceIconArea[i] != null && this.m_ABResourceIconArea[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS)
					{
						UIAtlas ref_atlas = UnityUtil.GetComponentUIAtlas(ref this.m_ABResourceIconArea[i].m_ResultObject);

						SceneObjReferMainMenu.Instance.m_MainMenuAtlasArea[num] = ref_atlas;
						++num;
					}
				}

				//Complete.
				this.m_SetupResourceIconArea = true;
				// Dropping the array keeps this block from running again on later frames.
				this.m_ABResourceIconArea = null;
			}
		}
		if (this.m_ABResourceLeaderUnit != null)
		{
			// Any step other than init or loading, failure included, counts as settled; the loaded
			// mesh is not read here.
			if (this.m_ABResourceLeaderUnit.m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT && this.m_ABResourceLeaderUnit.m_ResultStep != ASSETBUNDLE_STEP.LOAD_LOADING)
			{
				this.m_ABResourceLeaderUnit = null;
				this.m_SetupResourceLeaderUnit = true;
			}
		}
		//check up total resources.
		if (this.m_SetupResourceResident == false || this.m_SetupResourceIconArea == false || this.m_SetupResourceLeaderUnit == false)
		{
			return;
		}
		//ready for scene.
		SceneModeMainMenu.s_AssetBundleReady = true;

		// Runs every frame once everything is ready, but only moves the state from 0 to 1, so a
		// state the manager has already advanced is left alone.
		if (this.m_ManagerMainMenu.m_MainMenuStartOK == 0)
		{
			this.m_ManagerMainMenu.m_MainMenuStartOK = 1;//起動成功.
		}
	}
}
