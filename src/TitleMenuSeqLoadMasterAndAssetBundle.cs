/*
 * Runs the title screen's data download as a state machine that advances one step per call of
 * Update, after the layout switch has finished. It first fetches the server's master hash list and
 * repairs the locally saved hash list. It then works out which master tables must be requested and
 * sends them in sorted batches, one GetMasterDataAll packet at a time, and saves or reloads each
 * table against local storage, one table per frame. After that it downloads the asset bundles
 * flagged for title download and waits for gacha resources, then either opens a retry dialog or
 * asks TitleMenuManager to switch page. Every state shares m_WorkSeq, which is the current state,
 * and m_WorkSeqTriger, which is true on a state's first frame and is used for one-time setup. Each
 * state also writes a progress fraction that Update combines into one bar. Start must fill
 * m_UpdateMasters before any state runs, and LayoutSwitchSetting(true) resets the machine to
 * SEQ_INIT.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System;

// ------------------------------------------------------------
// ダウンロードを行うシーケンス
//      クライアント内のマスターデータ(限られたデータのみ、
//      一般的にイベントやガチャやショップ関係のデータ)を調査。
//      ダウンロードが必要なアセットを取得し、プログレスバーを更新しつつダウンロードを走らせる。
// ------------------------------------------------------------
public class TitleMenuSeqLoadMasterAndAssetBundle : LayoutSwitchSeq
{
	/// <summary>
	/// Text keys looked up in GameTextManager and shown in the busy dialog while AssetBundleManager
	/// reports that a download is making no progress.
	/// </summary>
	const string DEADLOCK_ASSETBUNDLE_KEY_TITLE = "ASSETBUNDLE_BUSY_TITLE";		// アセットバンドル詰まり対応.文字列キー.タイトル
	const string DEADLOCK_ASSETBUNDLE_KEY_MSG = "ASSETBUNDLE_BUSY_DETAIL";		// アセットバンドル詰まり対応.文字列キー.本文
	/// <summary>
	/// Text keys shown in the busy dialog once master data packets have stayed unfinished for
	/// MASTERDATA_GET_TIME seconds.
	/// </summary>
	const string DEADLOCK_MASTER_KEY_TITLE = "MASTERDATA_BUSY_TITLE";			// マスターデータ詰まり対応.文字列キー.タイトル
	const string DEADLOCK_MASTER_KEY_MSG = "MASTERDATA_BUSY_DETAIL";			// マスターデータ詰まり対応.文字列キー.本文

	/// <summary>
	/// Child node names inside m_TitleBusyDialog that receive the message and title labels through
	/// UnityUtil.GetChildNode.
	/// </summary>
	const string DLG_BUSY_MSG = "Message";
	const string DLG_BUSY_TITLE = "Title";

	/// <summary>
	/// Seconds that m_GetMasterBusyTime must reach, summed from Time.deltaTime while packets are
	/// pending, before ExecSeq_MasterDataFromSV shows the busy dialog.
	/// </summary>
	const float MASTERDATA_GET_TIME = 30;								// マスターデータ取得待機時間.タイムアウト
	const float MASTERDATA_GET_TIME_DEFAULT = 0;						// マスターデータ取得待機時間.デフォルト

	/// <summary>
	/// ダウンロードのシーケンス
	/// </summary>
	public enum DOWNLOAD_SEQ
	{
		/// <summary>
		/// SEQ_FIRST and SEQ_INIT share the value 0, so both names refer to the same state.
		/// </summary>
		SEQ_FIRST = 0,

		SEQ_INIT = 0,								// 初期
		SEQ_MASTERDATA_FROM_SERVER = 1,				// マスターデータをサーバーから取得する
		SEQ_MASTERDATA_FROM_ASSET = 2,				// マスターデータのアセットをロードする
		SEQ_TERMINAL_DATA_RETENTION = 3,			// マスターデータを端末へ保持する
		SEQ_MASTERDATA_FINISH = 4,					// マスターデータ取得終了.次シーケンスはマスターデータを参照する
		SEQ_ASSETBUNDLE = 5,						// 通信が必要なアセットがあればダウンロードする
		SEQ_GACHA_RESOURCE = 6,                     // ガチャ画像を取得する.
		SEQ_MAX = 7,								// 終了
	}

	/// <summary>
	/// State that Update switches on. Its default value 0 is SEQ_INIT, and a handler that assigns
	/// it only takes effect on the next Update call.
	/// </summary>
	DOWNLOAD_SEQ m_WorkSeq;
	/// <summary>
	/// Update sets this to true for exactly one frame after m_WorkSeq changes, so the new state's
	/// handler sees true on its first call and can do its setup once. Example: ExecSeq_Init sets
	/// SEQ_MASTERDATA_FROM_SERVER, and on the following frame that handler builds its request
	/// batches.
	/// </summary>
	bool m_WorkSeqTriger;

	// プログレスバー
	GameObject m_ProgressBarObject;						// 進行コントロール
	/// <summary>
	/// Stays null when no "BarMain" child or no UIFilledSprite is found. Update then skips all bar
	/// drawing.
	/// </summary>
	UIFilledSprite m_ProgressBarMain;					// プログレスバー
	/// <summary>
	/// Countdown in seconds. The bar is redrawn only when it drops below zero, and it is then reset
	/// to 0.1, which gives about ten redraws per second.
	/// </summary>
	float m_ProgressBarUpdateCycle;						// バーの挙動更新サイクル
	/// <summary>
	/// Label that receives the whole-number percentage text.
	/// </summary>
	GameObject m_ProgressBarPercent;					// 進行度%
	GameObject m_ProgressBarMsg;						// バーメッセージ

	/// <summary>
	/// Packet id returned by SendPacketAPI_GetMasterHash. A value of 0 means not yet sent, and
	/// ExecSeq_Init uses that to send once and then poll on later frames.
	/// </summary>
	uint m_GetMasterHashUniqueID;						// 取得サーバー管理ID.ハッシュ
	/// <summary>
	/// Id of the GetMasterDataAll packet being waited on. It is set back to 0 once its result has
	/// been handled.
	/// </summary>
	uint m_GetMasterServerUniqueID;						// 取得サーバー管理ID
	/// <summary>
	/// The batch counters work as a pair. When m_GetMasterSendCt equals m_GetMasterSendCtFinish,
	/// the next batch is sent and m_GetMasterSendCt moves ahead by one. When they differ, a batch
	/// is waiting for its result. Example: with 3 batches the pair moves
	/// (0,0)→(1,0)→(1,1)→(2,1)…→(3,3).
	/// </summary>
	uint m_GetMasterSendCt;								// 送信数
	uint m_GetMasterSendCtFinish;						// 送信数.完了
	/// <summary>
	/// Index into m_UpdateMasters of the next table that ExecSeq_StorageInputOutput handles. It
	/// rises by one per frame until it reaches the list size.
	/// </summary>
	uint m_GetStorageIOFinish;							// ストレージIO完了フラグ

	/// <summary>
	/// One list of tables per distinct alignment number, in ascending key order. Each list is sent
	/// as one GetMasterDataAll request.
	/// </summary>
	TemplateList<EMASTERDATA>[] m_GetMasterSendGroup;	// 取得送信リクエスト

	/// <summary>
	/// Working copy of the locally saved hash list. Server responses replace or add entries, a
	/// failed local save blanks that entry's hash, and the whole list is saved once the storage
	/// step reaches its last table.
	/// </summary>
	TemplateList<ServerDataDefine.PacketStructMasterHash> m_GetMasterHashList;
	/// <summary>
	/// Fixed, ordered set of master tables handled here. The order decides the storage step's
	/// frame-by-frame walk and the entry order of the hash list rebuilt in ExecSeq_Init.
	/// </summary>
	TemplateList<EMASTERDATA> m_UpdateMasters;
	/// <summary>
	/// Hash entries from the GetMasterHash response. They are compared with local entries to decide
	/// which tables are fetched.
	/// </summary>
	ServerDataDefine.PacketStructMasterHash[] m_ServerMasterHashList;

	/// <summary>
	/// Request for the "MasterData" bundle. Coroutine_MasterAssetBundle polls its m_ResultStep.
	/// </summary>
	AssetBundleResource m_MasterAssetBundleResource;	// マスターデータアセットバンドルリソース

	/// <summary>
	/// Time spent waiting on unfinished packets in the server step. It is reset to 0 as soon as all
	/// packets finish.
	/// </summary>
	float m_GetMasterBusyTime;							// ハッシュ取得待機時間
	/// <summary>
	/// Bundle requests issued in ExecSeq_AssetBundle. They are checked for LOAD_SUCCESS once
	/// loading stops, and the list is then dropped.
	/// </summary>
	TemplateList<AssetBundleResource> m_AssetBundleResource;	// アセットバンドルダウンロード、待機用

	/// <summary>
	/// Each field is a 0..1 fraction for one stage, and Update weights them into the single bar
	/// value.
	/// </summary>
	float m_SeqProgressMasterData;				// バーの進行度合い.マスターデータのシーケンス
	float m_SeqProgressStorageData;				// バーの進行度合い.端末ストレージ操作のシーケンス
	float m_SeqProgressMasterAsset;				// バーの進行度合い.マスターアセットのシーケンス
	float m_SeqProgressAssetBundle;				// バーの進行度合い.アセットバンドルのシーケンス
	float m_SeqProgressGachaResource;			// プログレスバーの進行度合い.ガチャ用リソースのシーケンス
	/// <summary>
	/// Written by ExecSeq_AssetBundle. ExecSeq_Max opens the retry dialog when it is false.
	/// </summary>
	bool  m_AllAssetBundleSuccess;				// AssetBundleの全てがダウンロード成功していたらTRUE

	/// <summary>
	/// Non-null while the retry dialog is open. Once any button is pressed, ExecSeq_Max reloads the
	/// title scene.
	/// </summary>
	Dialog m_LoadRetryDialog;									// ダウンロードに失敗した時用のリトライダイアログ

	/// <summary>
	/// Shared dialog taken from SceneObjReferTitle the first time it is needed and hidden straight
	/// away, so it becomes visible only while a download stalls.
	/// </summary>
	GameObject	m_TitleBusyDialog = null;						// 説明中ダイアログ

	/// <summary>
	/// マスタータイプのEMASTERDATA_SERVERへの変換
	/// </summary>
	EMASTERDATA_SERVER ConvertMasterTypeEMasterdataServer( EMASTERDATA type )
	{
		EMASTERDATA_SERVER ret;

		// Maps a client table type to the server's type code. The code, cast to uint, is how hash
		// entries from the server and from storage are matched to tables.
		switch( type )
		{
			case EMASTERDATA.eMASTERDATA_GACHA:						ret = EMASTERDATA_SERVER.GACHA;						break;
			case EMASTERDATA.eMASTERDATA_EVENT:						ret = EMASTERDATA_SERVER.EVENT;						break;
			case EMASTERDATA.eMASTERDATA_ACHIEVEMENT:				ret = EMASTERDATA_SERVER.ACHIEVEMENT_LIST;			break;
			case EMASTERDATA.eMASTERDATA_STORE_PRODUCT:				ret = EMASTERDATA_SERVER.STORE_PRODUCT;				break;
			case EMASTERDATA.eMASTERDATA_ASSET_BUNDLE_PATH:			ret = EMASTERDATA_SERVER.ASSET_PATH;				break;
			case EMASTERDATA.eMASTERDATA_INFORMATION:				ret = EMASTERDATA_SERVER.INFORMATION;				break;
			case EMASTERDATA.eMASTERDATA_BEGINNER_BOOST:			ret = EMASTERDATA_SERVER.BEGINNER_BOOST;			break;
			case EMASTERDATA.eMASTERDATA_NOTIFICATION:				ret = EMASTERDATA_SERVER.NOTIFICATION;				break;
			case EMASTERDATA.eMASTERDATA_LOGIN_PRESENT:				ret = EMASTERDATA_SERVER.PRESENT;					break;
			case EMASTERDATA.eMASTERDATA_USER_RANK:                 ret = EMASTERDATA_SERVER.USER_RANK;                 break;
			case EMASTERDATA.eMASTERDATA_GUERRILLA_BOSS:            ret = EMASTERDATA_SERVER.GUERRILLA_BOSS;            break;
			case EMASTERDATA.eMASTERDATA_STATUS_AILMENT:            ret = EMASTERDATA_SERVER.STATUS_AILMENT;            break;
			case EMASTERDATA.eMASTERDATA_PARAM_PANEL:               ret = EMASTERDATA_SERVER.PANEL;                     break;
			case EMASTERDATA.eMASTERDATA_QUEST_FLOOR:               ret = EMASTERDATA_SERVER.QUEST_FLOOR;               break;
			case EMASTERDATA.eMASTERDATA_QUEST_REQUIREMENT:         ret = EMASTERDATA_SERVER.QUEST_REQUIREMENT;         break;
			case EMASTERDATA.eMASTERDATA_ENEMY_GROUP:               ret = EMASTERDATA_SERVER.ENEMY_GROUP;               break;
			case EMASTERDATA.eMASTERDATA_AREA_AMEND:                ret = EMASTERDATA_SERVER.AREA_AMEND;                break;
			case EMASTERDATA.eMASTERDATA_DEFAULT_PARTY:             ret = EMASTERDATA_SERVER.DEFAULT_PARTY;             break;
			case EMASTERDATA.eMASTERDATA_AREA_CATEGORY:             ret = EMASTERDATA_SERVER.AREA_CATEGORY;             break;
			case EMASTERDATA.eMASTERDATA_AREA:                      ret = EMASTERDATA_SERVER.AREA;                      break;
			case EMASTERDATA.eMASTERDATA_QUEST:                     ret = EMASTERDATA_SERVER.QUEST;                     break;
			case EMASTERDATA.eMASTERDATA_PARAM_CHARA:               ret = EMASTERDATA_SERVER.CHARA;                     break;
			case EMASTERDATA.eMASTERDATA_PARAM_CHARA_EVOL:          ret = EMASTERDATA_SERVER.CHARA_EVOL;                break;
			case EMASTERDATA.eMASTERDATA_SKILL_ACTIVE:              ret = EMASTERDATA_SERVER.SKILL_ACTIVE;              break;
			case EMASTERDATA.eMASTERDATA_SKILL_PASSIVE:             ret = EMASTERDATA_SERVER.SKILL_PASSIVE;             break;
			case EMASTERDATA.eMASTERDATA_SKILL_LIMITBREAK:          ret = EMASTERDATA_SERVER.SKILL_LIMITBREAK;          break;
			case EMASTERDATA.eMASTERDATA_SKILL_LEADER:              ret = EMASTERDATA_SERVER.SKILL_LEADER;              break;
			case EMASTERDATA.eMASTERDATA_SKILL_BOOST:               ret = EMASTERDATA_SERVER.SKILL_BOOST;               break;
			case EMASTERDATA.eMASTERDATA_PARAM_ENEMY:               ret = EMASTERDATA_SERVER.ENEMY;                     break;
			case EMASTERDATA.eMASTERDATA_ENEMY_ABILITY:             ret = EMASTERDATA_SERVER.ENEMY_ABILITY;             break;
			case EMASTERDATA.eMASTERDATA_ENEMY_ACTION_TABLE:        ret = EMASTERDATA_SERVER.ENEMY_ACTION_TABLE;        break;
			case EMASTERDATA.eMASTERDATA_ENEMY_ACTION_PARAM:        ret = EMASTERDATA_SERVER.ENEMY_ACTION_PARAM;        break;
			case EMASTERDATA.eMASTERDATA_TEXT_DEFINITION:           ret = EMASTERDATA_SERVER.TEXT_DEFINITION;           break;
			case EMASTERDATA.eMASTERDATA_LINK_SYSTEM:               ret = EMASTERDATA_SERVER.LINK_SYSTEM;               break;
			case EMASTERDATA.eMASTERDATA_TOPPAGE:                   ret = EMASTERDATA_SERVER.TOPPAGE;                   break;
			case EMASTERDATA.eMASTERDATA_AUDIODATA:                 ret = EMASTERDATA_SERVER.AUDIO_DATA;                break;

			// Any type without a case maps to the server code 0.
			default:												ret = ( EMASTERDATA_SERVER )0;						break;
		}

		return ret;
	}

	/// <summary>
	/// マスターハッシュチェック不要＆更新された時間などでは取得しない
	/// </summary>
	bool isNoCheckMasterHash( EMASTERDATA_SERVER cMasterType )
	{
		// Magaeに存在しない = 送らない
		// Clientに無い = 送らない
		EMASTERDATA_SERVER[] args = new EMASTERDATA_SERVER[] { EMASTERDATA_SERVER.GACHA					// ガチャ()
																, EMASTERDATA_SERVER.EVENT				// イベント()
																, EMASTERDATA_SERVER.STORE_PRODUCT		// 商品(要・1DAY)
																, EMASTERDATA_SERVER.ASSET_PATH			// アセット
																, EMASTERDATA_SERVER.INFORMATION		// インフォメーション(要・登録ユーザー)
																, EMASTERDATA_SERVER.NOTIFICATION		// お知らせ(要・登録ユーザー)
																, EMASTERDATA_SERVER.BEGINNER_BOOST		// 初心者ブースト(要・登録ユーザー)
															 };
		// Array.IndexOf returns -1 for a missing value, so this tests membership. Tables listed
		// here get the "Always" rule and are requested on every run whatever their hash says.
		if( 0 <= Array.IndexOf( args, cMasterType ) ) { return true; }
		return false;
	}


	/// <summary>
	/// マスターハッシュチェック対象
	/// </summary>
	bool isCheckMasterHash( EMASTERDATA_SERVER cMasterType )
	{
		// Magaeに存在しない = 送らない
		// Clientに無い = 送らない
		EMASTERDATA_SERVER[] args = new EMASTERDATA_SERVER[] {
																EMASTERDATA_SERVER.USER_RANK				// ユーザーランク
																, EMASTERDATA_SERVER.DEFAULT_PARTY			// デフォルトパーティ
																, EMASTERDATA_SERVER.ENEMY_GROUP			// 敵グループ
																, EMASTERDATA_SERVER.GUERRILLA_BOSS			// ゲリラ時用、ボスエネミー
																, EMASTERDATA_SERVER.STATUS_AILMENT			// ステータス異常
																, EMASTERDATA_SERVER.QUEST_FLOOR			// クエストフロア
																, EMASTERDATA_SERVER.PANEL					// クエストフィールドパネル
																, EMASTERDATA_SERVER.AREA_AMEND				// エリア拡張
																, EMASTERDATA_SERVER.PRESENT				// ログインボーナスデータ

																, EMASTERDATA_SERVER.TEXT_DEFINITION		// テキスト情報
															 };
		// Tables listed here get only the "HashCheck" rule. They are requested when the stored
		// hash is empty or differs from the server's.
		if( 0 <= Array.IndexOf( args, cMasterType ) ) { return true; }
		return false;
	}

	/// <summary>
	/// マスターハッシュチェック対象＆マスターハッシュが変化したタイミング指定
	/// </summary>
	bool isCheckMasterHashAndTiming( EMASTERDATA_SERVER cMasterType )
	{
		// Magaeに存在しない = 送らない
		// Clientに無い = 送らない
		EMASTERDATA_SERVER[] args = new EMASTERDATA_SERVER[] {																
															    EMASTERDATA_SERVER.CHARA					// キャラ
																, EMASTERDATA_SERVER.CHARA_EVOL				// キャラ進化
																, EMASTERDATA_SERVER.SKILL_LEADER			// スキル_リーダー
																, EMASTERDATA_SERVER.SKILL_ACTIVE			// スキル_アクティブ
																, EMASTERDATA_SERVER.SKILL_PASSIVE			// スキル_パッシブ
																, EMASTERDATA_SERVER.SKILL_LIMITBREAK		// スキル_限界突破
																, EMASTERDATA_SERVER.SKILL_BOOST			// スキル_ブースト
																, EMASTERDATA_SERVER.ENEMY					// 敵
																, EMASTERDATA_SERVER.ENEMY_ABILITY			// 敵能力
																, EMASTERDATA_SERVER.ENEMY_ACTION_TABLE		// 敵行動
																, EMASTERDATA_SERVER.ENEMY_ACTION_PARAM		// 敵行動パラメータ

																, EMASTERDATA_SERVER.AREA					// エリア
																, EMASTERDATA_SERVER.AREA_CATEGORY			// エリアカテゴリ
																, EMASTERDATA_SERVER.QUEST					// クエスト
																, EMASTERDATA_SERVER.QUEST_REQUIREMENT		// クエスト挑戦条件

																, EMASTERDATA_SERVER.LINK_SYSTEM			// 外部リンク案内
																, EMASTERDATA_SERVER.TOPPAGE				// トップページ背景表示切替
																, EMASTERDATA_SERVER.AUDIO_DATA				// オーディオデータ
															 };
		// Tables listed here get both "HashCheck" and "PublicCheck". They are fetched on a hash
		// change and also when the stored timing is 0 or the server's timing is later.
		if( 0 <= Array.IndexOf( args, cMasterType ) ) { return true; }
		return false;
	}

	/// <summary>
	/// マスターデータが存在しないタイミング(常に取得)
	/// </summary>
	bool isNoExistMasterHash( EMASTERDATA_SERVER cMasterType )
	{
		// Magaeに存在しない = 送らない
		// Clientに無い = 送らない
		EMASTERDATA_SERVER[] args = new EMASTERDATA_SERVER[] {
																EMASTERDATA_SERVER.NOTIFICATION					// 管理お知らせ
															 };
		// A table listed here also gets the "Always" rule in SetGetMasterUpdateRules.
		if( 0 <= Array.IndexOf( args, cMasterType ) ) { return true; }
		return false;
	}

	/// <summary>
	/// Builds three flags that ExecSeq_MasterDataFromSV reads by key. Examples from the lists
	/// above: GACHA gives Always only, TEXT_DEFINITION gives HashCheck only, and CHARA gives
	/// HashCheck and PublicCheck. A type in none of the lists gets all three false and is never
	/// requested.
	/// </summary>
	Dictionary<string, bool> SetGetMasterUpdateRules( EMASTERDATA type )
	{
		EMASTERDATA_SERVER cMasterType = ConvertMasterTypeEMasterdataServer( type );
		Dictionary<string, bool> ret = new Dictionary<string, bool>();

		ret[ "Always" ] = false;
		ret[ "HashCheck" ] = false;
		ret[ "PublicCheck" ] = false;

		// Both lists feed the same flag, so a type in either one is fetched every time.
		if( isNoCheckMasterHash( cMasterType ) || isNoExistMasterHash( cMasterType ) ) { ret[ "Always" ] = true; }

		// Assigned outright rather than OR-ed in. The timing list below can only raise it to true.
		ret[ "HashCheck" ] = isCheckMasterHash( cMasterType );

		if( isCheckMasterHashAndTiming( cMasterType ) )
		{
			ret[ "HashCheck" ] = true;
			ret[ "PublicCheck" ] = true;
		}

		return ret;
	}

	/// <summary>
	/// Returns a batch key. Tables with equal keys go into the same GetMasterDataAll request, and
	/// batches are sent in ascending key order. Example: GACHA, EVENT and USER_RANK all return 1
	/// and travel together.
	/// </summary>
	int GetMasterDataTypeAlignmentNumber( EMASTERDATA type )
	{
		switch( type )
		{
			// Keys 1 to 4 group several small tables per request, while keys 10 to 30 give each of
			// the larger tables its own request.
			case EMASTERDATA.eMASTERDATA_USER_RANK:					return 1;	// 1項目

			case EMASTERDATA.eMASTERDATA_GACHA:						return 1;
			case EMASTERDATA.eMASTERDATA_EVENT:						return 1;

			case EMASTERDATA.eMASTERDATA_ACHIEVEMENT:				return 2;	// 2項目
			case EMASTERDATA.eMASTERDATA_STORE_PRODUCT:				return 2;
			case EMASTERDATA.eMASTERDATA_ASSET_BUNDLE_PATH:			return 2;

			case EMASTERDATA.eMASTERDATA_INFORMATION:				return 3;	// 3項目
			case EMASTERDATA.eMASTERDATA_BEGINNER_BOOST:			return 3;
			case EMASTERDATA.eMASTERDATA_LOGIN_PRESENT:				return 3;

			case EMASTERDATA.eMASTERDATA_QUEST_REQUIREMENT:         return 4;	// 4項目
			case EMASTERDATA.eMASTERDATA_AREA_AMEND:                return 4;
			case EMASTERDATA.eMASTERDATA_DEFAULT_PARTY:             return 4;

			case EMASTERDATA.eMASTERDATA_PARAM_CHARA_EVOL:          return 10;	// キャラ進化

			case EMASTERDATA.eMASTERDATA_AREA:                      return 11;	// クエスト絡み
			case EMASTERDATA.eMASTERDATA_ENEMY_ACTION_PARAM:        return 12;
			case EMASTERDATA.eMASTERDATA_ENEMY_ACTION_TABLE:        return 13;
			case EMASTERDATA.eMASTERDATA_PARAM_ENEMY:               return 14;
			case EMASTERDATA.eMASTERDATA_ENEMY_GROUP:               return 15;
			case EMASTERDATA.eMASTERDATA_GUERRILLA_BOSS:            return 16;
			case EMASTERDATA.eMASTERDATA_STATUS_AILMENT:            return 17;
			case EMASTERDATA.eMASTERDATA_PARAM_CHARA:               return 18;
			case EMASTERDATA.eMASTERDATA_PARAM_PANEL:               return 19;
			case EMASTERDATA.eMASTERDATA_QUEST:                     return 20;
			case EMASTERDATA.eMASTERDATA_QUEST_FLOOR:               return 21;
			case EMASTERDATA.eMASTERDATA_SKILL_ACTIVE:              return 22;
			case EMASTERDATA.eMASTERDATA_SKILL_PASSIVE:             return 23;
			case EMASTERDATA.eMASTERDATA_SKILL_LIMITBREAK:          return 24;
			case EMASTERDATA.eMASTERDATA_SKILL_LEADER:              return 25;
			case EMASTERDATA.eMASTERDATA_SKILL_BOOST:               return 26;
			case EMASTERDATA.eMASTERDATA_AREA_CATEGORY:             return 27;
			case EMASTERDATA.eMASTERDATA_ENEMY_ABILITY:             return 28;

			case EMASTERDATA.eMASTERDATA_TEXT_DEFINITION:           return 29;
			case EMASTERDATA.eMASTERDATA_LINK_SYSTEM:               return 30;

			// NOTIFICATION has the highest key here, so its batch is always sent last.
			case EMASTERDATA.eMASTERDATA_NOTIFICATION:				return 99;	// いつ呼び出しても

			// Types without a case, such as TOPPAGE and AUDIODATA, share key 0. They form a single
			// batch that sorts ahead of all others.
			default:												return 0;	// エラー
		}
	}


	// ==============================================
	// シーケンス
	// ==============================================

	/// <summary>
	/// 初期化
	/// </summary>
	override protected void Start()
	{
		// Runs the base LayoutSwitchSeq start-up before this class looks up its own child nodes.
		base.Start();

		// プログレスバー
		m_GetMasterBusyTime = 0;
		// The three UI nodes are found by child name. A missing node leaves its field null, and
		// UnityUtil calls then receive null.
		m_ProgressBarObject = UnityUtil.GetChildNode(gameObject, "BarMain");
		if (m_ProgressBarObject != null)
		{
			m_ProgressBarMain = m_ProgressBarObject.GetComponent<UIFilledSprite>();
		}
		m_ProgressBarPercent = UnityUtil.GetChildNode(gameObject, "LoadMsg");
		m_ProgressBarMsg = UnityUtil.GetChildNode(gameObject, "DialogText");

		// Shows 0% until Update's first redraw replaces it.
		UnityUtil.SetUILabelValue(m_ProgressBarPercent, "0%");
		// The saved bundle state picks the first message: FIRST or an unmatched value gives the
		// NEW text, RESET gives UPDATE, and CACHE gives NOTHING. ExecSeq_MasterDataFromSV may
		// replace it after the asset path table arrives.
		LocalSaveManager.ASSETBUNDLE_INIT eAssetBundleInit = Singleton<LocalSaveManager>.Instance.LoadFuncAssetBundleInit();
		string textname = "ASSETBUNDLE_LOADING_NEW";
		switch (eAssetBundleInit)
		{
			case LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_FIRST: textname = "ASSETBUNDLE_LOADING_NEW"; break;
			case LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_RESET: textname = "ASSETBUNDLE_LOADING_UPDATE"; break;
			case LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_CACHE: textname = "ASSETBUNDLE_LOADING_NOTHING"; break;
		}
		UnityUtil.SetUILabelValue(m_ProgressBarMsg, GameTextUtil.GetText(textname));

		// The order of this list matters. The storage step handles one entry per frame in this
		// order, and ExecSeq_Init rebuilds the saved hash list with entries in this same order.
		m_UpdateMasters = new TemplateList<EMASTERDATA>();
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_GACHA );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_EVENT );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_STORE_PRODUCT );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_ASSET_BUNDLE_PATH );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_INFORMATION );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_BEGINNER_BOOST );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_LOGIN_PRESENT );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_USER_RANK );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_GUERRILLA_BOSS );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_STATUS_AILMENT );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_PARAM_PANEL );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_QUEST_FLOOR );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_QUEST_REQUIREMENT );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_ENEMY_GROUP );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_AREA_AMEND );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_DEFAULT_PARTY );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_AREA_CATEGORY );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_AREA );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_QUEST );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_PARAM_CHARA );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_PARAM_CHARA_EVOL );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_SKILL_ACTIVE );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_SKILL_PASSIVE );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_SKILL_LIMITBREAK );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_SKILL_LEADER );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_SKILL_BOOST );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_PARAM_ENEMY );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_ENEMY_ABILITY );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_ENEMY_ACTION_TABLE );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_ENEMY_ACTION_PARAM );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_TEXT_DEFINITION );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_LINK_SYSTEM );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_TOPPAGE );
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_AUDIODATA );
		// The list holds 35 entries. Every entry matches at least one rule list, so each has a
		// defined fetch rule.
		m_UpdateMasters.Add( EMASTERDATA.eMASTERDATA_NOTIFICATION );

		// 必ず最後
	}

	// 終了シーケンスといいつつ、タイトルメニューを抜ける時に破棄している詳細シーケンス含めて破棄される
	public void OnDestroy()
	{
		// Releases the fix-disable request that LayoutSwitchSetting(true) turned on. The call is
		// skipped when the LoadingManager instance is null.
		if( Singleton<LoadingManager>.Instance != null ) { Singleton<LoadingManager>.Instance.RequestFixDisable_Off(); }

		// Drops the reference only. The dialog object belongs to SceneObjReferTitle.
		m_TitleBusyDialog = null;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		// レイアウトスイッチが終了しているかどうか
		if (!LayoutSwitchUpdate()) { return; }

		// 説明中ダイアログ
		if (m_TitleBusyDialog == null)
		{
			// Fetched lazily here because the state handlers show or hide it. Disabling it at once
			// keeps it hidden until a stall occurs.
			m_TitleBusyDialog = Singleton<SceneObjReferTitle>.Instance.m_TitleBusyDialog;
			UnityUtil.SetObjectEnabled(m_TitleBusyDialog, false);
		}

		// シーケンスを進める
		DOWNLOAD_SEQ oldSeq = m_WorkSeq;
		// Exactly one state handler runs per frame. The comparison with oldSeq after the switch
		// sets m_WorkSeqTriger for the frame after a transition.
		switch( m_WorkSeq )
		{
			case DOWNLOAD_SEQ.SEQ_INIT:								ExecSeq_Init();					break;

			case DOWNLOAD_SEQ.SEQ_MASTERDATA_FROM_SERVER:			ExecSeq_MasterDataFromSV();		break;

			case DOWNLOAD_SEQ.SEQ_MASTERDATA_FROM_ASSET:			ExecSeq_MasterDataFromAsset();	break;

			case DOWNLOAD_SEQ.SEQ_TERMINAL_DATA_RETENTION:			ExecSeq_StorageInputOutput();	break;

			case DOWNLOAD_SEQ.SEQ_ASSETBUNDLE:						ExecSeq_AssetBundle();			break;

			case DOWNLOAD_SEQ.SEQ_GACHA_RESOURCE:					ExecSeq_GachaResource();		break;

			case DOWNLOAD_SEQ.SEQ_MAX:								ExecSeq_Max();					break;
		}

		// シーケンスを超えたときフラグを立てる
		if (m_WorkSeq != oldSeq) { m_WorkSeqTriger = true; }
		else { m_WorkSeqTriger = false; }


		/// プログレスは独立しているので、シーケンスを分ける
		if( m_ProgressBarMain != null )
		{
			// Progress is drawn on its own timer, whatever state is running, so the bar keeps
			// moving during long waits.
			m_ProgressBarUpdateCycle -= Time.deltaTime;
			if( m_ProgressBarUpdateCycle < 0 )
			{
				// Resetting to 0.1 rather than adding it back means a long frame does not cause a
				// burst of redraws.
				m_ProgressBarUpdateCycle = 0.1f;
				float fProgress;
				// The weights add up to 1.0. Example: master 1.0 and storage 0.5 with the rest at
				// 0 gives 0.25 + 0.075 = 0.325, which is drawn as 32%.
				fProgress = m_SeqProgressMasterData * 0.25f +
							m_SeqProgressStorageData * 0.15f +
							m_SeqProgressAssetBundle * 0.5f +
							m_SeqProgressGachaResource * 0.1f;

				m_ProgressBarMain.fillAmount = fProgress;
				// The int cast truncates, so the label shows 100% only when the weighted sum
				// reaches exactly 1.0.
				UnityUtil.SetUILabelValue(m_ProgressBarPercent, ( int )( fProgress * 100 ) + "%");
			}
		}
	}


	// ==============================================
	// レイアウトスイッチ
	// ==============================================

	/// <summary>
	/// レイアウトスイッチの廃棄イベント
	/// </summary>
	override public bool LayoutSwitchEventDisableBefore()
	{
		// Lets the base class handle disabling first, then releases the LoadingManager request so
		// it does not stay on after this layout leaves.
		bool bFlag = base.LayoutSwitchEventDisableBefore();
		if (Singleton<LoadingManager>.Instance != null) { Singleton<LoadingManager>.Instance.RequestFixDisable_Off(); }
		return bFlag;
	}

	/// <summary>
	/// レイアウトスイッチの切り替え
	/// </summary>
	/// <param name="bActive">レイアウトスイッチを有効にするか</param>
	override protected void LayoutSwitchSetting(bool bActive)
	{
		// On deactivation this only releases the LoadingManager request and leaves the state as it
		// is. On activation it sets the request and restarts at SEQ_INIT, without setting
		// m_WorkSeqTriger, which SEQ_INIT does not read.
		base.LayoutSwitchSetting(bActive);

		// 無効化する場合付加タスク処理を解除
		if (!bActive)
		{
			// Returning here keeps a deactivated switch from turning the request back on or
			// resetting the state below.
			if (Singleton<LoadingManager>.Instance != null) { Singleton<LoadingManager>.Instance.RequestFixDisable_Off(); }
			return;
		}

		// 有効化する場合付加タスク処理を設定
		if (Singleton<LoadingManager>.Instance != null) { Singleton<LoadingManager>.Instance.RequestFixDisable_On(); }

		// 最初のシーケンスへ
		m_WorkSeq = DOWNLOAD_SEQ.SEQ_INIT;
	}

	// ==============================================
	// ダウンロードのステート
	// ==============================================

	/// <summary>
	/// 初期化
	/// </summary>
	void ExecSeq_Init()
	{
		// リクエストを行う
		MasterDataManager cMasterDataManager = Singleton< MasterDataManager >.Instance;

		// The first call sends the hash request and returns. Later calls skip this because the
		// stored id is non-zero, and they poll for the result instead.
		if( m_GetMasterHashUniqueID == 0 )
		{
			m_GetMasterHashUniqueID = ServerDataUtilSend.SendPacketAPI_GetMasterHash( );
			return;
		}

		// 通信状態を確認
		bool bPacketComp = ServerDataUtilSend.CheckPacketFinishAll();
		// Waits until every pending packet has finished, not only the hash request.
		if (!bPacketComp){ return; }

		// 結果を取得、終了する
		PacketDataResult cPacketResult = ServerDataUtilSend.GetPacketResult(m_GetMasterHashUniqueID);
		// On a missing or failed result it logs and returns without changing state, so the same
		// check repeats every frame.
		if (cPacketResult == null || cPacketResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
		{
			Debug.LogError("PacketResult None!");
			return;
		}

		// The server list is taken only when the response and its result exist. Otherwise
		// m_ServerMasterHashList keeps whatever it held before.
		if (ServerDataParam.m_RecvGetMasterHash != null &&
			ServerDataParam.m_RecvGetMasterHash.result != null)
		{
			m_ServerMasterHashList = ServerDataParam.m_RecvGetMasterHash.result.master_hash;
		}

		// 取得先を初期化
		cMasterDataManager.m_MasterDataAssetBundlePath = null;
		cMasterDataManager.m_MasterDataInformation = null;
		cMasterDataManager.m_MasterDataGacha = null;
		cMasterDataManager.m_MasterDataPresent = null;
		cMasterDataManager.m_MasterDataAchievementConverted = null;
		cMasterDataManager.m_MasterDataEvent = null;
		cMasterDataManager.m_MasterDataNotification = null;
		cMasterDataManager.m_MasterDataUserRank = null;
		cMasterDataManager.m_MasterDataDefaultParty = null;
		cMasterDataManager.m_MasterDataStoreProduct = null;
		cMasterDataManager.m_MasterDataAreaAmend = null;
		cMasterDataManager.m_MasterDataBeginnerBoost = null;
		cMasterDataManager.m_MasterDataGuerrillaBoss = null;
		cMasterDataManager.m_MasterDataStatusAilmentParam = null;
		cMasterDataManager.m_MasterDataParamPanel = null;
		cMasterDataManager.m_MasterDataQuestFloor = null;
		cMasterDataManager.m_MasterDataParamEnemyGroup = null;
		cMasterDataManager.m_MasterDataArea = null;
		cMasterDataManager.m_MasterDataAreaCategory = null;
		cMasterDataManager.m_MasterDataQuest = null;
		cMasterDataManager.m_MasterDataQuestRequirement = null;
		cMasterDataManager.m_MasterDataParamChara = null;
		cMasterDataManager.m_MasterDataParamCharaEvol = null;
		cMasterDataManager.m_MasterDataSkillActive = null;
		cMasterDataManager.m_MasterDataSkillPassive = null;
		cMasterDataManager.m_MasterDataSkillLimitBreak = null;
		cMasterDataManager.m_MasterDataSkillLeader = null;
		cMasterDataManager.m_MasterDataSkillBoost = null;
		cMasterDataManager.m_MasterDataParamEnemy = null;
		cMasterDataManager.m_MasterDataEnemyAbility = null;
		cMasterDataManager.m_MasterDataEnemyActionTable = null;
		cMasterDataManager.m_MasterDataEnemyActionParam = null;
		cMasterDataManager.m_MasterDataTextDefinition = null;
		cMasterDataManager.m_MasterDataLinkSystem = null;
		cMasterDataManager.m_MasterDataTopPage = null;

		// 端末からデータを取得、更新が必要なら追加する
		ServerDataDefine.PacketStructMasterHash[] storage_master_hash = Singleton< LocalSaveManager >.Instance.LoadFuncMasterHashList();
		TemplateList<EMASTERDATA_SERVER> storageUpdateAdd = new TemplateList<EMASTERDATA_SERVER>();

		if( storage_master_hash != null )
		{
			// Each table in m_UpdateMasters is looked up in the saved list by server type code.
			// The first match ends the search.
			for( int i = 0; i < m_UpdateMasters.m_BufferSize; i ++ )
			{
				EMASTERDATA updateMaster = m_UpdateMasters[ i ];
				EMASTERDATA_SERVER updateMasterServer = ConvertMasterTypeEMasterdataServer( updateMaster );

				bool isExist = false;
				foreach( ServerDataDefine.PacketStructMasterHash hash in storage_master_hash )
				{
					if( hash.type != ( uint )updateMasterServer ) { continue; }
					isExist = true;
					break;
				}

				if( isExist == false ) { storageUpdateAdd.Add( updateMasterServer ); }
			}
		}

		// The saved list is rebuilt when none exists or when any handled table has no entry.
		// Example: if only AUDIO_DATA is missing, the new 35-entry list copies every saved hash
		// and timing and gives AUDIO_DATA an empty hash and timing 0.
		if( storage_master_hash == null ||
			storageUpdateAdd.m_BufferSize > 0 )
		{
			// Entries start with an empty hash and timing 0. Both values make HashCheck and
			// PublicCheck request the table from the server.
			ServerDataDefine.PacketStructMasterHash[] newHashList = new ServerDataDefine.PacketStructMasterHash[ m_UpdateMasters.m_BufferSize ];
			for( int i = 0; i < m_UpdateMasters.m_BufferSize; i ++ )
			{
				newHashList[ i ] = new ServerDataDefine.PacketStructMasterHash();
				newHashList[ i ].hash = string.Empty;
				newHashList[ i ].timing = 0;
				newHashList[ i ].type = ( uint )ConvertMasterTypeEMasterdataServer( m_UpdateMasters[ i ] );
			}

			// Saved entries are copied onto the slot with the same type. Saved entries whose type
			// is not in m_UpdateMasters have no slot and are left out of the new list.
			if( storage_master_hash != null )
			{
				foreach( ServerDataDefine.PacketStructMasterHash cMasterHash in storage_master_hash )
				{
					for( int i = 0; i < newHashList.Length; i ++ )
					{
						if( cMasterHash.type != newHashList[ i ].type ) { continue; }

						newHashList[ i ].hash = cMasterHash.hash;
						newHashList[ i ].timing = cMasterHash.timing;

						break;
					}
				}
			}

			// Written before the next state, which reads this list back from LocalSaveManager on
			// its first frame.
			Singleton< LocalSaveManager >.Instance.SaveFuncMasterHashList( newHashList );
		}

		// The next frame sees the state change with m_WorkSeqTriger true and runs the server
		// step's setup.
		m_WorkSeq = DOWNLOAD_SEQ.SEQ_MASTERDATA_FROM_SERVER;
	}

	/// <summary>
	/// マスターデータ取得 (ServerAPI)
	/// </summary>
	void ExecSeq_MasterDataFromSV()
	{
		// Repeats Update's lazy lookup so this state can show the dialog even if Update has not
		// yet set it.
		if( m_TitleBusyDialog == null )
		{
			m_TitleBusyDialog = Singleton<SceneObjReferTitle>.Instance.m_TitleBusyDialog;
			UnityUtil.SetObjectEnabled(m_TitleBusyDialog, false);
		}

		MasterDataManager cMasterDataManager = Singleton< MasterDataManager >.Instance;

		// リクエストを行う（シーケンス開始時）
		if( m_WorkSeqTriger == true )
		{
			// First-frame setup. It resets progress and batch counters, reloads the saved hash
			// list, picks the tables to fetch and groups them into batches.
			m_SeqProgressMasterData = 0;
			m_GetMasterSendCt = 0;
			m_GetMasterSendCtFinish = 0;

			// tList and m_GetMasterHashList start with the same entries. tList is indexed with
			// indexStrage below, while m_GetMasterHashList is the one later updated and saved.
			ServerDataDefine.PacketStructMasterHash[] tList = Singleton< LocalSaveManager >.Instance.LoadFuncMasterHashList();
			m_GetMasterHashList = new TemplateList<ServerDataDefine.PacketStructMasterHash>( tList );

			TemplateList< EMASTERDATA > updateList = new TemplateList< EMASTERDATA >();

			// adding is reset for each table, and any rule that is met sets it to true.
			bool adding = false;
			for( int i = 0; i < m_UpdateMasters.m_BufferSize; i ++ )
			{
				EMASTERDATA_SERVER cMasterType = ConvertMasterTypeEMasterdataServer( m_UpdateMasters[ i ] );

				Dictionary<string, bool> rules = SetGetMasterUpdateRules( m_UpdateMasters[ i ] );
				adding = false;

				// 全て取得
				if( rules[ "Always" ] == true ) { adding = true; }

				// 存在チェックとハッシュが変化したら取りに行く
				if( rules[ "HashCheck" ] == true || rules[ "PublicCheck" ] == true )
				{
					// Position of this table's entry in the server hash list, or -1 if the server
					// sent none.
					int indexServer = -1;
					for( int j = 0; j < m_ServerMasterHashList.Length; j ++ )
					{
						if( m_ServerMasterHashList[ j ] != null && m_ServerMasterHashList[ j ].type == ( uint )cMasterType )
						{
							indexServer = j;
							break;
						}
					}

					// Position of this table's entry in the local list, or -1 if there is none.
					int indexStrage = -1;
					for( int j = 0; j < m_GetMasterHashList.m_BufferSize; j ++ )
					{
						if( m_GetMasterHashList[ j ] != null && m_GetMasterHashList[ j ].type == ( uint )cMasterType )
						{
							indexStrage = j;
							break;
						}
					}


					// Fetch when no hash is stored, which is the state left by ExecSeq_Init or by
					// a failed save, or when the server's hash differs. Example: stored A against
					// server B causes a fetch, while A against A does not.
					if( rules[ "HashCheck" ] == true )
					{
						if( ( tList[ indexStrage ].hash == string.Empty ) ||
							( m_ServerMasterHashList[ indexServer ].hash != tList[ indexStrage ].hash ) ) { adding = true; }
					}


					// Fetch when no timing is stored or the server's timing is larger. Example:
					// server 200 against stored 150 causes a fetch, while equal values do not.
					if( rules[ "PublicCheck" ] == true )
					{
						if( ( ( tList[ indexStrage ].timing == 0 ) ||
							( m_ServerMasterHashList[ indexServer ].timing > tList[ indexStrage ].timing ) ) ) { adding = true; }
					}
				}


				// A table already present in updateList is not added a second time, so no table is
				// requested twice.
				if( adding == true )
				{
					for( int j = 0; j < updateList.m_BufferSize; j ++ )
					{
						if( updateList[ j ] == m_UpdateMasters[ i ] )
						{
							adding = false;
							break;
						}
					}

					if( adding == true )
					{
						updateList.Add( m_UpdateMasters[ i ] );
					}
				}
			}

			// タイプから番地を算出
			int[] alignment = new int[ updateList.m_BufferSize ];
			// Each chosen table gets its batch key. Sorting then lines up equal keys next to each
			// other.
			for( int i = 0; i < updateList.m_BufferSize; i ++ )
			{
				alignment[ i ] = GetMasterDataTypeAlignmentNumber( updateList[ i ] );
			}

			// ソートし、重複を排除
			Array.Sort<int>( alignment );

			// Counts distinct values in the sorted keys. Example: keys [1,1,2,29,99] give baseNum
			// 4.
			int baseNum = 0;
			int work;

			work = -1;
			for( int i = 0; i < alignment.Length; i ++ )
			{
				int cmp = alignment[ i ];

				if( work != cmp )
				{
					baseNum ++;
					work = cmp;
				}
			}

			// グループ分けする
			m_GetMasterSendGroup = new TemplateList<EMASTERDATA>[ baseNum ];
			// Index of the next batch slot, from 0 up to baseNum - 1.
			int massiveArrayTrack = 0;

			work = -1;
			for( int i = 0; i < alignment.Length; i ++ )
			{
				int cmp = alignment[ i ];
				// Each distinct key is handled once. Repeats of the same key are skipped because
				// work holds the last key handled.
				if( work == cmp ) { continue; }
				work = cmp;

				m_GetMasterSendGroup[ massiveArrayTrack ] = new TemplateList<EMASTERDATA>();

				for( int j = 0; j < updateList.m_BufferSize; j ++ )
				{
					// Scans the whole update list for tables with the current key, so each batch
					// keeps the order of m_UpdateMasters. With keys [1,1,2,29,99] the batches are
					// {GACHA, EVENT}, {STORE_PRODUCT}, {TEXT_DEFINITION} and {NOTIFICATION}.
					if( GetMasterDataTypeAlignmentNumber( updateList[ j ] ) != cmp ) { continue; }
					m_GetMasterSendGroup[ massiveArrayTrack ].Add( updateList[ j ] );
				}

				massiveArrayTrack ++;
			}
		}

		// 通信状態を確認
		bool bPacketComp = ServerDataUtilSend.CheckPacketFinishAll();
		// While any packet is unfinished, only the busy timer runs. After 30 seconds the dialog is
		// filled and shown, and the enabled check keeps this from repeating every frame.
		if( bPacketComp == false )
		{
			m_GetMasterBusyTime += Time.deltaTime;
			if( m_GetMasterBusyTime >= MASTERDATA_GET_TIME )
			{
				// Reaching the timeout only shows the dialog. The state stays here and keeps
				// waiting for the packets.
				if (UnityUtil.ChkObjectEnabled(m_TitleBusyDialog) == false)
				{
					UnityUtil.SetObjectEnabled(m_TitleBusyDialog, true);

					// メッセージ文言
					GameObject objText = UnityUtil.GetChildNode(m_TitleBusyDialog, DLG_BUSY_MSG);
					GameObject objTitle = UnityUtil.GetChildNode(m_TitleBusyDialog, DLG_BUSY_TITLE);
					string strTitle = Singleton<GameTextManager>.Instance.GetText(DEADLOCK_MASTER_KEY_TITLE);
					string strMsg = Singleton<GameTextManager>.Instance.GetText(DEADLOCK_MASTER_KEY_MSG);
					UnityUtil.SetUILabelValue(objText, strMsg);
					UnityUtil.SetUILabelColor(objText, ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
					UnityUtil.SetUILabelValue(objTitle, strTitle);
					UnityUtil.SetUILabelColor(objTitle, ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
				}
			}
			return;
		}

		// 取得中の待機を消す,待機中のダイアログが見えていれば消す
		m_GetMasterBusyTime = 0;
		// Once the packets finish, the timer is cleared and the dialog is hidden in case a stall
		// had shown it.
		UnityUtil.SetObjectEnabled(m_TitleBusyDialog, false);

		// 取得リクエスト
		if (m_GetMasterSendCt == m_GetMasterSendCtFinish)
		{
			// A non-zero id here means the previous batch's id was not cleared. This is only
			// logged, and the new batch is still sent.
			if( m_GetMasterServerUniqueID != 0 )
			{
				Debug.LogError( "ServerUniqueID Error!" );
			}
			// Sends the batch at index m_GetMasterSendCt. GACHA, EVENT and the other Always tables
			// are chosen on every run, so at least one batch exists for the first send.
			m_GetMasterServerUniqueID = ServerDataUtilSend.SendPacketAPI_GetMasterDataAll(m_GetMasterSendGroup[m_GetMasterSendCt]);

			// Raising the send count makes it differ from the finish count, so later frames go on
			// to read this batch's result instead of sending again.
			m_GetMasterSendCt ++;
			return;
		}

		// 結果を取得、終了する
		PacketDataResult cPacketResult = ServerDataUtilSend.GetPacketResult(m_GetMasterServerUniqueID);
		// On failure it logs and returns with the id kept, so the same result is read again on a
		// later frame. No new request is sent because the counters still differ.
		if (cPacketResult == null || cPacketResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
		{
			Debug.LogError("PacketResult None!");
			return;
		}

		// Response fields are read only when the response object and its result are present.
		if (ServerDataParam.m_RecvPacketMasterDataAll != null &&
			ServerDataParam.m_RecvPacketMasterDataAll.result != null)
		{
			ServerDataDefine.RecvMasterDataAllValue cPackParam = ServerDataParam.m_RecvPacketMasterDataAll.result;

			// マスターデータハッシュを保存
			for (int i = 0; i < ServerDataParam.m_RecvPacketMasterDataAll.result.master_hash.Length; i++)
			{
				// Each returned hash entry that is not null either replaces the working entry of
				// the same type or is appended as a new one.
				if (ServerDataParam.m_RecvPacketMasterDataAll.result.master_hash[i] == null) { continue; }
				bool isExist = false;

				// 既存分は書き換える
				for (int j = 0; j < m_GetMasterHashList.m_BufferSize; j ++)
				{
					if (m_GetMasterHashList[j] == null ||
						 m_GetMasterHashList[j].type != ServerDataParam.m_RecvPacketMasterDataAll.result.master_hash[i].type) { continue; }

					// The server's entry object is stored as it is, so its hash and timing become
					// what the storage step later saves.
					m_GetMasterHashList[j] = ServerDataParam.m_RecvPacketMasterDataAll.result.master_hash[i];
					isExist = true;
					break;
				}

				// 新規は追加する
				if (isExist == false)
				{
					m_GetMasterHashList.Add(ServerDataParam.m_RecvPacketMasterDataAll.result.master_hash[i]);
				}
			}

			// Only arrays present in the response overwrite the manager's tables. Tables not in
			// this batch keep what earlier batches set, or stay null from ExecSeq_Init.
			if( cPackParam.master_array_asset_path != null ) { cMasterDataManager.m_MasterDataAssetBundlePath = cPackParam.master_array_asset_path; }
			if( cPackParam.master_array_information != null ) { cMasterDataManager.m_MasterDataInformation = cPackParam.master_array_information; }
			if( cPackParam.master_array_gacha != null ) { cMasterDataManager.m_MasterDataGacha = cPackParam.master_array_gacha; }
			if( cPackParam.master_array_present != null ) { cMasterDataManager.m_MasterDataPresent = cPackParam.master_array_present; }
			if( cPackParam.master_array_achievement != null ) { cMasterDataManager.m_MasterDataAchievementConverted = cPackParam.master_array_achievement; }
			if( cPackParam.master_array_event != null ) { cMasterDataManager.m_MasterDataEvent = cPackParam.master_array_event; }
			if( cPackParam.master_array_notification != null ) { cMasterDataManager.m_MasterDataNotification = cPackParam.master_array_notification; }
			if( cPackParam.master_array_rank != null ) { cMasterDataManager.m_MasterDataUserRank = cPackParam.master_array_rank; }
			if( cPackParam.master_array_default_party != null ) { cMasterDataManager.m_MasterDataDefaultParty = cPackParam.master_array_default_party; }
			if( cPackParam.master_array_store_product != null ) { cMasterDataManager.m_MasterDataStoreProduct = cPackParam.master_array_store_product; }
			if( cPackParam.master_array_area_amend != null ) { cMasterDataManager.m_MasterDataAreaAmend = cPackParam.master_array_area_amend; }
			if( cPackParam.master_array_begginer_boost != null ) { cMasterDataManager.m_MasterDataBeginnerBoost = cPackParam.master_array_begginer_boost; }
			if( cPackParam.master_array_guerrilla_boss != null ) { cMasterDataManager.m_MasterDataGuerrillaBoss = cPackParam.master_array_guerrilla_boss; }
			if( cPackParam.master_array_status_ailment != null ) { cMasterDataManager.m_MasterDataStatusAilmentParam = cPackParam.master_array_status_ailment; }
			if( cPackParam.master_array_panel != null ) { cMasterDataManager.m_MasterDataParamPanel = cPackParam.master_array_panel; }
			if( cPackParam.master_array_quest_floor != null ) { cMasterDataManager.m_MasterDataQuestFloor = cPackParam.master_array_quest_floor; }
			if( cPackParam.master_array_enemy_group != null ) { cMasterDataManager.m_MasterDataParamEnemyGroup = cPackParam.master_array_enemy_group; }
			if( cPackParam.master_array_text_definition != null ) { cMasterDataManager.m_MasterDataTextDefinition = cPackParam.master_array_text_definition; }
			if( cPackParam.master_array_link_system != null ) { cMasterDataManager.m_MasterDataLinkSystem = cPackParam.master_array_link_system; }
			if (cPackParam.master_array_area != null) { cMasterDataManager.m_MasterDataArea = cPackParam.master_array_area; }
			if (cPackParam.master_array_area_category != null) { cMasterDataManager.m_MasterDataAreaCategory = cPackParam.master_array_area_category; }
			if (cPackParam.master_array_quest != null) { cMasterDataManager.m_MasterDataQuest = cPackParam.master_array_quest; } 
			if( cPackParam.master_array_chara_evol != null ) { cMasterDataManager.m_MasterDataParamCharaEvol = cPackParam.master_array_chara_evol; }
			if( cPackParam.master_array_skill_active != null ) { cMasterDataManager.m_MasterDataSkillActive = cPackParam.master_array_skill_active; }
			if( cPackParam.master_array_skill_passive != null ) { cMasterDataManager.m_MasterDataSkillPassive = cPackParam.master_array_skill_passive; }
			if( cPackParam.master_array_skill_limitbreak != null ) { cMasterDataManager.m_MasterDataSkillLimitBreak = cPackParam.master_array_skill_limitbreak; }
			if( cPackParam.master_array_skill_leader != null ) { cMasterDataManager.m_MasterDataSkillLeader = cPackParam.master_array_skill_leader; }
			if( cPackParam.master_array_skill_boost != null ) { cMasterDataManager.m_MasterDataSkillBoost = cPackParam.master_array_skill_boost; }
			if( cPackParam.master_array_enemy != null ) { cMasterDataManager.m_MasterDataParamEnemy = cPackParam.master_array_enemy; }
			if( cPackParam.master_array_enemy_ability != null ) { cMasterDataManager.m_MasterDataEnemyAbility = cPackParam.master_array_enemy_ability; }
			if( cPackParam.master_array_enemy_action_table != null ) { cMasterDataManager.m_MasterDataEnemyActionTable = cPackParam.master_array_enemy_action_table; }
			if( cPackParam.master_array_enemy_action_param != null ) { cMasterDataManager.m_MasterDataEnemyActionParam = cPackParam.master_array_enemy_action_param; }
			if( cPackParam.master_array_quest_requirement != null ) { cMasterDataManager.m_MasterDataQuestRequirement = cPackParam.master_array_quest_requirement; }
			if( cPackParam.master_array_toppage != null ) { cMasterDataManager.m_MasterDataTopPage = cPackParam.master_array_toppage; }
			if( cPackParam.master_array_audiodata != null ) { cMasterDataManager.m_MasterDataAudioData = cPackParam.master_array_audiodata; }

			// Character data is sorted by ascending draw_id, using a CompareTo delegate, before it
			// is stored in the manager.
			if (cPackParam.master_array_chara != null)
			{
				TemplateList<MasterDataParamChara> dataParamChara = new TemplateList<MasterDataParamChara>(cPackParam.master_array_chara);
				//キャラの並び順をdraw_idでソートする
				dataParamChara.Sort(delegate(MasterDataParamChara a, MasterDataParamChara b){
					return a.draw_id.CompareTo(b.draw_id);
				});
				cMasterDataManager.m_MasterDataParamChara = dataParamChara.ToArray();
			}

		    // Clearing the response means the check above finds nothing left over from this batch
		    // when the next batch's result is read.
		    ServerDataParam.m_RecvPacketMasterDataAll = null;
		}
		else { Debug.LogError("MasterHash None!"); }

		// Marks this batch as handled, which makes the counters equal again so the next frame
		// sends the following batch.
		m_GetMasterServerUniqueID = 0;
		m_GetMasterSendCtFinish = m_GetMasterSendCt;

		// Example with 4 batches: after the first result progress is 1/4 = 0.25. After the fourth
		// result the else branch sets 1.0 and finishes the step.
		if(m_GetMasterSendCtFinish < m_GetMasterSendGroup.Length)
		{
			// The float cast gives a fractional ratio rather than integer division.
			m_SeqProgressMasterData = ((float) m_GetMasterSendCtFinish) / m_GetMasterSendGroup.Length;
		}
		else
		{
			// Everything below runs once, after the last batch result.
			m_SeqProgressMasterData = 1.0f;

			// 取得したデータを事前に加工
			if( cMasterDataManager.m_MasterDataSkillLimitBreak != null )
			{
				// The Convert helpers take the array by ref and may hand back a different array,
				// so the result is written back to the manager.
				MasterDataSkillLimitBreak[] skilllimitbreak = cMasterDataManager.m_MasterDataSkillLimitBreak;
				MasterDataUtil.ConvertMasterSkillLimitBreak( ref skilllimitbreak );
				cMasterDataManager.m_MasterDataSkillLimitBreak = skilllimitbreak;
			}
	
			if( cMasterDataManager.m_MasterDataSkillBoost != null )
			{
				MasterDataSkillBoost[] skillboost = cMasterDataManager.m_MasterDataSkillBoost;
				MasterDataUtil.ConvertMasterSkillBoost( ref skillboost );
				cMasterDataManager.m_MasterDataSkillBoost = skillboost;
			}
	
			if( cMasterDataManager.m_MasterDataEnemyAbility != null )
			{
				MasterDataEnemyAbility[] enemyability = Singleton<MasterDataManager>.Instance.m_MasterDataEnemyAbility;
				MasterDataUtil.ConvertMasterEnemyAbility( ref enemyability );
				cMasterDataManager.m_MasterDataEnemyAbility = enemyability;
			}

			// アセットURLが更新されていたら、アセットバンドル->ステージマスター構築を実行。
			if (cMasterDataManager != null && cMasterDataManager.m_MasterDataAssetBundlePath != null)
			{
				// Rebuilds the bundle package settings from the asset path table when that table
				// is present.
				Singleton<AssetBundleManager>.Instance.SetupAssetBundlePackageParam();
			}

			// マスターデータ更新のチェック
			// 端末保持のアセットバンドル
			if (Singleton<MasterDataManager>.Instance.m_MasterDataAssetBundlePath != null)
			{
				// 今までの検索 > 今回の取得が違ったら更新に変わる

				TemplateList<uint> storageAssetPathVersionList = Singleton<LocalSaveManager>.Instance.LoadFuncAssetBundlePathVersionList();

				// Builds the server-side version list from the freshly fetched asset path data so
				// it can be compared with the saved list.
				TemplateList<uint> serverAssetPathVersionList = new TemplateList<uint>();
				MasterDataUtil.GetMasterDataAssetPathUpdateCtList(ref serverAssetPathVersionList);

				// A null on either side counts as first start. Different lengths or any differing
				// element count as an update. Example: saved [3,5] against server [3,6] gives an
				// update, and the saved state becomes RESET.
				bool isUpdate = false;
				bool isFirst = false;
				if (storageAssetPathVersionList == null || serverAssetPathVersionList == null)
				{
					isFirst = true;
				}
				else if (storageAssetPathVersionList.m_BufferSize != serverAssetPathVersionList.m_BufferSize)
				{
					isUpdate = true;
				}
				else
				{
					for (int i = 0; i < storageAssetPathVersionList.m_BufferSize;i++ )
					{
						if (storageAssetPathVersionList[i] != serverAssetPathVersionList[i])
						{
							isUpdate = true;
							break;
						}
					}
				}

				// The bundle state is captured before it may be rewritten below, so the message
				// can depend on the state at entry.
				LocalSaveManager.ASSETBUNDLE_INIT bundleIsStart = Singleton<LocalSaveManager>.Instance.LoadFuncAssetBundleInit();

				if (isUpdate || isFirst)
				{	//どちらかがTrueか
					Debug.Log("AssetBundle List Version Update!! All Cache Clear!!");
					// The server version list replaces the saved one, so the next run compares
					// against these values.
					Singleton<LocalSaveManager>.Instance.SaveFuncAssetBundlePathVersionList(serverAssetPathVersionList);
					if( isFirst == true )
					{	// 初回起動
						Singleton<LocalSaveManager>.Instance.SaveFuncAssetBundleInit(LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_FIRST);
					}
					else
					{	// キャッシュ全削除
						Singleton<LocalSaveManager>.Instance.SaveFuncAssetBundleInit(LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_RESET);
					}
				}

				// Read again after the possible save, so the switch below sees the state just
				// written.
				LocalSaveManager.ASSETBUNDLE_INIT bundleIsEnd = Singleton<LocalSaveManager>.Instance.LoadFuncAssetBundleInit();

				// When the state at entry was CACHE, the switch is skipped and this NEW key is
				// used.
				string textname = "ASSETBUNDLE_LOADING_NEW";

				if (bundleIsStart != LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_CACHE)
				{
					switch (bundleIsEnd)
					{
						case LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_FIRST: textname = "ASSETBUNDLE_LOADING_NEW"; break;
						case LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_RESET: textname = "ASSETBUNDLE_LOADING_UPDATE"; break;
						case LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_CACHE: textname = "ASSETBUNDLE_LOADING_NOTHING"; break;
					}
				}
				
				// Replaces the message set in Start with one based on this run's comparison.
				UnityUtil.SetUILabelValue(m_ProgressBarMsg, GameTextUtil.GetText(textname));
			}

			// ローカル通知をキャンセルする
			LocalNotificationUtil.CancelNotification();

			// Moves on to the per-table save and load step, which starts at index
			// m_GetStorageIOFinish.
			m_WorkSeq = DOWNLOAD_SEQ.SEQ_TERMINAL_DATA_RETENTION;
		}
	}

	/// <summary>
	/// マスターデータ取得 (MasterAsset)
	/// </summary>
	void ExecSeq_MasterDataFromAsset()
	{
		// リクエストを行う
		if( m_WorkSeqTriger == true )
		{
			// On its first frame this state requests the master bundle and starts the coroutine
			// that parses it.
			m_SeqProgressMasterAsset = 0;
			// マスターデータアセットをリクエスト
			m_MasterAssetBundleResource = Singleton<AssetBundleManager>.Instance.Request("MasterData", "AssetMasterData", ASSETBUNDLE_TAG.NONE, typeof( UnityEngine.Object ) );
			// The coroutine runs on its own frames. On the next call this state moves to
			// SEQ_ASSETBUNDLE without waiting for the coroutine to finish.
			StartCoroutine( Coroutine_MasterAssetBundle() );
		}
		else
		{
			// 次のシーケンスへ
			m_WorkSeq = DOWNLOAD_SEQ.SEQ_ASSETBUNDLE;
		}
	}
	
	/// <summary>
	/// 特注ガチャリソース構築
	/// </summary>
	void ExecSeq_GachaResource()
	{
		// リクエストを行う（シーケンス開始時）
		if( m_WorkSeqTriger == true )
		{
			// バー初期化
			m_SeqProgressGachaResource = 0.0f;
			// ガチャ画像リストのクリア
			if( Singleton< GachaResourceMaster >.Instance != null &&
				Singleton< GachaResourceMaster >.Instance.m_GachaTextureStructList != null )
			{
				// The texture list is emptied once on entry. The loaded-all checks below then
				// report on loads made from this point on.
				Singleton< GachaResourceMaster >.Instance.m_GachaTextureStructList.Clear();
			}
		}
		// Progress is refreshed every frame, and the state holds until GachaResourceMaster reports
		// that every resource is loaded.
		m_SeqProgressGachaResource = Singleton< GachaResourceMaster >.Instance.CheckResourceLoadedAllProgress();
		// 全ての読み込みが完了したか
		if( !Singleton< GachaResourceMaster >.Instance.CheckResourceLoadedAll() ) { return; }
		// Hands over to the final step, which decides between the retry dialog and the page
		// switch.
		m_WorkSeq = DOWNLOAD_SEQ.SEQ_MAX;
	}

	/// <summary>
	/// ストレージ入出力
	/// </summary>
	void ExecSeq_StorageInputOutput()
	{
		// Each call handles only the table at m_UpdateMasters[m_GetStorageIOFinish]. Every block
		// below first compares its type with that table, so at most one save block and one load
		// block do any work per frame.
		MasterDataManager cMasterDataManager = Singleton< MasterDataManager >.Instance;
		LocalSaveManager cLocalSaveManager = Singleton< LocalSaveManager >.Instance;

		// m_GetStorageIOFinish stays below the list size here, because the state changes on the
		// call that makes it equal.
		EMASTERDATA cUpdateMaster = m_UpdateMasters[ ( int )m_GetStorageIOFinish ];

		// Collects the server codes of tables whose local save returned false during this call.
		TemplateList< EMASTERDATA_SERVER > iFailureMasterType = new TemplateList< EMASTERDATA_SERVER >();

		// Save phase: a table is written only if it is non-null, that is, it was fetched from the
		// server in this run. Tables without a block here, such as GACHA and EVENT, pass through
		// this step unchanged.
		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_LOGIN_PRESENT &&
			cMasterDataManager.m_MasterDataPresent != null &&
			cLocalSaveManager.SaveFuncMasterPresent( cMasterDataManager.m_MasterDataPresent ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.PRESENT );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_USER_RANK &&
			cMasterDataManager.m_MasterDataUserRank != null &&
			cLocalSaveManager.SaveFuncMasterUserRank( cMasterDataManager.m_MasterDataUserRank ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.USER_RANK );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_DEFAULT_PARTY &&
			cMasterDataManager.m_MasterDataDefaultParty != null &&
			cLocalSaveManager.SaveFuncMasterDefParty( cMasterDataManager.m_MasterDataDefaultParty ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.DEFAULT_PARTY );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_AREA_AMEND &&
			cMasterDataManager.m_MasterDataAreaAmend != null &&
			cLocalSaveManager.SaveFuncMasterAreaAmend( cMasterDataManager.m_MasterDataAreaAmend ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.AREA_AMEND );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_GUERRILLA_BOSS &&
			cMasterDataManager.m_MasterDataGuerrillaBoss != null &&
			cLocalSaveManager.SaveFuncMasterGuerrillaBoss( cMasterDataManager.m_MasterDataGuerrillaBoss ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.GUERRILLA_BOSS );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_STATUS_AILMENT &&
			cMasterDataManager.m_MasterDataStatusAilmentParam != null &&
			cLocalSaveManager.SaveFuncMasterStatusAilment( cMasterDataManager.m_MasterDataStatusAilmentParam ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.STATUS_AILMENT );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_PARAM_PANEL &&
			cMasterDataManager.m_MasterDataParamPanel != null &&
			cLocalSaveManager.SaveFuncMasterPanel( cMasterDataManager.m_MasterDataParamPanel ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.PANEL );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_QUEST_FLOOR &&
			cMasterDataManager.m_MasterDataQuestFloor != null &&
			cLocalSaveManager.SaveFuncMasterQuestFloor( cMasterDataManager.m_MasterDataQuestFloor ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.QUEST_FLOOR );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_ENEMY_GROUP &&
			cMasterDataManager.m_MasterDataParamEnemyGroup != null &&
			cLocalSaveManager.SaveFuncMasterEnemyGroup( cMasterDataManager.m_MasterDataParamEnemyGroup ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.ENEMY_GROUP );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_TEXT_DEFINITION &&
			cMasterDataManager.m_MasterDataTextDefinition != null &&
			cLocalSaveManager.SaveFuncMasterTextDefinition( cMasterDataManager.m_MasterDataTextDefinition ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.TEXT_DEFINITION );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_LINK_SYSTEM &&
			cMasterDataManager.m_MasterDataLinkSystem != null &&
			cLocalSaveManager.SaveFuncMasterLinkSystem( cMasterDataManager.m_MasterDataLinkSystem ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.LINK_SYSTEM );
		}

		if (cUpdateMaster == EMASTERDATA.eMASTERDATA_AREA &&
			cMasterDataManager.m_MasterDataArea != null &&
			cLocalSaveManager.SaveFuncMasterArea(cMasterDataManager.m_MasterDataArea) == false)
		{
			iFailureMasterType.Add(EMASTERDATA_SERVER.AREA);
		}

		if (cUpdateMaster == EMASTERDATA.eMASTERDATA_AREA_CATEGORY &&
			cMasterDataManager.m_MasterDataAreaCategory != null &&
			cLocalSaveManager.SaveFuncMasterAreaCategory(cMasterDataManager.m_MasterDataAreaCategory) == false)
		{
			iFailureMasterType.Add(EMASTERDATA_SERVER.AREA_CATEGORY);
		}

		if (cUpdateMaster == EMASTERDATA.eMASTERDATA_QUEST &&
			cMasterDataManager.m_MasterDataQuest != null &&
			cLocalSaveManager.SaveFuncMasterQuest(cMasterDataManager.m_MasterDataQuest) == false)
		{
			iFailureMasterType.Add(EMASTERDATA_SERVER.QUEST);
		}

		if (cUpdateMaster == EMASTERDATA.eMASTERDATA_PARAM_CHARA &&
			cMasterDataManager.m_MasterDataParamChara != null &&
			cLocalSaveManager.SaveFuncMasterChara( cMasterDataManager.m_MasterDataParamChara ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.CHARA );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_PARAM_CHARA_EVOL &&
			cMasterDataManager.m_MasterDataParamCharaEvol != null &&
			cLocalSaveManager.SaveFuncMasterCharaEvol( cMasterDataManager.m_MasterDataParamCharaEvol ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.CHARA_EVOL );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_SKILL_ACTIVE &&
			cMasterDataManager.m_MasterDataSkillActive != null &&
			cLocalSaveManager.SaveFuncMasterSkillActive( cMasterDataManager.m_MasterDataSkillActive ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.SKILL_ACTIVE );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_SKILL_PASSIVE &&
			cMasterDataManager.m_MasterDataSkillPassive != null &&
			cLocalSaveManager.SaveFuncMasterSkillPassive( cMasterDataManager.m_MasterDataSkillPassive ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.SKILL_PASSIVE );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_SKILL_LIMITBREAK &&
			cMasterDataManager.m_MasterDataSkillLimitBreak != null &&
			cLocalSaveManager.SaveFuncMasterSkillLimitBreak( cMasterDataManager.m_MasterDataSkillLimitBreak ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.SKILL_LIMITBREAK );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_SKILL_LEADER &&
			cMasterDataManager.m_MasterDataSkillLeader != null &&
			cLocalSaveManager.SaveFuncMasterSkillLeader( cMasterDataManager.m_MasterDataSkillLeader ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.SKILL_LEADER );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_SKILL_BOOST &&
			cMasterDataManager.m_MasterDataSkillBoost != null &&
			cLocalSaveManager.SaveFuncMasterSkillBoost( cMasterDataManager.m_MasterDataSkillBoost ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.SKILL_BOOST );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_PARAM_ENEMY &&
			cMasterDataManager.m_MasterDataParamEnemy != null &&
			cLocalSaveManager.SaveFuncMasterEnemy( cMasterDataManager.m_MasterDataParamEnemy ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.ENEMY );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_ENEMY_ABILITY &&
			cMasterDataManager.m_MasterDataEnemyAbility != null &&
			cLocalSaveManager.SaveFuncMasterEnemyAbility( cMasterDataManager.m_MasterDataEnemyAbility ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.ENEMY_ABILITY );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_ENEMY_ACTION_TABLE &&
			cMasterDataManager.m_MasterDataEnemyActionTable != null &&
			cLocalSaveManager.SaveFuncMasterEnemyActionTable( cMasterDataManager.m_MasterDataEnemyActionTable ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.ENEMY_ACTION_TABLE );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_ENEMY_ACTION_PARAM &&
			cMasterDataManager.m_MasterDataEnemyActionParam != null &&
			cLocalSaveManager.SaveFuncMasterEnemyActionParam( cMasterDataManager.m_MasterDataEnemyActionParam ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.ENEMY_ACTION_PARAM );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_QUEST_REQUIREMENT &&
			cMasterDataManager.m_MasterDataQuestRequirement != null &&
			cLocalSaveManager.SaveFuncMasterQuestRequirement( cMasterDataManager.m_MasterDataQuestRequirement ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.QUEST_REQUIREMENT );
		}


		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_TOPPAGE &&
			cMasterDataManager.m_MasterDataTopPage != null &&
			cLocalSaveManager.SaveFuncMasterTopPage( cMasterDataManager.m_MasterDataTopPage ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.TOPPAGE );
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_AUDIODATA &&
			cMasterDataManager.m_MasterDataAudioData != null &&
			cLocalSaveManager.SaveFuncMasterAudioData( cMasterDataManager.m_MasterDataAudioData ) == false )
		{
			iFailureMasterType.Add( EMASTERDATA_SERVER.AUDIO_DATA );
		}

		// A failed save blanks that type's hash in the working list. The next run's HashCheck then
		// sees an empty hash and fetches the table again.
		for( int i = 0; i < iFailureMasterType.m_BufferSize; i ++ )
		{
			for( int j = 0; j < m_GetMasterHashList.m_BufferSize; j ++ )
			{
				if( m_GetMasterHashList[ j ].type == ( uint )iFailureMasterType[ i ] )
				{
					m_GetMasterHashList[ j ].hash = string.Empty;
				}
			}
		}

		// Load phase: a table still null after the server step was not fetched, so its locally
		// saved copy is loaded into the manager.
		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_LOGIN_PRESENT &&
			cMasterDataManager.m_MasterDataPresent == null )
		{
			cMasterDataManager.m_MasterDataPresent = cLocalSaveManager.LoadFuncMasterPresent();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_USER_RANK &&
			cMasterDataManager.m_MasterDataUserRank == null )
		{
			cMasterDataManager.m_MasterDataUserRank = cLocalSaveManager.LoadFuncMasterUserRank();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_DEFAULT_PARTY &&
			cMasterDataManager.m_MasterDataDefaultParty == null )
		{
			cMasterDataManager.m_MasterDataDefaultParty = cLocalSaveManager.LoadFuncMasterDefParty();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_STORE_PRODUCT &&
			cMasterDataManager.m_MasterDataAreaAmend == null )
		{
			cMasterDataManager.m_MasterDataAreaAmend = cLocalSaveManager.LoadFuncMasterAreaAmend();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_GUERRILLA_BOSS &&
			cMasterDataManager.m_MasterDataGuerrillaBoss == null )
		{
			cMasterDataManager.m_MasterDataGuerrillaBoss = cLocalSaveManager.LoadFuncMasterGuerrillaBoss();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_STATUS_AILMENT &&
			cMasterDataManager.m_MasterDataStatusAilmentParam == null )
		{
			cMasterDataManager.m_MasterDataStatusAilmentParam = cLocalSaveManager.LoadFuncMasterStatusAilment();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_PARAM_PANEL &&
			cMasterDataManager.m_MasterDataParamPanel == null )
		{
			cMasterDataManager.m_MasterDataParamPanel = cLocalSaveManager.LoadFuncMasterPanel();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_QUEST_FLOOR &&
			cMasterDataManager.m_MasterDataQuestFloor == null )
		{
			cMasterDataManager.m_MasterDataQuestFloor = cLocalSaveManager.LoadFuncMasterQuestFloor();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_ENEMY_GROUP &&
			cMasterDataManager.m_MasterDataParamEnemyGroup == null )
		{
			cMasterDataManager.m_MasterDataParamEnemyGroup = cLocalSaveManager.LoadFuncMasterEnemyGroup();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_TEXT_DEFINITION &&
			cMasterDataManager.m_MasterDataTextDefinition == null )
		{
			cMasterDataManager.m_MasterDataTextDefinition = cLocalSaveManager.LoadFuncMasterTextDefinition();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_LINK_SYSTEM &&
			cMasterDataManager.m_MasterDataLinkSystem == null )
		{
			cMasterDataManager.m_MasterDataLinkSystem = cLocalSaveManager.LoadFuncMasterLinkSystem();
		}

		if (cUpdateMaster == EMASTERDATA.eMASTERDATA_AREA &&
			cMasterDataManager.m_MasterDataArea == null )
		{
			cMasterDataManager.m_MasterDataArea = cLocalSaveManager.LoadFuncMasterArea();
		}

		if (cUpdateMaster == EMASTERDATA.eMASTERDATA_AREA_CATEGORY &&
			cMasterDataManager.m_MasterDataAreaCategory == null)
		{
			cMasterDataManager.m_MasterDataAreaCategory = cLocalSaveManager.LoadFuncMasterAreaCategory();
		}

		if (cUpdateMaster == EMASTERDATA.eMASTERDATA_QUEST &&
			cMasterDataManager.m_MasterDataQuest == null)
		{
			cMasterDataManager.m_MasterDataQuest = cLocalSaveManager.LoadFuncMasterQuest();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_PARAM_CHARA &&
			cMasterDataManager.m_MasterDataParamChara == null )
		{
			cMasterDataManager.m_MasterDataParamChara = cLocalSaveManager.LoadFuncMasterChara();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_PARAM_CHARA_EVOL &&
			cMasterDataManager.m_MasterDataParamCharaEvol == null )
		{
			cMasterDataManager.m_MasterDataParamCharaEvol = cLocalSaveManager.LoadFuncMasterCharaEvol();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_SKILL_ACTIVE &&
			cMasterDataManager.m_MasterDataSkillActive == null )
		{
			cMasterDataManager.m_MasterDataSkillActive = cLocalSaveManager.LoadFuncMasterSkillActive();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_SKILL_PASSIVE &&
			cMasterDataManager.m_MasterDataSkillPassive == null )
		{
			cMasterDataManager.m_MasterDataSkillPassive = cLocalSaveManager.LoadFuncMasterSkillPassive();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_SKILL_LIMITBREAK &&
			cMasterDataManager.m_MasterDataSkillLimitBreak == null )
		{
			cMasterDataManager.m_MasterDataSkillLimitBreak = cLocalSaveManager.LoadFuncMasterSkillLimitBreak();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_SKILL_LEADER &&
			cMasterDataManager.m_MasterDataSkillLeader == null )
		{
			cMasterDataManager.m_MasterDataSkillLeader = cLocalSaveManager.LoadFuncMasterSkillLeader();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_SKILL_BOOST &&
			cMasterDataManager.m_MasterDataSkillBoost == null )
		{
			cMasterDataManager.m_MasterDataSkillBoost = cLocalSaveManager.LoadFuncMasterSkillBoost();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_PARAM_ENEMY &&
			cMasterDataManager.m_MasterDataParamEnemy == null )
		{
			cMasterDataManager.m_MasterDataParamEnemy = cLocalSaveManager.LoadFuncMasterEnemy();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_ENEMY_ABILITY &&
			cMasterDataManager.m_MasterDataEnemyAbility == null )
		{
			cMasterDataManager.m_MasterDataEnemyAbility = cLocalSaveManager.LoadFuncMasterEnemyAbility();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_ENEMY_ACTION_TABLE &&
			cMasterDataManager.m_MasterDataEnemyActionTable == null )
		{
			cMasterDataManager.m_MasterDataEnemyActionTable = cLocalSaveManager.LoadFuncMasterEnemyActionTable();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_ENEMY_ACTION_PARAM &&
			cMasterDataManager.m_MasterDataEnemyActionParam == null )
		{
			cMasterDataManager.m_MasterDataEnemyActionParam = cLocalSaveManager.LoadFuncMasterEnemyActionParam();
		}


		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_QUEST_REQUIREMENT &&
			cMasterDataManager.m_MasterDataQuestRequirement == null )
		{
			cMasterDataManager.m_MasterDataQuestRequirement = cLocalSaveManager.LoadFuncMasterQuestRequirement();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_TOPPAGE &&
			cMasterDataManager.m_MasterDataTopPage == null )
		{
			cMasterDataManager.m_MasterDataTopPage = cLocalSaveManager.LoadFuncMasterTopPage();
		}

		if( cUpdateMaster == EMASTERDATA.eMASTERDATA_AUDIODATA &&
			cMasterDataManager.m_MasterDataAudioData == null )
		{
			cMasterDataManager.m_MasterDataAudioData = cLocalSaveManager.LoadFuncMasterAudioData();
		}

		// Moves on to the next table. The next frame handles it.
		m_GetStorageIOFinish ++;

		if( m_GetStorageIOFinish < m_UpdateMasters.m_BufferSize )
		{
			// Progress is floored to 10% steps. Example: 13 of 35 gives 0.371, which becomes 3.71,
			// floors to 3 and gives 0.3.
			m_SeqProgressStorageData = Mathf.Floor( ( ( float )m_GetStorageIOFinish / m_UpdateMasters.m_BufferSize ) * 10 ) / 10;	// 10%刻み
		}
		else
		{
			// The working hash list is saved only after the last table. If this step stops
			// earlier, the saved list still holds the hashes written in ExecSeq_Init.
			cLocalSaveManager.SaveFuncMasterHashList( m_GetMasterHashList.ToArray( ) );
			m_SeqProgressStorageData = 1.0f;

			// Goes to the bundle download, where m_WorkSeqTriger will be true on the first call.
			m_WorkSeq = DOWNLOAD_SEQ.SEQ_ASSETBUNDLE;
		}
	}

	/// <summary>
	/// アセットバンドルを用いてダウンロード
	/// </summary>
	void ExecSeq_AssetBundle()
	{
		// First-frame setup: it clears earlier bundle state, queues resident resources and
		// requests every bundle marked for title download.
		if( m_WorkSeqTriger == true )
		{
			m_SeqProgressAssetBundle = 0;
			// A fresh list for this run's requests, read once loading ends.
			m_AssetBundleResource = new TemplateList<AssetBundleResource>();

			// リクエスト発行
			if (Singleton<AssetBundleManager>.Instance != null)
			{
				// 一旦クリア
				Singleton<AssetBundleManager>.Instance.ClearAssetBundle();
				// Loaded bundles and pending requests are cleared before new requests are issued,
				// so the progress and loading checks below cover only this run's requests.
				Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();

				// 常駐リソースロードリクエスト
				if ( Singleton< ResidentResourceManager >.Instance != null )
				{
					// Resident resources are requested through ResidentResourceManager, which does
					// not add them to m_AssetBundleResource, so their results do not affect
					// m_AllAssetBundleSuccess.
					Singleton<ResidentResourceManager>.Instance.LoadResidentResourceRequest();
				}

				// ロードリクエスト
				for ( int i = 0; i < Singleton< MasterDataManager >.Instance.m_MasterDataAssetBundlePath.Length; i ++ )
				{
					// Only entries with title_dl equal to 2u are downloaded here. Null entries and
					// entries with any other value are skipped.
					if ( Singleton< MasterDataManager >.Instance.m_MasterDataAssetBundlePath[ i ] == null
						|| Singleton< MasterDataManager >.Instance.m_MasterDataAssetBundlePath[ i ].title_dl != 2u )
					{	// マスターデータが存在しないか、タイトルダウンロードフラグが立っていなかったら
						continue;
					}

					// ダウンロードリクエストを発行
					AssetBundleResource cAbResource;
					// Each bundle is requested by its name from the asset path table, and the
					// returned resource is kept for the success check.
					cAbResource = Singleton<AssetBundleManager>.Instance.Request( Singleton< MasterDataManager >.Instance.m_MasterDataAssetBundlePath[ i ].name, "", ASSETBUNDLE_TAG.NONE, typeof( UnityEngine.Object ) );
					m_AssetBundleResource.Add( cAbResource );
				}
			}
			else
			{
				Debug.LogError("AssetBundleManager None!");
				// Without an AssetBundleManager this logs and returns with the state unchanged.
				// Later frames, with the trigger now false, then wait in the null check further
				// down.
				return;
			}
		}

		// DLネットワークプログレスチェック
		if( Singleton< AssetBundleManager >.Instance != null &&
			Singleton< AssetBundleManager >.Instance.isDownLoadNoProgress == true )
		{
			// While the manager reports no download progress, the busy dialog is filled with the
			// asset bundle texts and shown every frame. The progress value is not updated
			// meanwhile.
			GameObject go = UnityUtil.GetChildNode (m_TitleBusyDialog, DLG_BUSY_MSG);
			GameObject hp = UnityUtil.GetChildNode (m_TitleBusyDialog, DLG_BUSY_TITLE);
			
			// メッセージ文言
			string strTitle = Singleton<GameTextManager> .Instance.GetText (DEADLOCK_ASSETBUNDLE_KEY_TITLE);
			string strMsg = Singleton<GameTextManager> .Instance.GetText (DEADLOCK_ASSETBUNDLE_KEY_MSG);
			
			UnityUtil.SetUILabelValue (go, strMsg);
			UnityUtil.SetUILabelColor (go, ColorUtil.GetColor (APP_COLOR.LABEL_WHITE));
			UnityUtil.SetUILabelValue (hp, strTitle);
			UnityUtil.SetUILabelColor (hp, ColorUtil.GetColor (APP_COLOR.LABEL_WHITE));

			// 説明中ダイアログを表示
			UnityUtil.SetObjectEnabled (m_TitleBusyDialog, true);
		}
		else
		{
			// Hidden again as soon as progress resumes.
			UnityUtil.SetObjectEnabled (m_TitleBusyDialog, false);

			// プログレス
			if( Singleton<AssetBundleManager>.Instance != null )
			{
				// Takes progress from the manager's current requests, which this step set up on
				// its first frame.
				m_SeqProgressAssetBundle = Singleton<AssetBundleManager>.Instance.GetLoadingProgressFromRequest();
			}
			else
			{
				m_SeqProgressAssetBundle = 0;
			}

			// Waits while any load is still running, or while the manager is missing.
			if( Singleton<AssetBundleManager>.Instance == null ||
				Singleton<AssetBundleManager>.Instance.ChkLoading() ) { return; }

			// 全てのアセットバンドルがロード成功しているか
			m_AllAssetBundleSuccess = true;
			if( m_AssetBundleResource != null )
			{
				for( int i = 0; i < m_AssetBundleResource.m_BufferSize; i ++ )
				{
					if( m_AssetBundleResource[ i ] == null ) { continue; }
					if( m_AssetBundleResource[ i ].m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS ) { continue; }
					m_AllAssetBundleSuccess = false;
					break;
				}
			}

			// 後処理
			m_AssetBundleResource = null;
			// Requests and loaded bundles are released before moving on, so the next steps start
			// with the manager empty.
			Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();
			Singleton<AssetBundleManager>.Instance.ClearAssetBundle( );

			// 次のシーケンスへ
			m_WorkSeq = DOWNLOAD_SEQ.SEQ_GACHA_RESOURCE;
		}
	}

	/// <summary>
	/// 最終処理
	/// </summary>
	void ExecSeq_Max()
	{
		// Saves the patch text for the update counter key when both managers exist. It runs again
		// on each frame this state is active.
		if (Singleton<PatchManager>.Instance != null && Singleton<LocalSaveManager>.Instance != null)
		{
			string counter = Singleton<PatchManager>.Instance.GetPatchText("DATA_UPDATE_COUNTER_ANDROID");
			Singleton<LocalSaveManager>.Instance.SaveFuncUpdateCounter(counter);
			Debug.Log("DataUpdate ... " + counter);
		}

		// While the retry dialog is open, nothing else happens. Once any button is pressed, the
		// title scene is reloaded and the BGM is stopped.
		if (m_LoadRetryDialog != null)
		{
			if (m_LoadRetryDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				// Clearing the reference before the reload makes the reload request happen only
				// once.
				m_LoadRetryDialog = null;
				Singleton<SceneManager>.Instance.RequestLoad( ESCENE.eSCENE_TITLE );
				SoundUtil.StopBGM(false);
			}

			// Returns every frame until a button is pressed.
			return;
		}

		// When any bundle failed, the dialog is opened once. Later frames take the branch above
		// because m_LoadRetryDialog is no longer null.
		if (m_AllAssetBundleSuccess == false)
		{
			m_LoadRetryDialog = DialogManager.Open1B("ASSETBUNDLE_RETRY_TITLE", "ASSETBUNDLE_RETRY_DETAIL", "BTN_OK", true, true);
			return;
		}

		// Records a finished download so that the next Start shows the NOTHING message. This is
		// reached only when all title bundles loaded.
		Singleton<LocalSaveManager>.Instance.SaveFuncAssetBundleInit(LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_CACHE);

		// 次のシーケンスへ移動
		Singleton<TitleMenuManager>.Instance.AddSwitchRequest( TITLEMENU_SEQ.SEQ_SWITCH_PAGE, false );
	}

	/// <summary>
	/// アセットからマスターデータを作るやらする
	/// </summary>
	IEnumerator Coroutine_MasterAssetBundle()
	{
		// Runs next to the state machine and fills the manager's tables from the MasterData
		// bundle, yielding between tables to spread the parsing over frames.
		Debug.Log( "MasterAssetData Convert Start!" );

		// This progress field is written only by this coroutine and ExecSeq_MasterDataFromAsset,
		// and it is not part of Update's weighted bar.
		m_SeqProgressMasterAsset = 0.0f;
		// マスターデータアセットをダウンロードしていたら終了
		while ( true )
		{
			// Yields one frame per check and leaves only when the request reaches LOAD_SUCCESS.
			// Any other result step keeps it waiting with no time limit.
			yield return 0;
			if ( m_MasterAssetBundleResource.m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS ) break;

		}
		// Marks that the bundle is loaded before any parsing starts.
		m_SeqProgressMasterAsset = 0.1f;

		// マスターデータアセットからデータを取得
		AssetBundleMasterData cAssetBundleMasterData = null;
		// The as cast yields null when the result object is not a GameObject, and the check below
		// logs that case.
		GameObject cMasterAssetObject = m_MasterAssetBundleResource.m_ResultObject as GameObject;
		if ( cMasterAssetObject != null )
		{
			cAssetBundleMasterData = cMasterAssetObject.GetComponent<AssetBundleMasterData>();
		}

		if (cMasterAssetObject == null || cAssetBundleMasterData == null)
		{
			Debug.LogError ("MasterAssetObject None!");
		}

		// Each block parses one TextAsset's text with LitJson's JsonMapper.ToObject into a typed
		// array, overwrites the manager's table, raises the progress and yields one frame.
		MasterDataManager cMasterDataManager = Singleton<MasterDataManager>.Instance;
		// Parsing order follows the bundle component's fields, starting with user rank.
		cMasterDataManager.m_MasterDataUserRank = JsonMapper.ToObject<MasterDataUserRank[]>(cAssetBundleMasterData.master_rank.text);
		m_SeqProgressMasterAsset = 0.13f;
		yield return 0;

		cMasterDataManager.m_MasterDataDefaultParty = JsonMapper.ToObject<MasterDataDefaultParty[]>(cAssetBundleMasterData.master_default_party.text);
		m_SeqProgressMasterAsset = 0.16f;
		yield return 0;

		cMasterDataManager.m_MasterDataStoreProduct = JsonMapper.ToObject<MasterDataStoreProduct[]>(cAssetBundleMasterData.master_store_product.text);
		m_SeqProgressMasterAsset = 0.19f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataAreaAmend = JsonMapper.ToObject<MasterDataAreaAmend[]>(cAssetBundleMasterData.master_area_amend.text);
		m_SeqProgressMasterAsset = 0.22f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataBeginnerBoost = JsonMapper.ToObject<MasterDataBeginnerBoost[]>(cAssetBundleMasterData.master_beginner_boost.text);
		m_SeqProgressMasterAsset = 0.25f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataGuerrillaBoss = JsonMapper.ToObject<MasterDataGuerrillaBoss[]>(cAssetBundleMasterData.master_guerrilla_boss.text);
		m_SeqProgressMasterAsset = 0.28f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataStatusAilmentParam = JsonMapper.ToObject<MasterDataStatusAilmentParam[]>(cAssetBundleMasterData.master_ailment.text);
		m_SeqProgressMasterAsset = 0.31f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataParamPanel = JsonMapper.ToObject<MasterDataParamPanel[]>(cAssetBundleMasterData.master_panel.text);
		m_SeqProgressMasterAsset = 0.34f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataQuestFloor = JsonMapper.ToObject<MasterDataQuestFloor[]>(cAssetBundleMasterData.master_quest_floor.text);
		m_SeqProgressMasterAsset = 0.37f;
		yield return 0;

		cMasterDataManager.m_MasterDataParamEnemyGroup = JsonMapper.ToObject<MasterDataEnemyGroup[]>(cAssetBundleMasterData.master_enemy_group.text);
		m_SeqProgressMasterAsset = 0.39f;
		yield return 0;
		
		// Text definitions and link system data are parsed in the same frame, with no yield
		// between them.
		cMasterDataManager.m_MasterDataTextDefinition = JsonMapper.ToObject<MasterDataTextDefinition[]>(cAssetBundleMasterData.master_text.text);
		m_SeqProgressMasterAsset = 0.40f;
		
		cMasterDataManager.m_MasterDataLinkSystem = JsonMapper.ToObject<MasterDataLinkSystem[]>(cAssetBundleMasterData.master_link_system.text);
		m_SeqProgressMasterAsset = 0.410f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataArea = JsonMapper.ToObject<MasterDataArea[]>(cAssetBundleMasterData.master_area.text);
		m_SeqProgressMasterAsset = 0.43f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataAreaCategory = JsonMapper.ToObject<MasterDataAreaCategory[]>(cAssetBundleMasterData.master_area_category.text);
		m_SeqProgressMasterAsset = 0.44f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataQuest = JsonMapper.ToObject<MasterDataQuest[]>(cAssetBundleMasterData.master_quest.text);
		m_SeqProgressMasterAsset = 0.46f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataParamChara = JsonMapper.ToObject<MasterDataParamChara[]>(cAssetBundleMasterData.master_chara.text);
		m_SeqProgressMasterAsset = 0.49f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataParamCharaEvol = JsonMapper.ToObject<MasterDataParamCharaEvol[]>(cAssetBundleMasterData.master_chara_evol.text);
		m_SeqProgressMasterAsset = 0.52f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataSkillActive = JsonMapper.ToObject<MasterDataSkillActive[]>(cAssetBundleMasterData.master_skill_active.text);
		m_SeqProgressMasterAsset = 0.55f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataSkillPassive = JsonMapper.ToObject<MasterDataSkillPassive[]>(cAssetBundleMasterData.master_skill_passive.text);
		m_SeqProgressMasterAsset = 0.58f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataSkillLimitBreak = JsonMapper.ToObject<MasterDataSkillLimitBreak[]>(cAssetBundleMasterData.master_skill_limitbreak.text);
		m_SeqProgressMasterAsset = 0.61f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataSkillLeader = JsonMapper.ToObject<MasterDataSkillLeader[]>(cAssetBundleMasterData.master_skill_leader.text);
		m_SeqProgressMasterAsset = 0.64f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataSkillBoost = JsonMapper.ToObject<MasterDataSkillBoost[]>(cAssetBundleMasterData.master_skill_boost.text);
		m_SeqProgressMasterAsset = 0.65f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataParamEnemy = JsonMapper.ToObject<MasterDataParamEnemy[]>(cAssetBundleMasterData.master_enemy.text);
		m_SeqProgressMasterAsset = 0.67f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataEnemyAbility = JsonMapper.ToObject<MasterDataEnemyAbility[]>(cAssetBundleMasterData.master_enemy_ability.text);
		m_SeqProgressMasterAsset = 0.68f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataEnemyActionTable = JsonMapper.ToObject<MasterDataEnemyActionTable[]>(cAssetBundleMasterData.master_enemy_action_table.text);
		m_SeqProgressMasterAsset = 0.70f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataEnemyActionParam = JsonMapper.ToObject<MasterDataEnemyActionParam[]>(cAssetBundleMasterData.master_enemy_action_param.text);
		m_SeqProgressMasterAsset = 0.73f;
		yield return 0;

		cMasterDataManager.m_MasterDataQuestRequirement = JsonMapper.ToObject<MasterDataQuestRequirement[]>(cAssetBundleMasterData.master_quest_requirement.text);
		m_SeqProgressMasterAsset = 0.75f;
		yield return 0;
		
		cMasterDataManager.m_MasterDataTopPage = JsonMapper.ToObject<MasterDataTopPage[]>(cAssetBundleMasterData.master_toppage.text);
		// The top page table is the last one parsed. Progress is set to 1.0 here before the
		// conversions run.
		m_SeqProgressMasterAsset = 1.0f;
		yield return 0;

		// 取得したデータを事前に加工
		MasterDataSkillLimitBreak[] masterdata_skilllimitbreak = cMasterDataManager.m_MasterDataSkillLimitBreak;
		// Applies the same conversions as the server path, each written back because the helper
		// takes the array by ref.
		MasterDataUtil.ConvertMasterSkillLimitBreak(ref masterdata_skilllimitbreak);
		cMasterDataManager.m_MasterDataSkillLimitBreak = masterdata_skilllimitbreak;
		
		MasterDataSkillBoost[] masterdata_skillboost = cMasterDataManager.m_MasterDataSkillBoost;
		MasterDataUtil.ConvertMasterSkillBoost(ref masterdata_skillboost);
		cMasterDataManager.m_MasterDataSkillBoost = masterdata_skillboost;
		
		MasterDataEnemyAbility[] masterdata_enemyability = Singleton<MasterDataManager>.Instance.m_MasterDataEnemyAbility;
		MasterDataUtil.ConvertMasterEnemyAbility(ref masterdata_enemyability);
		cMasterDataManager.m_MasterDataEnemyAbility = masterdata_enemyability;

		m_SeqProgressMasterAsset = 0.76f;
		yield return 0;

		// After this log the coroutine ends, and the manager keeps the parsed tables.
		Debug.Log( "MasterAssetData Convert End!" );
	}

}
