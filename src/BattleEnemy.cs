/*
 * Holds one enemy's battle state: HP, a countdown of turns before it acts, attack and defense, a
 * drop, an ailment id and links to its master data. The copy constructor copies the values but
 * shares the same master data objects.
 */
using UnityEngine;

//==============================================
// バトル中の敵１体分のパラメータ
//==============================================
[System.Serializable]
public class BattleEnemy
{
	public int		m_EnemyHP;
	public int		m_EnemyHPMax;
	public int		m_EnemyTurn;				// 行動までのターン
	public int		m_EnemyTurnMax;
	public int		m_EnemyAttack;
	public int		m_EnemyDefense;
	public int		m_EnemyDrop;				// ドロップ（PacketStructQuestBuildDrop.unique_id 0:なし）
	public int		m_EnemyAilmentID;			// 状態異常管理ID
	public MasterDataParamChara		m_EnemyMasterParamChara;
	public MasterDataParamEnemy		m_EnemyMasterParamEnemy;

	private bool	m_AttackFlag;				// このターンに行動した

	public BattleEnemy()
	{
	}

	//! コピー（スキル発動順の試算用）
	public BattleEnemy( BattleEnemy cOrigin )
	{
		m_EnemyHP				= cOrigin.m_EnemyHP;
		m_EnemyHPMax			= cOrigin.m_EnemyHPMax;
		m_EnemyTurn				= cOrigin.m_EnemyTurn;
		m_EnemyTurnMax			= cOrigin.m_EnemyTurnMax;
		m_EnemyAttack			= cOrigin.m_EnemyAttack;
		m_EnemyDefense			= cOrigin.m_EnemyDefense;
		m_EnemyDrop				= cOrigin.m_EnemyDrop;
		m_EnemyAilmentID		= cOrigin.m_EnemyAilmentID;
		m_EnemyMasterParamChara	= cOrigin.m_EnemyMasterParamChara;
		m_EnemyMasterParamEnemy	= cOrigin.m_EnemyMasterParamEnemy;
		m_AttackFlag			= cOrigin.m_AttackFlag;
	}

	public bool isDead		{ get { return m_EnemyHP <= 0; } }
	public bool attackFlag	{ get { return m_AttackFlag; } set { m_AttackFlag = value; } }
	/// <summary>
	/// Both kind and kind_sub fall back to 0 when no chara master is set.
	/// </summary>
	public int kind			{ get { return ( m_EnemyMasterParamChara != null ) ? m_EnemyMasterParamChara.kind : 0; } }
	public int kind_sub		{ get { return ( m_EnemyMasterParamChara != null ) ? m_EnemyMasterParamChara.sub_kind : 0; } }

	public void SetHP( int nHP )
	{
		// Example with max 1000: SetHP(1200) gives 1000 and SetHP(-5) gives 0. AddHP goes through
		// this, so healing stops at max.
		m_EnemyHP = Mathf.Clamp( nHP, 0, m_EnemyHPMax );
	}

	public void AddHP( int nValue )
	{
		SetHP( m_EnemyHP + nValue );
	}

	//! ダメージ：bKeepAlive の時はＨＰが nHPMin より下がらない（チュートリアルの敵）
	public void DelHP( int nDamage, int nHPMin, bool bKeepAlive = false )
	{
		int nHP = m_EnemyHP - nDamage;
		// Example with HP 50, damage 80 and nHPMin 1: with bKeepAlive the result is 1, without it
		// the result is 0.
		if( bKeepAlive && nHP < nHPMin )
		{
			nHP = nHPMin;
		}
		m_EnemyHP = ( nHP < 0 ) ? 0 : nHP;
	}

	public void AddTurn( int nTurn )
	{
		m_EnemyTurn += nTurn;
		// The turn counter stops at 0; for example 2 + (-5) gives 0.
		if( m_EnemyTurn < 0 ) m_EnemyTurn = 0;
	}

	public void ClearOnAttack()
	{
		m_AttackFlag = false;
	}
}
