/*
 * Shows a unit-status dialog for MainMenuParam.m_DialogSelectUnit and turns its buttons into
 * results for the caller. The first button confirms the selection by setting m_DialogSelectUnitOK,
 * or replaces the dialog with a cost-over error when the unit is over cost. The second button
 * copies the unit and its link partner into the character-detail params and requests the detail
 * sequence. While the tutorial is unfinished, only the first button works and back and return are
 * ignored.
 */
using System;
using UnityEngine;

public class MainMenuDialogSeqUnitSelect : LayoutSwitchSeq
{
	/// <summary>
	/// Follow-up error dialog; once it is set it takes over Update until dismissed, then ends the
	/// whole dialog.
	/// </summary>
	private Dialog m_Dialog;

	/// <summary>
	/// The unit-status dialog itself; auto-close is off, so each branch of Update closes it
	/// explicitly.
	/// </summary>
	private Dialog m_UnitDialog;

	public void Update()
	{
		if (!base.LayoutSwitchUpdate())
		{
			return;
		}
		if (this.m_Dialog != null)
		{
			if (this.m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				this.m_Dialog = null;
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				this.m_Dialog.Close();
				this.m_Dialog = null;
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			return;
		}
		bool flag = false;
		bool flag2 = false;
		bool flag3 = false;
		// In an unfinished tutorial the detail button and back/return are disabled, leaving only
		// the first button active.
		if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			flag = false;
			flag2 = true;
			flag3 = true;
		}
		if (this.m_UnitDialog != null)
		{
			if (!flag3)
			{
				bool flag4 = false;
				if (Input2DManager.Instance.m_BackButonInputTrigger || this.m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_RET)
				{
					flag4 = true;
				}
				if (flag4)
				{
					this.m_UnitDialog.Close();
					this.m_UnitDialog = null;
					SoundUtil.PlaySE(SEID.SE_MENU_RET);
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					MainMenuParam.m_DialogSelectUnitOK = false;
					return;
				}
			}
			if (!flag && this.m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
			{
				this.m_UnitDialog.Close();
				this.m_UnitDialog = null;
				// Over cost, the unit dialog is closed and replaced by the error dialog, and
				// m_DialogSelectUnitOK is not set to true.
				if (MainMenuParam.m_DialogSelectUnitCostOver)
				{
					this.m_Dialog = DialogManager.Open1B("ERROR_MSG_COST_OVER_TITLE", "ERROR_MSG_COST_OVER_ASSIGN", "BTN_RETURN", true, true);
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
				}
				else
				{
					SoundUtil.PlaySE(SEID.SE_MENU_OK2);
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					MainMenuParam.m_DialogSelectUnitOK = true;
				}
			}
			else if (!flag2 && this.m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02)
			{
				// The detail sequence reads these params, so they are filled before
				// AddSwitchRequest is made.
				MainMenuParam.m_CharaDetailCharaLevel = MainMenuParam.m_DialogSelectUnit.level;
				MainMenuParam.m_CharaDetailCharaID = MainMenuParam.m_DialogSelectUnit.id;
				MainMenuParam.m_CharaDetailCharaExp = MainMenuParam.m_DialogSelectUnit.exp;
				MainMenuParam.m_CharaDetailCharaAddPow = MainMenuParam.m_DialogSelectUnit.add_pow;
				MainMenuParam.m_CharaDetailCharaAddHP = MainMenuParam.m_DialogSelectUnit.add_hp;
				MainMenuParam.m_CharaDetailCharaLBSkillLV = MainMenuParam.m_DialogSelectUnit.limitbreak_lv;
				ServerDataDefine.PacketStructUnit linkUnit = CharaLinkUtil.GetLinkUnit(MainMenuParam.m_DialogSelectUnit.link_unique_id);
				if (linkUnit != null)
				{
					MainMenuParam.m_CharaDetailCharaLinkTYPE = linkUnit.link_info;
					MainMenuParam.m_CharaDetailCharaLinkID = linkUnit.id;
					MainMenuParam.m_CharaDetailCharaLinkLv = linkUnit.level;
					MainMenuParam.m_CharaDetailCharaLinkAddPow = linkUnit.add_pow;
					MainMenuParam.m_CharaDetailCharaLinkAddHP = linkUnit.add_hp;
					// For link_info 2 the link point comes from the selected unit itself rather
					// than from the partner unit.
					if (linkUnit.link_info == 2u)
					{
						MainMenuParam.m_CharaDetailCharaLinkPoint = MainMenuParam.m_DialogSelectUnit.link_point;
					}
					else
					{
						MainMenuParam.m_CharaDetailCharaLinkPoint = linkUnit.link_point;
					}
				}
				else
				{
					// Without a link partner every link field is zeroed, so values from a
					// previously viewed unit cannot carry over.
					MainMenuParam.m_CharaDetailCharaLinkTYPE = 0u;
					MainMenuParam.m_CharaDetailCharaLinkID = 0u;
					MainMenuParam.m_CharaDetailCharaLinkLv = 0u;
					MainMenuParam.m_CharaDetailCharaLinkAddPow = 0u;
					MainMenuParam.m_CharaDetailCharaLinkAddHP = 0u;
					MainMenuParam.m_CharaDetailCharaLinkPoint = 0u;
				}
				MainMenuParam.m_CharaDetailBack = MainMenuParam.m_DialogSelectUnitBack;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);
				this.m_UnitDialog.Close();
				this.m_UnitDialog = null;
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
		}
	}

	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		if (!bActive)
		{
			return;
		}
		// Without a unit, or without its master data, the dialog ends at once and nothing opens,
		// so Update finds neither dialog and does nothing.
		if (MainMenuParam.m_DialogSelectUnit == null)
		{
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			Debug.LogError("Unit Param None!!");
			return;
		}
		MasterDataParamChara charaParamFromID = MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_DialogSelectUnit.id);
		if (charaParamFromID == null)
		{
			Debug.LogError("Dialog Unit MasterData None!! - " + MainMenuParam.m_DialogSelectUnit.id);
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			return;
		}
		DialogUnitStatus dialogUnitStatus = new DialogUnitStatus();
		dialogUnitStatus.button_message2 = GameTextUtil.GetText("UNIT_SELECT_BTN_DETAIL");
		dialogUnitStatus.unit_status = MainMenuParam.m_DialogSelectUnit;
		dialogUnitStatus.wall_enable = true;
		// In favorite mode the first button reads add or clear, depending on whether the unit's
		// unique_id is already in the saved favorite list.
		if (MainMenuParam.m_DialogSelectUnitFavorite)
		{
			dialogUnitStatus.caption_message = GameTextUtil.GetText("UNIT_SELECT_TITLE_UNIT");
			TemplateList<long> templateList = Singleton<LocalSaveManager>.Instance.LoadFuncAddFavoriteUnit();
			bool flag = false;
			if (templateList != null)
			{
				flag = templateList.ChkInside(new Comparison<long>(TemplateListSort.ChkInsideLong), MainMenuParam.m_DialogSelectUnit.unique_id);
			}
			if (flag)
			{
				dialogUnitStatus.button_message1 = GameTextUtil.GetText("UNIT_SELECT_BTN_FAVORITE_CLR");
			}
			else
			{
				dialogUnitStatus.button_message1 = GameTextUtil.GetText("UNIT_SELECT_BTN_FAVORITE");
			}
			dialogUnitStatus.button_color1 = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
		}
		else
		{
			dialogUnitStatus.caption_message = GameTextUtil.GetText("UNIT_SELECT_TITLE");
			dialogUnitStatus.button_message1 = GameTextUtil.GetText("UNIT_SELECT_BTN_SELECT");
			// The red label warns in advance of the cost-over error that a press of this button
			// will show.
			if (MainMenuParam.m_DialogSelectUnitCostOver)
			{
				dialogUnitStatus.button_color1 = ColorUtil.GetColor(APP_COLOR.LABEL_RED);
			}
			else
			{
				dialogUnitStatus.button_color1 = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
			}
		}
		// The tutorial arrow is shown only at this one tutorial step.
		if (Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5010_30_FORM_BASE_FIX)
		{
			dialogUnitStatus.tutorial_arrow = true;
		}
		this.m_UnitDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(dialogUnitStatus);
		this.m_UnitDialog.SetButtonSelectAutoClose(false);
	}
}
