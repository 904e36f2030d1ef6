/*
 * Draws the planned route as a chain of textured ground strips, one for each step between
 * consecutive move requests from InGameManager. Start finds the road_line_v sprite, copies the
 * atlas material onto the renderer, allocates fixed mesh buffers and writes one set of UVs that
 * every quad uses. Each Update rebuilds the mesh. It measures a reference strip length from two
 * cell centres and lays one quad per pair of requests. While the player stands still, it also adds
 * a quad from the player's position toward the first request.
 */
using UnityEngine;

/// <summary>
/// ゲーム中の通る予定道メッシュ描画
/// </summary>
public class MeshInGamePath : MonoBehaviour {
	const string MESH_ATLAS_NAME = "road_line_v";		// 要求パスメッシュに使用するアトラス名
	
	const int MESH_MAX_PATH = 31;							// 更新最大配置数
	/// <summary>
	/// Each strip takes 4 vertices and 6 indices, so 31 strips give 124 vertices and 186 indices.
	/// </summary>
	const int MESH_MAX_VERTEX = ( MESH_MAX_PATH * 2 ) * 2;	// 更新最大頂点
	const int MESH_MAX_INDEX = ( MESH_MAX_PATH * 3 ) * 2;	// 更新最大インデックス
	
	//	メンバ
	private MeshFilter		m_MeshFilter;
	private Mesh			m_Mesh;
	private Vector3[]		m_MeshStreamVertex;
	private Vector2[]		m_MeshStreamUV;
	private int[]			m_MeshStreamIndex;
	
