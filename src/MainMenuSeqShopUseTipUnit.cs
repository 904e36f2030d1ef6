/*
 * Runs a shop page where the player spends a stone to raise unit capacity, using the same step
 * machine as the stamina page. PageSwitchSetting resets the steps on every activation. It then
 * decides from player data whether capacity is already at its limit, shows the OK or NG group, and
 * writes a detail line with current units, capacity and remaining extensions. Update moves through
 * SEQ_NONE, SEQ_CHOICE and SEQ_USE_STONE. m_BuyStepTriger sends the unit packet on the first frame
 * of the last step, and later frames poll its result and return to the shop root.
 */
using UnityEngine;
using ServerDataDefine;

public class MainMenuSeqShopUseTipUnit : MainMenuSeq
{
	private const int LINKER_BACK		= 0;
	private const int LINKER_YES		= 1;
	private const int LINKER_NO			= 2;
	private const int LINKER_NO_ERR		= 3;
	private const int LINKER_MAX		= (LINKER_NO_ERR + 1);

	private const int OBJECT_GROUP_OK	= 0;
	private const int OBJECT_GROUP_NG	= 1;
	private const int OBJECT_ERROR_MSG	= 2;
	private const int OBJECT_MAX		= (OBJECT_ERROR_MSG + 1);

	private const int SEQ_NONE			= 0;
	private const int SEQ_CHOICE		= 1;
	private const int SEQ_USE_STONE		= 2;

	private int				m_BuyStep;
	/// <summary>
	/// True only during the frame after m_BuyStep changed, so entry work runs once per step.
	/// </summary>
	private bool			m_BuyStepTriger;
    /// <summary>
    /// ID from the unit send, reset to zero whenever the page activates.
    /// </summary>
    private uint            m_PacketUniqueID;

	private GameObject[]	m_ObjectLinker	= new GameObject[LINKER_MAX];
	private GameObject[]	m_ObjectRefer	= new GameObject[OBJECT_MAX];

	//	Called by Editor
	public MainMenuSeqShopUseTipUnit()
	{
	}

	/// <summary>
	/// The cached children are compared by reference to the touched object, so the names must match
	/// the layout.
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
		// Steps wait until PageSwitchUpdate reports the page switch has finished.
		if (PageSwitchUpdate() == false) {
			return;
		}

		// The step before the handler runs is kept so a change can raise m_BuyStepTriger for the
		// next frame.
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
        bool definedBack = false;

