/*
 * Shows the message from MasterDataUtil.GetInformationMessage in a scrollable label and goes back
 * to the previous page on OK or the back button. The text is loaded only on forward entry, so a
 * return leaves it unchanged. Update handles input only once the page switch finishes.
 */
using UnityEngine;


public class MainMenuSeqLoginInformation : MainMenuSeq {
	private const int LINKER_OK				= 0;
	private const int LINKER_INFORMATION	= 1;
	private const int LINKER_MAX			= 2;
	private GameObject[]	m_LinkerObject	= new GameObject[LINKER_MAX];

	public MainMenuSeqLoginInformation() {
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
		// As with the back button, a release on the OK button closes the page, but only when
		// m_TouchObjectReleaseEqualTriger is set.
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_OK] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
			bRet = true;
		}

		if (bRet == true) {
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

		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_LOGIN_INFO"));
		// A return skips reloading the message, but the bottom message above is still refreshed.
		if (bBack == true) {
			// 戻った
			return;
		}

		if (m_PageCurrentCt == 1) {
			// 情報画面の中身をリセット
			UnityUtil.SetDraggablePanelReset(UnityUtil.GetChildNode(gameObject, "UIDraggablePanel"));
		}

		UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_INFORMATION], MasterDataUtil.GetInformationMessage());
		// The panel reset follows the label update on every forward entry.
		UnityUtil.SetDraggablePanelReset(UnityUtil.GetChildNode(gameObject, "UIDraggablePanel"));
	}
}
