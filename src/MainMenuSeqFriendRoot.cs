/// <summary>
/// Friend menu root page. It routes button taps to the friend list, pending-request, search and
/// info pages. Each time it becomes active, it fills a summary text and count badges from cached
/// player, present and friend data. After the tutorial is finished, or when there is no tutorial
/// manager, the back button opens a confirmation dialog that can return to the title scene.
/// </summary>
public class MainMenuSeqFriendRoot : MainMenuSeq
{
	/// <summary>
	/// Indexes into m_LinkerObject; Start maps each to a LinkerObjNNN child, and the child numbers
	/// do not follow the index order, for example LINKER_BUTTON_GO_INFO uses LinkerObj020.
	/// </summary>
	private const int LINKER_BUTTON_GO_LIST = 1;
	private const int LINKER_BUTTON_GO_LIST_WAIT_ME = 2;
	private const int LINKER_BUTTON_GO_LIST_WAIT_HIM = 3;
	private const int LINKER_BUTTON_GO_SEARCH = 4;
	private const int LINKER_BUTTON_GO_SELF_ID = 5;
	private const int LINKER_BUTTON_GO_INFO = 6;
	private const int LINKER_MAX = 7;

	/// <summary>
	/// Title confirmation dialog while it is open, null otherwise.
	/// </summary>
	private Dialog m_DialogGotoTitle = null;

