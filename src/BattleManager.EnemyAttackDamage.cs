/*
 * Runs the enemy side of a battle turn. EnemyAttackReaction is polled every frame and handles one
 * reaction entry at a time: it shows the enemy's message, applies damage through
 * EnemyAttackAllDamage, runs the post-hit checks (EnemyAttackCutinDamagePlayer,
 * EnemyAttackAllFunbari and, when requested, EnemyAttackAllCounter) and then plays the
 * presentation in EnemyAttackAllEffect. Progress across frames is kept in shared fields such as
 * m_EnemyTurnAccess, m_EnemyTurnWait, m_EnemyTurnDelta, m_EnemyTextDisplay, m_bPlayVoice and
 * m_anEnemyNextActionID, and these are reset only when a reaction finishes or chains. The party HP
 * read before damage is passed to the cut-in and funbari checks. Other helpers pick enemy action
 * tables, set action-switch flags, play the evolve direction, and queue delayed status ailments in
 * m_acDelayAilment while filtering out duplicates.
 */
using UnityEngine;

//====================================================================================================
/**
 * バトルマネージャ.
 */
//====================================================================================================
public partial class BattleManager : Singleton<BattleManager>
{
	#region 敵の攻撃関数
	//====================================================================================================
	/**
	 * 敵包括攻撃用
	 * 
	 * @param	(int)	対象者
	 * @param	(MasterDataEnemyActionParam)	
	 * 
	 * @return	(int)
	 */
	//====================================================================================================
	private int EnemyAttackAllDamage( int enemyIndex, MasterDataEnemyActionParam enemyActionParam )
	{
		// The base damage starts at 0. Every early return yields 0, and branches that only heal,
		// clear ailments or change the field leave it at 0 while still running the shared tail
		// below.
		float attackResult = 0f;

		// Rejects an out-of-range enemy index before any element of m_EnemyParam is read, and
		// returns 0 damage.
		if ( enemyIndex < 0 || enemyIndex >= m_EnemyParam.Length )
		{
			return (int) attackResult;
		}
		
		if ( m_EnemyParam == null || m_EnemyParam[enemyIndex] == null )
		{
			return (int) attackResult;
		}
		// These values are copied once up front. ELEMENT_ATTACK may replace enemyElement below,
		// and the replacement then drives every later element lookup: offence element rate,
		// per-member element rate, both leader skill reductions, the passive reduction and
		// DamageReduce.
		int enemyKind = m_EnemyParam[enemyIndex].kind;
		int enemySubKind = m_EnemyParam[enemyIndex].kind_sub;
		int enemyElement = m_EnemyParam[enemyIndex].m_EnemyMasterParamChara.element;
		int ailmentID = m_EnemyParam[enemyIndex].m_EnemyAilmentID;

		// damageCalc is compared with 2 near the end to choose noLimitDef for DamageHP. It comes
		// from damage_draw when an action is given, and the NONE/default branch forces it back to
		// 2.
		int damageCalc = 2;
		int skillType = 0;
		bool attackMul = false;
		int[] skillParamArray = null;
		bool hToriEffect = false;

		// Holds, for each hand card position, the element that the hToriEffect rewrite assigns; 0
		// means that card is left unchanged.
		int[] skillParam = new int[5];

		if ( enemyActionParam != null )
		{
			skillType = enemyActionParam.skill_type;
			damageCalc = enemyActionParam.damage_draw;
			// Packs the sixteen skill_param fields so branches can read them by zero-based index
			// (skillParamArray[0] is skill_param1). The array stays null without an action param,
			// but skillType is then NONE, and that branch does not read it.
			skillParamArray = new int[]
			{
				enemyActionParam.skill_param1,
				enemyActionParam.skill_param2,
				enemyActionParam.skill_param3,
				enemyActionParam.skill_param4,
				enemyActionParam.skill_param5,
				enemyActionParam.skill_param6,
				enemyActionParam.skill_param7,
				enemyActionParam.skill_param8,
				enemyActionParam.skill_param9,
				enemyActionParam.skill_param10,
				enemyActionParam.skill_param11,
				enemyActionParam.skill_param12,
				enemyActionParam.skill_param13,
				enemyActionParam.skill_param14,
				enemyActionParam.skill_param15,
				enemyActionParam.skill_param16,
			};
		}
		else
		{
			skillType = (int)EENEMY_SKILL_TYPE.NONE;
			damageCalc = 2;
		}

		// Each branch sets the pre-rate base in attackResult and attackMul, which decides whether
		// elementRate is applied. NORMAL_ATTACK sets neither, so the base stays 0 and attackMul
		// stays false.
		switch ( skillType )
		{
		case (int)EENEMY_SKILL_TYPE.NORMAL_ATTACK:
		{
			break;
		}
		case (int)EENEMY_SKILL_TYPE.VOLUME_ATTACK:
		{			
			// param1 and param2 are converted by GetDBRevisionValue. A random amount from
			// RandManager, capped at maxRandRate + 1 truncated to uint, is added to the minimum,
			// and the sum multiplies the enemy's attack.
			int minRand = skillParamArray[0];
			int maxRand = skillParamArray[1];
			float minRandRate = InGameUtil.GetDBRevisionValue( minRand );
			float maxRandRate = InGameUtil.GetDBRevisionValue( maxRand );
			
			minRandRate += (float) RandManager.GetRand( 0, (uint) (maxRandRate + 1) );
			attackResult = InGameUtil.AvoidErrorMultiple( m_EnemyParam[enemyIndex].m_EnemyAttack, minRandRate);
			
			attackMul = true;
			break;
		}
		case (int)EENEMY_SKILL_TYPE.ELEMENT_ATTACK:
		{
			// param1 replaces the enemy's native element for the rest of the method, and param2,
			// once converted, multiplies the attack.
			int attackElement = skillParamArray[0];					//! 属性
			int rate = skillParamArray[1];							//! 倍率
			float multipleRate = InGameUtil.GetDBRevisionValue( rate );

			enemyElement = attackElement;

			attackResult = InGameUtil.AvoidErrorMultiple( m_EnemyParam[enemyIndex].m_EnemyAttack, multipleRate );
			attackMul = true;
			break;
		}
		case (int)EENEMY_SKILL_TYPE.DIRECTIONAL_ATTACK:
		{
			// Uses the raw attack. hToriEffect makes the method rewrite hand card elements from
			// skillParamArray after damage is dealt.
			attackResult = m_EnemyParam[enemyIndex].m_EnemyAttack;
			hToriEffect = true;
			attackMul = true;
			break;
		}
		case (int)EENEMY_SKILL_TYPE.RATE_DAMAGE:
		{
			// param1 chooses max party HP (HP_MAX) or current party HP (any other value), and
			// param2 is the rate. For example, max HP 10000 and a converted rate of 0.3 give a
			// base of 3000. Because attackMul is false the ailment-based elementRate is skipped,
			// but specialRate and the per-member element rates still apply.
			int rateType = skillParamArray[0];
			int rate = skillParamArray[1];

			int multipleHP = 0;

			// Without an InGameManager or a party, the branch ends with a base of 0.
			if ( Singleton<InGameManager>.Instance == null || Singleton<InGameManager>.Instance.m_PlayerParty == null )
			{
				break;
			}

			if ( rateType == (int) EBA_SKILL_RATE.HP_MAX )
			{
				multipleHP = Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHPMax;
			}
			else
			{
				multipleHP = Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP;
			}
			float multipleRate = InGameUtil.GetDBRevisionValue( rate );
			
			attackResult = InGameUtil.AvoidErrorMultiple( (int) multipleHP, multipleRate );

			attackMul = false;
			break;
		}
		case (int)EENEMY_SKILL_TYPE.RECOVERY:
		{
			// param1 chooses who is healed and param2 the heal type. Any type other than 2 heals
			// param3 as a flat amount on both sides. Type 2 converts param4 to a rate of max HP:
			// the acting enemy's HPMax for every healed enemy, and the party's total HPMax for the
			// player. For example, HPMax 5000 at a rate of 0.1 heals 500 per enemy.
			int recoveryTarget = skillParamArray[0];

			int healType = skillParamArray[1];
			float rateHealP = 0f;
			float rateHealPlayer = 0f;
			if ( healType != 2 )
			{
				rateHealP = skillParamArray[2];
				rateHealPlayer = skillParamArray[2];
			}
			else
			{
				float sysRateP = InGameUtil.GetDBRevisionValue( skillParamArray[3] );
				rateHealP = InGameUtil.AvoidErrorMultiple( m_EnemyParam[enemyIndex].m_EnemyHPMax , sysRateP );
				rateHealPlayer = InGameUtil.AvoidErrorMultiple( Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHPMax , sysRateP );
			}

			// ALL_ALLY and ALL pass every index of m_EnemyParam to AddHealEnemyHP without checking
			// for null or death here.
			switch ( recoveryTarget )
			{
			case (int)EBA_SKILL_RECOVERY_TARGET.SELF:
			{
				AddHealEnemyHP( enemyIndex, (int) rateHealP );
				break;
			}
			case (int)EBA_SKILL_RECOVERY_TARGET.ALL_ALLY:
			{
				for ( int i = 0; i < m_EnemyParam.Length; i++ )
				{
					AddHealEnemyHP( i, (int) rateHealP );
				}
				break;
			}
			// Both player targets heal through the single party pool by the same amount.
			case (int)EBA_SKILL_RECOVERY_TARGET.PLAYER_ONE:
			case (int)EBA_SKILL_RECOVERY_TARGET.PLAYER_ALL:
			{
				if ( Singleton<InGameManager>.Instance.m_PlayerParty != null )
				{
					Singleton<InGameManager>.Instance.m_PlayerParty.RecoveryHP( (int) rateHealPlayer, true );
				}
				break;
			}
			case (int)EBA_SKILL_RECOVERY_TARGET.ALL:
			{
				for ( int i = 0; i < m_EnemyParam.Length; i++ )
				{
					AddHealEnemyHP( i, (int) rateHealP );
				}
				if ( Singleton<InGameManager>.Instance.m_PlayerParty != null )
				{
					Singleton<InGameManager>.Instance.m_PlayerParty.RecoveryHP( (int) rateHealPlayer, true );
				}
				break;
			}
			case (int)EBA_SKILL_RECOVERY_TARGET.NONE:
			default:
			{
				break;
			}
			}
			break;
		}
		// Clears ailments on the player party's ailment holder, not on any enemy.
		case (int)EENEMY_SKILL_TYPE.ALL_STATUS_AILMENT_DEL:
		{
			StatusAilmentUtil.DelAllStatusAilment( Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment );
			
			break;
		}
		case (int)EENEMY_SKILL_TYPE.ALL_AILMENT_BADSTATUS_DEL:
		{
			// Clears status only for enemies that exist, have an enabled animation and are alive.
			// m_EnemyObjectCharaAnim is read with the same index as m_EnemyParam, so the two
			// arrays must line up.
			BattleEnemy enemyParam = null;
			for ( int i=0; i<m_EnemyParam.Length; i++ )
			{
				enemyParam = m_EnemyParam[i];
				if (enemyParam == null)
				{
					continue;
				}
				if ( m_EnemyObjectCharaAnim[i].enabled == false )
				{
					continue;
				}
				if ( enemyParam.isDead == true )
				{
					continue;
				}
				
				Singleton<StatusAilmentsManager>.Instance.ClearCharaStatus( enemyParam.m_EnemyAilmentID );
			}
			
			break;
		}
		case (int)EENEMY_SKILL_TYPE.BATTLE_FIELD_EFFECT:
		{
			// Passes the whole parameter array and marks the source as an enemy skill.
			InGameUtil.SkillBattlefieldPanel( skillType, skillParamArray, ESKILLTYPE.eENEMY );
			break;
		}
		case (int)EENEMY_SKILL_TYPE.NONE:
		default:
		{
			// Used for NONE and any unknown type: a plain attack with damageCalc 2 and elementRate
			// applied.
			attackResult = m_EnemyParam[enemyIndex].m_EnemyAttack;
			damageCalc = 2;
			attackMul = true;
			break;
		}
		}
		
		// elementRate multiplies three offence factors read from the acting enemy's own ailment
		// state: a general one, one for the attack's element (which may be overridden) and one for
		// the enemy's kind. For example, 1.2 × 1.0 × 0.5 gives 0.6.
		float elementRate = 1.0f;
		//属性耐性・弱体化状態異常の反映
		elementRate = InGameUtil.AvoidErrorMultiple( elementRate, StatusAilmentUtil.GetOffenceRate( ailmentID ) );
		elementRate = InGameUtil.AvoidErrorMultiple( elementRate, StatusAilmentUtil.GetOffenceElementRate( ailmentID, enemyElement ) );
		elementRate = InGameUtil.AvoidErrorMultiple( elementRate, StatusAilmentUtil.GetOffenceKindRate( ailmentID, enemyKind ) );
		
		float specialRate = 1.0f;
		// specialRate comes from the enemy's abilities and multiplies every base, including
		// RATE_DAMAGE.
		specialRate = EnemyAbility.GetAbilityDamageRateEnemy( m_EnemyParam[enemyIndex] );

		int[] targetAilmentMember = null;
		
		// Ailments are applied only when an action param exists. status_ailment_target picks the
		// receivers by ailment holder ID, and any other value leaves the list null, so nothing is
		// applied.
		if ( enemyActionParam != null )
		{
			switch ( enemyActionParam.status_ailment_target )
			{
			case (int)EATTACK_AILMENT_TARGET.SELF:
			{
				targetAilmentMember = new int[1];
				targetAilmentMember[0] = m_EnemyParam[enemyIndex].m_EnemyAilmentID;
				break;
			}
			case (int)EATTACK_AILMENT_TARGET.ONE:
			case (int)EATTACK_AILMENT_TARGET.LEADER:
			{			
				targetAilmentMember = new int[1];
				targetAilmentMember[0] = Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment;
				break;
			}
			case (int)EATTACK_AILMENT_TARGET.ALLY:
			{
				// ALLY walks exactly eight enemy slots by a fixed count, so m_EnemyParam must have
				// at least eight entries. Empty slots get -1, which the apply loop skips.
				targetAilmentMember = new int[8];
				
				for ( int i=0; i<8; i++ )
				{
					if ( m_EnemyParam[i] == null )
					{
						targetAilmentMember[i] = -1;
						continue;
					}
					targetAilmentMember[i] = m_EnemyParam[i].m_EnemyAilmentID;
				}
				
				break;
			}
			case (int)EATTACK_AILMENT_TARGET.ALL:
			{
				// ALL lists the same eight enemy slots and puts the party's ailment holder in the
				// ninth entry.
				targetAilmentMember = new int[9];
				
				for ( int i=0; i<8; i++ )
				{
					if ( m_EnemyParam[i] == null )
					{
						targetAilmentMember[i] = -1;
						continue;
					}
					targetAilmentMember[i] = m_EnemyParam[i].m_EnemyAilmentID;
				}
				targetAilmentMember[8] = Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment;
				
				break;
			}
			}
			
			// All four status_ailment fields are requested for every listed target, including
			// fields that are 0. The acting enemy's attack and max HP go along with each request.
			int[] addAilmentID = new int[]{ enemyActionParam.status_ailment1, enemyActionParam.status_ailment2, enemyActionParam.status_ailment3, enemyActionParam.status_ailment4 };
			if ( targetAilmentMember != null )
			{
				for ( int i=0; i<targetAilmentMember.Length; i++ )
				{
					if ( targetAilmentMember[i] == -1 )
					{
						continue;
					}
					
					for ( int j = 0; j < addAilmentID.Length; j++ )
					{
						Singleton<StatusAilmentsManager>.Instance.ReqAddAilment( targetAilmentMember[i]
						                                                         , addAilmentID[j]
						                                                         , m_EnemyParam[enemyIndex].m_EnemyAttack
						                                                         , m_EnemyParam[enemyIndex].m_EnemyHPMax );
					}
				}
			}
		}

		// Only branches that set attackMul get the ailment-based elementRate, while specialRate is
		// applied to every base.
		if ( attackMul == true )
		{
			attackResult = InGameUtil.AvoidErrorMultiple( elementRate, attackResult );
		}
		attackResult = InGameUtil.AvoidErrorMultiple( specialRate, attackResult );

		// Reads the five party slots once so each one can get its own element matchup below.
		CharaOnce[] playerPartyChara = new CharaOnce[]{ Singleton<InGameManager>.Instance.m_PlayerPartyChara[0],
			Singleton<InGameManager>.Instance.m_PlayerPartyChara[1],
			Singleton<InGameManager>.Instance.m_PlayerPartyChara[2],
			Singleton<InGameManager>.Instance.m_PlayerPartyChara[3],
			Singleton<InGameManager>.Instance.m_PlayerPartyChara[4],
		};

		float damageValue0 = 0f;
		float damageValue1 = 0f;
		float damageValue2 = 0f;
		float damageValue3 = 0f;
		float damageValue4 = 0f;

		// cnt counts only the slots that exist and have master data, and only those slots add
		// damage.
		int cnt = 0;
		
		if ( playerPartyChara[0] != null )
		{
			if ( playerPartyChara[0].m_bHasCharaMasterDataParam == true )
			{
				damageValue0 = InGameUtil.AvoidErrorMultiple( InGameUtil.GetSkillElementRate( enemyElement, playerPartyChara[0].m_CharaMasterDataParam.element ), attackResult );
				cnt++;
			}
		}
		if ( playerPartyChara[1] != null )
		{
			if ( playerPartyChara[1].m_bHasCharaMasterDataParam == true )
			{
				damageValue1 = InGameUtil.AvoidErrorMultiple( InGameUtil.GetSkillElementRate( enemyElement, playerPartyChara[1].m_CharaMasterDataParam.element ), attackResult );
				cnt++;
			}
		}
		if ( playerPartyChara[2] != null )
		{
			if ( playerPartyChara[2].m_bHasCharaMasterDataParam == true )
			{
				damageValue2 = InGameUtil.AvoidErrorMultiple( InGameUtil.GetSkillElementRate( enemyElement, playerPartyChara[2].m_CharaMasterDataParam.element ), attackResult );
				cnt++;
			}
		}
		if ( playerPartyChara[3] != null )
		{
			if ( playerPartyChara[3].m_bHasCharaMasterDataParam == true )
			{
				damageValue3 = InGameUtil.AvoidErrorMultiple( InGameUtil.GetSkillElementRate( enemyElement, playerPartyChara[3].m_CharaMasterDataParam.element ), attackResult );
				cnt++;
			}
		}
		if ( playerPartyChara[4] != null )
		{
			if ( playerPartyChara[4].m_bHasCharaMasterDataParam == true )
			{
				damageValue4 = InGameUtil.AvoidErrorMultiple( InGameUtil.GetSkillElementRate( enemyElement, playerPartyChara[4].m_CharaMasterDataParam.element ), attackResult );
				cnt++;
			}
		}
		
		// Dividing each value by cnt and summing gives the average of the member-specific element
		// damages. For example, a base of 1000 against four members with element rates 2.0, 1.0,
		// 1.0 and 0.5 gives 2000, 1000, 1000 and 500; divided by 4 and summed, that is 1125, and
		// the empty fifth slot adds 0.
		damageValue0 /= cnt;
		damageValue1 /= cnt;
		damageValue2 /= cnt;
		damageValue3 /= cnt;
		damageValue4 /= cnt;
		
		attackResult = damageValue0 + damageValue1 + damageValue2 + damageValue3 + damageValue4;
		
		// Truncates to a whole number before the reductions are applied.
		attackResult = (int) attackResult;
		
		float damageReduceValue = 0f;

		// リーダースキル(EFFECT_TYPEが0のみ)
		damageReduceValue = InGameUtil.GetLeaderSkillDamageDecrease( 0, enemyElement );
		// Each reduction factor is multiplied in turn, so the passive check below receives the
		// value already reduced by both leader skill factors.
		attackResult = InGameUtil.AvoidErrorMultiple( attackResult, damageReduceValue );

		// リーダースキル(EFFECT_TYPEが4のみ)
		damageReduceValue = InGameUtil.GetLeaderSkillDamageDecrease( 4, enemyElement );
		attackResult = InGameUtil.AvoidErrorMultiple( attackResult, damageReduceValue );

		// パッシブスキル
		damageReduceValue = InGameUtil.PassiveChkDamageReduce( enemyElement, enemyKind, enemySubKind, attackResult );
		attackResult = InGameUtil.AvoidErrorMultiple( attackResult, damageReduceValue );

		// Applies the last reduction on the truncated value using the party's ailment holder, and
		// its result replaces attackResult.
		attackResult = InGameUtil.DamageReduce( (int) attackResult, enemyElement, Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment, 0, false, false );

		//クリティカル・受けダメUPなど状態異常の反映
		StatusAilmentUtil.ActiveAttackFlag( m_EnemyParam[enemyIndex].m_EnemyAilmentID );

		// Negative results are clamped to 0 so DamageHP never receives a negative amount.
		if ( attackResult < 0 )
		{
			attackResult = 0;
		}

		// A damage_draw of 2, which the NONE/default branch also forces, sets noLimitDef; any
		// other value passes false.
		bool noLimitDef = ( damageCalc == 2 ) ? true : false;

		// This amount is also the return value, which EnemyAttackReaction later passes to
		// EnemyAttackAllCounter.
		Singleton<InGameManager>.Instance.m_PlayerParty.DamageHP( (int) attackResult , false, noLimitDef );

		if ( hToriEffect == true )
		{
			// Maps a card's current element to its replacement. Because m_CardElement is used as
			// the index it must be 0 to 7. Elements 1–7 map to param7, param2, param3, param5,
			// param6, param4 and param8 in that order, and element 0 maps to 0, meaning no fixed
			// replacement.
			int[] elementRandArray = new int[]
			{
				0,
				skillParamArray[6],
				skillParamArray[1],
				skillParamArray[2],
				skillParamArray[4],
				skillParamArray[5],
				skillParamArray[3],
				skillParamArray[7],
			};
			
			for ( int i = 0; i < m_BattleHandCardParam.Length; i++ )
			{
				if (m_BattleHandCardParam[i] == null)
				{
					continue;
				}

				int lastElement = m_BattleHandCardParam[i].m_CardElement;

				// remakeType is param1. With RANDOM, a card with no fixed replacement gets a
				// random element from m_EnemySkillHandCardRemake.GetRand(1, 8); with any other
				// type, such cards keep their element.
				int remakeType = skillParamArray[0];
				if ( remakeType == (int)EREMAKE_TYPE.RANDOM )
				{
					if ( elementRandArray[lastElement] != 0 )
					{
						skillParam[i] = elementRandArray[lastElement];
					}
					else
					{
						skillParam[i] = (int)m_EnemySkillHandCardRemake.GetRand(1, 8);
					}
				}
				else
				{
					if ( elementRandArray[lastElement] != 0 )
					{
						skillParam[i] = elementRandArray[lastElement];
					}
				}
			}
			
			// Applies the new elements only after every card has been decided. Each nonzero entry
			// sets the element, redraws the card by its m_CardIndex and plays the effect at that
			// hand position.
			for ( int i=0; i<skillParam.Length; i++ )
			{
				if ( skillParam[i] != 0 )
				{
					m_BattleHandCardParam[i].m_CardElement = skillParam[i];
					ChangeCardDesign(m_BattleHandCardParam[i].m_CardIndex);
					BattleUtil.PlayHandCardEffect(i, Singleton<SceneObjReferGameMain>.Instance.m_EffectHandCardDestroy);
				}
			}
		}

		// Returns the clamped amount that was sent to DamageHP.
		return (int) attackResult;
	}
	
