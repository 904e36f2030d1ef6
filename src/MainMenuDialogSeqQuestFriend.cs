/*
 * Shows the unit status dialog for a friend picked as a quest helper and turns its buttons into
 * menu actions. LayoutSwitchSetting builds the dialog from MainMenuParam.m_DialogQuestFriend when
 * the layout becomes active. Once LayoutSwitchUpdate allows it, Update polls the dialog's pressed
 * button each frame. Select sets m_DialogQuestFriendOK, detail copies the friend's unit and link
 * unit into the chara detail parameters and requests the detail sequence, and back or return
 * cancels. Each of these exits closes the dialog, clears m_UnitDialog and calls DialogEnd.
 */
using UnityEngine;

public class MainMenuDialogSeqQuestFriend : LayoutSwitchSeq
{
	/// <summary>
	/// Dialog opened in LayoutSwitchSetting. It is null after any close and when setup stopped
	/// early, and then Update handles no buttons.
	/// </summary>
	private Dialog m_UnitDialog;

	public  void Update()
	{
		// No input is read until LayoutSwitchUpdate reports true.
		if( !LayoutSwitchUpdate() )
		{
			return;
		}

		// When true, these flags disable the select, detail and back/return handling respectively.
		// The select flag is never set true here, so select is handled in every case.
		bool DialogselectCheck = false;
		bool bDialogselectCharaDetailCheck = false;
		bool bDialogStringCheck = false;

		if( Singleton<TutorialManager>.Instance != null)
		{
			// While the tutorial is unfinished, back/return and detail are ignored, so select is
			// the only way out. This applies only when a TutorialManager instance exists.
			if( Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
			{
				DialogselectCheck = false;
				bDialogselectCharaDetailCheck = true;
				bDialogStringCheck = true;
			}
		}


		if( m_UnitDialog != null )
		{
			//画面外
			if( bDialogStringCheck == false)
			{
				bool TriggerCheck = false;

				if( Input2DManager.Instance.m_BackButonInputTrigger == true)
				{
					TriggerCheck = true;
				}

				if( m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_RET)
				{
					TriggerCheck = true;
				}

				// Cancel path: it clears m_DialogSelectUnitOK and plays the return sound, and
				// leaves m_DialogQuestFriendOK untouched.
				if( TriggerCheck == true)
				{
					m_UnitDialog.Close();
					m_UnitDialog = null;
					SoundUtil.PlaySE( SEID.SE_MENU_RET );
					
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					MainMenuParam.m_DialogSelectUnitOK = false;
					return;
				}
			}





			//決定ボタン
			if( DialogselectCheck == false)
			{
				// This is the only place m_DialogQuestFriendOK becomes true. Setup failures set it
				// false.
				if( m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
				{
					MainMenuParam.m_DialogQuestFriendOK = true;
					
					m_UnitDialog.Close();
					m_UnitDialog = null;
					SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
					
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					return;
				}

			}

			//CharaDetail
			if( bDialogselectCharaDetailCheck == false)
			{
				
				if( m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02 )
				{
					// Link type, ID, level and bonuses come from unit_link, while link point is
					// read from unit. The detail screen's back target is set to the friend select
					// sequence before the switch is requested.
					if(MainMenuParam.m_DialogQuestFriend != null)
					{
						MainMenuParam.m_CharaDetailCharaLevel		= MainMenuParam.m_DialogQuestFriend.unit.level;
						MainMenuParam.m_CharaDetailCharaID			= MainMenuParam.m_DialogQuestFriend.unit.id;
						MainMenuParam.m_CharaDetailCharaExp			= MainMenuParam.m_DialogQuestFriend.unit.exp;
						MainMenuParam.m_CharaDetailCharaAddPow 		= MainMenuParam.m_DialogQuestFriend.unit.add_pow;
						MainMenuParam.m_CharaDetailCharaAddHP		= MainMenuParam.m_DialogQuestFriend.unit.add_hp;
						MainMenuParam.m_CharaDetailCharaLBSkillLV	= MainMenuParam.m_DialogQuestFriend.unit.limitbreak_lv;
						MainMenuParam.m_CharaDetailCharaLinkTYPE 	= MainMenuParam.m_DialogQuestFriend.unit_link.link_info;

						MainMenuParam.m_CharaDetailCharaLinkID	  	= MainMenuParam.m_DialogQuestFriend.unit_link.id;
						MainMenuParam.m_CharaDetailCharaLinkLv		= MainMenuParam.m_DialogQuestFriend.unit_link.level;
						MainMenuParam.m_CharaDetailCharaLinkAddPow 	= MainMenuParam.m_DialogQuestFriend.unit_link.add_pow;
						MainMenuParam.m_CharaDetailCharaLinkAddHP	= MainMenuParam.m_DialogQuestFriend.unit_link.add_hp;
						MainMenuParam.m_CharaDetailCharaLinkPoint 	= MainMenuParam.m_DialogQuestFriend.unit.link_point;
						
						MainMenuParam.m_CharaDetailBack			= MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND;

						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false );
					}

					// The dialog closes even when no friend data exists, and then no detail switch
					// is requested.
					m_UnitDialog.Close();
					m_UnitDialog = null;
					SoundUtil.PlaySE( SEID.SE_MENU_OK );
					
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					return;
				}
			}
		}

	}
	
	protected override void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting(bActive);
		
		if( bActive == false )
		{
			return;
		}
		
		// With no friend data, setup logs an error, clears the OK flag and ends the dialog
		// sequence without opening any dialog.
		if(MainMenuParam.m_DialogQuestFriend == null)
		{
			Debug.LogError("Dialog Build Base Error!");		
			
			MainMenuParam.m_DialogQuestFriendOK = false; 
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			return;
		}

		// The master data result is used only as an existence check for the friend's unit ID.
		MasterDataParamChara dataCharacterUnit = MasterDataUtil.GetCharaParamFromID( MainMenuParam.m_DialogQuestFriend.unit.id );
		
		if( dataCharacterUnit == null)
		{
			Debug.LogError("Dialog Build Base MasterData None!! - " + MainMenuParam.m_DialogQuestFriend.unit.id );		
			
			MainMenuParam.m_DialogQuestFriendOK = false; 
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			return;
		}
		
		// Button 1 is select and button 2 is detail, which match BTN_01 and BTN_02 in Update.
		DialogUnitStatus FriendStatus = new DialogUnitStatus();
		
		FriendStatus.button_message1	= GameTextUtil.GetText( "UNIT_SELECT_BTN_SELECT" );
		FriendStatus.button_message2	= GameTextUtil.GetText( "UNIT_SELECT_BTN_DETAIL" );
		FriendStatus.friend_status		= MainMenuParam.m_DialogQuestFriend;
		FriendStatus.wall_enable		= true;

		if(Singleton<TutorialManager>.Instance != null)
		{
			// The tutorial arrow is shown only at this one tutorial step.
			if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_50_10_TAP)
			{
				FriendStatus.tutorial_arrow = true;
			}
		}
		
		m_UnitDialog = Singleton<DialogManager>.Instance.DialogRequestOpen( FriendStatus );
		
		// With auto-close off, a press leaves the dialog open, and Update decides when to call
		// Close.
		m_UnitDialog.SetButtonSelectAutoClose( false );
	
	}
}
