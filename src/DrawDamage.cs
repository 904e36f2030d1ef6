/*
 * Shows one pooled damage or heal number with an optional affinity icon. ToUse fills the number
 * label and its shadow, picks colour, scale and animations from the value and affinity tables, and
 * marks the object in use. Update clears m_bAnimPlaying once both animations have stopped, and
 * ToUnUse hides everything and detaches the object so the pool can hand it out again.
 */
using UnityEngine;

//=========================================================================
//	DrawDamage
//=========================================================================
public class DrawDamage : MonoBehaviour
{
	//当たったときに出す、ダメージ値
	public enum EDAMAGE_VALUE_TYPE : int{
		eVALUE_HIT = 0,
		eVALUE_GUARD,
		eVALUE_HIT_PC,
		eVALUE_GUARD_PC,
		eVALUE_MAX,
	};

	//属性ダメージ、ガード、回復、クリティカル
	public enum EDAMAGE_AFFINITY_TYPE : int{
		eAFFINITY_NULL = 0,
		eAFFINITY_WEAK,
	
		eAFFINITY_GUARD,
		eAFFINITY_HEAL,

		eAFFINITY_CRITICAL,
		eAFFINITY_MAX,
	};

	public Animation m_cAnimDamageAffinity;
	public UISprite m_cSpriteDamageAffinity;
	public Animation m_cAnimDamageValue;
	public UILabel m_cLabelDamageValue;
	public UILabel m_cLabelDamageValueShadow;
	public UIPanel m_cPanel;

	/// <summary>
	/// Set by ToUse and cleared by Update when both animations stop; DrawDamageManager reads it to
	/// decide when to call ToUnUse.
	/// </summary>
	[HideInInspector] public bool m_bAnimPlaying;
	/// <summary>
	/// Marks the object as taken in the pool; only ToUse sets it and only ToUnUse clears it.
	/// </summary>
	[HideInInspector] public bool m_bUse;

	/// <summary>
	/// Indexed by affinity, not by value type, so only the critical entry (4) enlarges the number,
	/// to 60.
	/// </summary>
	private static readonly Vector3[] SCALE_DAMAGEVALUE = 
	{
		new Vector3(40.0f, 40.0f, 1.0f),
		new Vector3(40.0f, 40.0f, 1.0f),
		new Vector3(40.0f, 40.0f, 1.0f),
		new Vector3(40.0f, 40.0f, 1.0f),
		new Vector3(60.0f, 60.0f, 1.0f),
	};
	/// <summary>
	/// Icon scales per affinity; entry 0 goes unused because the null affinity has no sprite.
	/// </summary>
	private static readonly Vector3[] SCALE_DAMAGEAFFINITY =
	{
		GlobalDefine.VECTOR_ONE,
		new Vector3(69.0f, 25.0f, 1.0f),
		new Vector3(78.0f, 26.0f, 1.0f),
		new Vector3(69.0f, 25.0f, 1.0f),
		new Vector3(112.0f, 26.0f, 1.0f),
	};

	//					0					1					2					3
	private static readonly string [] ANIMATIONNAME_DAMAGEVALUE = { "DamageValueHit",   "DamageValueGuard", "DamageValueHitPc", "DamageValueGuardPc" };
	/// <summary>
	/// An empty name skips that step: the null affinity shows no icon and plays no icon animation,
	/// and heal plays the icon animation but sets no sprite.
	/// </summary>
	private static readonly string [] ANIMATIONNAME_DAMAGEAFFINITY = { "",   "DamageIcon", "DamageIcon", "DamageIcon", "DamageIconCritical" };
	private static readonly string [] SPRITENAME_DAMAGEAFFINITY = { "",    "SkillAffinity_week", "SkillAffinity_guard", "", "critical" };
	private static readonly Color COLOR_DAMAGEVALUE = Color.white;
	/// <summary>
	/// Shadow colour per affinity; for example weak (1) gives red and heal (3) a light red.
	/// </summary>
	private static readonly Color [] COLOR_DAMAGEVALUESHADOW = 
	{
		new Color(1.0f, 0.0f, 0.0f),
		new Color(1.0f, 0.0f, 0.0f),
		new Color(0.0f, 0.0f, 1.0f),
		new Color(1.0f, 0.37f, 0.37f),
		new Color(1.0f, 0.0f, 0.0f),
	};

