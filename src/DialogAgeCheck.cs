/*
 * Drives an age-check dialog with three choice buttons and a back action. On first activation it
 * registers Button_1 to Button_3 as result codes 01 to 03, and both "Button_Ret" and
 * "SafetyCollide" as code 04, so tapping outside also acts as back. Each activation hides the back
 * button, and Update shows it again once the top fade animation has finished.
 */
using UnityEngine;

public class DialogAgeCheck : Dialog
{
	//Button
	private const int LINKER_BUTTON_RET = 0;

	//Object
	[HideInInspector]
	private UnityEngine.GameObject[] m_DialogObjects = new UnityEngine.GameObject[LINKER_MAX];

	//Linker
    private const int LINKER_MAX = 1;
	/// <summary>
	/// Guards ObjectInitialize so registration happens only on the first activation.
	/// </summary>
	private bool m_ObjectInitialize = false;

	//-------------------------------------------------------------------------
	public DialogAgeCheck()
    {
	}

	//-------------------------------------------------------------------------
	// 初期化
	protected override void Awake()
	{
		base.Awake();

	}

	//-------------------------------------------------------------------------
	// 更新
	protected override void Update()
	{
		// The base Update repeats this check, but returning early here also skips the back-button
		// reveal.
		if (LayoutSwitchUpdate() == false)
		{
			return;
		}

		base.Update();

		// m_AnimationClipFadeTop comes from the base hierarchy; the back button appears only after
		// its fade ends, ignoring looping.
		if (m_AnimationClipFadeTop.FadeFinishCheckNeglectLoop() && !UnityUtil.ChkObjectEnabled(m_DialogObjects[LINKER_BUTTON_RET]))
		{
			UnityUtil.SetObjectEnabledOnce(m_DialogObjects[LINKER_BUTTON_RET], true);
        }
	}

	//-------------------------------------------------------------------------
	// オブジェクト初期化
	protected void ObjectInitialize()
	{
		if (!m_ObjectInitialize)
		{
			m_ObjectInitialize = true;

			//誕生日情報入力画面
			SetButtonObject(UnityUtil.GetChildNode(this.gameObject, "Button_1"), 
							EDIALOG_BTN.eDIALOG_BTN_01, SEID.SE_MENU_OK);

			//年齢確認画面
			SetButtonObject(UnityUtil.GetChildNode(this.gameObject, "Button_2"),
							EDIALOG_BTN.eDIALOG_BTN_02, SEID.SE_MENU_OK);

			//保護者同意画面
			SetButtonObject(UnityUtil.GetChildNode(this.gameObject, "Button_3"),
							EDIALOG_BTN.eDIALOG_BTN_03, SEID.SE_MENU_OK);

			//戻る
			m_DialogObjects[LINKER_BUTTON_RET] = UnityUtil.GetChildNode(this.gameObject, "Button_Ret");
			// The back button and the outside area share result code 04 and the return sound.
			SetButtonObject(m_DialogObjects[LINKER_BUTTON_RET], 
							EDIALOG_BTN.eDIALOG_BTN_04, SEID.SE_MENU_RET);
			SetButtonObject(UnityUtil.GetChildNode(this.gameObject, "SafetyCollide"), 
							EDIALOG_BTN.eDIALOG_BTN_04, SEID.SE_MENU_RET);
		}
	}

	//-------------------------------------------------------------------------
	// レイアウト起動時の処理
	protected override void LayoutSwitchSetting(bool bActive)
    {
        base.LayoutSwitchSetting(bActive);
        if (bActive == false)
        {
            return;
        }

        //処理の開始前に一度だけ呼ぶ
        ObjectInitialize();

		// Runs on every activation, after ObjectInitialize, so the back button starts hidden each
		// time the dialog opens.
		UnityUtil.SetObjectEnabledOnce(m_DialogObjects[LINKER_BUTTON_RET], false);
    }
};
