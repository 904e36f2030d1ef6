/*
 * Catalog of every character master entry, shown 100 per page in a draggable grid. On a fresh
 * entry, PageSwitchSetting destroys old icons and rebuilds m_UnitList from master data, setting
 * acquired and seen flags from the player's bit flags. It also counts acquired units, computes the
 * page count and shows page 0. SetupCurrentListUnit creates icons lazily for the current page
 * range and disables all others. Update handles back-to-title, page buttons and taps that open the
 * detail page, while LateUpdate passes the panel position to each created icon.
 */
using System;
using UnityEngine;

public class MainMenuSeqPartyUnitCatalog2 : MainMenuSeq
{
	/// <summary>
	/// One entry per master character. m_UnitObject and m_UnitIconParts stay null until the entry's
	/// page is first shown.
	/// </summary>
	public class SortParamUnit
	{
		public GameObject m_UnitObject;

		public MainMenuPartsCharaIcon m_UnitIconParts;

		public MasterDataParamChara m_UnitMasterData;

		public bool m_UnitFlagAcquired;

		public bool m_UnitFlagLooked;
	}

	private const int LINKER_LISTUNIT_PREV = 2;

	private const int LINKER_LISTUNIT_NEXT = 3;

	private const int LINKER_LISTUNIT_GROUP_RATE = 4;

	private const int LINKER_MAX = 5;

	private GameObject m_DragNGUIDragPanelObj;

	private DraggablePanelMoveCheck m_DragNGUIDragPanelChk;

	private GameObject m_DragNGUIGridObj;