	void Start()
	{
        
	}

	void OnDestroy()
	{
		this.m_cLabelDamageValue = null;
		this.m_cLabelDamageValueShadow = null;
		this.m_cAnimDamageValue = null;
		this.m_cSpriteDamageAffinity = null;
		this.m_cAnimDamageAffinity = null;
	}

	void Update()
	{
		// For the null affinity the icon animation is never played, so only the value animation
		// decides when this ends.
		if( this.m_bAnimPlaying == true &&
			this.m_cAnimDamageValue.isPlaying == false &&
			this.m_cAnimDamageAffinity.isPlaying == false ) {
			this.m_bAnimPlaying = false;
		}
	}

	public void ToUse( EDAMAGE_VALUE_TYPE eValue, EDAMAGE_AFFINITY_TYPE eAffinity, int nValue )
	{
		// Out-of-range enum values are ignored without showing anything.
		if( eValue < EDAMAGE_VALUE_TYPE.eVALUE_HIT || eValue >= EDAMAGE_VALUE_TYPE.eVALUE_MAX ) {
			return;
		}

		if( eAffinity < EDAMAGE_AFFINITY_TYPE.eAFFINITY_NULL || eAffinity >= EDAMAGE_AFFINITY_TYPE.eAFFINITY_MAX) {
			return;
		}

		this.m_cPanel.enabled = true;

		this.m_cLabelDamageValue.text = nValue.ToString();
		this.m_cLabelDamageValueShadow.text = nValue.ToString();
		this.m_cLabelDamageValue.color = COLOR_DAMAGEVALUE;
		// Colour and number scale come from the affinity index, while the animation comes from the
		// value type.
		this.m_cLabelDamageValueShadow.color = COLOR_DAMAGEVALUESHADOW[(int)eAffinity];
		this.m_cLabelDamageValue.transform.localScale = SCALE_DAMAGEVALUE[(int)eAffinity];
		this.m_cLabelDamageValueShadow.transform.localScale = SCALE_DAMAGEVALUE[(int)eAffinity];
		this.m_cLabelDamageValue.enabled = true;
		this.m_cLabelDamageValueShadow.enabled = true;
		this.m_cAnimDamageValue.Play( DrawDamage.ANIMATIONNAME_DAMAGEVALUE[ (int)eValue ] );
		this.m_cAnimDamageValue.transform.localPosition = GlobalDefine.VECTOR_ZERO;
		this.m_cAnimDamageValue.transform.localScale = GlobalDefine.VECTOR_ONE;

		if( DrawDamage.SPRITENAME_DAMAGEAFFINITY[ (int)eAffinity ].Length > 0 ) {
			this.m_cSpriteDamageAffinity.spriteName = DrawDamage.SPRITENAME_DAMAGEAFFINITY[ (int)eAffinity ];
			this.m_cSpriteDamageAffinity.transform.localScale = SCALE_DAMAGEAFFINITY[(int)eAffinity];
			this.m_cSpriteDamageAffinity.enabled = true;
		}

		if( DrawDamage.ANIMATIONNAME_DAMAGEAFFINITY[ (int)eAffinity ].Length > 0 ) {
			this.m_cAnimDamageAffinity.Play( DrawDamage.ANIMATIONNAME_DAMAGEAFFINITY[ (int)eAffinity ] );
			this.m_cAnimDamageAffinity.transform.localPosition = GlobalDefine.VECTOR_ZERO;
			this.m_cAnimDamageAffinity.transform.localScale = GlobalDefine.VECTOR_ONE;
		}

		this.m_bAnimPlaying = true;

		this.m_bUse = true;
		// Re-enables the component that ToUnUse disabled, so Update runs again while the popup is
		// in use.
		this.enabled = true;
	}

	public void ToUnUse()
	{
		this.m_cLabelDamageValue.enabled = false;
		this.m_cLabelDamageValueShadow.enabled = false;
		this.m_cAnimDamageValue.Stop();
		this.m_cSpriteDamageAffinity.enabled = false;
		this.m_cAnimDamageAffinity.Stop();
		this.m_cPanel.enabled = false;

		this.m_bAnimPlaying = false;
		this.m_bUse = false;
		this.enabled = false;
        // Detaching lets the next AddDamage parent it under either the party group or the enemy
        // group.
        base.transform.parent = null;
	}
}
