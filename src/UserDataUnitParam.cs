/// <summary>
/// One party slot handed to the in-game scene (SceneGoesParamToGameMain.m_PartyChara0Param..4):
/// the unit's chara id and growth, and the unit linked to it. Link id 0 means no link.
/// </summary>
public class UserDataUnitParam
{
	public uint		m_UnitDataID = 0;				//!< キャラID
	public int		m_UnitParamLevel = 0;			//!< レベル
	public int		m_UnitParamEXP = 0;				//!< 経験値
	public long		m_UnitParamUniqueID = 0;		//!< ユニット固有ID
	public int		m_UnitParamLimitBreakLV = 0;	//!< リミットブレイクスキルレベル
	public int		m_UnitParamPlusPow = 0;			//!< プラス値(攻撃)
	public int		m_UnitParamPlusHP = 0;			//!< プラス値(体力)

	public uint		m_UnitParamLinkID = 0;			//!< リンク相手のキャラID
	public int		m_UnitParamLinkLv = 0;			//!< リンク相手のレベル
	public int		m_UnitParamLinkPlusPow = 0;		//!< リンク相手のプラス値(攻撃)
	public int		m_UnitParamLinkPlusHP = 0;		//!< リンク相手のプラス値(体力)
	public int		m_UnitParamLinkPoint = 0;		//!< リンクポイント
}
