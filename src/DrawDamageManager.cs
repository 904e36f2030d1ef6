/*
 * Keeps a fixed pool of sixteen damage popups and drives them during battle. Start instantiates
 * the pool only when the scene reference object exists. AddDamage takes the first free popup, maps
 * the damage type and side to a value style and an affinity, then parents the popup under the
 * party or enemy UI group and places it. Update returns finished popups to the pool each frame and
 * recomputes whether any animation is still playing.
 */
using UnityEngine;

//=========================================================================
//	DrawDamageManager
//=========================================================================
public class DrawDamageManager : Singleton<DrawDamageManager>
{
	/// <summary>
	/// Pool size; when all sixteen are in use, AddDamage drops further requests.
	/// </summary>
	private const int DAMAGE_REQ_MAX = 16;
	private bool m_bAnimPlaying;
	/// <summary>
	/// Update does nothing until Start has filled the pool.
	/// </summary>
	private bool m_bInitialized;
	private DrawDamage []m_acDrawDamage = new DrawDamage[DAMAGE_REQ_MAX];

	/// <summary>
	/// True while any in-use popup is still animating; AddDamage sets it immediately, so callers
	/// see it before the next Update.
	/// </summary>
	public bool AnimationUpdating { get { return this.m_bAnimPlaying; } }

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();

