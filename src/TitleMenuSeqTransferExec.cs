/*
 * Runs the title-screen transfer form: it reads a user ID and password from two labels, sends them
 * through SaveTransferExec and reports the outcome in dialogs. Update works as a priority chain
 * that returns after the first active state: an open error dialog, then an open success dialog,
 * then a request in flight (a non-zero m_TransferPacketID), and only then touch and back-button
 * input. Success leads back to the title through the same SaveTransferExec, which is created on
 * the first valid submit and reused afterwards.
 */
using UnityEngine;

public class TitleMenuSeqTransferExec : LayoutSwitchSeq {

	private const int LINKER_BUTTON_EXEC		= 0;
	private const int LINKER_BUTTON_RETURN		= 1;
	private const int LINKER_SAFETY				= 2;
	private const int LINKER_MAX				= 3;

	private const int OBJECT_VALUE_USER_ID		= 0;
	private const int OBJECT_VALUE_PASSWORD		= 1;
	private const int OBJECT_MAX				= 2;

	private Dialog m_DialogSuccess = null;
	private Dialog m_DialogError = null;

	/// <summary>
	/// Non-zero while a transfer request is in flight; Update polls the request only in that state.
	/// </summary>
	private uint m_TransferPacketID = 0;

	private GameObject[] m_ObjectLinker = new GameObject[LINKER_MAX];
	private GameObject[] m_ObjectAccess = new GameObject[OBJECT_MAX];

	/// <summary>
	/// Created lazily on the first valid submit and kept, so later attempts reuse the same instance
	/// and read its result again.
	/// </summary>
	private SaveTransferExec m_TransferExec = null;
 
