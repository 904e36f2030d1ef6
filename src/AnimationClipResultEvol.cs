/*
 * Registers the single clip m_CharaSwitchAfter at index 0 during AnimationSetup; PlayAnimation
 * accepts only index 0 and plays it with the force flag true.
 */
using UnityEngine;


public class AnimationClipResultEvol : AnimationClipPlayer
{
	public enum EVOL_ANIM {
		CHARA_SWITCH_AFTER = 0,         // キャラ切り替え


		MAX
	}
	

	public AnimationClip m_CharaSwitchAfter;

	#region override methods
	// ベースクラスから派生クラスへアニメーションを渡す
	protected override void AnimationSetup()
	{
		base.AnimationSetup();
		
		SetAnimationClipMax( (int)EVOL_ANIM.MAX );
		
		SetAnimationClip( (int)EVOL_ANIM.CHARA_SWITCH_AFTER, m_CharaSwitchAfter );
	}
	#endregion // override methods
	#region public method
	public bool PlayAnimation( EVOL_ANIM eAnimID )
	{
		if( eAnimID < 0 ||
		   eAnimID >= EVOL_ANIM.MAX )
		{
			return false;
		}
		
		return PlayAnimationClip( (int)eAnimID, true );
	}

	#endregion // public method
}
