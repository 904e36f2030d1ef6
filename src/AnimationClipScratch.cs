// スクラッチパネルの演出用のクリップ
using UnityEngine;

/// <summary>
/// Scratch panel clips, one per rarity (0-5 gives _1.._6) for each of the four reveals: a picked
/// panel or an answer panel turning into the rarity piece, then into the character.
/// </summary>
public class AnimationClipScratch : AnimationClipPlayer
{
	public enum SCRATCH_ANIM {
		SELECT_TO_PIECE_1 = 0,		// 選択パネル→ピース
		SELECT_TO_PIECE_2,
		SELECT_TO_PIECE_3,
		SELECT_TO_PIECE_4,
		SELECT_TO_PIECE_5,
		SELECT_TO_PIECE_6,
		SELECT_TO_CHARA_1,			// 選択パネル→キャラ
		SELECT_TO_CHARA_2,
		SELECT_TO_CHARA_3,
		SELECT_TO_CHARA_4,
		SELECT_TO_CHARA_5,
		SELECT_TO_CHARA_6,
		ANSWER_TO_PIECE_1,			// 答えパネル→ピース
		ANSWER_TO_PIECE_2,
		ANSWER_TO_PIECE_3,
		ANSWER_TO_PIECE_4,
		ANSWER_TO_PIECE_5,
		ANSWER_TO_PIECE_6,
		ANSWER_TO_CHARA_1,			// 答えパネル→キャラ
		ANSWER_TO_CHARA_2,
		ANSWER_TO_CHARA_3,
		ANSWER_TO_CHARA_4,
		ANSWER_TO_CHARA_5,
		ANSWER_TO_CHARA_6,
		MAX
	}

	// SCRATCH_ANIM の順に指定
	public AnimationClip[] m_ScratchAnimClip = new AnimationClip[ (int)SCRATCH_ANIM.MAX ];

	#region override methods
	// ベースクラスから派生クラスへアニメーションを渡す
	protected override void AnimationSetup()
	{
		base.AnimationSetup();

		SetAnimationClipMax( (int)SCRATCH_ANIM.MAX );

		for( int i = 0; i < (int)SCRATCH_ANIM.MAX && i < m_ScratchAnimClip.Length; ++i )
		{
			SetAnimationClip( i, m_ScratchAnimClip[i] );
		}
	}
	#endregion // override methods
	#region public method
	/// <summary>
	/// Out of range (MAX for an unknown rarity) or a slot without a clip returns false; the caller
	/// then sets the panel sprite directly.
	/// </summary>
	public bool PlayScratchAnimation( SCRATCH_ANIM eScratchAnim )
	{
		if( eScratchAnim < 0 ||
		    eScratchAnim >= SCRATCH_ANIM.MAX )
		{
			return false;
		}

		return PlayAnimationClip( (int)eScratchAnim, true );
	}
	#endregion // public method
}
