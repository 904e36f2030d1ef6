/*
 * Opens the terms flow in the agreement or policy mode chosen by "agree_ok", the same way the
 * confirmation and return dialogs do. Yes opens the confirmation dialog for the current mode, No
 * and back open the return dialog for the current mode, and the third button opens the web view
 * sequence. Start caches the three buttons and the button labels. LayoutSwitchSetting sets the
 * title, message and web view button text for the mode on every switch, and Update routes input
 * only when LayoutSwitchUpdate returns true.
 */
using UnityEngine;

public class TitleAgreementDialog : LayoutSwitchSeq
{
	const int LINKER_YES = 0;
	const int LINKER_NO = 1;
	const int LINKER_WEBVIEW = 2;
	const int LINKER_MAX = 3;

	const int LABEL_TITLE = 0;
	const int LABEL_SUBTITLE = 1;
	const int LABEL_MSG = 2;
	const int LABEL_YES_BUTTON = 3;
	const int LABEL_NO_BUTTON = 4;
	const int LABEL_WEBVIEW_BUTTON = 5;
	const int LABEL_MAX = 6;

	GameObject []			m_LinkerObject		= new GameObject[LINKER_MAX];
	UILabel []				m_TextUILabel		= new UILabel[LABEL_MAX];

	protected override void Start() 
	{
		base.Start();

		m_LinkerObject[LINKER_YES] = UnityUtil.GetChildNode(this.gameObject,"btn_menu_yes");
		m_LinkerObject[LINKER_NO] = UnityUtil.GetChildNode(this.gameObject,"btn_menu_no");
		m_LinkerObject[LINKER_WEBVIEW] = UnityUtil.GetChildNode(this.gameObject,"btn_menu_webview");

		m_TextUILabel[LABEL_MSG] = UnityUtil.GetChildNode(this.gameObject, "dlg_msg").GetComponent<UILabel>();
		m_TextUILabel[LABEL_YES_BUTTON] = UnityUtil.GetChildNode(this.gameObject,"ButtonMsg1").GetComponent<UILabel>();
		m_TextUILabel[LABEL_NO_BUTTON] = UnityUtil.GetChildNode(this.gameObject,"ButtonMsg2").GetComponent<UILabel>();
		m_TextUILabel[LABEL_WEBVIEW_BUTTON] = UnityUtil.GetChildNode(this.gameObject,"ButtonMsg3").GetComponent<UILabel>();
		
		// Only the yes and no texts are fixed here. The web view button text depends on the mode,
		// so it is set in LayoutSwitchSetting.
		m_TextUILabel[LABEL_YES_BUTTON].text = Singleton<GameTextManager>.Instance.GetText("BTN_AGREEMENT_YES");
		m_TextUILabel[LABEL_NO_BUTTON].text = Singleton<GameTextManager>.Instance.GetText("BTN_AGREEMENT_NO");
	}

	public void Update()
	{
		if (LayoutSwitchUpdate() == false)
			return;

		// Back does what No does: both lead to the return dialog for the current mode.
		if (Input2DManager.Instance.m_BackButonInputTrigger == true)
		{
			//キャンセル
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
			if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
			{
				Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_POLICY_RETURN_DIALOG);
			}
			else
			{
				Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_RETURN_DIALOG);
			}
		}

		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
		{
			// Nothing is saved here. The Yes of the confirmation dialog is what writes the
			// acceptance.
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_YES])
			{
				//　はい
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
				{
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_POLICY_CONFIRMATION_DIALOG);
				}
				else
				{
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_CONFIRMATION_DIALOG);
				}
				
			}

			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_NO])
			{
				//　いいえ
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
				{
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_POLICY_RETURN_DIALOG);
				}
				else
				{
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_RETURN_DIALOG);
				}
			}
			
			//Webビューを開く
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_WEBVIEW])
			{
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				// The web view request is the same in both modes. Unlike the other buttons, it
				// does not read agree_ok.
				Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_WEBVIEW_AGREEMENT);
			}
		}
	}
	
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		
		// The message and web view labels are the ones cached in Start, so the mode texts can only
		// be written after Start has filled them.
		if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
		{
            m_TextUILabel[LABEL_TITLE] = UnityUtil.GetChildNode(this.gameObject, "dlg_caption").GetComponent<UILabel>();
			m_TextUILabel[LABEL_TITLE].text = Singleton<GameTextManager>.Instance.GetText("POLICY_TITLE");
            m_TextUILabel[LABEL_MSG].text = Singleton<GameTextManager>.Instance.GetText("POLICY_TEXT");
			m_TextUILabel[LABEL_WEBVIEW_BUTTON].text = Singleton<GameTextManager>.Instance.GetText("BTN_POLICY_VIEW");
		}
		else
		{		
			m_TextUILabel[LABEL_TITLE] = UnityUtil.GetChildNode(this.gameObject,"dlg_caption").GetComponent<UILabel>();
			m_TextUILabel[LABEL_SUBTITLE] = UnityUtil.GetChildNode(this.gameObject,"dlg_caption_sub").GetComponent<UILabel>();
	
			m_TextUILabel[LABEL_TITLE].text = Singleton<GameTextManager>.Instance.GetText("AGREEMENT_TITLE");
			m_TextUILabel[LABEL_SUBTITLE].text = Singleton<GameTextManager>.Instance.GetText("AGREEMENT_SUBTITLE");
	        m_TextUILabel[LABEL_MSG].text = Singleton<GameTextManager>.Instance.GetText("AGREEMENT_TEXT");
			m_TextUILabel[LABEL_WEBVIEW_BUTTON].text = Singleton<GameTextManager>.Instance.GetText("BTN_AGREEMENT_VIEW");
		}

		if (bActive == false)
			return;
	}

}
