/*
 * Lays out all of the player's active status ailments side by side in a fixed row of UI slots
 * taken from SceneObjReferGameMain, each slot with its own icon, balloon and count text. Start
 * hides every slot and caches each slot's icon and collider children. SetStatus supplies the data,
 * and Update rebuilds the row every frame by packing active types from the left and hiding the
 * unused slots. For each filled slot, Update calls CheckAilmentDetail. That method shares one
 * detail panel among all slots, moves it under the touched slot, fills it in, and records the
 * opened slot in m_TouchIcon.
 */
using UnityEngine;

/// <summary>
/// インゲーム用 プレイヤー状態異常アイコンクラス
/// </summary>
public class InGameAilmentIconPlayer : MonoBehaviour {
	
	/// <summary>
	/// 定数
	/// </summary>
	/// 狀態異常表示時間
	const float DURATIONTIME 	= 1f;
	
	/// <summary>
	/// 状態異常表示欄枠の定数
	/// </summary>
	const int DETAIL_ICON 		= 0;
	const int DETAIL_NAME 		= 1;
	const int DETAIL_EXPLAN 	= 2;
	const int DETAIL_TURN 		= 3;
	const int DETAIL_MAX 		= 4;
	
	/// <summary>
	/// private変数
	/// </summary>
	int					m_TouchIcon		= -1;				// 選択したアイコン
	StatusAilmentChara 	m_AilmentChara;						// 状態異常の情報
	GameObject 			m_AilmentDetail;					// 状態異常の詳細
	/// <summary>
	/// These arrays run parallel to m_UIInstancePlayerStatusAilment and hold each slot's "icon" and
	/// "DetailCollide" children.
	/// </summary>
	GameObject[] 		m_AilmentIcon;						// 状態異常アイコン
	GameObject[] 		m_AilmentDetailCollide;				// 状態異常詳細確認用オブジェクト
	GameObject[] 		m_AilmentDetailObj = new GameObject[DETAIL_MAX];
	
