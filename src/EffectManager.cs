/*
 * Creates, tracks and releases particle effects through a single EffectManager instance. Callers
 * can register a prefab under an EEFFECT_ID, which builds a pool of EffectControl clones up front,
 * or pass any prefab, which is then cloned on demand. Each created effect is placed under a parent
 * object at a given position and recorded in a fixed 32-slot array. Update releases non-looping
 * effects once they stop playing, returning pooled ones to their pool and destroying the rest. The
 * NGUI variants also shrink start sizes to match the UIRoot scale.
 */
using UnityEngine;

public class EffectManager : Singleton<EffectManager>
{
	/// <summary>
	/// Caps how many effects are alive at once: when every slot of m_EffectObjArray is filled,
	/// CreateEffect logs an error and returns null until a slot is released.
	/// </summary>
	private const int EFFECT_MAX = 32;//エフェクト最大数エフェクトの最大数

	/// <summary>
	/// Reference value compared with 1 / UIRoot scale in EffectResizeToNGUI; a larger ratio scales
	/// sizes down by this value over the ratio.
	/// </summary>
	private const float		EFFECT_RESIZE_SCREENSCALE_DEFAULT	= 480; 

	//File・生成したエフェクトの追加//----------->>
	#region PARTICLE
	public enum EEFFECT_ID
	{
		/// <summary>
		/// Values index EFFECT_PARTICLE and m_acEffectPool directly, and eID_MAX is their length,
		/// so new IDs belong before eID_MAX.
		/// </summary>
		eID_MAP_USE_SP = 0,
		eID_MAP_USE_SP_EMPTY,

		eID_BATTLE_COSTPLUS,
		eID_BATTLE_SKILL_OK,
		eID_BATTLE_TURNCHANGE,
 
		eID_BATTLE_SKILL_NAUGHT_SA_00,
		eID_BATTLE_SKILL_NAUGHT_SA_01,
		eID_BATTLE_SKILL_NAUGHT_SA_02,
 
		eID_BATTLE_SKILL_NAUGHT_SM_00,
		eID_BATTLE_SKILL_NAUGHT_SM_01,
		eID_BATTLE_SKILL_NAUGHT_SM_02,
 
		eID_BATTLE_SKILL_FIRE_SA_00,
		eID_BATTLE_SKILL_FIRE_SA_01,
		eID_BATTLE_SKILL_FIRE_SA_02,
 
		eID_BATTLE_SKILL_FIRE_SM_00,
		eID_BATTLE_SKILL_FIRE_SM_01,
		eID_BATTLE_SKILL_FIRE_SM_02,
 
		eID_BATTLE_SKILL_WATER_SA_00,
		eID_BATTLE_SKILL_WATER_SA_01,
		eID_BATTLE_SKILL_WATER_SA_02,
 
		eID_BATTLE_SKILL_WATER_SM_00,
		eID_BATTLE_SKILL_WATER_SM_01,
		eID_BATTLE_SKILL_WATER_SM_02,
 
		eID_BATTLE_SKILL_WIND_SA_00,
		eID_BATTLE_SKILL_WIND_SA_01,
		eID_BATTLE_SKILL_WIND_SA_02,
 
		eID_BATTLE_SKILL_WIND_SM_00,
		eID_BATTLE_SKILL_WIND_SM_01,
		eID_BATTLE_SKILL_WIND_SM_02,
 
		eID_BATTLE_SKILL_LIGHT_SA_00,
		eID_BATTLE_SKILL_LIGHT_SA_01,
		eID_BATTLE_SKILL_LIGHT_SA_02,
 
		eID_BATTLE_SKILL_LIGHT_SM_00,
		eID_BATTLE_SKILL_LIGHT_SM_01,
		eID_BATTLE_SKILL_LIGHT_SM_02,
 
		eID_BATTLE_SKILL_DARK_SA_00,
		eID_BATTLE_SKILL_DARK_SA_01,
		eID_BATTLE_SKILL_DARK_SA_02,
 
		eID_BATTLE_SKILL_DARK_SM_00,
		eID_BATTLE_SKILL_DARK_SM_01,
		eID_BATTLE_SKILL_DARK_SM_02,
 

