/*
 * Runs the title screen's login step. When its layout becomes active, it registers the two
 * auth-required codes as temporary irregular codes and sends a request: a user-create request if
 * no UUID is found, otherwise an authentication request. Update then polls each frame in priority
 * order: open save-data-break dialogs first, then a pending renew check, then the main request. On
 * success, the received player and system data go into UserDataAdmin, server time is set up and
 * the next title sequence is queued. On auth-required, a renew check is sent, and if it fails the
 * data-break dialogs open. The two request IDs and two dialog fields decide which branch runs.
 */
using UnityEngine;
using System;

/// <summary>
/// ユーザー認証シーケンス.
/// </summary>
public class TitleMenuSeqUserAuthentication : LayoutSwitchSeq
{
    /// <summary>
    /// Unique ID of the outstanding create or authentication request. Its result is read only once
    /// all packets have finished, and it is zeroed when a renew check starts or resolves.
    /// </summary>
    private uint m_ServerUniqueID = 0;
    /// <summary>
    /// Unique ID of the renew-check request. While it is nonzero, Update routes to
    /// UpdateUserDataRenewCheck instead of the main request.
    /// </summary>
    private uint m_ServerUniqueID_RenewCheck = 0;
    /// <summary>
    /// UUID filled in by SendPacketAPI_UserCreate through its ref argument. It is saved locally
    /// only after the create response arrives.
    /// </summary>
    private string m_ServerUUID = string.Empty;

    /// <summary>
    /// First dialog after a failed renew check. Button 01 opens the support page and retries;
    /// button 02 opens the delete confirmation.
    /// </summary>
    private Dialog m_DialogUserDataBreak = null;
    /// <summary>
    /// Delete-confirmation dialog. It is checked before m_DialogUserDataBreak, so while it is open
    /// it is the only dialog handled.
    /// </summary>
    private Dialog m_DialogUserDataBreakChk = null;


    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public TitleMenuSeqUserAuthentication()
    {
    }

    /// <summary>
    /// 開始.
    /// </summary>
    protected override void Start()
    {
        base.Start();
    }

	/// <summary>
	/// セーブデータ異常処理.
	/// </summary>
	public void UpdateUserDataBreak()
	{
		// Nothing happens until a button is pressed, meaning m_DialogPushButton has left NONE.
		if(m_DialogUserDataBreakChk != null) {
			if(m_DialogUserDataBreakChk.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
				// Button 01 confirms deletion: local save is renewed, the UUIDs are emptied, the
				// tutorial group is reset to 0 and the title scene is reloaded. Any other button
				// retries authentication with the existing data.
				if(m_DialogUserDataBreakChk.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01) {
					// データ削除.
					Singleton<LocalSaveManager>.Instance.SaveFuncRenewRequestedUUID(string.Empty);
					// The UUID and tutorial group are written after LocalSaveRenew, so they land
					// in the renewed save.
					LocalSaveManager.LocalSaveRenew(false, false);
					Singleton<LocalSaveManager>.Instance.SaveFuncUUID(string.Empty);
					Singleton<LocalSaveManager>.Instance.SaveFuncTutorialGroup(0);
 // ################# START FOX SDK #################
 Debug.Log("FoxSDK Safety");
// ################# END FOX SDK #################
					Singleton<LocalSaveManager>.Instance.SaveFuncInformationOK(LocalSaveManager.AGREEMENT.FOX_CALLED);
					Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_TITLE);
				}
				else {
					// 注意文をOKしたら、リトライする.
					SendPacketUserAuthentication();
				}
				// Cleared after either choice, so Update stops routing to this method unless a new
				// dialog is opened.
				m_DialogUserDataBreakChk = null;
			}
			// Returning here keeps the first break dialog from being checked in the same frame.
			return;
		}

