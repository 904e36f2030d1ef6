/*
 * Gathers public references for the main game scene on one Singleton-derived component: scene
 * objects, UI widgets, prefabs, materials, atlases, a font, audio clips and effect prefabs. Each
 * field starts as null, or as an empty list for the sound-effect lists, so it has to be wired in
 * the Unity Inspector or assigned by other code. The only behaviour is in the lifecycle overrides.
 * Awake runs the base Singleton setup, then registers 41 of the effect fields under fixed
 * EffectManager IDs if an EffectManager singleton already exists. OnDestroy reverses this: it
 * releases the EffectManager's effect object array, unregisters the same 41 IDs in the same order,
 * and only then runs the base teardown.
 */
using UnityEngine;

/// <summary>
/// ゲームメインシーンのオブジェクト参照.
/// </summary>
public class SceneObjReferGameMain : Singleton<SceneObjReferGameMain> {
	
	/// <summary>
	/// 下アンカー.
	/// </summary>
	public GameObject m_AnchorBottom = null;
	/// <summary>
	/// 右下アンカー.
	/// </summary>
	public GameObject m_AnchorBottomRight = null;
	/// <summary>
	/// 左下アンカー.
	/// </summary>
	public GameObject m_AnchorBottomLeft = null;
	/// <summary>
	/// プレイヤー.
	/// </summary>
	public GameObject m_GameObjPlayer = null;
	/// <summary>
	/// SceneObjPlayer,
	/// </summary>
	public GameObject[] m_GameObjPlayerArray = null;
	/// <summary>
	/// サイドの強調.
	/// </summary>
	public GameObject m_GameObjSideCellEmphasis = null;
	/// <summary>
	/// リバース.
	/// </summary>
	public GameObject m_GameObjPanelReverse = null;
	/// <summary>
	/// 踏んだら失敗.
	/// </summary>
	public GameObject m_GameObjPanelCollide = null;
	/// <summary>
	/// インゲーム用のパス用メッシュ.
	/// </summary>
	public GameObject m_GameObjInGameMeshPath = null;
	/// <summary>
	/// インゲーム用の足跡用メッシュ.
	/// </summary>
	public GameObject m_GameObjInGameMeshFoot = null;

	/// <summary>
	/// メニューボタンUI.
	/// </summary>
	public GameObject m_UIInstanceMenuButton = null;
   	/// <summary>
	/// メニューUI.
	/// </summary>
	public GameObject m_UIInstanceMenu = null;
    /// <summary>
    /// クエストインフォメーションリストUI.
    /// </summary>
    public GameObject m_UIInstanceQuestInfoList = null;
	/// <summary>
	/// クエストインフォメーションリストUIグリッド.
	/// </summary>
	public GameObject m_UIInstanceQuestInfoListGrid = null;
	/// <summary>
	/// クエストインフォメーションリストUIスクロールバー.
	/// </summary>
	public GameObject m_UIInstanceQuestInfoListScrollBar = null;
    /// <summary>
    /// クエストインフォメーション要素.
    /// </summary>
    public GameObject m_GameObjQuestInfoListElement = null;
	/// <summary>
	/// スキルウィンドウ閉じるボタン.
	/// </summary>
	public GameObject m_UIInstanceSkillWindowClose = null;
	/// <summary>
	/// スキルウィンドウマスク.
	/// </summary>
	public GameObject m_UIInstanceSkillWindowMask = null;
	/// <summary>
	/// フィールドリソース情報.
	/// </summary>
	public GameObject m_ResourceMapField = null;
	/// <summary>
	/// ドアリソース情報.
	/// </summary>
	public GameObject m_ResourceMapDoor = null;
	/// <summary>
	/// マップエフェクトリソース情報.
	/// </summary>
	public GameObject m_ResourceMapEffect = null;
	/// <summary>
	/// ステージのブログ背景キャプチャに使うテクスチャ
	/// </summary>
	public Texture m_ResourceMapTex = null;
	/// <summary>
	/// 進化.
	/// </summary>
	public GameObject m_GameObjEvolve = null;
	/// <summary>
	/// バトル要素.
	/// </summary>
	public GameObject m_GameObjBattleElement = null;
	/// <summary>
	/// バトル要素背景カバー.
	/// </summary>
	public GameObject m_GameObjBattleElementBack = null;
	/// <summary>
	/// 敵ノード.
	/// </summary>
	public GameObject m_GameObjBattleEnemyNode = null;
	/// <summary>
	/// SのHP表記.
	/// </summary>
	public GameObject m_GameObjBattleEnemyHP_S = null;
	/// <summary>
	/// MのHP表記.
	/// </summary>
	public GameObject m_GameObjBattleEnemyHP_M = null;
	/// <summary>
	/// LのHP表記.
	/// </summary>
	public GameObject m_GameObjBattleEnemyHP_L = null;
	/// <summary>
	/// BossのHP表記.
	/// </summary>
	public GameObject m_GameObjBattleEnemyHP_Boss = null;
	/// <summary>
	/// SのHP表記(色違い)
	/// </summary>
	public GameObject m_GameObjBattleEnemyHP_S_Optional = null;
	/// <summary>
	/// MのHP表記(色違い)
	/// </summary>
	public GameObject m_GameObjBattleEnemyHP_M_Optional = null;
	/// <summary>
	/// LのHP表記(色違い)
	/// </summary>
	public GameObject m_GameObjBattleEnemyHP_L_Optional = null;
	/// <summary>
	/// BossのHP表記(色違い)
	/// </summary>
	public GameObject m_GameObjBattleEnemyHP_Boss_Optional = null;
	/// <summary>
	/// 敵の固定ドロップUnit1.
	/// </summary>
	public GameObject m_GameObjBattleEnemyDropUnit0 = null;
	/// <summary>
	/// ダメージ表記.
	/// </summary>
	public GameObject m_GameObjBattleDamage = null;
	/// <summary>
	/// ステータス異常付与ボタン.
	/// </summary>
	public GameObject m_GameObjButtonAilmentSet = null;
	/// <summary>
	/// お金獲得.
	/// </summary>
	public GameObject m_GameObjAcquireMoney = null;
	/// <summary>
	/// チケット獲得
	/// </summary>
	public GameObject m_GameObjAcquireTicket = null;
	/// <summary>
	/// 回復獲得.
	/// </summary>
	public GameObject m_GameObjAcquireHeal = null;
	/// <summary>
	/// カード獲得.
	/// </summary>
	public GameObject m_GameObjAcquireUnit = null;
	/// <summary>
	/// カギ獲得.
	/// </summary>
	public GameObject m_GameObjAcquireKey = null;
	/// <summary>
	/// スキルアイコン.
	/// </summary>
	public GameObject m_GameObjSkillIcon = null;
	/// <summary>
	/// スキルカットイン.
	/// </summary>
	public GameObject m_GameObjSkillCutin = null;
	/// <summary>
	/// スキルカットインベースキャラ.
	/// </summary>
	public GameObject m_GameObjSkillCutinBaseChara = null;
	/// <summary>
	/// スキルカットインリンクキャラ.
	/// </summary>
	public GameObject m_GameObjSkillCutinLinkChara = null;

