/*
 * Shows a paged achievement list with two tabs, base and event, and lets the player sort it, page
 * through it, open a detail dialog for one row, or claim every cleared reward on the page in one
 * request. Each page comes from the server as achievement master data and is cached in
 * MainMenuParam static jagged arrays indexed [sort][page], one set per tab. PageSwitchSetting
 * builds the first page when the sequence becomes active. Update then runs as a per-frame state
 * machine: a pending master fetch, open dialogs, a pending open request, the detail dialog and the
 * back-to-title dialog each return early, before taps on rows, tabs, sort or paging are handled.
 * LateUpdate toggles row visibility from the scroll position.
 */
using System;
using UnityEngine;

// アチーブメント一覧データ.
public class MainMenuSeqAchievementList : MainMenuSeq
{
	// リンカーオブジェクト.
	private const int LINKER_BACK					=  0;	// 戻るボタン
	private const int LINKER_BUTTON_SORT			=  1;	// リストソートボタン
	private const int LINKER_SWITCH_BASE			=  2;	// 初回配布切り替え
	private const int LINKER_SWITCH_BASE_MSG		=  3;	// 初回配布切り替えメッセージ
	private const int LINKER_SWITCH_BASE_SELECT		=  4;	// 初回配布切り替え選択中フレーム
	private const int LINKER_SWITCH_EVENT			=  5;	// イベント配布切り替え
	private const int LINKER_SWITCH_EVENT_MSG		=  6;	// イベント配布切り替えメッセージ
	private const int LINKER_SWITCH_EVENT_SELECT	=  7;	// イベント配布切り替え選択中フレーム
	private const int LINKER_LIST_PAGE_BACK			=  8;	// ページ送り「←」ボタン
	private const int LINKER_LIST_PAGE_NEXT			=  9;	// ページ送り「→」ボタン
	private const int LINKER_LIST_GROUP_RATE		= 10;	// リストページ数ラベル（X/Y）
	private const int LINKER_LIST_CLEAR_NUM			= 11;	// アチーブメントクリア数
	private const int LINKER_LIST_EMPTY				= 12;	// なしラベル
	private const int LINKER_BUTTON_ALL_GET			= 13;	// ボタン【まとめて解放】

	/// <summary>
	/// Sizes m_LinkerObject; every LINKER_ index above must stay below this count.
	/// </summary>
	private const int LINKER_MAX					= 14;	// リンカーオブジェクト数

	/// <summary>
	/// Rows per page; passed to the MainMenuUtil page-count helpers together with the achievement
	/// total to get the number of pages.
	/// </summary>
	private const int LIST_MAX						= 50;		// 1ページのリスト数
	/// <summary>
	/// Height passed to SetDraggablePanelAutoLockHeight each time the grid is rebuilt.
	/// </summary>
	private const float LIST_SIZE_Y					= 420.0f;	// リストの高さ
	/// <summary>
	/// Character limit passed to SetUILabelValueCut for a row title, applied after line breaks are
	/// removed.
	/// </summary>
	private const int STRING_UNIT_MAX				= 18;		// 見出しの最大文字数
	/// <summary>
	/// Compared with achievement_type when a row is tapped; a match opens the units detail dialog
	/// instead of the normal detail dialog.
	/// </summary>
	private const uint ACHIEVEMENT_TYPE_UNITS		= 15;		// 褒章アチーブメント種別

	// 表示データ一時保存変数
	public class AchievementParam
	{
		/// <summary>
		/// Null until CreateListObjElem instantiates the row prefab; ReleaseAchievementList
		/// destroys it and sets it back to null.
		/// </summary>
		public GameObject				m_GameObjectRoot;				// アチーブメントオブジェクトのルートゲームオブジェクト

		public MasterDataAchievementConverted	m_MasterData;			// マスターデータ

		/// <summary>
		/// Set by SetAchievementList: true for server states 1, 2 and 3. "Claim all" collects rows
		/// where this is true and m_bStateAcquired is false.
		/// </summary>
		public bool						m_bStateClear;					// 挑戦可能状態フラグ
		/// <summary>
		/// True only for server state 3; such rows are drawn gray and are left out of "claim all".
		/// </summary>
		public bool						m_bStateAcquired;				// 獲得済み状態フラグ

		/// <summary>
		/// Created only by SetupVisibleSwitch, which also sets m_bHasVisibleSwitch; LateUpdate
		/// calls Update on it only when that flag is true.
		/// </summary>
		public UIDPCVisibleSwitch		m_cVisibleSwitch;				// ドラッグ式パネル動的表示切り替え実装
		public bool						m_bHasVisibleSwitch;			// 動的表示切り替え実装している？
	}

	/// <summary>
	/// Filled by name lookup in Start; the tap handlers compare Input2DManager.m_TouchObjectRelease
	/// against these entries by reference.
	/// </summary>
	private GameObject[]				m_LinkerObject			= new GameObject[LINKER_MAX];	// リンカーオブジェクト

	private GameObject					m_AchievementListObj	= null;						// リスト
	private GameObject					m_DraggablePanelObj		= null;						// ドラッグパネル。
	private DraggablePanelMoveCheck		m_DraggablePanelChk		= null;						// ドラッグパネルの状態確認。

	/// <summary>
	/// Parent of every row object; its UIGrid is told to reposition after rows are attached or
	/// detached.
	/// </summary>
	private GameObject					m_DraggableGlidObj		= null;						// グリッド
	/// <summary>
	/// Its scrollValue is saved to MainMenuParam before leaving for a detail dialog or an open
	/// request, and restored in PageSwitchSetting on return.
	/// </summary>
	private UIScrollBar					m_ScrollBar				= null;

	/// <summary>
	/// Group order built by CreateSortTyte: the chosen group first, then the other two.
	/// SortAchievementList emits rows group by group in this order.
	/// </summary>
	private ACHIEVEMENT_SORT_TYPE[]		m_SortTypeList			= null;						// ソート順	(左から順番に基づいてソート。)
	/// <summary>
	/// Page count from MainMenuUtil.GetListPageMaxNo; paging wraps within 0..m_ListNum-1.
	/// </summary>
	private int							m_ListNum				= 0;						// リスト数
	/// <summary>
	/// Zero-based page index; the page label shows it plus one.
	/// </summary>
	private int							m_ListCurrent			= 0;						// 選択中(PageNO);
	/// <summary>
	/// Holds only the rows of the page on screen, not the whole category.
	/// </summary>
	private TemplateList<AchievementParam>	m_AchievementList		= new TemplateList<AchievementParam>();// アチーブメントリスト。

	/// <summary>
	/// Current time packed as Year*1000000 + Month*10000 + Day*100 + Hour, so a later hour always
	/// gives a larger value; computed in PageSwitchSetting and reused when a page is rebuilt from
	/// cache.
	/// </summary>
	private int							m_TimeNow				= 0;						// 現在の時刻

	/// <summary>
	/// Non-zero while an achievement-open request is in flight; Update polls it and blocks other
	/// input until it finishes.
	/// </summary>
	private uint						m_PacketUniqueID		= 0;						// [トランザクションＩＤ]送信済みのパケットのリクエストデータの参照ＩＤ
	/// <summary>
	/// Non-zero while a master-data page request is in flight; GetAchievementMaster sends only when
	/// this is zero, so at most one fetch is pending.
	/// </summary>
	private uint						m_GetMasterUniqueID		= 0;						// [トランザクションＩＤ]送信済みのパケットのリクエストデータの参照ＩＤ
	/// <summary>
	/// Update checks these dialogs in the order AllGetNG, PartsGetNG, None, AllGet; while any of
	/// them is non-null, the rest of Update is skipped for that frame.
	/// </summary>
	private Dialog						m_DialogAllGet			= null;						// アチーブメント解放ダイアログ。
	private Dialog						m_DialogNone			= null;						// アチーブメント解放不完全ダイアログ。
	private Dialog						m_DialogAllGetNG		= null;						// アチーブメント解放なしダイアログ。
	private Dialog						m_DialogPartsGetNG		= null;						// アチーブメント解放なしダイアログ。

	/// <summary>
	/// Holds the fix_ids last sent in an open request.
	/// </summary>
	private TemplateList<uint>			m_AchievementAllGetList	= null;						// アチーブメント全て解放リスト。

	/// <summary>
	/// Copied from the MainMenuParam counters by GetAchievementSaveCnt; shown as "clear / total".
	/// The total also decides the page count and the empty label.
	/// </summary>
	private int							m_AchievementClear		= 0;						// アチーブメント達成数
	private int							m_AchievementTotal		= 0;						// アチーブメント合計数

	/// <summary>
	/// Remembers which detail dialog was started last, so Update can ask MainMenuDialogManager
	/// whether that dialog is still open and block input meanwhile.
	/// </summary>
	private MM_DIALOG					m_MM_DIALOG_TYPE		= MM_DIALOG.DIALOG_ACHIEVEMENT_DETAIL;		// ダイアログ識別情報

	/// <summary>
	/// Passed by ref to GetListPageMaxNo together with m_ObjNext whenever the page count is
	/// recomputed.
	/// </summary>
	private GameObject					m_ObjPrev				=	null;					// ページ送り「←」ボタン
	private GameObject					m_ObjNext				=	null;					// ページ送り「→」ボタン
	private Color						m_ColorYellow			=	Color.white;			// Yellow
	private Color 						m_ColorGray				=	Color.white;			// Gray

	/// <summary>
	/// Opened by the back button when no other dialog is up; choosing "yes" loads the title scene.
	/// </summary>
	private Dialog						m_DialogGotoTitle		= null;						// 「再起動して、最初から開始しますか？」

