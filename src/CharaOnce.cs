/*
 * Builds one character's battle numbers from its master row, level, plus values and an optional
 * linked unit, and keeps its limit-break charge. The setup overloads all end in the ten-argument
 * CharaSetupFromParam. The ID overloads look up the master row first, and the unique-ID overload
 * first resolves the linked unit from the owned units. Enemies use CharaSetupFromParamEnemy, which
 * copies fixed stats instead. GetLimitBreakCost, AddCharaLimitBreak and ChkCharaLimitBreak read
 * the master row stored by setup, so before any setup they report cost 0 and not ready.
 */
using UnityEngine;

//==============================================
// キャラ１体分のパラメータ（レベル・＋値・リンクから算出）
//==============================================
[System.Serializable]
public class CharaOnce
{
	public const int PLUS_HP_VALUE	= 10;		// ＋１あたりのＨＰ
	public const int PLUS_POW_VALUE	= 5;		// ＋１あたりの攻撃力
	public const int STATUS_POW		= 0;		// CharaUtil.GetStatusValue の種類：攻撃力
	public const int STATUS_HP		= 2;		// CharaUtil.GetStatusValue の種類：ＨＰ

	public MasterDataParamChara	m_CharaMasterDataParam;
	/// <summary>
	/// Kept equal to m_CharaMasterDataParam != null. Readers in these files test this flag instead
	/// of the reference, so the two must always be set together.
	/// </summary>
	public bool					m_bHasCharaMasterDataParam;
	public CharaLinkParam		m_LinkParam = new CharaLinkParam();		// リンクしているキャラ

	public int	m_CharaLevel;			// レベル
	public int	m_CharaLBSLv;			// リミットブレイクスキルレベル
	public int	m_CharaPlusPow;			// ＋攻撃
	public int	m_CharaPlusHP;			// ＋ＨＰ

	public int	m_CharaPow;				// 攻撃力（＋値・リンク込み）
	public int	m_CharaHP;				// ＨＰ（＋値・リンク込み）
	public int	m_CharaDef;				// 防御力

	public int	m_CharaLimitBreak;		// リミットブレイクのたまったターン数

	/// <summary>
	/// Without a master row both properties report kind 0.
	/// </summary>
	public int kind		{ get { return m_bHasCharaMasterDataParam ? m_CharaMasterDataParam.kind : 0; } }
	public int kind_sub	{ get { return m_bHasCharaMasterDataParam ? m_CharaMasterDataParam.sub_kind : 0; } }

	public bool CharaSetupFromID( uint unCharaID, int nLv, int nLBSLv, int nPlusPow, int nPlusHP,
								  uint unLinkID = 0, int nLinkLv = 0, int nLinkPlusPow = 0, int nLinkPlusHP = 0, int nLinkPoint = 0 )
	{
		// An unknown ID gives a null master row, which still reaches setup; setup then zeroes the
		// stats and returns false.
		return CharaSetupFromParam( MasterDataUtil.GetCharaParamFromID( unCharaID ), nLv, nLBSLv, nPlusPow, nPlusHP,
									unLinkID, nLinkLv, nLinkPlusPow, nLinkPlusHP, nLinkPoint );
	}

	//! リンク相手を所持ユニットの固有IDで指定
	public bool CharaSetupFromID( uint unCharaID, int nLv, int nLBSLv, int nPlusPow, int nPlusHP, long nLinkUniqueID, uint unLinkPoint )
	{
		return CharaSetupFromParam( MasterDataUtil.GetCharaParamFromID( unCharaID ), nLv, nLBSLv, nPlusPow, nPlusHP, nLinkUniqueID, unLinkPoint );
	}

	public bool CharaSetupFromParam( MasterDataParamChara cMaster, int nLv, int nLBSLv, int nPlusPow, int nPlusHP, long nLinkUniqueID, uint unLinkPoint )
	{
		// A unique ID of 0 means no link. A link unit that cannot be found is also treated as no
		// link, and the call passes link ID 0 and zero values.
		ServerDataDefine.PacketStructUnit cLink = ( nLinkUniqueID != 0 ) ? CharaLinkUtil.GetLinkUnit( nLinkUniqueID ) : null;
		if( cLink == null )
		{
			return CharaSetupFromParam( cMaster, nLv, nLBSLv, nPlusPow, nPlusHP, 0, 0, 0, 0, 0 );
		}
		// The link's level and plus values come from the owned unit, while the link point comes
		// from the caller.
		return CharaSetupFromParam( cMaster, nLv, nLBSLv, nPlusPow, nPlusHP,
									cLink.id, (int)cLink.level, (int)cLink.add_pow, (int)cLink.add_hp, (int)unLinkPoint );
	}

