/*
 * Runs the in-game stone dialogs for a continue or a floor reset as a per-frame state machine. A
 * Request method opens the first dialog and sets m_Step; Update then polls the shown dialog's
 * pushed button, moves between confirmations, sends the server request and waits for its result.
 * When stones run short it detours through the store (event fetch, product choice, StoreBuyTip)
 * and then reopens the confirmation it came from. m_ShopResult stays RESULT_NONE until Finish sets
 * OK or NG, and that is what callers read.
 */
using UnityEngine;

//==============================================
// インゲームショップ：魔法石を使ったコンティニューと階層リセット
// 魔法石が足りない時は、商品を選んでストアで購入してから確認に戻る
//==============================================
public class InGameShopManager : Singleton<InGameShopManager>
{
	public enum INGAME_SHOP_RESAULT
	{
		RESULT_NONE = 0,		//!< 処理中
		RESULT_OK,				//!< 魔法石を使用した
		RESULT_NG,				//!< 使用しなかった
	}

	private enum SHOP_STEP
	{
		NONE = 0,
		CONTINUE_SELECT,		//!< コンティニュー確認
		RESET_SELECT,			//!< リセット確認
		RESET_FIX,				//!< リセット最終確認
		SERVER_WAIT,			//!< サーバー応答待ち
		BUY_EVENT,				//!< 購入イベントの取得待ち
		BUY_SELECT,				//!< 購入する魔法石の選択
		BUY_TIP,				//!< 魔法石の購入
	}

	public const int STONE_COST = 1;		// 1回あたりの魔法石

	[HideInInspector]
	public INGAME_SHOP_RESAULT	m_ShopResult	= INGAME_SHOP_RESAULT.RESULT_NONE;

	private SHOP_STEP	m_Step			= SHOP_STEP.NONE;
	private Dialog		m_Dialog		= null;
	/// <summary>
	/// Packet being waited on in SERVER_WAIT.
	/// </summary>
	private uint		m_PacketID		= 0;
	/// <summary>
	/// Continue or reset count passed along with the server request.
	/// </summary>
	private uint		m_WorkCt		= 0;
	private int			m_ResetFloor	= 0;
	private int			m_FloorMax		= 0;
	private int			m_FloorDisplay	= 0;
	/// <summary>
	/// Step restored by BuyEnd: either CONTINUE_SELECT or RESET_SELECT.
	/// </summary>
	private SHOP_STEP	m_BuyBack		= SHOP_STEP.NONE;		// 購入後に戻る確認
	private StoreBuyTip	m_BuyTip		= new StoreBuyTip();

	//! コンティニュー要求
	public void RequestShopWorkContinue( uint nContinueCt )
	{
		m_WorkCt		= nContinueCt;
		// Cleared so that a caller polling m_ShopResult waits for this new request.
		m_ShopResult	= INGAME_SHOP_RESAULT.RESULT_NONE;
		m_Step			= SHOP_STEP.CONTINUE_SELECT;
		m_Dialog		= DialogManager.OpenInGameContinue( GetStone() );
	}

	//! 階層リセット要求
	public void RequestShopWorkReset( uint nResetCt, int nMissionNum, int nFloorCount, int nFloorCountMax )
	{
		m_WorkCt		= nResetCt;
		m_ResetFloor	= nMissionNum;
		m_FloorMax		= nFloorCountMax;
		m_FloorDisplay	= nFloorCount;
		m_ShopResult	= INGAME_SHOP_RESAULT.RESULT_NONE;
		m_Step			= SHOP_STEP.RESET_SELECT;
		m_Dialog		= DialogManager.OpenInGameReset( nMissionNum, nFloorCountMax, nFloorCount, GetStone() );
	}

