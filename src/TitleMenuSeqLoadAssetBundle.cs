/*
 * Downloads the master data asset bundle, parses its JSON tables into typed arrays over several
 * frames, then downloads the other bundles needed at the title screen before moving on.
 * LayoutSwitchSetting starts the master request each time the layout activates. Update polls that
 * request, starts ConvertMasterDataGuarded, and then issues the follow-up requests. Once the
 * manager stops loading, Update publishes the parsed arrays to MasterDataManager and checks every
 * tracked request. Flags shared between Update and the coroutines order these phases, and any
 * failure ends in a retry dialog that returns to the title scene.
 */
using System.Collections;
using UnityEngine;

public class TitleMenuSeqLoadAssetBundle : LayoutSwitchSeq
{
	private GameObject m_ProgressBarObject;

	private UIFilledSprite m_ProgressBarMain;

	/// <summary>
	/// Seconds left until the next progress bar refresh. Update counts it down and resets it to
	/// 0.1, so the bar and label change at most ten times per second.
	/// </summary>
	private float m_ProgressBarUpdateCycle;

	private GameObject m_LoadingPercent;

	private GameObject m_LoadingMsg;

	/// <summary>
	/// Non-null only while the retry dialog is shown. While it is set, Update does nothing but wait
	/// for a button press.
	/// </summary>
	private Dialog m_LoadRetryDialog;

	/// <summary>
	/// Requests whose results decide success. It holds the master data request added in
	/// LayoutSwitchSetting and the follow-up bundles added in Update, and is recreated on each
	/// activation.
	/// </summary>
	private TemplateList<AssetBundleResource> m_AssetBundleResource;

	/// <summary>
	/// Set by AssetBundleRequest one frame after the follow-up requests are made. Until then Update
	/// neither finishes nor counts download progress.
	/// </summary>
	private bool m_AssetBundleResourceCreated;

	/// <summary>
	/// Set once the follow-up bundle requests have been issued, so Update issues them a single
	/// time.
	/// </summary>
	private bool m_AssetBundleOtherRequest;

	/// <summary>
	/// The pending master data request. It is set back to null as soon as it ends in success or
	/// error, so its result is handled once.
	/// </summary>
	private AssetBundleResource m_MasterAssetResource;

	private AssetBundleMasterData m_MasterAssetResourceData;

	/// <summary>
	/// Set when parsing ends, either at the last step of ConvertMasterData or on any failure.
	/// Update waits on it before any later phase.
	/// </summary>
	private bool m_MasterAssetConvertFinish;

	/// <summary>
	/// Set on a load error, a missing AssetBundleMasterData component or an exception during
	/// parsing. It blocks publishing and forces the retry dialog.
	/// </summary>
	private bool m_MasterAssetConvertError;

	private TextAsset[] m_MasterAssetConvertText = new TextAsset[46];

	/// <summary>
	/// Parsed tables are held in these fields until Update copies them into MasterDataManager after
	/// all downloads end.
	/// </summary>
	private MasterDataDefaultParty[] m_ConvertDataDefaultParty;

	private MasterDataArea[] m_ConvertDataArea;

	private MasterDataQuest[] m_ConvertDataQuest;

	private MasterDataQuestFloor[] m_ConvertDataQuestFloor;

	private MasterDataCategoryPattern[] m_ConvertDataQuestFloorCategory;

	private MasterDataExpectPattern[] m_ConvertDataQuestFloorExpect;

	private MasterDataSkillActive[] m_ConvertDataSkillActive;

	private MasterDataSkillLeader[] m_ConvertDataSkillLeader;

	private MasterDataSkillPassive[] m_ConvertDataSkillPassive;

	private MasterDataSkillLimitBreak[] m_ConvertDataSkillLimitBreak;

	private MasterDataEnemyGroup[] m_ConvertDataParamEnemyGroup;

	private MasterDataParamChara[] m_ConvertDataParamChara;

	private MasterDataParamPanel[] m_ConvertDataParamPanel;

	private MasterDataParamPanelGroup[] m_ConvertDataParamPanelGroup;

	private MasterDataParamEnemy[] m_ConvertDataParamEnemy;

	private MasterDataAreaAmend[] m_ConvertDataAreaAmend;

	private MasterDataGuerrillaBoss[] m_ConvertDataGuerrillaBoss;

	private MasterDataParamCharaEvol[] m_ConvertDataParamCharaEvol;

