/*
 * Handles the stamina shortage dialog, which offers to use the player's stones to restore stamina
 * or to go to the shop when none are held. LayoutSwitchSetting reads the stone count, picks the
 * title and message texts and opens a two-button dialog. Update then runs a small step machine:
 * SEQ_NONE moves straight to SEQ_CHOICE, which waits for a button, and SEQ_USE_STONE sends the
 * stone-use request and polls until it finishes. m_BuyStepTriger is true only on the call after a
 * step change, so the request is sent once per entry into SEQ_USE_STONE. A successful use replaces
 * the stored player and sets m_StaminaRecoveryExec.
 */
using UnityEngine;


public class MainMenuDialogSeqStaminaRecovery : LayoutSwitchSeq
{	
	//==========================================
	// セクション					
	private const int			SEQ_NONE	= 0;
	private const int			SEQ_CHOICE	= 1;
	private const int			SEQ_USE_STONE = 2;
	
	
	
	private int					m_BuyStep = SEQ_NONE;
	/// <summary>
	/// Set after each step function runs, so the new step sees true on its first call and false
	/// afterwards.
	/// </summary>
	private bool				m_BuyStepTriger = false;
	
	/// <summary>
	/// Holds the stone-use request ID, where 0 means no request is recorded.
	/// </summary>
	private uint				m_PacketUniqueID = 0;
	/// <summary>
	/// Stone count read at activation. Zero selects the shop path in both the message and the
	/// choice step.
	/// </summary>
	private uint				m_HaveTip = 0;				
	
	private Dialog				m_Dialog = null;
	
	protected override void Start()
	{
		base.Start();
	}
	
	public void Update()
	{
		if( LayoutSwitchUpdate() == false )
		{
			return;
		}
		
		
		
		int BeforeSeq = m_BuyStep;
		
		switch(m_BuyStep)
		{
		case SEQ_NONE :
			ExecStepNone();
			break;
		case SEQ_CHOICE :
			ExecStepChoice();
			break;
		case SEQ_USE_STONE :
			ExecStepUseStone();
			break;
		}
		
		
		if(m_BuyStep != BeforeSeq)
		{
			m_BuyStepTriger = true;
		}
		else
		{
			m_BuyStepTriger = false;
		}
		
	}
	
	protected override void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting(bActive);
		
		if( bActive == false )
		{
			return;
		}

		// Cleared on every activation, and set true only after a successful stone use.
		MainMenuParam.m_StaminaRecoveryExec = false;	//常時false

		m_BuyStep = SEQ_NONE;
		
		m_BuyStepTriger = false;
		
		m_PacketUniqueID = 0;
		
		if(Singleton<UserDataAdmin>.Instance != null)
		{
			if(Singleton<UserDataAdmin>.Instance.m_StructPlayer != null)
			{
				m_HaveTip = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone;
			}
		}
		
		
		string strMessageText	= string.Empty;	
		string strTitleText		= string.Empty;	
		string strMessageBtn	= string.Empty;	 
		string strCancelBtn		= "QUEST_SELECT_ERR_STAMINA_BACK";
		
		// The limit is current stamina plus max stamina, and a quest needing more gets the NG
		// texts. For example, now 5 and max 50 give 55, so a quest costing 60 shows NG.
		uint UserStaminaLimit = Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now + Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max;
		
		if( MainMenuParam.m_QuestStamina > UserStaminaLimit )
		{
			strTitleText = GameTextUtil.GetText("QUEST_SELECT_ERR_STAMINA_TITLE_NEW_NG");
			strMessageText = GameTextUtil.GetText("QUEST_SELECT_ERR_STAMINA_NEW_NG");
		}
		else
		{
			strTitleText = GameTextUtil.GetText("QUEST_SELECT_ERR_STAMINA_TITLE");
			strMessageText = GameTextUtil.GetText("QUEST_SELECT_ERR_STAMINA_NEW");
		}
		
		
		// With no stones, the confirm button leads to the shop. Otherwise the stone count is
		// formatted into the message and the button uses a stone.
		if( m_HaveTip == 0 )
		{
			strMessageText = strMessageText + "\n" + "\n" +GameTextUtil.GetText("QUEST_SELECT_ERR_STAMINA_TIP_NOT");
			strMessageBtn = "QUEST_SELECT_ERR_STAMINA_BUY";
		}
		else
		{
			strMessageText = strMessageText + "\n"  + "\n" + string.Format(GameTextUtil.GetText( "QUEST_SELECT_ERR_STAMINA_TIP_NUM"), m_HaveTip );
			strMessageBtn = "QUEST_SELECT_ERR_STAMINA_USE_TIP";
		}
		
