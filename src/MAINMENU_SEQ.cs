using UnityEngine;

/// <summary>
/// メインメニューシーケンス定義.
/// </summary>
public enum MAINMENU_SEQ
{
	//初期化.
	SEQ_INIT			= 0,
	
	//ページ切り替え.
	SEQ_SWITCH_PAGE,
	
	//webviewページ切り替え.
	SEQ_SWITCH_WEBVIEW_PAGE,
	
	//サーバーデータを送信して終了するかどうか.
	SEQ_SETUP_SERVER_SEND,
	
	//キャラクター詳細へ.
	SEQ_CHARA_DETAIL,
	/// <summary>
	/// Every step takes its value implicitly, so inserting or removing one renumbers all later
	/// steps and SEQ_MAX.
	/// </summary>
	SEQ_CHARA_DETAIL_NEW,
	
	//日付変わってた.
	SEQ_DATE_CHANGE,

	// チュートリアル用　パーティー
	SEQ_TUTORIAL_PARTY_SELECT,
	// チュートリアル用　名前入力まえ
	SEQ_TUTORIAL_NAME_INPUT_PREV,
	// チュートリアル用　名前入力
	SEQ_TUTORIAL_NAME_INPUT,

	// 初回ハント用　編成
	SEQ_FIRSTTIME_SELECT_PARTY_OLD,

	//ログインメニュー（月替わり）.
	SEQ_LOGIN_MONTHLY,

	//ログインメニュー（お知らせ）.
	SEQ_LOGIN_INFORMATION,

	//ログインメニュー（初心者ミッション）.
	SEQ_LOGIN_BEGINNER_INFO,

	//ログインメニュー（プレゼント）.
	SEQ_LOGIN_PRESENT,
	
	//ログインメニュー（マスターデータ更新）.
	SEQ_LOGIN_MASTER_UPDATE_CHK,

	//トップページ.
	SEQ_TOP_PAGE,

	//クエストトップ.
	SEQ_QUEST_SELECT,
	
	//クエスト一覧（ストーリー）.
	SEQ_QUEST_SELECT_AREA_STORY,
	
	//クエスト一覧（イベント）.
	SEQ_QUEST_SELECT_AREA_EVENT,

	//コラボ一覧（コラボ）.
	SEQ_QUEST_SELECT_AREA_COLLABO,

	//限定クエスト一覧.
	SEQ_QUEST_SELECT_ACHIEVEMENT_LIST,

	//フレンド選択.
	SEQ_QUEST_SELECT_FRIEND,
	
	//フレンド決定.
	SEQ_QUEST_FIX,

	//編成選択.
	SEQ_PARTY_FORM2,

	//編成選択（進化付加時）
	SEQ_PARTY_EVOLVE2,

	//編成選択（進化付加時　クエスト出発）
	SEQ_PARTY_EVOLVE_QUEST_FIX,
	
	//編成（プラス）.
	SEQ_PARTY_BUILDUP2,

	//プラス結果画面.
	SEQ_PARTY_BUILDUP_RESULT,

	//プラス結果画面（フレンド用）.
	SEQ_PARTY_BUILDUP_RESULT_FRIEND,

	//絆設定.
	SEQ_PARTY_LINK,
	
	//絆レベルアップ決定.
	SEQ_PARTY_LINK_CREATE,
	
	//編成（解雇）.
	SEQ_PARTY_SALE2,
	
	//解雇決定.
	SEQ_PARTY_SALE_FIX,
	
	//クルー一覧2.
	SEQ_PARTY_UNIT_LIST2,
	
	//クルー図鑑2.
	SEQ_PARTY_UNIT_CATALOG2,
	
	//フレンド一覧トップ.
	SEQ_FRIEND_LIST,
	
	//フレンド承認待ち.
	SEQ_FRIEND_LIST_WAIT_ME,
	
	//フレンド申請中.
	SEQ_FRIEND_LIST_WAIT_HIM,
	
	//フレンド検索.
	SEQ_FRIEND_SEARCH,
	
	//フレンド紹介画面.
	SEQ_FRIEND_INFO,
	
	//システムガチャ.
	SEQ_GACHA_TAB1,
	
	//ミファネーガチャ.
	SEQ_GACHA_TAB2,
	
	//期間限定.
	SEQ_GACHA_TAB3,
	
	//ガチャ一覧.
	SEQ_GACHA_LIST,
	
	//ガチャ.
	SEQ_GACHA_MAIN,
	
	//ショップ.
	SEQ_SHOP_ROOT,
	
	//その他（プレイヤー情報）.
	SEQ_OTHERS_INFO,

	//その他（オプション）.
	SEQ_OTHERS_OPTION,

	//その他（クエストリタイア）.
	SEQ_OTHERS_QUEST,

