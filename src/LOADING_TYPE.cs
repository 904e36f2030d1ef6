/// <summary>
/// ローディングのシーン切り替わりの種類.
/// </summary>
public enum LOADING_TYPE
{
	/// <summary>
	/// アセットバンドル.
	/// ゲーム中のアセットバンドルをダウンロード.
	/// </summary>
	ASSETBUNDLE	= 0,

	/// <summary>
	/// JSON通信.
	/// ユーザーログイン.
	/// </summary>
	SERVER_API,

	/// <summary>
	/// 再起動.
	/// パッチで再起動が必要な場合.
	/// </summary>
	PATCH,

	/// <summary>
	/// スクラッチ.
	/// </summary>
	SCRATCH,

	/// <summary>
	/// タイトル画面.
	/// </summary>
	TITLE,
	
	/// <summary>
	/// plasyデータ引き継ぎ処理.
	/// </summary>
	PLAYGAME_SERVICES,

	/// <summary>
	/// 種類の数.
	/// </summary>
	MAX
}
