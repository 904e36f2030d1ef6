/*
 * Drives one pooled character cut-in. Setup finds the animation, the character quad, the element
 * backgrounds and the owner texts under a scene object, then hides them. SetCutinBaseParam or
 * SetCutinLinkParam binds a CutinCharaParam and calls SetCutinParam. SetCutinParam moves the
 * object into the battle cut-in UI group, applies the character texture with per-unit offset and
 * tiling, and enables one background and one text. StartAnim plays the clip chosen by the param's
 * animType, and the animEnd getter tracks whether it still plays. DrawEnable toggles visibility
 * and the in-use flag, and ResetParam drops the binding.
 */
using UnityEngine;

public class CutinCharaObject
{
	/// <summary>
	/// The bound param is null until a Set...Param call, and null again after ResetParam; while it
	/// is null, every property below returns a default.
	/// </summary>
	private CutinCharaParam m_CutinCharaParam;	//!< 設定パラメータ

	//
	public 	GameObject	m_GameObjCutin;			//!< 複製元オブジェクト
	public  GameObject	m_CutinChara;			//!< キャラ
	/// <summary>
	/// Indexed by background slot and filled in Setup; SetCutinParam turns the element value into
	/// an index here.
	/// </summary>
	public 	GameObject[] m_CutinBack;			//!< 背景
	/// <summary>
	/// Holds five owner texts for the base cut-in or one link text, depending on linkEnable in
	/// Setup.
	/// </summary>
	public 	GameObject[] m_CutinText;			//!< テキスト
	public 	Animation	m_CutinAnim;			//!< アニメ
	public AssetAutoSetCharaTexture m_CutinCharaTex;	//!< AssetTexture
	//
	private bool m_Used;						//!< 使用中
	// Local access Param
	private int m_BackAccess;					//!< 背景のアクセス
	private int m_TextAccess;					//!< テキストのアクセス

	// CutinAnimFunc
	private const string ANIM_NORMAL_BASE_IN = "CutinBaseCharaIn";
	private const string ANIM_NORMAL_BASE_OUT = "CutinBaseCharaOut";
	/// <summary>
	/// The FAST names equal the NORMAL ones, so fast and normal types play the same clips.
	/// </summary>
	private const string ANIM_FAST_BASE_IN = "CutinBaseCharaIn";
	private const string ANIM_FAST_BASE_OUT = "CutinBaseCharaOut";
	private const string ANIM_NORMAL_LINK_IN = "CutinLinkCharaIn";
	private const string ANIM_NORMAL_LINK_OUT = "CutinLinkCharaOut";
	private const string ANIM_FAST_LINK_IN = "CutinLinkCharaIn";
	private const string ANIM_FAST_LINK_OUT = "CutinLinkCharaOut";

	//==============================================================================
	// Global access function
	//==============================================================================
	public bool isUsing
	{
		get { return m_Used; }
	}

	public bool animStart
	{
		// Returns false while no param is bound.
		get { if (m_CutinCharaParam != null) { return m_CutinCharaParam.m_animStart; } return false;}
	}

	public bool animEnd
	{
		get
		{
			if (m_CutinCharaParam == null)
			{
				return false;
			}
			// Each read refreshes the stored flag from the live animation, so it turns true once
			// the clip stops; without an Animation, the value last set by StopAnim or the setter
			// is returned as is.
			if (m_CutinAnim != null)
			{
				m_CutinCharaParam.m_animEnd = !m_CutinAnim.isPlaying;
			}
			return m_CutinCharaParam.m_animEnd;
		}
		set { if (m_CutinCharaParam == null) { return; } m_CutinCharaParam.m_animEnd = value; }
	}

	public int animType
	{
		// Returns -1 when no param is bound; the setter does nothing in that case.
		get { if (m_CutinCharaParam != null) { return m_CutinCharaParam.animType; } return -1; }
		set { if (m_CutinCharaParam == null) { return; } m_CutinCharaParam.animType = value; }
	}