		m_Dialog = DialogManager.Open2B_Direct(	strTitleText, strMessageText, strMessageBtn, strCancelBtn, true ,false );
		// With auto-close off, the dialog stays open after a press. It can then remain visible
		// while the stone request runs.
		m_Dialog.SetButtonSelectAutoClose(false);
		
	}
	
	//==========================================
	// 処理内容 
	//==========================================
	private void ExecStepNone()
	{
		m_BuyStep = SEQ_CHOICE;
	}
	
	
	private void ExecStepChoice()
	{
		// The hardware back key cancels before any dialog button is checked.
		if(Input2DManager.Instance.m_BackButonInputTrigger == true)
		{
			m_Dialog.Close();
			m_Dialog = null;
			
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			
			SoundUtil.PlaySE( SEID.SE_MENU_RET );
			return;
		}
		
		if(m_Dialog != null)
		{
			if(m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				if(m_Dialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)	//オッケー
				{
					// With no stones, the dialog closes and the menu switches to the shop. With
					// stones, the dialog stays open and only the step changes, so the request goes
					// out on the next Update.
					if( m_HaveTip == 0 )
					{	//Shopへ飛ぶ
						m_Dialog.Close();
						m_Dialog = null;
						
						SoundUtil.PlaySE( SEID.SE_MENU_OK );
						
						Singleton<MainMenuDialogManager>.Instance.DialogEnd();
						
						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false );
						return;
					}
					else
					{	//おまもり使用へ
						m_BuyStep = SEQ_USE_STONE;
						
						SoundUtil.PlaySE( SEID.SE_MENU_OK );
						
						return;
					}
				}
				
				
				if(m_Dialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02)	//キャンセル
				{
					m_Dialog.Close();
					m_Dialog = null;
					
					SoundUtil.PlaySE( SEID.SE_MENU_RET );
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
				}
				
				// Any pressed button ends handling for this frame. Buttons other than BTN_01 and
				// BTN_02 change nothing.
				return;
			}
		}
	}
	
	
	private void ExecStepUseStone()
	{
		// The first call in this step sends the request, stores its ID and waits.
		if(m_BuyStepTriger == true)
		{
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_StoneUsedStamina();
			return;
		}
		
		// A zero ID logs an error on each call and nothing further happens.
		if(m_PacketUniqueID == 0)
		{
			Debug.LogError("StoneBuyStep SendPrev Packet Error!");
			return;
		}
		
		// The request is polled each frame until it finishes, and the dialog stays open meanwhile.
		if( ServerDataUtilSend.CheckPacketFinish( m_PacketUniqueID ) == false)
		{	//待ち
			return;
		}
	
		// The dialog and the sequence end before the result is examined, so every outcome below
		// runs after DialogEnd.
		if( m_Dialog != null)
		{
			m_Dialog.Close();
			m_Dialog =  null;
		}
		
		Singleton<MainMenuDialogManager>.Instance.DialogEnd();
		
		PacketDataResult RecvPacket = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID );
		
		if( RecvPacket == null )
		{	//通信エラー
			DialogManager.Open1B( "ERROR_MSG_USER_TITLE" , "ERROR_MSG_USER" , "BTN_OK" , true , true);
			
			SoundUtil.PlaySE( SEID.SE_MENU_NG );
			return;
		}
		
		// Both short-of-stones codes show the user error and also request a switch to the shop.
		if(RecvPacket.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP || 
		   RecvPacket.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP2)
		{
			DialogManager.Open1B("ERROR_MSG_USER_TITLE" , "ERROR_MSG_USER" , "BTN_OK" , true , true);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest( 	MAINMENU_SEQ.SEQ_SHOP_ROOT,false,false);
			
			SoundUtil.PlaySE( SEID.SE_MENU_NG );
			
			return;
		}
		
		if(RecvPacket.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STORE_MAX_STAMINA)
		{
			DialogManager.Open1B("SHOP_DIALOG_STAMINA_FULL_TITLE" , "SHOP_DIALOG_STAMINA_FULL" , "BTN_OK" , true , true);
			
			SoundUtil.PlaySE( SEID.SE_MENU_NG );
			
			return;
		}
		
		if(RecvPacket.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STOP_USE_TIP_STAMINA)
		{
			DialogManager.Open1B("ERROR_PAY_EVENT_STOP_USE_TIP_STAMINA_TITLE" , "ERROR_PAY_EVENT_STOP_USE_TIP_STAMINA" , "BTN_OK" , true , true);
			
			SoundUtil.PlaySE( SEID.SE_MENU_NG );
			
			return;
		}
		
		// On success, the stored player comes from the stone-use response in ServerDataParam.
		// Party assignment is then converted again, and the notification stamina is updated from
		// the new player data.
		Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketStoneUsedStamina.result.player;	
		Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
		
		LocalNotificationUtil.m_StaminaNow = Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now;
		
		SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
		
		MainMenuParam.m_StaminaRecoveryExec = true;
		
		
	}
	
	
}