	public bool CharaSetupFromParam( MasterDataParamChara cMaster, int nLv, int nLBSLv, int nPlusPow, int nPlusHP,
									 uint unLinkID, int nLinkLv, int nLinkPlusPow, int nLinkPlusHP, int nLinkPoint )
	{
		m_CharaMasterDataParam		= cMaster;
		m_bHasCharaMasterDataParam	= ( cMaster != null );
		m_CharaLevel				= nLv;
		m_CharaLBSLv				= nLBSLv;
		m_CharaPlusPow				= nPlusPow;
		m_CharaPlusHP				= nPlusHP;
		// Every setup restarts the limit-break charge at zero.
		m_CharaLimitBreak			= 0;
		// The link is set up even when the master row is null, so m_LinkParam always holds the
		// latest call's link.
		m_LinkParam.Setup( unLinkID, nLinkLv, nLinkPlusPow, nLinkPlusHP, nLinkPoint );

		if( m_bHasCharaMasterDataParam == false )
		{
			m_CharaHP = m_CharaPow = m_CharaDef = 0;
			return false;
		}

		// The base stat at this level plus a fixed amount per plus point. For example, +3 HP adds
		// 3 × 10 = 30 and +3 attack adds 3 × 5 = 15. Defence stays 0 for player characters.
		m_CharaHP	= CharaUtil.GetStatusValue( cMaster, nLv, STATUS_HP )  + nPlusHP  * PLUS_HP_VALUE;
		m_CharaPow	= CharaUtil.GetStatusValue( cMaster, nLv, STATUS_POW ) + nPlusPow * PLUS_POW_VALUE;
		m_CharaDef	= 0;

		// リンクボーナス
		if( m_LinkParam.m_bHasCharaMasterDataParam )
		{
			// Applied only when the link's master row was found. It adds a level-based bonus from
			// the link's master row plus a bonus from the link's plus value, to HP and to attack
			// separately.
			m_CharaHP	+= CharaLinkUtil.GetLinkUnitBonusElement( m_LinkParam.m_cCharaMasterDataParam, nLinkLv, (int)CharaLinkConst.BONUS_LINK_HP )
						 + CharaLinkUtil.GetLinkUnitBonusPlus( nLinkPlusHP, (int)CharaLinkConst.BONUS_LINK_HP );
			m_CharaPow	+= CharaLinkUtil.GetLinkUnitBonusElement( m_LinkParam.m_cCharaMasterDataParam, nLinkLv, (int)CharaLinkConst.BONUS_LINK_ATK )
						 + CharaLinkUtil.GetLinkUnitBonusPlus( nLinkPlusPow, (int)CharaLinkConst.BONUS_LINK_ATK );
		}
		return true;
	}

	//! 敵パラメータ
	public bool CharaSetupFromParamEnemy( MasterDataParamEnemy cEnemy )
	{
		// Enemies carry no link, so the link is cleared before anything else.
		m_LinkParam.Setup();
		if( cEnemy == null )
		{
			m_CharaMasterDataParam		= null;
			m_bHasCharaMasterDataParam	= false;
			m_CharaHP = m_CharaPow = m_CharaDef = 0;
			return false;
		}
		// HP, attack and defence come straight from the enemy row, with level fixed at 1. The
		// chara master row is looked up only for kind and limit-break data. The return value
		// reports whether that row was found, although the stats are set either way.
		m_CharaMasterDataParam		= MasterDataUtil.GetCharaParamFromID( cEnemy.chara_id );
		m_bHasCharaMasterDataParam	= ( m_CharaMasterDataParam != null );
		m_CharaLevel	= 1;
		m_CharaHP		= cEnemy.status_hp;
		m_CharaPow		= cEnemy.status_pow;
		m_CharaDef		= cEnemy.status_def;
		return m_bHasCharaMasterDataParam;
	}

	//------------------------------------------ リミットブレイク
	//! 発動に必要なターン数
	public int GetLimitBreakCost()
	{
		if( m_bHasCharaMasterDataParam == false ) return 0;
		MasterDataSkillLimitBreak cLBS = MasterDataUtil.GetLimitBreakSkillParamFromID( m_CharaMasterDataParam.skill_limitbreak );
		if( cLBS == null ) return 0;
		// Each limit-break skill level takes one turn off the skill's use_turn, with a floor of 0.
		// For example, use_turn 8 at skill level 3 costs 5 turns.
		int nCost = cLBS.use_turn - m_CharaLBSLv;
		return ( nCost < 0 ) ? 0 : nCost;
	}

	public void AddCharaLimitBreak( int nValue )
	{
		m_CharaLimitBreak += nValue;
		int nCost = GetLimitBreakCost();
		// The charge is clamped into 0..cost. With no master row or no skill the cost is 0, so the
		// charge stays 0.
		if( m_CharaLimitBreak > nCost ) m_CharaLimitBreak = nCost;
		if( m_CharaLimitBreak < 0 ) m_CharaLimitBreak = 0;
	}

	//! リミットブレイクスキルが発動できるか
	public bool ChkCharaLimitBreak()
	{
		// Needs a master row and a nonzero limit-break skill ID that exists. When the cost is 0,
		// the skill counts as ready at once.
		if( m_bHasCharaMasterDataParam == false || m_CharaMasterDataParam.skill_limitbreak == 0 ) return false;
		if( MasterDataUtil.GetLimitBreakSkillParamFromID( m_CharaMasterDataParam.skill_limitbreak ) == null ) return false;
		return m_CharaLimitBreak >= GetLimitBreakCost();
	}
}