		eID_MAX,
	};
	#endregion
	//File・生成したエフェクトの追加//<<----------- 
	
	//処理に使う用のエフェクト一覧
	private ParticleSystem[]	EFFECT_PARTICLE			= new ParticleSystem[(int)EEFFECT_ID.eID_MAX];
	//全エフェクトの配列
	private EffectPool[]		m_acEffectPool			= new EffectPool[(int)EEFFECT_ID.eID_MAX];

	//出力先のエフェクトの配列
	public EffectControl[]		m_EffectObjArray		= new EffectControl[EFFECT_MAX];
	
	//特殊用
	public static readonly Vector3		EFFECT_POS_FRAMEOUT		= new Vector3( 0,-10000,-10000 );

	//---------エフェクトの管理
	//初期化
	protected override void Start( )
	{
		base.Start();
	}

	//処理
	private void	Update( )
	{
		// Each frame, slots holding a non-looping effect whose main ParticleSystem has stopped are
		// released and emptied; looping effects stay until ReleaseEffect or ReleaseEffectObjArray
		// is called.
		for( int i = m_EffectObjArray.Length, nIndex = 0;
			nIndex < i;
			nIndex ++ )
		{
			if( null == m_EffectObjArray[ nIndex ] )
			{
				continue;
			}

			if( m_EffectObjArray[ nIndex ].m_bLoop )
			{
				continue;
			}
			
			if( m_EffectObjArray[ nIndex ].m_cParticle.isPlaying )
			{
				continue;
			}
			
			//エフェクト削除
			ReleaseEffect( ref m_EffectObjArray[ nIndex ] , false );
			// ReleaseEffect was told not to search the array, so the slot is cleared here
			// directly.
			m_EffectObjArray[ nIndex ] = null;
		}
	}

	//終了
	protected override void OnDestroy( )
	{
		// Pools are torn down before the base singleton shutdown, destroying every pooled clone.
		ReleasePoolAll();
		
		base.OnDestroy( );
	}

	//エフェクト作成
	public GameObject		CreateEffect3D( ref Vector3 vPos,
												GameObject cOriginObject,
												GameObject cParentObject )
	{
		// Overloads without an EffectControl argument pass a throwaway local, so callers get only
		// the GameObject.
		EffectControl cRet = null;
		return CreateEffect3D( ref vPos,
									cOriginObject,
									cParentObject,
									ref cRet );
	}

	//エフェクト作成
	public GameObject		CreateEffect3D( ref Vector3 vPos,
												GameObject cOriginObject,
												GameObject cParentObject,
												ref EffectControl cRet )
	{
		if( null == cOriginObject )
		{
			Debug.LogError( "Original Effect None!" );
			return null;
		}
		
		// The 3D path requires the game-main scene reference and a parent object to exist.
		if( null == cParentObject )
		{
			Debug.LogError( "Parent Object Instance None!" );
			return null;
		}
		if( null != Singleton<SceneObjReferGameMain>.Instance )
		{
			return	CreateEffect( ref vPos,
										cOriginObject,
										cParentObject,
										out cRet );
		}
		else
		{
			Debug.LogError( "GameMainInstance None!" );
			return null;
		}
	}
	
	//エフェクト作成
	public GameObject		CreateEffect2D( ref Vector3 vPos,
												GameObject cOriginObject,
												GameObject cParentObject )
	{
		EffectControl cRet = null;
		return CreateEffect2D( ref vPos,
									cOriginObject,
									cParentObject,
									ref cRet );
	}

	//エフェクト作成
	public GameObject		CreateEffect2D( ref Vector3 vPos,
												GameObject cOriginObject,
												GameObject cParentObject,
												ref EffectControl cRet )
	{
		if( null == cOriginObject )
		{
			Debug.LogError( "Original Effect None!" );
			return null;
		}

		//2D用に2面に出力
		if( null != cParentObject )
		{
			return	CreateEffect( ref vPos,
										cOriginObject,
										cParentObject,
										out cRet );
		}
		else
		{
			Debug.LogError( "Parent Object Instance None!" );
			return null;
		}
	}
	
	//エフェクト作成
	public GameObject		CreateEffect2D_NGUI( ref Vector3 vPos,
													GameObject cOriginObject,
													GameObject cParentObject )
	{
		EffectControl cRet = null;
		return CreateEffect2D_NGUI( ref vPos,
										cOriginObject,
										cParentObject,
										ref cRet );
	}
	