	private MasterDataUserRank[] m_ConvertDataUserRank;

	private MasterDataLoginChain[] m_ConvertDataLoginChain;

	private MasterDataLoginTotal[] m_ConvertDataLoginTotal;

	private MasterDataLoginEvent[] m_ConvertDataLoginEvent;

	private MasterDataStoreProduct[] m_ConvertDataStoreProduct;

	private MasterDataStoreProductEvent[] m_ConvertDataStoreProductEvent;

	private MasterDataEnemyActionTable[] m_ConvertDataEnemyActionTable;

	private MasterDataEnemyActionParam[] m_ConvertDataEnemyActionParam;

	private MasterDataStatusAilmentParam[] m_ConvertDataStatusAilmentParam;

	/// <summary>
	/// Parse progress from 0 to 1, written by ConvertMasterData after each table and read by the
	/// progress bar.
	/// </summary>
	private float m_ConvertProgress;

	protected override void Start()
	{
		base.Start();
		// Children are looked up by name. If BarMain is missing, m_ProgressBarMain stays null and
		// Update skips the bar refresh.
		m_ProgressBarObject = UnityUtil.GetChildNode(base.gameObject, "BarMain");
		if (m_ProgressBarObject != null)
		{
			m_ProgressBarMain = m_ProgressBarObject.GetComponent<UIFilledSprite>();
		}
		m_LoadingPercent = UnityUtil.GetChildNode(base.gameObject, "LoadMsg");
		m_LoadingMsg = UnityUtil.GetChildNode(base.gameObject, "DialogText");
	}

