/// <summary>
/// クエスト挑戦条件：属性・種族ごとの扱い（MasterDataQuestRequirement の elem_* / kind_*）と同名禁止（much_name）.
/// 0 は条件無し（使ってよい）。
/// </summary>
public class CONDITION_FLAG
{
	public const int NOT_TARGET		= 1;		// 対象外：その属性・種族はパーティに入れられない
	public const int MUST_REQUIRE	= 2;		// 必須：パーティに必要（much_name では同じキャラの重複禁止）
}
