/*
 * Starts fades on the AnimationClipFade parts under this object, then polls them until no active
 * part is still playing. Only then does it finish, and it hides the object if the last request was
 * a fade-out. Parts are gathered once, on the first trigger, so parts added later are not seen
 * unless SetupAnimationClipFade is called again.
 */
using UnityEngine;

/// <summary>
/// 階層トップのフェード制御
/// Drives the AnimationClipFade parts under this object as one fade: a fade-in shows the object,
/// and the object is turned off once a fade-out has finished. Owners call AnimationUpdate each frame.
/// </summary>
public class AnimationClipFadeTop : MonoBehaviour
{
	private AnimationClipFade[]	m_AnimationClipFade = null;		//!< 配下のフェードパーツ
	private bool				m_AnimationActive = false;		//!< 最後に指定された表示状態
	private bool				m_AnimationFading = false;		//!< フェード動作中

	/// <summary>配下のフェードパーツを集める</summary>
	public void SetupAnimationClipFade()
	{
		m_AnimationClipFade = gameObject.GetComponentsInChildren<AnimationClipFade>(true);
	}

	/// <summary>フェードイン前にオブジェクトを有効にする</summary>
	public void AnimationObjectActive()
	{
		UnityUtil.SetObjectEnabledOnce(gameObject, true);
	}

	/// <summary>フェード開始：bActive=true でイン、false でアウト。bFast で即時完了</summary>
	public void AnimationTriger(bool bActive, bool bFast = false)
	{
		if (m_AnimationClipFade == null)
		{
			SetupAnimationClipFade();
		}

		m_AnimationActive = bActive;
		// Set before the fast path so that AnimationFinish, which clears it, ends an instant fade
		// the same way as an animated one.
		m_AnimationFading = true;

		if (bFast)
		{
			AnimationFinish();
			return;
		}

		AnimationClipFade.FADE_ANIM eAnim = bActive ? AnimationClipFade.FADE_ANIM.FADE_IN : AnimationClipFade.FADE_ANIM.FADE_OUT;
		for (int i = 0; i < m_AnimationClipFade.Length; i++)
		{
			// Inactive parts are skipped here and in ChkFadePartsPlaying, so a hidden part never
			// holds the fade open.
			if (m_AnimationClipFade[i] == null || !m_AnimationClipFade[i].gameObject.activeInHierarchy)
			{
				continue;
			}
			m_AnimationClipFade[i].PlayFadeAnimation(eAnim, true);
		}
	}

	/// <summary>更新：配下のフェードが止まったら完了</summary>
	public void AnimationUpdate()
	{
		// Completion is only detected when this runs, so without per-frame calls a fade-out never
		// turns the object off.
		if (!m_AnimationFading || ChkFadePartsPlaying())
		{
			return;
		}
		AnimationFinish();
	}

	/// <summary>フェード完了</summary>
	public bool FadeFinishCheck()
	{
		return !m_AnimationFading && !ChkFadePartsPlaying();
	}

	/// <summary>フェード完了（フェード後も回り続けるループは待たない）</summary>
	public bool FadeFinishCheckNeglectLoop()
	{
		return !m_AnimationFading;
	}

	/// <summary>フェードと自身のアニメーションの完了</summary>
	public bool AnimationFinishCheck()
	{
		Animation cAnim = gameObject.GetComponent<Animation>();
		return FadeFinishCheck() && (cAnim == null || !cAnim.isPlaying);
	}

	/// <summary>フェード完了（ループは待たない）</summary>
	public bool AnimationFinishCheckNeglectLoop()
	{
		return FadeFinishCheckNeglectLoop();
	}

	private void AnimationFinish()
	{
		m_AnimationFading = false;
		if (!m_AnimationActive)
		{
			// A fade-in leaves the object as it is, so it must already be shown, for example by
			// AnimationObjectActive.
			UnityUtil.SetObjectEnabledOnce(gameObject, false);
		}
	}

	private bool ChkFadePartsPlaying()
	{
		if (m_AnimationClipFade == null)
		{
			return false;
		}
		for (int i = 0; i < m_AnimationClipFade.Length; i++)
		{
			if (m_AnimationClipFade[i] != null && m_AnimationClipFade[i].gameObject.activeInHierarchy && m_AnimationClipFade[i].ChkAnimationPlaying())
			{
				return true;
			}
		}
		return false;
	}
}