	//==============================================================================
	// Initialize
	//==============================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="cutinCharaObj"></param>
	/// <param name="linkEnable"></param>
	public void Setup(GameObject cutinCharaObj, bool linkEnable)
	{
		// A null object leaves every reference from an earlier Setup untouched.
		if (cutinCharaObj == null)
		{
			return;
		}
		m_GameObjCutin = cutinCharaObj;
		
		m_Used = false;
		UnityUtil.SetObjectEnabledOnce(m_GameObjCutin, false);
		GameObject targetItem = UnityUtil.GetChildNode(m_GameObjCutin, "SkillCutinAnim");
		if (targetItem != null) {
			m_CutinAnim = targetItem.animation;
		}
		//
		m_CutinChara = UnityUtil.GetChildNode(m_GameObjCutin, "CutinChara");
		if (m_CutinChara != null) {
			// SetCutinParam later passes the unit's fix_id to this component.
			m_CutinCharaTex = m_CutinChara.AddComponent<AssetAutoSetCharaTexture>();
		}
		//
		GameObject backItem = UnityUtil.GetChildNode(m_GameObjCutin, "CutinBack");
		if (backItem != null) {
			// Six slots, indexed by the value SetCutinParam derives from element; for example,
			// element 2 gives index 1, which is the UnitCutinFire child.
			m_CutinBack = new GameObject[ 6 ];
			m_CutinBack[1] = UnityUtil.GetChildNode(backItem, "UnitCutinFire");
			m_CutinBack[2] = UnityUtil.GetChildNode(backItem, "UnitCutinWater");
			m_CutinBack[5] = UnityUtil.GetChildNode(backItem, "UnitCutinWind");
			m_CutinBack[3] = UnityUtil.GetChildNode(backItem, "UnitCutinLight");
			m_CutinBack[4] = UnityUtil.GetChildNode(backItem, "UnitCutinDark");
			m_CutinBack[0] = UnityUtil.GetChildNode(backItem, "UnitCutinNaught");
		}
		//
		GameObject textItem = UnityUtil.GetChildNode(m_GameObjCutin, "CutinText");
		if (textItem != null) {
			// The array length follows the cut-in kind: five entries indexed by owner 0-4 for the
			// base cut-in, one entry for the link cut-in.
			if (linkEnable == false) {
				m_CutinText = new GameObject[5];
				m_CutinText[0] = UnityUtil.GetChildNode(textItem, "UnitTextLeader");
				m_CutinText[1] = UnityUtil.GetChildNode(textItem, "UnitText2nd");
				m_CutinText[2] = UnityUtil.GetChildNode(textItem, "UnitText3rd");
				m_CutinText[3] = UnityUtil.GetChildNode(textItem, "UnitText4th");
				m_CutinText[4] = UnityUtil.GetChildNode(textItem, "UnitTextFriend");
			} else {
				m_CutinText = new GameObject[1];
				m_CutinText[0] = UnityUtil.GetChildNode(textItem, "UnitTextLink");
			}
		}
		//
		for (int i = 0; i < m_CutinBack.Length; i++) {
			UnityUtil.SetObjectEnabled(m_CutinBack[i], false);
		}
		for (int i = 0; i < m_CutinText.Length; i++) {
			UnityUtil.SetObjectEnabled(m_CutinText[i], false);
		}
	}

	//==============================================================================
	// Parameter Function
	//==============================================================================
	/// <summary>
	/// カットインパラメータ設定(通常)
	/// </summary>
	public void SetCutinBaseParam(CutinCharaParam cutinBaseCharaParam)
	{
		// The param is stored even when null, which unbinds this object; its start and end flags
		// are reset so that animEnd does not report a previous run.
		m_CutinCharaParam = cutinBaseCharaParam;
		if (m_CutinCharaParam == null) { return; }
		m_CutinCharaParam.m_animStart=false;
		m_CutinCharaParam.m_animEnd=false;

		// カットイン用
		GameObject targetObj;
		// The scene template is used only for its localScale in SetCutinParam; if it is missing,
		// the param stays bound but nothing is shown.
		targetObj = Singleton<SceneObjReferGameMain>.Instance.m_GameObjSkillCutinBaseChara;

		if( targetObj == null ){ Debug.LogError("BattleAttack CharaCutin BaseObject None!"); return; }

		this.SetCutinParam( targetObj, false );
	}