	// 初期化
	protected override void Start()
	{
		// Runs the base sequence setup before looking up children of this object.
		base.Start();
		// ゲームオブジェクト取得
		m_LinkerObject[LINKER_BUTTON_SORT]			= UnityUtil.GetChildNode(gameObject, "ListSort");			// リストソートボタン

		// The tab must be found first, because its message label and selection frame are looked up
		// beneath it.
		m_LinkerObject[LINKER_SWITCH_BASE]			= UnityUtil.GetChildNode(gameObject, "SwitchBaseBtnCollide");		// 初回配布切り替え
		m_LinkerObject[LINKER_SWITCH_BASE_MSG]		= UnityUtil.GetChildNode(m_LinkerObject[LINKER_SWITCH_BASE],  "SwitchBtnMsg");	// 初回配布切り替えメッセージ
		m_LinkerObject[LINKER_SWITCH_BASE_SELECT]	= UnityUtil.GetChildNode(m_LinkerObject[LINKER_SWITCH_BASE],  "SwitchBtnFrame");	// 初回配布切り替え選択中フレーム

		m_LinkerObject[LINKER_SWITCH_EVENT]			= UnityUtil.GetChildNode(gameObject, "SwitchEventBtnCollide");		// イベント配布切り替え
		m_LinkerObject[LINKER_SWITCH_EVENT_MSG]		= UnityUtil.GetChildNode(m_LinkerObject[LINKER_SWITCH_EVENT],  "SwitchBtnMsg");	// イベント配布切り替えメッセージ
		m_LinkerObject[LINKER_SWITCH_EVENT_SELECT]	= UnityUtil.GetChildNode(m_LinkerObject[LINKER_SWITCH_EVENT],  "SwitchBtnFrame");	// イベント配布切り替え選択中フレーム

		m_LinkerObject[LINKER_LIST_PAGE_BACK]		= UnityUtil.GetChildNode(gameObject, "BackPage");			// ページ送り「←」ボタン
		m_LinkerObject[LINKER_LIST_PAGE_NEXT]		= UnityUtil.GetChildNode(gameObject, "NextPage");			// ページ送り「→」ボタン
		m_LinkerObject[LINKER_LIST_GROUP_RATE]		= UnityUtil.GetChildNode(gameObject, "PageNumMsg");			// リストページ数ラベル（X/Y）
		m_LinkerObject[LINKER_LIST_CLEAR_NUM]		= UnityUtil.GetChildNode(gameObject, "AchievementClearNum");// アチーブメントクリア数
		m_LinkerObject[LINKER_LIST_EMPTY]			= UnityUtil.GetChildNode(gameObject, "ListEmptyLabel");		// なしラベル
		m_LinkerObject[LINKER_BUTTON_ALL_GET]		= UnityUtil.GetChildNode(gameObject, "BtnAllGet");		// まとめて解放ボタン

		// The arrow children of the page buttons, handed to the page-count helper by ref.
		m_ObjPrev									= UnityUtil.GetChildNode( m_LinkerObject[LINKER_LIST_PAGE_BACK], "SwitchArrow");
		m_ObjNext									= UnityUtil.GetChildNode( m_LinkerObject[LINKER_LIST_PAGE_NEXT], "SwitchArrow");
		m_ColorYellow								= ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW );
		m_ColorGray									= ColorUtil.GetColor( APP_COLOR.LABEL_GRAY );

		// クエストリスト。
		m_AchievementListObj						= UnityUtil.GetChildNode(gameObject, "ListObject");			// リスト
		// The grid and draggable panel are children of ListObject, so a missing ListObject leaves
		// both null; PageSwitchSetting checks for that.
		m_DraggableGlidObj							= UnityUtil.GetChildNode(m_AchievementListObj, "UIGrid");
		m_DraggablePanelObj							= UnityUtil.GetChildNode(m_AchievementListObj, "UIDraggablePanel");
		if (m_DraggablePanelObj != null)
		{
			// Added at runtime. Update reads its m_DraggablePanelMoved flag so that a finger
			// released after a drag does not count as a row tap.
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
		
		// The scroll bar's scrollValue is saved and restored around detail dialogs and open
		// requests.
		GameObject uiBarObj							= UnityUtil.GetChildNode(m_AchievementListObj, "UIScrollBar");
		m_ScrollBar									= uiBarObj.GetComponent<UIScrollBar>();
	}
	
	// 更新
	public void Update()
	{
		// ページ遷移中は更新処理しない
		if( PageSwitchUpdate() == false )
		{
			// Returns while the page transition is still running, so no network polling or input
			// handling happens during it.
			return;
		}

		// A master-data fetch sent by GetAchievementMaster is pending.
		if( m_GetMasterUniqueID != 0 )
		{
			bool bResp = false;
			
			// 処理終了かどうか
			if( ServerDataUtilSend.CheckPacketFinish( m_GetMasterUniqueID ) == false )
			{
				// Waits, and blocks everything below, until the packet finishes.
				return;
			}
			
			// リザルト取得.
			PacketDataResult Data = ServerDataUtilSend.GetPacketResult( m_GetMasterUniqueID );
			
			// A null result shows the generic error dialog. The ID is still cleared below, so the
			// player can retry.
			if (Data == null)
			{
				// ダイアログを表示
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
			}
			else
			{
				// エラー判定
				if (Data.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS || ServerDataParam.m_RecvPacketMasterDataAchievement == null || ServerDataParam.m_RecvPacketMasterDataAchievement.result == null)
				{
					// ダイアログを表示
					DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
					SoundUtil.PlaySE( SEID.SE_MENU_NG );
				}
				else
				{
					// 成功
					ServerDataDefine.RecvMasterDataAchievementValue recvMaster = ServerDataParam.m_RecvPacketMasterDataAchievement.result;
					MasterDataManager masterDataManager = Singleton<MasterDataManager>.Instance;
					
					// アチーブメントマスター情報保存
					if( recvMaster.master_array_achievement != null )
					{
						// Refreshes the quest footer badge before the new data is stored.
						Singleton<MainMenuManager>.Instance.ForceUpdateFooterChildMenuInfo( FOOTER_MENU_TYPE.FOOTER_MENU_QUEST );
						// Replaces the shared converted master array; ChkShowAchievementList and
						// PageSwitchSetting read from it afterwards.
						masterDataManager.m_MasterDataAchievementConverted = recvMaster.master_array_achievement;
						// May throw away the whole page cache if the reported total differs from
						// the stored one.
						SetAchievementSaveCnt( recvMaster.achievement_clear_num, recvMaster.achievement_all_num );
						bResp = true;
					}
					else
					{
						// ダイアログを表示
						DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
						SoundUtil.PlaySE( SEID.SE_MENU_NG );
					}
				}
				
				// Clears the received packet so a later poll cannot pick up stale data.
				ServerDataParam.m_RecvPacketMasterDataAchievement = null;
			}
			
			// Cleared on every outcome, so the next fetch can be sent.
			m_GetMasterUniqueID = 0;
			
			//最新のデータが入ったのでリスト更新
			if( bResp == true )
			{
				// Rebuilds the page from the array just received. ShowAchievementList stores it in
				// the cache under m_ListCurrent, which GetAchievementMaster set to the requested
				// page.
				ShowAchievementList( Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted );
			}
		}


		// ダイアログ表示中。
		if (m_DialogAllGetNG != null)
		{
			// Any button press closes the "nothing could be claimed" dialog; the back button
			// closes it too and plays the return sound.
			if( m_DialogAllGetNG.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE ) 
			{	//ダイアログボタンがイベントを返してる間はもう入力を取らない
				m_DialogAllGetNG.Close();
				m_DialogAllGetNG = null;
			}
			else if( Input2DManager.Instance.m_BackButonInputTrigger == true ) 
			{	//戻る場合はウィンドウを閉じる
				m_DialogAllGetNG.Close();
				m_DialogAllGetNG = null;
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
			}
			return;
		}

		// This dialog appears after a partial claim (REWARD_MAX). Once it is dismissed, the flow
		// continues to the clear sequence, just as a full success does at once further down.
		if (m_DialogPartsGetNG != null)
		{
			bool bFlg = false;
			if( m_DialogPartsGetNG.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE ) 
			{	//ダイアログボタンがイベントを返してる間はもう入力を取らない
				bFlg = true;
				m_DialogPartsGetNG.Close();
				m_DialogPartsGetNG = null;
			}
			else if( Input2DManager.Instance.m_BackButonInputTrigger == true ) 
			{	//戻る場合はウィンドウを閉じる
				bFlg = true;
				m_DialogPartsGetNG.Close();
				m_DialogPartsGetNG = null;
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
			}

			if (bFlg == true)
			{
				bFlg = false;

				// Counters and cache are cleared so the list is fetched again when the player
				// comes back.
				InitSaveListCnt();
				ReleaseAchievementSaveList();

				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false );
				Singleton<MainMenuManager>.Instance.ForceUpdateFooterChildMenuInfo( FOOTER_MENU_TYPE.FOOTER_MENU_QUEST );
			}
			return;
		}

		// Dialog shown when "claim all" found nothing claimable on the page.
		if (m_DialogNone != null)
		{
			if( m_DialogNone.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE ) 
			{	//ダイアログボタンがイベントを返してる間はもう入力を取らない
				m_DialogNone.Close();
				m_DialogNone = null;
			}
			else if( Input2DManager.Instance.m_BackButonInputTrigger == true ) 
			{	//戻る場合はウィンドウを閉じる
				m_DialogNone.Close();
				m_DialogNone = null;
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
			}
			return;
		}

		// Yes/no confirmation for "claim all".
		if (m_DialogAllGet != null)
		{
			// 「はい」選択
			if( m_DialogAllGet.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE ) 
			{	//ダイアログボタンがイベントを返してる間は入力を取らない
				// BTN_01 is the first button ("yes"); any other button only drops the dialog
				// reference.
				if (m_DialogAllGet.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					// Collects fix_ids of rows on the current page that are cleared but not yet
					// acquired, which means server states 1 and 2. Example: rows with states 0, 1,
					// 2, 3 send the IDs of the state-1 and state-2 rows.
					TemplateList<uint> tmpList = new TemplateList<uint>();

					if (m_AchievementList != null && m_AchievementList.m_BufferSize > 0)
					{
						for (int cnt = 0; cnt < m_AchievementList.m_BufferSize; ++cnt)
						{
							if (m_AchievementList[cnt] == null)
							{
								continue;
							}

							if (m_AchievementList[cnt].m_bStateClear == false)
							{
								continue;
							}

							if (m_AchievementList[cnt].m_bStateAcquired == true)
							{
								continue;
							}

							tmpList.Add(m_AchievementList[cnt].m_MasterData.fix_id);
						}
					}

					// Saves the page and scroll position before sending, so that the list can come
					// back to the same place after the request.
					if (tmpList != null && tmpList.m_BufferSize > 0)
					{
						// アチーブメントマスター取得
						// 戻り先
						MainMenuParam.m_AchievementReturnFlg = true;
						MainMenuParam.m_AchievementListCurrentSave		= m_ListCurrent;
						MainMenuParam.m_AchievementScrollPosXSave		= m_ScrollBar.scrollValue;
						
						// リクエスト送信
						m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_AchievementOpen(tmpList.ToArray());
						
						// リスト保存
						m_AchievementAllGetList = tmpList;
					}
					else
					{
						// Nothing on the page can be claimed, so only an informational dialog is
						// shown.
						m_DialogNone			= DialogManager.Open1B( "ACHIEVEMENT_HAS_NONE_TITLE",		"ACHIEVEMENT_HAS_NONE_DETAIL",	"BTN_OK",  true, true );
					}

				}

				// The reference is dropped once a button is reported; the back-button path below
				// calls Close explicitly.
				m_DialogAllGet = null;
			}
			else if( Input2DManager.Instance.m_BackButonInputTrigger == true ) 
			{	//戻る場合はウィンドウを閉じる
				m_DialogAllGet.Close();
				m_DialogAllGet = null;
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
			}
			return;
		}
		
		// アチーブメント解放リクエストへの通信送出あり。
		if (m_PacketUniqueID != 0)
		{
			// 処理終了かどうか
			if( ServerDataUtilSend.CheckPacketFinish( m_PacketUniqueID ) == false )
			{
				return;
			}
			
			// リザルト取得.
			PacketDataResult Data = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID );
			
