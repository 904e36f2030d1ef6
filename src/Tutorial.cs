#region


using UnityEngine;

#endregion


// Animationでボタンを消す場合
// AnimationOrTweenのDisableComponentsを使用して下さい


public enum TUTORIAL_GROUP
{
	GROUP_MAINMENU_PARTY_SELECT = 0,// メインメニュー パーティー編成案内
	GROUP_MAINMENU_PARTY_FORM,		// メインメニュー 合成＋進化の案内
	GROUP_MAINMENU_UNIT_BLEND,		// メインメニュー 合成ページ
	GROUP_MAINMENU_UNIT_EVOL,		// メインメニュー ユニット進化ページ
	GROUP_MAINMENU_UNIT_EVOL_AFTER,	// メインメニュー ユニット進化ページ One_more
	GROUP_MAINMENU_SCRATCH,			// メインメニュー スクラッチくじ
	GROUP_MAINMENU_RENAME,			// メインメニュー リネーム
	GROUP_MAINMENU_FINISH,			// チュートリアル終了
	
	/// <summary>
	/// The marker entries take values of their own (8 and 20), so the quest one groups are exactly
	/// those strictly between them, 9 to 19.
	/// </summary>
	GROUP________________QUEST1_START,	// ■クエスト１ここから
	
	GROUP_INGAME_QUESTIN,			// クエスト開始
	GROUP_INGAME_FIRSTSTEP,			// 初期位置からステップ台に乗る
	GROUP_INGAME_KEY,				// 鍵のある箱を開ける　右
	GROUP_INGAME_KEY_00,			// 鍵のある箱を開ける　左
	GROUP_INGAME_DOOR,				// 鍵がかかっている扉を開ける
	GROUP_INGAME_ITEM,				// 宝箱を開けて金とバッテリーを解放、SP使用案内
	GROUP_INGAME_NONE,				// 特になし
	GROUP_INGAME_BATTLE,			// 雑魚を倒す
	GROUP_INGAME_BATTLE_BOSS,		// ボスを倒す
	GROUP_INGAME_QUESTOUT,			// クエストクリア
	GROUP_INGAME_GAMEOVER,			// クエストクリアー失敗からの復活を試す
	
	GROUP________________QUEST1_END,		// ■クエスト１ここまで
	
	/// <summary>
	/// Quest two has a single group, GROUP_INGAME_EVOL, at 22, between markers 21 and 23.
	/// </summary>
	GROUP________________QUEST2_START,	// ■クエスト２ここから
	
	GROUP_INGAME_EVOL,			// 新規ユニット取得及び部品開放、進化案内
	
	GROUP________________QUEST2_END,		// ■クエスト２ここまで
	
	/// <summary>
	/// The GROUP_OLD entries come after both marker pairs, so they fall outside both quest ranges.
	/// </summary>
	GROUP_OLD_INGAME_1,				// 鍵
	GROUP_OLD_INGAME_2,				// ボス
	GROUP_OLD_INGAME_3,				// 宝箱
	
	/// <summary>
	/// GROUP_MAX is 27 and counts the four marker entries too.
	/// </summary>
	GROUP_MAX,
}

public enum TUTORIAL_BTN
{
	/// <summary>
	/// BTN_NONE is 0, so an unset field of this type reads as no button.
	/// </summary>
	BTN_NONE,					// 未設定
	BTN_1,						// ボタン1
	BTN_2,						// ボタン2
}

public enum TUTORIAL_SWITCH
{
	/// <summary>
	/// SWITCH_NEXT is 0, the value an unset field holds.
	/// </summary>
	SWITCH_NEXT,				// 次のステップへ
	SWITCH_BATTLE_NG_RETRY,		// バトル敗北後、リトライ
	SWITCH_BATTLE_NG_ONCE_MORE,	// バトル敗北後、もう一度
	SWITCH_BATTLE_NG_DEAD,		// バトル敗北後、あきらめる
}


