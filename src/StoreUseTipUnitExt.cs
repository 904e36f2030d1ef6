/// <summary>
/// Runs the shop flow that spends stones to raise the unit storage limit, using the same four-step
/// state machine as the friend and stamina flows. StartProcess checks the storage caps and stone
/// count, builds a text showing owned units against slots, and opens a one-button or two-button
/// dialog. Only the two-button case starts the sequence. UpdateProcess then sends the request on
/// confirmation, waits for the server, shows a result dialog and returns to idle once that dialog
/// is answered.
/// </summary>
public class StoreUseTipUnitExt
{
	/// <summary>
	/// Step 0 to 3, as in the SEQ_ constants; StartProcess does nothing unless this is 0.
	/// </summary>
	private int m_BuyStep;
	/// <summary>
	/// Request ID from the choice step; 0 means none has been sent.
	/// </summary>
	private uint m_PacketUniqueID;
	private Dialog m_DialogChoice;
	private Dialog m_FinishDialog;
	private const int SEQ_NONE = 0;
	private const int SEQ_CHOICE = 1;
	private const int SEQ_USE_STONE = 2;
	private const int SEQ_FINISH = 3;
	public StoreUseTipUnitExt() { }
	public void StartProcess()
	{
		if (this.m_BuyStep != 0) return ;
		this.m_PacketUniqueID = 0;
		this.m_DialogChoice = null;
		uint nowStone = 0;
		// Stays true when player data is missing, so only the return-only dialog can open.
		bool limitEnd = true;
		if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null) 
		{
			nowStone = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone;
			// Either cap blocks a purchase: 1400 total unit slots, or 267 extensions already used.
			limitEnd = (Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit >= 1400); 
			if (limitEnd == false)
			{
				limitEnd = (Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_unit >= 267);
			} 
		} 
		// The owned count is the length of unit_list. When it exceeds total_unit, for example 310
		// against 300, it is wrapped in red color tags.
		string freeUnitNumTxt = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length.ToString();
		if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length > Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit) 
		{
			freeUnitNumTxt = "[ff0000]" + Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length.ToString() + "[-]";
		} 
		// With 67 extensions used this is 200. It is shown only when limitEnd is false, where
		// extend_unit is below 267.
		uint extendRemainingNum = (uint)(267 - Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_unit);
		string stextTitle = GameTextUtil.GetText("SHOP_DIALOG_UNIT_TITLE");
		// The detail text takes the owned count and the slot total; the remaining count is added
		// on its own line only when a purchase is still possible.
		string stextDetail = string.Format(Singleton<GameTextManager>.Instance.GetText("SHOP_DIALOG_UNIT_DETAIL"), freeUnitNumTxt, Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit);
		if (!limitEnd) {
			stextDetail += "\n" + string.Format(Singleton<GameTextManager>.Instance.GetText("SHOP_DIALOG_UNIT_REMAINING"), extendRemainingNum);
		}
		// The full and no-stone dialogs have one Return button and leave m_BuyStep at 0, so no
		// later update does anything.
		if (limitEnd) 
		{
			stextDetail += "\n\n" + Singleton<GameTextManager>.Instance.GetText("SHOP_DIALOG_UNIT_FULL");
			MultiDialogStatus MultiDialogStatus1 = new MultiDialogStatus();
			MultiDialogStatus1.SetParamDialog1BMiddle(stextTitle, stextDetail, "BTN_RETURN", true);
			MultiDialogStatus1.metabon_enable = false;
			MultiDialogStatus1.button_se = SEID.SE_MENU_RET;
			MultiDialogStatus1.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_01;
			MultiDialogStatus1.backkey_se = SEID.SE_MENU_RET;
			Singleton<DialogManager>.Instance.DialogRequestOpen(MultiDialogStatus1);
		} else if (nowStone == 0) 
		{
			stextDetail += "\n\n" + Singleton<GameTextManager>.Instance.GetText("SHOP_DIALOG_UNIT_TIP_NONE");
			MultiDialogStatus MultiDialogStatus2 = new MultiDialogStatus();
			MultiDialogStatus2.SetParamDialog1BMiddle(stextTitle, stextDetail, "BTN_RETURN", true);
			MultiDialogStatus2.metabon_enable = false;
			MultiDialogStatus2.button_se = SEID.SE_MENU_RET;
			MultiDialogStatus2.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_01;
			MultiDialogStatus2.backkey_se = SEID.SE_MENU_RET;
			Singleton<DialogManager>.Instance.DialogRequestOpen(MultiDialogStatus2);
		} else 
		{
			MultiDialogStatus MultiDialogStatus3 = new MultiDialogStatus();
			MultiDialogStatus3.SetParamDialog2BMiddle(stextTitle, stextDetail, "BTN_EXTENSION", "BTN_RETURN", true);
			MultiDialogStatus3.metabon_enable = false;
			MultiDialogStatus3.button_se = SEID.SE_NONE;
			MultiDialogStatus3.backbutton_se = SEID.SE_NONE;
			// Only here is the dialog kept and the step set to 1; its first button (extension) is
			// the one that sends the request.
			this.m_DialogChoice = Singleton<DialogManager>.Instance.DialogRequestOpen(MultiDialogStatus3);
			this.m_BuyStep = 1;
		}
		this.m_FinishDialog = null;
	}
	/// <summary>
	/// Returns false when idle or on an unknown step; otherwise it returns the result of the
	/// current step method, which is always true.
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
		// Back closes the choice dialog itself and finishes with no result dialog, so the next
		// update resets to idle.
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
			// The first button sends the request and waits for the server; any other button
			// finishes without a result dialog.
			if (this.m_DialogChoice.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01) 
			{
				this.m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_StoneUsedUnit();
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				this.m_BuyStep = 2;
			} else 
			{
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				this.m_BuyStep = 3;
			} 
			// Dropped after one press so it is not read again.
			this.m_DialogChoice = null;
		} 
		return true;
	}
	private bool ExecStepUseStone()
	{
		// A zero ID means no request was recorded. The step is set to finish, yet the completion
		// check below still runs in this call.
		if (this.m_PacketUniqueID == 0) 
		{
			UnityEngine.Debug.LogError("StoneBuyStep SendPrev Packet Error!");
			this.m_BuyStep = 3;
		} 
		if (!ServerDataUtilSend.CheckPacketFinish(this.m_PacketUniqueID)) 
		{
			return true;
		} 
		PacketDataResult result = ServerDataUtilSend.GetPacketResult(this.m_PacketUniqueID);
		// Checked in order: no result, the short-stone codes, the unit-cap code, then the stop
		// code. Each opens its own error dialog and moves to finish.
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
		if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STORE_MAX_UNIT) 
		{
			this.m_FinishDialog = DialogManager.Open1B("SHOP_DIALOG_UNIT_FULL_TITLE", "SHOP_DIALOG_UNIT_FULL", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			this.m_BuyStep = 3;
			return true;
		} 
		if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STOP_USE_TIP_UNIT) 
		{
			this.m_FinishDialog = DialogManager.Open1B("ERROR_PAY_EVENT_STOP_USE_TIP_UNIT_TITLE", "ERROR_PAY_EVENT_STOP_USE_TIP_UNIT", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			this.m_BuyStep = 3;
			return true;
		} 
		// On success the player record from the stored received packet replaces the local one, and
		// its new total_unit fills the finish message.
		Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketStoneUsedUnit.result.player;
		Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
		string stextDetail = string.Format(Singleton<GameTextManager>.Instance.GetText("SHOP_DIALOG_UNIT_FINISH"), Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit);
		this.m_FinishDialog = DialogManager.Open1B_Direct(GameTextUtil.GetText("SHOP_DIALOG_UNIT_FINISH_TITLE"), stextDetail, "BTN_OK", true, true);
		this.m_BuyStep = 3;
		SoundUtil.PlaySE(SEID.SE_MENU_OK2);
		return true;
	}
	/// <summary>
	/// After a result dialog, one update clears it on a button press and the next resets all state
	/// to idle; with no dialog the reset happens at once.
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
