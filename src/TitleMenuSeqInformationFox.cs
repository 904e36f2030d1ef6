/*
 * Terms-of-use agreement step. Each frame, it first waits for the patch text, showing the PATCH
 * loading cover until the text is ready. If the "agree_ok" preference is still 0, it either shows
 * a one-time notice dialog (when "agree_secondTime_kiyaku" is set) or requests the agreement
 * dialog page. m_AgreePageActive then stops further requests until the app resumes or 10 seconds
 * pass.
 */
using UnityEngine;

/// <summary> TitleMenuSeqInformationFox.cs
/// 利用規約同意確認シーケンス
/// </summary>
public class TitleMenuSeqInformationFox : LayoutSwitchSeq
{
	private static string INFORMATION_LINK = "http://www.game.example/thxpage/policy.html";

	//	利用規約のダイアログ表示中に別のページに飛ばないように制御（表示中はtrue）
	private bool m_AgreePageActive = false;
	/// <summary>
	/// Seconds since the agreement page was requested; it is reset whenever a request is made or
	/// the wait times out.
	/// </summary>
	private float m_AgreePageActiveDelta = 0.0f;

	//	2度目「約款」ダイアログ表示
	private Dialog m_DialogAgreeSecondTime_kiyaku = null;
	/// <summary>
	/// Keeps the notice dialog to at most one showing for this component's lifetime.
	/// </summary>
	private bool m_DialogDisplayed_kiyaku = false;

	protected override void Start()
	{
		base.Start();
	}



	//	アプリ再開時
	private void OnApplicationPause( bool bPause )
	{
		if( bPause == false )
		{
			// On resume the guard is cleared, so the next Update can request the agreement page
			// again.
			m_AgreePageActive = false;
		}
	}

	/// <summary>
	/// 利用規約同意確認処理
	/// </summary>
	public void Update()
	{
		if (LayoutSwitchUpdate() == false)
		{
			return;
		}

		//	レイアウト全送りが終わったタイミングで。。。

		//	パッチウィンドウがアクティブの場合
		if ((Singleton<PatchManager>.Instance == null) || (Singleton<PatchManager>.Instance.CheckRequestFinishText() == false))
		{
			//	テキストロード終わっていない場合はカバー表示する
			Singleton<LoadingManager>.Instance.RequestLoadingStart(LOADING_TYPE.PATCH);
			// PatchManager being null counts as text not ready. The cover is requested again every
			// frame until the text is ready.
			return;
		}
		//	テキストロード終わっているカバー非表示
		Singleton<LoadingManager>.Instance.RequestLoadingFinish(LOADING_TYPE.PATCH);

		//	FoxSDK安全ブラウザ起動時間待ち中
		if( m_AgreePageActive )
		{
			m_AgreePageActiveDelta += Time.deltaTime;
			// After more than 10 s without a resume, the guard is released and an error is logged,
			// so the page is requested again on the following frame.
			if( m_AgreePageActiveDelta > 10.0f )
			{
				Debug.LogError("FoxSDK or ArtSDK Safety Browser Open Error!");
				m_AgreePageActive = false;
				m_AgreePageActiveDelta = 0.0f;
			}
		}

		//ダイアログのコールバック
		if (m_DialogAgreeSecondTime_kiyaku != null)
		{
			if( m_DialogAgreeSecondTime_kiyaku.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				m_DialogAgreeSecondTime_kiyaku = null;
			}
			// While the notice is open, nothing else runs. Once a button is pressed the reference
			// is cleared, and because m_DialogDisplayed_kiyaku is already true, the next pass
			// takes the else branch and requests the agreement page.
			return;
		}
		if( !m_AgreePageActive )
		{
			if (PlayerPrefs.GetInt("agree_ok", 0) == 0)
			{
				//・利約同意処理	2度目
				if (PlayerPrefs.GetInt("agree_secondTime_kiyaku", 0) != 0 && m_DialogDisplayed_kiyaku == false)
				{
					m_DialogAgreeSecondTime_kiyaku = DialogManager.Open1B("KIYAKU_DIALOG_TITLE", "KIYAKU_DIALOG", "BTN_OK", true, true);
					m_DialogDisplayed_kiyaku = true;
					return;
				}
				else
				{
					//	Agreement画面を開く
					if (Singleton<LocalSaveManager>.Instance.LoadFuncInformationOK() < (int)LocalSaveManager.AGREEMENT.FOX_CALLED)
					{
						Debug.Log("HTML Call OpenURL");
						Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_AGREEMENT_DIALOG, false);
						Singleton<LocalSaveManager>.Instance.SaveFuncInformationOK(LocalSaveManager.AGREEMENT.FOX_CALLED);
					}
					else	//	承諾受けて来る画面
					{
						Debug.Log("FoxSDK or ArtSDK HTML Call Safety");
						Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_AGREEMENT_DIALOG, false);

					}
					// Set after the request so the page is not requested again every frame.
					m_AgreePageActive = true;
					m_AgreePageActiveDelta = 0.0f;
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
	}

}
