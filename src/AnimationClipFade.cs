// 画面フェード用のクリップ
using UnityEngine;

/// <summary>
/// Animation clip fade.
/// </summary>
public class AnimationClipFade : AnimationClipPlayer {
    // アニメーション対象はここに書く
    public enum FADE_ANIM {
        FADE_IN = 0,    // フェードイン
        FADE_OUT,       // フェードアウト
        FADE_WAIT,      // ウェイト
        FADE_WAIT_RAND, // ランダムウェイト
        FADE_EVENT_ACT_000, // イベントから移動しないイベント用
        /// <summary>
        /// MAX is 5, the count of playable entries, not an animation; setup passes it as the clip
        /// count, and the play methods reject it and anything above it.
        /// </summary>
        MAX,
    }

    public AnimationClip m_AnimationFadeIn;
    public AnimationClip m_AnimationFadeOut;
    public AnimationClip m_AnimationWait;
    public AnimationClip m_AnimationWaitRand;
    public AnimationClip m_AnimationEventAct000;

    // 階層構造の上が使われているときだけ処理したい時に使う
    public bool m_GroupTopFix = false;

    /// <summary>
    /// When false, AnimationSetup registers no clips, and both PlayFadeAnimation overloads return
    /// false before reaching the base class.
    /// </summary>
    public bool m_AnimationEnable = true;

    #region override methods
	// ベースクラスから派生クラスへアニメーションを渡す
	protected override void AnimationSetup()
	{
		base.AnimationSetup();

		{
			// bEnable mirrors m_AnimationEnable, so clearing that flag skips the whole
			// registration block below.
			bool bEnable = true;
			if( !m_AnimationEnable )
			{
				bEnable = false;
			}

			if( bEnable == true )
			{
				// 配列指定部分(今対象外
				SetAnimationClipMax( (int)FADE_ANIM.MAX );

				// 単発アニメーション
				SetAnimationClip( (int)FADE_ANIM.FADE_IN, m_AnimationFadeIn, 1000.0f );
				SetAnimationClip( (int)FADE_ANIM.FADE_OUT, m_AnimationFadeOut, 1000.0f );

				SetAnimationClip( (int)FADE_ANIM.FADE_WAIT, m_AnimationWait, 100.0f );

				SetAnimationClip( (int)FADE_ANIM.FADE_WAIT_RAND, m_AnimationWaitRand, 100.0f );
				SetAnimationClip( (int)FADE_ANIM.FADE_EVENT_ACT_000, m_AnimationEventAct000, 200.0f );
			}
		}
	}
    #endregion // override methods
    #region public method

    // こっちは引数AnimationClipFade.FADE_ANIM.FADE_IN(Enumに対しての型扱い)で指定させてValueを取るのが良いイメージ
	public bool PlayFadeAnimation( FADE_ANIM eAnimID )
	{
		if( m_AnimationEnable == false )
		{
			return false;
		}

        // C# does not check enum casts, so (FADE_ANIM)5, which equals MAX, or a negative value
        // returns false here instead of reaching PlayAnimationClip.
        if (eAnimID < 0 || eAnimID >= FADE_ANIM.MAX)
        {
            return false;
        }

        // This overload passes false as the force flag; the two-argument overload lets the caller
        // choose.
        return PlayAnimationClip((int)eAnimID, false);
    }

    public bool PlayFadeAnimation(FADE_ANIM eAnimID, bool bForce)
    {
        if (m_AnimationEnable == false)
        {
            return false;
        }

        if (eAnimID < 0 || eAnimID >= FADE_ANIM.MAX)
        {
            return false;
        }

        return PlayAnimationClip((int)eAnimID, bForce);
    }
    #endregion // public method
}