	//エフェクト作成
	public GameObject		CreateEffect2D_NGUI( ref Vector3 vPos,
													GameObject cOriginObject,
													GameObject cParentObject,
													ref EffectControl cRet )
	{
		if( null == cOriginObject )
		{
			Debug.LogError( "Original Effect None!" );
			return null;
		}

		//2D用に2面に出力
		if( null != cParentObject )
		{
			//---------
			//UIRootを見つける
			GameObject cObjRoot = cParentObject;
			// Walks up from the parent, the parent itself included, to the nearest object with a
			// UIRoot; if none exists, cObjFind stays null and the effect is created without
			// resizing.
			GameObject cObjFind = null;
			while( null != cObjRoot )
			{
				UIRoot cUIRoot = cObjRoot.GetComponent<UIRoot>();
				if( null != cUIRoot )
				{
					cObjFind = cObjRoot;
					break;
				}

				if( null == cObjRoot.transform.parent )
				{
					break;
				}

				cObjRoot = cObjRoot.transform.parent.gameObject;
			}
			
			//生成
			GameObject cObj = CreateEffect( ref vPos,
												cOriginObject,
												cParentObject,
												out cRet );
			if( null != cObj )
			{
				// Only reached on success, when CreateEffect has set cRet; sizes are scaled from
				// the values recorded at Initialize, not from the current ones.
				this.EffectResizeToNGUI( cObjFind,
											cRet.m_cParticle,
											ref cRet );
			}
			
			return cObj;
		}
		else
		{
			Debug.LogError( "Parent Object Instance None!" );
			return null;
		}
	}

	//エフェクト作成
	public GameObject		CreateEffect2D( ref Vector3 vPos,
												GameObject cOriginObject,
												GameObject cParentObject,
												GameObject cUIRoot )
	{
		if( null == cOriginObject )
		{
			Debug.LogError( "Original Effect None!" );
			return null;
		}

		//2D用に2面に出力
		if( null != cParentObject )
		{
			GameObject		retObj;
			EffectControl	cRetEffect = null;

			retObj = CreateEffect( ref vPos,
										cOriginObject,
										cParentObject,
										out cRetEffect );
			if( null != retObj )
			{
				// Same as the NGUI overload, except the caller supplies the UIRoot object instead
				// of it being searched for.
				this.EffectResizeToNGUI( cUIRoot,
											cRetEffect.m_cParticle,
											ref cRetEffect );
			}
			
			return retObj;
		}
		else
		{
			Debug.LogError( "Parent Object Instance None!" );
			return null;
		}
	}
	
