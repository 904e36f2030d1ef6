/*
 * Holds the parameter objects that carry quest and menu data from one scene to the next, all
 * reached through the five slots of the SceneGoesParam singleton. One scene fills a slot and the
 * next one reads it: starting a quest, building one from a server quest-build packet, restoring a
 * saved mid-quest state, or going back to the main menu after a clear or a retire. Every class
 * here is plain data. The only behaviour is the restore constructor, which creates the nested
 * ailment objects ahead of time so they can be written into directly.
 */
using UnityEngine;

/// <summary>
/// Every slot starts null, so a reader has to check for null before using one.
/// </summary>
public class SceneGoesParam : Singleton<SceneGoesParam>
{
    public SceneGoesParamToGameMain     m_SceneGoesParamToGameMain      = null;
    public SceneGoesParamToGameMainRestore m_SceneGoesParamToGameMainRestore = null;
    public SceneGoesParamToGameMainBuild m_SceneGoesParamToGameMainBuild = null;
    public SceneGoesParamToMainMenu     m_SceneGoesParamToMainMenu      = null;
    public SceneGoesParamToMainMenuRetire m_SceneGoesParamToMainMenuRetire = null;
}

public class SceneGoesParamToGameMain
{
    public bool m_QuestEvolve = false;
    public uint m_QuestAreaID = 0;
    public uint m_QuestMissionID = 0;
    public int m_QuestFloor = 0;
    public uint m_QuestAreaInsideMissionTotal = 0;
    public uint m_QuestAreaInsideMissionSelect = 0;
    public MasterDataGuerrillaBoss m_QuestGuerrillaBoss = null;
    /// <summary>
    /// The party is five separate fields, which matches the five-element party arrays in the
    /// restore class.
    /// </summary>
    public UserDataUnitParam m_PartyChara0Param = null;
    public UserDataUnitParam m_PartyChara1Param = null;
    public UserDataUnitParam m_PartyChara2Param = null;
    public UserDataUnitParam m_PartyChara3Param = null;
    public UserDataUnitParam m_PartyChara4Param = null;
    public ServerDataDefine.PacketStructFriend m_PartyFriend = null;
    /// <summary>
    /// The three amend values default to 100, not 0, both here and in the restore class.
    /// </summary>
    public int m_QuestAreaAmendCoin = 100;
    public int m_QuestAreaAmendDrop = 100;
    public int m_QuestAreaAmendExp = 100;
}

public class SceneGoesParamToGameMainBuild
{
    public ServerDataDefine.PacketStructQuestBuild m_QuestBuild = null;
}

