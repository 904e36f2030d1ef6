/*
 * Rolls link skills for the party after active skills are confirmed. ActivityLinkSkill walks the
 * first LINK_SKILL_MAX party slots and finds each character's confirmed request in BattleManager.
 * For characters with link master data, it rolls link_skill_active against odds derived from the
 * link points, and each success fills m_SkillRequestLink from slot 0. ResetSkillRequestLink clears
 * the previous result before each roll.
 */
using UnityEngine;

//==============================================
// リンクスキル：このターンにアクティブスキルを発動したキャラのリンク相手が
// link_skill_active を確率（CharaLinkUtil.GetLinkSkillOdds：10000 分率）で発動する
//==============================================
public class SkillLink
{
	public const int LINK_SKILL_MAX = 5;		// 1キャラ1回

	private SkillRequestParam	m_SkillRequestLink	= new SkillRequestParam();
	private int					m_LinkReqInputNum	= 0;

	public SkillRequestParam skillRequestLink	{ get { return m_SkillRequestLink; } }
	public int linkReqInputNum					{ get { return m_LinkReqInputNum; } }

	public void ActivityLinkSkill()
	{
		ResetSkillRequestLink();
		BattleManager	cBattle	= Singleton<BattleManager>.Instance;
		InGameManager	cInGame	= Singleton<InGameManager>.Instance;
		if( cBattle == null || cInGame == null || cBattle.m_AttackFixReq == null || cInGame.m_PlayerPartyChara == null ) return;

		// One slot per party character allows at most five link skills; filled slots are packed
		// from 0, and m_LinkReqInputNum counts them.
		BattleSkillActivity[] acActivity = new BattleSkillActivity[LINK_SKILL_MAX];
		for( int nChara = 0; nChara < LINK_SKILL_MAX && nChara < cInGame.m_PlayerPartyChara.Length; nChara++ )
		{
			// このキャラが発動したスキル
			BattleSkillReq cReq = null;
			// Only the character's first confirmed request is used, and its field number becomes
			// the link skill's field.
			for( int i = 0; i < cBattle.m_AttackFixReqInputNum; i++ )
			{
				if( cBattle.m_AttackFixReq[i] != null && cBattle.m_AttackFixReq[i].m_SkillParamCharaNum == nChara )
				{
					cReq = cBattle.m_AttackFixReq[i];
					break;
				}
			}
			CharaOnce cChara = cInGame.m_PlayerPartyChara[nChara];
			if( cReq == null || cChara == null || cChara.m_LinkParam == null || cChara.m_LinkParam.m_bHasCharaMasterDataParam == false ) continue;

			MasterDataSkillActive cSkill = null;
			InGameUtil.GetMasterDataSkillActiveChached( cChara.m_LinkParam.m_cCharaMasterDataParam.link_skill_active, out cSkill );
			if( cSkill == null ) continue;

			// The skill fires only when the draw is below the odds, so odds of 0 never fire.
			if( RandManager.GetRand( 0, 10000 ) >= (uint)CharaLinkUtil.GetLinkSkillOdds( cSkill, cChara.m_LinkParam.m_CharaLinkPoint ) ) continue;

			BattleSkillActivity cActivity = new BattleSkillActivity();
			cActivity.m_SkillParamOwnerNum	= nChara;
			cActivity.m_SkillParamFieldID	= cReq.m_SkillParamFieldNum;
			cActivity.m_SkillParamSkillID	= cSkill.fix_id;
			cActivity.m_SkillType			= ESKILLTYPE.eLINK;
			cActivity.m_Effect				= cSkill.effect;
			cActivity.m_Element				= cSkill.skill_element;
			cActivity.m_Type				= cSkill.skill_type;
			cActivity.m_skill_chk_atk_combo	= 2;
			cActivity.m_skill_power			= cSkill.skill_value;
			cActivity.m_Param[0]			= cSkill.skill_value;
			// The critical flag is set when skill_critical_odds exceeds a second draw from 0 to
			// 100.
			cActivity.m_bCritical			= ( cSkill.skill_critical_odds > RandManager.GetRand( 0, 100 ) );
			acActivity[m_LinkReqInputNum++] = cActivity;
		}

		m_SkillRequestLink.m_SkillActivityArray	= acActivity;
		m_SkillRequestLink.m_SkillCutinIDArray	= new int[LINK_SKILL_MAX];
		m_SkillRequestLink.m_SkillEndArray		= new bool[LINK_SKILL_MAX];
	}

	public void ResetSkillRequestLink()
	{
		m_SkillRequestLink.m_SkillActivityArray	= null;
		m_SkillRequestLink.m_SkillCutinIDArray	= null;
		m_SkillRequestLink.m_SkillEndArray		= null;
		m_LinkReqInputNum = 0;
	}
}
