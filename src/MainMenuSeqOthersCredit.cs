/// <summary>
/// Shows the credits page in the main menu's Others section. Each frame it stops early unless
/// PageSwitchUpdate returns true, then runs BackToTitleCommon only when no dialog is open and the
/// tutorial manager is absent or reports every tutorial finished. Activating the page forward sets
/// the caption and bottom message.
/// </summary>
public class MainMenuSeqOthersCredit : MainMenuSeq
{
	// ======= 初期化〜開始 =========

	protected override void Start()
	{
		base.Start();
	}

	private void Update()
	{
		if (PageSwitchUpdate() == false) {
			return;
		}
		if (MainMenuParam.m_IsDialog == false) {
			if ((Singleton<TutorialManager>.Instance == null) || (Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true)) {
				if (BackToTitleCommon() == true) {
					return;
				}
			}
		}
	}

	// ========== 処理 ==========

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if (bActive == false) {
			return;
		}
		if (bBack == true) {
			return;
		}
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS, GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_CREDIT"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_CREDIT"));
	}
}
