/*
 * Asks the player to confirm a unit as the base for build-up and reports the choice through
 * MainMenuParam. On activation it checks m_DialogBlendBuildBase and that unit's master data,
 * ending the dialog with a negative result if either is missing. Otherwise it opens a unit status
 * dialog with Select and Detail buttons. Update reads that dialog's pushed button. Cancel (the
 * back key or Ret) sets the OK flag to false and Select sets it to true. Detail copies the unit
 * and its link data into the character-detail parameters and requests the detail screen. Every
 * path closes the unit dialog and ends the main menu dialog. While the tutorial is unfinished,
 * Detail and cancel are ignored.
 */
using UnityEngine;
using ServerDataDefine;

public class MainMenuDialogSeqBlendBuildBase : LayoutSwitchSeq
{
	/// <summary>
	/// Set by LayoutSwitchSetting. While it is null, Update has nothing to watch.
	/// </summary>
	private Dialog m_UnitDialog = null;

	// Update is called once per frame
	public void Update()
	{
		if( LayoutSwitchUpdate() == false) return;

		// 決定ボタンを押せなくするか
		bool bTutorial_BtnSelect = false;

		// 詳細ボタンを押せなくするか
		bool bTutorial_BtnDetail = false;

		// キャンセルボタンを押せなくするか
		bool bTutorial_BtnRet = false;

		if( Singleton<TutorialManager>.Instance != null )
		{
			// Until every tutorial is finished, the Detail button and the cancel actions are
			// ignored.
			if( Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false )
			{
				bTutorial_BtnSelect = false;
				bTutorial_BtnDetail = true;
				bTutorial_BtnRet = true;
			}
		}

		if(m_UnitDialog != null)
		{
			if( bTutorial_BtnRet == false )
			{
				bool bActionCancel = false;
				// Either the back key or the dialog's Ret button counts as a cancel.
				if( Input2DManager.Instance.m_BackButonInputTrigger || m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_RET )
				{
					bActionCancel = true;
				}

				// 戻る操作
				if( bActionCancel == true )
				{
					// Diag閉じる
					m_UnitDialog.Close();
					m_UnitDialog = null;
					
					// SE
					SoundUtil.PlaySE( SEID.SE_MENU_RET );

					// Dialog閉じる
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					MainMenuParam.m_DialogBlendBuildBaseOK = false;
					// The return matters because m_UnitDialog is now null, and the button checks
					// below would dereference it.
					return;
				}
			}

			// 決定ボタン
			if( bTutorial_BtnSelect == false && m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
			{
				MainMenuParam.m_DialogBlendBuildBaseOK = true;
				
				// Diag閉じる
				m_UnitDialog.Close();
				m_UnitDialog = null;
				
				// SE
				SoundUtil.PlaySE( SEID.SE_MENU_OK2 );

				// Dialog閉じる
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			// 詳細画面ボタン
			else if( bTutorial_BtnDetail == false && m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02 )
			{
				// 情報セットして詳細へ飛ばす
				if( MainMenuParam.m_DialogBlendBuildBase != null )
				{
					// The unit's fields are copied only if the base unit still exists. The dialog
					// closes either way, but without it no switch to the detail screen is
					// requested.
					MainMenuParam.m_CharaDetailCharaLevel = MainMenuParam.m_DialogBlendBuildBase.level;
					MainMenuParam.m_CharaDetailCharaID = MainMenuParam.m_DialogBlendBuildBase.id;
					MainMenuParam.m_CharaDetailCharaExp = MainMenuParam.m_DialogBlendBuildBase.exp;
					MainMenuParam.m_CharaDetailCharaAddPow = MainMenuParam.m_DialogBlendBuildBase.add_pow;
					MainMenuParam.m_CharaDetailCharaAddHP = MainMenuParam.m_DialogBlendBuildBase.add_hp;
					MainMenuParam.m_CharaDetailCharaLBSkillLV = MainMenuParam.m_DialogBlendBuildBase.limitbreak_lv;

					// リンク情報
					PacketStructUnit pPacketUnitData = CharaLinkUtil.GetLinkUnit( MainMenuParam.m_DialogBlendBuildBase.link_unique_id );
					// With link_info 2, the link point comes from the base unit itself. Otherwise
					// it comes from the linked unit. With no linked unit, every link field is
					// zeroed.
					if(pPacketUnitData != null)
					{
						MainMenuParam.m_CharaDetailCharaLinkTYPE = pPacketUnitData.link_info;
						MainMenuParam.m_CharaDetailCharaLinkID = pPacketUnitData.id;
						MainMenuParam.m_CharaDetailCharaLinkLv = pPacketUnitData.level;
						MainMenuParam.m_CharaDetailCharaLinkAddPow = pPacketUnitData.add_pow;
						MainMenuParam.m_CharaDetailCharaLinkAddHP = pPacketUnitData.add_hp;
						if(pPacketUnitData.link_info == 2)
						{
							MainMenuParam.m_CharaDetailCharaLinkPoint = MainMenuParam.m_DialogBlendBuildBase.link_point;	// 自分以外が付けている自分自身の指輪
						}
						else
						{
							MainMenuParam.m_CharaDetailCharaLinkPoint = pPacketUnitData.link_point; // 自分が付けている指輪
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
					
					// The detail screen returns to the build-up sequence when it closes.
					MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_BUILDUP2;
					Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL );
				}

				// Diag閉じる
				m_UnitDialog.Close();
				m_UnitDialog = null;
				
				// SE
				SoundUtil.PlaySE( SEID.SE_MENU_OK );

				// Dialog閉じる
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
		}
	}

	// 有効化・無効化切り替わり
	protected override void LayoutSwitchSetting( bool bActive )
	{
		// Only activation opens the unit dialog; deactivation does no more than the base class
		// does.
		base.LayoutSwitchSetting( bActive );
		if(bActive == false) return;
		
		// データが存在しない場合はキャンセル
		if( MainMenuParam.m_DialogBlendBuildBase == null )
		{
			Debug.LogError( "Dialog Build Base Error!" );
			
			// Without a base unit, the dialog ends at once with a negative result and no unit
			// dialog is opened.
			MainMenuParam.m_DialogBlendBuildBaseOK = false;
			
			// Dialog閉じる
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			return;
		}
		
		// データが正しく取れない場合もキャンセル
		MasterDataParamChara pCharaParam = MasterDataUtil.GetCharaParamFromID( MainMenuParam.m_DialogBlendBuildBase.id );
		if( pCharaParam == null )
		{
			Debug.LogError( "Dialog Build Base MasterData None!! - " + MainMenuParam.m_DialogBlendBuildBase.id );
			
			// An unknown unit ID is handled like missing data: error log, negative result, dialog
			// ended.
			MainMenuParam.m_DialogBlendBuildBaseOK = false;
			
			// Dialog閉じる
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			return;
		}
		
		// Dialog開始
		DialogUnitStatus pRequestDialogParam = new DialogUnitStatus();
		// The unit dialog is built from game text keys and the base unit's status, with the
		// background wall enabled.
		pRequestDialogParam.caption_message = GameTextUtil.GetText( "UNIT_SELECT_TITLE_BASE" );
		pRequestDialogParam.button_message1 = GameTextUtil.GetText( "UNIT_SELECT_BTN_SELECT" );
		pRequestDialogParam.button_message2 = GameTextUtil.GetText( "UNIT_SELECT_BTN_DETAIL" );
		pRequestDialogParam.unit_status = MainMenuParam.m_DialogBlendBuildBase;
		pRequestDialogParam.wall_enable = true;

		// チュートリアル中
		if( Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5110_20_BUILD_BASE_TAP )
		{
			// The tutorial arrow appears only at the tutorial step for tapping the build base.
			pRequestDialogParam.tutorial_arrow = true;
		}
		m_UnitDialog = Singleton<DialogManager>.Instance.DialogRequestOpen( pRequestDialogParam );
		// With auto close turned off, pushing a button leaves the dialog open until Update reads
		// the button and closes it.
		m_UnitDialog.SetButtonSelectAutoClose( false );
	}
}