	//エフェクト生成
	private GameObject		CreateEffect(  ref Vector3 vPos,
										GameObject cOriginObject,
										GameObject cParentObject,
										out EffectControl cRetEffect )
	{
		// Stays null on every failure path, so callers of the ref overloads can test it as well as
		// the returned GameObject.
		cRetEffect = null;
		
		//空き探し
		int nFreeBuf = -1;
		// A free slot in m_EffectObjArray is claimed before anything else, so a full array fails
		// even when a pool has idle clones.
		for( int i = 0;
			i < m_EffectObjArray.Length;
			i ++ )
		{
			if( null != m_EffectObjArray[ i ] )
			{
				continue;
			}

			nFreeBuf = i;
			break;
		}
		if( -1 == nFreeBuf )
		{
			Debug.LogError( "EffectObjArray FreeBuf None!" );
			return null;
		}

		//プールから見つける
		int cInstacneID = cOriginObject.GetInstanceID();

		EffectPool cFindPool = null;
		for( int i = m_acEffectPool.Length,nIndex = 0;
			nIndex < i;
			nIndex ++ )
		{
			if( null == m_acEffectPool[ nIndex ] )
			{
				continue;
			}
			// Matches the prefab's instance ID against the ID stored by RegistParticle, so only
			// the same GameObject that was registered finds its pool; any other object takes the
			// new-instance path.
			if( cInstacneID != m_acEffectPool[ nIndex ].m_nPoolID )
			{
				continue;
			}

			cFindPool = m_acEffectPool[ nIndex ];
			break;
		}
		
		if( null != cFindPool )
		{
			//---------
			//プールから
			EffectControl	cRet = null;
			// An exhausted pool makes creation fail with null; it does not fall back to a fresh
			// instance.
			if( !cFindPool.GetFree( out cRet ) )
			{
				return null;
			}

			//初期設定
			cRet.ToUse();

			//位置・回転
			cRet.m_cTrans.parent = cParentObject.transform;
			// Position is set in world space after parenting, so vPos is not offset by the parent
			// transform.
			cRet.m_cTrans.position = vPos;

			//エフェクトリストに追加
			m_EffectObjArray[ nFreeBuf ] = cRet;

			//返却
			cRetEffect = cRet;
			return cRet.m_cParticle.gameObject;
		}
		else
		{
			//---------
			//新規生成
			ParticleSystem particleSystem = cOriginObject.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
			if (null == particleSystem)
			{
				return null;
			}

			// Non-pooled instances are built with bUsePool false, so ReleaseEffect destroys them
			// rather than parking them.
			EffectControl	cRet = new EffectControl();
			cRet.Initialize( ref particleSystem,
								false );

			//初期設定
			cRet.ToUse();

			//位置・回転
			cRet.m_cTrans.parent = cParentObject.transform;
			cRet.m_cTrans.position = vPos;

			//エフェクトリストに追加
			m_EffectObjArray[ nFreeBuf ] = cRet;

			//返却
			cRetEffect = cRet;
			return cRet.m_cParticle.gameObject;
		}
	}

	//出力先のエフェクト配列を空にする
	//ゲーム中断時はやること
	public void ReleaseEffectObjArray( )
	{
		// Releases every tracked effect at once: pooled ones go back to their pool, others are
		// destroyed.
		for( int i = m_EffectObjArray.Length, nIndex = 0;
			nIndex < i;
			nIndex ++ )
		{
			if( null == m_EffectObjArray[ nIndex ] )
			{
				continue;
			}

			ReleaseEffect( ref m_EffectObjArray[ nIndex ],
							false );
			m_EffectObjArray[ nIndex ] = null;
		}
	}
	
	#region Pool
	//パーティクルを登録する
	public void		RegistParticle( EEFFECT_ID eEffectID,
										GameObject cEffect,
										uint unPoolSize )
	{
		//範囲外は無視
		if( ( eEffectID < 0 )||
			( eEffectID >= EEFFECT_ID.eID_MAX ) )
		{
			return;
		}
		
		//0は無視
		if( 0 == unPoolSize )
		{
			// A size of zero returns before anything is changed, so an existing registration for
			// the ID is kept.
			return;
		}

		//取得
		ParticleSystem particleSystem = cEffect.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		if (null == particleSystem)
		{
			return;
		}
		EFFECT_PARTICLE[ (int)eEffectID ] = particleSystem;
		
		//プール
		ReleasePool( eEffectID );
		// Registering an ID again first terminates its old pool, destroying that pool's clones,
		// before building the new one.
		m_acEffectPool[ (int)eEffectID ] = new EffectPool( unPoolSize );
		m_acEffectPool[ (int)eEffectID ].m_nPoolID = cEffect.gameObject.GetInstanceID();

		//プールにすべてのエフェクト作成
		for( int i = m_acEffectPool[ (int)eEffectID ].m_acEffect.Length, j = 0;
			j < i;
			j ++ )
		{
			// Every pool entry is cloned and has its sizes recorded here up front, so later
			// creation only reuses clones.
			m_acEffectPool[ (int)eEffectID ].m_acEffect[ j ].Initialize( ref particleSystem, true );
		}
	}

	//パーティクルを削除する
	public void		UnRegistParticle( EEFFECT_ID eEffectID )
	{
		//範囲外は無視
		if( ( eEffectID < 0 )||
			( eEffectID >= EEFFECT_ID.eID_MAX ) )
		{
			return;
		}
		
		//取得済み削除
		EFFECT_PARTICLE[ (int)eEffectID ] = null;

		//プール
		ReleasePool( eEffectID );
	}

