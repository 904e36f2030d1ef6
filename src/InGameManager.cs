/*
 * Drives one dungeon quest as a frame-by-frame step machine and holds the shared state that the
 * step functions read and write: floors, player cell and movement, party, effects and UI objects.
 * Awake sets the starting step to eINGAME_STEP_READY, marks it as a first run, and fills a lookup
 * table of steps. Each Update passes m_InGameStep to its StepFunc. Whenever that call returns a
 * different step, Update switches to it and runs the new step in the same frame, stopping once a
 * step returns eINGAME_STEP_MAX or itself. After the steps, UI updates run every frame, but
 * movement, cell emphasis, cards and the door only update while no battle is active. OnDestroy
 * destroys or releases the scene objects and effects held here.
 */
using UnityEngine;
using System;

public partial class InGameManager : Singleton<InGameManager>
{
	/// <summary>
	/// Update adds Time.deltaTime to this on every frame, battle frames included, and never
	/// subtracts from it.
	/// </summary>
	[HideInInspector]
	public float m_TotalDelta;
	
	// 迷宮関連
	[HideInInspector]
	public uint m_QuestAreaID;
	[HideInInspector]
	public uint m_QuestMissionID;
	[HideInInspector]
	public uint m_QuestMissionTotal;
	[HideInInspector]
	public uint m_QuestMissionSelect;

	[HideInInspector]
	public int m_QuestFloor;							//探索階層
	[HideInInspector]
	public int m_QuestFloorMax;							//探索最大階層

	// その他、統計情報
	[HideInInspector]
	public uint m_FriendRegisterState;				// フレンド状況( QuestManagerと共有)
	[HideInInspector]
	public int m_QuestDamageMax;						// 一度に与えたダメージ最大値( 最大HP値 )
	[HideInInspector]
	public int m_QuestTotalTurn;						// ターン消費数

	// 演出関連
	[HideInInspector]
	public int 			m_FloorSwitchUniqueID;			// 演出ユニークID
	[HideInInspector]
	public int 			m_FloorSwitchNow;				// 現在の演出段階
	/// <summary>
	/// Starts at 1, while m_FloorSwitchNow starts at the default 0.
	/// </summary>
	[HideInInspector]
	public int 			m_FloorSwitchNext = 1;			// インターバル毎の切り替え
	[HideInInspector]
	public bool 		m_FloorSwitchActive;			// 演出中
	[HideInInspector]
	public InGameFloorSwitch[] 	m_FloorSwitchParam;		// 演出で必要になるパラメータ

	//-------------------------
	// 迷宮移動時のAPバグ対策用値保持
	//-------------------------
	[HideInInspector]
	public FieldsStatus		m_cFieldsStatusOnBattleStart;				//バトル開始時のフィールドのステータス(バトル時間計測中のステータス変化時間補正を排除するための値)

	/// <summary>
	/// Goes with m_cFieldsStatusOnBattleStart above and tells whether that status currently holds a
	/// captured value.
	/// </summary>
	[HideInInspector]
	public bool				m_bFieldsStatusOnBattleStartChached;	

	
	[HideInInspector]
	public MasterDataArea	m_cMasterDataAreaOnQuestStart;				// クリア条件判定用
	
	
	/// <summary>
	/// Goes with m_cMasterDataAreaOnQuestStart above and tells whether that area data has been
	/// captured.
	/// </summary>
	[HideInInspector] 
	public bool				m_bMasterDataAreaOnQuestStartChached;
	
	
	// 多段ステップ
	[HideInInspector]
	public EINGAME_STEP m_InGameStep;												// ゲーム進行処理振り分けENUM
	/// <summary>
	/// Awake fills this table by index. Update does not read it; it picks the step function through
	/// its switch on m_InGameStep.
	/// </summary>
	[HideInInspector]
	private EINGAME_STEP[] m_InGameStepArray = new EINGAME_STEP[50];		// 参照配列シーケンス
	/// <summary>
	/// True only on the first call of a step function after the step changes. Update clears it
	/// after every call and sets it again when the returned step differs.
	/// </summary>
	[HideInInspector]
	public bool m_InGameStepTriger;												// 1回目の実行であるという判定を行う
	/// <summary>
	/// Seconds spent in the current step. Update adds the frame time after each call and resets it
	/// to 0 when the step changes, so a step waiting for 1.0 second at 60 fps sees it pass 1.0
	/// after about 60 frames.
	/// </summary>
	[HideInInspector]
	public float m_InGameStepDelta;												// 遅延実行用カウント	
	[HideInInspector]
	public bool m_InGameStartOK;												// ゲーム進行継続中はtrue
	[HideInInspector]
	public bool m_InGameClear;													// ゲームクリア連動処理（クリア系の処理を折り返して使うため） 
	[HideInInspector]
	public bool m_InGameStartDisplayed;											// 魔神開始アナウンス済み			
	[HideInInspector]
	public bool m_InGameSPLimitDisplayed;										// SP超過アナウンス済み
	[HideInInspector]
	public bool				m_AcquireKey;				// 鍵を取得した
	[HideInInspector]
	public bool				m_AcquireKeyUsed;			// 扉のアニメーション更新に使用済み(ドアの後始末処理が全部終わったらfalse)
	[HideInInspector]
	public bool				m_AcquireKeyDisplayed;		// UI演出用フラグ
	[HideInInspector]
	private float 			m_AnswerWait = 0.0f;
	[HideInInspector]
	private float			m_AnswerWaitCycle = 0.1f;
	[HideInInspector]
	public bool				m_AnswerMode;

