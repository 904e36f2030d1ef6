/*
 * Runs a yes/no dialog that sends a friend request to the user in
 * MainMenuParam.m_DialogFriendRequest. LayoutSwitchSetting opens the dialog when the layout
 * becomes active, and Update is polled every frame. A YES press sends the request packet and keeps
 * its id in m_PacketUniqueID until the server answers. Each known error code opens a follow-up
 * dialog, held in m_Dialog or, for a full own request list, in m_DialogFriendMax; later frames
 * wait for that dialog to be dismissed. On success the friend list is replaced from the received
 * packet and, outside the tutorial, the achievement-clear page is queued.
 */
using System;
using UnityEngine;

public class MainMenuDialogSeqFriendRequest : LayoutSwitchSeq
{

	#region PUBLIC METHODS

	public void Update()
	{
		// Nothing below runs until the layout switch handled by the base class reports ready.
		if( !LayoutSwitchUpdate() ) 
			return;

		// The request-full dialog is checked first, so while it is open no other state is
		// processed. Its first button ends the dialog and queues the shop root page; any other
		// button only ends the dialog.
		if( m_DialogFriendMax != null )
		{
			if( m_DialogFriendMax.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				if( m_DialogFriendMax.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 ) // メダル交換へ
				{
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false );
					SoundUtil.PlaySE( SEID.SE_MENU_OK );
				}
				else
				{
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
				}
				// Dropping the reference stops this branch from running again. The packet id was
				// already reset when the dialog opened, so the next frames fall through with
				// nothing to do.
				m_DialogFriendMax = null;
			}
			else if( Input2DManager.Instance.m_BackButonInputTrigger )
			{
                // On the back key path Close is called explicitly before the menu dialog ends. The
                // button path above only drops the reference.
                m_DialogFriendMax.Close();
                m_DialogFriendMax = null;
                Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			return;
		}

		// m_Dialog holds the one-button error dialogs, and any press dismisses them.
		if( m_Dialog != null )
		{
			if( m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				m_Dialog = null;
                Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			else if(Input2DManager.Instance.m_BackButonInputTrigger )
			{
				m_Dialog.Close();
				m_Dialog = null;
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			return;
		}

		// パケット待ち
		if( m_PacketUniqueID != 0 )
		{
			// Returns every frame until the request packet has completed.
			if( !ServerDataUtilSend.CheckPacketFinish( m_PacketUniqueID ) ) return;
			// The confirmation dialog stays up during the wait because auto close is disabled. It
			// is closed here whatever the outcome.
			if( m_DialogFriend != null )
			{
				m_DialogFriend.Close();
				m_DialogFriend = null;			
			}
			PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID );
			// NULL
			if( packetResult == null )
			{
				// A missing result is shown as the generic error.
				m_Dialog = DialogManager.Open1B( "ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true );
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SEARCH_NONE 
				|| packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_USER_NONE )
			{
				m_Dialog = DialogManager.Open1B( "FRIEND_SEARCH_ERR_NO_USER_TITLE", "FRIEND_SEARCH_ERR_NO_USER", "BTN_OK", true, true );
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_ME )
			{
				m_Dialog = DialogManager.Open1B( "FRIEND_SEARCH_ERR_SELF_TITLE", "FRIEND_SEARCH_ERR_SELF", "BTN_OK", true, true );
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_FULL_ME )
			{
				// Only this code opens a two-button dialog. It is stored in m_DialogFriendMax so
				// that the top branch can offer the shop route.
				m_DialogFriendMax = DialogManager.Open2B( "ERROR_FRIEND_REQ_FULL_ME_TITLE", "ERROR_FRIEND_REQ_FULL_ME", "BTN_EXTENSION", "BTN_RETURN", true, true );
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_FULL_HIM )
			{
				m_Dialog = DialogManager.Open1B( "ERROR_FRIEND_REQ_FULL_HIM_TITLE", "ERROR_FRIEND_REQ_FULL_HIM", "BTN_OK", true, true );
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_FRIEND )
			{
				m_Dialog = DialogManager.Open1B( "ERROR_FRIEND_REQ_ALREADY_TITLE", "ERROR_FRIEND_REQ_ALREADY", "BTN_OK", true, true );
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_RECEIVED )
			{
				m_Dialog = DialogManager.Open1B( "ERROR_FRIEND_REQ_RECEIVED_TITLE", "ERROR_FRIEND_REQ_RECEIVED", "BTN_OK", true, true );
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE
				 ||  packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE2 )
			{
				m_Dialog = DialogManager.Open1B( "ERROR_FRIEND_REQ_WAITING_TITLE", "ERROR_FRIEND_REQ_WAITING", "BTN_OK", true, true );
			}
			// エラー
			else if( packetResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS )
			{
				// Any other code that is not success falls back to the generic error. A success
				// code opens no dialog here.
				m_Dialog = DialogManager.Open1B( "ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true );
			}
			
			// エラー
			if( m_Dialog != null || m_DialogFriendMax != null)
			{
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}

			// フレンド情報更新
			if( ServerDataParam.m_RecvPacketFriendRequest != null 
			   && ServerDataParam.m_RecvPacketFriendRequest.result != null )
			{
				Singleton<UserDataAdmin>.Instance.m_StructFriendList = UserDataAdmin.FriendListClipNotExist( ServerDataParam.m_RecvPacketFriendRequest.result.friend );
			}
			// The received packet is cleared even when its result was null, so a later request
			// cannot reuse it.
			ServerDataParam.m_RecvPacketFriendRequest = null;

			// 成功
			m_PacketUniqueID = 0;
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			SoundUtil.PlaySE( SEID.SE_MENU_OK2 );

			// チュートリアル中は実績演出をスキップ
			if( Singleton<TutorialManager>.Instance != null 
			   && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish() )
			{
				// 何もしない
			}
			else
			{
				// 実績クリアはページ遷移時にチェック
				MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_FRIEND_SEARCH;
				// The achievement-clear page is told to return to friend search afterwards.
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false );
			}
			return;
		}
		// メインのボタンに反応
		else if( m_DialogFriend != null )
		{
			// YES sends a request for the single user id. Because m_PacketUniqueID is now nonzero,
			// following frames take the packet-wait branch.
			if( m_DialogFriend.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
			{
				UInt32[] target = new UInt32[1];
				target[0] = MainMenuParam.m_DialogFriendRequest.user_id;
				
				m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_FriendRequest( target );
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
			}
			else
			{
				bool bBack = false;
				// Either the back key or the second button cancels. With no button pressed, the
				// dialog just keeps waiting.
				if( Input2DManager.Instance.m_BackButonInputTrigger
				   || m_DialogFriend.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02 )
				{
					bBack = true;
				}
				
				// NO 戻る
				if( bBack )
				{
					if( m_DialogFriend != null )
					{
						m_DialogFriend.Close();
						m_DialogFriend = null;
					}
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					SoundUtil.PlaySE( SEID.SE_MENU_RET );
				}
			}
		}
	}

	#endregion // PUBLIC METHODS


	#region PRIVATE MEMBER
	
	/// <summary>
	/// Zero means no request is pending. Any other value is the id returned by
	/// SendPacketAPI_FriendRequest.
	/// </summary>
	UInt32 m_PacketUniqueID; 
	Dialog m_DialogFriend 		= null;
	Dialog m_Dialog 			= null;
	Dialog m_DialogFriendMax 	= null;

	#endregion // PRIVATE MEMBER
	
	
	#region OVERRIDES
	
	override protected void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting( bActive );
		// On deactivation only the base behaviour runs.
		if( !bActive ) return;

		m_PacketUniqueID = 0;

		// エラーチェック
		if( MainMenuParam.m_DialogFriendRequest == null )
		{
			// With no target user no dialog is opened, so every branch of Update finds nothing to
			// do.
			Debug.LogError( "Friend Param None!!" );
			return;
		}

		DialogUnitStatus status = new DialogUnitStatus();
		status.friend_status	= MainMenuParam.m_DialogFriendRequest;
		status.main_message		= GameTextUtil.GetText( "FRIEND_DIALOG_REQUEST_DETAIL" );
		status.button_message1	= GameTextUtil.GetText( "BTN_HAI" );
		status.button_message2	= GameTextUtil.GetText( "BTN_IIE" );

		// The dialog's own back button is off; the back key is read in Update through
		// Input2DManager instead.
		status.backbutton_enable = false;
		status.wall_enable = true;

		m_DialogFriend = Singleton<DialogManager>.Instance.DialogRequestOpen( status );
		// Auto close is turned off so the dialog stays visible while the packet is pending; Update
		// closes it later.
		m_DialogFriend.SetButtonSelectAutoClose( false );
	}


	#endregion // OVERRIDES
	
}
