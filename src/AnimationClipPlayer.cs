// アニメーションクリップ再生の基底クラス
using UnityEngine;

/// <summary>
/// Base of the AnimationClip* players. A derived class registers its clips by index in
/// AnimationSetup, and plays them by index on this object's Animation. Setup runs on the first
/// play or check, so a player on an object that was never active still answers.
/// </summary>
public class AnimationClipPlayer : MonoBehaviour
{
	private Animation		m_Animation = null;				//!< 再生先
	private AnimationClip[]	m_AnimationClip = null;			//!< 登録クリップ
	private float[]			m_AnimationPriority = null;		//!< 登録クリップの優先度
	private int				m_AnimationPlayIndex = -1;		//!< 最後に再生したクリップ
	private bool			m_AnimationSetupDone = false;	//!< セットアップ済み

	/// <summary>
	/// 派生クラスでクリップを登録する。基底は再生先のAnimationを用意する
	/// </summary>
	protected virtual void AnimationSetup()
	{
		m_Animation = gameObject.GetComponent<Animation>();
		if( m_Animation == null )
		{
			m_Animation = gameObject.AddComponent<Animation>();
		}
	}

	/// <summary>
	/// 登録数の指定。登録済みのクリップは消える
	/// </summary>
	protected void SetAnimationClipMax( int nMax )
	{
		m_AnimationClip = new AnimationClip[ nMax ];
		m_AnimationPriority = new float[ nMax ];
		m_AnimationPlayIndex = -1;
	}

	/// <summary>
	/// クリップ登録。fPriority: 強制でない再生は、より高い優先度の再生中クリップを止めない
	/// </summary>
	protected void SetAnimationClip( int nIndex, AnimationClip cClip, float fPriority = 0.0f )
	{
		if( m_AnimationClip == null || nIndex < 0 || nIndex >= m_AnimationClip.Length )
		{
			Debug.LogError( "AnimationClip Index Error! - " + nIndex );
			return;
		}
		m_AnimationClip[ nIndex ] = cClip;
		m_AnimationPriority[ nIndex ] = fPriority;
	}

	/// <summary>
	/// 再生。未登録・クリップ無し・優先度で止められた時は false
	/// </summary>
	protected bool PlayAnimationClip( int nIndex, bool bForce )
	{
		SetupChk();
		if( m_Animation == null || m_AnimationClip == null || nIndex < 0 || nIndex >= m_AnimationClip.Length )
		{
			return false;
		}

		AnimationClip cClip = m_AnimationClip[ nIndex ];
		if( cClip == null )
		{
			return false;
		}

		if( bForce == false
		&&	ChkAnimationPlaying() == true
		&&	m_AnimationPriority[ m_AnimationPlayIndex ] > m_AnimationPriority[ nIndex ] )
		{
			return false;
		}

		m_Animation.Play( cClip.name );
		m_AnimationPlayIndex = nIndex;
		return true;
	}

	/// <summary>
	/// 最後に再生したクリップが再生中か
	/// </summary>
	public bool ChkAnimationPlaying()
	{
		SetupChk();
		if( m_Animation == null || m_AnimationClip == null || m_AnimationPlayIndex < 0 || m_AnimationClip[ m_AnimationPlayIndex ] == null )
		{
			return false;
		}
		return m_Animation.IsPlaying( m_AnimationClip[ m_AnimationPlayIndex ].name );
	}

	private void SetupChk()
	{
		if( m_AnimationSetupDone )
		{
			return;
		}
		m_AnimationSetupDone = true;
		AnimationSetup();
	}
}
