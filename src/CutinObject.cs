/*
 * Holds the data for one skill cut-in banner and binds it to a pooled UI object. CutinParam
 * carries texts, owner, element, animation type and linked unit ID, plus the start, end and
 * skill-execution flags that callers poll. SetupParam marks a CutinParam in use and ResetParam
 * clears it. CutinObject is given its prefab instance once through Setup, which caches child
 * labels, the animation and one hidden background per element. SetCutinParam then attaches a
 * CutinParam, reparents and shows the object, fills the labels and enables the element's
 * background. StartAnim and StopAnim drive the clip, and animStart and animEnd read back through
 * the attached CutinParam.
 */
using UnityEngine;
using ELEMENT_TYPE = MasterDataDefineLabel.ELEMENT_TYPE;

public class CutinParam
{
	private int m_id = 0;

	private string m_text_main = string.Empty;
	private string m_text_sub = string.Empty;

	/// <summary>
	/// -1 means no owner; ResetParam restores it.
	/// </summary>
	private int m_owner = -1;
	private int m_element = 0;

	private bool m_using = false;

	/// <summary>
	/// Animation kinds; StartAnim maps them to the clips CutinSlide1, CutinSlide3 and CutinSlide4.
	/// </summary>
	public const int CUTIN_ANIM_NORMAL = 1;
	public const int CUTIN_ANIM_LBS = 2;
	public const int CUTIN_ANIM_FAST = 3;
	private int m_anim_type = CUTIN_ANIM_NORMAL;

	private uint m_link_unit_id = 0;

	/// <summary>
	/// Written by CutinObject when its animation starts or is found finished; both SetupParam
	/// overloads and ResetParam clear them.
	/// </summary>
	public bool m_animStart = false;
	public bool m_animEnd = false;
	//--------------------------------
	// スキル処理開始タイミングに利用
	//--------------------------------
	public bool m_SkillExec = false;

	public bool isUsing { get { return m_using; } }

	public int id { get { return m_id; } set { m_id = value; } }
	public int owner { get { return m_owner; } }

	public string mainText { get { return m_text_main; } }
	public string subText { get { return m_text_sub; } }

	public int element { get { return m_element; } }

	public int animType { get { return m_anim_type; } }

	public uint linkUnitID { get { return m_link_unit_id; } }

	/// <summary>
	/// Returns the parameter to its unused state so it can be filled again; the id is not cleared.
	/// </summary>
	public void ResetParam()
	{
		m_link_unit_id = 0;

		m_owner = -1;
		m_text_main = string.Empty;
		m_text_sub = string.Empty;
		m_element = 0;
		m_anim_type = CUTIN_ANIM_NORMAL;

		m_using = false;
		m_animStart = false;
		m_animEnd = false;
		m_SkillExec = false;
	}

	/// <summary>
	/// Copies another parameter's display values through the other overload, so the copy is also
	/// marked in use with cleared flags. A null source leaves this object unchanged, and the id is
	/// never copied.
	/// </summary>
	public void SetupParam( CutinParam param )
	{
		if( param == null)
		{
			return;
		}

		SetupParam(param.m_text_main, param.m_text_sub, param.m_owner, param.m_element, param.m_anim_type, param.m_link_unit_id);
	}

	/// <summary>
	/// Stores the display values and marks the parameter in use; the animation and skill flags
	/// start false for the new cut-in, and link_id is 0 when not given.
	/// </summary>
	public void SetupParam( string text_main, string text_sub, int owner, int element, int anim_type, uint link_id = 0 )
	{
		m_text_main = text_main;
		m_text_sub = text_sub;

		m_owner = owner;
		m_element = element;
		m_anim_type = anim_type;

		m_link_unit_id = link_id;

		m_using = true;
		m_animStart = false;
		m_animEnd = false;
		m_SkillExec = false;
	}
}

public class CutinObject
{
	private const int CUTIN_BONUS_TEXT_NUM = 4;

	//--------------------------------
	// パラメータへの参照
	//--------------------------------
	private CutinParam cutinParam = null;

	//--------------------------------
	// 使用Objectへの参照
	//--------------------------------
	public GameObject gameObj = null;
	public UILabel damageText = null;
	public UILabel damageText_Shadow = null;
	public UILabel atkPower = null;
	public GameObject atkPowerObj = null;
	public GameObject[] cutinBack = null;
	public Animation cutinAnim = null;

	//--------------------------------
	// パラメータ
	//--------------------------------
	private bool used = false;	// 表示中フラグ
	/// <summary>
	/// Slot of cutinBack last enabled by SetCutinParam, equal to the element value minus one;
	/// DrawEnable toggles only this slot.
	/// </summary>
	private int backAccess = 0;	// 背景参照インデックス

	public bool isUsing { get { return used; } }

