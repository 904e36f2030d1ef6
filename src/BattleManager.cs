#define ENABLED_SKILLCOUNTJUDGE

using System;
using UnityEngine;

////////////////////////////////////////////////////////////////

/// <summary>
/// Battle Manager
/// </summary>
public partial class BattleManager : Singleton<BattleManager>
{
	private const float ENEMY_TURN_WAIT_TIME = 0.5f;
	public const int DELAYAILMENT_MAX = 10;
	public const int PARTY_CHARA_GENERAL = 6;

	public EBATTLE_STEP   m_BattleStep;
	public EBATTLE_STEP   m_BattleStepPrev;
	public EBATTLE_STEP[] m_BattleStepArray = new EBATTLE_STEP[ 55 ];

	public BattleReq      m_BattleRequest   = null;

	public bool           m_BattleActive       = false;
	public bool           m_BattleStepTriger   = false;		//!<	頭頭バトルステップの更新頻度を半減化
	public float          m_BattleStepDelta    = 0.0f;
	public int            m_BattleTotalTurn    = 0;			//!<	累計ターン

	public int            m_EnemyTotalNum      = 0;
	public int            m_EnemyTurnAccess    = 0;
	public float          m_EnemyTurnDelta     = 0.0f;
	public float          m_EnemyTextDelta     = 0.0f;
	public bool           m_EnemyTextDisplay   = false;
	public BattleEnemy[]  m_EnemyParam         = new BattleEnemy[8];

	public UILabel[]      m_EnemyTurnCount     = new UILabel[8];
	public Animation[]    m_EnemyObjectCharaAnim = new Animation[8];
	public Transform[]    m_EnemyObjectCharaPos = new Transform[8];
	public CtrUIShake[]   m_EnemyObjectCharaShake = new CtrUIShake[8];
	public GameObject[]   m_EnemyObjectChara   = new GameObject[8];
	public AssetAutoSetCharaMesh[] m_EnemyObjectCharaAssetBundle = new AssetAutoSetCharaMesh[8];
	public GameObject[]   m_EnemyObjectHP      = new GameObject[8];
	public InGameAilmentIcon[] m_EnemyObjectAilmentIcon = new InGameAilmentIcon[8];
	public UISlider[]     m_EnemyObjectHPSlider = new UISlider[8];
	public GameObject[]   m_EnemyObjectHPCollision = new GameObject[8];
	public GameObject[]   m_EnemyDropObject   = new GameObject[8];

	public BattleCardObject[] m_ObjectCardArray = new BattleCardObject[50];
	public BattleCard[]   m_ObjectCardParam    = new BattleCard[50];
	public Transform[]    m_BattleCollideField = new Transform[5];
	public Transform[]    m_BattleCollideHand  = new Transform[5];
	public Transform[]    m_BattleCollideHandNext  = new Transform[5];
	public BattleCardObject[][] m_BattleFieldCardArray = new BattleCardObject[5][];

	public BattleCard[][] m_BattleFieldCardParam = new BattleCard[5][];

	public int            m_BattleFieldTouch = -1;
	public BattleCardObject[] m_BattleHandCardArray = new BattleCardObject[5];
	public BattleCardObject[] m_BattleHandCardArrayNext = new BattleCardObject[5];
	public BattleCard[]   m_BattleHandCardParam= new BattleCard[5];
	public BattleCard[]   m_BattleHandCardParamNext= new BattleCard[5];
	public int[]          m_BattleHandCurrent  = new int[5];

	UIBattleSkillCountDown m_cUICountDown		= new UIBattleSkillCountDown();
	public float          m_InputCountDown     = 0.0f;
	public bool           m_InputCountDownStart= false;

	public SkillRequestParam m_SkillRequestActive  = new SkillRequestParam();
	public SkillRequestParam m_SkillRequestLeader  = new SkillRequestParam();
	public SkillRequestParam m_SkillRequestPassive = new SkillRequestParam();
	public SkillRequestParam m_SkillRequestLinkPassive = new SkillRequestParam();
	public int m_ObjectCardAccess = 0;

