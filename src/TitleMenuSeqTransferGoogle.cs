/*
 * Restores a save through a linked Google Play Games account, driven entirely by polling in
 * Update. Read from the bottom of Update upward: once sign-in finishes, a saved-game load is
 * requested; loaded data of exactly 32 ASCII characters is sent to the server in a link check; the
 * reply opens a confirmation dialog showing the linked player; confirming starts
 * SaveTransferExecGoogle, whose result ends in a success or failure dialog. Blocks nearer the top
 * of Update return first, so a later stage holds back the earlier ones. Dismissing the failure
 * dialog returns to SEQ_WAIT_INPUT.
 */
using UnityEngine;
public class TitleMenuSeqTransferGoogle : LayoutSwitchSeq {

	private Dialog m_TransferCheckDialog = null;
	private uint m_TransferCheckPacketUniqueID = 0;

	private Dialog m_DialogSuccess = null;
	private Dialog m_DialogFailed = null;

	private uint m_TransferPacketID = 0;

	private SaveTransferExecGoogle m_TransferExecGoogle = null;

	/// <summary>
	/// True while a saved-game load is pending; Update polls its status each frame.
	/// </summary>
	private bool m_RequestSavedGames = false;

	/// <summary>
	/// The ID read from the saved game, kept from sending the link check until the confirm, then
	/// cleared once the transfer request is made.
	/// </summary>
	private string m_TransferSnsID = null;

	protected override void Start() {
		base.Start();
	}