	/// <summary>
	/// 開始
	/// </summary>
	void Start () {
		//	アトラスデータ取得
		if ( SceneObjReferGameMain.Instance.m_AtlasObjInGameEffect == null ) {
			Debug.LogError( "AtlasObj InGameUI is Null!" );
			return;
		}
		
		UIAtlas uiAtlas = SceneObjReferGameMain.Instance.m_AtlasObjInGameEffect.GetComponent<UIAtlas>();
		UIAtlas.Sprite atlasSprite = null;
		if ( uiAtlas != null ) {
			for (int i = 0; i < uiAtlas.spriteList.Count; i++ ) {
				if ( uiAtlas.spriteList[i].name != MESH_ATLAS_NAME ) {
					continue;
				}
				atlasSprite = uiAtlas.spriteList[i];
				break;
			}
		}
		if ( atlasSprite == null ) {
			Debug.LogError( "AtlasObjInGameUI Search Sprite None - [road_line_v" );
			return;
		}
		gameObject.renderer.material = new Material( uiAtlas.spriteMaterial );
		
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
		
		//	アトラスの座標を参照しUV情報を更新
		Rect uvRect = new Rect( atlasSprite.outer );
		float xIrv = uiAtlas.texture.texelSize.x;
		float yIrv = uiAtlas.texture.texelSize.y;
		for (int i = 0; i < MESH_MAX_VERTEX; i++ ) {
			switch ( i % 4 ) {
			case 0:
				m_MeshStreamUV[i].x = ( uvRect.xMin * xIrv );
				m_MeshStreamUV[i].y = 1 - ( uvRect.yMin * yIrv );
				break;
			case 1:
				m_MeshStreamUV[i].x = ( uvRect.xMax * xIrv );
				m_MeshStreamUV[i].y = 1 - ( uvRect.yMin * yIrv );
				break;
			case 2:
				m_MeshStreamUV[i].x = ( uvRect.xMin * xIrv );
				m_MeshStreamUV[i].y = 1 - ( uvRect.yMax * yIrv );
				break;
			case 3:
				m_MeshStreamUV[i].x = ( uvRect.xMax * xIrv );
				m_MeshStreamUV[i].y = 1 - ( uvRect.yMax * yIrv );
				break;
			}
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
		if ( InGameManager.Instance == null ) {
			return false;
		}
		
		//	メッシュ情報クリア
		m_Mesh.Clear();
		
		//	ゲーム内用の軌跡情報を参照する
		Quaternion camRotate = Quaternion.Euler(  0, 90, 0 );
		float centerZ = 0.125f;					// セル中央から経由点中央までの距離（横割合）
		float offsetStop = 0.09677419f;			// セルのスタートオフセット（停止時の進む位置）
		float startOffset = 0.15f;				// セルのスタートオフセット（後ろスタート割合）
		Vector3 center = InGameUtil.GetCellCenter( 0, 1 );			//	一つ前の座標
		Vector3 end    = InGameUtil.GetCellCenter( 0, 0 );			//	現地点の座標
		Vector3 vecStep = ( end - center );
		center -= vecStep * offsetStop;
		end    -= vecStep * startOffset;						//	現地点からの割合は軸中央までから
		vecStep = ( end - center );
		// Pulling the reference step's ends back by offsetStop and startOffset leaves 1 − 0.15 +
		// 0.0968 ≈ 0.947 of the step. A step of length 1 therefore gives offsetZ ≈ 0.947.
		float offsetZ = vecStep.magnitude;
		
		// 移動管理で再構築
		int cont = 0;
		// Each quad starts at one request's cell and points toward the next. The first missing
		// request ends the loop, so cont equals i whenever vertices are written.
		for (int i = 0; i < MESH_MAX_PATH; i++ ) {
			InGameMoveReq moveBefore = InGameManager.Instance.GetMoveRequestOffset( i + 0 );
			InGameMoveReq moveAfter  = InGameManager.Instance.GetMoveRequestOffset( i + 1 );
			if ( ( moveBefore == null ) || ( moveAfter == null ) ) {
				break;
			}
			
			Vector3 beforePos = InGameUtil.GetCellCenter( moveBefore.m_MoveCellIndexX, moveBefore.m_MoveCellIndexZ );
			Vector3 afterPos  = InGameUtil.GetCellCenter( moveAfter .m_MoveCellIndexX, moveAfter .m_MoveCellIndexZ );
			
			//	幅調整
			Vector3 vecPlane = ( afterPos - beforePos );
			Vector3 vecPower = ( camRotate * vecPlane );
			vecPlane.Normalize();
			vecPower.Normalize();
			
			vecPlane *= offsetZ;
			// Every strip has the same size regardless of the real distance. With offsetZ at
			// 0.947, a strip runs from about −0.092 to +0.805 along the direction from beforePos
			// and extends 0.118 to each side of the centre line.
			vecPower *= offsetZ * centerZ;
			
			//	１メッシュ分整理
			m_MeshStreamVertex[i * 4 + 0] = beforePos - vecPower + vecPlane - vecPlane * startOffset;
			m_MeshStreamVertex[i * 4 + 1] = beforePos + vecPower + vecPlane - vecPlane * startOffset;
			m_MeshStreamVertex[i * 4 + 2] = beforePos - vecPower - vecPlane * offsetStop;
			m_MeshStreamVertex[i * 4 + 3] = beforePos + vecPower - vecPlane * offsetStop;
			
			cont++;
		}
		
		//	移動中でない場合は、現在地からの線を追加
		if ( !InGameManager.Instance.m_PlayerMoveActive ) {
			InGameMoveReq moveAfter = InGameManager.Instance.GetMoveRequestOffset( 0 );
			if ( moveAfter != null ) {
				Vector3 beforePos;
				Vector3 afterPos  = InGameUtil.GetCellCenter( moveAfter .m_MoveCellIndexX, moveAfter .m_MoveCellIndexZ );
				
				beforePos.x = InGameManager.Instance.m_PlayerPosX;
				beforePos.y = 0.0f;
				beforePos.z = InGameManager.Instance.m_PlayerPosZ;
				
				//	幅調整
				Vector3 vecPlane = ( afterPos - beforePos );
				Vector3 vecPower = ( camRotate * vecPlane );
				vecPlane.Normalize();
				vecPower.Normalize();
				
				vecPlane *= offsetZ;
				vecPower *= offsetZ * centerZ;
				
				//	１メッシュ分整理
				m_MeshStreamVertex[cont * 4 + 0] = beforePos - vecPower + vecPlane - vecPlane * startOffset;
				m_MeshStreamVertex[cont * 4 + 1] = beforePos + vecPower + vecPlane - vecPlane * startOffset;
				m_MeshStreamVertex[cont * 4 + 2] = beforePos - vecPower - vecPlane * offsetStop;
				m_MeshStreamVertex[cont * 4 + 3] = beforePos + vecPower - vecPlane * offsetStop;
				
				cont++;
			}
		}
		
		//	整理した分だけインデックスバッファを作る
		for (int i = 0; i < cont; i++ ) {
			m_MeshStreamIndex[i * 6 + 0] = i * 4 + 0;
			m_MeshStreamIndex[i * 6 + 1] = i * 4 + 1;
			m_MeshStreamIndex[i * 6 + 2] = i * 4 + 2;
			
			m_MeshStreamIndex[i * 6 + 3] = i * 4 + 1;
			m_MeshStreamIndex[i * 6 + 4] = i * 4 + 3;
			m_MeshStreamIndex[i * 6 + 5] = i * 4 + 2;
		}
		
		//	使わない分の破棄インデックスバッファ設定
		for (int i = ( cont * 6 ); i < m_MeshStreamIndex.Length; i++ ) {
			m_MeshStreamIndex[i] = 0;
		}
		
		//	メッシュ作成
		m_Mesh.vertices  = m_MeshStreamVertex;
		m_Mesh.triangles = m_MeshStreamIndex;
		m_Mesh.uv        = m_MeshStreamUV;
		
		m_Mesh.RecalculateNormals();
		m_Mesh.RecalculateBounds();
		
		return true;
	}
}
