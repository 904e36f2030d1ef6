using UnityEngine;

/// <summary>
/// メインメニュー中に生成するダイアログの定義.
/// MainMenu.mmダイアログに使用.
/// </summary>
public enum MM_DIALOG
{
	/// <summary>
	/// DIALOG_EMPTY is 0, which is also an unset field's default. The rest number on implicitly, so
	/// inserting a dialog shifts every later value.
	/// </summary>
	DIALOG_EMPTY	= 0,
	DIALOG_QUEST_FRIEND,				//クエストに連れて行く通知.
	DIALOG_BLEND_BUILD_BASE,			//プラス付属.
	DIALOG_BLEND_BUILD_FRIEND,			//プラス付属(フレンド素材が召還・伝説・特殊進化).
	DIALOG_BLEND_EVOLVE_BASE,			//進化付与.
	DIALOG_BLEND_EVOLVE_FRIEND,			//進化付与(フレンド素材が召還・伝説・特殊進化).
	DIALOG_LINK_BASE,					//絆レベルアップ.
	DIALOG_LINK_UNIT,					//絆レベルアップ確認.
	DIALOG_FRIEND_CONSENT,				//フレンド申請を承認するかどうか.
	DIALOG_FRIEND_REQUEST,				//フレンド申請を承認するかどうか(保留中かどうか)
	DIALOG_FRIEND_REQUEST_CANCEL,		//フレンド申請をキャンセルするかどうか
	DIALOG_FRIEND_FAVORITE,				//フレンドの表示順を変えるかどうか
	DIALOG_INFO_PRESENT,				//受取ダイアログ.
	DIALOG_TRANSFER_ORDER,				//引き継ぎコードを発行するかどうか.
	DIALOG_TRANSFER_EXEC,				//引き継ぎコードを入力して引き継ぎするかどうか.
	DIALOG_SELECT_UNIT,					//素材を付属する子の確認.
	DIALOG_SELECT_UNIT_AREA,			//素材に選択されたキャラの情報を見る.
	DIALOG_WEBVIEW_INFO,				//お知らせ確認.
	DIALOG_MONTHLY_BONUS,				//ログインボーナス確認.
	DIALOG_SORT_UNIT_AREA,				//キャラクター一覧のソートを開く.
	DIALOG_FILTER_UNIT_AREA,			//キャラクター一覧のフィルターを開く.
	DIALOG_GACHA,						//ガチャ回すダイアログ.
	DIALOG_ACHIEVEMENT_CLEAR,			//任務クリアダイアログ.
	DIALOG_ACHIEVEMENT_DETAIL,			//任務一覧の詳細.
	DIALOG_ACHIEVEMENT_DETAIL_UNITS,	//クルー一覧からの任務の詳細.
	DIALOG_STAMINA_RECOVERY,			//スタミナ回復するダイアログ.
	DIALOG_QUEST_LIMIT,					//フレンドの制限付きクエストの制限内容.
	DIALOG_QUEST_ENEMY_ABILITY,			//敵スキル情報ダイアログ.
	DIALOG_USER_TRANSFER_BACKUP,		// データ引継ぎバックアップ実行ダイアログ
	/// <summary>
	/// DIALOG_MAX is 29, which counts every entry including DIALOG_EMPTY.
	/// </summary>
	DIALOG_MAX,
};