	/// <summary>
	/// 3D全体インスタンス.
	/// </summary>
	public GameObject m_InstanceGroup3DRoot = null;
	/// <summary>
	/// 3Dマップエフェクト全体インスタンス.
	/// </summary>
	public GameObject m_InstanceGroup3DRootMap = null;
	/// <summary>
	/// ゲーム側で使うメインカメラ.
	/// </summary>
	public GameObject m_InstanceGroup3DCamera = null;
	/// <summary>
	/// 敵のステータス異常アイコン表示に使うカメラ.
	/// </summary>
	public GameObject m_InstanceGroup3DCameraToTex = null;
	/// <summary>
	/// UI全体インスタンス.
	/// </summary>
	public GameObject m_InstanceGroup2DRoot = null;
	/// <summary>
	/// UI側で使うメインカメラ.
	/// </summary>
	public GameObject m_InstanceGroup2DCamera = null;
	/// <summary>
	/// 最奥のドア位置.
	/// </summary>
	public GameObject m_InstanceGroup3DDoorPos = null;
	/// <summary>
	/// ゴールコリジョン.
	/// </summary>
	public GameObject m_MapGoalCollision = null;
	/// <summary>
	/// ゴールタップリスタート.
	/// </summary>
	public GameObject m_UIInstanceGoalTapRestart = null;
    /// <summary>
    /// ゴールタップ精算.
    /// </summary>
    public GameObject m_UIInstanceGoalTapCheckOut = null;
	/// <summary>
	/// ターン数表示ルート.
	/// </summary>
	public GameObject m_UIInstanceSkillCountRoot = null;
	/// <summary>
	/// スキル手札数表示.
	/// </summary>
	public GameObject m_UIInstanceSkillCountHand = null;
	/// <summary>
	/// スキル確率表示.
	/// </summary>
	public GameObject m_UIInstanceSkillCountRate = null;
	/// <summary>
	/// スキルブースト表示.
	/// </summary>
	public GameObject m_UIInstanceSkillBoost = null;
	/// <summary>
	/// スキル手札数0ナンバー.
	/// </summary>
	public GameObject m_UIInstanceSkillCountHand0 = null;
	/// <summary>
	/// スキル手札数0ナンバーShadow.
	/// </summary>
	public GameObject m_UIInstanceSkillCountHand00 = null;
	/// <summary>
	/// スキル確率0ナンバー.
	/// </summary>
	public GameObject m_UIInstanceSkillRate0 = null;
	/// <summary>
	/// スキル確率0ナンバーShadow.
	/// </summary>
	public GameObject m_UIInstanceSkillRate00 = null;
	/// <summary>
	/// スキル確率1ナンバー.
	/// </summary>
	public GameObject m_UIInstanceSkillRate000 = null;
	/// <summary>
	/// スキル確率1ナンバーShadow.
	/// </summary>
	public GameObject m_UIInstanceSkillRate0000 = null;
	/// <summary>
	/// 戦闘カウントダウン背景1.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDownBack1 = null;
	/// <summary>
	/// 戦闘カウントダウン背景2.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDownBack2 = null;
	/// <summary>
	/// 戦闘カウントダウン背景3.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDownBack3 = null;
	/// <summary>
	/// 戦闘カウントダウンスキップ.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDownSkip = null;
	/// <summary>
	/// 戦闘カウントダウン.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDown1 = null;
	/// <summary>
	/// 戦闘カウントダウン.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDown2 = null;
	/// <summary>
	/// 戦闘カウントダウン.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDown3 = null;
	/// <summary>
	/// 戦闘カウントダウン.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDown4 = null;
	/// <summary>
	/// 戦闘カウントダウン.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDown5 = null;
	/// <summary>
	/// 戦闘カウントダウン.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDown6 = null;
	/// <summary>
	/// 戦闘カウントダウン.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDown7 = null;
	/// <summary>
	/// 戦闘カウントダウン.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDown8 = null;
	/// <summary>
	/// 戦闘カウントダウン.
	/// </summary>
	public GameObject m_UIInstanceBattleCountDown9 = null;
	/// <summary>
	/// ドロップ報酬アイコン.
	/// </summary>
	public GameObject[] m_UIInstanceDropIcon = null;
	/// <summary>
	/// スキルページユニットからの発動したスキル
	/// </summary>
	public GameObject m_UIInstanceSkillPageUnitSkill = null;
	/// <summary>
	/// スキルページユニットからの発動したリンクスキル
	/// </summary>
	public GameObject m_UIInstanceSkillPageUnitLink = null;
	/// <summary>
	/// スキルページ、アクティブ、リーダー、パッシブの要素
	/// </summary>
	public GameObject m_UIInstanceSkillEelement = null;
	/// <summary>
	/// リーダースキル
	/// </summary>
	public GameObject m_UIInstanceSkillLeader = null;
	/// <summary>
	/// リーダースキル：タイトル
	/// </summary>
	public GameObject m_UIInstanceSkillLeaderTitle = null;
	/// <summary>
	/// リーダースキル：名前
	/// </summary>
	public GameObject m_UIInstanceSkillLeaderName = null;
	/// <summary>
	/// リーダースキル：詳細
	/// </summary>
	public GameObject m_UIInstanceSkillLeaderDetail = null;
	/// <summary>
	/// スキル：アクティブ
	/// </summary>
	public GameObject m_UIInstanceSkill1 = null;
	/// <summary>
	/// スキル：アクティブ：タイトル
	/// </summary>
	public GameObject m_UIInstanceSkill1Title = null;
	/// <summary>
	/// スキル：アクティブ：名前(リンク含)
	/// </summary>
	public GameObject m_UIInstanceSkill1Name = null;
	/// <summary>
	/// スキル：アクティブ：詳細
	/// </summary>
	public GameObject m_UIInstanceSkill1NameLine = null;
	/// <summary>
	/// スキル：アクティブ：詳細
	/// </summary>
	public GameObject m_UIInstanceSkill1Detail = null;
	/// <summary>
	/// スキル：アクティブ：コスト1～5
	/// </summary>
	public GameObject m_UIInstanceSkill1Cost1 = null;
	/// <summary>
	/// ｺｽﾄ2
	/// </summary>
	public GameObject m_UIInstanceSkill1Cost2 = null;
	/// <summary>
	/// ｺｽﾄ3
	/// </summary>
	public GameObject m_UIInstanceSkill1Cost3 = null;
	/// <summary>
	/// ｺｽﾄ4
	/// </summary>
	public GameObject m_UIInstanceSkill1Cost4 = null;
	/// <summary>
	/// ｺｽﾄ5
	/// </summary>
	public GameObject m_UIInstanceSkill1Cost5 = null;
	/// <summary>
	/// スキル：確率
	/// </summary>
	public GameObject m_UIInstanceSkill2 = null;
	/// <summary>
	/// スキル：確率：タイトル
	/// </summary>
	public GameObject m_UIInstanceSkill2Title = null;
	/// <summary>
	/// スキル：確率：名前(リンク含)
	/// </summary>
	public GameObject m_UIInstanceSkill2Name = null;
	/// <summary>
	/// スキル：確率：詳細
	/// </summary>
	public GameObject m_UIInstanceSkill2NameLine = null;
	/// <summary>
	/// スキル：確率：詳細
	/// </summary>
	public GameObject m_UIInstanceSkill2Detail = null;
	/// <summary>
	/// スキル：確率：コスト1～5
	/// </summary>
	public GameObject m_UIInstanceSkill2Cost1 = null;
	/// <summary>
	/// コスト2
	/// </summary>
	public GameObject m_UIInstanceSkill2Cost2 = null;
	/// <summary>
	/// コスト3
	/// </summary>
	public GameObject m_UIInstanceSkill2Cost3 = null;
	/// <summary>
	/// コスト4
	/// </summary>
	public GameObject m_UIInstanceSkill2Cost4 = null;
	/// <summary>
	/// コスト5
	/// </summary>
	public GameObject m_UIInstanceSkill2Cost5 = null;

