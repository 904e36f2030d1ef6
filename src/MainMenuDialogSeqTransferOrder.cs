/*
 * Issues a transfer password for the current account. On activation it shows the player's
 * formatted user ID with a blank password. A tap on the order button sends a SaveTransferOrder
 * request, and Update polls the result each frame. Success writes the returned password into the
 * password label. A rank error shows a dialog whose button quits the application, and other
 * failures show the generic error.
 */
using UnityEngine;

public class MainMenuDialogSeqTransferOrder : LayoutSwitchSeq
{
	private const int LINKER_BUTTON_ORDER = 0;

	private const int LINKER_BUTTON_RETURN = 1;

	private const int LINKER_MAX = 2;

	private const int OBJECT_VALUE_USER_ID = 0;

	private const int OBJECT_VALUE_PASSWORD = 1;

	private const int OBJECT_MAX = 2;

	/// <summary>
	/// Only the rank-error dialog is tracked. While it is open Update does nothing else, and
	/// pressing its button stops the music and quits.
	/// </summary>
	private Dialog m_DialogGachaRankError;

	/// <summary>
	/// Nonzero while an order request is pending; cleared after any result other than WORKING.
	/// </summary>
	private uint m_TransferPacketID;

	private SaveTransferOrder m_TransferOrder;

	private GameObject[] m_ObjectLinker = new GameObject[LINKER_MAX];

	private GameObject[] m_ObjectAccess = new GameObject[OBJECT_MAX];

	protected override void Start()
	{
		base.Start();
		this.m_ObjectLinker[LINKER_BUTTON_ORDER] = UnityUtil.GetChildNode(base.gameObject, "ButtonOrder");
		this.m_ObjectLinker[LINKER_BUTTON_RETURN] = UnityUtil.GetChildNode(base.gameObject, "ButtonReturn");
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
		// The return button becomes visible once the top animation reports finished, ignoring
		// looping.
		if (this.m_AnimationClipFadeTop.AnimationFinishCheckNeglectLoop() && !UnityUtil.ChkObjectEnabled(this.m_ObjectLinker[LINKER_BUTTON_RETURN]))
		{
			UnityUtil.SetObjectEnabledOnce(this.m_ObjectLinker[LINKER_BUTTON_RETURN], true);
		}
		if (this.m_DialogGachaRankError != null)
		{
			if (this.m_DialogGachaRankError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				this.m_DialogGachaRankError.Close();
				this.m_DialogGachaRankError = null;
				SoundUtil.StopBGM(false);
				Application.Quit();
			}
			return;
		}
		if (this.m_TransferPacketID != 0u && this.m_TransferOrder != null)
		{
			this.m_TransferOrder.TransferUpdate();
			if (this.m_TransferOrder.m_TransferResult == SaveTransferOrder.TRANSFER_ORDER_RESULT.WORKING)
			{
				return;
			}
			if (this.m_TransferOrder.m_TransferResult == SaveTransferOrder.TRANSFER_ORDER_RESULT.RANK_ERROR)
			{
				this.m_DialogGachaRankError = DialogManager.Open1B("OTHERS_TRANSFER_ERR_RANK_TITLE", "OTHERS_TRANSFER_ERR_RANK", "BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else if (this.m_TransferOrder.m_TransferResult != SaveTransferOrder.TRANSFER_ORDER_RESULT.SUCCESS)
			{
				// Not kept in a field, so unlike the rank-error dialog it does not hold Update
				// back.
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else if (this.m_TransferOrder.m_TransferResultValue != null)
			{
				UnityUtil.SetUILabelValue(this.m_ObjectAccess[OBJECT_VALUE_PASSWORD], this.m_TransferOrder.m_TransferResultValue.password);
			}
			this.m_TransferPacketID = 0u;
			return;
		}
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectLinker[LINKER_BUTTON_RETURN] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			return;
		}
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectLinker[LINKER_BUTTON_ORDER] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			// Created on the first press and reused. While a request is pending this code is not
			// reached, because the pending branch returns first.
			if (this.m_TransferOrder == null)
			{
				this.m_TransferOrder = new SaveTransferOrder();
			}
			this.m_TransferPacketID = this.m_TransferOrder.TransferRequest();
			SoundUtil.PlaySE(SEID.SE_MENU_OK2);
			return;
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
		uint user_id = Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id;
		string value = UnityUtil.CreateDrawUserID(user_id);
		UnityUtil.SetUILabelValue(this.m_ObjectAccess[OBJECT_VALUE_USER_ID], value);
		// A single space is shown as the password until one is issued.
		UnityUtil.SetUILabelValue(this.m_ObjectAccess[OBJECT_VALUE_PASSWORD], " ");
	}
}
