/*
 * Holds the shared vocabulary for in-app purchases: the result codes a store request moves
 * through, the two request kinds, and fixed store settings.
 */
#region

using UnityEngine;

#endregion


/// <summary>
/// NONE and DOING come before completion, and each FINISH_ value from 2 to 8 marks an ended request
/// with its outcome.
/// </summary>
public enum STORE_RESULT
{
	NONE = 0,					// リクエスト無し
	DOING = 1,					// リクエスト中
	
	FINISH_OK = 2,				// 成功
	FINISH_NG = 3,				// 失敗
	FINISH_CANCEL = 4,			// 決済キャンセル
	FINISH_NG_LOCK = 5,			// Playの設定が行われていない
	FINISH_NG_INIT = 6,			// 初期処理失敗
	FINISH_RESTORE = 7,			// リストア成功
	FINISH_TRANSACTION = 8,		// トランザクションエラー
}

public enum STORE_REQUEST
{
	RESTORE = 0,			// リストア
	PAY,					// 購入
}

public static class StoreDefine
{
	//----------------------
	// ストア公開鍵
	//----------------------
	public const string APP_PUBLIC_KEY_ANDROID = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

	//---------------------------
	// iOS購入申請の種類
	//---------------------------
	public const int PAY_BORDER_TYPE1 = 5000;
	public const int PAY_BORDER_TYPE2 = 20000;
	public const int PAY_BORDER_TYPE3 = 99999999;
	
}
