/*
 * Shows a unit-status dialog for the owned unit in MainMenuParam.m_DialogBlendBuildBase, used as
 * the base in the evolve flow, and records the player's choice in m_DialogBlendBuildBaseOK.
 * LayoutSwitchSetting checks the unit and its master data on activation, then opens the dialog.
 * Update polls the dialog for cancel, select or detail. Detail also resolves the unit's link
 * partner through CharaLinkUtil before it fills the shared chara-detail fields and requests the
 * detail sequence. Each path closes the dialog, clears m_UnitDialog and calls
 * MainMenuDialogManager.DialogEnd.
 */
using UnityEngine;

public class MainMenuDialogSeqBlendEvolveBase : LayoutSwitchSeq
{
    /// <summary>
    /// Non-null only while the dialog is open; Update ignores buttons whenever it is null.
    /// </summary>
    private Dialog			m_UnitDialog = null;

	public MainMenuDialogSeqBlendEvolveBase()
	{
	}

	public void Update()
	{
		// レイアウト起動中.
		if(LayoutSwitchUpdate() == false) {
			return;
		}

        // True means blocked. During an unfinished tutorial, cancel and detail are ignored while
        // select stays enabled.
        bool bButtonEnableOuter = false;
        bool bButtonEnableInner = false;
        bool bReturnEnable = false;

        if (Singleton<TutorialManager>.Instance != null) {
            if (!Singleton<TutorialManager>.Instance.TutorialChkAllFinish()) {
                // チュートリアル終了していない.
                bButtonEnableOuter = false;
                bButtonEnableInner = true;
                bReturnEnable = true;
            }
        }
        if (m_UnitDialog != null) {
            if (!bReturnEnable) {
                bool bRet = false;
                // The hardware back button or the dialog's return button cancels the selection.
                if (Input2DManager.Instance.m_BackButonInputTrigger || m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_RET) {
                    bRet = true;
                }
                if (bRet) {
                    m_UnitDialog.Close();
                    m_UnitDialog = null;
                    SoundUtil.PlaySE(SEID.SE_MENU_RET);

                    Singleton<MainMenuDialogManager>.Instance.DialogEnd();
                    // Cancel always leaves the base marked as not chosen.
                    MainMenuParam.m_DialogBlendBuildBaseOK = false;
                    return;
                }
            }
            if (!bButtonEnableOuter && m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01) {
                // Select marks the base as chosen before the sequence ends.
                MainMenuParam.m_DialogBlendBuildBaseOK = true;
                m_UnitDialog.Close();
                m_UnitDialog = null;
                SoundUtil.PlaySE(SEID.SE_MENU_OK2);

                Singleton<MainMenuDialogManager>.Instance.DialogEnd();
                return;
            }
            if (!bButtonEnableInner && m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02) {
                if (MainMenuParam.m_DialogBlendBuildBase != null) {
                    MainMenuParam.m_CharaDetailCharaLevel = MainMenuParam.m_DialogBlendBuildBase.level;
                    MainMenuParam.m_CharaDetailCharaID = MainMenuParam.m_DialogBlendBuildBase.id;
                    MainMenuParam.m_CharaDetailCharaExp = MainMenuParam.m_DialogBlendBuildBase.exp;
                    MainMenuParam.m_CharaDetailCharaAddPow = MainMenuParam.m_DialogBlendBuildBase.add_pow;
                    MainMenuParam.m_CharaDetailCharaAddHP = MainMenuParam.m_DialogBlendBuildBase.add_hp;
                    MainMenuParam.m_CharaDetailCharaLBSkillLV = MainMenuParam.m_DialogBlendBuildBase.limitbreak_lv;

                    // The link partner is looked up by link_unique_id. A null result means no
                    // partner, and the link fields are then zeroed.
                    ServerDataDefine.PacketStructUnit link_unit = CharaLinkUtil.GetLinkUnit(MainMenuParam.m_DialogBlendBuildBase.link_unique_id);
                    if (link_unit != null) {
                        MainMenuParam.m_CharaDetailCharaLinkTYPE = link_unit.link_info;
                        MainMenuParam.m_CharaDetailCharaLinkID = link_unit.id;
                        MainMenuParam.m_CharaDetailCharaLinkLv = link_unit.level;
                        MainMenuParam.m_CharaDetailCharaLinkAddPow = link_unit.add_pow;
                        MainMenuParam.m_CharaDetailCharaLinkAddHP = link_unit.add_hp;
                        // When link_info is 2, the link point shown is the base unit's own value;
                        // any other link type takes the partner's link_point.
                        if (link_unit.link_info == 2) {
                            MainMenuParam.m_CharaDetailCharaLinkPoint = MainMenuParam.m_DialogBlendBuildBase.link_point;
                        } else {
                            MainMenuParam.m_CharaDetailCharaLinkPoint = link_unit.link_point;
                        }
                    } else {
                        // These fields are static and shared by the detail screens, so zeroing
                        // them keeps an earlier unit's link data from showing here.
                        MainMenuParam.m_CharaDetailCharaLinkTYPE = 0;
                        MainMenuParam.m_CharaDetailCharaLinkID = 0;
                        MainMenuParam.m_CharaDetailCharaLinkLv = 0;
                        MainMenuParam.m_CharaDetailCharaLinkAddPow = 0;
                        MainMenuParam.m_CharaDetailCharaLinkAddHP = 0;
                        MainMenuParam.m_CharaDetailCharaLinkPoint = 0;
                    }
                    // The back target is stored before the chara detail switch request is queued.
                    MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_EVOLVE2;
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL);
                }
                // Runs even when the base unit is null; then no switch is requested and the OK
                // flag is not touched.
                m_UnitDialog.Close();
                m_UnitDialog = null;
                SoundUtil.PlaySE(SEID.SE_MENU_OK);

                Singleton<MainMenuDialogManager>.Instance.DialogEnd();
                return;
            }
        }
    }

	// レイアウト起動.
	protected override void LayoutSwitchSetting(bool bActive)
	{
		// The base class handles the switch; setup runs only on activation.
		base.LayoutSwitchSetting(bActive);
		if(bActive == false) {
			return;
		}
        // With no base unit, the dialog is never opened, the result is forced to false and the
        // sequence ends at once.
        if (MainMenuParam.m_DialogBlendBuildBase == null) {
            Debug.LogError("Dialog Build Base Error!");
            MainMenuParam.m_DialogBlendBuildBaseOK = false;
            Singleton<MainMenuDialogManager>.Instance.DialogEnd();
            return;
        }

        // The master data lookup only checks that the unit id is known; a miss ends the sequence
        // like a missing unit.
        MasterDataParamChara charaBase = MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_DialogBlendBuildBase.id);
        if (charaBase == null) {
            Debug.LogError("Dialog Build Base MasterData None!! - " + MainMenuParam.m_DialogBlendBuildBase.id);
            MainMenuParam.m_DialogBlendBuildBaseOK = false;
            Singleton<MainMenuDialogManager>.Instance.DialogEnd();
            return;
        }

        DialogUnitStatus dialog_unit_status = new DialogUnitStatus();
        // Of the three dialog setups here, only this one sets a caption, and it passes unit_status
        // rather than friend_status.
        dialog_unit_status.caption_message = GameTextUtil.GetText("UNIT_SELECT_TITLE_BASE");
        dialog_unit_status.button_message1 = GameTextUtil.GetText("UNIT_SELECT_BTN_SELECT");
        dialog_unit_status.button_message2 = GameTextUtil.GetText("UNIT_SELECT_BTN_DETAIL");
        dialog_unit_status.unit_status = MainMenuParam.m_DialogBlendBuildBase;
        dialog_unit_status.wall_enable = true;

        if (Singleton<TutorialManager>.Instance != null) {
            // The guide arrow shows only at this tutorial step.
            if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5210_20_EVOL_BASE_TAP) {
                dialog_unit_status.tutorial_arrow = true;
            }
        }

        m_UnitDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(dialog_unit_status);
        // With auto-close off, the dialog stays open after a press until Update closes it.
        m_UnitDialog.SetButtonSelectAutoClose(false);
    }
}
