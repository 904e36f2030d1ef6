/*
 * Runs the shop top page: it shows three boards (friend slots, unit slots, stamina) plus a strip
 * of store products, and turns taps on them into one of four sub-processes. Update is driven by
 * m_PageStep, where STEP_WAIT reads touches and the other steps hand each frame to the chosen
 * sub-process until its UpdateProcess returns false. PageSwitchEventEnableBefore must finish the
 * product event API before PageSwitchSetting builds the UI. That setting step calls InitUI before
 * UpdateUseTipUI, because the labels are written into objects InitUI looks up. Board labels are
 * rebuilt from the player data each frame.
 */
using UnityEngine;

public class MainMenuSeqShopRoot : MainMenuSeq
{
	private const int LINKER_USE_FRIEND_BTN = 0;

	private const int LINKER_USE_UNIT_BTN = 1;

	private const int LINKER_USE_STAMINA_BTN = 2;

	private const int LINKER_USE_FRIEND_MSG = 3;

	private const int LINKER_USE_UNIT_MSG = 4;

	private const int LINKER_USE_STAMINA_MSG = 5;

	private const int LINKER_MAX = 6;

	public enum SHOP_ROOT_STEP : byte
	{
		STEP_WAIT,
		STEP_BUY_TIP,
		STEP_STAMINA_RECOVERY,
		STEP_FRIEND_EXT,
		STEP_UNIT_EXT
	}

	private bool m_ResetProducts;

