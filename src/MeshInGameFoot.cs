/*
 * Draws footprint marks that appear where the player moves and grow over one second before
 * vanishing. Footprints live in a ring of 20 slots held in the parallel arrays m_FootUsing,
 * m_FootDelta, m_FootRotate and m_FootPoint. Start finds the road_foot sprite, gives the renderer
 * a copy of the atlas material, allocates the mesh buffers and writes fixed UVs. Each Update
 * clears the mesh when the floor switch ID changes. MeshReMake then adds a footprint every 0.1 s
 * while the player moves, ages every live slot, and rebuilds one quad per live slot.
 */
using UnityEngine;

/// <summary>
/// ゲーム中の通る演出メッシュ描画
/// </summary>
public class MeshInGameFoot : MonoBehaviour {
	const float FOOT_ANIM_SECOND = 1.0f;	// アニメーション時間
	
	const string MESH_ATLAS_NAME = "road_foot";	// 使用アトラス名
	const float MESH_UPDATE_CYCLE = 0.1f;	// 更新サイクル
	const int MESH_MAX_FOOT = 20;			// 更新最大配置数
	const int MESH_MAX_VERTEX = 80;			// 更新最大頂点
	/// <summary>
	/// Sized so every slot can be drawn at once: 20 quads of 4 vertices and 6 indices each.
	/// </summary>
	const int MESH_MAX_INDEX = 120;			// 更新最大インデックス
	
	//	メンバ
	private MeshFilter		m_MeshFilter;
	private Mesh			m_Mesh;
	private Vector3[]		m_MeshStreamVertex;
	private Vector2[]		m_MeshStreamUV;
	private int[]			m_MeshStreamIndex;
	private float			m_UpdateCycle;
	/// <summary>
	/// The next ring slot to write. It wraps to 0 after 19, overwriting the oldest footprint.
	/// </summary>
	private int				m_FootInputNum;
	
	/// <summary>
	/// Half extents of a footprint: 0.3 along local Z and 0.3 along local X, so a full-grown mark
	/// is a 0.6 by 0.6 square.
	/// </summary>
	private Vector3 FOOT_SIZE_WIDTH = new Vector3( 0.0f, 0.0f, 0.3f );
	private Vector3 FOOT_SIZE_HEIGHT = new Vector3( 0.3f, 0.0f, 0.0f );
	