public enum TUTORIAL_STEP // Descriptionの値と、プレハブのタイトルの番号、ユニークな通し番号。どれかと合わせてくだされ
{
	/// <summary>
	/// Values are implicit. Each START member takes the next value and usually the step after it
	/// repeats that value with '=', so adding or removing a member renumbers every later step. The
	/// digits in a name are not its value: STEP_NEW_5000_START is 51.
	/// </summary>
	STEP_EMPTY = 0,
	
	// メインメニュー　パーティー編成案内　※パーティーの一部に鍵ユニットを入れて下され、クエスト挑戦可能機能でロックがかかる　
	// 通常プレイとチュートリアルプレイの大きな違いは仕掛けを解除すると光り、何の操作をすべきかユーザーに伝える
	
	STEP_NEW_0000_START,				// 案内背景表示、メインメニュー編成
	STEP_NEW_0000_00_FIRST = STEP_NEW_0000_START, // 案内開始
	STEP_NEW_0000_00_PARTY_MSG,			// パーティー編成メッセージ

	STEP_NEW_0010_00_PARTY_SELECT,		// パーティー編成メニューでボタンを押下
	STEP_NEW_0020_00_QUEST_START,		// クエスト選択ボタンで進行

	// メインメニュー　合成＋進化の案内　※前画面の編成で設定した鍵ユニットのブロックに収まる３ユニット達
	
	// ステップ台に乗る
	STEP_NEW_1000_START,				// ﾘﾄﾗｲﾎﾞﾀﾝ押下、シーンLOAD待ち
	STEP_NEW_1000_00_GO_KEY_MSG = STEP_NEW_1000_START,		// ゲーム本編へGO　鍵
	STEP_NEW_1000_10_GO_KEY_MOVE,		// 移動
	
	// 鍵を取る
	STEP_NEW_1005_START,				// 初期位置へ移動
	STEP_NEW_1005_00_FIRSTSTEP_MSG,	// 初期絵台の説明
	STEP_NEW_1005_10_FIRSTSTEP_MOVE,	// 初期絵台へ移動
	STEP_NEW_1010_START,				// ステップ台の説明
	STEP_NEW_1010_00_GO_KEY_GET = STEP_NEW_1010_START,		// 鍵を取る
	
	// デッキリセットマジック
	STEP_NEW_1011_START,				// ボスを倒す前のヒント
	STEP_NEW_1011_00_GO_BOSS = STEP_NEW_1011_START,			// ボス戦上で左へ移動
	
	// ボスを倒す
	STEP_NEW_1020_START,				// ボスが出てきます
	STEP_NEW_1020_00_TAP_BOSS_MSG = STEP_NEW_1020_START,		// ボスが出現、タップして移動
	STEP_NEW_1020_10_TAP_BOSS_TAP,		// ボスが出現後、ボスリンクをタップ
	
	// アイテム類
	STEP_NEW_1100_START,				// 宝箱を開ける
	STEP_NEW_1100_00_GET_ITEM = STEP_NEW_1100_START,			// ｼﾞｭｴﾙと経験値とバッテリーを開放
	STEP_NEW_1100_10_SP_MSG,			// SPの説明
	
	// 特に無し
	STEP_NEW_1150_START,				// 特になし
	STEP_NEW_1150_00_NONE = STEP_NEW_1150_START,				// 特になし

	// デモプレイ
	STEP_NEW_1200_START,				// デモプレイ
	STEP_NEW_1200_00_LAYOUTNONE = STEP_NEW_1200_START,	// 画面演出用
	/// <summary>
	/// Shares the 00 tag with LAYOUTNONE but not its value: 18 against 17.
	/// </summary>
	STEP_NEW_1200_00_DEMO_MSG,			// 説明
	STEP_NEW_1200_05_DEMO_MSG,			// 説明
	STEP_NEW_1200_10_DEMO_PLAY,			// デモプレイ
	STEP_NEW_1210_00_DEMO_MSG,			// バリアON説明
	STEP_NEW_1210_00_DEMO_MSG2,			// バリアON説明
	STEP_NEW_1220_00_PLAY_MSG,			// もう一回
	STEP_NEW_1220_10_PLAY_MSG_MINI,		// もう一回
	STEP_NEW_1230_00_NG_MSG,			// 失敗
	STEP_NEW_1240_00_OK_MSG,			// 無事成功
	STEP_NEW_1250_00_FREE_MSG,			// もう一回
	STEP_NEW_1250_10_FREE_MSG_MINI,		// もう一回
	STEP_NEW_1260_00_SUCCESS,			// One_more
	