	/// <summary>
	/// スキルページ、リミットブレイクスキル名
	/// </summary>
	public UILabel m_UIInstanceSkillLBSName = null;
	/// <summary>
	/// スキルページ、リミットブレイクスキル詳細
	/// </summary>
	public UILabel m_UIInstanceSkillLBSDetail = null;
	/// <summary>
	/// スキルページ、リミットブレイクスキルレベル
	/// </summary>
	public UILabel m_UIInstanceSkillLBSLevel = null;
	/// <summary>
	/// スキルページ、リミットブレイクスキルコスト
	/// </summary>
	public UILabel m_UIInstanceSkillLBSCost = null;
	/// <summary>
	/// スキルページ、リミットブレイクスキル発動状態のON表示の下の黒いやつ
	/// </summary>
	public GameObject m_UIInstanceSkillLBSButtonONCollide = null;	
	/// <summary>
	/// スキルページ、リミットブレイクスキル発動有り表示
	/// </summary>
	public UILabel m_UIInstanceSkillLBSButtonONLabel = null;
	/// <summary>
	/// スキルページ、リミットブレイクスキル発動無し表示
	/// </summary>
	public UILabel m_UIInstanceSkillLBSButtonOFFLabel = null;
	
	/// <summary>
	/// リンクユニットの名前
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitName = null;
	/// <summary>
	/// リンクユニットのレベル
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitLV = null;
	/// <summary>
	/// リンクユニットのHP
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitHP = null;
	/// <summary>
	/// リンクユニットのATK
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitAtk = null;
	/// <summary>
	/// リンクユニットのCOST
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitCost = null;
	/// <summary>
	/// リンクユニットのリンクポイント
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitLinkPoint = null;
	/// <summary>
	/// リンクユニットのアイコン
	/// </summary>
	public UISprite m_UIInstanceSkillLinkUnitIcon = null;
	/// <summary>
	/// リンクユニットの種族によるボーナス数値
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitRaceBonusValue = null;
	/// <summary>
	/// リンクユニットの種族によるボーナステキスト
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitRaceBonusText = null;
	/// <summary>
	/// リンクユニットのリンクスキル名
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitLinkSkillName = null;
	/// <summary>
	/// リンクユニットのリンクスキル説明文
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitLinkSkillText = null;
	/// <summary>
	/// リンクユニットのリンクスキルの発動確率
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitLinkSkillOdds = null;
	/// <summary>
	/// リンクユニットのリンクパッシブスキル名
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitLinkPassiveName = null;
	/// <summary>
	/// リンクユニットのリンクパッシブスキル説明文
	/// </summary>
	public UILabel m_UIInstanceSkillLinkUnitLinkPassiveText = null;
	
	/// <summary>
	/// プレイヤーキャラ0.
	/// </summary>
	public GameObject[] m_UIInstancePartyChara = null;
	/// <summary>
	/// プレイヤーキャラ背景,なし.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaBackEmpty = null;
	/// <summary>
	/// プレイヤーキャラ背景,青.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaBackBlue = null;
	/// <summary>
	/// プレイヤーキャラ背景,灰.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaBackGray = null;
	/// <summary>
	/// プレイヤーキャラ背景,緑.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaBackGreen = null;
	/// <summary>
	/// プレイヤーキャラ背景,紫.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaBackPurple = null;
	/// <summary>
	/// プレイヤーキャラ背景,赤.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaBackRed = null;
	/// <summary>
	/// プレイヤーキャラ背景,黄.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaBackYellow = null;
	/// <summary>
	/// リンクキャラ.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaLink = null;
	/// <summary>
	/// PartyCharaRoot.
	/// </summary>
	public GameObject m_UIInstancePartyCharaRoot = null;
	/// <summary>
	/// PartyCharaBackRoot.
	/// </summary>
	public GameObject m_UIInstancePartyCharaBackRoot = null;
	/// <summary>
	/// プレイヤーキャラの帯.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaPost = null;
	/// <summary>
	/// プレイヤーキャラリンク用メッシュ.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaLinkMesh = null;
	/// <summary>
	/// プレイヤーキャラリンク,なし.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaLinkBackEmpty = null;
	/// <summary>
	/// プレイヤーキャラリンク,青.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaLinkBackBlue = null;
	/// <summary>
	/// プレイヤーキャラリンク,灰.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaLinkBackGray = null;
	/// <summary>
	/// プレイヤーキャラリンク,緑.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaLinkBackGreen = null;
	/// <summary>
	/// プレイヤーキャラリンク,紫.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaLinkBackPurple = null;
	/// <summary>
	/// プレイヤーキャラリンク,赤.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaLinkBackRed = null;
	/// <summary>
	/// プレイヤーキャラリンク,黄.
	/// </summary>
	public GameObject[] m_UIInstancePartyCharaLinkBackYellow = null;
	
	/// <summary>
	/// Material array kept beside the link-mesh and link-background GameObject arrays. Like every
	/// array field here it is null until the Inspector or other code gives it a length and
	/// elements, so code that indexes it depends on that wiring.
	/// </summary>
	public Material[] m_MaterialInstancePartyCharaLink = null;
	
	/// <summary>
	/// プレイヤーキャラHP.
	/// </summary>
	public GameObject m_UIInstancePartyHPGauge = null;
	/// <summary>
	/// プレイヤーキャラHP.
	/// </summary>
	public GameObject m_UIInstancePartyHPText = null;
	/// <summary>
	/// プレイヤーキャラSP.
	/// </summary>
	public GameObject[] m_UIInstancePartySP = null;
	/// <summary>
	/// UI用スキルエフェクトがプレイヤーのいる場所からちょっと上に行ったら発生
	/// </summary>	
	public Transform[] m_UIInstanceSPEffGenerate = null;
	/// <summary>
	/// プレイヤーキャラSP(黒塗り).
	/// </summary>
	public GameObject m_UIInstanceSPLabel = null;
	/// <summary>
	/// バトルシーンの背景テクスチャ.
	/// </summary>
	public GameObject m_UIInstanceBattleBGTypeTex = null;
	/// <summary>
	/// バトルシーンの背景メッシュ.
	/// </summary>
	public GameObject m_UIInstanceBattleBGTypeMesh = null;
	/// <summary>
	/// バトルフィールド
	/// </summary>
	public GameObject m_UIInstanceBattleFieldSelect = null;
	/// <summary>
	/// 属性カード0現物.
	/// </summary>
	public GameObject m_UIInstanceBattleField0 = null;
	/// <summary>
	/// 属性カード1現物.
	/// </summary>
	public GameObject m_UIInstanceBattleField1 = null;
	/// <summary>
	/// 属性カード2現物.
	/// </summary>
	public GameObject m_UIInstanceBattleField2 = null;
	/// <summary>
	/// 属性カード3現物.
	/// </summary>
	public GameObject m_UIInstanceBattleField3 = null;
	/// <summary>
	/// 属性カード4現物.
	/// </summary>
	public GameObject m_UIInstanceBattleField4 = null;
	/// <summary>
	/// 属性カードフィールド.
	/// </summary>
	public GameObject m_UIInstanceBattleFieldParent0 = null;
	/// <summary>
	/// 属性カードフィールド.
	/// </summary>
	public GameObject m_UIInstanceBattleFieldParent1 = null;
	/// <summary>
	/// 属性カードフィールド.
	/// </summary>
	public GameObject m_UIInstanceBattleFieldParent2 = null;
	/// <summary>
	/// 属性カードフィールド.
	/// </summary>
	public GameObject m_UIInstanceBattleFieldParent3 = null;
	/// <summary>
	/// 属性カードフィールド.
	/// </summary>
	public GameObject m_UIInstanceBattleFieldParent4 = null;
	/// <summary>
	/// 属性カード0現物.
	/// </summary>
	public GameObject m_UIInstanceBattleFieldFull0 = null;
	/// <summary>
	/// 属性カード1現物.
	/// </summary>
	public GameObject m_UIInstanceBattleFieldFull1 = null;
	/// <summary>
	/// 属性カード2現物.
	/// </summary>
	public GameObject m_UIInstanceBattleFieldFull2 = null;
	/// <summary>
	/// 属性カード3現物.
	/// </summary>
	public GameObject m_UIInstanceBattleFieldFull3 = null;
	/// <summary>
	/// 属性カード4現物.
	/// </summary>
	public GameObject m_UIInstanceBattleFieldFull4 = null;

