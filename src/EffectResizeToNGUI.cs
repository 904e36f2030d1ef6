//------------------------------------------------------------------------------
// エフェクトのリサイズ
//------------------------------------------------------------------------------
using UnityEngine;

public class EffectResizeToNGUI : MonoBehaviour
{
	//インスペクタで指定
	public GameObject		m_UIRoot;
	/// <summary>
	/// Compared with 1 / the UIRoot's x scale in Start; only ratios above it shrink the particles.
	/// </summary>
	public float			m_DefaultScreenScale = 480;
	
	//初期化
	void Start( )
	{
		if( null == m_UIRoot )
		{
			return;
		}

		UIRoot cUIRoot = m_UIRoot.GetComponent<UIRoot>();
		if( null == cUIRoot )
		{
			return;
		}
	
		ParticleSystem cParticleSystem = this.gameObject.GetComponent<ParticleSystem>();
		if( null == cParticleSystem )
		{
			return;
		}

		//使用しているスケール計算
		float nowScale 		= cUIRoot.gameObject.transform.localScale.x;
		float nowRatio 		= 1.0f / nowScale;

		//480以下の場合はリサイズしない
		if( m_DefaultScreenScale >= nowRatio )
		{
			return;
		}

		//リサイズ
		float scale			= m_DefaultScreenScale / nowRatio;
		// Example: a UIRoot scale of 1/960 gives a ratio of 960 and, with the default 480, a
		// factor of 0.5 applied once at Start.
		SetScale( this.gameObject , scale );
	}

	void	SetScale( GameObject obj , float scale )
	{
		//自分
		ParticleSystem	cParticle		= obj.GetComponent( typeof( ParticleSystem ) ) as ParticleSystem;
		// Multiplies the current start size, so the object and each descendant are scaled in place
		// from whatever size they already had.
		if( null != cParticle )
		{
			//50→125くらいにするとおおおよそ合う，ずれはある(470でやったので、それ以外はテストしていない)
			cParticle.startSize		*= scale;
		}

		//--------
		//子
		for( int i = 0;
			 i < obj.transform.childCount;
			 i ++ )
		{
			GameObject cObj = (obj.transform.GetChild( i )).gameObject;
			if( null == cObj )
			{
				continue;
			}
			
			SetScale( cObj , scale );
		}
	}
}
