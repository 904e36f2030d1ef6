/*
 * Holds a battle card's display parts (transform, sprite, animation) with helpers to show, hide,
 * destroy and animate them, plus BattleCard, a plain record of a card's state, element and index.
 */
using System;
using UnityEngine;

#region 汎用クラス

public class BattleCardObject
{
    public Transform m_cTrans;
    public UISprite m_cSprite;
    public Animation m_cAnimation;

    /// <summary>
    /// Order must match ECARDANIM_TYPE, since PlayAnim indexes this array by the enum value; for
    /// example eCARDANIM_COST_IN_2 (2) plays "CostIn_2".
    /// </summary>
    private static readonly string[] CARDANIM_NAME
        = ( new string[]
        {
            "CostPut",
            "CostIn_0",
            "CostIn_1",
            "CostIn_2",
            "CostIn_3",
            "CostIn_4",
        } );

    public enum ECARDANIM_TYPE
    {
        eCARDANIM_PUT = 0,
        eCARDANIM_COST_IN_0,
        eCARDANIM_COST_IN_1,
        eCARDANIM_COST_IN_2,
        eCARDANIM_COST_IN_3,
        eCARDANIM_COST_IN_4,
    }

    public void OnDestroy()
    {
        // The GameObject is read before m_cTrans is cleared, and DestroyImmediate removes it at
        // once rather than at the end of the frame.
        GameObject Obj = m_cTrans.gameObject;
        m_cTrans = null;
        m_cSprite = null;
        m_cAnimation = null;

        GameObject.DestroyImmediate(Obj);
    }

    public void SetEnable( bool bEnable )
    {
        // Each component is written only when its state differs.
        if( m_cSprite.enabled != bEnable )
        {
            m_cSprite.enabled = bEnable;
        }
        if( m_cAnimation.enabled != bEnable )
        {
            m_cAnimation.enabled = bEnable;
        }
    }

    public void PlayAnim( ECARDANIM_TYPE eType )
    {
        // Negative values or values of 6 or more return without touching visibility or playing
        // anything.
        if (eType < 0 ||
            (int)eType >= CARDANIM_NAME.Length) {
            return;
        }

        // Enabling first makes a hidden card visible before its clip starts.
        SetEnable( true );
        m_cAnimation.Play( CARDANIM_NAME[ (int)eType ] );
    }
}
[System.Serializable]

#endregion


public class BattleCard
{
    public const int CARD_STATE_NONE = 0;
    public const int CARD_STATE_NEXT = 1;
    public const int CARD_STATE_ACTIVE = 2;
    public const int CARD_STATE_CURRENT = 3;
    public const int CARD_STATE_FIELD = 4;

    public int m_CardState;
    public int m_CardElement = 5;
    public int m_CardIndex = -1; //カード格納データ
    public int m_JudgeWorkNum;
    public int m_JudgeWorkUsed;


    //--------------------------------
    // メソッド
    //--------------------------------

    public BattleCard()
    {
        m_CardState = CARD_STATE_NONE;
        m_CardElement = 5;
        m_JudgeWorkNum = 0;
        m_JudgeWorkUsed = 0;
    }
    /// <summary>
    /// Copies only state and element; both judge counters restart at 0 and m_CardIndex keeps its
    /// default of -1.
    /// </summary>
    public BattleCard(BattleCard cOrigin)
    {
        m_CardState = cOrigin.m_CardState;
        m_CardElement = cOrigin.m_CardElement;
        m_JudgeWorkNum = 0;
        m_JudgeWorkUsed = 0;
    }

}
