/*
 * Controls one skill icon: it picks the icon sprite from a skill's master data, places the icon in
 * one of five field slots, and plays a named animation. Start caches which optional components are
 * assigned and hides the icon. Only SetSkillIconAnim makes the icon visible again;
 * SetSkillIconParam and SetSkillIconPos change only the sprite, the stored parameters and the
 * position. ChkSkillIconPlaying lets callers poll for the end of the animation.
 */
using UnityEngine;

public class DrawSkillIcon : MonoBehaviour
{
	/*===============================================================================************
	 *
	 * スキル演出生成オブジェクト制御クラス
	 *
	===============================================================================************/

	public uint				m_SkillParamSkillID;       /** スキルID			*/
	/// <summary>
	/// These three values are written only after the master data lookup in SetSkillIconParam
	/// succeeds, so a failed lookup leaves the previous values.
	/// </summary>
	public int				m_SkillParamCharaID;	/** 使用者のパーティ通番	*/
	public int				m_SkillParamFieldID;		/** フィールドストックの番号	*/

	/// <summary>
	/// Mirrors the last value passed to SetSkillIconActive.
	/// </summary>
	public bool				m_bSkillIconActive;		/** スキルアイコン描画中	*/

	//自分のTransform
	public Transform		m_cTransRoot;

	//Animation
	public Animation		m_cAnimation;

	//UIのPanel周り
	public UIPanel			m_cUIPanel;
	public UISprite			m_cUISprite;

	/// <summary>
	/// Set once in Start, so a component assigned after Start is not seen by these flags and its
	/// calls are skipped.
	/// </summary>
	private bool			m_bHasAnimation = false;
	private bool			m_bHasUIPanel = false;
	private bool			m_bHasUISprite = false;

	void Start ()
	{
		// Replaces any inspector value, so SetSkillIconPos always moves this object.
		m_cTransRoot = transform;
		m_bHasAnimation = ( null != m_cAnimation ) ? true : false;
		m_bHasUIPanel = ( null != m_cUIPanel ) ? true : false;
		m_bHasUISprite = ( null != m_cUISprite ) ? true : false;

		// The icon starts hidden: this behaviour, the sprite and the panel are all disabled.
		SetSkillIconActive( false );

		// Uses the Animation on this same GameObject, not m_cAnimation. Each of the six clip names
		// must exist there, because indexing a missing state gives null and setting wrapMode on it
		// throws.
		if( null != animation )
		{
			//AnimationのWrapModeを一括でClampにする。
			animation[ "SkillIconDel"		].wrapMode = WrapMode.Clamp;
			animation[ "SkillIconSlide"		].wrapMode = WrapMode.Clamp;
			animation[ "SkillIconReplace"	].wrapMode = WrapMode.Clamp;
			animation[ "SkillIconPush"		].wrapMode = WrapMode.Clamp;
			animation[ "SkillIconReplaced"	].wrapMode = WrapMode.Clamp;
			animation[ "SkillIconUse"		].wrapMode = WrapMode.Clamp;
		}
	}

	/*===============================================================*/

	/**
	 * スキルアイコン描画中か否か
	 */
	public bool ChkSkillIconActive()
	{
		return m_bSkillIconActive;
	}

	/*===============================================================*/

	/**
	 * スキルアイコンの有効無効を切り替える
	 * 
	 * @param bActive	true：アクティブ化	false：非アクティブ化
	 */
	public void SetSkillIconActive( bool bActive )
	{
		m_bSkillIconActive = bActive;

		// Disabling this behaviour does not hide anything by itself; the sprite and the panel are
		// switched separately below.
		if( enabled != bActive )
		{
			enabled = bActive;
		}

		if( m_bHasUISprite )
		{
			if( m_cUISprite.enabled != bActive )
			{
				m_cUISprite.enabled = bActive;
			}
		}

		if( m_bHasUIPanel )
		{
			if( m_cUIPanel.enabled != bActive )
			{
				m_cUIPanel.enabled = bActive;
			}
		}
	}

	/*===============================================================*/

	/**
	 * スキルアイコン演出中か否か
	 */
	public bool ChkSkillIconPlaying()
	{
		// With no Animation, this reports not playing, so a caller polling for the end does not
		// wait forever.
		if( !m_bHasAnimation )
		{
			return false;
		}

		return m_cAnimation.isPlaying;
	}

	/*===============================================================*/