			// Null result: error dialog, counters and cache cleared, a refetch forced through
			// m_AchievementListGet, and a switch back to the list sequence so the list reloads
			// from scratch.
			if (Data == null)
			{
				// ダイアログを表示
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				SoundUtil.PlaySE( SEID.SE_MENU_NG );

				InitSaveListCnt();
				ReleaseAchievementSaveList();

				MainMenuParam.m_AchievementListGet =true;
				MainMenuParam.m_AchievementReturnFlg = false;

				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_QUEST_SELECT_ACHIEVEMENT_LIST, false, false );

				ServerDataParam.m_RecvPacketOpenAchievdement = null;
				m_PacketUniqueID = 0;

				return;
			}
			else
			{
				bool bReceive = false;

				// REWARD_MAX_ALL counts as nothing received; REWARD_MAX counts as a partial
				// success. Any other failure code takes the same reset-and-reload path as a null
				// result.
				if (Data.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
				{
					if (Data.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_ACHIEVEMENT_REWARD_MAX_ALL)
					{
						bReceive = false;
					}
					else if (Data.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_ACHIEVEMENT_REWARD_MAX)
					{
						bReceive = true;
					}
					else
					{
						// ダイアログを表示
						DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
						SoundUtil.PlaySE( SEID.SE_MENU_NG );

						InitSaveListCnt();
						ReleaseAchievementSaveList();

						MainMenuParam.m_AchievementListGet =true;
						MainMenuParam.m_AchievementReturnFlg = false;

						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_QUEST_SELECT_ACHIEVEMENT_LIST, false, false );

						ServerDataParam.m_RecvPacketOpenAchievdement = null;
						m_PacketUniqueID = 0;

						return;
					}
				}
				else
				{
					bReceive = true;
				}

				// ユーザーデータ反映
				if (ServerDataParam.m_RecvPacketOpenAchievdement != null && ServerDataParam.m_RecvPacketOpenAchievdement.result != null && ServerDataParam.m_RecvPacketOpenAchievdement.result.player != null)
				{
					Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketOpenAchievdement.result.player;
					Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
				}

				ServerDataParam.m_RecvPacketOpenAchievdement = null;
				m_PacketUniqueID = 0;

				// Nothing was claimed, so only the error dialog is shown and the list stays.
				if (bReceive == false)
				{
					// ダイアログを表示
					m_DialogAllGetNG = DialogManager.Open1B("ACHIEVEMENT_OPEN_ALL_ERR_TITLE", "ACHIEVEMENT_OPEN_ALL_ERR_DETAIL", "BTN_OK", true, true);
					SoundUtil.PlaySE( SEID.SE_MENU_NG );
				}
				else
				{
					// 解放成功.
					SoundUtil.PlaySE( SEID.SE_MENU_OK2 );

					// Records the current tab, the sequence to come back to, and the flags that
					// force a refetch and a return to the saved page once the clear sequence ends.
					MainMenuParam.m_AchievementList_Category_Bf		= MainMenuParam.m_AchievementList_Category;
					MainMenuParam.m_AchievementClear_NextPage			= MAINMENU_SEQ.SEQ_QUEST_SELECT_ACHIEVEMENT_LIST;
					MainMenuParam.m_AchievementListGet					= true;
					MainMenuParam.m_AchievementReturnFlg				= true;
					Singleton<MainMenuManager>.Instance.ForceUpdateFooterChildMenuInfo( FOOTER_MENU_TYPE.FOOTER_MENU_QUEST );

					// For a partial claim, the switch to the clear sequence waits until
					// m_DialogPartsGetNG is dismissed (handled above).
					if( Data.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_ACHIEVEMENT_REWARD_MAX )
					{
						//[ダングリングポインタ修正]管理クラスにあるフックをリリースして、本シーンに戻ってきた時の不整合を防ぐためダイアログ通し
						m_DialogPartsGetNG = DialogManager.Open1B("ACHIEVEMENT_OPEN_PART_ERR_TITLE", "ACHIEVEMENT_OPEN_PART_ERR_DETAIL", "BTN_OK", true, true);
					}
					else
					{
						// Full success: counters and cache are discarded and the clear sequence is
						// requested at once.
						InitSaveListCnt();
						ReleaseAchievementSaveList();

						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false );
						Singleton<MainMenuManager>.Instance.ForceUpdateFooterChildMenuInfo( FOOTER_MENU_TYPE.FOOTER_MENU_QUEST );
					}
				}
			}
			return;
		}


		// キャラリストダイアログが開いている時は以降の処理を行わない。
		if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(m_MM_DIALOG_TYPE)) 
		{	
			return;
		}

		// 戻り先がセットされていたら、フラグはリセット。
		if (MainMenuParam.m_AchievementReturnFlg == true)
		{
			MainMenuParam.m_AchievementReturnFlg = false;
		}

		//ダイアログ中だったら以降の処理は行わない
		if( !MainMenuParam.m_IsDialog )
		{
			if( Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true )
			{
				if ( m_DialogGotoTitle != null )
				{
					// Waits for a button; BTN_01 ("yes") loads the title scene and stops the BGM,
					// and any other button just drops the dialog.
					if ( m_DialogGotoTitle.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
					{
						if( m_DialogGotoTitle.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
						{	//「はい」でタイトルに移動
							Singleton<SceneManager>.Instance.RequestLoad( ESCENE.eSCENE_TITLE );
							SoundUtil.StopBGM( false );
						}
						m_DialogGotoTitle = null;
					}
					return;
				}
				else
				{
					// The back button opens the title dialog only if DialogManager reports no
					// active dialog; the press is used up either way.
					if( Input2DManager.Instance.m_BackButonInputTrigger == true )
					{
						if( Singleton<DialogManager>.Instance.CheckDialogActive() == false )	//現状ダイアログ機能だけしかなく、この条件で問題ない_
						{
							m_DialogGotoTitle = DialogManager.OpenGotoTitle();
						}
						return;
					}
				}

			}
		}

		// ドラッグ中は以降の処理を実施しません。.
		if ( (m_DraggablePanelChk == null) || (m_DraggablePanelChk.m_DraggablePanelMoved == false) )
		{
			if ((Input2DManager.Instance) && (Input2DManager.Instance.m_TouchObjectRelease != null) && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) )
			{
				for (int nCount		= 0; nCount < m_AchievementList.m_BufferSize; ++nCount)
				{
					// Rows without master data or without a spawned object cannot match a tap.
					if (m_AchievementList[nCount] == null || m_AchievementList[nCount].m_MasterData == null || m_AchievementList[nCount].m_GameObjectRoot == null)
					{
						continue;
					}
					
					// Compares by reference against each row's root object; only a tap on the row
					// root counts.
					if (Input2DManager.Instance.m_TouchObjectRelease != m_AchievementList[nCount].m_GameObjectRoot)
					{
						continue;
					}
					
					// 選択。
					MainMenuParam.m_AchievementDetail_FixID	= m_AchievementList[nCount].m_MasterData.fix_id;										// 選択したアチーブメント
					MainMenuParam.m_AchievementDetail_AnswerOpen	= false;																		// アチーブメント解除フラグ
					MainMenuParam.m_AchievementDetail_AnswerWait	= false;																		// アチーブメント解除フラグ
					
					// 戻り先
					MainMenuParam.m_AchievementReturnFlg			= true;																		// 戻り先フラグをON
					MainMenuParam.m_AchievementListCurrentSave		= m_ListCurrent;																// 現在のアチーブメント一覧表示位置を保存
					MainMenuParam.m_AchievementScrollPosXSave		= m_ScrollBar.scrollValue;
					
					// The achievement type picks which detail dialog opens; the choice is kept in
					// m_MM_DIALOG_TYPE for the active-dialog check above.
					if (m_AchievementList[nCount].m_MasterData.achievement_type != ACHIEVEMENT_TYPE_UNITS)
					{
						// アチーブメント詳細
						m_MM_DIALOG_TYPE                            = MM_DIALOG.DIALOG_ACHIEVEMENT_DETAIL;
					}
					else
					{
						// 褒章詳細
						m_MM_DIALOG_TYPE							= MM_DIALOG.DIALOG_ACHIEVEMENT_DETAIL_UNITS;
					}
					
					{
						// 各ダイアログへ。.
						Singleton<MainMenuDialogManager>.Instance.DialogStart(m_MM_DIALOG_TYPE);

						// 消えないのでサウンドだけ、並列的に流します。
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
					}
					
					// Only the first matching row is handled.
					return;
				}
			}
		}

		// 通常状態
		if ((Input2DManager.Instance.m_TouchObjectRelease != null) && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) )
		{
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SWITCH_BASE])
			{
				// 初回配布一覧
				MainMenuParam.m_AchievementList_Category = 1;

				// Uses the sort saved locally, not a pending sort request.
				int nSortNo = Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeAchievement();
				
				// データ保存済み？
				if (ChkAchievementSaveList( nSortNo , 0 ) == false)
				{	// マスターデータ取得.
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					GetAchievementMaster( nSortNo, 0 ); 
					return;
				}
				else
				{	// 保存ありの為、使用.
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					// Cache hit: page 0 is drawn straight from the cached master list.
					m_ListCurrent = 0;
					ShowAchievementList( MainMenuParam.m_AchievementMasterPageListBase[nSortNo][0].ToArray() );
					return;
				}
			}
			else if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SWITCH_EVENT])
			{
				// イベント配布一覧
				MainMenuParam.m_AchievementList_Category = 2;

				int nSortNo = Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeAchievement();
				
				// データ保存済み？
				if (ChkAchievementSaveList( nSortNo , 0 ) == false)
				{	// マスターデータ取得.
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					GetAchievementMaster( nSortNo, 0 );
					return;
				}
				else
				{	// 保存ありの為、使用.
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					m_ListCurrent = 0;
					ShowAchievementList( MainMenuParam.m_AchievementMasterPageListEvent[nSortNo][0].ToArray() );
					return;
				}
			}
			else if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_ALL_GET])
			{
				//すべてをできるかどうかの確認ダイアログを開く
				m_DialogAllGet		= DialogManager.Open2B("ACHIEVEMENT_ALL_GET_TITLE",		"ACHIEVEMENT_ALL_GET_DETAIL",	"BTN_HAI",  "BTN_IIE",  true, true );
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				return;
			}
			else if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_SORT])
			{
				// The three sort options offered in the sort dialog; their positions match sort
				// numbers 0, 1 and 2 in SortTypeChange.
				MainMenuParam.m_DialogSelectSortType = new MAINMENU_SORT_SEQ[]
				{
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_MISSION_CLEAR,
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_MISSION_CHALLENGING,
					MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_MISSION_ACQUIRED ,

				};

				MainMenuParam.m_DialogNowSortType = MainMenuUtil.GetSelectNowSortType(MainMenuParam.m_DialogSelectSortType, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeAchievement());

				// Setting m_IsDialog also stops the back button from opening the title dialog
				// while the sort dialog is up.
				MainMenuParam.m_IsDialog = true;
				Singleton<MainMenuDialogManager>.Instance.DialogStart( MM_DIALOG.DIALOG_SORT_UNIT_AREA );

				// 消えないのでサウンドだけ、並列的に流します。
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
				return;
			}
		}

		// A sort was chosen in the sort dialog; the list goes back to page 0 of the new sort.
		if (MainMenuParam.m_ReqestSort)
		{
			// ソートはデータ総数が変更されないため、都度2重データを作成不要。.
			
			int nSortType	= MainMenuParam.m_DialogEnterSortType;
			m_ListCurrent	= 0;
			// On a cache miss the request flag stays set until the response arrives, so
			// ShowAchievementList still picks m_DialogEnterSortType, and SortTypeChange clears the
			// flag.
			if (ChkAchievementSaveList(nSortType, 0) == false)
			{
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				GetAchievementMaster(nSortType, 0);
				return;
			}
			else
			{
				// 保存ありの為、使用.
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				// Cache hit: ShowAchievementList reads the pending request to choose the sort, and
				// SortTypeChange clears it.
				ShowAchievementList(GetAchievementSaveList(nSortType, 0).ToArray());
			}
		}
		// ちょっとこれ分かりにくいんですけどね・・。
		// ページが切り替わるかもしれないので、
		// 各ボタンが押された処理より下で呼んでください。.
		ChangeAchievementList();
	}

	// [UnityEngine.Component] 一連の処理終了後、実施
	private void LateUpdate()
	{
		// The panel's local Y is the scroll offset; each row's visibility switch decides from it
		// whether the row is visible.
		float fScrollPosY				= m_DraggablePanelObj.transform.localPosition.y;
		
		// 表示・非表示切り替え
		for ( int nCount = 0; nCount < m_AchievementList.m_BufferSize; ++nCount )
		{
			if ( m_AchievementList[nCount] == null )
			{
				continue;
			}
			
			// 動的に表示切り替え実装してない。.
			if ( m_AchievementList[nCount].m_bHasVisibleSwitch == false )
			{
				continue;
			}
			
			// Y位置が入るだけなので動的に変えようがないです。.
			m_AchievementList[nCount].m_cVisibleSwitch.Update( fScrollPosY );
		}
	}

	// ページ遷移中の表示設定関数
	protected override void PageSwitchSetting( bool bActive , bool bBack )
	{
		// Runs the base transition handling first, for activation and deactivation alike.
		base.PageSwitchSetting( bActive , bBack );
		
		// Nothing more is needed when the sequence is being deactivated.
		if( bActive == false ) 
		{
			return;
		}
		
		// The bottom message and caption are set on every activation, including a return.
		MainMenuFixPlayerParam.UnderMsgRequest( Singleton<GameTextManager>.Instance.GetText( "MM_UNDERMSG_ACHIEVEMENT" ) );
		MainMenuFixPlayerParam.CaptionRequest( MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_QUEST , GameTextUtil.GetText( "CAPTION_SUB_MSG_QUEST_MISSION" ) );
		
		// Coming back through "back" keeps the list built before.
		if (bBack == true)
		{
			// 戻る場合の処理はなし。.
			return;
		}
		
		// アチーブメント配置残留物がいるかもしれないので、解放。.
		ReleaseAchievementList();
		
		// 参照先検索。.
		if ((m_DraggableGlidObj == null) || (m_DraggablePanelObj == null))
		{
			Debug.LogError("DraggablePanel Instance None!");
			return;
		}
		
		// ソート変更。前回値をもとに。.
		int nSortType = Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeAchievement();
		
		// 切り替え設定。.
		SetSwitchBtn(MainMenuParam.m_AchievementList_Category);
		
		// リスト取得
		if (MainMenuParam.m_AchievementListGet == true)
		{
			// アチーブメント一覧配布のＡＣＫが帰ってきたので、
			// 保存していたクエスト一覧を削除。
			ReleaseAchievementSaveList();			// 保存済みアチーブメントリスト解放。
			GetAchievementSaveCnt(ref m_AchievementClear, ref m_AchievementTotal);	//同じくアチーブメント数取得_
			NewAchievementSaveList();				// 新規アチーブメントリスト作成。.
			
			if (Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted != null)
			{
				// Filters the shared master array down to the current tab's category.
				MasterDataAchievementConverted[] cList = MasterDataUtil.GetAchievementParamListFromCategory(MainMenuParam.m_AchievementList_Category);
				
				// 時刻を取得。.
				int nTimeNow = 0;
                    // Packs the current time as YYYYMMDDHH in decimal digits, the same format as
                    // m_TimeNow.
                    nTimeNow	+= Singleton<TimeManager>.Instance.m_TimeNow.Year  * (100 * 100 * 100);
                    nTimeNow	+= Singleton<TimeManager>.Instance.m_TimeNow.Month *       (100 * 100);
                    nTimeNow	+= Singleton<TimeManager>.Instance.m_TimeNow.Day   *             100;
                    nTimeNow	+= Singleton<TimeManager>.Instance.m_TimeNow.Hour  *               1;

                m_TimeNow = nTimeNow;
				
				if (cList != null)
				{
					SetAchievementList(cList, nTimeNow, ref m_AchievementList);
					
					int nPageNo = 0;
					// On return, the saved page is used when it is below the page count; otherwise
					// the last page is used. Example: with 3 pages and a saved index of 5, page 2
					// is used.
					if (MainMenuParam.m_AchievementReturnFlg == true)
					{
						// マスターデータは共用なし
						int nListMax = MainMenuUtil.GetAchievementListPageMaxNo( m_AchievementTotal , LIST_MAX );
						if( MainMenuParam.m_AchievementListCurrentSave < nListMax ) 
						{	//値が大きすぎないか確認_
							nListMax = MainMenuParam.m_AchievementListCurrentSave;
						}
						else 
						{
							nListMax--;
						}
						nPageNo = nListMax;
					}
					// The rows just built are cached under the saved sort and the chosen page.
					SetAchievementSaveList(nSortType, nPageNo, m_AchievementList);
				}
			}
		}
		else
		{
			// アチーブメントの数取得。
			GetAchievementSaveCnt(ref m_AchievementClear, ref m_AchievementTotal);
			
			int nPageNo = 0;
			if (MainMenuParam.m_AchievementReturnFlg == true)
			{
				// マスターデータは共用なし
				int nListMax = MainMenuUtil.GetAchievementListPageMaxNo( m_AchievementTotal , LIST_MAX );
				if( MainMenuParam.m_AchievementListCurrentSave < nListMax ) 
				{	//値がすぎないか確認
					nListMax = MainMenuParam.m_AchievementListCurrentSave;
				}
				nPageNo = nListMax;
			}
			TemplateList<MasterDataAchievementConverted> cAchievementList = GetAchievementSaveList(nSortType, nPageNo);
			
			// 時刻を取得。.
			int nTimeNow = 0;
            nTimeNow	+= Singleton<TimeManager>.Instance.m_TimeNow.Year  * (100 * 100 * 100);
            nTimeNow	+= Singleton<TimeManager>.Instance.m_TimeNow.Month *       (100 * 100);
            nTimeNow	+= Singleton<TimeManager>.Instance.m_TimeNow.Day   *             100;
            nTimeNow	+= Singleton<TimeManager>.Instance.m_TimeNow.Hour  *               1;

            m_TimeNow = nTimeNow;
			
			// Cache hit: rows are built from the cached master list for this sort and page.
			if (cAchievementList != null && cAchievementList.m_BufferSize > 0)
			{
				SetAchievementList(cAchievementList.ToArray(), nTimeNow, ref m_AchievementList);
			}
			else
			{
				// 新規で作成.
				NewAchievementSaveList();
				if (Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted != null)
				{
					MasterDataAchievementConverted[] cList = MasterDataUtil.GetAchievementParamListFromCategory(MainMenuParam.m_AchievementList_Category);
					if (cList != null)
					{
						SetAchievementList(cList, nTimeNow, ref m_AchievementList);
						SetAchievementSaveList(nSortType, nPageNo, m_AchievementList);
					}
				}
			}
		}
		
		// Shows the counters as "clear / total".
		UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_LIST_CLEAR_NUM], "" + m_AchievementClear + " / " + m_AchievementTotal );
		// The empty label is shown only when the tab has no achievements at all.
		if (m_AchievementTotal > 0)
		{
			UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_LIST_EMPTY], false );
		}
		else
		{
			UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_LIST_EMPTY], true );
		}
		
		// 表示・非表示切り替え
		m_ListNum	= MainMenuUtil.GetListPageMaxNo( m_AchievementTotal , LIST_MAX , ref m_ObjPrev , ref m_ObjNext );
		// Reset before SortTypeChange, which picks the page to show from the saved index when
		// returning and otherwise shows page 0.
		m_ListCurrent	= 0;
		SortTypeChange(nSortType);
		
		// UIGridを位置調整。
		UIGrid cUIGrid								= m_DraggableGlidObj.GetComponent<UIGrid>();
		if (cUIGrid)
		{
			cUIGrid.repositionNow					= true;
		}
		
		// UIScrollを位置調整。
		UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);
		UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj, m_DraggableGlidObj, LIST_SIZE_Y );
		
		//戻って来た場合はスクロールバーを保存された状態に戻す。
		if (MainMenuParam.m_AchievementReturnFlg == true && m_AchievementTotal > 0 && MainMenuParam.m_AchievementScrollPosXSave > 0.0f)
		{
			m_ScrollBar.scrollValue = MainMenuParam.m_AchievementScrollPosXSave;
		}
		
		// フラグクリア。
		MainMenuParam.m_AchievementListGet				= false;
		MainMenuParam.m_AchievementReturnFlg			= false;
		MainMenuParam.m_AchievementScrollPosXSave		= 0.0f;
		MainMenuParam.m_AchievementListCurrentSave		= 0;
	}
	
	// 引数から取得したアチーブメントをリストに作成。.
	private void SetAchievementList(
		MasterDataAchievementConverted[]		acAchievementMaster		,	// アチーブメントマスター
		int										nTimeNow				,	// 現在時刻
		ref TemplateList<AchievementParam>		cAchievementList			// 保存先アチーブメントリスト
	)
	{
		// Turns master entries into display rows and appends them to cAchievementList. The list is
		// not cleared here, so callers empty it first.
		bool	bUse			= false;
		bool	bStateClear		= false;
		bool	bStateAcquired	= false;
		
		// データが登録されていないなら自動で抜けます。.
		if (acAchievementMaster == null)
		{
			// A null array adds nothing.
			return;
		}
		
		for (uint idx = 0; idx < acAchievementMaster.Length; ++idx)
		{
			// 保存リストに格納するかどうかのチェック。
			
			// 表示可能状態かどうかをチェック。.
			if (acAchievementMaster[idx] == null || acAchievementMaster[idx].fix_id == 0)
			{
				continue;
			}
			
			bUse			= false;
			bStateClear		= false;
			bStateAcquired	= false;
			
			// State mapping: NONE is hidden; 0 is shown but not cleared, unless its show rule
			// hides it; 1 and 2 are cleared; 3 is cleared and acquired. Values not listed keep
			// bUse false and are skipped.
			switch ((ServerDataDefine.ACHIEVEMENT_STATE)(acAchievementMaster[idx].server_state))
			{
			case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_NONE				: // 何かしら取得出来ていない状態
				bUse			= false;
				bStateClear		= false;
				bStateAcquired	= false;
				break;
				
			case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T0_E0_S0		: // [ 0 ]未挑戦、クリア後に見せる = 0
				
				// 表示タイプが「ShowParam1をキーとして、時間経過で表示するクエスト。」
				bool bShow = true;
				// Only DEFAULT_SHOW entries depend on another achievement, named by show_param1;
				// any other show type is always shown in state 0.
				if (acAchievementMaster[idx].show_type == (uint)ACHIEVEMENT_SHOW_TYPE.DEFAULT_SHOW)
				{
					bShow = ChkShowAchievementList(acAchievementMaster[idx].show_param1);
				}
				
				if(bShow == true)
				{
					bUse			= true;
				}
				else
				{
					bUse			= false;
				}
				bStateClear		= false;
				bStateAcquired	= false;
				break;
				
			case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E0_S0		: // [ 1 ]クリア、未見
				bUse			= true;
				bStateClear		= true;
				bStateAcquired	= false;
				break;
				
			case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S0		: // [ 2 ]"解放"、未見
				bUse			= true;
				bStateClear		= true;
				bStateAcquired	= false;
				break;
			case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S1		: // [ 3 ]"解放"、見覚え有
				bUse			= true;
				bStateClear		= true;
				bStateAcquired	= true;
				break;
			}
			
			// 挑戦可能状態以上？
			if (bUse == false)
			{
				// 未解放 or 見覚えなし
				continue;
			}
			
			// Only the master data reference is stored; the row's game object is created later by
			// SetupCurrentList.
			AchievementParam achievement		= new AchievementParam();
			achievement.m_MasterData			= acAchievementMaster[idx];
			achievement.m_bStateClear			= bStateClear;
			achievement.m_bStateAcquired		= bStateAcquired;

			cAchievementList.Add(achievement);
		}
	}

	// 表示切り替えリストをチェックする
	private bool ChkShowAchievementList( uint unShowParamId )
	{
		// A show_param1 of zero means no linked achievement, so the entry is shown.
		bool bShow = true;
		if (unShowParamId <= 0)
		{
			return( bShow );
		}
		
		// Scans the whole shared master array for the linked fix_id; if no entry matches, the
		// entry stays visible.
		MasterDataAchievementConverted[] cAchievementMaster = Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted;
		if (cAchievementMaster != null)
		{
			for (int idx = 0; idx < cAchievementMaster.Length; ++idx)
			{
				if (Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted[idx].fix_id == unShowParamId)
				{
					// A linked entry in state NONE or 0 hides this entry; states 1 to 3 leave it
					// visible. If several entries match, one hiding match is enough.
					switch ((ServerDataDefine.ACHIEVEMENT_STATE)(Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted[idx].server_state))
					{
					case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_NONE				: // 何かしら取得出来ていない状態
						bShow = false;
						break;
						
					case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T0_E0_S0		: // [ 0 ]未挑戦、クリア後に見せる = 0
						bShow = false;
						break;
						
					case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E0_S0		: // [ 1 ]クリア、未見
						break;
						
					case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S0		: // [ 2 ]"解放"、未見
						break;
						
					case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S1		: // [ 3 ]"解放"、見覚え有
						break;
					}
				}
			}
		}
		
		return( bShow );
	}
	
	// 引数から取得したアチーブメントをソートしてリストに作成。.
	private TemplateList<AchievementParam> SortAchievementList( TemplateList<AchievementParam> cAchievementList )
	{
		// Groups rows in m_SortTypeList order and keeps input order inside each group. Example:
		// order {CHALLENGING, CLEAR, ACQUIRED} and row states [3, 0, 1, 0] give states [0, 0, 1,
		// 3]. Rows whose state is in no group are left out.
		TemplateList<AchievementParam> result = new TemplateList<AchievementParam>();
		
		// ソート順によってリストを並び替え。
		bool bSort = false;
		for( int nCount = 0; nCount < m_SortTypeList.Length; ++nCount )	//ソート順で処理順を分けています_
		{
			for( int nSortCount = 0; nSortCount < cAchievementList.m_BufferSize; ++nSortCount )
			{
				bSort = false;
				
				//ソート中のクエストにデータがなかったら処理を抜ける_
				if (cAchievementList[nSortCount] == null || cAchievementList[nSortCount].m_MasterData == null || cAchievementList[nSortCount].m_MasterData.fix_id == 0)
				{
					continue;
				}
				
				switch (m_SortTypeList[nCount])
				{
				case ACHIEVEMENT_SORT_TYPE.CLEAR			:
					if (cAchievementList[nSortCount].m_MasterData.server_state == (int)ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E0_S0 ||
						cAchievementList[nSortCount].m_MasterData.server_state == (int)ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S0 )
					{	// [ 1:クリア、未見、2:"解放"、未見 ]達成済み
						bSort = true;
					}
					break;
					
				case ACHIEVEMENT_SORT_TYPE.CHALLENGING		:
					if (cAchievementList[nSortCount].m_MasterData.server_state == (int)ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T0_E0_S0 )
					{	// [ 0:未挑戦、クリア後に見せる = 0 ]未達成
						bSort = true;
					}
					break;
					
				case ACHIEVEMENT_SORT_TYPE.ACQUIRED			:
					if (cAchievementList[nSortCount].m_MasterData.server_state == (int)ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S1 )
					{	// [ 3:"解放"、見覚え有 ]解放済み
						bSort = true;
					}
					break;
				}
				
				//チェックを通過してたら格納先に入れます。.
				if (bSort == true)
				{
					result.Add(cAchievementList[nSortCount]);
				}
			} //クエストList取得Loop_
		} //sort順Loop_
		
		return (result);
	}
	
	// ソートタイプの作成。
	private void CreateSortTyte( ACHIEVEMENT_SORT_TYPE cSortType )
	{
		// Puts the chosen group first and the other two after it; any unknown value falls back to
		// ACQUIRED, CLEAR, CHALLENGING.
		switch ( cSortType )
		{
		case ACHIEVEMENT_SORT_TYPE.CLEAR			:
			m_SortTypeList =
				new ACHIEVEMENT_SORT_TYPE[]	
				{
					ACHIEVEMENT_SORT_TYPE.CLEAR				, 
					ACHIEVEMENT_SORT_TYPE.CHALLENGING		, 
					ACHIEVEMENT_SORT_TYPE.ACQUIRED			, 
				};
			break;
			
		case ACHIEVEMENT_SORT_TYPE.CHALLENGING		:
			m_SortTypeList =
				new ACHIEVEMENT_SORT_TYPE[]	
				{
					ACHIEVEMENT_SORT_TYPE.CHALLENGING		, 
					ACHIEVEMENT_SORT_TYPE.CLEAR				, 
					ACHIEVEMENT_SORT_TYPE.ACQUIRED			, 
				};
			break;
			
		case ACHIEVEMENT_SORT_TYPE.ACQUIRED			:
			m_SortTypeList =
				new ACHIEVEMENT_SORT_TYPE[]	
				{
					ACHIEVEMENT_SORT_TYPE.ACQUIRED			, 
					ACHIEVEMENT_SORT_TYPE.CLEAR				, 
					ACHIEVEMENT_SORT_TYPE.CHALLENGING		, 
				};
			break;
			
		default											:
			m_SortTypeList =
				new ACHIEVEMENT_SORT_TYPE[]	
				{
					ACHIEVEMENT_SORT_TYPE.ACQUIRED		,
					ACHIEVEMENT_SORT_TYPE.CLEAR			,
					ACHIEVEMENT_SORT_TYPE.CHALLENGING	,
				};
			break;
		}
	}

	// ソートタイプの変更。
	private int SortTypeChange(int nSortType)
	{
		// Maps the saved sort number to a group order, clears a pending sort request, shows the
		// chosen page and saves the sort number.
		string strBtnMsgString = "SORT_TYPE_MISSION_CLEAR";
		
		// Every case sets bFlg, so the loop always ends after one pass.
		while (true)
		{
			bool bFlg = false;
			switch (nSortType)
			{
			case 0: // クリア順
				CreateSortTyte(ACHIEVEMENT_SORT_TYPE.CLEAR);
				strBtnMsgString = "SORT_TYPE_MISSION_CLEAR";
				bFlg			= true;
				break;
				
			case 1: // 挑戦可能順
				CreateSortTyte(ACHIEVEMENT_SORT_TYPE.CHALLENGING);
				strBtnMsgString = "SORT_TYPE_MISSION_CHALLENGING";
				bFlg			= true;
				break;
				
			case 2: // 獲得済み順
				CreateSortTyte(ACHIEVEMENT_SORT_TYPE.ACQUIRED);
				strBtnMsgString = "SORT_TYPE_MISSION_ACQUIRED";
				bFlg			= true;
				break;
				
			// An out-of-range sort number becomes 0 (clear order), and 0 is what gets saved below.
			default:
				nSortType = 0;
				CreateSortTyte(ACHIEVEMENT_SORT_TYPE.CLEAR);
				bFlg			= true;
				break;
			}
			
			if (bFlg == true)
			{
				// Clears a pending sort request here, so it is handled only once.
				MainMenuParam.m_ReqestSort = false;
				break;
			}
		}
		
		// ソートボタンのテキストを変更。.
		GameObject msgObj = UnityUtil.GetChildNode(m_LinkerObject[LINKER_BUTTON_SORT], "ListSortLabel");
		UnityUtil.SetUILabelValue( msgObj, GameTextUtil.GetText("SORT_TITLE") );
		// 取得したリストによって、選択中の番号を変更。
		if (MainMenuParam.m_AchievementReturnFlg == true && m_AchievementTotal > 0)
		{
			if (MainMenuParam.m_AchievementListCurrentSave >= 0 && MainMenuParam.m_AchievementListCurrentSave < m_ListNum)
			{
				SetupCurrentList(MainMenuParam.m_AchievementListCurrentSave);
			}
			else if (MainMenuParam.m_AchievementListCurrentSave >= m_ListNum)
			{
				SetupCurrentList(m_ListNum - 1);
			}
		}
		else
		{
			// Otherwise the current page is shown; SetupCurrentList wraps it into range.
			SetupCurrentList(m_ListCurrent);
		}
		
		// Persists the sort that was actually used, so an invalid input is stored as 0.
		Singleton<LocalSaveManager>.Instance.SaveFuncSortTypeAchievement(nSortType);
		
		return (nSortType);
	}
	
	// リストのページ送り。
	private void ChangeAchievementList()
	{
		// Handles taps on the page arrows; other releases leave nAdd at 0 and do nothing.
		if( Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) 
		{
			int nAdd = 0;
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LIST_PAGE_BACK] ) 
			{
				nAdd = -1;
			}
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LIST_PAGE_NEXT] )
			{
				nAdd = 1;
			}
			
			if( nAdd != 0 ) 
			{	//ページ送りならページをイジる
				// With zero or one page there is nowhere to move, so only the NG sound plays.
				if (m_ListNum <= 1)
				{	
					// グレーダミーの前は一瞬鳴らすだけ
					SoundUtil.PlaySE( SEID.SE_MENU_NG);
					return;
				}
				
				// Paging wraps around: with 3 pages, "next" on page 2 goes to 0 and "back" on page
				// 0 goes to 2.
				int nListCount = m_ListCurrent + nAdd;
				if (nListCount >= m_ListNum )
				{
					nListCount = 0;
				}
				else if (nListCount < 0)
				{
					nListCount = m_ListNum - 1;
				}
				
				int nSortNo = Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeAchievement();
				
				// Manual paging ends any pending return-to-saved-page behavior.
				MainMenuParam.m_AchievementReturnFlg = false;
				
				// Read before the validity check; ChkAchievementSaveList may release the cache,
				// and in that case only the fetch path below is taken.
				TemplateList<MasterDataAchievementConverted> cAchievementList = GetAchievementSaveList(nSortNo, nListCount);
				
				// データ保存済み？
				if (ChkAchievementSaveList( nSortNo , nListCount ) == false)
				{	// マスターデータ取得.
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					// GetAchievementMaster sets m_ListCurrent to the target page when it sends;
					// the rows are replaced when the response arrives.
					GetAchievementMaster( nSortNo, nListCount );
				}
				else
				{	// 保存ありの為、使用.
					// Destroys the current rows before the cached page is turned into new rows.
					ReleaseAchievementList();
					
					// ["解放済み・達成済み・進行中ソート済み"アチーブメントリスト]アチーブメントリストに、現在切り替え先のクエストリストを格納。
					SetAchievementList(cAchievementList.ToArray(), m_TimeNow, ref m_AchievementList);
					
					// リストを表示。.
					SetupCurrentList(nListCount);
					
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
			}
		}
	}
	
	// 選択中リストのセットアップ
	private void SetupCurrentList( int nListNum )
	{
		// Wraps an out-of-range index: past the end goes to 0, below 0 goes to the last page.
		if ( nListNum >= m_ListNum )
		{
			nListNum = 0;
		}
		else if (nListNum < 0)
		{
			nListNum = m_ListNum - 1;
		}
		
		// リストを表示。.
		m_ListCurrent = nListNum;
		// PAGE_NUM_RATE is formatted with the one-based page and the page count.
		UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_LIST_GROUP_RATE] , string.Format( GameTextUtil.GetText("PAGE_NUM_RATE") , ( m_ListCurrent + 1 ) , m_ListNum ) );

		// Detaches every spawned row first, so only the rows reattached below stay under the grid.
		for(int nTr = 0; nTr < m_AchievementList.m_BufferSize; ++nTr )
		{
			// ダミーが入ってるので、ダミーの分ゲームオブジェクトを切り離す。
			if (m_AchievementList[nTr].m_GameObjectRoot == null)
			{
				continue;
			}
			m_AchievementList[nTr].m_GameObjectRoot.transform.parent = null;//親から切り離す_
		}
		
		// リストのオブジェクトをグリッドにぶら下げる。.
		for (int nCount = 0; nCount < m_AchievementList.m_BufferSize; ++nCount)
		{
			// Rows without master data get no object.
			if (m_AchievementList[nCount].m_MasterData == null)
			{
				continue;
			}
			
			// A row is instantiated the first time it is shown; later calls reuse its object.
			if (m_AchievementList[nCount].m_GameObjectRoot == null)
			{
				// 体の生成。.
				CreateListObjElem(nCount);
			}
			else
			{
				// 逆に前表示してたのを再表示する場合は、一旦切り離して親再設定が必要。_
				// 親付け変更。.
				m_AchievementList[nCount].m_GameObjectRoot.transform.parent = m_DraggableGlidObj.transform;//親付けし直し_
				
				// 見た目サイズ直し。.
				m_AchievementList[nCount].m_GameObjectRoot.transform.localScale         = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
				
				// 描画位置直し。.
				m_AchievementList[nCount].m_GameObjectRoot.transform.localPosition		= new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
			}
			
			// 表示切り替え可。.
			UnityUtil.SetObjectEnabled(m_AchievementList[nCount].m_GameObjectRoot, true);
		}

		// UIGridを位置調整。
		UIGrid cUIGrid								= m_DraggableGlidObj.GetComponent<UIGrid>();
		if (cUIGrid)
		{
			cUIGrid.repositionNow					= true;
		}
		
		// UIScrollを位置調整。
		UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);
		UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj, m_DraggableGlidObj, LIST_SIZE_Y );
	}
	
	// アチーブメントリストの表示オブジェクト作成
	private void CreateListObjElem( int nNum )
	{
		// 体の生成。.
		m_AchievementList[nNum].m_GameObjectRoot = UnityEngine.Object.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjAchivementList) as GameObject;
		
		// 親付け変更。.
		m_AchievementList[nNum].m_GameObjectRoot.transform.parent	= m_DraggableGlidObj.transform;
		m_AchievementList[nNum].m_GameObjectRoot.transform.localScale		= UnityEngine.Vector3.one;
		
		// 描画位置直し。.
		m_AchievementList[nNum].m_GameObjectRoot.transform.localPosition	= UnityEngine.Vector3.zero;
		
		// 各子ゲームオブジェクトを取得。.
		GameObject luiAchievementState      = UnityUtil.GetChildNode(m_AchievementList[nNum].m_GameObjectRoot, "AchievementState");			//<<アチーブメントの状態		: 「NEW/CLAER」>>
		GameObject luiAchievementTitle      = UnityUtil.GetChildNode(m_AchievementList[nNum].m_GameObjectRoot, "ElementLabel0");			//<<アチーブメントのタイトル>>
		GameObject luiAchievementBounus     = UnityUtil.GetChildNode(m_AchievementList[nNum].m_GameObjectRoot, "ElementLabel1");			//<<アチーブメントの報酬>>
		GameObject uiAchievementIcon        = UnityUtil.GetChildNode(m_AchievementList[nNum].m_GameObjectRoot, "PresentIcon");				//<<アチーブメントアイコン>>

		// ドラッグ式パネルの動的表示非表示切り替えの実装適用.
		MainMenuSeqAchievementList.SetupVisibleSwitch(m_AchievementList[nNum], m_DraggablePanelObj);
		
		// 見出しの調整：1行構成でテキスト表示。.
		string drawMessage	= m_AchievementList[nNum].m_MasterData.draw_msg;
		// Line breaks are stripped so the title fits on one line before it is cut to
		// STRING_UNIT_MAX.
		drawMessage			= drawMessage.Replace("\r", string.Empty).Replace("\n", string.Empty);	// 改行コードは除去。.
		UnityUtil.SetUILabelValueCut(luiAchievementTitle, drawMessage, STRING_UNIT_MAX);
		
		// The reward text and icon come from the first present ID only.
		if ( m_AchievementList[nNum].m_MasterData.present_ids != null )
		{
			string strGetAchievementMsg = string.Empty;
			MasterDataPresent cAchievementPresent = MasterDataUtil.GetPresentParamFromID( m_AchievementList[nNum].m_MasterData.present_ids[0] );
			switch ( cAchievementPresent.present_type )
			{
			case CASINO_PRESENT_TYPE.COIN				:
				strGetAchievementMsg = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_COIN" ) , cAchievementPresent.present_param1 );
			break;
			case CASINO_PRESENT_TYPE.FP				:
				strGetAchievementMsg = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_FP" ) , cAchievementPresent.present_param1 );
			break;
			case CASINO_PRESENT_TYPE.TIP				:
				strGetAchievementMsg = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_TIP" ) , cAchievementPresent.present_param1 );
			break;
			case CASINO_PRESENT_TYPE.ADD_TIP:
				strGetAchievementMsg = string.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_TIP"), cAchievementPresent.present_param1);
				break;
			case CASINO_PRESENT_TYPE.RANDOM				:
				strGetAchievementMsg = string.Empty;
			break;
			case CASINO_PRESENT_TYPE.UNIT						:

				//ボーナスにキャラが複数ある場合は他のプルダウンの報酬表示に合わせて「キャラ ％数％体」と表示する対応を行いました_
				if( m_AchievementList[nNum].m_MasterData.present_ids.Length > 0 ) 
				{	
					// For a character reward, the text names the character of the first present
					// and uses the number of present IDs as the count.
					strGetAchievementMsg = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_UNIT_CNT" ) , MasterDataUtil.GetCharaNameFromID( (uint)cAchievementPresent.present_param1 ) ,m_AchievementList[nNum].m_MasterData.present_ids.Length );
				}
				else 
				{
					strGetAchievementMsg = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_UNIT" ) , MasterDataUtil.GetCharaNameFromID( (uint)cAchievementPresent.present_param1 ) );
				}

			break;
			case CASINO_PRESENT_TYPE.TICKET			:
			    strGetAchievementMsg = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_TICKET" ) , cAchievementPresent.present_param1 );
			break;
			case CASINO_PRESENT_TYPE.PARTY_PRESET				:
				strGetAchievementMsg = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_PARTY_PRESET" ) , cAchievementPresent.present_param1 );
			break;
			}
			// 表者反映。.
			UnityUtil.SetUILabelValue( luiAchievementBounus, strGetAchievementMsg );
			
			// アイコン部分.
			bool                         bChara				= false;
			// Fallback sprite for present types the switch below does not list.
			string                       strImageName		= "zenvitia_icon";
			UIAtlas                      cAtlas				= Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlas;
			switch ( cAchievementPresent.present_type )
			{
			// <マスターデータから取得したプレゼントタイプに応じて画像を変更する>.
			case CASINO_PRESENT_TYPE.COIN				: strImageName = "coin_icon";			break;
			case CASINO_PRESENT_TYPE.FP				: strImageName = "friend_point_icon";	break;
			case CASINO_PRESENT_TYPE.TIP				: strImageName = "tip_icon";			break;
			case CASINO_PRESENT_TYPE.ADD_TIP					: strImageName = "tip_icon";			break;
			case CASINO_PRESENT_TYPE.RANDOM				: strImageName = "divine1";				break;
			case CASINO_PRESENT_TYPE.TICKET			: strImageName = "casino_ticket";		break;
			case CASINO_PRESENT_TYPE.PARTY_PRESET				: strImageName = "divine1";				break;
			// A character reward uses the character icon instead of an atlas sprite, so the atlas
			// call below is skipped.
			case CASINO_PRESENT_TYPE.UNIT						:
				// <キャラの場合はリソースアイコンに表示>.
				MasterDataParamChara cAchievementChara = MasterDataUtil.GetCharaParamFromID( (uint)cAchievementPresent.present_param1 );
				ResidentResourceUtil.SetupCharaIcon( ref uiAchievementIcon, cAchievementChara , true );
				bChara = true;
				break;
			}
			
			if( bChara == false ) 
			{
				// <全アトラスアイコンに表示>.
				UnityUtil.SetUIAtlasSprite( uiAchievementIcon , cAtlas , strImageName );
			}
		}
		
		// Rows whose reward is already acquired are drawn gray; all others white.
		if (m_AchievementList[nNum].m_bStateAcquired == false )
		{
			UnityUtil.SetUILabelColor(luiAchievementTitle, ColorUtil.COLOR_WHITE);
			UnityUtil.SetUILabelColor(luiAchievementBounus, ColorUtil.COLOR_WHITE);
			UnityUtil.SetUISpriteColor(uiAchievementIcon, ColorUtil.COLOR_WHITE);
		}
		else
		{
			UnityUtil.SetUILabelColor(luiAchievementTitle, ColorUtil.COLOR_GRAY);
			UnityUtil.SetUILabelColor(luiAchievementBounus, ColorUtil.COLOR_GRAY);
			UnityUtil.SetUISpriteColor(uiAchievementIcon, ColorUtil.COLOR_GRAY);
		}
		
		// The state label shows NEW in yellow for rows not yet cleared, and CLEAR in purple for
		// cleared rows, acquired or not.
		if( m_AchievementList[nNum].m_bStateClear == false )
		{
			UnityUtil.SetUILabelValue(luiAchievementState, GameTextUtil.GetText("WORD_NEW"));
			UnityUtil.SetUILabelColor(luiAchievementState, ColorUtil.COLOR_YELLOW);
			
		}
		else if (m_AchievementList[nNum].m_bStateAcquired == false )
		{
			UnityUtil.SetUILabelValue(luiAchievementState, GameTextUtil.GetText("WORD_CLEAR"));
			UnityUtil.SetUILabelColor(luiAchievementState, ColorUtil.COLOR_PURPLE);
		}
		else
		{
			//改行中にスペース一文字を入れないと、要素が入れ替わった時にNEWとCLEARが同じように表示される_
			UnityUtil.SetUILabelValue(luiAchievementState, " ");
			UnityUtil.SetUILabelValue(luiAchievementState, GameTextUtil.GetText("WORD_CLEAR"));
			UnityUtil.SetUILabelColor(luiAchievementState, ColorUtil.COLOR_PURPLE);
		}
	}
	
	// 初回配布切り替え、イベント配布切り替えボタンの表示。.
	private void SetSwitchBtn(uint unSelect)
	{
		// Value 1 highlights the base tab (frame on, purple text) and dims the event tab; any
		// other value does the opposite.
		if (unSelect == 1)
		{   // 初回配布切り替え
			// 切り替え用タブ1.
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_SWITCH_BASE_SELECT], true);
			UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_SWITCH_BASE_MSG],   ColorUtil.COLOR_PURPLE);
			
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_SWITCH_EVENT_SELECT], false);
			UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_SWITCH_EVENT_MSG],   ColorUtil.COLOR_YELLOW);
			
		}
		else
		{
			// 切り替え用タブ2.
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_SWITCH_BASE_SELECT], false);
			UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_SWITCH_BASE_MSG],   ColorUtil.COLOR_YELLOW);
			
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_SWITCH_EVENT_SELECT], true);
			UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_SWITCH_EVENT_MSG],   ColorUtil.COLOR_PURPLE);
		}
	}

	// アチーブメント一覧削除
	private void ReleaseAchievementList()
	{
		// Detaches and destroys each row's object and drops its master reference, then empties the
		// list.
		for (int nCount = 0; nCount < m_AchievementList.m_BufferSize; ++nCount)
		{
			AchievementParam achievement = m_AchievementList[nCount];
			// 存在したらnullと一応処理する
			if( achievement.m_GameObjectRoot != null ) 
			{	//ダミーのページがぶっとび情報として見られてきて、nullで上げてしまう対策_
				achievement.m_GameObjectRoot.transform.parent = null;	//親を切る処理を入れていなかったので、追加。切り替え側も対策_
			}
			Destroy(achievement.m_GameObjectRoot);
			achievement.m_GameObjectRoot = null;
			achievement.m_MasterData = null;
		}
		m_AchievementList.Release();
	}
	
	// アチーブメントリスト解放
	private void ReleaseAchievementSaveList()
	{
		// [初回配布アチーブメント]
		if (MainMenuParam.m_AchievementMasterPageListBase != null)
		{
			// Three sort slots, matching the [3][] arrays made by NewAchievementSaveList; each
			// cached page list is released and the arrays are set to null.
			for (int nCount = 0; nCount < 3; ++nCount)
			{
				if (MainMenuParam.m_AchievementMasterPageListBase[nCount] == null)
				{
					continue;
				}
				
				for (int nTr = 0; nTr < MainMenuParam.m_AchievementMasterPageListBase[nCount].Length; ++nTr)
				{
					if (MainMenuParam.m_AchievementMasterPageListBase[nCount][nTr] == null)
					{
						continue;
					}
					
					MainMenuParam.m_AchievementMasterPageListBase[nCount][nTr].Release();
				}
				
				MainMenuParam.m_AchievementMasterPageListBase[nCount] = null;
			}
			
			// With the top array null, ChkAchievementSaveList reports every page as missing, so
			// the next access fetches again.
			MainMenuParam.m_AchievementMasterPageListBase = null;
		}
		
		// [イベント配布アチーブメント]
		if (MainMenuParam.m_AchievementMasterPageListEvent != null)
		{
			for (int nCount = 0; nCount < 3; ++nCount)
			{
				if (MainMenuParam.m_AchievementMasterPageListEvent[nCount] == null)
				{
					continue;
				}
				
				for (int nTr = 0; nTr < MainMenuParam.m_AchievementMasterPageListEvent[nCount].Length; ++nTr)
				{
					if (MainMenuParam.m_AchievementMasterPageListEvent[nCount][nTr] == null)
					{
						continue;
					}
					
					MainMenuParam.m_AchievementMasterPageListEvent[nCount][nTr].Release();
				}
				
				MainMenuParam.m_AchievementMasterPageListEvent[nCount] = null;
			}
			
			MainMenuParam.m_AchievementMasterPageListEvent = null;
		}
	}
	
	// アチーブメントリスト新規作成
	private void NewAchievementSaveList()
	{
		// Page count comes from the current total; arrays that already exist are kept, so cached
		// pages survive.
		int nPageSize = MainMenuUtil.GetAchievementListPageMaxNo(m_AchievementTotal, LIST_MAX);
		if (MainMenuParam.m_AchievementList_Category == 1)
		{
			// ["クリア順・挑戦可能順・獲得済み順"アチーブメントリスト]
			if (MainMenuParam.m_AchievementMasterPageListBase == null)
			{
				// The first index is the sort number (0 to 2), the second is the page index.
				MainMenuParam.m_AchievementMasterPageListBase = new TemplateList<MasterDataAchievementConverted>[3][];
			}
			
			// 初回配布アチーブメント
			//   ※シングルトンデータ上では、これ以外にもデータが存在。.
			
			//クリア順・挑戦可能順・獲得済み順	で処理を分けています_
			for( int nCount = 0 ; nCount < 3 ; ++nCount )
			{
				if (MainMenuParam.m_AchievementMasterPageListBase[nCount] == null)
				{
					MainMenuParam.m_AchievementMasterPageListBase[nCount] = new
						TemplateList<MasterDataAchievementConverted>[nPageSize];
				}
			}
		}
		else
		{
			// ["クリア順・挑戦可能順・獲得済み順"アチーブメントリスト]
			if (MainMenuParam.m_AchievementMasterPageListEvent == null)
			{
				MainMenuParam.m_AchievementMasterPageListEvent = new TemplateList<MasterDataAchievementConverted>[3][];
			}
			
			// イベント配布アチーブメント
			//   ※シングルトンデータ上では、これ以外にもデータが存在。.
			for (int nCount = 0; nCount < 3; ++nCount)
			{
				if (MainMenuParam.m_AchievementMasterPageListEvent[nCount] == null)
				{
					MainMenuParam.m_AchievementMasterPageListEvent[nCount] = new TemplateList<MasterDataAchievementConverted>[nPageSize];
				}
			}
		}
	}
	
	// 保持しているアチーブメント情報を「クリア順・挑戦可能順・獲得済み順」に分けて保存。.
	private void SetAchievementSaveList( int nSort, int nPageNo, TemplateList<AchievementParam> cAchievementList )
	{
		// Writes a fresh list of master references for one sort and page of the current tab. A
		// missing top array, a sort out of range or a page out of range stores nothing.
		if (MainMenuParam.m_AchievementList_Category == 1)
		{
			// 初回配布アチーブメント
			//   ※シングルトンデータ上では、これ以外にもデータが存在。.
			if (MainMenuParam.m_AchievementMasterPageListBase != null)
			{
				if (MainMenuParam.m_AchievementMasterPageListBase.Length <= nSort)
				{
					return;
				}
				
				if (MainMenuParam.m_AchievementMasterPageListBase[nSort] == null || MainMenuParam.m_AchievementMasterPageListBase[nSort].Length <= nPageNo)
				{
					return;
				}
				
				MainMenuParam.m_AchievementMasterPageListBase[nSort][nPageNo] = new TemplateList<MasterDataAchievementConverted>();
				if (cAchievementList != null)
				{
					for (int nTr = 0; nTr < cAchievementList.m_BufferSize; ++nTr)
					{
						if (cAchievementList[nTr] == null)
						{
							continue;
						}
						MainMenuParam.m_AchievementMasterPageListBase[nSort][nPageNo].Add(cAchievementList[nTr].m_MasterData);
					}
				}
			}
		}
		else
		{
			// イベント配布アチーブメント
			//   ※シングルトンデータ上では、これ以外にもデータが存在。.
			if (MainMenuParam.m_AchievementMasterPageListEvent != null)
			{
				if (MainMenuParam.m_AchievementMasterPageListEvent.Length <= nSort)
				{
					return;
				}
				
				if (MainMenuParam.m_AchievementMasterPageListEvent[nSort] == null || MainMenuParam.m_AchievementMasterPageListEvent[nSort].Length <= nPageNo)
				{
					return;
				}
				
				MainMenuParam.m_AchievementMasterPageListEvent[nSort][nPageNo] = new TemplateList<MasterDataAchievementConverted>();
				if (cAchievementList != null)
				{
					for (int nTr = 0; nTr < cAchievementList.m_BufferSize; ++nTr)
					{
						if (cAchievementList[nTr] == null)
						{
							continue;
						}
						MainMenuParam.m_AchievementMasterPageListEvent[nSort][nPageNo].Add(cAchievementList[nTr].m_MasterData);
					}
				}
			}
		}
	}
	
	// 保存しているアチーブメント情報を「クリア順・挑戦可能順・獲得済み順」から探して取得。.
	private TemplateList<MasterDataAchievementConverted> GetAchievementSaveList( int nSort, int nPageNo)
	{
		// Returns null for a sort or page out of range, an empty list when the tab has no cache
		// yet, and otherwise the stored entry, which may itself be null.
		TemplateList<MasterDataAchievementConverted> cAchievementList = new TemplateList<MasterDataAchievementConverted>();
		if (MainMenuParam.m_AchievementList_Category == 1)
		{
			// 初回配布アチーブメント
			//   ※シングルトンデータ上では、これ以外にもデータが存在。.
			if (MainMenuParam.m_AchievementMasterPageListBase != null)
			{
				if (MainMenuParam.m_AchievementMasterPageListBase.Length <= nSort)
				{
					return (null);
				}
				
				if (MainMenuParam.m_AchievementMasterPageListBase[nSort] == null || MainMenuParam.m_AchievementMasterPageListBase[nSort].Length <= nPageNo)
				{
					return (null);
				}

				cAchievementList = MainMenuParam.m_AchievementMasterPageListBase[nSort][nPageNo];
			}
		}
		else
		{
			// イベント配布クエスト
			//   ※シングルトンデータ上では、これ以外にもデータが存在。.
			if (MainMenuParam.m_AchievementMasterPageListEvent != null)
			{
				if (MainMenuParam.m_AchievementMasterPageListEvent.Length <= nSort)
				{
					return (null);
				}
				
				if (MainMenuParam.m_AchievementMasterPageListEvent[nSort] == null || MainMenuParam.m_AchievementMasterPageListEvent[nSort].Length <= nPageNo)
				{
					return (null);
				}

				cAchievementList = MainMenuParam.m_AchievementMasterPageListEvent[nSort][nPageNo];
			}
		}
		return (cAchievementList);
	}
	
	// アチーブメントリストを保存したかどうかチェック。.
	private bool ChkAchievementSaveList( int nSortNo, int nPageNo )
	{
		// True only when the page entry exists and MasterDataUtil still reports it active. An
		// inactive page clears the cache of both tabs.
		if (MainMenuParam.m_AchievementList_Category == 1 )
		{	// 初回配布アチーブメントリスト
			if (MainMenuParam.m_AchievementMasterPageListBase == null 
				|| MainMenuParam.m_AchievementMasterPageListBase[nSortNo] == null
					|| MainMenuParam.m_AchievementMasterPageListBase[nSortNo][nPageNo] == null)
			{
				return(false);
			}
			
			// まだ有効であるかどうかをチェック.
			if (MasterDataUtil.CheckActiveAchievementMaster(MainMenuParam.m_AchievementMasterPageListBase[nSortNo][nPageNo]) == false)
			{
				// 無効になってたーら保存してたアチーブメントリストは破棄。.
				ReleaseAchievementSaveList();
				return(false);
			}
		}
		else
		{	// イベント配布アチーブメントリスト
			if (MainMenuParam.m_AchievementMasterPageListEvent == null || MainMenuParam.m_AchievementMasterPageListEvent[nSortNo] == null || MainMenuParam.m_AchievementMasterPageListEvent[nSortNo][nPageNo] == null)
			{
				return(false);
			}
			
			// まだ有効であるかどうかをチェック.
			if (MasterDataUtil.CheckActiveAchievementMaster(MainMenuParam.m_AchievementMasterPageListEvent[nSortNo][nPageNo]) == false)
			{
				// 無効になってたーら保存してたアチーブメントリストは破棄。.
				ReleaseAchievementSaveList();
				return(false);
			}
		}

		return (true);
	}

	// 保存カウンタ初期化
	private void InitSaveListCnt()
	{
		// Zeroes the counters of both tabs; called together with ReleaseAchievementSaveList when
		// the data is thrown away.
		MainMenuParam.m_AchievementListClearBase	= 0;
		MainMenuParam.m_AchievementListAllBase		= 0;
		MainMenuParam.m_AchievementListClearEvent	= 0;
		MainMenuParam.m_AchievementListAllEvent		= 0;
	}
	
	// 保存カウンタ通信からセット		( nCleat : アチーブ達成数 、nAll :アチーブメント全数)
	private void SetAchievementSaveCnt( uint nClear , uint nAll )
	{
		// When the server reports a different total than the one stored and a cache exists, all
		// counters and cached pages are dropped so the pages are fetched again.
		if (MainMenuParam.m_AchievementList_Category == 1)
		{
			if( MainMenuParam.m_AchievementListAllBase != nAll && MainMenuParam.m_AchievementMasterPageListBase != null ) 
			{	//全クエスト数があってないので、保存しているキャッシュ全開放処理し再度取得するルートに行かせる_
				InitSaveListCnt();
				ReleaseAchievementSaveList();
			}
			
			MainMenuParam.m_AchievementListClearBase		= (int)nClear;
			MainMenuParam.m_AchievementListAllBase			= (int)nAll;
		}
		else
		{
			if( MainMenuParam.m_AchievementListAllEvent != nAll && MainMenuParam.m_AchievementMasterPageListEvent != null ) 
			{	//全クエスト数があってないので、保存しているキャッシュ全開放処理し再度取得するルートに行かせる_
				InitSaveListCnt();
				ReleaseAchievementSaveList();
			}
			
			MainMenuParam.m_AchievementListClearEvent		= (int)nClear;
			MainMenuParam.m_AchievementListAllEvent			= (int)nAll;
		}


		// 上記の値以上にすすんでいた場合は、下限値（ページ数 -1 に調整）_
		int nNextListNo = MainMenuUtil.GetAchievementListPageMaxNo( (int)nAll, LIST_MAX );
		if( MainMenuParam.m_AchievementReturnFlg == true && MainMenuParam.m_AchievementListCurrentSave > ( nNextListNo - 1 ) ) 
		{	//クリア数が少なくなる可能性があるので、0起算でやってます_
			MainMenuParam.m_AchievementListCurrentSave = nNextListNo -1;
		}
	}
	
	// 保存したカウンタから取得		( nCleat : アチーブ達成数 、nAll :アチーブメント全数)
	private void GetAchievementSaveCnt( ref int nClear , ref int nAll )
	{
		// Reads the counters of the current tab into the caller's variables.
		if (MainMenuParam.m_AchievementList_Category == 1)
		{
			nClear											= MainMenuParam.m_AchievementListClearBase;//ベースクエストは個別に取得して一括送信されるタイプなのでここで補完_
			nAll											= MainMenuParam.m_AchievementListAllBase;
		}
		else
		{
			nClear											= MainMenuParam.m_AchievementListClearEvent;
			nAll											= MainMenuParam.m_AchievementListAllEvent;
		}
	}
	
	// アチーブメント一覧を表示
	private void ShowAchievementList(MasterDataAchievementConverted[] acAchievementList)
	{
		// 切り替え設定。.
		SetSwitchBtn(MainMenuParam.m_AchievementList_Category);
		
		// 合計を取得。.
		GetAchievementSaveCnt( ref m_AchievementClear , ref m_AchievementTotal );
		
		// A pending sort request wins over the sort saved locally.
		int nSortType = 0;
		if (MainMenuParam.m_ReqestSort == true)
		{
			// 降順変更リクエスト。
			nSortType = MainMenuParam.m_DialogEnterSortType;
		}
		else
		{
			// 現在のソートタイプを取得。.
			nSortType = Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeAchievement();
		}

		// 新規作成して、保存。.
		NewAchievementSaveList();					// 保存用アチーブメントリスト作成。.
		ReleaseAchievementList();					// 表示中アチーブメントリスト解放。.
		
		// ["解放済み・達成済み・進行中ソート済み"アチーブメントリスト]アチーブメントリストに、現在切り替え先のクエストリストを格納。
		SetAchievementList( acAchievementList, m_TimeNow, ref m_AchievementList );
		// 保存。.
		SetAchievementSaveList(nSortType, m_ListCurrent, m_AchievementList);
		
		UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_LIST_CLEAR_NUM], "" + m_AchievementClear + " / " + m_AchievementTotal );
		if (m_AchievementTotal > 0)
		{
			UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_LIST_EMPTY], false );
		}
		else
		{
			UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_LIST_EMPTY], true );
		}

		// 表示・非表示切り替え
		m_ListNum										= MainMenuUtil.GetListPageMaxNo( m_AchievementTotal , LIST_MAX , ref m_ObjPrev , ref m_ObjNext );
		// Cleared before SortTypeChange so that it shows m_ListCurrent rather than a saved return
		// page.
		MainMenuParam.m_AchievementReturnFlg			= false;
		// ソートタイプを変更。.
		SortTypeChange(nSortType);
		
		// UIGridを位置調整。
		UIGrid cUIGrid									= m_DraggableGlidObj.GetComponent<UIGrid>();
		if (cUIGrid)
		{
			cUIGrid.repositionNow						= true;
		}
		
		// UIScrollを位置調整。
		UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);
		UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj, m_DraggableGlidObj, LIST_SIZE_Y );
	}
	
	// アチーブメントマスター取得
	private void GetAchievementMaster(int nSortType, int nPageNum )
	{
		// Ignored while another fetch is pending. The server is asked for a one-based page, so
		// index 2 is sent as 3.
		if (m_GetMasterUniqueID == 0)
		{
			m_ListCurrent = nPageNum;
			m_GetMasterUniqueID = ServerDataUtilSend.SendPacketAPI_GetMasterDataAchievement((uint)MainMenuParam.m_AchievementList_Category, (uint)(nPageNum + 1), nSortType);
		}
	}

	// ドラッグ式パネルの動的表示切り替え実装を適用する
	public static void SetupVisibleSwitch( AchievementParam cAchievement, GameObject cObjUIPanel )
	{
		// Any missing piece (row, row object, panel, UIPanel, ElementBG or its sprite) leaves
		// m_bHasVisibleSwitch false, so LateUpdate skips the row.
		if (cAchievement == null)
		{
			return;
		}

		if (cAchievement.m_GameObjectRoot == null)
		{
			return;
		}

		if (cObjUIPanel == null)
		{
			return;
		}

		// パネルのクリップ範囲取得用
		UIPanel cUIPanel = cObjUIPanel.GetComponent(typeof(UIPanel)) as UIPanel;
		if (cUIPanel == null)
		{
			return;
		}

		// 要素サイズ取得用の背景
		GameObject cObjBG = UnityUtil.GetChildNode(cAchievement.m_GameObjectRoot, "ElementBG");
		if (cObjBG == null)
		{
			return;
		}

		UISprite cSpriteBG = cObjBG.GetComponent(typeof(UISprite)) as UISprite;
		if (cSpriteBG == null)
		{
			return;
		}

		cAchievement.m_cVisibleSwitch		= new UIDPCVisibleSwitch();
		cAchievement.m_bHasVisibleSwitch	= true;

		// The element size comes from the background sprite's local scale, the clip size from the
		// panel clipRange width and height (z, w).
		Vector2 vElementSize	= new Vector2(cSpriteBG.transform.localScale.x, cSpriteBG.transform.localScale.y);
		Vector2 vClipSize		= new Vector2(cUIPanel.clipRange.z, cUIPanel.clipRange.w);
		cAchievement.m_cVisibleSwitch.Initialize(cAchievement.m_GameObjectRoot, ref vElementSize, ref vClipSize);

		// 表示切り替え対象のコンポーネントを登録
		GameObject cObjElementRoot = UnityUtil.GetChildNode(cAchievement.m_GameObjectRoot, "ElementRoot");
		// Registers the components under ElementRoot, the ones the switch toggles as the row
		// scrolls in and out of view.
		cAchievement.m_cVisibleSwitch.RegistComponentRecursive(cObjElementRoot.transform);
	}
}
