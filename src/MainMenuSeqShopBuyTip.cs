/*
 * Drives the purchase of one store product through a per-frame state machine. Update dispatches on
 * m_BuyStep, which moves from an initial step to an age dialog, then an under-age confirmation
 * dialog for the lower bands, then a budget check, and finally a store payment request. Each step
 * method runs once per frame. It uses m_BuyStepTriger, true only on the first frame after
 * m_BuyStep changed, for one-time setup such as opening a dialog or queuing a request, and polls
 * on later frames. The chosen age band's budget and type are kept in fields for later steps.
 * PageSwitchSetting restarts the machine each time the page is shown and closes m_Dialog when it
 * is hidden.
 */
using UnityEngine;

public class MainMenuSeqShopBuyTip : MainMenuSeq {
	/// <summary>
	/// Indices into m_LinkerObject, filled in Start from child nodes of this object looked up by
	/// name.
	/// </summary>
	private const int LINKER_BACK = 0;
	private const int LINKER_YES = 1;
	private const int LINKER_NO = 2;
	private const int LINKER_MAX = 3;


	/// <summary>
	/// Values of m_BuyStep in the order a purchase passes through them; SEQ_CHK_AGE_UNDER is
	/// entered only for the 00_15 and 16_19 selections.
	/// </summary>
	private const int SEQ_NONE				= 0;
	private const int SEQ_CHK_AGE			= 1;
	private const int SEQ_CHK_AGE_UNDER		= 2;
	private const int SEQ_CHK_OVER_BUDGET	= 3;
	private const int SEQ_STORE_EXEC		= 4;

	/// <summary>
	/// Button values read from Dialog.m_DialogPushButton as int; zero means no button has been
	/// pushed yet. The age dialog and the under-age dialog reuse 1 and 2 with different meanings.
	/// </summary>
	private const int DIALOG_BUTTON_NONE		= 0;

	private const int DIALOG_SELECT_AGE_00_15	= 1;
	private const int DIALOG_SELECT_AGE_16_19	= 2;
	private const int DIALOG_SELECT_AGE_20_XX	= 3;
	private const int DIALOG_SELECT_AGE_BACK	= 4;

	private const int DIALOG_SELECT_UNDER_YES	= 1;
	private const int DIALOG_SELECT_UNDER_NO	= 2;

	/// <summary>
	/// Spending limit per age band, compared in ExecStepChkOverBudget against the product price
	/// plus the player's pay_month total.
	/// </summary>
	private const int AGE_BUDGET_00_15		= 5000;
	private const int AGE_BUDGET_16_19		= 20000;
	private const int AGE_BUDGET_20_XX		= 99999999;



	private GameObject[]		m_LinkerObject = new GameObject[LINKER_MAX];
	private int					m_BuyStep = SEQ_NONE;
	/// <summary>
	/// Set at the end of Update after dispatch, so the step method that changes m_BuyStep runs with
	/// it false, and the newly entered step sees it true on the next frame only.
	/// </summary>
	private bool				m_BuyStepTriger	=	false;
	/// <summary>
	/// Budget and age type of the band picked in the age dialog; set in ExecStepChkAge and used by
	/// the budget check and the store request.
	/// </summary>
	private int					m_SelectAgeBudget = 0;
	private ServerDataDefine.AGE_TYPE	m_SelectAgeType;

	/// <summary>
	/// Id returned by the store manager for the pay request; 0 means nothing to poll, and it is
	/// reset to 0 once a finished request has been read.
	/// </summary>
	private uint				m_PacketUniqueID = 0;
	/// <summary>
	/// Result dialog of the payment step, kept apart from m_Dialog so the store step can tell
	/// whether it is waiting for the request or for the player to dismiss the result.
	/// </summary>
	private Dialog				m_DialogFinish = null;

	private Dialog				m_Dialog = null;
	/// <summary>
	/// m_DialogChk latches that the current dialog reported a button, and m_DialogSelect holds that
	/// button until the dialog manager reports no active dialog.
	/// </summary>
	private bool				m_DialogChk = false;
	private int					m_DialogSelect = -1;

