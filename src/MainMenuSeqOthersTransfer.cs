/*
 * Runs the account-backup (transfer) page, which links the player's account to an ID held in the
 * device's saved-game storage. After the backup dialog is opened from a button tap,
 * WindowUpdateTransfer polls each frame through a chain of stages kept in shared MainMenuParam
 * fields. The GetSnsID reply is written to saved games, then a CheckSnsLink request is sent. If
 * the ID already belongs to a player, a confirm dialog comes up; otherwise SetSnsLink is sent
 * straight away. The SetSnsLink reply ends the flow with a finish, error or rank-error dialog.
 */
using UnityEngine;
using System.Text;

public class MainMenuSeqOthersTransfer : MainMenuSeq
{
	private const int OBJECT_BACK					= 0;
	private const int OBJECT_TRANSFER_BTN_BACKUP	= 1;
	private const int OBJECT_TRANSFER_BTN_INFO		= 2;
	private const int OBJECT_MAX					= 3;
	
	/// <summary>
	/// True while m_Dialog holds the transfer-disabled notice. Together with m_TransferBackupFinish
	/// it tells WindowUpdateTransfer which of three dialog kinds m_Dialog is.
	/// </summary>
	private bool m_UseDialogTransferDisable;
	/// <summary>
	/// True while m_Dialog holds the backup-finished notice. When neither flag is set, m_Dialog is
	/// the overwrite-confirm dialog from the CheckSnsLink stage.
	/// </summary>
	private bool m_TransferBackupFinish;
	
	/// <summary>
	/// Set once a saved-game write of the SNS ID has started. Cleared when the save status leaves
	/// DATA_DURING_SAVE, or on forward page entry.
	/// </summary>
	private bool m_SavedGamesRequest;
	
	private UnityEngine.GameObject[] m_ObjectRefer = new UnityEngine.GameObject[OBJECT_MAX];
	
	/// <summary>
	/// Opened only for a rank error from SetSnsLink. Any button on it quits the application.
	/// </summary>
	private Dialog m_DialogRankError;
	private Dialog m_Dialog;
	
	protected override void Start()
	{
		base.Start();
		
		m_ObjectRefer[OBJECT_TRANSFER_BTN_BACKUP] = UnityUtil.GetChildNode(gameObject, "ButtonTransferBackup");
		m_ObjectRefer[OBJECT_TRANSFER_BTN_INFO] = UnityUtil.GetChildNode(gameObject, "ButtonTransferInfomation");
	}
	
