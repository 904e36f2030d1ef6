/*
 * Skill request gap record with a type and the character, field and skill ID; its GAP_TYPE
 * constants are private, so other classes cannot name them.
 */
using System;
using UnityEngine;

#region 汎用クラス

[System.Serializable]
#endregion

public class BattleSkillReqGap
{
    private const int GAP_TYPE_NONE = 0;
    private const int GAP_TYPE_ADD = 1;
    private const int GAP_TYPE_SUB = 2;

    public int m_SkillGapType;

    public int m_SkillParamCharaNum;
    public int m_SkillParamFieldNum;
    public uint m_SkillParamSkillID;
}
