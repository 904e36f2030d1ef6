/*
 * Base for pages switched by LayoutSwitchManager: it makes sure the object has an
 * AnimationClipFadeTop, reports Start completion through m_LayoutSwitchStartOK and runs the fade
 * when the manager calls LayoutSwitchTriger. Derived pages override LayoutSwitchSetting to build
 * the screen and the three event methods to hold a switch.
 */
using UnityEngine;

/// <summary>
/// レイアウトスイッチ管理下の画面（ページ・ダイアログ）の基底
/// LayoutSwitchManager switches the layout in and out; the page's own Update runs its logic only
/// while LayoutSwitchUpdate returns true.
/// </summary>
public class LayoutSwitchSeq : MonoBehaviour
{
	[HideInInspector] public AnimationClipFadeTop	m_AnimationClipFadeTop = null;		//!< 画面のフェード
	[HideInInspector] public LayoutSwitchManager	m_LayoutSwitchManager = null;		//!< 管理者
	[HideInInspector] public bool					m_LayoutSwitchStartOK = false;		//!< Start完了
	private bool									m_LayoutActive = false;				//!< 切り替え後の表示状態

	protected virtual void Awake()
	{
		// Reuses an existing fade component or adds one, so later calls use it without a null
		// check.
		m_AnimationClipFadeTop = gameObject.GetComponent<AnimationClipFadeTop>();
		if (m_AnimationClipFadeTop == null)
		{
			m_AnimationClipFadeTop = gameObject.AddComponent<AnimationClipFadeTop>();
		}
	}

	protected virtual void Start()
	{
		m_LayoutSwitchStartOK = true;
	}

	/// <summary>
	/// 毎フレームの更新：画面が表示中で、管理者に次の切り替え要求が無い時だけ true
	/// </summary>
	public bool LayoutSwitchUpdate()
	{
		// Advanced every frame even while hidden, so a fade-out keeps playing.
		m_AnimationClipFadeTop.AnimationUpdate();

		if (!m_LayoutActive)
		{
			return false;
		}
		// Returns false while any switch is queued, so page logic pauses before the manager starts
		// hiding the page.
		if (m_LayoutSwitchManager != null && m_LayoutSwitchManager.ChkLayoutRequestStack())
		{
			return false;
		}
		return true;
	}

	/// <summary>切り替えの開始（管理者から）</summary>
	public void LayoutSwitchTriger(bool bActive, bool bFast)
	{
		m_LayoutActive = bActive;
		if (bActive)
		{
			m_AnimationClipFadeTop.AnimationObjectActive();
		}
		LayoutSwitchSetting(bActive);
		m_AnimationClipFadeTop.AnimationTriger(bActive, bFast);
	}

	/// <summary>切り替えのフェードが終わったか</summary>
	public bool LayoutSwitchFinishCheck()
	{
		if (m_AnimationClipFadeTop == null)
		{
			// まだ一度も起動していない
			return true;
		}
		m_AnimationClipFadeTop.AnimationUpdate();
		return m_AnimationClipFadeTop.FadeFinishCheckNeglectLoop();
	}

	/// <summary>表示切り替え時の設定（派生側で画面を組む）</summary>
	protected virtual void LayoutSwitchSetting(bool bActive)
	{
	}

	/// <summary>表示前処理：true の間は切り替えを待たせる</summary>
	public virtual bool LayoutSwitchEventEnableBefore()
	{
		// Returning false lets the manager move on to its next state.
		return false;
	}

	/// <summary>非表示前処理：true の間は切り替えを待たせる</summary>
	public virtual bool LayoutSwitchEventDisableBefore()
	{
		return false;
	}

	/// <summary>非表示後処理：true の間は切り替えを待たせる</summary>
	public virtual bool LayoutSwitchEventDisableAfter()
	{
		return false;
	}
}
