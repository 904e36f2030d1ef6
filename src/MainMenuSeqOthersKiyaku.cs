/*
 * Drives the others menu page captioned by CAPTION_SUB_MSG_OTHERS_KIYAKU, which has no tappable
 * links. Start caches the UIGrid and UIDraggablePanel children, adding a DraggablePanelMoveCheck
 * when the panel exists. On a forward entry, PageSwitchSetting sets the caption and bottom
 * message, asks the grid to reposition, then resets the panel to the top and locks its height to
 * the grid. Once PageSwitchUpdate allows it, Update only offers the shared back-to-title handling.
 */
using UnityEngine;

//------------------------------------------------------------
//------------------------------------------------------------
//------------------------------------------------------------
public class MainMenuSeqOthersKiyaku : MainMenuSeq
{
	//------------------------------------------------------------
	// 定数
	//------------------------------------------------------------
	private const int OBJECT_BACK			= 0;
	private const int OBJECT_MAX			= 1;
	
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
	private GameObject[] m_ObjectRefer = new GameObject[OBJECT_MAX];

	//------------------------------------------------------------
	// スタート
	//------------------------------------------------------------
	protected override void Start()	
	{
		base.Start();
		
		m_DragNGUIGridObj = UnityUtil.GetChildNode(gameObject,"UIGrid");
		
		m_DraggablePanelObj = UnityUtil.GetChildNode(gameObject,"UIDraggablePanel");
		// The move check component is attached only when the panel child is found, and
		// m_DraggablePanelChk otherwise stays null.
		if (m_DraggablePanelObj != null) {
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
	}
	
	//------------------------------------------------------------
	// 更新
	//------------------------------------------------------------
	private void Update()
	{
		if (!PageSwitchUpdate()) {
			return;
		}

		// Back-to-title is offered only with no dialog open and when the TutorialManager is
		// missing or reports every tutorial finished.
		if (!MainMenuParam.m_IsDialog) {
			if (Singleton<TutorialManager>.Instance==null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish()) {
				if (BackToTitleCommon()) {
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

		// Inactive and back switches return after the base call. Only a forward entry sets the
		// text and resets the scroll list.
		if (!bActive) {
			return;
		}
		
		if (bBack) {
			return;
		}
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS,GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_KIYAKU"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_KIYAKU"));
		
		//Draggableの調整
		//以下の2つは手動でNGUIを使っているときのみ必要
		m_DragNGUIGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
		// The reposition request comes before the panel reset and the height lock, which both work
		// from the same grid object.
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