	/// <summary>
	/// The previous-cell fields start at -1, a value apart from every non-negative cell index,
	/// until a position is stored.
	/// </summary>
	[HideInInspector]
	public int				m_PlayerPreCellX = -1;
	[HideInInspector]
	public int				m_PlayerPreCellZ = -1;
	[HideInInspector]
	public float			m_PlayerPosX;
	[HideInInspector]
	public float			m_PlayerPosZ;
	[HideInInspector]
	public InGameMoveReq[] 	m_PlayerMoveReq;			// マス目移動のリクエスト 	
	[HideInInspector]
	public bool				m_PlayerMoveChain;			// 連続リクエストかどうか
	[HideInInspector]
	public bool				m_PlayerMoveActive;			// 移動中
	[HideInInspector]
	public float			m_PlayerMoveRate;			// 移動中経過進捗
	[HideInInspector]
	public float			m_PlayerMovePrevX;			// 移動前位置X
	[HideInInspector]
	public float			m_PlayerMovePrevZ;			// 移動前位置Z
	[HideInInspector]
	public float			m_PlayerMoveAftX;			// 移動後位置X
	[HideInInspector]
	public float			m_PlayerMoveAftZ;			// 移動後位置Z
	[HideInInspector]
	public int				m_PlayerMoveAftCellX;		// 移動後マス幅位置X
	[HideInInspector]
	public int				m_PlayerMoveAftCellZ;		// 移動後マス幅位置Z
	[HideInInspector]
	public int				m_PlayerMoveReqAccess;		// 移動先アクセス
	[HideInInspector]
	public int				m_PlayerMoveReqInput;		// 移動先入力タイプ

	/// <summary>
	/// Like the player cell fields below, the requested cell-activity position starts at -1.
	/// </summary>
	[HideInInspector]
	private int 			m_ReqCellActivityPosX = -1;
	[HideInInspector]
	private int 			m_ReqCellActivityPosZ = -1;
	[HideInInspector]
	public int				m_PlayerCellX = -1;			// プレイヤーのセル位置（移動演出分は除いた部分）
	[HideInInspector]
	public int				m_PlayerCellZ = -1;			// プレイヤーのセル位置（移動演出分は除いた部分）
	[HideInInspector]
	public int				m_PlayerAction = 3;					//最後に行った行動
	[HideInInspector]
	public bool				m_PanelDarkEnable;			// 暗転演出中 : PanelDropはパネル情報更新なので除外
	[HideInInspector]
	public REQ_TRAPEFFECT	m_TrapEffectRequest;		// パネル効果リクエスト

	[HideInInspector]
	public int				m_PartyTotalHPPrv;			// パーティ全体HP前値:バトル演出用
	[HideInInspector]
	public int				m_PartyTotalHPMaxPrv;		// パーティ全体HP最大前値:バトル演出用
	[HideInInspector]
	public int				m_PartyTotalSPPrv;			// パーティ全体SP前値
	
	// フィールド情報
	[HideInInspector]
	public FieldSeed		m_FieldSeed;				// 迷宮のシード値
	[HideInInspector]
	public FieldFloor[] 	m_FieldFloor;				// 生成した迷宮
	[HideInInspector]
	public bool				m_FieldBossFloor;
	
