/*
 * Runs the confirmation and server request for opening one present, MainMenuParam.m_PresentOpen.
 * LayoutSwitchSetting builds a message from the present's text, its contents and its time limit,
 * then opens a two-button dialog. Update works in three phases, checked in order each frame: a
 * pending error dialog, a request in flight, then the confirmation dialog. Pressing open sends the
 * request. On success it updates user data, checks that the present really left the list, and
 * moves to the achievement clear sequence. Failures show an error dialog, and dismissing it goes
 * to the friend info sequence.
 */
using UnityEngine;

//----------------------------------------------------------------
// Dialog SEQ Build
//----------------------------------------------------------------
public class MainMenuDialogSeqPresentOpen : LayoutSwitchSeq 
{
	/// <summary>
	/// Nonzero while an open request is in flight. Update waits on it and resets it to zero once
	/// the result is handled.
	/// </summary>
	private uint	m_PacketUniqueID = 0;

	/// <summary>
	/// Confirmation dialog; it stays open as a loading view while the request runs.
	/// </summary>
	private Dialog	m_Dialog = null;
	/// <summary>
	/// Error dialog. While it is set, Update handles nothing else.
	/// </summary>
	private Dialog	m_DialogError = null;

	public void Update () 
	{
		if( LayoutSwitchUpdate() == false )
		{
			return;
		}
		
		if( m_DialogError != null )
		{
			//----------------
			//はいボタン判定
			if( m_DialogError.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
			}
			else
			{
				// Any button press on the error dialog clears the reference.
				m_DialogError = null;
			}
			
			//キャンセルボタン判定
			if( m_DialogError != null )
			{
				bool cancel_close = false;
				if( Input2DManager.Instance.m_BackButonInputTrigger )
				{
					cancel_close = true;
				}
				if( cancel_close == true )
				{
					m_DialogError.Close();
					m_DialogError = null;
				}
			}
			//----------------
			
			if( m_DialogError == null )
			{
				//センサーボタンの場合はSE再生しない
				if( Input2DManager.Instance.m_BackButonInputTrigger == true )
				{
					// The return sound plays only for the hardware back input, not for a dialog
					// button press.
					SoundUtil.PlaySE( SEID.SE_MENU_RET );
				}

				//制限表示
				MainMenuManager.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_FRIEND_INFO );
				MainMenuDialogManager.Instance.DialogEnd();
			}

			return;
		}
		
