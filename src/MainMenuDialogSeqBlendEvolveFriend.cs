/*
 * Shows a unit-status dialog for the friend unit in MainMenuParam.m_DialogBlendBuildFriend within
 * the evolve flow, and writes the choice to m_DialogBlendBuildFriendOK. It uses the same friend
 * source and result flag as the build-friend dialog sequence. It differs only in the tutorial step
 * that shows the guide arrow and in the evolve sequence stored as the detail screen's back target.
 * LayoutSwitchSetting opens the dialog on activation, and Update polls it each frame for cancel,
 * select or detail, then closes it and calls DialogEnd.
 */
using UnityEngine;

public class MainMenuDialogSeqBlendEvolveFriend : LayoutSwitchSeq
{
    /// <summary>
    /// Set on activation and reset to null by the Update branch that closes the dialog.
    /// </summary>
    private Dialog			m_UnitDialog = null;

	public MainMenuDialogSeqBlendEvolveFriend()
	{
	}

	public void Update()
	{
		// レイアウト起動中.
		if(LayoutSwitchUpdate() == false) {
			return;
		}

        // True blocks the input. In an unfinished tutorial, cancel and detail are blocked while
        // select is always allowed.
        bool bButtonEnableOuter = false;
        bool bButtonEnableInner = false;
        bool bReturnEnable = false;

        // A missing TutorialManager is treated like a finished tutorial.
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
                // Both the device back button and the dialog's return button count as cancel.
                if (Input2DManager.Instance.m_BackButonInputTrigger || m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_RET) {
                    bRet = true;
                }
                if (bRet) {
                    m_UnitDialog.Close();
                    m_UnitDialog = null;
                    SoundUtil.PlaySE(SEID.SE_MENU_RET);

                    Singleton<MainMenuDialogManager>.Instance.DialogEnd();
                    // Written after DialogEnd; a cancel always means no friend was chosen.
                    MainMenuParam.m_DialogBlendBuildFriendOK = false;
                    return;
                }
            }
            if (!bButtonEnableOuter && m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01) {
                // Select records the friend as chosen.
                MainMenuParam.m_DialogBlendBuildFriendOK = true;
                m_UnitDialog.Close();
                m_UnitDialog = null;
                SoundUtil.PlaySE(SEID.SE_MENU_OK2);

                Singleton<MainMenuDialogManager>.Instance.DialogEnd();
                return;
            }
            if (!bButtonEnableInner && m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02) {
                if (MainMenuParam.m_DialogBlendBuildFriend != null) {
                    // Unit stats come from unit and link stats from unit_link, but the link point
                    // comes from unit.link_point.
                    MainMenuParam.m_CharaDetailCharaLevel = MainMenuParam.m_DialogBlendBuildFriend.unit.level;
                    MainMenuParam.m_CharaDetailCharaID = MainMenuParam.m_DialogBlendBuildFriend.unit.id;
                    MainMenuParam.m_CharaDetailCharaExp = MainMenuParam.m_DialogBlendBuildFriend.unit.exp;
                    MainMenuParam.m_CharaDetailCharaAddPow = MainMenuParam.m_DialogBlendBuildFriend.unit.add_pow;
                    MainMenuParam.m_CharaDetailCharaAddHP = MainMenuParam.m_DialogBlendBuildFriend.unit.add_hp;
                    MainMenuParam.m_CharaDetailCharaLBSkillLV = MainMenuParam.m_DialogBlendBuildFriend.unit.limitbreak_lv;
                    MainMenuParam.m_CharaDetailCharaLinkTYPE = MainMenuParam.m_DialogBlendBuildFriend.unit_link.link_info;
                    MainMenuParam.m_CharaDetailCharaLinkID = MainMenuParam.m_DialogBlendBuildFriend.unit_link.id;
                    MainMenuParam.m_CharaDetailCharaLinkLv = MainMenuParam.m_DialogBlendBuildFriend.unit_link.level;
                    MainMenuParam.m_CharaDetailCharaLinkAddPow = MainMenuParam.m_DialogBlendBuildFriend.unit_link.add_pow;
                    MainMenuParam.m_CharaDetailCharaLinkAddHP = MainMenuParam.m_DialogBlendBuildFriend.unit_link.add_hp;
                    MainMenuParam.m_CharaDetailCharaLinkPoint = MainMenuParam.m_DialogBlendBuildFriend.unit.link_point;
                    // The evolve sequence is the back target, unlike the build-friend dialog,
                    // which stores the build-up sequence.
                    MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_EVOLVE2;
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL);
                }
                // Runs even if the friend is null, with no switch request and the OK flag
                // unchanged.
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
		// Setup happens only when the layout becomes active.
		base.LayoutSwitchSetting(bActive);
		if(bActive == false) {
			return;
		}
        // With no friend, the result is forced to false and the sequence ends without opening a
        // dialog, so Update stays idle.
        if (MainMenuParam.m_DialogBlendBuildFriend == null) {
            Debug.LogError("Dialog Build Base Error!");
            MainMenuParam.m_DialogBlendBuildFriendOK = false;
            Singleton<MainMenuDialogManager>.Instance.DialogEnd();
            return;
        }

        // The master data lookup only checks the id; a miss ends the sequence the same way.
        MasterDataParamChara charaBase = MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_DialogBlendBuildFriend.unit.id);
        if (charaBase == null) {
            Debug.LogError("Dialog Build Base MasterData None!! - " + MainMenuParam.m_DialogBlendBuildFriend.unit.id);
            MainMenuParam.m_DialogBlendBuildFriendOK = false;
            Singleton<MainMenuDialogManager>.Instance.DialogEnd();
            return;
        }

        DialogUnitStatus dialog_unit_status = new DialogUnitStatus();
        dialog_unit_status.button_message1 = GameTextUtil.GetText("UNIT_SELECT_BTN_SELECT");
        dialog_unit_status.button_message2 = GameTextUtil.GetText("UNIT_SELECT_BTN_DETAIL");
        dialog_unit_status.friend_status = MainMenuParam.m_DialogBlendBuildFriend;
        dialog_unit_status.wall_enable = true;

        if (Singleton<TutorialManager>.Instance != null) {
            // The guide arrow is tied to this evolve-friend tutorial step.
            if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5240_20_EVOL_FRIEND_TAP) {
                dialog_unit_status.tutorial_arrow = true;
            }
        }

        m_UnitDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(dialog_unit_status);
        // Auto-close is off, so Update must close the dialog itself.
        m_UnitDialog.SetButtonSelectAutoClose(false);
    }
}
