/// <summary>
/// MasterDataPresent.present_type の値。アチーブメント報酬の文言とアイコンを選ぶ。
/// Same values as the literal cases in MainMenuDialogSeqAchievementClear / Detail3; 4 is unused.
/// </summary>
public class CASINO_PRESENT_TYPE
{
	public const int ZENVITIA		= 0;	// 無し(既定アイコン)
	public const int COIN			= 1;	// コイン
	public const int FP				= 2;	// フレンドポイント
	public const int TIP			= 3;	// チップ
	public const int ADD_TIP		= 5;	// チップ(有償)
	public const int RANDOM			= 6;	// 神化チップ
	public const int UNIT			= 7;	// ユニット(present_param1 がキャラID)
	public const int TICKET			= 8;	// カジノチケット
	public const int PARTY_PRESET	= 9;	// パーティ枠
}
