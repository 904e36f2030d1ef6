/*
 * Queues store requests into a 16-slot ring buffer, and Update runs them one at a time as
 * coroutines once billing init, the server connection and product master data are all ready.
 * Google Play billing callbacks only set flags on the manager, and the coroutines poll those flags
 * about every 16 ms to move through restore, pay and a cancel sweep. Event-product purchase states
 * are kept as JSON in PlayerPrefs, so states that were left unfinished can be reported to the
 * server as cancelled on a later request. Callers keep the ID returned when queuing and poll with
 * it for completion and results. Apart from the queue, CntlProductEventApi is a step-per-call
 * state machine that fetches the product event list, which ReplaceEventProduct reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreManager : Singleton<StoreManager>
{
	/// <summary>
	/// Ring buffer size: a queue counter maps to slot counter % 16, so the 17th request reuses slot
	/// 0.
	/// </summary>
	private const int STORE_REQUEST_MAX = 16;

	private const int STORE_LIST_CHECK_CT = 10;

	private const string STORE_KEY_RECEIPT = "STORE_RECEIPT";

	private const string STORE_KEY_SIGNED = "STORE_SIGNED";

	private const string STORE_ADVANCE_ORDER = "STORE_ADVANCE_ORDER";

	private const string STORE_EVENT_PRODUCT_PURCHACE = "STORE_EVENT_PRODUCT_PURCHACE";

	/// <summary>
	/// Set true by both billing callbacks, whether billing is supported or not, so Update stays
	/// idle only until the plugin has answered.
	/// </summary>
	public bool m_StoreInitOK;

	/// <summary>
	/// True when billing is unsupported; each queued request then finishes as FINISH_NG_INIT
	/// without touching the store.
	/// </summary>
	public bool m_UserStoreLock;

	private StoreRequest[] m_RequestParam = new StoreRequest[STORE_REQUEST_MAX];

	/// <summary>
	/// Last queued index, which only grows. With m_RequestAccessWork (last started) and
	/// m_RequestAccessFinish (last completed), all three start at -1, and the queue is empty when
	/// this equals m_RequestAccessFinish.
	/// </summary>
	private int m_RequestAccessInputted = -1;

	private int m_RequestAccessWork = -1;

	private int m_RequestAccessFinish = -1;

	/// <summary>
	/// Current step of the product-event fetch; it moves forward only when CntlProductEventApi is
	/// called.
	/// </summary>
	private StoreManager.PROC_PRODUCT_EVENT m_StoreEventGetProc;

	private uint m_StoreEventGetProcAPIUniqueID;

	/// <summary>
	/// Purchases found in Purchased state by the last inventory query; null when there were none or
	/// the query failed.
	/// </summary>
	private TemplateList<GooglePurchase> m_PurchaseRestore;

	/// <summary>
	/// Cleared by the restore coroutine before it queries inventory and set by either inventory
	/// callback, which ends that coroutine's wait.
	/// </summary>
	private bool m_PurchaseRestoreChk;

	/// <summary>
	/// Request the running coroutine chain writes its results into; Update drops this reference
	/// after the chain ends, but the request stays in its ring slot.
	/// </summary>
	private StoreRequest m_CoroutineRequest;

	/// <summary>
	/// Guards against overlap: while true, Update starts nothing new and ChkStoreRequestFinish
	/// reports the running request as unfinished.
	/// </summary>
	private bool m_CoroutineActive;

	/// <summary>
	/// The four pay flags are cleared by the pay coroutine just before it opens the store, so only
	/// callbacks for that purchase end its wait.
	/// </summary>
	private bool m_CoroutinePaySuccess;

	private bool m_CoroutinePayCancel;

	private bool m_CoroutinePayFailed;

	private bool m_CoroutinePayReceiptOK;

	/// <summary>
	/// Set at the very end of the receipt-send coroutine, so a waiter sees them only after consume
	/// and event bookkeeping are done.
	/// </summary>
	private bool m_CoroutineUseSuccess;

	private bool m_CoroutineUseFailed;

	/// <summary>
	/// Paid-stone gain from the last receipt send that got a success code: the server's paid count
	/// minus the player's previous one.
	/// </summary>
	private int m_CoroutineUsePayStone;

	/// <summary>
	/// True when the last successful receipt send reported a nonzero present_add.
	/// </summary>
	private bool m_CoroutineAddPresent;

	/// <summary>
	/// Reset right before consumeProduct and set by the consume callbacks.
	/// </summary>
	private bool m_CoroutineConsumeSuccess;

	private bool m_CoroutineConsumeFailed;

	/// <summary>
	/// Start calls this before GoogleIAB.init, so the billing-supported or not-supported answer has
	/// a handler when it arrives.
	/// </summary>
	private void SetupCallBack()
	{
		GoogleIABManager.billingSupportedEvent += new Action(this.CB_Android_BillingSupported);
		GoogleIABManager.billingNotSupportedEvent += new Action<string>(this.CB_Android_BillingSupportedNone);
		GoogleIABManager.queryInventorySucceededEvent += new Action<List<GooglePurchase>, List<GoogleSkuInfo>>(this.CB_Android_QueryInventorySucceeded);
		GoogleIABManager.queryInventoryFailedEvent += new Action<string>(this.CB_Android_QueryInventoryFailed);
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += new Action<string, string>(this.CB_Android_PurchaseCompleteAwaiting);
		GoogleIABManager.purchaseSucceededEvent += new Action<GooglePurchase>(this.CB_Android_PurchaseSucceeded);
		GoogleIABManager.purchaseFailedEvent += new Action<string, int>(this.CB_Android_PurchaseFailed);
		GoogleIABManager.consumePurchaseSucceededEvent += new Action<GooglePurchase>(this.CB_Android_ConsumePurchaseSucceeded);
		GoogleIABManager.consumePurchaseFailedEvent += new Action<string>(this.CB_Android_ConsumePurchaseFailed);
	}

	/// <summary>
	/// Removal works with fresh delegate instances because delegates with the same target and
	/// method compare equal.
	/// </summary>
	private void DeleteCallBack()
	{
		GoogleIABManager.billingSupportedEvent -= new Action(this.CB_Android_BillingSupported);
		GoogleIABManager.billingNotSupportedEvent -= new Action<string>(this.CB_Android_BillingSupportedNone);
		GoogleIABManager.queryInventorySucceededEvent -= new Action<List<GooglePurchase>, List<GoogleSkuInfo>>(this.CB_Android_QueryInventorySucceeded);
		GoogleIABManager.queryInventoryFailedEvent -= new Action<string>(this.CB_Android_QueryInventoryFailed);
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= new Action<string, string>(this.CB_Android_PurchaseCompleteAwaiting);
		GoogleIABManager.purchaseSucceededEvent -= new Action<GooglePurchase>(this.CB_Android_PurchaseSucceeded);
		GoogleIABManager.purchaseFailedEvent -= new Action<string, int>(this.CB_Android_PurchaseFailed);
		GoogleIABManager.consumePurchaseSucceededEvent -= new Action<GooglePurchase>(this.CB_Android_ConsumePurchaseSucceeded);
		GoogleIABManager.consumePurchaseFailedEvent -= new Action<string>(this.CB_Android_ConsumePurchaseFailed);
	}

	/// <summary>
	/// Unsubscribes first so the static plugin events no longer hold this destroyed instance.
	/// </summary>
	protected override void OnDestroy()
	{
		this.DeleteCallBack();
		base.OnDestroy();
	}

	protected override void Start()
	{
		base.Start();
		this.SetupCallBack();
		GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
		Debug.Log("StoreType Ver1100");
	}

	/// <summary>
	/// Starts at most one request per frame. Trace: after the first AddStoreRequest, Inputted is 0
	/// and Work and Finish are -1; Update raises Work to 0 and runs slot 0; when the chain ends,
	/// Finish becomes 0 and the queue is idle again.
	/// </summary>
	public void Update()
	{
		if (!this.m_StoreInitOK)
		{
			return;
		}
		bool bServerDataManager = true;
		if (bServerDataManager && (Singleton<ServerDataManager>.Instance == null || !ServerDataParam.m_ServerConnectOK))
		{
			return;
		}
		// The restore coroutine reads the product master without a null check, so this gate must
		// stay ahead of StartCoroutine.
		if (Singleton<MasterDataManager>.Instance == null || Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct == null)
		{
			return;
		}
		if (this.m_CoroutineActive)
		{
			return;
		}
		if (this.m_CoroutineRequest != null)
		{
			this.m_CoroutineRequest = null;
		}
		// Nothing left to run: every queued index up to Inputted has finished.
		if (this.m_RequestAccessInputted == this.m_RequestAccessFinish)
		{
			return;
		}
		this.m_RequestAccessWork++;
		// Work only grows, so the modulo wraps it into the 16 slots in queue order.
		int nSlot = this.m_RequestAccessWork % STORE_REQUEST_MAX;
		this.m_CoroutineActive = true;
		this.m_CoroutineRequest = this.m_RequestParam[nSlot];
		base.StartCoroutine(this.StoreRequestCoroutine());
	}

	/// <summary>
	/// Returns the request ID, which is its queue index plus one, so the first request gets 1 and 0
	/// means the request was rejected.
	/// </summary>
	public uint AddStoreRequest(STORE_REQUEST eRequestType, string strRequestValue, uint strRequestEeventID, ServerDataDefine.AGE_TYPE eAgeType)
	{
		if (this.m_RequestAccessInputted - STORE_REQUEST_MAX - 2 >= this.m_RequestAccessFinish)
		{
			Debug.LogError("Store Request Buffer Over! - " + eRequestType);
			return 0u;
		}
		int nSlot = (this.m_RequestAccessInputted + 1) % STORE_REQUEST_MAX;
		// The next slot may be reused only if it is empty or its request reached a terminal
		// result; a NONE or DOING request there means the buffer has wrapped onto pending work.
		if (this.m_RequestParam[nSlot] != null && this.m_RequestParam[nSlot].m_WorkResult != STORE_RESULT.FINISH_NG && this.m_RequestParam[nSlot].m_WorkResult != STORE_RESULT.FINISH_NG_LOCK && this.m_RequestParam[nSlot].m_WorkResult != STORE_RESULT.FINISH_NG_INIT && this.m_RequestParam[nSlot].m_WorkResult != STORE_RESULT.FINISH_CANCEL && this.m_RequestParam[nSlot].m_WorkResult != STORE_RESULT.FINISH_OK && this.m_RequestParam[nSlot].m_WorkResult != STORE_RESULT.FINISH_RESTORE && this.m_RequestParam[nSlot].m_WorkResult != STORE_RESULT.FINISH_TRANSACTION)
		{
			Debug.LogError("Store Request Buffer Over! - " + this.m_RequestParam[nSlot].m_RequestType + " , " + this.m_RequestParam[nSlot].m_WorkResult);
			return 0u;
		}
		this.m_RequestAccessInputted++;
		nSlot = this.m_RequestAccessInputted % STORE_REQUEST_MAX;
		this.m_RequestParam[nSlot] = new StoreRequest();
		this.m_RequestParam[nSlot].m_RequestType = eRequestType;
		this.m_RequestParam[nSlot].m_RequestUniqueID = (uint)(this.m_RequestAccessInputted + 1);
		this.m_RequestParam[nSlot].m_RequestValue = strRequestValue;
		this.m_RequestParam[nSlot].m_RequestAgeType = (int)eAgeType;
		this.m_RequestParam[nSlot].m_WorkResult = STORE_RESULT.NONE;
		if (strRequestValue != null)
		{
			this.m_RequestParam[nSlot].m_RequestEeventID = strRequestEeventID;
		}
		return this.m_RequestParam[nSlot].m_RequestUniqueID;
	}

	/// <summary>
	/// Returns true once the request has a terminal result. It also returns true, with an error
	/// log, when no slot holds the ID, for example after 16 newer requests have reused its slot.
	/// </summary>
	public bool ChkStoreRequestFinish(uint unRequestUniqueID)
	{
		if (this.m_CoroutineActive && this.m_CoroutineRequest != null && this.m_CoroutineRequest.m_RequestUniqueID == unRequestUniqueID)
		{
			return false;
		}
		for (int i = 0; i < this.m_RequestParam.Length; i++)
		{
			if (this.m_RequestParam[i] != null && this.m_RequestParam[i].m_RequestUniqueID == unRequestUniqueID)
			{
				if (this.m_RequestParam[i].m_WorkResult != STORE_RESULT.FINISH_NG && this.m_RequestParam[i].m_WorkResult != STORE_RESULT.FINISH_NG_LOCK && this.m_RequestParam[i].m_WorkResult != STORE_RESULT.FINISH_NG_INIT && this.m_RequestParam[i].m_WorkResult != STORE_RESULT.FINISH_OK && this.m_RequestParam[i].m_WorkResult != STORE_RESULT.FINISH_CANCEL && this.m_RequestParam[i].m_WorkResult != STORE_RESULT.FINISH_RESTORE && this.m_RequestParam[i].m_WorkResult != STORE_RESULT.FINISH_TRANSACTION)
				{
					return false;
				}
				return true;
			}
		}
		Debug.LogError("Store Request None! - " + unRequestUniqueID);
		return true;
	}

	/// <summary>
	/// Linear search over the 16 slots; returns null once the request's slot has been reused.
	/// </summary>
	public StoreRequest GetStoreRequest(uint unRequestUniqueID)
	{
		for (int i = 0; i < this.m_RequestParam.Length; i++)
		{
			if (this.m_RequestParam[i] != null)
			{
				if (this.m_RequestParam[i].m_RequestUniqueID == unRequestUniqueID)
				{
					return this.m_RequestParam[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// nAccess is a zero-based index that counts only entries with platform 1. For example, with
	/// master platforms [2, 1, 1], nAccess 1 returns the third entry and nAccess 2 returns null.
	/// </summary>
	public StoreProduct GetProductFromNum(int nAccess)
	{
		if (Singleton<MasterDataManager>.Instance == null || Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct == null)
		{
			Debug.LogError("Store Product Master None!!");
			return null;
		}
		int nPlatform = 1;
		int nIndex = 0;
		for (int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct.Length; i++)
		{
			if (Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct[i].platform == nPlatform)
			{
				if (nIndex == nAccess)
				{
					StoreProduct storeProduct = new StoreProduct();
					storeProduct.product = Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct[i];
					// The price is inserted into the localized SHOP_ROOT_PRICE format string.
					storeProduct.product_price_format = string.Format(GameTextUtil.GetText("SHOP_ROOT_PRICE"), Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct[i].price);
					if (Singleton<PatchManager>.Instance != null)
					{
						string patchText = Singleton<PatchManager>.Instance.GetPatchText("IOS_SHOP_OVERWRITE_DISABLE");
						if (patchText.Length > 0 && patchText != "0")
						{
							Debug.Log("iOS Shop Overwrite Disable!");
							return storeProduct;
						}
					}
					return storeProduct;
				}
				nIndex++;
			}
		}
		return null;
	}

	/// <summary>
	/// Accepts entries with platform 2 or 1 and returns the first whose id matches; the result has
	/// no event fields set.
	/// </summary>
	public StoreProduct GetProductFromID(string strProductID)
	{
		if (Singleton<MasterDataManager>.Instance == null || Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct == null)
		{
			Debug.LogError("Store Product Master None!!");
			return null;
		}
		int nPlatform = 1;
		for (int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct.Length; i++)
		{
			if (Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct[i].platform == 2 || Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct[i].platform == nPlatform)
			{
				if (Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct[i].id == strProductID)
				{
					return new StoreProduct
					{
						product = Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct[i],
						product_price_format = string.Format(GameTextUtil.GetText("SHOP_ROOT_PRICE"), Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct[i].price)
					};
				}
			}
		}
		return null;
	}

	private void CB_Android_BillingSupported()
	{
		this.m_StoreInitOK = true;
		this.m_UserStoreLock = false;
	}

	private void CB_Android_BillingSupportedNone(string error)
	{
		this.m_StoreInitOK = true;
		this.m_UserStoreLock = true;
	}

	/// <summary>
	/// Keeps only purchases in Purchased state, and sets the check flag last so the waiting restore
	/// coroutine reads a complete list.
	/// </summary>
	private void CB_Android_QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		this.m_PurchaseRestore = null;
		if (purchases != null && purchases.Count > 0)
		{
			this.m_PurchaseRestore = new TemplateList<GooglePurchase>();
			for (int i = 0; i < purchases.Count; i++)
			{
				if (purchases[i] != null)
				{
					if (purchases[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
					{
						this.m_PurchaseRestore.Add(purchases[i]);
					}
				}
			}
		}
		this.m_PurchaseRestoreChk = true;
	}

	/// <summary>
	/// A failed query counts as "nothing to restore", so the waiting coroutine still goes on.
	/// </summary>
	private void CB_Android_QueryInventoryFailed(string error)
	{
		this.m_PurchaseRestore = null;
		this.m_PurchaseRestoreChk = true;
	}

	/// <summary>
	/// The pay coroutine waits for this after purchase success before it starts delivery.
	/// </summary>
	private void CB_Android_PurchaseCompleteAwaiting(string purchaseData, string signature)
	{
		this.m_CoroutinePayReceiptOK = true;
	}

	private void CB_Android_PurchaseSucceeded(GooglePurchase purchase)
	{
		this.m_CoroutinePaySuccess = true;
	}

	/// <summary>
	/// Any purchase failure is treated as a cancel. The event purchase is marked YAMETA so the
	/// cancel sweep reports it to the server.
	/// </summary>
	private void CB_Android_PurchaseFailed(string error, int err_code)
	{
		this.m_CoroutinePayCancel = true;
		if (this.m_CoroutineRequest != null)
		{
			this.SetEventProductPurchace(this.m_CoroutineRequest.m_RequestValue, this.m_CoroutineRequest.m_RequestEeventID, EVENT_PRODUCT_PURCHACE_STATE.YAMETA);
		}
	}

	private void CB_Android_ConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		this.m_CoroutineConsumeSuccess = true;
	}

	private void CB_Android_ConsumePurchaseFailed(string error)
	{
		this.m_CoroutineConsumeFailed = true;
	}

	/// <summary>
	/// Runs the restore or pay flow, then the cancel sweep after either type. It always sets Finish
	/// to Work at the end, which is what lets Update move to the next request.
	/// </summary>
	private IEnumerator StoreRequestCoroutine()
	{
		if (this.m_CoroutineRequest == null || !this.m_CoroutineActive)
		{
			Debug.LogError("Store Request Instance None!");
			if (this.m_CoroutineRequest != null)
			{
				this.m_CoroutineRequest.m_WorkResult = STORE_RESULT.FINISH_NG;
			}
		}
		else
		{
			// Billing unsupported: fail at once, skipping even the cancel sweep.
			if (this.m_UserStoreLock)
			{
				this.m_CoroutineRequest.m_WorkResult = STORE_RESULT.FINISH_NG_INIT;
				this.m_CoroutineActive = false;
				this.m_RequestAccessFinish = this.m_RequestAccessWork;
				yield break;
			}
			Debug.Log("Store Coroutine Start! - " + this.m_CoroutineRequest.m_RequestType);
			if (this.m_CoroutineRequest.m_RequestType == STORE_REQUEST.RESTORE)
			{
				yield return base.StartCoroutine(this.StoreRequestCoroutineTypeRestore());
			}
			if (this.m_CoroutineRequest.m_RequestType == STORE_REQUEST.PAY)
			{
				yield return base.StartCoroutine(this.StoreRequestCoroutineTypePay());
			}
			yield return base.StartCoroutine(this.StoreRequestCoroutineTypeCancelWork());
		}
		this.m_CoroutineActive = false;
		this.m_RequestAccessFinish = this.m_RequestAccessWork;
		yield break;
	}

	/// <summary>
	/// Sends one Google receipt and signature to the server, and then consumes the product on
	/// Google Play. bTotalSuccess follows only whether a result came back, not its code; player
	/// stone values change only on a success code with player data present.
	/// </summary>
	private IEnumerator StoreRequestCoroutineUseSend(string strReceiptData, string strSignData, string strProductID)
	{
		if (this.m_CoroutineUseSuccess || this.m_CoroutineUseFailed)
		{
			Debug.LogError("CoroutineUse Flag Error!");
			this.m_CoroutineUseSuccess = false;
			this.m_CoroutineUseFailed = false;
		}
		// The use flags are reset above so that stale values do not end the caller's wait early.
		yield return new WaitForSeconds(0.016f);
		bool bTotalSuccess = false;
		ServerDataDefine.PacketStructEventPurchase[] acEventPurchase = null;
		uint unServerRequestUniqueID = ServerDataUtilSend.SendPacketAPI_StorePay_android(strReceiptData, strSignData);
		for (;;)
		{
			yield return new WaitForSeconds(0.016f);
			if (!ServerDataUtilSend.CheckPacketFinish(unServerRequestUniqueID))
			{
				continue;
			}
			PacketDataResult cPacketResult = ServerDataUtilSend.GetPacketResult(unServerRequestUniqueID);
			if (cPacketResult != null)
			{
				if (cPacketResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_SUCCESS && Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null)
				{
					// For example, if the server now reports 150 paid stones and the player had
					// 100, the gain recorded is 50. This is read before the player's count is
					// overwritten below.
					this.m_CoroutineUsePayStone = (int)(ServerDataParam.m_RecvPacketStorePay_android.result.stone_ct_pay - Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone_pay);
					this.m_CoroutineAddPresent = (ServerDataParam.m_RecvPacketStorePay_android.result.present_add != 0u);
					Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone = ServerDataParam.m_RecvPacketStorePay_android.result.stone_ct;
					Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone_free = ServerDataParam.m_RecvPacketStorePay_android.result.stone_ct_free;
					Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone_pay = ServerDataParam.m_RecvPacketStorePay_android.result.stone_ct_pay;
					Singleton<UserDataAdmin>.Instance.m_StructPlayer.pay_total = ServerDataParam.m_RecvPacketStorePay_android.result.pay_total;
					Singleton<UserDataAdmin>.Instance.m_StructPlayer.pay_month = ServerDataParam.m_RecvPacketStorePay_android.result.pay_month;
					acEventPurchase = ServerDataParam.m_RecvPacketStorePay_android.result.event_purchase;
				}
				bTotalSuccess = true;
			}
			break;
		}
		if (bTotalSuccess)
		{
			this.m_CoroutineConsumeSuccess = false;
			this.m_CoroutineConsumeFailed = false;
			GoogleIAB.consumeProduct(strProductID);
			// Waits for a consume callback. Failure is only logged and does not change the send's
			// outcome.
			while (!this.m_CoroutineConsumeSuccess)
			{
				if (this.m_CoroutineConsumeFailed)
				{
					Debug.LogError("Consume Failed");
					break;
				}
				yield return new WaitForSeconds(0.016f);
			}
		}
		// Event purchases confirmed by the server become KANRYOU, a state the cancel sweep does
		// not send.
		if (acEventPurchase != null)
		{
			for (int i = 0; i < acEventPurchase.Length; i++)
			{
				if (acEventPurchase[i] != null)
				{
					this.SetEventProductPurchace(acEventPurchase[i].product_id, acEventPurchase[i].event_id, EVENT_PRODUCT_PURCHACE_STATE.KANRYOU);
				}
			}
		}
		if (bTotalSuccess)
		{
			this.m_CoroutineUseSuccess = true;
		}
		else
		{
			this.m_CoroutineUseFailed = true;
		}
		Debug.Log("StorePay UseSend End!");
		yield break;
	}

	/// <summary>
	/// Notes have_stone, queries inventory for every platform-1 product ID, and sends each owned
	/// purchase through the receipt-send coroutine. The result depends mainly on whether have_stone
	/// changed during the run.
	/// </summary>
	private IEnumerator StoreRequestCoroutineTypeRestore()
	{
		uint nRestoreExecPrev = 0u;
		if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null)
		{
			nRestoreExecPrev = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone;
		}
		bool bTotalSuccess = false;
		Debug.Log("StoreRestore Android QueryInventory Start!");
		TemplateList<string> cProductIDList = new TemplateList<string>();
		// The product master is not null here because Update checks it before starting any
		// request.
		for (int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct.Length; i++)
		{
			if (Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct[i].platform == 1)
			{
				cProductIDList.Add(Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct[i].id);
			}
		}
		this.m_PurchaseRestoreChk = false;
		GoogleIAB.queryInventory(cProductIDList.ToArray());
		while (!this.m_PurchaseRestoreChk)
		{
			yield return new WaitForSeconds(0.016f);
		}
		Debug.Log("StoreRestore Android QueryInventory End!");
		if (this.m_PurchaseRestore != null && this.m_PurchaseRestore.m_BufferSize > 0)
		{
			Debug.Log("PurchaseRestore Active !! - " + this.m_PurchaseRestore.m_BufferSize);
			for (int j = 0; j < this.m_PurchaseRestore.m_BufferSize; j++)
			{
				if (this.m_PurchaseRestore[j].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
				{
					string strReceipt = this.m_PurchaseRestore[j].originalJson;
					string strSign = this.m_PurchaseRestore[j].signature;
					this.m_CoroutineUseSuccess = false;
					this.m_CoroutineUseFailed = false;
					// yield return on StartCoroutine waits for the send to finish, so the loop
					// after it normally exits on its first check.
					yield return base.StartCoroutine(this.StoreRequestCoroutineUseSend(strReceipt, strSign, this.m_PurchaseRestore[j].productId));
					while (!this.m_CoroutineUseSuccess)
					{
						if (this.m_CoroutineUseFailed)
						{
							break;
						}
						yield return new WaitForSeconds(0.016f);
					}
					if (this.m_CoroutineUseSuccess)
					{
						bTotalSuccess = true;
					}
				}
			}
			// The restore list is released after every purchase has been sent.
			this.m_PurchaseRestore.Release();
		}
		else
		{
			Debug.Log("PurchaseRestore None...");
		}
		// A change in stones wins over bTotalSuccess. For example, 300 before and 350 after gives
		// FINISH_RESTORE, even when a send reported failure. The added-tip value is the gain from
		// the last send that got a success code.
		bool bRestoreExec = false;
		if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null && nRestoreExecPrev != Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone)
		{
			bRestoreExec = true;
		}
		if (bRestoreExec)
		{
			this.m_CoroutineRequest.m_WorkResult = STORE_RESULT.FINISH_RESTORE;
			this.m_CoroutineRequest.m_WorkResultAddTip = this.m_CoroutineUsePayStone;
			this.m_CoroutineRequest.m_AddPresent = this.m_CoroutineAddPresent;
		}
		else if (bTotalSuccess)
		{
			this.m_CoroutineRequest.m_WorkResult = STORE_RESULT.FINISH_OK;
			this.m_CoroutineRequest.m_WorkResultAddTip = this.m_CoroutineUsePayStone;
			this.m_CoroutineRequest.m_AddPresent = this.m_CoroutineAddPresent;
		}
		else
		{
			this.m_CoroutineRequest.m_WorkResult = STORE_RESULT.FINISH_NG;
			this.m_CoroutineRequest.m_WorkResultAddTip = 0;
			this.m_CoroutineRequest.m_AddPresent = false;
		}
		yield break;
	}

	/// <summary>
	/// Collects persisted event purchases in YAMETA or ZIZEN and sends a cancel API call for each,
	/// one after another. Each entry is then erased from PlayerPrefs unless its cancel call failed.
	/// </summary>
	private IEnumerator StoreRequestCoroutineTypeCancelWork()
	{
		Debug.Log("Store Cancel Work ... ");
		TemplateList<EventProductPurchace> cEventProductPurchaceList = this.GetEventProductPurchaceAll();
		TemplateList<EventProductPurchace> cEventProductPurchaceListCancel = null;
		if (cEventProductPurchaceList != null)
		{
			cEventProductPurchaceListCancel = new TemplateList<EventProductPurchace>();
			for (int i = 0; i < cEventProductPurchaceList.m_BufferSize; i++)
			{
				if (cEventProductPurchaceList[i] != null)
				{
					bool bSendCancelAPI = false;
					if (cEventProductPurchaceList[i].state == EVENT_PRODUCT_PURCHACE_STATE.YAMETA || cEventProductPurchaceList[i].state == EVENT_PRODUCT_PURCHACE_STATE.ZIZEN)
					{
						bSendCancelAPI = true;
					}
					if (bSendCancelAPI)
					{
						cEventProductPurchaceListCancel.Add(cEventProductPurchaceList[i]);
					}
				}
			}
		}
		if (cEventProductPurchaceListCancel != null && cEventProductPurchaceListCancel.m_BufferSize > 0)
		{
			int i = 0;
			while (i < cEventProductPurchaceListCancel.m_BufferSize)
			{
				uint unServerRequestUniqueID = ServerDataUtilSend.SendPacketAPI_StorePayCancel(cEventProductPurchaceListCancel[i].id, cEventProductPurchaceListCancel[i].event_id);
				for (;;)
				{
					if (ServerDataUtilSend.CheckPacketFinish(unServerRequestUniqueID))
					{
						PacketDataResult cPacketResult = ServerDataUtilSend.GetPacketResult(unServerRequestUniqueID);
						if (cPacketResult == null || cPacketResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
						{
							// Stored entries never have event ID 0, because
							// SetEventProductPurchace ignores 0. Zeroing this copy therefore keeps
							// it from matching in the erase, so a failed cancel stays persisted
							// for the next sweep.
							cEventProductPurchaceListCancel[i].event_id = 0u;
						}
						break;
					}
					yield return new WaitForSeconds(0.016f);
				}
				i++;
			}
			this.SetEventProductPurchaceErase(cEventProductPurchaceListCancel);
		}
		yield break;
	}

	/// <summary>
	/// Restores first so earlier unconsumed purchases are delivered. If that restore credited
	/// stones, the request ends as FINISH_RESTORE without opening the store again.
	/// </summary>
	private IEnumerator StoreRequestCoroutineTypePay()
	{
		// Starts true, so the pre-purchase step below always runs.
		bool bTotalSuccess = true;
		Debug.Log("StorePay First Restore Start!");
		yield return base.StartCoroutine(this.StoreRequestCoroutineTypeRestore());
		Debug.Log("StorePay First Restore End!");
		bool bCoroutineStop = false;
		if (this.m_CoroutineRequest.m_WorkResult == STORE_RESULT.FINISH_RESTORE || this.m_CoroutineRequest.m_WorkResult == STORE_RESULT.FINISH_TRANSACTION)
		{
			bCoroutineStop = true;
		}
		if (!bCoroutineStop)
		{
			this.m_CoroutineRequest.m_WorkResult = STORE_RESULT.DOING;
			Debug.Log("StorePay Prev API Start!");
			if (bTotalSuccess)
			{
				// ZIZEN is persisted before the server call, so a purchase left at this point is
				// picked up by the cancel sweep.
				this.SetEventProductPurchace(this.m_CoroutineRequest.m_RequestValue, this.m_CoroutineRequest.m_RequestEeventID, EVENT_PRODUCT_PURCHACE_STATE.ZIZEN);
				uint unServerRequestUniqueID = ServerDataUtilSend.SendPacketAPI_StorePayPrev_android(this.m_CoroutineRequest.m_RequestValue, this.m_CoroutineRequest.m_RequestEeventID, this.m_CoroutineRequest.m_RequestAgeType);
				for (;;)
				{
					if (ServerDataUtilSend.CheckPacketFinish(unServerRequestUniqueID))
					{
						PacketDataResult cPacketResult = ServerDataUtilSend.GetPacketResult(unServerRequestUniqueID);
						if (cPacketResult == null || cPacketResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
						{
							if (cPacketResult != null)
							{
								// The failing packet code is kept on the request so the caller can
								// see it.
								this.m_CoroutineRequest.m_PacketCode = cPacketResult.m_PacketCode;
							}
							bTotalSuccess = false;
						}
						break;
					}
					yield return new WaitForSeconds(0.016f);
				}
				Debug.Log("StorePay Prev API End!");
			}
			this.m_CoroutinePaySuccess = false;
			this.m_CoroutinePayFailed = false;
			this.m_CoroutinePayCancel = false;
			this.m_CoroutinePayReceiptOK = false;
			if (bTotalSuccess)
			{
				Debug.Log("StorePay Store Open!");
				// Marked STORE once the store opens, which the cancel sweep leaves alone. A
				// failure callback later turns it into YAMETA.
				this.SetEventProductPurchace(this.m_CoroutineRequest.m_RequestValue, this.m_CoroutineRequest.m_RequestEeventID, EVENT_PRODUCT_PURCHACE_STATE.STORE);
				GoogleIAB.purchaseProduct(this.m_CoroutineRequest.m_RequestValue, Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id.ToString());
				// Waits until the purchase callback reports success, failure or cancel.
				while (!this.m_CoroutinePaySuccess)
				{
					if (!this.m_CoroutinePayFailed && !this.m_CoroutinePayCancel)
					{
						yield return new WaitForSeconds(0.016f);
						continue;
					}
					break;
				}
				if (this.m_CoroutinePayFailed)
				{
					bTotalSuccess = false;
				}
				if (this.m_CoroutinePayCancel)
				{
					bTotalSuccess = false;
				}
				Debug.Log("StorePay Store Close!");
			}
			if (bTotalSuccess && this.m_CoroutinePaySuccess)
			{
				// A purchase success is followed by waiting for the awaiting-verification callback
				// before delivery starts.
				while (!this.m_CoroutinePayReceiptOK)
				{
					yield return new WaitForSeconds(0.016f);
				}
			}
			if (bTotalSuccess)
			{
				Debug.Log("StorePay UseSend Start!");
				if (this.m_CoroutinePaySuccess)
				{
					// The new purchase is delivered through a second restore. It must change
					// have_stone (FINISH_RESTORE), otherwise an error dialog opens and the request
					// fails.
					yield return base.StartCoroutine(this.StoreRequestCoroutineTypeRestore());
					if (this.m_CoroutineRequest.m_WorkResult != STORE_RESULT.FINISH_RESTORE)
					{
						bTotalSuccess = false;
						DialogManager.OpenError(4206563584u);
					}
				}
				Debug.Log("StorePay UseSend End!");
			}
			if (bTotalSuccess)
			{
				// FINISH_OK replaces the FINISH_RESTORE left by the second restore, so callers can
				// tell a fresh purchase from a restore.
				this.m_CoroutineRequest.m_WorkResult = STORE_RESULT.FINISH_OK;
				this.m_CoroutineRequest.m_WorkResultAddTip = this.m_CoroutineUsePayStone;
				this.m_CoroutineRequest.m_AddPresent = this.m_CoroutineAddPresent;
			}
			else
			{
				this.m_CoroutineRequest.m_WorkResultAddTip = 0;
				// A cancel or failure callback gives FINISH_CANCEL; a failure before the store
				// opened gives FINISH_NG.
				if (this.m_CoroutinePayCancel)
				{
					this.m_CoroutineRequest.m_WorkResult = STORE_RESULT.FINISH_CANCEL;
				}
				else
				{
					this.m_CoroutineRequest.m_WorkResult = STORE_RESULT.FINISH_NG;
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Returns the event version of cProduct, or null when no event currently replaces it, not the
	/// original product. A matching event needs active 2, item_before equal to the product id,
	/// platform 2 or 1, and the current time inside its window. Each matching event is also
	/// persisted with state NONE.
	/// </summary>
	public StoreProduct ReplaceEventProduct(StoreProduct cProduct)
	{
		if (cProduct == null)
		{
			return null;
		}
		// Singleton<UserDataAdmin>.Instance is used without a null check; the event list comes
		// from CntlProductEventApi.
		if (Singleton<UserDataAdmin>.Instance.m_StructProductEvent == null)
		{
			return null;
		}
		int num = 1;
		StoreProduct storeProduct = null;
		for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructProductEvent.Length; i++)
		{
			MasterDataStoreProductEvent masterDataStoreProductEvent = Singleton<UserDataAdmin>.Instance.m_StructProductEvent[i];
			if (masterDataStoreProductEvent.active == 2)
			{
				if (!(masterDataStoreProductEvent.item_before != cProduct.product_id))
				{
					if (masterDataStoreProductEvent.platform == 2 || masterDataStoreProductEvent.platform == num)
					{
						DateTime dateTime = this.uint2DateTime(masterDataStoreProductEvent.timing_start);
						double num2 = masterDataStoreProductEvent.timing_st_m;
						// Minute offsets of 60 or more are treated as 0, so the window starts at
						// the whole hour.
						if (num2 >= 60.0)
						{
							num2 = 0.0;
						}
						dateTime = dateTime.AddMinutes(num2);
						DateTime dateTime2 = this.uint2DateTime(masterDataStoreProductEvent.timing_end);
						num2 = masterDataStoreProductEvent.timing_ed_m;
						if (num2 >= 60.0)
						{
							num2 = 0.0;
						}
						dateTime2 = dateTime2.AddMinutes(num2);
						if (dateTime <= Singleton<TimeManager>.Instance.m_TimeNow)
						{
							if (Singleton<TimeManager>.Instance.m_TimeNow <= dateTime2)
							{
								this.SetEventProductPurchace(masterDataStoreProductEvent.item_after, masterDataStoreProductEvent.event_id, EVENT_PRODUCT_PURCHACE_STATE.NONE);
								TimeSpan remaining_time = dateTime2 - Singleton<TimeManager>.Instance.m_TimeNow;
								// The first match is taken; a later match replaces it only when
								// CheckPriorityStoreEvent ranks its kind strictly higher.
								if (storeProduct == null || this.CheckPriorityStoreEvent(storeProduct.kind, masterDataStoreProductEvent.kind))
								{
									storeProduct = this.GetProductFromID(masterDataStoreProductEvent.item_after);
									storeProduct.event_id = masterDataStoreProductEvent.event_id;
									storeProduct.add_chip = masterDataStoreProductEvent.add_chip;
									storeProduct.count_draw = masterDataStoreProductEvent.count_draw;
									storeProduct.remaining_time = remaining_time;
									storeProduct.kind = masterDataStoreProductEvent.kind;
									storeProduct.event_caption = masterDataStoreProductEvent.event_caption_text;
									storeProduct.event_text = masterDataStoreProductEvent.event_text;
								}
							}
						}
					}
				}
			}
		}
		return storeProduct;
	}

	/// <summary>
	/// Priority order is kind 1, then 0, then 2, and any other kind ranks last at index 3. Returns
	/// true only when the checked kind ranks strictly higher. For example, now 0 (index 1) and
	/// check 1 (index 0) gives true, while equal kinds give false.
	/// </summary>
	public bool CheckPriorityStoreEvent(uint uNowEventKind, uint uCheckEventKind)
	{
		uint[] array = new uint[]
		{
			1u,
			0u,
			2u
		};
		int num = array.Length;
		int num2 = array.Length;
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] == uNowEventKind)
			{
				num = i;
			}
			if (array[i] == uCheckEventKind)
			{
				num2 = i;
			}
		}
		return num > num2;
	}

	/// <summary>
	/// Splits the decimal digits of src as 4 year, 2 month, 2 day, 2 hour, then adds the hour as a
	/// TimeSpan. Fewer than 10 digits makes Substring throw.
	/// </summary>
	protected DateTime uint2DateTime(uint src)
	{
		string text = string.Format("{0}", src);
		string s = text.Substring(0, 4);
		string s2 = text.Substring(4, 2);
		string s3 = text.Substring(6, 2);
		string s4 = text.Substring(8, 2);
		DateTime dateTime = new DateTime(int.Parse(s), int.Parse(s2), int.Parse(s3), 0, 0, 0);
		TimeSpan timeSpan = new TimeSpan(int.Parse(s4), 0, 0);
		dateTime += timeSpan;
		return dateTime;
	}

	/// <summary>
	/// Reads the stored JSON list, then either updates the state of the entry matching both product
	/// ID and event ID or appends a new entry. It saves at once; event ID 0 is ignored.
	/// </summary>
	public void SetEventProductPurchace(string strProductID, uint unEventID, EVENT_PRODUCT_PURCHACE_STATE eState)
	{
		if (unEventID == 0u)
		{
			return;
		}
		string @string = PlayerPrefs.GetString("STORE_EVENT_PRODUCT_PURCHACE", string.Empty);
		TemplateList<EventProductPurchace> templateList = null;
		if (@string != null && @string.Length > 0)
		{
			templateList = LitJson.JsonMapper.ToObject<TemplateList<EventProductPurchace>>(@string);
		}
		if (templateList == null)
		{
			templateList = new TemplateList<EventProductPurchace>();
		}
		bool flag = false;
		for (int i = 0; i < templateList.m_BufferSize; i++)
		{
			if (templateList[i] != null)
			{
				if (templateList[i].id == strProductID)
				{
					if (templateList[i].event_id == unEventID)
					{
						templateList[i].state = eState;
						flag = true;
						break;
					}
				}
			}
		}
		if (!flag)
		{
			EventProductPurchace eventProductPurchace = new EventProductPurchace();
			eventProductPurchace.id = strProductID;
			eventProductPurchace.event_id = unEventID;
			eventProductPurchace.state = eState;
			templateList.Add(eventProductPurchace);
		}
		PlayerPrefs.SetString("STORE_EVENT_PRODUCT_PURCHACE", LitJson.JsonMapper.ToJson(templateList));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns null when nothing is stored or no entry matches both IDs.
	/// </summary>
	public EventProductPurchace GetEventProductPurchace(string strProductID, uint unEventID)
	{
		string @string = PlayerPrefs.GetString("STORE_EVENT_PRODUCT_PURCHACE", string.Empty);
		TemplateList<EventProductPurchace> templateList = null;
		if (@string != null && @string.Length > 0)
		{
			templateList = LitJson.JsonMapper.ToObject<TemplateList<EventProductPurchace>>(@string);
		}
		if (templateList == null)
		{
			return null;
		}
		for (int i = 0; i < templateList.m_BufferSize; i++)
		{
			if (templateList[i] != null)
			{
				if (templateList[i].id == strProductID)
				{
					if (templateList[i].event_id == unEventID)
					{
						return templateList[i];
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Deserializes a fresh copy on every call, so edits to it are not stored unless written back.
	/// Returns null when nothing is stored.
	/// </summary>
	public TemplateList<EventProductPurchace> GetEventProductPurchaceAll()
	{
		string @string = PlayerPrefs.GetString("STORE_EVENT_PRODUCT_PURCHACE", string.Empty);
		TemplateList<EventProductPurchace> result = null;
		if (@string != null && @string.Length > 0)
		{
			result = LitJson.JsonMapper.ToObject<TemplateList<EventProductPurchace>>(@string);
		}
		return result;
	}

	/// <summary>
	/// Keeps stored entries that match no erase entry on both event ID and product ID. An empty
	/// result is stored as an empty string, which makes later reads return null.
	/// </summary>
	public void SetEventProductPurchaceErase(TemplateList<EventProductPurchace> cEventPurchaceEraseList)
	{
		string @string = PlayerPrefs.GetString("STORE_EVENT_PRODUCT_PURCHACE", string.Empty);
		TemplateList<EventProductPurchace> templateList = null;
		if (@string != null && @string.Length > 0)
		{
			templateList = LitJson.JsonMapper.ToObject<TemplateList<EventProductPurchace>>(@string);
		}
		TemplateList<EventProductPurchace> templateList2 = new TemplateList<EventProductPurchace>();
		// The cancel sweep calls this only after reading a non-empty stored list, so templateList
		// is loaded on that path.
		for (int i = 0; i < templateList.m_BufferSize; i++)
		{
			if (templateList[i] != null)
			{
				bool flag = false;
				for (int j = 0; j < cEventPurchaceEraseList.m_BufferSize; j++)
				{
					if (cEventPurchaceEraseList[j] != null)
					{
						if (cEventPurchaceEraseList[j].event_id == templateList[i].event_id)
						{
							if (cEventPurchaceEraseList[j].id == templateList[i].id)
							{
								flag = true;
								break;
							}
						}
					}
				}
				if (!flag)
				{
					templateList2.Add(templateList[i]);
				}
			}
		}
		if (templateList2.m_BufferSize <= 0)
		{
			templateList2 = null;
		}
		if (templateList2 == null)
		{
			PlayerPrefs.SetString("STORE_EVENT_PRODUCT_PURCHACE", string.Empty);
			PlayerPrefs.Save();
		}
		else
		{
			string value = LitJson.JsonMapper.ToJson(templateList2);
			PlayerPrefs.SetString("STORE_EVENT_PRODUCT_PURCHACE", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Arms the fetch; CntlProductEventApi then has to be called repeatedly to carry it out.
	/// </summary>
	public void startApiProductEvent()
	{
		this.m_StoreEventGetProc = StoreManager.PROC_PRODUCT_EVENT.START_API;
	}

	/// <summary>
	/// Runs one step per call and returns true while the fetch is in progress, false when idle or
	/// done. Trace after start: the first call sends, the next calls poll until the packet
	/// finishes, then a success result stores the event list and returns false. A null or failing
	/// result moves to ERROR, and the next call sends again, with no retry limit.
	/// </summary>
	public bool CntlProductEventApi()
	{
		bool result = true;
		if (this.m_StoreEventGetProc == StoreManager.PROC_PRODUCT_EVENT.NONE)
		{
			result = false;
		}
		else if (this.m_StoreEventGetProc == StoreManager.PROC_PRODUCT_EVENT.START_API)
		{
			this.m_StoreEventGetProcAPIUniqueID = ServerDataUtilSend.SendPacketAPI_GetStoreProductEvent();
			this.m_StoreEventGetProc = StoreManager.PROC_PRODUCT_EVENT.CHEACK_API;
		}
		else if (this.m_StoreEventGetProc == StoreManager.PROC_PRODUCT_EVENT.CHEACK_API)
		{
			if (ServerDataUtilSend.CheckPacketFinish(this.m_StoreEventGetProcAPIUniqueID))
			{
				this.m_StoreEventGetProc = StoreManager.PROC_PRODUCT_EVENT.COMP_API;
			}
		}
		else if (this.m_StoreEventGetProc == StoreManager.PROC_PRODUCT_EVENT.COMP_API)
		{
			PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(this.m_StoreEventGetProcAPIUniqueID);
			if (packetResult == null)
			{
				this.m_StoreEventGetProc = StoreManager.PROC_PRODUCT_EVENT.ERROR_API;
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				Singleton<UserDataAdmin>.Instance.m_StructProductEvent = ServerDataParam.m_RecvPacketStoreProductEvent.result.store_product_event;
				this.m_StoreEventGetProc = StoreManager.PROC_PRODUCT_EVENT.NONE;
				result = false;
			}
			else
			{
				this.m_StoreEventGetProc = StoreManager.PROC_PRODUCT_EVENT.ERROR_API;
			}
		}
		else if (this.m_StoreEventGetProc == StoreManager.PROC_PRODUCT_EVENT.ERROR_API)
		{
			this.m_StoreEventGetProc = StoreManager.PROC_PRODUCT_EVENT.START_API;
		}
		return result;
	}

	/// <summary>
	/// Steps of the product-event fetch, walked through in order by CntlProductEventApi; ERROR_API
	/// loops back to START_API.
	/// </summary>
	public enum PROC_PRODUCT_EVENT
	{
		NONE,
		START_API,
		CHEACK_API,
		COMP_API,
		ERROR_API
	}
}