	public bool animStart { get { if (cutinParam == null) return false; return cutinParam.m_animStart; } }
	/// <summary>
	/// While an animation component exists, reading this refreshes the stored flag from whether the
	/// clip is still playing, so it reads true before StartAnim as well as after the clip finishes.
	/// </summary>
	public bool animEnd {
		get { 
			if (cutinParam == null) 
				return false;
			
			if(cutinAnim != null)
				cutinParam.m_animEnd = !cutinAnim.isPlaying;
			return cutinParam.m_animEnd; 
		} 
		set { 
			if (cutinParam == null) 
				return; 
				cutinParam.m_animEnd = value; 
		} 
	}

	/// <summary>
	/// Stored on the attached parameter; with none attached, reads return false and writes are
	/// dropped.
	/// </summary>
	public bool skillExec {
		get {
			if (cutinParam == null)
				return false;
			return cutinParam.m_SkillExec;
		}
		set {
			if (cutinParam == null)
				return;
			cutinParam.m_SkillExec = value;
		}
	}

	/// <summary>
	/// Called once per pooled instance before SetCutinParam; hides the object and caches child
	/// nodes looked up by name. A null object returns before anything is cached.
	/// </summary>
	public void Setup( GameObject cutin_obj )
	{
		if( cutin_obj == null )
		{
			return;
		}
		gameObj = cutin_obj;
		used = false;

		UnityUtil.SetObjectEnabledOnce( gameObj, false );

		GameObject obj = null;

		//-------------------------------------
		// クリップ
		//-------------------------------------
		obj = UnityUtil.GetChildNode( gameObj, "SkillCutinAnim" );
		if( obj != null )
		{
			cutinAnim = obj.animation;
		}


		obj = null;
		//-------------------------------------
		// テキスト
		//-------------------------------------
		obj = UnityUtil.GetChildNode(gameObj, "CutinText");
		if (obj)
		{
			damageText = obj.GetComponent<UILabel>();
		}

		//-------------------------------------
		// テキスト影
		//-------------------------------------
		obj = UnityUtil.GetChildNode(gameObj, "CutinTextShadow");
		if (obj)
		{
			damageText_Shadow = obj.GetComponent<UILabel>();
		}
		//-------------------------------------
		// ATK
		//-------------------------------------
		obj = UnityUtil.GetChildNode(gameObj, "CutinAtkPower");
		if (obj)
		{
			atkPowerObj = obj;
			atkPower = obj.GetComponent<UILabel>();
		}

		//-------------------------------------
		// 背景種別
		//-------------------------------------
		obj = UnityUtil.GetChildNode(gameObj, "CutinBack");
		if( obj != null )
		{
			// One slot per element type below MAX, indexed by element value minus one, the same
			// mapping SetCutinParam uses for backAccess.
			cutinBack = new GameObject[(int)ELEMENT_TYPE.MAX - 1];
			cutinBack[(int)ELEMENT_TYPE.FIRE - 1] =	UnityUtil.GetChildNode(obj, "SkillCutinFire");
			cutinBack[(int)ELEMENT_TYPE.WATER - 1] = UnityUtil.GetChildNode(obj, "SkillCutinWater");
			cutinBack[(int)ELEMENT_TYPE.WIND - 1] =	 UnityUtil.GetChildNode(obj, "SkillCutinWind");
			cutinBack[(int)ELEMENT_TYPE.LIGHT - 1] =	UnityUtil.GetChildNode(obj, "SkillCutinLight");
			cutinBack[(int)ELEMENT_TYPE.DARK - 1] =	UnityUtil.GetChildNode(obj, "SkillCutinDark");
			cutinBack[(int)ELEMENT_TYPE.NAUGHT - 1] =	UnityUtil.GetChildNode(obj, "SkillCutinNaught");
			cutinBack[(int)ELEMENT_TYPE.HEAL - 1] =	UnityUtil.GetChildNode(obj, "SkillCutinHeal");
		}
		// All backgrounds start hidden; SetCutinParam enables the one for the current element.
		for( int cnt = 0;cnt < cutinBack.Length;cnt ++ )
		{
			UnityUtil.SetObjectEnabled( cutinBack[cnt], false );
		}
	}