	/**
	 * スキルのタイプ別パラメータσテクスチャ切り替え実装
	 * 
	 * @param unSkillID		スキルID
	 * @param nCharaID		パーティ通番
	 * @param nFieldID		フィールドストック番号
	 */
	public bool SetSkillIconParam( uint unSkillID , int nCharaID , int nFieldID )
	{
		MasterDataSkillActive masterDataSkillActive = null;
		// If the lookup fails, the method logs an error and returns false, keeping the old
		// parameters and sprite.
		InGameUtil.GetMasterDataSkillActiveChached( unSkillID , out masterDataSkillActive );
		if( masterDataSkillActive == null )
		{
			Debug.LogError( "Skill MasterData Is None!" );
			return false;
		}

		m_SkillParamSkillID = unSkillID;			// スキルID
		m_SkillParamCharaID = nCharaID;				// パーティ通番
		m_SkillParamFieldID = nFieldID;				// フィールドストック番号

		// Without a sprite, the parameters are stored and true is returned without checking
		// element or type.
		if( m_bHasUISprite )
		{
			string strUISprite = null;

			// The element (1 to 7) picks a group, and the type (1, 2, 5 or 7) picks a sprite
			// within it. For example, element 2 with type 5 gives "skill_hi_kaifuku". Any other
			// type leaves the name null. An element outside 1 to 7 logs here and then also fails
			// the null check below, so two errors are logged.
			switch( masterDataSkillActive.skill_element )
			{
			case 1:
				
				//無
				switch( masterDataSkillActive.skill_type )
				{
				case 1	: strUISprite = "skill_mu_tantai";		break;//無
				case 2	: strUISprite = "skill_mu_zenntai";		break;//無
				case 5	: strUISprite = "skill_mu_kaifuku";		break;//無
				case 7	: strUISprite = "skill_mu_tokusyu";		break;//無
				}

				break;
			case 2:

				//火
				switch( masterDataSkillActive.skill_type )
				{
				case 1	: strUISprite = "skill_hi_kougeki";		break;//火
				case 2	: strUISprite = "skill_hi_zentai";		break;//火
				case 5	: strUISprite = "skill_hi_kaifuku";		break;//火
				case 7	: strUISprite = "skill_hi_tokusyu";		break;//火
				}

				break;
			case 3:

				//水
				switch( masterDataSkillActive.skill_type )
				{
				case 1	: strUISprite = "skill_mizu_kougeki";	break;//水
				case 2	: strUISprite = "skill_mizu_zentai";	break;//水
				case 5	: strUISprite = "skill_mizu_kaifuku";	break;//水
				case 7	: strUISprite = "skill_mu_tokusyu";		break;//無
				}

				break;
			case 4:

				//光
				switch( masterDataSkillActive.skill_type )
				{
				case 1	: strUISprite = "skill_hikari_tantai";	break;//光
				case 2	: strUISprite = "skill_hikari_zentai";	break;//光
				case 5	: strUISprite = "skill_hikari_kaifuku";	break;//光
				case 7	: strUISprite = "skill_hikari_tokusyu";	break;//光
				}

				break;
			case 5:

				//闇
				switch( masterDataSkillActive.skill_type )
				{
				case 1	: strUISprite = "skill_yami_tantai";	break;//闇
				case 2	: strUISprite = "skill_yami_zentai";	break;//闇
				case 5	: strUISprite = "skill_yami_kaifuku";	break;//闇
				case 7	: strUISprite = "skill_yami_tokusyu";	break;//闇
				}

				break;
			case 6:

				//風
				switch( masterDataSkillActive.skill_type )
				{
				case 1	: strUISprite = "skill_kaze_tantai";	break;//風
				case 2	: strUISprite = "skill_kaze_zentai";	break;//風
				case 5	: strUISprite = "skill_kaze_kaifuku";	break;//風
				case 7	: strUISprite = "skill_kaze_tokusyu";	break;//風
				}

				break;
			case 7:

				//回復
				switch( masterDataSkillActive.skill_type )
				{
				case 1	: strUISprite = "skill_kaifuku_01";		break;//回復
				case 2	: strUISprite = "skill_kaifuku_02";		break;//回復
				case 5	: strUISprite = "skill_kaifuku_03";		break;//回復
				case 7	: strUISprite = "skill_kaifuku_04";		break;//回復
				}

				break;
			default:
				Debug.LogError( "Skill Element Is NG!! - "+ masterDataSkillActive.skill_element );
				break;
			}
			
			// A failed match returns false after the parameters were already stored, and the
			// sprite keeps its previous name.
			if( null != strUISprite )
			{
				m_cUISprite.spriteName = strUISprite;
			}
			else
			{
				Debug.LogError( "Skill Element Is NG!! - "+ masterDataSkillActive.skill_element + " , " + masterDataSkillActive.skill_type );
				return false;
			}
		}

		return true;
	}

	/*===============================================================*/

	/**
	 * アイコン演出開始制御
	 * 
	 * @param strAnimName		アニメーション名
	 */
	public bool SetSkillIconAnim( string strAnimName )
	{
		if( !m_bHasAnimation )
		{
			return false;
		}
		// Resets the animated transform to a neutral local pose, so a clip that ended clamped on a
		// moved or scaled frame does not carry over into the next one.
		m_cAnimation.transform.localPosition = GlobalDefine.VECTOR_ZERO;
		m_cAnimation.transform.localScale    = GlobalDefine.VECTOR_ONE;
		m_cAnimation.transform.localRotation = Quaternion.identity;

		// Play returns false when no clip has this name; the icon then stays in its current
		// visible state.
		bool bRetPlay = m_cAnimation.Play( strAnimName );//アニメーション実行
		if( !bRetPlay )
		{
			return false;
		}
		SetSkillIconActive( true );//アイコン描画諸々のコンポーネントを有効化

		return true;
	}

	/*===============================================================*/

	/**
	 * スキルアイコンのポジション位置
	 * 
	 * @param nFieldID		フィールドストックの番号
	 * @param nAccessID		同一性追従番号
	 */
	public void SetSkillIconPos( int nFieldID , int nAccessID )
	{
		Vector3 vecNewPos;

		// Slots 0 to 4 map to fixed x offsets. For example, nFieldID 3 gives x = 124, and any
		// other value gives x = 0.
		switch( nFieldID ) {
		case 0: vecNewPos.x = -256f;	break;	//フィールドストックの番号 0
		case 1: vecNewPos.x = -130f;	break;	//フィールドストックの番号 1
		case 2: vecNewPos.x =   -2f;	break;	//フィールドストックの番号 2
		case 3: vecNewPos.x =  124f;	break;	//フィールドストックの番号 3
		case 4: vecNewPos.x =  251f;	break;	//フィールドストックの番号 4
		default : vecNewPos.x = 0f;			break;
		}

		// Stacks icons that share a slot: nAccessID 2 gives y = 50.
		vecNewPos.y = nAccessID * 25f;	//同一性追従スキルの番号
		vecNewPos.z = 0f;				//z座標は原則０は域

		// The position is local, so it is relative to the parent transform.
		m_cTransRoot.localPosition = vecNewPos;
	}
}