	// ユニットの生存時間
	STEP_NEW_1300_START,				// 練習だから全部自由にしておくれ
	STEP_NEW_1300_00_LAYOUTNONE = STEP_NEW_1300_START,	// 画面演出用
	STEP_NEW_1300_00_FREE_MSG,			// 自由説明
	STEP_NEW_1300_10_FREE_MSG_MINI,		// 自由説明
	STEP_NEW_1310_00_HEAL_MSG_ADD_PANEL,//	追加パネルダメージHeal解説
	STEP_NEW_1320_00_HEAL_MSG,			// ヒール説明
	STEP_NEW_1320_10_HEAL_MSG_MINI,		// ヒール説明
	STEP_NEW_1330_00_HEAL_NG_MSG,		// 最大ヒール抑制
	STEP_NEW_1340_00_HEAL_OK_MSG,		// 最大ヒール抑制解除
	STEP_NEW_1340_10_ACTIVESKILL_MSG,	// アクティブスキル解説
	STEP_NEW_1340_20_ACTIVESKILL_SELECT,// アクティブスキル解説
	STEP_NEW_1340_30_ACTIVESKILL_MSG,	// アクティブスキル解説
	STEP_NEW_1340_40_ACTIVESKILL_SELECT,// アクティブスキル解説
	STEP_NEW_1340_45_ACTIVESKILL_WAIT,	// アクティブスキル解説
	STEP_NEW_1340_50_ACTIVESKILL_MSG,	// アクティブスキル解説
	STEP_NEW_1340_60_BOOST_MSG,			// バフ解説
	STEP_NEW_1350_00_FREE_MSG_MINI,		// もう一回
	
	// クエスト終了
	STEP_NEW_1400_START,				// クエスト終了
	STEP_NEW_1400_00_QUEST_END = STEP_NEW_1400_START,	// クエスト終了
	STEP_NEW_1400_10_QUEST_END_ONCEMORE,// One_more
	STEP_NEW_1400_20_QUEST_END_FINISH,	// 終
	
	// プレイヤーが死んでから復活選択画面でお金を支払わず死んだ時
	STEP_NEW_1500_START,				// 復活選択画面
	/// <summary>
	/// The 1500 steps are 49 and 50; STEP_NEW_5000_START follows directly at 51 despite the gap in
	/// the names.
	/// </summary>
	STEP_NEW_1500_00_FREE_DEAD_MSG = STEP_NEW_1500_START,	// 死亡
	STEP_NEW_1500_10_FREE_CONTINUE_MSG,	// 復活
	
	// メインメニュー　ユニット編成の案内　※前画面の編成で設定した鍵ユニットのブロックに収まる３ユニット達
	
	// ユニット編成画面へ
	STEP_NEW_5000_START,				// 編成導入 ※６行目で編成が２ブロックで合成＋進化Lv2ユニットが２つ
	STEP_NEW_5000_00_GO_FORM_MSG = STEP_NEW_5000_START,		// メインリストからGO
	STEP_NEW_5000_10_GO_FORM_TAP,		// ユニット編成へ
	
	// ベースパーツをセット
	STEP_NEW_5010_00_FORM_BASE_MSG,		// 編集
	STEP_NEW_5010_10_FORM_BASE_TAP,		// ベースユニット選択
	STEP_NEW_5010_20_FORM_BASE_ASSIGN,	// ベースユニットに選択ユニットをセット
	STEP_NEW_5010_30_FORM_BASE_FIX,		// 戻る
	
	// 編成完成
	STEP_NEW_5020_00_FORM_FINISH_MSG,	// 完成 編成
	STEP_NEW_5020_10_FORM_FINISH_TAP,	// クエスト選択画面へ
	
	// メインメニュー　ユニット編成の案内　※前画面の編成で設定した鍵ユニットのブロックに収まる３ユニット達
	