	//=============================================================
	//	[+]Function
	//=============================================================

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start() {
		// Nodes are looked up once here and compared against released touches on every frame.
		base.Start();

		m_LinkerObject[LINKER_BACK]		=	UnityUtil.GetChildNode( this.gameObject,  "PageTitle" );
		m_LinkerObject[LINKER_YES]		=	UnityUtil.GetChildNode( this.gameObject,  "ButtonYes" );
		m_LinkerObject[LINKER_NO]		=	UnityUtil.GetChildNode( this.gameObject,  "ButtonNo" );
	}


	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update() {
		// No step runs while PageSwitchUpdate returns false.
		if(	!this.PageSwitchUpdate() ) {
			return;
		}

		//--------------------------------------------
		int prev_step				=	m_BuyStep;

		// Example: after PageSwitchSetting resets to SEQ_NONE, the first frame moves to
		// SEQ_CHK_AGE, and the age dialog opens on the second frame when ExecStepChkAge sees the
		// trigger.
		switch( m_BuyStep )
		{
		case SEQ_NONE:
			this.ExecStepNone();
			break;
		case SEQ_CHK_AGE:
			this.ExecStepChkAge();
			break;
		case SEQ_CHK_AGE_UNDER:
			this.ExecStepChkAgeUnder();
			break;
		case SEQ_CHK_OVER_BUDGET:
			this.ExecStepChkOverBudget();
			break;
		case SEQ_STORE_EXEC:
			this.ExecStepStoreExec();
			break;
		}

		if( m_BuyStep != prev_step ) {
			m_BuyStepTriger		=	true;
		}
		else {
			m_BuyStepTriger		=	false;
		}
	}


	/// <summary>
	/// Execs the step none.
	/// </summary>
	private void		ExecStepNone() {
		m_BuyStep = SEQ_CHK_AGE;
	}


	/// <summary>
	/// Execs the step chk age.
	/// </summary>
	private void		ExecStepChkAge() {
		// On the entry frame the age dialog opens and any selection left from an earlier dialog is
		// cleared.
		if( m_BuyStepTriger == true ) {

			//購入イベントの更新要リクエスト
			StoreParam.m_StoreProductEventRenew = true;

			//年齢確認ダイアログの表示
			m_Dialog = DialogManager.OpenAgeVerification( false );
			m_DialogChk = false;
			m_DialogSelect = -1;
		} else {
			if( m_Dialog == null ) {
				Debug.LogError( "Dialog Error!" );
				return;
			}

			// Once a button is latched, the step waits until no dialog is active before acting, so
			// the page switch happens after the dialog has closed. This branch always returns, so
			// back input is not polled in the same frame.
			if( m_DialogChk == true ) {
				if( !Singleton<DialogManager>.Instance.CheckDialogActive() ) {
					bool	flg_select_back = false;

					//ダイアログのYES/NO判定
					switch( m_DialogSelect ) {
					// The two lower bands go through the under-age confirmation, while 20_XX goes
					// straight to the budget check. Example: choosing 16_19 sets the budget to
					// 20000 and the step to SEQ_CHK_AGE_UNDER.
					case DIALOG_SELECT_AGE_00_15:
						m_BuyStep = SEQ_CHK_AGE_UNDER;
						m_SelectAgeBudget = AGE_BUDGET_00_15;
						m_SelectAgeType = ServerDataDefine.AGE_TYPE.AGE_TYPE_00_15;
						break;
					case DIALOG_SELECT_AGE_16_19:
						m_BuyStep = SEQ_CHK_AGE_UNDER;
						m_SelectAgeBudget = AGE_BUDGET_16_19;
						m_SelectAgeType = ServerDataDefine.AGE_TYPE.AGE_TYPE_16_19;
						break;
					case DIALOG_SELECT_AGE_20_XX:
						m_BuyStep = SEQ_CHK_OVER_BUDGET;
						m_SelectAgeBudget = AGE_BUDGET_20_XX;
						m_SelectAgeType = ServerDataDefine.AGE_TYPE.AGE_TYPE_20_xx;
						break;
					case DIALOG_SELECT_AGE_BACK:
						flg_select_back = true;
						break;
					}

					// The selection is consumed here; a value matching none of the cases leaves
					// m_BuyStep unchanged.
					m_Dialog = null;
					m_DialogChk = false;

					//ダイアログを閉じてからページ遷移
					if( flg_select_back == true ) {
						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT , false , false );
					}
				} else {
					// While the dialog is still shown, the back input closes it and leaves the
					// page without waiting for a latched button.
					if( Input2DManager.Instance.m_BackButonInputTrigger == true ) {
						m_Dialog.Close();
						m_Dialog = null;
						m_DialogChk = false;

						SoundUtil.PlaySE( SEID.SE_MENU_RET );

						//ダイアログを閉じてからページ遷移
						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT , false , false );
					}
				}

				return;
			}

