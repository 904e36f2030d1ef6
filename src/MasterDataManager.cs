/*
 * Holds the game's master data tables as arrays on one Unity component reached through
 * Singleton<MasterDataManager>. Each table has a private array field and a public property whose
 * getter and setter read and replace that field directly, with no copying, validation or lookup.
 * Awake first runs the base Awake and then sets each field to null, so every table reads as null
 * until some caller assigns it through its setter. OnDestroy logs a message at error level and
 * drops the manager's references to the tables, while Start only forwards to the base class.
 */
using UnityEngine;

/*
 * @brief   マスターデータ管理クラス
 */
public class MasterDataManager : Singleton<MasterDataManager>
{
	/*
	 * 各マスターデータ用バッファ
	 */
	private MasterDataUserRank[] mMasterDataUserRank;															// ユーザーランク作成用
	/// <summary>
	/// Each buffer is an array, which is a reference type, so the manager and every caller that
	/// reads a property share one instance rather than separate copies.
	/// </summary>
	private MasterDataPresent[] mMasterDataPresent;																// プレゼント付与作成用
	private MasterDataAchievementConverted[] mMasterDataAchievementConverted;									// 訓練所レベル
	private MasterDataDefaultParty[] mMasterDataDefaultParty;													// 初期パーティー
	private MasterDataArea[] mMasterDataArea;																	// エリア
	private MasterDataQuest[] mMasterDataQuest;																	// クエスト
	private MasterDataQuestFloor[] mMasterDataQuestFloor;														// クエスト階層
	private MasterDataParamChara[] mMasterDataParamChara;														// キャラ
	private MasterDataParamCharaEvol[] mMasterDataParamCharaEvol;												// キャラ進化
	private MasterDataParamPanel[] mMasterDataParamPanel;														// パネル
	private MasterDataParamEnemy[] mMasterDataParamEnemy;														// エネミー
	/// <summary>
	/// This field and its property carry the ParamEnemyGroup name, but the element type is
	/// MasterDataEnemyGroup, so search by type as well as by name when tracing uses.
	/// </summary>
	private MasterDataEnemyGroup[] mMasterDataParamEnemyGroup;													// エネミーグループ
	private MasterDataSkillActive[] mMasterDataSkillActive;														// スキル（キャラ保有アクティブスキル）
	private MasterDataSkillLeader[] mMasterDataSkillLeader;														// スキル（キャラ保有リーダースキル）
	private MasterDataSkillPassive[] mMasterDataSkillPassive;													// スキル（キャラ保有パッシブスキル）
	private MasterDataSkillLimitBreak[] mMasterDataSkillLimitBreak;												// スキル（キャラ保有限界突破スキル）
	private MasterDataSkillBoost[] mMasterDataSkillBoost;														// スキル
	private MasterDataEvent[] mMasterDataEvent;																	// イベント
	private MasterDataAreaAmend[] mMasterDataAreaAmend;															// エリア設定補正
	private MasterDataNotification[] mMasterDataNotification;													// ロード画面通知
	private MasterDataGuerrillaBoss[] mMasterDataGuerrillaBoss;													// ゲリラボス
	private MasterDataGacha[] mMasterDataGacha;																	// ガチャ
	private MasterDataStoreProduct[] mMasterDataStoreProduct;													// ストア商品情報データ
	private MasterDataStoreProductEvent[] mMasterDataStoreProductEvent;											// ストア商品情報データ(イベント商品)
	private MasterDataAssetBundlePath[] mMasterDataAssetBundlePath;												// AssetBundle管理用ファイル
	private MasterDataInformation[] mMasterDataInformation;														// お知らせ
	private MasterDataEnemyAbility[] mMasterDataEnemyAbility;													// エネミーアビリティテーブル
	private MasterDataEnemyActionTable[] mMasterDataEnemyActionTable;											// エネミー行動テーブル
	private MasterDataEnemyActionParam[] mMasterDataEnemyActionParam;											// エネミー行動パラメータ
	private MasterDataStatusAilmentParam[] mMasterDataStatusAilmentParam;										// 状態異常パラメータ
	private MasterDataBeginnerBoost[] mMasterDataBeginnerBoost;													// 初心者ブースト情報テーブル
	private MasterDataQuestRequirement[] mMasterDataQuestRequirement;											// クエスト出現条件テーブル
	private MasterDataAreaCategory[] mMasterDataAreaCategory;													// エリアカテゴリー
	private MasterDataTextDefinition[] mMasterDataTextDefinition;												// テキスト置き換えマスターデータ
	private MasterDataLinkSystem[] mMasterDataLinkSystem;														// 連動システム
	private MasterDataTopPage[] mMasterDataTopPage;																// トップページ
	private MasterDataAudioData[] mMasterDataAudioData;															// 音声
	/*!
	 * @brief	ユーザーランク用のデータ。
	 */
	public MasterDataUserRank[] m_MasterDataUserRank
	{
		// Returns the stored array itself, so a caller that changes an element changes the table
		// for every other reader of this manager.
		get { return mMasterDataUserRank; }
		// Stores the caller's array reference as given, with no check on length, content or null;
		// assigning null makes the table read as absent again.
		set { mMasterDataUserRank = value; }
	}

