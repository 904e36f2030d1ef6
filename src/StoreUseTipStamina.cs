/// <summary>
/// Runs the shop flow that spends stones to refill stamina, using the same four-step state machine
/// as the other stone flows. StartProcess chooses a dialog from the player's stamina and stone
/// count. Only when a refill is possible does it move to the choice step. UpdateProcess, polled by
/// the caller, then sends the request, waits for the server, shows the outcome and returns to idle
/// once that dialog is answered.
/// </summary>
public class StoreUseTipStamina
{
	/// <summary>
	/// Step 0 to 3, as in the SEQ_ constants; StartProcess acts only at 0.
	/// </summary>
	private int m_BuyStep;
	/// <summary>
	/// Request ID set in the choice step; 0 while nothing has been sent.
	/// </summary>
	private uint m_PacketUniqueID;
	private Dialog m_DialogChoice;
	private Dialog m_FinishDialog;
	private const int SEQ_NONE = 0;
	private const int SEQ_CHOICE = 1;
	private const int SEQ_USE_STONE = 2;
	private const int SEQ_FINISH = 3;
	public StoreUseTipStamina() { }
	public void StartProcess()
	{
		if (this.m_BuyStep != 0) return ;
		this.m_PacketUniqueID = 0;
		this.m_DialogChoice = null;
		uint nowStone = 0;
		// Defaults to full, so missing player data allows only the return-only dialog.
		bool pMax = true;
		if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null) 
		{
			nowStone = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone;
			// Counts as full once stamina_now reaches stamina_max, for example 120 of 120; 119 of
			// 120 still allows a refill.
			pMax = (Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max <= Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now); 
		} 
		// The full and no-stone dialogs have one button and leave the step at 0, so nothing is
		// polled afterwards.
		if (pMax) 
		{
			MultiDialogStatus MultiDialogStatus1 = new MultiDialogStatus();
			MultiDialogStatus1.SetParamDialog1BMiddle(GameTextUtil.GetText("SHOP_DIALOG_STAMINA_TITLE"), GameTextUtil.GetText("SHOP_DIALOG_STAMINA_FULL_DETAIL"), "BTN_RETURN", true);
			MultiDialogStatus1.metabon_enable = false;
			MultiDialogStatus1.button_se = SEID.SE_MENU_RET;
			MultiDialogStatus1.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_01;
			MultiDialogStatus1.backkey_se = SEID.SE_MENU_RET;
			Singleton<DialogManager>.Instance.DialogRequestOpen(MultiDialogStatus1);
		} else if (nowStone == 0) 
		{
			MultiDialogStatus MultiDialogStatus2 = new MultiDialogStatus();
			MultiDialogStatus2.SetParamDialog1BMiddle(GameTextUtil.GetText("SHOP_DIALOG_STAMINA_TITLE"), GameTextUtil.GetText("SHOP_DIALOG_STAMINA_TIP_NONE_DETAIL"), "BTN_RETURN", true);
			MultiDialogStatus2.metabon_enable = false;
			MultiDialogStatus2.button_se = SEID.SE_MENU_RET;
			MultiDialogStatus2.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_01;
			MultiDialogStatus2.backkey_se = SEID.SE_MENU_RET;
			Singleton<DialogManager>.Instance.DialogRequestOpen(MultiDialogStatus2);
		} else 
		{
			MultiDialogStatus MultiDialogStatus3 = new MultiDialogStatus();
			MultiDialogStatus3.SetParamDialog2BMiddle(GameTextUtil.GetText("SHOP_DIALOG_STAMINA_TITLE"), GameTextUtil.GetText("SHOP_DIALOG_STAMINA_DETAIL"), "BTN_RECOVERY", "BTN_RETURN", true);
			MultiDialogStatus3.metabon_enable = false;
			MultiDialogStatus3.button_se = SEID.SE_NONE;
			MultiDialogStatus3.backbutton_se = SEID.SE_NONE;
			// Only the purchasable case keeps the dialog and moves to step 1, where its first
			// button (recovery) sends the request.
			this.m_DialogChoice = Singleton<DialogManager>.Instance.DialogRequestOpen(MultiDialogStatus3);
			this.m_BuyStep = 1;
		} 
		this.m_FinishDialog = null;
	}
	/// <summary>
	/// Returns false when idle or on an unknown step; otherwise it returns the result of the step
	/// method, which is always true.
	/// </summary>
	public bool UpdateProcess()
	{
		bool flag = false;
		switch (this.m_BuyStep) 
		{
			case 0:
			{
				flag = this.ExecStepNone();
				break;
			}
			case 1:
			{
				flag = this.ExecStepChoice();
				break;
			}
			case 2:
			{
				flag = this.ExecStepUseStone();
				break;
			}
			default:
			{
				if (this.m_BuyStep == 3) 
				{
					flag = this.ExecStepFinish();
				} 
				break;
			}
		}
		return flag;
	}
	private bool ExecStepNone()
	{
		return false;
	}
	private bool ExecStepChoice()
	{
		bool flag = false;
		// Back closes the dialog directly and skips the server; finish then resets on the next
		// update, since there is no result dialog.
		if (Input2DManager.Instance.m_BackButonInputTrigger) 
		{
			flag = true;
		} 
		if (flag) 
		{
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
			if (this.m_DialogChoice != null) 
			{
				this.m_DialogChoice.Close();
				this.m_DialogChoice = null;
			} 
			this.m_BuyStep = 3;
			return true;
		} 
		if (this.m_DialogChoice != null && this.m_DialogChoice.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) 
		{
			if (this.m_DialogChoice.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01) 
			{
				this.m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_StoneUsedStamina();
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				this.m_BuyStep = 2;
			} else 
			{
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				this.m_BuyStep = 3;
			} 
			// Cleared after one press so the press is handled only once.
			this.m_DialogChoice = null;
		} 
		return true;
	}
	private bool ExecStepUseStone()
	{
		if (this.m_PacketUniqueID == 0) 
		{
			UnityEngine.Debug.LogError("StoneBuyStep SendPrev Packet Error!");
			this.m_BuyStep = 3;
		} 
		// Stays here across updates until the request completes.
		if (!ServerDataUtilSend.CheckPacketFinish(this.m_PacketUniqueID)) 
		{
			return true;
		} 
		PacketDataResult result = ServerDataUtilSend.GetPacketResult(this.m_PacketUniqueID);
		// Checked in order: no result, the short-stone codes, the stamina-cap code, then the stop
		// code. Each opens an error dialog and moves to finish.
		if (result == null) 
		{
			this.m_FinishDialog = DialogManager.Open1B("ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			this.m_BuyStep = 3;
			return true;
		} 
		if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP || result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP2) 
		{
			this.m_FinishDialog = DialogManager.Open1B("ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			this.m_BuyStep = 3;
			return true;
		} 
		if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STORE_MAX_STAMINA) 
		{
			this.m_FinishDialog = DialogManager.Open1B("SHOP_DIALOG_STAMINA_FULL_TITLE", "SHOP_DIALOG_STAMINA_FULL", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			this.m_BuyStep = 3;
			return true;
		} 
		if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STOP_USE_TIP_STAMINA) 
		{
			this.m_FinishDialog = DialogManager.Open1B("ERROR_PAY_EVENT_STOP_USE_TIP_STAMINA_TITLE", "ERROR_PAY_EVENT_STOP_USE_TIP_STAMINA", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			this.m_BuyStep = 3;
			return true;
		} 
		// On success the local player record is replaced by the one from the stored received
		// packet, and the new stamina is copied into LocalNotificationUtil.
		Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketStoneUsedStamina.result.player;
		Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
		LocalNotificationUtil.m_StaminaNow = Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now;
		this.m_FinishDialog = DialogManager.Open1B("SHOP_DIALOG_STAMINA_FINISH_TITLE", "SHOP_DIALOG_STAMINA_FINISH", "BTN_OK", true, true);
		this.m_BuyStep = 3;
		SoundUtil.PlaySE(SEID.SE_MENU_OK2);
		return true;
	}
	/// <summary>
	/// After a result dialog, one update clears it on a button press and the next resets the step,
	/// the ID and the choice dialog to idle.
	/// </summary>
	private bool ExecStepFinish()
	{
		if (this.m_FinishDialog == null) 
		{
			this.m_BuyStep = 0;
			this.m_PacketUniqueID = 0;
			this.m_DialogChoice = null;
		} else if (this.m_FinishDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) 
		{
			this.m_FinishDialog = null;
		} 
		return true;
	}
}
