/// <summary>
/// リンクシステムの定数.
/// リンクしたユニット（リンク先）がリンク元に与えるボーナスの表。値は 1/100 単位（割合は %）。
/// </summary>
public static class CharaLinkConst
{
	//! ボーナスの種類（ＨＰ・攻撃力は CharaUtil.GetStatusValue の種類と同じ値）
	public const int BONUS_LINK_ATK			= 0;		// 攻撃力
	public const int BONUS_LINK_HP			= 2;		// ＨＰ
	public const int BONUS_LINK_CRITICAL	= 6;		// クリティカル倍率の加算（1/100）
	public const int BONUS_LINK_BOOST		= 7;		// ブースト倍率の加算（1/100）

	//! 属性ボーナス：リンク先のそのレベルのステータスの何％を与えるか [属性 0:無し 1:無 2:火 3:水 4:光 5:闇 6:風 7:回復]
	public static readonly int[] BONUS_ELEMENT_HP_RATE	= { 0, 10,  5, 15, 12,  8, 15, 10 };
	public static readonly int[] BONUS_ELEMENT_ATK_RATE	= { 0, 10, 15,  5,  8, 12,  5, 10 };

	//! ＋値ボーナス：リンク先の＋１あたり
	public const int BONUS_PLUS_HP			= 2;
	public const int BONUS_PLUS_ATK			= 1;

	//! 種族ボーナス [種族 0:無し 1:人間 2:竜 3:神 4:魔 5:妖精 6:獣 7:機械 8:卵]
	public static readonly int[] BONUS_RACE_CRITICAL	= { 0,  0, 20, 10, 20,  0, 15,  0, 0 };
	public static readonly int[] BONUS_RACE_BOOST		= { 0, 10,  0, 10,  0, 20,  0, 15, 0 };

	//! リンクスキルの発動率（10000 分率）= 基本 + リンクポイント × 上乗せ率 / 100
	public const int LINK_POINT_MAX			= 10000;	// リンクポイント上限（100.0%）
	public const int LINK_SKILL_ODDS_BASE	= 500;		// 基本発動率 5.0%
	public const int LINK_SKILL_ODDS_POINT	= 20;		// リンクポイントの 20% を上乗せ（最大 +20.0%）
	public const int LINK_SKILL_ODDS_MAX	= 10000;
}