	/*!
	 * @brief	プレゼント用のデータ。
	 */
	public MasterDataPresent[] m_MasterDataPresent
	{
		// Same pattern as the user rank table: the getter hands out the shared array and returns
		// null until a setter call has stored one.
		get { return mMasterDataPresent; }
		set { mMasterDataPresent = value; }
	}

	/*!
	 * @brief	訓練所のデータ。
	 */
	public MasterDataAchievementConverted[] m_MasterDataAchievementConverted
	{
		get { return mMasterDataAchievementConverted; }
		set { mMasterDataAchievementConverted = value; }
	}

	/*!
	 * @brief	初期パーティのデータ。
	 */
	public MasterDataDefaultParty[] m_MasterDataDefaultParty
	{
		get { return mMasterDataDefaultParty; }
		set { mMasterDataDefaultParty = value; }
	}

	/*!
	 * @brief	エリアのデータ。
	 */
	public MasterDataArea[] m_MasterDataArea
	{
		get { return mMasterDataArea; }
		// Replacing this array takes effect at once for later reads, but code that already holds
		// the previous array keeps using it.
		set { mMasterDataArea = value; }
	}

	/*!
	 * @brief	クエストのデータ。
	 */
	public MasterDataQuest[] m_MasterDataQuest
	{
		get { return mMasterDataQuest; }
		// Nothing here indexes or sorts the quests, so any lookup by id happens in the callers
		// that walk this array.
		set { mMasterDataQuest = value; }
	}

	/*!
	 * @brief	クエスト階層のデータ。
	 */
	public MasterDataQuestFloor[] m_MasterDataQuestFloor
	{
		get { return mMasterDataQuestFloor; }
		set { mMasterDataQuestFloor = value; }
	}

	/*!
	 * @brief	キャラ詳細のデータ。
	 */
	public MasterDataParamChara[] m_MasterDataParamChara
	{
		get { return mMasterDataParamChara; }
		// An array of length zero and a null array are different states here: Awake leaves null,
		// and only a setter call can store an empty array.
		set { mMasterDataParamChara = value; }
	}

	/*!
	 * @brief	キャラ進化詳細のデータ。
	 */
	public MasterDataParamCharaEvol[] m_MasterDataParamCharaEvol
	{
		get { return mMasterDataParamCharaEvol; }
		set { mMasterDataParamCharaEvol = value; }
	}

	/*!
	 * @brief	パネル詳細のデータ。
	 */
	public MasterDataParamPanel[] m_MasterDataParamPanel
	{
		get { return mMasterDataParamPanel; }
		set { mMasterDataParamPanel = value; }
	}

	/*!
	 * @brief	エネミー詳細のデータ。
	 */
	public MasterDataParamEnemy[] m_MasterDataParamEnemy
	{
		get { return mMasterDataParamEnemy; }
		set { mMasterDataParamEnemy = value; }
	}

