/// <summary>
/// Types that master data values are cast to.
/// </summary>
public class MasterDataDefineConvert
{
	//! プレゼント種類 : MasterDataPresent.present_type
	public enum PresentType
	{
		PRESENT_TYPE_UNIT = 0,			// 無し
		PRESENT_TYPE_MONEY = 1,			// コイン
		PRESENT_TYPE_FP = 2,			// フレンドポイント
		PRESENT_TYPE_TIP = 3,			// チップ
		PRESENT_TYPE_STONE = 5,			// チップ(有償)
		PRESENT_TYPE_SOULCRYSTAL = 6,	// ソウルクリスタル
		PRESENT_TYPE_UNIT_CNT = 7,		// ユニット(present_param1 がユニットID)
		PRESENT_TYPE_COIN_TICKET = 8,	// チケット
	}
}