		if( m_PacketUniqueID != 0 )
		{
			//パケット通信待機
			if ( !ServerDataUtilSend.CheckPacketFinish( m_PacketUniqueID ) )
			{
				// Returning here each frame while the request runs keeps m_Dialog's pressed button
				// from sending a second request.
				return;
			}
			
			//ローディングダイアログを閉じる
			
			m_Dialog.Close();
			m_Dialog = null;
			
			PacketDataResult PacketResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
			
			//----------------
			//パケットエラーチェック
			if( PacketResult == null )
			{
				// A null result gets the same generic error as an unrecognised failure code.
				m_DialogError = DialogManager.Open1B( "ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true );
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				
				m_PacketUniqueID = 0;
				return;
			}
			//----------------
			
			//----------------
			//ロード失敗エラー
			if( PacketResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_PRESENT_NONE ||
			    PacketResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_PRESENT_SERIAL_ERR )
			{
				// No-present and serial errors share one message, open-NG has its own, and any
				// other non-success code gets the generic one.
				m_DialogError = DialogManager.Open1B( "ERROR_PRESENT_NONE_TITLE", "ERROR_PRESENT_NONE", "BTN_OK", true, true );
				SoundUtil.PlaySE( SEID.SE_MENU_NG );

				m_PacketUniqueID = 0;
				return;
			}
			else if( PacketResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_PRESENT_OPEN_NG )
			{
				m_DialogError = DialogManager.Open1B( "ERROR_PRESENT_OPEN_NG_TITLE", "ERROR_PRESENT_OPEN_NG", "BTN_OK", true, true );
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				
				m_PacketUniqueID = 0;
				return;
			}
			else if( PacketResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS )
			{
				m_DialogError = DialogManager.Open1B( "ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true );
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				
				m_PacketUniqueID = 0;
				return;
			}
			//----------------

			// ユーザーデータに反映
			if( ( ServerDataParam.m_RecvPacketPresentOpen != null ) && 
			   ( ServerDataParam.m_RecvPacketPresentOpen.result != null ) )
			{
				// Takes the player data from the response, refreshes party data, and stores the
				// present list clipped by time limit.
				UserDataAdmin.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketPresentOpen.result.player;
				UserDataAdmin.Instance.ConvertPartyAssing();
				UserDataAdmin.Instance.m_StructPresentList = UserDataAdmin.PresentListClipTimeLimit( ServerDataParam.m_RecvPacketPresentOpen.result.present );
			}
		
			// The received packet is cleared so a later open does not reuse it.
			ServerDataParam.m_RecvPacketPresentOpen = null;
			m_PacketUniqueID = 0;

			// 取得済みプレゼントチェック
			if( MainMenuParam.m_PresentOpen != null )
			{
				// バルクで既にプレゼント取得されている場合NG
				bool nowOpen = false;
				if( UserDataAdmin.Instance.m_StructPresentList != null )
				{
					// If the opened serial id still appears in the refreshed list, the open is
					// treated as refused and shows the open-NG error.
					for( int i = 0; i < UserDataAdmin.Instance.m_StructPresentList.Length; i++ )
					{
						if( UserDataAdmin.Instance.m_StructPresentList[i] == null )
						{
							continue;
						}
						
						if( UserDataAdmin.Instance.m_StructPresentList[ i ].serial_id == MainMenuParam.m_PresentOpen.serial_id )
						{
							nowOpen = true;
						}
					}
				}
				
				if( nowOpen == true )
				{
					m_DialogError = DialogManager.Open1B( "ERROR_PRESENT_OPEN_NG_TITLE", "ERROR_PRESENT_OPEN_NG", "BTN_OK", true, true );
					SoundUtil.PlaySE( SEID.SE_MENU_NG );
					
					m_PacketUniqueID = 0;
					return;
				}
			}
			m_PacketUniqueID = 0;

			//ダイアログ終了
			MainMenuDialogManager.Instance.DialogEnd();
			//実績選択
			MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_FRIEND_INFO;
			// On success the achievement clear sequence runs next, with friend info set as the
			// page after it.
			MainMenuManager.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR );

			SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
			
			return;
		}
		
		//----------------
		if( m_Dialog != null )
		{
			if( m_Dialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
			{
				// The request carries a one-element id array holding the selected present's serial
				// id. m_Dialog is not closed here.
				long[] present_id = new long[1];
				present_id[ 0 ] = MainMenuParam.m_PresentOpen.serial_id;
				m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_PresentOpen( present_id );

				SoundUtil.PlaySE( SEID.SE_MENU_OK );
			}
			else
			{
				//キャンセルボタン判定
				bool cancel_close = false;
				// The return button and back input both cancel without sending anything.
				if( Input2DManager.Instance.m_BackButonInputTrigger || 
				    m_Dialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02 )
				{
					cancel_close = true;
				}
				if( cancel_close == true )
				{
					m_Dialog.Close();
					m_Dialog = null;
					
					//ダイアログ終了
					MainMenuDialogManager.Instance.DialogEnd();
					SoundUtil.PlaySE( SEID.SE_MENU_RET );
				}

			}
		}
		//----------------
	}

	protected override void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting( bActive );
		
		if( bActive == false )
		{
			return;
		}
		
		// Cleared on each activation so Update starts in the confirmation phase.
		m_PacketUniqueID = 0;

		// プレゼント情報の存在チェック
		if( MainMenuParam.m_PresentOpen == null )
		{
			Debug.LogError( "Friend Param None!!" );
			
			return;
		}

		// メッセージ生成
		string message = string.Empty;
		
		// プレゼントメッセージ
		message += MainMenuParam.m_PresentOpen.message;
		
		// 最後の↓プレゼント列挙↓の間の改行
		if( message.Length > 0 )
		{
			// The blank line separates the present's text from the contents line. It is skipped
			// when the present has no text.
			message += "\n\n";
		}
		
		// プレゼント列挙
		switch( MainMenuParam.m_PresentOpen.present_type )
		{
		case (uint)MasterDataDefineConvert.PresentType.PRESENT_TYPE_UNIT:	
			// ユニットは何かしらの配布に合わせて後で出す
			break;
		case (uint)MasterDataDefineConvert.PresentType.PRESENT_TYPE_MONEY:	
			message += string.Format( GameTextUtil.GetText("PRESENT_DETAIL_MONEY"), MainMenuParam.m_PresentOpen.present_value0 );
			break;
		case (uint)MasterDataDefineConvert.PresentType.PRESENT_TYPE_FP:	
			message += string.Format( GameTextUtil.GetText("PRESENT_DETAIL_FP"), MainMenuParam.m_PresentOpen.present_value0 );
			break;
		case (uint)MasterDataDefineConvert.PresentType.PRESENT_TYPE_TIP:	
			// Tip and stone presents both use the stone detail text with present_value0 as the
			// amount.
			message += string.Format( GameTextUtil.GetText("PRESENT_DETAIL_STONE"), MainMenuParam.m_PresentOpen.present_value0 );
			break;
		case (uint)MasterDataDefineConvert.PresentType.PRESENT_TYPE_COIN_TICKET: 
			message += string.Format( GameTextUtil.GetText("PRESENT_DETAIL_TICKET"), MainMenuParam.m_PresentOpen.present_value0 );
			break;
		case (uint)MasterDataDefineConvert.PresentType.PRESENT_TYPE_STONE:	
			message += string.Format( GameTextUtil.GetText("PRESENT_DETAIL_STONE"), MainMenuParam.m_PresentOpen.present_value0 );
			break;
		case (uint)MasterDataDefineConvert.PresentType.PRESENT_TYPE_UNIT_CNT:
			// 一点掛けで、ユニット取得
			MasterDataParamChara pPresentUnitName = MasterDataUtil.GetCharaParamFromID( MainMenuParam.m_PresentOpen.present_value0 );
			if ( pPresentUnitName != null )
				message += string.Format( GameTextUtil.GetText("PRESENT_DETAIL_UNIT_CNT"), pPresentUnitName.name, MainMenuParam.m_PresentOpen.present_value1, 1 );
			else	// 一応
				message += string.Format( GameTextUtil.GetText("PRESENT_DETAIL_UNIT_CNT"), "????", 1, 1 );
			
			break;
		case (uint)MasterDataDefineConvert.PresentType.PRESENT_TYPE_SOULCRYSTAL:
			break;
		default:
			break;
		}
		
		// プレゼントタイムリミットの確認
		int year = 0;
		int month = 0;
		int day = 0;
		if( MainMenuParam.m_PresentOpen.delete_timing == (long)ServerDataDefine.PRESENT_TIMESTAMP_LIFETIME.CLIENT_LIFETIME30 )
		{	// 30日に設定
			// Thirty days are added to the local send time. A present sent on March 5 shows April
			// 4 as its limit.
			System.DateTime time = TimeUtil.ConvertServerTimeToLocalTime( MainMenuParam.m_PresentOpen.send_timing );
			time = time.AddDays( 30 );
			
			year = time.Year;
			month = time.Month;
			day = time.Day;
			message += "\n\n" + string.Format( GameTextUtil.GetText("PRESENT_TIME_LIMIT"), year, month, day );
			
			Debug.LogError( "Present TimeLimit 30 " );
		}
		else if( MainMenuParam.m_PresentOpen.delete_timing == (long)ServerDataDefine.PRESENT_TIMESTAMP_LIFETIME.CLIENT_LIFETIME_FREE )
		{	// 無制限
			message += "\n\n" + GameTextUtil.GetText("PRESENT_TIME_LIMIT_FREE");
		}
		else
		{	// 指定時間
			// Otherwise delete_timing is itself the server deadline, converted to local time.
			System.DateTime time = TimeUtil.ConvertServerTimeToLocalTime( (ulong)MainMenuParam.m_PresentOpen.delete_timing );
			
			year = time.Year;
			month = time.Month;
			day = time.Day;
			message += "\n\n" + string.Format( GameTextUtil.GetText("PRESENT_TIME_LIMIT"), year, month, day );
		}

		//----------------
		//ダイアログコンテンツ生成
		MultiDialogStatus dialogCont = new MultiDialogStatus();
		
		dialogCont.SetParamDialog2BBig( GameTextUtil.GetText("FRIEND_INFO_DIALOG_TITLE"),
		                             message,
		                             "FRIEND_INFO_DIALOG_BTN_OPEN",
		                             "BTN_RETURN",
		                             true );
		// Twelve main lines give the long message room in the big dialog.
		dialogCont.main_lines = 12;
		// Update plays its own sound for each outcome, so the dialog's button sounds are turned
		// off.
		dialogCont.button_se = SEID.SE_NONE;
		dialogCont.backbutton_se = SEID.SE_NONE;
		m_Dialog = DialogManager.Instance.DialogRequestOpen( dialogCont );
		// Auto-close is off so the dialog stays open after open is pressed and serves as the
		// loading view.
		m_Dialog.SetButtonSelectAutoClose(false);
		//----------------
	}
}
