/*
 * Shows the unit dialog for the unit in MainMenuParam.m_DialogSelectUnitArea and turns the
 * player's choice into shared MainMenuParam state. When the layout switches on,
 * LayoutSwitchSetting checks that the unit and its master data exist and then opens the dialog.
 * After the layout switch has finished, Update polls the dialog's pushed button each frame. Cancel
 * clears m_DialogSelectUnitOK, the first button sets m_DialogSelectUnitAreaOK, and the second
 * button fills the character detail parameters and requests the detail sequence. Each of these
 * paths closes the dialog, drops the reference, plays a sound and calls DialogEnd.
 */
using UnityEngine;

/*
	メインメニュー：ユニット選択ダイアログシーケンス
*/
public class MainMenuDialogSeqUnitSelectArea : LayoutSwitchSeq
{
	private Dialog m_UnitDialog = null;

    public MainMenuDialogSeqUnitSelectArea()
    {
    }

    /// <summary>
    /// Does nothing until LayoutSwitchUpdate reports true, and nothing while no dialog is open.
    /// </summary>
    public void Update( )
    {
	    if( LayoutSwitchUpdate() == false )
	    {
		    return;
	    }

	    bool bNonChange = false;
	    bool bNonDetail = false;

	    bool flgTutorial = false;		// チュートリアルフラグ

		// チュートリアル途中の場合は、「交代対象する」への遷移をさせない
		// チュートリアルがすべて終わっていない場合は、「戻る」をさせない
		if( Singleton<TutorialManager>.Instance != null && !(Singleton<TutorialManager>.Instance.TutorialChkAllFinish()) )
		{
			bNonChange = false;
			bNonDetail = true;
			flgTutorial = true;
		}
        
	    if( m_UnitDialog != null ) 
	    {
		    // Both the hardware back trigger and the dialog's return button count as cancel, and
		    // neither is honoured while the tutorial is unfinished.
		    if( flgTutorial == false &&
				(Input2DManager.Instance.m_BackButonInputTrigger == true || m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_RET) ) 
		    {
			    // キャンセル
			    m_UnitDialog.Close();
			    m_UnitDialog = null;

			    SoundUtil.PlaySE( SEID.SE_MENU_RET );
			    Singleton<MainMenuDialogManager>.Instance.DialogEnd();

				MainMenuParam.m_DialogSelectUnitOK = false;
			    
			    return;
		    }

		    // Only one button is acted on per frame, and each branch returns right after nulling
		    // m_UnitDialog, so the closed dialog is never read again.
		    if( bNonChange == false &&
				m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
		    {
			    m_UnitDialog.Close();
			    m_UnitDialog = null;

				SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();

				MainMenuParam.m_DialogSelectUnitAreaOK = true;
				return;
			}
			else if ( bNonDetail == false && 
				m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02 )
			{
				MainMenuParam.m_CharaDetailCharaLevel = MainMenuParam.m_DialogSelectUnitArea.level;		// ユニットレベル
				MainMenuParam.m_CharaDetailCharaID = (uint)MainMenuParam.m_DialogSelectUnitArea.id;			// ユニットID
				MainMenuParam.m_CharaDetailCharaExp = MainMenuParam.m_DialogSelectUnitArea.exp;				// ユニット現在経験値
				MainMenuParam.m_CharaDetailCharaAddPow = (uint)MainMenuParam.m_DialogSelectUnitArea.add_pow;	// ユニット追加攻撃力
				MainMenuParam.m_CharaDetailCharaAddHP = (uint)MainMenuParam.m_DialogSelectUnitArea.add_hp;		// ユニット追加HP

				MainMenuParam.m_CharaDetailCharaLBSkillLV = MainMenuParam.m_DialogSelectUnitArea.limitbreak_lv;	// ユニットLBスキルレベル

				// The link partner is looked up by link_unique_id. When none is found, every link
				// field is set to 0, so the detail screen does not keep link values written for an
				// earlier unit.
				ServerDataDefine.PacketStructUnit link_unit = CharaLinkUtil.GetLinkUnit(MainMenuParam.m_DialogSelectUnitArea.link_unique_id);
				if (link_unit != null)
				{
					MainMenuParam.m_CharaDetailCharaLinkTYPE = link_unit.link_info;
					MainMenuParam.m_CharaDetailCharaLinkID = (uint)link_unit.id;
					MainMenuParam.m_CharaDetailCharaLinkLv = (uint)link_unit.level;
					MainMenuParam.m_CharaDetailCharaLinkAddPow = (uint)link_unit.add_pow;
					MainMenuParam.m_CharaDetailCharaLinkAddHP = (uint)link_unit.add_hp;

					//	フレンドリンクなら所持、リーダなら合成パーティのものを使う
					if (link_unit.link_info == 2)
					{
						// With link_info 2 the point comes from the selected unit itself; for any
						// other value it comes from the linked unit's record.
						MainMenuParam.m_CharaDetailCharaLinkPoint = (uint)MainMenuParam.m_DialogSelectUnitArea.link_point;
					}
					else
					{
						MainMenuParam.m_CharaDetailCharaLinkPoint = (uint)link_unit.link_point; 
					}
				}
				else
				{
					MainMenuParam.m_CharaDetailCharaLinkTYPE = 0;
					MainMenuParam.m_CharaDetailCharaLinkID = 0;
					MainMenuParam.m_CharaDetailCharaLinkLv = 0;
					MainMenuParam.m_CharaDetailCharaLinkAddPow = 0;
					MainMenuParam.m_CharaDetailCharaLinkAddHP = 0;
					MainMenuParam.m_CharaDetailCharaLinkPoint = 0;
				}

				// The detail screen returns to the sequence held in m_DialogSelectUnitAreaBack, so
				// that value should already be set when this dialog is opened.
				MainMenuParam.m_CharaDetailBack = MainMenuParam.m_DialogSelectUnitAreaBack;	// 戻り先保存
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL );

				m_UnitDialog.Close();
				m_UnitDialog = null;

				SoundUtil.PlaySE( SEID.SE_MENU_OK );
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();

				return;
		    }
	    }
    }