	/// <summary>
	/// Indexed by the LINKER_* constants: 0-2 are the board buttons, 3-5 their message labels.
	/// </summary>
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];

	/// <summary>
	/// Holds only the "product not ready" dialog; while it is set, Update stops before the touch
	/// checks, so no other tap is handled until that dialog is dismissed.
	/// </summary>
	private Dialog m_DialogProductError;

	private StoreCommonUI m_StoreUI = new StoreCommonUI();

	private StoreBuyTip m_BuyTip = new StoreBuyTip();

	private StoreUseTipStamina m_UseTipStamina = new StoreUseTipStamina();

	private StoreUseTipFriendExt m_UseTipFriendExt = new StoreUseTipFriendExt();

	private StoreUseTipUnitExt m_UseTipUnitExt = new StoreUseTipUnitExt();

	/// <summary>
	/// STEP_WAIT is the only step in which touches are read; the other steps are left when their
	/// sub-process finishes.
	/// </summary>
	private MainMenuSeqShopRoot.SHOP_ROOT_STEP m_PageStep;

	/// <summary>
	/// Set in InitUI to one above the computed value, then replaced by the exact value on the first
	/// UpdateUseTipUI call.
	/// </summary>
	private uint m_RestFriendNum;

	private uint m_RestUnitNum;

	/// <summary>
	/// Last stamina value written to the stamina label; the label is rebuilt only when this differs
	/// from the player's current stamina.
	/// </summary>
	private uint m_ShowStaminaNow;

	/// <summary>
	/// Makes the child-node lookups and the store UI Init run once per component, even though the
	/// page can be activated many times.
	/// </summary>
	private bool m_InitUI;

	public void Update()
	{
		// Nothing runs until the base page switch reports it is ready.
		if (!this.PageSwitchUpdate())
		{
			return;
		}
		// Called every frame so the friend and unit labels follow player data changes made by the
		// sub-processes.
		this.UpdateUseTipUI();
		switch (this.m_PageStep)
		{
		case MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_BUY_TIP:
		{
			// A sub-process keeps the frame while UpdateProcess returns true; when it returns
			// false the page goes back to STEP_WAIT and falls through to the checks below in the
			// same frame.
			if (this.m_BuyTip.UpdateProcess())
			{
				return;
			}
			// Shows the player parameter layer again, which was hidden when the buy process
			// started.
			Singleton<MainMenuManager>.Instance.SetFixLayerPlayerParamActive(true);
			this.m_PageStep = MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_WAIT;
			Input2DManager.Instance.ResetTouchNone();
			break;
		}
		case MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_STAMINA_RECOVERY:
			if (this.m_UseTipStamina.UpdateProcess())
			{
				return;
			}
			this.m_PageStep = MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_WAIT;
			Input2DManager.Instance.ResetTouchNone();
			break;
		case MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_FRIEND_EXT:
			if (this.m_UseTipFriendExt.UpdateProcess())
			{
				return;
			}
			this.m_PageStep = MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_WAIT;
			Input2DManager.Instance.ResetTouchNone();
			break;
		case MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_UNIT_EXT:
			if (this.m_UseTipUnitExt.UpdateProcess())
			{
				return;
			}
			this.m_PageStep = MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_WAIT;
			Input2DManager.Instance.ResetTouchNone();
			break;
		}
		if (this.m_ResetProducts)
		{
			this.m_StoreUI.ProductsSetting();
		}
		// The dialog is dropped once any button is recorded, or is closed directly on the back
		// button; in every case this frame ends here.
		if (this.m_DialogProductError != null)
		{
			if (this.m_DialogProductError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				this.m_DialogProductError = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				this.m_DialogProductError.Close();
				this.m_DialogProductError = null;
			}
			return;
		}
		// The back-to-title check is made only when there is no tutorial manager or every tutorial
		// group is finished.
		if (Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			if (BackToTitleCommon())
			{
				return;
			}
		}
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			GameObject touchObjectRelease = Input2DManager.Instance.m_TouchObjectRelease;
			// The three board buttons are checked first; each starts its own sub-process and
			// switches the step, so later frames run that process instead of reading touches.
			if (touchObjectRelease == this.m_LinkerObject[LINKER_USE_FRIEND_BTN])
			{
				this.m_UseTipFriendExt.StartProcess();
				this.m_PageStep = MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_FRIEND_EXT;
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				return;
			}
			if (touchObjectRelease == this.m_LinkerObject[LINKER_USE_STAMINA_BTN])
			{
				this.m_UseTipStamina.StartProcess();
				this.m_PageStep = MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_STAMINA_RECOVERY;
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				return;
			}
			if (touchObjectRelease == this.m_LinkerObject[LINKER_USE_UNIT_BTN])
			{
				this.m_UseTipUnitExt.StartProcess();
				this.m_PageStep = MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_UNIT_EXT;
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				return;
			}
			// The six store slots are compared one by one; a match selects that slot's product and
			// re-enables its hit object, and isShopItemTouched records that a slot was hit even
			// when its product is null.
			StoreProduct storeProduct = null;
			bool isShopItemTouched = false;
			if (touchObjectRelease == this.m_StoreUI.m_LinkerObject[0])
			{
				storeProduct = this.m_StoreUI.m_ShopItems[0];
				this.m_StoreUI.SetHitObjectEnable(0, true);
				isShopItemTouched = true;
			}
			if (touchObjectRelease == this.m_StoreUI.m_LinkerObject[1])
			{
				storeProduct = this.m_StoreUI.m_ShopItems[1];
				this.m_StoreUI.SetHitObjectEnable(1, true);
				isShopItemTouched = true;
			}
			if (touchObjectRelease == this.m_StoreUI.m_LinkerObject[2])
			{
				storeProduct = this.m_StoreUI.m_ShopItems[2];
				this.m_StoreUI.SetHitObjectEnable(2, true);
				isShopItemTouched = true;
			}
			if (touchObjectRelease == this.m_StoreUI.m_LinkerObject[3])
			{
				storeProduct = this.m_StoreUI.m_ShopItems[3];
				this.m_StoreUI.SetHitObjectEnable(3, true);
				isShopItemTouched = true;
			}
			if (touchObjectRelease == this.m_StoreUI.m_LinkerObject[4])
			{
				storeProduct = this.m_StoreUI.m_ShopItems[4];
				this.m_StoreUI.SetHitObjectEnable(4, true);
				isShopItemTouched = true;
			}
			if (touchObjectRelease == this.m_StoreUI.m_LinkerObject[5])
			{
				storeProduct = this.m_StoreUI.m_ShopItems[5];
				this.m_StoreUI.SetHitObjectEnable(5, true);
				isShopItemTouched = true;
			}
			// Only an active product can be bought; a store-closed check comes first, then a check
			// that have_stone is below 999, and either failure ends the frame with a dialog that
			// is not stored, so it does not block later taps.
			if (storeProduct != null && storeProduct.product_active)
			{
				if (!SystemUtil.GetStoreOpen())
				{
					DialogManager.Open1B("ERROR_STORE_DISABLE_TITLE", "ERROR_STORE_DISABLE", "BTN_OK", true, true);
					return;
				}
				if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone >= 999u)
				{
					DialogManager.Open1B("ERROR_TIP_OVER_TITLE", "ERROR_TIP_OVER_MSG", "BTN_OK", true, true);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					return;
				}
				// The product is handed to the buy process through MainMenuParam before
				// StartProcess is called.
				MainMenuParam.m_ShopBuyProduct = storeProduct;
				this.m_BuyTip.StartProcess();
				Singleton<MainMenuManager>.Instance.SetFixLayerPlayerParamActive(false);
				this.m_PageStep = MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_BUY_TIP;
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
			else if (isShopItemTouched)
			{
				// A slot with no product or an inactive one opens this dialog and keeps a
				// reference to it, so the blocking branch above handles it on later frames.
				this.m_DialogProductError = DialogManager.Open1B("ERROR_PAY_INIT_TITLE", "ERROR_PAY_INIT", "BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
		}
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if (!bActive)
		{
			return;
		}
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_SHOP, null);
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_SHOP_ROOT"));
		// Each activation resets the step, so a sub-process step from before the switch is not
		// resumed.
		this.m_PageStep = MainMenuSeqShopRoot.SHOP_ROOT_STEP.STEP_WAIT;
		this.InitUI();
		this.UpdateUseTipUI();
		this.m_StoreUI.ProductsSetting();
	}

	/// <summary>
	/// Returns true on the frame the product event API is started and on every frame
	/// CntlProductEventApi returns true; only after it returns false is the product list set up and
	/// false returned.
	/// </summary>
	public override bool PageSwitchEventEnableBefore()
	{
		base.PageSwitchEventEnableBefore();
		if (StoreParam.m_StoreProductEventRenew)
		{
			// The renew flag is cleared before the call so the API is started once per request.
			StoreParam.m_StoreProductEventRenew = false;
			Singleton<StoreManager>.Instance.startApiProductEvent();
			return true;
		}
		bool isApiRunning = Singleton<StoreManager>.Instance.CntlProductEventApi();
		if (isApiRunning)
		{
			return true;
		}
		StoreParam.SetupStoreProductListNow();
		return false;
	}

	private void InitUI()
	{
		if (!this.m_InitUI)
		{
			// Store UI and child-node lookups depend on the page's GameObject tree and are done
			// only on the first activation.
			this.m_StoreUI.Init(base.gameObject);
			GameObject shopBoardAll = UnityUtil.GetChildNode(base.gameObject, "ShopBoardAll");
			GameObject boardStamina = UnityUtil.GetChildNode(shopBoardAll, "Board_Stamina");
			GameObject boardFriendExt = UnityUtil.GetChildNode(shopBoardAll, "Board_FriendExt");
			GameObject boardUnitExt = UnityUtil.GetChildNode(shopBoardAll, "Board_UnitExt");
			this.m_LinkerObject[LINKER_USE_FRIEND_BTN] = UnityUtil.GetChildNode(boardFriendExt, "BoardButton");
			this.m_LinkerObject[LINKER_USE_UNIT_BTN] = UnityUtil.GetChildNode(boardUnitExt, "BoardButton");
			this.m_LinkerObject[LINKER_USE_STAMINA_BTN] = UnityUtil.GetChildNode(boardStamina, "BoardButton");
			this.m_LinkerObject[LINKER_USE_FRIEND_MSG] = UnityUtil.GetChildNode(boardFriendExt, "BoardMsg");
			this.m_LinkerObject[LINKER_USE_UNIT_MSG] = UnityUtil.GetChildNode(boardUnitExt, "BoardMsg");
			this.m_LinkerObject[LINKER_USE_STAMINA_MSG] = UnityUtil.GetChildNode(boardStamina, "BoardMsg");
			// Initialised one above the value UpdateUseTipUI computes, e.g. extend_friend 5 gives
			// 26 here and 25 after the first label update.
			this.m_RestFriendNum = (uint)(30 - Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_friend + 1);
			this.m_RestUnitNum = (uint)(267 - Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_unit + 1);
			// Set one above the current stamina so the first UpdateUseTipUI call sees a mismatch
			// and writes the stamina label.
			this.m_ShowStaminaNow = Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now + 1u;
			this.m_InitUI = true;
		}
		// The drag panel is reinitialised on every activation, unlike the one-time setup above.
		this.m_StoreUI.InitDragPanel();
	}

	private void UpdateUseTipUI()
	{
		// Counts friend list entries whose friend_state is 0, skipping null entries; a null list
		// gives 0.
		uint friendNum = 0u;
		if (Singleton<UserDataAdmin>.Instance.m_StructFriendList != null)
		{
			for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length; i++)
			{
				if (Singleton<UserDataAdmin>.Instance.m_StructFriendList[i] != null)
				{
					if (Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].friend_state == 0u)
					{
						friendNum += 1u;
					}
				}
			}
		}
		// The friend and unit labels are rewritten on every call; the stored rest counts are just
		// kept in step with the player's extend values.
		if (this.m_RestFriendNum != 30 - Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_friend)
		{
			this.m_RestFriendNum = (uint)(30 - Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_friend);
		}
		string friendMsg = string.Format(Singleton<GameTextManager>.Instance.GetText("SHOP_ROOT_BUY_FRIEND_MSG"), this.m_RestFriendNum, friendNum, Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_friend);
		UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_USE_FRIEND_MSG], friendMsg);
		uint unitNum = (uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length;
		if (this.m_RestUnitNum != 267 - Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_unit)
		{
			this.m_RestUnitNum = (uint)(267 - Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_unit);
		}
		string unitMsg = string.Format(Singleton<GameTextManager>.Instance.GetText("SHOP_ROOT_BUY_UNIT_MSG"), this.m_RestUnitNum, unitNum, Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit);
		UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_USE_UNIT_MSG], unitMsg);
		if (this.m_ShowStaminaNow != Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now)
		{
			uint stamina_max = Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max;
			this.m_ShowStaminaNow = Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now;
			// The third value is current plus max, unless current is already at or above max, e.g.
			// 40 and max 100 give 140, while 120 and max 100 give 120.
			uint staminaAfter = this.m_ShowStaminaNow + stamina_max;
			if (this.m_ShowStaminaNow >= stamina_max)
			{
				staminaAfter = this.m_ShowStaminaNow;
			}
			string staminaMsg = string.Format(Singleton<GameTextManager>.Instance.GetText("SHOP_ROOT_BUY_STAMINA_MSG"), new object[]
			{
				this.m_ShowStaminaNow,
				stamina_max,
				staminaAfter,
				stamina_max
			});
			UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_USE_STAMINA_MSG], staminaMsg);
		}
	}
}
