/*
 * Reports whether a GameObject or any descendant has a ParticleSystem that is alive or playing,
 * searching depth-first and stopping at the first match; null gives false.
 */
using UnityEngine;

public class EffectUtil
{
	static public bool 	ChkParticleSystemPlaying( GameObject cObj )
	{
		if( null == cObj )
		{
			return	false;
		}

		//自分
		ParticleSystem	cParticle		= cObj.GetComponent<ParticleSystem>();
		if( null != cParticle )
		{
			if( ( cParticle.IsAlive() )||
				cParticle.isPlaying )
			{
				return	true;
			}
		}

		//--------
		//子
		for( int i = 0;
			 i < cObj.transform.childCount;
			 i ++ )
		{
			bool ret = ChkParticleSystemPlaying( (cObj.transform.GetChild( i )).gameObject );
			if( ret )
			{
				return	true;
			}
		}

		return	false;
	}
}
