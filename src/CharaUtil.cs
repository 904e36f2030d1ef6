/// <summary>
/// キャラ関連の便利関数.
/// ステータスはマスターの level_min で *_min、level_max で *_max になる直線の成長。
/// 経験値・素材経験値・売却額はレベルとレア度から求める。
/// </summary>
public static class CharaUtil
{
	//! GetStatusValue の種類
	public class VALUE
	{
		public const int POW		= 0;		// 攻撃力
		public const int BASE_MP	= 1;		// 素材にした時に与える経験値（GlobalDefine.UNIT_PARAM_TYPE.BASE_MP）
		public const int HP			= 2;		// ＨＰ
		public const int EXP		= 3;		// そのレベルになるまでの累計経験値（最初のレベルは 0）
		public const int SALE		= 5;		// 売却額
	}

	/// <summary>
	/// For example, rare 2 at 4 levels above level_min gives 10 × 3 × 4² = 480.
	/// </summary>
	private const int EXP_RATE		= 10;		// 累計経験値 = 10 × (レア度+1) × (上がったレベル数)^2
	private const int BASE_MP_RATE	= 100;		// 素材経験値 = 100 × (レア度+1) × レベル
	private const int SALE_RATE		= 100;		// 売却額 = 100 × (レア度+1) × レベル

	private static int GetLevelMin(MasterDataParamChara cChara)
	{
		// A level_min below 1 is treated as 1.
		return ( cChara.level_min < 1 ) ? 1 : cChara.level_min;
	}

	//! レベル lv のステータス
	public static int GetStatusValue(MasterDataParamChara cChara, int nLv, int nType)
	{
		if( cChara == null ) return 0;

		// Rarity counts from 1, so rare 0 still scales by 1.
		int nRare = cChara.rare + 1;
		switch( nType )
		{
		case VALUE.POW:		return GetGrowthValue( cChara, nLv, cChara.pow_min, cChara.pow_max );
		case VALUE.HP:		return GetGrowthValue( cChara, nLv, cChara.hp_min, cChara.hp_max );
		// Feed experience and sale price grow linearly with level; rare 1 at level 10 gives 100 ×
		// 2 × 10 = 2000.
		case VALUE.BASE_MP:	return BASE_MP_RATE * nRare * nLv;
		case VALUE.SALE:	return SALE_RATE * nRare * nLv;
		case VALUE.EXP:
			int nUp = nLv - GetLevelMin( cChara );
			return ( nUp <= 0 ) ? 0 : EXP_RATE * nRare * nUp * nUp;
		}
		return 0;
	}

	//! level_min → level_max で nMin → nMax の直線（範囲外のレベルは端の値）
	private static int GetGrowthValue(MasterDataParamChara cChara, int nLv, int nMin, int nMax)
	{
		int nLvMin = GetLevelMin( cChara );
		int nLvMax = cChara.level_max;
		// When level_max is not above level_min, or the level is at or below the minimum, the
		// result is the minimum value.
		if( nLvMax <= nLvMin || nLv <= nLvMin ) return nMin;
		if( nLv >= nLvMax ) return nMax;
		// Widened to long before the multiply. For example, levels 1..99 with hp 100..1080 at
		// level 50 give 100 + 980 × 49 / 98 = 590.
		return nMin + (int)( (long)( nMax - nMin ) * ( nLv - nLvMin ) / ( nLvMax - nLvMin ) );
	}

	//! 累計経験値から到達するレベル（level_min 〜 level_max）
	public static int GetLevelFromExp(MasterDataParamChara cChara, int nExp)
	{
		if( cChara == null ) return 1;

		int nLv = GetLevelMin( cChara );
		// Steps up while the next level's cumulative experience has been reached, stopping at
		// level_max. A null master gives level 1.
		while( nLv < cChara.level_max && GetStatusValue( cChara, nLv + 1, VALUE.EXP ) <= nExp )
		{
			nLv++;
		}
		return nLv;
	}
}
