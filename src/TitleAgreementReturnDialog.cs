/*
 * Tells the player the terms were declined and offers a single return button. That button and the
 * back input both reopen the agreement or policy dialog, chosen by "agree_ok". As in the other two
 * dialogs, LayoutSwitchSetting picks the title and message for the mode, and Update handles input
 * only when LayoutSwitchUpdate returns true.
 */
using UnityEngine;

public class TitleAgreementReturnDialog : LayoutSwitchSeq
{
	const int LINKER_RETURN = 0;
	const int LINKER_MAX = 1;

	const int LABEL_TITLE = 0;
	const int LABEL_SUBTITLE = 1;
	const int LABEL_MSG = 2;
	const int LABEL_RETURN_BUTTON = 3;
	const int LABEL_MAX = 4;

	GameObject []			m_LinkerObject		= new GameObject[LINKER_MAX];
	UILabel [] 				m_TextUILabel		= new UILabel[LABEL_MAX];

	protected override void Start() 
	{
		base.Start();

		m_LinkerObject[LINKER_RETURN] = UnityUtil.GetChildNode(this.gameObject,"btn_menu_return");
    	m_TextUILabel[LABEL_MSG] = UnityUtil.GetChildNode(this.gameObject, "dlg_msg").GetComponent<UILabel>();
		m_TextUILabel[LABEL_RETURN_BUTTON] = UnityUtil.GetChildNode(this.gameObject,"ButtonMsg").GetComponent<UILabel>();
	
		m_TextUILabel[LABEL_RETURN_BUTTON].text = Singleton<GameTextManager>.Instance.GetText("BTN_RETURN");
	}

	public void Update()
	{
		if (LayoutSwitchUpdate() == false)
			return;

		// Back and the return button lead to the same target, so either one undoes the No that
		// brought the player here.
		if (Input2DManager.Instance.m_BackButonInputTrigger == true)
		{
			//キャンセル
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
			if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
			{
				Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_POLICY_DIALOG);
			}
			else
			{
				Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_AGREEMENT_DIALOG);
			}
		}

		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
		{
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_RETURN])
			{
				//　戻る
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
				{
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_POLICY_DIALOG);
				}
				else
				{
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_AGREEMENT_DIALOG);
				}
			}
		}
	}
	
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		
		// Writes into the message label cached in Start, and looks up the title and subtitle
		// labels again on each switch.
		if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
		{
            m_TextUILabel[LABEL_TITLE] = UnityUtil.GetChildNode(this.gameObject, "dlg_caption").GetComponent<UILabel>();
			m_TextUILabel[LABEL_TITLE].text = Singleton<GameTextManager>.Instance.GetText("POLICY_TITLE");
            m_TextUILabel[LABEL_MSG].text = Singleton<GameTextManager>.Instance.GetText("POLICY_FALSE_TITLE");
		}
		else
		{		
			m_TextUILabel[LABEL_TITLE] = UnityUtil.GetChildNode(this.gameObject,"dlg_caption").GetComponent<UILabel>();
			m_TextUILabel[LABEL_SUBTITLE] = UnityUtil.GetChildNode(this.gameObject,"dlg_caption_sub").GetComponent<UILabel>();
			
			m_TextUILabel[LABEL_TITLE].text = Singleton<GameTextManager>.Instance.GetText("AGREEMENT_TITLE");
			m_TextUILabel[LABEL_SUBTITLE].text = Singleton<GameTextManager>.Instance.GetText("AGREEMENT_SUBTITLE");
            m_TextUILabel[LABEL_MSG].text = Singleton<GameTextManager>.Instance.GetText("AGREEMENT_FALSE_TITLE");
		}

		if (bActive == false)
			return;
	}

}
