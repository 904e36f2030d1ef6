/*
 * Shows a scrollable list of nine quest area categories and turns a tap on one of them into a
 * quest-selection request. Update handles any open error dialog first, then the header
 * back-to-title check, then taps. A tap writes the category number and this page as the return
 * page into MainMenuParam. It then checks whether any area of that category can be played, and
 * either opens an error dialog kept in m_ErrDialog or queues a switch to SEQ_QUEST_SELECT.
 * PageSwitchSetting refreshes the captions and resets the list layout each time the page is
 * entered forward.
 */
using UnityEngine;

public class MainMenuSeqOthersQuest : MainMenuSeq {
	/// <summary>
	/// Slot indices into m_ObjectRefer. Each category slot equals the category number it sends, so
	/// OBJECT_QUEST_STORY is 1 and OBJECT_QUEST_COLLABO is 9, and OBJECT_MAX of 10 sizes the array.
	/// Start fills only slots 1 to 9, so slot 0 stays null.
	/// </summary>
	private const int OBJECT_BACK 		= 0;
	private const int OBJECT_QUEST_STORY	= (OBJECT_BACK + 1); 
	private const int OBJECT_QUEST_SPECIAL	= (OBJECT_QUEST_STORY + 1); 
	private const int OBJECT_QUEST_GUERRILLA= (OBJECT_QUEST_SPECIAL + 1); 
	private const int OBJECT_QUEST_ADVENT	= (OBJECT_QUEST_GUERRILLA + 1); 
	private const int OBJECT_QUEST_SEASON	= (OBJECT_QUEST_ADVENT + 1); 
	private const int OBJECT_QUEST_EVOLVE	= (OBJECT_QUEST_SEASON + 1); 
	private const int OBJECT_QUEST_UNLIMITED = (OBJECT_QUEST_EVOLVE + 1); 
	private const int OBJECT_QUEST_MEMORIAL	= (OBJECT_QUEST_UNLIMITED + 1);
	private const int OBJECT_QUEST_COLLABO	= (OBJECT_QUEST_MEMORIAL + 1);
	private const int OBJECT_MAX 		= (OBJECT_QUEST_COLLABO + 1);

	private GameObject m_DraggablePanelObj = null;
	private DraggablePanelMoveCheck m_DraggablePanelChk = null;
	private GameObject m_DragNGUIGridObj = null;
	private UIGrid m_DragNGUIGrid = null;
	/// <summary>
	/// Holds the error dialog while it is open; while it is non-null, Update does nothing but wait
	/// for it to close.
	/// </summary>
	private Dialog m_ErrDialog = null;

	private GameObject[] m_ObjectRefer = new GameObject[OBJECT_MAX];
	
	override protected void Start () {
		base.Start();
		
		// Each AreaCateN0 child is the tile for category N. A tile that is not found stays null
		// and can never match, because Update requires a non-null released object.
		this.m_ObjectRefer[OBJECT_QUEST_STORY]	 = UnityUtil.GetChildNode(this.gameObject , "AreaCate010");
		this.m_ObjectRefer[OBJECT_QUEST_SPECIAL] = UnityUtil.GetChildNode(this.gameObject , "AreaCate020");
		this.m_ObjectRefer[OBJECT_QUEST_GUERRILLA]=UnityUtil.GetChildNode(this.gameObject , "AreaCate030");
		this.m_ObjectRefer[OBJECT_QUEST_ADVENT]	 = UnityUtil.GetChildNode(this.gameObject , "AreaCate040");
		this.m_ObjectRefer[OBJECT_QUEST_SEASON]	 = UnityUtil.GetChildNode(this.gameObject , "AreaCate050");
		this.m_ObjectRefer[OBJECT_QUEST_EVOLVE]  = UnityUtil.GetChildNode(this.gameObject , "AreaCate060");
		this.m_ObjectRefer[OBJECT_QUEST_UNLIMITED] = UnityUtil.GetChildNode(this.gameObject , "AreaCate070");
		this.m_ObjectRefer[OBJECT_QUEST_MEMORIAL]= UnityUtil.GetChildNode(this.gameObject , "AreaCate080");
		this.m_ObjectRefer[OBJECT_QUEST_COLLABO] = UnityUtil.GetChildNode(this.gameObject , "AreaCate090");
		this.m_DragNGUIGridObj 	 = UnityUtil.GetChildNode(this.gameObject , "UIGrid");	
		this.m_DraggablePanelObj = UnityUtil.GetChildNode(this.gameObject , "UIDraggablePanel");	
		// The move checker is attached here so Update can tell a drag from a tap. Without the
		// panel the checker stays null, and Update then ignores every category tap.
		if(this.m_DraggablePanelObj != null){ this.m_DraggablePanelChk = this.m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>(); }
	}
	