public class SceneGoesParamToGameMainRestore
{
    /// <summary>
    /// Each of these three arrays has 100 slots, and they stay null because the constructor does
    /// not fill them.
    /// </summary>
    public InGameAcquireMoney[] m_AcquireMoney = new InGameAcquireMoney[100];
    public InGameAcquireUnit[] m_AcquireUnit = new InGameAcquireUnit[100];
    public InGameAcquireTicket[] m_AcquireTicket = new InGameAcquireTicket[100];
    /// <summary>
    /// Starts null, so the code that fills it sets the floor count, and the same holds for
    /// m_BattleBoost.
    /// </summary>
    public RestoreFloor[] m_QuestFloorParam = null;
    /// <summary>
    /// Has 25 entries, the same size as m_BattleFieldPanelElem and the panel arrays in
    /// RestoreFloor.
    /// </summary>
    public int [] m_PanelCautionLevel = new int [25];
    public int m_QuestAreaAmendCoin = 100;
    public int m_QuestAreaAmendDrop = 100;
    public int m_QuestAreaAmendExp = 100;
    public uint m_QuestAreaID = 0;
    public uint m_QuestMissionID = 0;
    public uint m_QuestMissionTotal = 0;
    public uint m_QuestMissionSelect = 0;
    public int m_QuestFloor = 0;
    public int m_QuestHP = 0;
    public int m_QuestHPMax = 0;
    public int m_QuestSP = 0;
    public int m_QuestSPMax = 0;
    public int m_QuestEnemyGroupID = 0;
    public int m_PlayerCellX = 0;
    public int m_PlayerCellZ = 0;
    /// <summary>
    /// The move target and the action start at -1 instead of the default 0, and the constructor
    /// sets -1 again.
    /// </summary>
    public int m_MoveTargetCellX = -1;
    public int m_MoveTargetCellZ = -1;
    public int m_MoveAction = -1;
    public bool m_QuestBattle = false;
    public bool m_QuestClear = false;
    public bool m_QuestAnswerMode = false;
    public uint m_FriendRegisterState = 0;
    public int m_QuestDamageMax = 0;
    public int m_QuestTotalTurn = 0;
    public uint[] m_PartyCharaID = new uint[5];
    public int[] m_PartyCharaLevel = new int[5];
    public int[] m_PartyCharaLBSLv = new int[5];
    public int[] m_PartyCharaPlusPow = new int[5];
    public int[] m_PartyCharaPlusDef = new int[5];
    public int[] m_PartyCharaPlusHP = new int[5];
    public int[] m_PartyCharaLimitBreak = new int[5];
    public uint[] m_PartyCharaLinkID = new uint[5];
    public int[] m_PartyCharaLinkLv = new int[5];
    public int[] m_PartyCharaLinkPlusPow = new int[5];
    public int[] m_PartyCharaLinkPlusHP = new int[5];
    public int[] m_PartyCharaLinkPoint = new int[5];
    public StatusAilment[] m_PartyAilment = new StatusAilment[10];
    public int m_ProcStep = 0;
    public int m_ProcStep_player = 0;
    public RestoreBattle m_BattleRestore = new RestoreBattle ();
    /// <summary>
    /// Eight enemy slots. m_BattleEnemyAilment, m_BattleEnemyActStep, m_BattleEnemyRandSeed and
    /// m_EnemyActionSwitch use the same count, so resizing one means resizing all of them and also
    /// the literal 8 in the constructor.
    /// </summary>
    public BattleEnemy[] m_BattleEnemy = new BattleEnemy[8];
    public RestoreEnemyAilment [] m_BattleEnemyAilment = new RestoreEnemyAilment[8];
    public int [] m_BattleHandCardElem = new int [5];
    public int [] m_BattleEnemyActStep = new int [8];
    public uint [] m_BattleEnemyRandSeed = new uint [8];
    public bool m_UpdateStatusAilmentPlayer = false;
    public int m_BattleTotalTurn = 0;
    public bool m_BattleDrop = false;
    public bool [] m_BattleBoost = null;
    public uint m_BattleSeed = 0;
    public uint m_EnemyReactChkSkillID = 0;
    public RestoreDelayAilment[] m_StatusAilmentDelay = new RestoreDelayAilment[10];
    // フィールドパネル属性情報
    public int[] m_BattleFieldPanelElem = new int[25];

    // 敵のスイッチ情報
    public bool[] m_EnemyActionSwitch = new bool[8];

