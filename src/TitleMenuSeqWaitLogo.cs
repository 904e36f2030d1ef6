/*
 * Waits for any scene fade to end, then requests the active logo layout once. After that, it waits
 * until that layout is active and its animation has finished, then starts the title BGM and
 * requests a page switch.
 */
using UnityEngine;

/// <summary>
/// ロゴ表示待ちシーケンス.
/// </summary>
public class TitleMenuSeqWaitLogo : LayoutSwitchSeq
{
    /// <summary>
    /// Set when the logo request is sent, so the request is never repeated. Later frames poll for
    /// completion instead.
    /// </summary>
    private bool m_LogoOpen = false;


    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public TitleMenuSeqWaitLogo()
    {
    }

    /// <summary>
    /// 開始.
    /// </summary>
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public void Update()
    {
        if (LayoutSwitchUpdate() == false)
        {
            return;
        }

		if(Singleton<TitleMenuManager>.Instance != null) {
			if(m_LogoOpen == false) {
				// まだロゴを開けてない.
				bool bNext = true;
				// Only blocks while a fade is current. A missing SceneFadeManager counts as no
				// fade.
				if(Singleton<SceneFadeManager>.Instance != null && Singleton<SceneFadeManager>.Instance.ChkFadeCurrent()) {
					// フェード中はロゴを出さない.
					bNext = false;
				}
				if(bNext) {
					m_LogoOpen = true;
					Singleton<TitleMenuManager>.Instance.AddLogoSwitchRequest(TITLELOGO_SEQ.SEQ_LOGO_ACTIVE);
				}
			}
			else {
				// ロゴ開いた後の処理.
				bool bOpenEnd = true;
				bOpenEnd &= Singleton<TitleMenuManager>.Instance.ChkLogoLayoutActive(TITLELOGO_SEQ.SEQ_LOGO_ACTIVE);
				bOpenEnd &= Singleton<TitleMenuManager>.Instance.ChkLogoLayoutAnimationFinish(TITLELOGO_SEQ.SEQ_LOGO_ACTIVE);
				if(bOpenEnd) {
					// 開始処理まで完了.
					SoundUtil.PlayBGM(BGMManager.EBGM_ID.eBGM_1_1, false);
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_SWITCH_PAGE, false);
				}
			}
		}
		else {
			Debug.LogError("TitleMenu Manager None!");
		}
    }

    /// <summary>
    /// レイアウト切り替え時の設定.
    /// </summary>
    protected override void LayoutSwitchSetting(bool bActive)
    {
		base.LayoutSwitchSetting(bActive);
        if(bActive == false) {
            return;
        }

		// 背景を表示しておく.
		UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferTitle>.Instance.m_TitleLogoSeqLogoBG_00, true);
    }
}
