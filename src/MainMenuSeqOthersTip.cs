/*
 * Shows how many free and paid stones the player holds; the page has no tap handling of its own.
 * Start finds the two labels, Update runs only the shared header back-to-title check, and
 * PageSwitchSetting fills the labels on each forward entry.
 */
using UnityEngine;

public class MainMenuSeqOthersTip : MainMenuSeq {
	private const int OBJECT_BACK 		= 0;
	private const int OBJECT_TIP_FREE	= (OBJECT_BACK + 1); 
	private const int OBJECT_TIP_PAY 	= (OBJECT_TIP_FREE + 1); 
	private const int OBJECT_MAX 		= (OBJECT_TIP_PAY + 1);
	
	private GameObject[] m_ObjectRefer = new GameObject[OBJECT_MAX];
	
	// Use this for initialization
	override protected void Start () {
		base.Start();
		
		// These two labels are only written to; no tap is ever compared against them.
		this.m_ObjectRefer[OBJECT_TIP_FREE	] = UnityUtil.GetChildNode(this.gameObject , "TipTypeFree");
		this.m_ObjectRefer[OBJECT_TIP_PAY	] = UnityUtil.GetChildNode(this.gameObject , "TipTypeBuy");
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
	}
	
	protected override void PageSwitchSetting(bool bActive , bool bBack){
		base.PageSwitchSetting(bActive , bBack);
		
		//非アクティブ時は関係ない
		if(bActive == false){ return; }
		
		//次ページ遷移のバックは関係ない
		if(bBack == true){ return; }
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS , GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_TIP"));	
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_TIP"));
		
		//所持している石を表示
		string rFreeText = string.Format(GameTextUtil.GetText("TIP_CHK_TYPE_FREE") , Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone_free);
		string rPayText  = string.Format(GameTextUtil.GetText("TIP_CHK_TYPE_BUY")  , Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone_pay);		
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_TIP_FREE] , rFreeText);
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_TIP_PAY]  , rPayText);
	}
}
