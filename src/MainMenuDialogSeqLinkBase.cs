/*
 * Shows a unit status dialog for the base unit held in MainMenuParam.m_DialogLinkBase and reports
 * the player's choice through static MainMenuParam fields. LayoutSwitchSetting checks the unit and
 * its character master data, then opens the dialog. Update, once the layout switch is ready, reads
 * the pressed button each frame. Select sets m_DialogLinkBaseOK to true. Detail fills the
 * character detail parameters and requests the detail sequence. Back input or the return button
 * sets the flag to false. Each path closes the dialog and ends the dialog sequence.
 */
using UnityEngine;

//----------------------------------------------------------------
// Dialog SEQ Build
//----------------------------------------------------------------
public class MainMenuDialogSeqLinkBase : LayoutSwitchSeq 
{
	/// <summary>
	/// Set by LayoutSwitchSetting. Each button branch sets it back to null after closing, so Update
	/// does not handle the same press twice.
	/// </summary>
	private Dialog	m_UnitDialog = null;

	public void Update () 
	{
		// Nothing is handled until the layout switch reports it is ready, so a press during the
		// transition is read on a later frame.
		if( LayoutSwitchUpdate() == false )
		{
			return;
		}

		bool ok_close = false;
		bool select_detail = false;
		bool disable_close = false;
		if( m_UnitDialog != null )
		{
			//キャンセルボタン判定
			if( disable_close == false )
			{
				bool close_flg = false;
				// The hardware back input and the dialog's return button share this cancel path,
				// which reports the choice as not accepted.
				if( Input2DManager.Instance.m_BackButonInputTrigger || m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_RET )
				{
					close_flg = true;
				}
				if( close_flg == true )
				{
					m_UnitDialog.Close();
					m_UnitDialog = null;

					SoundUtil.PlaySE( SEID.SE_MENU_RET );

					//ダイアログ終了
					MainMenuDialogManager.Instance.DialogEnd();

					//ダイアログ選択結果
					MainMenuParam.m_DialogLinkBaseOK = false;
					return;
				}
			}

			if( ok_close == false && m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )	//OK
			{
				//ダイアログ選択結果
				MainMenuParam.m_DialogLinkBaseOK = true;

				m_UnitDialog.Close();
				m_UnitDialog = null;

				SoundUtil.PlaySE( SEID.SE_MENU_OK2 );

				//ダイアログ終了
				MainMenuDialogManager.Instance.DialogEnd();

				return;
			}
			else if( select_detail == false && m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02 )	//キャラ詳細
			{
				//----------------
				//キャラ詳細にパラメータ設定
				if( MainMenuParam.m_DialogLinkBase != null )
				{
					// Copies the base unit's own stats into the character detail parameters that
					// the detail sequence reads.
					MainMenuParam.m_CharaDetailCharaLevel = MainMenuParam.m_DialogLinkBase.level;
					MainMenuParam.m_CharaDetailCharaID = MainMenuParam.m_DialogLinkBase.id;
					MainMenuParam.m_CharaDetailCharaExp = MainMenuParam.m_DialogLinkBase.exp;
					MainMenuParam.m_CharaDetailCharaAddPow = MainMenuParam.m_DialogLinkBase.add_pow;
					MainMenuParam.m_CharaDetailCharaAddHP = MainMenuParam.m_DialogLinkBase.add_hp;
					MainMenuParam.m_CharaDetailCharaLBSkillLV = MainMenuParam.m_DialogLinkBase.limitbreak_lv;

					// The linked unit is looked up by its unique id. When none is found, every
					// link field is reset to the invalid type and zeros, so values left in these
					// static fields from an earlier view do not show.
					ServerDataDefine.PacketStructUnit structUnit = CharaLinkUtil.GetLinkUnit(MainMenuParam.m_DialogLinkBase.link_unique_id);
					if (structUnit != null)
					{
						MainMenuParam.m_CharaDetailCharaLinkTYPE = structUnit.link_info;
						MainMenuParam.m_CharaDetailCharaLinkID = structUnit.id;
						MainMenuParam.m_CharaDetailCharaLinkLv = structUnit.level;
						MainMenuParam.m_CharaDetailCharaLinkAddPow = structUnit.add_pow;
						MainMenuParam.m_CharaDetailCharaLinkAddHP = structUnit.add_hp;
						// リンクユニットジュエル判定
						if( structUnit.link_info == (uint)UNIT_LINK_STATE.TYPE_JEWEL )
						{
							// For a jewel link, the point value comes from the base unit itself
							// rather than from the linked unit record.
							MainMenuParam.m_CharaDetailCharaLinkPoint = MainMenuParam.m_DialogLinkBase.link_point;
						}
						else
						{
							MainMenuParam.m_CharaDetailCharaLinkPoint = structUnit.link_point;
						}
					}
					else
					{
						MainMenuParam.m_CharaDetailCharaLinkTYPE = (uint)UNIT_LINK_STATE.TYPE_INVALID;
						MainMenuParam.m_CharaDetailCharaLinkID = 0;
						MainMenuParam.m_CharaDetailCharaLinkLv = 0;
						MainMenuParam.m_CharaDetailCharaLinkAddPow = 0;
						MainMenuParam.m_CharaDetailCharaLinkAddHP = 0;
						MainMenuParam.m_CharaDetailCharaLinkPoint = 0;
					}

					// The detail screen returns to the party link sequence. The switch is
					// requested only when base data exists, but the dialog closes either way.
					MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_LINK;
					MainMenuManager.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL );
				}
				//----------------

				m_UnitDialog.Close();
				m_UnitDialog = null;

				SoundUtil.PlaySE( SEID.SE_MENU_OK );

				//ダイアログ終了
				MainMenuDialogManager.Instance.DialogEnd();

				return;
			}
		}
	}

	protected override void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting( bActive );

		if( bActive == false )
		{
			return;
		}

		// If the base unit or its character master data is missing, this check and the one below
		// end the dialog sequence with a not-accepted result instead of opening a dialog.
		if( MainMenuParam.m_DialogLinkBase == null )
		{
			Debug.LogError( "Dialog Build Base Error!" );
			
			MainMenuParam.m_DialogLinkBaseOK = false;
			MainMenuDialogManager.Instance.DialogEnd();
			return;
		}

		// MasterDataParamCharaの存在チェック
		MasterDataParamChara paramChara = MasterDataUtil.GetCharaParamFromID( MainMenuParam.m_DialogLinkBase.id );
		if( paramChara == null )
		{
			Debug.LogError( "Dialog Build Base MasterData None!! - " + MainMenuParam.m_DialogLinkBase.id );
			
			MainMenuParam.m_DialogLinkBaseOK = false;
			MainMenuDialogManager.Instance.DialogEnd();
			return;
		}

		{
			//----------------
			//ダイアログコンテンツ生成
			DialogUnitStatus dialogCont = new DialogUnitStatus();
			dialogCont.caption_message = GameTextUtil.GetText("UNIT_SELECT_TITLE_BASE");
			dialogCont.button_message1 = GameTextUtil.GetText("UNIT_SELECT_BTN_SELECT");
			dialogCont.button_message2 = GameTextUtil.GetText("UNIT_SELECT_BTN_DETAIL");
			
			dialogCont.unit_status = MainMenuParam.m_DialogLinkBase;
			dialogCont.wall_enable = true;

			// Auto-close is turned off on the returned dialog so it stays open after a press.
			// Update then reads m_DialogPushButton and closes the dialog itself.
			m_UnitDialog = DialogManager.Instance.DialogRequestOpen( dialogCont );

			// ダイアログのボタンが押されてもダイアログを閉じない
			m_UnitDialog.SetButtonSelectAutoClose(false);
			//----------------
		}
	}
}
