/*
 * Holds the data for one cut-in request: the unit, owner slot, element and animation type, plus an
 * id assigned separately and start/end flags that CutinCharaObject writes. SetupParam fills in the
 * data and marks the param in use, and ResetParam clears it; neither one touches the id.
 */
using UnityEngine;

public class CutinCharaParam
{
	//==============================================================================
	// List
	//==============================================================================
	// CutinAnimType
	public	const	int	CUTIN_ANIM_NORMAL_BASE_IN	= 0;
	public	const	int	CUTIN_ANIM_NORMAL_BASE_OUT	= 1;
	public	const	int	CUTIN_ANIM_FAST_BASE_IN		= 2;
	public	const	int	CUTIN_ANIM_FAST_BASE_OUT	= 3;
	public	const	int	CUTIN_ANIM_NORMAL_LINK_IN	= 4;
	public	const	int	CUTIN_ANIM_NORMAL_LINK_OUT	= 5;
	public	const	int	CUTIN_ANIM_FAST_LINK_IN		= 6;
	public	const	int	CUTIN_ANIM_FAST_LINK_OUT	= 7;
	/// <summary>
	/// Count of the animation types above, one past the last value.
	/// </summary>
	public	const	int	CUTIN_ANIM_MAX				= 8;

	//==============================================================================
	// Local Params
	//==============================================================================
	// SCV - CutinManager
	private int		m_ID = 0;				// ID
	// SCV - Parameter
	private	uint	m_UnitID = 0;			// キャラのユニットID
	/// <summary>
	/// Element value that CutinCharaObject maps to a background slot; it recognises values 1-6.
	/// </summary>
	private	int		m_Element;
	private int		m_OwnerNum;				// キャラのオーナー情報
	private	int		m_AnimType;				// アニメタイプ
	
	private	bool	m_Using;

	/// <summary>
	/// Public so the cut-in object can set them directly; both are reset whenever SetupParam runs.
	/// </summary>
	public	bool	m_animStart = false;
	public	bool	m_animEnd = false;

	//==============================================================================
	// Global Access Functions
	//==============================================================================
	public bool isUsing
	{
		get { return m_Using; }
	}
	public int id
	{
		get { return m_ID; }
		set { m_ID = value; }
	}
	public uint unitID
	{
		get { return m_UnitID; }
	}

	public int owner
	{
		get { return m_OwnerNum; }
	}

	public int element
	{
		get { return m_Element; }
	}

	public int animType
	{
		get { return m_AnimType; }
		set { m_AnimType = value; }
	}

	//==============================================================================
	// Public Functions
	//==============================================================================
	public void ResetParam()
	{
		m_UnitID = 0;
		m_OwnerNum = 0;
		m_Element = 0;
		m_AnimType = 0;
		m_Using = false;
		m_animStart = false;
		m_animEnd = false;
	}
	public void SetupParam(CutinCharaParam param)
	{
		// A null source leaves this instance unchanged. The copy takes unit, owner, element and
		// animType but not the id; the other overload then resets the flags.
		if (param == null) {
			return;
		}
		SetupParam( param.m_UnitID, param.m_OwnerNum, param.m_Element, param.m_AnimType );
	}
	public void SetupParam(uint cutinCharaID, int owner, int element, int animType)
	{
		m_UnitID = cutinCharaID;
		m_OwnerNum = owner;
		m_Element = element;
		m_AnimType = animType;
		m_Using = true;
		m_animStart=false;
		m_animEnd=false;
	}
}