	// プレイヤー情報
	[HideInInspector]
	public CharaParty		m_PlayerParty;				// パーティ情報
	[HideInInspector]
	public CharaOnce[]		m_PlayerPartyChara;			// 移動用作業キャラパーティ
	/// <summary>
	/// Starts at -1, which is not a valid array index.
	/// </summary>
	[HideInInspector]
	public int				m_PlayerPartyCharaAilment = -1;	// 状態異常決定

	/// <summary>
	/// Starts at -1, which is not a valid index into the party arrays.
	/// </summary>
	[HideInInspector]
	public int				m_LBSCharaIdx = -1;			// リミットブレイクしているキャラインデックス

	/// <summary>
	/// Built by its initializer, so it already exists before Awake runs.
	/// </summary>
	[HideInInspector]
	public SkillRequestParam	m_SkillRequestLimitBreak = new SkillRequestParam();		// リミットブレイク Skill
	[HideInInspector]
	public int[]							m_SkillRequestOwnerIndex = new int[2];			// リクエストオーナーインデックス リーダースキル　フレンドスキル
	/// <summary>
	/// Five slots, matching the five entries Awake gives m_EffectLBSStanby.
	/// </summary>
	[HideInInspector]
	public int[]							m_SkillRequestPassiveOwnerIdx = new int[5];				// リクエストオーナーインデックス　パッシブ(4体+宿主)

	[HideInInspector]
	public bool				m_BGMPlayed;				// ゲーム開始時にBGMを流しているか
	
	// モデル関連
	[HideInInspector]
	public bool				m_ActGamePanel;				// ＵＩ表示関連
	[HideInInspector]
	public InGameCard[]		m_inGameCard;				// カードディスプレイ:周囲４つ

	[HideInInspector]
	public GameObject		m_GameObjRoot;				// ゲームオブジェクトルートアタッチ場所

	[HideInInspector]
	public GameObject		m_GameObjLand;				// 地面
	[HideInInspector]
	public GameObject		m_GameObjDoor;				// 扉

	[HideInInspector]
	public GameObject		m_MapLand;					// 地面（スクショ用）
	[HideInInspector]
	public GameObject		m_MapDoor;					// 扉（スクショ用）
	[HideInInspector]
	public Texture			m_MapTex;					// スクショ用保持

	[HideInInspector]
	public GameObject		m_GameObjPlayer;			// プレイヤーキャラ
	[HideInInspector]
	public Animation		m_GameObjPlayerAnim;		// プレイヤーキャラ Animation
	[HideInInspector]
	public MeshRenderer		m_GameObjPlayerMeshRenderer;// プレイヤーキャラ Material
	
	[HideInInspector]
	public GameObject		m_QuestClear;				// クエストクリア
	[HideInInspector]
	public Animation		m_QuestClearAnim;			// クエストクリアのアニメーション

	[HideInInspector]
	public GameObject[]		m_GameObjPanelCollide;		// パネルコリジョン
	private MeshRenderer[] 	m_acMeshSideCellEmphasis;	// マスの縁の強調表示用メッシュ配列
	private bool			m_bHasMeshSideCellEmphasis;	// 上記が有効であるか

	[HideInInspector]
	public GameObject[]			m_GameObjParty;				// パーティ表示キャラ
	[HideInInspector]
	public AssetAutoSetCharaTexture[] m_GameObjPartyAssetBundleTex;	// アセットバンドルテクスチャ自動設定
	[HideInInspector]
	public GameObject[]			m_GameObjPartyBack;			// パーティ背景表示キャラ

	[HideInInspector]
	public GameObject[]			m_GameObjPartyLink;			// パーティ表示キャラ
	[HideInInspector]
	public AssetAutoSetCharaTexture[] m_GameObjPartyLinkAssetBundleTex;	// アセットバンドルテクスチャ自動設定
	[HideInInspector]
	public GameObject[]			m_GameObjPartyLinkBack;		// パーティ背景表示キャラ

	[HideInInspector]
	public GameObject m_GameObjEffStageEffectResource;		//ステージ演出用エフェクトのリソース(毎回生成・破棄したくないので保存しておく)
	[HideInInspector]
	public EffectControl m_GameObjEffStageEffect;			//ステージ演出用エフェクト(時限消滅で生成し直すので)

