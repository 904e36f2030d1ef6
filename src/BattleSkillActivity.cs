/*
 * Data records for running skills: BattleSkillActivity carries one skill's owner, field, ID,
 * parameters, targets and effect amounts; BattleSkillTarget names a single target;
 * SkillRequestParam groups arrays of activities, cut-in IDs and end flags, which
 * BattleManager.ResetSkillRequestLinkPassive clears.
 */
using System;

#region 汎用クラス

[System.Serializable]
public class BattleSkillActivity
{
    //スキルID
    public int m_SkillParamOwnerNum;
    public int m_SkillParamFieldID;
    public uint m_SkillParamSkillID;

    /// <summary>
    /// Every instance allocates its own 16-element array.
    /// </summary>
    public int[] m_Param = new int[16];

    public BattleSkillTarget[] m_SkillParamTarget;

    //攻撃回数（分割実行フラグ）
    public int m_nAttackReqNum;

    //追加攻撃時ブーストかどうか
    public bool m_bBonusBoost;

    //スキルのタイプ
    public ESKILLTYPE m_SkillType;


    //--------------------------------
    // スキル効果量
    //--------------------------------

    //----------------
    // SkillCP
    //----------------
    public int m_Effect;
    public int m_Element;
    public int m_Type;
    public int m_Category;
    public int m_Life;
    public bool m_Skip;
    

    //----------------
    // SkillBattleDamage
    //----------------
    public int m_skill_power;           // 攻撃力倍率
    public int m_skill_power_fix;       // 攻撃力固定値
    public int m_skill_power_hp_rate;   // HP最大値依存攻撃力倍率
    public int m_skill_absorb;          // HP吸収
    public int m_skill_kickback;        // 反動：倍率
    public int m_skill_kickback_fix;    // 反動：固定値


    //----------------
    // SkillBattleHPpattern
    //----------------
    public int m_skill_damage_enable = 2;
    public int m_skill_chk_atk_affinity = 2;
    public int m_skill_chk_atk_leader = 2;
    public int m_skill_chk_atk_passive = 2;
    public int m_skill_chk_atk_ailment = 2;
    public int m_skill_chk_atk_combo = 1;
    public int m_skill_chk_def_defence = 2;
    public int m_skill_chk_def_ailment = 2;


    //----------------
    // SkillBattleAilment
    //----------------
    public int m_statusAilment_target;
    /// <summary>
    /// Not allocated here; stays null until assigned.
    /// </summary>
    public int[] m_statusAilment;
    public bool m_bCritical;

    //----------------
    // SkillBattleHeal
    //----------------
    public int m_nHealTmp;           //回復量一時蓄え

    //----------------
    // SkillBattleAilmentDelay
    //----------------
    public int m_nStatusAilmentDelay;   //異常DelayTurn
}
#endregion
//--------------------------------
// 構造体定義
//--------------------------------

//
[System.Serializable]
public class BattleSkillTarget
{
    internal static readonly int TARGET_PLAYER = 0;	// not public: the save (LitJson) would write it and fail to read it back
    internal static readonly int TARGET_ENEMY = 1;
    public int m_TargetType; // フレンド 敵
    public int m_TargetNum; // 枠 index
    public int m_SkillValue; // スキル値

    public BattleSkillTarget()
    {
        // The default target is player slot 0 with a skill value of 0.
        m_TargetType = TARGET_PLAYER;
        m_TargetNum = 0;
        m_SkillValue = 0;
    }
    /// <summary>
    /// Copies all three fields.
    /// </summary>
    public BattleSkillTarget(BattleSkillTarget cOrigin)
    {
        m_TargetType = cOrigin.m_TargetType;
        m_TargetNum = cOrigin.m_TargetNum;
        m_SkillValue = cOrigin.m_SkillValue;
    }
}
/// <summary>
/// All three arrays are null until assigned; the reset walks each one by its own length, so their
/// lengths need not match.
/// </summary>
public class SkillRequestParam
{
    public BattleSkillActivity[] m_SkillActivityArray = null;
    public int[] m_SkillCutinIDArray = null;
    public bool[] m_SkillEndArray = null;
}