	void Update() {
		if(this.PageSwitchUpdate() == false){ return; }
		
		//現在表示中の処理
		if(this.m_ErrDialog != null){
			// A button press closes the dialog silently, and the back trigger closes it with the
			// return sound. Every branch returns, so that frame's input never reaches the tiles
			// below.
			if(this.m_ErrDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE){
				this.m_ErrDialog.Close();
				this.m_ErrDialog = null;
				return;
			}else if(Input2DManager.Instance.m_BackButonInputTrigger == true){
				this.m_ErrDialog.Close();
				this.m_ErrDialog = null;
				SoundUtil.PlaySE (SEID.SE_MENU_RET);
				return;
			}else{
				return;
			}
		}else{
			//--------メインヘッダー処理--------
			if(MainMenuParam.m_IsDialog == false){
				// The header back-to-title handling runs only when no menu dialog is open and the
				// tutorial is absent or fully finished. If it acts, the frame ends.
				if(Singleton<TutorialManager>.Instance == null
				|| Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true){
					if(this.BackToTitleCommon() == true){
						return;
					}
				}
			}//--------メインヘッダー処理--------
			
		}
		
		//-------------------------------------------------------
		//プレイヤー用処理
		//-------------------------------------------------------
		
		//ドラッグ機能が動いている場合は、タップ操作を不許可にします
		if(this.m_DraggablePanelChk != null && this.m_DraggablePanelChk.m_DraggablePanelMoved == false){ 
			// A tap counts only when the panel has not moved, a released object exists and
			// m_TouchObjectReleaseEqualTriger is set.
			if(Input2DManager.Instance != null 
			&& Input2DManager.Instance.m_TouchObjectRelease != null 
			&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true
			){
				bool bTapException = false;
				// The nine checks differ only in tile and number. Each writes a one-element
				// category array, records this page as the return page and plays the OK sound. For
				// example, a release on AreaCate050 sets m_QuestAreaCateType to {5}.
				if(Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectRefer[OBJECT_QUEST_STORY]){	
					bTapException = true;
					MainMenuParam.m_QuestAreaCateType = new uint[1] {1};
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_OTHERS_QUEST;
					SoundUtil.PlaySE (SEID.SE_MENU_OK);
				}
				if(Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectRefer[OBJECT_QUEST_SPECIAL]){	
					bTapException = true;
					MainMenuParam.m_QuestAreaCateType = new uint[1] {2};
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_OTHERS_QUEST;
					SoundUtil.PlaySE (SEID.SE_MENU_OK);
				}
				if(Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectRefer[OBJECT_QUEST_GUERRILLA]){	
					bTapException = true;
					MainMenuParam.m_QuestAreaCateType = new uint[1] {3};
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_OTHERS_QUEST;
					SoundUtil.PlaySE (SEID.SE_MENU_OK);
				}
				if(Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectRefer[OBJECT_QUEST_ADVENT]){	
					bTapException = true;
					MainMenuParam.m_QuestAreaCateType = new uint[1] {4};
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_OTHERS_QUEST;
					SoundUtil.PlaySE (SEID.SE_MENU_OK);
				}
				if(Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectRefer[OBJECT_QUEST_SEASON]){	
					bTapException = true;
					MainMenuParam.m_QuestAreaCateType = new uint[1] {5};
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_OTHERS_QUEST;
					SoundUtil.PlaySE (SEID.SE_MENU_OK);
				}
				if(Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectRefer[OBJECT_QUEST_EVOLVE]){	
					bTapException = true;
					MainMenuParam.m_QuestAreaCateType = new uint[1] {6};
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_OTHERS_QUEST;
					SoundUtil.PlaySE (SEID.SE_MENU_OK);
				}
				if(Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectRefer[OBJECT_QUEST_UNLIMITED]){	
					bTapException = true;
					MainMenuParam.m_QuestAreaCateType = new uint[1] {7};
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_OTHERS_QUEST;
					SoundUtil.PlaySE (SEID.SE_MENU_OK);
				}
				if(Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectRefer[OBJECT_QUEST_MEMORIAL]){	
					bTapException = true;
					MainMenuParam.m_QuestAreaCateType = new uint[1] {8};
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_OTHERS_QUEST;
					SoundUtil.PlaySE (SEID.SE_MENU_OK);
				}
				if(Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectRefer[OBJECT_QUEST_COLLABO]){	
					bTapException = true;
					MainMenuParam.m_QuestAreaCateType = new uint[1] {9};
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_OTHERS_QUEST;
					SoundUtil.PlaySE (SEID.SE_MENU_OK);
				}
				if(bTapException == true){
					//クエスト挑戦可能になってるかチェック
					bool bQuestPlayable = false;
					// The first area that passes the clear-type check ends the scan. With the
					// one-element arrays above this is a single call, for example asking only
					// about category 5.
					for(int aRangeLoop = 0; aRangeLoop < MainMenuParam.m_QuestAreaCateType.Length; aRangeLoop ++){
						if(MainMenuUtil.ChkQuestPlayableFmAreaCateType(MainMenuParam.m_QuestAreaCateType[aRangeLoop], (uint)ServerDataDefine.QUEST_CHK_TYPE.CHK_TYPE_CLEAR) == true){
							//挑戦可能なエリアがひとつでも含まれていればクリアです
							bQuestPlayable = true; 
							break;
						}
					}

					//挑戦できない場合はエラーを出す
					if(bQuestPlayable == false){
						// Keeping the dialog sends the input of later frames to the dialog branch
						// at the top of Update until the dialog closes.
						this.m_ErrDialog = DialogManager.Open1B("ERROR_OTHERS_QUEST_FINISH_TITLE",
						                                        "ERROR_OTHERS_QUEST_FINISH",
						                                        "BTN_OK");					
					//挑戦できる場合はエリア一覧へ
					}else{
						// Only a playable category reaches this request, and its category and
						// return page remain in MainMenuParam when the switch is queued.
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT , false , false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// After the base handling, the setup below runs only when the page becomes active by forward
	/// navigation, not on inactivation or a return from a later page.
	/// </summary>
	protected override void PageSwitchSetting(bool bActive , bool bBack){
		base.PageSwitchSetting(bActive , bBack);
		
		//非アクティブ時は関係ない
		if(bActive == false){ return; }
		
		//次ページ遷移のバックは関係ない
		if(bBack == true){ return; }
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS , GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_QUESTLIST"));	
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_QUEST"));
		
		//reset grid
		m_DragNGUIGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
		if(m_DragNGUIGrid) { m_DragNGUIGrid.repositionNow = true; }
		
		//reset ui draggable panel
		UnityUtil.SetDraggablePanelReset(this.m_DraggablePanelObj);
		// The panel is reset before its height lock is computed against the grid with the value
		// 420, so each forward entry starts from a fresh layout.
		UnityUtil.SetDraggablePanelAutoLockHeight(this.m_DraggablePanelObj , this.m_DragNGUIGridObj , 420);

	}
}
