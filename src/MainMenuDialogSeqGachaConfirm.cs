/*
 * Confirms a gacha draw for MainMenuParam.m_GachaID. On activation, LayoutSwitchSetting looks the
 * gacha up in master data, works out how many draws the player can afford (at most 9), and opens a
 * dialog offering one draw or that many. If the unit list is full or funds are short, the dialog
 * has no buttons. Update sends the play packet for the chosen count and polls its result. Error
 * codes open one of four error dialogs, and dismissing one returns to the gacha root, loads the
 * title scene or quits the application. On success the player data and drawn unit ids are stored
 * and the gacha main page is queued.
 */
using System;
using UnityEngine;

public class MainMenuDialogSeqGachaConfirm : LayoutSwitchSeq
{
	#region PUBLIC METHODS

	public void Update()
	{
		// Nothing runs until the base layout switch reports ready.
		if( !LayoutSwitchUpdate() ) 
			return;

		// チュートリアルフラグ
		bool bGachaBonus				= false;
		bool bGachaBonusNoMoney 		= false;
		bool bGachaBonusNoMoneyAuto 	= false;
		// While the tutorial is unfinished, all three flags are set. At step
		// STEP_NEW_7110_20_SCRATCH_FIX only bGachaBonusNoMoney is cleared, so the first button can
		// still draw once. The second button never draws during the tutorial, because
		// bGachaBonusNoMoneyAuto stays true.
		if( Singleton<TutorialManager>.Instance != null 
		&& !Singleton<TutorialManager>.Instance.TutorialChkAllFinish() )
		{
			bGachaBonus					= true;
			bGachaBonusNoMoney 			= true;
			bGachaBonusNoMoneyAuto 		= true;

			if( Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7110_20_SCRATCH_FIX )
			{
				bGachaBonusNoMoney = false;
			}
		}

		// FP不足 この画面で気づけるのは★不足だけ
		if( m_DialogGachaWideError != null )
		{
			// Dismissing this error returns to the gacha root and clears m_GachaPlayed, which was
			// set when the packet was sent.
			if( m_DialogGachaWideError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				m_DialogGachaWideError.Close();
				m_DialogGachaWideError = null;
				
				MainMenuParam.m_IsDialog = false;
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
				Singleton<MainMenuManager>.Instance.PageSwitchGachaRoot();
				// 失敗のために復活
				MainMenuParam.m_GachaPlayed = false;
			}
			return;
		}
		// 返却BTNで待機
		if( m_DialogGachaDisable != null )
		{
			// A disabled gacha sends the player back to the title scene once the dialog is
			// dismissed.
			if( m_DialogGachaDisable.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				m_DialogGachaDisable.Close();
				m_DialogGachaDisable = null;

				SoundUtil.StopBGM(false);
				Singleton<SceneManager>.Instance.RequestLoad( ESCENE.eSCENE_TITLE );
				SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
			}
			return;
		}
		// 返却BTNで待機
		if( m_DialogGachaIDError != null )
		{
			// A fix id error also reloads the title scene after dismissal.
			if( m_DialogGachaIDError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				m_DialogGachaIDError.Close();
				m_DialogGachaIDError = null;
				
				SoundUtil.StopBGM(false);
				Singleton<SceneManager>.Instance.RequestLoad( ESCENE.eSCENE_TITLE );
				SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
			}
			return;
		}
		if( m_DialogGachaRankError != null )
		{
			// A rank error ends the application once its button is pressed.
			if( m_DialogGachaRankError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				m_DialogGachaRankError.Close();
				m_DialogGachaRankError = null;
				
				// アプリを終了する
				SoundUtil.StopBGM(false);
				Application.Quit();
			}
			return;
		}

		// パケット待ち
		if( m_PacketUniqueID != 0 )
		{
			// Returns every frame until the play packet has completed.
			if( !ServerDataUtilSend.CheckPacketFinish( m_PacketUniqueID ) ) return;
		
			PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID );
			// 失敗
			if( packetResult == null )
			{
				// A missing result uses the user error text. It shares m_DialogGachaWideError, so
				// dismissing it returns to the gacha root.
				m_DialogGachaWideError = DialogManager.Open1B( "ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true, true );	

				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			// エラー
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP )
			{
				m_DialogGachaWideError = DialogManager.Open1B( "SCRATCH_DIALOG_ERROR_TIP_TITLE", "SCRATCH_DIALOG_ERROR_TIP", "BTN_OK", true, true );

				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_FP )
			{
				m_DialogGachaWideError = DialogManager.Open1B( "SCRATCH_DIALOG_ERROR_FP_TITLE", "SCRATCH_DIALOG_ERROR_FP", "BTN_OK", true, true );
				
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_GACHA_EVENT_ERR )
			{
				m_DialogGachaWideError = DialogManager.Open1B( "ERROR_GACHA_EVENT_FINISH_TITLE", "ERROR_GACHA_EVENT_FINISH", "BTN_OK", true, true );
				
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_GACHA_EVENT_ALREADY )
			{
				m_DialogGachaWideError = DialogManager.Open1B( "ERROR_GACHA_EVENT_ALREADY_TITLE", "ERROR_GACHA_EVENT_ALREADY", "BTN_OK", true, true );
				
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_GACHA_STOP_STATUS_STOP )
			{
				m_DialogGachaWideError = DialogManager.Open1B( "ERROR_GACHA_STATUS_STOP_TITLE", "ERROR_GACHA_STATUS_STOP", "BTN_OK", true, true );
				
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_GACHA_STOP_STATUS_DISABLE )
			{
				// Only the disabled status is stored in m_DialogGachaDisable, which leads to the
				// title scene instead of the gacha root.
				m_DialogGachaDisable = DialogManager.Open1B( "ERROR_GACHA_STATUS_DISABLE_TITLE", "ERROR_GACHA_STATUS_DISABLE", "BTN_OK", true, true );
				
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_GACHA_EVENT_OUTSIDE )
			{
				m_DialogGachaWideError = DialogManager.Open1B( "ERROR_GACHA_EVENT_OUTSIDE_TITLE", "ERROR_GACHA_EVENT_OUTSIDE", "BTN_OK", true, true );
				
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_GACHA_FIXID_ERROR )
			{
				// A fix id error gets its own field so that its dismissal reloads the title scene.
				m_DialogGachaIDError = DialogManager.Open1B( "ERROR_GACHA_FIXID_ERROR_TITLE", "ERROR_GACHA_FIXID_ERROR", "BTN_OK", true, true );
				
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_QUEST_START_OVER_UNIT2 )
			{
				m_DialogGachaWideError = DialogManager.Open1B( "ERROR_GACHA_OVER_UNIT_TITLE", "ERROR_GACHA_OVER_UNIT", "BTN_OK", true, true );
				
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			else if( packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_GACHA_INVALID_RANK_ERROR )
			{
				// A rank error gets its own field so that its dismissal quits the application.
				m_DialogGachaRankError = DialogManager.Open1B( "ERROR_GACHA_RANK_ERROR_TITLE", "ERROR_GACHA_RANK_ERROR", "BTN_OK", true, true );
				
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			// エラー
			else if( packetResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS )
			{
				// Any remaining code that is not success also returns to the gacha root after
				// dismissal.
				m_DialogGachaWideError = DialogManager.Open1B( "ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true, true );

				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			
			// ユーザーデータ更新
			if( ServerDataParam.m_RecvPacketGachaPlay != null 
			&& ServerDataParam.m_RecvPacketGachaPlay.result != null
			&& ServerDataParam.m_RecvPacketGachaPlay.result.player != null
			&& ServerDataParam.m_RecvPacketGachaPlay.result.unit_unique_id != null )
			{
				// ユーザー情報を更新
				Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketGachaPlay.result.player;
				// ConvertPartyAssing runs right after the player struct has been replaced by the
				// one from the packet.
				Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
				
				
				MainMenuParam.m_GachaUnitUniqueID = ServerDataParam.m_RecvPacketGachaPlay.result.unit_unique_id;
				// Blankは警告のみでOK
				MainMenuParam.m_GachaBlankUnitID = ServerDataParam.m_RecvPacketGachaPlay.result.blank_unit_id;
				
				// 保存＆暗号化
				if( !bGachaBonus )
				{
					// The save record is only written outside the tutorial, because bGachaBonus is
					// set for the whole unfinished tutorial. It bundles the gacha id, the drawn
					// and blank unit ids, and the previous-get flags.
					LocalSaveScratch scratch = new LocalSaveScratch();
					scratch.unGachaID = MainMenuParam.m_GachaID;
					scratch.anUnitUniqueID = MainMenuParam.m_GachaUnitUniqueID;
					scratch.anUnitBlank = MainMenuParam.m_GachaBlankUnitID;
					scratch.abPrevUnitGetFlag = MainMenuParam.m_GachaPrevUnitGetFlag;
					
					Singleton<LocalSaveManager>.Instance.SaveFuncScratch( scratch );
				}

				// パケットBoxを破棄
				ServerDataParam.m_RecvPacketGachaPlay = null;
			}
			
			// チュートリアルフラグをDOWN
			if( Singleton<TutorialManager>.Instance != null 
			&& Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7110_20_SCRATCH_FIX )
			{
				// The tutorial step is ended only when the draw happened at the scratch step.
				Singleton<TutorialManager>.Instance.TutorialStepEnd();
			}
			
			// The gacha main page is queued even when the packet parts checked above were missing
			// and no user data was updated.
			Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_GACHA_MAIN, false, false );
			MainMenuParam.m_IsDialog = false;
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			SoundUtil.PlaySE( SEID.SE_MENU_OK2 );

			// Resetting the id stops the result from being read again on the next frame.
			m_PacketUniqueID = 0;
			return;
		}
		// YESNOに反応
		else if( m_DialogGachaConfirm != null )
		{
			// Outside the tutorial the return button closes the dialog and ends the menu dialog.
			// During the tutorial a return press falls through to the check below, where nRetryNum
			// stays -1, so no packet is sent and only the reference is dropped.
			if( !bGachaBonus )
			{
				bool bRet = false;
				if( m_DialogGachaConfirm.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_RET ) // 戻るボタン
				{
					bRet = true;
				}
				
				if( bRet )
				{
					m_DialogGachaConfirm.Close();
					m_DialogGachaConfirm = null;
					
					MainMenuParam.m_IsDialog = false;
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					return;
				}
			}
			
			if( m_DialogGachaConfirm.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				// A value of -1 means no draw. For example, outside the tutorial with
				// m_GachaMoreCt 9, the second button gives nRetryNum 9 and sends one packet asking
				// for 9 draws.
				int nRetryNum = -1;
				
				// 回数 1 固定
				if( !bGachaBonusNoMoney && m_DialogGachaConfirm.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 ) // YES
				{
					nRetryNum = 1;
				}
				
				// 全部乗せ 
				if( !bGachaBonusNoMoneyAuto && m_DialogGachaConfirm.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02 ) // NO
				{
					// 回数 マックス
					nRetryNum = (int)m_GachaMoreCt;
				}
				
				//-----------------------
				// ガチャを引く
				if( nRetryNum > 0 )
				{
					// The nonzero packet id routes following frames into the packet-wait branch.
					m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_GachaPlay       ( MainMenuParam.m_GachaID, (uint)nRetryNum , 0 );

					// レアガチャのダイヤ消費演出のために保存
					MainMenuParam.m_GachaPlayed = true;
				}
				
				
				// The reference is dropped on any press, including presses that start no draw.
				m_DialogGachaConfirm = null;
			}
		}
	}
	
	#endregion // PUBLIC METHODS
	
	
	#region PRIVATE MEMBER
	
	UInt32 m_PacketUniqueID; 
	/// <summary>
	/// Set in LayoutSwitchSetting: 0 to 9 for types 1 to 4, and 1 for types 5 and 6.
	/// </summary>
	UInt32 m_GachaMoreCt		= 0;
	/// <summary>
	/// Chooses between the FP and TIP shortage messages when nothing can be drawn.
	/// </summary>
	bool   m_GachaNormal		= true;
	
	Dialog m_DialogGachaDisable		= null;
	Dialog m_DialogGachaIDError		= null;
	Dialog m_DialogGachaRankError	= null;
	Dialog m_DialogGachaWideError	= null;
	Dialog m_DialogGachaConfirm		= null;
	
	#endregion // PRIVATE MEMBER
	
	
	#region OVERRIDES
	
	override protected void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting( bActive );
		if( !bActive ) return;
		
		m_PacketUniqueID = 0;
		
		MasterDataGacha gachaInfo = null;
		// The gacha is found by a linear search for a master data entry whose fix_id matches
		// MainMenuParam.m_GachaID. The search stops at the first match.
		if( Singleton<MasterDataManager>.Instance != null && Singleton<MasterDataManager>.Instance.m_MasterDataGacha != null)
		{
			for( int i = 0 ; i < Singleton<MasterDataManager>.Instance.m_MasterDataGacha.Length ; i++ )
			{
				if( Singleton<MasterDataManager>.Instance.m_MasterDataGacha != null
				&& Singleton<MasterDataManager>.Instance.m_MasterDataGacha[i].fix_id == MainMenuParam.m_GachaID )
				{
					gachaInfo = Singleton<MasterDataManager>.Instance.m_MasterDataGacha[i];
					break;
				}
			}
		}

		if( gachaInfo == null )
		{
			// If no entry matches, no confirmation dialog is opened.
			Debug.LogError( "Gacha None! - " + MainMenuParam.m_GachaID );
			return;
		}

		// ガチャの引ける回数を計算
		string playMessage  = string.Empty;
		string moneyMessage = string.Empty;
		switch( gachaInfo.type )
		{
			case 1 :
				m_GachaNormal 	= true;
				// Integer division gives whole draws. For example, 2500 friend points at a price
				// of 200 gives 12, which is capped to 9.
				m_GachaMoreCt	= Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt / gachaInfo.price;
				if( m_GachaMoreCt > 9 )
				{
					m_GachaMoreCt = 9;
				}
				
				moneyMessage = string.Format( Singleton<GameTextManager>.Instance.GetText( "SCRATCH_DIALOG_DETAIL_NRM" ), Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt );
				break;
				
			case 2 :
				m_GachaNormal = false;
				// Types 2 to 4 use have_stone with the same cap. For example, 25 stones at a price
				// of 5 gives 5 draws.
				m_GachaMoreCt	= Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone / gachaInfo.price;
				if( m_GachaMoreCt > 9 )
				{
					m_GachaMoreCt = 9;
				}
				moneyMessage = string.Format( Singleton<GameTextManager>.Instance.GetText( "SCRATCH_DIALOG_DETAIL_RARE" ), Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone );
				break;
				
			case 3 :
				m_GachaNormal = false;
				m_GachaMoreCt	= Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone / gachaInfo.price;
				if( m_GachaMoreCt > 9 )
				{
					m_GachaMoreCt = 9;
				}
				moneyMessage = string.Format( Singleton<GameTextManager>.Instance.GetText( "SCRATCH_DIALOG_DETAIL_RARE" ), Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone );
				break;
				
			case 4 :
				m_GachaNormal = false;
				m_GachaMoreCt	= Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone / gachaInfo.price;
				if( m_GachaMoreCt > 9 )
				{
					m_GachaMoreCt = 9;
				}
				moneyMessage = string.Format( Singleton<GameTextManager>.Instance.GetText( "SCRATCH_DIALOG_DETAIL_RARE" ), Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone );
				break;
				
			case 5 :
				m_GachaNormal = true;
				// Types 5 and 6 always offer exactly one draw, whatever the player holds.
				m_GachaMoreCt = 1;
				moneyMessage = Singleton<GameTextManager>.Instance.GetText( "SCRATCH_DIALOG_DETAIL_LUNCH" );
				break;
				
			case 6 :
				m_GachaNormal = true;
				m_GachaMoreCt = 1;
				moneyMessage = Singleton<GameTextManager>.Instance.GetText( "SCRATCH_DIALOG_DETAIL_EVENT_2" );
				break;
		}
        // ガチャ説明文と、  m_GachaMoreCt 回 などの情報を結合
		if( gachaInfo.detail == null || gachaInfo.detail.Length == 0 )
		{
			playMessage = moneyMessage;
		}
		else
		{
			playMessage = gachaInfo.detail + "\n\n" + moneyMessage;
		}
		
		
		// Status
		MultiDialogStatus status = new MultiDialogStatus();
		status.InitParam();
		// title
		status.caption_enable = true;
		status.caption_message = gachaInfo.name;
		
		// ユニットMAXかどうか
		bool bUnitMax = false;
		// A unit list of 1400 or more entries counts as full.
		if( 1400 <= Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length )
		{
			bUnitMax = true;
		}
		 
		if( bUnitMax )
		{
			playMessage = playMessage + "\n\n" + Singleton<GameTextManager>.Instance.GetText( "SCRATCH_DIALOG_ERROR_UNIT" );
			// With zero buttons the dialog can only be left through the back button.
			status.button_num = 0;
		}
		else if( m_GachaMoreCt <= 0 )
		{
			// 回数不足
			if( m_GachaNormal )
			{
				// Normal gachas report the FP shortage; the others report the TIP shortage.
				playMessage = playMessage + "\n\n" + Singleton<GameTextManager>.Instance.GetText( "SCRATCH_DIALOG_ERROR_FP" );
			}
			else
			{
				playMessage = playMessage + "\n\n" + Singleton<GameTextManager>.Instance.GetText( "SCRATCH_DIALOG_ERROR_TIP" );
			}
			status.button_num = 0;
		}
		else
		{
			// The second button is labelled with m_GachaMoreCt, and its press requests exactly
			// that many draws in Update.
			status.button_num = 2;
			status.button_message1 = GameTextUtil.GetText( "SCRATCH_DIALOG_BTN_ONCE" );
			status.button_message2 	= string.Format( GameTextUtil.GetText( "SCRATCH_DIALOG_BTN_MORE" ), m_GachaMoreCt );
			status.button_se = SEID.SE_MENU_OK;
		}
		

		status.main_message = playMessage;
		status.main_lines = 6;
		
		// 戻るボタン
		status.backbutton_enable = true;
		status.backbutton_se = SEID.SE_MENU_RET;
		// The back key is mapped to the return button, so Update's return check handles both.
		status.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_RET;
		status.backkey_se = SEID.SE_MENU_RET;
		status.wall_enable = true;

		// チュートリアルの矢印
		if( Singleton<TutorialManager>.Instance != null 
		&& Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7110_20_SCRATCH_FIX )
		{
			// The tutorial arrow is shown only at the scratch step, the same step at which Update
			// allows one draw.
			status.tutorial_arrow = true;
		}

		m_DialogGachaConfirm = Singleton<DialogManager>.Instance.DialogRequestOpen( status );
	}

	#endregion // OVERRIDES
}
