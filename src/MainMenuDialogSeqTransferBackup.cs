/*
 * Asks the player whether to restore a transfer ID from cloud saved games, then runs a per-frame
 * state machine. LayoutSwitchSetting opens a two-button question and enters BACKUP_QUESTION.
 * Update then signs in if needed, requests the saved slot, waits for the load, and starts a server
 * request whose packet ID it leaves in MainMenuParam. Each terminal branch ends with
 * MainMenuDialogManager.DialogEnd. Before another dialog opens or the sequence ends, m_Dialog is
 * closed and nulled.
 */
using UnityEngine;

public class MainMenuDialogSeqTransferBackup : LayoutSwitchSeq
{
	public enum PROC_TRANSFER_BACKUP : byte
	{
		NONE = 0,
		BACKUP_QUESTION,
		PLAY_SERVICES_SIGNIN,
		SAVED_GAMES_LOADING,
		CLOSE
	}

	/// <summary>
	/// Current step. It stays NONE until LayoutSwitchSetting activates the layout, and becomes
	/// CLOSE after CloseRequest, a value no branch of Update handles.
	/// </summary>
	private MainMenuDialogSeqTransferBackup.PROC_TRANSFER_BACKUP m_TransferBackupProc;

	private Dialog m_Dialog;

	protected override void Start()
	{
		base.Start();
		// Cleared so an ID from an earlier run cannot be read as this run's result; it is set
		// again only once a 32-character slot payload loads.
		MainMenuParam.m_TransferSnsID = null;
	}

