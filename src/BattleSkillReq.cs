/*
 * Skill request record: a state taken from the four SKILL_REQ_STATE constants, the character and
 * field numbers, and a skill ID.
 */
using System;
using UnityEngine;

#region 汎用クラス

[System.Serializable]
#endregion
public class BattleSkillReq
{

    public const int SKILL_REQ_STATE_NONE = 0; //処理中じゃ無い
    public const int SKILL_REQ_STATE_REQUESTED = 1; // Executeを見ればOK
    public const int SKILL_REQ_STATE_RUNNING = 2; //（サーバーアクセスとかで）実行中（今は使わない）
    public const int SKILL_REQ_STATE_FINISH = 3; //実行後

    public int m_SkillReqState;
    public int m_SkillParamCharaNum;
    public int m_SkillParamFieldNum;
    public uint m_SkillParamSkillID; //sdwwdのsは自身 dwwはフィールドのindex スキルID

    public BattleSkillReq()
    {
        // 0 is SKILL_REQ_STATE_NONE, so a new request starts idle.
        m_SkillReqState = 0;
        m_SkillParamCharaNum = 0;
        m_SkillParamFieldNum = 0;
        m_SkillParamSkillID = 0;
    }
    /// <summary>
    /// Copies all four fields, the state included.
    /// </summary>
    public BattleSkillReq(BattleSkillReq cOrigin)
    {
        m_SkillReqState = cOrigin.m_SkillReqState;
        m_SkillParamCharaNum = cOrigin.m_SkillParamCharaNum;
        m_SkillParamFieldNum = cOrigin.m_SkillParamFieldNum;
        m_SkillParamSkillID = cOrigin.m_SkillParamSkillID;
    }
}