	//====================================================================================================
	/**
	 * フンバリ判定
	 * 
	 * @param	(int)	プレイヤーのHP
	 * 
	 * @return	void
	 */
	//====================================================================================================
	private void EnemyAttackAllFunbari( int playerHP )
	{
		// These hold the outputs of PassiveChkFunbari (which member, body number and skill type)
		// and are read only when it succeeds.
		ESKILLTYPE funbariSkillType = ESKILLTYPE.eLINKPASSIVE;
		int funbariChara = -1;
		uint funbariBodyNo = 0;

		bool funbari = false;

		// Last-stand checks are tried in priority order: the friend slot leader skill, then
		// the leader slot one, then passive or link passive skills. At most one triggers for each hit.
		if ( funbari == false )
		{
			// playerHP is the party HP cached before the hit. Each check also receives the party's
			// current and max HP after damage was applied.
			if ( InGameUtil.GetLeaderSkillFunbari( GlobalDefine.MAX_PLAYER_CHARA_SLOT - 1, Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP, Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHPMax, playerHP ) )
			{
				Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
		
				funbari = true;
				m_RequestCaption = (int)ECAPTION.eLEADERSKILL;

				DrawSkillCutinManager.SkillCutinLeader( GlobalDefine.MAX_PLAYER_CHARA_SLOT - 1 );
			}
			else if ( InGameUtil.GetLeaderSkillFunbari( 0, Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP, Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHPMax, playerHP ) )
			{
				Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();

				funbari = true;
				m_RequestCaption = (int)ECAPTION.eLEADERSKILL;

				DrawSkillCutinManager.SkillCutinLeader( 0 );
			}
			else if ( InGameUtil.PassiveChkFunbari( Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP, Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHPMax, playerHP, ref funbariChara, ref funbariBodyNo, ref funbariSkillType ) )
			{
				// The caption follows the skill type that fired; any other type keeps
				// ePASSIVESKILL.
				int callType = (int)ECAPTION.ePASSIVESKILL;

				switch (funbariSkillType)
				{
				case ESKILLTYPE.ePASSIVE:
					callType = (int)ECAPTION.ePASSIVESKILL;
					break;
				case ESKILLTYPE.eLINKPASSIVE:
					callType = (int)ECAPTION.eLINKPASSIVE;
					break;
				}

				Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
				
				funbari = true;
				m_RequestCaption = callType;

				DrawSkillCutinManager.SkillCutinRequest( funbariChara, funbariBodyNo, funbariSkillType );
			}
		}

		// A successful check sets the party's total HP directly to 1 after the damage has already
		// landed, then starts the cut-in. m_SkillTitle lets EnemyAttackReaction switch the caption
		// back to the enemy phase later.
		if ( funbari == true )
		{
			Singleton<DrawSkillCutinManager>.Instance.CutinStart2();
			Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP = 1;
			funbari = false;
			m_SkillTitle = true;
		}
	}