	public void Update()
	{
		if (!base.LayoutSwitchUpdate())
		{
			return;
		}
		if (this.m_TransferBackupProc == MainMenuDialogSeqTransferBackup.PROC_TRANSFER_BACKUP.BACKUP_QUESTION)
		{
			if (this.m_Dialog != null)
			{
				// Button 01 is the OK button from SetParamDialog2B. Auto-close is off, so the
				// question dialog stays up through sign-in and loading and is closed by whichever
				// branch finishes.
				if (this.m_Dialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					if (PlayGameServiceUtil.isSignedIn())
					{
						// A false return means the load could not start, so the flow ends with the
						// generic error instead of entering SAVED_GAMES_LOADING.
						if (!PlayGameServiceUtil.SavedGameDataLoadRequest("DivineGate_TransferID"))
						{
							this.m_Dialog.Close();
							this.m_Dialog = null;
							DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
							Singleton<MainMenuDialogManager>.Instance.DialogEnd();
							return;
						}
						this.m_TransferBackupProc = MainMenuDialogSeqTransferBackup.PROC_TRANSFER_BACKUP.SAVED_GAMES_LOADING;
					}
					else
					{
						PlayGameServiceUtil.SignIn();
						this.m_TransferBackupProc = MainMenuDialogSeqTransferBackup.PROC_TRANSFER_BACKUP.PLAY_SERVICES_SIGNIN;
					}
				}
				else if (this.m_Dialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02 || Input2DManager.Instance.m_BackButonInputTrigger)
				{
					this.m_Dialog.Close();
					this.m_Dialog = null;
					this.CloseRequest();
					return;
				}
			}
			else
			{
				// The dialog reference is gone without any button result, so the sequence simply
				// closes.
				this.CloseRequest();
				return;
			}
		}
		else if (this.m_TransferBackupProc == MainMenuDialogSeqTransferBackup.PROC_TRANSFER_BACKUP.PLAY_SERVICES_SIGNIN)
		{
			// Polled every frame; the state moves on only once the asynchronous sign-in reports
			// finished, whether it succeeded or not.
			if (!PlayGameServiceUtil.SignInFinished())
			{
				return;
			}
			if (PlayGameServiceUtil.isSignedIn())
			{
				if (!PlayGameServiceUtil.SavedGameDataLoadRequest("DivineGate_TransferID"))
				{
					if (this.m_Dialog != null)
					{
						this.m_Dialog.Close();
						this.m_Dialog = null;
					}
					DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
				}
				else
				{
					this.m_TransferBackupProc = MainMenuDialogSeqTransferBackup.PROC_TRANSFER_BACKUP.SAVED_GAMES_LOADING;
				}
			}
			else
			{
				if (this.m_Dialog != null)
				{
					this.m_Dialog.Close();
					this.m_Dialog = null;
				}
				DialogManager.Open1B("DIALOG_TRANSFER_LOGIN_FAILED_TITLE", "DIALOG_TRANSFER_LOGIN_FAILED_DETAIL", "BTN_OK", true, true);
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
		}
		else if (this.m_TransferBackupProc == MainMenuDialogSeqTransferBackup.PROC_TRANSFER_BACKUP.SAVED_GAMES_LOADING)
		{
			// Any status other than loading, failed or timed out is treated as a completed load.
			if (PlayGameServiceUtil.IsSavedDataStatus() == ESAVED_DATA_STATUS.DATA_LOADING)
			{
				return;
			}
			if (PlayGameServiceUtil.IsSavedDataStatus() == ESAVED_DATA_STATUS.DATA_LOAD_FAILED || PlayGameServiceUtil.IsSavedDataStatus() == ESAVED_DATA_STATUS.TIME_OUT_ERROR)
			{
				if (this.m_Dialog != null)
				{
					this.m_Dialog.Close();
					this.m_Dialog = null;
				}
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			else
			{
				if (this.m_Dialog != null)
				{
					this.m_Dialog.Close();
					this.m_Dialog = null;
				}
				byte[] lastLoadData = PlayGameServiceUtil.GetLastLoadData();
				bool flag = false;
				string text = string.Empty;
				// Only a non-empty payload that decodes to exactly 32 ASCII characters counts as a
				// stored ID; a 31-byte payload, for example, falls through to requesting a new ID.
				if (lastLoadData != null && lastLoadData.Length > 0)
				{
					text = System.Text.Encoding.ASCII.GetString(lastLoadData);
					if (text.Length == 32)
					{
						flag = true;
					}
				}
				// Exactly one packet ID is set and the other is zeroed, so the caller can tell
				// whether a link check or a fresh-ID request is pending.
				if (flag)
				{
					MainMenuParam.m_TransferSnsID = text;
					MainMenuParam.m_TransferGetSnsIDPacketUniqueID = 0u;
					MainMenuParam.m_TransferCheckPacketUniqueID = ServerDataUtilSend.SendPacketAPI_CheckSnsLink(text);
				}
				else
				{
					MainMenuParam.m_TransferGetSnsIDPacketUniqueID = ServerDataUtilSend.SendPacketAPI_GetSnsID();
					MainMenuParam.m_TransferCheckPacketUniqueID = 0u;
				}
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
		}
	}

	public void CloseRequest()
	{
		// Set first so that later Update calls match no branch and do nothing more.
		this.m_TransferBackupProc = MainMenuDialogSeqTransferBackup.PROC_TRANSFER_BACKUP.CLOSE;
		SoundUtil.PlaySE(SEID.SE_MENU_RET);
		if (this.m_Dialog != null)
		{
			this.m_Dialog.Close();
			this.m_Dialog = null;
		}
		Singleton<MainMenuDialogManager>.Instance.DialogEnd();
		MainMenuParam.m_IsDialog = false;
	}

	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		if (!bActive)
		{
			return;
		}
		MultiDialogStatus multiDialogStatus = new MultiDialogStatus();
		multiDialogStatus.SetParamDialog2B(GameTextUtil.GetText("DIALOG_TRANSFER_BACKUP_TITLE"), GameTextUtil.GetText("DIALOG_TRANSFER_BACKUP_DETAIL"), "BTN_OK", "BTN_RETURN", true);
		multiDialogStatus.main_lines = 7;
		// The dialog buttons play no sound because Update plays the OK and return sounds itself;
		// auto-close is turned off below so that Update decides when to close.
		multiDialogStatus.button_se = SEID.SE_NONE;
		multiDialogStatus.backbutton_se = SEID.SE_NONE;
		this.m_Dialog = Singleton<DialogManager>.Instance.DialogRequestOpen(multiDialogStatus);
		this.m_Dialog.SetButtonSelectAutoClose(false);
		this.m_TransferBackupProc = MainMenuDialogSeqTransferBackup.PROC_TRANSFER_BACKUP.BACKUP_QUESTION;
	}
}
