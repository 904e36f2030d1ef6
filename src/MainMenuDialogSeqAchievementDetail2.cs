/// <summary>
/// アチーブメント詳細ダイアログシーケンス.
/// </summary>
public class MainMenuDialogSeqAchievementDetail2 : LayoutSwitchSeq {
#region プロパティ
	/// <summary>ボタン -はい-.</summary>
	private const int LINKER_BUTTON_YES = 0;
	/// <summary>ボタン -いいえ-.</summary>
	private const int LINKER_BUTTON_NO  = 1;
	/// <summary>ボタン -戻る-.</summary>
	private const int LINKER_BUTTON_RET = 2;
	/// <summary>ボタン -試してみる-.</summary>
	private const int LINKER_BUTTON_TRY = 3;
	/// <summary>ボタン -戻る 2-.</summary>
	private const int LINKER_BUTTON_RET2 = 4;
	/// <summary>ダイアログ タイトル.</summary>
	private const int LINKER_DIALOG_TITLE = 5;
	/// <summary>ダイアログ コメント本体.</summary>
	private const int LINKER_DIALOG_COMMENT = 6;
	/// <summary>ダイアログ メッセージ本体.</summary>
	private const int LINKER_DIALOG_MESSAGE = 7;
	/// <summary>ダイアログ ミッションタイトル.</summary>
	private const int LINKER_DIALOG_MISSION = 8;
	/// <summary>ダイアログ プレゼントアイコン.</summary>
	private const int LINKER_DIALOG_PRESENT_ICON = 9;
	/// <summary>リンカー最大数.</summary>
	private const int LINKER_MAX = 10;

	/// <summary>プレゼント種別.</summary>
	private const int PRESENT_TYPE_DEFAULT = 0;
	/// <summary>
	/// Present type codes are matched against MasterDataPresent.present_type in both switches of
	/// LayoutSwitchSetting. No constant here has the value 4, so type 4 gets an empty reward label
	/// and keeps the default zenvitia_icon sprite.
	/// </summary>
	private const int PRESENT_TYPE_COIN = 1;
	private const int PRESENT_TYPE_FRIEND_POINT = 2;
	private const int PRESENT_TYPE_TIP = 3;
	private const int PRESENT_TYPE_TIP2 = 5;
	private const int PRESENT_TYPE_DIVINE = 6;
	private const int PRESENT_TYPE_UNIT = 7;
	private const int PRESENT_TYPE_TICKET = 8;
	private const int PRESENT_TYPE_PARTY_PRESET = 9;

	/// <summary>アチーブメントオープン通信用UniqueID.</summary>
	private uint m_PacketUniqueID = 0;
	/// <summary>通信エラーダイアログコントロールポインタ.</summary>
	private Dialog m_PacketErrDialog = null;
	/// <summary>アチーブメント受け取り数.</summary>
	private ServerDataDefine.RecvAchievementCount m_AchievementCount = null;
	/// <summary>リンカーオブジェクト.</summary>
	private UnityEngine.GameObject[] m_LinkerObject = new UnityEngine.GameObject[LINKER_MAX];
#endregion
	
