using UnityEngine;

/// <summary>
/// Dialog step for a pending friend request: accept sends FriendConsent, delete asks for
/// confirmation and sends FriendRefusal, and each server result maps to its own error dialog.
/// Update handles one state per frame in a fixed priority order, returning after each.
/// </summary>
public class MainMenuDialogSeqFriendConsent : LayoutSwitchSeq
{
	//	協定扱い
	uint m_PacketUniqueID;
	uint m_PacketUniqueIDRefusal;
	Dialog m_DeleteChkDialog = null;

	Dialog m_Dialog = null;
	Dialog m_DialogFriendMax = null;

	Dialog m_DialogFriend = null;

	//*************************************************************
	//
	//*************************************************************
	public void Update()
	{
		// Nothing runs until the layout switch reports ready; every state below waits on it.
		if (LayoutSwitchUpdate() == false) return;

		//	Dialog制御
		if (m_DialogFriendMax != null)
		{
			// The shop-extension dialog is checked first so that no packet or other dialog is
			// handled while it is up.
			if (m_DialogFriendMax.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();

				// Button 01 is the extension button: it moves to the shop root. Any other button
				// only ends the dialog.
				if (m_DialogFriendMax.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					//	遷移
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);

					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
				m_DialogFriendMax = null;
			}
			else
			{
				//	常時走らせて良いと思う
				if (Input2DManager.Instance.m_BackButonInputTrigger == true)
				{
					m_DialogFriendMax.Close();
					m_DialogFriendMax = null;

					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
				}
			}
			return;
		}
		//	Dialog制御
		if (m_Dialog != null)
		{
			// Any button on a plain error dialog ends the whole dialog step; the dialog is not
			// closed here, only dropped.
			if (m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				m_Dialog = null;

				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			else
			{
				//	常時走らせて良いと思う
				if (Input2DManager.Instance.m_BackButonInputTrigger == true)
				{
					m_Dialog.Close();
					m_Dialog = null;

					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
				}
			}
			return;
		}
		//	削除確認ダイアログ起動
		if (m_DeleteChkDialog != null)
		{
			if (m_DeleteChkDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				// Yes sends the refusal and keeps the dialog step open so the packet branch below
				// can show its result; only No ends the step here.
				if (m_DeleteChkDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					uint[] user_ids = new uint[1];
					user_ids[0] = MainMenuParam.m_DialogFriendConsent.user_id;		//	フレンド削除リクエスト送信

					m_PacketUniqueIDRefusal = ServerDataUtilSend.SendPacketAPI_FriendRefusal(user_ids);
				}
				else if (m_DeleteChkDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02)
				{
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
				}
				m_DeleteChkDialog = null;
			}
			else
			{
				if (Input2DManager.Instance != null)
				{
					//	常時走らせて良いと思う
					if (Input2DManager.Instance.m_BackButonInputTrigger == true)
					{
						m_DeleteChkDialog.Close();
						m_DeleteChkDialog = null;

						Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					}
				}
			}
			return;
		}
		//	確認ダイアログ
		if (m_PacketUniqueID != 0)
		{
			//	完了してない場合は帰る
			if (ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false)
			{
				// Still waiting on the server; the request dialog stays up until the reply
				// arrives.
				return;
			}
			//  DialogFriend発生中の場合はクローズする
			if (m_DialogFriend != null)
			{
				// The request dialog is kept open during the request and closed only once the
				// reply is in, whatever the result.
				m_DialogFriend.Close();
				m_DialogFriend = null;
			}
			//	ズレのチェック
			PacketDataResult result = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
			// A null result means no response at all, so no code is available to show.
			if (result == null)
			{
				//	通信できない(エラー番号省略)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE",
													"ERROR_MSG_WIDEUSE",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SEARCH_NONE ||
				result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_USER_NONE)
			{
				//	エラー(非登録IDです)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("FRIEND_SEARCH_ERR_NO_USER_TITLE",
													"FRIEND_SEARCH_ERR_NO_USER",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_ME)
			{
				//	エラー(自分のIDを検索)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("FRIEND_SEARCH_ERR_SELF_TITLE",
													"FRIEND_SEARCH_ERR_SELF",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_FULL_ME)
			{
				//	エラー(申請上限記録)
				//	⇒シーケンス
				//	⇒表示
				m_DialogFriendMax = DialogManager.Open2B("ERROR_FRIEND_REQ_FULL_ME_TITLE",
													"ERROR_FRIEND_REQ_FULL_ME",
													"BTN_EXTENSION",
													"BTN_RETURN",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_CANCELED)
			{
				//	エラー(申請取消記録)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_CANCELED_TITLE",
													"ERROR_FRIEND_REQ_CANCELED",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_FULL_HIM)
			{
				//	エラー(相手フルです)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_FULL_HIM_TITLE",
													"ERROR_FRIEND_REQ_FULL_HIM",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_FRIEND)
			{
				//	エラー(もう友達)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_ALREADY_TITLE",
													"ERROR_FRIEND_REQ_ALREADY",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_RECEIVED)
			{
				//	エラー(申請重複)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_RECEIVED_TITLE",
													"ERROR_FRIEND_REQ_RECEIVED",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE || result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE2)
			{
				//	エラー(もう結論出している)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_WAITING_TITLE",
													"ERROR_FRIEND_REQ_WAITING",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				//	失敗(エラー番号表示 : 本当に申し訳ないけどソースがここから物理的に遠すぎるので個別表示は手抜かった)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE",
													"ERROR_MSG_WIDEUSE",
													"BTN_OK",
													true,
													true);
			}
			//  エラーだったらここでシーケンスに戻る
			if (m_Dialog != null || m_DialogFriendMax != null)
			{
				// An error leaves the packet id cleared and the error dialog in charge; the step
				// ends when that dialog's button is pressed.
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
				return;
			}
			//	Listデータの更新(フレンド削除分を詰める)
			if (ServerDataParam.m_RecvPacketFriendConsent != null)
			{
				if (ServerDataParam.m_RecvPacketFriendConsent.result != null)
				{
					// The reply's friend list replaces the stored list, dropping entries that no
					// longer exist.
					Singleton<UserDataAdmin>.Instance.m_StructFriendList = UserDataAdmin.FriendListClipNotExist(ServerDataParam.m_RecvPacketFriendConsent.result.friend);
				}
			}

			//	破棄
			ServerDataParam.m_RecvPacketFriendConsent = null;
			// Clear the received packet and id before moving on so a later frame cannot process
			// this reply twice.
			m_PacketUniqueID = 0;

			//	遷移
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();

			SoundUtil.PlaySE(SEID.SE_MENU_OK2);

			//	チュートリアルがなかったら戻り先を合わせる
			if (Singleton<TutorialManager>.Instance != null)
			{
				// While tutorials are unfinished, go straight back to the waiting list; otherwise
				// go through the achievement screen, which returns to that list afterwards.
				if (Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
				{
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME, false, false);
				}
				else
				{
					MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME;
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
				}
			}
			else
			{
				// Without a tutorial manager the achievement route is taken, the same as when all
				// tutorials are finished.
				MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
			}
			return;
		}
		//	確認ダイアログ
		if (m_PacketUniqueIDRefusal != 0)
		{
			//	完了してない場合は帰る
			if (ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueIDRefusal) == false)
			{
				return;
			}
			//	ズレのチェック
			PacketDataResult result = ServerDataUtilSend.GetPacketResult(m_PacketUniqueIDRefusal);
			if (result == null)
			{
				//	通信できない(エラー番号省略)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE",
													"ERROR_MSG_WIDEUSE",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SEARCH_NONE ||
				result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_USER_NONE)
			{
				//	エラー(非登録IDです)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("FRIEND_SEARCH_ERR_NO_USER_TITLE",
													"FRIEND_SEARCH_ERR_NO_USER",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_ME)
			{
				//	エラー(自分のIDを検索)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("FRIEND_SEARCH_ERR_SELF_TITLE",
													"FRIEND_SEARCH_ERR_SELF",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_FULL_ME)
			{
				//	エラー(申請上限記録)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_FULL_ME_TITLE",
													"ERROR_FRIEND_REQ_FULL_ME",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_FULL_HIM)
			{
				//	エラー(相手フルです)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_FULL_HIM_TITLE",
												"ERROR_FRIEND_REQ_FULL_HIM",
												"BTN_OK",
												true,
												true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_FRIEND)
			{
				//	エラー(もう友達)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_ALREADY_TITLE",
													"ERROR_FRIEND_REQ_ALREADY",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_RECEIVED)
			{
				//	エラー(申請重複)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_RECEIVED_TITLE",
													"ERROR_FRIEND_REQ_RECEIVED",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_CANCELED)
			{
				//	エラー(申請取消記録)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_CANCELED_TITLE",
													"ERROR_FRIEND_REQ_CANCELED",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE || result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE2)
			{
				//	エラー(もう結論出している)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_WAITING_TITLE",
													"ERROR_FRIEND_REQ_WAITING",
													"BTN_OK",
													true,
													true);
			}
			else if (result.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				//	失敗(エラー番号表示 : 本当に申し訳ないけどソースがここから物理的に遠すぎるので個別表示は手抜かった)
				//	⇒シーケンス
				//	⇒表示
				m_Dialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE",
													"ERROR_MSG_WIDEUSE",
													"BTN_OK",
													true,
													true);
			}
			//  エラーだったらここでシーケンスに戻る
			if (m_Dialog != null)
			{
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueIDRefusal = 0;
				return;
			}
			//	Listデータの更新(フレンド削除分を詰める)
			if (ServerDataParam.m_RecvPacketFriendRefusal != null)
			{
				if (ServerDataParam.m_RecvPacketFriendRefusal.result != null)
				{
					Singleton<UserDataAdmin>.Instance.m_StructFriendList = UserDataAdmin.FriendListClipNotExist(ServerDataParam.m_RecvPacketFriendRefusal.result.friend);
				}
			}