	/// <summary>
	/// カットインパラメータ設定(リンク)
	/// </summary>
	public void SetCutinLinkParam(CutinCharaParam cutinLinkCharaParam)
	{
		m_CutinCharaParam = cutinLinkCharaParam;
		if (m_CutinCharaParam == null) { return; }
		m_CutinCharaParam.m_animStart=false;
		m_CutinCharaParam.m_animEnd=false;

		// カットイン用
		GameObject cCutInLink;
		// Same steps as the base path, but with the link template and the link texture values.
		cCutInLink = Singleton<SceneObjReferGameMain>.Instance.m_GameObjSkillCutinLinkChara;

		if( cCutInLink == null ){ Debug.LogError("BattleAttack CharaCutin LinkObject None!"); return; }

		this.SetCutinParam( cCutInLink, true );
	}

	/// <summary>
	/// Needs Setup to have run and m_CutinCharaParam to be non-null, because the cut-in object and
	/// the param are read without checks.
	/// </summary>
	private void SetCutinParam(GameObject cCharaCutinObj, bool bCharaLink = false)
	{
		Vector3		cLocalPosition = GlobalDefine.VECTOR_ZERO;

		//
		m_GameObjCutin.transform.parent			= Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleCutin.transform;	//!< インスタンスの親
		m_GameObjCutin.transform.localScale		= cCharaCutinObj.transform.localScale;								//!< インスタンスの大きさ
		m_GameObjCutin.transform.localPosition	= cLocalPosition;													//!< 位置

		m_GameObjCutin.SetActive	(true);
		//
		MasterDataParamChara cMasterDataCharaParam = null;
		// When the unit has no master data entry, the texture keeps its previous state, but the
		// background and text below are still chosen.
		InGameUtil.GetMasterDataCharaParamChached( m_CutinCharaParam.unitID, out cMasterDataCharaParam );
		//
		if (cMasterDataCharaParam != null) {
			m_CutinCharaTex.SetCharaID(cMasterDataCharaParam.fix_id);
			if (m_CutinChara != null) {
				// テクスチャ制御
				Vector2 offset; Vector2 tiling = new Vector2();
				if (bCharaLink == false) {
					// Master data stores these values in thousandths: offsetX 250 becomes 0.25,
					// and tiling 1500 becomes a uniform scale of 1.5 on both axes.
					offset.x = cMasterDataCharaParam.img_cutin_offsetX * 0.001f;
					offset.y = cMasterDataCharaParam.img_cutin_offsetY * 0.001f;
					tiling.x = cMasterDataCharaParam.img_cutin_tiling * 0.001f;
					tiling.y = tiling.x;
				} else {
					offset.x = cMasterDataCharaParam.img_cutin_link_offsetX * 0.001f;
					offset.y = cMasterDataCharaParam.img_cutin_link_offsetY * 0.001f;
					tiling.x = cMasterDataCharaParam.img_cutin_link_tiling * 0.001f;
					tiling.y = tiling.x;
				}
				// Reading renderer.material gives this renderer its own material instance, so the
				// offset and scale do not affect other objects that share the material.
				Material mtl = m_CutinChara.renderer.material;
				mtl.SetTextureOffset("_MainTex", offset);
				mtl.SetTextureScale("_MainTex", tiling);
			}
		}
		//
		switch (m_CutinCharaParam.element) {
			case 2:		// 火
				m_BackAccess = 1;
				break;
			case 3:		// 水
				m_BackAccess = 2;
				break;
			case 6:		// 風
				m_BackAccess = 5;
				break;
			case 4:		// 光
				m_BackAccess = 3;
				break;
			case 5:		// 闇
				m_BackAccess = 4;
				break;
			case 1:		// 無
				m_BackAccess = 0;
				break;
			default:
				Debug.LogError("Invalid ELEMENT_TYPE");
				break;
		}
		//
		switch (m_CutinCharaParam.owner) {
			case 0:		// リーダー
				m_TextAccess = 0;
				break;
			case 1:		// 2番手
				m_TextAccess = 1;
				break;
			case 2:		// 3番手
				m_TextAccess = 2;
				break;
			case 3:		// 4番手
				m_TextAccess = 3;
				break;
			case 4:		// フレンド	
				m_TextAccess = 4;
				break;
			default:
				m_TextAccess = 0;
				break;
		}
		//
		// The link cut-in has a single text, whatever the owner.
		if (bCharaLink) { m_TextAccess = 0; }
		// These two indexes also decide which children DrawEnable toggles later.
		UnityUtil.SetObjectEnabled(m_CutinBack[m_BackAccess], true);
		UnityUtil.SetObjectEnabled(m_CutinText[m_TextAccess], true);
	}