	/// <summary>
	/// カード属性ブーストエフェクト.
	/// </summary>
	public GameObject[] m_UIInstanceBattleFieldBoost = null;
	/// <summary>
	/// カード属性0現物.
	/// </summary>
	public GameObject m_UIInstanceBattleHand0 = null;
	/// <summary>
	/// カード属性1現物.
	/// </summary>
	public GameObject m_UIInstanceBattleHand1 = null;
	/// <summary>
	/// カード属性2現物.
	/// </summary>
	public GameObject m_UIInstanceBattleHand2 = null;
	/// <summary>
	/// カード属性3現物.
	/// </summary>
	public GameObject m_UIInstanceBattleHand3 = null;
	/// <summary>
	/// カード属性4現物.
	/// </summary>
	public GameObject m_UIInstanceBattleHand4 = null;
	/// <summary>
	/// カード属性0現物.
	/// </summary>
	public GameObject m_UIInstanceBattleNextHand0 = null;
	/// <summary>
	/// カード属性1現物.
	/// </summary>
	public GameObject m_UIInstanceBattleNextHand1 = null;
	/// <summary>
	/// カード属性2現物.
	/// </summary>
	public GameObject m_UIInstanceBattleNextHand2 = null;
	/// <summary>
	/// カード属性3現物.
	/// </summary>
	public GameObject m_UIInstanceBattleNextHand3 = null;
	/// <summary>
	/// カード属性4現物.
	/// </summary>
	public GameObject m_UIInstanceBattleNextHand4 = null;
	/// <summary>
	/// モンスターの時に使うテキストボックス.
	/// </summary>
	public GameObject m_UIInstanceEnemyTextBox = null;
	/// <summary>
	/// 敵テキストボックスのラベル（テキスト変更を行うため）
	/// </summary>
	public UILabel m_UIInstanceEnemyTextBoxLabel = null;
	/// <summary>
	/// カード属性0キャラクター.
	/// </summary>
	public GameObject m_UIInstanceChara0 = null;
	/// <summary>
	/// カード属性1キャラクター.
	/// </summary>
	public GameObject m_UIInstanceChara1 = null;
	/// <summary>
	/// カード属性2キャラクター.
	/// </summary>
	public GameObject m_UIInstanceChara2 = null;
	/// <summary>
	/// カード属性3キャラクター.
	/// </summary>
	public GameObject m_UIInstanceChara3 = null;
	/// <summary>
	/// カード属性4キャラクター.
	/// </summary>
	public GameObject m_UIInstanceChara4 = null;
	/// <summary>
	/// キャラクターUIのルート.
	/// </summary>
	public GameObject[] m_UIInstanceCharaUI = null;
	/// <summary>
	/// プレイヤーパーティの詳細ウィンドウ.
	/// </summary>
	public GameObject m_UIInstancePartyDetailWindow = null;
	/// <summary>
	/// プレイヤーパーティの詳細ウィンドウ、コリジョン.
	/// </summary>
	public GameObject m_UIInstancePartyDetailCollision = null;
	/// <summary>
	/// UIウインドウ：警告マーク.
	/// </summary>
	public GameObject m_UIInstanceCaution0 = null;
	/// <summary>
	/// UIウインドウ：警告マーク.
	/// </summary>
	public GameObject m_UIInstanceCaution1 = null;
	/// <summary>
	/// UIウインドウ：警告マーク背景.
	/// </summary>
	public GameObject m_UIInstanceCaution2 = null;
	/// <summary>
	/// UIウインドウ：警告マーク背景.
	/// </summary>
	public GameObject m_UIInstanceCaution3 = null;
	/// <summary>
	/// お金.
	/// </summary>
	public GameObject m_UIInstanceMoney = null;
	/// <summary>
	/// チケット.
	/// </summary>
	public GameObject m_UIInstanceUnit = null;
	/// <summary>
	/// fileメニューの説明のくだり.
	/// </summary>
	public UILabel m_UIInstanceTextMenu = null;
	/// <summary>
	/// フロア表示.
	/// </summary>
	public UILabel m_UIInstanceTextFloor = null;

	/// <summary>
	/// デバックUI:プレイヤーターン.
	/// </summary>
	public UISprite m_cDbgUISpritePlayerPhase = null;

	/// <summary>
	/// One reference per skill kind named in the field: active, leader, passive, limit break,
	/// boost, link and link passive. This class only stores them and never enables, disables or
	/// reads them itself.
	/// </summary>
	public GameObject m_UIInstanceActiveSkill = null;
	public GameObject m_UIInstanceLeaderSkill = null;
	public GameObject m_UIInstancePassiveSkill = null;
	public GameObject m_UIInstanceLimitBreakSkill = null;
	/// <summary>
	/// Typed as Animation rather than GameObject, so it holds the Animation component itself. It is
	/// a separate Inspector slot from m_UIInstanceLimitBreakSkill, and nothing here checks that the
	/// two belong to the same object.
	/// </summary>
	public Animation m_UIInstanceLimitBreakSkillAnim = null;
	public GameObject m_UIInstanceBoostSkill = null;
	public GameObject m_UIInstanceLinkSkill = null;
	public GameObject m_UIInstanceLinkPassive = null;

	/// <summary>
	/// First-attack, back-attack, player-phase, enemy-phase and offscreen objects stored side by
	/// side. No code in this class touches them after assignment.
	/// </summary>
	public GameObject m_UIInstanceFirstAttack = null;
	public GameObject m_UIInstanceBackAttack = null;
	public GameObject m_UIInstancePlayerPhase	= null;
	public GameObject m_UIInstanceEnemyPhase	= null;
	public GameObject m_UIInstanceOffscreen	= null;

	/// <summary>
	/// Combo references: a root, the combo object, two number objects named Num0 and Num1, and an
	/// animation object. All are typed GameObject, unlike the Animation-typed fields further down,
	/// so code wanting the Animation component has to fetch it from the object.
	/// </summary>
	public GameObject m_UIInstanceComboRoot = null;
	public GameObject m_UIInstanceCombo = null;
	public GameObject m_UIInstanceComboNum0 = null;
	public GameObject m_UIInstanceComboNum1 = null;
	public GameObject m_UIInstanceComboNumAnim = null;
	