	/// <summary>
	/// Asks PassiveChkDamageReduceFullHP, given the party HP before the hit, whether a member's
	/// passive or link passive fired, and if so requests that skill's cut-in and caption without
	/// changing HP. It runs before EnemyAttackAllFunbari, so when both fire, the funbari caption is
	/// the one left in m_RequestCaption.
	/// </summary>
	private void EnemyAttackCutinDamagePlayer( int playerHP )
	{
		CharaOnce[] checkChara = null;
		MasterDataSkillPassive skillPassive = null;

		ESKILLTYPE type = ESKILLTYPE.ePASSIVE;
		// 5 marks "no member", since party slots are 0–4. The check leaves it at 5 when nothing
		// fires.
		int funbariChara = 5;
		int funbariSkill = 0;
		bool isSkill = false;

		if ( isSkill == false )
		{
			InGameUtil.PassiveChkDamageReduceFullHP( playerHP, ref funbariChara, ref type );
			if ( funbariChara != 5 )
			{
				checkChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
				if ( checkChara == null )
				{
					return;
				}
				if ( checkChara[funbariChara] == null || checkChara[funbariChara].m_bHasCharaMasterDataParam == false)
				{
					return;
				}
				
				switch ( type )
				{
				case ESKILLTYPE.ePASSIVE:
				{
					// A passive skill is looked up from the member's own skill_passive. Any
					// missing data ends the method without a cut-in.
					MasterDataParamChara charaParamLH = checkChara[funbariChara].m_CharaMasterDataParam;
					if ( charaParamLH == null )
					{
						return;
					}
					InGameUtil.GetMasterDataSkillPassiveChached( charaParamLH.skill_passive, out skillPassive );
					if( skillPassive == null )
					{
						return;
					}
					funbariSkill = (int)ECAPTION.ePASSIVESKILL;
					break;
				}
				case ESKILLTYPE.eLINKPASSIVE:
				{
					// A link passive is found through the linked character's ID
					// (m_LinkParam.m_CharaID) and that character's link_skill_passive.
					if ( checkChara[funbariChara].m_LinkParam == null )
					{
						return;
					}
					MasterDataParamChara supportCharaParamLH = null;
					InGameUtil.GetMasterDataCharaParamChached( checkChara[funbariChara].m_LinkParam.m_CharaID, out supportCharaParamLH );
					if ( supportCharaParamLH == null )
					{
						return;
					}
					InGameUtil.GetMasterDataSkillPassiveChached( supportCharaParamLH.link_skill_passive, out skillPassive );
					if( skillPassive == null )
					{
						return;
					}
					funbariSkill = (int)ECAPTION.eLINKPASSIVE;
					break;
				}
				}
				isSkill = true;
			}
		}
		
		if ( isSkill == true )
		{
			Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
			// The resolved skill's fix_id and the member's slot choose the cut-in.
			DrawSkillCutinManager.SkillCutinRequest( funbariChara, skillPassive.fix_id, type );
			Singleton<DrawSkillCutinManager>.Instance.CutinStart2();
			m_RequestCaption = funbariSkill;
			m_SkillTitle = true;
		}
	}

