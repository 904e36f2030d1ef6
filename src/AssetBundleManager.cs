/*
 * Downloads, caches and loads Unity AssetBundles through one app-wide singleton.
 * SetupAssetBundlePackageParam builds package entries from master data, each holding a bundle
 * name, URL and version. Callers queue an asset or whole-bundle fetch with Request and poll the
 * AssetBundleResource it returns. A per-frame coroutine picks one pending request and starts a
 * download coroutine for its package. When that download ends, every waiting request for the
 * package gets its loaded object, and starting the next download unloads the bundles held before
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

// AssetBundleResource.
[System.Serializable]
public class AssetBundleResource
{
	public string					m_RequestAssetBundleName;				// 要求AssetBundle名.
	public string					m_RequestName;							// 要求アセット名.
	public Type						m_RequestType;							// 要求アセット型.
	public ASSETBUNDLE_TAG			m_RequestTag;							// 要求識別子.

	/// <summary>
	/// Stays null for whole-bundle requests with an empty asset name; only ResourceAssign sets it.
	/// </summary>
	public UnityEngine.Object		m_ResultObject;							// 結果所得オブジェクト.
	/// <summary>
	/// Starts at LOAD_INIT in Request. ResourceAssign moves it to LOAD_SUCCESS or LOAD_ERROR, and
	/// AssetBundleUpdate moves it to LOAD_ERROR when the load cannot start.
	/// </summary>
	public ASSETBUNDLE_STEP			m_ResultStep;							// 結果取得ステップ.
	/// <summary>
	/// Recorded once in Request from Caching.IsVersionCached and not updated after the download.
	/// </summary>
	public bool						m_CacheAlready;							// キャッシュ済み.
}

// AssetBundlePackage.
[System.Serializable]
public class AssetBundlePackage
{
	public string					m_PackageName;							// パッケージング名.
	public string					m_PackageURL;							// パッケージURL.
	/// <summary>
	/// Used both as the query value in the download URL and as the Unity cache version, so a
	/// changed master-data version leads to a fresh download.
	/// </summary>
	public int      				m_PackageVersion;						// パッケージングバージョン.
	/// <summary>
	/// Equals this entry's index in the package array, as SetupPackageParam assigns it.
	/// </summary>
	public int      				m_PackageID;							// パッケージングID.

	public UnityEngine.AssetBundle	m_AssetBundle;							// AssetBundle格納.
	/// <summary>
	/// Kept after a successful load; only ClearAssetBundle or the retry path in
	/// LoadAssetBundlePackage disposes it.
	/// </summary>
	public UnityEngine.WWW			m_AssetBundleWWW;						// AssetBundle格納.
	/// <summary>
	/// Goes from LOAD_INIT to LOAD_LOADING when a download starts, then to LOAD_SUCCESS or
	/// LOAD_ERROR when the download coroutine ends.
	/// </summary>
	public ASSETBUNDLE_STEP			m_AssetBundleStep;						// AssetBundle取得ステップ.
}

// AssetBundleManager.
public class AssetBundleManager : Singleton<AssetBundleManager>
{
	/// <summary>
	/// Seconds between progress checkpoints. A download that has not advanced since the previous
	/// checkpoint is dropped and retried, unless timeouts are disabled.
	/// </summary>
	private const float DEF_TIMEOUT = 30f;
	/// <summary>
	/// Seconds of stalled progress, summed across retries of one package, after which
	/// isDownLoadNoProgress is raised.
	/// </summary>
	private const float DEF_NO_PROGRESS = 10f;
	/// <summary>
	/// Number of finished download attempts after which isDownLoadNoProgress is raised during the
	/// next attempt.
	/// </summary>
	private const int DEF_NO_PROGRESS_RETRY = 3;

	/// <summary>
	///	アプリ最大売上容量.
	/// </summary>
	private const int DEF_APP_SIZE_LIMIT = 524288000;

	/// <summary>
	///	AssetBundleサーバパス.
	/// </summary>
	///
	private const string ASSETBUNDLE_SERVER_PATH_CF_RELEASE = "http://assets.example/";
	/// <summary>
	/// CreatePackagePath joins the server root and this folder ahead of the category folder.
	/// </summary>
	private const string ASSETBUNDLE_SERVER_POS_RELEASE = "900_Release/";

	/// <summary>
	///	AssetBundleカテゴリパス.
	/// </summary>
	private const string ASSETBUNDLE_CATE_PATH_MASTER = "Android/MasterData0001";
	/// <summary>
	/// CreatePackagePath picks a category folder from the master data category number; the saved
	/// quality level chooses among the three unit folders.
	/// </summary>
	private const string ASSETBUNDLE_CATE_PATH_SOUND = "Android/ResSound0001";
	private const string ASSETBUNDLE_CATE_PATH_ICON = "Android/ResIcon0001";
	private const string ASSETBUNDLE_CATE_PATH_MAP = "Android/ResMap0001";
	private const string ASSETBUNDLE_CATE_PATH_UNIT_1_1 = "Android/ResUnit0001/QUALITY_1_1";
	private const string ASSETBUNDLE_CATE_PATH_UNIT_1_2 = "Android/ResUnit0001/QUALITY_1_2";
	private const string ASSETBUNDLE_CATE_PATH_UNIT_1_4 = "Android/ResUnit0001/QUALITY_1_4";
	private const string ASSETBUNDLE_CATE_PATH_SCRATCH = "Android/ResScratch0001";
	private const string ASSETBUNDLE_CATE_PATH_TOPPAGE = "Android/ResTopPage";
	private const string ASSETBUNDLE_CATE_PATH_TOPPAGE_BANNER = "Android/ResTopPageBanner";
	
	/// <summary>
	/// Indexed by master data position, so an entry's index equals its m_PackageID. Slots for
	/// skipped master rows stay null, and every reader skips null slots.
	/// </summary>
	private AssetBundlePackage[]				m_AssetBundlePackage;					// AssetBundleパッケージ.

	/// <summary>
	/// LoadRequest sets this to the package being downloaded. After the download coroutine ends,
	/// AssetBundleUpdate passes it to ResourceAssign and clears it.
	/// </summary>
	private AssetBundlePackage					m_CoroutinePackage = null;				// コルーチン処理中AssetBundle.
	/// <summary>
	/// True from LoadRequest until LoadAssetBundlePackage ends. While it is true AssetBundleUpdate
	/// does nothing, which keeps downloads one at a time.
	/// </summary>
	private bool								m_CoroutineActive = false;				// コルーチン処理中かどうか.
	/// <summary>
	/// Request sets this when it queues a new resource; AssetBundleUpdate clears it once no request
	/// is left at LOAD_INIT.
	/// </summary>
	private bool								m_AssetBundleLoading = false;			// AssetBundle更新中かどうか.
	/// <summary>
	/// Gates AssetBundleUpdate so that no download starts before package URLs and versions exist.
	/// </summary>
	private bool								m_PackageParamInitialize = false;		// パッケージパラメータ初期化済みか.
	/// <summary>
	/// Other code sets this to pause the update loop; AssetBundleUpdate answers through
	/// m_AssetBundleUpdateLockCatch.
	/// </summary>
	public bool									m_AssetBundleUpdateLock = false;		// AssetBundle更新ロック.
	/// <summary>
	/// True once the update loop has seen the lock and stopped, after any finished download has
	/// been assigned.
	/// </summary>
	public bool									m_AssetBundleUpdateLockCatch = false;	// AssetBundle更新ロックキャッチ.
	/// <summary>
	/// Error-message substrings that end retrying for a package. Parsed lazily from the
	/// AWS_SKIP_ERROR patch text, it stays null while that text holds no bracketed entry.
	/// </summary>
	private TemplateList<string>				m_DownloadError_Skip = null;			// ダウンロードエラー.

	/// <summary>
	/// Every queued request. Slots may be null after ClearAssetBundleRequest(cResource), so loops
	/// over the list skip null entries.
	/// </summary>
	private TemplateList<AssetBundleResource>	m_AssetBundleResourceList = new TemplateList<AssetBundleResource>();	// AssetBundleリソースリスト.

	// ダウンロード無反応状態かどうか.
	public bool isDownLoadNoProgress { get; private set; }

	// 初期化.
	protected override void Awake()
	{
		base.Awake();
	}

	// 初期化２.
	protected override void Start()
	{
		// Besides the base start-up, this caps the Unity cache at DEF_APP_SIZE_LIMIT, which is
		// 524288000 bytes or 500 × 1024 × 1024, and launches the endless update coroutine.
		base.Start();

		// DortedorResourceの成果物保存最大値を優先する.
		Caching.maximumAvailableDiskSpace = DEF_APP_SIZE_LIMIT;
		isDownLoadNoProgress = false;

		StartCoroutine(this.AssetBundleUpdateMain());
	}

	/// <summary>
	/// AssetBundle設定パス情報の初期化.
	/// </summary>
	public void SetupAssetBundlePackageParam()
	{
		// 画質設定の初期化.
		if(LocalSaveManager.Instance != null)
		{
			// -1 means no quality level has been saved yet, so the device default from SystemUtil
			// is stored. CreatePackagePath reads this value to pick the unit folder.
			int nGet = LocalSaveManager.Instance.LoadFuncQualityLevel();
			if(nGet == -1)
			{
				LocalSaveManager.Instance.SaveFuncQualityLevel(SystemUtil.GetQualityLevel());
			}
		}

		// すでに設定されていたら他消し.
		if(m_AssetBundlePackage != null)
		{
			// Before the array is replaced, ClearAssetBundle unloads every held bundle and
			// disposes its download.
			Debug.Log("AssetBundle Path AllClear");
			this.ClearAssetBundle();
			m_AssetBundlePackage = null;
		}

		// マスターデータからバンドルパス作成.
		if(MasterDataManager.Instance == null || MasterDataManager.Instance.m_MasterDataAssetBundlePath == null)
		{
			Debug.Log("AssetBundlePath Master None!");
			return;
		}

		// Sized to the whole master table so that SetupPackageParam can store each entry at its
		// master index.
		m_AssetBundlePackage = new AssetBundlePackage[MasterDataManager.Instance.m_MasterDataAssetBundlePath.Length];
		bool bSetupSuccess = true;

		for(int i = 0;i < MasterDataManager.Instance.m_MasterDataAssetBundlePath.Length;i++)
		{
			MasterDataAssetBundlePath cMasterAsset = MasterDataManager.Instance.m_MasterDataAssetBundlePath[i];
			// Rows named "max" are skipped and leave their slot null.
			if(cMasterAsset == null || cMasterAsset.name == "max"){ continue; }

			// Stops at the first failing name; m_PackageParamInitialize is then left as it was.
			bSetupSuccess = this.SetupPackageParam(cMasterAsset.name);
			if(bSetupSuccess == false)
			{
				Debug.LogError("AssetBundle Path Setup Error!!!! - " + cMasterAsset.name);
				break;
			}
		}
		

		// エラー無しなら初期化済みに.
		if(bSetupSuccess)
		{
			m_PackageParamInitialize = true;
		}
	}

	/// <summary>
	/// AssetBundleの更新.
	/// </summary>
	private IEnumerator AssetBundleUpdateMain()
	{
		// Runs once per frame for the life of the object and drives AssetBundleUpdate.
		while(true)
		{
			this.AssetBundleUpdate();
			yield return 0;
		}
	}

	/// <summary>
	/// AssetBundleの更新.
	/// </summary>
	private void AssetBundleUpdate()
	{
		// While a package download coroutine runs, nothing else happens, including result
		// assignment and the lock handshake.
		if(m_CoroutineActive) { return; }

		// コルーチン結果適応.
		if(m_CoroutinePackage != null)
		{
			// Results are assigned before the lock check, so requests for a finished package get
			// their objects even while the loop is locked.
			this.ResourceAssign(m_CoroutinePackage);
			m_CoroutinePackage = null;
		}

		// ロック中ならフレーム処理しない.
		if(m_AssetBundleUpdateLock)
		{
			// Tells the locking code that the loop has stopped; it is cleared again on the first
			// frame after unlock.
			m_AssetBundleUpdateLockCatch = true;
			return;
		}
		m_AssetBundleUpdateLockCatch = false;

		// 更新必要フレームか.
		if(m_AssetBundleLoading == false){ return; }

		// パッチ処理中はローディング排他.
		if(PatchManager.Instance != null && PatchManager.Instance.CheckRequestFinishText() == false)
		{
			// Waits while PatchManager reports its request text unfinished; the download coroutine
			// reads timeout and error-skip settings from the patch text.
			return;
		}

		// パッケージパラメータ2センシ終わり.
		if(m_PackageParamInitialize == false){ return; }

		// Starts at most one package per frame. Requests that share its bundle are all served by
		// ResourceAssign when it finishes, so they are not picked again.
		bool bReqAssetBundle = false;

		// AssetBundleの読み込みを終えていないものを一つ読み込む.
		for(int i = 0;i < m_AssetBundleResourceList.m_BufferSize;i++)
		{
			if(m_AssetBundleResourceList[i] == null || m_AssetBundleResourceList[i].m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT){ continue; }
			bool bLoadChk = this.LoadRequest(m_AssetBundleResourceList[i]);

			//	リクエスト失敗時は失敗ステップに.
			if(bLoadChk == false)
			{
				// Only this request fails; other requests for the same bundle stay LOAD_INIT and
				// are tried on later frames.
				m_AssetBundleResourceList[i].m_ResultStep = ASSETBUNDLE_STEP.LOAD_ERROR;
			}

			bReqAssetBundle = true;
			break;
		}

		if(bReqAssetBundle == false)
		{
			// With nothing left at LOAD_INIT, ChkLoading reports false until the next Request.
			m_AssetBundleLoading = false;
		}
	}

	/// <summary>
	/// AssetBundle更新進捗取得.
	/// </summary>
	public float GetLoadingProgressFromRequest()
	{
		// The unfinished share of the active download counts as partly pending work.
		float fAssetBundleGet = 0.0f;
		if(m_CoroutineActive && m_CoroutinePackage != null && m_CoroutinePackage.m_AssetBundleWWW != null)
		{
			fAssetBundleGet = 1.0f - m_CoroutinePackage.m_AssetBundleWWW.progress;
		}

		// リクエストベースで取得.
		int nReqCount = 0;
		int nReqCountGet = 0;

		// Both lists hold distinct bundle names: cReqList holds every requested name, and
		// cReqGetList holds the names still waiting to download.
		TemplateList<string> cReqList = new TemplateList<string>();
		TemplateList<string> cReqGetList = new TemplateList<string>();
		
		if(m_AssetBundleResourceList != null)
		{
			for(int i = 0;i < m_AssetBundleResourceList.m_BufferSize;i++)
			{
				if(m_AssetBundleResourceList[i] == null){ continue; }

				// 重複防止リクエスト型.
				if(cReqList.ChkInside(TemplateListSort.ChkInsideString, m_AssetBundleResourceList[i].m_RequestAssetBundleName) == false)
				{
					cReqList.Add(m_AssetBundleResourceList[i].m_RequestAssetBundleName);
				}

				// ロード中はスキップ.
				if(m_CoroutinePackage != null && m_CoroutinePackage.m_PackageName == m_AssetBundleResourceList[i].m_RequestAssetBundleName){ continue; }
				if(m_AssetBundleResourceList[i].m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT){ continue; }
				if(m_AssetBundleResourceList[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING){ continue; }

				// ここまでこれば未ロード.
				if(cReqGetList.ChkInside(TemplateListSort.ChkInsideString, m_AssetBundleResourceList[i].m_RequestAssetBundleName) == false)
				{
					cReqGetList.Add(m_AssetBundleResourceList[i].m_RequestAssetBundleName);
				}
			}
		}

		nReqCount = cReqList.m_BufferSize;
		nReqCountGet = cReqGetList.m_BufferSize;

		// With no requests, loading counts as complete.
		if(nReqCount == 0)
		{ return 1f; }

		// Example: 4 distinct names, 2 still waiting and the active download at progress 0.25 give
		// (2 + 0.75) / 4 = 0.6875, so the method returns 0.3125.
		float fResAccData = (float)(nReqCountGet + fAssetBundleGet) / (float)nReqCount;
		return 1f - fResAccData;
	}
		
	/// <summary>
	/// AssetBundle更新進捗取得.
	/// </summary>
	public float GetLoadingProgress()
	{
		// Same formula as GetLoadingProgressFromRequest, but it counts package entries instead of
		// requests.
		float fAssetBundleGet = 0f;
		if(m_CoroutineActive && m_CoroutinePackage != null && m_CoroutinePackage.m_AssetBundleWWW != null)
		{
			fAssetBundleGet = 1.0f - m_CoroutinePackage.m_AssetBundleWWW.progress;
		}

		// アセットバンドルから取得.
		int nAssetCount = 0;
		int nAssetCountGet = 0;

		if(m_AssetBundlePackage != null)
		{
			for(int i = 0;i < m_AssetBundlePackage.Length;i++)
			{
				if(m_AssetBundlePackage[i] == null){ continue; }

				nAssetCount ++;
				// Packages never requested also stay LOAD_INIT, so this ratio covers the whole
				// package table. The active package is LOAD_LOADING and enters only through
				// fAssetBundleGet.
				if(m_AssetBundlePackage[i].m_AssetBundleStep != ASSETBUNDLE_STEP.LOAD_INIT){ continue; }
				nAssetCountGet ++;
			}
		}

		if(nAssetCount == 0)
		{ return 1f; }

		// Example: 10 packages, 6 at LOAD_INIT and the active download at progress 0.5 give (6 +
		// 0.5) / 10 = 0.65, so the method returns 0.35.
		float fResAccData = (float)(nAssetCountGet + fAssetBundleGet) / (float)nAssetCount;
		return 1f - fResAccData;
	}

	/// <summary>
	/// AssetBundle更新中かのチェック.
	/// </summary>
	public bool ChkLoading()
	{
		// Stays true while a download runs, because AssetBundleUpdate returns early then and
		// clears the flag only once no request is left at LOAD_INIT.
		return m_AssetBundleLoading;
	}

	/// <summary>
	/// リクエストしてるAssetBundle全部取得できたかどうか.
	/// 一個でも取得出来てなければfalse.
	/// </summary>
	public bool ChkAssetBundleAllSuccess()
	{
		if(m_AssetBundleResourceList == null){ return true; }

		for(int i = 0;i < m_AssetBundleResourceList.m_BufferSize;i++)
		{
			// Requests still waiting and requests that failed both make this false; an empty list
			// gives true.
			if(m_AssetBundleResourceList[i] == null || m_AssetBundleResourceList[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS){ continue; }
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// AssetBundleリクエストを指定してクリア.
	/// </summary>
	/// <param name="cResource">AssetBundleResource</param>
	public void ClearAssetBundleRequest(AssetBundleResource cResource)
	{
		// Matches by reference, not by name, and nulls the slot rather than removing it, so the
		// indexes of other requests do not move.
		if(cResource == null) { return; }

		// リクエスト探索.
		for(int i = 0;i < m_AssetBundleResourceList.m_BufferSize;i++)
		{
			if(m_AssetBundleResourceList[i] == null) { continue; }

			if(object.ReferenceEquals(m_AssetBundleResourceList[i], cResource) == false) { continue; }

			m_AssetBundleResourceList[i] = null;
			break;
		}
	}

	/// <summary>
	/// AssetBundleリクエストをすべてクリア.
	/// </summary>
	public void ClearAssetBundleRequest()
	{
		// Keeps only requests not yet finished and drops null slots too, so the new list has no
		// gaps.
		TemplateList<AssetBundleResource> cResourceList = new TemplateList<AssetBundleResource>();

		// リクエスト探索.
		for(int i = 0;i < m_AssetBundleResourceList.m_BufferSize;i++)
		{
			if(m_AssetBundleResourceList[i] == null) { continue; }

			// ロード成功もしくは失敗のリソースは消す.
			if(m_AssetBundleResourceList[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS || m_AssetBundleResourceList[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_ERROR)
			{ continue; }

			cResourceList.Add(m_AssetBundleResourceList[i]);
		}

		// 破棄入れ替え.
		m_AssetBundleResourceList.Release();
		m_AssetBundleResourceList = cResourceList;
	}

	/// <summary>
	/// AssetBundle格納中パッケージをすべて開放.
	/// </summary>
	public bool ClearAssetBundle() 
	{
		// True when at least one bundle or download was released.
		bool bRes = false;

		if(m_AssetBundlePackage != null)
		{
			for(int i = 0;i < m_AssetBundlePackage.Length;i++)
			{
				if(m_AssetBundlePackage[i] == null) { continue; }

				// The package being downloaded is left untouched. When LoadRequest calls this, the
				// previous result has already been assigned and m_CoroutinePackage cleared.
				if(m_AssetBundlePackage[i] == m_CoroutinePackage)
				{
					Debug.LogError("AssetBundle CoroutinePackage Error!");
					continue;
				}

				if(m_AssetBundlePackage[i].m_AssetBundle != null)
				{
					// Unload(false) frees the bundle but keeps objects already loaded from it, so
					// ResourceAssign results stay usable.
					m_AssetBundlePackage[i].m_AssetBundle.Unload(false);
					m_AssetBundlePackage[i].m_AssetBundle = null;
					bRes = true;
				}
				
				if(m_AssetBundlePackage[i].m_AssetBundleWWW != null)
				{
					m_AssetBundlePackage[i].m_AssetBundleWWW.Dispose();
					m_AssetBundlePackage[i].m_AssetBundleWWW = null;
					bRes = true;
				}
			}
		}

		// .Load系を使ったアセット系解放.
		if(bRes)
		{
			// The resource refresh runs only when something was released.
			UnityUtil.ResourceRefreshAndGC();
		}

		return bRes;
	}
	
	/// <summary>
	/// AssetBundleキャッシュをクリア.
	/// </summary>
	public bool ClearAssetBundleWithCache() 
	{
		this.ClearAssetBundle();
		// Caching.CleanCache deletes cached bundles on disk, so later loads fetch again; the
		// method returns true regardless.
		Caching.CleanCache();
		return true;
	}

	/// <summary>
	/// AssetBundleアセットリクエスト.
	/// ロードリクエスト、キャッシュ済みならリクエスト内容無視してAssetBundle取得.
	/// </summary>
	/// <param name="strAssetBundleName">AssetBundleName.</param>
	/// <param name="strResourceName">ResourceName.</param>
	public AssetBundleResource Request(string strAssetBundleName, string strResourceName, ASSETBUNDLE_TAG eAssetBundleTag, Type eType)
	{
		// Defaults bCacheChk to true, so a whole-bundle request for a bundle that is already
		// cached returns null.
		return this.Request(strAssetBundleName, strResourceName, eAssetBundleTag, eType, true);
	}

	/// <summary>
	/// AssetBundleアセットリクエスト.
	/// </summary>
	/// <param name="strAssetBundleName">AssetBundleName.</param>
	/// <param name="strResourceName">ResourceName.</param>
	public AssetBundleResource Request(string strAssetBundleName, string strResourceName, ASSETBUNDLE_TAG eAssetBundleTag, Type eType, bool bCacheChk)
	{
		// An empty bundle name yields null and queues nothing.
		if(strAssetBundleName == string.Empty || strAssetBundleName == string.Empty) { return null; }
		
		// 既に同じものをリクエストしていたら.
		for(int i = 0;i < m_AssetBundleResourceList.m_BufferSize;i++)
		{
			// A duplicate request with the same bundle, type and asset name returns the existing
			// object, so callers share one result.
			if(m_AssetBundleResourceList[i] == null){ continue; }
			if(m_AssetBundleResourceList[i].m_RequestAssetBundleName != strAssetBundleName){ continue; }
			if(m_AssetBundleResourceList[i].m_RequestType != eType){ continue; }
			if(m_AssetBundleResourceList[i].m_RequestName != strResourceName){ continue; }

			return m_AssetBundleResourceList[i];
		}

		// バージョン取得.
		bool bCacheAlready = false;
		
		// Without a package entry the cache check is skipped and the request is still queued;
		// LoadRequest later marks it LOAD_ERROR.
		AssetBundlePackage cAssetBundlePackage = this.GetPackageParam(strAssetBundleName);
		if(cAssetBundlePackage != null)
		{
			string strAssetBundleTotalURL = CreatePackageDownloadURL(cAssetBundlePackage.m_PackageURL, cAssetBundlePackage.m_PackageVersion);
			// The cache key is the URL with its version query plus the version number, matching
			// what LoadAssetBundlePackage passes to LoadFromCacheOrDownload.
			if(Caching.IsVersionCached(strAssetBundleTotalURL, cAssetBundlePackage.m_PackageVersion))
			{
				bCacheAlready = true;
				Debug.Log("AssetBundle Caching - " + cAssetBundlePackage.m_PackageName + " , " + cAssetBundlePackage.m_PackageVersion);
			}
		}
		

		// ローカルにあるのをContentで探してはダメ、万が一リソースの中の重複が消えている情報があるかもしれない.
		if(bCacheChk && bCacheAlready == true && strResourceName.Length == 0)
		{
			// キャッシュ済みならContentによるダウンロードはスキップ.
			return null;
		}

		// Reached for asset requests, and for whole-bundle requests when the cache check does not
		// apply.
		AssetBundleResource cResource = new AssetBundleResource();
		cResource.m_RequestAssetBundleName = strAssetBundleName;
		cResource.m_RequestName = strResourceName;
		cResource.m_RequestTag = eAssetBundleTag;
		cResource.m_RequestType = eType;
		cResource.m_ResultObject = null;
		cResource.m_ResultStep = ASSETBUNDLE_STEP.LOAD_INIT;
		cResource.m_CacheAlready = bCacheAlready;

		m_AssetBundleResourceList.Add(cResource);

		// Wakes AssetBundleUpdate, which starts the download on a later frame.
		m_AssetBundleLoading = true;

		return cResource;
	}
	
	/// <summary>
	/// AssetBundleのバージョンをチェック.
	/// </summary>
	/// <param name="strAssetBundleName">AssetBundleName.</param>
	public bool ChkVersionCache(string strAssetBundleName)
	{
		// バージョン取得.
		AssetBundlePackage cAssetBundlePackage = this.GetPackageParam(strAssetBundleName);
		// An unknown name logs an error and reports not cached.
		if(cAssetBundlePackage == null)
		{
			Debug.LogError("AssetBundle Package None... - " + strAssetBundleName);
			return false;
		}

		// Uses the same cache key as Request and the download coroutine, so their answers agree.
		string strAssetBundleTotalURL = CreatePackageDownloadURL(cAssetBundlePackage.m_PackageURL, cAssetBundlePackage.m_PackageVersion);
		if(Caching.IsVersionCached(strAssetBundleTotalURL, cAssetBundlePackage.m_PackageVersion))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// AssetBundleアセットオブジェクトロード.
	/// </summary>
	private bool LoadRequest(AssetBundleResource cRequestResource)
	{
		// リクエストからパッケージパラメータ検索.
		int nPackageID = -1;
		// The loop does not break, so with duplicate names the last matching entry wins.
		for(int i = 0;i < m_AssetBundlePackage.Length;i++)
		{
			if(m_AssetBundlePackage[i] == null || m_AssetBundlePackage[i].m_PackageName != cRequestResource.m_RequestAssetBundleName){ continue; }
			nPackageID = i;
		}

		if(nPackageID < 0)
		{
			Debug.LogError("AssetBundle Package ID Error! - " + cRequestResource.m_RequestAssetBundleName);
			return false;
		}

		if(m_AssetBundlePackage[nPackageID] == null)
		{
			Debug.LogError("AssetBundle Package Null!");
			return false;
		}

		// コルーチン処理判定とパッケージ判定.
		this.ClearAssetBundle();
		// Set before the coroutine starts so that AssetBundleUpdate stays idle until the coroutine
		// clears it.
		m_CoroutineActive = true;
		m_CoroutinePackage = m_AssetBundlePackage[nPackageID];

		// コルーチン起動.
		this.StartCoroutine(this.LoadAssetBundlePackage());

		return true;
	}

	/// <summary>
	/// AssetBundleパッケージのダウンロード.
	/// </summary>
	private IEnumerator LoadAssetBundlePackage()
	{
		// Guards against a start without LoadRequest having set the package.
		if(m_CoroutineActive == false || m_CoroutinePackage == null)
		{
			Debug.LogError("Cotoutine Param Error!"); 
			isDownLoadNoProgress = false;
			m_CoroutineActive = false;
			yield break;
		}

		// AssetBundleの読み込みチェックループ.
		bool bLoopCheckActive = true;

		// fNoProgressTime and nDownLoadDoneCount live outside the retry loop, so stalls and
		// attempts add up across retries of this package.
		isDownLoadNoProgress = false;
		int nDownLoadDoneCount = 0;

		float fNoProgressTime = 0f;

		bool bDownloadSuccess = false;

		while(bLoopCheckActive)
		{
			// チェック開始時にキャッシュ準備.
			while(Caching.enabled && !Caching.ready)
			{
				yield return 0;
				continue;
			}

			string strAssetBundleTotalURL = CreatePackageDownloadURL(m_CoroutinePackage.m_PackageURL, m_CoroutinePackage.m_PackageVersion);

			// 時間制限チェック.
			bool bTimeoutDisable = false;
			
			// キャッシュ済みならタイムアウトスキップ.
			if(Caching.IsVersionCached(strAssetBundleTotalURL, m_CoroutinePackage.m_PackageVersion))
			{
				bTimeoutDisable = true;
			}
			
			// パッチで設定されたURLを使用していたらTimeoutしない.
			if(PatchManager.Instance != null && PatchManager.Instance.GetPatchText("AWS_TIMEOUT_DISABLE") == "1")
			{
				bTimeoutDisable = true;
			}

			// AssetBundleの読み込み開始.
			m_CoroutinePackage.m_AssetBundleStep = ASSETBUNDLE_STEP.LOAD_LOADING;

			// Loads from the Unity cache when this URL and version are cached; otherwise it
			// downloads and stores them.
			m_CoroutinePackage.m_AssetBundleWWW = WWW.LoadFromCacheOrDownload(strAssetBundleTotalURL, m_CoroutinePackage.m_PackageVersion);

			// ダウンロード進捗監視.
			float fUpdateCycle = 0f;
			float fUpdateProgress = 0f;
			float fTimeoutProgress = 0f;
			while(!m_CoroutinePackage.m_AssetBundleWWW.isDone)
			{
				// An error ends the watch; the checks after the loop choose between retrying and
				// giving up.
				if(m_CoroutinePackage.m_AssetBundleWWW.error != null){ break; }

				// 完了もしくは無進捗経過時間計算.
				if(m_CoroutinePackage.m_AssetBundleWWW.progress >= 1f || m_CoroutinePackage.m_AssetBundleWWW.progress == fUpdateProgress)
				{
					fNoProgressTime += Time.deltaTime;
				}

                // Example: progress held at 0.5 for 10 seconds raises the flag, as does a fourth
                // attempt after 3 finished ones. It stays up until the coroutine ends or a timeout
                // drops it.
                if (fNoProgressTime >= DEF_NO_PROGRESS || nDownLoadDoneCount >= DEF_NO_PROGRESS_RETRY)
                {
                    isDownLoadNoProgress = true;
                }

				fUpdateProgress = m_CoroutinePackage.m_AssetBundleWWW.progress;

				if(bTimeoutDisable == false)
				{
					// ダウンロード遅延チェック.
					fUpdateCycle += Time.deltaTime;
					// Example: at 30 seconds, progress 0.4 exceeds the last checkpoint of 0 and
					// becomes the new checkpoint. If progress is still 0.4 at 60 seconds, the
					// attempt is dropped.
					if(fUpdateCycle >= DEF_TIMEOUT)
					{
						// 進捗があれば成功見込みあるのでドロップしないで待つ.
						if(m_CoroutinePackage.m_AssetBundleWWW.progress >= 1f || m_CoroutinePackage.m_AssetBundleWWW.progress > fTimeoutProgress )
						{
							fTimeoutProgress = m_CoroutinePackage.m_AssetBundleWWW.progress;
							fUpdateCycle = 0f;
						}
						else
						{
							Debug.LogError("Assetbundle DL TimeOut ... " + m_CoroutinePackage.m_PackageName);
							this.isDownLoadNoProgress = false;
							// Leaving the loop with no error and isDone false lands in the timeout
							// branch below, which leads to a retry.
							break;
						}
					}
				}
				yield return 0;
			}

			// Counts every finished attempt, whether it succeeded, failed or timed out.
			nDownLoadDoneCount++;

			// エラーチェック.
			if(m_DownloadError_Skip == null)
			{
				// スキップするエラーメッセージのチェック.
				string strDownloadSkipCode = PatchManager.Instance.GetPatchText("AWS_SKIP_ERROR");
				if(strDownloadSkipCode != null && strDownloadSkipCode.Length > 0)
				{
					//　[]抽出ドン.
					while(true)
					{
						int nCutOpen = strDownloadSkipCode.IndexOf("[");
						int nCutClose = strDownloadSkipCode.IndexOf("]");
						if(nCutOpen < 0 || nCutClose < 0){ break; }

						if(m_DownloadError_Skip == null)
						{
							m_DownloadError_Skip = new TemplateList<string>();
						}

						// スキップユニット番号格納.
						string strUnitNum = strDownloadSkipCode.Substring(nCutOpen + 1, (nCutClose - nCutOpen) - 1);
						m_DownloadError_Skip.Add(strUnitNum);

						// 終了位置なら抜ける.
						if(strDownloadSkipCode.Length == nCutClose){ break; }

						// 切り抜く.
						strDownloadSkipCode = strDownloadSkipCode.Substring(nCutClose + 1, (strDownloadSkipCode.Length - nCutClose) - 1);
					}
				}
			}
			

			// ダウンロード完了後のチェック.
			if(m_CoroutinePackage.m_AssetBundleWWW.isDone && m_CoroutinePackage.m_AssetBundleWWW.error == null)
			{
				// 正常取得.
				if(Caching.IsVersionCached(strAssetBundleTotalURL, m_CoroutinePackage.m_PackageVersion))
				{ bDownloadSuccess = true; }
			}
			else if(m_CoroutinePackage.m_AssetBundleWWW.error != null)
			{
				// Error時のスキップチェック.
				bool bCheckSkipError = false;
				// Without a skip list, every error leads to another attempt.
				if(m_DownloadError_Skip != null)
				{
					for(int i = 0;i < m_DownloadError_Skip.m_BufferSize;i++)
					{
						string strCheckError = m_DownloadError_Skip[i];
						// An error message that contains any listed substring stops retrying, and
						// this package then ends as LOAD_ERROR.
						if(m_CoroutinePackage.m_AssetBundleWWW.error.IndexOf(strCheckError) < 0){ continue; }

						// If error skip.
						bCheckSkipError = true;
						break;
					}

					// エラーチェックターン抜けてしまえば無視して次行く.
					if(bCheckSkipError)
					{
						bLoopCheckActive = false;
					}

					Debug.LogError(m_CoroutinePackage.m_AssetBundleWWW.error);
				}
			}
			else 
			{
				// Reached only after a checkpoint timeout, since the watch loop otherwise exits
				// only on isDone or an error.
				Debug.LogError("AssetBundle Download Timeout ... "); 
			}
			
			// スキップ対象エラーならループ脱出.
			if(bLoopCheckActive == false)
			{
				break;
			}

			// エラーもタイムアウトも無く、キャッシュ準備できてないならリトライ.
			if(bDownloadSuccess)
			{
				break;	
			}
			else
			{
				// Every other outcome, including a finished download that Unity does not report
				// cached, disposes this attempt and starts again.
				Debug.Log("AssetBundle Download Error ... LoopChk! - " + m_CoroutinePackage.m_PackageName);
				m_CoroutinePackage.m_AssetBundleWWW.Dispose();
				m_CoroutinePackage.m_AssetBundleWWW = null;
			}
		}

		// ロード終了を保存したパッケージへ.
		if(bDownloadSuccess)
		{
			m_CoroutinePackage.m_AssetBundleStep = ASSETBUNDLE_STEP.LOAD_SUCCESS;
			// The bundle is taken from the WWW, which the package keeps referencing until
			// ClearAssetBundle disposes it.
			m_CoroutinePackage.m_AssetBundle = m_CoroutinePackage.m_AssetBundleWWW.assetBundle;
		}
		else
		{
			if(m_CoroutinePackage.m_AssetBundleWWW.error != null)
			{
				Debug.LogError("Download Error! : " + m_CoroutinePackage.m_PackageName + " , " + m_CoroutinePackage.m_AssetBundleWWW.error);
			}
			else
			{
				Debug.LogError("Download Error! : " + m_CoroutinePackage.m_PackageName + " ,  IsVersionCached NG! ");
			}

			// ResourceAssign then fails every waiting request for this package.
			m_CoroutinePackage.m_AssetBundleStep = ASSETBUNDLE_STEP.LOAD_ERROR;
			m_CoroutinePackage.m_AssetBundle = null;
			m_CoroutinePackage.m_AssetBundleWWW = null;
		}

		isDownLoadNoProgress = false;
		// Clearing this lets AssetBundleUpdate assign the result on its next frame.
		m_CoroutineActive = false;
	}

	/// <summary>
	/// AssetBundleからのオブジェクトアサイン.
	/// </summary>
	private void ResourceAssign(AssetBundlePackage cAssetBundlePackage)
	{
		// アサイン.
		for(int i = 0;i < m_AssetBundleResourceList.m_BufferSize;i++)
		{
			if(m_AssetBundleResourceList[i] == null){ continue; }
			// Only waiting requests for this package are touched; requests already finished keep
			// their result.
			if(m_AssetBundleResourceList[i].m_ResultStep != ASSETBUNDLE_STEP.LOAD_INIT){ continue; }
			if(m_AssetBundleResourceList[i].m_RequestAssetBundleName != cAssetBundlePackage.m_PackageName){ continue; }
			
			// アセットアサイン.
			if(m_AssetBundleResourceList[i].m_RequestName.Length > 0)
			{
				if(cAssetBundlePackage.m_AssetBundle != null && cAssetBundlePackage.m_AssetBundleStep == ASSETBUNDLE_STEP.LOAD_SUCCESS)
				{
					m_AssetBundleResourceList[i].m_ResultObject = cAssetBundlePackage.m_AssetBundle.Load(m_AssetBundleResourceList[i].m_RequestName, m_AssetBundleResourceList[i].m_RequestType);
				}

				if(m_AssetBundleResourceList[i].m_ResultObject == null)
				{
					Debug.LogError("AssetBundle does not connote - " + cAssetBundlePackage.m_PackageName + " ... " + m_AssetBundleResourceList[i].m_RequestName);
					m_AssetBundleResourceList[i].m_ResultStep = ASSETBUNDLE_STEP.LOAD_ERROR;
				}
				else
				{
					m_AssetBundleResourceList[i].m_ResultStep = ASSETBUNDLE_STEP.LOAD_SUCCESS;
				}
			}
			else
			{
				// アセットファイルのキャッシュバンドル.
				if(cAssetBundlePackage.m_AssetBundle != null && cAssetBundlePackage.m_AssetBundleStep == ASSETBUNDLE_STEP.LOAD_SUCCESS)
				{
					// Whole-bundle requests carry no object and succeed when the bundle itself
					// loaded.
					m_AssetBundleResourceList[i].m_ResultStep = ASSETBUNDLE_STEP.LOAD_SUCCESS;
				}
				else
				{
					m_AssetBundleResourceList[i].m_ResultStep = ASSETBUNDLE_STEP.LOAD_ERROR;
				}
			}
		}
	}

	/// <summary>
	/// ロード前にパッケージの情報としての設定.
	/// </summary>
	private bool SetupPackageParam(string strAssetBundleName)
	{
		// マスター情報にある索引.
		int nMatchIdx = -1;
		// nMatchIdx comes back as the master row index for this name and becomes the array slot. A
		// missing row fails this call and stops the setup loop.
		MasterDataAssetBundlePath cMasterAsset = MasterDataUtil.GetMasterDataAssetPathFromName(strAssetBundleName, ref nMatchIdx);
		if(cMasterAsset == null)
		{
			Debug.LogError("AssetBundle MasterData None!! - " + nMatchIdx);
			return false;
		}

		// パックに保存.
		if(m_AssetBundlePackage[nMatchIdx] == null)
		{
			m_AssetBundlePackage[nMatchIdx] = new AssetBundlePackage();
		}

		m_AssetBundlePackage[nMatchIdx].m_PackageID = nMatchIdx;
		m_AssetBundlePackage[nMatchIdx].m_PackageName = cMasterAsset.name;
		// An unknown category leaves the URL empty without failing setup.
		m_AssetBundlePackage[nMatchIdx].m_PackageURL = this.CreatePackagePath(cMasterAsset);
		m_AssetBundlePackage[nMatchIdx].m_PackageVersion = (int)cMasterAsset.version;
		// Resetting the bundle, WWW and step puts the entry back to not yet downloaded, even when
		// the slot is reused.
		m_AssetBundlePackage[nMatchIdx].m_AssetBundle = null;
		m_AssetBundlePackage[nMatchIdx].m_AssetBundleWWW = null;
		m_AssetBundlePackage[nMatchIdx].m_AssetBundleStep = ASSETBUNDLE_STEP.LOAD_INIT;

		return true;
	}

	/// <summary>
	/// パッケージ情報からパッケージID最得.
	/// </summary>
	private AssetBundlePackage GetPackageParam(string strAssetBundleName)
	{
		// Returns the first entry with that name, or null before setup or when the name is absent.
		if(m_AssetBundlePackage == null){ return null; }

		for(int i = 0;i < m_AssetBundlePackage.Length;i++)
		{
			if(m_AssetBundlePackage[i] == null || m_AssetBundlePackage[i].m_PackageName != strAssetBundleName){ continue; }
			return m_AssetBundlePackage[i];
		}

		return null;
	}
	
	/// <summary>
	/// パッケージのアクセス先作成.
	/// </summary>
	private string CreatePackagePath(MasterDataAssetBundlePath cAssetPathMaster)
	{
		string strAssetCateDir = string.Empty;
		// Categories 4 to 6 share the icon folder and 7 and 8 share the sound folder; unlisted
		// categories leave the folder empty.
		switch(cAssetPathMaster.category)
		{
			case 1: strAssetCateDir = ASSETBUNDLE_CATE_PATH_MASTER; break;
			case 2: strAssetCateDir = ASSETBUNDLE_CATE_PATH_MAP; break;
			case 4: strAssetCateDir = ASSETBUNDLE_CATE_PATH_ICON; break;
			case 5: strAssetCateDir = ASSETBUNDLE_CATE_PATH_ICON; break;
			case 6: strAssetCateDir = ASSETBUNDLE_CATE_PATH_ICON; break;
			case 7: strAssetCateDir = ASSETBUNDLE_CATE_PATH_SOUND; break;
			case 8: strAssetCateDir = ASSETBUNDLE_CATE_PATH_SOUND; break;
			case 9: strAssetCateDir = ASSETBUNDLE_CATE_PATH_SCRATCH; break;
			case 10: strAssetCateDir = ASSETBUNDLE_CATE_PATH_TOPPAGE; break;
			case 11: strAssetCateDir = ASSETBUNDLE_CATE_PATH_TOPPAGE_BANNER; break;
			case 3:
			{
				// Unit bundles follow the saved quality level: 0 picks QUALITY_1_1, 1 or unset
				// (-1) picks QUALITY_1_2, and 2 picks QUALITY_1_4. Any other level leaves the
				// folder empty.
				int nLocalUnitGrade = LocalSaveManager.Instance.LoadFuncQualityLevel();
				switch(nLocalUnitGrade)
				{
					case -1: strAssetCateDir = ASSETBUNDLE_CATE_PATH_UNIT_1_2; break;
					case 0: strAssetCateDir = ASSETBUNDLE_CATE_PATH_UNIT_1_1; break;
					case 1: strAssetCateDir = ASSETBUNDLE_CATE_PATH_UNIT_1_2; break;
					case 2: strAssetCateDir = ASSETBUNDLE_CATE_PATH_UNIT_1_4; break;
				}
				break;
			}
		}

		// An empty folder, from an unlisted category or quality level, yields an empty path.
		if(strAssetCateDir.Length <= 0)
		{
			Debug.LogError("AssetBundle CategoryPath Error! - "+cAssetPathMaster.name+" , cate:"+cAssetPathMaster.category);
			
			return string.Empty;
		}
		
		// 読み込みパス作成.
		string strASSETBUNDLE_SERVER_PATH = ASSETBUNDLE_SERVER_PATH_CF_RELEASE;
		string strASSETBUNDLE_SERVER_POS = ASSETBUNDLE_SERVER_POS_RELEASE;

		// Example: category 7 and name bgm01 give a path that ends in
		// Android/ResSound0001/bgm01.unity3d, after the server root, release folder and fixed
		// folder segment.
		string strPackagePath = strASSETBUNDLE_SERVER_PATH + strASSETBUNDLE_SERVER_POS + "v3_2_0_le38n2zg5fzn2jbe8bfqcb008hdvlfixi/" + strAssetCateDir + "/" + cAssetPathMaster.name + ".unity3d";

		if(strASSETBUNDLE_SERVER_PATH == ASSETBUNDLE_SERVER_PATH_CF_RELEASE)
		{
			Debug.Log("AssetBundle ReleasePath");
		}

		return strPackagePath;
	}

	/// <summary>
	/// ダウンロード用の検索URL作成.
	/// </summary>
	public static string CreatePackageDownloadURL(string strURL, long nVersion)
	{
		// Example: a URL ending in bgm01.unity3d with version 12 becomes bgm01.unity3d?version=12;
		// every cache check and download uses this string.
		return strURL + "?version=" + nVersion;
	}

	/// <summary>
	/// AssetBundleの取得位置タイプ.
	/// </summary>
	public enum ASSETBUNDLE_POS_TYPE : int
	{
		/// <summary>
		/// TYPE_RELEASE is 0, and the following members count up to MAX at 5.
		/// </summary>
		TYPE_RELEASE = 0,
		TYPE_STAGING,
		TYPE_GENEPRO,
		TYPE_DEVELOP,
		TYPE_LOCAL,
		MAX,
	};
}