	//その他（サポート）.
	SEQ_OTHERS_SUPPORT,

	//その他（遊び方）.
	SEQ_OTHERS_HELP_RULE,

	//その他（テクニック）.
	SEQ_OTHERS_HELP_TECH,

	//その他（便利機能）.
	SEQ_OTHERS_HELP_USEFUL,

	//その他（プレイヤー名変更）.
	SEQ_OTHERS_USER_RENAME,

	//その他（TIPS）.
	SEQ_OTHERS_TIP,

	//その他（クレジット）.
	SEQ_OTHERS_CREDIT,

	//その他（ライセンス）.
	SEQ_OTHERS_LICENSE,

	//その他（タイトルに戻る）.
	SEQ_OTHERS_GO_TITLE,

	//その他（ゲーム終了）.
	SEQ_OTHERS_QUIT,

	//プレイヤー情報（再開発）.
	SEQ_OTHERS_USER_RENEW,

	//プレイヤー情報（利用規約）.
	SEQ_OTHERS_KIYAKU,

	//その他（データ引き継ぎ）.
	SEQ_OTHERS_TRANSFER,

	//プレイヤー情報（端末パフォーマンス情報）.
	SEQ_OTHERS_USESR_PERFORMANCE,

	//お知らせ通知.
	SEQ_OTHERS_NOTIFICATION,

	//オプション.
	SEQ_OPTION,

	/// <summary>
	/// SEQ_OPTION2 is its own step with its own value, separate from SEQ_OPTION above.
	/// </summary>
	SEQ_OPTION2,

	//オプション（レイアウト ボタン）.
	SEQ_OPTION_LAYOUT,
	
	//オプション（移動タイプ）.
	SEQ_OPTION_MOVE_TYPE,
	
	//オプション（スキル合成チェック）.
	SEQ_OPTION_SKILL_CHK,
	
	//オプション（壁有効化）.
	SEQ_OPTION_WALL_ENABLE,

	//オプション（作業負荷プリセット）.
	SEQ_OPTION_WORK_LOAD,
	
	//オプション（ライト切り替え）.
	SEQ_OPTION_LIGHT_TYPE,
	
	//オプション（チート有効化）.
	SEQ_OPTION_CHEAT,

	//オプション（移動パーツのバリエーション）.
	SEQ_OPTION_MOVE_VARIATION,

	//オプション（SP優先度の回復設定）.
	SEQ_OPTION_SP_RECOVERY,

	//オプション（SP使用場面）.
	SEQ_OPTION_SP_PATTERN,

	//オプション（バトルコスト表示方法）.
	SEQ_OPTION_BATTLE_COST_EXPRESSION,
	
	//リザルト画面サーバー送信後.
	SEQ_RESULT_SERVER_SEND,

	//リザルト画面で報酬受領.
	SEQ_RESULT_RETIRE,

	//リザルト画面からキャラオートで紹介画面へ.
	SEQ_RESULT_INFO,

	//リザルトからフレンド紹介へ.
	SEQ_RESULT_FRIEND,

	//リザルトから過去のフレンドへ.
	SEQ_RESULT_FRIEND_HASBEEN,

	//リザルトから進化に成功した子の進化前をご確認.
	SEQ_RESULT_EVOL,

	//リザルトからコラボガチャへ.
	SEQ_RESULT_CALL_COLLABO,

	//イベントスケジュールリスト.
	SEQ_EVENT_SCHEDULE_LIST,

	//任務達成演出.
	SEQ_ACHIEVEMENT_CLEAR,

	//任務一覧.
	SEQ_ACHIEVEMENT_LIST,