	/// <summary>
	/// Runs counter and counter-heal checks on all five party slots, first for passives and then
	/// for link passives. Any success sets m_SkillCounter together with m_PassiveSkillCounter or
	/// m_LinkPassiveCounter. These flags are only set here, never cleared.
	/// </summary>
	private void EnemyAttackAllCounter( int enemyIndex, int damageValue )
	{
		// A hit of 0 or less, such as a heal or field action, triggers no counter.
		if ( damageValue <= 0 )
		{
			return;
		}

		BattleSkillActivity[] skillPassiveActivity = m_SkillRequestPassive.m_SkillActivityArray;
		for (int i = 0; i < 5; i++ )
		{
			if ( InGameUtil.PassiveChkSkillCounter( skillPassiveActivity, i, damageValue, enemyIndex, ESKILLTYPE.ePASSIVE ) )
			{
				m_SkillCounter = true;
				m_PassiveSkillCounter = true;
			}
			if ( InGameUtil.PassiveChkSkillCounterHeal( skillPassiveActivity, i, damageValue, enemyIndex, ESKILLTYPE.ePASSIVE ) )
			{
				m_SkillCounter = true;
				m_PassiveSkillCounter = true;
			}
		}
		
		BattleSkillActivity[] skillLinkPassiveActivity = m_SkillRequestLinkPassive.m_SkillActivityArray;
		for (int i = 0; i < 5; i++ )
		{
			if ( InGameUtil.PassiveChkSkillCounter( skillLinkPassiveActivity, i, damageValue, enemyIndex, ESKILLTYPE.eLINKPASSIVE ) )
			{
				m_SkillCounter = true;
				m_LinkPassiveCounter = true;
			}
			if ( InGameUtil.PassiveChkSkillCounterHeal( skillLinkPassiveActivity, i, damageValue, enemyIndex, ESKILLTYPE.eLINKPASSIVE ) )
			{
				m_SkillCounter = true;
				m_LinkPassiveCounter = true;
			}
		}
	}
	