		if(m_DialogUserDataBreak != null) {
			if(m_DialogUserDataBreak.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
				if(m_DialogUserDataBreak.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01) {
					// サポート用ページを開く.
					Application.OpenURL(GlobalDefine.WEB_LINK_SUPPORT);
					// 注意文をOKしたら、リトライする.
					SendPacketUserAuthentication();
				}
				// Button 02 does not retry. It swaps this dialog for the delete confirmation,
				// which the branch above handles from then on.
				if(m_DialogUserDataBreak.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02) {
					m_DialogUserDataBreakChk = DialogManager.Open2B2("OTHERS_LINKER_RENEW", "OTHERS_RENEW_DETAIL_AGREEMENT", "OTHERS_RENEW_DETAIL_YES", "OTHERS_RENEW_DETAIL_NO");
				}
				// Cleared for any pressed button. With a button other than 01 or 02, no request is
				// sent and no dialog stays open.
				m_DialogUserDataBreak = null;
			}
			return;
		}
	}

	/// <summary>
	/// データ引き継ぎ確認.
	/// </summary>
	public void UpdateUserDataRenewCheck()
	{
		// Polls only the renew-check request; the main request ID is not consulted here.
		bool bFinish = ServerDataUtilSend.CheckPacketFinish(m_ServerUniqueID_RenewCheck);
		if(!bFinish) {
			return;
		}
		PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(m_ServerUniqueID_RenewCheck);
		if(packetResult == null) {
			Debug.LogError("PacketResult None!");
			return;
		}
		// A failed renew check shows the numeric result code, the display form of the user ID and
		// the stored UUID. It then zeroes both request IDs, so Update only waits on the dialog.
		if(packetResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS) {
			string strUserID = UnityUtil.CreateDrawUserID(Singleton<LocalSaveManager>.Instance.LoadFuncUserID());
			string strUUID = Singleton<LocalSaveManager>.Instance.LoadFuncUUID();
			string strTitle = GameTextUtil.GetText("ERROR_MSG_UUID_BROKEN_TITLE");
			string strText = string.Format(GameTextUtil.GetText("ERROR_MSG_UUID_BROKEN"), (uint)packetResult.m_PacketCode, strUserID, strUUID);
			m_DialogUserDataBreak = DialogManager.Open2B_Big_Direct(strTitle, strText, "ERROR_MSG_UUID_BROKEN_BTN", "ERROR_MSG_UUID_BROKEN_BTN_DATA_DEL");

			m_ServerUniqueID = 0;
			m_ServerUniqueID_RenewCheck = 0;
		}
		else {
			// Both IDs are zeroed before the retry below, which sets m_ServerUniqueID afresh.
			m_ServerUniqueID = 0;
			m_ServerUniqueID_RenewCheck = 0;

            // The local UUID is replaced only when the renew-check reply carries a result.
            // Otherwise authentication is retried with the current UUID.
            if(ServerDataParam.m_RecvPacketRenewUserCheck != null) {
				if(ServerDataParam.m_RecvPacketRenewUserCheck.result != null) {
					// 引き継ぎ確認で成功してたら、UUIDを更新.
					string afterUUID = Singleton<LocalSaveManager>.Instance.LoadFuncRenewRequestedUUID();

					// データ削除.
					LocalSaveManager.LocalSaveRenew(false, false);
 // ################# START FOX SDK #################
 Debug.Log("FoxSDK Safety");
// ################# END FOX SDK #################
					Singleton<LocalSaveManager>.Instance.SaveFuncInformationOK(LocalSaveManager.AGREEMENT.FOX_CALLED);
					Singleton<LocalSaveManager>.Instance.SaveFuncUUID(afterUUID);
					Singleton<LocalSaveManager>.Instance.SaveFuncTutorialGroup(0);
					Singleton<LocalSaveManager>.Instance.SaveFuncRenewRequestedUUID(string.Empty);

					Debug.Log("UUID Updated");
				}
			}

			// Retries in both cases. SendPacketUserAuthentication chooses create or authenticate
			// from the UUID state at that moment.
			SendPacketUserAuthentication();
		}
	}


	/// <summary>
	/// 更新.
	/// </summary>
    public void Update()
    {
		// Nothing runs until LayoutSwitchUpdate returns true.
		if(LayoutSwitchUpdate() == false) {
			return;
		}
		// Priority order is dialogs, then the renew check, then the main request. Each branch
		// returns, so only one runs per frame.
		if(m_DialogUserDataBreakChk != null || m_DialogUserDataBreak != null) {
			// セーブデータが異常の処理.
			UpdateUserDataBreak();
			return;
		}
		if(m_ServerUniqueID_RenewCheck != 0) {
			// データ引き継ぎの確認中.
			UpdateUserDataRenewCheck();
			return;
		}


		// Waits for every outstanding packet, not just m_ServerUniqueID, before reading the
		// result.
		bool bFinish = ServerDataUtilSend.CheckPacketFinishAll();
		if(bFinish == false) {
			return;
		}
		PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(m_ServerUniqueID);
		if(packetResult == null) {
			Debug.LogError("PacketResult None!");
			return;
		}
		if(packetResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS) {
			// Version errors hand over to the version-up sequence. The other error branches keep
			// this sequence active.
			if(packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_ERROR_VERSION || packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_ERROR_VERSION2) {
				// バージョンUP.
				Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_APP_VERSION_UP, false);
			}
			else if(packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_USER_AUTH_REQUIRED || packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_USER_AUTH_REQUIRED2) {
				// 認証 必要.
				string strRenewUUID = Singleton<LocalSaveManager>.Instance.LoadFuncRenewRequestedUUID();
				// For auth-required, a renew check is sent with the stored renew-requested UUID
				// and user ID. Zeroing m_ServerUniqueID leaves the renew-check ID as the only
				// request tracked.
				uint userID = Singleton<LocalSaveManager>.Instance.LoadFuncUserID();
				m_ServerUniqueID_RenewCheck = ServerDataUtilSend.SendPacketAPI_UserRenewCheck(strRenewUUID, userID);
				m_ServerUniqueID = 0;
			}
			else if(packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_USER_CREATE_UUID_ERR) {
				// UUID作ったけどサーバー応答で異常が発生.
				// この場合は再度認証処理のリクエストを行う必要があるので作り直し.
				Debug.LogError("UUID Error! - " + packetResult.m_PacketUniqueNum);
				// A create-UUID error resends through SendPacketUserAuthentication, which chooses
				// create or authenticate again.
				SendPacketUserAuthentication();
			}
			else {
				// Any other error code is only logged. The sequence stays here without sending a
				// new request.
				Debug.LogError("PacketResult Error!" + packetResult.m_PacketCode);
			}
			return;
		}

		// A create reply means a new account: the UUID from the create call is saved, player and
		// system data are stored and an authentication request is sent. The sequence advances only
		// after that authentication succeeds.
		if(ServerDataParam.m_RecvPacketCreateUser != null) {
			Singleton<LocalSaveManager>.Instance.SaveFuncUUID(m_ServerUUID);
			Singleton<LocalSaveManager>.Instance.SaveFuncTutorialGroup(0);
			Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketCreateUser.result.player;
			Singleton<UserDataAdmin>.Instance.m_StructSystem = ServerDataParam.m_RecvPacketCreateUser.result.system;
			Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
			ServerDataParam.m_RecvPacketCreateUser = null;
			SendPacketUserAuthentication();
			return;
		}
		else if(ServerDataParam.m_RecvPacketUserAuthentication != null) {
			// The authentication reply also carries quest data, unlike the create reply.
			Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketUserAuthentication.result.player;
			Singleton<UserDataAdmin>.Instance.m_StructSystem = ServerDataParam.m_RecvPacketUserAuthentication.result.system;
			Singleton<UserDataAdmin>.Instance.m_StructQuest = ServerDataParam.m_RecvPacketUserAuthentication.result.quest;
			Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
			ServerDataParam.m_RecvPacketUserAuthentication = null;
			// Seeds the stamina used for local notifications from the fresh player data.
			LocalNotificationUtil.m_StaminaNow = Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now;

			// When the stored transfer-input user ID matches the authenticated user, the transfer
			// record is refreshed and the stored input ID is reset to 0.
			if(Singleton<LocalSaveManager>.Instance.LoadTransferInputUserID() == Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id) {
				LocalSaveManager.RefreshTransfer();
				Singleton<LocalSaveManager>.Instance.SaveTransferInputUserID(0);
			}
		}

		// Server time is set up before the next sequence is queued. This is skipped if either
		// singleton or the system data is null.
		if(Singleton<TimeManager>.Instance != null && Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructSystem != null) {
			// サーバー時間を最優先でセットアップ.
			Singleton<TimeManager>.Instance.SetupServerTime(Singleton<UserDataAdmin>.Instance.m_StructSystem.server_time);

			DateTime dtLocal = TimeUtil.ConvertServerTimeToLocalTime(Singleton<UserDataAdmin>.Instance.m_StructSystem.server_time);
			Debug.Log(dtLocal.ToString("cServerTime:yyyy-MM-dd,HH:mm:ss") + " ... " + Singleton<UserDataAdmin>.Instance.m_StructSystem.server_time);
		}

		// FUNC_USERID is overwritten with the server user ID except during either transfer flow.
		if(IsUpdateFuncUserID()) {
			// データ引き継ぎ中の問題があったのでここで、FUNC_USERIDをUSERIDに書き換える.
			Singleton<LocalSaveManager>.Instance.SaveFuncUserID(Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id);
		}

		{
			// TransitionNextFlow may replace this default page. bFast stays false on every path.
			TITLEMENU_SEQ eNextPage = TITLEMENU_SEQ.SEQ_SWITCH_PAGE;
			bool bFast = false;
			TransitionNextFlow(ref eNextPage, ref bFast);
			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(eNextPage, bFast);
		}

		// 一時除外設定を消しておく.
		Singleton<ServerDataManager>.Instance.ResultCodeDelIrregular(ServerDataDefine.SERVER_API.SERVER_API_USER_AUTHENTICATION, ServerDataDefine.API_CODE.API_CODE_USER_AUTH_REQUIRED);
		Singleton<ServerDataManager>.Instance.ResultCodeDelIrregular(ServerDataDefine.SERVER_API.SERVER_API_USER_AUTHENTICATION, ServerDataDefine.API_CODE.API_CODE_USER_AUTH_REQUIRED2);
	}

    /// <summary>
    /// レイアウト切り替え時の設定.
    /// </summary>
    protected override void LayoutSwitchSetting(bool bActive)
    {
        base.LayoutSwitchSetting(bActive);
        // On deactivation, only the irregular-code registration is undone; no request is sent.
        if(bActive == false) {
			// 一時除外設定を消しておく.
			Singleton<ServerDataManager>.Instance.ResultCodeDelIrregular(ServerDataDefine.SERVER_API.SERVER_API_USER_AUTHENTICATION, ServerDataDefine.API_CODE.API_CODE_USER_AUTH_REQUIRED);
			Singleton<ServerDataManager>.Instance.ResultCodeDelIrregular(ServerDataDefine.SERVER_API.SERVER_API_USER_AUTHENTICATION, ServerDataDefine.API_CODE.API_CODE_USER_AUTH_REQUIRED2);
            return;
        }

		// 一時除外設定をしておく.
		Singleton<ServerDataManager>.Instance.ResultCodeAddIrregular(ServerDataDefine.SERVER_API.SERVER_API_USER_AUTHENTICATION, ServerDataDefine.API_CODE.API_CODE_USER_AUTH_REQUIRED, ServerDataDefine.API_CODETYPE.API_CODETYPE_USUALLY);
		Singleton<ServerDataManager>.Instance.ResultCodeAddIrregular(ServerDataDefine.SERVER_API.SERVER_API_USER_AUTHENTICATION, ServerDataDefine.API_CODE.API_CODE_USER_AUTH_REQUIRED2, ServerDataDefine.API_CODETYPE.API_CODETYPE_USUALLY);

		// The first request is sent after both codes are registered, so the setting is already in
		// place when its reply arrives.
		SendPacketUserAuthentication();
    }

	// サーバーリクエスト.
	private void SendPacketUserAuthentication()
	{
        // All four receive slots are cleared first, so Update's null checks see only replies to
        // this request.
        ServerDataParam.m_RecvPacketUserAuthentication = null;
        ServerDataParam.m_RecvPacketCreateUser = null;
        ServerDataParam.m_RecvPacketRenewUserCheck = null;
        ServerDataParam.m_RecvPacketRenewUser = null;
        // Falls back to creating a user when LocalSaveManager is missing or ChkKeyChainUUID
        // returns false.
        bool bUUID = false;
        if(Singleton<LocalSaveManager>.Instance != null) {
            bUUID = Singleton<LocalSaveManager>.Instance.ChkKeyChainUUID();
        }
        if(bUUID == false) {
            // The create call fills m_ServerUUID by reference; Update saves it once the create
            // reply arrives.
            m_ServerUniqueID = ServerDataUtilSend.SendPacketAPI_UserCreate(ref m_ServerUUID);
        }
        else {
			m_ServerUniqueID = ServerDataUtilSend.SendPacketAPI_UserAuthentication(true);
        }
	}

	// func_useridを更新する対象の確認.
	private bool IsUpdateFuncUserID()
	{
		// Returns false while either transfer flag is set. Update calls this before
		// TransitionNextFlow, which clears those flags, so the order of the two calls matters.
		if(TitleMenuParam.m_TitleDataTransferGoogle || TitleMenuParam.m_TitleDataTransferExecTransition) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Picks the next sequence from the transfer flags, with m_TitleDataTransferGoogle taking
	/// precedence. It clears the flag it used, so a later pass defaults to SEQ_SWITCH_PAGE.
	/// </summary>
	private void TransitionNextFlow(ref TITLEMENU_SEQ eNextPage, ref bool bFast)
	{
		bFast = false;
		if(TitleMenuParam.m_TitleDataTransferGoogle) {
			// GPS移行のために一度GPSで読み込みした.
			TitleMenuParam.m_TitleDataTransferGoogle = false;
			eNextPage = TITLEMENU_SEQ.SEQ_TRANSFER_GOOGLE;
		}
		else if(TitleMenuParam.m_TitleDataTransferExecTransition) {
			// 移行処理.
			TitleMenuParam.m_TitleDataTransferExecTransition = false;
			eNextPage = TITLEMENU_SEQ.SEQ_TRANSFER_EXEC;
		}
		else {
			eNextPage = TITLEMENU_SEQ.SEQ_SWITCH_PAGE;
		}
	}
}