	protected override void Start() {
		base.Start();

		m_ObjectLinker[LINKER_BUTTON_EXEC] = UnityUtil.GetChildNode(base.gameObject, "ButtonExec");
		m_ObjectLinker[LINKER_BUTTON_RETURN] = UnityUtil.GetChildNode(base.gameObject, "ButtonReturn");
		m_ObjectLinker[LINKER_SAFETY] = UnityUtil.GetChildNode(base.gameObject, "_DialogAlpha");

		// The return button stays hidden until Update gets past LayoutSwitchUpdate, so it cannot
		// be pressed during the layout switch; LayoutSwitchSetting hides it again each time the
		// page becomes active.
		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_RETURN], false);

		m_ObjectAccess[OBJECT_VALUE_USER_ID] = UnityUtil.GetChildNode(base.gameObject, "GroupUserID", "GroupValue");
		m_ObjectAccess[OBJECT_VALUE_PASSWORD] = UnityUtil.GetChildNode(base.gameObject, "GroupPassword", "GroupValue");
	}

	// Update is called once per frame
	public void Update () {
		if (!LayoutSwitchUpdate()) {
			return;
		}

		if (!UnityUtil.ChkObjectEnabled(m_ObjectLinker[LINKER_BUTTON_RETURN])) {
			UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_RETURN], true);
		}

		// ループを飛ばす
		if (m_DialogError != null) {
			// Any pressed button only drops the reference, while the back key also closes the
			// dialog itself. Either way the form takes input again from the next frame.
			if (m_DialogError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
				m_DialogError = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger) {
				m_DialogError.Close();
				m_DialogError = null;
			}
			return;
		}
		if (m_DialogSuccess != null) {
			if (m_DialogSuccess.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
				m_DialogSuccess = null;

				// タイトルへ戻る
				if (m_TransferExec != null) {
					m_TransferExec.TransferSuccessGotoTitle();
				}
			}
			return;
		}

		if (m_TransferPacketID != 0 && m_TransferExec != null) {
			m_TransferExec.TransferUpdate();

			// WORKING keeps the page here, polling once per frame, until a final result arrives.
			if (m_TransferExec.m_TransferResult == SaveTransferExec.TRANSFER_EXEC_RESULT.WORKING) {
				return;
			}
			else if (m_TransferExec.m_TransferResult != SaveTransferExec.TRANSFER_EXEC_RESULT.SUCCESS) {
				if (m_TransferExec.m_TransferResult == SaveTransferExec.TRANSFER_EXEC_RESULT.ERROR_USER_ID) {
					m_DialogError = DialogManager.Open1B(
						"OTHERS_TRANSFER_ERR_USER_TITLE", 
						"OTHERS_TRANSFER_ERR_USER_DETAIL", 
						"BTN_OK", 
						true,
						true);
				}
				else if (m_TransferExec.m_TransferResult == SaveTransferExec.TRANSFER_EXEC_RESULT.ERROR_PASSWORD) {
					m_DialogError = DialogManager.Open1B(
						"OTHERS_TRANSFER_ERR_PASS_TITLE", 
						"OTHERS_TRANSFER_ERR_PASS_DETAIL", 
						"BTN_OK", 
						true,
						true);
				}
				else if (m_TransferExec.m_TransferResult == SaveTransferExec.TRANSFER_EXEC_RESULT.ERROR_TIME_LIMIT) {
					m_DialogError = DialogManager.Open1B(
						"OTHERS_TRANSFER_ERR_PASS_TITLE", 
						"OTHERS_TRANSFER_ERR_PASS_DETAIL", 
						"BTN_OK", 
						true,
						true);
				}
				else {
					m_DialogError = DialogManager.Open1B(
						"ERROR_MSG_WIDEUSE_TITLE", 
						"ERROR_MSG_WIDEUSE", 
						"BTN_OK", 
						true,
						true);
				}

				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else {
				LocalSaveManager.RefreshTransfer();

				m_DialogSuccess = DialogManager.Open1B(
					"OTHERS_TRANSFER_SUCCESS_TITLE", 
					"OTHERS_TRANSFER_SUCCESS_DETAIL", 
					"BTN_OK", 
					true,
					true);
			}

			// Reached on success and on failure alike: clearing the packet ID ends polling, and
			// the saved input user ID is reset to 0.
			m_TransferPacketID = 0;

			Singleton<LocalSaveManager>.Instance.SaveTransferInputUserID(0);
		}
		else {
			bool return_seq = false;

			if (Input2DManager.Instance.m_BackButonInputTrigger) {
				return_seq = true;
			}
			if (Input2DManager.Instance.m_TouchObjectRelease != null) {
				if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_RETURN] ||
					Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_SAFETY]) {
					if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger) {
						return_seq = true;
					}
				}
			}
			if (return_seq) {
				Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_WAIT_INPUT);

				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				return;
			}

			// ボタン解析
			if (Input2DManager.Instance.m_TouchObjectRelease != null &&
				Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_EXEC] && 
				Input2DManager.Instance.m_TouchObjectReleaseEqualTriger) {
				string str_user = UnityUtil.GetUILabelValue(m_ObjectAccess[OBJECT_VALUE_USER_ID]);
				string str_pass = UnityUtil.GetUILabelValue(m_ObjectAccess[OBJECT_VALUE_PASSWORD]);

				// Both fields must be filled. For example, an empty user ID with any password,
				// including an empty one, takes the user-ID error branch below, because that
				// branch is tested first.
				if (str_user.Length > 0 && str_pass.Length > 0) {
					uint userid = UnityUtil.CreateFriendUserID(str_user);

					// A result of 0 means the text could not be turned into a user ID, and it is
					// reported as a user-ID error.
					if (userid != 0) {
						// Entering the current player's own ID is refused before any request is
						// sent.
						if (userid == Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id) {
							SoundUtil.PlaySE(SEID.SE_MENU_NG);

							m_DialogError = DialogManager.Open1B(
								"OTHERS_TRANSFER_ERR_SELF_TITLE", 
								"OTHERS_TRANSFER_ERR_SELF_DETAIL", 
								"BTN_OK", 
								true,
								true);
						}
						else {
							SoundUtil.PlaySE(SEID.SE_MENU_OK2);

							if (m_TransferExec == null) {
								m_TransferExec = new SaveTransferExec();
							}

							// The entered ID is saved before the request goes out. The returned
							// packet ID switches Update into polling, while a returned 0 leaves
							// the form in input mode.
							Singleton<LocalSaveManager>.Instance.SaveTransferInputUserID(userid);
							m_TransferPacketID = m_TransferExec.TransferRequest(userid, str_pass);
						}
					}
					else {
						SoundUtil.PlaySE(SEID.SE_MENU_NG);

						m_DialogError = DialogManager.Open1B(
							"OTHERS_TRANSFER_ERR_USER_TITLE", 
							"OTHERS_TRANSFER_ERR_USER_DETAIL", 
							"BTN_OK", 
							true,
							true);
					}
				}
				else if (str_user.Length <= 0) {
					SoundUtil.PlaySE(SEID.SE_MENU_NG);

					m_DialogError = DialogManager.Open1B(
						"OTHERS_TRANSFER_ERR_USER_TITLE", 
						"OTHERS_TRANSFER_ERR_USER_DETAIL", 
						"BTN_OK", 
						true,
						true);
				}
				else if (str_pass.Length <= 0) {
					SoundUtil.PlaySE(SEID.SE_MENU_NG);

					m_DialogError = DialogManager.Open1B(
						"OTHERS_TRANSFER_ERR_PASS_TITLE", 
						"OTHERS_TRANSFER_ERR_PASS_DETAIL", 
						"BTN_OK", 
						true,
						true);
				}
				return;
			}
		}
	}

	// レイアウト切り替わり開始
	protected override void LayoutSwitchSetting(bool bActive) {
		base.LayoutSwitchSetting(bActive);
		if (!bActive) {
			return;
		}

		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_RETURN], false);
	}
}