	private void Update()
	{
		if(!PageSwitchUpdate()){ return; }
		
		// Back-to-title is allowed only while this page has no open m_Dialog and the tutorial is
		// finished or has no manager. If BackToTitleCommon returns false, the transfer window
		// still updates this frame.
		if(m_Dialog == null){
			if(Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish()){
				if(BackToTitleCommon()){ return; }
			}
		}
		
		WindowUpdateTransfer();
	}
	
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		
		// Caption, under-message and state reset happen only on forward activation. Returning with
		// back keeps the page as it was.
		if(!bActive){ return; }
		if(bBack){ return; }
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS, GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_TRANSFER"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_TRANSFER"));

		WindowRenewTransfer();
	}
	
	/// <summary>
	/// Called every frame. The branches are checked in a fixed priority: open m_Dialog, rank-error
	/// dialog, pending SetSnsLink, pending saved-game write, pending GetSnsID, pending
	/// CheckSnsLink, then button taps. Each branch returns, so at most one stage moves forward per
	/// frame.
	/// </summary>
	private void WindowUpdateTransfer()
	{
		if(m_Dialog != null){
			
			if(m_UseDialogTransferDisable){
				// On a button press the reference is only dropped. Only the back-key path calls
				// Close itself.
				if(m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE){
					m_UseDialogTransferDisable = false;
					
					m_Dialog = null;
				}else{
					if(Input2DManager.Instance.m_BackButonInputTrigger){
						m_UseDialogTransferDisable = false;
						
						m_Dialog.Close();
						m_Dialog = null;
						SoundUtil.PlaySE(SEID.SE_MENU_RET);
					}
				}
			}else{
				if(m_TransferBackupFinish){
					if(m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE){
						m_TransferBackupFinish = false;
						
						m_Dialog = null;
					}else{
						if(Input2DManager.Instance.m_BackButonInputTrigger){
							m_TransferBackupFinish = false;
							
							m_Dialog.Close();
							m_Dialog = null;
							SoundUtil.PlaySE(SEID.SE_MENU_RET);
						}
					}
				}else{
					// Overwrite-confirm dialog. Button 01 sends SetSnsLink with the stored SNS ID.
					// The other button or the back key cancels without sending anything.
					if(m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE){
						if(m_Dialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01){
							MainMenuParam.m_TransferSetPacketUniqueID = ServerDataUtilSend.SendPacketAPI_SetSnsLink(MainMenuParam.m_TransferSnsID);
						}
						
						m_Dialog = null;
					}else{
						if(Input2DManager.Instance.m_BackButonInputTrigger){
							m_Dialog.Close();
							m_Dialog = null;
							SoundUtil.PlaySE(SEID.SE_MENU_RET);
						}
					}
				}
			}
			
			return;
			
		} else if(m_DialogRankError != null){
			// Any button closes the dialog, stops the BGM and quits the application.
			if(m_DialogRankError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE){
				m_DialogRankError.Close();
				m_DialogRankError = null;
				SoundUtil.StopBGM(false);
				Application.Quit();
			}
			return;
		}
		
		if(MainMenuParam.m_TransferSetPacketUniqueID != 0){
			// Waits for every outstanding packet to finish, not only this one, before reading the
			// result.
			bool bFinish = ServerDataUtilSend.CheckPacketFinishAll();
			if(!bFinish){ return; }
			
			PacketDataResult PacketResult = ServerDataUtilSend.GetPacketResult(MainMenuParam.m_TransferSetPacketUniqueID);
			if(PacketResult != null){
				// A success code with no received SetSnsLink payload is treated as a failure too.
				if(PacketResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS || ServerDataParam.m_RecvPacketSetSnsLink == null){
					// The rank error skips the switch request, because its dialog ends the
					// application.
					if(PacketResult.m_PacketCode==ServerDataDefine.API_CODE.API_CODE_MAKEPASSWORD_INVALID_RANK_ERROR){
						m_DialogRankError = DialogManager.Open1B("OTHERS_BACKUP_ERR_RANK_TITLE", "OTHERS_BACKUP_ERR_RANK","BTN_OK", true, true);
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
					}else{
						DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_TRANSFER, false, false);
					}
				}else{
					// The finish text is filled with the current user's display ID and name, in
					// that order.
					string strBody = string.Format(GameTextUtil.GetText("DIALOG_TRANSFER_BACKUP_FINISH_DETAIL"),
													UnityUtil.CreateDrawUserID(Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id),
													Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_name);

					m_TransferBackupFinish = true;
					m_Dialog = DialogManager.Open1B_Middle_Direct(GameTextUtil.GetText("DIALOG_TRANSFER_BACKUP_FINISH_TITLE"), strBody, "BTN_OK", true, true);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
			}
			
			// Cleared whether or not a result was found, which ends the link flow and drops the
			// SNS ID.
			MainMenuParam.m_TransferSetPacketUniqueID = 0;
			MainMenuParam.m_TransferSnsID = null;
			
			return;
		}else if(m_SavedGamesRequest){
			// Polled each frame. Any status other than DATA_SAVE_SUCCESS after the save ends
			// counts as a failure.
			if(PlayGameServiceUtil.IsSavedDataStatus() == ESAVED_DATA_STATUS.DATA_DURING_SAVE){ return; }
			if(PlayGameServiceUtil.IsSavedDataStatus() == ESAVED_DATA_STATUS.DATA_SAVE_SUCCESS){
				// The server is asked whether the ID is already linked only after the ID is stored
				// in saved games.
				MainMenuParam.m_TransferCheckPacketUniqueID = ServerDataUtilSend.SendPacketAPI_CheckSnsLink(MainMenuParam.m_TransferSnsID);
			}else{
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_TRANSFER, false, false);
			}
			
			m_SavedGamesRequest = false;
			
			return;
		}else if(MainMenuParam.m_TransferGetSnsIDPacketUniqueID != 0){
			bool bFinish = ServerDataUtilSend.CheckPacketFinishAll();
			if(!bFinish){ return; }
			
			PacketDataResult PacketResult = ServerDataUtilSend.GetPacketResult(MainMenuParam.m_TransferGetSnsIDPacketUniqueID);
			if(PacketResult != null){
				if(PacketResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS || ServerDataParam.m_RecvPacketGetSnsID == null || ServerDataParam.m_RecvPacketGetSnsID.result == null){
					// On GENERATE_SNS_ID_ERROR a new ID is requested at once. The early return
					// skips the reset below, so the new packet ID stays in place to be polled.
					if(PacketResult.m_PacketCode==ServerDataDefine.API_CODE.GENERATE_SNS_ID_ERROR){
						MainMenuParam.m_TransferGetSnsIDPacketUniqueID = ServerDataUtilSend.SendPacketAPI_GetSnsID();
						MainMenuParam.m_TransferCheckPacketUniqueID = 0;
						return;
					}else{
						DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_TRANSFER, false, false);
					}
				}else{
					// The ID is stored as ASCII bytes under a fixed key. m_TransferSnsID keeps the
					// string for the later CheckSnsLink and SetSnsLink requests.
					byte[] Value = System.Text.Encoding.ASCII.GetBytes(ServerDataParam.m_RecvPacketGetSnsID.result.sns_id);
					// A false return means the write could not start. A true return means it
					// started, and its status is polled in the following frames.
					if(!PlayGameServiceUtil.SavedGameDataSave("DivineGate_TransferID", Value)){
						DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_TRANSFER, false, false);
					}else{
						m_SavedGamesRequest = true;
						MainMenuParam.m_TransferSnsID = ServerDataParam.m_RecvPacketGetSnsID.result.sns_id;
					}
					
					// The consumed response is cleared so a later stage cannot read it again.
					ServerDataParam.m_RecvPacketGetSnsID = null;
				}
			}else{
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_TRANSFER, false, false);
			}
			
			MainMenuParam.m_TransferGetSnsIDPacketUniqueID = 0;
			
			return;
		}else if(MainMenuParam.m_TransferCheckPacketUniqueID != 0){
			bool bFinish = ServerDataUtilSend.CheckPacketFinishAll();
			if(!bFinish){ return; }
			
			// Clears the dialog flag that was set when the backup dialog opened (see the tap
			// branch below), once the link check has answered.
			MainMenuParam.m_IsDialog = false;
			
			PacketDataResult PacketResult = ServerDataUtilSend.GetPacketResult(MainMenuParam.m_TransferCheckPacketUniqueID);
			if(PacketResult != null){
				if(PacketResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS || ServerDataParam.m_RecvPacketCheckSnsLink == null || ServerDataParam.m_RecvPacketCheckSnsLink.result == null){
					DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_TRANSFER, false, false);
				}else{
					// A non-null player means the ID is already linked to an account. The confirm
					// shows that account's ID, rank and name; with no player, SetSnsLink is sent
					// directly.
					if(ServerDataParam.m_RecvPacketCheckSnsLink.result.player != null){
						Debug.Log("LINK UserName : " + ServerDataParam.m_RecvPacketCheckSnsLink.result.player.user.user_name);
						
						string strBody = string.Format(GameTextUtil.GetText("DIALOG_TRANSFER_BACKUP_UPDATE_DETAIL"),
														UnityUtil.CreateDrawUserID(ServerDataParam.m_RecvPacketCheckSnsLink.result.player.user.user_id),
														ServerDataParam.m_RecvPacketCheckSnsLink.result.player.rank.ToString(),
														ServerDataParam.m_RecvPacketCheckSnsLink.result.player.user.user_name);
						m_Dialog = DialogManager.Open2B_Middle_Direct(GameTextUtil.GetText("DIALOG_TRANSFER_BACKUP_UPDATE_TITLE"), strBody, "BTN_UPDATE", "BTN_RETURN", true, true);
						
					}else{
						Debug.Log("NONE LINK USER");
						MainMenuParam.m_TransferSetPacketUniqueID = ServerDataUtilSend.SendPacketAPI_SetSnsLink(MainMenuParam.m_TransferSnsID);
					}
					
					ServerDataParam.m_RecvPacketCheckSnsLink = null;
				}
			}else{
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_TRANSFER, false, false);
			}
			
			MainMenuParam.m_TransferCheckPacketUniqueID = 0;
			
			return;
		}
		
		// Taps count only when the object released is the one that was pressed, per the
		// equal-trigger flag.
		if(Input2DManager.Instance != null
		&& Input2DManager.Instance.m_TouchObjectRelease != null
		&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger){
			if(Input2DManager.Instance.m_TouchObjectRelease == m_ObjectRefer[OBJECT_TRANSFER_BTN_BACKUP]){
				bool bDisable = false;
				if(Singleton<PatchManager>.Instance != null){
					// Each key is compared against "0", and either check failing disables
					// transfer. Without a PatchManager, transfer stays enabled.
					if(!Singleton<PatchManager>.Instance.CheckPatchText("TRANSFER_DISABLE", "0")){
						bDisable = true;
					}else if(!Singleton<PatchManager>.Instance.CheckPatchText("SNS_TRANSFER_DISABLE", "0")){
						bDisable = true;
					}
				}

				if(bDisable){
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					m_Dialog = DialogManager.Open1B("OTHERS_TRANSFER_DISABLE_TITLE", "OTHERS_TRANSFER_DISABLE_DETAIL", "BTN_OK", true, true);
					m_UseDialogTransferDisable = true;
				}else{
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					// Clears any stale check ID before the backup dialog starts, so no old request
					// is polled.
					MainMenuParam.m_TransferCheckPacketUniqueID = 0;
					

						// Opens the backup dialog. m_IsDialog stays true until the CheckSnsLink
						// reply arrives.
						Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_USER_TRANSFER_BACKUP);
						MainMenuParam.m_IsDialog = true;

					
					m_UseDialogTransferDisable = false;
				}
			}else if(Input2DManager.Instance.m_TouchObjectRelease == m_ObjectRefer[OBJECT_TRANSFER_BTN_INFO]){
				// Opens the fixed transfer-information web link.
				Application.OpenURL(GlobalDefine.WEB_LINK_TRANSFER_INFO);
			}
		}
	}
	
	/// <summary>
	/// Runs on forward page entry, so no saved-game wait left from before is polled again.
	/// </summary>
	private void WindowRenewTransfer()
	{
		m_SavedGamesRequest = false;
	}
}