	int[] m_SkillCostWork = new int[5];

	public int m_SkillWorkReqInputKey   = 1;
	public int m_SkillWorkReqWorkingKey = 1;

	public BattleSkillReq[][] m_SkillWorkReq         = null;
	public BattleCard[][]     m_SkillWorkReqFieldCardParam = new BattleCard[5][];

	public int[]              m_SkillWorkReqInputNum = null;	//!< 何個入力されているのか数
	public int[]              m_SkillWorkReqUnique   = null;
	public int                m_SkillWorkReqCurrentID = -1;
	public int                m_SkillWorkReqInputedID =  -1;

	public int                m_SkillWorkReqJudgeSkillAccess = -1;
	public int                m_SkillWorkReqJudgeUniqueID    = -1;

	public BattleSkillReach[] m_SkillWorkReach = new BattleSkillReach[150];
	public int                m_SkillWorkReachCurrentID = 1;

	public int                m_SkillWorkReachAccess = 0;
	public int                m_SkillWorkReachAccessPrev = 0;

	public Vector3[]          m_avFieldOffset = new Vector3[5];

	public BattleSkillReq[]   m_AttackFixReq      = null;
	public int                m_AttackFixReqInputNum = 0;

	// スキルカウント
	public float m_SkillCountWait      = 0.0f;						//!<	反応待ち時間
	public float m_SkillCountWaitDelta = 0.0f;						//!<	積算
	public int   m_SkillCountNumNow    = 0;							//!<	探査済み数
	public int   m_SkillCountNum       = 0;							//!<	探査数
	public float m_SkillCountRateNow   = 0.0f;						//!<	探査成功力
	public float m_SkillCountRate      = 0.0f;						//!<	探査成功力キャップ
	public UISprite m_SkillCountGameObjNum0 = null;					//!<	探査ナンバー
	public UISprite m_SkillCountGameObjNum1 = null;					//!<	探査ナンバー
	public UISprite m_SkillCountRate0       = null;					//!<	探査パーセント
	public UISprite m_SkillCountRate1       = null;					//!<	探査パーセント
	public UISprite m_SkillCountRate2       = null;					//!<	探査パーセント
	public UISprite m_SkillCountRate3       = null;					//!<	探査パーセント
	public GameObject m_SkillCountGameObjSkillRate = null;			//!<	探査ナンバー

	private AnimationClipSkillHand m_SkillCountAnim = null;				//! 手アニメ
#if ENABLED_SKILLCOUNTJUDGE
	public int   m_SkillComboCount     = 0;							//!<	コンボ数
	private uint m_SkillComboCountSound= 0; 

	private ECOMBO_STATE    m_SkillComboState = ECOMBO_STATE.eNONE;	//!<	コンボチェック

	private Animation m_SkillComboAnim    = null;					//!<	アニメ
	private UISprite  m_SkillComboSprite0 = null;					//!<	数字
	private UISprite  m_SkillComboSprite1 = null;					//!<	数字
#endif // ENABLED_SKILLCOUNTJUDGE

	public MasterDataSkillPassive[]     m_acPassiveSkill     = null;
	public MasterDataSkillBoost[]       m_acBoostSkill       = null;
	public MasterDataSkillLeader[]      m_acLeaderSkill      = null;
	public MasterDataSkillLimitBreak[]  m_acLimitBreakSkill  = null;
	public MasterDataSkillActive[]      m_ActiveSkill        = null;
	public uint[]                       m_ActiveSkillID      = null;
	public int[]                        m_ActiveSkillUser    = null;
	public int[]                        m_ActiveSkillOrder   = null;
	public CharaOnce                    m_ActivityTarget     = new CharaOnce();
	public bool[]                       m_ActiveSkillElement = new bool[8];
	public bool[]                       m_ActiveSkillCost    = new bool[8];
	public bool                         m_ActiveSkillSuccess = false;
	public bool                         m_AcquireDropUnit    = false;