	//====================================================================================================
	/**
	 * 敵全体攻撃の演出
	 * 
	 * @param	(int)	対象者
	 * @param	(MasterDataEnemyActionParam)
	 * 
	 * @return	void
	 */
	//====================================================================================================
	private void EnemyAttackAllEffect( int enemyIndex, MasterDataEnemyActionParam actionParam )
	{
		if ( enemyIndex < 0 || enemyIndex >= m_EnemyParam.Length )
		{
			return;
		}

		if ( m_EnemyObjectCharaAnim == null || m_EnemyObjectCharaAnim[enemyIndex] == null || m_EnemyParam == null || m_EnemyParam[enemyIndex] == null )
		{
			return;
		}
		
		if ( Singleton<EffectManager>.Instance == null )
		{
			return;
		}

		int attackMotion;
		int shakeScreen;
		int damageEffect;
		int effectId;
		int seId;

		if ( actionParam != null )
		{
			attackMotion = actionParam.attack_motion;
			shakeScreen = actionParam.shake_screen;
			damageEffect = actionParam.damage_effect;
			effectId = actionParam.effect_id;
			seId = actionParam.se_id;
		}
		else
		{
			// Without an action param, the standard attack presentation is used: motion, shake and
			// damage effect, no skill effect, and the normal enemy attack SE.
			attackMotion = (int)GlobalDefine.eFlag.ON;
			shakeScreen = (int)GlobalDefine.eFlag.ON;
			damageEffect = (int)GlobalDefine.eFlag.ON;
			effectId = (int)GlobalDefine.eFlag.OFF;
			seId = (int)SEID.SE_BATLE_ATTACK_EN_NORMAL;
		}

		if ( attackMotion != (int)GlobalDefine.eFlag.OFF )
		{
			m_EnemyObjectCharaAnim[enemyIndex].Play( "EnemyAttack00" );
		}

		if ( shakeScreen != (int) GlobalDefine.eFlag.OFF )
		{
			// Shakes the party UI group, 40 by 40 for 0.8, but only if that group has a CtrUIShake
			// component.
			CtrUIShake shake = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupInGameParty.GetComponent<CtrUIShake>();
			if( shake )
			{
				Vector3 power;
				power.x = 40;
				power.y = 40;
				power.z = 0;
				shake.ShakeRequest( power, 0.8f );
			}
		}

		if ( damageEffect == (int) GlobalDefine.eFlag.ON )
		{
			if ( Singleton<EffectManager>.Instance != null )
			{
				GameObject effect2D = null;

				// Uses the enemy's native element from master data, not an ELEMENT_ATTACK
				// override. Elements without a case leave effect2D null, so no damage effect is
				// shown.
				int element = m_EnemyParam[enemyIndex].m_EnemyMasterParamChara.element;
				switch (element)
				{
				case (int)MasterDataDefineLabel.ELEMENT_TYPE.FIRE:
					effect2D = Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjPlayerDamage[(int)MasterDataDefineLabel.ELEMENT_TYPE.FIRE];
					break;
				case (int)MasterDataDefineLabel.ELEMENT_TYPE.WATER:
					effect2D = Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjPlayerDamage[(int)MasterDataDefineLabel.ELEMENT_TYPE.WATER];
					break;
				case (int)MasterDataDefineLabel.ELEMENT_TYPE.WIND:
					effect2D = Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjPlayerDamage[(int)MasterDataDefineLabel.ELEMENT_TYPE.WIND];
					break;
				case (int)MasterDataDefineLabel.ELEMENT_TYPE.NAUGHT:
					effect2D = Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjPlayerDamage[(int)MasterDataDefineLabel.ELEMENT_TYPE.NAUGHT];
					break;
				case (int)MasterDataDefineLabel.ELEMENT_TYPE.LIGHT:
					effect2D = Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjPlayerDamage[(int)MasterDataDefineLabel.ELEMENT_TYPE.LIGHT];
					break;
				case (int)MasterDataDefineLabel.ELEMENT_TYPE.DARK:
					effect2D = Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjPlayerDamage[(int)MasterDataDefineLabel.ELEMENT_TYPE.DARK];
					break;
				}
				
				if (effect2D != null)
				{
					Vector3 vec = GlobalDefine.VECTOR_ZERO;
					GameObject objEffect = Singleton<EffectManager>.Instance.CreateEffect2D( ref vec, effect2D, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot );
					if (objEffect != null)
					{
						//--位置調整------------
						vec = Singleton<SceneObjReferGameMain>.Instance.m_AnchorBottom.transform.position;
						objEffect.transform.position = vec;

						vec = objEffect.transform.localPosition;
						vec.z = -700f;
						objEffect.transform.localPosition = vec;

						//--スケーリング------------
						vec = objEffect.transform.localScale;
						vec.x = 480f;
						vec.y = 480f;
						vec.z = 480f;
						objEffect.transform.localScale = vec;
					}
				}
			}
		}

		if ( effectId != 0 )
		{
			GameObject prefab = null;
			int effectType = 0;
			// GetSkillEffect fills in the type and prefab. Type 2 plays on the acting enemy, 0 at
			// the battle center and 1 at the screen bottom; any other type plays nothing.
			InGameUtil.GetSkillEffect( effectId, ref effectType, ref prefab );

			switch ( effectType )
			{
			case 2:
			{
				BattleUtil.PlayEffectEnemyOnce( enemyIndex, prefab );
				break;
			}
			case 0:
			{
				BattleUtil.PlayEffectBattleCenter( prefab );
				break;
			}
			case 1:
			{
				BattleUtil.PlayEffectScreenButtom( prefab );
				break;
			}
			}
		}

		if ( seId != 0 )
		{
			// A nonzero se_id is cast straight to SEID; 0 plays no sound.
			SoundUtil.PlaySE( (SEID) seId );
		}
	}

