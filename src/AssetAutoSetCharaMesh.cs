// キャラメッシュをAssetBundleから読み込んで自身の子に付ける
using UnityEngine;

/// <summary>
/// Requests a character's model prefab (AssetBundleUtil.RequestCharaMesh) by chara id and, once it
/// has arrived, attaches an instance as a child of this object. Loading follows the component's
/// enabled state, as Update only runs while it is enabled.
/// </summary>
public class AssetAutoSetCharaMesh : MonoBehaviour
{
	private const float MESH_SCALE_UP = 2.0f;						//!< メニュー表示用の拡大率

	public bool					m_AssetBundleAttachPause = false;	//!< 読み込み後もアタッチを待つ
	public bool					m_AssetBundleMeshScaleUp = false;	//!< メッシュを拡大して付ける
	public bool					m_AssetBundleMeshPosition = false;	//!< メッシュの位置オフセットを捨てて原点に付ける
	[System.NonSerialized]
	public GameObject			m_AssetBundleObject = null;			//!< アタッチ済みメッシュ

	private AssetBundleResource	m_AssetBundleResource = null;		//!< 読み込み中リクエスト

	/// <summary>
	/// キャラ指定。bMeshReset: 付いているメッシュを先に破棄する
	/// </summary>
	public void SetCharaID( uint unCharaID, bool bMeshReset )
	{
		if( bMeshReset )
		{
			DestroyCharaMesh();
		}
		m_AssetBundleResource = AssetBundleUtil.RequestCharaMesh( unCharaID );
	}

	/// <summary>
	/// メッシュ破棄。読み込み中のリクエストも取り下げる
	/// </summary>
	public void DestroyCharaMesh()
	{
		if( m_AssetBundleObject != null )
		{
			DestroyObject( m_AssetBundleObject );
			m_AssetBundleObject = null;
		}
		m_AssetBundleResource = null;
	}

	/// <summary>
	/// 読み込みが終わり、まだアタッチしていないか(アタッチ待ちの間はずっと true)
	/// </summary>
	public bool ChkMeshAttachPrev()
	{
		return ChkLoadFinish();
	}

	/// <summary>
	/// キャッシュに無いものをダウンロード中か(ローディング表示用)
	/// </summary>
	public bool ChkCharaAssetLoadingDraw()
	{
		return m_AssetBundleResource != null && !m_AssetBundleResource.m_CacheAlready && !ChkLoadFinish();
	}

	private bool ChkLoadFinish()
	{
		return m_AssetBundleResource != null
			&& ( m_AssetBundleResource.m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS || m_AssetBundleResource.m_ResultStep == ASSETBUNDLE_STEP.LOAD_ERROR );
	}

	void Update()
	{
		if( m_AssetBundleAttachPause || !ChkLoadFinish() )
		{
			return;
		}

		AssetBundleResource cResource = m_AssetBundleResource;
		m_AssetBundleResource = null;
		if( Singleton<AssetBundleManager>.Instance != null )
		{
			Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest( cResource );
		}

		GameObject cOrigin = cResource.m_ResultObject as GameObject;
		if( cOrigin == null )
		{
			Debug.LogError( "CharaMesh None! - " + cResource.m_RequestName );
			return;
		}

		m_AssetBundleObject = Instantiate( cOrigin ) as GameObject;
		UnityUtil.SetParentNode( m_AssetBundleObject, gameObject );
		if( m_AssetBundleMeshPosition )
		{
			m_AssetBundleObject.transform.localPosition = Vector3.zero;
		}
		if( m_AssetBundleMeshScaleUp )
		{
			m_AssetBundleObject.transform.localScale = m_AssetBundleObject.transform.localScale * MESH_SCALE_UP;
		}
		UnityUtil.SetObjectLayer( m_AssetBundleObject, gameObject.layer );
		UnityUtil.SetObjectEnabled( m_AssetBundleObject, true );
	}
}