	/*!
	 * @brief	エネミーグループ詳細のデータ。
	 */
	public MasterDataEnemyGroup[] m_MasterDataParamEnemyGroup
	{
		get { return mMasterDataParamEnemyGroup; }
		set { mMasterDataParamEnemyGroup = value; }
	}

	/*!
	 * @brief	スキル詳細(アクティブスキル)のデータ。
	 */
	public MasterDataSkillActive[] m_MasterDataSkillActive
	{
		get { return mMasterDataSkillActive; }
		// The getter and setter do no locking, so reads and writes are expected to happen on the
		// thread that runs the Unity lifecycle methods.
		set { mMasterDataSkillActive = value; }
	}

	/*!
	 * @brief	スキル詳細(リーダースキル)のデータ。
	 */
	public MasterDataSkillLeader[] m_MasterDataSkillLeader
	{
		get { return mMasterDataSkillLeader; }
		set { mMasterDataSkillLeader = value; }
	}

	/*!
	 * @brief	スキル詳細(パッシブスキル)のデータ。
	 */
	public MasterDataSkillPassive[] m_MasterDataSkillPassive
	{
		get { return mMasterDataSkillPassive; }
		set { mMasterDataSkillPassive = value; }
	}

	/*!
	 * @brief	スキル詳細(限界突破スキル)のデータ。
	 */
	public MasterDataSkillLimitBreak[] m_MasterDataSkillLimitBreak
	{
		get { return mMasterDataSkillLimitBreak; }
		set { mMasterDataSkillLimitBreak = value; }
	}

	/*!
	 * @brief	スキル詳細(アタックブースト)のデータ。
	 */
	public MasterDataSkillBoost[] m_MasterDataSkillBoost
	{
		get { return mMasterDataSkillBoost; }
		set { mMasterDataSkillBoost = value; }
	}

	/*!
	 * @brief	イベントのデータ。
	 */
	public MasterDataEvent[] m_MasterDataEvent
	{
		get { return mMasterDataEvent; }
		set { mMasterDataEvent = value; }
	}

	/*!
	 * @brief	エリア補正のデータ。
	 */
	public MasterDataAreaAmend[] m_MasterDataAreaAmend
	{
		get { return mMasterDataAreaAmend; }
		set { mMasterDataAreaAmend = value; }
	}

	/*!
	 * @brief	ロード画面通知のデータ。
	 */
	public MasterDataNotification[] m_MasterDataNotification
	{
		get { return mMasterDataNotification; }
		set { mMasterDataNotification = value; }
	}

	/*!
	 * @brief	ゲリラボスのデータ。
	 */
	public MasterDataGuerrillaBoss[] m_MasterDataGuerrillaBoss
	{
		get { return mMasterDataGuerrillaBoss; }
		set { mMasterDataGuerrillaBoss = value; }
	}

	/*!
	 * @brief	ガチャのデータ。
	 */
	public MasterDataGacha[] m_MasterDataGacha
	{
		get { return mMasterDataGacha; }
		// Stored as is; the manager does not copy or reorder the entries, so the order a caller
		// assigns is the order every reader sees.
		set { mMasterDataGacha = value; }
	}

	/*!
	 * @brief	コイン一覧のデータ。
	 */
	public MasterDataStoreProduct[] m_MasterDataStoreProduct
	{
		get { return mMasterDataStoreProduct; }
		set { mMasterDataStoreProduct = value; }
	}

	/*!
	 * @brief	コイン一覧(イベント商品)のデータ。
	 */
	public MasterDataStoreProductEvent[] m_MasterDataStoreProductEvent
	{
		get { return mMasterDataStoreProductEvent; }
		set { mMasterDataStoreProductEvent = value; }
	}

	/*!
	 * @brief	アセットバンドルパス表のデータ。
	 */
	public MasterDataAssetBundlePath[] m_MasterDataAssetBundlePath
	{
		get { return mMasterDataAssetBundlePath; }
		// Like the other tables, this one returns null before it is assigned, so a reader must
		// check for null before using it.
		set { mMasterDataAssetBundlePath = value; }
	}

