/*
 * Asks the player to confirm acceptance, in one of two modes chosen by the PlayerPrefs key
 * "agree_ok": at 0 it shows the agreement texts, otherwise the policy texts. Start caches the
 * buttons and labels. LayoutSwitchSetting writes the title and message for the current mode on
 * every switch. Update polls touch and back input each frame. Yes records acceptance and asks
 * TitleMenuManager to switch page. No and back reopen the agreement or policy dialog for the
 * current mode.
 */
using UnityEngine;

public class TitleAgreementConfirmationDialog : LayoutSwitchSeq
{
	const int LINKER_YES = 0;
	const int LINKER_NO = 1;
	const int LINKER_MAX = 2;

	const int LABEL_TITLE = 0;
	const int LABEL_SUBTITLE = 1;
    const int LABEL_MSG = 2;
	const int LABEL_YES_BUTTON = 3;
	const int LABEL_NO_BUTTON = 4;
	const int LABEL_MAX = 5;

	GameObject []			m_LinkerObject		= new GameObject[LINKER_MAX];
	UILabel [] 				m_TextUILabel		= new UILabel[LABEL_MAX];

	protected override void Start() 
	{
		base.Start();

		m_LinkerObject[LINKER_YES] = UnityUtil.GetChildNode(this.gameObject,"btn_menu_yes");
		m_LinkerObject[LINKER_NO] = UnityUtil.GetChildNode(this.gameObject,"btn_menu_no");
		m_TextUILabel[LABEL_YES_BUTTON] = UnityUtil.GetChildNode(this.gameObject, "ButtonMsg1").GetComponent<UILabel>();
		m_TextUILabel[LABEL_NO_BUTTON] = UnityUtil.GetChildNode(this.gameObject,"ButtonMsg2").GetComponent<UILabel>();
        m_TextUILabel[LABEL_MSG] = UnityUtil.GetChildNode(this.gameObject, "dlg_msg").GetComponent<UILabel>();
		
		m_TextUILabel[LABEL_YES_BUTTON].text = Singleton<GameTextManager>.Instance.GetText("BTN_HAI");
		m_TextUILabel[LABEL_NO_BUTTON].text = Singleton<GameTextManager>.Instance.GetText("BTN_IIE");
	}

	public void Update()
	{
		// Input is only handled on frames where LayoutSwitchUpdate returns true.
		if (LayoutSwitchUpdate() == false)
			return;

		// Back goes to the same place No does below.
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

		// A touch counts only when there is a released object with the equal-trigger flag set.
		// Both buttons are compared with that same object, so at most one of them matches.
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
		{
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_YES])
			{
				//　はい
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				// In agreement mode, accepting sets agree_ok to 1, so every later showing of these
				// dialogs takes the policy branch. For example, on a first run agree_ok is 0, Yes
				// here sets it to 1, and the next time the policy texts and policy save run.
				if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
				{
					//2回目の表示物なので値を戻す
        			PlayerPrefs.SetInt("agree_secondTime_policy", 0);
          			//普通のセーブを行う
		    	    Singleton<LocalSaveManager>.Instance.SaveFuncInformationPolicyOK(LocalSaveManager.AGREEMENT.AGREE_OK);
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_SWITCH_PAGE);
				}
				else
				{
					//2回目の表示物なので値を戻す
					PlayerPrefs.SetInt("agree_secondTime_kiyaku", 0);
					//すでに同意しているから次回表示しないというフラグを自動的に立てる
					PlayerPrefs.SetInt("agree_ok", 1);
			
					//普通のセーブを行う
		    	    Singleton<LocalSaveManager>.Instance.SaveFuncInformationOK(LocalSaveManager.AGREEMENT.AGREE_OK);
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_SWITCH_PAGE);
				}
			
			}

			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_NO])
			{
				//　いいえ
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
		
		// The message label comes from the one cached in Start. The title label is looked up here
		// on every switch, and the subtitle label only in agreement mode.
		if (PlayerPrefs.GetInt("agree_ok", 0) != 0)
		{
            m_TextUILabel[LABEL_TITLE] = UnityUtil.GetChildNode(this.gameObject, "dlg_caption").GetComponent<UILabel>();
			m_TextUILabel[LABEL_TITLE].text = Singleton<GameTextManager>.Instance.GetText("POLICY_TITLE");
            m_TextUILabel[LABEL_MSG].text = Singleton<GameTextManager>.Instance.GetText("POLICY_CHECK_TITLE");
		}
		else
		{		
			m_TextUILabel[LABEL_TITLE] = UnityUtil.GetChildNode(this.gameObject,"dlg_caption").GetComponent<UILabel>();
			m_TextUILabel[LABEL_SUBTITLE] = UnityUtil.GetChildNode(this.gameObject,"dlg_caption_sub").GetComponent<UILabel>();
			
			m_TextUILabel[LABEL_TITLE].text = Singleton<GameTextManager>.Instance.GetText("AGREEMENT_TITLE");
			m_TextUILabel[LABEL_SUBTITLE].text = Singleton<GameTextManager>.Instance.GetText("AGREEMENT_SUBTITLE");
            m_TextUILabel[LABEL_MSG].text = Singleton<GameTextManager>.Instance.GetText("AGREEMENT_CHECK_TITLE");
		}

		if (bActive == false)
			return;
	}

}
