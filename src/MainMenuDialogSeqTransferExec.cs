/*
 * Lets the player enter a user ID and password to pull a saved account onto this device. Each
 * frame, Update checks in a fixed priority: an open error dialog, then the success dialog, then a
 * pending SaveTransferExec request, and only then taps on the return or execute buttons. Taps are
 * therefore ignored while any of those is active. The entered ID is stored locally while a request
 * is in flight and reset to zero once a result arrives.
 */
using UnityEngine;

public class MainMenuDialogSeqTransferExec : LayoutSwitchSeq
{
	private const int LINKER_BUTTON_EXEC = 0;

	private const int LINKER_BUTTON_RETURN = 1;

	/// <summary>
	/// LINKER_SAFETY is the "_DialogAlpha" node, and a tap on it ends the dialog just like the
	/// return button.
	/// </summary>
	private const int LINKER_SAFETY = 2;

	private const int LINKER_MAX = 3;

	private const int OBJECT_VALUE_USER_ID = 0;

	private const int OBJECT_VALUE_PASSWORD = 1;

	private const int OBJECT_MAX = 2;

	private Dialog m_DialogSuccess;

	private Dialog m_DialogError;

	/// <summary>
	/// Nonzero while a transfer request is outstanding; Update polls m_TransferExec only then and
	/// zeroes this once a result is handled.
	/// </summary>
	private uint m_TransferPacketID;

	/// <summary>
	/// Created on the first execute press and reused for later attempts.
	/// </summary>
	private SaveTransferExec m_TransferExec;

	private GameObject[] m_ObjectLinker = new GameObject[LINKER_MAX];

	private GameObject[] m_ObjectAccess = new GameObject[OBJECT_MAX];

	protected override void Start()
	{
		base.Start();
		this.m_ObjectLinker[LINKER_BUTTON_EXEC] = UnityUtil.GetChildNode(base.gameObject, "ButtonExec");
		this.m_ObjectLinker[LINKER_BUTTON_RETURN] = UnityUtil.GetChildNode(base.gameObject, "ButtonReturn");
		this.m_ObjectLinker[LINKER_SAFETY] = UnityUtil.GetChildNode(base.gameObject, "_DialogAlpha");
		// The return button starts hidden and is shown by Update once the top fade has finished.
		UnityUtil.SetObjectEnabledOnce(this.m_ObjectLinker[LINKER_BUTTON_RETURN], false);
		this.m_ObjectAccess[OBJECT_VALUE_USER_ID] = UnityUtil.GetChildNode(base.gameObject, new string[]
		{
			"GroupUserID",
			"GroupValue"
		});
		this.m_ObjectAccess[OBJECT_VALUE_PASSWORD] = UnityUtil.GetChildNode(base.gameObject, new string[]
		{
			"GroupPassword",
			"GroupValue"
		});
	}