	// スキル実行制御
	public int  m_ProcStep = 0;
	public bool m_FirstStep = true;

	public int  m_ProcStep_player = 0;
	public bool m_FirstStep_player = true;

	public bool m_UpdatedStatusAilmentPlayer = false;

	public uint             m_BattleSeed         = 0;

	public Rand             m_EnemyDropPlusRand = new Rand();
	public Rand             m_EnemySkillHandCardRemake = new Rand();
	public Rand             m_ObjectCardRand = new Rand();

	// 死亡時のエフェクト
	public GameObject m_GameObjEffDeath = null;
	public GameObject m_GameObjEffUnitDrop = null;
	public GameObject m_GameObjEffLimitBreak = null;

	// 死亡時のアニメーション
	public Animation m_BattleEnemyAnim = null;

	public Animation m_TitleAnimInitiative = null;

	// ターゲット選択
	public GameObject m_BattleCollideFieldSelect = null;
	public UISprite m_BattleSpriteFieldSelect = null;
	public GameObject m_TargetEnemyCursor = null;
	public int m_TargetEnemyCurrent = -1;
	public int m_TargetEnemyNext = -1;
	public int m_TargetEnemyWindow = -1;
	public bool m_TargetEnemyUpdate = false;

	public bool   m_bDelayAilment = false;

	// スキルリンク
	public SkillLink m_SkillLink = new SkillLink();

	// ブースト
	public SkillBoost       m_SkillBoost    = new SkillBoost();

	//	フィールド効果
	public bool[]                        m_abBoostField  = new bool[5];

	private Vector3[]                    m_avBattleFieldParentPos = new Vector3[5];
	private UISprite[]                   m_BattleSpriteFieldBoost = new UISprite[5];

	public BattleSkillActivity[]         m_acDelayAilment = new BattleSkillActivity[DELAYAILMENT_MAX];

	//アクティブスキルのカットイン数参照
	public int m_nSkillIconCheckField = 0;

	//チュートリアル用：タップ指定
	GameObject m_TutorialObjTouch = null;

	//チュートリアル用：リリース指定
	GameObject m_TutorialObjRelease = null;

	//チュートリアル用：カウントダウン確認
	float             m_TutorialCtrlTime        = 0.0f;

	float             m_TutorialCtrlWait        = 0.0f;
	int               m_TutorialStepWork        = 0;
	bool              m_TutorialInput           = false;
	bool              m_TutorialDemoPlay        = false;
	public float      m_TutorialMetabonDemoSpeed= 1.0f;
	public bool m_TutorialElementControlHeal = false;

	public uint       m_EnemyReactChkSkillID   = 0;

	int               m_CurrentCaption = 0;
	int               m_RequestCaption = 0;
	public int		  requestCaption { set { m_RequestCaption = value; } }
	public int		  currentCaption { get { return m_CurrentCaption; } }

	bool              m_RequestCaptionAnim = false;


	bool              m_PassiveSkillCounter = false;
	bool              m_LinkPassiveCounter = false;
	int               m_AttackCount = 0;
	bool              m_SkillCounter = false;
	bool              m_bPutSuccess = false;
	bool              m_HandCardRemove = false;
	bool              m_SkillTitle = false;
	bool              m_bPlayVoice = false;

	float              m_EnemyTurnWait = 1.0f;

	int[] m_anElementCostWork = new int[8];

	int[]	m_anEnemyNextActionID = new int[8];
	public bool[] m_abEnemyActionSwitch = new bool[8];