	// Update is called once per frame
	public void Update () {

		if (!LayoutSwitchUpdate()) {
			return;
		}

		// Either a pressed button or the back key leaves the page for SEQ_WAIT_INPUT; only the
		// back key also closes the dialog and plays the return sound here.
		if (m_DialogFailed != null) {
			if (m_DialogFailed.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
				m_DialogFailed = null;
				Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_WAIT_INPUT);
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger) {
				m_DialogFailed.Close();
				m_DialogFailed = null;

				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				
				Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_WAIT_INPUT);
			}
			return;
		}
		if (m_DialogSuccess != null) {
			if (m_DialogSuccess.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
				m_DialogSuccess = null;

				// タイトルへ戻る
				if (m_TransferExecGoogle != null) {
					m_TransferExecGoogle.TransferSuccessGotoTitle();
				}
			}
			return;
		}
		// After a final result, the packet ID is cleared and the dialogs above take over.
		// TransferSuccessGotoTitle is called only when the success dialog is dismissed.
		if (m_TransferPacketID != 0 && m_TransferExecGoogle != null) {
			m_TransferExecGoogle.TransferUpdate();

			if (m_TransferExecGoogle.m_TransferResult == SaveTransferExecGoogle.TRANSFER_EXEC_GOOGLE_RESULT.WORKING) {
				return;
			}
			else if (m_TransferExecGoogle.m_TransferResult != SaveTransferExecGoogle.TRANSFER_EXEC_GOOGLE_RESULT.SUCCESS) {
				if (m_TransferExecGoogle.m_TransferResult == SaveTransferExecGoogle.TRANSFER_EXEC_GOOGLE_RESULT.ERROR_USER_ID) {
					m_DialogFailed = DialogManager.Open1B(
						"DIALOG_TRANSFER_BACKUP_NONE_TITLE", 
						"DIALOG_TRANSFER_BACKUP_NONE_DETAIL", 
						"BTN_OK", 
						true,
						true);

					SoundUtil.PlaySE(SEID.SE_MENU_NG);
				}
				else {
					m_DialogFailed = DialogManager.Open1B(
						"ERROR_MSG_WIDEUSE_TITLE", 
						"ERROR_MSG_WIDEUSE", 
						"BTN_OK", 
						true,
						true);

					SoundUtil.PlaySE(SEID.SE_MENU_NG);
				}
			}
			else {
				LocalSaveManager.RefreshTransfer();

				m_DialogSuccess = DialogManager.Open1B_Middle(
					"DIALOG_TRANSFER_BACKUP_LOAD_FIX_TITLE", 
					"DIALOG_TRANSFER_BACKUP_LOAD_FIX_DETAIL", 
					"BTN_OK", 
					true,
					true);
			}

			m_TransferPacketID = 0;
			return;
		}
		if (m_TransferCheckPacketUniqueID != 0) {
			// Nothing below runs until every outstanding packet has finished, so the reply read
			// below is complete.
			bool send_finish = ServerDataUtilSend.CheckPacketFinishAll();
			if (!send_finish) {
				return;
			}

			if (m_TransferCheckDialog != null) {
				if (m_TransferCheckDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
					// Button 01 is the decision button, passed first to Open2B_Middle_Direct
					// below, and it starts the transfer with the stored ID. The other button, like
					// the back key, returns to the transfer menu rather than the title wait
					// screen.
					if (m_TransferCheckDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01) {
						SoundUtil.PlaySE(SEID.SE_MENU_OK2);

						// 引継ぎ開始
						if (m_TransferExecGoogle == null) {
							m_TransferExecGoogle = new SaveTransferExecGoogle();
						}
						m_TransferPacketID = m_TransferExecGoogle.TransferRequest(m_TransferSnsID);
						m_TransferSnsID = null;
					}
					else {
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_TRANSFER_MENU);
					}
					m_TransferCheckDialog = null;
				}
				else if (Input2DManager.Instance.m_BackButonInputTrigger) {
					SoundUtil.PlaySE(SEID.SE_MENU_RET);

					m_TransferCheckDialog.Close();
					m_TransferCheckDialog = null;

					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_TRANSFER_MENU);
				}
			}
			else if (m_TransferSnsID != null) {
				PacketDataResult packdata_info = ServerDataUtilSend.GetPacketResult(m_TransferCheckPacketUniqueID);
				if (packdata_info != null) {
					if (packdata_info.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS ||
						ServerDataParam.m_RecvPacketCheckSnsLink == null ||
						ServerDataParam.m_RecvPacketCheckSnsLink.result == null) {
						m_DialogFailed = DialogManager.Open1B(
							"ERROR_MSG_WIDEUSE_TITLE", 
							"ERROR_MSG_WIDEUSE", 
							"BTN_OK", 
							true,
							true);
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
					}
					else {
						if (ServerDataParam.m_RecvPacketCheckSnsLink.result.player != null) {
							if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id ==
								ServerDataParam.m_RecvPacketCheckSnsLink.result.player.user.user_id) {
								m_DialogFailed = DialogManager.Open1B(
									"DIALOG_TRANSFER_BACKUP_EQUAL_TITLE", 
									"DIALOG_TRANSFER_BACKUP_EQUAL_DETAIL", 
									"BTN_OK", 
									true,
									true);

								SoundUtil.PlaySE(SEID.SE_MENU_NG);
							}
							else {
								// The detail text takes three values in order: the displayed form
								// of the linked user ID, the user name, and the rank converted to
								// a string.
								string detail_str = string.Format(
									GameTextUtil.GetText(
										"DIALOG_TRANSFER_BACKUP_DETAIL_DETAIL"), 
										UnityUtil.CreateDrawUserID(ServerDataParam.m_RecvPacketCheckSnsLink.result.player.user.user_id), 
										ServerDataParam.m_RecvPacketCheckSnsLink.result.player.user.user_name, 
										System.Convert.ToString(ServerDataParam.m_RecvPacketCheckSnsLink.result.player.rank));
								m_TransferCheckDialog = DialogManager.Open2B_Middle_Direct(
									GameTextUtil.GetText("DIALOG_TRANSFER_BACKUP_DETAIL_TITLE"), 
									detail_str, 
									"BTN_DECISION", 
									"BTN_RETURN", 
									true,
									false);
							}
						}
						else {
							m_DialogFailed = DialogManager.Open1B(
								"DIALOG_TRANSFER_BACKUP_NONE_TITLE", 
								"DIALOG_TRANSFER_BACKUP_NONE_DETAIL", 
								"BTN_OK", 
								true,
								true);
							SoundUtil.PlaySE(SEID.SE_MENU_NG);
						}

						// The stored reply is dropped after use, so a later check does not start
						// from it.
						ServerDataParam.m_RecvPacketCheckSnsLink = null;
					}
				}
				else {
					m_DialogFailed = DialogManager.Open1B(
						"ERROR_MSG_WIDEUSE_TITLE", 
						"ERROR_MSG_WIDEUSE", 
						"BTN_OK", 
						true,
						true);
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
				}
			}

			// This resets the menu-wide copy. This page's m_TransferCheckPacketUniqueID stays set
			// after the confirm, so the page waits here while the title reloads; the reply is read
			// once, while the link code waits for it.
			MainMenuParam.m_TransferCheckPacketUniqueID = 0;
			return;
		}
		if (m_RequestSavedGames) {
			if (PlayGameServiceUtil.IsSavedDataStatus() == ESAVED_DATA_STATUS.DATA_LOADING) {
				return;
			}
			else if (PlayGameServiceUtil.IsSavedDataStatus() == ESAVED_DATA_STATUS.DATA_LOAD_FAILED ||
					 PlayGameServiceUtil.IsSavedDataStatus() == ESAVED_DATA_STATUS.TIME_OUT_ERROR) {
				m_DialogFailed = DialogManager.Open1B(
					"ERROR_MSG_WIDEUSE_TITLE", 
					"ERROR_MSG_WIDEUSE", 
					"BTN_OK", 
					true,
					true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else {
				// The data is decoded as ASCII and accepted only at exactly 32 characters; missing
				// data, empty data and any other length are all reported as no backup found.
				byte[] last_load = PlayGameServiceUtil.GetLastLoadData();

				bool find_data = false;
				string load_data_str = string.Empty;
				if (last_load != null && last_load.Length > 0) {
					load_data_str = System.Text.Encoding.ASCII.GetString(last_load);

					if (load_data_str.Length == 32) {
						find_data = true;
					}
				}

				if (find_data) {
					// データ引継ぎ確認通信処理
					m_TransferSnsID = load_data_str;
					// The ID is kept for the confirm step, and the returned packet ID moves Update
					// into the link-check block above from the next frame.
					m_TransferCheckPacketUniqueID = ServerDataUtilSend.SendPacketAPI_CheckSnsLink(load_data_str);
				}
				else {
					m_DialogFailed = DialogManager.Open1B(
						"DIALOG_TRANSFER_BACKUP_NONE_TITLE", 
						"DIALOG_TRANSFER_BACKUP_NONE_DETAIL", 
						"BTN_OK", 
						true,
						true);
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
				}
			}

			m_RequestSavedGames = false;
		}

		// LayoutSwitchSetting starts sign-in when needed; this waits for it to finish before
		// checking whether it succeeded.
		if (!PlayGameServiceUtil.SignInFinished()) {
			return;
		}

		if (!PlayGameServiceUtil.isSignedIn()) {
			m_DialogFailed = DialogManager.Open1B(
				"DIALOG_TRANSFER_LOGIN_FAILED_TITLE", 
				"DIALOG_TRANSFER_LOGIN_FAILED_DETAIL", 
				"BTN_OK", 
				true,
				true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
		}
		else {
			// A refused load request shows the general error; an accepted one is polled through
			// m_RequestSavedGames on later frames.
			if (!PlayGameServiceUtil.SavedGameDataLoadRequest("DivineGate_TransferID")) {
				m_DialogFailed = DialogManager.Open1B(
					"ERROR_MSG_WIDEUSE_TITLE", 
					"ERROR_MSG_WIDEUSE", 
					"BTN_OK", 
					true,
					true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else {
				m_RequestSavedGames = true;
			}
		}
	}

	// レイアウト切り替わり開始
	protected override void LayoutSwitchSetting(bool bActive) {
		base.LayoutSwitchSetting(bActive);
		if (!bActive) {
			return;
		}

		if (!PlayGameServiceUtil.isSignedIn()) {
			// 切れてたらログインしなおす
			PlayGameServiceUtil.SignIn();
		}

		// Resetting the stage fields here lets a revisited page start again from sign-in and the
		// saved-game load.
		m_TransferCheckPacketUniqueID = 0;
		m_TransferCheckDialog = null;

		m_DialogSuccess = null;
		m_DialogFailed = null;

		m_RequestSavedGames = false;
		m_TransferSnsID = null;
	}
}
