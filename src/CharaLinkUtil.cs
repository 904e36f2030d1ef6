/*
 * Works out what a link partner adds to its owner, plus the matching text, icons and costs. Owned
 * units are looked up through UserDataAdmin, the in-battle party through InGameManager, and
 * characters through master data by chara id. Most methods return 0, null or an empty string when
 * their input or a needed singleton is missing. Table reads go through GetTableValue, so an
 * element or race index outside a table counts as no bonus.
 */
using ServerDataDefine;

/// <summary>
/// リンクシステムの便利関数.
/// リンク元（LINK_INFO_SELF_LINK）はリンク先（LINK_INFO_ASSIST）から、属性で決まる割合のＨＰ・攻撃力、
/// ＋値ボーナス、種族ボーナス（クリティカル・ブースト倍率）、リンクスキル・リンクパッシブを得る。
/// 表は CharaLinkConst。
/// </summary>
public static class CharaLinkUtil
{
	private const string TEXT_KEY_RACE_CRITICAL	= "LINK_BONUS_RACE_CRITICAL";	// 種族ボーナス：クリティカル倍率 +{0}
	private const string TEXT_KEY_RACE_BOOST	= "LINK_BONUS_RACE_BOOST";		// 種族ボーナス：ブースト倍率 +{0}
	private const string SPRITE_LINK_SELF		= "icon_link";					// リンク元のアイコン
	private const string SPRITE_LINK_ASSIST		= "icon_link_sub";				// リンク先のアイコン

	//! 所持ユニットから固有IDでリンク相手を探す（無ければ null）
	public static PacketStructUnit GetLinkUnit(long unUniqueID)
	{
		// Unique id 0 means no partner, so it returns null without searching.
		if( unUniqueID == 0 || Singleton<UserDataAdmin>.Instance == null ) return null;
		return Singleton<UserDataAdmin>.Instance.SearchChara( unUniqueID );
	}

	//! インゲーム：パーティ nOwner 番目のキャラのリンク先キャラID（リンク無しは 0）
	public static uint GetLinkUnitID(int nOwner)
	{
		InGameManager cInGame = Singleton<InGameManager>.Instance;
		// nOwner is the party slot index; an index outside the party array gives 0 instead of
		// throwing.
		if( cInGame == null || cInGame.m_PlayerPartyChara == null || nOwner < 0 || nOwner >= cInGame.m_PlayerPartyChara.Length ) return 0;
		CharaOnce cChara = cInGame.m_PlayerPartyChara[nOwner];
		if( cChara == null || cChara.m_LinkParam == null ) return 0;
		return cChara.m_LinkParam.m_CharaID;
	}

	//! カットイン：リンクスキル・リンクパッシブならリンク先のキャラID（それ以外は 0）
	public static uint GetCutinLinkUnitID(BattleSkillActivity cActivity)
	{
		if( cActivity == null ) return 0;
		// Only the two link skill types have a partner; m_SkillParamOwnerNum picks the party slot.
		if( cActivity.m_SkillType != ESKILLTYPE.eLINK && cActivity.m_SkillType != ESKILLTYPE.eLINKPASSIVE ) return 0;
		return GetLinkUnitID( cActivity.m_SkillParamOwnerNum );
	}

	//! 属性ボーナス：リンク先のレベル nLv のＨＰ・攻撃力の、属性で決まる割合
	public static int GetLinkUnitBonusElement(MasterDataParamChara cChara, int nLv, int nType)
	{
		if( cChara == null ) return 0;
		int[] anRate = null;
		switch( nType )
		{
		case CharaLinkConst.BONUS_LINK_HP:	anRate = CharaLinkConst.BONUS_ELEMENT_HP_RATE;	break;
		case CharaLinkConst.BONUS_LINK_ATK:	anRate = CharaLinkConst.BONUS_ELEMENT_ATK_RATE;	break;
		default: return 0;
		}
		// Example for a partner of element 3 with HP rate 15 and 2000 HP at nLv: 2000 * 15 / 100 =
		// 300. Integer division drops the fraction, so 55 * 15 / 100 gives 8.
		return CharaUtil.GetStatusValue( cChara, nLv, nType ) * GetTableValue( anRate, cChara.element ) / 100;
	}

	public static int GetLinkUnitBonusElement(uint unCharaID, int nLv, int nType)
	{
		return GetLinkUnitBonusElement( MasterDataUtil.GetCharaParamFromID( unCharaID ), nLv, nType );
	}

	//! ＋値ボーナス：リンク先の＋値から
	public static int GetLinkUnitBonusPlus(int nPlus, int nType)
	{
		switch( nType )
		{
		// Example: a +10 partner gives 20 HP and 10 attack. Any other type gives 0.
		case CharaLinkConst.BONUS_LINK_HP:	return nPlus * CharaLinkConst.BONUS_PLUS_HP;
		case CharaLinkConst.BONUS_LINK_ATK:	return nPlus * CharaLinkConst.BONUS_PLUS_ATK;
		}
		return 0;
	}