	private UnityEngine.GameObject[] m_LinkerObject = new UnityEngine.GameObject[LINKER_MAX];

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		m_LinkerObject[LINKER_BUTTON_GO_LIST] = UnityUtil.GetChildNode( gameObject , "LinkerObj000" );
		m_LinkerObject[LINKER_BUTTON_GO_LIST_WAIT_ME] = UnityUtil.GetChildNode( gameObject , "LinkerObj030" );
		m_LinkerObject[LINKER_BUTTON_GO_LIST_WAIT_HIM] = UnityUtil.GetChildNode( gameObject , "LinkerObj010" );
		m_LinkerObject[LINKER_BUTTON_GO_SEARCH] = UnityUtil.GetChildNode( gameObject , "LinkerObj040" );
		m_LinkerObject[LINKER_BUTTON_GO_SELF_ID] = UnityUtil.GetChildNode( gameObject , "LinkerObj050" );
		m_LinkerObject[LINKER_BUTTON_GO_INFO] = UnityUtil.GetChildNode( gameObject , "LinkerObj020" );
	}

	// Update is called once per frame
	public void Update(){
		if( PageSwitchUpdate() == false ){ return; }

		if( Singleton< TutorialManager >.Instance == null || Singleton< TutorialManager >.Instance.TutorialChkAllFinish() == true ){
			// While the dialog is open, only it is handled: button 01 loads the title and stops
			// the BGM, any press clears the reference, and the back button closes it; touches are
			// ignored that frame.
			if( m_DialogGotoTitle != null ){
				if( m_DialogGotoTitle.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE ){
					if( m_DialogGotoTitle.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 ){
						Singleton< SceneManager >.Instance.RequestLoad( ESCENE.eSCENE_TITLE );
						SoundUtil.StopBGM( false );
					}
					m_DialogGotoTitle = null;
				}
				else if( Input2DManager.Instance.m_BackButonInputTrigger ){
					m_DialogGotoTitle.Close();
					m_DialogGotoTitle = null;
				}
				return;
			}
			else if( Input2DManager.Instance.m_BackButonInputTrigger ){
				// Opens the confirmation only when no other dialog is showing; the back press is
				// consumed either way.
				if( Singleton< DialogManager >.Instance.CheckDialogActive() == false ){
					m_DialogGotoTitle = DialogManager.Open2B2( "BACKBTN_GOTO_TITLE" , "BACKBTN_GOTO_TITLE_DETAIL" , "BTN_HAI" , "BTN_IIE" , true );
				}
				return;
			}
		}

		if( Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true )
		{
			// SEQ_MAX marks no match; both the search button and the self-ID button lead to
			// SEQ_FRIEND_SEARCH.
			MAINMENU_SEQ nextSeq = MAINMENU_SEQ.SEQ_MAX;

			if( this.m_LinkerObject[ LINKER_BUTTON_GO_LIST ] == Input2DManager.Instance.m_TouchObjectRelease ){ nextSeq = MAINMENU_SEQ.SEQ_FRIEND_LIST; }
			if( this.m_LinkerObject[ LINKER_BUTTON_GO_LIST_WAIT_ME ] == Input2DManager.Instance.m_TouchObjectRelease ){ nextSeq = MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME; }
			if( this.m_LinkerObject[ LINKER_BUTTON_GO_LIST_WAIT_HIM ] == Input2DManager.Instance.m_TouchObjectRelease ){ nextSeq = MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_HIM; }
			if( this.m_LinkerObject[ LINKER_BUTTON_GO_SEARCH ] == Input2DManager.Instance.m_TouchObjectRelease ){ nextSeq = MAINMENU_SEQ.SEQ_FRIEND_SEARCH; }
			if( this.m_LinkerObject[ LINKER_BUTTON_GO_SELF_ID ] == Input2DManager.Instance.m_TouchObjectRelease ){ nextSeq = MAINMENU_SEQ.SEQ_FRIEND_SEARCH; }
			if( this.m_LinkerObject[ LINKER_BUTTON_GO_INFO ] == Input2DManager.Instance.m_TouchObjectRelease ){ nextSeq = MAINMENU_SEQ.SEQ_FRIEND_INFO; }

			if( nextSeq != MAINMENU_SEQ.SEQ_MAX ){
				Singleton< MainMenuManager >.Instance.AddSwitchRequest( nextSeq , false , false );
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
			}
		}

		return;
	}

	protected override void PageSwitchSetting( bool bActive , bool bBack ){
		base.PageSwitchSetting( bActive , bBack );

		if( bActive == false ){ return; }

		// 下部ステータス
		MainMenuFixPlayerParam.UnderMsgRequest( Singleton< GameTextManager >.Instance.GetText( "MM_UNDERMSG_FRIEND_ROOT" ) );

		uint friendPT = 0;
		uint friendPTnow = 0;
		uint friendPresentCount = 0;
		uint friendWaitAction = 0;
		uint friendSelfAction = 0;
		if( Singleton< UserDataAdmin >.Instance.m_StructPlayer != null ){
			friendPT = Singleton< UserDataAdmin >.Instance.m_StructPlayer.have_friend_pt;
			// Whole multiples of 200 friend points, for example 450 points gives 2.
			friendPTnow = friendPT / 200;
		}
		if( Singleton< UserDataAdmin >.Instance.m_StructPresentList != null ){
			friendPresentCount = 0;
			// Counts non-null entries; null slots are skipped.
			for( int i = 0; i < Singleton< UserDataAdmin >.Instance.m_StructPresentList.Length; i++ ){
				if( Singleton< UserDataAdmin >.Instance.m_StructPresentList[i] == null ){ continue; }
				friendPresentCount++;
			}
		}
		if( Singleton< UserDataAdmin >.Instance.m_StructFriendList != null ){
			for( int i = 0; i < Singleton< UserDataAdmin >.Instance.m_StructFriendList.Length; i++ ){
				if( Singleton< UserDataAdmin >.Instance.m_StructFriendList[i] == null ){ continue; }
				// State 2 counts toward friendWaitAction and state 1 toward friendSelfAction;
				// states 0, 3, 4 and any other value are not counted.
				switch( Singleton< UserDataAdmin >.Instance.m_StructFriendList[i].friend_state ){
				case 0:
					break;
				case 2:
					friendWaitAction++;
					break;
				case 1:
					friendSelfAction++;
					break;
				case 3:
					break;
				case 4:
					break;
				}
			}
		}

		// Arguments fill the text in the order points, points divided by 200, presents, state-1
		// count, state-2 count.
		string rootDetailText = string.Format( GameTextUtil.GetText( "FRIEND_ROOT_DETAIL" ) , friendPT , friendPTnow , friendPresentCount , friendSelfAction , friendWaitAction );
		UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( gameObject , "MessageText" ) , rootDetailText );

		// The list button's badge is hidden every time.
		UnityUtil.SetObjectEnabled( UnityUtil.GetChildNode( m_LinkerObject[ LINKER_BUTTON_GO_LIST ] , "CountMark" ) , false );

		// Each other badge is hidden when its count is zero; otherwise only its number label is
		// set. Presents go on the info button, state-2 friends on the wait-me button and state-1
		// friends on the wait-him button.
		if( friendPresentCount == 0 ){
			UnityUtil.SetObjectEnabled( UnityUtil.GetChildNode( m_LinkerObject[ LINKER_BUTTON_GO_INFO ] , "CountMark" ) , false );
		}
		else{
			UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( m_LinkerObject[ LINKER_BUTTON_GO_INFO ] , "MarkNum" ) , friendPresentCount );
		}
		if( friendWaitAction == 0 ){
			UnityUtil.SetObjectEnabled( UnityUtil.GetChildNode( m_LinkerObject[ LINKER_BUTTON_GO_LIST_WAIT_ME ] , "CountMark" ) , false );
		}
		else{
			UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( m_LinkerObject[ LINKER_BUTTON_GO_LIST_WAIT_ME ] , "MarkNum" ) , friendWaitAction );
		}
		if( friendSelfAction == 0 ){
			UnityUtil.SetObjectEnabled( UnityUtil.GetChildNode( m_LinkerObject[ LINKER_BUTTON_GO_LIST_WAIT_HIM ] , "CountMark" ) , false );
		}
		else{
			UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( m_LinkerObject[ LINKER_BUTTON_GO_LIST_WAIT_HIM ] , "MarkNum" ) , friendSelfAction );
		}
	}
}
