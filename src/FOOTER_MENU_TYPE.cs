using UnityEngine;

/// <summary>
/// フッターメニューボタンの種類定義
/// </summary>
public enum FOOTER_MENU_TYPE
{
	/// <summary>
	/// NONE is 0, so the buttons run 1 to 6 and FOOTER_MENU_MAX (7) also counts the empty slot.
	/// </summary>
	FOOTER_MENU_NONE = 0,	//未選択.

	FOOTER_MENU_QUEST,		//クエスト.
	FOOTER_MENU_FRIEND,		//フレンド.
	FOOTER_MENU_UNITS,		//クルー一覧.
	FOOTER_MENU_SCRATCH,	//スクラッチ.
	FOOTER_MENU_SHOP,		//ショップ.
	FOOTER_MENU_OTHERS,		//その他.

	FOOTER_MENU_MAX			//最大ボタン数.
};