	/*!
	 * @brief	お知らせのデータ。
	 */
	public MasterDataInformation[] m_MasterDataInformation
	{
		get { return mMasterDataInformation; }
		set { mMasterDataInformation = value; }
	}

	/*!
	 * @brief	エネミーアビリティテーブルのデータ。
	 */
	public MasterDataEnemyAbility[] m_MasterDataEnemyAbility
	{
		get { return mMasterDataEnemyAbility; }
		set { mMasterDataEnemyAbility = value; }
	}

	/*!
	 * @brief	エネミー行動テーブルのデータ。
	 */
	public MasterDataEnemyActionTable[] m_MasterDataEnemyActionTable
	{
		get { return mMasterDataEnemyActionTable; }
		set { mMasterDataEnemyActionTable = value; }
	}

	/*!
	 * @brief	エネミー行動パラメータのデータ。
	 */
	public MasterDataEnemyActionParam[] m_MasterDataEnemyActionParam
	{
		get { return mMasterDataEnemyActionParam; }
		set { mMasterDataEnemyActionParam = value; }
	}

	/*!
	 * @brief	状態異常パラメータのデータ。
	 */
	public MasterDataStatusAilmentParam[] m_MasterDataStatusAilmentParam
	{
		get { return mMasterDataStatusAilmentParam; }
		set { mMasterDataStatusAilmentParam = value; }
	}
	
	/*!
	 * @brief	初心者ブースト情報テーブルのデータ。
	 */
	public MasterDataBeginnerBoost[] m_MasterDataBeginnerBoost
	{
		get { return mMasterDataBeginnerBoost; }
		set { mMasterDataBeginnerBoost = value; }
	}

	/*!
	 * @brief	クエスト出現条件テーブルのデータ。
	 */
	public MasterDataQuestRequirement[] m_MasterDataQuestRequirement
	{
		get { return mMasterDataQuestRequirement; }
		set { mMasterDataQuestRequirement = value; }
	}

	/*!
	 * @brief	エリアカテゴリーのデータ。
	 */
	public MasterDataAreaCategory[] m_MasterDataAreaCategory
	{
		get { return mMasterDataAreaCategory; }
		set { mMasterDataAreaCategory = value; }
	}

	/*!
	 * @brief	テキスト置き換えマスターデータのデータ。
	 */
	public MasterDataTextDefinition[] m_MasterDataTextDefinition
	{
		get { return mMasterDataTextDefinition; }
		// The property only stores the array and does not apply any text replacement itself;
		// readers of this array do that work.
		set { mMasterDataTextDefinition = value; }
	}

	/*!
	 * @brief	連動システムのデータ。
	 */
	public MasterDataLinkSystem[] m_MasterDataLinkSystem
	{
		get { return mMasterDataLinkSystem; }
		set { mMasterDataLinkSystem = value; }
	}

	/*!
	 * @brief	トップページのデータ。
	 */
	public MasterDataTopPage[] m_MasterDataTopPage
	{
		get { return mMasterDataTopPage; }
		set { mMasterDataTopPage = value; }
	}

	/*!
	 * @brief	音声のデータ。
	 */
	public MasterDataAudioData[] m_MasterDataAudioData
	{
		get { return mMasterDataAudioData; }
		// Same get and set pattern as every table above: the last value assigned is the one every
		// reader gets, and it is shared, not copied.
		set { mMasterDataAudioData = value; }
	}

