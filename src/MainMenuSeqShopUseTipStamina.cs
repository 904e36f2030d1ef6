/*
 * Runs a shop page where the player spends a stone to refill stamina, as a step machine advanced
 * once per frame. PageSwitchSetting resets the steps each time the page opens. It then shows
 * either the OK group or the NG group, with the reason in the NG case. Update moves from SEQ_NONE
 * to SEQ_CHOICE, and a Yes tap there moves to SEQ_USE_STONE. m_BuyStepTriger is true only on the
 * frame after a step change, so the stamina packet is sent once on entering that step. Later
 * frames poll the packet, open a dialog for its result and request a switch back to the shop root.
 */
using UnityEngine;
using ServerDataDefine;

public class MainMenuSeqShopUseTipStamina : MainMenuSeq
{
	/// <summary>
	/// Indexes into m_ObjectLinker, the tappable objects found in Start; LINKER_MAX sizes the
	/// array.
	/// </summary>
	private const int LINKER_BACK		= 0;
	private const int LINKER_YES		= 1;
	private const int LINKER_NO			= 2;
	private const int LINKER_NO_ERR		= 3;
	private const int LINKER_MAX		= (LINKER_NO_ERR + 1);

	/// <summary>
	/// Indexes into m_ObjectRefer, the result groups and error label that PageSwitchSetting
	/// toggles.
	/// </summary>
	private const int OBJECT_GROUP_OK	= 0;
	private const int OBJECT_GROUP_NG	= 1;
	private const int OBJECT_ERROR_MSG	= 2;
	private const int OBJECT_MAX		= (OBJECT_ERROR_MSG + 1);

	/// <summary>
	/// Values of m_BuyStep, which Update dispatches on.
	/// </summary>
	private const int SEQ_NONE			= 0;
	private const int SEQ_CHOICE		= 1;
	private const int SEQ_USE_STONE		= 2;

	private int				m_BuyStep;
	/// <summary>
	/// True only during the frame after m_BuyStep changed, so a step handler can do one-time entry
	/// work.
	/// </summary>
	private bool			m_BuyStepTriger;
    /// <summary>
    /// ID returned by the stamina send, reset to zero on every page activation.
    /// </summary>
    private uint            m_PacketUniqueID;

	private GameObject[]	m_ObjectLinker	= new GameObject[LINKER_MAX];
	private GameObject[]	m_ObjectRefer	= new GameObject[OBJECT_MAX];

	//	Called by Editor
	public MainMenuSeqShopUseTipStamina()
	{
	}

