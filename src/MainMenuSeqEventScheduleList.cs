/*
 * Lists events linked to master area records in two modes, chosen by the shared flag
 * MainMenuParam.m_EventScheduleListOpenPageOn: running events, whose rows open the area URL in a
 * web view, and upcoming events, whose rows carry a push-notification switch saved through
 * LocalSaveManager. Start caches the child objects once. PageSwitchSetting rebuilds the rows on
 * each activation that is not a back-return. Update polls Input2DManager every frame for row taps,
 * tab taps and back input. A tab tap sets the shared flag and requests this same sequence again,
 * so the rebuild in PageSwitchSetting picks up the new mode.
 */
using UnityEngine;
using System;

/// <summary>
/// メインメニューシーケンス - イベントスケジュール
/// </summary>
public class MainMenuSeqEventScheduleList : MainMenuSeq
{
	/// <summary>
	/// One row of the list, holding the event record, the area it came from, and the instantiated
	/// row object. m_EventPushSwitch is only created on the upcoming page; on the running page it
	/// is set to null, so Update's switch handling skips those rows.
	/// </summary>
	public class EventScheduleInfo
	{
		public GameObject m_GameObjectRoot;
		
		public MasterDataEvent m_MasterDataEvent;
		public uint m_AreaId;
		public string m_AreaName = string.Empty;
		public string m_AreaUrl = string.Empty;
		
		public MainMenuPartsEventPushSwitch m_EventPushSwitch;
	}

	/// <summary>
	/// Indexes into m_LinkerObject; LINKER_MAX sizes that array, so a new index must stay below it
	/// or LINKER_MAX must grow.
	/// </summary>
	private const int		LINKER_BACK					= 0;
	private const int		LINKER_LIST_TITLE			= 1;
	private const int		LINKER_SWITCH_OPEN			= 2;
	private const int		LINKER_SWITCH_OPEN_MSG		= 3;
	private const int		LINKER_SWITCH_OPEN_SELECT	= 4;
	private const int		LINKER_SWITCH_YOTEI			= 5;
	private const int		LINKER_SWITCH_YOTEI_MSG		= 6;
	private const int		LINKER_SWITCH_YOTEI_SELECT	= 7;
	private const int		LINKER_LIST_EMPTY			= 8;
	private const int		LINKER_MAX					= 9;

	private const bool		PAGE_OPEN_FLG				= true;
	private const bool		PAGE_HOLDING_FLG			= false;
	
	private GameObject						m_DraggablePanelObj;
	/// <summary>
	/// Added to the draggable panel in Start; while its m_DraggablePanelMoved is set, Update
	/// ignores row taps so that a drag is not read as a selection.
	/// </summary>
	private DraggablePanelMoveCheck			m_DraggablePanelChk;
	
	private GameObject						m_DragNGUIGridObj					= null;
	private UIGrid							m_DragNGUIGrid						= null;
	
	private GameObject[]			m_LinkerObject			= new GameObject[LINKER_MAX];
	
	/// <summary>
	/// Replaced by a newly sorted list in PageSwitchSetting, so references to the old list object
	/// are not kept across rebuilds.
	/// </summary>
	private TemplateList<EventScheduleInfo>	m_EventScheduleList					= new TemplateList<EventScheduleInfo>();
	
	public MainMenuSeqEventScheduleList ()
	{
	}
	