        // Hardware back and a completed tap on the page title are both treated as back.
        if (Input2DManager.Instance.m_BackButonInputTrigger == true)
        {
            definedBack = true;
        }
        if (Input2DManager.Instance.m_TouchObjectRelease != null)
        {
            if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BACK])
            {
                if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
                {
                    definedBack = true;
                }
            }
        }

        // Back takes precedence over Yes and No when they arrive in the same frame.
        if (definedBack == true)
        {
            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
            SoundUtil.PlaySE(SEID.SE_MENU_RET);
        }
        else if (Input2DManager.Instance.m_TouchObjectRelease != null)
        {
            if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
            {
                if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_YES])
                {
                    m_BuyStep = SEQ_USE_STONE;
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                }
                else if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_NO] || Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_NO_ERR])
                {
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
                    SoundUtil.PlaySE(SEID.SE_MENU_RET);
                }
            }
        }
    }

	private void ExecStepUseStone()
	{
		// First frame in this step: send the unit request, then poll on later frames.
		if (m_BuyStepTriger == true) {
            m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_StoneUsedUnit();
			return;
		}

        if (m_PacketUniqueID == 0)
        {
            Debug.LogError("StoneBuyStep SendPrev Packet Error!");
            return;
        }

        // Keep polling each frame until the packet reports finished.
        if (!ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID))
        {
            return;
        }

        PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
        // A missing result gets the generic user error and a return to the shop root.
        if (packetResult == null)
        {
            DialogManager.Open1B("ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true);
            SoundUtil.PlaySE(SEID.SE_MENU_NG);
            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
            return;
        }

        // Known error codes each get their own message; any other code is handled as success.
        switch (packetResult.m_PacketCode)
        {
            case ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP:
            case ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP2:
                DialogManager.Open1B("ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true);
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                break;
            case ServerDataDefine.API_CODE.API_CODE_STORE_MAX_UNIT:
                DialogManager.Open1B("SHOP_DIALOG_UNIT_FULL_TITLE", "SHOP_DIALOG_UNIT_FULL", "BTN_OK", true);
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                break;
            case ServerDataDefine.API_CODE.API_CODE_STOP_USE_TIP_UNIT:
                DialogManager.Open1B("ERROR_PAY_EVENT_STOP_USE_TIP_UNIT_TITLE", "ERROR_PAY_EVENT_STOP_USE_TIP_UNIT", "BTN_OK", true);
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                break;
            default:
                // The player is replaced from the unit response before the dialog is built, so the
                // message below reads the new total_unit.
                Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketStoneUsedUnit.result.player;
                Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
                {
                    string Work = string.Format(Singleton<GameTextManager>.Instance.GetText("SHOP_DIALOG_UNIT_FINISH"), Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit);
                    // The body text is already formatted, so the direct variant is used, while the
                    // title is still resolved from a text key.
                    DialogManager.Open1B_Direct(GameTextUtil.GetText("SHOP_DIALOG_UNIT_FINISH_TITLE"), Work, "BTN_OK", true);
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
                    SoundUtil.PlaySE(SEID.SE_MENU_OK2);
                }
                break;
        }
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if(bActive == false){
			return;
		}

		// Reset to the first step with no packet pending, so each visit starts fresh.
		m_BuyStep = SEQ_NONE;
		m_BuyStepTriger = false;
        m_PacketUniqueID = 0;
        MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_SHOP_USE_STONE_UNIT"));

		uint	StoneNum = 0;
		// MaxFlag starts true, so with no loaded player the page shows the unit-full message.
		bool	MaxFlag = true;
		if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null) {
			StoneNum = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone;
			// Either limit marks capacity as full: total_unit 790 with extend_unit 153 counts as
			// full, as does total_unit 800 with extend_unit 0.
			MaxFlag = (Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit >= 800) ? true : false;
			if (MaxFlag == false) {
				MaxFlag = (Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_unit >= 153) ? true : false;
			}
		}

		// The full check comes before the stone check, so the full message wins even when the
		// player has no stones.
		if (MaxFlag == true) {
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_GROUP_OK], false);
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_GROUP_NG], true);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_ERROR_MSG], GameTextUtil.GetText("SHOP_DIALOG_UNIT_FULL"));
		} else if (StoneNum == 0) {
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_GROUP_OK], false);
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_GROUP_NG], true);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_ERROR_MSG], GameTextUtil.GetText("SHOP_DIALOG_UNIT_TIP_NONE"));
		} else {
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_GROUP_OK], true);
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_GROUP_NG], false);
		}
		// The owned-unit count is shown in red when it exceeds capacity: 105 units with total_unit
		// 100 becomes "[ff0000]105[-]".
		string	UnitNowNum = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length.ToString();
		if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length > Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit) {
			UnitNowNum = "[ff0000]" + Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length.ToString() + "[-]";
		}
		// Remaining extensions up to 153: extend_unit 100 gives 53.
		uint	ExtendNum = (uint)(153 - Singleton<UserDataAdmin>.Instance.m_StructPlayer.extend_unit);
		string	Detail = string.Format(Singleton<GameTextManager>.Instance.GetText("SHOP_DIALOG_UNIT_DETAIL"), UnitNowNum, Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit); 
		// The remaining-count line is appended only when not full, which requires extend_unit
		// below 153, so the subtraction above is positive whenever it is shown.
		if (MaxFlag == false) {
			Detail += "\n" + string.Format(Singleton<GameTextManager>.Instance.GetText("SHOP_DIALOG_UNIT_REMAINING"), ExtendNum);
		}
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "DialogDetail"), Detail);
	}
}
