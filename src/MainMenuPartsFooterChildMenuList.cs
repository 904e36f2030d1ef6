/*
 * Builds and manages the footer's child-menu buttons. Start instantiates one
 * MainMenuPartsFooterChildMenu for each entry of six page arrays under a UIGrid, and gives each
 * one its footer type, target page and localized label. Only the buttons of one footer type are
 * visible at a time. RequestShowListType only records the type; the next Update applies it, lays
 * out the grid again and adjusts the draggable panel. The other Request methods find buttons by
 * footer type or by page and pass on colour, enable, label and badge changes. CheckListHit turns a
 * tap on a button background into a page-switch request, and SetButtonSelect keeps track of which
 * page is marked as selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 四角内メニューリスト.
/// </summary>
public class MainMenuPartsFooterChildMenuList : MonoBehaviour {

	/// <summary>
	/// リンクしてるオブジェクト群.
	/// </summary>
	const int LINKER_LIST_FOOTER_GRID		= 0;
	const int LINKER_MAX					= 1;

	GameObject						m_LinkerDraggablePanelObj;
	/// <summary>
	/// Stays null when there is no "UIDraggablePanel" child; CheckListHit then skips its drag test.
	/// </summary>
	DraggablePanelMoveCheck			m_LinkerDraggablePanelChk	= null;

	/// <summary>
	/// ラベルを保持するオブジェクト達.
	/// </summary>
	GameObject[]					m_LinkerObject			= new GameObject[LINKER_MAX];

	/// <summary>
	/// フッターメニューリスト情報.
	/// </summary>
	TemplateList<MainMenuPartsFooterChildMenu>	m_FooterList	= new TemplateList<MainMenuPartsFooterChildMenu>();

	/// <summary>
	/// 表示するタイプ.
	/// </summary>
	FOOTER_MENU_TYPE				m_RequestType			= FOOTER_MENU_TYPE.FOOTER_MENU_MAX;
	/// <summary>
	/// m_RequestType holds a pending request, with FOOTER_MENU_MAX meaning none. m_LastRequestType
	/// holds the type that Update applied last.
	/// </summary>
	FOOTER_MENU_TYPE				m_LastRequestType		= FOOTER_MENU_TYPE.FOOTER_MENU_MAX;

	/// <summary>
	/// The page whose button currently has the selected colour. It starts as SEQ_MAX, so the first
	/// SetButtonSelect call never takes the early return.
	/// </summary>
	MAINMENU_SEQ					m_OldSelectSeq			= MAINMENU_SEQ.SEQ_MAX;

	/// <summary>
	/// オブジェクトリストの並びのデータ配列.
	/// !!ここのリスト順番と表示順は統一しましょう。!!
	/// </summary>
	MAINMENU_SEQ[]	m_LinkerObjQuest		= new MAINMENU_SEQ[]
	{
		MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY,
		MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_EVENT,
		MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_COLLABO,
		MAINMENU_SEQ.SEQ_QUEST_SELECT_ACHIEVEMENT_LIST
	};

	MAINMENU_SEQ[]	m_LinkerObjFriend		= new MAINMENU_SEQ[]
	{
		MAINMENU_SEQ.SEQ_FRIEND_LIST,
		MAINMENU_SEQ.SEQ_FRIEND_INFO,
		MAINMENU_SEQ.SEQ_FRIEND_SEARCH,
		MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_HIM,
		MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME
	};

	MAINMENU_SEQ[]	m_LinkerObjUnits		= new MAINMENU_SEQ[]
	{	
		MAINMENU_SEQ.SEQ_PARTY_FORM2,
		MAINMENU_SEQ.SEQ_PARTY_BUILDUP2,
		MAINMENU_SEQ.SEQ_PARTY_EVOLVE2,
		MAINMENU_SEQ.SEQ_PARTY_LINK,
		MAINMENU_SEQ.SEQ_PARTY_SALE2,
		MAINMENU_SEQ.SEQ_PARTY_UNIT_LIST2,
		MAINMENU_SEQ.SEQ_PARTY_UNIT_CATALOG2
	};

	MAINMENU_SEQ[]	m_LinkerObjScratch		= new MAINMENU_SEQ[]
	{	
		MAINMENU_SEQ.SEQ_GACHA_TAB1,
		MAINMENU_SEQ.SEQ_GACHA_TAB2,
		MAINMENU_SEQ.SEQ_GACHA_TAB3
	};

	MAINMENU_SEQ[]	m_LinkerObjShop			= new MAINMENU_SEQ[]
	{	
		MAINMENU_SEQ.SEQ_SHOP_ROOT
	};

	MAINMENU_SEQ[]	m_LinkerObjOthers		= new MAINMENU_SEQ[]
	{	
		MAINMENU_SEQ.SEQ_OTHERS_INFO,
		MAINMENU_SEQ.SEQ_OTHERS_OPTION,
		MAINMENU_SEQ.SEQ_OTHERS_QUEST,
		MAINMENU_SEQ.SEQ_OTHERS_SUPPORT,
		MAINMENU_SEQ.SEQ_OTHERS_HELP_RULE,
		MAINMENU_SEQ.SEQ_OTHERS_HELP_TECH,
		MAINMENU_SEQ.SEQ_OTHERS_HELP_USEFUL,
		MAINMENU_SEQ.SEQ_OTHERS_USER_RENAME,
		MAINMENU_SEQ.SEQ_OTHERS_TIP,
		MAINMENU_SEQ.SEQ_OTHERS_CREDIT,
		MAINMENU_SEQ.SEQ_OTHERS_LICENSE,
		MAINMENU_SEQ.SEQ_OTHERS_GO_TITLE,
		MAINMENU_SEQ.SEQ_OTHERS_QUIT,
		MAINMENU_SEQ.SEQ_OTHERS_USER_RENEW,
		MAINMENU_SEQ.SEQ_OTHERS_KIYAKU,
		MAINMENU_SEQ.SEQ_OTHERS_TRANSFER,
		MAINMENU_SEQ.SEQ_OTHERS_USESR_PERFORMANCE,
		MAINMENU_SEQ.SEQ_OTHERS_NOTIFICATION,
	};


	/// <summary>
	/// ラベル表記用メッセージデータ.
	/// </summary>
	string[] m_LinkerObjQuestKey	=
	{
		"FOOTER_CHILD_MENU_QUEST_STORY",
		"FOOTER_CHILD_MENU_QUEST_EVENT",
		"FOOTER_CHILD_MENU_QUEST_COLLABO",
		"FOOTER_CHILD_MENU_QUEST_MISSION"
	};
	string[] m_LinkerObjFriendKey	=
	{
		"FOOTER_CHILD_MENU_FRIEND_LIST",
		"FOOTER_CHILD_MENU_FRIEND_INFO",
		"FOOTER_CHILD_MENU_FRIEND_SEARCH",
		"FOOTER_CHILD_MENU_FRIEND_WAIT_HIM",
		"FOOTER_CHILD_MENU_FRIEND_WAIT_ME"
	};
	string[] m_LinkerObjUnitsKey	=
	{
		"FOOTER_CHILD_MENU_UNITS_FORM",
		"FOOTER_CHILD_MENU_UNITS_BUILDUP",
		"FOOTER_CHILD_MENU_UNITS_EVOLVE",
		"FOOTER_CHILD_MENU_UNITS_LINK",
		"FOOTER_CHILD_MENU_UNITS_SALE",
		"FOOTER_CHILD_MENU_UNITS_LIST",
		"FOOTER_CHILD_MENU_UNITS_CATALOG"
	};
	string[] m_LinkerObjScratchKey	=
	{
		"FOOTER_CHILD_MENU_SCRATCH_FRIEND",
		"FOOTER_CHILD_MENU_SCRATCH_RARE",
		"FOOTER_CHILD_MENU_SCRATCH_LIMIT",
	};
	string[] m_LinkerObjShopKey		=
	{
		"FOOTER_CHILD_MENU_SHOP_BUY",
	};
	string[] m_LinkerObjOthersKey	=
	{
		"FOOTER_CHILD_MENU_OTHER_INFO",
		"FOOTER_CHILD_MENU_OTHER_OPTION",
		"FOOTER_CHILD_MENU_OTHER_QUEST",
		"FOOTER_CHILD_MENU_OTHER_SUPPORT",
		"FOOTER_CHILD_MENU_OTHER_RULE",
		"FOOTER_CHILD_MENU_OTHER_TECH",
		"FOOTER_CHILD_MENU_OTHER_USEFUL",
		"FOOTER_CHILD_MENU_OTHER_RENAME",
		"FOOTER_CHILD_MENU_OTHER_TIP",
		"FOOTER_CHILD_MENU_OTHER_CREDIT",
		"FOOTER_CHILD_MENU_OTHER_LICENSE",
		"FOOTER_CHILD_MENU_OTHER_GOTITLE",
		"FOOTER_CHILD_MENU_OTHER_QUIT",
		"FOOTER_CHILD_MENU_OTHER_RENEW",
		"FOOTER_CHILD_MENU_OTHER_KIYAKU",
		"FOOTER_CHILD_MENU_OTHER_TRANSFER",
		"FOOTER_CHILD_MENU_OTHER_PERFORMANCE",
		"FOOTER_CHILD_MENU_OTHER_NOTIFICATION",
	};

	/// <summary>
	/// 起動時呼出.
	/// </summary>
	void Start( ) 
	{
		// リンクしてるオブジェクト取得.
		m_LinkerObject[LINKER_LIST_FOOTER_GRID]				= UnityUtil.GetChildNode( gameObject, "UIGrid" );

		m_LinkerDraggablePanelObj	= UnityUtil.GetChildNode( gameObject, "UIDraggablePanel" );
		if( m_LinkerDraggablePanelObj != null ){
			// メニューの登録済みリストのタッチ中_移動チェック
			m_LinkerDraggablePanelChk				= m_LinkerDraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}

		// Buttons are created group by group, each group in the order of its page array.
		CreateFooterPageList( FOOTER_MENU_TYPE.FOOTER_MENU_QUEST	, m_LinkerObjQuest		, m_LinkerObjQuestKey	);
		CreateFooterPageList( FOOTER_MENU_TYPE.FOOTER_MENU_FRIEND	, m_LinkerObjFriend		, m_LinkerObjFriendKey	);
		CreateFooterPageList( FOOTER_MENU_TYPE.FOOTER_MENU_UNITS	, m_LinkerObjUnits		, m_LinkerObjUnitsKey	);
		CreateFooterPageList( FOOTER_MENU_TYPE.FOOTER_MENU_SCRATCH	, m_LinkerObjScratch	, m_LinkerObjScratchKey	);
		CreateFooterPageList( FOOTER_MENU_TYPE.FOOTER_MENU_SHOP		, m_LinkerObjShop		, m_LinkerObjShopKey	);
		CreateFooterPageList( FOOTER_MENU_TYPE.FOOTER_MENU_OTHERS	, m_LinkerObjOthers		, m_LinkerObjOthersKey	);

		// Queues NONE so that the first Update hides every button, because no item is created with
		// that type.
		m_RequestType = FOOTER_MENU_TYPE.FOOTER_MENU_NONE;

		// アタッチされたUIGridの更新.
		UIGrid grid = m_LinkerObject[LINKER_LIST_FOOTER_GRID].GetComponent<UIGrid>();
		// Asks the UIGrid to lay out the newly parented children.
		if( grid != null )
			grid.repositionNow = true;
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	public void Update()
	{
		// FOOTER_MENU_MAX marks "no request", so this block runs once for each request.
		if( m_RequestType != FOOTER_MENU_TYPE.FOOTER_MENU_MAX )
		{
			// リクエスト内容で更新させる.
			ChangeShowListType( m_RequestType );

			// アタッチされたUIGridの更新.
			UIGrid grid = m_LinkerObject[LINKER_LIST_FOOTER_GRID].GetComponent<UIGrid>();
			if( grid != null )
				grid.repositionNow = true;

			// The scroll position is reset only when the shown type changes. A reapplied request,
			// such as the one OnDisable queues, keeps the current scroll.
			if( m_RequestType != m_LastRequestType ){
				// 表示タイプが変わったら.
				UnityUtil.SetDraggablePanelReset( m_LinkerDraggablePanelObj );
			}
			// チュートリアル中は動かさない.
			if( Singleton<TutorialManager>.HasInstance && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish() )
			{
				UIDraggablePanel uiDrag = m_LinkerDraggablePanelObj.GetComponent<UIDraggablePanel>();
				if( uiDrag != null && uiDrag.enabled == true )
					uiDrag.enabled = false;
			}else
			{
				UnityUtil.SetDraggablePanelAutoLockActive( m_LinkerDraggablePanelObj, m_LinkerObject[LINKER_LIST_FOOTER_GRID], 624.0f );
			}
	
			m_LastRequestType	= m_RequestType;
			// Setting the field back to MAX marks the request as handled.
			m_RequestType = FOOTER_MENU_TYPE.FOOTER_MENU_MAX;
		}
	}

	public void OnDisable()
	{
		// Queues the last applied type again, so that Update shows the same list once the object
		// is active again.
		m_RequestType	= m_LastRequestType;
	}

	/// <summary>
	/// フッターメニューの作成
	/// </summary>
	/// <param name="listType">List type.</param>
	/// <param name="addList">Add list.</param>
	/// <param name="mesList">Message list.</param>
	void CreateFooterPageList(FOOTER_MENU_TYPE listType, MAINMENU_SEQ[] addList, string[] mesList)
	{
		// addList sets the count. mesList[i] is read for each i, so a shorter key array throws
		// IndexOutOfRangeException.
		for( int i = 0; i < addList.Length; i++ )
		{
			GameObject			obj		= (GameObject)GameObject.Instantiate( Singleton<SceneObjReferMainMenu>.Instance.m_FooterPrefabLinker );
				  				obj.transform.parent	= m_LinkerObject[LINKER_LIST_FOOTER_GRID].transform;
				  				obj.transform.localScale= new Vector3( 1.0f, 1.0f, 1.0f );
				  				obj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
				  				// Example: the third units item is named "FOOTER_MENU_UNITS02",
				  				// which is the enum name followed by a two-digit index.
				  				obj.name = listType + i.ToString( "D2" );
			MainMenuPartsFooterChildMenu	objData	= obj.AddComponent<MainMenuPartsFooterChildMenu>();
			string	strLabel	= GameTextUtil.GetText( mesList[i] );
			// Every button starts with a badge count of 0, so no badge shows until
			// RequestShowBatch sets one.
			objData.SetData( listType, addList[i], strLabel, 0);
			
			m_FooterList.Add( objData );
		}
	}

	/// <summary>
	/// 表示タイプの切り替え.
	/// </summary>
	/// <param name="listType">List type.</param>
	void ChangeShowListType(FOOTER_MENU_TYPE listType)
	{
		// リストのそれぞれを数えて表示するかを設定する.
		for( int i = 0; i < m_FooterList.GetLength(); i++ )
		{
			if( m_FooterList[i] == null ){
				continue;
			}
			// Items of the requested type are enabled and all others are disabled.
			UnityUtil.SetObjectEnabledOnce( m_FooterList[i].gameObject, m_FooterList[i].IsListType( listType ) );
		}
	}

	// ### リクエスト系 ###
	/// <summary>
	/// 表示タイプの切り替えリクエスト.
	/// </summary>
	/// <param name="listType">List type.</param>
	public void RequestShowListType(FOOTER_MENU_TYPE listType)
	{
		m_RequestType	= listType;
	}



	/// <summary>
	/// ボタン上のメッセージ変更.
	/// </summary>
	public void RequestButtonMessage( MAINMENU_SEQ requestSeq, string strMessage )
	{
		// 指定シーケンスのボタンを探して変更する.
		for( int i = 0; i < m_FooterList.GetLength(); i++ )
		{
			if( m_FooterList[i] == null ){
				continue;
			}
			if( m_FooterList[i].GetChangePage() == requestSeq ){
				m_FooterList[i].SetMessage( strMessage );
			}
		}
	}

	public MainMenuPartsFooterChildMenu GetSelectSeqMenuItem( MAINMENU_SEQ requestSeq )
	{
		MainMenuPartsFooterChildMenu	rtn	= null;

		// 指定シーケンスのボタンを探す.
		for( int i = 0; i < m_FooterList.GetLength(); i++ )
		{
			if( m_FooterList[i] == null ){
				continue;
			}
			if( m_FooterList[i].GetChangePage() == requestSeq ){
				rtn	= m_FooterList[i];
				break;
			}
		}

		return rtn;
	}

	/// <summary>
	/// ボタンの有効フラグを変更する.
	/// 【索引】
	/// </summary>
	/// <param name="listType">List type.</param>
	/// <param name="bEnable">If set to <c>true</c> b enable.</param>
	public void RequestButtonEnable( FOOTER_MENU_TYPE listType, bool bEnable )
	{
		for( int i = 0; i < m_FooterList.GetLength(); i++ )
		{
			if( m_FooterList[i] == null ){
				continue;
			}
			// Passing FOOTER_MENU_MAX applies the flag to every button, whatever its type.
			if( listType == FOOTER_MENU_TYPE.FOOTER_MENU_MAX || m_FooterList[i].IsListType( listType ) ){
				m_FooterList[i].SetButtonEnable( bEnable );
			}
		}
	}

	/// <summary>
	/// ボタンの有効フラグを変更する.
	/// 【キーで】
	/// </summary>
	/// <param name="requestSeq">Request seq.</param>
	/// <param name="bEnable">If set to <c>true</c> b enable.</param>
	public void RequestButtonEnable( MAINMENU_SEQ requestSeq, bool bEnable )
	{
		// Sets only the temporary flag; the collider stays off while the item's base flag is
		// false.
		for( int i = 0; i < m_FooterList.GetLength(); i++ )
		{
			if( m_FooterList[i] == null ){
				continue;
			}
			if( m_FooterList[i].GetChangePage() == requestSeq ){
				m_FooterList[i].SetButtonEnable( bEnable );
			}
		}
	}

	/// <summary>
	/// ボタンの基本有効フラグを変更する.
	/// </summary>
	public void RequestButtonBaseEnable( MAINMENU_SEQ requestSeq, bool bEnable)
	{
		// Changes the base flag, which each item combines with its current temporary flag.
		for( int i = 0; i < m_FooterList.GetLength(); i++ )
		{
			if( m_FooterList[i] == null ){
				continue;
			}
			if( m_FooterList[i].GetChangePage() == requestSeq ){
				m_FooterList[i].SetButtonBaseEnable( bEnable );
			}
		}
	}

	/// <summary>
	/// 指定したタイプのメニュー色を変更する.
	/// 【索引】
	/// </summary>
	/// <param name="listType">List type.</param>
	public void RequestColor( FOOTER_MENU_TYPE listType, Color cMenuColor, Color cBatchBase, Color cBatchText )
	{
		for( int i = 0; i < m_FooterList.GetLength(); i++ )
		{
			if( m_FooterList[i] == null ){
				continue;
			}
			// FOOTER_MENU_MAX again means all buttons.
			if( listType == FOOTER_MENU_TYPE.FOOTER_MENU_MAX || m_FooterList[i].IsListType( listType ) ){
				m_FooterList[i].SetColor( cMenuColor, cBatchBase, cBatchText );
			}
		}
	}

	/// <summary>
	/// 指定したタイプのメニュー色を変更する.
	/// 【キーで】
	/// </summary>
	/// <param name="requestSeq">Request seq.</param>
	public void RequestColor( MAINMENU_SEQ requestSeq, Color cMenuColor, Color cBatchBase, Color cBatchText )
	{
		for( int i = 0; i < m_FooterList.GetLength(); i++ )
		{
			if( m_FooterList[i] == null ){
				continue;
			}
			if( m_FooterList[i].GetChangePage() == requestSeq ){
				m_FooterList[i].SetColor( cMenuColor, cBatchBase, cBatchText );
			}
		}
	}

	/// <summary>
	/// バッチの更新.
	/// </summary>
	/// <param name="requestSeq">Request seq.</param>
	/// <param name="nBatch">N batch.</param>
	public void RequestShowBatch( MAINMENU_SEQ requestSeq, int nBatch )
	{
		for( int i = 0; i < m_FooterList.GetLength(); i++ )
		{
			if( m_FooterList[i] == null ){
				continue;
			}
			// Only the first matching button is updated. The count is drawn on that item's next
			// Update.
			if( m_FooterList[i].GetChangePage() == requestSeq ){
				m_FooterList[i].SetBatchRequest( nBatch );
				break;
			}
		}

		return;
	}

	/// <summary>
	/// リストアイテムをタップしたか.
	/// </summary>
	/// <returns>The list hit.</returns>
	/// <param name="hitObject">Object hit.</param>
	public bool CheckListHit( GameObject hitObject )
	{
		// nullは一律でFalse終了

		if( hitObject == null ){
			return false;
		}
		
		// 指が動いているか判定する.
		if( m_LinkerDraggablePanelChk != null && m_LinkerDraggablePanelChk.m_DraggablePanelMoved ){
			return false;
		}
		
		// 目的オブジェクトにヒットしているか判定する.
		for( int i = 0; i < m_FooterList.GetLength(); i++ )
		{
			if( m_FooterList[i] == null ){
				continue;
			}
			// The hit must be the item's background object.
			if( m_FooterList[i].IsHitObject( hitObject ) )
			{
				// ヒットするオブジェクトの画面遷移リクエスト.
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( m_FooterList[i].GetChangePage(), false, false );
				SoundUtil.PlaySE( SEID.SE_MENU_OK );

				// タップに成功したので.
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// ボタンのセレクトエリアを決定する.
	/// 【戻り値は、内部でセレクト済みだったセルならTrue】
	/// </summary>
	public bool SetButtonSelect( MAINMENU_SEQ setSeq, bool changeType )
	{
		// Example: with m_OldSelectSeq at SEQ_FRIEND_LIST, calling with SEQ_PARTY_FORM2 and
		// changeType true stores purple on the form button and white on the friend-list button. It
		// then records SEQ_PARTY_FORM2, requests the units list and returns true.
		bool					bResult	= false;

		FOOTER_MENU_TYPE		changeSeq		= FOOTER_MENU_TYPE.FOOTER_MENU_NONE;

		// 現在と一緒の場合は抜けます.
		if( setSeq == m_OldSelectSeq ){
			// Returns true without touching colours or the shown type, even when changeType is
			// true.
			return true;
		}

		// 検索ー＞見つけたセルをセレクト色にしてタイプ情報を保存.
		for( int i = 0; i < m_FooterList.GetLength(); i++ ){
			if( m_FooterList[i] == null ){
				continue;
			}

			if( m_FooterList[i].GetChangePage() == setSeq ){
				// SetButtonBaseColor only stores the colour; it reaches the label when SetColor is
				// next called for that item.
				m_FooterList[i].SetButtonBaseColor( ColorUtil.COLOR_PURPLE );
				changeSeq	= m_FooterList[i].GetListType();
				bResult		= true;
				break;
			}
		}

		// 旧箇所を通常色にする(オールリセットできているので、あえてここはセルは直接色を塗り替えない方針にします)
		if( bResult == true ){

			// 旧色をもどしてあげて
			for( int i = 0; i < m_FooterList.GetLength(); i++ ){
				if( m_FooterList[i] == null ){
					continue;
				}
				
				// Only the previously selected button is reset to white. On the first call the
				// search is for SEQ_MAX, which matches only if some button uses that page.
				if( m_FooterList[i].GetChangePage() == m_OldSelectSeq ){
					m_FooterList[i].SetButtonBaseColor( ColorUtil.COLOR_WHITE );
					break;
				}
			}

			// OldSeq更新
			m_OldSelectSeq = setSeq;
		}

		// タイプ変更するならタイプ変更.
		if( changeType == true && changeSeq != FOOTER_MENU_TYPE.FOOTER_MENU_NONE ){
			RequestShowListType( changeSeq );
		}

		return bResult;
	}

	/// <summary>
	/// ボタンの選択色を変更する.
	/// </summary>
	public void RequestButtonBaseColor( MAINMENU_SEQ setSeq, Color cColor )
	{
		// Unlike SetButtonSelect, this colours every matching button and leaves m_OldSelectSeq
		// unchanged.
		for( int i = 0; i < m_FooterList.GetLength(); i++ ){
			if( m_FooterList[i] == null ){
				continue;
			}

			if( m_FooterList[i].GetChangePage() == setSeq ){
				m_FooterList[i].SetButtonBaseColor( cColor );
			}
		}

	}

	/// <summary>
	/// シーケンスがどこに属するか.
	/// </summary>
	public FOOTER_MENU_TYPE IsSeqType( MAINMENU_SEQ setSeq ){
		// Returns FOOTER_MENU_NONE when no button has the page.
		FOOTER_MENU_TYPE	result	= FOOTER_MENU_TYPE.FOOTER_MENU_NONE;

		for( int i = 0; i < m_FooterList.GetLength(); i++ ){
			if( m_FooterList[i] == null ){
				continue;
			}

			if( m_FooterList[i].GetChangePage() == setSeq ){
				result	= m_FooterList[i].GetListType();
				break;
			}
		}

		return result;

	}

	/// <summary>
	/// 現在表示しているリストの種類を返す.
	/// </summary>
	/// <returns>The show list type.</returns>
	public FOOTER_MENU_TYPE GetShowListType()
	{
		// Reports the type that Update applied last; a request still waiting for the next Update
		// is not reflected.
		return m_LastRequestType;
	}
}
