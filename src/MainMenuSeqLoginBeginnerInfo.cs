/*
 * Shows the beginner boost details as a scrollable text page and goes back to the previous page on
 * OK or the back button. Start caches the OK button and the label. PageSwitchSetting rebuilds the
 * text from MainMenuParam.m_BeginnerBoost on each forward entry. Update watches input only once
 * the page switch has finished.
 */
using UnityEngine;


public class MainMenuSeqLoginBeginnerInfo : MainMenuSeq {
	/// <summary>
	/// These are indices into m_LinkerObject, and LINKER_MAX sizes the array. A new slot needs an
	/// index below LINKER_MAX, with LINKER_MAX raised to match.
	/// </summary>
	private const int LINKER_OK				= 0;
	private const int LINKER_INFORMATION	= 1;
	private const int LINKER_MAX			= 2;
	private GameObject[]	m_LinkerObject	= new GameObject[LINKER_MAX];

	public MainMenuSeqLoginBeginnerInfo() {
	}

	protected override void Start() {
		base.Start();

		m_LinkerObject[LINKER_OK]			= UnityUtil.GetChildNode(gameObject, "ButtonOK");
		m_LinkerObject[LINKER_INFORMATION]	= UnityUtil.GetChildNode(gameObject, "ElementLabel");

		m_ResumePatchUpdateRequest = false;
	}

	public void Update() {
		if (PageSwitchUpdate() == false) {
			return;
		}

		// さかのぼる
		bool bRet = false;
		if (Input2DManager.Instance.m_BackButonInputTrigger == true) {
			bRet = true;
		}
		// A release counts only when the released object is the OK button and
		// m_TouchObjectReleaseEqualTriger is set.
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_OK] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
			bRet = true;
		}

		if (bRet == true) {
			// Either input plays the OK sound and then requests SEQ_SWITCH_PAGE.
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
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

		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_LOGIN_BEGINNER_INFO"));
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_BEGINNERSINFO, null);
		// A return from another page keeps the text already built, so only the bottom message and
		// caption are refreshed.
		if (bBack == true) {
			// 戻った
			return;
		}

		if (m_PageCurrentCt == 1) {
			// 情報画面の中身をリセット
			UnityUtil.SetDraggablePanelReset(UnityUtil.GetChildNode(gameObject, "UIDraggablePanel"));
		}

		// リストの反映
		string TextString = "";
		// The text starts with a header holding rank_max. Each boost line below is added only when
		// its value is not 100. For example, boost_exp 150 with every other field at 100 gives the
		// header, one EXP line and the closing message.
		TextString += string.Format(GameTextUtil.GetText("BEGINNER_BOOST_DIALOG_MESSAGE_TOP"), MainMenuParam.m_BeginnerBoost.rank_max) + "\n";
		if (MainMenuParam.m_BeginnerBoost.boost_exp != 100) {
			TextString += "\n" + string.Format(GameTextUtil.GetText("BEGINNER_BOOST_DIALOG_MESSAGE_VALUE_EXP"), MasterDataUtil.GetBeginnerBoostDrawExp(ref MainMenuParam.m_BeginnerBoost));
		}
		if (MainMenuParam.m_BeginnerBoost.boost_money != 100) {
			TextString += "\n" + string.Format(GameTextUtil.GetText("BEGINNER_BOOST_DIALOG_MESSAGE_VALUE_COIN"), MasterDataUtil.GetBeginnerBoostDrawMoney(ref MainMenuParam.m_BeginnerBoost));
		}
		if (MainMenuParam.m_BeginnerBoost.boost_stamina_use != 100) {
			TextString += "\n" + string.Format(GameTextUtil.GetText("BEGINNER_BOOST_DIALOG_MESSAGE_VALUE_STAMINA"), MasterDataUtil.GetBeginnerBoostDrawStamina(ref MainMenuParam.m_BeginnerBoost));
		}
		if (MainMenuParam.m_BeginnerBoost.boost_build_money != 100) {
			// A build money boost adds three lines, each formatted with the same value from
			// GetBeginnerBoostDrawBuildMoney.
			TextString += "\n" + string.Format(GameTextUtil.GetText("BEGINNER_BOOST_DIALOG_MESSAGE_VALUE_COIN_USE"), MasterDataUtil.GetBeginnerBoostDrawBuildMoney(ref MainMenuParam.m_BeginnerBoost));
			TextString += "\n" + string.Format(GameTextUtil.GetText("BEGINNER_BOOST_DIALOG_MESSAGE_VALUE_COIN_USE2"), MasterDataUtil.GetBeginnerBoostDrawBuildMoney(ref MainMenuParam.m_BeginnerBoost));
			TextString += "\n" + string.Format(GameTextUtil.GetText("BEGINNER_BOOST_DIALOG_MESSAGE_VALUE_COIN_USE3"), MasterDataUtil.GetBeginnerBoostDrawBuildMoney(ref MainMenuParam.m_BeginnerBoost));
		}

		TextString += "\n\n" + GameTextUtil.GetText("BEGINNER_BOOST_DIALOG_MESSAGE_END");

		UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_INFORMATION], TextString);
		// The draggable panel is reset after the label is set, whatever m_PageCurrentCt is.
		UnityUtil.SetDraggablePanelReset(UnityUtil.GetChildNode(gameObject, "UIDraggablePanel"));
	}
}
