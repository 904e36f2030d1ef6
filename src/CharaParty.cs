/*
 * Sums a party of CharaOnce entries into one shared HP pool, per-element attack totals and a cost
 * total, then tracks that pool's HP and SP. PartySetup applies leader-skill HP rates and fills SP
 * to ESP_ID.eSP_MAX. PartySetupMenu skips leader skills and leaves SP untouched. Both go through
 * SetupTotal, and the HP and SP methods afterwards clamp against the maxima stored there and by
 * PartySetup.
 */
using UnityEngine;

//==============================================
// パーティ全体のパラメータ
//==============================================
[System.Serializable]
public class CharaParty
{
	public const int	PARTY_MEMBER_MAX	= 5;		// リーダー＋メンバー３＋フレンド
	public const float	DANGER_HP_RATE		= 0.2f;		// 危険状態になるＨＰ割合

	public int		m_PartyTotalHP;
	public int		m_PartyTotalHPMax;
	public int		m_PartyTotalSP;
	public int		m_PartyTotalSPMax;
	/// <summary>
	/// Indexed by element value. A member whose element is outside 0..7 adds to no slot.
	/// </summary>
	public int[]	m_PartyTotalAtk = new int[8];		// 属性別の攻撃力合計（添字は属性値）
	public int		m_PartyTotalCost;
	public bool		m_PartySetupOK;

	//! インゲームのパーティ作成：リーダースキル（リーダーとフレンド）のＨＰ補正込み
	public bool PartySetup( CharaOnce[] acChara )
	{
		// With no valid member the party is not marked ready, and HP and SP are left as they were.
		// The totals have already been reset to zero by then.
		if( SetupTotal( acChara, true ) == false )
		{
			return false;
		}
		m_PartyTotalHP		= m_PartyTotalHPMax;
		m_PartyTotalSPMax	= (int)ESP_ID.eSP_MAX;
		m_PartyTotalSP		= m_PartyTotalSPMax;
		m_PartySetupOK		= true;
		return true;
	}

	//! メニュー表示用のパーティ作成
	public void PartySetupMenu( CharaOnce[] acChara )
	{
		// The result is not checked, so the menu party is marked ready even with no valid member,
		// showing totals of 0.
		SetupTotal( acChara, false );
		m_PartyTotalHP	= m_PartyTotalHPMax;
		m_PartySetupOK	= true;
	}

	private bool SetupTotal( CharaOnce[] acChara, bool bLeaderSkill )
	{
		m_PartyTotalHPMax	= 0;
		m_PartyTotalCost	= 0;
		// Totals are reset before the null check, so a failed setup leaves zeros rather than the
		// previous party's values.
		for( int i = 0; i < m_PartyTotalAtk.Length; i++ ) m_PartyTotalAtk[i] = 0;
		if( acChara == null )
		{
			return false;
		}

		bool bFound = false;
		for( int i = 0; i < acChara.Length; i++ )
		{
			CharaOnce cChara = acChara[i];
			// Empty slots and members without a master row are skipped and add no HP, attack or
			// cost.
			if( cChara == null || cChara.m_bHasCharaMasterDataParam == false ) continue;

			bFound = true;
			float fHP = cChara.m_CharaHP;
			if( bLeaderSkill )
			{
				// Slot 0 and the last slot (index 4) each multiply this member's HP. For example,
				// 1000 HP with rates 1.5 and 2.0 gives 3000. Each member's product is truncated to
				// int before it is summed.
				fHP *= GetLeaderSkillHPRate( acChara, 0, cChara );
				fHP *= GetLeaderSkillHPRate( acChara, PARTY_MEMBER_MAX - 1, cChara );
			}
			m_PartyTotalHPMax += (int)fHP;

			int nElem = cChara.m_CharaMasterDataParam.element;
			if( nElem >= 0 && nElem < m_PartyTotalAtk.Length ) m_PartyTotalAtk[nElem] += cChara.m_CharaPow;

			m_PartyTotalCost += cChara.m_CharaMasterDataParam.party_cost;
			// A linked unit's cost is added on top of the member's own party_cost.
			if( cChara.m_LinkParam != null && cChara.m_LinkParam.m_CharaID != 0 )
			{
				m_PartyTotalCost += CharaLinkUtil.GetLinkUnitCost( cChara.m_LinkParam.m_CharaID );
			}
		}
		return bFound;
	}

