/*
 * Holds status ailments for up to 13 characters, each with 10 ailment slots, and folds the active
 * ailments into per-character values: rate multipliers, poison damage, countdown, fixed element
 * and heal value. ReqAddChara claims a character slot. ReqAddAilment stores an ailment in a free
 * slot of that character and applies its effect at once. UpdateTurn resets each used character's
 * aggregates to neutral values, ages each ailment by one turn and reapplies the ones still alive.
 * The Clr and Clear methods remove single ailments or reset whole characters, and GetAilmentChara
 * hands out the character data so callers can read the results.
 */
using UnityEngine;

//-----------------------------------------------------------------------------------
/**
 *	@brief 状態異常マネージャクラス
 */
//-----------------------------------------------------------------------------------
public class StatusAilmentsManager : Singleton<StatusAilmentsManager>
{
	//-----------------------------------------------------
	// private constant.
	//-----------------------------------------------------
	private const int	STATUSAILMENT_LIFE_MIN	= 0;			/**< 状態異常 消失ターン数(下限値) */
	private const int	STATUSAILMENT_LIFE_MAX	= 99;			/**< 状態異常 消失ターン数(上限値) */
	
	//-----------------------------------------------------
	// public constant.
	//-----------------------------------------------------
	[HideInInspector]public const	int				STATUSAILMENT_MAX	= 10;			/**< 状態異常 最大数 */
	/// <summary>
	/// Returned by ReqAddChara when no free non-player slot is found.
	/// </summary>
	[HideInInspector]public const	int				STATUSAILMENT_INVALID_CHARAID	= -1;			/**< 状態異常 キャラID 無効値 */
	
	//-----------------------------------------------------
	// public variable.
	//-----------------------------------------------------
	[HideInInspector]public int		STATUSAILMENT_PLAYER;			/**< プレイヤー個別 */
	
	/// <summary>
	/// Thirteen character slots. Awake fills every element, so most methods index them without null
	/// checks.
	/// </summary>
	[HideInInspector]public StatusAilmentChara[]			m_StatusAilmentChara = new StatusAilmentChara[13];	/**< 状態異常キャラ */
	
	//==========================================================================
	/**@brief	Public Function	*/
	//==========================================================================
	// MonoBehaviour Delegate.
	protected override void Awake()
	{
		// 親クラスを叩く.
		base.Awake();
		
		// 状態異常データを生成.
		for( int i = 0; i < m_StatusAilmentChara.Length; i++ )
		{
			// Creates every character and all STATUSAILMENT_MAX ailment slots up front, each
			// marked unused, so later calls only flip flags and never allocate these objects.
			m_StatusAilmentChara[i] = new StatusAilmentChara();

			// 状態異常種別を生成.
			m_StatusAilmentChara[i].cAilment = new StatusAilment[ STATUSAILMENT_MAX ];
			for( int j = 0; j < m_StatusAilmentChara[i].cAilment.Length; j++ )
			{
				m_StatusAilmentChara[i].cAilment[j] = new StatusAilment();
				m_StatusAilmentChara[i].cAilment[j].bUsed = false;
			}
		}
	}
	
	// 初期化前処理.
	protected override void Start()
	{
		// 親クラスを叩く.
		base.Start();
	}
	
	// 開放前処理.
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	//==========================================================================
	/**
	 * [brief]	ターン進行を更新処理
	 * @param	eTiming	更新タイミング
	 * @return	-
	 */
	//==========================================================================
	public void UpdateTurn( EAILMENT_UPDATE_TIMING eTiming )
	{
		//-----------------------------------------------------
		// ステータス異常を更新.
		//-----------------------------------------------------
		for( int i = 0; i < m_StatusAilmentChara.Length; i++ )
		{
			// Every slot is visited; unused characters return early inside UpdateTurnOnce.
			UpdateTurnOnce( eTiming, i );
		}
	}
	