	/// <summary>
	/// 開始.
	/// </summary>
	protected override void Start()
	{
		// base.Start runs first, and then the child nodes are cached. Update compares touched
		// objects against these cached references by identity, and LayoutSwitchSetting toggles and
		// labels them through the same slots.
		base.Start();
		
		m_LinkerObject[LINKER_BUTTON_YES] = UnityUtil.GetChildNode(this.gameObject, "ButtonYes");
		m_LinkerObject[LINKER_BUTTON_NO]  = UnityUtil.GetChildNode(this.gameObject, "ButtonNo");
		m_LinkerObject[LINKER_BUTTON_RET] = UnityUtil.GetChildNode(this.gameObject, "ButtonRet");
		m_LinkerObject[LINKER_BUTTON_TRY] = UnityUtil.GetChildNode(this.gameObject, "ButtonTry");
		m_LinkerObject[LINKER_BUTTON_RET2] = UnityUtil.GetChildNode(this.gameObject, "ButtonRet2");
		m_LinkerObject[LINKER_DIALOG_TITLE] = UnityUtil.GetChildNode(this.gameObject, "_PageTitle");
		m_LinkerObject[LINKER_DIALOG_COMMENT] = UnityUtil.GetChildNode(this.gameObject, "_PageMsg");
		// GroupReward and GroupMission both hold a child named ElemValue, so the parent group name
		// is what separates the reward label from the mission label.
		m_LinkerObject[LINKER_DIALOG_MESSAGE] = UnityUtil.GetChildNode(this.gameObject, "GroupReward", "ElemValue");
		m_LinkerObject[LINKER_DIALOG_MISSION] = UnityUtil.GetChildNode(this.gameObject, "GroupMission", "ElemValue");
		m_LinkerObject[LINKER_DIALOG_PRESENT_ICON] = UnityUtil.GetChildNode(this.gameObject, "PresentIcon");
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void Update()
	{
		// After the layout switch reports ready, the work follows a fixed priority. An open error
		// dialog comes first, then a pending request, and each of these returns early, so button
		// and back input are only handled when neither is active.
		if(LayoutSwitchUpdate() == false)
			return;
		if(m_PacketErrDialog != null) {
			// If a dialog button was pressed, only the reference is dropped. The back trigger
			// closes the dialog here before dropping it. In both cases normal input resumes on the
			// next frame.
			if(m_PacketErrDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
				m_PacketErrDialog = null;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			} else if(Input2DManager.Instance.m_BackButonInputTrigger == true) {
				m_PacketErrDialog.Close();
				m_PacketErrDialog = null;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
			return;
		}
		//通信中
		if(m_PacketUniqueID != 0) {
			// The request is polled once per frame until it reports finished. Until then the frame
			// ends here.
			if(ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false)
				return;
			PacketDataResult packet = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
			// A null result and a non-success API code both open the same generic error dialog and
			// reset the id, so the request is no longer polled.
			if(packet == null) {
				//通信エラー
				m_PacketErrDialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
				return;
			}
			if(packet.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS) {
				//通信エラー
				m_PacketErrDialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
				return;
			}
			// Success needs the response to list at least one opened achievement. A success code
			// with a null or empty achievement_opened falls through to the expiry dialog below.
			bool success = false;
			if(ServerDataParam.m_RecvPacketOpenAchievdement != null &&
			   ServerDataParam.m_RecvPacketOpenAchievdement.result != null) {
				//プレイヤーデータを格納
				if(ServerDataParam.m_RecvPacketOpenAchievdement.result.player != null) {
					// The returned player record replaces the stored one, then ConvertPartyAssing
					// is called on the same admin.
					Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketOpenAchievdement.result.player;
					Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
				}
				//開けたアチーブメント
				if(ServerDataParam.m_RecvPacketOpenAchievdement.result.achievement_opened != null &&
				   ServerDataParam.m_RecvPacketOpenAchievdement.result.achievement_opened.Length > 0) {
					success = true;
				}
				//開けたアチーブメントの情報を更新
				if(ServerDataParam.m_RecvPacketOpenAchievdement.result.achievement_opened != null) {
					// Each opened id is found by a linear search over the converted master list by
					// fix_id, and only the first match is marked S1_T1_E1_S1. LayoutSwitchSetting
					// shows that state as acquired. Ids with no master entry are skipped.
					for(int i = 0;i < ServerDataParam.m_RecvPacketOpenAchievdement.result.achievement_opened.Length; i++) {
						for(int j = 0;j < Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted.Length; j++) {
							if(ServerDataParam.m_RecvPacketOpenAchievdement.result.achievement_opened[i] == Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted[j].fix_id) {
								Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted[j].server_state = (uint)ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S1;
								break;
							}
						}
					}
				}
			}
			// The received packet is cleared and the id reset before either outcome is handled, so
			// neither the success path nor the expiry path leaves request state behind.
			ServerDataParam.m_RecvPacketOpenAchievdement = null;
			m_PacketUniqueID = 0;
			if(success == false) {
				//コンプリートボーナス受け取り期限切れ処理
				m_PacketErrDialog = DialogManager.Open1B("ACHIEVEMENT_ERR_DIALOG_OVER", "ACHIEVEMENT_ERR_DIALOG_OVER_MSG", "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
				return;
			}
			//コンプリートボーナスシーケンスに移行
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_ACHIEVEMENT_LIST;
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK2);
			m_PacketUniqueID = 0;
			return;
		}
		//戻るボタン
		if(Input2DManager.Instance.m_BackButonInputTrigger == true) {
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
			//アンサーシーケンスに戻る
			MainMenuParam.m_AchievementDetail_AnswerOpen = false;
			MainMenuParam.m_AchievementDetail_AnswerWait = true;
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
		}
		if(Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
			//はい
			if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_YES]) {
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				//選択中のアチーブメントをオープンする通信
				uint[] open_id = new uint[1];
				open_id[0] = MainMenuParam.m_AchievementDetail_FixID;
				m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_AchievementOpen(open_id);
			}
			//いいえ
			if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_NO]) {
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				//アンサーシーケンスに戻る
				MainMenuParam.m_AchievementDetail_AnswerOpen = false;
				MainMenuParam.m_AchievementDetail_AnswerWait = true;
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			//戻る
			if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_RET]) {
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				//アンサーシーケンスに戻る
				MainMenuParam.m_AchievementDetail_AnswerOpen = false;
				MainMenuParam.m_AchievementDetail_AnswerWait = true;
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
		}
	}
	
	/// <summary>
	/// レイアウトスイッチ開閉時処理.
	/// </summary>
	/// <param name="bActive">true : 開く, false : 閉じる.</param>
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		
		// Labels and buttons are only filled when the dialog opens. Closing just runs the base
		// handling.
		if(bActive == false)
			return;
		//マスタから情報を取得
		MasterDataAchievementConverted master = MasterDataUtil.GetAchievementParamFromID(MainMenuParam.m_AchievementDetail_FixID);
		if(master == null) {
			UnityEngine.Debug.LogError("Achievement Error!");
			return;
		}
		//目標値のカウンターを計算
		uint counter = 0;
		// The remaining count is clamped at zero because the fields are uint and the subtraction
		// would wrap. For example, param_2 10 and counter 3 give 7, while counter 12 gives 0
		// instead of a value near 4294967295.
		if(master.achievement_param_2 > master.counter)
			counter = master.achievement_param_2 - master.counter;
		else
			counter = 0;
		//情報を反映
		switch((ServerDataDefine.ACHIEVEMENT_STATE)master.server_state) {
		// State NONE changes no buttons or labels.
		case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_NONE:
			break;
		// Condition not met: only Return is shown. The comment label is written only for types 13
		// and 14, using the remaining count. Other types keep the earlier comment text.
		case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T0_E0_S0:				//条件未達成
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_YES], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_NO],  false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_RET], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_TRY], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_RET2], false);
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_TITLE],   GameTextUtil.GetText("ACHIEVEMENT_DIALOG_CHECK_TITLE"));
			if(master.achievement_type == (uint)ServerDataDefine.ACHIEVEMENT_TYPE.ACHIEVEMENT_TYPE13)
				UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_COMMENT],
				                          string.Format(GameTextUtil.GetText("ACHIEVEMENT_DIALOG_LATER_CLEAR_COUNT_MSG"), counter));
			else if(master.achievement_type == (uint)ServerDataDefine.ACHIEVEMENT_TYPE.ACHIEVEMENT_TYPE14)
				UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_COMMENT],
				                          string.Format(GameTextUtil.GetText("ACHIEVEMENT_DIALOG_LATER_UNIT_COUNT_MSG"), counter));
			break;
		// Condition met: Yes and No are shown, and Yes sends the open request in Update.
		case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E0_S0:				//条件達成
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_YES], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_NO],  true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_RET], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_TRY], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_RET2], false);
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_TITLE],   GameTextUtil.GetText("ACHIEVEMENT_DIALOG_CHECK_CLEARED_TITLE"));
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_COMMENT], GameTextUtil.GetText("ACHIEVEMENT_DIALOG_CHECK_CLEARED_MSG"));
			break;
		// This state is displayed exactly like the condition-met state, so Yes can also send the
		// open request from here.
		case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S0:
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_YES], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_NO],  true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_RET], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_TRY], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_RET2], false);
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_TITLE],   GameTextUtil.GetText("ACHIEVEMENT_DIALOG_CHECK_CLEARED_TITLE"));
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_COMMENT], GameTextUtil.GetText("ACHIEVEMENT_DIALOG_CHECK_CLEARED_MSG"));
			break;
		// Already acquired. This is the state Update writes into the master entry after a
		// successful open, and only Return is shown.
		case ServerDataDefine.ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S1:
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_YES], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_NO],  false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_RET], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_TRY], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_RET2], false);
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_TITLE],   GameTextUtil.GetText("ACHIEVEMENT_DIALOG_ACQUIRED_TITLE"));
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_COMMENT], GameTextUtil.GetText("ACHIEVEMENT_DIALOG_ACQUIRED_MSG"));
			break;
		}
		// Opening the dialog resets the request id, so Update starts idle rather than polling an
		// earlier request.
		m_PacketUniqueID = 0;
		//表彰の情報を表示
		string explain_str = string.Empty;
		//報酬は最大３つで管理だけど１つしかいらないのでIndex0に紐付いてる情報を表示
		if(master.present_ids == null || master.present_ids.Length <= 0) {
			//報酬が存在しない.
			UnityEngine.Debug.LogError("AchievementMaster.present_ids None!");
		} else {
			MasterDataPresent present_param = MasterDataUtil.GetPresentParamFromID(master.present_ids[0]);
			if(present_param != null) {
				UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_MISSION], master.draw_msg);
				string str = string.Empty;
				// Builds the short reward text from present_param1. Both tip types share one text
				// key, and unit presents show the character name looked up from that id. Divine,
				// type 0 and unlisted types end with an empty string.
				switch(present_param.present_type) {
				case PRESENT_TYPE_COIN:
					str = string.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_COIN"), present_param.present_param1);
					break;
				case PRESENT_TYPE_FRIEND_POINT:
					str = string.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_FP"), present_param.present_param1);
					break;
				case PRESENT_TYPE_TIP:
					str = string.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_TIP"), present_param.present_param1);
					break;
				case PRESENT_TYPE_TIP2:
					str = string.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_TIP"), present_param.present_param1);
					break;
				case PRESENT_TYPE_DIVINE:
					str = string.Empty;
					break;
				case PRESENT_TYPE_UNIT:
					str = string.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_UNIT"), MasterDataUtil.GetCharaNameFromID((uint)present_param.present_param1));
					break;
				case PRESENT_TYPE_TICKET:
					str = string.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_TICKET"), present_param.present_param1);
					break;
				case PRESENT_TYPE_PARTY_PRESET:
					str = string.Format(GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_PARTY_PRESET"), present_param.present_param1);
					break;
				}
				UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_MESSAGE], str);
				//表示の設定
				string icon_name = "zenvitia_icon";
				UIAtlas icon_atlas = Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlas;
				switch(present_param.present_type) {
				case PRESENT_TYPE_DEFAULT:
					icon_name = "zenvitia_icon";
					break;
				case PRESENT_TYPE_COIN:
					icon_name = "coin_icon";
					break;
				case PRESENT_TYPE_FRIEND_POINT:
					icon_name = "friend_point_icon";
					break;
				case PRESENT_TYPE_TIP:
					icon_name = "tip_icon";
					break;
				case PRESENT_TYPE_TIP2:
					icon_name = "tip_icon";
					break;
				case PRESENT_TYPE_DIVINE:
					icon_name = "divine1";
					break;
				case PRESENT_TYPE_TICKET:
					icon_name = "casino_ticket";
					break;
				case PRESENT_TYPE_PARTY_PRESET:
					icon_name = "divine1";
					break;
				case PRESENT_TYPE_UNIT:
					MasterDataParamChara param = MasterDataUtil.GetCharaParamFromID((uint)present_param.present_param1);
					icon_atlas = ResidentResourceUtil.GetCharaIconAtlas(param.fix_id, false);
					icon_name = ResidentResourceUtil.GetCharaIconSpriteName(param.fix_id);
					break;
				}
				UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_DIALOG_PRESENT_ICON], icon_atlas, icon_name);
			}
		}
	}
}
