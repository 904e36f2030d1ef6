/*
 * Sends a stone-use request for the player's friend count through a per-frame step machine. Update
 * dispatches on m_BuyStep from an initial step to a yes/no choice, and then to sending the request
 * and handling its reply. m_BuyStepTriger is true only on the first frame after a step change,
 * which is when the request is sent. Each time the page is shown, PageSwitchSetting resets the
 * steps, chooses whether the allowed or the refused group is displayed, and fills in the friend
 * counts and remaining extensions.
 */
using UnityEngine;

public class MainMenuSeqShopUseTipFriend : MainMenuSeq {
	private const int LINKER_BACK = 0;
	private const int LINKER_YES = 1;
	private const int LINKER_NO = 2;
	/// <summary>
	/// Fourth touch target, the ButtonNG node, which ExecStepChoice treats the same as ButtonNo.
	/// </summary>
	private const int LINKER_NO_ERR = 3;
	private const int LINKER_MAX = 4;

	/// <summary>
	/// Indices into m_ObjectRefer: the groups shown when the request is allowed or refused, and the
	/// label holding the refusal reason.
	/// </summary>
	private const int OBJECT_GROUP_OK		= 0;
	private const int OBJECT_GROUP_NG		= 1;
	private const int OBJECT_ERROR_MSG		= 2;
	private const int OBJECT_MAX			= 3;


	private const int SEQ_NONE							= 0;
	private const int SEQ_CHOICE							= 1;
	private const int SEQ_USE_STONE						= 2;

	/// <summary>
	/// Checked in PageSwitchSetting: reaching 200 for total_friend or 30 for extend_friend marks
	/// the player as full, and extend_friend is subtracted from 30 for the remaining count.
	/// </summary>
	private const int FRIEND_MAX				= 200;
	private const int FRIEND_EXTEND_MAX			= 30;
	/// <summary>
	/// friend_state value counted by PageSwitchSetting for the detail text.
	/// </summary>
	private const int FRIEND_STATE_NOTMOVE		= 0;


	private GameObject[]		m_ObjectLinker = new GameObject[LINKER_MAX];
	private GameObject[]		m_ObjectRefer = new GameObject[OBJECT_MAX];


	private int					m_BuyStep = SEQ_NONE;
	private bool				m_BuyStepTriger	=	false;
	/// <summary>
	/// Id of the sent request; 0 means nothing was sent. It is reset each time the page is shown.
	/// </summary>
	private uint				m_PacketUniqueID = 0;

	//=============================================================
	//	[+]Function
	//=============================================================

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start() {
		base.Start();

		m_ObjectLinker[LINKER_BACK]		=	UnityUtil.GetChildNode( this.gameObject,  "PageTitle" );
		m_ObjectLinker[LINKER_YES]		=	UnityUtil.GetChildNode( this.gameObject,  "ButtonYes" );
		m_ObjectLinker[LINKER_NO]		=	UnityUtil.GetChildNode( this.gameObject,  "ButtonNo" );
		m_ObjectLinker[LINKER_NO_ERR]	=	UnityUtil.GetChildNode( this.gameObject,  "ButtonNG" );

		m_ObjectRefer[OBJECT_GROUP_OK]			=	UnityUtil.GetChildNode( this.gameObject,  "GroupUseOK" );
		m_ObjectRefer[OBJECT_GROUP_NG]			=	UnityUtil.GetChildNode( this.gameObject,  "GroupUseNG" );
		m_ObjectRefer[OBJECT_ERROR_MSG]			=	UnityUtil.GetChildNode( this.gameObject,  "ErrorMsg" );
	}


	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update() {
		if(	!this.PageSwitchUpdate() ) {
			return;
		}

		//--------------------------------------------
		int prev_step				=	m_BuyStep;

		switch( m_BuyStep )
		{
		case SEQ_NONE:
			this.ExecStepNone();
			break;
		case SEQ_CHOICE:
			this.ExecStepChoice();
			break;
		case SEQ_USE_STONE:
			this.ExecStepUseStone();
			break;
		}

		if( m_BuyStep != prev_step ) {
			m_BuyStepTriger		=	true;
		}
		else {
			m_BuyStepTriger		=	false;
		}
	}