	//==========================================================================
	/**
	 * [brief]	ステータス異常のターン進行を更新処理
	 * @param	eTiming	更新タイミング
	 * @param	status_ailment_id	ステータス異常ターゲットキャラ
	 * @return	-
	 */
	//==========================================================================
	public void UpdateTurnOnce( EAILMENT_UPDATE_TIMING eTiming, int status_ailment_id )
	{
		// Out-of-range ids are ignored silently, as in most methods here that take an id.
		if(status_ailment_id >= m_StatusAilmentChara.Length) return;
		if(status_ailment_id < 0) return;
		
		// ステータス異常制御クラスを取得.
		StatusAilmentChara		cStatusAilmentChara = m_StatusAilmentChara[status_ailment_id];
		
		// 利用中かを取得.
		if(!cStatusAilmentChara.bUsed)
		{
			return;
		}
		
		// Aggregates are rebuilt from scratch each turn. Rates go back to 1.0, and poison damage,
		// countdown, fixed element and heal value go back to 0; the loop below then multiplies
		// surviving ailments back in. bStatus flags are not reset here, because expired ailments
		// clear their own flag.
		cStatusAilmentChara.fOffenceRate	= 1.0f;
		cStatusAilmentChara.fDefenceRate	= 1.0f;
		cStatusAilmentChara.fDefenceWeekRate= 1.0f;
		cStatusAilmentChara.fPoisonDamage	= 0.0f;
		cStatusAilmentChara.nCountDown		=   0;
		cStatusAilmentChara.nFixElement		=	0;
		cStatusAilmentChara.fHealValue		= 0.0f;
		
		for( int i = 0; i < cStatusAilmentChara.fOffecceRateElem.Length; i++ )
		{
			cStatusAilmentChara.fOffecceRateElem[i] = 1.0f;
		}
		
		for( int i = 0; i < cStatusAilmentChara.fOffenceRateKind.Length; i++ )
		{
			cStatusAilmentChara.fOffenceRateKind[i] = 1.0f;
		}
		
		for( int i = 0; i < cStatusAilmentChara.fDefenceRateElem.Length; i++ )
		{
			cStatusAilmentChara.fDefenceRateElem[i] = 1.0f;
		}
		
		for( int i = 0; i < cStatusAilmentChara.fDefenceRateKind.Length; i++ )
		{
			cStatusAilmentChara.fDefenceRateKind[i] = 1.0f;
		}

		// ステータス異常の状態異常を更新.
		for( int j = 0; j < cStatusAilmentChara.cAilment.Length; j++ )
		{
			// Each used slot loses one turn of life, then either expires or has its effect
			// reapplied.
			StatusAilment		cStatusAilment;
			cStatusAilment		 = cStatusAilmentChara.cAilment[j];
			
			// 所持しているAilmentのみ.
			if(!cStatusAilment.bUsed)	continue;
			
			// 進行するタイミングかどうか.
			switch( eTiming )
			{
			// A timing-specific ailment moves only when its flag for that timing equals 2.
			// Otherwise it is skipped with its life unchanged, and because the continue also
			// passes over the reapply step, its effect is not added back in this pass. Timings
			// other than eBATTLE and eFIELD advance every used ailment.
			case EAILMENT_UPDATE_TIMING.eBATTLE:
				if( cStatusAilment.nUpdateTurnBattle != 2 )		// 更新が不要ならば.
				{
					continue;
				}
				break;
			case EAILMENT_UPDATE_TIMING.eFIELD:
				if( cStatusAilment.nUpdateTurnMove != 2 )		// 更新が不要ならば.
				{
					continue;
				}
				break;
			default:
				break;
			}
			
			// 状態異常を消失にする.
			// 条件処理.
			
			// ターン進行が可能ならば.
			cStatusAilment.bEdge		= false;
			// Life is clamped at STATUSAILMENT_LIFE_MIN. A life of 3 becomes 2 and the ailment is
			// reapplied, while 1 or 0 both end at 0 and take the expiry branch. bEdge goes false
			// here, so only an ailment added since the last turn still carries the true set by
			// ReqAddAilment.
			cStatusAilment.nLife		+= -1;
			if(cStatusAilment.nLife < STATUSAILMENT_LIFE_MIN)
			{
				cStatusAilment.nLife = STATUSAILMENT_LIFE_MIN;
			}
			
			// ターン終了して効果時間が満了したならば.
			if( cStatusAilment.nLife <= STATUSAILMENT_LIFE_MIN )
			{
					// On expiry the ailment's bStatus flag and its slot are released. COUNTER is
					// the exception: it stays used at life 0 and is neither cleared nor reapplied
					// here.
					switch(cStatusAilment.nType)
					{
					// カウンタは、ここでは消失しない.
					case (int)EAILMENT_TYPE.COUNTER:
						continue;
					default:
						if( cStatusAilment.nType != (int)EAILMENT_TYPE.NONE )
						{
							// NONE never raises a flag in EffectiveStatusAilment, so there is none
							// to clear.
							cStatusAilmentChara.bStatus[(int)cStatusAilment.nType] = false;
						}
						cStatusAilment.bUsed = false;
						break;
					}
			}
			else	// ターン終了しても効果時間でないならば.
			{
				// ターン終了しても継続な状態異常を再効果化する.
				EffectiveStatusAilment( status_ailment_id, cStatusAilment );
			}
		}
		
		// ターン進行したら、攻撃状態を解除する.
		cStatusAilmentChara.bAttack	= false;
	}
	
