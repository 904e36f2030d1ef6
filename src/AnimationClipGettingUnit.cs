// ガチャのキャラ出現用のクリップ
using UnityEngine;

/// <summary>
/// Animation clip getting unit.
/// </summary>
public class AnimationClipGettingUnit : AnimationClipPlayer {
	// アニメーション対象
	public enum GETTING_ANIM {
		PIECE_TO_CHARA_1 = 0,
		PIECE_TO_CHARA_2,
		PIECE_TO_CHARA_3,
		PIECE_TO_CHARA_4,
		PIECE_TO_CHARA_5,
		PIECE_TO_CHARA_6,
		/// <summary>
		/// MAX is 6, the number of piece-to-chara clips; AnimationSetup uses it as the clip count,
		/// and PlayGettingAnimation rejects it.
		/// </summary>
		MAX
	};

	public AnimationClip m_GettingPieceToChara_1;
	public AnimationClip m_GettingPieceToChara_2;
	public AnimationClip m_GettingPieceToChara_3;
	public AnimationClip m_GettingPieceToChara_4;
	public AnimationClip m_GettingPieceToChara_5;
	public AnimationClip m_GettingPieceToChara_6;

	#region override methods
	// ベースクラスから派生クラスへアニメーションを渡す
	protected override void AnimationSetup()
	{
		base.AnimationSetup();

		// The count is set before the six clips are registered at indices 0 to 5, one per
		// inspector field in enum order.
		SetAnimationClipMax( (int)GETTING_ANIM.MAX );
	
		SetAnimationClip( (int)GETTING_ANIM.PIECE_TO_CHARA_1, m_GettingPieceToChara_1 );
		SetAnimationClip( (int)GETTING_ANIM.PIECE_TO_CHARA_2, m_GettingPieceToChara_2 );
		SetAnimationClip( (int)GETTING_ANIM.PIECE_TO_CHARA_3, m_GettingPieceToChara_3 );
		SetAnimationClip( (int)GETTING_ANIM.PIECE_TO_CHARA_4, m_GettingPieceToChara_4 );
		SetAnimationClip( (int)GETTING_ANIM.PIECE_TO_CHARA_5, m_GettingPieceToChara_5 );
		SetAnimationClip( (int)GETTING_ANIM.PIECE_TO_CHARA_6, m_GettingPieceToChara_6 );
	}
	#endregion // override methods
	#region public method
	public bool PlayGettingAnimation( GETTING_ANIM eGettingAnim )
	{
		// An out-of-range value, such as one cast from 6 or -1, returns false without calling the
		// base class.
		if( eGettingAnim < 0 ||
		    eGettingAnim >= GETTING_ANIM.MAX )
		{
			return false;
		}
		
		// Passes true as the force flag, unlike the one-argument fade overload.
		return PlayAnimationClip( (int)eGettingAnim, true );
	}
	#endregion // public method
}