	public void Update()
	{
		if (!base.LayoutSwitchUpdate())
		{
			return;
		}
		if (this.m_AnimationClipFadeTop.FadeFinishCheck() && !UnityUtil.ChkObjectEnabled(this.m_ObjectLinker[LINKER_BUTTON_RETURN]))
		{
			UnityUtil.SetObjectEnabledOnce(this.m_ObjectLinker[LINKER_BUTTON_RETURN], true);
		}
		if (this.m_DialogError != null)
		{
			// After a button press only the reference is dropped, while the back key needs an
			// explicit Close. Either way the error dialog blocks everything else for that frame.
			if (this.m_DialogError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				this.m_DialogError = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				this.m_DialogError.Close();
				this.m_DialogError = null;
			}
			return;
		}
		if (this.m_DialogSuccess != null)
		{
			if (this.m_DialogSuccess.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				this.m_DialogSuccess = null;
				// The move to the title happens only after the player acknowledges the success
				// dialog.
				if (this.m_TransferExec != null)
				{
					this.m_TransferExec.TransferSuccessGotoTitle();
				}
			}
			return;
		}
		if (this.m_TransferPacketID != 0u && this.m_TransferExec != null)
		{
			this.m_TransferExec.TransferUpdate();
			if (this.m_TransferExec.m_TransferResult == SaveTransferExec.TRANSFER_EXEC_RESULT.WORKING)
			{
				return;
			}
			if (this.m_TransferExec.m_TransferResult != SaveTransferExec.TRANSFER_EXEC_RESULT.SUCCESS)
			{
				if (this.m_TransferExec.m_TransferResult == SaveTransferExec.TRANSFER_EXEC_RESULT.ERROR_USER_ID)
				{
					this.m_DialogError = DialogManager.Open1B("OTHERS_TRANSFER_ERR_USER_TITLE", "OTHERS_TRANSFER_ERR_USER_DETAIL", "BTN_OK", true, true);
				}
				else if (this.m_TransferExec.m_TransferResult == SaveTransferExec.TRANSFER_EXEC_RESULT.ERROR_PASSWORD)
				{
					this.m_DialogError = DialogManager.Open1B("OTHERS_TRANSFER_ERR_PASS_TITLE", "OTHERS_TRANSFER_ERR_PASS_DETAIL", "BTN_OK", true, true);
				}
				else if (this.m_TransferExec.m_TransferResult == SaveTransferExec.TRANSFER_EXEC_RESULT.ERROR_TIME_LIMIT)
				{
					// A time-limit failure shows the same texts as a password error.
					this.m_DialogError = DialogManager.Open1B("OTHERS_TRANSFER_ERR_PASS_TITLE", "OTHERS_TRANSFER_ERR_PASS_DETAIL", "BTN_OK", true, true);
				}
				else
				{
					this.m_DialogError = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				}
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else
			{
				this.m_DialogSuccess = DialogManager.Open1B("OTHERS_TRANSFER_SUCCESS_TITLE", "OTHERS_TRANSFER_SUCCESS_DETAIL", "BTN_OK", true, true);
			}
			// Clears the locally stored ID for every outcome, success or failure.
			Singleton<LocalSaveManager>.Instance.SaveTransferInputUserID(0u);
			if (this.m_TransferExec.m_TransferResult == SaveTransferExec.TRANSFER_EXEC_RESULT.SUCCESS)
			{
				Debug.LogWarning("Transfer Refresh !! ");
				// Local save data is refreshed at once on success, before the player confirms and
				// TransferSuccessGotoTitle runs.
				LocalSaveManager.RefreshTransfer();
			}
			this.m_TransferPacketID = 0u;
			return;
		}
		if (Input2DManager.Instance.m_TouchObjectRelease != null && (Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectLinker[LINKER_BUTTON_RETURN] || Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectLinker[LINKER_SAFETY]) && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			return;
		}
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectLinker[LINKER_BUTTON_EXEC] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			string uILabelValue = UnityUtil.GetUILabelValue(this.m_ObjectAccess[OBJECT_VALUE_USER_ID]);
			string uILabelValue2 = UnityUtil.GetUILabelValue(this.m_ObjectAccess[OBJECT_VALUE_PASSWORD]);
			// Both fields must be non-empty. If both are empty the user-ID error wins; the
			// password error shows only when an ID was entered.
			if (uILabelValue.Length > 0 && uILabelValue2.Length > 0)
			{
				// A zero result marks text that does not form a valid ID.
				uint num = UnityUtil.CreateFriendUserID(uILabelValue);
				if (num == 0u)
				{
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					this.m_DialogError = DialogManager.Open1B("OTHERS_TRANSFER_ERR_USER_TITLE", "OTHERS_TRANSFER_ERR_USER_DETAIL", "BTN_OK", true, true);
				}
				else
				{
					// Entering one's own ID is refused before any request is sent.
					if (num == Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id)
					{
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
						this.m_DialogError = DialogManager.Open1B("OTHERS_TRANSFER_ERR_SELF_TITLE", "OTHERS_TRANSFER_ERR_SELF_DETAIL", "BTN_OK", true, true);
						return;
					}
					SoundUtil.PlaySE(SEID.SE_MENU_OK2);
					if (this.m_TransferExec == null)
					{
						this.m_TransferExec = new SaveTransferExec();
					}
					this.m_TransferPacketID = this.m_TransferExec.TransferRequest(num, uILabelValue2);
					Singleton<LocalSaveManager>.Instance.SaveTransferInputUserID(num);
				}
			}
			else if (uILabelValue.Length <= 0)
			{
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				this.m_DialogError = DialogManager.Open1B("OTHERS_TRANSFER_ERR_USER_TITLE", "OTHERS_TRANSFER_ERR_USER_DETAIL", "BTN_OK", true, true);
			}
			else if (uILabelValue2.Length <= 0)
			{
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				this.m_DialogError = DialogManager.Open1B("OTHERS_TRANSFER_ERR_PASS_TITLE", "OTHERS_TRANSFER_ERR_PASS_DETAIL", "BTN_OK", true, true);
			}
		}
	}

	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		if (!bActive)
		{
			return;
		}
		UnityUtil.SetObjectEnabledOnce(this.m_ObjectLinker[LINKER_BUTTON_RETURN], false);
	}
}
