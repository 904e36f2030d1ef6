/// <summary>
/// チュートリアルで使うキャラのID（MasterDataParamChara.fix_id）.
/// 最初に選んだパーティ（1:火 2:水 3:風）ごとに、強化合成チュートリアルで一覧に出さない３体。
/// 各パーティのリーダーは 43 / 45 / 47（進化チュートリアルのベース）。
/// </summary>
public enum CHARA_ID : uint
{
	// 1:火
	KAZUYA		= 49,
	HARUKA		= 50,
	OBORO		= 51,
	// 2:水
	HORO		= 52,
	MORIO		= 53,
	TATTSU		= 54,
	// 3:風
	SUZUKA		= 55,
	TSUBAKI		= 56,
	YUKI		= 57,
}