	[HideInInspector]
	public EffectControl m_GameObjEffStageClear;			//ステージクリア成功のエフェクト
	
	[HideInInspector]
	public GameObject 		m_EffectPlayer;				// 足元エフェクト
	
	[HideInInspector]
	public GameObject 		m_GameObjEffLimitBreak;		// リミットブレイク演出
	[HideInInspector]
	public GameObject		m_GameObjEffEnemyEvol;		// 敵キャラ進化演出
	[HideInInspector]
	public EffectControl	m_cEffectDoor;				// 扉演出
	[HideInInspector]
	public GameObject 		m_GameObjUISPLimitOver;		// ＳＰ超過演出
	[HideInInspector]
	public GameObject 		m_GameObjUIGetKey;			// 鍵入手演出
	[HideInInspector]
	public GameObject[]		m_EffectLBSStanby;			// リミットブレイクスキル推奨待機演出

	//パネルスプライトの保存と復帰
	/// <summary>
	/// Panel sprites saved with their cell position so they can be put back later;
	/// m_bHasPanelSpriteChached tells whether the list holds valid data.
	/// </summary>
	[HideInInspector]
	public BetterList<PanelSpriteInfo>	m_lcPanelSpriteChached;
	[HideInInspector]
	public bool						m_bHasPanelSpriteChached;
	
	// 位置調整用パラメータ
	[HideInInspector]
	private Vector3					m_vEffectDoorPos = GlobalDefine.VECTOR_ZERO;
	/// <summary>
	/// Opaque white by default, with all four channels at 1.
	/// </summary>
	[HideInInspector]
	public Color					m_EmphasisColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	[HideInInspector]
	public CellActivityParam		m_CellActivityParam = new CellActivityParam();

	// ダイアログ
	[HideInInspector]
	public GameObject m_PartyDetailWindow;					//パーティステータスウィンドウ
	[HideInInspector]
	public GameObject m_PartyDetailCollision;				//パーティステータスウィンドウを開くボタン

