/*
 * Draws the battle reach effect as one dynamic mesh of textured strips, each joining a hand card
 * to the field it reaches. Start reads the element sprites from the in-game effect atlas, gives
 * the renderer a copy of the atlas material, and allocates fixed vertex, UV and index buffers
 * bound to the MeshFilter. Every Update calls MeshReMake. It clears the mesh, asks BattleManager
 * for reach requests in order, and writes one quad per matching card and field pair. It then
 * rewrites the index buffer so that only the quads built this frame are drawn.
 */
using UnityEngine;

/// <summary>
/// バトルリーチ演出メッシュ描画
/// </summary>
public class MeshBattleReach : MonoBehaviour {
	const string MESH_ATLAS_NAME_NAUGHT = "reach_mu";	// 無素
	const string MESH_ATLAS_NAME_FIRE = "reach_hi";		// 火
	const string MESH_ATLAS_NAME_DARK = "reach_yami";	// 闇
	const string MESH_ATLAS_NAME_LIGHT = "reach_hikari";// 明
	const string MESH_ATLAS_NAME_WIND = "reach_kaze";	// 風
	const string MESH_ATLAS_NAME_WATER = "reach_mizu";	// 水
	const string MESH_ATLAS_NAME_HEAL = "reach_kaifuku";// 癒
	
	/// <summary>
	/// The buffer sizes follow from this count: each quad takes 4 vertices and 6 indices, so 30
	/// quads give 120 and 180.
	/// </summary>
	const int MESH_MAX_REACH = 30;		// 更新最大数
	const int MESH_MAX_VERTEX = 120;	// 更新最大頂点
	const int MESH_MAX_INDEX = 180;		// 更新最大インデックス
	
	//	メンバ
	private UIAtlas				m_Atlas;
	/// <summary>
	/// Indexed by element number. Start fills slots 1 to 7 and leaves slot 0 null, so a request
	/// with element 0 is logged and skipped.
	/// </summary>
	private UIAtlas.Sprite[]	m_AtlasSpriteList = new UIAtlas.Sprite[8];
	private MeshFilter			m_MeshFilter;
	private Mesh				m_Mesh;
	private Vector3[]			m_MeshStreamVertex;
	private Vector2[]			m_MeshStreamUV;
	private int[]				m_MeshStreamIndex;
	
	/// <summary>
	/// 開始
	/// </summary>
	void Start () {
		//	アトラスデータ取得
		if ( SceneObjReferGameMain.Instance.m_AtlasObjInGameEffect == null ) {
			Debug.LogError( "AtlasObj InGameUI is Null!" );
			return;
		}
		
		m_Atlas = SceneObjReferGameMain.Instance.m_AtlasObjInGameEffect.GetComponent<UIAtlas>();
		if (m_Atlas != null) {
			m_AtlasSpriteList[2] = m_Atlas.GetSprite( MESH_ATLAS_NAME_FIRE );
			m_AtlasSpriteList[5] = m_Atlas.GetSprite( MESH_ATLAS_NAME_DARK );
			m_AtlasSpriteList[4] = m_Atlas.GetSprite( MESH_ATLAS_NAME_LIGHT );
			m_AtlasSpriteList[6] = m_Atlas.GetSprite( MESH_ATLAS_NAME_WIND );
			m_AtlasSpriteList[3] = m_Atlas.GetSprite( MESH_ATLAS_NAME_WATER );
			m_AtlasSpriteList[7] = m_Atlas.GetSprite( MESH_ATLAS_NAME_HEAL );
			m_AtlasSpriteList[1] = m_Atlas.GetSprite( MESH_ATLAS_NAME_NAUGHT );
		}
		gameObject.renderer.material = new Material( m_Atlas.spriteMaterial );
		
		//	ダイナミックメッシュ初期化
		m_Mesh = new Mesh();
		m_MeshStreamVertex = new Vector3[ MESH_MAX_VERTEX ];
		m_MeshStreamUV     = new Vector2[ MESH_MAX_VERTEX ];
		m_MeshStreamIndex  = new int[ MESH_MAX_INDEX ];
		
		m_Mesh.vertices  = m_MeshStreamVertex;
		m_Mesh.uv        = m_MeshStreamUV;
		m_Mesh.triangles = m_MeshStreamIndex;
		
		m_MeshFilter = GetComponent<MeshFilter>();
		if ( m_MeshFilter != null ) {
			m_MeshFilter.sharedMesh = m_Mesh;
			m_MeshFilter.sharedMesh.name = "PathMesh";
		}
		else {
			Debug.LogError( "PathMesh MeshFilter Is None!!" );
		}
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		//	メッシュ再構築
		MeshReMake();
	}