	/// <summary>
	/// The four combo-finish objects are numbered from 01, while most numbered fields in this class
	/// start at 0. A zero-based index i therefore corresponds to the field ending in i + 1; for
	/// example, index 0 maps to m_UIInstanceComboFinish01.
	/// </summary>
	public GameObject m_UIInstanceComboFinish01 = null;
	public GameObject m_UIInstanceComboFinish02 = null;
	public GameObject m_UIInstanceComboFinish03 = null;
	public GameObject m_UIInstanceComboFinish04 = null;
	public GameObject m_UIInstanceComboFinishAnim = null;

	public GameObject m_UIInstanceDoorNext = null;
	public GameObject m_UIInstanceDoorBoss = null;
	/// <summary>
	/// Quest start, quest clear, boss appearance, game over and stand-ready each come as a
	/// GameObject followed by an Animation field. Each pair is two independent slots, so the
	/// Animation is on the paired object only if the scene wiring puts it there.
	/// </summary>
	public GameObject m_UIInstanceQuestStart = null;
	public Animation m_UIInstanceQuestStartAnim = null;
	public GameObject m_UIInstanceQuestClear = null;
	public Animation m_UIInstanceQuestClearAnim = null;
	public GameObject m_UIInstanceBossAppear = null;
	public Animation m_UIInstanceBossAppearAnim = null;
	public GameObject m_UIInstanceGameOver = null;
	public Animation m_UIInstanceGameOverAnim = null;
	public GameObject m_UIInstanceStandReady = null;
	public Animation m_UIInstanceStandReadyAnim = null;
	public GameObject m_UIInstanceBackScreen = null;
	public GameObject m_UIInstanceMetabonHand = null;

	/// <summary>
	/// Target window references: the window, a position object, a collision object, two buttons and
	/// a character icon. The six UILabel fields below them give direct access to the label
	/// components without a component lookup.
	/// </summary>
	public GameObject m_UIInstanceTargetWindow = null;
	public GameObject m_UIInstanceTargetWindowPosition = null;
	public GameObject m_UIInstanceTargetWindowCollision = null;
	public GameObject m_UIInstanceTargetWindowBtnTarget	= null;
	public GameObject m_UIInstanceTargetWindowBtnBack = null;
	public GameObject m_UIInstanceTargetWindowCharaIcon = null;
	/// <summary>
	/// A different member from m_UIInstanceTargetWindowBtnTarget three lines up. The names differ
	/// in the letters of Widnow and Window, and this one is a UILabel rather than a GameObject.
	/// Code must use this exact name to reach the label and not the button object.
	/// </summary>
	public UILabel m_UIInstanceTargetWidnowBtnTarget = null;
	public UILabel m_UIInstanceTargetWindowLabelName = null;
	public UILabel m_UIInstanceTargetWindowLabelRace = null;
	public UILabel m_UIInstanceTargetWindowLabelType = null;
	/// <summary>
	/// The row fields are named Name, Race, Type, Week and Rare, and code refers to them by exactly
	/// these names.
	/// </summary>
	public UILabel m_UIInstanceTargetWindowLabelWeek = null;
	public UILabel m_UIInstanceTargetWindowLabelRare = null;

	/// <summary>
	/// Group roots for the UI sections named in each field: combo, countdown and its back, cut-in,
	/// skill icon, enemy, field, party, wide use, skill window and progress. They are only stored
	/// here.
	/// </summary>
	public GameObject m_UIInstanceElementGuide = null;
	public GameObject m_UIInstanceGroupBattleCombo = null;
	public GameObject m_UIInstanceGroupBattleCountDown = null;
	public GameObject m_UIInstanceGroupBattleCountDownBack = null;
	public GameObject m_UIInstanceGroupBattleCutin = null;
	public GameObject m_UIInstanceGroupBattleSkillIcon = null;
	public GameObject m_UIInstanceGroupBattleEnemy = null;
	public GameObject m_UIInstanceGroupBattleField = null;
	public GameObject m_UIInstanceGroupInGameParty = null;
	public GameObject m_UIInstanceGroupInGameWideUse = null;
	public GameObject m_UIInstanceGroupSkillWindow = null;
	public GameObject m_UIInstanceGroupProgress = null;
	/// <summary>
	/// GameObject array whose length is whatever the Inspector assigns. It is null if never
	/// assigned.
	/// </summary>
	public GameObject[] m_UIInstanceEffectCharaPos = null;

	/// <summary>
	/// プレイヤー：ステータス異常
	/// </summary>
	public GameObject[] m_UIInstancePlayerStatusAilment = null;
	/// <summary>
	/// プレイヤー：ステータス異常：吹き出し
	/// </summary>
	public GameObject[] m_UIInstancePlayerStatusAilmentBalloon = null;
	/// <summary>
	/// プレイヤー：ステータス異常：残ターン表示
	/// </summary>
	public UILabel[] m_UIInstancePlayerStatusAilmentBalloonText = null;

	/// <summary>
	/// プレイヤー：ステータス異常：アイコン
	/// </summary>
	public InGameAilmentIconPlayer m_AilmentIconPlayer = null;

	/// <summary>
	/// Enemy mesh prefab, plus the event window held as an InGameEventWindow component reference so
	/// callers reach its members directly.
	/// </summary>
	public GameObject m_PrefabEnemyMesh = null;
	public InGameEventWindow m_EventWindow = null;

	public Material m_MaterialFloor	= null;
	/// <summary>
	/// Six enemy shadow materials named Fire, Water, Wind, Dark, Light and Naught. The same six
	/// element names recur through the effect fields below, in varying orders.
	/// </summary>
	public Material m_MaterialEnemyShadowFire = null;
	public Material m_MaterialEnemyShadowWater = null;
	public Material m_MaterialEnemyShadowWind = null;
	public Material m_MaterialEnemyShadowDark = null;
	public Material m_MaterialEnemyShadowLight = null;
	public Material m_MaterialEnemyShadowNaught = null;
	/// <summary>
	/// Five party character materials held as separate fields numbered 0 to 4. The frame materials
	/// just below are held as an array instead, so the two are accessed differently.
	/// </summary>
	public Material m_MaterialInstancePartyChara0 = null;
	public Material m_MaterialInstancePartyChara1 = null;
	public Material m_MaterialInstancePartyChara2 = null;
	public Material m_MaterialInstancePartyChara3 = null;
	public Material m_MaterialInstancePartyChara4 = null;
	public Material[] m_MaterialInstanceFrame = null;
	/// <summary>
	/// Panel materials named Panel, PanelBlank, PanelKey, PanelTakarabako and PanelEnemy, each a
	/// single Material.
	/// </summary>
	public Material m_MaterialInstancePanel = null;
	public Material m_MaterialInstancePanelBlank = null;
	public Material m_MaterialInstancePanelKey = null;
	public Material m_MaterialInstancePanelTakarabako = null;
	public Material m_MaterialInstancePanelEnemy = null;

	/// <summary>
	/// The panel and character-icon atlases are arrays, while the element, in-game UI and in-game
	/// effect atlases are single references.
	/// </summary>
	public UIAtlas[] m_AtlasObjPanel = null;
	public UIAtlas m_AtlasObjElement	= null;
	public UIAtlas[] m_AtlasObjCharaIconArray = null;
	public UIAtlas m_AtlasObjInGameUI	= null;
	public UIAtlas m_AtlasObjInGameEffect = null;