	/*
	 * 初期化
	 */
	override protected void Awake()
	{
		// Calls the Singleton base Awake before any field is touched, keeping the base class's
		// setup ahead of this class's own.
		base.Awake();

		// Awake sets each of the 37 buffers to null here, so a getter read before its table is
		// assigned returns null and not an empty array, and readers must test for null.
		mMasterDataUserRank				= null;
		mMasterDataPresent				= null;
		mMasterDataAchievementConverted = null;
		mMasterDataDefaultParty			= null;
		mMasterDataArea					= null;
		mMasterDataQuest				= null;
		mMasterDataQuestFloor			= null;
		mMasterDataParamChara			= null;
		mMasterDataParamCharaEvol		= null;
		mMasterDataParamPanel			= null;
		mMasterDataParamEnemy			= null;
		mMasterDataParamEnemyGroup		= null;
		mMasterDataSkillActive			= null;
		mMasterDataSkillLeader			= null;
		mMasterDataSkillPassive			= null;
		mMasterDataSkillLimitBreak		= null;
		mMasterDataSkillBoost			= null;
		mMasterDataEvent				= null;
		mMasterDataAreaAmend			= null;
		mMasterDataNotification			= null;
		mMasterDataGuerrillaBoss		= null;
		mMasterDataGacha				= null;
		mMasterDataStoreProduct			= null;
		mMasterDataStoreProductEvent	= null;
		mMasterDataAssetBundlePath		= null;
		mMasterDataInformation			= null;
		mMasterDataEnemyAbility			= null;
		mMasterDataEnemyActionTable		= null;
		mMasterDataEnemyActionParam		= null;
		mMasterDataStatusAilmentParam	= null;
		mMasterDataBeginnerBoost		= null;
		mMasterDataQuestRequirement		= null;
		mMasterDataAreaCategory			= null;
		mMasterDataTextDefinition		= null;
		mMasterDataLinkSystem			= null;
		mMasterDataTopPage				= null;
		// This is the last buffer; a new table field added to the class needs a matching line in
		// this block to start out cleared as well.
		mMasterDataAudioData			= null;
	}

	/*
	 * スタート
	 */
	override protected void Start()
	{
		// Start adds nothing to the base behaviour; the override only passes the call on to the
		// base class.
		base.Start();
	}
	
	/*!
	 * @brief	クリア処理。
	 */
	override protected void OnDestroy()
	{
		// Debug.LogError writes at error level, so this teardown message shows among errors in the
		// Unity console even though destruction is a normal lifecycle step.
		Debug.LogError("MasterDataArea All Destroy!");
		// Clearing a reference lets its array be garbage collected once no other holder keeps it,
		// since the manager no longer points to it.
		mMasterDataDefaultParty			= null;
		mMasterDataArea					= null;
		mMasterDataQuest				= null;
		mMasterDataQuestFloor			= null;
		mMasterDataQuestRequirement		= null;
		mMasterDataParamChara			= null;
		mMasterDataParamPanel			= null;
		mMasterDataParamEnemy			= null;
		mMasterDataParamEnemyGroup		= null;
		mMasterDataEvent				= null;
		mMasterDataAreaAmend			= null;
		mMasterDataGuerrillaBoss		= null;
		mMasterDataGacha				= null;
		mMasterDataParamCharaEvol		= null;
		// These assignments run in a different order from the field declarations, but each one
		// clears its own field, so the order has no effect.
		mMasterDataUserRank				= null;
		mMasterDataPresent				= null;
		mMasterDataSkillActive			= null;
		mMasterDataSkillLeader			= null;
		mMasterDataSkillPassive			= null;
		mMasterDataSkillLimitBreak		= null;
		mMasterDataSkillBoost			= null;
		mMasterDataStoreProduct			= null;
		mMasterDataStoreProductEvent	= null;
		mMasterDataAssetBundlePath		= null;
		mMasterDataInformation			= null;
		mMasterDataEnemyAbility			= null;
		mMasterDataEnemyActionTable		= null;
		mMasterDataEnemyActionParam		= null;
		mMasterDataStatusAilmentParam	= null;
		mMasterDataAreaCategory			= null;
		mMasterDataTextDefinition		= null;
		mMasterDataLinkSystem			= null;
		mMasterDataTopPage				= null;
		// After this line the cleared tables read as null through their properties for any code
		// that still holds this instance.
		mMasterDataAudioData			= null;
	}

	/*
	 * 更新
	 */
	void Update()
	{
	}
}