	/// <summary>
	/// メッシュ再構築
	/// </summary>
	public bool MeshReMake() {
		//	マネージャー必須
		if ( BattleManager.Instance == null ) {
			return false;
		}
		
		//	メッシュ情報クリア
		m_Mesh.Clear();
		
		//	スクリーン幅
		float scaleWidth  = 640.0f;
		// These defaults hold only when no 2D root exists. Otherwise the inverse of the root's
		// scale converts world positions to screen units; for example, a root scale of 0.5 gives a
		// factor of 2.
		float scaleHeight = 960.0f;
		
		GameObject rootObj = SceneObjReferGameMain.Instance.m_InstanceGroup2DRoot;
		if ( rootObj ) {
			scaleWidth  = 1.0f / rootObj.transform.localScale.x;
			scaleHeight = 1.0f / rootObj.transform.localScale.y;
		}
		
		// A 90-degree turn about Z maps a strip's direction in the XY plane to its perpendicular,
		// which sets the strip's width.
		Quaternion camRotate = Quaternion.Euler(  0, 0, 90 );
		
		//	リーチメッシュを構成
		long usingFlag = 0;
		int i, j;
		int cont = 0;
		
		for ( i = 0; cont < MESH_MAX_REACH; i++ ) {
			// Requests are numbered from 1, and the first null one ends the scan.
			BattleSkillReach reach = BattleManager.Instance.GetSkillReachRequest( i + 1 );
			if ( reach == null ) {
				break;
			}
			
			if ( m_AtlasSpriteList[reach.m_ReachElement] == null ) {
				Debug.LogError( "ReachMesh Element AtlasSprite None! - " + reach.m_ReachElement );
				continue;
			}
			
			//	位置判定
			for ( j = 0; j < BattleManager.Instance.m_BattleHandCardParam.Length; j++ ) {
				//	比較用
				long holdFlag = ( 1 << reach.m_ReachFieldNum ) | ( 1 << ( j + 10 ) );
				if ( ( usingFlag & holdFlag ) == holdFlag ) {
					continue;
				}
				
				if ( BattleManager.Instance.m_BattleHandCardParam[j] == null ) {
					continue;
				}
				if ( BattleManager.Instance.m_BattleHandCardParam[j].m_CardElement != reach.m_ReachElement ) {
					continue;
				}
				
				Vector3 beforePos = BattleManager.Instance.m_BattleHandCardArray[j].m_cTrans.position;
				Vector3 afterPos  = BattleManager.Instance.m_BattleCollideField[reach.m_ReachFieldNum].transform.position;
				
				//	スクリーン座標に補正
				beforePos.x *= scaleWidth;
				beforePos.y *= scaleHeight;
				beforePos.z = 0;
				afterPos .x *= scaleWidth;
				afterPos .y *= scaleHeight;
				afterPos .z = 0;
				
				//	幅調整
				Vector3 vecPlane = ( afterPos - beforePos );
				Vector3 vecPower = ( camRotate * vecPlane );
				vecPower.Normalize();
				// A unit perpendicular times 2 puts each strip edge 2 units from the centre line,
				// so the strip is 4 screen units wide.
				vecPower *= 2f;
				
				//	１メッシュ分整理
				m_MeshStreamVertex[cont * 4 + 0] = afterPos  - vecPower;
				m_MeshStreamVertex[cont * 4 + 1] = afterPos  + vecPower;
				m_MeshStreamVertex[cont * 4 + 2] = beforePos - vecPower;
				m_MeshStreamVertex[cont * 4 + 3] = beforePos + vecPower;
				
				//	アトラスのサイズを取得
				Rect uvRect = new Rect( m_AtlasSpriteList[reach.m_ReachElement].outer );
				float xIrv = m_Atlas.texture.texelSize.x;
				float yIrv = m_Atlas.texture.texelSize.y;
				
				// The sprite rect is in texels, so multiplying by texelSize gives 0-to-1
				// coordinates. V is 1 minus that value, which flips the vertical axis.
				m_MeshStreamUV[cont * 4 + 0].x = ( uvRect.xMin * xIrv );
				m_MeshStreamUV[cont * 4 + 0].y = 1 - ( uvRect.yMin * yIrv );
				m_MeshStreamUV[cont * 4 + 1].x = ( uvRect.xMax * xIrv );
				m_MeshStreamUV[cont * 4 + 1].y = 1 - ( uvRect.yMin * yIrv );
				m_MeshStreamUV[cont * 4 + 2].x = ( uvRect.xMin * xIrv );
				m_MeshStreamUV[cont * 4 + 2].y = 1 - ( uvRect.yMax * yIrv );
				m_MeshStreamUV[cont * 4 + 3].x = ( uvRect.xMax * xIrv );
				m_MeshStreamUV[cont * 4 + 3].y = 1 - ( uvRect.yMax * yIrv );
				
				//	演出要請を使用済み登録
				usingFlag |= holdFlag;
				cont++;
			}
		}
		
		//	整理した分だけインデックスバッファを作る
		for ( i = 0; i < cont; i++ ) {
			m_MeshStreamIndex[i * 6 + 0] = i * 4 + 2;
			m_MeshStreamIndex[i * 6 + 1] = i * 4 + 1;
			m_MeshStreamIndex[i * 6 + 2] = i * 4 + 0;
			
			m_MeshStreamIndex[i * 6 + 3] = i * 4 + 2;
			m_MeshStreamIndex[i * 6 + 4] = i * 4 + 3;
			m_MeshStreamIndex[i * 6 + 5] = i * 4 + 1;
		}
		
		//	使わない分の破棄インデックスバッファ設定
		for ( i = ( cont * 6 ); i < m_MeshStreamIndex.Length; i++ ) {
			m_MeshStreamIndex[i] = 0;
		}
		
		//	メッシュ作成
		m_Mesh.vertices  = m_MeshStreamVertex;
		m_Mesh.triangles = m_MeshStreamIndex;
		m_Mesh.uv = m_MeshStreamUV;
		m_Mesh.RecalculateNormals();
		m_Mesh.RecalculateBounds();
		
		return true;
	}
}
