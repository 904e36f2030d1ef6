/*
 * Drives the info page of the others menu. Start caches the children named Link010 to Link070, the
 * UIGrid and the UIDraggablePanel, and attaches a DraggablePanelMoveCheck to the panel. On a
 * forward page entry, PageSwitchSetting sets the caption and bottom message, then resets the
 * scroll list and fits it to the grid. Each frame, Update waits for PageSwitchUpdate and offers
 * the shared back-to-title handling. It then reacts to a released touch on Link010 by opening a
 * web view dialog, or on Link070 by asking to switch to the event schedule list.
 */
using UnityEngine;

//------------------------------------------------------------
//------------------------------------------------------------
//------------------------------------------------------------
public class MainMenuSeqOthersInfo : MainMenuSeq
{
	//------------------------------------------------------------
	// 定数
	//------------------------------------------------------------
	private const int OBJECT_BACK			= 0;
	/// <summary>
	/// Slots 1 to 7 are filled in Start from the children Link010 to Link070. OBJECT_MAX sizes
	/// m_ObjectRefer, so adding a slot means raising it as well.
	/// </summary>
	private const int OBJECT_LINK_1			= 1;
	private const int OBJECT_LINK_2			= 2;
	private const int OBJECT_LINK_3			= 3;
	private const int OBJECT_LINK_4			= 4;
	private const int OBJECT_LINK_5			= 5;
	private const int OBJECT_LINK_6			= 6;
	private const int OBJECT_EVENT_SCHEJULE	= 7;
	private const int OBJECT_MAX			= 8;
	
	//------------------------------------------------------------
	// パブリック
	//------------------------------------------------------------

	//------------------------------------------------------------
	// プライベート
	//------------------------------------------------------------
	private UnityEngine.GameObject m_DraggablePanelObj = null;
	private DraggablePanelMoveCheck m_DraggablePanelChk = null;
	private UnityEngine.GameObject m_DragNGUIGridObj = null;
	private UIGrid m_DragNGUIGrid = null;
	/// <summary>
	/// Touch targets that Update compares by reference against Input2DManager's released object. A
	/// slot whose child was not found stays null, and it can't match because Update first requires
	/// a non-null released object.
	/// </summary>
	private GameObject[] m_ObjectRefer = new GameObject[OBJECT_MAX];

	//------------------------------------------------------------
	// スタート
	//------------------------------------------------------------
	protected override void Start()	
	{
		base.Start();
		m_ObjectRefer[OBJECT_LINK_1] = UnityUtil.GetChildNode(gameObject,"Link010");
		m_ObjectRefer[OBJECT_LINK_2] = UnityUtil.GetChildNode(gameObject,"Link020");
		m_ObjectRefer[OBJECT_LINK_3] = UnityUtil.GetChildNode(gameObject,"Link030");
		m_ObjectRefer[OBJECT_LINK_4] = UnityUtil.GetChildNode(gameObject,"Link040");
		m_ObjectRefer[OBJECT_LINK_5] = UnityUtil.GetChildNode(gameObject,"Link050");
		m_ObjectRefer[OBJECT_LINK_6] = UnityUtil.GetChildNode(gameObject,"Link060");
		m_ObjectRefer[OBJECT_EVENT_SCHEJULE] = UnityUtil.GetChildNode(gameObject,"Link070");
		
		m_DragNGUIGridObj = UnityUtil.GetChildNode(gameObject,"UIGrid");
		
		m_DraggablePanelObj = UnityUtil.GetChildNode(gameObject,"UIDraggablePanel");
		if (m_DraggablePanelObj != null) {
			// The move check component is added only when the panel child exists. A missing panel
			// leaves m_DraggablePanelChk null.
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
	}
	
	//------------------------------------------------------------
	// 更新
	//------------------------------------------------------------
	private void Update()
	{
		// While PageSwitchUpdate returns false, no input on this page is handled.
		if (!PageSwitchUpdate()) {
			return;
		}

		if (!MainMenuParam.m_IsDialog) {
			// Back-to-title is offered only when no dialog is open and the tutorial manager is
			// either absent or reports every tutorial finished. A true result from
			// BackToTitleCommon ends this frame's update before any link is checked.
			if (Singleton<TutorialManager>.Instance==null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish()) {
				if (BackToTitleCommon()) {
					return;
				}
			}
		}
		
		if (Input2DManager.Instance!=null && Input2DManager.Instance.m_TouchObjectRelease!=null) {
			// Only a release that the input manager flags with m_TouchObjectReleaseEqualTriger is
			// compared against the cached links.
			if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger) {
				// 選択オブジェクト
				if (Input2DManager.Instance.m_TouchObjectRelease==m_ObjectRefer[OBJECT_LINK_1]) {
					// The URL is written to MainMenuParam first, ahead of the DialogStart call for
					// the web view dialog.
					MainMenuParam.m_DialogWebViewURL = ResidentParam.m_WebViewInfoURL;
					Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_WEBVIEW_INFO);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					return;
				}
				else
				if (Input2DManager.Instance.m_TouchObjectRelease==m_ObjectRefer[OBJECT_EVENT_SCHEJULE]) {
					// イベント開催スケジュールへ切り替え要求
					MainMenuParam.m_EventScheduleListOpenPageOn = true;
					// The open-page flag is raised before the switch request is queued. Each
					// handled tap plays the OK sound and returns, so only one target is acted on
					// per frame.
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_EVENT_SCHEDULE_LIST,false,false);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					return;
				}
			}
		}
	}
	
	//------------------------------------------------------------
	// ページの切り替え時の専用処理:継承先で使用する
	//------------------------------------------------------------
	protected override void PageSwitchSetting(bool bActive,bool bBack)
	{
		base.PageSwitchSetting(bActive,bBack);

		// An inactive switch gets only the base handling. A back switch also stops here, so the
		// caption, the message and the scroll reset happen only on a forward entry.
		if (!bActive) {
			return;
		}
		
		if (bBack) {
			return;
		}
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS,GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_INFORMATION"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_INFO"));
		
		//Draggableの調整
		//以下の2つは手動でNGUIを使っているときのみ必要
		m_DragNGUIGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
		// The grid reposition is requested before the panel is reset to the top and height-locked
		// against the grid object.
		if (m_DragNGUIGrid) {
			m_DragNGUIGrid.repositionNow = true;	//手動でNGUIを反映させておく
		}
		//Draggableを一番上に
		UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);
		//DraggableならGridの高さに自動で合わせる
		//420でちょうど良い高さに
		UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj,m_DragNGUIGridObj,420.0f);
	}
}