	//******************************************************************************
	// 
	//******************************************************************************
	protected override void Awake()
	{
		// Runs the base singleton Awake before any step state here is set.
		base.Awake();
		
		// Allocated here with five slots, which replaces any array set before Awake.
		m_EffectLBSStanby = new GameObject[5];
		
		// ゲーム進行ステップ
		m_InGameStep = EINGAME_STEP.eINGAME_STEP_READY;

		// The machine starts stopped, with the trigger set so that StepFuncReady's first call
		// counts as a first run, and with no time spent in the step.
		m_InGameStartOK = false;
		m_InGameStepTriger = true;
		m_InGameStepDelta = 0.0f;
		m_InGameStepArray[ 0] = EINGAME_STEP.eINGAME_STEP_READY;
		m_InGameStepArray[ 1] = EINGAME_STEP.eINGAME_STEP_READY_CREATE_PARTY;
		m_InGameStepArray[ 2] = EINGAME_STEP.eINGAME_STEP_READY_CREATE_BATTLE;
		m_InGameStepArray[ 3] = EINGAME_STEP.eINGAME_STEP_INIT;
		m_InGameStepArray[ 4] = EINGAME_STEP.eINGAME_STEP_INIT_FLOOR_SWITCH;
		m_InGameStepArray[ 5] = EINGAME_STEP.eINGAME_STEP_INIT_FLOOR_CREATE;
		m_InGameStepArray[ 6] = EINGAME_STEP.eINGAME_STEP_INIT_PARTY_REVISE;
		m_InGameStepArray[ 7] = EINGAME_STEP.eINGAME_STEP_INIT_FIRSTPOS;
		m_InGameStepArray[ 8] = EINGAME_STEP.eINGAME_STEP_INIT_PLAYER_APPEAR;
		m_InGameStepArray[ 9] = EINGAME_STEP.eINGAME_STEP_INIT_GAMESTART;
		m_InGameStepArray[10] = EINGAME_STEP.eINGAME_STEP_INIT_GAMESTART_WAIT;
		m_InGameStepArray[11] = EINGAME_STEP.eINGAME_STEP_GAME_LEADERSKILL;
		m_InGameStepArray[12] = EINGAME_STEP.eINGAME_STEP_GAME_LEADERSKILL_WAIT;
		m_InGameStepArray[13] = EINGAME_STEP.eINGAME_STEP_GAME_PASSIVESKILL;
		m_InGameStepArray[14] = EINGAME_STEP.eINGAME_STEP_GAME_PASSIVESKILL_WAIT;
		m_InGameStepArray[15] = EINGAME_STEP.eINGAME_STEP_GAME_LINKPASSIVE;
		m_InGameStepArray[16] = EINGAME_STEP.eINGAME_STEP_GAME_LINKPASSIVE_WAIT;
		m_InGameStepArray[17] = EINGAME_STEP.eINGAME_STEP_INIT_MOVEON;
		m_InGameStepArray[18] = EINGAME_STEP.eINGAME_STEP_INIT_MOVEON_WAIT;
		m_InGameStepArray[19] = EINGAME_STEP.eINGAME_STEP_GAME_INPUT;
		m_InGameStepArray[20] = EINGAME_STEP.eINGAME_STEP_GAME_MOVE_FIX;
		m_InGameStepArray[21] = EINGAME_STEP.eINGAME_STEP_GAME_MOVE;
		m_InGameStepArray[22] = EINGAME_STEP.eINGAME_STEP_GAME_PANEL_START;
		m_InGameStepArray[23] = EINGAME_STEP.eINGAME_STEP_GAME_PANEL_ACT;
		m_InGameStepArray[24] = EINGAME_STEP.eINGAME_STEP_GAME_GAMEOVER;
		m_InGameStepArray[25] = EINGAME_STEP.eINGAME_STEP_GAME_CONTINUE;
		// The table leaves some indices without an assignment, and indices 27 and 30 are written
		// twice with the same value.
		m_InGameStepArray[27] = EINGAME_STEP.eINGAME_STEP_BATTLE_START;
		m_InGameStepArray[28] = EINGAME_STEP.eINGAME_STEP_BATTLE;
		m_InGameStepArray[29] = EINGAME_STEP.eINGAME_STEP_BATTLE_GAMEOVER;
		m_InGameStepArray[30] = EINGAME_STEP.eINGAME_STEP_BATTLE_END;
		m_InGameStepArray[31] = EINGAME_STEP.eINGAME_STEP_BATTLE_END_CHK;
		m_InGameStepArray[32] = EINGAME_STEP.eINGAME_STEP_BATTLE_CHAIN;
		m_InGameStepArray[27] = EINGAME_STEP.eINGAME_STEP_BATTLE_START;
		m_InGameStepArray[30] = EINGAME_STEP.eINGAME_STEP_BATTLE_END;
		m_InGameStepArray[35] = EINGAME_STEP.eINGAME_STEP_CLEAR_BOSS_BATTLE;
		m_InGameStepArray[36] = EINGAME_STEP.eINGAME_STEP_CLEAR_STAGE;
		m_InGameStepArray[37] = EINGAME_STEP.eINGAME_STEP_CLEAR_AREA;
		m_InGameStepArray[38] = EINGAME_STEP.eINGAME_STEP_CLEAR_ANSWER;
		m_InGameStepArray[39] = EINGAME_STEP.eINGAME_STEP_CLEAR_ANSWER_DONE;
		m_InGameStepArray[40] = EINGAME_STEP.eINGAME_STEP_CLEAR_RESTART_WAIT;
		m_InGameStepArray[41] = EINGAME_STEP.eINGAME_STEP_CLEAR_RESTART_WAIT_DONE;
		m_InGameStepArray[42] = EINGAME_STEP.eINGAME_STEP_CLEAR_NEXT_WAIT;
		m_InGameStepArray[43] = EINGAME_STEP.eINGAME_STEP_LIMITBREAK_TITLE;
		m_InGameStepArray[44] = EINGAME_STEP.eINGAME_STEP_LIMITBREAK_TITLE_WAIT;
		m_InGameStepArray[45] = EINGAME_STEP.eINGAME_STEP_LIMITBREAK_TITLE_END;
		m_InGameStepArray[46] = EINGAME_STEP.eINGAME_STEP_GO_RESULT;
		m_InGameStepArray[47] = EINGAME_STEP.eINGAME_STEP_GO_NEXT;
		m_InGameStepArray[48] = EINGAME_STEP.eINGAME_STEP_ERROR;
		m_InGameStepArray[49] = EINGAME_STEP.eINGAME_STEP_READY;
	}

