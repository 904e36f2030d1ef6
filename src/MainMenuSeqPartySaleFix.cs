/*
 * Confirmation page for selling the units listed in MainMenuParam.m_UnitSaleList for
 * MainMenuParam.m_UnitSalePrice. When the page becomes active, PageSwitchSetting fills up to 16
 * icon slots and the price label. Update then waits for OK, NG or back. OK first runs a coin limit
 * check that may open a two-button dialog, and then sets m_SaleExec. From that point
 * UpdateBlendExec sends the sale packet, polls it each frame and, on success, replaces the player
 * data and switches page. m_PacketUniqueID and m_SaleExec are shared state, and both are reset to
 * 0 and false whenever the flow settles.
 */
using System;
using UnityEngine;

public class MainMenuSeqPartySaleFix : MainMenuSeq
{
	private const int LINKER_BACK = 0;
	private const int LINKER_BUTTON_YES = 1;
	private const int LINKER_BUTTON_NO = 2;
	private const int LINKER_MAX = 3;
	/// <summary>
	/// Number of icon slots, named CharaParts00 to CharaParts15. PageSwitchSetting indexes these
	/// slots by sale list position, so the sale list must hold at most this many entries.
	/// </summary>
	private const int UNIT_MAX = 16;
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];
	/// <summary>
	/// 0 means no sale request is in flight. Any other value is the handle returned by
	/// SendPacketAPI_UnitSale, which is used for polling.
	/// </summary>
	private uint m_PacketUniqueID;
	private GameObject[] m_SaleUnitIcon = new GameObject[UNIT_MAX];
	private MainMenuPartsCharaIcon[] m_SaleUnitIconParts = new MainMenuPartsCharaIcon[UNIT_MAX];
	/// <summary>
	/// While true, Update passes every frame to UpdateBlendExec and ignores the page buttons.
	/// </summary>
	private bool m_SaleExec;
	private Dialog m_ServerAPIErrorDialog;
	private Dialog m_DialogLimitError;

	protected override void Start()
	{
		base.Start();
		this.m_LinkerObject[LINKER_BUTTON_YES] = UnityUtil.GetChildNode(base.gameObject, "ButtonOK");
		this.m_LinkerObject[LINKER_BUTTON_NO] = UnityUtil.GetChildNode(base.gameObject, "ButtonNG");
		GameObject childNode = UnityUtil.GetChildNode(base.gameObject, "SaleUnit");
		for (int i = 0; i < UNIT_MAX; i++)
		{
			// Child names are zero padded to two digits because i / 10 == 0 holds only for 0 to 9.
			// For example, i = 3 gives "CharaParts03" and i = 12 gives "CharaParts12".
			string text = "CharaParts";
			if (i / 10 == 0)
			{
				text += "0";
			}
			text += i;
			this.m_SaleUnitIcon[i] = UnityUtil.GetChildNode(childNode, text);
			if (this.m_SaleUnitIcon[i] == null)
			{
				Debug.LogError("Object None! - " + text);
			}
			this.m_SaleUnitIconParts[i] = this.m_SaleUnitIcon[i].AddComponent<MainMenuPartsCharaIcon>();
			this.m_SaleUnitIconParts[i].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		}
	}

	public void Update()
	{
		if (!base.PageSwitchUpdate())
		{
			return;
		}
		// An open limit dialog takes priority, so no page button input is read until it closes.
		if (this.m_DialogLimitError != null)
		{
			if (this.m_DialogLimitError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				// Button 01 (BTN_OK) goes ahead with the sale despite the coin warning. Any other
				// button returns to SEQ_PARTY_SALE2.
				if (this.m_DialogLimitError.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					this.m_SaleExec = true;
				}
				else
				{
					SoundUtil.PlaySE(SEID.SE_MENU_RET);
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_SALE2, false, true);
					this.m_PacketUniqueID = 0u;
					this.m_SaleExec = false;
				}
				this.m_DialogLimitError.Close();
				this.m_DialogLimitError = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				// The back button acts like the return button: it closes the dialog and leaves the
				// page.
				this.m_DialogLimitError.Close();
				this.m_DialogLimitError = null;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_SALE2, false, true);
				this.m_PacketUniqueID = 0u;
				this.m_SaleExec = false;
			}
		}
		else if (this.m_SaleExec)
		{
			this.UpdateBlendExec();
		}
		else if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_BUTTON_YES] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			// Only a PRM_LIMIT_ERR_COIN result opens the warning dialog. Any other result starts
			// the sale straight away.
			PRM_LIMIT_ERROR_TYPE pRM_LIMIT_ERROR_TYPE = MainMenuUtil.ChkPrmLimit(MainMenuParam.m_UnitSalePrice, 0u, 0u, 0u);
			if (pRM_LIMIT_ERROR_TYPE == PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_COIN)
			{
				this.m_DialogLimitError = DialogManager.Open2B("ERROR_SALE_LIMIT_COIN_TITLE", "ERROR_SALE_LIMIT_COIN", "BTN_OK", "BTN_RETURN", true, false);
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
			else
			{
				this.m_SaleExec = true;
			}
		}
		else
		{
			// Either the back button or a release on ButtonNG returns to SEQ_PARTY_SALE2.
			bool flag = false;
			if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				flag = true;
			}
			if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_BUTTON_NO] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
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
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_SALE_FIX"));
		for (int i = 0; i < MainMenuParam.m_UnitSaleList.m_BufferSize; i++)
		{
			ServerDataDefine.PacketStructUnit packetStructUnit = null;
			MasterDataParamChara masterDataParamChara = null;
			// A 0 entry is an empty slot. It falls through to the cleared-icon branch below, as
			// does an ID that SearchChara or the master lookup cannot resolve.
			if (MainMenuParam.m_UnitSaleList[i] != 0L)
			{
				packetStructUnit = Singleton<UserDataAdmin>.Instance.SearchChara(MainMenuParam.m_UnitSaleList[i]);
				if (packetStructUnit != null)
				{
					masterDataParamChara = MasterDataUtil.GetCharaParamFromID(packetStructUnit.id);
				}
			}
			if (packetStructUnit != null && masterDataParamChara != null)
			{
				uint add_hp = packetStructUnit.add_hp;
				uint add_pow = packetStructUnit.add_pow;
				uint level = packetStructUnit.level;
				// HP and power bonuses are added together and passed as one value. For example,
				// add_hp 3 and add_pow 2 give 5.
				uint num = add_hp + add_pow;
				this.m_SaleUnitIconParts[i].SetObjectIconAndLevel(masterDataParamChara, level, num);
				// The link display is removed before being set, so a link from an earlier visit is
				// not left on the icon.
				if (packetStructUnit.link_info != 0u)
				{
					this.m_SaleUnitIconParts[i].DelObjectLink();
					this.m_SaleUnitIconParts[i].SetObjectLink(packetStructUnit, null);
				}
				else
				{
					this.m_SaleUnitIconParts[i].DelObjectLink();
				}
				UnityUtil.SetObjectEnabled(this.m_SaleUnitIcon[i], true);
			}
			else
			{
				// Unresolved slots are cleared but still enabled.
				this.m_SaleUnitIconParts[i].SetObjectIcon(null);
				this.m_SaleUnitIconParts[i].DelObjectLevel();
				this.m_SaleUnitIconParts[i].DelObjectLink();
				UnityUtil.SetObjectEnabled(this.m_SaleUnitIcon[i], true);
			}
		}
		// Slots past the end of the list are cleared but not enabled, which removes icons left
		// from an earlier, longer list.
		for (int j = MainMenuParam.m_UnitSaleList.m_BufferSize; j < this.m_SaleUnitIconParts.Length; j++)
		{
			if (!(this.m_SaleUnitIconParts[j] == null))
			{
				this.m_SaleUnitIconParts[j].SetObjectIcon(null);
				this.m_SaleUnitIconParts[j].DelObjectLevel();
				this.m_SaleUnitIconParts[j].DelObjectLink();
			}
		}
		string value = string.Format(GameTextUtil.GetText("UNIT_SALE_CHK_FIX_PRICE"), MainMenuParam.m_UnitSalePrice);
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "_SalePrice"), value);
	}

	private void UpdateBlendExec()
	{
		// While the error dialog is open, any button press returns to SEQ_PARTY_SALE2 and resets
		// both state fields, so the next OK sends a fresh request.
		if (this.m_ServerAPIErrorDialog != null)
		{
			if (this.m_ServerAPIErrorDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				this.m_ServerAPIErrorDialog = null;
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_SALE2, false, false);
				this.m_PacketUniqueID = 0u;
				this.m_SaleExec = false;
			}
		}
		else if (this.m_PacketUniqueID == 0u)
		{
			// Runs once per sale: a nonzero handle moves later frames into the polling branch.
			this.m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_UnitSale(MainMenuParam.m_UnitSaleList.ToArray());
		}
		else
		{
			if (!ServerDataUtilSend.CheckPacketFinish(this.m_PacketUniqueID))
			{
				return;
			}
			PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(this.m_PacketUniqueID);
			// A missing result and a non-success code are both treated as failure. m_SaleExec
			// stays true, so later frames land in the error-dialog branch above.
			if (packetResult == null || packetResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				Debug.LogError("ServerPacketError!");
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				if (packetResult != null)
				{
					// A link-system sale error gets its own message. Other codes are shown as
					// numbers in a generic cancel message.
					if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_LINKSYSTEM_SALE_ERROR)
					{
						this.m_ServerAPIErrorDialog = DialogManager.Open1B("UNIT_SALE_ERR_LINK_TITLE", "UNIT_SALE_ERR_LINK_DETAIL", "BTN_OK", true, true);
					}
					else
					{
						string title = GameTextUtil.GetText("ERROR_MSG_CANCEL_TITLE");
						string message = string.Format(GameTextUtil.GetText("ERROR_MSG_CANCEL"), (int)packetResult.m_PacketCode);
						this.m_ServerAPIErrorDialog = DialogManager.Open1B_Direct(title, message, "BTN_HAI", true, true);
					}
				}
				else
				{
					string title2 = GameTextUtil.GetText("ERROR_MSG_CANCEL_TITLE");
					// With no result object there is no code to show, so this fixed number is
					// formatted into the message instead.
					string message2 = string.Format(GameTextUtil.GetText("ERROR_MSG_CANCEL"), 65520);
					this.m_ServerAPIErrorDialog = DialogManager.Open1B_Direct(title2, message2, "BTN_HAI", true, true);
				}
			}
			else
			{
				// Player data is replaced and the page switched only when the full response is
				// present. Otherwise only the state reset below runs.
				if (ServerDataParam.m_RecvPacketUnitSale != null && ServerDataParam.m_RecvPacketUnitSale.result != null && ServerDataParam.m_RecvPacketUnitSale.result.player != null)
				{
					Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketUnitSale.result.player;
					Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
					SoundUtil.PlaySE(SEID.SE_MM_D08_SALE);
					// During an unfinished tutorial the page goes straight back to
					// SEQ_PARTY_SALE2. Otherwise the achievement clear page is shown first, and
					// m_AchievementClear_NextPage tells it where to go afterwards.
					if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
					{
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_SALE2, false, false);
					}
					else
					{
						MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_PARTY_SALE2;
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
					}
				}
				this.m_PacketUniqueID = 0u;
				this.m_SaleExec = false;
			}
		}
	}
}