	//! 種族ボーナス：種族 nKind が与える nType のボーナス（1/100）。kind と sub_kind それぞれで呼んで足す
	public static int GetLinkUnitBonusRace(MasterDataParamChara cChara, int nKind, int nType)
	{
		if( cChara == null ) return 0;
		switch( nType )
		{
		// nKind is passed in separately and cChara is only null-checked; nType picks the table.
		// For example, kind 2 gives a critical bonus of 20.
		case CharaLinkConst.BONUS_LINK_CRITICAL:	return GetTableValue( CharaLinkConst.BONUS_RACE_CRITICAL, nKind );
		case CharaLinkConst.BONUS_LINK_BOOST:		return GetTableValue( CharaLinkConst.BONUS_RACE_BOOST, nKind );
		}
		return 0;
	}

	//! 種族ボーナスの説明（種族・副種族の合計。無ければ INFO_EMPTY）
	public static string GetLinkBonusRaceText(MasterDataParamChara cChara)
	{
		if( cChara == null ) return GameTextUtil.GetText( "INFO_EMPTY" );

		string strText = string.Empty;
		strText = AddRaceText( strText, cChara, CharaLinkConst.BONUS_LINK_CRITICAL, TEXT_KEY_RACE_CRITICAL );
		strText = AddRaceText( strText, cChara, CharaLinkConst.BONUS_LINK_BOOST, TEXT_KEY_RACE_BOOST );
		return ( strText.Length == 0 ) ? GameTextUtil.GetText( "INFO_EMPTY" ) : strText;
	}

	private static string AddRaceText(string strText, MasterDataParamChara cChara, int nType, string strKey)
	{
		// The main race and the sub race are added together. Kind 2 (critical 20) with sub_kind 4
		// (critical 20) gives 40, which is shown as 0.4 through "0.0#".
		int nValue = GetLinkUnitBonusRace( cChara, cChara.kind, nType ) + GetLinkUnitBonusRace( cChara, cChara.sub_kind, nType );
		if( nValue == 0 ) return strText;
		string strLine = string.Format( GameTextUtil.GetText( strKey ), ( nValue * 0.01f ).ToString( "0.0#" ) );
		// Lines are joined with a newline in call order, so critical comes before boost.
		return ( strText.Length == 0 ) ? strLine : strText + "\n" + strLine;
	}

	//! リンク先のキャラIDから、リンク元のコストに足されるコスト（リンク先のコスト）
	public static int GetLinkUnitCost(uint unCharaID)
	{
		if( unCharaID == 0 ) return 0;
		MasterDataParamChara cChara = MasterDataUtil.GetCharaParamFromID( unCharaID );
		return ( cChara != null ) ? cChara.party_cost : 0;
	}

	//! ユニットがリンク元ならリンク先のコスト（空き枠・リンク無し・リンク先は 0）
	public static int GetLinkUnitCost(PacketStructUnit cUnit)
	{
		// Only an owner pays the partner's cost; a partner missing from the owned units adds 0.
		if( cUnit == null || cUnit.link_info != (uint)LINK_INFO.LINK_INFO_SELF_LINK ) return 0;
		PacketStructUnit cLink = GetLinkUnit( cUnit.link_unique_id );
		return ( cLink != null ) ? GetLinkUnitCost( cLink.id ) : 0;
	}

	//! リンクスキルの発動率（10000 分率）：基本発動率 + リンクポイントの上乗せ
	public static uint GetLinkSkillOdds(MasterDataSkillActive cSkill, int nLinkPoint)
	{
		if( cSkill == null ) return 0;
		if( nLinkPoint < 0 ) nLinkPoint = 0;
		if( nLinkPoint > CharaLinkConst.LINK_POINT_MAX ) nLinkPoint = CharaLinkConst.LINK_POINT_MAX;
		// Example: link point 10000 gives 500 + 10000 * 20 / 100 = 2500, which is 25.0%; link
		// point 0 gives 500. Points outside 0..10000 are clamped before this.
		int nOdds = CharaLinkConst.LINK_SKILL_ODDS_BASE + nLinkPoint * CharaLinkConst.LINK_SKILL_ODDS_POINT / 100;
		return (uint)( ( nOdds > CharaLinkConst.LINK_SKILL_ODDS_MAX ) ? CharaLinkConst.LINK_SKILL_ODDS_MAX : nOdds );
	}

	//! リンク先キャラのリンクスキルの発動率
	public static uint GetLinkSkillOdds(MasterDataParamChara cChara, int nLinkPoint)
	{
		if( cChara == null ) return 0;
		// Uses the partner's link_skill_active; a null result from the lookup gives 0.
		return GetLinkSkillOdds( MasterDataUtil.GetActiveSkillParamFromID( cChara.link_skill_active ), nLinkPoint );
	}

	//! キャラアイコンのリンクマーク
	public static string GetLinkIconSpriteName(PacketStructUnit cUnit)
	{
		if( cUnit == null ) return string.Empty;
		// A unit that is neither owner nor partner gets an empty name, meaning no mark is shown.
		switch( (LINK_INFO)cUnit.link_info )
		{
		case LINK_INFO.LINK_INFO_SELF_LINK:	return SPRITE_LINK_SELF;
		case LINK_INFO.LINK_INFO_ASSIST:	return SPRITE_LINK_ASSIST;
		}
		return string.Empty;
	}

	private static int GetTableValue(int[] anTable, int nIndex)
	{
		// Gives 0 for any index outside the table instead of throwing; the table itself must not
		// be null.
		return ( nIndex >= 0 && nIndex < anTable.Length ) ? anTable[nIndex] : 0;
	}
}
