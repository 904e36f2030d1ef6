/*
 * Opens the player's leaderboards or achievements from two buttons. Both go through the same gate:
 * a patch text of "1" shows a disabled notice, and a signed-out player gets a sign-in notice.
 * Otherwise the play-services UI is shown.
 */
using UnityEngine;

public class MainMenuSeqOthersUserPerformance : MainMenuSeq
{
	private const int OBJECT_BACK				= 0;
	private const int OBJECT_RECORD_TROPHY		= 1;
	private const int OBJECT_RECORD_RANKING		= 2;
	private const int OBJECT_MAX				= 3;
	
	private UnityEngine.GameObject[] m_ObjectRefer = new UnityEngine.GameObject[OBJECT_MAX];
	
	protected override void Start()
	{
		base.Start();
				
		m_ObjectRefer[OBJECT_RECORD_TROPHY] = UnityUtil.GetChildNode(gameObject, "ButtonAchievement");
		m_ObjectRefer[OBJECT_RECORD_RANKING] = UnityUtil.GetChildNode(gameObject, "ButtonRanking");
	}
	
	private void Update()
	{
		if(!PageSwitchUpdate()){ return; }
		
		// Back-to-title is gated on the shared dialog flag, not on a dialog owned by this page.
		if(!MainMenuParam.m_IsDialog){
			if(Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish()){
				if(BackToTitleCommon()){ return; }
			}
		}
		
		if(Input2DManager.Instance != null
		&& Input2DManager.Instance.m_TouchObjectRelease != null
		&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger){
			
			// The patch value must equal exactly "1" to block both buttons with the notice. Null,
			// empty or any other value falls through to the per-button handling.
			if(Input2DManager.Instance.m_TouchObjectRelease == m_ObjectRefer[OBJECT_RECORD_RANKING] ||
			   Input2DManager.Instance.m_TouchObjectRelease == m_ObjectRefer[OBJECT_RECORD_TROPHY]){
				   
				   string str = Singleton<PatchManager>.Instance.GetPatchText("GOOGLE_ACHIEVEMENT_DISABLE");
				   if(str != null && str.Length > 0 && str == "1"){
						DialogManager.Open1B("ACHIEVEMENT_DISABLE_TITLE", "ACHIEVEMENT_DISABLE_DETAIL", "BTN_OK", true, true);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						return;
				   }
			}

			if(Input2DManager.Instance.m_TouchObjectRelease == m_ObjectRefer[OBJECT_RECORD_RANKING]){
				Debug.Log("Open LeaderBoard");
				
				// Sign-in is checked on each tap. When signed out, a notice appears instead of the
				// leaderboard, and both paths play the same OK sound.
				bool bSign = PlayGameServiceUtil.isSignedIn();
				if(!bSign){
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					DialogManager.Open1B("OTHERS_ACHIEVEMENT_SIGNOUT_TITLE", "OTHERS_ACHIEVEMENT_SIGNOUT_DETAIL", "BTN_OK", true, true);
				}else{
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					PlayGameServiceUtil.ShowAllLeaderBoard();
				}
			}else if(Input2DManager.Instance.m_TouchObjectRelease == m_ObjectRefer[OBJECT_RECORD_TROPHY]){
				Debug.Log("Open Trophy");
				
				bool bSign = PlayGameServiceUtil.isSignedIn();
				if(!bSign){
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					DialogManager.Open1B("OTHERS_ACHIEVEMENT_SIGNOUT_TITLE", "OTHERS_ACHIEVEMENT_SIGNOUT_DETAIL", "BTN_OK", true, true);
				}else{
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					PlayGameServiceUtil.ShowAchievements();
				}
			}
		}
	}
	
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		
		// The caption and under-message are set only on forward activation, not when returning
		// with back.
		if(!bActive){ return; }
		if(bBack){ return; }
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS, GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_USERPERFORMANCE"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_ACHIEVEMENT"));
	}
}
