// セットアップ時一度しかアニメを指定しないパターン
using UnityEngine;


public class AnimationClipShot : AnimationClipPlayer
{
    public enum SHOT_ANIM
    {
        PLAY,   // 再生
        /// <summary>
        /// MAX is 1, so PLAY at index 0 is the only clip that setup registers and PlayAnimation
        /// accepts.
        /// </summary>
        MAX
    }

    public AnimationClip m_ShotAnim;
	
	#region override methods
	// ベースクラスから派生クラスへアニメーションを渡す
	protected override void AnimationSetup() {
		base.AnimationSetup();

		SetAnimationClipMax( (int)SHOT_ANIM.MAX );

		SetAnimationClip( (int)SHOT_ANIM.PLAY, m_ShotAnim );
	}
	#endregion // override methods
	#region public method
	public bool PlayAnimation( SHOT_ANIM eAnimID )
	{
		if( eAnimID < 0 ||
	        eAnimID >= SHOT_ANIM.MAX )
		{
			return false;
		}
		
		// Every other value returns false above, and the clip is played with the force flag true.
		return PlayAnimationClip((int)eAnimID, true);
	}
	#endregion // public method
}
