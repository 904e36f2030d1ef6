/*
 * Root page of the others menu. Start attaches a drag checker to the linker list panel. Update
 * runs only the shared header back-to-title check. A forward entry resets the list panel's scroll
 * when the current page counter is POR_EMPTY0.
 */
using UnityEngine;

public class MainMenuSeqOthersRoot : MainMenuSeq {
	private GameObject m_LinkerDraggablePanelObj = null;
	private DraggablePanelMoveCheck m_LinkerDraggablePanelChk = null;
	
	// Use this for initialization
	override protected void Start () {
		base.Start();		
		
		GameObject rTopObjTag = UnityUtil.GetChildNode(this.gameObject , "OthersLinkerList");
		// A missing list root is only logged. Start continues, and the panel lookup then runs with
		// a null parent.
		if(rTopObjTag == null){ Debug.LogError("Other Linker Top None!"); }

		this.m_LinkerDraggablePanelObj = UnityUtil.GetChildNode(rTopObjTag , "UIDraggablePanel");	
		if(this.m_LinkerDraggablePanelObj != null){ this.m_LinkerDraggablePanelChk = this.m_LinkerDraggablePanelObj.AddComponent<DraggablePanelMoveCheck>(); }
	}
	
	public void Update() {	
		if(this.PageSwitchUpdate() == false){ return; }			
		
		//メインヘッダー処理
		if(Singleton<TutorialManager>.Instance == null
		|| Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true){
			if(this.BackToTitleCommon() == true){
				return;
			}
		}
		
		//ドラッグ機能が動いている場合は、タップ操作を不許可にします
		if(this.m_LinkerDraggablePanelChk != null && this.m_LinkerDraggablePanelChk.m_DraggablePanelMoved == false){ 
		}
		
	}
	
	protected override void PageSwitchSetting(bool bActive , bool bBack){
		base.PageSwitchSetting(bActive , bBack);
		
		//非アクティブ時は関係ない
		if(bActive == false){ return; }
		
		//次ページ遷移のバックは関係ない
		if(bBack == true){ return; }

		//リンカーページのリセット
		if(this.m_PageCurrentCt == (int)PAGE_OTHER_ROOT.POR_EMPTY0){
			UnityUtil.SetDraggablePanelReset(this.m_LinkerDraggablePanelObj);
		}
	}
}