	//====================================================================================================
	/**
	 * 敵アクションテーブル選択
	 * 
	 * @param	void
	 * 
	 * @return	void
	 */
	//====================================================================================================
	private void EnemyActionTableSelectAll()
	{
		EnemyActionTableControl actionTableCtlr = null;
		// Selects this turn's action table for every living enemy that has a controller. An
		// enemy's m_abEnemyActionSwitch flag is set when the selected table has a switch
		// parameter, and this method only sets flags, never clears them.
		for ( int i = 0; i < m_EnemyParam.Length; i++ )
		{
			if ( m_EnemyParam[i] == null )
			{
				continue;
			}
			if ( m_EnemyParam[i].isDead == true )
			{
				continue;
			}

			actionTableCtlr = EnemyActionTableControlManager.GetEnemyActCtlr( i );
			if ( actionTableCtlr == null )
			{
				continue;
			}

			actionTableCtlr.SelectActionTable();
			if ( actionTableCtlr.m_ActionSwitchParamID != (int)GlobalDefine.eFlag.OFF )
			{
				m_abEnemyActionSwitch[i] = true;
			}
		}
	}

	//====================================================================================================
	/**
	 * 敵アクションテーブル選択後の
	 * アクションスイッチの表示判定
	 * 
	 * @param	void
	 * 
	 * @return	void
	 */ 
	//====================================================================================================
	private void CheckEnemyActionSwitchTable()
	{
		EnemyActionTableControl actionTableCtlr = null;
		// Uses the same filter as EnemyActionTableSelectAll but asks the controller's
		// CheckActionSwitch, again only setting flags.
		for ( int i = 0; i < m_EnemyParam.Length; i++ )
		{
			if ( m_EnemyParam[i] == null || m_EnemyParam[i].isDead == true )
			{
				continue;
			}

			actionTableCtlr = EnemyActionTableControlManager.GetEnemyActCtlr( i );
			if ( actionTableCtlr == null )
			{
				continue;
			}

			if ( actionTableCtlr.CheckActionSwitch() )
			{
				m_abEnemyActionSwitch[i] = true;
			}
		}
	}

	//====================================================================================================
	/**
	 * 敵アクションテーブルの選択後、
	 * 初手攻撃用のアクションIDがあるかを判定する
	 * 
	 * @param	void
	 * 
	 * @return	(bool)
	 */
	//====================================================================================================
	private bool EnemyActionTableCheckFirstAttack()
	{
		EnemyActionTableControl actionTableCtlr = null;
		MasterDataEnemyActionParam retFirstAttack = null;
		// Stops at the first enemy slot whose controller has a first-attack action and returns
		// true. Unlike the two methods above, it does not skip dead enemies.
		for ( int i = 0; i < m_EnemyParam.Length; i++ )
		{
			if ( m_EnemyParam[i] == null )
			{
				continue;
			}

			actionTableCtlr = EnemyActionTableControlManager.GetEnemyActCtlr( i );
			if ( actionTableCtlr == null )
			{
				continue;
			}

			retFirstAttack = actionTableCtlr.GetActionFirstAttack();
			if ( retFirstAttack == null )
			{
				continue;
			}
			break;
		}
		return ( retFirstAttack != null ) ? true : false;
	}
	#endregion
	//====================================================================================================
	//====================================================================================================
	//Evolve
	//====================================================================================================
	//====================================================================================================
	private EBATTLE_STEP EnemyEvolveDirection()
	{
		SceneObjReferGameMain refScene = Singleton<SceneObjReferGameMain>.Instance;
		SceneGoesParam refSceneGoes = Singleton<SceneGoesParam>.Instance;
		
		// The next step is read from the entry after the current one in m_BattleStepArray and is
		// returned whether or not the direction plays.
		EBATTLE_STEP ret = m_BattleStepArray[(int)m_BattleStep + 1];

		if( refScene == null ||  refScene.m_GameObjEvolve == null || refSceneGoes == null || refSceneGoes.m_SceneGoesParamToGameMain == null )
		{
			return ret;
		}

		// The evolve type comes from the quest mission. DEBUG plays only the completion SE, while
		// every other type enables the evolve object once and plays the voice and the SE.
		int type = MasterDataUtil.GetInGameEvolveType( refSceneGoes.m_SceneGoesParamToGameMain.m_QuestMissionID );
		switch (type)
		{
		case (int)EEVOLVE.DEBUG:
			SoundUtil.PlaySE(SEID.SE_MM_D10_EVOLVE_COMP);
			break;
		case (int)EEVOLVE.TUTORIAL:
		case (int)EEVOLVE.NORMAL:
		default:
			UnityUtil.SetObjectEnabledOnce(refScene.m_GameObjEvolve, true);
			SoundUtil.PlaySE(SEID.VOICE_INGAME_MM_EVOLVE);
			SoundUtil.PlaySE(SEID.SE_MM_D10_EVOLVE_COMP);
			break;
		}
		return ret;
	}