	protected override void Awake()
	{
		base.Awake();

		BattleSkillActivity[] aSkillActivityArray = new BattleSkillActivity[2];
		int[]                 aSkillCutinIDArray  = new int[2];
		bool[]                aSkillEndArray      = new bool[2];
		m_SkillRequestLeader.m_SkillActivityArray = aSkillActivityArray;
		m_SkillRequestLeader.m_SkillCutinIDArray  = aSkillCutinIDArray;
		m_SkillRequestLeader.m_SkillEndArray      = aSkillEndArray;

		BattleSkillActivity[] aSkillActivityArrayP = new BattleSkillActivity[35];
		int[]                 aSkillCutinIDArrayP  = new int[35];
		bool[]                aSkillEndArrayP      = new bool[35];
		m_SkillRequestPassive.m_SkillActivityArray = aSkillActivityArrayP;
		m_SkillRequestPassive.m_SkillCutinIDArray  = aSkillCutinIDArrayP;
		m_SkillRequestPassive.m_SkillEndArray      = aSkillEndArrayP;

		BattleSkillActivity[] aSkillActivityArrayPL = new BattleSkillActivity[35];
		int[]                 aSkillCutinIDArrayPL  = new int[35];
		bool[]                aSkillEndArrayPL      = new bool[35];
		m_SkillRequestLinkPassive.m_SkillActivityArray = aSkillActivityArrayPL;
		m_SkillRequestLinkPassive.m_SkillCutinIDArray  = aSkillCutinIDArrayPL;
		m_SkillRequestLinkPassive.m_SkillEndArray      = aSkillEndArrayPL;

		for( int i=0; i<m_BattleHandCurrent.Length; i++ )
		{
			m_BattleHandCurrent[i] = -1;
		}
	}