	/// <summary>
	/// Ailmentのセット
	/// </summary>
	public void SetStatus( StatusAilmentChara ailment ) {
		m_AilmentChara = ailment;
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	protected void Start() {
		
		GameObject[] ailmentObjs = Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePlayerStatusAilment;
		
		// Sized from the slot array. Update indexes the balloon and text arrays with the same slot
		// index, so those arrays need at least this many entries.
		m_AilmentIcon 			= new GameObject[Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePlayerStatusAilment.Length];
		m_AilmentDetailCollide  = new GameObject[Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePlayerStatusAilment.Length];
		
		// 状態異常アイコンの取得
		for( int i = 0; i < ailmentObjs.Length; ++ i ) {
			// All slots start hidden, and Update enables only the ones it fills.
			UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePlayerStatusAilment[i], false );
			
			m_AilmentIcon[i] 		   = UnityUtil.GetChildNode(ailmentObjs[i], "icon");
			m_AilmentDetailCollide[i] = UnityUtil.GetChildNode(ailmentObjs[i], "DetailCollide");
		}
		
		// 状態異常詳細欄
		m_AilmentDetail = UnityUtil.GetChildNode(gameObject, "AilmentDetail");
		if (m_AilmentDetail != null) {
			m_AilmentDetailObj[DETAIL_ICON]		= UnityUtil.GetChildNode(m_AilmentDetail, "Icon");
			m_AilmentDetailObj[DETAIL_NAME]		= UnityUtil.GetChildNode(m_AilmentDetail, "MsgValueName");
			m_AilmentDetailObj[DETAIL_EXPLAN]	= UnityUtil.GetChildNode(m_AilmentDetail, "MsgValueExplan");
			m_AilmentDetailObj[DETAIL_TURN]		= UnityUtil.GetChildNode(m_AilmentDetail, "MsgValueTurn");
		}
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	protected void Update() {

		if( Singleton<SceneObjReferGameMain>.Instance == null ){			return ;}
		// データが存在しない場合は更新処理を行わない
		if ( m_AilmentChara == null ) {										return ;}
		
		GameObject[] ailmentIcons   = Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePlayerStatusAilment;
		GameObject[] ailmentBaloons = Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePlayerStatusAilmentBalloon;
		UILabel[] ailmentText  		= Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePlayerStatusAilmentBalloonText;
		
		// 不正値チェック
		if( ( ailmentIcons == null ) || ( ailmentBaloons == null ) || ( ailmentText == null ) ) {
			return ;
		}
		
		int nCount = 0;
		// Walks every type in ascending order, and nCount is the next free slot. Example: with
		// types 3 and 10 active and both having sprites, slot 0 shows 3 and slot 1 shows 10, and
		// the loop below hides slots from 2 on.
		for ( int i = 0; i < 68; ++i ) {
				
			// 状態異常の種類
			if ( m_AilmentChara.bStatus[i] != true ) { continue ;}

			string spriteName = StatusAilmentIconUtil.GetResourceName(i);
			// A type without an icon takes no slot, so the types after it move left.
			if ( spriteName == string.Empty ) {	continue ;}

			UnityUtil.SetObjectEnabledOnce( ailmentIcons[nCount], true );
			UnityUtil.SetObjectEnabledOnce( ailmentBaloons[nCount], true );
			
			UnityUtil.SetUIAtlasSprite( m_AilmentIcon[nCount], spriteName );
			
			// A slot with no text label still shows its icon, but its count is not written and its
			// detail check is skipped.
			if( ailmentText[nCount] != null ){
				
				for ( int ii = 0; ii < m_AilmentChara.cAilment.Length; ++ii ) {
					if( m_AilmentChara.cAilment[ii] == null ){		continue ;}
					if( !m_AilmentChara.cAilment[ii].bUsed ){		continue ;}
					
					int type = m_AilmentChara.cAilment[ii].nType;
					if( type != i ){								continue ;}
					
					// The count comes from the first used entry of this type and is padded to two
					// digits, so 3 becomes 03.
					ailmentText[nCount].text = m_AilmentChara.cAilment[ii].nLife.ToString("00");
					
					// 状態異常の確認
					CheckAilmentDetail( nCount, ii, spriteName ) ;
					
					break ;
				}
			}

			nCount++ ;
		}
		
		// Hides the slots left after packing, which clears icons for ailments that ended since the
		// previous frame.
		for ( int i = nCount; i < ailmentIcons.Length; ++i ) {
			if( ailmentIcons[i]   == null ){ continue ;}
			UnityUtil.SetObjectEnabledOnce( ailmentIcons[i], false );
			UnityUtil.SetObjectEnabledOnce( ailmentBaloons[i], false );
		}
	}
	
	
	/// <summary>
	/// 状態異常の情報を表示するかどうか判定する
	/// </summary>
	void CheckAilmentDetail( int iconNum, int ailmentNum, string spriteName ) {
		
		// インスタンス参照
		InGameManager pInGameMgr = Singleton<InGameManager>.Instance;
		BattleManager pBattleMgr = Singleton<BattleManager>.Instance;
		
		if( ( pInGameMgr == null ) || ( pBattleMgr == null ) || ( m_AilmentChara == null ) ||
			( m_AilmentDetail == null ) || ( m_AilmentDetailCollide[iconNum] == null ) ) {
			return ;
		}
		
		// BattleActive確認
		if( !pBattleMgr.m_BattleActive ) {
			// ゲーム中の動作制限
			if( ( pInGameMgr.m_InGameStep != EINGAME_STEP.eINGAME_STEP_GAME_INPUT ) ||
				( pInGameMgr.m_PlayerMoveChain ) ) {
				UnityUtil.SetObjectEnabledOnce( m_AilmentDetail, false );
				return ;
			}
		}
		else {
			// 戦闘中の動作制限
			if( ( pBattleMgr.m_BattleStep != EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT ) ||
				( pBattleMgr.m_InputCountDownStart ) || ( pBattleMgr.isTouchCard ) ) { 
				if( UnityUtil.ChkObjectEnabled( m_AilmentDetail ) ) {
					UnityUtil.SetObjectEnabledOnce( m_AilmentDetail, false ) ;
				}
				
				return ;
			}
		}
			
		// 指定オブジェクトが選択できるかどうかをチェック
		if( ( Input2DManager.Instance 					!= null         ) &&
			( Input2DManager.Instance.m_TouchObject 	!= null         ) &&
			( Input2DManager.Instance.m_TouchObject    == m_AilmentDetailCollide[iconNum] ) ) {
				
			// ポジションをずらす
			Vector3 Point = m_AilmentDetail.transform.localPosition;
			// Lines the shared panel up horizontally with the touched slot while keeping its own y
			// and z.
			Point.x = Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePlayerStatusAilment[iconNum].transform.localPosition.x;
			m_AilmentDetail.transform.localPosition = Point;
			
			// 状態異常詳細欄を表示
			UnityUtil.SetObjectEnabledOnce( m_AilmentDetail, true ) ;
			
			// 状態異常ステータス
			MasterDataStatusAilmentParam param = MasterDataUtil.GetMasterDataStatusAilmentParam(m_AilmentChara.cAilment[ailmentNum].nMasterDataStatusAilmentID);
			// Unlike the single-icon class, the turn text is read directly from nLife of the
			// matched entry.
			string strTurn	  = string.Format(GameTextUtil.GetText("AILMENT_DETAIL_TURN"), m_AilmentChara.cAilment[ailmentNum].nLife.ToString("00"));
				
			UnityUtil.SetUIAtlasSprite(	m_AilmentDetailObj[DETAIL_ICON], 	spriteName );
			UnityUtil.SetUILabelValue( 	m_AilmentDetailObj[DETAIL_NAME], 	param.name );
			UnityUtil.SetUILabelValue( 	m_AilmentDetailObj[DETAIL_EXPLAN], 	param.detail );
			UnityUtil.SetUILabelValue( 	m_AilmentDetailObj[DETAIL_TURN], 	strTurn );
			
			// Stored so the close test below compares against the opened slot rather than the slot
			// being checked.
			m_TouchIcon = iconNum;
		}
		else if( UnityUtil.ChkObjectEnabled( m_AilmentDetail ) &&
			( Input2DManager.Instance.m_TouchObject != m_AilmentDetailCollide[m_TouchIcon] ) ) {
			// 状態異常詳細欄を非表示
			UnityUtil.SetObjectEnabledOnce( m_AilmentDetail, false ) ;
		}
	}
}