	/// <summary>
	/// Polled each frame. Returns false while reaction entries remain, and returns true only on the
	/// call that finds none left, after calling DeadEnemy. At most one reaction finishes per call,
	/// and bCounter decides whether counters are checked.
	/// </summary>
	private bool EnemyAttackReaction( bool bCounter )
	{
		// Counts down the pause between reactions, which is set to a random delay after each one.
		m_EnemyTurnDelta -= Time.deltaTime;
		if ( m_EnemyTurnDelta > 0 )
		{
			return false;
		}
		m_EnemyTurnDelta = 0;

		MasterDataEnemyActionParam[] enemyReactParam = new MasterDataEnemyActionParam[EnemyAbility.enemyReactParam.Length];
		int[] enemyReactIdx = new int[EnemyAbility.enemyReactIdx.Length];

		// enemyReactParam and enemyReactIdx are parallel arrays: entry i is an action and the
		// index of the enemy that performs it. m_anEnemyNextActionID is indexed by the same i.
		enemyReactParam = EnemyAbility.enemyReactParam;
		enemyReactIdx = EnemyAbility.enemyReactIdx;

		MasterDataEnemyActionParam enemyActionParam = null;
		BattleEnemy enemyParam = null;
		int i;
		int enemyIndex = 0;
		bool enemyExAttackedFlag = false;

		// The loop starts at m_EnemyTurnAccess so finished entries are not repeated. Any early
		// return leaves it unchanged, so the next frame re-enters the same entry and repeats the
		// steps before the one it waited on. m_bPlayVoice and m_EnemyTextDisplay keep those
		// repeats from replaying the voice or the close animation.
		for ( i = m_EnemyTurnAccess; i < enemyReactParam.Length; i++ )
		{
			// m_EnemyTurnWait adds up over frames until it reaches ENEMY_TURN_WAIT_TIME, and is
			// reset to 0 after each reaction or chain.
			m_EnemyTurnWait += Time.deltaTime;
			if ( m_EnemyTurnWait < ENEMY_TURN_WAIT_TIME ) return false;

			enemyIndex = enemyReactIdx[i];
			enemyParam = m_EnemyParam[enemyIndex];
			// Missing or dead enemies are skipped within the same call without resetting the wait.
			if ( enemyParam == null || enemyParam.m_EnemyHP <= 0 )
			{
				continue;
			}

			// A nonzero next ID means a chained follow-up, which is loaded from master data
			// instead of the reaction table.
			if ( m_anEnemyNextActionID[i] == 0 )
			{
				enemyActionParam = enemyReactParam[i];
			}
			else
			{
				m_EnemyTurnWait += Time.deltaTime;
				if ( m_EnemyTurnWait < ENEMY_TURN_WAIT_TIME ) return false;

				enemyActionParam = MasterDataUtil.GetMasterDataEnemyActionParam( m_anEnemyNextActionID[i] );
			}
			if ( enemyActionParam == null )
			{
				continue;
			}
			// Once an action is found the call returns false even if that action finishes; only a
			// call that finds no entries left reaches DeadEnemy.
			enemyExAttackedFlag = true;

			// Waits while a cut-in, such as one from the previous hit, is still running. After
			// that, m_SkillTitle switches the caption back to the enemy phase once.
			if ( Singleton<DrawSkillCutinManager>.Instance.isRunning ) return false;
			if ( m_SkillTitle == true && m_RequestCaption != (int)ECAPTION.eENEMYPHASE )
			{
				m_SkillTitle = false;
				m_RequestCaption = (int)ECAPTION.eENEMYPHASE;
			}

			if( m_bPlayVoice == false )
			{
				MasterDataAudioData masterAudioData = MasterDataUtil.GetMasterDataAudioDataFromID( enemyActionParam.audio_data_id );
				if( masterAudioData != null )
				{
					SoundUtil.PlayVoice( masterAudioData.fix_id );
					m_bPlayVoice = true;
				}
			}
			// This runs again on every frame the entry is revisited while the text or close
			// animation is still pending.
			EnemyAttackAllMessage( enemyIndex, enemyActionParam );

			// A named skill keeps its message up until m_EnemyTextDelta runs out. The first frame
			// after that starts the close animation and returns, and later frames wait for it to
			// end before closing the message.
			if ( enemyActionParam != null && enemyActionParam.skill_name != string.Empty )
			{
				m_EnemyTextDelta -= Time.deltaTime;
				if ( m_EnemyTextDelta > 0 ) return false;
				m_EnemyTextDelta = 0;
			}

			if ( m_EnemyTextDisplay == false )
			{
				EnemyAttackAllMessageCloseAnim();
				m_EnemyTextDisplay = true;
				return false;
			}

			if ( EnemyAttackAllMessageCloseAnimIsPlaying() == true ) return false;

			EnemyAttackAllMessageClose();
			
			// The HP before damage is cached so the cut-in and funbari checks can use it. The
			// order is damage, cut-in, funbari, counter, then effect.
			int cashPlayerHP = Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP;
			int damageValue = EnemyAttackAllDamage( enemyIndex, enemyActionParam );

			EnemyAttackCutinDamagePlayer( cashPlayerHP );
			EnemyAttackAllFunbari( cashPlayerHP );
			if ( bCounter == true )
			{
				EnemyAttackAllCounter( enemyIndex, damageValue );
			}
			EnemyAttackAllEffect( enemyIndex, enemyActionParam );

			// add_fix_id chains another action. The follow-up ID is stored in slot i, the timers
			// are reset, and m_EnemyTurnAccess is not advanced, so the same enemy acts again after
			// a new delay. attackFlag and the icon update wait for the last action in the chain.
			if ( enemyActionParam.add_fix_id > 0 )
			{
				m_anEnemyNextActionID[i] = enemyActionParam.add_fix_id;
				m_EnemyTurnWait = 0f;
				m_EnemyTurnDelta = (float)RandManager.GetRand( 20, 30 ) * 0.01f;
				m_EnemyTextDisplay = false;
				m_bPlayVoice = false;
				return false;
			}
			m_anEnemyNextActionID[i] = 0;

			StatusAilmentUtil.ActiveAttackFlag( enemyParam.m_EnemyAilmentID );
			enemyParam.attackFlag = true;

			if ( m_EnemyObjectAilmentIcon[enemyIndex] != null )
			{
				StatusAilmentChara ailmentChara = StatusAilmentUtil.GetAilmentChara( enemyParam.m_EnemyAilmentID );
				if ( ailmentChara != null )
				{
					m_EnemyObjectAilmentIcon[enemyIndex].SetStatus( ailmentChara );
				}
			}

			// Moves to the next entry, resets the per-reaction state and breaks, so only one
			// reaction finishes per call.
			m_EnemyTurnAccess = i + 1;
			m_EnemyTurnWait = 0f;
			// GetRand(20, 30) × 0.01 gives a pause of about 0.20 to 0.30 seconds before the next
			// reaction.
			m_EnemyTurnDelta = (float)RandManager.GetRand( 20, 30 ) * 0.01f;
			m_EnemyTextDisplay = false;
			m_bPlayVoice = false;
			break;
		}
		if ( enemyExAttackedFlag )
		{
			return false;
		}
		
		DeadEnemy();
		return true;
	}

