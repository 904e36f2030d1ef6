/*
 * Runs the stone purchase as a step machine polled once per frame. StartProcess opens the age
 * dialog and sets step 1. UpdateProcess then dispatches on m_BuyStep through the age choice,
 * parental consent for the two younger groups, the monthly budget check and the wait for
 * StoreManager's pay request. Every path ends at step 4, which waits on the result dialog and
 * returns to step 0 once none remains; only then will StartProcess run again.
 */
using UnityEngine;

/// <summary>
/// 石購入処理：年齢確認、未成年は保護者同意、月の予算チェックの後にストア購入を行い、結果を表示する。
/// 購入する商品は MainMenuParam.m_ShopBuyProduct。
/// </summary>
public class StoreBuyTip
{
	/// <summary>
	/// Step values: 0 idle, 1 age choice, 2 consent, 3 store request, 4 finish; the SEQ_ constants
	/// name these values.
	/// </summary>
	private int m_BuyStep;
	/// <summary>
	/// Id returned by AddStoreRequest; 0 means no request is queued.
	/// </summary>
	private uint m_PacketUniqueID;
	private Dialog m_DialogChoice;
	private Dialog m_FinishDialog;
	/// <summary>
	/// Button taken from m_DialogChoice, held until the dialog manager has no dialog open.
	/// </summary>
	private int m_DialogSelect;
	private int m_SelectAgeBudget;
	private ServerDataDefine.AGE_TYPE m_SelectAgeType;
	private const int SEQ_NONE = 0;
	private const int SEQ_CHK_AGE = 1;
	private const int SEQ_CHK_AGE_UNDER = 2;
	private const int SEQ_STORE_EXEC = 3;
	private const int SEQ_FINISH = 4;
	public StoreBuyTip() { }
	public void StartProcess()
	{
		// A call while a purchase is in progress is ignored.
		if (this.m_BuyStep != 0) return ;
		this.m_PacketUniqueID = 0;
		this.m_FinishDialog = null;
		this.m_DialogSelect = 0;
		this.m_SelectAgeType = ServerDataDefine.AGE_TYPE.AGE_TYPE_NONE;
		//購入イベントの更新要リクエスト
		StoreParam.m_StoreProductEventRenew = true;
		//年齢確認ダイアログの表示
		this.m_DialogChoice = DialogManager.OpenAgeVerification(false);
		this.m_BuyStep = 1;
	}
	public bool UpdateProcess()
	{
		// Returns true while a purchase runs; step 0, and any step outside 0 to 4, returns false
		// so callers can stop polling.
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
				flag = this.ExecStepChkAge();
				break;
			}
			case 2:
			{
				flag = this.ExecStepChkAgeUnder();
				break;
			}
			case 3:
			{
				flag = this.ExecStepStoreExec();
				break;
			}
			default:
			{
				if (this.m_BuyStep == 4) 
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
	/// <summary>
	/// Polls the choice dialog. Returns the pressed button once the dialog has closed, -1 while
	/// waiting, 0 when the back key closed it.
	/// </summary>
	private int ChkDialogChoice()
	{
		// On the calls after a press, this waits for the closing dialog to disappear, then returns
		// the stored button and clears it.
		if (this.m_DialogSelect != 0) 
		{
			// ダイアログを閉じてから次へ
			if (Singleton<DialogManager>.Instance.CheckDialogActive()) return -1;
			int select = this.m_DialogSelect;
			this.m_DialogSelect = 0;
			return select;
		} 
		if (this.m_DialogChoice == null) 
		{
			Debug.LogError("Dialog Error!");
			return 0;
		} 
		// The back key closes the dialog here and reports 0.
		if (Input2DManager.Instance.m_BackButonInputTrigger) 
		{
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
			this.m_DialogChoice.Close();
			this.m_DialogChoice = null;
			return 0;
		} 
		if (this.m_DialogChoice.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) 
		{
			// A press only stores the button and drops the dialog reference; the value is returned
			// on a later call.
			this.m_DialogSelect = (int)this.m_DialogChoice.m_DialogPushButton;
			this.m_DialogChoice = null;
		} 
		return -1;
	}
	private bool ExecStepChkAge()
	{
		int select = this.ChkDialogChoice();
		if (select < 0) return true;
		// The under-16 and 16-19 groups go through the parental consent step; 20 and over goes
		// straight to the budget check. Button 04 is return.
		if (select == 1) 
		{
			this.m_SelectAgeBudget = StoreDefine.PAY_BORDER_TYPE1;
			this.m_SelectAgeType = ServerDataDefine.AGE_TYPE.AGE_TYPE_00_15;
		} else if (select == 2) 
		{
			this.m_SelectAgeBudget = StoreDefine.PAY_BORDER_TYPE2;
			this.m_SelectAgeType = ServerDataDefine.AGE_TYPE.AGE_TYPE_16_19;
		} else if (select == 3) 
		{
			this.m_SelectAgeBudget = StoreDefine.PAY_BORDER_TYPE3;
			this.m_SelectAgeType = ServerDataDefine.AGE_TYPE.AGE_TYPE_20_xx;
			this.ExecChkOverBudget();
			return true;
		} else 
		{
			// The back key (0) or any other button ends with no result dialog, so step 4 goes idle
			// on the next update.
			this.m_BuyStep = 4;
			return true;
		} 
		//保護者同意ダイアログの表示
		this.m_DialogChoice = DialogManager.OpenAgeVerificationUnder(false);
		this.m_BuyStep = 2;
		return true;
	}
	private bool ExecStepChkAgeUnder()
	{
		int select = this.ChkDialogChoice();
		if (select < 0) return true;
		if (select == 1) 
		{
			this.ExecChkOverBudget();
		} else 
		{
			// A declined consent plays the return sound, except when the back key closed the
			// dialog, because that path already played it.
			if (select != 0) SoundUtil.PlaySE(SEID.SE_MENU_RET);
			this.m_BuyStep = 4;
		} 
		return true;
	}
	/// <summary>
	/// The purchase is allowed only when the product price plus this month's spending is no more
	/// than the age budget; then the pay request is queued.
	/// </summary>
	private void ExecChkOverBudget()
	{
		StoreProduct select_product = MainMenuParam.m_ShopBuyProduct;
		// Step 4 is set first so both error returns lead to finish; only a queued request moves on
		// to step 3.
		this.m_BuyStep = 4;
		if (select_product == null) 
		{
			this.m_FinishDialog = DialogManager.Open1B("ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			return ;
		} 
		uint use_budget = select_product.product_price;
		use_budget += Singleton<UserDataAdmin>.Instance.m_StructPlayer.pay_month;
		// For example, a price of 1000 plus a pay_month of 4500 gives 5500; with a budget of 5000,
		// the over-budget dialog opens and no request is sent. A total equal to the budget is
		// allowed.
		if (this.m_SelectAgeBudget < use_budget) 
		{
			this.m_FinishDialog = DialogManager.Open1B("SHOP_BUDGET_OVER_TITLE", "SHOP_BUDGET_OVER", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			return ;
		} 
		this.m_PacketUniqueID = Singleton<StoreManager>.Instance.AddStoreRequest(STORE_REQUEST.PAY, select_product.product_id, select_product.event_id, this.m_SelectAgeType);
		this.m_BuyStep = 3;
	}
	private bool ExecStepStoreExec()
	{
		// A 0 id here means AddStoreRequest returned 0.
		if (this.m_PacketUniqueID == 0) 
		{
			UnityEngine.Debug.LogError("StoreBuyStep Request Error!");
			this.m_FinishDialog = DialogManager.Open1B("ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			this.m_BuyStep = 4;
			return true;
		} 
		// Returns true each frame until the store request finishes, so the caller keeps updating.
		if (!Singleton<StoreManager>.Instance.ChkStoreRequestFinish(this.m_PacketUniqueID)) 
		{
			return true;
		} 
		StoreRequest store_request = Singleton<StoreManager>.Instance.GetStoreRequest(this.m_PacketUniqueID);
		this.m_PacketUniqueID = 0;
		this.m_BuyStep = 4;
		if (store_request == null) 
		{
			this.m_FinishDialog = DialogManager.Open1B("ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			return true;
		} 
		// FINISH_OK and FINISH_CANCEL return early with their own sounds. Every other result falls
		// through to the NG sound, and a result not listed here leaves m_FinishDialog null.
		switch (store_request.m_WorkResult) 
		{
			case STORE_RESULT.FINISH_OK:
			{
				// The success text is formatted with the amount added ({0}) and the current balance ({1}).
				string text = string.Format(GameTextUtil.GetText("MM_SHOP_BUY_SUCCESS"), store_request.m_WorkResultAddTip, Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone);
				this.m_FinishDialog = DialogManager.Open1B_Direct(GameTextUtil.GetText("MM_SHOP_BUY_SUCCESS_TITLE"), text, "BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_OK2);
				return true;
			}
			case STORE_RESULT.FINISH_CANCEL:
			{
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				return true;
			}
			case STORE_RESULT.FINISH_NG:
			{
				string title_key = "ERROR_MSG_USER_TITLE";
				string msg_key = "ERROR_MSG_USER";
				// API codes not listed here keep the generic user error text.
				switch (store_request.m_PacketCode) 
				{
					case ServerDataDefine.API_CODE.API_CODE_PAY_WIDE_PRODUCT_ERR:
						title_key = "ERROR_PAY_PRODUCT_NONE_TITLE";
						msg_key = "ERROR_PAY_PRODUCT_NONE";
						break;
					case ServerDataDefine.API_CODE.API_CODE_PAY_WIDE_PRODUCT_TIMEOUT:
						title_key = "ERROR_PAY_EVENT_PRODUCT_TIMEOUT_TITLE";
						msg_key = "ERROR_PAY_EVENT_PRODUCT_TIMEOUT";
						break;
					case ServerDataDefine.API_CODE.API_CODE_PAY_WIDE_PRODUCT_EVENT_NONE:
						title_key = "ERROR_PAY_EVENT_PRODUCT_NONE_TITLE";
						msg_key = "ERROR_PAY_EVENT_PRODUCT_NONE";
						break;
					case ServerDataDefine.API_CODE.API_CODE_PAY_WIDE_PRODUCT_EVENT_ALREADY:
						title_key = "ERROR_PAY_EVENT_PRODUCT_ALREADY_TITLE";
						msg_key = "ERROR_PAY_EVENT_PRODUCT_ALREADY";
						break;
					case ServerDataDefine.API_CODE.API_CODE_PAY_WIDE_AGE_BUDGET_OVER:
						title_key = "SHOP_BUDGET_OVER_TITLE";
						msg_key = "SHOP_BUDGET_OVER";
						break;
					case ServerDataDefine.API_CODE.API_CODE_STOP_BUY_TIP:
						title_key = "ERROR_PAY_EVENT_STOP_BUY_TIP_TITLE";
						msg_key = "ERROR_PAY_EVENT_STOP_BUY_TIP";
						break;
				}
				this.m_FinishDialog = DialogManager.Open1B(title_key, msg_key, "BTN_OK", true, true);
				break;
			}
			case STORE_RESULT.FINISH_NG_LOCK:
				this.m_FinishDialog = DialogManager.Open1B("ERROR_STORE_LOCK_TITLE", "ERROR_STORE_LOCK", "BTN_OK", true, true);
				break;
			case STORE_RESULT.FINISH_NG_INIT:
				this.m_FinishDialog = DialogManager.Open1B("ERROR_PAY_INIT_TITLE", "ERROR_PAY_INIT", "BTN_OK", true, true);
				break;
			case STORE_RESULT.FINISH_TRANSACTION:
				this.m_FinishDialog = DialogManager.Open1B("ERROR_PAY_TRANSACTION_TITLE", "ERROR_PAY_TRANSACTION", "BTN_OK", true, true);
				break;
			case STORE_RESULT.FINISH_RESTORE:
				this.m_FinishDialog = DialogManager.Open1B("ERROR_PAY_RESTORE_TITLE", "ERROR_PAY_RESTORE", "BTN_OK", true, true);
				break;
		}
		SoundUtil.PlaySE(SEID.SE_MENU_NG);
		return true;
	}
	private bool ExecStepFinish()
	{
		// With no dialog left, the machine goes idle. A pressed result dialog is dropped first, so
		// the return to idle comes one update later.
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