	/// <summary>
	/// Touches are matched by reference against these cached children, so the names must match the
	/// page layout.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		m_ObjectLinker[LINKER_BACK]		= UnityUtil.GetChildNode(this.gameObject, "PageTitle");
		m_ObjectLinker[LINKER_YES]		= UnityUtil.GetChildNode(this.gameObject, "ButtonYes");
		m_ObjectLinker[LINKER_NO]		= UnityUtil.GetChildNode(this.gameObject, "ButtonNo");
		m_ObjectLinker[LINKER_NO_ERR]	= UnityUtil.GetChildNode(this.gameObject, "ButtonNG");
		m_ObjectRefer[OBJECT_GROUP_OK]	= UnityUtil.GetChildNode(this.gameObject, "GroupUseOK");
		m_ObjectRefer[OBJECT_GROUP_NG]	= UnityUtil.GetChildNode(this.gameObject, "GroupUseNG");
		m_ObjectRefer[OBJECT_ERROR_MSG]	= UnityUtil.GetChildNode(this.gameObject, "ErrorMsg");
	}

	public void Update()
	{
		// No step runs until PageSwitchUpdate reports the page is ready.
		if (PageSwitchUpdate() == false) {
			return;
		}

		// Comparing against the step held before this frame's handler tells the next frame it has
		// just entered a new step.
		int		OldStep	= m_BuyStep;
		switch(m_BuyStep) {
		case SEQ_NONE:
			ExecStepNone();
			break;
		case SEQ_CHOICE:
			ExecStepChoice();
			break;
		case SEQ_USE_STONE:
			ExecStepUseStone();
			break;
		}
		if (m_BuyStep != OldStep) {
			m_BuyStepTriger = true;
		} else {
			m_BuyStepTriger = false;
		}
	}

	private void ExecStepNone()
	{
		m_BuyStep = SEQ_CHOICE;
	}

	private void ExecStepChoice()
	{
		bool		definedBack	= false;

		// The hardware back button and a completed tap on the page title both count as back.
		if (Input2DManager.Instance.m_BackButonInputTrigger == true) {
			definedBack = true;
		}
		if (Input2DManager.Instance.m_TouchObjectRelease != null) {
			if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BACK]) {
				if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
					 definedBack = true;
				}
			}
		}

		// Back is checked before Yes and No, so it wins if both happen in the same frame.
		if (definedBack == true) {
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, true);
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
		} else if (Input2DManager.Instance.m_TouchObjectRelease != null) {
			if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
				if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_YES]) {
					m_BuyStep = SEQ_USE_STONE;
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				} else if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_NO] || Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_NO_ERR]) {
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
					SoundUtil.PlaySE(SEID.SE_MENU_RET);
				}
			}
		}
	}

	private void ExecStepUseStone()
	{
		// First frame in this step: send the request and wait for later frames.
		if (m_BuyStepTriger == true) {
            m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_StoneUsedStamina();
			return;
		}

        // A zero ID means the send failed; the page then returns to the shop root.
        if (m_PacketUniqueID == 0)
        {
            Debug.LogError("StoneBuyStep SendPrev Packet Error!");
            DialogManager.Open1B("ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true);
            SoundUtil.PlaySE(SEID.SE_MENU_NG);
            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
            return;
        }

        // Request still in flight, so poll again next frame.
        if (!ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID))
        {
            return;
        }

        PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
        // A finished packet with no result is handled like the generic user error.
        if (packetResult == null)
        {
            DialogManager.Open1B("ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true);
            SoundUtil.PlaySE(SEID.SE_MENU_NG);
            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
            return;
        }

        switch (packetResult.m_PacketCode)
        {
            // Each listed error code opens its own message and returns to the shop root; any other
            // code is treated as success.
            case ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP:
            case ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP2:
                DialogManager.Open1B("ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true);
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                break;
            case ServerDataDefine.API_CODE.API_CODE_STORE_MAX_STAMINA:
                DialogManager.Open1B("SHOP_DIALOG_STAMINA_FULL_TITLE", "SHOP_DIALOG_STAMINA_FULL", "BTN_OK", true);
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                break;
            case ServerDataDefine.API_CODE.API_CODE_STOP_USE_TIP_STAMINA:
                DialogManager.Open1B("ERROR_PAY_EVENT_STOP_USE_TIP_STAMINA_TITLE", "ERROR_PAY_EVENT_STOP_USE_TIP_STAMINA", "BTN_OK", true);
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                break;
            default:
                // On success the cached player is replaced with the one from the stamina response,
                // and ConvertPartyAssing runs against that new data.
                Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketStoneUsedStamina.result.player;
                Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
                DialogManager.Open1B("SHOP_DIALOG_STAMINA_FINISH_TITLE", "SHOP_DIALOG_STAMINA_FINISH", "BTN_OK", true);
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
		        SoundUtil.PlaySE(SEID.SE_MENU_OK2);
                break;
        }
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		// Deactivation only needs the base handling.
		if(bActive == false){
			return;
		}

        MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_SHOP_USE_STONE_STAMINA"));

		// Clearing the step and packet ID makes each visit start over at SEQ_NONE with no pending
		// request.
		m_BuyStep = SEQ_NONE;
		m_BuyStepTriger = false;
        m_PacketUniqueID = 0;

		uint	StoneNum = 0;
        // MaxFlag starts true and StoneNum at zero, so the stamina-full message shows when no
        // player data is loaded.
        bool    MaxFlag = true;
		if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null) {
			StoneNum = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone;
			// Stamina counts as full only on exact equality: 50 of 50 is full, 49 of 50 is not.
			MaxFlag = (Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max == Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now) ? true : false;
		}
		// Full stamina is checked first, so a player who is full and has zero stones sees the full
		// message, not the no-stone one.
		if (MaxFlag == true) {
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_GROUP_OK], false);
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_GROUP_NG], true);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_ERROR_MSG], GameTextUtil.GetText("SHOP_DIALOG_STAMINA_FULL"));
		} else if (StoneNum == 0) {
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_GROUP_OK], false);
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_GROUP_NG], true);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_ERROR_MSG], GameTextUtil.GetText("SHOP_DIALOG_STAMINA_TIP_NONE"));
		} else {
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_GROUP_OK], true);
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_GROUP_NG], false);
		}
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "MessageMain"), Singleton<GameTextManager>.Instance.GetText("MM_SHOP_STAMINA_RECOVER"));
	}
}
