/*
 * Wraps one instantiated copy of a ParticleSystem prefab so it can be played, hidden and reused.
 * Initialize clones the prefab and records the start size of every ParticleSystem in its
 * hierarchy. ToUse restarts playback. ToUnUse clears the particles, detaches the clone, parks it
 * at EffectManager.EFFECT_POS_FRAMEOUT and writes the recorded sizes back. Terminate destroys the
 * clone. ToUse and ToUnUse do nothing until Initialize has succeeded.
 */
using UnityEngine;

//エフェクトのコントロールクラス
public class EffectControl
{
	private const int EFFECT_SCALE_BUF_MAX = 10;	//バッファを取るエフェクトのサイズの数(子含め)

	//---------
	[HideInInspector]
	public ParticleSystem			m_cParticle;		//エフェクトのParticleSystem

	[HideInInspector]
	public bool			m_bHasParticle;		//エフェクトのParticle有無

	[HideInInspector]
	public Transform		m_cTrans;			//エフェクトのTransform

	//---------
	[HideInInspector]
	public bool			m_bLoop;			//ループするか

	[HideInInspector]
	public bool			m_bUse;				//使用中か

	[HideInInspector]
	public bool			m_bUsePool;			//プール使用中かか

	/// <summary>
	/// Set only by a successful Initialize and cleared by Terminate; ToUse and ToUnUse return at
	/// once while it is false.
	/// </summary>
	[HideInInspector]
	public bool			m_bInitialized;		//初期化済みかどうか

	[HideInInspector]
	public float		m_fPlayTime;		//再生中の時間

	[HideInInspector]
	public float		m_fLifeTime;		//エフェクトの持ち時間

	/// <summary>
	/// Start sizes in depth-first order: the object's own ParticleSystem first, then each child
	/// subtree in sibling order. Readers index it with a running counter, so they must walk the
	/// hierarchy the same way.
	/// </summary>
	[HideInInspector]
	public TemplateList< float >	m_lDefaultScale;	//エフェクトのサイズ

	[HideInInspector]
	public bool		m_bScaleInitialized;		//サイズ初期化済みかどうか

	//---------
	//コンストラクタ
	public EffectControl( )
	{
	}
	
	//デストラクタ
	~EffectControl( )
	{
		m_lDefaultScale = null;
	}

	//エフェクト使用状態にする(相当するエフェクトリスト記録が必要)
	public void		ToUse( )
	{
		//エフェクト初期化済み?
		if( !m_bInitialized )		return;
		
		//エフェクトはNull?
		if( null == m_cParticle )	return;
		
		//エフェクト使用中?
		if( m_bUse )				return;
		
		//エフェクト再生
		m_cParticle.time = 0;
		m_cParticle.Play();

		//再生時間初期化
		m_fPlayTime = 0;
		
		//使用フラグON
		m_bUse = true;
	}

	//エフェクト未使用状態にする(非アクティブにするだけ,相当するエフェクトリスト記録が必要)
	public void		ToUnUse( )
	{
		//エフェクト初期化済み?
		if( !m_bInitialized )			return;
		
		//Particleは非アクティブにする
		if( null != m_cParticle )
		{
			m_cParticle.Clear( true );
		}
		
		//座標移動
		if( null != m_cTrans )
		{
			m_cTrans.parent = null;
			m_cTrans.localPosition = EffectManager.EFFECT_POS_FRAMEOUT;
		}
		
		//使用フラグOFF
		m_bUse = false;
		
		//エフェクト時間初期化(Inactive中も処理をすすめると勝手に再生しているので)
		int nCount = 0;
		// Restores the recorded start sizes, undoing any scaling applied after creation so the
		// next reuse starts from the prefab values.
		ListScaleToParticle( this.m_cTrans , ref nCount ); 
		m_fPlayTime = 0;
	}
	
	//子エフェクも含むサイズの記録
	private void	ParticleScaleToList( Transform cTrans )
	{
		if( null == cTrans )
		{
			return;
		}

		//---------
		//自己
		ParticleSystem cParticle = cTrans.GetComponent( typeof(ParticleSystem)) as ParticleSystem;
		if( null != cParticle )
		{
			// Example: a root with a ParticleSystem, a first child without one that holds a
			// grandchild with one, and a second child with one gives the list [root, grandchild,
			// second child].
			m_lDefaultScale.Add( cParticle.startSize );
		}

		//---------
		//子
		Transform cChildTrans = null;
		for( int i = cTrans.childCount,nIndex = 0;
			nIndex < i;
			nIndex ++ )
		{
			cChildTrans = cTrans.GetChild(nIndex);
			if( null == cChildTrans )
			{
				continue;
			}

			ParticleScaleToList( cChildTrans );
		}
	}

	//子エフェクも含むサイズの設定
	private void	ListScaleToParticle( Transform cTrans , ref int nCnt )
	{
		if( null == cTrans )
		{
			return;
		}
		
		//---------
		//自己
		ParticleSystem cParticle = cTrans.GetComponent( typeof(ParticleSystem )) as ParticleSystem;
		if( null != cParticle )
		{
			cParticle.startSize = m_lDefaultScale[ nCnt ];
			nCnt ++;
		}

		//---------
		//子
		Transform cChildTrans = null;
		for( int i = cTrans.childCount,nIndex = 0;
			nIndex < i;
			nIndex ++ )
		{
			cChildTrans = cTrans.GetChild(nIndex);
			if( null == cChildTrans )
			{
				continue;
			}

			ListScaleToParticle( cChildTrans , ref nCnt );
		}
	}


	//---------
	//エフェクト指定初期化
	public void		Initialize( ref ParticleSystem cParticle ,
								bool bUsePool )
	{
		//指定エフェクトが無効です
		if( null == cParticle )
		{
			return;
		}
		
		//エフェクト
		m_cParticle = GameObject.Instantiate( cParticle ) as ParticleSystem;
		m_cTrans = m_cParticle.transform;
		m_bLoop = m_cParticle.loop;
		// Duration of the main system only; child systems are not considered.
		m_fLifeTime = m_cParticle.duration;
		m_fPlayTime = 0;

		//Particleサイズ指定
		m_lDefaultScale = new TemplateList< float >();
		ParticleScaleToList( m_cTrans );
		m_bScaleInitialized = true;

		//プール使用中か
		m_bUsePool = bUsePool;
		
		//初期化完了
		m_bInitialized = true;
	}
	
	//エフェクト終了
	public void		Terminate( )
	{
		//非アクティブに
		ToUnUse();
		
		
		//エフェクト削除
		if( null != m_cParticle )
		{
			GameObject.DestroyImmediate( m_cParticle.gameObject );
		}
		
		m_cParticle = null;
		m_cTrans = null;
		m_bLoop = false;
		m_fLifeTime = 0;
		m_fPlayTime = 0;
		m_bInitialized = false;
	}
	
	//エフェクトリセット
	public void		Reset( )
	{
	}
}
