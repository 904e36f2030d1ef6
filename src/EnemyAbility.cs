/*
 * Reads up to four ability IDs from an enemy master row and answers battle questions from them. It
 * reports whether a category is present, the multiplied attack and damage-taken rates, and which
 * living enemies react to a limit-break skill. GetAbility builds a fresh four-slot array on each
 * call. The reaction results live in the shared static arrays, which AbilitySpecificActionReaction
 * clears and refills every time, so they must be read before its next call.
 */
using UnityEngine;

//==============================================
// 敵アビリティ（MasterDataParamEnemy.ability1～4 → MasterDataEnemyAbility）
//==============================================
public static class EnemyAbility
{
	public const int ABILITY_ATK_UP			= 1;	// 与えるダメージ倍率（param1:％）
	public const int ABILITY_DAMAGE_CUT		= 2;	// 受けるダメージ倍率（param1:％ param2:属性 0は全て）
	public const int ABILITY_INVALID_DEATH	= 7;	// 即死無効
	public const int ABILITY_REACTION_LBS	= 8;	// リミットブレイクスキルに反応（param1:行動ID param2:スキルID 0は全て）

	/// <summary>
	/// Entry n pairs with enemyReactIdx[n]; at most 8 reactions per call, and unused entries stay
	/// null.
	/// </summary>
	public static MasterDataEnemyActionParam[]	enemyReactParam	= new MasterDataEnemyActionParam[8];	// 反応行動
	public static int[]							enemyReactIdx	= new int[8];							// 反応する敵の添字

	private static MasterDataEnemyAbility[] GetAbility( MasterDataParamEnemy cEnemy )
	{
		MasterDataEnemyAbility[] acAbility = new MasterDataEnemyAbility[4];
		if( cEnemy == null )
		{
			return acAbility;
		}
		// Slots keep their positions, so an ID of 0, or an unknown ID, leaves a null gap instead
		// of shifting later abilities.
		uint[] anID = new uint[] { (uint)cEnemy.ability1, (uint)cEnemy.ability2, (uint)cEnemy.ability3, (uint)cEnemy.ability4 };
		for( int i = 0; i < anID.Length; i++ )
		{
			if( anID[i] != 0 ) acAbility[i] = MasterDataUtil.GetEnemyAbilityParamFromID( (int)anID[i] );
		}
		return acAbility;
	}

	//! 指定カテゴリのアビリティを持っているか
	public static bool ChkAbilityInvalid( MasterDataParamEnemy cEnemy, int nCategory )
	{
		foreach( MasterDataEnemyAbility cAbility in GetAbility( cEnemy ) )
		{
			if( cAbility != null && cAbility.category == nCategory ) return true;
		}
		return false;
	}

	//! 敵の攻撃ダメージ倍率
	public static float GetAbilityDamageRateEnemy( BattleEnemy cEnemy )
	{
		float fRate = 1.0f;
		if( cEnemy == null ) return fRate;
		foreach( MasterDataEnemyAbility cAbility in GetAbility( cEnemy.m_EnemyMasterParamEnemy ) )
		{
			if( cAbility == null || cAbility.category != ABILITY_ATK_UP ) continue;
			// Every ATK_UP ability multiplies in. For example, two abilities converting to 1.5 and
			// 1.2 give 1.8.
			fRate = InGameUtil.AvoidErrorMultiple( fRate, InGameUtil.GetDBRevisionValue( cAbility.param1 ) );
		}
		return fRate;
	}

	//! プレイヤーのスキルで敵が受けるダメージ倍率
	public static float GetAbilityDamageRatePlayer( BattleSkillActivity cActivity, BattleEnemy cEnemy )
	{
		float fRate = 1.0f;
		if( cActivity == null || cEnemy == null ) return fRate;
		foreach( MasterDataEnemyAbility cAbility in GetAbility( cEnemy.m_EnemyMasterParamEnemy ) )
		{
			if( cAbility == null || cAbility.category != ABILITY_DAMAGE_CUT ) continue;
			// A param2 of 0 applies to every element; otherwise it applies only to the skill's
			// element.
			if( cAbility.param2 != 0 && cAbility.param2 != cActivity.m_Element ) continue;
			fRate = InGameUtil.AvoidErrorMultiple( fRate, InGameUtil.GetDBRevisionValue( cAbility.param1 ) );
		}
		return fRate;
	}

	//! リミットブレイクスキルへの反応行動を積む：反応する敵がいれば true
	public static bool AbilitySpecificActionReaction( uint unSkillID )
	{
		// Cleared first, so a false result always leaves the arrays empty.
		InitReaction();
		BattleManager cBattle = Singleton<BattleManager>.Instance;
		if( cBattle == null || cBattle.m_EnemyParam == null ) return false;

		int nNum = 0;
		// Stops once all 8 slots are filled, and later enemies are then not recorded.
		for( int i = 0; i < cBattle.m_EnemyParam.Length && nNum < enemyReactParam.Length; i++ )
		{
			BattleEnemy cEnemy = cBattle.m_EnemyParam[i];
			// Empty and dead slots never react.
			if( cEnemy == null || cEnemy.isDead ) continue;
			foreach( MasterDataEnemyAbility cAbility in GetAbility( cEnemy.m_EnemyMasterParamEnemy ) )
			{
				if( cAbility == null || cAbility.category != ABILITY_REACTION_LBS ) continue;
				// A param2 of 0 reacts to any limit-break skill.
				if( cAbility.param2 != 0 && cAbility.param2 != unSkillID ) continue;

				MasterDataEnemyActionParam cAction = MasterDataUtil.GetMasterDataEnemyActionParam( (int)cAbility.param1 );
				// An unknown action ID is skipped, and the enemy's next ability is tried.
				if( cAction == null ) continue;
				enemyReactParam[nNum]	= cAction;
				enemyReactIdx[nNum]		= i;
				nNum++;
				// At most one reaction per enemy: the first matching ability wins.
				break;
			}
		}
		return nNum > 0;
	}

	public static void InitReaction()
	{
		for( int i = 0; i < enemyReactParam.Length; i++ )
		{
			enemyReactParam[i]	= null;
			enemyReactIdx[i]	= 0;
		}
	}
}