	//******************************************************************************
	// 
	//******************************************************************************
	protected override void OnDestroy()
	{
		// Calls the base OnDestroy first, then releases this manager's own objects.
		base.OnDestroy();

		//=====================
		m_MapTex = null;
		
		//=====================
		UnityEngine.Object.Destroy(m_MapLand);
		// Object.Destroy is deferred to the end of the frame. The live door and land objects are
		// only dropped as references here, while their screenshot copies are destroyed.
		UnityEngine.Object.Destroy(m_MapDoor);
		m_GameObjDoor = null;
		m_GameObjLand = null;
		
		//=====================
		if (m_GameObjPartyBack != null)
		{
			// DestroyImmediate removes each background object at once rather than at the end of
			// the frame.
			for (int i0 = 0; i0 < m_GameObjPartyBack.Length; i0++)
			{
				UnityEngine.Object.DestroyImmediate(m_GameObjPartyBack[i0]);
			}
		}
		if (m_GameObjPartyLinkBack != null)
		{
			for (int i0 = 0; i0 < m_GameObjPartyLinkBack.Length; i0++)
			{
				UnityEngine.Object.DestroyImmediate(m_GameObjPartyLinkBack[i0]);
			}
		}
		if (m_inGameCard != null)
		{
			for (int i0 = 0; i0 < m_inGameCard.Length; i0++)
			{
				// Destroys each card's card object; the InGameCard entries themselves stay in the
				// array.
				UnityEngine.Object.Destroy(m_inGameCard[i0].card);
			}
		}

		//=====================
		if ((m_GameObjEffStageEffect != null) && (Singleton<EffectManager>.Instance != null))
		{
			// Released only while an EffectManager instance exists. The field is passed by ref and
			// then set to null here.
			Singleton<EffectManager>.Instance.ReleaseEffect(ref m_GameObjEffStageEffect, true);
			m_GameObjEffStageEffect = null;
		}
		if (m_GameObjEffStageEffectResource != null)
		{
			Resources.UnloadAsset(m_GameObjEffStageEffectResource);
		}

		//=====================
		if (m_EffectPlayer != null)
		{
			UnityEngine.Object.DestroyImmediate(m_EffectPlayer);

		}
		//=====================
		if (m_cEffectDoor != null && Singleton<EffectManager>.Instance != null)
		{
			// Same pattern as the stage effect: released through EffectManager when that instance
			// exists, then the reference is cleared.
			Singleton<EffectManager>.Instance.ReleaseEffect(ref m_cEffectDoor, true);
			m_cEffectDoor = null;
		}
		//=====================
		
		
		InGameCard.RemoveMaterial();
	}