	//==========================================================================
	/**
	 * [brief]	ステータス異常の効果を反映する処理
	 * @param	id	キャラID
	 * @param	ailment	状態異常
	 * @return	-
	 */
	//==========================================================================
	private void EffectiveStatusAilment(
		int id,
		StatusAilment ailment
	)
	{
		// 無効便.
		if(ailment==null) return;
		// Adds one ailment's effect on top of the character's current aggregates without resetting
		// them first. Rate cases multiply, so two live ailments with revised rates of 1.2 and 1.5
		// on fOffenceRate give 1.8 after UpdateTurnOnce. The type value indexes bStatus directly,
		// so it must be below that array's length.
		if(id >= m_StatusAilmentChara.Length) return;
		if(id < 0) return;
		
		// 状態考慮.
		int type = ailment.nType;
		
		// 条件で有り得るNONEは精査.
		if(type!=(int)EAILMENT_TYPE.NONE)
		{
		
		// テーブルを参照してステータスをオン.
		if(type!=(int)EAILMENT_TYPE.POISON )
		{
			// Every type other than NONE raises its bStatus flag; POISON does the same inside its
			// own case.
			m_StatusAilmentChara[id].bStatus[type] = true;
		}

		// 状態異常によって、条件分岐.
		switch(ailment.nType)
		{
		// none.
		case (int)EAILMENT_TYPE.NONE:
			break;

		// 毒で時.
		case (int)EAILMENT_TYPE.POISON:
			{
				// bStatusには、ステータスをオン.
				if( !m_StatusAilmentChara[id].bStatus[type] )
				{
					m_StatusAilmentChara[id].bStatus[type] = true;
				}
				
				// 状態異常付与者参照版.
				float fDamage = 0.0f;
				// Poison damage is derived from the base attack stored in the ailment and the
				// revised nParam[0]. It replaces any earlier value rather than adding to it.
				fDamage	= InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
				fDamage	= InGameUtil.AvoidErrorMultiple(
								ailment.nBaseAtk,
								fDamage );
				
				m_StatusAilmentChara[id].fPoisonDamage  = fDamage;


			}
			break;
		
		// 防御低下.
		case (int)EAILMENT_TYPE.REQ_DEFENSE_DOWN:
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
				
				{
					// The rate cases all follow this pattern: nParam[0] is turned into a rate by
					// GetDBRevisionValue and multiplied into one aggregate.
					m_StatusAilmentChara[id].fDefenceRate		*= fItemRate;
				}
			}
			
			break;
		
		// 防御欠陥.
		case (int)EAILMENT_TYPE.REQ_DEFENSE_WEAK:
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
				
				{
					m_StatusAilmentChara[id].fDefenceWeekRate	*= fItemRate;
				}
			}

			break;
		
		// TimeLeap.
		case (int)EAILMENT_TYPE.TIMELEAP:
			// The countdown adds nParam[0] as a raw turn count rather than multiplying, so
			// applying it again without the per-turn reset keeps increasing it.
			m_StatusAilmentChara[id].nCountDown	+= ailment.nParam[0];//スラップターン数
			break;
		
		// 攻撃UP.
		case (int)EAILMENT_TYPE.OFFENCE_UP:
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffenceRate	*= fItemRate;
				}
			}
				break;
		
		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_FIRE :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					// Element arrays are indexed 1 normal, 2 fire, 3 water, 4 wind, 5 soil or
					// ground, 6 thunder and 7 light, matching the case names here and in the
					// DEFENCE_RATE and ELE_ cases.
					m_StatusAilmentChara[id].fOffecceRateElem[2]	*= fItemRate;
				}
			}
			break;

		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_WATER :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffecceRateElem[3]	*= fItemRate;
				}
			}
			break;

		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_WIND :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffecceRateElem[4]	*= fItemRate;
				}
			}
			break;

		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_SOIL :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffecceRateElem[5]	*= fItemRate;
				}
			}
			break;

		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_THUNDER :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffecceRateElem[6]	*= fItemRate;
				}
			}
			break;

		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_LIGHT :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffecceRateElem[7]	*= fItemRate;
				}
			}
			break;

		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_NORMAL :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffecceRateElem[1]	= fItemRate;
				}
			}
			break;
		
		// 状態異常攻撃属性.
		case (int)EAILMENT_TYPE.FIX_ELEMENT_FIRE:
			// nFixElement uses the same numbering as the element arrays, with 1 for
			// FIX_ELEMENT_NONE. 0 is the value the resets leave when no FIX_ELEMENT ailment is
			// applied.
			m_StatusAilmentChara[id].nFixElement = 2;
			break;
			
		// 状態異常攻撃属性.
		case (int)EAILMENT_TYPE.FIX_ELEMENT_WATER:
			m_StatusAilmentChara[id].nFixElement = 3;
			break;
			
		// 状態異常攻撃属性.
		case (int)EAILMENT_TYPE.FIX_ELEMENT_WIND:
			m_StatusAilmentChara[id].nFixElement = 4;
			break;
			
		// 状態異常攻撃属性.
		case (int)EAILMENT_TYPE.FIX_ELEMENT_SOIL:
			m_StatusAilmentChara[id].nFixElement = 5;
			break;
			
		// 状態異常攻撃属性.
		case (int)EAILMENT_TYPE.FIX_ELEMENT_THUNDER:
			m_StatusAilmentChara[id].nFixElement = 6;
			break;
			
		// 状態異常攻撃属性.
		case (int)EAILMENT_TYPE.FIX_ELEMENT_LIGHT:
			m_StatusAilmentChara[id].nFixElement = 7;
			break;
			
		// 状態異常攻撃属性.
		case (int)EAILMENT_TYPE.FIX_ELEMENT_NONE:
			m_StatusAilmentChara[id].nFixElement = 1;
			break;
		
		// 受ける属性攻撃力UP.
		case (int)EAILMENT_TYPE.DEFENCE_RATE_FIRE :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fDefenceRateElem[2] *= fItemRate;
				}
			}
			break;

		// 受ける属性攻撃力UP.
		case (int)EAILMENT_TYPE.DEFENCE_RATE_WATER :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fDefenceRateElem[3] *= fItemRate;
				}
			}
			break;

		// 受ける属性攻撃力UP.
		case (int)EAILMENT_TYPE.DEFENCE_RATE_WIND :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fDefenceRateElem[4] *= fItemRate;
				}
			}
			break;

		// 受ける属性攻撃力UP.
		case (int)EAILMENT_TYPE.DEFENCE_RATE_SOIL :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fDefenceRateElem[5]	*= fItemRate;
				}
			}
			break;

		// 受ける属性攻撃力UP.
		case (int)EAILMENT_TYPE.DEFENCE_RATE_THUNDER :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fDefenceRateElem[6]	*= fItemRate;
				}
			}
			break;

		// 受ける属性攻撃力UP.
		case (int)EAILMENT_TYPE.DEFENCE_RATE_LIGHT :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fDefenceRateElem[7]	*= fItemRate;
				}
			}
			break;

		// 受ける属性攻撃力UP.
		case (int)EAILMENT_TYPE.DEFENCE_RATE_NORMAL :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);

				{
					m_StatusAilmentChara[id].fDefenceRateElem[1]	*= fItemRate;
				}
			}
			break;
		
		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_BULLET :
			{
				// Kind arrays are indexed 1 to 8 in the order of the OFFENCE_RATE attack kinds
				// below.
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffenceRateKind[1]	*= fItemRate;
				}
			}
			break;
		
		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_MELEE :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffenceRateKind[2]	*= fItemRate;
				}
			}
			break;
		
		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_MAGIC :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffenceRateKind[3]	*= fItemRate;
				}
			}
			break;
		
		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_DIRECT :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffenceRateKind[4]	*= fItemRate;
				}
			}
			break;
		
		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_FLICK :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffenceRateKind[5]	*= fItemRate;
				}
			}
			break;
		
		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_PHY_DMG :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffenceRateKind[6]	*= fItemRate;
				}
			}
			break;
		
		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_MAG_DMG :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffenceRateKind[7]	*= fItemRate;
				}
			}
			break;
		
		// 属性攻撃力UP.
		case (int)EAILMENT_TYPE.OFFENCE_RATE_DIR_INST :
			{
				float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
	
				{
					m_StatusAilmentChara[id].fOffenceRateKind[8]	*= fItemRate;
				}
			}
			break;
		
		// COUNTER MONKEYKING.
		case (int)EAILMENT_TYPE.COUNTER_MONKEYKING:
			break;
		
		//ヒール
		case (int)EAILMENT_TYPE.HEAL:
		{
			
			//回復者ステータス参照か否か.
			int iValueKind = ailment.nParam[0];
			if( iValueKind == 2 )
			{
				// When nParam[0] equals 2, nParam[1] is used as the heal value as is. Any other
				// value makes nParam[1] a rate applied to the base max HP held in the ailment, and
				// the product is truncated to a whole number.
				m_StatusAilmentChara[id].fHealValue = ailment.nParam[1];
			}
			else
			{
				float fHealRate = InGameUtil.GetDBRevisionValue(ailment.nParam[1]);
				m_StatusAilmentChara[id].fHealValue	= (int)InGameUtil.AvoidErrorMultiple(
											ailment.nBaseHPMax,
											fHealRate );
			}
			
			break;
		}
		//強襲
		case (int)EAILMENT_TYPE.ATTACK_UP_PHYSICAL:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			
			// ATTACK_UP_PHYSICAL and OFFENCE_UP both multiply fOffenceRate, and
			// DEFENCE_UP_PHYSICAL and REQ_DEFENSE_DOWN both multiply fDefenceRate, so each pair
			// stacks.
			m_StatusAilmentChara[id].fOffenceRate *= fItemRate;
			
			break;
		}
		case (int)EAILMENT_TYPE.ELE_ATTACK_UP_FIRE:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffecceRateElem[2] *= fItemRate;
			
			break;
		}
		case (int)EAILMENT_TYPE.ELE_ATTACK_UP_WATER:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffecceRateElem[3] *= fItemRate;
			
			break;
		}
		case (int)EAILMENT_TYPE.ELE_ATTACK_UP_WIND:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffecceRateElem[4] *= fItemRate;
			
			break;
		}
		case (int)EAILMENT_TYPE.ELE_ATTACK_UP_GROUND:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffecceRateElem[5] *= fItemRate;
			
			break;
		}
		case (int)EAILMENT_TYPE.ELE_ATTACK_UP_THUNDER:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffecceRateElem[6] *= fItemRate;
			
			break;
		}
		case (int)EAILMENT_TYPE.ELE_ATTACK_UP_LIGHT:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffecceRateElem[7] *= fItemRate;
			
			break;
		}
		case (int)EAILMENT_TYPE.ELE_ATTACK_UP_NORMAL:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffecceRateElem[1] *= fItemRate;
			
			break;
		}
		case (int)EAILMENT_TYPE.SKILL_ATTACK_UP_PHYSICAL:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			// The SKILL_ATTACK_UP cases write into the same kind indices the OFFENCE_RATE cases
			// use. For instance, SKILL_ATTACK_UP_PHYSICAL and OFFENCE_RATE_MAGIC both scale index
			// 3.
			m_StatusAilmentChara[id].fOffenceRateKind[3] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.SKILL_ATTACK_UP_ENEMY:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffenceRateKind[6] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.SKILL_ATTACK_UP_DEFAULT:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffenceRateKind[4] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.SKILL_ATTACK_UP_BULLET:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffenceRateKind[2] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.ATTACK_UP_BULLET:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffenceRateKind[5] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.SKILL_ATTACK_UP_VO:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffenceRateKind[1] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.SKILL_ATTACK_UP_GU:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			m_StatusAilmentChara[id].fOffenceRateKind[7] *= fItemRate;
			break;
		}
		//強靭
		case (int)EAILMENT_TYPE.DEFENCE_UP_PHYSICAL:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			
			m_StatusAilmentChara[id].fDefenceRate *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.ELE_DEFENCE_UP_FIRE:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			
			m_StatusAilmentChara[id].fDefenceRateElem[2] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.ELE_DEFENCE_UP_WATER:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			
			m_StatusAilmentChara[id].fDefenceRateElem[3] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.ELE_DEFENCE_UP_GROUND:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			
			m_StatusAilmentChara[id].fDefenceRateElem[5] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.ELE_DEFENCE_UP_WIND:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			
			m_StatusAilmentChara[id].fDefenceRateElem[4] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.ELE_DEFENCE_UP_THUNDER:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			
			m_StatusAilmentChara[id].fDefenceRateElem[6] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.ELE_DEFENCE_UP_NORMAL:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			
			m_StatusAilmentChara[id].fDefenceRateElem[1] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.ELE_DEFENCE_UP_LIGHT:
		{
			float fItemRate = InGameUtil.GetDBRevisionValue(ailment.nParam[0]);
			
			m_StatusAilmentChara[id].fDefenceRateElem[7] *= fItemRate;
			break;
		}
		case (int)EAILMENT_TYPE.NOTHING:
		{
			break;
		}
		default:
			// Types with no effect branch, such as COUNTER, NOTHING and COUNTER_MONKEYKING, only
			// raise their bStatus flag.
			break;
		}
		}
	}

	//==========================================================================
	/**
	 * [brief]	キャラIDの取得処理
	 * @param	bPlayer	プレイヤーかフラグ
	 * @return	キャラID
	 */
	//==========================================================================
	public int ReqAddChara( bool bPlayer )
	{
		// ターゲットキャラを取得.
		int id;
		// A player request always reuses STATUSAILMENT_PLAYER and clears whatever it held. Other
		// requests take the first unused slot from index 1 upward and return -1 if all are taken.
		// STATUSAILMENT_PLAYER has the field default of 0 unless set, and the search from 1 leaves
		// that slot out.
		id  = STATUSAILMENT_INVALID_CHARAID;

		// 自機かそうでないかで条件分岐.
		if( bPlayer )
		{
			id = STATUSAILMENT_PLAYER;
			ClearChara( id );
			m_StatusAilmentChara[id].bUsed = true;

		}else{
			// 自機以外.
		
			for(int i=1; i < m_StatusAilmentChara.Length; i++)
			{
				    if(m_StatusAilmentChara[i] != null)
					{
						// 使用中のデータではない場合.
						if(m_StatusAilmentChara[i].bUsed == false)
						{
							id = i;
							ClearChara(i);
							m_StatusAilmentChara[i].bUsed = true;
							break;
						}
					}
			}
		}
		
		return id;
	}
	
	//==========================================================================
	/**
	 * [brief]	ステータス異常の登録処理
	 * @param	id	キャラID
	 * @param	ailmentParam	ステータス異常
	 * @return	登録できたか
	 */
	//==========================================================================
	public bool ReqAddAilment(
		int id,
		StatusAilment ailmentParam
	)
	{
		// 無効な添え字なら無視.
		if(id>=m_StatusAilmentChara.Length) return false;
		// Rejects a bad id or a null ailment; it does not check whether the character slot has
		// been claimed.
		if(id<0) return false;
		if(ailmentParam==null) return false;
		
		
		//--------------------------------------------------
		// 同じステータス異常が存在しているかの精査.
		//--------------------------------------------------
		// 空きがあるかどうかの判定.
		// ワーク変数.
		int spaceId = -1;
		// One pass both finds a free slot and rejects a duplicate. Any used slot of the same nType
		// returns false, even if a free slot was already found. When several slots are free the
		// last one wins, because spaceId is overwritten each time.
		for( int i = 0; i < m_StatusAilmentChara[id].cAilment.Length; i++ )
		{
			StatusAilment cStatusAilment
				= m_StatusAilmentChara[id].cAilment[i];
			
			// nullならば無視.
			if( cStatusAilment == null )
			{
				continue;
			}
			
			// 使用してないならば、登録モードへ.
			if(!cStatusAilment.bUsed)
			{
				spaceId = i;
			}
			else
			{
				// ステータス変化が違うならば何もしない.
				if( cStatusAilment.nType != ailmentParam.nType )
				{
					continue;
				}
				
				// 既にステータス異常が存在しているのでエラー.
				return false;
			}
		}
		
		
		//------------------------------
		// 代入.
		//------------------------------
		if(spaceId == -1)
		{
			// No free slot: every non-null slot holds another type.
			return false;
		}
		
		m_StatusAilmentChara[id].cAilment[spaceId].SetupData( ailmentParam );
		m_StatusAilmentChara[id].cAilment[spaceId].bUsed = true;
		// bEdge marks the ailment as new until the next UpdateTurnOnce clears it. The effect is
		// applied right away, so the aggregates reflect it before the next turn.
		m_StatusAilmentChara[id].cAilment[spaceId].bEdge = true;
		
		// 条件処理を付け加える.
		//---------------------------------------------------------
		// テーブルを参照してステータスをオン.
		//---------------------------------------------------------
		EffectiveStatusAilment( id, m_StatusAilmentChara[id].cAilment[spaceId] );
		
		return true;
	}
	
	// 他の場合はnAilment、nParam[x]を直接登録、get処理で対応できる。
	public bool ReqAddAilment(
		int id,
		int status_ailment_id,
		int base_attack,
		int base_hpmax
	)
	{
		// 無効な添え字なら無視.
		if(id>=m_StatusAilmentChara.Length) return false;
		// Builds the ailment from an id plus base attack and max HP, the values the poison and
		// heal cases read, and passes it to the other overload. The inner result is not passed on,
		// so this returns true whenever the id checks pass, even when the ailment was refused as a
		// duplicate or for lack of space.
		if(id<0) return false;
		
		// ステータス異常制御クラスを取得.
		StatusAilmentChara		cStatusAilmentChara
			= m_StatusAilmentChara[id];
			
		if(cStatusAilmentChara==null) return false;

		{
			StatusAilment ailmentParam = new StatusAilment();
			if(ailmentParam==null) return false;
		
			//=============================
			// 特殊化.
			//=============================
			ailmentParam.SetupData( status_ailment_id, base_attack, base_hpmax );
		
			// 通常処理.
			ReqAddAilment( id, ailmentParam );
		}
		
		return true;
	}
	
	//==========================================================================
	/**
	 * [brief]	ステータス異常の登録解除処理
	 * @param	id	キャラID
	 * @return	-
	 */
	//==========================================================================
	public void ClearCharaStatus( int id )
	{
		// Resets the contents but keeps the character's bUsed, so the slot stays claimed;
		// ClearChara also frees it.
		if(id >= m_StatusAilmentChara.Length) return;
		if(id < 0) return;
		
		// ステータスを初期化.
		for( int j=0; j < m_StatusAilmentChara[id].bStatus.Length; j++ )
		{
			m_StatusAilmentChara[id].bStatus[j] = false;
		}

		// 状態異常を初期化.
		for( int j=0; j < m_StatusAilmentChara[id].cAilment.Length; j++ )
		{
			if( m_StatusAilmentChara[id].cAilment[j] == null )
			{
				continue;
			}
					
			m_StatusAilmentChara[id].cAilment[j].ClearData();
		}
		
		m_StatusAilmentChara[id].bAttack	= false;
		// Rates return to 1.0, and poison damage, countdown and fixed element return to 0.
		m_StatusAilmentChara[id].fDefenceRate	= 1.0f;
		m_StatusAilmentChara[id].fOffenceRate	= 1.0f;
		m_StatusAilmentChara[id].fDefenceWeekRate	= 1.0f;
		m_StatusAilmentChara[id].fPoisonDamage	= 0.0f;
		m_StatusAilmentChara[id].nCountDown		= 0;
		m_StatusAilmentChara[id].nFixElement	= 0;
		
		for( int j=0; j < m_StatusAilmentChara[id].fOffecceRateElem.Length; j++ )
		{
			m_StatusAilmentChara[id].fOffecceRateElem[j] = 1.0f;
		}
		for( int j=0; j < m_StatusAilmentChara[id].fOffenceRateKind.Length; j++ )
		{
			m_StatusAilmentChara[id].fOffenceRateKind[j] = 1.0f;
		}
		for( int j=0; j < m_StatusAilmentChara[id].fDefenceRateElem.Length; j++ )
		{
			m_StatusAilmentChara[id].fDefenceRateElem[j] = 1.0f;
		}
		for( int j=0; j < m_StatusAilmentChara[id].fDefenceRateKind.Length; j++ )
		{
			m_StatusAilmentChara[id].fDefenceRateKind[j] = 1.0f;
		}
	}
	
	//==========================================================================
	/**
	 * [brief]	ステータス異常の登録解除処理
	 * @param	id	キャラID
	 * @return	-
	 */
	//==========================================================================
	public void ClearChara( int id )
	{
		// Fully releases a character. The ailment slots and the character are marked unused, then
		// ClearCharaStatus wipes the values, so ReqAddChara can hand the slot out again.
		if(id >= m_StatusAilmentChara.Length) return;
		if(id < 0) return;

		// 状態異常を初期化.
		for( int j=0; j < m_StatusAilmentChara[id].cAilment.Length; j++ )
		{
			// Slots are flagged unused before ClearCharaStatus runs ClearData on them.
			m_StatusAilmentChara[id].cAilment[j].bUsed = false;
		}
		
		// 使用していない状態に.
		m_StatusAilmentChara[id].bUsed = false;
			
		ClearCharaStatus(id);
	}
	
	//==========================================================================
	/*
	 * [brief]	状態異常の個別削除
	 * @param	id	キャラID
	 * @param	category	状態異常区分
	 * @return	-
	 */
	//==========================================================================
	public void ClrStatusAilment(
		int id,
		int category
	)
	{
		// Removes every used ailment of the given type; the type must lie between 0 and MAX minus
		// 1 because it also indexes bStatus. Only the flags drop, so the aggregate rates keep the
		// removed effect until the next UpdateTurnOnce reset. Unlike ClrStatusAilment2, it accepts
		// COUNTER and leaves the ailment's data in place.
		if(id >= m_StatusAilmentChara.Length) return;
		if(id < 0) return;

		
		StatusAilment ailment = null;
		// 状態異常の種別を精査.
		for( int j=0; j < m_StatusAilmentChara[id].cAilment.Length; j++ )
		{
			// 状態異常を取得.
			ailment = m_StatusAilmentChara[id].cAilment[j];
			
			if(!ailment.bUsed) continue;	// 使用ステータス異常ならば参照.
			if(ailment.nType!=category) continue;	// 一致するならば.

			// 範囲内ならば状態ステータスを解除、状態異常をfalseに.
			if( category >= 0 && category < (int)EAILMENT_TYPE.MAX )
			{
				// Matching entries outside that range are skipped rather than cleared.
				m_StatusAilmentChara[id].bStatus[category] = false;
				ailment.bUsed = false;
			}
			else
			{
				continue;
			}
		}
	}
	
	
	
	//==========================================================================
	/*
	 * [brief]	状態異常の個別削除
	 * @param	id	キャラID
	 * @param	type	状態異常区分
	 * @return	-
	 */
	//==========================================================================
	public void ClrStatusAilment2(
		int id,
		int type
	)
	{
		// Works like ClrStatusAilment, but refuses COUNTER, tolerates null slots, and wipes
		// matching ailments with ClearData instead of only dropping bUsed.
		if(id >= m_StatusAilmentChara.Length) return;
		if(id < 0) return;
		
		// カウンタは解除できない！.
		if(type==(int)EAILMENT_TYPE.COUNTER )	return;
		
		
		StatusAilment ailment = null;
		// 状態異常の種別を精査.
		for( int j=0; j < m_StatusAilmentChara[id].cAilment.Length; j++ )
		{
			// 状態異常を取得.
			ailment = m_StatusAilmentChara[id].cAilment[j];
			if(ailment==null) continue;
			if(!ailment.bUsed) continue;	// 使用ステータス異常ならば参照.
			if(ailment.nType!=type) continue;	// 一致するならば.

			// 範囲内ならば状態ステータスを解除、状態異常をfalseに.
			if( type >= 0 && type < (int)EAILMENT_TYPE.MAX )
			{
				m_StatusAilmentChara[id].bStatus[type] = false;
				ailment.ClearData();
			}
		}
	}
	
	//==========================================================================
	/*
	 * [brief]	状態異常の効果を再反映
	 * @param	id	キャラID
	 * @return	-
	 */
	//==========================================================================
	public void CheckEffectiveStatusAilment(
		int id
	)
	{
		// Applies every used ailment again on top of the current aggregates without resetting
		// them. Calling it right after UpdateTurnOnce or ReqAddAilment therefore multiplies those
		// effects a second time.
		if(m_StatusAilmentChara[id]==null) return;
		
		StatusAilment[] ailmentList
			= m_StatusAilmentChara[id].cAilment;

		for(int i=0; i < ailmentList.Length ; i++)
		{
			// ステータス異常が発動しているならば.
			if(!ailmentList[i].bUsed) continue;
			// ステータス異常の実効.
			EffectiveStatusAilment(
				id,
				ailmentList[i]
			);
		}
	}
	
	
	//==========================================================================
	/**
	 * [brief]	ステータス異常の登録解除処理
	 * @param	-
	 * @return	-
	 */
	//==========================================================================
	public void ClearAllChara()
	{
		// ステータスを初期化.
		for( int i=0; i < m_StatusAilmentChara.Length; i++ )
		{
			// Includes the player slot, so every character must be requested again through
			// ReqAddChara afterwards.
			ClearChara(i);
		}
	}
	
	
	
	//==========================================================================
	/**
	 * [brief]	ステータス異常キャラの取得処理
	 * @param	id	キャラID
	 * @return	ステータス異常キャラ
	 */
	//==========================================================================
	public StatusAilmentChara GetAilmentChara( int id  )
	{
		// Returns null for an out-of-range id. In-range ids return the live object, so changes
		// made through it affect this manager's state.
		if(id >= m_StatusAilmentChara.Length) return null;
		if(id < 0) return null;

		return m_StatusAilmentChara[id];
	}
}
