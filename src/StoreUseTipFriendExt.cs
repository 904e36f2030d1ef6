/// <summary>
/// Runs the shop flow that spends stones to raise the friend limit, as a small state machine the
/// caller drives. StartProcess reads the player record and picks one of three dialogs. Only when a
/// purchase is possible does it move m_BuyStep to the choice step. The caller then polls
/// UpdateProcess, which hands each update to one step method. The choice step sends the request,
/// the use-stone step waits for the server reply and shows a result dialog, and the finish step
/// waits for that dialog before going back to idle so StartProcess can run again.
/// </summary>
public class StoreUseTipFriendExt
{
	/// <summary>
	/// Current step, 0 to 3, matching the SEQ_ constants: idle, choice open, waiting on the server,
	/// finishing. StartProcess does nothing unless this is 0.
	/// </summary>
	private int m_BuyStep;
	/// <summary>
	/// ID of the request sent from the choice step; 0 while none has been sent.
	/// </summary>
	private uint m_PacketUniqueID;
	/// <summary>
	/// Two-button dialog opened by StartProcess, polled for a button press and dropped once one is
	/// seen.
	/// </summary>
	private Dialog m_DialogChoice;
	/// <summary>
	/// Result dialog opened by the use-stone step; the finish step goes back to idle only after
	/// this has been answered and cleared.
	/// </summary>
	private Dialog m_FinishDialog;
	private const int SEQ_NONE = 0;
	private const int SEQ_CHOICE = 1;
	private const int SEQ_USE_STONE = 2;
	private const int SEQ_FINISH = 3;
	public StoreUseTipFriendExt() { }
	public void StartProcess()
	{
		if (this.m_BuyStep != 0) return ;
		this.m_PacketUniqueID = 0;
		this.m_DialogChoice = null;
		uint nowStone = 0;
		bool limitEnd = true;
		// Without player data the defaults leave limitEnd true, so only the return-only full
		// dialog can open.
		if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null)
		{
			nowStone = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone;
			// Either cap blocks a purchase: 200 total friend slots, or 30 extensions already used.
			limitEnd = (Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_friend >= 200); 
			if (limitEnd == false)
			{
				limitEnd = (Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_friend >= 30);
			} 
		} 
		// Counts only list entries whose friend_state is 0, skipping null slots.
		uint dispFriendNum = 0;
		if (Singleton<UserDataAdmin>.Instance.m_StructFriendList != null) 
		{
			for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length; i++) 
			{
				if (Singleton<UserDataAdmin>.Instance.m_StructFriendList[i] == null) continue;
				if (Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].friend_state == 0) 
				{
					dispFriendNum++;
				} 
			} 
		}
		string friendNumTxt = dispFriendNum.ToString();
		// More counted friends than slots, for example 205 against 200, shows the count inside red
		// color tags.
		if (dispFriendNum > Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_friend) 
		{
			friendNumTxt = "[ff0000]" + dispFriendNum.ToString() + "[-]";
		} 
		// With 12 extensions used this is 18. When limitEnd is false, extend_friend is below 30,
		// so the remaining line shows at least 1.
		uint extendRemainingNum = (uint)(30 - Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_friend);
		string stextTitle = GameTextUtil.GetText("SHOP_DIALOG_FRIEND_TITLE");
		string stextDetail = string.Format(Singleton<GameTextManager>.Instance.GetText("SHOP_DIALOG_FRIEND_DETAIL"), friendNumTxt, Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_friend, extendRemainingNum);
		if (!limitEnd) {
			stextDetail += "\n" + string.Format(Singleton<GameTextManager>.Instance.GetText("SHOP_DIALOG_FRIEND_REMAINING"), extendRemainingNum);
		}
		// The full and no-stone dialogs have one Return button and leave m_BuyStep at 0, so
		// UpdateProcess stays idle and nothing is tracked.
		if (limitEnd) 
		{
			stextDetail += "\n\n" + Singleton<GameTextManager>.Instance.GetText("SHOP_DIALOG_FRIEND_FULL");
			MultiDialogStatus MultiDialogStatus1 = new MultiDialogStatus();
			MultiDialogStatus1.SetParamDialog1BMiddle(stextTitle, stextDetail, "BTN_RETURN", true);
			MultiDialogStatus1.metabon_enable = false;
			MultiDialogStatus1.button_se = SEID.SE_MENU_RET;
			MultiDialogStatus1.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_01;
			MultiDialogStatus1.backkey_se = SEID.SE_MENU_RET;
			Singleton<DialogManager>.Instance.DialogRequestOpen(MultiDialogStatus1);
		} else if (nowStone == 0) 
		{
			stextDetail += "\n\n" + Singleton<GameTextManager>.Instance.GetText("SHOP_DIALOG_FRIEND_TIP_NONE");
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
			// Only this branch keeps the dialog and advances to the choice step; its first button
			// is the extension choice checked in ExecStepChoice.
			this.m_DialogChoice = Singleton<DialogManager>.Instance.DialogRequestOpen(MultiDialogStatus3);
			this.m_BuyStep = 1;
		}
		// Cleared on every start so a result dialog from an earlier run cannot hold up the finish
		// step.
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
		// Back closes the choice dialog itself and goes to finish with no result dialog, so the
		// next update resets to idle.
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
			// The first button (extension) sends the request and waits on it; any other button,
			// such as Return, ends without a result dialog.
			if (this.m_DialogChoice.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01) 
			{
				this.m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_StoneUsedFriend();
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				this.m_BuyStep = 2;
			} else 
			{
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				this.m_BuyStep = 3;
			} 
			// Dropped after one press so the same button is not handled twice.
			this.m_DialogChoice = null;
		} 
		return true;
	}
	/// <summary>
	/// Polls the request on each update until it completes, then turns the outcome into one result
	/// dialog and the finish step.
	/// </summary>
	private bool ExecStepUseStone()
	{
		// A zero ID means no request was recorded. The step is set to finish, but the completion
		// check below still runs in this same call.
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
		// These are checked in order: a missing result, the short-stone codes, the friend-cap code
		// and the stop code. Each opens its own error dialog; anything else counts as success.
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
		if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STORE_MAX_FRIEND) 
		{
			this.m_FinishDialog = DialogManager.Open1B("SHOP_DIALOG_FRIEND_FULL_TITLE", "SHOP_DIALOG_FRIEND_FULL", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			this.m_BuyStep = 3;
			return true;
		} 
		if (result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STOP_USE_TIP_FRIEND) 
		{
			this.m_FinishDialog = DialogManager.Open1B("ERROR_PAY_EVENT_STOP_USE_TIP_FRIEND_TITLE", "ERROR_PAY_EVENT_STOP_USE_TIP_FRIEND", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			this.m_BuyStep = 3;
			return true;
		} 
		// The new player record comes from the received packet stored in ServerDataParam, not from
		// result, and replaces the local record before the new total is read for the message.
		Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketStoneUsedFriend.result.player;
		Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
		string stextDetail = string.Format(GameTextUtil.GetText("SHOP_DIALOG_FRIEND_FINISH"), Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_friend);
		this.m_FinishDialog = DialogManager.Open1B_Direct(GameTextUtil.GetText("SHOP_DIALOG_FRIEND_FINISH_TITLE"), stextDetail, "BTN_OK", true, true);
		this.m_BuyStep = 3;
		SoundUtil.PlaySE(SEID.SE_MENU_OK2);
		return true;
	}
	/// <summary>
	/// After a result dialog this takes two updates: the first sees a button press and clears the
	/// dialog, the next sees null and resets all state to idle. With no dialog, the reset happens
	/// on the first call.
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
