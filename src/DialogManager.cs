/*
 * Keeps one LayoutSwitchManager on this singleton, holding one switchable layout for each
 * DIALOG_TYPE index. Start registers each dialog scene object under the shared dialog anchor, all
 * inactive, then requests the empty layout. Opening a dialog fetches the registered component,
 * passes it its parameters through OpenRequest, then queues a switch to that index. Closing queues
 * a switch back to TYPE_EMPTY. Every frame, Update shows or hides the dialog root, camera and
 * anchor objects from the switcher's state. The static helpers look up text keys, fill a
 * MultiDialogStatus and send it through the TYPE_MULTI slot.
 */
using UnityEngine;

/// <summary>
/// ダイアログ保持スクリプト
/// </summary>
public class DialogManager : Singleton<DialogManager>
{
	/// <summary>
	/// Stays null until Start adds the component, and most instance methods check it for null
	/// first: they return false or null when it is missing.
	/// </summary>
	public LayoutSwitchManager m_DialogLayout;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();

		// Start reads the anchor and dialog objects from the SceneObjReferResident singleton, so
		// that singleton must be set up before this Start runs.
		GameObject GameObjDialogAnchor = Singleton<SceneObjReferResident>.Instance.m_GameObjDialogAnchor;

		// The switcher is created at runtime. Open and close requests made before Start has run
		// fail with false or null.
		m_DialogLayout = this.gameObject.AddComponent<LayoutSwitchManager>();

		// Gives the switcher the index of the layer named "DIALOG", found by name at runtime.
		m_DialogLayout.m_LayoutLayerMask = LayerMask.NameToLayer("DIALOG");

		// レイアウト数設定
		m_DialogLayout.SetLayoutMax((int)DIALOG_TYPE.TYPE_MAX);

		// Same singleton instance read for the anchor above, held in a local for the registrations
		// below.
		SceneObjReferResident sceneObjReferResident = Singleton<SceneObjReferResident>.Instance;
		// Every dialog is registered inactive, so a dialog only appears through a switch request.
		bool bStartActive = false;
		
		// Each registration binds a DIALOG_TYPE index to a scene object and to the component type
		// the switcher keeps as m_LayoutSwitchSeq. The DialogRequestOpen overloads cast that
		// object back, so a type that doesn't match here makes them log "Dialog Component Error"
		// and return null.
		m_DialogLayout.SetLayoutSwitch((int)DIALOG_TYPE.TYPE_EMPTY, sceneObjReferResident.m_GameObjDialog_Empty, bStartActive, GameObjDialogAnchor, typeof(Dialog));


		m_DialogLayout.SetLayoutSwitch((int)DIALOG_TYPE.TYPE_INGAME_SHOP_AGE_CHK, sceneObjReferResident.m_GameObjDialog_Shop_AgeVerification, bStartActive, GameObjDialogAnchor, typeof(DialogAgeCheck));

		m_DialogLayout.SetLayoutSwitch((int)DIALOG_TYPE.TYPE_INGAME_SHOP_SELECT, sceneObjReferResident.m_GameObjDialog_Shop_Buy_Select, bStartActive, GameObjDialogAnchor, typeof(DialogShopProduct));

		// TYPE_MULTI is the slot that all MultiDialogStatus-based helpers below go through, and it
		// is cast to MultiDialog.
		m_DialogLayout.SetLayoutSwitch((int)DIALOG_TYPE.TYPE_MULTI, sceneObjReferResident.m_GameObjDialog_Multi, bStartActive, GameObjDialogAnchor, typeof(MultiDialog));

		m_DialogLayout.SetLayoutSwitch((int)DIALOG_TYPE.TYPE_FRIEND, sceneObjReferResident.m_GameObjDialog_Friend, bStartActive, GameObjDialogAnchor, typeof(DialogFriend));