    /// <summary>
    /// Builds the nested objects so a restore can write to them without allocating: all 8 enemy
    /// ailment holders, and all 10 delayed ailments each with 8 skill targets, are created here.
    /// Most of the other assignments repeat values that C# defaults or the field initializers
    /// already give. The one that changes a value is m_BattleEnemyActStep.
    /// </summary>
    public SceneGoesParamToGameMainRestore()
    {
        for (int i = 0; i < m_BattleEnemyAilment.Length; i++)
        {
            m_BattleEnemyAilment[i] = new RestoreEnemyAilment();
        }
        // The literal 5 has to match the length of the party arrays.
        for (int i = 0; i < 5; i++)
        {
            m_PartyCharaID[i] = 0;
            m_PartyCharaLevel[i] = 0;
            m_PartyCharaLBSLv[i] = 0;
            m_PartyCharaPlusPow[i] = 0;
            m_PartyCharaPlusDef[i] = 0;
            m_PartyCharaPlusHP[i] = 0;
            m_PartyCharaLimitBreak[i] = 0;
        }
        m_MoveTargetCellX = -1;
        m_MoveTargetCellZ = -1;
        m_MoveAction = -1;
        for (int i = 0; i < m_BattleEnemyRandSeed.Length; i++)
        {
            m_BattleEnemyRandSeed[i] = 0;
        }
        for (int i = 0; i < m_BattleEnemyActStep.Length; i++)
        {
            // After construction every enemy step is -1, for example m_BattleEnemyActStep[7] ==
            // -1, where the array initializer alone would leave 0.
            m_BattleEnemyActStep[i] = -1;
        }
        m_UpdateStatusAilmentPlayer = false;
        m_BattleSeed = 0;
        m_EnemyReactChkSkillID = 0;

        for (int i = 0; i < m_StatusAilmentDelay.Length; i++)
        {
            m_StatusAilmentDelay[i] = new RestoreDelayAilment();

            // The inner targets can only be created once their RestoreDelayAilment exists. A
            // RestoreDelayAilment built anywhere else keeps eight null targets.
            for (int j = 0; j < m_StatusAilmentDelay[i].m_acSkillParamTarget.Length; j++)
            {
                m_StatusAilmentDelay[i].m_acSkillParamTarget[j] = new BattleSkillTarget();
            }
        }

        for (int i = 0; i < m_BattleFieldPanelElem.Length; i++)
        {
            m_BattleFieldPanelElem[i] = 0;
        }

        for (int i = 0; i < 8; i++)
        {
            m_EnemyActionSwitch[i] = false;
        }
    }
}

// エネミー毎の状態異常
public class RestoreEnemyAilment
{
    public StatusAilment[] m_EnemyAilment = new StatusAilment[10];
}

// 遅延状態異常
public class RestoreDelayAilment
{
    public int    m_nStatusAilmentTarget;                                     // 状態異常対象
    public int    m_nSkillParamOwnerNum = -1;                                  // スキル発動者ID
    /// <summary>
    /// All eight entries stay null until the restore constructor fills them.
    /// </summary>
    public BattleSkillTarget[] m_acSkillParamTarget = new BattleSkillTarget[8];               // スキル発動対象ID
    public int[] m_anStatusAilment = new int[10];
}

public class RestoreFloor
{
    public bool [] m_PanelEnable = new bool [25];
    public int [] m_cautionLevel = new int [25];
    public bool  m_BossKilled = false;
    public bool  m_BossStart = false;
    public bool  m_GetKey = false;
}

public class RestoreBattle
{
    public int m_BattleUniqueID = 0;
    public int m_BattleTurnOffset = 0;
    public bool m_Chain = false;
    public bool m_Boss = false;
}

public class SceneGoesParamToMainMenu
{
    public bool                           m_QuestEvolve = false;                // 進化実行フラグ.
    public uint                           m_QuestID = 0;                // クリアしたクエストのID.
    public uint                           m_GetMoney = 0;                // ゲットした資金.
    public uint                           m_GetEXP = 0;                // ゲットした経験値.
    public ServerDataDefine.PacketStructUnitGet [] m_GetUnit = null;    // ゲットしたキャラ.
    public ServerDataDefine.PacketStructFriend m_PartyFriend = null;
    public int[]			 m_OpenPanel = null;                // 開いた部屋.開ける前の状態.
}

/// <summary>
/// Carries only the quest ID back to the main menu after a retire.
/// </summary>
public class SceneGoesParamToMainMenuRetire
{
    public uint m_QuestID = 0;
}

public class SceneParamGameMain
{
}

public class SceneParamMainMenu : SceneMode<SceneParamMainMenu>
{
}