	// フレンドを建造
	STEP_NEW_5100_START,				// 建造もできるよ
	/// <summary>
	/// The alias carries a 5110 name: STEP_NEW_5100_START and STEP_NEW_5110_00_BUILD_BASE_MSG are
	/// both 59.
	/// </summary>
	STEP_NEW_5110_00_BUILD_BASE_MSG = STEP_NEW_5100_START,	// ベースユニットを選択
	STEP_NEW_5110_10_BUILD_BASE_TAP,	// ベースユニットを選択
	STEP_NEW_5110_20_BUILD_BASE_TAP,	// ベースユニット決定
	STEP_NEW_5120_00_BUILD_PARTS_MSG,	// 同じ種類のユニットが素材に適しているよ
	STEP_NEW_5120_10_BUILD_PARTS_TAP,	// 登録アイコンを押す
	STEP_NEW_5130_00_BUILD_GO_FRIEND_MSG,	// フレンド建造へGO
	STEP_NEW_5130_10_BUILD_GO_FRIEND_TAP,	// フレンド建造へ遷移
	STEP_NEW_5140_00_BUILD_FRIEND_MSG,	// フレンドユニットを選択
	STEP_NEW_5140_10_BUILD_FRIEND_TAP,	// フレンドユニットを選択
	STEP_NEW_5140_20_BUILD_FRIEND_TAP,	// フレンドユニットを決定
	STEP_NEW_5150_00_BUILD_FRIEND_FIX,	// フレンドユニットセットに戻る
	STEP_NEW_5160_00_FINISH,			// 完成 建造
	
	// メインメニュー　遊びに行こう！　クエスト挑戦
	
	// 進化
	STEP_NEW_5200_START,				// 進化導入
	STEP_NEW_5200_00_GO_EVOL_MSG = STEP_NEW_5200_START,		// メインリストからGO
	STEP_NEW_5200_10_GO_EVOL_TAP,		// 進化メニューへ
	STEP_NEW_5200_15_GO_EVOL_MSG,		// 再度メインリストからGO
	STEP_NEW_5200_20_GO_EVOL_TAP,		// 進化メニューへ

	// 強制バリアユニットをセットしているものに限る ※前に倒したバリアユニットの部品のみ進化可能
	STEP_NEW_5210_00_EVOL_BASE_MSG,		// 進化ユニットベース選択
	STEP_NEW_5210_10_EVOL_BASE_TAP,		// 進化ユニットベース選択
	STEP_NEW_5210_20_EVOL_BASE_TAP,		// 進化ユニットSET

	// 必要パーツ周り
	STEP_NEW_5220_00_EVOL_PARTS_PRESENT,	// 必要パーツプレゼント
	STEP_NEW_5230_00_EVOL_GO_FRIEND_MSG,	// フレンド進化へGO
	STEP_NEW_5230_10_EVOL_GO_FRIEND_TAP,	// フレンド進化へ遷移
	STEP_NEW_5240_00_EVOL_FRIEND_MSG,	// フレンドユニット選択
	STEP_NEW_5240_10_EVOL_FRIEND_TAP,	// フレンドユニット選択
	STEP_NEW_5240_20_EVOL_FRIEND_TAP,	// フレンドユニット選択
	STEP_NEW_5240_30_EVOL_FRIEND_FIX,	// フレンドユニットセットへ戻る
	STEP_NEW_5250_00_EVOL_QUEST_MSG,	// 完成　クエスト選択画面へGO
	STEP_NEW_5250_10_EVOL_QUEST_TAP,	// クエスト選択画面へGO
	STEP_NEW_5260_00_EVOL_QUEST_START_MSG,	// クエスト開始
	STEP_NEW_5260_10_EVOL_QUEST_START_TAP,	// クエスト開始
	STEP_NEW_5270_00_FINISH,			// 完成　進化

	// メインメニューのクエスト完了と戦部品の手に入ったメッセージ
	STEP_NEW_6000_START,				// パーツ獲得案内
	STEP_NEW_6000_00_EVOL_MSG = STEP_NEW_6000_START,			// 戦部品を手に入れたよ
	STEP_NEW_6000_10_EVOL_MSG,			// 新規ユニット発見だと

