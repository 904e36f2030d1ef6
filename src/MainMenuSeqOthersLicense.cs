/*
 * Drives the license page of the others menu, which has no controls of its own. Start only defers
 * to the base class. Update runs the shared back-to-title handling once PageSwitchUpdate returns
 * true, and a forward page entry sets the caption and bottom message text.
 */
using UnityEngine;

//------------------------------------------------------------
//------------------------------------------------------------
//------------------------------------------------------------
public class MainMenuSeqOthersLicense : MainMenuSeq
{
	//------------------------------------------------------------
	// スタート
	//------------------------------------------------------------
	protected override void Start()	
	{
		base.Start();
	}
	
	//------------------------------------------------------------
	// 更新
	//------------------------------------------------------------
	private void Update()
	{
		if (!PageSwitchUpdate()) {
			return;
		}

		// Back-to-title is offered only with no dialog open and no unfinished tutorial, and a
		// missing TutorialManager counts as finished.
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

		// Inactive and back switches return after the base call. Only a forward entry requests new
		// caption and bottom message text.
		if (!bActive) {
			return;
		}
		
		if (bBack) {
			return;
		}
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS,GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_LICENSE"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_LICENSE"));
	}
}
