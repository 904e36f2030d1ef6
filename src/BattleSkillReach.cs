/*
 * Skill reach record with a field index defaulting to -1, a card array index and an element
 * defaulting to 8.
 */
using System;
using UnityEngine;

#region 汎用クラス

[System.Serializable]
#endregion

public class BattleSkillReach
{
    public int m_ReachFieldNum = -1; //Fieldindex
    public int m_ReachCurrentID; //カード配列index
    public int m_ReachElement = 8; //属性

    //--------------------------------
    // メソッド
    //--------------------------------
    public BattleSkillReach()
    {
    }

}