	private void Update()
	{
		switch( m_Step )
		{
		case SHOP_STEP.CONTINUE_SELECT:
			switch( GetPushButton() )
			{
			case EDIALOG_BTN.eDIALOG_BTN_01:
				if( GetStone() < STONE_COST )
				{
					// Not enough stones: go to the store, then come back to this confirmation.
					BuyStart( SHOP_STEP.CONTINUE_SELECT );
					break;
				}
				SendServer( ServerDataUtilSend.SendPacketAPI_QuestContinue( m_WorkCt ) );
				break;
			case EDIALOG_BTN.eDIALOG_BTN_02:
				Finish( INGAME_SHOP_RESAULT.RESULT_NG );
				break;
			}
			break;

		case SHOP_STEP.RESET_SELECT:
			switch( GetPushButton() )
			{
			case EDIALOG_BTN.eDIALOG_BTN_01:
				m_Step		= SHOP_STEP.RESET_FIX;
				m_Dialog	= DialogManager.OpenInGameResetFix( GetStone() );
				break;
			case EDIALOG_BTN.eDIALOG_BTN_02:
				Finish( INGAME_SHOP_RESAULT.RESULT_NG );
				break;
			}
			break;

		case SHOP_STEP.RESET_FIX:
			switch( GetPushButton() )
			{
			case EDIALOG_BTN.eDIALOG_BTN_01:
				if( GetStone() < STONE_COST )
				{
					// A shortage at the final confirmation returns to the first reset confirmation
					// after buying, so the player confirms twice again.
					BuyStart( SHOP_STEP.RESET_SELECT );
					break;
				}
				SendServer( ServerDataUtilSend.SendPacketAPI_QuestReset( m_WorkCt, m_ResetFloor ) );
				break;
			case EDIALOG_BTN.eDIALOG_BTN_02:
				// No at the final confirmation goes back to the first reset dialog instead of
				// finishing.
				m_Step		= SHOP_STEP.RESET_SELECT;
				m_Dialog	= DialogManager.OpenInGameReset( m_ResetFloor, m_FloorMax, m_FloorDisplay, GetStone() );
				break;
			}
			break;

		case SHOP_STEP.SERVER_WAIT:
			if( ServerDataUtilSend.CheckPacketFinish( m_PacketID ) == false )
			{
				break;
			}
			PacketDataResult cResult = ServerDataUtilSend.GetPacketResult( m_PacketID );
			// A missing result or any code other than success counts as not paid and ends with
			// RESULT_NG.
			bool bPaid = ( cResult != null && cResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_SUCCESS );
			// 応答に所持数は無いので、使った魔法石を手元の所持数からも引く
			if( bPaid ) Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone -= STONE_COST;
			Finish( bPaid ? INGAME_SHOP_RESAULT.RESULT_OK : INGAME_SHOP_RESAULT.RESULT_NG );
			break;

		case SHOP_STEP.BUY_EVENT:
			// Stays in this step while the store's product event request is still running.
			if( Singleton<StoreManager>.Instance.CntlProductEventApi() )
			{
				break;
			}
			m_Step		= SHOP_STEP.BUY_SELECT;
			StoreParam.SetupStoreProductListNow();
			m_Dialog	= DialogManager.OpenShopBuySelect( false );
			break;

		case SHOP_STEP.BUY_SELECT:
			if( m_Dialog == null || m_Dialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_RET )
			{
				BuyEnd();
				break;
			}
			if( m_Dialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				break;
			}
			// 選択ダイアログのボタンに出ている商品を買う
			MainMenuParam.m_ShopBuyProduct = ((DialogShopProduct)m_Dialog).m_StoreUI.m_ShopItems[ (int)m_Dialog.m_DialogPushButton - (int)EDIALOG_BTN.eDIALOG_BTN_01 ];
			m_Dialog	= null;
			m_Step		= SHOP_STEP.BUY_TIP;
			m_BuyTip.StartProcess();
			break;

		case SHOP_STEP.BUY_TIP:
			// 年齢確認・ストア購入・結果表示が終わるまで待つ
			if( m_BuyTip.UpdateProcess() == false )
			{
				// Whether or not a purchase went through, BuyEnd reopens the confirmation showing
				// the current stone count.
				BuyEnd();
			}
			break;
		}
	}

	//! 魔法石購入：購入イベントを取得してから商品選択へ
	private void BuyStart( SHOP_STEP eBack )
	{
		m_BuyBack	= eBack;
		m_Step		= SHOP_STEP.BUY_EVENT;
		// The product event is requested again only when the renew flag is set; the flag is
		// cleared first so the request starts once.
		if( StoreParam.m_StoreProductEventRenew )
		{
			StoreParam.m_StoreProductEventRenew = false;
			Singleton<StoreManager>.Instance.startApiProductEvent();
		}
	}

	//! 購入後、残った魔法石の数で確認に戻る
	private void BuyEnd()
	{
		m_Step		= m_BuyBack;
		m_Dialog	= ( m_BuyBack == SHOP_STEP.CONTINUE_SELECT ) ? DialogManager.OpenInGameContinue( GetStone() ) : DialogManager.OpenInGameReset( m_ResetFloor, m_FloorMax, m_FloorDisplay, GetStone() );
	}

	private EDIALOG_BTN GetPushButton()
	{
		// In the two select steps this finishes with RESULT_NG; in RESET_FIX it goes back to
		// RESET_SELECT.
		if( m_Dialog == null )
		{
			// ダイアログが出せなかった場合は使用しない扱い
			return EDIALOG_BTN.eDIALOG_BTN_02;
		}
		return m_Dialog.m_DialogPushButton;
	}

	private void SendServer( uint unPacketID )
	{
		m_Dialog	= null;
		m_PacketID	= unPacketID;
		m_Step		= SHOP_STEP.SERVER_WAIT;
	}

	private void Finish( INGAME_SHOP_RESAULT eResult )
	{
		m_Dialog		= null;
		m_Step			= SHOP_STEP.NONE;
		m_ShopResult	= eResult;
	}

	private int GetStone()
	{
		// Missing user data counts as zero stones, which sends the player to the store.
		if( Singleton<UserDataAdmin>.Instance == null || Singleton<UserDataAdmin>.Instance.m_StructPlayer == null )
		{
			return 0;
		}
		return (int)Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone;
	}
}