			//	破棄
			ServerDataParam.m_RecvPacketFriendRefusal = null;
			m_PacketUniqueIDRefusal = 0;

			//	遷移
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();

			// A successful refusal plays the NG sound, not the OK sound consent uses.
			SoundUtil.PlaySE(SEID.SE_MENU_NG);

			if (Singleton<TutorialManager>.Instance != null)
			{
				if (Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
				{
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME, false, false);
				}
				else
				{
					MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME;
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
				}
			}
			else
			{
				MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
			}
			return;
		}
		// The request dialog has three buttons: 01 accept, 02 back, 03 delete; the back key counts
		// as 02.
		if (m_DialogFriend != null)
		{
			//	フレンド許可
			if (m_DialogFriend.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
			{
				//	通信(確認ダイアログの表示場所へ)
				uint[] user_ids = new uint[1];
				// The request dialog is left open while the packet is in flight; the consent
				// branch closes it on the reply.
				user_ids[0] = MainMenuParam.m_DialogFriendConsent.user_id;

				//	フレンド許可リクエスト送信
				m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_FriendConsent(user_ids);
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
			else
			{
				//	閉じる
				bool bClose = false;
				//	キャンセル
				if (Input2DManager.Instance.m_BackButonInputTrigger == true) bClose = true;
				//	戻る
				if ((m_DialogFriend.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02)) bClose = true;

				if (bClose)
				{
					// Close the request dialog before opening the confirmation so only one dialog
					// is shown at a time.
					if (m_DialogFriend != null)
					{
						m_DialogFriend.Close();
						m_DialogFriend = null;
					}
					
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();

					SoundUtil.PlaySE(SEID.SE_MENU_RET);
					return;
				}
				else if (m_DialogFriend.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_03)
				{
					//	フレンド拒否の押下エラー表示
					//	Dialog終了
					if (m_DialogFriend != null)
					{
						m_DialogFriend.Close();
						m_DialogFriend = null;
					}
					//	削除確認ダイアログ起動
					
					m_DeleteChkDialog = DialogManager.Open2B("FRIEND_DIALOG_REFUSAL",
														"FRIEND_DIALOG_REFUSAL_DETAIL",
														"BTN_HAI",
														"BTN_IIE",
														true,
														true);
					
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					return;
				}			
			}
		}
	}
	//*************************************************************
	//
	//*************************************************************
	protected override void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting(bActive);

		// Setup runs only on activation; deactivation only passes through to the base.
		if( bActive == false )	return;

		// Reset so no packet from an earlier visit is read as pending.
		m_PacketUniqueID = 0;
		//--------------------------------
		//	パラメータのチェック
		//--------------------------------
		if( MainMenuParam.m_DialogFriendConsent == null )
		{
			//	通信ミス
			Debug.LogError("Friend Param None!!");
			// Without friend data no dialog opens and Update stays idle.
			return;
		}

		DialogUnitStatus dus = new DialogUnitStatus();

		dus.friend_status = MainMenuParam.m_DialogFriendConsent;
		dus.main_message = GameTextUtil.GetText("FRIEND_DIALOG_CONSENT_DETAIL");
		dus.button_message1 = GameTextUtil.GetText("BTN_HAI");
		dus.button_message2 = GameTextUtil.GetText("BTN_IIE");
		dus.button_message3 = GameTextUtil.GetText("BTN_DELETE");
		dus.backbutton_enable = false;
		dus.wall_enable = true;

		m_DialogFriend = Singleton<DialogManager>.Instance.DialogRequestOpen(dus);
		// The dialog must stay open after a button press so Update can read m_DialogPushButton and
		// decide when to close it.
		m_DialogFriend.SetButtonSelectAutoClose(false);
	}
}
