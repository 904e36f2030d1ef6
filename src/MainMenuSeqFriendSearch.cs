/*
 * Friend-search page of the main menu: Start caches the search controls and shows the player's own
 * ID, and Update runs once per frame as a small state machine. A tap on the search button or icon
 * turns the typed text into an ID. The ID is then either rejected locally with a dialog, or sent
 * as a search request whose packet ID is stored. Later frames poll that packet: an error code
 * opens a one-button dialog held in m_Dialog, while success copies the found friend into
 * MainMenuParam and hands over to the friend request dialog. While either dialog is open, taps on
 * this page are ignored.
 */
using UnityEngine;


public class MainMenuSeqFriendSearch : MainMenuSeq
{
	//--- Class Var ---
	//----- param -----
	private const int LINKER_BACK					= 0;
	private const int LINKER_USER_SEARCH			= 1;
	private const int LINKER_USER_SEARCH_INPUT		= 2;
	private const int LINKER_USER_SEARCH_ICON		= 3;
	private const int LINKER_USER_ID_LABEL			= 4;
	private const int LINKER_MAX					= 5;
	
	//----- member -----
	private uint m_PacketUniqueID = 0;
	/// <summary>
	/// Error dialog opened by this page; while it is set, Update only waits for a button press or
	/// the back key and ignores taps on the search controls.
	/// </summary>
	private Dialog m_Dialog = null;

