/*
 * Shop product dialog held in the TYPE_INGAME_SHOP_SELECT slot. When its layout switches active,
 * it binds six purchase buttons to button IDs 01 to 06 and binds the return button and safety
 * collider to the return ID. It then hides the return button and asks StoreCommonUI to set up the
 * products. Update shows the return button again once the top fade reports finished.
 */
using UnityEngine;





/// <summary>
/// ショップ商品ダイアログスクリプト
/// </summary>
public class DialogShopProduct : Dialog
{
	/// <summary>
	/// Found again at each activation. It is hidden then, and Update shows it again after the fade.
	/// </summary>
	private GameObject m_RetButton = null;

	//購入制御しているスクリプトにデータを投げる
	public StoreCommonUI m_StoreUI = new StoreCommonUI ();

	protected override void Start()
	{
		base.Start();

		// StoreCommonUI gets this dialog's object once at Start, before any activation calls
		// ProductsSetting.
		m_StoreUI.Init (gameObject);
	}

	// レイアウト切り替え開始
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);

		// On deactivation only the base handling runs, and no buttons are bound again.
		if (bActive == false)
		{
			return;
		}

		// ボタン押下イベント
		SetButtonObject(UnityUtil.GetChildNode(gameObject, "BuyItemButton001"), EDIALOG_BTN.eDIALOG_BTN_01, SEID.SE_MENU_OK);
		SetButtonObject(UnityUtil.GetChildNode(gameObject, "BuyItemButton002"), EDIALOG_BTN.eDIALOG_BTN_02, SEID.SE_MENU_OK);
		SetButtonObject(UnityUtil.GetChildNode(gameObject, "BuyItemButton003"), EDIALOG_BTN.eDIALOG_BTN_03, SEID.SE_MENU_OK);
		SetButtonObject(UnityUtil.GetChildNode(gameObject, "BuyItemButton004"), EDIALOG_BTN.eDIALOG_BTN_04, SEID.SE_MENU_OK);
		SetButtonObject(UnityUtil.GetChildNode(gameObject, "BuyItemButton005"), EDIALOG_BTN.eDIALOG_BTN_05, SEID.SE_MENU_OK);
		SetButtonObject(UnityUtil.GetChildNode(gameObject, "BuyItemButton006"), EDIALOG_BTN.eDIALOG_BTN_06, SEID.SE_MENU_OK);

		// Retボタン
		m_RetButton = UnityUtil.GetChildNode(gameObject, "Button_Ret");
		SetButtonObject(m_RetButton, EDIALOG_BTN.eDIALOG_BTN_RET, SEID.SE_MENU_RET);
		// Hidden so the return button only reappears once the fade check in Update passes.
		UnityUtil.SetObjectEnabledOnce(m_RetButton, false);

		// SafetyWallボタン
		SetButtonObject(UnityUtil.GetChildNode(gameObject, "SafetyCollide"), EDIALOG_BTN.eDIALOG_BTN_RET, SEID.SE_MENU_RET);

		m_StoreUI.ProductsSetting();

	}

	// 更新
	protected override void Update()
	{
		// While LayoutSwitchUpdate returns false, neither base.Update nor the return-button check
		// runs.
		if (LayoutSwitchUpdate() == false)
		{
			return;
		}

		base.Update();
		
		if (m_AnimationClipFadeTop.FadeFinishCheckNeglectLoop())
		{
			// The enabled check keeps SetObjectEnabledOnce from running again on every frame after
			// the fade.
			if (!UnityUtil.ChkObjectEnabled(m_RetButton))
			{
				UnityUtil.SetObjectEnabledOnce(m_RetButton, true);
			}
		}
	}

	/** レイアウト自体切り替えに入れるか */
	public override bool LayoutSwitchEventEnableBefore()
	{
		// Overrides the base answer with a constant false for this dialog.
		return false;
	}

}