	//デバッグボタン（パーティーオフセット調整）.
	SEQ_DEBUG_PARTY_OFFSET,
	//デバッグボタン（キャラアニメーションメッシュチェック）.
	SEQ_DEBUG_CHARA_MESH_CHK,
	//デバッグボタン（キャラカットインチェック）.
	SEQ_DEBUG_CHARA_CUTIN_CHK,
	//デバッグボタン（マップチェック）.
	SEQ_DEBUG_MAP_CHACK,
	//デバッグボタン（セーブデータ削除）.
	SEQ_DEBUG_SAVE_CLEAR,
	//デバッグボタン（アセットバンドル処理チェック）.
	SEQ_DEBUG_ASSETBUNDLE_CHK,
	//デバッグボタン（アセットバンドル矛盾チェック）.
	SEQ_DEBUG_ASSETBUNDLE_CONSISTENCY,
	//デバッグボタン（メインメニューカットインチェック）.
	SEQ_DEBUG_MAINMENU_CUTIN_CHK,
	//デバッグボタン（アイコン白枠チェック）.
	SEQ_DEBUG_ICON_PANEL_CHECK,
	//デバッグボタン（エリア画像チェック）.
	SEQ_DEBUG_ICON_AREA_CHECK,
	//デバッグボタン（キャラクターアイコンチェック）.
	SEQ_DEBUG_ICON_UNIT_CHECK,
	//デバッグボタン（ランクアップ）.
	SEQ_DEBUG_USER_RANK_UP,
	//デバッグボタン（クルー獲得）.
	SEQ_DEBUG_UNIT_GET,
	//デバッグボタン（編成キャラ差し替え）.
	SEQ_DEBUG_REPLACE_PARTY_UNIT,
	//デバッグボタン（フレンド編成キャラ差し替え）.
	SEQ_DEBUG_REPLACE_HELPER_UNIT,
	//デバッグボタン（時刻を補正する）.
	SEQ_DEBUG_TIME_FIX,
	//デバッグボタン（ダミークエスト処理）.
	SEQ_DEBUG_START_QUEST,
	//デバッグボタン（ダミークエストクリア）.
	SEQ_DEBUG_QUEST_CLEAR,
	// デバッグ出力マスタ内容テスト
	SEQ_DEBUG_MASTERDATA_CHK,
	// 消費メモリ量.
	SEQ_DEBUG_MEMORY_USAGE_CHK,
	// 敵表示 チェックボタン.
	SEQ_DEBUG_DISP_ENEMY_CHK,

	//デバッグポタン（SE再生ボタン）.
	SEQ_DEBUG_SOUNDTEST,

	//デバッグボタン（swipe_listテスト）.
	SEQ_TEST_LIST,
	
	//デバッグボタン（scrollbarテスト）.
	SEQ_TEST_SCROLL_BAR,

	//エラー処理追加
	SEQ_ERROR_SERVER_CONNECT_PREV,

	/// <summary>
	/// SEQ_MAX is tied to the last step by name. A step added after SEQ_ERROR_SERVER_CONNECT_PREV
	/// would share SEQ_MAX's value unless this expression names the new last step.
	/// </summary>
	SEQ_MAX	= SEQ_ERROR_SERVER_CONNECT_PREV + 1,
	
	/// <summary>
	/// SEQ_FIRST is 1 and skips SEQ_INIT (0). These aliases come after SEQ_MAX with explicit
	/// values, so they never shift the numbering.
	/// </summary>
	SEQ_FIRST	= SEQ_SWITCH_PAGE,

	/// <summary>
	/// SEQ_DEFAULT shares its value with SEQ_TOP_PAGE, so the two compare equal.
	/// </summary>
	SEQ_DEFAULT	= SEQ_TOP_PAGE,	//デフォルト.
};

/// <summary>
/// メインメニューシーケンスの戻り値.
/// </summary>
public enum MAINMENU_RESULT
{
	//何もしてない.
	NONE	= 0,

	//処理中.
	DOING,

	//終わった.
	FINISH,

}

/// <summary>
/// メインメニュー内ソートのシーケンス.
/// </summary>
public enum MAINMENU_SORT_SEQ
{
	//初期化処理.
	SEQ_INIT					=	0,

	//フィルター.
	SEQ_SORT_TYPE_FILTER,

	//攻撃力順.
	SEQ_SORT_TYPE_ATTACK,

	//お気に入り順.
	SEQ_SORT_TYPE_FAVORITE,

	//コスト高い順.
	SEQ_SORT_TYPE_COST,

	//HP高い順.
	SEQ_SORT_TYPE_HP,

	//属性順.
	SEQ_SORT_TYPE_ELEMENT,

	//クルーID順.
	SEQ_SORT_TYPE_ID,

	//クルー取得日時.
	SEQ_SORT_TYPE_GET,

	//召喚・開発順.
	SEQ_SORT_TYPE_KIND,

	//プラス順.
	SEQ_SORT_TYPE_PLUS,

	//スキル高い順.
	SEQ_SORT_TYPE_DEFAULT,

	//ログイン時間順.
	SEQ_SORT_TYPE_LOGIN_TIME,

	//進化順.
	SEQ_SORT_TYPE_RANK,

	//相手から申請中.
	SEQ_SORT_TYPE_WAIT_HIM,

	//自分から申請中.
	SEQ_SORT_TYPE_WAIT_ME,

	//実際に表示しているLVによるソート.
	SEQ_SORT_TYPE_LEVEL,

	//レアリティによるソート.
	SEQ_SORT_TYPE_RARE,

	//任務: クリア済み.
	SEQ_SORT_TYPE_MISSION_CLEAR,

	//任務: 挑戦中.
	SEQ_SORT_TYPE_MISSION_CHALLENGING,

	//任務: 未達成.
	SEQ_SORT_TYPE_MISSION_ACQUIRED,

	//ソートタイプの最大値.
	SEQ_SORT_TYPE_MAX
}
