/*
 * Builds the boost skills that fire when confirmed active skills sit on boost fields, and applies
 * boost effects to the battle. ActivityBoostSkill reads BattleManager's confirmed requests and
 * boost-field flags and fills m_SkillRequestBoost, after which CutinStart queues one cut-in per
 * filled slot. ActivityBoostSkill also records the last boost's element, which AttackElementTarget
 * uses to pick a target. The effect methods change hand cards, the fields, the limit-break counter
 * and party ailments through the battle singletons.
 */
using UnityEngine;

//==============================================
// ブーストスキル：ブーストパネルの上で発動したアクティブスキルの skill_boost_id
//==============================================
public class SkillBoost
{
	private SkillRequestParam	m_SkillRequestBoost	= new SkillRequestParam();
	/// <summary>
	/// Count of filled slots; ActivityBoostSkill packs entries from index 0, so slots at or past
	/// this count stay null.
	/// </summary>
	private int					m_BoostReqInputNum	= 0;
	/// <summary>
	/// ResetSkillRequestBoost does not clear this, so it keeps the last boost's element until
	/// another boost fires.
	/// </summary>
	private int					m_BoostElement		= 0;		// 最後に発動したブーストの属性

	public SkillRequestParam SkillRequestBoost	{ get { return m_SkillRequestBoost; } }
	public int BoostReqInputNum					{ get { return m_BoostReqInputNum; } }

	//! スキルにブーストスキルがあるか
	public bool CheckBoostSkill( BattleSkillReq cReq )
	{
		return GetBoostSkill( cReq ) != null;
	}

	/// <summary>
	/// Returns null for a null request, an unknown active skill or a skill_boost_id of 0; otherwise
	/// it returns the boost master row for that id.
	/// </summary>
	private static MasterDataSkillBoost GetBoostSkill( BattleSkillReq cReq )
	{
		if( cReq == null ) return null;
		MasterDataSkillActive cActive = null;
		InGameUtil.GetMasterDataSkillActiveChached( cReq.m_SkillParamSkillID, out cActive );
		if( cActive == null || cActive.skill_boost_id == 0 ) return null;
		return MasterDataUtil.GetBoostSkillParamFromID( cActive.skill_boost_id );
	}

	//! ブーストパネルで確定したスキルからブーストスキルを作る
	public void ActivityBoostSkill()
	{
		// Clears the previous request first, so an early return leaves no stale boosts behind.
		ResetSkillRequestBoost();
		BattleManager cBattle = Singleton<BattleManager>.Instance;
		if( cBattle == null || cBattle.m_AttackFixReq == null ) return;

		int nNum = cBattle.m_AttackFixReqInputNum;
		// Sized to all confirmed requests, since any of them could be on a boost field. For
		// example, 4 requests with 2 on boost fields fill slots 0 and 1 and leave slots 2 and 3
		// null.
		BattleSkillActivity[] acActivity = new BattleSkillActivity[nNum];
		for( int i = 0; i < nNum; i++ )
		{
			BattleSkillReq cReq = cBattle.m_AttackFixReq[i];
			if( cReq == null ) continue;
			int nField = cReq.m_SkillParamFieldNum;
			// Skips requests whose field number falls outside m_abBoostField or whose field is not
			// a boost field.
			if( nField < 0 || nField >= cBattle.m_abBoostField.Length || cBattle.m_abBoostField[nField] == false ) continue;

			MasterDataSkillBoost cBoost = GetBoostSkill( cReq );
			if( cBoost == null ) continue;
			MasterDataSkillActive cActive = null;
			// cActive is non-null here because GetBoostSkill returns a row only after finding this
			// same active skill.
			InGameUtil.GetMasterDataSkillActiveChached( cReq.m_SkillParamSkillID, out cActive );

			BattleSkillActivity cActivity = new BattleSkillActivity();
			cActivity.m_SkillParamOwnerNum	= cReq.m_SkillParamCharaNum;
			cActivity.m_SkillParamFieldID	= nField;
			cActivity.m_SkillParamSkillID	= cActive.skill_boost_id;
			cActivity.m_SkillType			= ESKILLTYPE.eBOOST;
			cActivity.m_Element				= cActive.skill_element;
			cActivity.m_Type				= cBoost.skill_type;
			cActivity.m_Category			= cBoost.skill_cate;
			cActivity.m_Param[0]			= cBoost.skill_value;
			cActivity.m_skill_power			= cBoost.skill_value;
			// Categories 1 and 2 get their targets from CreateHealTarget; every other category
			// targets through CreateTargetPlayer.
			if( cBoost.skill_cate == 1 || cBoost.skill_cate == 2 )
			{
				InGameUtil.CreateHealTarget( ref cActivity, true );
			}
			else
			{
				InGameUtil.CreateTargetPlayer( ref cActivity );
			}
			acActivity[m_BoostReqInputNum++] = cActivity;
			m_BoostElement = cActive.skill_element;
		}

		m_SkillRequestBoost.m_SkillActivityArray	= acActivity;
		// The cut-in id and end arrays have the same length, nNum, as the activity array, so
		// CutinStart can walk all three with one index.
		m_SkillRequestBoost.m_SkillCutinIDArray		= new int[nNum];
		m_SkillRequestBoost.m_SkillEndArray			= new bool[nNum];
	}

