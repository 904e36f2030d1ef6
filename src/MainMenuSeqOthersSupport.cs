/*
 * Shows a support page whose OK button opens the support web link, and whose detail text includes
 * the player's user ID. Update runs the header back-to-title check before the button check.
 * PageSwitchSetting sets the caption and footer, and rebuilds the detail text on each forward
 * entry.
 */
using System;
using UnityEngine;

public class MainMenuSeqOthersSupport : MainMenuSeq {
	private const int OBJECT_BACK 		= 0;
	private const int OBJECT_SUPPORT_BTN= (OBJECT_BACK + 1); 
	private const int OBJECT_MAX 		= (OBJECT_SUPPORT_BTN + 1);
	
	private GameObject[] m_ObjectRefer = new GameObject[OBJECT_MAX];
	
	// Use this for initialization
	override protected void Start () {
		base.Start();
		
		this.m_ObjectRefer[OBJECT_SUPPORT_BTN	]	= UnityUtil.GetChildNode(this.gameObject , "ButtonOK");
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
		
		//サポートボタンを押したらブラウザ起動
		if(Input2DManager.Instance != null 
		&& Input2DManager.Instance.m_TouchObjectRelease != null 
		&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true
		){
			if(Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectRefer[OBJECT_SUPPORT_BTN]){	
				// The link is opened again on every qualifying release of the button.
				Application.OpenURL(GlobalDefine.WEB_LINK_SUPPORT);
			}
		}
	}
	
	protected override void PageSwitchSetting(bool bActive , bool bBack){
		base.PageSwitchSetting(bActive , bBack);
		
		//非アクティブ時は関係ない
		if(bActive == false){ return; }
		
		//次ページ遷移のバックは関係ない
		if(bBack == true){ return; }
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS , GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_SUPPORT"));	
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_SUPPORT"));
		 
		//詳細文章をユーザーIDで書き換える
		string rDetailText = GameTextUtil.GetText("OTHERS_SUPPORT_DETAIL");
		String rDrawUserID = UnityUtil.CreateDrawUserID(Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id);
		rDetailText = String.Format(rDetailText,rDrawUserID);
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject , "Detail")	, rDetailText);
	}
}
