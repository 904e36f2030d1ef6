/*
 * Shows the detail dialog for one achievement and handles the player's answer to it. When the
 * dialog is activated, it looks up the achievement by the fix ID, category and saved sort type
 * stored in MainMenuParam. The achievement's server state decides which buttons are shown and
 * which title and message appear. The first present entry fills the reward text and icon. Update
 * then works as a small state machine in a fixed order: first an open packet-error dialog, then an
 * open-achievement request that is still pending, then an event-error dialog, and only after those
 * the back key and button taps. Yes sends the open request, Try jumps to the linked quest, and No,
 * Ret, Ret2 and back record a refusal in MainMenuParam. m_LinkerObject is filled in Start, and
 * both LayoutSwitchSetting and Update read it.
 */
using UnityEngine;
using ServerDataDefine;

public class MainMenuDialogSeqAchievementDetail : LayoutSwitchSeq
{
	// インスペクタ参照用
	private const int LINKER_BUTTON_YES = 0;
	private const int LINKER_BUTTON_NO = 1;
	private const int LINKER_BUTTON_RET = 2;
	private const int LINKER_BUTTON_TRY = 3;
	private const int LINKER_BUTTON_RET2 = 4;
	private const int LINKER_DIALOG_TITLE = 5;
	private const int LINKER_DIALOG_COMMENT = 6;
	private const int LINKER_DIALOG_MESSAGE = 7;
	private const int LINKER_DIALOG_MISSION = 8;
	private const int LINKER_DIALOG_PRESENT_ICON = 9;
	/// <summary>
	/// Sizes m_LinkerObject. Each LINKER_ index above must stay below it, so adding a slot means
	/// adding an index and raising this value.
	/// </summary>
	private const int LINKER_MAX = 10;

