/*
 * Maps the two-entry m_AnimClip array onto clip indices 0 (in) and 1 (out) during AnimationSetup,
 * and plays one of them by index with the force flag true.
 */
using UnityEngine;


public class AnimationClipSkillHand : AnimationClipPlayer
{
    /// <summary>
    /// FADE信号
    /// </summary>
    public enum EANIM : int
    {
        eANIM_IN = 0,   // IN_FADE信号
        eANIM_OUT = 1,	// OUT_Fade信号
		
		/// <summary>
		/// eANIM_INIT shares value 0 with eANIM_IN, so both play the same clip.
		/// </summary>
		eANIM_INIT = eANIM_IN,  // 初期表示(IN表示使わない時)
		eANIM_MAX = 2,
    }
	
	// 配置先はinspectorにドラッグするか、直で指定してください。
	public AnimationClip[] m_AnimClip = new AnimationClip[2];//上から順番該当する。

	#region override methods
	// ベースクラスから派生クラスへアニメーションを渡す
	protected override void AnimationSetup()
	{
		base.AnimationSetup();

		SetAnimationClipMax( (int)EANIM.eANIM_MAX );

		for( int i = 0; i < (int)EANIM.eANIM_MAX; ++ i )
		{
			// Reads m_AnimClip[0] and m_AnimClip[1], so the array must hold at least two entries
			// or this indexing throws.
			SetAnimationClip( (int)i, m_AnimClip[i] );
		}
	}
	#endregion // override methods
	#region public method
	/// <summary>
	/// アニメーションを実行トリガー
	/// </summary>
	/// <returns><c>true</c>, いけました, <c>false</c> エラー発生</returns>
	/// <param name="anim">E anim.</param>
	public bool PlayAnim(EANIM anim)
	{
		if( anim < 0 || anim >= EANIM.eANIM_MAX )
		{
			return false;
		}

		return PlayAnimationClip((int)anim, true);
	}
	#endregion // public method
}