	// 群れ部品取得＋新規ユニットの解放
	STEP_NEW_7000_START,				// クエスト開始
	STEP_NEW_7000_00_EVOL_MSG = STEP_NEW_7000_START,			// 群れ部品のロックを開ける
	STEP_NEW_7000_10_EVOL_MSG,			// 新規ユニット①
	STEP_NEW_7000_20_EVOL_MSG,			// 新規ユニット②

	// スクラッチくじ
	STEP_NEW_7100_START,				// クエスト開始
	/// <summary>
	/// SWITCH_DIALOG holds the START value 95. The two later 7100_00 names are 96 and 98, with
	/// 7100_10 at 97 between them.
	/// </summary>
	STEP_NEW_7100_00_SWITCH_DIALOG = STEP_NEW_7100_START,		// ブレイクダウン防止用切り替えダイアログ
	STEP_NEW_7100_00_GO_SCRATCH_MSG,	// メインリストからGO
	STEP_NEW_7100_10_GO_SCRATCH_MSG,	// メインリストからGO
	STEP_NEW_7100_00_GO_SCRATCH_MSG_TUTORIALSKIP,	// メインリストからGO
	STEP_NEW_7110_00_SCRATCH_MSG,		// スクラッチくじ
	STEP_NEW_7110_10_SCRATCH_TAP,		// タップ
	STEP_NEW_7110_20_SCRATCH_FIX,		// 戻る
	STEP_NEW_7120_00_SCRATCH_PLAY_MSG,	// スクラッチくじ プレイ
	STEP_NEW_7120_10_SCRATCH_PLAY_TAP,	// スクラッチくじ タップ
	STEP_NEW_7120_20_SCRATCH_PLAY_ANS,	// スクラッチくじ プレイ結果
	STEP_NEW_7130_00_SCRATCH_RESULT_MSG,// スクラッチくじ 結果
	
	// リネーム
	STEP_NEW_7200_START,				// リネーム
	STEP_NEW_7200_00_RENAME_MSG = STEP_NEW_7200_START,		// ニックネームメッセージ
	STEP_NEW_7210_00_RENAME_MSG,		// ニックネームメッセージ
	STEP_NEW_7210_10_RENAME_INPUT,		// 入力欄

	// ゴールへ
	STEP_NEW_9000_START,				// ゴール
	STEP_NEW_9000_00_FINISH = STEP_NEW_9000_START,			// 終
	STEP_NEW_9000_10_TAP,				// トップへ戻る
	STEP_NEW_9000_20_TAP,				// トップへ戻る
	STEP_NEW_9000_30_TAP,				// トップへ戻る
	STEP_NEW_9000_40_TAP,				// トップへ戻る
	STEP_NEW_9000_50_TAP,				// トップへ戻る
	/// <summary>
	/// STEP_NEW_9000_50_10_TAP is 115, right after 9000_50 at 114; no 9000_60 member exists.
	/// </summary>
	STEP_NEW_9000_50_10_TAP,			// トップへ戻る
	STEP_NEW_9000_70_TAP,				// トップへ戻る
	STEP_NEW_9000_80_TAP,				// トップへ戻る
	
	
	/// <summary>
	/// STEP_2000_START is 118 and comes after every STEP_NEW member despite its lower number;
	/// STEP_MAX is 119.
	/// </summary>
	STEP_2000_START,
	
	STEP_MAX,
}
/// <summary>
/// A struct, so assignment copies the times and flags while the GameObject fields still refer to
/// the same objects. A default value has null objects, zero times and both input flags false.
/// </summary>
public struct TutorialDemoPlayInput
{
	public GameObject		handCard;				// 演出用の手札のオブジェクト
	public GameObject		touch;					// カード選択演出
	public GameObject		touchAfter;				// カード選択後演出
	public GameObject		release;				// リリース演出
	public GameObject		begin;					// 始点演出
	public GameObject		end;					// 終点演出
	public float			controlTime;			// 移動時間
	public float			controlWait;			// 開始までの時間
	public bool				input;					// 入力有効
	public bool				inputAfter;				// 入力有効
}