	private bool[] m_FootUsing;
	private float[] m_FootDelta;
	private float[] m_FootRotate;
	private Vector3[] m_FootPoint;
	private int m_UpdateFloorUniqueID = -1;
	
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
			Debug.LogError( "AtlasObjInGameUI Search Sprite None - [road_foot" );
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
			m_MeshFilter.sharedMesh.name = "MeshFoot";
		}
		else {
			Debug.LogError( "PathMesh MeshFilter Is None!!" );
		}
		
		//	アトラスの座標を参照しUV情報を更新
		Rect uvRect = new Rect( atlasSprite.outer );
		float xIrv = uiAtlas.texture.texelSize.x;
		float yIrv = uiAtlas.texture.texelSize.y;
		// All quads share one sprite, so the UVs are written once for every vertex, chosen by
		// corner number i % 4, and are never changed afterwards.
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
		
		m_FootDelta = new float[MESH_MAX_FOOT];
		m_FootRotate = new float[MESH_MAX_FOOT];
		m_FootUsing = new bool[MESH_MAX_FOOT];
		m_FootPoint = new Vector3[MESH_MAX_FOOT];
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		//	フロア遷移時に初期化
		if ( m_UpdateFloorUniqueID != InGameManager.Instance.m_FloorSwitchUniqueID ) {
			m_UpdateFloorUniqueID = InGameManager.Instance.m_FloorSwitchUniqueID;
			MeshClear();
		}
		
		//	メッシュ再構築
		MeshReMake();
	}

	/// <summary>
	/// メッシュクリア
	/// </summary>
	public bool MeshClear() {
		//	インデックスクリア
		for (int i = 0; i < m_MeshStreamIndex.Length; i++ ) {
			m_MeshStreamIndex[i] = 0;
		}
		m_Mesh.Clear();
		
		return true;
	}
	
	/// <summary>
	/// メッシュ再構築
	/// </summary>
	public bool MeshReMake() {
		//	マネージャー必須
		if ( InGameManager.Instance == null ) {
			return false;
		}
		
		//	更新サイクル
		m_UpdateCycle = ( m_UpdateCycle - Time.deltaTime );
		if ( m_UpdateCycle < 0 ) {
			m_UpdateCycle = MESH_UPDATE_CYCLE;
			
			// プレイヤー移動中の場合は足跡を登録
			if ( InGameManager.Instance.m_PlayerMoveActive ) {
				Vector3 prevPos;
				prevPos.x = InGameManager.Instance.m_PlayerMovePrevX;
				prevPos.y = 0.0f;
				prevPos.z = InGameManager.Instance.m_PlayerMovePrevZ;
				Vector3 aftPos;
				aftPos.x = InGameManager.Instance.m_PlayerMoveAftX;
				aftPos.y = 0.0f;
				aftPos.z = InGameManager.Instance.m_PlayerMoveAftZ;
				
				// 移動方向からY軸向きを計算
				Vector3 board = ( aftPos - prevPos );
				board.Normalize();
				// Only exact axis moves change the angle. +X gives 180, -X gives 360 and -Z gives
				// 270; +Z or any other direction keeps 90.
				float ry = 90.0f;
				if ( board.x == 1.0f )			ry += 90.0f;
				else if ( board.x == -1.0f )	ry += 270.0f;
				else if ( board.z == -1.0f )	ry += 180.0f;
				
				m_FootUsing[m_FootInputNum] = true;
				m_FootDelta[m_FootInputNum] = 0.0f;
				m_FootRotate[m_FootInputNum] = ry;
				m_FootPoint[m_FootInputNum] = new Vector3( InGameManager.Instance.m_PlayerPosX, 0.3f, InGameManager.Instance.m_PlayerPosZ );
				// ランダムで位置をずらす
				m_FootPoint[m_FootInputNum].x += ( ( int )( RandManager.GetRand( 0, 200 ) - 100 ) / 100.0f ) * MESH_UPDATE_CYCLE;
				m_FootPoint[m_FootInputNum].z += ( ( int )( RandManager.GetRand( 0, 200 ) - 100 ) / 100.0f ) * MESH_UPDATE_CYCLE;
				
				// 次の登録位置へ
				m_FootInputNum = ( m_FootInputNum + 1 ) % MESH_MAX_FOOT;
			}
		}
		
		//	メッシュ情報クリア
		m_Mesh.Clear();
		
		//	移動枠メッシュを構成
		int cont = 0;
		for (int i = 0; i < m_FootUsing.Length; i++ ) {
			if ( !m_FootUsing[i] ) {
				continue;
			}
			
			// アニメーション時間更新
			m_FootDelta[i] += Time.deltaTime;
			if ( m_FootDelta[i] >= FOOT_ANIM_SECOND ) {
				m_FootUsing[i] = false;
				continue;
			}
			
			// 経過時間でスケーリング
			Quaternion quat = Quaternion.Euler( 0.0f, m_FootRotate[i], 0.0f );
			// The mark grows linearly from 0 at birth to full size at 1 second; at 0.25 s the
			// scale is 0.25.
			float scale = m_FootDelta[i] / FOOT_ANIM_SECOND;
			// １メッシュ分整理
			m_MeshStreamVertex[cont * 4 + 0] = m_FootPoint[i] - quat * ( FOOT_SIZE_WIDTH + FOOT_SIZE_HEIGHT ) * scale;
			m_MeshStreamVertex[cont * 4 + 1] = m_FootPoint[i] + quat * ( FOOT_SIZE_WIDTH - FOOT_SIZE_HEIGHT ) * scale;
			m_MeshStreamVertex[cont * 4 + 2] = m_FootPoint[i] - quat * ( FOOT_SIZE_WIDTH - FOOT_SIZE_HEIGHT ) * scale;
			m_MeshStreamVertex[cont * 4 + 3] = m_FootPoint[i] + quat * ( FOOT_SIZE_WIDTH + FOOT_SIZE_HEIGHT ) * scale;
			
			cont++;
		}
		
		//	整理した分だけインデックスバッファを作る
		for ( int i = 0; i < cont; i++ ) {
			// Each quad is drawn as triangles (0,1,2) and (1,3,2).
			m_MeshStreamIndex[i * 6 + 0] = i * 4 + 0;
			m_MeshStreamIndex[i * 6 + 1] = i * 4 + 1;
			m_MeshStreamIndex[i * 6 + 2] = i * 4 + 2;
			
			m_MeshStreamIndex[i * 6 + 3] = i * 4 + 1;
			m_MeshStreamIndex[i * 6 + 4] = i * 4 + 3;
			m_MeshStreamIndex[i * 6 + 5] = i * 4 + 2;
		}
		
		//	使わない分の破棄インデックスバッファ設定
		for ( int i = ( cont * 6 ); i < m_MeshStreamIndex.Length; i++ ) {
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