	//====================================================================================================
	/**
	 * 状態異常遅延管理 
	 * 
	 * @param	(int)					nCharaIndex
	 * @param	(BattleSkillTarget[])	acTarget
	 * @param	(int)					nAilmentTarget
	 * @param	(int[])					anAilment
	 * 
	 * @return	void
	 */
	//====================================================================================================
	public void ReserveDelayAilment( int nCharaIndex, ref BattleSkillTarget[] acTarget, int nAilmentTarget, ref int[] anAilment )
	{
		// Queues a skill's targets and ailment IDs in the first empty slot of m_acDelayAilment.
		// The request is dropped when either array is null, the owner is -1 or the queue is full.
		if ( acTarget == null ) return;
		if ( anAilment == null ) return;
		if ( nCharaIndex == -1 ) return;

		int nEmptyIndex = -1;
		int nQueSize = m_acDelayAilment.Length;
		for ( int index=0; index<nQueSize; ++index )
		{
			if ( m_acDelayAilment[index] == null )
			{
				nEmptyIndex = index;
				break;
			}
		}
		//===========================================
		if ( nEmptyIndex < 0 )
		{
			return;
		}
		//===========================================
		if ( m_bDelayAilment )
		{
			// Once something has been queued since the last ClearDelayAilment, a new request is
			// kept only if CheckAilmentDif finds a difference against at least one queued entry. A
			// request matching every queued entry is dropped.
			bool bDif = false;
			
			nQueSize = m_acDelayAilment.Length;
			for ( int index=0; index<nQueSize; ++index )
			{
				if ( m_acDelayAilment[index] == null ) continue;
				
				if ( !CheckAilmentDif ( m_acDelayAilment[index].m_statusAilment,m_acDelayAilment[index].m_statusAilment_target,anAilment,nAilmentTarget ) ) continue;
				
				bDif = true;
				break;
			}
			
			if ( bDif == false ) return;
		}

		m_bDelayAilment = true;

		m_acDelayAilment[nEmptyIndex] = new BattleSkillActivity ();

		// New arrays are allocated so the queued entry does not share the caller's arrays. Null
		// targets stay null, and the ailment IDs are copied value by value.
		m_acDelayAilment[nEmptyIndex].m_SkillParamTarget = new BattleSkillTarget[acTarget.Length];
		m_acDelayAilment[nEmptyIndex].m_statusAilment = new int[anAilment.Length];

		m_acDelayAilment[nEmptyIndex].m_SkillParamOwnerNum = nCharaIndex;
		m_acDelayAilment[nEmptyIndex].m_statusAilment_target = nAilmentTarget;

		nQueSize = m_acDelayAilment[nEmptyIndex].m_SkillParamTarget.Length;
		for ( int index=0; index<nQueSize; ++index )
		{
			if ( acTarget[index] == null ) continue;
			m_acDelayAilment[nEmptyIndex].m_SkillParamTarget[index] = new BattleSkillTarget( acTarget[index] );
		}

		nQueSize = m_acDelayAilment[nEmptyIndex].m_statusAilment.Length;
		for ( int index=0; index<nQueSize; ++index )
		{
			m_acDelayAilment[nEmptyIndex].m_statusAilment[index] = anAilment[index] ;
		}
	}
	//======================================
	public void ClearDelayAilment()
	{
		// Resetting the flag means the next reservation is accepted without the duplicate test,
		// and nulling every entry frees all slots.
		m_bDelayAilment = false;
		for ( int index=0,nQueSize=m_acDelayAilment.Length; index<nQueSize; ++index )
		{
			//===========================================
			if ( m_acDelayAilment[index] == null ) continue;
			
			m_acDelayAilment[index].m_SkillParamTarget = null;
			m_acDelayAilment[index].m_statusAilment = null;
			
			m_acDelayAilment[index] = null;
		}
	}
	/// <summary>
	/// Returns true when some pair of nonzero IDs with master data differs in category, or when the
	/// targets differ; the target test only counts once such a pair exists. For example, LH {5}
	/// with target 1 and RH {7} with target 1, both in the same category, gives false, while RH
	/// target 2 gives true. Null arrays, or arrays with only 0 or unknown IDs, give false.
	/// </summary>
	private bool CheckAilmentDif( int[] anAilmentIDLH, int nAilmentTargetLH, int[] anAilmentIDRH, int nAilmentTargetRH )
	{
		if ( anAilmentIDLH == null || anAilmentIDRH == null ) return false;
		
		MasterDataStatusAilmentParam dataMasterBuffLH = null;
		MasterDataStatusAilmentParam dataMasterBuffRH = null;
		
		for ( int indexLH = 0; indexLH < anAilmentIDLH.Length; ++indexLH )
		{
			if( anAilmentIDLH[indexLH] == 0 ) continue;
			
			dataMasterBuffLH = MasterDataUtil.GetMasterDataStatusAilmentParam( anAilmentIDLH[indexLH] );
			if( dataMasterBuffLH == null ) continue;
			
			for ( int indexRH = 0; indexRH < anAilmentIDRH.Length; ++indexRH )
			{
				if( anAilmentIDRH[indexRH] == 0 ) continue;
				
				dataMasterBuffRH = MasterDataUtil.GetMasterDataStatusAilmentParam( anAilmentIDRH[indexRH] );
				if( dataMasterBuffRH == null ) continue;
				
				if ( dataMasterBuffLH.category != dataMasterBuffRH.category || nAilmentTargetLH != nAilmentTargetRH )
				{
					return true;
				}
			}
		}
		return false;
	}

}