	// Local Members
	private uint m_PacketUniqueID = 0;
	/// <summary>
	/// The request ID in m_PacketUniqueID is non-zero only while an open-achievement request is
	/// waiting to be polled. While this error dialog is non-null, Update watches it and handles
	/// nothing else.
	/// </summary>
	private Dialog m_PacketErrDialog = null;
	/// <summary>
	/// Opened when Try finds the quest no longer playable. Update checks it only after the
	/// packet-error and pending-request branches.
	/// </summary>
	private Dialog m_EventErrDialog = null;
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];
	
	// ------------------------------------------------

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		// Children are found by node name, so these strings must match the names in the dialog's
		// layout for the taps and labels below to line up.
		m_LinkerObject[LINKER_BUTTON_YES] = UnityUtil.GetChildNode( this.gameObject, "ButtonYes" );
		m_LinkerObject[LINKER_BUTTON_NO] = UnityUtil.GetChildNode( this.gameObject, "ButtonNo" );
		m_LinkerObject[LINKER_BUTTON_RET] = UnityUtil.GetChildNode( this.gameObject, "ButtonRet" );
		m_LinkerObject[LINKER_BUTTON_TRY] = UnityUtil.GetChildNode( this.gameObject, "ButtonTry" );
		m_LinkerObject[LINKER_BUTTON_RET2] = UnityUtil.GetChildNode( this.gameObject, "ButtonRet2" );
		m_LinkerObject[LINKER_DIALOG_TITLE] = UnityUtil.GetChildNode( this.gameObject, "_PageTitle" );
		m_LinkerObject[LINKER_DIALOG_COMMENT] = UnityUtil.GetChildNode( this.gameObject, "_PageMsg" );
		m_LinkerObject[LINKER_DIALOG_MESSAGE] = UnityUtil.GetChildNode( this.gameObject, "GroupReward", "ElemValue" );
		m_LinkerObject[LINKER_DIALOG_MISSION] = UnityUtil.GetChildNode( this.gameObject, "GroupMission", "ElemValue" );
		m_LinkerObject[LINKER_DIALOG_PRESENT_ICON] = UnityUtil.GetChildNode( this.gameObject, "PresentIcon" );
	}

	// Update is called once per frame
	public void Update()
	{
		// When LayoutSwitchUpdate returns false, nothing below runs for this frame, including
		// input handling.
		if( LayoutSwitchUpdate() == false) return;

		// The packet-error dialog takes priority over everything else, so a pending request is not
		// polled while it is showing.
		if( m_PacketErrDialog != null )
		{
			// A pushed button only drops the reference here, while the back key closes the dialog
			// explicitly before dropping it.
			if( m_PacketErrDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				m_PacketErrDialog = null;
			}
			else if(Input2DManager.Instance.m_BackButonInputTrigger)
			{
				m_PacketErrDialog.Close();
				m_PacketErrDialog = null;
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
			}
			// Returning keeps back presses and taps from reaching the detail buttons while the
			// error dialog is up.
			return;
		}
		else if( m_PacketUniqueID != 0 )
		{
			// Polled once per frame until the request finishes, and the result is read only after
			// that.
			if( ServerDataUtilSend.CheckPacketFinish( m_PacketUniqueID ) == false ) return;
			PacketDataResult pPacketData = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID );

			// A missing result shows the generic error. Clearing the ID stops polling, so the next
			// frame watches the error dialog instead.
			if( pPacketData == null )
			{
				m_PacketErrDialog = DialogManager.Open1B( "ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				
				m_PacketUniqueID = 0;
				return;
			}

			// Of the failure codes, only "reward max all" gets its own message. Every other
			// failure code shows the generic error.
			if( pPacketData.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS )
			{
				if( pPacketData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_ACHIEVEMENT_REWARD_MAX_ALL )
				{
					m_PacketErrDialog = DialogManager.Open1B( "ACHIEVEMENT_OPEN_ERR_TITLE", "ACHIEVEMENT_OPEN_ERR_DETAIL", "BTN_OK", true, true);
				}
				else
				{
					m_PacketErrDialog = DialogManager.Open1B( "ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				}
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				
				m_PacketUniqueID = 0;
				return;
			}

			// Even with a success code, the achievement counts as opened only when
			// achievement_opened is a non-empty array. A null or empty array leads to the "over"
			// dialog below.
			bool bCanOpen = false;
			if( ServerDataParam.m_RecvPacketOpenAchievdement != null
				&& ServerDataParam.m_RecvPacketOpenAchievdement.result != null )
			{
				if( ServerDataParam.m_RecvPacketOpenAchievdement.result.player != null )
				{
					// When the response carries player data, it replaces the stored player, and
					// ConvertPartyAssing runs on it right after.
					Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketOpenAchievdement.result.player;
					Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
				}
				if( ServerDataParam.m_RecvPacketOpenAchievdement.result.achievement_opened != null
					&& ServerDataParam.m_RecvPacketOpenAchievdement.result.achievement_opened.Length > 0 )
				{
					bCanOpen = true;
				}
			}

			// The received packet is cleared so that a later request never reads this response
			// again.
			ServerDataParam.m_RecvPacketOpenAchievdement = null;
			m_PacketUniqueID = 0;
			if( bCanOpen == false )
			{
				m_PacketErrDialog = DialogManager.Open1B( "ACHIEVEMENT_ERR_DIALOG_OVER", "ACHIEVEMENT_ERR_DIALOG_OVER_MSG", "BTN_OK", true, true);
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				
				m_PacketUniqueID = 0;
			}
			else
			{
				// On success the dialog ends, a list refresh is flagged, the current category is
				// saved, and the page to show after the clear sequence is set to the achievement
				// list. Only then is the switch to the clear sequence requested.
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
				
				MainMenuParam.m_AchievementListGet = true;
				MainMenuParam.m_AchievementList_Category_Bf = MainMenuParam.m_AchievementList_Category;
				MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_QUEST_SELECT_ACHIEVEMENT_LIST;

				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR );
				Singleton<MainMenuManager>.Instance.ForceUpdateFooterChildMenuInfo( FOOTER_MENU_TYPE.FOOTER_MENU_QUEST );
				SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
				
				m_PacketUniqueID = 0;
			}
			return;
		}
		else if( m_EventErrDialog != null )
		{
			// Unlike the packet-error dialog, this one is closed here explicitly when any button
			// is pushed.
			if( m_EventErrDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				m_EventErrDialog.Close();
				m_EventErrDialog = null;
			}
			else if(Input2DManager.Instance.m_BackButonInputTrigger)
			{
				m_EventErrDialog.Close();
				m_EventErrDialog = null;
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
			}
			return;
		}

		// 閉じる
		if(Input2DManager.Instance.m_BackButonInputTrigger)
		{
			SoundUtil.PlaySE( SEID.SE_MENU_RET );
			// Back closes the dialog like the No and Ret buttons, which record a refusal and
			// waiting.
			MainMenuParam.m_AchievementDetail_AnswerOpen = false;
			MainMenuParam.m_AchievementDetail_AnswerWait = true;
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
		}

		// A tap counts only when the release lands on the object that was pressed. The buttons are
		// tested with separate ifs, so the order of the checks matters only for Try's early
		// return.
		if( Input2DManager.Instance != null
			&& Input2DManager.Instance.m_TouchObjectRelease != null
			&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true )
		{
			// Yes sends the open request with a one-element list holding the current fix ID. The
			// result is picked up by the polling branch on later frames.
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_YES] )
			{
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
				uint[] id_list = new uint[1];
				id_list[0] = MainMenuParam.m_AchievementDetail_FixID;
				m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_AchievementOpen( id_list );
			}
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_NO] )
			{
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
				MainMenuParam.m_AchievementDetail_AnswerOpen = false;
				MainMenuParam.m_AchievementDetail_AnswerWait = true;
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_RET] )
			{
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
				MainMenuParam.m_AchievementDetail_AnswerOpen = false;
				MainMenuParam.m_AchievementDetail_AnswerWait = true;
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_TRY] )
			{
				// クエスト開催判定する
				MasterDataAchievementConverted achievementMaster = MasterDataUtil.GetAchievementParamFromID( MainMenuParam.m_AchievementDetail_FixID, MainMenuParam.m_AchievementList_Category, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeAchievement() );
				MasterDataQuest questMaster = MasterDataUtil.GetQuestParamFromID( achievementMaster.quest_id );
				MasterDataArea areaMaster = MasterDataUtil.GetAreaParamFromID( questMaster.area_id );

				// Playability is checked again at tap time. If the quest is not playable, an
				// event-error dialog opens, and the return skips the Ret2 check below.
				bool bQuestPlayable = MainMenuUtil.ChkQuestPlayableFmId( achievementMaster.quest_id );
				if( bQuestPlayable == true )
				{
					// 設定
					uint uFirstQuestNum = 0;
					uint uEndQuestNum = 0;
					MasterDataUtil.GetQuestAreaInsideNum( questMaster, ref uFirstQuestNum, ref uEndQuestNum );
					
					// The quest select screen is told which quest to open directly, with SEQ_INIT
					// as the page before it and the achievement return flag off.
					MainMenuParam.m_QuestAreaDirectSerectQuestId = questMaster.fix_id;
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_INIT;
					MainMenuParam.m_AchievementReturnFlg = false;

					Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_QUEST_SELECT );

					// SE
					SoundUtil.PlaySE( SEID.SE_MENU_OK );

					// 閉じる
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
				}
				else
				{
					m_EventErrDialog = DialogManager.Open1B( "ERROR_QUEST_EVENT_FINISH_TITLE", "ERROR_QUEST_EVENT_FINISH", "BTN_OK", true, true);
					SoundUtil.PlaySE( SEID.SE_MENU_NG );
					return;
				}
			}
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_RET2] )
			{
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
				MainMenuParam.m_AchievementDetail_AnswerOpen = false;
				MainMenuParam.m_AchievementDetail_AnswerWait = true;
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
		}
	}

	// 有効化・無効化切り替わり
	protected override void LayoutSwitchSetting( bool bActive )
	{
		// Only activation sets anything up; deactivation does no more than the base class does.
		base.LayoutSwitchSetting( bActive );
		if(bActive == false) return;
		
		// 実績リストの表示
		MasterDataAchievementConverted achievementMaster = MasterDataUtil.GetAchievementParamFromID( MainMenuParam.m_AchievementDetail_FixID, MainMenuParam.m_AchievementList_Category, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeAchievement() );
		if(achievementMaster == null)
		{
			Debug.LogError( "Achievement Error!" );
			return;
		}

		// 設定
		uint uClear = 0;
		bool bClear = false;
		switch( achievementMaster.achievement_type )
		{
		case 13:
		case 14:
		case 20:
			uClear = ((achievementMaster.achievement_param_2 > achievementMaster.counter)? (achievementMaster.achievement_param_2 - achievementMaster.counter):0);
			bClear = true;
			break;
		case 18:
		case 19:
			uClear = ((achievementMaster.achievement_param_1 > achievementMaster.counter)? (achievementMaster.achievement_param_1 - achievementMaster.counter):0);
			bClear = true;
			break;
		default:
			uClear = 0;
			bClear = false;
			break;
		}

		// server_state picks the layout. For NONE, or any state not listed here, the buttons and
		// the two labels are left untouched.
		switch( (ServerDataDefine.ACHIEVEMENT_STATE)achievementMaster.server_state )
		{
		case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_NONE:
			break;
		// In this state only Ret is shown at first. If the achievement has a quest that is
		// playable now, Ret is swapped for Try and Ret2.
		case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T0_E0_S0:
			{
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_YES], false );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_NO], false );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_RET], true );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_TRY], false );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_RET2], false );
	
				if( achievementMaster.quest_id > 0 ) // 関連するクエストがあるマスタデータの場合はクエストに行けるようにする
				{
					bool bQuestPlayable = MainMenuUtil.ChkQuestPlayableFmId( achievementMaster.quest_id );
					if( bQuestPlayable == true )
					{
						UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_RET], false );
						UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_TRY], true );
						UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_RET2], true );
					}
				}
	
				UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_DIALOG_TITLE], GameTextUtil.GetText( "ACHIEVEMENT_DIALOG_CHECK_TITLE" ) );

				string strMessage = string.Empty;
				// Types without a count get the plain check message. Type 13 uses the clear-count
				// text, type 14 the unit-count text, and types 18, 19 and 20 the general count
				// text, each formatted with uClear.
				if( bClear == false )
				{
					strMessage = GameTextUtil.GetText( "ACHIEVEMENT_DIALOG_CHECK_MSG" );
				}
				else if( achievementMaster.achievement_type == 13 )
				{
					strMessage = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_DIALOG_LATER_CLEAR_COUNT_MSG" ), uClear );
				}
				else if( achievementMaster.achievement_type == 14 )
				{
					strMessage = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_DIALOG_LATER_UNIT_COUNT_MSG" ), uClear );
				}
				else
				{
					strMessage = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_DIALOG_LATER_COUNT_MSG" ), uClear );
				}
				UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_DIALOG_COMMENT], strMessage );
			}
			break;
		// Both of these states show Yes and No, which lets the player send the open request.
		case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E0_S0:
		case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S0:
			{
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_YES], true );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_NO], true );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_RET], false );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_TRY], false );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_RET2], false );

				UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_DIALOG_TITLE], GameTextUtil.GetText( "ACHIEVEMENT_DIALOG_CHECK_CLEARED_TITLE" ) );
				UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_DIALOG_COMMENT], GameTextUtil.GetText( "ACHIEVEMENT_DIALOG_CHECK_CLEARED_MSG" ) );
			}
			break;
		// In this state only Ret is shown, with the "acquired" title and message.
		case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S1:
			{
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_YES], false );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_NO], false );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_RET], true );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_TRY], false );
				UnityUtil.SetObjectEnabled( m_LinkerObject[LINKER_BUTTON_RET2], false );

				UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_DIALOG_TITLE], GameTextUtil.GetText( "ACHIEVEMENT_DIALOG_ACQUIRED_TITLE" ) );
				UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_DIALOG_COMMENT], GameTextUtil.GetText( "ACHIEVEMENT_DIALOG_ACQUIRED_MSG" ) );
			}
			break;
		}

		// The request ID is reset on every activation, so a request left from an earlier showing
		// is never polled.
		m_PacketUniqueID = 0;

		// With no present entries the method logs an error and stops, and the mission text, reward
		// text and icon keep whatever they held before.
		if( achievementMaster.present_ids == null || achievementMaster.present_ids.Length <= 0 )
		{
			Debug.LogError( "AchievementMaster.present_ids None!" );
			return;
		}

		// Only the first present entry sets the text and the icon. The mission label is filled
		// only when that entry is found.
		MasterDataPresent presentMaster = MasterDataUtil.GetPresentParamFromID( achievementMaster.present_ids[0] );
		if( presentMaster != null )
		{
			UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_DIALOG_MISSION], achievementMaster.draw_msg );

			string strMessage = string.Empty;
			switch( presentMaster.present_type )
			{
			case CASINO_PRESENT_TYPE.COIN:		  strMessage = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_SHORT_COIN" ), presentMaster.present_param1 );	   break;
			case CASINO_PRESENT_TYPE.FP:		  strMessage = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_SHORT_FP" ), presentMaster.present_param1 );		   break;
			case CASINO_PRESENT_TYPE.TIP:		  strMessage = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_SHORT_TIP" ), presentMaster.present_param1 );		   break;
			case CASINO_PRESENT_TYPE.ADD_TIP:	  strMessage = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_SHORT_TIP" ), presentMaster.present_param1 );		   break;
			// A random present leaves the reward text empty.
			case CASINO_PRESENT_TYPE.RANDOM:	  strMessage = string.Empty;																		   break;
			case CASINO_PRESENT_TYPE.UNIT:
				if( achievementMaster.present_ids.Length > 0 )
				{
					// A unit reward names the character found from present_param1 and passes the
					// number of present entries as the count.
					strMessage = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_SHORT_UNIT_CNT" ), MasterDataUtil.GetCharaNameFromID( (uint)presentMaster.present_param1 ), achievementMaster.present_ids.Length );
				}
				else
				{
					strMessage = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_SHORT_UNIT" ), MasterDataUtil.GetCharaNameFromID( (uint)presentMaster.present_param1 ) );
				}
				break;
			case CASINO_PRESENT_TYPE.TICKET:	  strMessage = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_SHORT_TICKET" ), presentMaster.present_param1 );	   break;
			case CASINO_PRESENT_TYPE.PARTY_PRESET:strMessage = string.Format( GameTextUtil.GetText( "ACHIEVEMENT_BONUS_SHORT_PARTY_PRESET" ), presentMaster.present_param1 );	   break;
			}
			UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_DIALOG_MESSAGE], strMessage );

			// Present types not listed below fall back to the zenvitia icon in the main menu atlas.
			string strSpriteName = "zenvitia_icon";
			// The main menu atlas is the default. Only a unit reward switches to that character's
			// icon atlas and sprite.
			UIAtlas pAtlas = Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlas;
			
			switch( presentMaster.present_type )
			{
			case CASINO_PRESENT_TYPE.ZENVITIA:	  strSpriteName = "zenvitia_icon";	break;
			case CASINO_PRESENT_TYPE.COIN:		  strSpriteName = "coin_icon";		break;
			case CASINO_PRESENT_TYPE.FP:		  strSpriteName = "friend_point_icon";break;
			case CASINO_PRESENT_TYPE.TIP:		  strSpriteName = "tip_icon";		break;
			case CASINO_PRESENT_TYPE.ADD_TIP:	  strSpriteName = "tip_icon";		break;
			case CASINO_PRESENT_TYPE.RANDOM:	  strSpriteName = "divine1";		break;
			case CASINO_PRESENT_TYPE.TICKET:	  strSpriteName = "casino_ticket";	break;
			case CASINO_PRESENT_TYPE.PARTY_PRESET:strSpriteName = "divine1";		break;
			case CASINO_PRESENT_TYPE.UNIT:
				MasterDataParamChara pCharaParam = MasterDataUtil.GetCharaParamFromID( (uint)presentMaster.present_param1 );
				pAtlas = ResidentResourceUtil.GetCharaIconAtlas( pCharaParam.fix_id, false );
				strSpriteName = ResidentResourceUtil.GetCharaIconSpriteName( pCharaParam.fix_id );
				break;
			}
			// The atlas and sprite chosen above are applied together, so the unit case must set
			// both.
			UnityUtil.SetUIAtlasSprite( m_LinkerObject[LINKER_DIALOG_PRESENT_ICON], pAtlas, strSpriteName );
		}
	}
}