	//! リーダースキルのＨＰ倍率（status 2:ＨＰ 3:攻撃とＨＰ）
	private static float GetLeaderSkillHPRate( CharaOnce[] acChara, int nOwner, CharaOnce cChara )
	{
		// A missing owner slot, an empty slot, or an owner without a master row gives rate 1.
		if( nOwner >= acChara.Length || acChara[nOwner] == null || acChara[nOwner].m_bHasCharaMasterDataParam == false ) return 1.0f;

		MasterDataSkillLeader cSkill = MasterDataUtil.GetLeaderSkillParamFromID( acChara[nOwner].m_CharaMasterDataParam.skill_leader );
		if( cSkill == null ) return 1.0f;

		// The element boost is tested first. When its active value is 2, the kind boost is never
		// consulted, even if the element does not match. Only status 2 or 3 affects HP.
		if( cSkill.skill_powup_elem_active == 2 )
		{
			if( cSkill.skill_powup_elem_type == cChara.m_CharaMasterDataParam.element && ( cSkill.skill_powup_elem_status == 2 || cSkill.skill_powup_elem_status == 3 ) )
			{
				return InGameUtil.GetDBRevisionValue( cSkill.skill_powup_elem_rate );
			}
		}
		else if( cSkill.skill_powup_kind_active == 2 )
		{
			// A kind boost matches either the member's main kind or its sub kind.
			if( ( cSkill.skill_powup_kind_type == cChara.kind || cSkill.skill_powup_kind_type == cChara.kind_sub ) && ( cSkill.skill_powup_kind_status == 2 || cSkill.skill_powup_kind_status == 3 ) )
			{
				return InGameUtil.GetDBRevisionValue( cSkill.skill_powup_kind_rate );
			}
		}
		return 1.0f;
	}

	//------------------------------------------ ＨＰ
	public void RecoveryHP( int nValue, bool bAilmentChk )
	{
		// Non-positive amounts are ignored, and HP is capped at the stored maximum.
		if( nValue <= 0 ) return;
		m_PartyTotalHP += nValue;
		if( m_PartyTotalHP > m_PartyTotalHPMax ) m_PartyTotalHP = m_PartyTotalHPMax;
	}

	public void DamageHP( int nDamage, bool bSelf, bool bNoLimitDef )
	{
		if( nDamage <= 0 ) return;
		m_PartyTotalHP -= nDamage;
		if( m_PartyTotalHP < 0 ) m_PartyTotalHP = 0;
	}

	//------------------------------------------ ＳＰ
	public int GetSP()
	{
		return m_PartyTotalSP;
	}

	public void RecoverySP( int nValue, bool bEffect, bool bPanel )
	{
		if( nValue <= 0 ) return;
		// Capped at m_PartyTotalSPMax, which only PartySetup sets.
		m_PartyTotalSP += nValue;
		if( m_PartyTotalSP > m_PartyTotalSPMax ) m_PartyTotalSP = m_PartyTotalSPMax;
	}

	public void DamageSP( int nValue )
	{
		if( nValue <= 0 ) return;
		m_PartyTotalSP -= nValue;
		if( m_PartyTotalSP < 0 ) m_PartyTotalSP = 0;
	}

	//------------------------------------------
	//! コンティニュー：ＨＰ・ＳＰ全快
	public void ContinueRecovery()
	{
		m_PartyTotalHP = m_PartyTotalHPMax;
		m_PartyTotalSP = m_PartyTotalSPMax;
	}

	//! 危険状態（ＨＰ残りわずか）
	public bool ChkDangerMode()
	{
		// True while HP is above 0 and at or below the truncated 20% of max. For example, a max of
		// 1234 gives a threshold of 246, while 0 HP is not counted as danger.
		return m_PartyTotalHP > 0 && m_PartyTotalHP <= (int)( m_PartyTotalHPMax * DANGER_HP_RATE );
	}
}