	private void	ReleasePool( EEFFECT_ID eEffectID )
	{
		//範囲外は無視
		if( ( eEffectID < 0 )||
			( eEffectID >= EEFFECT_ID.eID_MAX ) )
		{
			return;
		}
		
		if( null == m_acEffectPool[ (int)eEffectID ] )
		{
			return;
		}

		//プール削除
		m_acEffectPool[ (int)eEffectID ].Terminate();
		m_acEffectPool[ (int)eEffectID ] = null;
	}

	//プール削除
	private void	ReleasePoolAll( )
	{
		for( int i = 0;
			i < (int)EEFFECT_ID.eID_MAX;
			i ++ )
		{
			ReleasePool( (EEFFECT_ID)i );
		}

		// Called from OnDestroy; afterwards m_acEffectPool itself is null.
		m_acEffectPool = null;
	}
	#endregion
	
	//エフェクト削除
	public void		ReleaseEffect( ref EffectControl cEffect ,
										bool bClearFromObjArray = true )
	{
		//---------
		//プールからの場合は非アクティブにする
		if( null == cEffect )
		{
			return;
		}

		// Pooled controls are only deactivated, which clears m_bUse so GetFree can hand them out
		// again; other controls are destroyed.
		if( cEffect.m_bUsePool )
		{
			cEffect.ToUnUse();
		}
		else
		{
			cEffect.Terminate();
		}

		//---------
		//エフェクトリストから削除
		if( bClearFromObjArray )
		{
			// Finds the slot holding this same control by reference and empties only the first
			// match.
			for( int i = m_EffectObjArray.Length,nIndex = 0;
				nIndex < i;
				nIndex ++ )
			{
				if( cEffect != m_EffectObjArray[ nIndex ] )
				{
					continue;
				}

				m_EffectObjArray[ nIndex ] = null;
				break;
			}
		}
	}
	
	//新しいUIRootサイズに合わせる
	private void	EffectResizeToNGUI( GameObject cUIRootObj ,
										ParticleSystem cParticle ,
										ref EffectControl cEffectControl )
	{
		if( null == cUIRootObj )
		{
			return;
		}

		UIRoot uiRoot = cUIRootObj.GetComponent( typeof(UIRoot) ) as UIRoot;
		if( null == uiRoot )
		{
			return;
		}
		
		//使用しているスケール計算
		float nowScale = cUIRootObj.gameObject.transform.localScale.x;
		// Example: a UIRoot scale of 1/640 gives a ratio of 640, above 480, so sizes become 480 /
		// 640 = 0.75 times the recorded ones; a ratio of 480 or less leaves sizes unchanged.
		float nowRatio = 1.0f / nowScale;
		
		//480以下の場合はリサイズしない
		if( EFFECT_RESIZE_SCREENSCALE_DEFAULT >= nowRatio )
		{
			return;
		}

		//リサイズ
		float scale = EFFECT_RESIZE_SCREENSCALE_DEFAULT / nowRatio;
		// Running index into m_lDefaultScale, advanced for each ParticleSystem found in the same
		// depth-first order used when the sizes were recorded.
		int nCnt = 0;
		
		EffectResizeToNGUI_Inner( cParticle.gameObject , scale ,
									ref cEffectControl , ref nCnt );
	}

	//子のリサイズ作業
	private void	EffectResizeToNGUI_Inner( GameObject cObj , float scale ,
												ref EffectControl cEffectControl , ref int nCnt )
	{
		//自分
		ParticleSystem cParticle = cObj.GetComponent( typeof(ParticleSystem) ) as ParticleSystem;
		// Multiplies the recorded default rather than the current size, so repeated resizes do not
		// compound.
		if( null != cParticle )
		{
			//サイズを掛け算
			cParticle.startSize = cEffectControl.m_lDefaultScale[ nCnt ] * scale;
			
			//カウントアップ
			nCnt ++;
		}
		
		//子
		Transform cTrans = cObj.transform;

		GameObject cChildObj = null;
		for( int i = cTrans.childCount,nIndex = 0;
			nIndex < i;
			nIndex ++ )
		{
			cChildObj = cTrans.GetChild(nIndex).gameObject;
			if( null == cChildObj )
			{
				continue;
			}

			EffectResizeToNGUI_Inner( cChildObj , scale , ref cEffectControl , ref nCnt );
		}
	}
}