    protected override void Start ()
	{
		base.Start();
		
		// The back target is the page title object; Update compares the released touch object
		// against this entry by reference.
		m_LinkerObject[LINKER_BACK]						= UnityUtil.GetChildNode(gameObject, "PageTitle");
		m_LinkerObject[LINKER_LIST_TITLE]				= UnityUtil.GetChildNode(gameObject, "EventListTitle");
		m_LinkerObject[LINKER_SWITCH_OPEN]				= UnityUtil.GetChildNode(gameObject, "SwitchOpenBtnCollide");
		// The message and frame lookups search under the switch buttons found just above, so those
		// buttons must be looked up first.
		m_LinkerObject[LINKER_SWITCH_OPEN_MSG]			= UnityUtil.GetChildNode(m_LinkerObject[LINKER_SWITCH_OPEN], "SwitchBtnMsg");
		m_LinkerObject[LINKER_SWITCH_OPEN_SELECT]		= UnityUtil.GetChildNode(m_LinkerObject[LINKER_SWITCH_OPEN], "SwitchBtnFrame");
		m_LinkerObject[LINKER_SWITCH_YOTEI]				= UnityUtil.GetChildNode(gameObject, "SwitchYoteiBtnCollide");
		m_LinkerObject[LINKER_SWITCH_YOTEI_MSG]			= UnityUtil.GetChildNode(m_LinkerObject[LINKER_SWITCH_YOTEI], "SwitchBtnMsg");
		m_LinkerObject[LINKER_SWITCH_YOTEI_SELECT]		= UnityUtil.GetChildNode(m_LinkerObject[LINKER_SWITCH_YOTEI], "SwitchBtnFrame");
		m_LinkerObject[LINKER_LIST_EMPTY]				= UnityUtil.GetChildNode(gameObject, "ListEmptyLabel");
		
		m_DragNGUIGridObj = UnityUtil.GetChildNode(gameObject, "UIGrid");
		m_DraggablePanelObj = UnityUtil.GetChildNode(gameObject, "UIDraggablePanel");
		
		// Without the panel the check component is not added, and Update then treats every tap as
		// a non-drag.
		if(m_DraggablePanelObj != null){
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
	}

	private void Update ()
	{
		// Input is only handled once the page switch has finished and reports ready.
		if(!PageSwitchUpdate()){
			return;
		}
		
		// While the web view or a multi dialog is open, taps meant for them must not also reach
		// the list underneath.
		if(Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_WEBVIEW_INFO)){
			return;
		}
		
		if(Singleton<DialogManager>.Instance.IsDialogActive(DIALOG_TYPE.TYPE_MULTI)){
			return;
		}

		if(m_DraggablePanelChk == null || !m_DraggablePanelChk.m_DraggablePanelMoved){
			//選択もの開いて リンククリック
			if(Input2DManager.Instance
			&& (Input2DManager.Instance.m_TouchObjectRelease != null)
			&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
			{

				// Running page: the released object is matched against each row root, and a row
				// without a URL ends this frame's handling entirely, including the tab and back
				// checks below.
				if(MainMenuParam.m_EventScheduleListOpenPageOn){
					for(int i = 0; i < m_EventScheduleList.m_BufferSize; i++){
						if(m_EventScheduleList[i] == null
						|| m_EventScheduleList[i].m_MasterDataEvent == null
						|| m_EventScheduleList[i].m_GameObjectRoot == null){
							continue;
						}
						
						if(Input2DManager.Instance.m_TouchObjectRelease != m_EventScheduleList[i].m_GameObjectRoot){
							continue;
						}
						
						//リンク
						if(m_EventScheduleList[i].m_AreaUrl == null || m_EventScheduleList[i].m_AreaUrl == string.Empty){
							return;
						}
						
						// The URL is handed over through MainMenuParam, which the web view dialog
						// started on the next line reads.
						MainMenuParam.m_DialogWebViewURL = m_EventScheduleList[i].m_AreaUrl;
	                    Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_WEBVIEW_INFO);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
					}
				}else if(!MainMenuParam.m_EventScheduleListOpenPageOn){
					// Upcoming page: the hit test goes through the row's push switch, not the row
					// root, so only the switch part of a row reacts.
					for(int i = 0; i < m_EventScheduleList.m_BufferSize; i++){
						if(m_EventScheduleList[i] == null
						|| m_EventScheduleList[i].m_MasterDataEvent == null
						|| m_EventScheduleList[i].m_GameObjectRoot == null
						|| m_EventScheduleList[i].m_EventPushSwitch == null){
							continue;
						}
						
						if(!m_EventScheduleList[i].m_EventPushSwitch.IsHitSwitch(Input2DManager.Instance.m_TouchObjectRelease)){
							continue;
						}
						
						//Push設定変更
						if(Singleton<LocalSaveManager>.HasInstance){
							// A saved record means the user or an earlier build of this page
							// already chose a value for this event's fix_id.
							LocalSaveEventNotification notificationData = Singleton<LocalSaveManager>.Instance.CheckFuncNotificationRequest(m_EventScheduleList[i].m_MasterDataEvent.fix_id);
							if(notificationData != null) {
								// Turning a switch on is refused with a warning when the global
								// notification option or the event notification option is 0;
								// turning it off always succeeds.
								if(!notificationData.m_Push) {//OFF-ON直接切り替え可能

									bool isRealWarning = false;
									LocalSaveOption localOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
									if(localOption.m_OptionNotification == 0								//通知OFF
										|| localOption.m_NotificationEvent == 0)	//ともだちイベントもOFF
									{
										isRealWarning = true;
									}

									if(isRealWarning) {//iOS通知OFFの時は警告ポップアップを出す

										SoundUtil.PlaySE(SEID.SE_MENU_NG);
										
										MultiDialogStatus dialogStatus = new MultiDialogStatus();
										dialogStatus.SetParamDialog1B(
											GameTextUtil.GetText("EVENT_NOTIFICATION_WARNING_TITLE"),
											GameTextUtil.GetText("EVENT_NOTIFICATION_WARNING_DETAIL"),
											"BTN_OK",
											true
										);
										dialogStatus.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_01;
										dialogStatus.backkey_se = SEID.SE_MENU_RET;
										Singleton<DialogManager>.Instance.DialogRequestOpen(dialogStatus);

									} else { //OFF-ON直接切り替え
										// The switch display and the saved value are both flipped
										// from the same old m_Push, so they stay in step.
										m_EventScheduleList[i].m_EventPushSwitch.SetValue(!notificationData.m_Push);
										Singleton<LocalSaveManager>.Instance.SaveFuncNotificationRequest(notificationData.m_FixID, !notificationData.m_Push);
									}
								} else {
									m_EventScheduleList[i].m_EventPushSwitch.SetValue(!notificationData.m_Push);
									Singleton<LocalSaveManager>.Instance.SaveFuncNotificationRequest(notificationData.m_FixID, !notificationData.m_Push);
								}
							}else{
								// With no saved record yet, the value is seeded from master data
								// instead of toggled: a non-empty notification_body saves true,
								// while an empty body or a missing record saves false.
								MasterDataNotification masterDataNotification = MasterDataUtil.GetMasterDataNotification(m_EventScheduleList[i].m_MasterDataEvent.fix_id);
								if(masterDataNotification != null){
									if(masterDataNotification.notification_body != null && masterDataNotification.notification_body.Length > 0){
										Singleton<LocalSaveManager>.Instance.SaveFuncNotificationRequest(m_EventScheduleList[i].m_MasterDataEvent.fix_id, true);
										m_EventScheduleList[i].m_EventPushSwitch.SetValue(true);
									}else{
										Singleton<LocalSaveManager>.Instance.SaveFuncNotificationRequest(m_EventScheduleList[i].m_MasterDataEvent.fix_id, false);
										m_EventScheduleList[i].m_EventPushSwitch.SetValue(false);
									}
								}else{
									Singleton<LocalSaveManager>.Instance.SaveFuncNotificationRequest(m_EventScheduleList[i].m_MasterDataEvent.fix_id, false);
									m_EventScheduleList[i].m_EventPushSwitch.SetValue(false);
								}
							}
							// Only the first matching row is handled per tap.
							break;
						}
					}
				}
			}
		}


		//切り替えボタンを押した
		if(Input2DManager.Instance.m_TouchObjectRelease != null
		&& Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SWITCH_OPEN]
		&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			// Setting the flag before the switch request matters, because the rebuild triggered by
			// the request reads it to choose the mode.
			MainMenuParam.m_EventScheduleListOpenPageOn = true;
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_EVENT_SCHEDULE_LIST, false, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			return;
		}
		//切り替えボタンを押した
		if(Input2DManager.Instance.m_TouchObjectRelease != null
		&& Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SWITCH_YOTEI]
		&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			MainMenuParam.m_EventScheduleListOpenPageOn = false;
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_EVENT_SCHEDULE_LIST, false, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			return;
		}

		//戻るタップ または Androidのバックキー
		bool isBackSwitch = false;
		
		//Androidのバックキー
		if(Input2DManager.Instance.m_BackButonInputTrigger){//Escapeキーのトリガー
			isBackSwitch = true;
		}
		
		//戻るタップ
		if(Input2DManager.Instance.m_TouchObjectRelease != null
		&& Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK]
		&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			isBackSwitch = true;
		}
		
		//戻る
		if(isBackSwitch){
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_INFO, false, false);
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
			return;
		}
	}

	protected override void PageSwitchSetting (bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		
		// Deactivation needs nothing beyond the base handling.
		if(!bActive){
			return;
		}
		
		MainMenuFixPlayerParam.CaptionRequest(
			MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS, 
			GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_EVENT")
		);
		

		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_EVENT_SCHEDULE"));
		
		//フォルドバックで戻ってきたときは最初から作り直してはいけない
		if(bBack){
			return;
		}
		
		//オブジェクトおよびデータ破棄
		for(int i = 0; i < m_EventScheduleList.m_BufferSize; i++){
			if(m_EventScheduleList[i].m_GameObjectRoot != null){
				m_EventScheduleList[i].m_GameObjectRoot.transform.parent = null;
			}
			UnityEngine.Object.DestroyObject(m_EventScheduleList[i].m_GameObjectRoot);
			m_EventScheduleList[i].m_GameObjectRoot = null;
			m_EventScheduleList[i].m_MasterDataEvent = null;
		}
		// The list is emptied so that the rows built below start from index 0.
		m_EventScheduleList.Release();
		
		UnityUtil.SetObjectEnabledOnce(m_DragNGUIGridObj, true);
		
		if(m_DragNGUIGridObj == null || m_DraggablePanelObj == null){
			Debug.LogError("DraggablePanel Instance None!");
			return;
		}

		GameObject originObj = Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjEventScheduleList;
		// Without area master data the page stays empty, and SetSwitchBtn is not called either.
		if(Singleton<MasterDataManager>.Instance.m_MasterDataArea == null) {
			return;
		}
		SetSwitchBtn(MainMenuParam.m_EventScheduleListOpenPageOn);
		//最初の要素が空なので1から		
		for(uint i = 1; i < Singleton<MasterDataManager>.Instance.m_MasterDataArea.Length; i++){
			MasterDataArea data = (MasterDataArea)Singleton<MasterDataManager>.Instance.m_MasterDataArea[i];
			MasterDataEvent eventParam = null;
			// The same area event_id is looked up as a running event or as a future event
			// depending on the mode; an area with no matching event of that kind is skipped.
			if(MainMenuParam.m_EventScheduleListOpenPageOn){
				
				eventParam = MasterDataUtil.GetMasterDataEventFromID(
					data.event_id
				);
				
			}else{
				eventParam = MasterDataUtil.GetMasterDataFurtureEventFromID(
					data.event_id
				);
			}
			
			if(eventParam == null){
				continue;
			}
			
			//開催終了でkindが２のもの、ワールド別または公式サイトへの誘導するリンクを持つ
			if(eventParam.event_schedule_show != 2){
				continue;
			}
			
			//未来予定は直近に行われるイベントしか表示しない
			if(!MainMenuParam.m_EventScheduleListOpenPageOn){
				//intへのキャスト
				int endYear = (int)(eventParam.timing_start / 100 / 100 / 100);
				int endMonth = (int)(eventParam.timing_start / 100 / 100) % 100;
				int endDay = (int)(eventParam.timing_start / 100) % 100;
				DateTime eventDate = new DateTime(endYear, endMonth, endDay, 0,0,0);
				
				DateTime currentDate = Singleton<TimeManager>.Instance.m_TimeNow;
				DateTime currentCmpDate = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, 0,0,0);
				
				TimeSpan diferenceTime = eventDate - currentCmpDate;
				int diferenceDay = diferenceTime.Days;
				
				if(diferenceDay > 1){
					continue;
				}
			}
			
			EventScheduleInfo setData = new EventScheduleInfo();
			setData.m_MasterDataEvent = eventParam;
			setData.m_AreaId = data.fix_id;
			setData.m_AreaName = data.area_name;//CODE URL用
			setData.m_AreaUrl = data.area_url;
			
			m_EventScheduleList.Add(setData);
		}


		// Rows are ordered by start, then end, then area id (see SortExec).
		m_EventScheduleList = SorEventList(m_EventScheduleList);
		
		//生成


		uint		nTimeStart				= 0;
		int			nTimeStartMonth			= 0;
		int			nTimeStartDate			= 0;
		int			nTimeStartHour			= 0;
		int			nTimeStartMin			= 0;
		uint		nTimeEnd				= 0;
		int			nTimeEndMonth			= 0;
		int			nTimeEndDate			= 0;
		int			nTimeEndHour			= 0;
		int			nTimeEndMin				= 0;
		string		cTimeStart				= string.Empty;
		string		cTimeEnd				= string.Empty;
		string		cTimeViewString			= string.Empty;

		for(int i = 0; i < m_EventScheduleList.m_BufferSize; i++)
		{
			// Rows with event fix_id 0 get no object, but they stay in the list and still count
			// toward the empty-label check below.
			if(m_EventScheduleList[i] == null || m_EventScheduleList[i].m_MasterDataEvent.fix_id == 0){
				continue;
			}
			
			nTimeStart				= 0;
			nTimeStartMonth			= 0;
			nTimeStartDate			= 0;
			nTimeStartHour			= 0;
			nTimeStartMin			= 0;
			nTimeEnd				= 0;
			nTimeEndMonth			= 0;
			nTimeEndDate			= 0;
			nTimeEndHour			= 0;
			nTimeEndMin				= 0;
			cTimeStart				= string.Empty;
			cTimeEnd				= string.Empty;
			cTimeViewString			= string.Empty;

			m_EventScheduleList[i].m_GameObjectRoot = (GameObject)Instantiate(originObj);
			// After parenting, scale and position are reset so that every row starts at unit scale
			// at the grid origin and UIGrid can place it.
			m_EventScheduleList[i].m_GameObjectRoot.transform.parent = m_DragNGUIGridObj.transform;
			m_EventScheduleList[i].m_GameObjectRoot.transform.localScale = Vector3.one;
			m_EventScheduleList[i].m_GameObjectRoot.transform.localPosition = Vector3.zero;

			//イベント名
			GameObject col = null;
			col = UnityUtil.GetChildNode(m_EventScheduleList[i].m_GameObjectRoot, "ElementLabel0");
			UnityUtil.SetUILabelValue(col, m_EventScheduleList[i].m_AreaName);

			nTimeStart = m_EventScheduleList[i].m_MasterDataEvent.timing_start;

			// Hour is the last two digits of timing_start and minutes are always shown as 0; the
			// year is not shown.
			nTimeStartMonth = (int)(nTimeStart / 100 / 100) % 100;
			nTimeStartDate = (int)(nTimeStart / 100) % 100;
			nTimeStartHour = (int)(nTimeStart % 100);
			nTimeStartMin = 0;
			
			GameObject id = UnityUtil.GetChildNode(m_EventScheduleList[i].m_GameObjectRoot, "NotificationSwitch");
			
			if(MainMenuParam.m_EventScheduleListOpenPageOn){
				//開催中
				nTimeEnd = m_EventScheduleList[i].m_MasterDataEvent.timing_end;
				// The end time shown is one second before timing_end's hour, as worked out in
				// GetShowEventEndTime.
				DateTime showEndDate = GetShowEventEndTime(nTimeEnd);
				nTimeEndMonth = showEndDate.Month;
				nTimeEndDate = showEndDate.Day;
				nTimeEndHour = showEndDate.Hour;
				nTimeEndMin = showEndDate.Minute;
				
				cTimeStart = string.Format(GameTextUtil.GetText("EVENT_LIST_DATE_FORMAT"), nTimeStartMonth, nTimeStartDate, nTimeStartHour, nTimeStartMin);
				cTimeEnd = string.Format(GameTextUtil.GetText("EVENT_LIST_DATE_FORMAT"), nTimeEndMonth, nTimeEndDate, nTimeEndHour, nTimeEndMin);
				cTimeViewString = string.Format(GameTextUtil.GetText("EVENT_LIST_OPEN_TERM"), cTimeStart, cTimeEnd);
				
				// Running events have no notification switch, so it is hidden and the row's switch
				// reference is cleared.
				UnityUtil.SetObjectEnabledOnce(id, false);
				m_EventScheduleList[i].m_EventPushSwitch = null;
				
			}else{
				//開催予定
				cTimeStart = string.Format(GameTextUtil.GetText("EVENT_LIST_DATE_FORMAT"), nTimeStartMonth, nTimeStartDate, nTimeStartHour, nTimeStartMin);
				cTimeViewString = string.Format(GameTextUtil.GetText("EVENT_LIST_HOLDING_TERM"), cTimeStart);
				
				//スイッチセット
				LocalSaveEventNotification notificationResult = Singleton<LocalSaveManager>.Instance.CheckFuncNotificationRequest(m_EventScheduleList[i].m_MasterDataEvent.fix_id);
				m_EventScheduleList[i].m_EventPushSwitch = new MainMenuPartsEventPushSwitch();
				
				// A saved value wins. Otherwise the value is seeded from master data and saved at
				// once, so Update's toggle later finds a record to flip.
				if(notificationResult != null) {
					m_EventScheduleList[i].m_EventPushSwitch.InitObjectLink(id, notificationResult.m_Push);
				}else{
					MasterDataNotification masterDataNotification = MasterDataUtil.GetMasterDataNotification(m_EventScheduleList[i].m_MasterDataEvent.fix_id);
					if(masterDataNotification != null){
						if(masterDataNotification.notification_body != null && masterDataNotification.notification_body.Length > 0){
							Singleton<LocalSaveManager>.Instance.SaveFuncNotificationRequest(m_EventScheduleList[i].m_MasterDataEvent.fix_id, true);
							m_EventScheduleList[i].m_EventPushSwitch.InitObjectLink(id, true);
						}else{
							Singleton<LocalSaveManager>.Instance.SaveFuncNotificationRequest(m_EventScheduleList[i].m_MasterDataEvent.fix_id, false);
							m_EventScheduleList[i].m_EventPushSwitch.InitObjectLink(id, false);
						}
					}else{
						Singleton<LocalSaveManager>.Instance.SaveFuncNotificationRequest(m_EventScheduleList[i].m_MasterDataEvent.fix_id, false);
						m_EventScheduleList[i].m_EventPushSwitch.InitObjectLink(id, false);
					}
				}
			}
	
			col = UnityUtil.GetChildNode(m_EventScheduleList[i].m_GameObjectRoot, "ElementLabel1");
			UnityUtil.SetUILabelValue(col, cTimeViewString);

			//アイコン
			MasterDataQuest questParam = MasterDataUtil.GetQuestParamFromAreaID(m_EventScheduleList[i].m_AreaId);
			// This is the last step of the row, so continuing here only leaves the icon unset; the
			// labels are already filled.
			if(questParam == null || questParam.active != 2){
				continue;
			}
			GameObject icon = null;
			icon = UnityUtil.GetChildNode(m_EventScheduleList[i].m_GameObjectRoot, "ElementIcon");
			//色＆名前
			if(questParam.boss_icon_hide == 2){
				MainMenuPartsCharaIcon.StatSetObjectIconAlpha(icon, null, true);
			}else{
				uint boss_chara_id = 0;
				if(questParam.boss_icon_unit != 0){
					boss_chara_id = questParam.boss_icon_unit;
				}else{
					boss_chara_id = MasterDataUtil.SearchQuestBoss(questParam.fix_id);
				}
				
				
				MasterDataParamChara charaParam = MasterDataUtil.GetCharaParamFromID(boss_chara_id);
				MainMenuPartsCharaIcon.StatSetObjectIconAlpha(icon, charaParam, false);
			}
		}
		
		//リストを作り終えてから処理をしよう☆
		if(m_EventScheduleList != null){
			// The empty label is shown only when the list has no entries at all.
			if(m_EventScheduleList.m_BufferSize > 0){
				UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_LIST_EMPTY], false);
			}else{
				UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_LIST_EMPTY], true);
			}
		}
		
		
		// The grid is repositioned and the panel reset only after all rows exist, so the layout
		// and scroll limits cover the finished list.
		m_DragNGUIGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
		if(m_DragNGUIGrid){
			m_DragNGUIGrid.repositionNow = true;
		}
		
		UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);
		UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj, m_DragNGUIGridObj, 420);
	}
	
	/// <summary>
	/// Copies the entries into a work list, sorts it with SortExec, and copies the result into a
	/// new list that is returned; the input list is left as it was.
	/// </summary>
	private TemplateList<EventScheduleInfo> SorEventList(TemplateList<EventScheduleInfo> cEventList)
	{
		TemplateList<EventScheduleInfo> result = new TemplateList<EventScheduleInfo>();
		
		TemplateList<EventScheduleInfo> workList = new TemplateList<EventScheduleInfo>();
		for(int i = 0; i < cEventList.m_BufferSize; i++){
			workList.Add(cEventList[i]);
		}
		workList.Sort(SortExec);
		
		for(int i = 0; i < workList.m_BufferSize; i++){
			result.Add(workList[i]);
		}
	
		workList.Release();
		
		return result;
		
	}
	
	/// <summary>
	/// Comparison used for sorting: ascending timing_start, then ascending timing_end, then
	/// ascending area id. It returns 0 only when all three are equal, and it assumes
	/// m_MasterDataEvent is non-null on both entries.
	/// </summary>
	public static int SortExec(EventScheduleInfo cEventA, EventScheduleInfo cEventB){
		//開始時刻でソート
		if(cEventA.m_MasterDataEvent.timing_start < cEventB.m_MasterDataEvent.timing_start){
			return -1;
		}
		if(cEventA.m_MasterDataEvent.timing_start > cEventB.m_MasterDataEvent.timing_start){
			return 1;
		}
		//終了時刻でソート
		if(cEventA.m_MasterDataEvent.timing_end < cEventB.m_MasterDataEvent.timing_end){
			return -1;
		}
		if(cEventA.m_MasterDataEvent.timing_end > cEventB.m_MasterDataEvent.timing_end){
			return 1;
		}
		//最終的にイベントID
		if(cEventA.m_AreaId < cEventB.m_AreaId){
			return -1;
		}
		if(cEventA.m_AreaId > cEventB.m_AreaId){
			return 1;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Decodes a YYYYMMDDHH end value and returns the last displayed moment, one second before that
	/// hour. For hours below 24, the time is built as hour:00:59 and one minute is subtracted, so
	/// hour 15 gives 14:59:59 and hour 0 rolls back to 23:59:59 of the previous day. Hour 24 gives
	/// 23:59:59 of the same day, and larger hours are clamped to 24 first.
	/// </summary>
	private DateTime GetShowEventEndTime(uint nTimingEnd){
		int endYear = (int)(nTimingEnd / 100 / 100 / 100);
		int endMonth = (int)(nTimingEnd / 100 / 100) % 100;
		int endDay = (int)(nTimingEnd / 100) % 100;
		int endHour = (int)(nTimingEnd % 100);
		
		DateTime result;
		result = new DateTime();
		
		if(endHour < 24){
			result = new DateTime(endYear, endMonth, endDay, endHour, 0, 59);
			result = result.AddMinutes(-1);
		}else{
			if(endHour > 24){
				endHour = 24;
			}
			result = new DateTime(endYear, endMonth, endDay, endHour - 1, 59, 59);
		}
		
		return result;
	}
	
	/// <summary>
	/// Marks the selected tab: its frame is shown and its label turns purple, while the other tab's
	/// frame is hidden and its label turns yellow. True selects the running-events tab.
	/// </summary>
	private void SetSwitchBtn(bool bSelect){
		//開催中
		if(bSelect){
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_SWITCH_OPEN_SELECT], true);
			UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_SWITCH_OPEN_MSG], ColorUtil.COLOR_PURPLE);
			
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_SWITCH_YOTEI_SELECT], false);
			UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_SWITCH_YOTEI_MSG], ColorUtil.COLOR_YELLOW);
		}else{
		//開催予定
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_SWITCH_OPEN_SELECT], false);
			UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_SWITCH_OPEN_MSG], ColorUtil.COLOR_YELLOW);
			
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_SWITCH_YOTEI_SELECT], true);
			UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_SWITCH_YOTEI_MSG], ColorUtil.COLOR_PURPLE);
		}
	}
}