	/// <summary>
	/// 3D effect prefabs. Awake does not register any of the 3D effect fields with the
	/// EffectManager, so these reach it, if at all, through other code.
	/// </summary>
	public GameObject m_3DEffectObjPanelBomb = null;
	public GameObject m_3DEffectObjPanelGetKey = null;
	/// <summary>
	/// Item-acquire effects numbered LV1 to LV7, one-based like the combo-finish fields. There are
	/// seven of them, and there is no LV0 or LV8 field.
	/// </summary>
	public GameObject m_3DEffectObjPanelGetItemLV1 = null;
	public GameObject m_3DEffectObjPanelGetItemLV2 = null;
	public GameObject m_3DEffectObjPanelGetItemLV3 = null;
	public GameObject m_3DEffectObjPanelGetItemLV4 = null;
	public GameObject m_3DEffectObjPanelGetItemLV5 = null;
	public GameObject m_3DEffectObjPanelGetItemLV6 = null;
	public GameObject m_3DEffectObjPanelGetItemLV7 = null;

	public GameObject m_3DEffectObjPanelCardRare = null;
	public GameObject m_3DEffectObjAreaUnderGround = null;
	public GameObject m_3DEffectObjCautionLevelUP = null;
	public GameObject m_3DEffectObjTrap = null;
	public GameObject m_3DEffectObjSPHeal = null;
	public GameObject m_3DEffectObjPitFall = null;
	public GameObject m_3DEffectObjEnemy = null;
	public GameObject m_3DEffectObjDoorOpen = null;
	public GameObject m_3DEffectObjDoorLight = null;
	public GameObject m_3DEffectObjTrapCancel = null;
	public GameObject m_3DEffectObjTrapLuck = null;
	public GameObject m_3DEffectObjTrapBad = null;

	/// <summary>
	/// Awake registers the first three 2D effects in this group: use-SP as eID_MAP_USE_SP,
	/// use-SP-empty as eID_MAP_USE_SP_EMPTY, and cost-plus as eID_BATTLE_COSTPLUS.
	/// m_2DEffectObjUnitDrop is not registered by this class.
	/// </summary>
	public GameObject m_2DEffectObjInGameUseSP = null;
	public GameObject m_2DEffectObjInGameUseSPEmpty = null;
	public GameObject m_2DEffectObjBattleCostPlus = null;
	public GameObject m_2DEffectObjUnitDrop = null;
	
	/// <summary>
	/// Player-damage effects are held as an array, and so are the skill power-up and skill standby
	/// effects two and three lines below.
	/// </summary>
	public GameObject[] m_2DEffectObjPlayerDamage = null;
	/// <summary>
	/// Registered in Awake under eID_BATTLE_SKILL_OK, an ID whose name does not follow the field
	/// name. A search for the field name alone will not find that ID.
	/// </summary>
	public GameObject m_2DEffectObjSkill = null;
	/// <summary>
	/// Registered in Awake under eID_BATTLE_TURNCHANGE, with 8 as the third argument instead of the
	/// 2 used by every other registration.
	/// </summary>
	public GameObject m_2DEffectObjTurnChange = null;
	public GameObject m_2DEffectObjGameClear = null;
	public GameObject[] m_2DEffectObjSkillPowUP = null;
	public GameObject[] m_2DEffectObjSkillStanby = null;
	/// <summary>
	/// The two enemy evolve effects are not among the fields Awake registers.
	/// </summary>
	public GameObject m_2DEffectObjEnemyEvol = null;
	public GameObject m_2DEffectObjEnemyEvol2 = null;

	public GameObject[] m_EffectPlayerElement	= null;
	public GameObject m_EffectEnemyDeath		= null;
	public GameObject m_EffectEnemyDeath_BOSS	= null;
	/// <summary>
	/// The element skill effects start here. Each of six element names (Naught, Fire, Water, Wind,
	/// Light, Dark) has ten fields: MA_00–01, MM_00–01, SA_00–02 and SM_00–02, 60 in all. Awake
	/// registers only the 36 SA and SM fields. The MA and MM fields are stored here only.
	/// </summary>
	public GameObject m_EffectNaught_MA_00		= null;
	public GameObject m_EffectNaught_MA_01	= null;
	public GameObject m_EffectNaught_MM_00	= null;
	public GameObject m_EffectNaught_MM_01	= null;
	/// <summary>
	/// The three Naught SA fields and the three Naught SM fields below them pair with the IDs
	/// eID_BATTLE_SKILL_NAUGHT_SA_00 through eID_BATTLE_SKILL_NAUGHT_SM_02 in Awake.
	/// </summary>
	public GameObject m_EffectNaught_SA_00	= null;
	public GameObject m_EffectNaught_SA_01	= null;
	public GameObject m_EffectNaught_SA_02	= null;
	public GameObject m_EffectNaught_SM_00	= null;
	public GameObject m_EffectNaught_SM_01	= null;
	public GameObject m_EffectNaught_SM_02	= null;
	/// <summary>
	/// Fire block with the same ten-field layout. SA_00 to SM_02 are registered under the FIRE IDs.
	/// </summary>
	public GameObject m_EffectFire_MA_00		= null;
	public GameObject m_EffectFire_MA_01		= null;
	public GameObject m_EffectFire_MM_00		= null;
	public GameObject m_EffectFire_MM_01		= null;
	public GameObject m_EffectFire_SA_00		= null;
	public GameObject m_EffectFire_SA_01		= null;
	public GameObject m_EffectFire_SA_02		= null;
	public GameObject m_EffectFire_SM_00		= null;
	public GameObject m_EffectFire_SM_01		= null;
	public GameObject m_EffectFire_SM_02		= null;
	/// <summary>
	/// Water block with the same layout. SA and SM are registered under the WATER IDs.
	/// </summary>
	public GameObject m_EffectWater_MA_00	= null;
	public GameObject m_EffectWater_MA_01	= null;
	public GameObject m_EffectWater_MM_00	= null;
	public GameObject m_EffectWater_MM_01	= null;
	public GameObject m_EffectWater_SA_00	= null;
	public GameObject m_EffectWater_SA_01	= null;
	public GameObject m_EffectWater_SA_02	= null;
	public GameObject m_EffectWater_SM_00	= null;
	public GameObject m_EffectWater_SM_01	= null;
	public GameObject m_EffectWater_SM_02	= null;
	/// <summary>
	/// Wind block with the same layout. SA and SM are registered under the WIND IDs.
	/// </summary>
	public GameObject m_EffectWind_MA_00		= null;
	public GameObject m_EffectWind_MA_01		= null;
	public GameObject m_EffectWind_MM_00		= null;
	public GameObject m_EffectWind_MM_01		= null;
	public GameObject m_EffectWind_SA_00		= null;
	public GameObject m_EffectWind_SA_01		= null;
	public GameObject m_EffectWind_SA_02		= null;
	public GameObject m_EffectWind_SM_00		= null;
	public GameObject m_EffectWind_SM_01		= null;
	public GameObject m_EffectWind_SM_02		= null;
	/// <summary>
	/// Light block with the same layout. SA and SM are registered under the LIGHT IDs.
	/// </summary>
	public GameObject m_EffectLight_MA_00	= null;
	public GameObject m_EffectLight_MA_01	= null;
	public GameObject m_EffectLight_MM_00	= null;
	public GameObject m_EffectLight_MM_01	= null;
	public GameObject m_EffectLight_SA_00	= null;
	public GameObject m_EffectLight_SA_01	= null;
	public GameObject m_EffectLight_SA_02	= null;
	public GameObject m_EffectLight_SM_00	= null;
	public GameObject m_EffectLight_SM_01	= null;
	public GameObject m_EffectLight_SM_02	= null;
	/// <summary>
	/// Dark block, the last. The field order Naught, Fire, Water, Wind, Light, Dark matches the
	/// order of the registration calls in Awake and the unregistration calls in OnDestroy.
	/// </summary>
	public GameObject m_EffectDark_MA_00		= null;
	public GameObject m_EffectDark_MA_01		= null;
	public GameObject m_EffectDark_MM_00		= null;
	public GameObject m_EffectDark_MM_01		= null;
	public GameObject m_EffectDark_SA_00		= null;
	public GameObject m_EffectDark_SA_01		= null;
	public GameObject m_EffectDark_SA_02		= null;
	public GameObject m_EffectDark_SM_00		= null;
	public GameObject m_EffectDark_SM_01		= null;
	public GameObject m_EffectDark_SM_02		= null;

