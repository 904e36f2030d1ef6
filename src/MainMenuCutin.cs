using UnityEngine;

/// <summary>
/// One character cut-in of the main menu results (build-up, link). Setup makes the cut-in from the
/// scene's origin object (type 0: base/friend, 1: parts) and requests the character texture;
/// SetupCutin puts the texture on once it has arrived. The root's Animation plays the whole
/// cut-in, the "CutinChara" child's Animation the character alone.
/// </summary>
public class MainMenuCutin
{
	public GameObject			cutinObj = null;		//!< カットインのインスタンス
	public AssetBundleResource	resource = null;		//!< キャラテクスチャのリクエスト(貼ったら null)

	private GameObject			m_CutinChara = null;	//!< キャラ
	private Animation			m_AnimBase = null;		//!< 全体アニメ
	private Animation			m_AnimUnit = null;		//!< キャラアニメ
	private uint				m_CharaID = 0;

	public bool isBaseAnimPlay { get { return m_AnimBase != null && m_AnimBase.isPlaying; } }
	public bool isUnitAnimPlay { get { return m_AnimUnit != null && m_AnimUnit.isPlaying; } }

	/// <summary>
	/// 生成。親の下に非表示で置き、テクスチャを要求する
	/// </summary>
	public void Setup( GameObject cParent, uint unCharaID, int nType )
	{
		SceneObjReferMainMenu cRefer = Singleton<SceneObjReferMainMenu>.Instance;
		GameObject cOrigin = ( cRefer == null ) ? null : ( nType == 0 ) ? cRefer.m_OriginObjEvolCutinFriend : cRefer.m_OriginObjEvolCutinParts;
		if( cOrigin == null || cParent == null )
		{
			Debug.LogError( "MainMenuCutin Origin None!" );
			return;
		}

		cutinObj = Object.Instantiate( cOrigin ) as GameObject;
		cutinObj.transform.parent = cParent.transform;
		cutinObj.transform.localPosition = Vector3.zero;
		cutinObj.transform.localScale = cOrigin.transform.localScale;
		UnityUtil.SetObjectEnabled( cutinObj, false );

		m_AnimBase = cutinObj.GetComponent<Animation>();
		m_CutinChara = UnityUtil.GetChildNode( cutinObj, "CutinChara" );
		if( m_CutinChara != null )
		{
			m_AnimUnit = m_CutinChara.GetComponent<Animation>();
		}

		m_CharaID = unCharaID;
		resource = AssetBundleUtil.RequestCharaTexture( unCharaID );
	}

	/// <summary>
	/// テクスチャ設定。読み込み中は false。bLink: リンク用の位置・拡大を使う
	/// </summary>
	public bool SetupCutin( bool bLink )
	{
		if( resource == null )
		{
			return true;
		}
		if( resource.m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT || resource.m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING )
		{
			return false;
		}

		Texture cTexture = resource.m_ResultObject as Texture;
		resource = null;

		MasterDataParamChara cParam = MasterDataUtil.GetCharaParamFromID( m_CharaID );
		if( cTexture == null || cParam == null || m_CutinChara == null || m_CutinChara.renderer == null )
		{
			return true;
		}

		// マスターは千分率
		Vector2 vOffset;
		vOffset.x = ( bLink ? cParam.img_cutin_link_offsetX : cParam.img_cutin_offsetX ) * 0.001f;
		vOffset.y = ( bLink ? cParam.img_cutin_link_offsetY : cParam.img_cutin_offsetY ) * 0.001f;
		float fTiling = ( bLink ? cParam.img_cutin_link_tiling : cParam.img_cutin_tiling ) * 0.001f;

		Material cMaterial = m_CutinChara.renderer.material;
		cMaterial.SetTexture( "_MainTex", cTexture );
		cMaterial.SetTextureOffset( "_MainTex", vOffset );
		cMaterial.SetTextureScale( "_MainTex", new Vector2( fTiling, fTiling ) );
		return true;
	}

	/// <summary>
	/// カットイン全体のアニメ開始(表示する)
	/// </summary>
	public void StartAnimAll( string strAnimName )
	{
		UnityUtil.SetObjectEnabled( cutinObj, true );
		if( m_AnimBase != null )
		{
			m_AnimBase.Play( strAnimName );
		}
	}

	/// <summary>
	/// キャラのみのアニメ開始
	/// </summary>
	public void StartAnimUnit( string strAnimName )
	{
		if( m_AnimUnit != null )
		{
			m_AnimUnit.Play( strAnimName );
		}
	}
}