		// The friend and unit slots are cast to DialogFriend and DialogUnit by their own
		// DialogRequestOpen overloads.
		m_DialogLayout.SetLayoutSwitch((int)DIALOG_TYPE.TYPE_UNIT, sceneObjReferResident.m_GameObjDialog_Unit, bStartActive, GameObjDialogAnchor, typeof(DialogUnit));



		// ダイアログ削除.
		m_DialogLayout.AddSwitchRequest((int)DIALOG_TYPE.TYPE_EMPTY, true);
	}

	// 終了したときに呼ばれる
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/** 更新 */
	public void Update()
	{
		// いるか初期化　Awake以外で作成された場合の対応
		if (m_DialogLayout != null)
		{
			// The first Update after the switcher exists marks it started, and the flag check
			// keeps this to a single call.
			if (!m_DialogLayout.m_LayoutStartOK)
			{
				m_DialogLayout.SetLayoutStartOK();
			}
		}

		// Stays false when the switcher is null, so the dialog objects are hidden before Start has
		// run.
		bool bDialogActive = false;
		
		if (m_DialogLayout != null)
		{
			// Counts as inactive only when TYPE_EMPTY is current and GetLayoutPauseOK is true. Any
			// other current layout, or the empty layout while pause is not OK, keeps the dialog
			// objects shown.
			if ((m_DialogLayout.GetLayoutCurrent() == (int)DIALOG_TYPE.TYPE_EMPTY) && (m_DialogLayout.GetLayoutPauseOK()))
			{
				bDialogActive = false;
			}
			else
			{
				bDialogActive = true;
			}
		}

		// Each toggle is guarded by ChkObjectEnabled, so SetObjectEnabledOnce runs only when the
		// state must change and not every frame.
		if (bDialogActive)
		{
			// DialogRootを表示する.
			if (!UnityUtil.ChkObjectEnabled(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogRoot))
			{
				UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogRoot, true);
			}

			// DialogCameraを表示する.
			if (!UnityUtil.ChkObjectEnabled(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogCamera))
			{
				UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogCamera, true);
			}

			// DialogAnchorを表示する.
			if (!UnityUtil.ChkObjectEnabled(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogAnchor))
			{
				UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogAnchor, true);
			}
		}
		else
		{
			// DialogRootを非表示にする.
			if (UnityUtil.ChkObjectEnabled(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogRoot))
			{
				UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogRoot, false);
			}

			// DialogCameraを非表示にする.
			if (UnityUtil.ChkObjectEnabled(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogCamera))
			{
				UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogCamera, false);
			}

			// DialogAnchorを非表示にする.
			if (UnityUtil.ChkObjectEnabled(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogAnchor))
			{
				UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogAnchor, false);
			}

		}
	}

	/** 指定ダイアログがActiveか取得
	 @param	eDialogType
	 @ return bool
	 */
	public bool CheckDialogActive(DIALOG_TYPE eDialogType)
	{
		// 内部レイヤー値がダイアログタイプと一致する.
		if ((m_DialogLayout!=null) && (m_DialogLayout.GetLayoutCurrent()==(int)eDialogType))
		{
			// Compares only the index the switcher reports as current. Passing TYPE_EMPTY returns
			// true when no dialog is current.
			return true;
		}
		return false;
	}

	/** ダイアログ表示中がActiveか取得 */
	public bool CheckDialogActive()
	{
		// ダイアログ表示中
		if( Singleton<SceneObjReferResident>.Instance!=null 
		   && Singleton<SceneObjReferResident>.Instance.m_GameObjDialogRoot!=null
		   && UnityUtil.ChkObjectEnabled(Singleton<SceneObjReferResident>.Instance.m_GameObjDialogRoot))
		{
			// This overload looks at the root object's enabled state, which Update toggles, and
			// not at the switcher's index. It also returns false when the resident singleton or
			// its root reference is null.
			return true;
		}
		return false;
	}

	/**	指定ダイアログがオープン、クローズ中か
	@param	type
	@return bool
	*/
	public bool IsDialogActive(DIALOG_TYPE type)
	{
		// ダイアログマネージャが無い
		if (m_DialogLayout == null)
		{
			// False before Start has created the switcher. Otherwise the answer comes from
			// ChkLayoutActive for that index.
			return false;
		}

		// 指定したダイアログを開いているか
		return m_DialogLayout.ChkLayoutActive((int)type);
	}

	/**	ダイアログにCloseのリクエストを送る
	@param	cDialogObj
	@return bool
	*/
	public bool DialogRequestClose(GameObject cDialogObj)
	{
		if (m_DialogLayout == null)
		{
			return false;
		}
		// Linear search over every type index, comparing each registered layout GameObject with
		// the argument by reference. The first match is closed by type; with no match the result
		// is false.
		for (int nLoopCnt = 0; nLoopCnt < (int)DIALOG_TYPE.TYPE_MAX; nLoopCnt++)
		{
			LayoutSwitchObj sSwitchObj = m_DialogLayout.GetLayoutSwitchObj(nLoopCnt);
			if( sSwitchObj == null )
			{
				// Indices with no registered layout are skipped.
				continue;
			}
			//	対象のダイアログを探す.
			if (sSwitchObj.m_LayoutGameObj == cDialogObj)
			{
				//	対象のダイアログを検索し閉じるために実行する
				return DialogRequestClose ((DIALOG_TYPE)nLoopCnt);
			}
		}
		return false;
	}

	/**	ダイアログにCloseのリクエストを送る
	@param	eDialogType
	@return bool
	*/
	public bool DialogRequestClose(DIALOG_TYPE eDialogType)
	{
		// すでに開いている場合
		if ((m_DialogLayout != null) && m_DialogLayout.ChkLayoutActive((int)eDialogType))
		{
			// Closing any dialog means switching to TYPE_EMPTY. Because of the ChkLayoutActive
			// check, asking to close a type that isn't active returns false and leaves the current
			// layout alone.
			m_DialogLayout.AddSwitchRequest((int)DIALOG_TYPE.TYPE_EMPTY, false);

			return true;
		}

		return false;
	}

	/**	リクエストのダイアログを表示する */
	Dialog DialogRequestOpen(DIALOG_TYPE eDialogType, bool bWallActive)
	{
		// Private path for dialogs with their own slot (age check, shop select). The steps run in
		// a set order: look up the slot, cast its component, call OpenRequest, then queue the
		// switch. Each failure logs and returns null.
		if (m_DialogLayout == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}

		LayoutSwitchObj cLayoutSwitchObj = m_DialogLayout.GetLayoutSwitchObj((int)eDialogType);
		if (cLayoutSwitchObj == null)
		{
			Debug.LogError("Dialog Error! - " + eDialogType);
			return null;
		}
		// Casts to the base Dialog, so it works with any registered subclass.
		Dialog cDialog = cLayoutSwitchObj.m_LayoutSwitchSeq as Dialog;
		if (cDialog == null)
		{
			Debug.LogError("Dialog Component Error! - " + eDialogType);
			return null;
		}


		// レイアウト準備
		cDialog.OpenRequest(bWallActive);

		// シーンを変える。
		bool bSwitch = Singleton<DialogManager>.Instance.m_DialogLayout.AddSwitchRequest((int)eDialogType, false);

		// When AddSwitchRequest refuses, the dialog has already received OpenRequest, yet null is
		// returned.
		if (!bSwitch)
		{
			Debug.LogError("Dialog SwitchRequest Error! - " + eDialogType);
			return null;
		}

		return cDialog;
	}

	/**	リクエストのダイアログを表示する */
	public Dialog DialogRequestOpen(MultiDialogStatus dialogStatus)
	{
		if (m_DialogLayout == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}

		LayoutSwitchObj cLayoutSwitchObj = m_DialogLayout.GetLayoutSwitchObj((int)DIALOG_TYPE.TYPE_MULTI);
		if (cLayoutSwitchObj == null)
		{
			Debug.LogError("Dialog Error! - " + DIALOG_TYPE.TYPE_MULTI);
			return null;
		}
		// Cast to MultiDialog because its OpenRequest takes the MultiDialogStatus.
		MultiDialog cDialog = cLayoutSwitchObj.m_LayoutSwitchSeq as MultiDialog;
		if (cDialog == null)
		{
			Debug.LogError("Dialog Component Error! - " + DIALOG_TYPE.TYPE_MULTI);
			return null;
		}


		// レイアウト準備
		cDialog.OpenRequest(dialogStatus);

		// シーンを変える。
		bool bSwitch = Singleton<DialogManager>.Instance.m_DialogLayout.AddSwitchRequest((int)DIALOG_TYPE.TYPE_MULTI, false);

		if (!bSwitch)
		{
			Debug.LogError("Dialog SwitchRequest Error! - " + DIALOG_TYPE.TYPE_MULTI);
			return null;
		}

		return cDialog;
	}

	/// <summary>
	/// Same steps as the multi overload, for the TYPE_FRIEND slot cast to DialogFriend.
	/// </summary>
	public Dialog DialogRequestOpen(DialogFriendStatus dialogStatus)
	{
		if (m_DialogLayout == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		LayoutSwitchObj cLayoutSwitchObj = m_DialogLayout.GetLayoutSwitchObj((int)DIALOG_TYPE.TYPE_FRIEND);
		if (cLayoutSwitchObj == null)
		{
			Debug.LogError("Dialog Error! - " + DIALOG_TYPE.TYPE_FRIEND);
			return null;
		}
		DialogFriend cDialog = cLayoutSwitchObj.m_LayoutSwitchSeq as DialogFriend;
		if (cDialog == null)
		{
			Debug.LogError("Dialog Component Error! - " + DIALOG_TYPE.TYPE_FRIEND);
			return null;
		}
		
		
		// レイアウト準備
		cDialog.OpenRequest(dialogStatus);
		
		// シーンを変える。
		bool bSwitch = Singleton<DialogManager>.Instance.m_DialogLayout.AddSwitchRequest((int)DIALOG_TYPE.TYPE_FRIEND, false);
		
		if (!bSwitch)
		{
			Debug.LogError("Dialog SwitchRequest Error! - " + DIALOG_TYPE.TYPE_FRIEND);
			return null;
		}
		
		return cDialog;
	}
	
	/// <summary>
	/// Same steps as the multi overload, for the TYPE_UNIT slot cast to DialogUnit.
	/// </summary>
	public Dialog DialogRequestOpen(DialogUnitStatus dialogStatus)
	{
		if (m_DialogLayout == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}

		LayoutSwitchObj cLayoutSwitchObj = m_DialogLayout.GetLayoutSwitchObj((int)DIALOG_TYPE.TYPE_UNIT);
		if (cLayoutSwitchObj == null)
		{
			Debug.LogError("Dialog Error! - " + DIALOG_TYPE.TYPE_UNIT);
			return null;
		}
		DialogUnit cDialog = cLayoutSwitchObj.m_LayoutSwitchSeq as DialogUnit;
		if (cDialog == null)
		{
			Debug.LogError("Dialog Component Error! - " + DIALOG_TYPE.TYPE_UNIT);
			return null;
		}


		// レイアウト準備
		cDialog.OpenRequest(dialogStatus);

		// シーンを変える。
		bool bSwitch = Singleton<DialogManager>.Instance.m_DialogLayout.AddSwitchRequest((int)DIALOG_TYPE.TYPE_UNIT, false);

		if (!bSwitch)
		{
			Debug.LogError("Dialog SwitchRequest Error! - " + DIALOG_TYPE.TYPE_UNIT);
			return null;
		}

		return cDialog;
	}
	
	/// <summary>
	/// Key variant: resolves the message key through GameTextUtil.GetText. The _Direct variants
	/// take text that has already been resolved.
	/// </summary>
	public static Dialog Open0B(string strMsgKey, bool bWall)
	{
		return Open0B_Direct(GameTextUtil.GetText(strMsgKey), bWall); 
	}
	
	public static Dialog Open0B_Direct(string strMsg, bool bWall)
	{
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		MultiDialogStatus sStat = new MultiDialogStatus();
		sStat.SetParamDialog0B(strMsg, bWall);
		
		Dialog cMultiDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(sStat);
		
		return cMultiDialog;
	}
	
	public static Dialog Open1B(string strTitleKey, string strMsgKey, string strBtnKey, bool bWall = true, bool bSE = true)
	{
		// Only the title and message keys are resolved here. The button key is passed on as a key
		// to SetParamDialog1B.
		return Open1B_Direct(GameTextUtil.GetText(strTitleKey), GameTextUtil.GetText(strMsgKey), strBtnKey, bWall, bSE);
	}
	
	public static Dialog Open1B_Direct(string strTitle, string strMsg, string strBtnKey, bool bWall = true, bool bSE = true)
	{
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		MultiDialogStatus sStat = new MultiDialogStatus();
		sStat.SetParamDialog1B(strTitle, strMsg, strBtnKey, bWall);

		// No SE Setting
		if (!bSE) {
			sStat.button_se = SEID.SE_NONE;
			sStat.backbutton_se = SEID.SE_NONE;
		}
		
		Dialog cMultiDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(sStat);
		
		return cMultiDialog;
	}
	
	public static Dialog Open2B(string strTitleKey, string strMsgKey, string strBtnKey1, string strBtnKey2, bool bWall = true, bool bSE = true)
	{
		return Open2B_Direct(GameTextUtil.GetText(strTitleKey), GameTextUtil.GetText(strMsgKey), strBtnKey1, strBtnKey2, bWall, bSE);
	}

	/// <summary>
	/// Unlike Open2B, bWall and bSE have no defaults here and must be given.
	/// </summary>
	public static Dialog Open2B_Direct(string strTitle, string strMsg, string strBtnKey1, string strBtnKey2,
	                                          bool bWall, bool bSE)
	{
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		MultiDialogStatus sStat = new MultiDialogStatus();
		sStat.SetParamDialog2B(strTitle, strMsg, strBtnKey1, strBtnKey2, bWall);
		
		// No SE Setting
		if (!bSE) {
			sStat.button_se = SEID.SE_NONE;
			sStat.backbutton_se = SEID.SE_NONE;
		}
		
		Dialog cMultiDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(sStat);
		
		return cMultiDialog;
	}

	public static Dialog Open2B2(string strTitleKey, string strMsgKey, string strBtnKey1, string strBtnKey2, bool bWall = true, bool bSE = true)
	{
		return Open2B2_Direct(GameTextUtil.GetText(strTitleKey), GameTextUtil.GetText(strMsgKey), strBtnKey1, strBtnKey2, bWall, bSE);
	}
	
	public static Dialog Open2B2_Direct(string strTitle, string strMsg, string strBtnKey1, string strBtnKey2, 
	                                          bool bWall, bool bSE)
	{
		// Forwards every argument unchanged, so this produces the same dialog as Open2B_Direct.
		return Open2B_Direct (strTitle, strMsg, strBtnKey1, strBtnKey2, bWall, bSE);
	}

	public static Dialog Open1B_Middle(string strTitleKey, string strMsgKey, string strBtnKey1, bool bWall, bool bSE)
	{
		// Title and message keys are resolved, while the button key is passed as a key, as in
		// Open1B.
		return Open1B_Middle_Direct(GameTextUtil.GetText(strTitleKey), GameTextUtil.GetText(strMsgKey), strBtnKey1, bWall, bSE);
	}
	
	public static Dialog Open1B_Middle_Direct(string strTitle, string strMsg, string strBtnKey1, bool bWall, bool bSE)
	{
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		MultiDialogStatus sStat = new MultiDialogStatus();
		sStat.SetParamDialog1BMiddle(strTitle, strMsg, strBtnKey1, bWall);

		// No SE Setting
		if (!bSE) {
			sStat.button_se = SEID.SE_NONE;
			sStat.backbutton_se = SEID.SE_NONE;
		}
		
		Dialog cMultiDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(sStat);
		
		return cMultiDialog;
	}
	
	public static Dialog Open2B_Middle(string strTitleKey, string strMsgKey, string strBtnKey1, string strBtnKey2, bool bWall, bool bSE)
	{
		return Open2B_Middle_Direct(GameTextUtil.GetText(strTitleKey), GameTextUtil.GetText(strMsgKey), strBtnKey1, strBtnKey2, bWall, bSE);
	}
	
	public static Dialog Open2B_Middle_Direct(string strTitle, string strMsg, string strBtnKey1, string strBtnKey2, bool bWall, bool bSE)
	{
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		MultiDialogStatus sStat = new MultiDialogStatus();
		sStat.SetParamDialog2BMiddle(strTitle, strMsg, strBtnKey1, strBtnKey2, bWall);
		
		// No SE Setting
		if (!bSE) {
			sStat.button_se = SEID.SE_NONE;
			sStat.backbutton_se = SEID.SE_NONE;
		}
		
		Dialog cMultiDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(sStat);
		
		return cMultiDialog;
	}

	
	
	/// <summary>
	/// Has no bSE parameter, so the button sounds are whatever SetParamDialog2BBig sets.
	/// </summary>
	public static Dialog Open2B_Big_Direct(string strTitle, string strMsg, string strBtnKey1, string strBtnKey2, bool bWall = true)
	{
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		MultiDialogStatus sStat = new MultiDialogStatus();
		sStat.SetParamDialog2BBig(strTitle, strMsg, strBtnKey1, strBtnKey2, bWall);
		
		Dialog cMultiDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(sStat);
		
		return cMultiDialog;
	}
	
	// ダイアログ所体置き場

	
	
	/** ゲーム内コンティニュー */
	public static Dialog OpenInGameContinue(int nStoneCt)
	{
		// The stone count picks the message and first button: 0 gives the NOTIP message and
		// button, any other count the normal ones. The second button is the same in both. In both
		// branches the count is formatted into the message, e.g. 5 fills its {0}. Opened with the
		// wall off and SE on.
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		
		string strTitle = GameTextUtil.GetText("INGAME_CONTINUE_TITLE");
		string strMsg = string.Empty;
		string strKey1 = string.Empty;
		string strKey2 = string.Empty;
		
		if (nStoneCt == 0) 
		{
			strMsg = GameTextUtil.GetText("INGAME_CONTINUE_NOTIP_MSG");
			strKey1 = "INGAME_CONTINUE_NOTIP_BTN";
			strKey2 = "INGAME_CONTINUE_BTN_2";
			strMsg = string.Format(strMsg, nStoneCt);
		}
		else
		{
			strMsg = GameTextUtil.GetText("INGAME_CONTINUE_MSG");
			strKey1 = "INGAME_CONTINUE_BTN_1";
			strKey2 = "INGAME_CONTINUE_BTN_2";
			strMsg = string.Format(strMsg, nStoneCt);
		}
		
		return Open2B_Direct(strTitle, strMsg, strKey1, strKey2, false, true);
	}
	
	/** ゲーム内リセット */
	public static Dialog OpenInGameReset(int nFloorNum, int nFloorMax, int nFloorDisplay, int nStoneCt)
	{
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		
		string strTitle = string.Empty;
		string strMsg = string.Empty;
		string strKey1 = string.Empty;
		string strKey2 = string.Empty;
		
		// The final-floor texts are used when the displayed floor equals nFloorMax. Only the
		// message is formatted there, with the stone count; the title is used as looked up.
		if (nFloorDisplay == nFloorMax) 
		{
			strTitle = GameTextUtil.GetText("INGAME_RESET_FINAL_TITLE");
			strMsg = GameTextUtil.GetText("INGAME_RESET_FINAL_MSG");
			strKey1 = "INGAME_RESET_FINAL_BTN_1";
			strKey2 = "INGAME_RESET_FINAL_BTN_2";
			strMsg = string.Format(strMsg, nStoneCt);
		}
		else
		{
			strTitle = GameTextUtil.GetText("INGAME_RESET_TITLE");
			strMsg = GameTextUtil.GetText("INGAME_RESET_MSG");
			strKey1 = "INGAME_RESET_BTN_1";
			strKey2 = "INGAME_RESET_BTN_2";

			string strF = string.Empty;
			// A negative displayed floor becomes "B" plus its absolute value, e.g. -3 gives "B3";
			// 0 or above is written as is, e.g. 2 gives "2". The result fills the title and the
			// stone count fills the message.
			if (nFloorDisplay < 0) {
				strF = "B"+ Mathf.Abs(nFloorDisplay);
			} else {
				strF = nFloorDisplay.ToString();
			}

			strTitle = string.Format(strTitle, strF);
			strMsg = string.Format(strMsg, nStoneCt);
		}
		
		return Open2B_Direct(strTitle, strMsg, strKey1, strKey2, false, true);
	}
	
	/** ゲーム内リセット確認のみ */
	public static Dialog OpenInGameResetFix(int nStoneCt)
	{
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		string strTitle = GameTextUtil.GetText("INGAME_RESET_AGREE_TITLE");
		string strMsg = string.Empty;
		string strKey1 = string.Empty;
		string strKey2 = string.Empty;
		// A count of 0 picks the NOTIP message and first button. The second button is BTN_IIE
		// either way, and the count is formatted into the message in both branches.
		if (nStoneCt == 0) 
		{
			strMsg = GameTextUtil.GetText("INGAME_RESET_AGREE_NOTIP_MSG");
			strKey1 = "INGAME_RESET_AGREE_NOTIP_BTN";
			strKey2 = "BTN_IIE";
			strMsg = string.Format(strMsg, nStoneCt);
		}
		else
		{
			strMsg = GameTextUtil.GetText("INGAME_RESET_AGREE_MSG");
			strKey1 = "INGAME_RESET_FIX_BTN_1";
			strKey2 = "BTN_IIE";
			strMsg = string.Format(strMsg, nStoneCt);
		}
		
		return Open2B_Direct(strTitle, strMsg, strKey1, strKey2, false, true);
	}
	
	/** サーバー情報ダイアログ */
	public static Dialog OpenServer(ServerDataDefine.SERVER_API eAPIType)
	{
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		// No text lookup: the message is the enum value's name in parentheses, shown with the wall
		// off.
		string strMsg = "(" + eAPIType + ")";
		
		return Open0B_Direct(strMsg, false);
	}
	
	/** error ダイアログ */
	public static Dialog OpenError(uint unErrorCode)
	{
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		// The error code is formatted into the looked-up text, which SetParamDialogError then
		// uses.
		string strMsg = GameTextUtil.GetText("ERROR_MSG_CANCEL");
		strMsg = string.Format(strMsg, unErrorCode);
		
		MultiDialogStatus sStat = new MultiDialogStatus();
		sStat.SetParamDialogError(strMsg);
		
		Dialog cMultiDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(sStat);
		
		return cMultiDialog;
	}

	// 通信メッセージ
	public static Dialog OpenMsgWindow(string strKeyTitle, string strKeyDetail)
	{
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		// Both keys are resolved here before being forwarded. OpenMsgWindow_Direct repeats the
		// manager null check.
		string strTitle = GameTextUtil.GetText(strKeyTitle);
		string strMsg = GameTextUtil.GetText(strKeyDetail);

		Dialog cDialog = OpenMsgWindow_Direct(strTitle, strMsg);

		return cDialog;
	}

	
	// 通信メッセージ ダイレクト
	public static Dialog OpenMsgWindow_Direct(string strTitle, string strMsg)
	{
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		MultiDialogStatus sStat = new MultiDialogStatus();
		sStat.SetParamMsgWindow(strTitle, strMsg);
		
		Dialog cMultiDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(sStat);
		
		return cMultiDialog;
		
	}

	/** ショップ不足ダイアログ */
	public static Dialog OpenShopShort(bool bSafetyWall)
	{
		// ダイアログマネージャが存在しない
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}

		Dialog cDialog = null;

		// Opens a two-button dialog with fixed keys through the key variant, with wall and SE both
		// passed as true.
		cDialog = Open2B("DIALOG_SHOP_SHORT_TITLE", "DIALOG_SHOP_SHORT_DETAIL", "BTN_HAI", "BTN_IIE", true, true);

		return cDialog;
	}

	/** 年齢制限未入力系 */
	public static Dialog OpenAgeVerification(bool bSafetyWall)
	{
		// ダイアログマネージャが存在しない
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		// Uses the dedicated age-check slot, not the multi slot, with bWallActive set to true.
		Dialog cDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(DIALOG_TYPE.TYPE_INGAME_SHOP_AGE_CHK, true);

		return cDialog;
	}

	/** 年齢制限未入力系 アンダーのみ */
	public static Dialog OpenAgeVerificationUnder(bool bSafetyWall)
	{
		// ダイアログマネージャが存在しない
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		// ダイアログ作成.
		MultiDialogStatus sStat = new MultiDialogStatus();
		sStat.SetParamDialog2B(GameTextUtil.GetText("SHOP_PERMIT_CHK_TITLE"), GameTextUtil.GetText("SHOP_PERMIT_CHK_DETAIL"), "BTN_HAI", "BTN_IIE", true);
		// Only the button SE is cleared; the back-button SE stays as SetParamDialog2B left it.
		sStat.button_se = SEID.SE_NONE;
		Dialog cDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(sStat);
		
		return cDialog;
	}

	/** 課金購入用　共通ダイアログ表示 */
	public static Dialog OpenShopBuySelect(bool bSafetyWall)
	{
		// ダイアログマネージャが存在しない
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		// Uses the dedicated shop-select slot with bWallActive set to true.
		Dialog cDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(DIALOG_TYPE.TYPE_INGAME_SHOP_SELECT, true);

		return cDialog;
	}


	/** フレンド */
	public static Dialog OpenFriend(DialogFriendStatus dialogStatus)
	{
		// ダイアログマネージャが存在しない
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		// Forwards to the friend overload, which opens the TYPE_FRIEND slot.
		Dialog cDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(dialogStatus);

		return cDialog;
	}


	
	/** タイトルに戻るダイアログ */
	public static Dialog OpenGotoTitle()
	{
		// ダイアログマネージャが存在しない
		if (Singleton<DialogManager>.Instance == null)
		{
			Debug.LogError("DialogManager Error!!");
			return null;
		}
		
		MultiDialogStatus sStat = new MultiDialogStatus();
		sStat.SetParamDialog2B(GameTextUtil.GetText("BACKBTN_GOTO_TITLE"), GameTextUtil.GetText("BACKBTN_GOTO_TITLE_DETAIL"), "BTN_HAI", "BTN_IIE", true);
		// The back key triggers button 02, the BTN_IIE button, and plays SE_MENU_RET.
		sStat.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_02;
		sStat.backkey_se = SEID.SE_MENU_RET;
		
		Dialog cMultiDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(sStat);
		
		return cMultiDialog;
	}

}
