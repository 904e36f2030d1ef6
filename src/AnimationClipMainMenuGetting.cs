/*
 * Registers twelve inspector-assigned clips under OPEN_ANIM indices and plays one of them on
 * request. AnimationSetup calls the base setup and declares twelve slots. It then assigns the six
 * first-time clips to indices 0 to 5 and the six regular clips to indices 6 to 11. PlayAnimation
 * checks that the index is below MAX, forwards it to PlayAnimationClip with the force flag true,
 * and returns the base result.
 */
using UnityEngine;

public class AnimationClipMainMenuGetting : AnimationClipPlayer
{
	public enum OPEN_ANIM {
		UNIT_OPEN_FIRSTTIME_RARE1 = 0,  // 初登場キャラ1.5★
		UNIT_OPEN_FIRSTTIME_RARE2,      // 初登場キャラ2★
		UNIT_OPEN_FIRSTTIME_RARE3,      // 初登場キャラ3★
		UNIT_OPEN_FIRSTTIME_RARE4,      // 初登場キャラ4★
		UNIT_OPEN_FIRSTTIME_RARE5,      // 初登場キャラ5★
		UNIT_OPEN_FIRSTTIME_RARE6,      // 初登場キャラ6★
		/// <summary>
		/// The regular clips start at 6, so rarity n maps to index n + 5; for example,
		/// UNIT_OPEN_RARE3 is 8.
		/// </summary>
		UNIT_OPEN_RARE1,				// 間に2回ス★
		UNIT_OPEN_RARE2,				// 間に1回ス★
		UNIT_OPEN_RARE3,				// 間に1回ス★
		UNIT_OPEN_RARE4,				// 間に1回ス★
		UNIT_OPEN_RARE5,				// 間に1回ス★
		UNIT_OPEN_RARE6,				// 間に1回ス★
		MAX
	}
	

	public AnimationClip m_UnitOpenFirstTimeRare1;
	public AnimationClip m_UnitOpenFirstTimeRare2;
	public AnimationClip m_UnitOpenFirstTimeRare3;
	public AnimationClip m_UnitOpenFirstTimeRare4;
	public AnimationClip m_UnitOpenFirstTimeRare5;
	public AnimationClip m_UnitOpenFirstTimeRare6;

	public AnimationClip m_UnitOpenRare1;
	public AnimationClip m_UnitOpenRare2;
	public AnimationClip m_UnitOpenRare3;
	public AnimationClip m_UnitOpenRare4;
	public AnimationClip m_UnitOpenRare5;
	public AnimationClip m_UnitOpenRare6;
	
	#region override methods
	// ベースクラスから派生クラスへアニメーションを渡す
	protected override void AnimationSetup()
	{
		base.AnimationSetup();
		
		// Twelve slots hold six first-time clips plus six regular ones, so any entry added before
		// MAX needs a matching SetAnimationClip call below.
		SetAnimationClipMax( (int)OPEN_ANIM.MAX );
		
		SetAnimationClip( (int)OPEN_ANIM.UNIT_OPEN_FIRSTTIME_RARE1, m_UnitOpenFirstTimeRare1);
		SetAnimationClip( (int)OPEN_ANIM.UNIT_OPEN_FIRSTTIME_RARE2, m_UnitOpenFirstTimeRare2);
		SetAnimationClip( (int)OPEN_ANIM.UNIT_OPEN_FIRSTTIME_RARE3, m_UnitOpenFirstTimeRare3);
		SetAnimationClip( (int)OPEN_ANIM.UNIT_OPEN_FIRSTTIME_RARE4, m_UnitOpenFirstTimeRare4);
		SetAnimationClip( (int)OPEN_ANIM.UNIT_OPEN_FIRSTTIME_RARE5, m_UnitOpenFirstTimeRare5);
		SetAnimationClip( (int)OPEN_ANIM.UNIT_OPEN_FIRSTTIME_RARE6, m_UnitOpenFirstTimeRare6);

		SetAnimationClip( (int)OPEN_ANIM.UNIT_OPEN_RARE1, m_UnitOpenRare1);
		SetAnimationClip( (int)OPEN_ANIM.UNIT_OPEN_RARE2, m_UnitOpenRare2);
		SetAnimationClip( (int)OPEN_ANIM.UNIT_OPEN_RARE3, m_UnitOpenRare3);
		SetAnimationClip( (int)OPEN_ANIM.UNIT_OPEN_RARE4, m_UnitOpenRare4);
		SetAnimationClip( (int)OPEN_ANIM.UNIT_OPEN_RARE5, m_UnitOpenRare5);
		SetAnimationClip( (int)OPEN_ANIM.UNIT_OPEN_RARE6, m_UnitOpenRare6);
	}
	#endregion // override methods
	#region public method
	public bool PlayAnimation( OPEN_ANIM eScratchAnim )
	{
		// Negative values and anything at or beyond 12 return false instead of being forwarded.
		if( eScratchAnim < 0 ||
		   eScratchAnim >= OPEN_ANIM.MAX )
		{
			return false;
		}
		
		return PlayAnimationClip( (int)eScratchAnim, true );
	}
	#endregion // public method
}