	public void CutinStart()
	{
		DrawSkillCutinManager cCutin = Singleton<DrawSkillCutinManager>.Instance;
		if( cCutin == null || m_SkillRequestBoost.m_SkillActivityArray == null ) return;

		// Clears queued cut-ins before adding the boost ones; CutinStart2 then plays what was
		// queued.
		cCutin.ClrSkillCutin();
		for( int i = 0; i < m_SkillRequestBoost.m_SkillActivityArray.Length; i++ )
		{
			// Empty slots keep -1 as their cut-in id.
			m_SkillRequestBoost.m_SkillCutinIDArray[i] = -1;
			if( m_SkillRequestBoost.m_SkillActivityArray[i] == null ) continue;
			m_SkillRequestBoost.m_SkillCutinIDArray[i] = DrawSkillCutinManager.SkillCutinBoost( m_SkillRequestBoost.m_SkillActivityArray[i] );
		}
		cCutin.CutinStart2();
	}

	public void ResetSkillRequestBoost()
	{
		m_SkillRequestBoost.m_SkillActivityArray	= null;
		m_SkillRequestBoost.m_SkillCutinIDArray		= null;
		m_SkillRequestBoost.m_SkillEndArray			= null;
		m_BoostReqInputNum = 0;
	}

	//------------------------------------------ ブースト効果
	private static void SetHandElement( int nIdx, int nElement )
	{
		BattleManager cBattle = Singleton<BattleManager>.Instance;
		BattleCard cCard = cBattle.m_BattleHandCardParam[nIdx];
		// Does nothing for a null card, an element of 0 or below, or a card that already has that
		// element, so unchanged cards get no redraw or effect. BattleManager is not checked here,
		// so callers check it first.
		if( cCard == null || nElement <= 0 || cCard.m_CardElement == nElement ) return;

		cCard.m_CardElement = nElement;
		cBattle.ChangeCardDesign( cCard.m_CardIndex );
		BattleUtil.PlayHandCardEffect( nIdx, Singleton<SceneObjReferGameMain>.Instance.m_EffectHandCardTransform );
	}

	//! 手札を全てスキルの属性にする
	public void ChangeHandPanel( BattleSkillActivity cActivity )
	{
		if( cActivity == null || Singleton<BattleManager>.Instance == null ) return;
		for( int i = 0; i < Singleton<BattleManager>.Instance.m_BattleHandCardParam.Length; i++ )
		{
			SetHandElement( i, cActivity.m_Element );
		}
	}

	//! 手札の m_Param[0] 属性をスキルの属性にする
	public void ChangeHandElement( BattleSkillActivity cActivity )
	{
		if( cActivity == null || Singleton<BattleManager>.Instance == null ) return;
		BattleCard[] acHand = Singleton<BattleManager>.Instance.m_BattleHandCardParam;
		for( int i = 0; i < acHand.Length; i++ )
		{
			// Only cards whose element equals m_Param[0] change. For example, with m_Param[0] = 2
			// and m_Element = 3, every element-2 card becomes element 3.
			if( acHand[i] != null && acHand[i].m_CardElement == cActivity.m_Param[0] ) SetHandElement( i, cActivity.m_Element );
		}
	}

	//! 全ての場をブーストパネルにする
	public void ChangeField()
	{
		if( Singleton<BattleManager>.Instance == null ) return;
		Singleton<BattleManager>.Instance.SwitchBoostField( EBOOST_CLEAR_MODE.eALL );
	}

	//! ブーストの属性が弱点の敵をターゲットにする
	public void AttackElementTarget()
	{
		BattleManager cBattle = Singleton<BattleManager>.Instance;
		if( cBattle == null ) return;
		// Picks the first living enemy, in array order, that is weak to m_BoostElement and makes
		// it the next target; if no enemy is weak, the target stays as it was.
		for( int i = 0; i < cBattle.m_EnemyParam.Length; i++ )
		{
			BattleEnemy cEnemy = cBattle.m_EnemyParam[i];
			if( cEnemy == null || cEnemy.isDead || cEnemy.m_EnemyMasterParamChara == null ) continue;
			if( InGameUtil.GetSkillElementAffinity( m_BoostElement, cEnemy.m_EnemyMasterParamChara.element ) != EDAMAGE_TYPE.eDAMAGE_TYPE_WEEK ) continue;
			cBattle.m_TargetEnemyNext	= i;
			cBattle.m_TargetEnemyUpdate	= true;
			return;
		}
	}

	//! リミットブレイクスキルの必要ターンを１減らす
	public void ReduceLBSTurn()
	{
		InGameUtil.AddLimitBreakSkill( 1 );
	}

	//! パーティの悪い状態異常を解除
	public void ClearAbstate()
	{
		if( Singleton<InGameManager>.Instance == null ) return;
		StatusAilmentUtil.DelAllStatusAilment( Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment );
	}
}
