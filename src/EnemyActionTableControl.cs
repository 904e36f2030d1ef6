/*
 * Chooses which action table an enemy in BattleManager.m_EnemyParam uses, and which action it
 * takes next. Setup binds to an enemy slot and seeds a private generator. SelectActionTable picks
 * the starting table, and CheckActionSwitch moves to another table when the HP rate changes the
 * best match. GetCurrentActionParam and StepActionTable walk the current table. The seed and step
 * are public fields, and SetupRandomSeed reseeds from a stored value; Clear resets neither the
 * seed nor the generator.
 */
using UnityEngine;

//==============================================
// 敵１体分の行動テーブル制御
// テーブルは MasterDataEnemyActionTable の enemy_id で敵に結び付き、
// ＨＰ割合（hp_border:0 は常時）で切り替わる。行動は順番か乱数（保存できるシード）で選ぶ。
//==============================================
public class EnemyActionTableControl
{
	public const int ACTION_MAX = 8;

	public int		m_EnemyID				= -1;		// BattleManager.m_EnemyParam の添字
	public uint		m_RandomSeed			= 0;
	public int		m_ActionStep			= 0;		// 次の行動位置
	public int		m_ActionSwitchParamID	= 0;		// 切り替わった先のテーブルID（0:切り替え無し）

	private bool						m_Using			= false;
	private MasterDataEnemyActionTable	m_ActionTable	= null;
	private Rand						m_Rand			= new Rand();

	public void Clear()
	{
		m_Using					= false;
		m_EnemyID				= -1;
		m_ActionStep			= 0;
		m_ActionSwitchParamID	= 0;
		m_ActionTable			= null;
	}

	public bool isUsing()
	{
		return m_Using;
	}

	public bool Setup( int enemyID )
	{
		if( GetEnemy( enemyID ) == null )
		{
			return false;
		}
		m_EnemyID	= enemyID;
		m_Using		= true;
		// Each enemy draws its own seed from RandManager, so it has its own generator state.
		SetupRandomSeed( RandManager.GetRand() );
		return true;
	}

	public void SetupRandomSeed( uint seed )
	{
		m_RandomSeed = seed;
		m_Rand.SetRandSeed( seed );
	}

	//! 今の状態に合う行動テーブルを選ぶ
	public void SelectActionTable()
	{
		// Resets the step and switch ID. Unlike CheckActionSwitch, it records no fix_id.
		m_ActionTable			= FindActionTable();
		m_ActionStep			= 0;
		m_ActionSwitchParamID	= 0;
	}

	//! テーブルが切り替わるか調べて切り替える
	public bool CheckActionSwitch()
	{
		MasterDataEnemyActionTable cTable = FindActionTable();
		// Compares references. When no table fits, or the best table is already current, it
		// returns false and keeps the current step.
		if( cTable == null || cTable == m_ActionTable )
		{
			return false;
		}
		m_ActionTable			= cTable;
		m_ActionStep			= 0;
		// Records the new table's fix_id so that callers can see which table was switched to.
		m_ActionSwitchParamID	= (int)cTable.fix_id;
		return true;
	}

	//! 初撃（先制攻撃・テーブル切り替え直後）の行動
	public MasterDataEnemyActionParam GetActionFirstAttack()
	{
		if( m_ActionTable == null || m_ActionTable.first_attack == 0 )
		{
			return null;
		}
		return MasterDataUtil.GetMasterDataEnemyActionParam( (int)m_ActionTable.first_attack );
	}

	public MasterDataEnemyActionParam GetCurrentActionParam()
	{
		if( m_ActionTable == null )
		{
			return null;
		}
		int[] anAction = GetActionList( m_ActionTable );
		int nNum = 0;
		while( nNum < anAction.Length && anAction[nNum] != 0 ) nNum++;
		if( nNum == 0 )
		{
			return null;
		}

		// select_type 1 draws an index from the seeded generator with bound nNum; any other value
		// cycles in order. For example, with 3 actions, step 4 gives index 1.
		int nIdx = ( m_ActionTable.select_type == 1 ) ? (int)m_Rand.GetRand( 0, (uint)nNum ) : ( m_ActionStep % nNum );
		return MasterDataUtil.GetMasterDataEnemyActionParam( anAction[nIdx] );
	}

	public void StepActionTable()
	{
		m_ActionStep++;
		// The step wraps at ACTION_MAX, and the modulo above keeps the index in range. For
		// example, with 3 actions, steps 0..7 give indexes 0,1,2,0,1,2,0,1.
		if( m_ActionStep >= ACTION_MAX ) m_ActionStep = 0;
	}

	//------------------------------------------
	private static int[] GetActionList( MasterDataEnemyActionTable cTable )
	{
		return new int[ACTION_MAX] { (int)cTable.action1, (int)cTable.action2, (int)cTable.action3, (int)cTable.action4,
									 (int)cTable.action5, (int)cTable.action6, (int)cTable.action7, (int)cTable.action8 };
	}

	private static BattleEnemy GetEnemy( int enemyID )
	{
		BattleManager cBattle = Singleton<BattleManager>.Instance;
		// A negative or out-of-range index, or missing battle data, gives null.
		if( cBattle == null || cBattle.m_EnemyParam == null || enemyID < 0 || enemyID >= cBattle.m_EnemyParam.Length )
		{
			return null;
		}
		return cBattle.m_EnemyParam[enemyID];
	}

	//! ＨＰ割合の条件を満たすテーブルのうち、条件の一番厳しいもの
	private MasterDataEnemyActionTable FindActionTable()
	{
		BattleEnemy cEnemy = GetEnemy( m_EnemyID );
		if( cEnemy == null || cEnemy.m_EnemyMasterParamEnemy == null || Singleton<MasterDataManager>.Instance == null )
		{
			return null;
		}
		MasterDataEnemyActionTable[] acTable = Singleton<MasterDataManager>.Instance.m_MasterDataEnemyActionTable;
		if( acTable == null )
		{
			return null;
		}

		// HP as a truncated whole percentage, computed in long. For example, 149 of 300 HP is 49.
		// A max HP of 0 counts as 0%.
		int nHPRate = ( cEnemy.m_EnemyHPMax > 0 ) ? (int)( (long)cEnemy.m_EnemyHP * 100 / cEnemy.m_EnemyHPMax ) : 0;
		MasterDataEnemyActionTable cSelect = null;
		for( int i = 0; i < acTable.Length; i++ )
		{
			MasterDataEnemyActionTable cTable = acTable[i];
			if( cTable == null || cTable.enemy_id != cEnemy.m_EnemyMasterParamEnemy.fix_id ) continue;

			// An hp_border of 0 or less means the table always applies, and it is treated as 100.
			// A table fits when the HP% is at or below its border.
			int nBorder = ( cTable.hp_border <= 0 ) ? 100 : cTable.hp_border;
			if( nHPRate > nBorder ) continue;

			int nSelectBorder = ( cSelect == null || cSelect.hp_border <= 0 ) ? 100 : cSelect.hp_border;
			// Keeps the lowest border. On a tie, the table earlier in the master array stays
			// selected.
			if( cSelect == null || nBorder < nSelectBorder )
			{
				cSelect = cTable;
			}
		}
		return cSelect;
	}
}