	/// <summary>
	/// HM effects in an M group and an S group, each with one field per element name, twelve in
	/// all. None is registered with the EffectManager here.
	/// </summary>
	public GameObject m_Effect_HM_M_Fire		= null;
	public GameObject m_Effect_HM_M_Water	= null;
	public GameObject m_Effect_HM_M_Wind		= null;
	public GameObject m_Effect_HM_M_Light	= null;
	public GameObject m_Effect_HM_M_Dark		= null;
	public GameObject m_Effect_HM_M_Naught	= null;
	public GameObject m_Effect_HM_S_Fire		= null;
	public GameObject m_Effect_HM_S_Water	= null;
	public GameObject m_Effect_HM_S_Wind		= null;
	public GameObject m_Effect_HM_S_Light	= null;
	public GameObject m_Effect_HM_S_Dark		= null;
	public GameObject m_Effect_HM_S_Naught	= null;
	/// <summary>
	/// Four numbered heal effects from 00 to 03, plus a separate SP heal effect.
	/// </summary>
	public GameObject m_EffectHeal_00		= null;
	public GameObject m_EffectHeal_01		= null;
	public GameObject m_EffectHeal_02		= null;
	public GameObject m_EffectHeal_03		= null;
	public GameObject m_EffectHeal_SP		= null;

	/// <summary>
	/// Blood, poison, buff and debuff effects, each a single prefab reference.
	/// </summary>
	public GameObject m_EffectBlood			= null;
	public GameObject m_EffectPoison			= null;
	public GameObject m_EffectBuff			= null;
	public GameObject m_EffectDebuff			= null;

	public GameObject m_EffectEnemySkillBuff = null;
	public GameObject m_EffectEnemySkillDebuff = null;

	/// <summary>
	/// Enemy skill effects per element, listed in the order Fire, Wind, Water, Light, Dark, Naught.
	/// This differs from the Naught-first order of the player effect blocks above, so lines copied
	/// between groups need their element names checked.
	/// </summary>
	public GameObject m_EffectEnemySkillFire00 = null;
	public GameObject m_EffectEnemySkillWind00 = null;
	public GameObject m_EffectEnemySkillWater00 = null;
	public GameObject m_EffectEnemySkillLight00 = null;
	public GameObject m_EffectEnemySkillDark00 = null;
	public GameObject m_EffectEnemySkillNaught00 = null;
	/// <summary>
	/// Enemy heal effects in S and M sizes only. There is no L field.
	/// </summary>
	public GameObject m_EffectEnemySkillHeal_S = null;
	public GameObject m_EffectEnemySkillHeal_M = null;

	/// <summary>
	/// Hand card transform and destroy effects, stored only.
	/// </summary>
	public GameObject m_EffectHandCardTransform = null;
	public GameObject m_EffectHandCardDestroy = null;
	
	/// <summary>
	/// Player skill buff and debuff, kept separate from the enemy skill buff and debuff fields
	/// above.
	/// </summary>
	public GameObject m_EffectPlayerSkillBuff = null;
	public GameObject m_EffectPlayerSkillDebuff = null;
	
	public GameObject m_EffectStageTest		= null;

	/// <summary>
	/// Field name used as it stands. It is a plain GameObject reference with no handling in this
	/// class.
	/// </summary>
	public GameObject m_CheetButton		= null;

	/// <summary>
	/// BGM Normal Intro
	/// </summary>
	[HideInInspector]
	public AudioClip m_BGMNormalIntro = null;
	/// <summary>
	/// Hidden from the Inspector like every audio field below, so no clip is dragged in by hand. It
	/// starts null, and code reading it before some other code assigns a clip gets null.
	/// </summary>
	[HideInInspector]
	public AudioClip m_BGMNormalBody = null;
 	/// <summary>
 	/// The boss intro clip is paired with the boss body clip below, in the same way as the normal
 	/// intro and body fields. Both start null.
 	/// </summary>
 	[HideInInspector]
	public AudioClip m_BGMBossIntro = null;
	/// <summary>
	/// The last plain AudioClip field. The sound-effect fields that follow are BetterList instances
	/// created at construction, so they are empty rather than null.
	/// </summary>
	[HideInInspector]
	public AudioClip m_BGMBossBody = null;

	/// <summary>
	/// SE Ready To
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEReadyTo = new BetterList<AudioClip>();

	/// <summary>
	/// SE Move On
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEMoveOn = new BetterList<AudioClip>();

	/// <summary>
	/// SE BossAppers
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEBossAppers = new BetterList<AudioClip>();
	
	/// <summary>
	/// SE QuestClear
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEQuestClear = new BetterList<AudioClip>();
	
	/// <summary>
	/// SE GameOver
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEGameOver = new BetterList<AudioClip>();

	/// <summary>
	/// SE GoToTheOpenedGate
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEGoToTheOpenedGate = new BetterList<AudioClip>();

	/// <summary>
	/// SE SPLimitOver
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SESPLimitOver = new BetterList<AudioClip>();

	/// <summary>
	/// SE BackAttack
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEBackAttack = new BetterList<AudioClip>();
	
	/// <summary>
	/// SE FirstAttack
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEFirstAttack = new BetterList<AudioClip>();

	/// <summary>
	/// SE HandSet
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEHandSet = new BetterList<AudioClip>();

	/// <summary>
	/// SE Count09
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SECount09 = new BetterList<AudioClip>();

	/// <summary>
	/// SE Count08
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SECount08 = new BetterList<AudioClip>();

	/// <summary>
	/// SE Count07
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SECount07 = new BetterList<AudioClip>();

	/// <summary>
	/// SE Count06
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SECount06 = new BetterList<AudioClip>();

	/// <summary>
	/// SE Count05
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SECount05 = new BetterList<AudioClip>();

	/// <summary>
	/// SE Count04
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SECount04 = new BetterList<AudioClip>();

	/// <summary>
	/// SE Count03
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SECount03 = new BetterList<AudioClip>();

	/// <summary>
	/// SE Count02
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SECount02 = new BetterList<AudioClip>();

	/// <summary>
	/// SE Count01
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SECount01 = new BetterList<AudioClip>();
	
	/// <summary>
	/// SE StandReady
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEStandReady = new BetterList<AudioClip>();

	/// <summary>
	/// SE Nice
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SENice = new BetterList<AudioClip>();

	/// <summary>
	/// SE Good
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEGood = new BetterList<AudioClip>();

	/// <summary>
	/// SE Beauty
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEBeauty = new BetterList<AudioClip>();

	/// <summary>
	/// SE Excellent
	/// </summary>
	[HideInInspector]
	public BetterList<AudioClip> m_SEExcellent = new BetterList<AudioClip>();

	/// <summary>
	/// The only font field in this class, a single UIFont reference left null by default.
	/// </summary>
	public UIFont m_FontImpact = null;