	//******************************************************************************
	// 
	//******************************************************************************
	private void Update()
	{
		// Runs before the step machine, so steps called this frame already see the updated total.
		m_TotalDelta += Time.deltaTime;

		// 演出更新 : 誰がどのタイミングで切り替え要求をするか演出担当セクションでよく確認すること
		EINGAME_STEP	state;
		// The loop has no exit condition of its own; it leaves only through the break when a step
		// returns no new step. A chain of step changes therefore all runs within one frame.
		for (int i0 = 0; ; i0 ++)
		{
			// Reset before each dispatch, so a step that returns eINGAME_STEP_MAX means stay on
			// the current step.
			state = EINGAME_STEP.eINGAME_STEP_MAX;
			switch (m_InGameStep)
			{
			case EINGAME_STEP.eINGAME_STEP_READY:					state = StepFuncReady();						break;			// 1
			case EINGAME_STEP.eINGAME_STEP_READY_CREATE_PARTY:		state = StepFuncReadyCreateParty();				break;			// 2
			case EINGAME_STEP.eINGAME_STEP_READY_CREATE_BATTLE:		state = StepFuncReadyCreateBattle();			break;			// 2
			case EINGAME_STEP.eINGAME_STEP_INIT:						state = StepFuncInit();							break;			// 3
			case EINGAME_STEP.eINGAME_STEP_INIT_FLOOR_SWITCH:		state = StepFuncInitFloorSwitch();				break;			// 3-1
			case EINGAME_STEP.eINGAME_STEP_INIT_FLOOR_CREATE:		state = StepFuncInitFloorCreate();				break;			// 3-2
			case EINGAME_STEP.eINGAME_STEP_INIT_PARTY_REVISE:		state = StepFuncInitPartyRevise();				break;			// 3-3
			case EINGAME_STEP.eINGAME_STEP_INIT_FIRSTPOS:			state = StepFuncInitFirstPos();					break;			// 3-4
			case EINGAME_STEP.eINGAME_STEP_INIT_PLAYER_APPEAR:		state = StepFuncInitPlayerAppear();				break;			// 3-5
			case EINGAME_STEP.eINGAME_STEP_INIT_GAMESTART:			state = StepFuncInitGameStart();				break;			// 3-6
			case EINGAME_STEP.eINGAME_STEP_INIT_GAMESTART_WAIT:		state = StepFuncInitGameStartWait();			break;			// 3-7
			case EINGAME_STEP.eINGAME_STEP_GAME_LEADERSKILL:		state = StepFuncGameLeaderSkill();				break;			// 4
			case EINGAME_STEP.eINGAME_STEP_GAME_LEADERSKILL_WAIT:	state = StepFuncGameLeaderSkillWait();			break;			// 4-1
			case EINGAME_STEP.eINGAME_STEP_GAME_PASSIVESKILL:		state = StepFuncGamePassiveSkill();				break;			// 5
			case EINGAME_STEP.eINGAME_STEP_GAME_PASSIVESKILL_WAIT:	state = StepFuncGamePassiveSkillWait();			break;			// 5-1
			case EINGAME_STEP.eINGAME_STEP_GAME_LINKPASSIVE:		state = StepFuncGameLinkPassive();				break;			// 6
			case EINGAME_STEP.eINGAME_STEP_GAME_LINKPASSIVE_WAIT:	state = StepFuncGameLinkPassiveWait();			break;			// 6-1
			case EINGAME_STEP.eINGAME_STEP_INIT_MOVEON:				state = StepFuncInitMoveOn();					break;			// 6.5
			case EINGAME_STEP.eINGAME_STEP_INIT_MOVEON_WAIT:		state = StepFuncInitMoveOnWait();				break;			// 6.5-1
			case EINGAME_STEP.eINGAME_STEP_GAME_INPUT:				state = StepFuncGameInput();					break;			// 7
			case EINGAME_STEP.eINGAME_STEP_GAME_MOVE_FIX:			state = StepFuncGameMoveFix();					break;			// 7-1
			case EINGAME_STEP.eINGAME_STEP_GAME_MOVE:				state = StepFuncGameMove();						break;			// 8
			case EINGAME_STEP.eINGAME_STEP_GAME_PANEL_START:		state = StepFuncGamePanelStart();				break;			// 9
			case EINGAME_STEP.eINGAME_STEP_GAME_PANEL_ACT:			state = StepFuncGamePanelAct();					break;			// 10
			case EINGAME_STEP.eINGAME_STEP_GAME_GAMEOVER:			state = StepFuncGameGameOver();					break;			// 11
			case EINGAME_STEP.eINGAME_STEP_GAME_CONTINUE:			state = StepFuncGameContinue();					break;			// 12
			case EINGAME_STEP.eINGAME_STEP_GAME_RETIRE:				state = StepFuncGameRetire();					break;			// 13
			case EINGAME_STEP.eINGAME_STEP_BATTLE_START:			state = StepFuncBattleStart();					break;			// 14
			case EINGAME_STEP.eINGAME_STEP_BATTLE:					state = StepFuncBattle();						break;			// 15
			case EINGAME_STEP.eINGAME_STEP_BATTLE_GAMEOVER:			state = StepFuncBattleGameOver();				break;			// 16
			case EINGAME_STEP.eINGAME_STEP_BATTLE_END:				state = StepFuncBattleEnd();					break;			// 17
			case EINGAME_STEP.eINGAME_STEP_BATTLE_CHAIN:			state = StepFuncBattleChain();					break;			// 18
			case EINGAME_STEP.eINGAME_STEP_BATTLE_EVOL_START:		state = StepFuncBattleEvolStart();				break;			// 19
			case EINGAME_STEP.eINGAME_STEP_BATTLE_EVOL_END:			state = StepFuncBattleEvolEnd();				break;			// 20
			case EINGAME_STEP.eINGAME_STEP_CLEAR_BOSS_BATTLE:		state = StepFuncClearBossBattle();				break;			// 21
			case EINGAME_STEP.eINGAME_STEP_CLEAR_STAGE:				state = StepFuncClearStage();					break;			// 22
			case EINGAME_STEP.eINGAME_STEP_CLEAR_AREA:				state = StepFuncClearArea();					break;			// 23
			case EINGAME_STEP.eINGAME_STEP_CLEAR_ANSWER:			state = StepFuncClearAnswer();					break;			// 24
			case EINGAME_STEP.eINGAME_STEP_CLEAR_ANSWER_DONE:		state = StepFuncClearAnswerDone();				break;			// 25
			case EINGAME_STEP.eINGAME_STEP_CLEAR_RESTART_WAIT:		state = StepFuncClearRestartWait();				break;			// 26
			case EINGAME_STEP.eINGAME_STEP_CLEAR_RESTART_WAIT_DONE:	state = StepFuncClearRestartWaitDone();			break;			// 27
			case EINGAME_STEP.eINGAME_STEP_CLEAR_NEXT_WAIT:			state = StepFuncClearNextWait();				break;			// 28
			case EINGAME_STEP.eINGAME_STEP_LIMITBREAK_TITLE:		state = StepFuncLimitBreak();					break;			// 29
			case EINGAME_STEP.eINGAME_STEP_LIMITBREAK_TITLE_WAIT:	state = StepFuncLimitBreakWait();				break;			// 30
			case EINGAME_STEP.eINGAME_STEP_LIMITBREAK_TITLE_END:	state = StepFuncLimitBreakEnd();				break;			// 31
			case EINGAME_STEP.eINGAME_STEP_GO_RESULT:				state = StepFuncGoResult();						break;			//
			case EINGAME_STEP.eINGAME_STEP_GO_NEXT:					state = StepFuncGoNext();						break;			//
			// Any step value without a case above, including eINGAME_STEP_MAX itself, goes to
			// StepFuncError.
			default:												state = StepFuncError();						break;			//
			}

			// 次ステップに移行
			m_InGameStepTriger = false;
			// Added before the change check, so when the step changes the reset below overwrites
			// it and the new step starts at 0.
			m_InGameStepDelta += Time.deltaTime;
			// For example, if StepFuncGameInput returns eINGAME_STEP_GAME_MOVE_FIX, the step
			// switches, the trigger is set again and the delta becomes 0. The loop then calls
			// StepFuncGameMoveFix in this same frame, with its trigger true.
			if (state != EINGAME_STEP.eINGAME_STEP_MAX && state != m_InGameStep)
			{
				m_InGameStep = state;
				m_InGameStepTriger = true;
				m_InGameStepDelta = 0.0f;
			}

			// 連続ステップの場合披露
			if (!m_InGameStepTriger)
			{
				// Reached when the step function returned eINGAME_STEP_MAX or its own step, so the
				// same step runs again next frame with the trigger false.
				break;
			}
		}
		
		// 独立したUI更新
		MenuUIUpdate();
		// These UI updates run every frame whatever the step, battle included.
		UIUpdate();

		// The skill window and party detail window update only during the input step and the
		// battle step.
		if( m_InGameStep == EINGAME_STEP.eINGAME_STEP_GAME_INPUT || m_InGameStep == EINGAME_STEP.eINGAME_STEP_BATTLE )
		{
			SkillWindowUpdate();
			PartyDetailWindow();
		}

		// こっから下処理はバトル中は行わない
		if (Singleton<BattleManager>.Instance.m_BattleActive)
		{
			// While BattleManager reports an active battle, nothing below runs: no player
			// movement, cell emphasis, card updates or door handling. The step machine and UI
			// above still run.
			return;
		}

		// 指定の位置まで移動を行う
		UpdatePlayerPosition();
		
		// マスの縁の強調表示のアップデート
		SideCellEmphasisUpdate();
		
		// カードの経過処理
		if (m_inGameCard != null)
		{
			for (int i0 = 0; i0 < m_inGameCard.Length; i0++)
			{
				// Null entries are skipped, so the card array may hold gaps.
				if (m_inGameCard[i0] == null)
				{
					continue;
				}
				m_inGameCard[i0].UpdateGameCard();
			}
		}

		// While the key is held and m_AcquireKeyUsed is still false, this block runs on every
		// non-battle frame. It calls DoorOpen and records the key for the current m_QuestFloor in
		// FieldManager.
		if (m_AcquireKey == true &&
		    m_AcquireKeyUsed == false)
		{
			DoorOpen(m_AcquireKey);
			Singleton<FieldManager>.Instance.SetFieldKey(m_QuestFloor, true);
 		}
	}
}
