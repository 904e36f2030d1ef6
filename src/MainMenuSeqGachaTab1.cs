/*
 * Builds the scratch gacha tab and hands off at once to the shared gacha list page. On activation
 * it sets the bottom message, fills MainMenuParam.m_GachaListItem, sets the caption from the first
 * entry and records this tab in m_GachaTabSeq, then requests the list page. Update only advances
 * the page switch.
 */
using UnityEngine;

public class MainMenuSeqGachaTab1 : MainMenuSeq {
	public MainMenuSeqGachaTab1() {
	}

	public void Update() {
		if (PageSwitchUpdate() == false) {
			return;
		}
	}

	//--------------------------------------------------------------------------
	// ページ切り替え時のステートへの指定
	//--------------------------------------------------------------------------
	protected override void PageSwitchSetting(bool bActive, bool bBack) {
		base.PageSwitchSetting(bActive, bBack);

		if (bActive == false) {
			return;
		}

		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_GACHA"));

		// While the tutorial is unfinished, the list is a single gacha with ID 10. If
		// TutorialManager has no instance, the category list is used.
		if (Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false) {
			MainMenuParam.m_GachaListItem	= new MasterDataGacha[1];
			MainMenuParam.m_GachaListItem[0]= MasterDataUtil.GetGachaParamFromID(10);
		} else {
			MainMenuParam.m_GachaListItem	= MasterDataUtil.GetActiveGachaMaster(MasterDataDefineLabel.GACHA_CATEGORY.SCRATCH);
		}

		string CaptionText = string.Empty;
		// The caption stays empty when the list or its first entry is null.
		if (MainMenuParam.m_GachaListItem != null && MainMenuParam.m_GachaListItem[0] != null) {
			CaptionText = MainMenuParam.m_GachaListItem[0].caption_subtext;
		}
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_SCRATCH, CaptionText);

		MainMenuParam.m_GachaTabSeq		= MAINMENU_SEQ.SEQ_GACHA_TAB1;
		Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_GACHA_LIST, true, false);
	}
}