			//----------------------------
			//イベント判定
			bool	flg_back = false;
			// Back comes either from the back-button trigger or from a released touch on the page
			// title object.
			if( Input2DManager.Instance.m_BackButonInputTrigger == true ) {
				flg_back = true;
			}
			if( Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true ) {
				if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK] ) {
					flg_back = true;
				}
			}

			if( flg_back == true ) {
				//イベント処理
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT , false , true );
				SoundUtil.PlaySE( SEID.SE_MENU_RET );

				m_DialogChk = false;
				m_Dialog.Close();
			} else {
				//ダイアログのチェック
				if( m_Dialog != null && (int)m_Dialog.m_DialogPushButton != DIALOG_BUTTON_NONE ) {
					m_DialogSelect = (int)m_Dialog.m_DialogPushButton;
					m_DialogChk = true;
				}
			}
		}
	}



	/// <summary>
	/// Execs the step chk age under.
	/// </summary>
	private void		ExecStepChkAgeUnder() {
		// Follows the same pattern as the age step with a yes/no dialog: open it on the entry
		// frame, latch a button, then act once no dialog is active.
		if( m_BuyStepTriger == true ) {
			//年齢確認ダイアログの表示
			m_Dialog = DialogManager.OpenAgeVerificationUnder( false );
			m_DialogChk = false;
			m_DialogSelect = -1;
		} else {
			if( m_Dialog == null ) {
				Debug.LogError( "Dialog Error!" );
				return;
			}

			//ダイアログのチェック処理
			if( m_DialogChk == true ) {
				if( !Singleton<DialogManager>.Instance.CheckDialogActive() ) {
					//ダイアログのYES/NO判定
					switch( m_DialogSelect ) {
					// Yes continues to the budget check with the budget chosen in the age step; No
					// returns to the shop root.
					case DIALOG_SELECT_UNDER_YES:
						m_BuyStep = SEQ_CHK_OVER_BUDGET;
						break;
					case DIALOG_SELECT_UNDER_NO:
						SoundUtil.PlaySE( SEID.SE_MENU_RET );
						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT , false , false );
						break;
					}
					//ダイアログを閉じてからページ遷移
					m_Dialog = null;
					m_DialogChk = false;
				}
			}

			//----------------------------
			//イベント判定
			bool	flg_back = false;
			if( Input2DManager.Instance.m_BackButonInputTrigger == true ) {
				flg_back = true;
			}
			if( Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true ) {
				if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK] ) {
					flg_back = true;
				}
			}

			if( flg_back == true ) {
				//イベント処理
				if( m_Dialog != null ) {
					m_Dialog.Close();
					m_Dialog = null;
				}

				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT , false , true );
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
			} else {
				//ダイアログのチェック
				if( m_Dialog != null && (int)m_Dialog.m_DialogPushButton != DIALOG_BUTTON_NONE ) {
					m_DialogSelect = (int)m_Dialog.m_DialogPushButton;
					m_DialogChk = true;
				}
			}
		}
	}



	/// <summary>
	/// Execs the step chk over budget.
	/// </summary>
	private void		ExecStepChkOverBudget() {
		// On the entry frame the product price plus pay_month is compared with the chosen budget.
		// Within budget jumps straight to SEQ_STORE_EXEC; over budget, or no selected product,
		// opens a one-button dialog. Example: budget 5000, price 1200 and pay_month 4000 give
		// 5200, which is over, so the budget-over dialog opens.
		if( m_BuyStepTriger ) {

			bool bOver = false;

			StoreProduct		select_product = MainMenuParam.m_ShopBuyProduct;
			if( select_product != null ) {
				// The price is cast to uint and summed with pay_month before the comparison with
				// the int budget.
				uint			use_budget = (uint)( select_product.product_price );
				use_budget += Singleton<UserDataAdmin>.Instance.m_StructPlayer.pay_month;

				if( m_SelectAgeBudget < use_budget ) {
					bOver = true;
					m_Dialog = DialogManager.Open1B( "SHOP_BUDGET_OVER_TITLE" , "SHOP_BUDGET_OVER" , "BTN_OK" , true );
					SoundUtil.PlaySE( SEID.SE_MENU_OK );
				} else {
					bOver = true;
					m_BuyStep = SEQ_STORE_EXEC;
					return;
				}
			}

			if (!bOver) {
				m_Dialog = DialogManager.Open1B( "ERROR_MSG_USER_TITLE" , "ERROR_MSG_USER" , "BTN_OK" , true );

			}

		}

		// Later frames wait for the dialog to be dismissed by a button or the back input. On the
		// frame after m_Dialog becomes null, the switch back to the shop root is requested.
		if( m_Dialog != null ) {
			if( (int)m_Dialog.m_DialogPushButton != DIALOG_BUTTON_NONE ) {
				m_Dialog = null;
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
			}
			else if( Input2DManager.Instance.m_BackButonInputTrigger == true ) {
				m_Dialog.Close();
				m_Dialog = null;
				SoundUtil.PlaySE( SEID.SE_MENU_RET );
			}
		}
		else {
			Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT , false , false );
		}
	}



	/// <summary>
	/// Execs the step store exec.
	/// </summary>
	private void		ExecStepStoreExec() {
		// On the entry frame the pay request is queued with the selected product's id, its event
		// id and the age type from the age dialog; later frames poll it.
		if( m_BuyStepTriger == true ) {
			m_PacketUniqueID = Singleton<StoreManager>.Instance.AddStoreRequest( STORE_REQUEST.PAY , MainMenuParam.m_ShopBuyProduct.product_id , MainMenuParam.m_ShopBuyProduct.event_id , m_SelectAgeType );
		} else {
			// While a result dialog is open, a button push or the back input dismisses it and
			// returns to the shop root.
			if( m_DialogFinish != null ) {
				bool chk = false;
				if( (int)m_DialogFinish.m_DialogPushButton != DIALOG_BUTTON_NONE ) {
					chk = true;
				} else if( Input2DManager.Instance.m_BackButonInputTrigger == true ) {
					chk = true;
					m_DialogFinish.Close();
				}

				if( chk == true ) {
					m_DialogFinish = null;

					SoundUtil.PlaySE( SEID.SE_MENU_OK );
					Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT , false , false );
				}
			}
			else {
				// With a zero id there is nothing to poll, so an error dialog is shown instead.
				if( m_PacketUniqueID == 0 ) {
					SoundUtil.PlaySE( SEID.SE_MENU_NG );
					m_DialogFinish = DialogManager.Open1B( "ERROR_MSG_USER_TITLE" , "ERROR_MSG_USER" , "BTN_OK" , true );
				} else {
					// Once the request reports finished, its result chooses the dialog;
					// FINISH_CANCEL opens none and goes straight back to the shop root.
					if( Singleton<StoreManager>.Instance.ChkStoreRequestFinish( m_PacketUniqueID ) == true ) {
						StoreRequest	store_request = Singleton<StoreManager>.Instance.GetStoreRequest( m_PacketUniqueID );
						if( store_request != null ) {
							if( store_request.m_WorkResult == STORE_RESULT.FINISH_OK ) {
								int		message_get_tip = store_request.m_WorkResultAddTip;

								string	message_get_tip_title = GameTextUtil.GetText( "MM_SHOP_BUY_SUCCESS_TITLE" );

								string	message_get_tip_text = GameTextUtil.GetText( "MM_SHOP_BUY_SUCCESS" );
								// The tip amount added by the request fills {0} and the player's
								// have_stone fills {1}. For example, 50 and 150 fill those
								// placeholders in that order.
								message_get_tip_text = string.Format( message_get_tip_text ,
									message_get_tip , Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone );

								m_DialogFinish = DialogManager.Open1B_Direct( message_get_tip_title , message_get_tip_text , "BTN_OK" , true );

							} else if( store_request.m_WorkResult == STORE_RESULT.FINISH_NG ) {
								//Errormessage!!!

								string		tip_title_key = "ERROR_MSG_USER_TITLE";
								string		tip_request_key = "ERROR_MSG_USER";

								// Server codes not listed keep the generic user error keys set
								// just above.
								switch( store_request.m_PacketCode ) {
								case ServerDataDefine.API_CODE.API_CODE_PAY_WIDE_PRODUCT_ERR:
									tip_title_key = "ERROR_PAY_PRODUCT_NONE_TITLE";
									tip_request_key = "ERROR_PAY_PRODUCT_NONE";
									break;

								case ServerDataDefine.API_CODE.API_CODE_PAY_WIDE_PRODUCT_TIMEOUT:
									tip_title_key = "ERROR_PAY_EVENT_PRODUCT_TIMEOUT_TITLE";
									tip_request_key = "ERROR_PAY_EVENT_PRODUCT_TIMEOUT";
									break;

								case ServerDataDefine.API_CODE.API_CODE_PAY_WIDE_PRODUCT_EVENT_NONE:
									tip_title_key = "ERROR_PAY_EVENT_PRODUCT_NONE_TITLE";
									tip_request_key = "ERROR_PAY_EVENT_PRODUCT_NONE";
									break;

								case ServerDataDefine.API_CODE.API_CODE_PAY_WIDE_PRODUCT_EVENT_ALREADY:
									tip_title_key = "ERROR_PAY_EVENT_PRODUCT_ALREADY_TITLE";
									tip_request_key = "ERROR_PAY_EVENT_PRODUCT_ALREADY";
									break;

								case ServerDataDefine.API_CODE.API_CODE_PAY_WIDE_AGE_BUDGET_OVER:
									tip_title_key = "SHOP_BUDGET_OVER_TITLE";
									tip_request_key = "SHOP_BUDGET_OVER";
									break;

								case ServerDataDefine.API_CODE.API_CODE_STOP_BUY_TIP:
									tip_title_key = "ERROR_PAY_EVENT_STOP_BUY_TIP_TITLE";
									tip_request_key = "ERROR_PAY_EVENT_STOP_BUY_TIP";
									break;
								}
								m_DialogFinish = DialogManager.Open1B( tip_title_key, tip_request_key, "BTN_OK", true );
							} else if( store_request.m_WorkResult == STORE_RESULT.FINISH_NG_LOCK ) {
								m_DialogFinish = DialogManager.Open1B( "ERROR_STORE_LOCK_TITLE", "ERROR_STORE_LOCK", "BTN_OK", true );
							} else if( store_request.m_WorkResult == STORE_RESULT.FINISH_NG_INIT ) {
								m_DialogFinish = DialogManager.Open1B( "ERROR_PAY_INIT_TITLE" , "ERROR_PAY_INIT" , "BTN_OK" , true );
							} else if( store_request.m_WorkResult == STORE_RESULT.FINISH_CANCEL ) {
								//Cancel
								SoundUtil.PlaySE( SEID.SE_MENU_RET );
								Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SHOP_ROOT , false , false );
							} else if( store_request.m_WorkResult == STORE_RESULT.FINISH_TRANSACTION ) {
								m_DialogFinish = DialogManager.Open1B( "ERROR_PAY_TRANSACTION_TITLE" , "ERROR_PAY_TRANSACTION" , "BTN_OK" , true );
							} else if( store_request.m_WorkResult == STORE_RESULT.FINISH_RESTORE ) {
								m_DialogFinish = DialogManager.Open1B( "ERROR_PAY_RESTORE_TITLE" , "ERROR_PAY_RESTORE" , "BTN_OK" , true );
							}
						} else {
							m_DialogFinish = DialogManager.Open1B( "ERROR_MSG_USER_TITLE" , "ERROR_MSG_USER" , "BTN_OK" , true );
						}

						//StoreRequest終了フラグを戻す
						m_PacketUniqueID = 0;
					}
				}
			}
		}
	}


	/// <summary>
	/// Pages the switch setting.
	/// </summary>
	/// <param name="bActive">If set to <c>true</c> b active.</param>
	/// <param name="bBack">If set to <c>true</c> b back.</param>
	protected override void PageSwitchSetting( bool bActive , bool bBack ) {
		base.PageSwitchSetting( bActive , bBack );

		// When the page is hidden, only m_Dialog is closed; the step state is reset when the page
		// is shown again.
		if( bActive == false ) {
			if( m_Dialog != null ) {
				m_Dialog.Close();
			}
			return;
		}

		//UnderMessage
		MainMenuFixPlayerParam.UnderMsgRequest( Singleton<GameTextManager>.Instance.GetText( "MM_UNDERMSG_SHOP_BUY_STONE" ) );

		// Resetting to SEQ_NONE with the trigger cleared restarts the flow from the age check over
		// the next two frames.
		m_PacketUniqueID = 0;
		m_BuyStep		= SEQ_NONE;
		m_BuyStepTriger	=	false;

		//UnderMessage
		MainMenuFixPlayerParam.UnderMsgRequest( Singleton<GameTextManager>.Instance.GetText( "MM_UNDERMSG_SHOP_BUY_STONE" ) );

		// The confirmation text takes the product's quantity as {0} and its price as {1}.
		if (Singleton<StoreManager>.Instance != null)
		{
			StoreProduct		select_product = MainMenuParam.m_ShopBuyProduct;
			if( select_product != null ) {
				string		set_message = Singleton<GameTextManager>.Instance.GetText( "MM_SHOP_BUY_STONE" );
				set_message =  string.Format(  set_message , select_product.product_num , select_product.product_price );
				UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( this.gameObject ,  "MessageMain" ) , set_message );
			} else {
				Debug.LogError( "Shop Item Error!! - " + MainMenuParam.m_ShopBuyProduct );
			}
		} else {
			Debug.LogError( "ShopProductParam Instance None!!" );
		}
	}

}