	//override
    protected override void LayoutSwitchSetting( bool bActive )
    {
	    base.LayoutSwitchSetting( bActive );
	    if( !bActive )
	    {
		    return;
	    }
        
        // Both error paths end the dialog without opening one, so m_UnitDialog stays null and
        // Update ignores input.
        if(MainMenuParam.m_DialogSelectUnitArea == null)
        {
            // エラー
            Singleton<MainMenuDialogManager>.Instance.DialogEnd();
            Debug.LogError("Unit Param None!!");
            return;
        }

        MasterDataParamChara master_data = MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_DialogSelectUnitArea.id);
        if(master_data == null)
        {
            // エラー
            Debug.LogError("Dialog Unit MasterData None!! - " + MainMenuParam.m_DialogSelectUnitArea.id);
            Singleton<MainMenuDialogManager>.Instance.DialogEnd();
            return;
        }

		DialogUnitStatus unit_status = new DialogUnitStatus();
		unit_status.caption_message = GameTextUtil.GetText("UNIT_SELECT_TITLE");
		unit_status.button_message1 = GameTextUtil.GetText("UNIT_SELECT_BTN_CHANGE");
		unit_status.button_message2 = GameTextUtil.GetText("UNIT_SELECT_BTN_DETAIL");
		unit_status.unit_status = MainMenuParam.m_DialogSelectUnitArea;
		unit_status.wall_enable = true;

		m_UnitDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(unit_status);
		// Auto close is turned off so the pressed button stays readable in m_DialogPushButton;
		// Update closes the dialog itself after acting on it.
		m_UnitDialog.SetButtonSelectAutoClose(false);
    }
}
