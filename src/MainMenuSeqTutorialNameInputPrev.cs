/*
 * Drives the tutorial step that comes before name entry. While the tutorial is unfinished, Update
 * starts step 7200 when it is next. Once that step is working and its layout is no longer active,
 * Update ends the step and requests SEQ_TUTORIAL_NAME_INPUT.
 */
using UnityEngine;

public class MainMenuSeqTutorialNameInputPrev : MainMenuSeq
{
    public MainMenuSeqTutorialNameInputPrev() : base() { }

    override protected void Start()
    {
        //基底側のStart
        base.Start();
    }

    public void Update()
    {
        //指定画面へ移動設定
        if (PageSwitchUpdate() == false)
        {
            return;
        }
		
		//チュートリアルチェック
		if(Singleton<TutorialManager>.Instance!=null)
		if(Singleton<TutorialManager>.Instance.TutorialChkAllFinish()==false)
		{
			//メッセージ
			if(Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7200_START)
			{
				Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
			}
			
			if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7200_START)
			{
				if (Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk() == false)
				{
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_TUTORIAL_NAME_INPUT, false);
				}
			}
		}
    }
    // 画面切り替え直後の初回更新
    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
       base.PageSwitchSetting(bActive, bBack);

       if (bActive == false)
       {
           return;
       }
    }
}