	//==============================================================================
	// Control Function
	//==============================================================================
	/// <summary>
	/// 描画オンオフ
	/// </summary>
	/// <param name="enable">有効無効</param>
	/// <param name="arrayEnable">配列有効無効</param>
	public void DrawEnable(bool enable, bool arrayEnable=false)
	{
		// enable drives the whole object and m_Used, while arrayEnable separately drives the
		// background and text picked by the last SetCutinParam; with the default false, those two
		// are hidden even when enable is true.
		if (m_GameObjCutin != null) {
			m_GameObjCutin.SetActive(enable);
		}
		if (m_CutinBack[m_BackAccess] != null) {
			m_CutinBack[m_BackAccess].SetActive(arrayEnable);
		}
		if (m_CutinText[m_TextAccess] != null) {
			m_CutinText[m_TextAccess].SetActive(arrayEnable);
		}
		m_Used = enable;
	}

	/// <summary>
	/// スタート
	/// </summary>
	public void StartAnim()
	{
		if (m_CutinCharaParam == null)
		{
			return;
		}

		// An unknown animType keeps this default, the base-in clip.
		string cAnimName = ANIM_NORMAL_BASE_IN;

		switch (m_CutinCharaParam.animType)
		{
			case CutinCharaParam.CUTIN_ANIM_NORMAL_BASE_IN:
				cAnimName = ANIM_NORMAL_BASE_IN;
				break;
			case CutinCharaParam.CUTIN_ANIM_NORMAL_BASE_OUT:
				cAnimName = ANIM_NORMAL_BASE_OUT;
				break;
			case CutinCharaParam.CUTIN_ANIM_FAST_BASE_IN:
				cAnimName = ANIM_FAST_BASE_IN;
				break;
			case CutinCharaParam.CUTIN_ANIM_FAST_BASE_OUT:
				cAnimName = ANIM_FAST_BASE_OUT;
				break;
			case CutinCharaParam.CUTIN_ANIM_NORMAL_LINK_IN:
				cAnimName = ANIM_NORMAL_LINK_IN;
				break;
			case CutinCharaParam.CUTIN_ANIM_NORMAL_LINK_OUT:
				cAnimName = ANIM_NORMAL_LINK_OUT;
				break;
			case CutinCharaParam.CUTIN_ANIM_FAST_LINK_IN:
				cAnimName = ANIM_FAST_LINK_IN;
				break;
			case CutinCharaParam.CUTIN_ANIM_FAST_LINK_OUT:
				cAnimName = ANIM_FAST_LINK_OUT;
				break;
			default:
				break;
		}
		if (m_CutinAnim != null) {
			// WrapMode.Once makes the clip stop after one pass, so isPlaying falls to false and
			// animEnd reports completion.
			m_CutinAnim[cAnimName].wrapMode = WrapMode.Once;
			m_CutinAnim.Play(cAnimName);
		}

		// This flag is set even when there is no Animation, so animStart records only that a start
		// was requested.
		m_CutinCharaParam.m_animStart = true;
	}

	/// <summary>
	/// ストップ
	/// </summary>
	public void StopAnim()
	{
		if (m_CutinAnim != null) {
			m_CutinAnim.Stop();
		}
		// Marks the run as finished for readers of animEnd, which returns this flag as is when
		// there is no Animation.
		m_CutinCharaParam.m_animEnd = true;
	}

	/// <summary>
	/// パラメータIDチェック
	/// </summary>
	/// <returns>ture:free</returns>
	public bool ChkParamID(int id)
	{
		if (m_CutinCharaParam == null)
		{
			return false;
		}
		// Returns true only when a param is bound and its id equals the argument; an unbound
		// object never matches.
		if (m_CutinCharaParam.id != id)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void ResetParam()
	{
		// Only the binding is dropped; the stored indexes, m_Used and the visible state stay as
		// they were.
		m_CutinCharaParam = null;
	}
}
