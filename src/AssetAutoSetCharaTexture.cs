// キャラテクスチャをAssetBundleから読み込んで自身のマテリアルに貼る
using UnityEngine;

/// <summary>
/// Requests a character's large texture (AssetBundleUtil.RequestCharaTexture) by chara id and, once
/// it has arrived, sets it as _MainTex of this object's renderer material. Callers set a
/// transparent texture right after SetCharaID; the texture replaces it from the next Update on.
/// </summary>
public class AssetAutoSetCharaTexture : MonoBehaviour
{
	private AssetBundleResource	m_AssetBundleResource = null;		//!< 読み込み中リクエスト

	/// <summary>
	/// キャラ指定。前のキャラの読み込みは取り下げる
	/// </summary>
	public void SetCharaID( uint unCharaID )
	{
		m_AssetBundleResource = AssetBundleUtil.RequestCharaTexture( unCharaID );
	}

	void Update()
	{
		if( m_AssetBundleResource == null
		||	m_AssetBundleResource.m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT
		||	m_AssetBundleResource.m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING )
		{
			return;
		}

		AssetBundleResource cResource = m_AssetBundleResource;
		m_AssetBundleResource = null;
		if( Singleton<AssetBundleManager>.Instance != null )
		{
			Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest( cResource );
		}

		Texture cTexture = cResource.m_ResultObject as Texture;
		if( cTexture == null || renderer == null )
		{
			Debug.LogError( "CharaTexture None! - " + cResource.m_RequestName );
			return;
		}
		renderer.material.SetTexture( "_MainTex", cTexture );
	}
}