	/// <summary>
	/// 始まったとき用
	/// </summary>
	protected override void Awake() {
		// Runs the base Singleton Awake before anything else. Whatever the base sets up for this
		// instance is therefore in place before any effect is registered.
		base.Awake();
		// Registration happens only if an EffectManager singleton already exists. If the
		// EffectManager awakes after this component, none of the 41 effects is registered and
		// nothing in this class retries, so the relative script execution order matters.
		if ( Singleton<EffectManager>.HasInstance ) {
			// Fetched once into a local and reused for all 41 registration calls.
			EffectManager instanceEffectManager = Singleton<EffectManager>.Instance;
			// Each call pairs a fixed EEFFECT_ID with one prefab field and the number 2. The field
			// is read at this moment, so a field left unwired in the Inspector is passed as null,
			// and later changes to the field do not reach the EffectManager.
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_MAP_USE_SP, m_2DEffectObjInGameUseSP, 2 );
			// The empty-SP effect gets its own ID, separate from the use-SP entry above. The two
			// are registered and unregistered independently.
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_MAP_USE_SP_EMPTY, m_2DEffectObjInGameUseSPEmpty, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_COSTPLUS, m_2DEffectObjBattleCostPlus, 2 );
			// The field m_2DEffectObjSkill goes in under eID_BATTLE_SKILL_OK. The ID name comes
			// from the enum, not from the field.
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_OK, m_2DEffectObjSkill, 2 );
			// The only registration that passes 8 as the third argument instead of 2. That value
			// has to move with the line if the call is rearranged.
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_TURNCHANGE, m_2DEffectObjTurnChange, 8 );
			// Start of the 36 element calls. Each element gets six calls in the order SA_00,
			// SA_01, SA_02, SM_00, SM_01, SM_02, and the elements run Naught, Fire, Water, Wind,
			// Light, Dark. Every ID's suffix matches its field's suffix.
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_NAUGHT_SA_00, m_EffectNaught_SA_00, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_NAUGHT_SA_01, m_EffectNaught_SA_01, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_NAUGHT_SA_02, m_EffectNaught_SA_02, 2 );
			// The SM trio follows the SA trio for Naught, and the same SA-then-SM order repeats
			// for every element below.
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_NAUGHT_SM_00, m_EffectNaught_SM_00, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_NAUGHT_SM_01, m_EffectNaught_SM_01, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_NAUGHT_SM_02, m_EffectNaught_SM_02, 2 );
			// Fire block. m_EffectFire_SA_00 pairs with eID_BATTLE_SKILL_FIRE_SA_00, and so on
			// through SM_02.
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_FIRE_SA_00, m_EffectFire_SA_00, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_FIRE_SA_01, m_EffectFire_SA_01, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_FIRE_SA_02, m_EffectFire_SA_02, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_FIRE_SM_00, m_EffectFire_SM_00, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_FIRE_SM_01, m_EffectFire_SM_01, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_FIRE_SM_02, m_EffectFire_SM_02, 2 );
			// Water block, following the same six-call pattern.
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WATER_SA_00, m_EffectWater_SA_00, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WATER_SA_01, m_EffectWater_SA_01, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WATER_SA_02, m_EffectWater_SA_02, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WATER_SM_00, m_EffectWater_SM_00, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WATER_SM_01, m_EffectWater_SM_01, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WATER_SM_02, m_EffectWater_SM_02, 2 );
			// Wind block, following the same six-call pattern.
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WIND_SA_00, m_EffectWind_SA_00, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WIND_SA_01, m_EffectWind_SA_01, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WIND_SA_02, m_EffectWind_SA_02, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WIND_SM_00, m_EffectWind_SM_00, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WIND_SM_01, m_EffectWind_SM_01, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WIND_SM_02, m_EffectWind_SM_02, 2 );
			// Light block, following the same six-call pattern.
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_LIGHT_SA_00, m_EffectLight_SA_00, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_LIGHT_SA_01, m_EffectLight_SA_01, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_LIGHT_SA_02, m_EffectLight_SA_02, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_LIGHT_SM_00, m_EffectLight_SM_00, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_LIGHT_SM_01, m_EffectLight_SM_01, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_LIGHT_SM_02, m_EffectLight_SM_02, 2 );
			// Dark block. After its sixth call the total is 5 general plus 6 × 6 element
			// registrations, which is 41.
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_DARK_SA_00, m_EffectDark_SA_00, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_DARK_SA_01, m_EffectDark_SA_01, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_DARK_SA_02, m_EffectDark_SA_02, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_DARK_SM_00, m_EffectDark_SM_00, 2 );
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_DARK_SM_01, m_EffectDark_SM_01, 2 );
			// Last registration. Each ID registered here has a matching UnRegistParticle call in
			// OnDestroy, so any registration added above needs a counterpart there.
			instanceEffectManager.RegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_DARK_SM_02, m_EffectDark_SM_02, 2 );
		}
	}

	/// <summary>
	/// 終了時のこと
	/// </summary>
	protected override void OnDestroy() {
		// Tests the Instance value against null, whereas Awake tested HasInstance. The effect
		// teardown below runs only when this yields an object.
		if ( null != Singleton<EffectManager>.Instance ) {
			// Cached once in a local for the release call and all 41 unregistrations.
			EffectManager instanceEffectManager = Singleton<EffectManager>.Instance;
			// Called before any UnRegistParticle. The EffectManager therefore releases its effect
			// object array while the particles from Awake are still registered.
			instanceEffectManager.ReleaseEffectObjArray();
			// Unregisters in exactly the order Awake registered: first the five general effects,
			// then the 36 element effects.
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_MAP_USE_SP );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_MAP_USE_SP_EMPTY );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_COSTPLUS );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_OK );
			// The turn-change entry is unregistered by ID alone. The 8 passed at registration is
			// not repeated here, as unregistration takes only the ID.
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_TURNCHANGE );
			// Element block, with the same six-per-element pattern and the same element order as
			// in Awake.
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_NAUGHT_SA_00 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_NAUGHT_SA_01 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_NAUGHT_SA_02 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_NAUGHT_SM_00 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_NAUGHT_SM_01 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_NAUGHT_SM_02 );
			// Fire IDs, mirroring the Fire registrations in Awake.
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_FIRE_SA_00 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_FIRE_SA_01 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_FIRE_SA_02 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_FIRE_SM_00 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_FIRE_SM_01 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_FIRE_SM_02 );
			// Water IDs, mirroring the Water registrations in Awake.
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WATER_SA_00 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WATER_SA_01 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WATER_SA_02 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WATER_SM_00 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WATER_SM_01 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WATER_SM_02 );
			// Wind IDs, mirroring the Wind registrations in Awake.
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WIND_SA_00 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WIND_SA_01 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WIND_SA_02 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WIND_SM_00 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WIND_SM_01 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_WIND_SM_02 );
			// Light IDs, mirroring the Light registrations in Awake.
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_LIGHT_SA_00 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_LIGHT_SA_01 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_LIGHT_SA_02 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_LIGHT_SM_00 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_LIGHT_SM_01 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_LIGHT_SM_02 );
			// Dark IDs, the last element block.
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_DARK_SA_00 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_DARK_SA_01 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_DARK_SA_02 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_DARK_SM_00 );
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_DARK_SM_01 );
			// The 41st unregistration, matching the last registration in Awake.
			instanceEffectManager.UnRegistParticle( EffectManager.EEFFECT_ID.eID_BATTLE_SKILL_DARK_SM_02 );
		}
		// The base OnDestroy runs last, after all effect cleanup. This mirrors Awake, where the
		// base call came first.
		base.OnDestroy();
	}
};
