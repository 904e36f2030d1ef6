/*
 * Runs a yes/no dialog for cancelling the friend request tied to
 * MainMenuParam.m_DialogFriendRequestCancel. The dialog opens on activation, a YES press sends a
 * refusal packet for that user id, and the result is polled every frame. On failure a generic
 * error dialog opens and a switch back to the waiting-friends list is queued at once. On success
 * the friend list is replaced from the received packet and the queued page is either that list or,
 * outside the tutorial, the achievement-clear page that returns to it.
 */
using System;
using UnityEngine;

public class MainMenuDialogSeqFriendRequestCancel : LayoutSwitchSeq
{
	#region PUBLIC METHODS
	
	public void Update()
	{
		// Nothing runs until the base layout switch reports ready.
		if( !LayoutSwitchUpdate() ) 
			return;

		if( m_DeleteChkDialog != null )
		{
			if( m_DeleteChkDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				if( m_DeleteChkDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
				{
					UInt32[] target = new UInt32[1];
					target[0] = MainMenuParam.m_DialogFriendRequestCancel.user_id;
					
					m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_FriendRefusal( target );
				}
				m_DeleteChkDialog = null;
			}
			else if( Input2DManager.Instance != null && Input2DManager.Instance.m_BackButonInputTrigger )
			{
				m_DeleteChkDialog.Close();
				m_DeleteChkDialog = null;
			}
			return;
		}

		// パケット待ち
		if( m_PacketUniqueID != 0 )
		{
			// Returns every frame until the refusal packet has completed.
			if( !ServerDataUtilSend.CheckPacketFinish( m_PacketUniqueID ) ) return;
			// The confirmation dialog was kept open during the wait. It is closed here for every
			// outcome.
			if( m_DialogFriend != null )
			{
				m_DialogFriend.Close();
				m_DialogFriend = null;			
			}
			PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID );
			// 失敗
			if( packetResult == null )
			{
				// The error dialog is not stored. Control leaves this page through the switch
				// request instead of waiting for the dialog to be dismissed.
				DialogManager.Open1B( "ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true );	
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_HIM, false, false );	
				return;
			}
			// エラー
			else if( packetResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS )
			{
				// Any code other than success is treated the same as a missing result.
				DialogManager.Open1B( "ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true );	
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_HIM, false, false );	
				return;
			}
			
			// フレンド情報更新
			if( ServerDataParam.m_RecvPacketFriendRefusal != null 
			&& ServerDataParam.m_RecvPacketFriendRefusal.result != null )
			{
				// The stored friend list is replaced by the server's list after it passes through
				// FriendListClipNotExist.
				Singleton<UserDataAdmin>.Instance.m_StructFriendList = UserDataAdmin.FriendListClipNotExist( ServerDataParam.m_RecvPacketFriendRefusal.result.friend );
			}
			// The received packet is cleared even when its result was null, so stale data cannot
			// be picked up later.
			ServerDataParam.m_RecvPacketFriendRefusal = null;
			
			// 成功
			m_PacketUniqueID = 0;
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
			
			// チュートリアル中は実績演出をスキップ
			if( Singleton<TutorialManager>.Instance != null 
			   && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish() )
			{
				// During the tutorial the page goes straight back to the waiting list and skips
				// the achievement page.
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_HIM, false, false );		
			}
			else
			{
				// 実績クリアはページ遷移時にチェック
				MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_HIM;
				// The achievement-clear page returns to the waiting list once it is done.
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false );
			}
			return;
		}
		// メインのボタンに反応
		else if( m_DialogFriend != null )
		{
			// Because m_PacketUniqueID becomes nonzero here, following frames take the packet-wait
			// branch.
			if( m_DialogFriend.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
			{
				// YES 成功リクエスト
				UInt32[] target = new UInt32[1];
				target[0] = MainMenuParam.m_DialogFriendRequestCancel.user_id;
				
				m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_FriendRefusal( target );
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
			}
			else
			{
				bool bBack = false;
				// Either the back key or the second button cancels. With no button pressed,
				// nothing changes.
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
	/// Zero means no refusal is pending. Any other value is the id returned by
	/// SendPacketAPI_FriendRefusal.
	/// </summary>
	UInt32 m_PacketUniqueID; 
	Dialog m_DialogFriend 		= null;
	Dialog m_DeleteChkDialog	= null;
	
	#endregion // PRIVATE MEMBER
	
	
	#region OVERRIDES
	
	override protected void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting( bActive );
		if( !bActive ) return;
		
		m_PacketUniqueID = 0;
		
		// エラーチェック
		if( MainMenuParam.m_DialogFriendRequestCancel == null )
		{
			// With no target user no dialog opens, and Update has nothing to react to.
			Debug.LogError( "Friend Param None!!" );
			return;
		}
		
		DialogUnitStatus status = new DialogUnitStatus();
		status.friend_status		= MainMenuParam.m_DialogFriendRequestCancel;
		status.main_message			= GameTextUtil.GetText( "FRIEND_DIALOG_REQ_CANCEL_DETAIL" );
		status.button_message1		= GameTextUtil.GetText( "BTN_HAI" );
		status.button_message2		= GameTextUtil.GetText( "BTN_IIE" );
		
		// The dialog's back button is off; the back key is read in Update instead.
		status.backbutton_enable	= false;
		status.wall_enable			= true;
		
		m_DialogFriend = Singleton<DialogManager>.Instance.DialogRequestOpen( status );
		// Auto close is off so the dialog stays up while the packet is pending.
		m_DialogFriend.SetButtonSelectAutoClose( false );
	}
	
	
	#endregion // OVERRIDES
}
