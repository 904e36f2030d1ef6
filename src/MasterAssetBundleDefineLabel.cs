using UnityEngine;

/// <summary>
/// マスターデータアセットバンドルファイル定義.
/// </summary>
public static class MasterAssetBundleDefineLabel
{
	/// <summary>
	/// AWSパスなし.
	/// </summary>
	public const int AWS_PATH_NONE = 0;
	
	/// <summary>
	/// AWSパス 1110.
	/// </summary>
	public const int AWS_PATH_1110 = 1;
	
	/// <summary>
	/// AWSカテゴリなし.
	/// </summary>
	public const int AWS_CATE_NONE = 0;

	/// <summary>
	/// AWSカテゴリマスター.
	/// </summary>
	public const int AWS_CATE_MASTER = 1;

	/// <summary>
	/// AWSカテゴリマップ.
	/// </summary>
	public const int AWS_CATE_MAP = 2;

	/// <summary>
	/// AWSカテゴリユニット.
	/// </summary>
	public const int AWS_CATE_UNIT = 3;

	/// <summary>
	/// AWSカテゴリユニットアイコン.
	/// </summary>
	public const int AWS_CATE_ICON_UNIT = 4;

	/// <summary>
	/// AWSカテゴリプレートアイコン.
	/// </summary>
	public const int AWS_CATE_ICON_PANEL = 5;

	/// <summary>
	/// AWSカテゴリエリアアイコン.
	/// </summary>
	public const int AWS_CATE_ICON_AREA = 6;

	/// <summary>
	/// AWSカテゴリサウンドBGM.
	/// </summary>
	public const int AWS_CATE_SOUND_BGM = 7;

	/// <summary>
	/// AWSカテゴリサウンドSE.
	/// </summary>
	public const int AWS_CATE_SOUND_SE = 8;

	/// <summary>
	/// スクラッチ開封演出.
	/// </summary>
	public const int AWS_CATE_SCRATCH = 9;
	
	/// <summary>
	/// トップページ.
	/// </summary>
	public const int AWS_CATE_TOPPAGE = 10;
	
	/// <summary>
	/// トップページバナー.
	/// </summary>
	public const int AWS_CATE_TOPPAGE_BANNER = 11;
}
