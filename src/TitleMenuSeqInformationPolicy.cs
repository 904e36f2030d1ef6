/*
 * Privacy policy agreement step, following the same pattern as the terms step. After the patch
 * text is loaded, if "agree_ok_policy" is 0 it shows a one-time notice (when
 * "agree_secondTime_policy" is set) or requests SEQ_OPEN_POLICY_DIALOG. The guard stopping repeat
 * requests is cleared only on activation or app resume; there is no timeout.
 */
using UnityEngine;

/// <summary> TitleMenuSeqInformationPolicy.cs
/// プライバシーポリシー同意確認シーケンス
/// </summary>
public class TitleMenuSeqInformationPolicy : LayoutSwitchSeq
{
	private static string INFORMATION_LINK_POLICY = "http://www.game.example/thxpage/privacy_policy.html";

	//	利用規約のダイアログ表示中に別のページに飛ばないように制御（表示中はtrue）
	private bool m_AgreePageActive = false;
	private Dialog m_DialogAgreeSecondTime_policy = null;
	/// <summary>
	/// Keeps the policy notice to at most one showing for this component's lifetime.
	/// </summary>
	private bool m_DialogDisplayed_policy = false;

	protected override void Start()
	{
		base.Start();
	}

	private void OnApplicationPause( bool bPause )
	{
		if( bPause == false )
		{
			// On resume the guard is cleared, which allows another request for the policy page.
			m_AgreePageActive = false;
		}
	}

	/// <summary>
	/// プライバシーポリシー同意確認処理
	/// </summary>
	public void Update()
	{
		if (LayoutSwitchUpdate() == false)
		{
			return;
		}

		//	パッチウィンドウがアクティブの場合
		if ((Singleton<PatchManager>.Instance == null) || (Singleton<PatchManager>.Instance.CheckRequestFinishText() == false))
		{
			//	テキストロード終わっていない場合はカバー表示する
			Singleton<LoadingManager>.Instance.RequestLoadingStart(LOADING_TYPE.PATCH);
			return;
		}
		//	テキストロード終わっているカバー非表示
		Singleton<LoadingManager>.Instance.RequestLoadingFinish(LOADING_TYPE.PATCH);


		//ダイアログのコールバック
		if (m_DialogAgreeSecondTime_policy != null)
		{
			if( m_DialogAgreeSecondTime_policy.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE ) {
				m_DialogAgreeSecondTime_policy = null;
			}
			// Blocks the request below until the notice is dismissed. The page request then
			// follows on the next pass, because the notice flag is already set.
			return;
		}
		if( !m_AgreePageActive )
		{
			if (PlayerPrefs.GetInt("agree_ok_policy", 0) == 0)
			{
				//・利約同意処理	2度目
				if (PlayerPrefs.GetInt("agree_secondTime_policy", 0) != 0 && m_DialogDisplayed_policy == false)
				{
					m_DialogAgreeSecondTime_policy = DialogManager.Open1B("POLICY_DIALOG_TITLE", "POLICY_DIALOG", "BTN_OK", true, true);
					m_DialogDisplayed_policy = true;
					return;
				}
				else
				{
					// Unlike the terms step, this switch is requested with the fast flag set.
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_POLICY_DIALOG, true);
					m_AgreePageActive = true;
				}
			}
		}

	}

	/// <summary>
	/// 外部からのON/OFF制御切替
	/// </summary>
	/// <param name="bActive"></param>
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		if(bActive == false)
		{
			return;
		}
		// Each activation clears the guard, so returning to this page can request the policy
		// dialog again.
		m_AgreePageActive = false;
	}

}
