/*
 * Renews the user account after a two-step yes/no confirmation. It then sends a UserRenew request
 * and polls it each frame. On success it resets local save data and player state, then loads the
 * title scene. The UUID is saved as "requested" before the reply arrives, and is cleared only
 * after success.
 */
using UnityEngine;

public class MainMenuSeqOthersUserRenew : MainMenuSeq
{
	private const int OBJECT_BACK		= 0;
	private const int OBJECT_USER_RENEW	= 1;
	private const int OBJECT_MAX		= 2;

	/// <summary>
	/// Zero means no request is in flight. A nonzero value switches WindowUpdateUserRenew from
	/// dialog handling to polling the packet.
	/// </summary>
	private uint m_PacketUniqueID;
	/// <summary>
	/// False while the first confirmation is open, true once the second one is shown.
	/// </summary>
	private bool m_ReNewFirstCheck;

	private UnityEngine.GameObject[] m_ObjectRefer = new UnityEngine.GameObject[OBJECT_MAX];
	/// <summary>
	/// Filled through the ref argument of SendPacketAPI_UserRenew. It is saved as the requested
	/// UUID right after sending, and as the account UUID on success.
	/// </summary>
	private string m_RenewUUID = string.Empty;


	private Dialog m_Dialog;

	protected override void Start()
	{
		base.Start();

		m_ObjectRefer[OBJECT_USER_RENEW] = UnityUtil.GetChildNode(gameObject, "ButtonOK");
	}

	private void Update()
	{
		if(!PageSwitchUpdate()){ return; }

		if(!MainMenuParam.m_IsDialog){
			if(Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish()){
				if(BackToTitleCommon()){ return; }
			}
		}

		WindowUpdateUserRenew();
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);

		if(!bActive){ return; }
		if(bBack){ return; }
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS, GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_RENEW"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_RENEW"));
	}

	private void WindowUpdateUserRenew()
	{
		if(m_PacketUniqueID == 0){
			if(m_Dialog == null){
				bool bTouch = false;

				if(Input2DManager.Instance != null
				&& Input2DManager.Instance.m_TouchObjectRelease != null
				&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger){
					if(Input2DManager.Instance.m_TouchObjectRelease == m_ObjectRefer[OBJECT_USER_RENEW]){
						bTouch = true;
					}
				}

				if(!bTouch){ return; }

				SoundUtil.PlaySE(SEID.SE_MENU_OK);

				m_ReNewFirstCheck = false;
				// First of two confirmations. Both must be answered with button 01 before anything
				// is sent.
				m_Dialog = DialogManager.Open2B("OTHERS_LINKER_RENEW", "OTHERS_RENEW_DETAIL_AGREEMENT", "BTN_HAI", "BTN_IIE", true, true);
			}else if(m_Dialog != null){
				if(m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE){
					if(m_Dialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01){
						// Yes on the first dialog opens the second. Yes on the second sends the
						// renew request.
						if(!m_ReNewFirstCheck){
							m_Dialog = DialogManager.Open2B2_Direct(  GameTextUtil.GetText("OTHERS_RENEW_TITLE_AGREEMENT_02")
																	, GameTextUtil.GetText("OTHERS_RENEW_DETAIL_AGREEMENT_02")
																	, "BTN_HAI", "BTN_IIE", true, true);
							m_ReNewFirstCheck = true;
						}else{
							m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_UserRenew(ref m_RenewUUID);
							// The requested UUID is persisted right after sending, before any
							// reply.
							Singleton<LocalSaveManager>.Instance.SaveFuncRenewRequestedUUID(m_RenewUUID);
						}
					}else{
						// Any answer other than yes drops the dialog and returns to the first
						// step.
						m_ReNewFirstCheck = false;
						m_Dialog = null;
					}
				}else{
					// The back key closes the dialog and also resets to the first confirmation.
					if(Input2DManager.Instance.m_BackButonInputTrigger){
						m_Dialog.Close();
						m_ReNewFirstCheck = false;
						m_Dialog = null;
						SoundUtil.PlaySE(SEID.SE_MENU_RET);
					}
				}
			}
		}else{
			// Polls only this packet.
			if(!ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID)){ return; }

			PacketDataResult PacketResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
			if(PacketResult == null){
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);

				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_USER_RENEW, false, false);

				m_PacketUniqueID = 0;
			}
			// リトライ処理
			else if (PacketResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_USER_CREATE_UUID_ERR) {
				// A resend replaces the packet ID and overwrites the stored requested UUID, so
				// polling continues with the new request.
				m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_UserRenew(ref m_RenewUUID);
				Singleton<LocalSaveManager>.Instance.SaveFuncRenewRequestedUUID(m_RenewUUID);
			}
			else if(PacketResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS){
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);

				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_USER_RENEW, false, false);

				m_PacketUniqueID = 0;
			}else{
				// The renewal is complete, so the pending UUID is cleared. Local save is renewed,
				// and then the agreement flag, the new UUID and tutorial group 0 are stored.
				Singleton<LocalSaveManager>.Instance.SaveFuncRenewRequestedUUID(string.Empty);
				LocalSaveManager.LocalSaveRenew(false, false);
				Debug.Log("FoxSDK Safety");

				Singleton<LocalSaveManager>.Instance.SaveFuncInformationOK(LocalSaveManager.AGREEMENT.FOX_CALLED);
				Singleton<LocalSaveManager>.Instance.SaveFuncUUID(m_RenewUUID);
				Singleton<LocalSaveManager>.Instance.SaveFuncTutorialGroup(0);

				// Player and system data are replaced only when a response body is present. The
				// received packet is cleared either way.
				if(ServerDataParam.m_RecvPacketRenewUser != null && ServerDataParam.m_RecvPacketRenewUser.result != null){
					Singleton<UserDataAdmin>.Instance.m_StructPlayer	= ServerDataParam.m_RecvPacketRenewUser.result.player;
					Singleton<UserDataAdmin>.Instance.m_StructSystem	= ServerDataParam.m_RecvPacketRenewUser.result.system;
					Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
				}

				ServerDataParam.m_RecvPacketRenewUser = null;

				// The title load, sound and parameter resets happen only when a SceneManager
				// exists. The packet ID is reset in either case.
				if(Singleton<SceneManager>.Instance != null){
					Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_TITLE);
					SoundUtil.StopBGM(false);
					SoundUtil.PlaySE(SEID.SE_MENU_OK2);

					MainMenuParam.ParamReset();
					ResidentParam.ParamResetUserRenew();

					if(Singleton<UserDataAdmin>.Instance != null){
						Singleton<UserDataAdmin>.Instance.ParamReset();
					}

					MainMenuSeqSetupServerSend.s_LastLoginTime = 0;
				}

				m_PacketUniqueID = 0;
			}
		}
	}
}
