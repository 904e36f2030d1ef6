/*
 * Offers the two transfer routes, Google and user ID, on the title screen, and guards each with a
 * patch-text switch. Update handles, in order: return input, which closes any open dialog and goes
 * back to SEQ_WAIT_INPUT; an open disabled-notice dialog; an open user-ID confirm dialog; and then
 * button presses. Both routes set a TitleMenuParam flag and request SEQ_USER_AUTHENTICATION, the
 * user-ID route only after its confirm dialog is dismissed.
 */
using UnityEngine;

public class TitleMenuSeqTransferSelect : LayoutSwitchSeq {

	private const int LINKER_TRANSFER_GOOGLE	= 0;
	private const int LINKER_TRANSFER_EXEC		= 1;
	private const int LINKER_BACK				= 2;
	private const int LINKER_SAFETY				= 3;
	private const int LINKER_MAX				= 4;

	private Dialog m_DialogTransferExec = null;
	private Dialog m_DialogTransferDisable = null;

	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];
 
	protected override void Start() {
		base.Start();

		m_LinkerObject[LINKER_BACK] = UnityUtil.GetChildNode(base.gameObject, "btn_Return");
		m_LinkerObject[LINKER_TRANSFER_GOOGLE] = UnityUtil.GetChildNode(base.gameObject, "btn_TransferGoogle");
		m_LinkerObject[LINKER_TRANSFER_EXEC] = UnityUtil.GetChildNode(base.gameObject, "btn_TransferExec");
		m_LinkerObject[LINKER_SAFETY] = UnityUtil.GetChildNode(base.gameObject, "DialogSafety");

		// The back button stays hidden while the layout switches in. Update shows it once the top
		// fade has finished, and LayoutSwitchSetting hides it again on each activation.
		UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BACK], false);
	}

	// Update is called once per frame
	public void Update () {
		if (!LayoutSwitchUpdate()) {
			return;
		}

		if (m_AnimationClipFadeTop.FadeFinishCheck() && !UnityUtil.ChkObjectEnabled(m_LinkerObject[LINKER_BACK])) {
			UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BACK], true);
		}

		bool return_seq = false;

		if (Input2DManager.Instance.m_BackButonInputTrigger) {
			return_seq = true;
		}
		if (Input2DManager.Instance.m_TouchObjectRelease != null) {
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK] ||
				Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SAFETY]) {
				if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger) {
					return_seq = true;
				}
			}
		}

		// Return input is checked before the dialogs, so the back key or a release on the return
		// or safety object leaves the page even while a dialog is open, closing the dialog first.
		if (return_seq) {
			if (m_DialogTransferExec != null) {
				m_DialogTransferExec.Close();
				m_DialogTransferExec = null;
			}
			if (m_DialogTransferDisable != null) {
				m_DialogTransferDisable.Close();
				m_DialogTransferDisable = null;
			}

			SoundUtil.PlaySE(SEID.SE_MENU_RET);
			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_WAIT_INPUT);
			return;
		}

		// While the disabled notice is open, any button just drops the reference, and the page
		// takes input again from the next frame.
		if (m_DialogTransferDisable != null) {
			if (m_DialogTransferDisable.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
				m_DialogTransferDisable = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger) {
				m_DialogTransferDisable.Close();
				m_DialogTransferDisable = null;

				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
			return;
		}
		if (m_DialogTransferExec != null) {
			// Any button on the confirm dialog counts as agreement, since the dialog has only the
			// OK button.
			if (m_DialogTransferExec.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
				m_DialogTransferExec = null;

				TitleMenuParam.m_TitleDataTransferExecTransition = true;
				Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_USER_AUTHENTICATION);
			}
			return;
		}

		// この段階で遷移を制御
		if (Input2DManager.Instance != null &&
			Input2DManager.Instance.m_TouchObjectRelease != null &&
			Input2DManager.Instance.m_TouchObjectReleaseEqualTriger) {
			// グーグル
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_TRANSFER_GOOGLE]) {
				bool transfer_disable = false;

				// Google transfer is refused whenever CheckPatchText returns false for this key
				// with the value "0".
				if (!Singleton<PatchManager>.Instance.CheckPatchText("SNS_TRANSFER_DISABLE", "0")) {
					transfer_disable = true;
				}

				if (transfer_disable) {
					SoundUtil.PlaySE(SEID.SE_MENU_NG);

					m_DialogTransferDisable = DialogManager.Open1B(
						"OTHERS_TRANSFER_DISABLE_TITLE", 
						"OTHERS_TRANSFER_DISABLE_DETAIL", 
						"BTN_OK", 
						true,
						true);
				}
				else {
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					TitleMenuParam.m_TitleDataTransferGoogle = true;
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_USER_AUTHENTICATION);
				}
				return;
			}
			// ユーザーID
			else if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_TRANSFER_EXEC]) {
				bool transfer_disable = false;

				if (Singleton<PatchManager>.Instance != null) {
					string param = Singleton<PatchManager>.Instance.GetPatchText("SAVE_TRANSFER_DISABLE");
					// An empty text or "0" leaves the user-ID route open, while any other value,
					// for example "1", disables it. With no PatchManager the route also stays
					// open.
					if (param.Length > 0 && param != "0") {
						transfer_disable = true;
					}
				}

				if (transfer_disable) {
					SoundUtil.PlaySE(SEID.SE_MENU_NG);

					m_DialogTransferDisable = DialogManager.Open1B(
						"OTHERS_TRANSFER_DISABLE_TITLE", 
						"OTHERS_TRANSFER_DISABLE_DETAIL", 
						"BTN_OK", 
						true,
						true);
				}
				else {
					SoundUtil.PlaySE(SEID.SE_MENU_OK);

					m_DialogTransferExec = DialogManager.Open1B(
						"OTHERS_TRANSFER_DIALOG_EXEC_TITLE", 
						"OTHERS_TRANSFER_DIALOG_EXEC_DETAIL", 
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

		UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BACK], false);
	}
}
