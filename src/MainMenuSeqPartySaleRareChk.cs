/*
 * Warning page shown before a sale when the selected units need a second check. When active, it
 * scans the sale list and writes a message with a rarity line if any unit's master rare is 2 or
 * more. It adds a bonus line if any unit has add_hp or add_pow above 0. Update sends OK to
 * SEQ_PARTY_SALE_FIX and any cancel input back to SEQ_PARTY_SALE2.
 */
using UnityEngine;

public class MainMenuSeqPartySaleRareChk : MainMenuSeq
{
	private const int LINKER_BACK = 0;
	private const int LINKER_BUTTON_YES = 1;
	private const int LINKER_BUTTON_NO = 2;
	private const int LINKER_MAX = 3;
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];

	protected override void Start()
	{
		base.Start();
		this.m_LinkerObject[LINKER_BACK] = UnityUtil.GetChildNode(base.gameObject, "BackBtn");
		this.m_LinkerObject[LINKER_BUTTON_YES] = UnityUtil.GetChildNode(base.gameObject, "ButtonOK");
		this.m_LinkerObject[LINKER_BUTTON_NO] = UnityUtil.GetChildNode(base.gameObject, "ButtonNG");
	}

	public void Update()
	{
		if (!base.PageSwitchUpdate())
		{
			return;
		}
		// Confirming moves on to the final sale page, SEQ_PARTY_SALE_FIX.
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_BUTTON_YES] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_SALE_FIX, false, false);
		}
		else
		{
			// The back button, ButtonNG and BackBtn all cancel the same way.
			bool flag = false;
			if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				flag = true;
			}
			if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_BUTTON_NO] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
			{
				flag = true;
			}
			if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_BACK] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
			{
				flag = true;
			}
			if (flag)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_SALE2, false, true);
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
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
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_SALE_RARE"));
		// flag records a rare unit and flag2 records a unit with bonuses. Both stay true once set,
		// so one matching unit is enough.
		bool flag = false;
		bool flag2 = false;
		ServerDataDefine.PacketStructUnit packetStructUnit = null;
		for (int i = 0; i < MainMenuParam.m_UnitSaleList.m_BufferSize; i++)
		{
			// A 0 entry is an empty slot and is skipped.
			if (MainMenuParam.m_UnitSaleList[i] != 0L)
			{
				packetStructUnit = Singleton<UserDataAdmin>.Instance.SearchChara(MainMenuParam.m_UnitSaleList[i]);
				if (packetStructUnit != null)
				{
					if (packetStructUnit.add_hp > 0u || packetStructUnit.add_pow > 0u)
					{
						flag2 = true;
					}
					MasterDataParamChara masterDataParamChara = MasterDataUtil.GetCharaParamFromID(packetStructUnit.id);
					// Units with rare 2 and above count as rare; lower values do not trigger the
					// rarity line.
					if (masterDataParamChara.rare >= 2)
					{
						flag = true;
					}
				}
			}
		}
		// With both flags set, the text is the rarity line, the bonus line, a blank line, and then
		// the general detail text. With neither set, it is a blank line followed by the detail
		// text.
		string text = string.Empty;
		if (flag)
		{
			text = text + GameTextUtil.GetText("UNIT_SALE_CHK_RARE_DETAIL_RARE") + "\n";
		}
		if (flag2)
		{
			text = text + GameTextUtil.GetText("UNIT_SALE_CHK_RARE_DETAIL_PLUS") + "\n";
		}
		text += "\n";
		text += GameTextUtil.GetText("UNIT_SALE_CHK_RARE_DETAIL");
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "_PageMsg"), text);
	}
}