	/// <summary>
	/// Attaches the parameter and clears its progress flags so animStart, animEnd and skillExec
	/// start false for this showing; null detaches and returns. The object is then moved under the
	/// battle cut-in group with the template's scale, placed at the local origin and shown.
	/// </summary>
	public void SetCutinParam( CutinParam cutin_param )
	{
		cutinParam = cutin_param;

		if (cutinParam == null)
		{
			return;
		}
		cutinParam.m_animStart = false;
		cutinParam.m_animEnd = false;
		cutinParam.m_SkillExec = false;

		// The template object is used only for its scale; without it the method logs and stops
		// after the flag reset, leaving labels and backgrounds untouched.
		GameObject cutin_origin = Singleton<SceneObjReferGameMain>.Instance.m_GameObjSkillCutin;

		if (cutin_origin == null)
		{
			Debug.LogError("BattleAttack SkillCutin Object None!");
			return;
		}

		Vector3 pos = GlobalDefine.VECTOR_ZERO;

		gameObj.transform.parent = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleCutin.transform;
		gameObj.transform.localScale = cutin_origin.transform.localScale;
		gameObj.transform.localPosition = pos;

		gameObj.SetActive( true );
		//-------------------------------
		// ラベル
		//-------------------------------
		if( damageText != null )
		{
			damageText.text = cutinParam.mainText;
		}
		if ( damageText_Shadow != null )
		{
			damageText_Shadow.text = cutinParam.mainText;
		}
		if ( atkPower != null )
		{
			atkPower.text = cutinParam.subText;
		}

		//-------------------------------
		// 背景
		//-------------------------------
		switch (cutinParam.element)
		{
		// An element outside these cases logs an error and keeps the slot from the previous
		// showing.
		case (int)ELEMENT_TYPE.FIRE:
			backAccess = (int)ELEMENT_TYPE.FIRE - 1;
			break;
		case (int)ELEMENT_TYPE.WATER:
			backAccess = (int)ELEMENT_TYPE.WATER - 1;
			break;
		case (int)ELEMENT_TYPE.NAUGHT:
			backAccess = (int)ELEMENT_TYPE.NAUGHT - 1;
			break;
		case (int)ELEMENT_TYPE.WIND:
			backAccess = (int)ELEMENT_TYPE.WIND - 1;
			break;
		case (int)ELEMENT_TYPE.LIGHT:
			backAccess = (int)ELEMENT_TYPE.LIGHT - 1;
			break;
		case (int)ELEMENT_TYPE.DARK:
			backAccess = (int)ELEMENT_TYPE.DARK - 1;
			break;
		case (int)ELEMENT_TYPE.HEAL:
			backAccess = (int)ELEMENT_TYPE.HEAL - 1;
			break;
		default:
			Debug.LogError("Invalid ELEMENT_TYPE");
			break;
		}

		UnityUtil.SetObjectEnabled( cutinBack[backAccess], true );
		//-------------------------------
		// アニメーションは後で
		//-------------------------------
	}

	/// <summary>
	/// Shows or hides the whole object and each cached label, while the current background follows
	/// arrayEnable on its own, so it stays hidden unless asked for. The in-use flag follows enable.
	/// </summary>
	public void DrawEnable(bool enable, bool arrayEnable = false)
	{
		if (gameObj != null)
		{
			// これは非表示だと全部非表示。
			gameObj.SetActive(enable);
		}
		if ( damageText != null )
		{
			damageText.gameObject.SetActive(enable);
		}
		if ( damageText_Shadow != null)
		{
			damageText_Shadow.gameObject.SetActive(enable);
		}
		if ( atkPower != null )
		{
			atkPower.gameObject.SetActive(enable);
		}
		if(atkPowerObj != null)
		{
			atkPowerObj.SetActive(enable);
		}

		if(cutinBack[backAccess] != null)
		{
			cutinBack[backAccess].SetActive( arrayEnable);
		}

		used = enable;
	}

	/// <summary>
	/// Plays the clip for the attached parameter's animation type once; an unknown type falls back
	/// to the normal clip. A parameter must be attached, and animStart is set even without an
	/// animation component.
	/// </summary>
	public void StartAnim()
	{
		string anim_ID_Normal = "CutinSlide1";
		string anim_ID_LBS = "CutinSlide3";
		string anim_ID_FAST = "CutinSlide4";

		string anim_id = anim_ID_Normal;

		switch (cutinParam.animType)
		{
		case CutinParam.CUTIN_ANIM_NORMAL:
			anim_id = anim_ID_Normal;
			break;
		case CutinParam.CUTIN_ANIM_LBS:
			anim_id = anim_ID_LBS;
			break;
		case CutinParam.CUTIN_ANIM_FAST:
			anim_id = anim_ID_FAST;
			break;
		default:
			break;
		}

		if (cutinAnim != null)
		{
			// WrapMode.Once stops the clip at its end so isPlaying turns false, which is what the
			// animEnd getter reads.
			cutinAnim[anim_id].wrapMode = WrapMode.Once;
			cutinAnim.Play(anim_id);
		}
		cutinParam.m_animStart = true;
	}

	/// <summary>
	/// Stops playback and sets the end flag directly, so animEnd reads true even without an
	/// animation component.
	/// </summary>
	public void StopAnim()
	{
		if (cutinAnim != null)
		{
			cutinAnim.Stop();
		}
		cutinParam.m_animEnd = true;
	}

	/// <summary>
	/// True only when a parameter is attached and its id matches, letting callers find which pooled
	/// object shows a given parameter.
	/// </summary>
	public bool ChkParamID( int id )
	{
		if( cutinParam == null)
		{
			return false;
		}
		if( cutinParam.id != id )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Detaches the parameter only; the object's visibility and used flag are left as they are.
	/// </summary>
	public void ResetParam()
	{
		cutinParam = null;
	}
}