	protected override void Start()
	{
		base.Start();

		try
		{
			m_avFieldOffset = new Vector3[5];

			m_avFieldOffset[ 0] = new Vector3(	-28.5f,	 28.5f, -5.0f);
			m_avFieldOffset[ 1] = new Vector3(	-28.5f,	-28.5f, -5.0f);
			m_avFieldOffset[ 2] = new Vector3(	 28.5f,	 28.5f, -5.0f);
			m_avFieldOffset[ 3] = new Vector3(	 28.5f,	-28.5f, -5.0f);			

			m_avFieldOffset[ 4] = new Vector3(	  0.0f,	  0.0f,-10.0f);

			m_cUICountDown.Initialize();

			UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceBattleFieldFull0, false);	//!<	各フィールドの演出用表示を行わせないということ
			UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceBattleFieldFull1, false);	//!<	各フィールドの演出用表示を行わせないということ
			UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceBattleFieldFull2, false);	//!<	各フィールドの演出用表示を行わせないということ
			UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceBattleFieldFull3, false);	//!<	各フィールドの演出用表示を行わせないということ
			UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceBattleFieldFull4, false);	//!<	各フィールドの演出用表示を行わせないということ

			// 進化演出
			UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_GameObjEvolve, false);

			m_avBattleFieldParentPos[ 0 ] = SceneObjReferGameMain.Instance.m_UIInstanceBattleFieldParent0.transform.localPosition;
			m_avBattleFieldParentPos[ 1 ] = SceneObjReferGameMain.Instance.m_UIInstanceBattleFieldParent1.transform.localPosition;
			m_avBattleFieldParentPos[ 2 ] = SceneObjReferGameMain.Instance.m_UIInstanceBattleFieldParent2.transform.localPosition;
			m_avBattleFieldParentPos[ 3 ] = SceneObjReferGameMain.Instance.m_UIInstanceBattleFieldParent3.transform.localPosition;
			m_avBattleFieldParentPos[ 4 ] = SceneObjReferGameMain.Instance.m_UIInstanceBattleFieldParent4.transform.localPosition;

			for( int i = 0; i < m_BattleSpriteFieldBoost.Length; i++ )
			{
				m_BattleSpriteFieldBoost[ i ] = SceneObjReferGameMain.Instance.m_UIInstanceBattleFieldBoost[ i ].GetComponent< UISprite >();
				m_BattleSpriteFieldBoost[ i ].enabled = false;
			}
		}
		catch ( System.Exception ex )
		{
			Debug.LogError( ex.GetType().FullName );
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if ( m_acDelayAilment != null )
		{
			for ( int i = 0; i < m_acDelayAilment.Length; i++ )
			{
				if ( m_acDelayAilment[ i ] != null )
				{
					if ( m_acDelayAilment[ i ].m_SkillParamTarget != null )
					{
						for ( int j = 0; j < m_acDelayAilment[ i ].m_SkillParamTarget.Length; j++ )
						{
							m_acDelayAilment[ i ].m_SkillParamTarget[ j ] = null;
						}
						m_acDelayAilment[ i ].m_SkillParamTarget = null;
					}
					m_acDelayAilment[ i ] = null;
				}
			}
			m_acDelayAilment = null;
		}
		if ( m_cUICountDown != null )
		{
			m_cUICountDown.OnDestroy();
			m_cUICountDown = null;
		}

		for ( int i = 0; i < m_EnemyDropObject.Length; i++ )
		{
			GameObject.Destroy(m_EnemyDropObject[i]);
		}

		if ( m_EnemyParam != null )
		{
			for ( int i = 0; i < m_EnemyParam.Length; i++ )
			{
				m_EnemyParam[ i ] = null;
			}
			m_EnemyParam = null;
		}

		EnemyActionTableControlManager.RemoveActCtrlAll();
	}

	/// <summary>
	/// スキルの生成
	/// </summary>
	public bool CreateSkillList()
	{
		uint[] resident_skill;
		uint   resident_skill_num = MasterDataUtil.GetMasterDataResidentSkillList( out resident_skill );
		uint   skill_num       =resident_skill_num;
		uint   skill_id        = 0;
		uint   skill_cnt_l     = 0;
		uint   skill_cnt_p     = 0;
		uint   skill_cnt_r     = 0;
		uint   skill_cnt_b     = 0;
		MasterDataSkillLeader   leaderSkill   = null;	//!<	リーダー連弾管理
		MasterDataSkillActive   activeSkill   = null;	//!<	リーダーの情報

		for ( int i = 0; i < 5; i++ )
		{
			CharaOnce chara = Singleton< InGameManager >.Instance.m_PlayerPartyChara[ i ];
			if ( chara == null )
			{
				continue;
			}

			if ( !chara.m_bHasCharaMasterDataParam )
			{
				continue;
			}

			skill_id = chara.m_CharaMasterDataParam.skill_active0;
			if ( skill_id > 0 )
			{
				skill_num++;
				// recalculate the skill_num
				InGameUtil.GetMasterDataSkillActiveChached(skill_id, out activeSkill);
				if (activeSkill != null)
				{
					if (activeSkill.skill_boost_id > 0)
					{
						skill_cnt_b++;
					}
				}
			}

			skill_id = chara.m_CharaMasterDataParam.skill_active1;
			if ( skill_id > 0 )
			{
				skill_num++;
				// recalculate the skill_num
				InGameUtil.GetMasterDataSkillActiveChached(skill_id, out activeSkill);
				if (activeSkill != null)
				{
					if (activeSkill.skill_boost_id > 0)
					{
						skill_cnt_b++;
					}
				}
			}
			if ( chara.m_CharaMasterDataParam.skill_passive > 0 )
			{
				skill_cnt_p++;
			}

			if( chara.m_CharaMasterDataParam.link_skill_passive > 0 )
			{
				skill_cnt_p++;
			}

			if ( chara.m_CharaMasterDataParam.skill_leader > 0 )
			{
				skill_cnt_l++;
				leaderSkill = MasterDataUtil.GetLeaderSkillParamFromID(chara.m_CharaMasterDataParam.skill_leader);

				if (leaderSkill != null)
				{
					if (leaderSkill.add_fix_id > 0)
					{
						skill_cnt_l++;
					}
				}
			}

			if ( chara.m_CharaMasterDataParam.skill_limitbreak > 0 )
			{
				skill_cnt_r++;
			}
		}

		m_ActiveSkill = new MasterDataSkillActive[ skill_num ];
		m_ActiveSkillID = new uint[ skill_num ];
		m_ActiveSkillUser = new int[ skill_num ];
		m_ActiveSkillOrder = new int[ skill_num ];

		int order = 0;
		for ( int i = 0; i < resident_skill_num; i++ )
		{
			m_ActiveSkillID[ order ]   = resident_skill[ i ];
			m_ActiveSkill[ order ]     = MasterDataUtil.GetActiveSkillParamFromID(m_ActiveSkillID[order]);
			m_ActiveSkillUser[ order ] = PARTY_CHARA_GENERAL;

			order = order + 1;
		}

		m_acLeaderSkill     = new MasterDataSkillLeader[  skill_cnt_l ];
		m_acPassiveSkill    = new MasterDataSkillPassive [skill_cnt_p ];
		m_acBoostSkill      = new MasterDataSkillBoost[   skill_cnt_b ];
		m_acLimitBreakSkill = new MasterDataSkillLimitBreak[ skill_cnt_r ];

		uint index_p = 0;
		uint index_l = 0;
		uint index_b = 0;
		uint index_r = 0;

		for ( int i = 0; i < 5; i++ )
		{
			CharaOnce chara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i];
			if ( chara == null )
			{
				continue;
			}

			if (!chara.m_bHasCharaMasterDataParam)
			{
				continue;
			}

			if (chara.m_CharaMasterDataParam.skill_active0 > 0)
			{
				
				m_ActiveSkillID[ order   ] = chara.m_CharaMasterDataParam.skill_active0;
				m_ActiveSkill[ order     ] = MasterDataUtil.GetActiveSkillParamFromID(m_ActiveSkillID[ order ]);

				m_ActiveSkillUser[ order ] = i;

				if (m_ActiveSkill[ order ] != null)
				{
					if (m_ActiveSkill[ order ].skill_boost_id > 0)
					{
						m_acBoostSkill[ index_b ] = MasterDataUtil.GetBoostSkillParamFromID(m_ActiveSkill[ order ].skill_boost_id);
						index_b++;
					}
				}

				order = order + 1;
			}

			if ( chara.m_CharaMasterDataParam.skill_active1 > 0 )
			{
				m_ActiveSkillID[ order   ] = chara.m_CharaMasterDataParam.skill_active1;
				m_ActiveSkill[ order     ] = MasterDataUtil.GetActiveSkillParamFromID(m_ActiveSkillID[ order ]);
				m_ActiveSkillUser[ order ] = i;
				if (m_ActiveSkill[ order ] != null)
				{
					if (m_ActiveSkill[ order ].skill_boost_id > 0)
					{
						m_acBoostSkill[ index_b ] = MasterDataUtil.GetBoostSkillParamFromID(m_ActiveSkill[ order ].skill_boost_id);
						index_b++;
					}
				}

				order = order + 1;
			}

			if ( chara.m_CharaMasterDataParam.skill_leader > 0 )
			{
				m_acLeaderSkill[ index_l ] = MasterDataUtil.GetLeaderSkillParamFromID(chara.m_CharaMasterDataParam.skill_leader);
				index_l++;
			}

			if ( chara.m_CharaMasterDataParam.skill_leader > 0 )
			{
				leaderSkill = MasterDataUtil.GetLeaderSkillParamFromID(chara.m_CharaMasterDataParam.skill_leader);
				if (leaderSkill != null)
				{
					if (leaderSkill.add_fix_id > 0)
					{
						m_acLeaderSkill[index_l] = MasterDataUtil.GetLeaderSkillParamFromID(leaderSkill.add_fix_id);
						index_l++;
					}
				}
			}
			
			if( chara.m_CharaMasterDataParam.skill_passive > 0 )
			{
				m_acPassiveSkill[ index_p ] = MasterDataUtil.GetPassiveSkillParamFromID( chara.m_CharaMasterDataParam.skill_passive );
				index_p++;
			}

			if( chara.m_CharaMasterDataParam.link_skill_passive > 0 )
			{
				m_acPassiveSkill[ index_p ] = MasterDataUtil.GetPassiveSkillParamFromID(chara.m_CharaMasterDataParam.link_skill_passive);
				index_p++;
			}

			if ( chara.m_CharaMasterDataParam.skill_limitbreak > 0 )
			{
				m_acLimitBreakSkill[ index_r ] = MasterDataUtil.GetLimitBreakSkillParamFromID( chara.m_CharaMasterDataParam.skill_limitbreak );
				index_r++;
			}

			//!< 使用コストの種類もリストに（ラスト）
			skill_id = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_CharaMasterDataParam.skill_active0;
			if (skill_id > 0)
			{
				InGameUtil.GetMasterDataSkillActiveChached(skill_id, out activeSkill);
				if (activeSkill != null)
				{
					if (activeSkill.cost1 != 0) m_ActiveSkillCost[activeSkill.cost1] = true;
					if (activeSkill.cost2 != 0) m_ActiveSkillCost[activeSkill.cost2] = true;
					if (activeSkill.cost3 != 0) m_ActiveSkillCost[activeSkill.cost3] = true;
					if (activeSkill.cost4 != 0) m_ActiveSkillCost[activeSkill.cost4] = true;
					if (activeSkill.cost5 != 0) m_ActiveSkillCost[activeSkill.cost5] = true;
				}
			}

			skill_id = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_CharaMasterDataParam.skill_active1;
			if (skill_id > 0)
			{
				InGameUtil.GetMasterDataSkillActiveChached(skill_id, out activeSkill);
				if (activeSkill != null)
				{
					if (activeSkill.cost1 != 0) m_ActiveSkillCost[activeSkill.cost1] = true;
					if (activeSkill.cost2 != 0) m_ActiveSkillCost[activeSkill.cost2] = true;
					if (activeSkill.cost3 != 0) m_ActiveSkillCost[activeSkill.cost3] = true;
					if (activeSkill.cost4 != 0) m_ActiveSkillCost[activeSkill.cost4] = true;
					if (activeSkill.cost5 != 0) m_ActiveSkillCost[activeSkill.cost5] = true;
				}
			}
		}

		m_ActiveSkillCost[7] = true;

		if ( order != skill_num )
		{
			Debug.LogError( "SkillTotal Error!" );
			return false;
		}

		// スキル実行のオーダー
		int[] set_flag = new int[skill_num];
		uint  set_max = 0;
		for ( int i = 0; i < skill_num; i++ )
		{
			set_flag[ i ] = 0;
		}
		for ( int j = 0; j < skill_num; j++ )
		{
			int maxnum = -1;
			int max = -1;

			for ( int i = 0; i < skill_num; i++ )
			{
				if ( set_flag[ i ] != 0 )
				{
					continue;
				}

				int nsc = 0;
				if ( m_ActiveSkill[ i ].cost5 != 0 )
				{
					nsc = 5;
				}
				else if ( m_ActiveSkill[ i ].cost4 != 0 )
				{
					nsc = 4;
				}
				else if ( m_ActiveSkill[ i ].cost3 != 0 )
				{
					nsc = 3;
				}
				else if ( m_ActiveSkill[ i ].cost2 != 0 )
				{
					nsc = 2;
				}
				else if ( m_ActiveSkill[ i ].cost1 != 0 )
				{
					nsc = 1;
				}
				int nmax = nsc;
				if ( max >= nmax )
				{
					continue;
				}
				max = nmax;
				maxnum = i;
			}

			m_ActiveSkillOrder[ set_max ] = maxnum;
			set_flag[ maxnum ] = 1;
			set_max++;
		}

		if ( set_max != skill_num )
		{
			Debug.LogError( "SkillTotal Error!" );
			return false;
		}

		return true;
	}

////////////////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// 手札タッチジャッジ
	/// </summary>
	public bool isTouchCard
	{
		get
		{
			if( m_BattleHandCurrent[0] != -1 )
			{
				return true;
			}
			return false;
		}
	}

////////////////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////////////////
}
