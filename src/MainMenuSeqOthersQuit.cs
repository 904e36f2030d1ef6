/*
 * Shows a page whose OK button exits the application. Start looks up the button. Update runs the
 * shared header back-to-title check and then watches for a release on the button.
 * PageSwitchSetting sets the caption and footer text on forward entry.
 */
using UnityEngine;

public class MainMenuSeqOthersQuit : MainMenuSeq {
	private const int OBJECT_BACK 		= 0;
	private const int OBJECT_QUIT_BTN 	= (OBJECT_BACK + 1); 
	private const int OBJECT_MAX 		= (OBJECT_QUIT_BTN + 1);
	
	private GameObject[] m_ObjectRefer = new GameObject[OBJECT_MAX];
	
	// Use this for initialization
	override protected void Start () {
		base.Start();
		
		// Only the OK button is tracked; slot 0 is never filled.
		this.m_ObjectRefer[OBJECT_QUIT_BTN	] = UnityUtil.GetChildNode(this.gameObject , "ButtonOK");
	}
	
	// Update is called once per frame
	void Update () {
		if(this.PageSwitchUpdate() == false){ return; }			
		
		//-------------------------------------------------------
		//プレイヤー用処理
		//-------------------------------------------------------
		
		//メインヘッダー処理
		if(MainMenuParam.m_IsDialog == false){
			if(Singleton<TutorialManager>.Instance == null
			|| Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true){
				if(this.BackToTitleCommon() == true){
					return;
				}
			}
		}
		
		// This check is reached only when the header handling above did not end the frame.
		if(Input2DManager.Instance != null 
		&& Input2DManager.Instance.m_TouchObjectRelease != null 
		&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true
		){
			// The release quits at once; this page shows no further confirmation.
			if(Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectRefer[OBJECT_QUIT_BTN]){	
				//アプリケーション終了
				Application.Quit();
			}
		}
	}
	
	protected override void PageSwitchSetting(bool bActive , bool bBack){
		base.PageSwitchSetting(bActive , bBack);
		
		//非アクティブ時は関係ない
		if(bActive == false){ return; }
		
		//次ページ遷移のバックは関係ない
		if(bBack == true){ return; }
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS , GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_QUIT"));	
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_QUIT"));
	}
}