	public void Update()
	{
		// Nothing runs until the layout switch reports it is ready.
		if (!LayoutSwitchUpdate())
		{
			return;
		}
		if (m_LoadRetryDialog != null)
		{
			// Any nonzero button result drops the dialog and requests the title scene.
			if (m_LoadRetryDialog.m_DialogPushButton != 0)
			{
				m_LoadRetryDialog = null;
				Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_TITLE);
			}
			return;
		}
		if (Singleton<AssetBundleManager>.Instance == null)
		{
			Debug.LogError("AssetBundleManager None!");
			return;
		}
		if (m_ProgressBarMain != null)
		{
			m_ProgressBarUpdateCycle -= Time.deltaTime;
			if (m_ProgressBarUpdateCycle < 0f)
			{
				m_ProgressBarUpdateCycle = 0.1f;
				float num = Singleton<AssetBundleManager>.Instance.GetLoadingProgress();
				// Only this second call's value is used.
				num = Singleton<AssetBundleManager>.Instance.GetLoadingProgressFromRequest();
				// The download share counts as zero until the follow-up requests exist and one
				// frame has passed. During the master download and parsing, the bar therefore
				// shows only parse progress.
				if (!m_AssetBundleOtherRequest || !m_AssetBundleResourceCreated)
				{
					num = 0f;
				}
				// Example: download 0.6 and parse 1.0 give 0.5*0.6 + 0.5*1.0 = 0.8, shown as 80%.
				// The int cast truncates, so 0.999 shows 99%.
				num = 0.5f * num + 0.5f * m_ConvertProgress;
				m_ProgressBarMain.fillAmount = num;
				UnityUtil.SetUILabelValue(m_LoadingPercent, (int)(num * 100f) + "%");
			}
		}
		if (m_MasterAssetResource != null)
		{
			if (m_MasterAssetResource.m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS)
			{
				GameObject gameObject = m_MasterAssetResource.m_ResultObject as GameObject;
				if (gameObject != null)
				{
					m_MasterAssetResourceData = gameObject.GetComponent<AssetBundleMasterData>();
				}
				if (m_MasterAssetResourceData != null)
				{
					// Parsing runs as a coroutine over many frames while Update keeps polling the
					// flags.
					StartCoroutine(ConvertMasterDataGuarded());
				}
				else
				{
					// A bundle that loaded without the expected component is treated like a load
					// error.
					m_MasterAssetConvertFinish = true;
					m_MasterAssetConvertError = true;
				}
				// Dropping the reference sends Update to the else branch on the next frame, so
				// each result is handled once.
				m_MasterAssetResource = null;
			}
			else if (m_MasterAssetResource.m_ResultStep == ASSETBUNDLE_STEP.LOAD_ERROR)
			{
				m_MasterAssetConvertFinish = true;
				m_MasterAssetConvertError = true;
				m_MasterAssetResource = null;
			}
		}
		else
		{
			// Waits here until parsing ends or a failure is flagged before requesting anything
			// else.
			if (!m_MasterAssetConvertFinish)
			{
				return;
			}
			// On the first pass after a clean parse, the follow-up requests are issued exactly
			// once.
			if (!m_MasterAssetConvertError && m_MasterAssetResourceData != null && !m_AssetBundleOtherRequest)
			{
				m_AssetBundleOtherRequest = true;
				if (Singleton<ResidentResourceManager>.Instance != null)
				{
					Singleton<ResidentResourceManager>.Instance.LoadResidentResourceRequest();
				}
				for (int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataAssetBundlePath.Length; i++)
				{
					// Only entries whose title_dl is 2 are requested here, and null entries are
					// skipped.
					if (Singleton<MasterDataManager>.Instance.m_MasterDataAssetBundlePath[i] != null && Singleton<MasterDataManager>.Instance.m_MasterDataAssetBundlePath[i].title_dl == 2)
					{
						AssetBundleResource item = Singleton<AssetBundleManager>.Instance.Request(Singleton<MasterDataManager>.Instance.m_MasterDataAssetBundlePath[i].name, string.Empty, ASSETBUNDLE_TAG.NONE, typeof(Object));
						m_AssetBundleResource.Add(item);
					}
				}
				m_AssetBundleResourceCreated = false;
				StartCoroutine(AssetBundleRequest());
			}
			else if (!m_AssetBundleResourceCreated && !m_MasterAssetConvertError)
			{
				// Runs during the single frame before AssetBundleRequest sets the created flag; no
				// other work happens in that frame.
				Debug.Log("AssetBundle Resource List Create Safety");
			}
			else
			{
				// Waits until every pending bundle load has stopped.
				if (Singleton<AssetBundleManager>.Instance.ChkLoading())
				{
					return;
				}
				// Publishing happens only after a clean parse. On error, MasterDataManager's
				// arrays are left as they were by this code.
				if (m_MasterAssetConvertFinish && !m_MasterAssetConvertError)
				{
					Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty = m_ConvertDataDefaultParty;
					Singleton<MasterDataManager>.Instance.m_MasterDataArea = m_ConvertDataArea;
					Singleton<MasterDataManager>.Instance.m_MasterDataQuest = m_ConvertDataQuest;
					Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor = m_ConvertDataQuestFloor;
					Singleton<MasterDataManager>.Instance.m_MasterDataSkillActive = m_ConvertDataSkillActive;
					Singleton<MasterDataManager>.Instance.m_MasterDataSkillLeader = m_ConvertDataSkillLeader;
					Singleton<MasterDataManager>.Instance.m_MasterDataSkillPassive = m_ConvertDataSkillPassive;
					Singleton<MasterDataManager>.Instance.m_MasterDataSkillLimitBreak = m_ConvertDataSkillLimitBreak;
					Singleton<MasterDataManager>.Instance.m_MasterDataParamEnemyGroup = m_ConvertDataParamEnemyGroup;
					Singleton<MasterDataManager>.Instance.m_MasterDataParamChara = m_ConvertDataParamChara;
					Singleton<MasterDataManager>.Instance.m_MasterDataParamPanel = m_ConvertDataParamPanel;
					Singleton<MasterDataManager>.Instance.m_MasterDataParamEnemy = m_ConvertDataParamEnemy;
					Singleton<MasterDataManager>.Instance.m_MasterDataAreaAmend = m_ConvertDataAreaAmend;
					Singleton<MasterDataManager>.Instance.m_MasterDataGuerrillaBoss = m_ConvertDataGuerrillaBoss;
					Singleton<MasterDataManager>.Instance.m_MasterDataParamCharaEvol = m_ConvertDataParamCharaEvol;
					Singleton<MasterDataManager>.Instance.m_MasterDataUserRank = m_ConvertDataUserRank;
					Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct = m_ConvertDataStoreProduct;
					Singleton<MasterDataManager>.Instance.m_MasterDataStoreProductEvent = m_ConvertDataStoreProductEvent;
					Singleton<MasterDataManager>.Instance.m_MasterDataEnemyActionTable = m_ConvertDataEnemyActionTable;
					Singleton<MasterDataManager>.Instance.m_MasterDataEnemyActionParam = m_ConvertDataEnemyActionParam;
					Singleton<MasterDataManager>.Instance.m_MasterDataStatusAilmentParam = m_ConvertDataStatusAilmentParam;
				}
				// The flag stays true only if every non-null tracked request succeeded and parsing
				// had no error. The master request is in the list too, so a master load error also
				// clears it.
				bool flag = true;
				if (m_AssetBundleResource != null)
				{
					for (int j = 0; j < m_AssetBundleResource.m_BufferSize; j++)
					{
						if (m_AssetBundleResource[j] != null && m_AssetBundleResource[j].m_ResultStep != ASSETBUNDLE_STEP.LOAD_SUCCESS)
						{
							flag = false;
							break;
						}
					}
				}
				if (m_MasterAssetConvertError)
				{
					flag = false;
				}
				// Requests and loaded bundles are cleared on both success and failure.
				Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();
				Singleton<AssetBundleManager>.Instance.ClearAssetBundle();
				if (flag)
				{
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_SWITCH_PAGE, false);
					// Records the cache state, so the next activation picks the
					// ASSETBUNDLE_LOADING_NOTHING message.
					Singleton<LocalSaveManager>.Instance.SaveFuncAssetBundleInit(LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_CACHE);
				}
				else
				{
					// The dialog is stored, and Update then waits on it as above.
					m_LoadRetryDialog = DialogManager.Open1B("ASSETBUNDLE_RETRY_TITLE", "ASSETBUNDLE_RETRY_DETAIL", "BTN_OK", true, true);
				}
			}
		}
	}

	/// <summary>
	/// Sets m_AssetBundleResourceCreated to true one frame after it starts, which delays Update's
	/// final phase by one frame after the follow-up requests are issued.
	/// </summary>
	private IEnumerator AssetBundleRequest()
	{
		m_AssetBundleResourceCreated = false;
		yield return 0;
		m_AssetBundleResourceCreated = true;
	}

	/// <summary>
	/// Steps ConvertMasterData by hand so its exceptions can be caught. C# does not allow a yield
	/// inside a try block with a catch, so only MoveNext sits in the try. Any exception, such as a
	/// null required TextAsset or malformed JSON, marks parsing as finished with an error and ends
	/// the coroutine.
	/// </summary>
	private IEnumerator ConvertMasterDataGuarded()
	{
		IEnumerator convert = ConvertMasterData();
		while (true)
		{
			bool next;
			try
			{
				next = convert.MoveNext();
			}
			catch (System.Exception e)
			{
				Debug.LogError(e);
				next = false;
				m_MasterAssetConvertError = true;
				m_MasterAssetConvertFinish = true;
			}
			if (!next)
			{
				yield break;
			}
			// Passes the inner step's yield through, so its frame pacing is kept.
			yield return convert.Current;
		}
	}

	/// <summary>
	/// On activation, resets the per-run state and starts the master data download. Deactivation
	/// only runs the base.
	/// </summary>
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		if (!bActive)
		{
			return;
		}
		m_MasterAssetConvertFinish = false;
		m_MasterAssetConvertError = false;
		// A fresh list, so results from earlier runs are not checked again.
		m_AssetBundleResource = new TemplateList<AssetBundleResource>();
		m_AssetBundleResourceCreated = false;
		UnityUtil.SetUILabelValue(m_LoadingPercent, "0%");
		LocalSaveManager.ASSETBUNDLE_INIT aSSETBUNDLE_INIT = Singleton<LocalSaveManager>.Instance.LoadFuncAssetBundleInit();
		string id = "ASSETBUNDLE_LOADING_NEW";
		// The saved init state picks the loading message; any other value keeps the NEW text.
		switch (aSSETBUNDLE_INIT)
		{
		case LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_FIRST:
			id = "ASSETBUNDLE_LOADING_NEW";
			break;
		case LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_RESET:
			id = "ASSETBUNDLE_LOADING_UPDATE";
			break;
		case LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_CACHE:
			id = "ASSETBUNDLE_LOADING_NOTHING";
			break;
		}
		UnityUtil.SetUILabelValue(m_LoadingMsg, GameTextUtil.GetText(id));
		if (Singleton<AssetBundleManager>.Instance != null)
		{
			Singleton<AssetBundleManager>.Instance.ClearAssetBundle();
			Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();
			// Drops any master request left from a previous activation before making a new one. On
			// the first run the field is null.
			Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest(m_MasterAssetResource);
			m_MasterAssetResource = Singleton<AssetBundleManager>.Instance.Request("MasterData", "AssetMasterData", ASSETBUNDLE_TAG.NONE, typeof(Object));
			// Tracked here so its result also counts in the final success check.
			m_AssetBundleResource.Add(m_MasterAssetResource);
		}
		else
			Debug.LogError("AssetBundleManager None!");
	}

	/// <summary>
	/// Places the tables in a 46-slot array by fixed index, then parses them one at a time with
	/// LitJson. It yields a frame after each table so no single frame does all the work, and raises
	/// m_ConvertProgress after each step.
	/// </summary>
	private IEnumerator ConvertMasterData()
	{
		Debug.Log("MasterAssetData Convert Start!");
		m_ConvertProgress = 0f;
		// Slots not assigned below stay null; slot 16 is filled but not parsed here.
		TextAsset[] acTextAsset = new TextAsset[46];
		acTextAsset[0] = m_MasterAssetResourceData.master_default_party;
		acTextAsset[1] = m_MasterAssetResourceData.master_area;
		acTextAsset[2] = m_MasterAssetResourceData.master_quest;
		acTextAsset[3] = m_MasterAssetResourceData.master_quest_floor;
		acTextAsset[4] = m_MasterAssetResourceData.master_category_pattern;
		acTextAsset[5] = m_MasterAssetResourceData.master_expect_pattern;
		acTextAsset[10] = m_MasterAssetResourceData.master_enemy_group;
		acTextAsset[11] = m_MasterAssetResourceData.master_skill_active;
		acTextAsset[12] = m_MasterAssetResourceData.master_skill_leader;
		acTextAsset[13] = m_MasterAssetResourceData.master_skill_passive;
		acTextAsset[14] = m_MasterAssetResourceData.master_skill_limitbreak;
		acTextAsset[6] = m_MasterAssetResourceData.master_chara;
		acTextAsset[7] = m_MasterAssetResourceData.master_panel;
		acTextAsset[8] = m_MasterAssetResourceData.master_panel_group;
		acTextAsset[9] = m_MasterAssetResourceData.master_enemy;
		acTextAsset[16] = m_MasterAssetResourceData.master_event;
		acTextAsset[17] = m_MasterAssetResourceData.master_area_amend;
		acTextAsset[19] = m_MasterAssetResourceData.master_guerrilla_boss;
		acTextAsset[22] = m_MasterAssetResourceData.master_chara_evol;
		acTextAsset[23] = m_MasterAssetResourceData.master_rank;
		acTextAsset[24] = m_MasterAssetResourceData.master_login_chain;
		acTextAsset[25] = m_MasterAssetResourceData.master_login_total;
		acTextAsset[26] = m_MasterAssetResourceData.master_login_event;
		acTextAsset[31] = m_MasterAssetResourceData.master_store_product;
		acTextAsset[32] = m_MasterAssetResourceData.master_store_product_event;
		acTextAsset[36] = m_MasterAssetResourceData.master_enemy_action_table;
		acTextAsset[37] = m_MasterAssetResourceData.master_enemy_action_param;
		acTextAsset[38] = m_MasterAssetResourceData.master_ailment;
		m_ConvertProgress = 0.1f;
		// Required tables are read without a null check, so a missing one throws and
		// ConvertMasterDataGuarded turns that into an error.
		m_ConvertDataDefaultParty = LitJson.JsonMapper.ToObject<MasterDataDefaultParty[]>(acTextAsset[0].text);
		m_ConvertProgress = 0.15f;
		yield return 0;
		m_ConvertDataArea = LitJson.JsonMapper.ToObject<MasterDataArea[]>(acTextAsset[1].text);
		m_ConvertProgress = 0.18f;
		yield return 0;
		m_ConvertDataQuest = LitJson.JsonMapper.ToObject<MasterDataQuest[]>(acTextAsset[2].text);
		m_ConvertProgress = 0.21f;
		yield return 0;
		m_ConvertDataQuestFloor = LitJson.JsonMapper.ToObject<MasterDataQuestFloor[]>(acTextAsset[3].text);
		m_ConvertProgress = 0.24f;
		yield return 0;
		m_ConvertDataSkillActive = LitJson.JsonMapper.ToObject<MasterDataSkillActive[]>(acTextAsset[11].text);
		m_ConvertProgress = 0.33f;
		yield return 0;
		m_ConvertDataSkillLeader = LitJson.JsonMapper.ToObject<MasterDataSkillLeader[]>(acTextAsset[12].text);
		m_ConvertProgress = 0.36f;
		yield return 0;
		m_ConvertDataSkillPassive = LitJson.JsonMapper.ToObject<MasterDataSkillPassive[]>(acTextAsset[13].text);
		m_ConvertProgress = 0.39f;
		yield return 0;
		m_ConvertDataSkillLimitBreak = LitJson.JsonMapper.ToObject<MasterDataSkillLimitBreak[]>(acTextAsset[14].text);
		m_ConvertProgress = 0.42f;
		yield return 0;
		m_ConvertDataParamEnemyGroup = LitJson.JsonMapper.ToObject<MasterDataEnemyGroup[]>(acTextAsset[10].text);
		m_ConvertProgress = 0.45f;
		yield return 0;
		m_ConvertDataParamChara = LitJson.JsonMapper.ToObject<MasterDataParamChara[]>(acTextAsset[6].text);
		m_ConvertProgress = 0.48f;
		yield return 0;
		m_ConvertDataParamPanel = LitJson.JsonMapper.ToObject<MasterDataParamPanel[]>(acTextAsset[7].text);
		m_ConvertProgress = 0.51f;
		yield return 0;
		m_ConvertDataParamEnemy = LitJson.JsonMapper.ToObject<MasterDataParamEnemy[]>(acTextAsset[9].text);
		m_ConvertProgress = 0.57f;
		yield return 0;
		m_ConvertDataAreaAmend = LitJson.JsonMapper.ToObject<MasterDataAreaAmend[]>(acTextAsset[17].text);
		m_ConvertProgress = 0.63f;
		yield return 0;
		m_ConvertDataGuerrillaBoss = LitJson.JsonMapper.ToObject<MasterDataGuerrillaBoss[]>(acTextAsset[19].text);
		m_ConvertProgress = 0.66f;
		yield return 0;
		m_ConvertDataParamCharaEvol = LitJson.JsonMapper.ToObject<MasterDataParamCharaEvol[]>(acTextAsset[22].text);
		m_ConvertProgress = 0.72f;
		yield return 0;
		m_ConvertDataUserRank = LitJson.JsonMapper.ToObject<MasterDataUserRank[]>(acTextAsset[23].text);
		m_ConvertProgress = 0.75f;
		yield return 0;
		m_ConvertDataStoreProduct = LitJson.JsonMapper.ToObject<MasterDataStoreProduct[]>(acTextAsset[31].text);
		m_ConvertProgress = 0.87f;
		yield return 0;
		// The last four tables are optional. A null asset leaves its array unset and skips that
		// progress step and frame.
		if (acTextAsset[32] != null)
		{
			m_ConvertDataStoreProductEvent = LitJson.JsonMapper.ToObject<MasterDataStoreProductEvent[]>(acTextAsset[32].text);
			m_ConvertProgress = 0.88f;
			yield return 0;
		}
		if (acTextAsset[36] != null)
		{
			m_ConvertDataEnemyActionTable = LitJson.JsonMapper.ToObject<MasterDataEnemyActionTable[]>(acTextAsset[36].text);
			m_ConvertProgress = 0.9f;
			yield return 0;
		}
		if (acTextAsset[37] != null)
		{
			m_ConvertDataEnemyActionParam = LitJson.JsonMapper.ToObject<MasterDataEnemyActionParam[]>(acTextAsset[37].text);
			m_ConvertProgress = 0.93f;
			yield return 0;
		}
		if (acTextAsset[38] != null)
		{
			m_ConvertDataStatusAilmentParam = LitJson.JsonMapper.ToObject<MasterDataStatusAilmentParam[]>(acTextAsset[38].text);
			m_ConvertProgress = 0.96f;
			yield return 0;
		}
		// Limit-break skills are post-processed after all parsing, in place through the ref field.
		MasterDataUtil.ConvertMasterSkillLimitBreak(ref m_ConvertDataSkillLimitBreak);
		m_ConvertProgress = 1f;
		yield return 0;
		// Set only after the final yield, so Update never sees the finished flag with partly
		// parsed data.
		m_MasterAssetConvertFinish = true;
		Debug.Log("MasterAssetData Convert End!");
	}
}