	/// <summary>
	/// Touch targets and input field, indexed by the LINKER_ constants, so a tap can be matched by
	/// reference against Input2DManager's released object.
	/// </summary>
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];
	
	//--- Class methods ---
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();

		m_LinkerObject[LINKER_BACK]					= UnityUtil.GetChildNode(this.gameObject, "PageTitle");
		m_LinkerObject[LINKER_USER_SEARCH]			= UnityUtil.GetChildNode(this.gameObject, "ButtonSearch");
		m_LinkerObject[LINKER_USER_SEARCH_INPUT]	= UnityUtil.GetChildNode(this.gameObject, "InputID");
		m_LinkerObject[LINKER_USER_SEARCH_ICON]		= UnityUtil.GetChildNode(this.gameObject, "ButtonSearchIcon");

		// Showing the own ID needs the player record, so the label is left unchanged if user data
		// is not loaded yet.
		if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null)
		{
			string draw_user_id = UnityUtil.CreateDrawUserID(Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id);
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "SelfID"), draw_user_id);
		}
	}

	public void Update()
	{
		if(PageSwitchUpdate() == false)
		{//UIアニメ中
			return;
		}

		// While the friend request dialog opened after a successful search is active, it owns
		// input, so this page does nothing.
		if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_FRIEND_REQUEST) == true)
		{
			return;
		}

		if(m_PacketUniqueID != 0)
		{
			if(ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false)
			{//通信未了
				return;
			}
			else
			{
				MultiDialogStatus dialog_status = null;
				PacketDataResult result = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
				// Maps the result to one error dialog: missing data and any unlisted non-success
				// code both get the generic message, and API_CODE_SUCCESS leaves dialog_status
				// null.
				if(result == null)
				{//データが取れなかった
					dialog_status = new MultiDialogStatus();
					dialog_status.SetParamDialog1B(GameTextUtil.GetText("ERROR_MSG_WIDEUSE_TITLE"), GameTextUtil.GetText("ERROR_MSG_WIDEUSE"), "BTN_OK", true);
				}
				else if(result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SEARCH_NONE ||
						result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_USER_NONE)
				{//ユーザーが見つからない
					dialog_status = new MultiDialogStatus();
					dialog_status.SetParamDialog1B(GameTextUtil.GetText("FRIEND_SEARCH_ERR_NO_USER_TITLE"), GameTextUtil.GetText("FRIEND_SEARCH_ERR_NO_USER"), "BTN_OK", true);
				}
				else if(result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_ME)
				{//自分自身
					dialog_status = new MultiDialogStatus();
					dialog_status.SetParamDialog1B(GameTextUtil.GetText("FRIEND_SEARCH_ERR_SELF_TITLE"), GameTextUtil.GetText("FRIEND_SEARCH_ERR_SELF"), "BTN_OK", true);
				}
				else if(result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_FULL_ME)
				{//申請が最大数(自分)
					dialog_status = new MultiDialogStatus();
					dialog_status.SetParamDialog1B(GameTextUtil.GetText("ERROR_FRIEND_REQ_FULL_ME_TITLE"), GameTextUtil.GetText("ERROR_FRIEND_REQ_FULL_ME"), "BTN_OK", true);
				}
				else if(result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_FULL_HIM)
				{//申請が最大数(相手)
					dialog_status = new MultiDialogStatus();
					dialog_status.SetParamDialog1B(GameTextUtil.GetText("ERROR_FRIEND_REQ_FULL_HIM_TITLE"), GameTextUtil.GetText("ERROR_FRIEND_REQ_FULL_HIM"), "BTN_OK", true);
				}
				else if(result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_FRIEND)
				{//すでにフレンド
					dialog_status = new MultiDialogStatus();
					dialog_status.SetParamDialog1B(GameTextUtil.GetText("ERROR_FRIEND_REQ_ALREADY_TITLE"), GameTextUtil.GetText("ERROR_FRIEND_REQ_ALREADY"), "BTN_OK", true);
				}
				else if(result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_RECEIVED)
				{//フレンド申請を受け取っている
					dialog_status = new MultiDialogStatus();
					dialog_status.SetParamDialog1B(GameTextUtil.GetText("ERROR_FRIEND_REQ_RECEIVED_TITLE"), GameTextUtil.GetText("ERROR_FRIEND_REQ_RECEIVED"), "BTN_OK", true);
				}
				else if(result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE ||
						result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE2)
				{//すでにフレンド申請中
					dialog_status = new MultiDialogStatus();
					dialog_status.SetParamDialog1B(GameTextUtil.GetText("ERROR_FRIEND_REQ_WAITING_TITLE"), GameTextUtil.GetText("ERROR_FRIEND_REQ_WAITING"), "BTN_OK", true);
				}
				else if(result.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
				{//なんかありそうな案件
					dialog_status = new MultiDialogStatus();
					dialog_status.SetParamDialog1B(GameTextUtil.GetText("ERROR_MSG_WIDEUSE_TITLE"), GameTextUtil.GetText("ERROR_MSG_WIDEUSE"), "BTN_OK", true);
				}

				//エラーが取れたり,404の場合
				if (dialog_status != null)
				{
					// Every error dialog plays no button sound and treats the back key as pressing
					// its single button.
					dialog_status.button_se			= SEID.SE_NONE;
					dialog_status.backkey_callbtn	= EDIALOG_BTN.eDIALOG_BTN_01;
					dialog_status.backkey_se		= SEID.SE_MENU_RET;
					m_Dialog = Singleton<DialogManager>.Instance.DialogRequestOpen(dialog_status);
				}

				// An opened error dialog ends this request here; if no dialog was created, control
				// falls through to the success path below.
				if (m_Dialog != null)
				{//NGだった場合
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					m_PacketUniqueID = 0;
					return;
				}
			}

			//成功 or 他サーバーで成功は既にしてるパターン
			if (ServerDataParam.m_RecvPacketFriendSearch != null && ServerDataParam.m_RecvPacketFriendSearch.result != null)
			{
				MainMenuParam.m_DialogFriendRequest	= ServerDataParam.m_RecvPacketFriendSearch.result.friend;
			}
			ServerDataParam.m_RecvPacketFriendSearch = null;
			m_PacketUniqueID = 0;

			Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_FRIEND_REQUEST);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			return;
		}
		else if(MainMenuParam.m_IsDialog == false)
		{
			// Back-to-title handling runs only when no request is pending, no dialog is flagged
			// and no tutorial is left unfinished.
			if(Singleton<TutorialManager>.Instance == false ||
				Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true)
			{//チュートリアルが無いか全て終わっている
				//バック遷移処理
				if(BackToTitleCommon() == true)
				{//バックタイトル処理が動いた
					return;
				}
			}
		}

		//--- ダイアログチェック
		if(m_Dialog != null)
		{//ダイアログが開いている
			// A pressed button means the dialog closed itself, so only the reference is dropped;
			// the back key instead requires closing it explicitly.
			if(m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				m_Dialog = null;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				return;
			}
			else if(Input2DManager.Instance.m_BackButonInputTrigger == true)
			{
				m_Dialog.Close();
				m_Dialog = null;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				return;
			}
			return;
		}
		//--- ダイアログチェック

		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
		{
			if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_USER_SEARCH] ||
				Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_USER_SEARCH_ICON])
			{//検索
				// The input label's text is turned into a numeric ID; a result of 0 is handled as
				// no such user without contacting the server.
				uint search_user_id = UnityUtil.CreateFriendUserID(UnityUtil.GetUILabelValue(m_LinkerObject[LINKER_USER_SEARCH_INPUT]));
				if(search_user_id != 0)
				{
					// Searching for oneself is rejected locally with the same dialog that the
					// server's API_CODE_FRIEND_SELECT_ME result produces.
					if(search_user_id == Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id)
					{//自分自身をレコメンド
						MultiDialogStatus dialog_status = new MultiDialogStatus();
						dialog_status.SetParamDialog1B(GameTextUtil.GetText("FRIEND_SEARCH_ERR_SELF_TITLE"), GameTextUtil.GetText("FRIEND_SEARCH_ERR_SELF"), "BTN_OK", true);
						dialog_status.button_se			= SEID.SE_NONE;
						dialog_status.backkey_callbtn	= EDIALOG_BTN.eDIALOG_BTN_01;
						dialog_status.backkey_se		= SEID.SE_MENU_RET;
						m_Dialog = Singleton<DialogManager>.Instance.DialogRequestOpen(dialog_status);

						SoundUtil.PlaySE(SEID.SE_MENU_NG);
					}
					else
					{
						m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_FriendSearch(search_user_id);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
					}
				}
				else
				{
					MultiDialogStatus dialog_status = new MultiDialogStatus();
					dialog_status.SetParamDialog1B(GameTextUtil.GetText("FRIEND_SEARCH_ERR_NO_USER_TITLE"), GameTextUtil.GetText("FRIEND_SEARCH_ERR_NO_USER"), "BTN_OK", true);
					dialog_status.button_se			= SEID.SE_NONE;
					dialog_status.backkey_callbtn	= EDIALOG_BTN.eDIALOG_BTN_01;
					dialog_status.backkey_se		= SEID.SE_MENU_RET;
					m_Dialog = Singleton<DialogManager>.Instance.DialogRequestOpen(dialog_status);

					SoundUtil.PlaySE(SEID.SE_MENU_NG);
				}
			}
		}
	}

	//タブ遷移
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{//overrideしたらbase.PageSwitchSettingを必ず呼ぶように
		// Base handling runs first; on deactivation nothing else happens, and on activation the
		// bottom message and the friends caption are set.
		base.PageSwitchSetting(bActive, bBack);
		if(bActive == false)
		{//非アクティブ化
			return;
		}

		//下メッセージ
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_FRIEND_SEARCH"));
		//キャプション
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_FRIENDS, GameTextUtil.GetText("CAPTION_SUB_MSG_FRIEND_SEARCH"));
	}
}