	private UIGrid m_DragNGUIGrid;

	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];

	/// <summary>
	/// Number of pages. m_ListUnitCurrent is the zero-based page currently shown.
	/// </summary>
	private int m_ListUnitNum;

	private int m_ListUnitCurrent;

	private TemplateList<MainMenuSeqPartyUnitCatalog2.SortParamUnit> m_UnitList = new TemplateList<MainMenuSeqPartyUnitCatalog2.SortParamUnit>();

	protected override void Start()
	{
		base.Start();
		this.m_LinkerObject[LINKER_LISTUNIT_PREV] = UnityUtil.GetChildNode(base.gameObject, "BackPage");
		this.m_LinkerObject[LINKER_LISTUNIT_NEXT] = UnityUtil.GetChildNode(base.gameObject, "NextPage");
		this.m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE] = UnityUtil.GetChildNode(base.gameObject, "ListNumMsg");
		this.m_DragNGUIDragPanelObj = UnityUtil.GetChildNode(base.gameObject, "UIDraggablePanel");
		this.m_DragNGUIGridObj = UnityUtil.GetChildNode(this.m_DragNGUIDragPanelObj, "UIGrid");
		if (this.m_DragNGUIDragPanelObj != null)
		{
			this.m_DragNGUIDragPanelChk = this.m_DragNGUIDragPanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
		if (this.m_DragNGUIGridObj != null)
		{
			this.m_DragNGUIGrid = this.m_DragNGUIGridObj.GetComponent<UIGrid>();
		}
	}

	public void Update()
	{
		if (!base.PageSwitchUpdate())
		{
			return;
		}
		// Back-to-title is checked only when no dialog is open and no tutorial is running. If it
		// handles the input, nothing else runs this frame.
		if (!MainMenuParam.m_IsDialog)
		{
			if (Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
			{
				if (this.BackToTitleCommon())
				{
					return;
				}
			}
		}
		this.ChangeListUnit();
		// A release that ended a drag of the panel is ignored, so scrolling does not open a detail
		// page.
		if ((this.m_DragNGUIDragPanelChk == null || !this.m_DragNGUIDragPanelChk.m_DraggablePanelMoved) && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			for (int i = 0; i < this.m_UnitList.m_BufferSize; i++)
			{
				if (this.m_UnitList[i] != null)
				{
					if (this.m_UnitList[i].m_UnitObject != null && this.m_UnitList[i].m_UnitObject == Input2DManager.Instance.m_TouchObjectRelease)
					{
						// An unacquired unit only plays the NG sound.
						if (!this.m_UnitList[i].m_UnitFlagAcquired)
						{
							SoundUtil.PlaySE(SEID.SE_MENU_NG);
						}
						else
						{
							// Detail parameters are reset to level 1 with zero bonuses and link
							// values, so the detail page shows the base form of fix_id.
							MainMenuParam.m_CharaDetailCharaLevel = 1u;
							MainMenuParam.m_CharaDetailCharaID = this.m_UnitList[i].m_UnitMasterData.fix_id;
							MainMenuParam.m_CharaDetailCharaExp = 0u;
							MainMenuParam.m_CharaDetailCharaAddPow = 0u;
							MainMenuParam.m_CharaDetailCharaAddHP = 0u;
							MainMenuParam.m_CharaDetailCharaLBSkillLV = 0u;
							MainMenuParam.m_CharaDetailCharaLinkTYPE = 0u;
							MainMenuParam.m_CharaDetailCharaLinkID = 0u;
							MainMenuParam.m_CharaDetailCharaLinkLv = 0u;
							MainMenuParam.m_CharaDetailCharaLinkAddPow = 0u;
							MainMenuParam.m_CharaDetailCharaLinkAddHP = 0u;
							MainMenuParam.m_CharaDetailCharaLinkPoint = 0u;
							MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_UNIT_CATALOG2;
							Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);
							SoundUtil.PlaySE(SEID.SE_MENU_OK);
						}
						// Stops at the first matching entry.
						break;
					}
				}
			}
		}
	}

	private void LateUpdate()
	{
		// The panel's local y is passed to every created icon that has a visibility switch.
		float y = this.m_DragNGUIDragPanelObj.transform.localPosition.y;
		for (int i = 0; i < this.m_UnitList.m_BufferSize; i++)
		{
			if (this.m_UnitList[i] != null)
			{
				if (null != this.m_UnitList[i].m_UnitIconParts)
				{
					if (this.m_UnitList[i].m_UnitIconParts.m_bHasVisibleSwitch)
					{
						this.m_UnitList[i].m_UnitIconParts.UpdateVisibleSwitch(y);
					}
				}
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
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_UNITS, GameTextUtil.GetText("CAPTION_SUB_MSG_UNIT_CATALOG"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_CATALOG"));
		// Returning from the detail page keeps the list and the current page, and only locks the
		// panel height again.
		if (bBack)
		{
			UnityUtil.SetDraggablePanelAutoLockHeight(this.m_DragNGUIDragPanelObj, this.m_DragNGUIGridObj, 420f);
			return;
		}
		int num = 0;
		for (int i = 0; i < this.m_UnitList.m_BufferSize; i++)
		{
			if (this.m_UnitList[i] != null)
			{
				if (this.m_UnitList[i].m_UnitObject != null)
				{
					this.m_UnitList[i].m_UnitObject.transform.parent = null;
				}
				UnityEngine.Object.DestroyObject(this.m_UnitList[i].m_UnitObject);
			}
		}
		this.m_UnitList.Release();
		// Capacity is the master array length, but null entries and entries with fix_id 0 are
		// skipped, so the list can be shorter.
		this.m_UnitList.Alloc(Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length);
		for (int j = 0; j < Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length; j++)
		{
			if (Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[j] != null)
			{
				if (Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[j].fix_id != 0u)
				{
					MainMenuSeqPartyUnitCatalog2.SortParamUnit sortParamUnit = new MainMenuSeqPartyUnitCatalog2.SortParamUnit();
					sortParamUnit.m_UnitMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[j];
					sortParamUnit.m_UnitFlagLooked = false;
					sortParamUnit.m_UnitFlagAcquired = false;
					if (ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_unit_get, sortParamUnit.m_UnitMasterData.fix_id))
					{
						sortParamUnit.m_UnitFlagAcquired = true;
					}
					if (ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_unit_check, sortParamUnit.m_UnitMasterData.fix_id))
					{
						sortParamUnit.m_UnitFlagLooked = true;
					}
					if (sortParamUnit.m_UnitFlagAcquired)
					{
						num++;
					}
					this.m_UnitList.Add(sortParamUnit);
				}
			}
		}
		// Pages of 100, rounded up from Length - 1. For example, Length 251 gives 250 / 100 = 2,
		// and the remainder 50 adds one more for 3 pages. Length 201 gives exactly 2.
		this.m_ListUnitNum = (Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length - 1) / 100;
		if ((Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length - 1) % 100 > 0)
		{
			this.m_ListUnitNum++;
		}
		this.SetupCurrentListUnit(0);
		uint value = (uint)num;
		// The total shown beside the acquired count is Length - 1.
		uint amount = (uint)(Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length - 1);
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), value, amount));
	}

	private void ChangeListUnit()
	{
		if (Input2DManager.Instance != null)
		{
			if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
			{
				int num = 0;
				if (Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_LISTUNIT_PREV])
				{
					num = -1;
				}
				if (Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_LISTUNIT_NEXT])
				{
					num = 1;
				}
				if (num != 0)
				{
					this.SetupCurrentListUnit(this.m_ListUnitCurrent + num);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
			}
		}
	}

	private void SetupCurrentListUnit(int nListUnitNum)
	{
		// Page numbers wrap. With 3 pages, next from page 2 goes to 0 and previous from 0 goes to
		// 2.
		if (nListUnitNum >= this.m_ListUnitNum)
		{
			nListUnitNum = 0;
		}
		else if (nListUnitNum < 0)
		{
			nListUnitNum = this.m_ListUnitNum - 1;
		}
		this.m_ListUnitCurrent = nListUnitNum;
		// The label shows the page as 1-based.
		UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE], string.Format(GameTextUtil.GetText("PAGE_NUM_RATE"), this.m_ListUnitCurrent + 1, this.m_ListUnitNum));
		// Every created icon is detached from the grid first, so only icons reattached below are
		// laid out.
		for (int i = 0; i < this.m_UnitList.m_BufferSize; i++)
		{
			if (!(this.m_UnitList[i].m_UnitObject == null))
			{
				this.m_UnitList[i].m_UnitObject.transform.parent = null;
			}
		}
		int nFirst = this.m_ListUnitCurrent * 100;
		// nRest is the number of entries after the current page, with 0 as the lowest value. For
		// 250 entries on page 1, the shown range is indexes 100 to 199.
		int nRest = this.m_UnitList.m_BufferSize - (this.m_ListUnitCurrent + 1) * 100;
		if (nRest < 0)
		{
			nRest = 0;
		}
		for (int j = 0; j < this.m_UnitList.m_BufferSize; j++)
		{
			// On the last page nRest is 0, so the range runs to the end of the list. For example,
			// 250 entries on page 2 gives 200 to 249.
			if (j >= nFirst && j < this.m_UnitList.m_BufferSize - nRest)
			{
				if (this.m_UnitList[j].m_UnitObject == null)
				{
					// Each icon is instantiated once and kept across page changes, then reattached
					// on later visits.
					this.m_UnitList[j].m_UnitObject = (UnityEngine.Object.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084) as GameObject);
					this.m_UnitList[j].m_UnitObject.transform.parent = this.m_DragNGUIGrid.transform;
					this.m_UnitList[j].m_UnitObject.transform.localScale = new Vector3(1f, 1f, 1f);
					this.m_UnitList[j].m_UnitObject.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.m_UnitList[j].m_UnitIconParts = this.m_UnitList[j].m_UnitObject.AddComponent<MainMenuPartsCharaIcon>();
					this.m_UnitList[j].m_UnitIconParts.m_CharaEmptySprite = "chara_icon_question";
					this.m_UnitList[j].m_UnitIconParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
					this.m_UnitList[j].m_UnitIconParts.SetDraggablePanel();
					this.m_UnitList[j].m_UnitIconParts.SetupVisibleSwitch(this.m_UnitList[j].m_UnitObject, this.m_DragNGUIDragPanelObj);
					// A seen but unacquired unit shows its icon with a question mark. An acquired
					// unit shows its icon. A unit neither seen nor acquired gets a null icon,
					// which leaves the "chara_icon_question" empty sprite.
					if (this.m_UnitList[j].m_UnitFlagLooked)
					{
						if (this.m_UnitList[j].m_UnitFlagAcquired)
						{
							this.m_UnitList[j].m_UnitIconParts.SetObjectIconAlpha(this.m_UnitList[j].m_UnitMasterData);
						}
						else
						{
							this.m_UnitList[j].m_UnitIconParts.SetObjectIconAlpha(this.m_UnitList[j].m_UnitMasterData);
							this.m_UnitList[j].m_UnitIconParts.SetObjectQuestion();
						}
					}
					else if (this.m_UnitList[j].m_UnitFlagAcquired)
					{
						this.m_UnitList[j].m_UnitIconParts.SetObjectIconAlpha(this.m_UnitList[j].m_UnitMasterData);
					}
					else
					{
						this.m_UnitList[j].m_UnitIconParts.SetObjectIconAlpha(null);
					}
					this.m_UnitList[j].m_UnitIconParts.SetObjectID(this.m_UnitList[j].m_UnitMasterData.draw_id);
				}
				else
				{
					this.m_UnitList[j].m_UnitObject.transform.parent = this.m_DragNGUIGridObj.transform;
					this.m_UnitList[j].m_UnitObject.transform.localScale = new Vector3(1f, 1f, 1f);
					this.m_UnitList[j].m_UnitObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				}
				UnityUtil.SetObjectEnabled(this.m_UnitList[j].m_UnitObject, true);
			}
			else
			{
				// Entries outside the page are disabled. For entries never created, this passes
				// null.
				UnityUtil.SetObjectEnabled(this.m_UnitList[j].m_UnitObject, false);
			}
		}
		this.GlidRefresh();
	}

	public void GlidRefresh()
	{
		UIGrid component = this.m_DragNGUIGridObj.GetComponent<UIGrid>();
		// The grid is asked to lay out its children again, then the panel is reset and its height
		// locked at 420.
		if (component)
		{
			component.repositionNow = true;
		}
		UnityUtil.SetDraggablePanelReset(this.m_DragNGUIDragPanelObj);
		UnityUtil.SetDraggablePanelAutoLockHeight(this.m_DragNGUIDragPanelObj, this.m_DragNGUIGridObj, 420f);
	}
}