	/// <summary>
	/// Execs the step none.
	/// </summary>
	private void		ExecStepNone() {
		m_BuyStep = SEQ_CHOICE;
	}


	/// <summary>
	/// Execs the step choice.
	/// </summary>
	private void		ExecStepChoice() {
		// Back comes from the back-button trigger or a released touch on the page title.
		// Otherwise, a released touch on Yes moves to SEQ_USE_STONE, and one on No or NG returns
		// to the shop root.
		bool	flg_back = false;
			if( Input2DManager.Instance.m_BackButonInputTrigger == true ) {
				flg_back = true;
			}
			if( Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true ) {
				if( Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BACK] ) {
					flg_back = true;
				}
			}

			if( flg_back == true ) {
				//イベント処理
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT , false , true );
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
			} else {
				if( Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true ) {
					if( Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_YES] ) {
						m_BuyStep = SEQ_USE_STONE;
						SoundUtil.PlaySE( SEID.SE_MENU_OK );
					} else if( Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_NO] || Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_NO_ERR] ) {
						//イベント処理
						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT , false , false );
						SoundUtil.PlaySE( SEID.SE_MENU_RET );
					}
				}
			}
	}




	/// <summary>
	/// Execs the step use stone.
	/// </summary>
	private void		ExecStepUseStone() {
		// The request is sent on the entry frame, and later frames poll it. Every result, success
		// or error, opens a dialog and requests the switch to the shop root in the same frame.
		if( m_BuyStepTriger == true ) {
			//Send Packet
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_StoneUsedFriend();
		} else {
			// With a zero id there is nothing to poll, so the step logs and stays here on every
			// frame.
			if( m_PacketUniqueID == 0 ) {
				Debug.LogError( "StoneBuyStep SendPrev Packet Error!" );
				return;
			}

			// Does nothing further until the packet is reported finished.
			if( ServerDataUtilSend.CheckPacketFinish( m_PacketUniqueID ) == false ) {
				return;
			}

			PacketDataResult packet_result = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID );
			if( packet_result == null) {
				DialogManager.Open1B( "ERROR_MSG_USER_TITLE"	, "ERROR_MSG_USER"	, "BTN_OK" , true );
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT	, false , false );
				return;
			}

			//Process
			if(	( packet_result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP ) ||
					( packet_result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP2 ) ) {
				DialogManager.Open1B( "ERROR_MSG_USER_TITLE"	, "ERROR_MSG_USER"	, "BTN_OK" , true );
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT	, false , false );
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				return;
			}

			if( packet_result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STORE_MAX_FRIEND ) {
				DialogManager.Open1B( "SHOP_DIALOG_FRIEND_FULL_TITLE"	, "SHOP_DIALOG_FRIEND_FULL"	, "BTN_OK" , true );
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT	, false , false );
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				return;
			}

			if( packet_result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STOP_USE_TIP_FRIEND ) {
				DialogManager.Open1B( "ERROR_PAY_EVENT_STOP_USE_TIP_FRIEND_TITLE"	, "ERROR_PAY_EVENT_STOP_USE_TIP_FRIEND"	, "BTN_OK" , true );
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT	, false , false );
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				return;
			}

			//Update Player Information
			Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketStoneUsedFriend.result.player;
			Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();

			string message = string.Format( GameTextUtil.GetText( "SHOP_DIALOG_FRIEND_FINISH" ) , Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_friend );

			DialogManager.Open1B_Direct( GameTextUtil.GetText("SHOP_DIALOG_FRIEND_FINISH_TITLE")	, message	, "BTN_OK" , true );
			Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT	, false , false );
			SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
			return;
		}
	}




	/// <summary>
	/// Runs on each show and hide. Hiding does nothing beyond the base call, while showing resets
	/// the steps and rebuilds the displayed state.
	/// </summary>
	protected override void PageSwitchSetting( bool bActive , bool bBack ) {
		base.PageSwitchSetting( bActive , bBack );

		if( bActive == false ) {
			//Close Setting
			return;
		}

		//UnderMessage
		MainMenuFixPlayerParam.UnderMsgRequest( Singleton<GameTextManager>.Instance.GetText( "MM_UNDERMSG_SHOP_USE_STONE_FRIEND" ) );

		//初期条件
		m_BuyStep	=	SEQ_NONE;
		m_BuyStepTriger	=	false;
		m_PacketUniqueID = 0;

		//Activeな要素をONにして表示
		uint		have_stone = 0;
		// Starts as full, so a missing user data instance or player record shows the refused
		// group.
		bool		flg_over_friend = true;
		if( Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null ) {
			have_stone = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone;

			flg_over_friend = ( Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_friend >= FRIEND_MAX );
			if( !flg_over_friend ) {
				flg_over_friend = ( Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_friend >= FRIEND_EXTEND_MAX );
			}
		}

		// Being full takes precedence over having no stones; only a player with room and a
		// non-zero have_stone sees the OK group.
		if( flg_over_friend ) {
			UnityUtil.SetObjectEnabled( m_ObjectRefer[OBJECT_GROUP_OK] , false );
			UnityUtil.SetObjectEnabled( m_ObjectRefer[OBJECT_GROUP_NG] , true );
			UnityUtil.SetUILabelValue( m_ObjectRefer[OBJECT_ERROR_MSG] , GameTextUtil.GetText( "SHOP_DIALOG_FRIEND_FULL" ) );
		} else if( have_stone == 0 ) {
			UnityUtil.SetObjectEnabled( m_ObjectRefer[OBJECT_GROUP_OK] , false );
			UnityUtil.SetObjectEnabled( m_ObjectRefer[OBJECT_GROUP_NG] , true );
			UnityUtil.SetUILabelValue( m_ObjectRefer[OBJECT_ERROR_MSG] , GameTextUtil.GetText( "SHOP_DIALOG_FRIEND_TIP_NONE" ) );
		} else {
			UnityUtil.SetObjectEnabled( m_ObjectRefer[OBJECT_GROUP_OK] , true );
			UnityUtil.SetObjectEnabled( m_ObjectRefer[OBJECT_GROUP_NG] , false );
		}

		uint		nonemove_num = 0;
		// Counts non-null friend entries whose friend_state equals FRIEND_STATE_NOTMOVE.
		if( Singleton<UserDataAdmin>.Instance.m_StructFriendList != null ) {
			for( int i = 0 ; i < Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length ; i++ ) {
				if( Singleton<UserDataAdmin>.Instance.m_StructFriendList[i] == null ) {
					continue;
				}

				if( Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].friend_state == FRIEND_STATE_NOTMOVE ) {
					nonemove_num++;
				}
			}
		}

		string nonemove_num_str = nonemove_num.ToString();
		// The count is wrapped in red colour markup when it exceeds total_friend; for example, 210
		// against 200 shows as [ff0000]210[-].
		if( nonemove_num > Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_friend ) {
			nonemove_num_str = "[ff0000]" + nonemove_num.ToString() + "[-]";
		}

		// Example: extend_friend 12 gives 18 remaining, used in both the detail text and the
		// remaining line.
		uint extend_num = (uint)( FRIEND_EXTEND_MAX - Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_friend );
		string message = string.Format( Singleton<GameTextManager>.Instance.GetText( "SHOP_DIALOG_FRIEND_DETAIL" ) ,
			nonemove_num_str , Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_friend , extend_num );

		// The remaining-count line is appended only when the player is not full.
		if( !flg_over_friend ) {
			//まだ追加できる時はメッセージ追加
			message += '\n' + string.Format( Singleton<GameTextManager>.Instance.GetText( "SHOP_DIALOG_FRIEND_REMAINING" ) ,
				extend_num );
		}

		UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( this.gameObject , "DialogDetail" ) , message );
	}
}