		if( Singleton<SceneObjReferGameMain>.HasInstance == true ) {
			GameObject cObject = null;
			for( int i = 0; i < DAMAGE_REQ_MAX; ++i ) {			
				cObject = Instantiate( Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleDamage ) as GameObject;
				m_acDrawDamage[i] = cObject.GetComponent( typeof( DrawDamage ) ) as DrawDamage;
			}

			this.m_bInitialized = true;
		}
	}

	void Update()
	{
		if( this.m_bInitialized == false ) {
			return;
		}

		// Recomputed from scratch each frame: any in-use popup still animating keeps it true, and
		// a popup whose animation has ended is released at once.
		this.m_bAnimPlaying = false;

		int nMaxIdx = m_acDrawDamage.Length;
		for( int i = 0; i < nMaxIdx; ++i ) {
			if( m_acDrawDamage[i].m_bUse == false ) {
				continue;
			}

			if( m_acDrawDamage[i].m_bAnimPlaying == true ) {
				this.m_bAnimPlaying = true;
			}
			else {
				m_acDrawDamage[i].ToUnUse();
			}
		}
	}

	/// <summary>
	/// Example: a weak hit on the enemy side uses eVALUE_HIT with eAFFINITY_WEAK, while the same
	/// hit on the player side uses eVALUE_HIT_PC.
	/// </summary>
	public void AddDamage( ref Vector3 rvLocalPos, int nDamageValue, EDAMAGE_TYPE eDamageType, EDAMAGE_SIDE eDamageSide){
		DrawDamage cTargetDamage = null;
		int nMaxIdx = m_acDrawDamage.Length;
		for( int i = 0; i < nMaxIdx; ++i ) {
			if( m_acDrawDamage[i].m_bUse == true ) {
				continue;
			}

			cTargetDamage = m_acDrawDamage[i];
			break;
		}
		
		if( null == cTargetDamage ) {
			return;
		}

		// These defaults remain for any type the switches below leave unset, which includes a
		// critical on the player side.
		DrawDamage.EDAMAGE_VALUE_TYPE eDamageValueType = DrawDamage.EDAMAGE_VALUE_TYPE.eVALUE_HIT;
		DrawDamage.EDAMAGE_AFFINITY_TYPE eDamageAffinityType = DrawDamage.EDAMAGE_AFFINITY_TYPE.eAFFINITY_WEAK;

		// Player-side hits use the PC value styles, and heal shares the guard value style on both
		// sides.
		if(eDamageSide == EDAMAGE_SIDE.eDAMAGE_SIDE_PLAYER){
			switch( eDamageType )
			{
			//属性ダメージ、ガード、回復、クリティカル
			case EDAMAGE_TYPE.eDAMAGE_TYPE_NORMAL :
				eDamageValueType = DrawDamage.EDAMAGE_VALUE_TYPE.eVALUE_HIT_PC;
				eDamageAffinityType = DrawDamage.EDAMAGE_AFFINITY_TYPE.eAFFINITY_NULL;
				break;
			case EDAMAGE_TYPE.eDAMAGE_TYPE_WEEK :
				eDamageValueType = DrawDamage.EDAMAGE_VALUE_TYPE.eVALUE_HIT_PC;
				eDamageAffinityType = DrawDamage.EDAMAGE_AFFINITY_TYPE.eAFFINITY_WEAK;
				break;
			case EDAMAGE_TYPE.eDAMAGE_TYPE_GUARD :
				eDamageValueType = DrawDamage.EDAMAGE_VALUE_TYPE.eVALUE_GUARD_PC;
				eDamageAffinityType = DrawDamage.EDAMAGE_AFFINITY_TYPE.eAFFINITY_GUARD;
				break;
			case EDAMAGE_TYPE.eDAMAGE_TYPE_HEAL :
				eDamageValueType = DrawDamage.EDAMAGE_VALUE_TYPE.eVALUE_GUARD_PC;
				eDamageAffinityType = DrawDamage.EDAMAGE_AFFINITY_TYPE.eAFFINITY_HEAL;
				break;
			case EDAMAGE_TYPE.eDAMAGE_TYPE_CRITICAL :
				break;
			}
		}else{
			switch( eDamageType )
			{
			//属性ダメージ、ガード、回復、クリティカル
			case EDAMAGE_TYPE.eDAMAGE_TYPE_NORMAL :
				eDamageValueType = DrawDamage.EDAMAGE_VALUE_TYPE.eVALUE_HIT;
				eDamageAffinityType = DrawDamage.EDAMAGE_AFFINITY_TYPE.eAFFINITY_NULL;
				break;
			case EDAMAGE_TYPE.eDAMAGE_TYPE_WEEK :
				eDamageValueType = DrawDamage.EDAMAGE_VALUE_TYPE.eVALUE_HIT;
				eDamageAffinityType = DrawDamage.EDAMAGE_AFFINITY_TYPE.eAFFINITY_WEAK;
				break;
			case EDAMAGE_TYPE.eDAMAGE_TYPE_GUARD :
				eDamageValueType = DrawDamage.EDAMAGE_VALUE_TYPE.eVALUE_GUARD;
				eDamageAffinityType = DrawDamage.EDAMAGE_AFFINITY_TYPE.eAFFINITY_GUARD;
				break;
			case EDAMAGE_TYPE.eDAMAGE_TYPE_HEAL :
				eDamageValueType = DrawDamage.EDAMAGE_VALUE_TYPE.eVALUE_GUARD;
				eDamageAffinityType = DrawDamage.EDAMAGE_AFFINITY_TYPE.eAFFINITY_HEAL;
				break;
			case EDAMAGE_TYPE.eDAMAGE_TYPE_CRITICAL :
				eDamageValueType = DrawDamage.EDAMAGE_VALUE_TYPE.eVALUE_HIT;
				eDamageAffinityType = DrawDamage.EDAMAGE_AFFINITY_TYPE.eAFFINITY_CRITICAL;
				break;
			}
		}

		cTargetDamage.ToUse( eDamageValueType, eDamageAffinityType, nDamageValue );

		//親の変更
		GameObject refGameObj = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleEnemy;
		// The enemy group serves as the fallback for any side other than player.
		switch(eDamageSide)
		{
		case EDAMAGE_SIDE.eDAMAGE_SIDE_PLAYER:
			refGameObj = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupInGameParty;
			break;
		case EDAMAGE_SIDE.eDAMAGE_SIDE_ENEMY:
			refGameObj = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleEnemy;
			break;
		default:
			break;
		}
		// The parent is set before scale and position, so both are taken relative to the new
		// group.
		cTargetDamage.transform.parent = refGameObj.transform;
		cTargetDamage.transform.localScale = GlobalDefine.VECTOR_ONE;
		cTargetDamage.transform.localPosition = rvLocalPos;

		this.m_bAnimPlaying = true;
	}
}
