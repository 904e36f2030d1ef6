/*
 * Holds a fixed set of EffectControl objects for one registered effect. The constructor only
 * allocates them, EffectManager.RegistParticle initializes each one, and GetFree hands out the
 * first whose m_bUse is false.
 */
using UnityEngine;

//エフェクトのプール
public class EffectPool
{
	private const int POOLID_NULL = -1;

	//---------
	[HideInInspector]
	public EffectControl[]	m_acEffect;		//内部に持つパーティクル
	
	/// <summary>
	/// Stays -1 until RegistParticle sets it to the prefab's instance ID.
	/// </summary>
	[HideInInspector]
	public int				m_nPoolID = POOLID_NULL;		//プールのID(UniqueIDから生成)
	
	//コンストラクタ
	public EffectPool( uint unSize )
	{
		m_acEffect = new EffectControl[ unSize ];
		for( int i = 0;
			i < m_acEffect.Length;
			i ++ )
		{
			m_acEffect[ i ] = new EffectControl( );
		}
	}
	
	//デストラクタ
	~EffectPool( )
	{
		Terminate();
	}
	
	//終了
	public void		Terminate( )
	{
		if( null == m_acEffect )
		{
			return;
		}

		for( int i = m_acEffect.Length,nIndex = 0;
			nIndex < i;
			nIndex ++ )
		{
			m_acEffect[ nIndex ].Terminate();
			m_acEffect[ nIndex ] = null;
			
		}
		m_acEffect = null;
	}

	//空いてるパーティクルの取得
	public bool		GetFree( out EffectControl cRet )
	{
		cRet = null;

		// Linear scan; returns false with cRet null when every entry is in use.
		for( int i = m_acEffect.Length,nIndex = 0;
			nIndex < i;
			nIndex ++ )
		{
			if( m_acEffect[ nIndex ].m_bUse )
			{
				continue;
			}

			cRet = m_acEffect[ nIndex ];
			return true;
		}

		return false;
	}
}
