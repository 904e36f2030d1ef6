/*
 * Shows one character's active status ailments one at a time in a single icon, switching to the
 * next active type every DURATIONTIME seconds. A balloon next to the icon shows the remaining
 * count of the type on display. SetStatus supplies the StatusAilmentChara that Update reads, and
 * Update does nothing until it is set. Each frame Update first calls CheckAilmentDetail, which
 * opens a detail panel while m_DetailCollide is touched during the battle input step. While that
 * panel is shown, the switching pauses. The cAilment index found by Update's balloon search is
 * kept in m_AilmentNum, and the panel uses it to look up that entry's master data.
 */
using UnityEngine;

/// <summary>
/// インゲーム用 状態異常アイコンクラス
/// </summary>
public class InGameAilmentIcon : MonoBehaviour
{
	/// <summary>
	/// 状態異常表示時間
	/// </summary>
	const float DURATIONTIME = 1f;
	
	/// <summary>
	/// 状態異常表示欄枠の定数
	/// </summary>
	const int DETAIL_ICON = 0;
	const int DETAIL_NAME = 1;
	const int DETAIL_EXPLAN = 2;
	const int DETAIL_TURN = 3;
	const int DETAIL_MAX = 4;
	
	/// <summary>
	/// Inspecter用変数
	/// </summary>
	public GameObject 	m_Icon;
	public GameObject 	m_Balloon;
	public UILabel	  	m_BalloonText;
	public GameObject 	m_DetailCollide;  	// 状態異常詳細確認用オブジェクト
	
	/// <summary>
	/// private変数
	/// </summary>
	int					m_StatusCur		= 0;
	/// <summary>
	/// Index into cAilment of the entry last shown in the balloon. It stays -1 until an entry with
	/// a positive nLife is found, and CheckAilmentDetail will not open the panel before then.
	/// </summary>
	int					m_AilmentNum	= -1;
	/// <summary>
	/// Starts full, so the first switch happens one DURATIONTIME after data is set.
	/// </summary>
	float				m_DeltaTime		= DURATIONTIME;
	StatusAilmentChara	m_AilmentChara;
	GameObject			m_AilmentDetail;				// 状態異常詳細欄
	GameObject[]		m_AilmentDetailObj = new GameObject[DETAIL_MAX];
	
	/// <summary>
	/// ステータス異常情報をセットする。
	/// </summary>
	/// <param name="charaAilmentChara">キャラのステータス異常.</param>
	public void SetStatus( StatusAilmentChara charaAilmentChara ) {
		
		// A null argument leaves any previously set data in place.
		if ( charaAilmentChara == null ) {
			return ;
		}

		m_AilmentChara = charaAilmentChara;
		return ;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected void Start() {
		
		// ステータス異常アイコン非表示
		UnityUtil.SetObjectEnabledOnce( m_Icon, false ) ;
		UnityUtil.SetObjectEnabledOnce( m_Balloon, false ) ;
		UnityUtil.SetObjectEnabledOnce( m_BalloonText.gameObject, false ) ;
		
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
	/// 更新
	/// </summary>
	protected void Update() {

		// データが存在しないEnemyは更新処理を行わない
		if ( m_AilmentChara == null ) {
			return ;
		}
		
		// 状態異常表示
		CheckAilmentDetail();
		
		// 詳細欄表示中であればアップデートしない
		if ( UnityUtil.ChkObjectEnabled( m_AilmentDetail ) ) {
			return ;
		}

		m_DeltaTime -= Time.deltaTime;
		if ( m_DeltaTime > 0f ) {
			return ;
		}
		
		m_DeltaTime = DURATIONTIME;

		// Moves m_StatusCur to the next active type; the sprite and balloon below are refreshed
		// only on this tick, not every frame.
		NextAilment();

		string spriteName = StatusAilmentIconUtil.GetResourceName(m_StatusCur);
		// An empty resource name means the type has no icon, so the icon and balloon are hidden
		// together.
		if ( spriteName == string.Empty ) {
			UnityUtil.SetObjectEnabledOnce( m_Icon, false ) ;
			UnityUtil.SetObjectEnabledOnce( m_Balloon, false ) ;
			UnityUtil.SetObjectEnabledOnce( m_BalloonText.gameObject, false ) ;
			return ;
		}
		
		UnityUtil.SetObjectEnabledOnce( m_Icon, true ) ;
		
		bool bResult = UnityUtil.SetUIAtlasSprite( m_Icon, spriteName );
		if ( !bResult ) {
			UnityUtil.SetObjectEnabledOnce( m_Icon, false ) ;
		}
		
		if ( m_BalloonText != null ) {
			// Finds the first used entry whose nType matches the shown type; the break means later
			// entries of the same type are ignored.
			for ( int i = 0; i < m_AilmentChara.cAilment.Length; ++i ) {
				
				if ( m_AilmentChara.cAilment[i] == null ) {
					continue ;
				}
				else if ( !m_AilmentChara.cAilment[i].bUsed ) {
					continue ;
				}
				
				int type = m_AilmentChara.cAilment[i].nType ;
				if ( type != m_StatusCur ) {
					continue ;
				}
				
				// ステータス異常の種類が一致した
				if (m_AilmentChara.cAilment[i].nLife > 0) {
					// The "00" format pads to two digits: a life of 3 shows as 03, and 12 as 12.
					m_BalloonText.text = m_AilmentChara.cAilment[i].nLife.ToString("00");
					UnityUtil.SetObjectEnabledOnce( m_Balloon, true ) ;
					UnityUtil.SetObjectEnabledOnce( m_BalloonText.gameObject, true ) ;
					m_AilmentNum = i;
				} else {
					// 解除
					UnityUtil.SetObjectEnabledOnce( m_Balloon, false ) ;
					UnityUtil.SetObjectEnabledOnce( m_BalloonText.gameObject, false ) ;
				}
				
				break ;
			}
		}
	}
	
	/// <summary>
	/// 表示するステータス異常を次に遷移させる。
	/// </summary>
	void NextAilment() {
		
		// Searches forward from the type after m_StatusCur, then wraps to the start, so types are
		// visited in ascending order. Example: with only 2 and 9 active and m_StatusCur 9, the
		// first loop from 10 finds nothing and the second returns 2; with only 9 active, 9 is
		// returned again.
		bool[] bStatus = m_AilmentChara.bStatus ;
		
		// 68 is the same type count the player class loops over. Reaching it resets to 0, so the
		// forward scan starts at 1 and type 0 is reached by the wrap loop.
		if ( ( m_StatusCur + 1 ) >= 68 ) {
			// 最後まで行ったら最初に戻す
			m_StatusCur = 0 ;
		}
		
		int next = -1;
		for ( int i = ( m_StatusCur + 1 ); i < bStatus.Length; ++i ) {
			if ( bStatus[i] ) {
				next = i;
				break ;
			}
		}
		
		if ( next == -1 ) {
			
			for ( int i = 0; i <= m_StatusCur; ++i ) {	
				if ( bStatus[i] ) {
					next = i;
					break ;
				}
			}
		}
		
		m_StatusCur = next;
		return ;
	}
	
	
	/// <summary>
	/// 状態異常の情報を表示するかどうか判定する
	/// </summary>
	void CheckAilmentDetail() {
		
		// インスタンス参照
		BattleManager pBattleMgr = Singleton<BattleManager>.Instance;
		
		// 不正値チェック
		if( ( pBattleMgr == null ) || ( m_AilmentChara == null ) ||
			( m_AilmentDetail == null ) || ( m_DetailCollide == null ) ) {
			return ;
		}
			
		// BattleStep確認
		if( ( pBattleMgr.m_BattleStep != EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT ) ||
			( pBattleMgr.m_InputCountDownStart ) || ( pBattleMgr.isTouchCard ) ) { 
			if( UnityUtil.ChkObjectEnabled( m_AilmentDetail ) ) {
				UnityUtil.SetObjectEnabledOnce( m_AilmentDetail, false ) ;
			}
			return ;
		}
			
		// 指定オブジェクトが選択できるかどうかをチェック
		if( ( Input2DManager.Instance != null 			) &&
			( Input2DManager.Instance.m_TouchObject != null ) &&
			( Input2DManager.Instance.m_TouchObject == m_DetailCollide ) &&
			( m_AilmentNum >= 0 ) ) {
				
			Vector3 Point = m_AilmentDetail.transform.localPosition;
			
			// 状態異常詳細欄を表示
			UnityUtil.SetObjectEnabledOnce( m_AilmentDetail, true ) ;
			
			// 状態異常ステータス
			MasterDataStatusAilmentParam param = MasterDataUtil.GetMasterDataStatusAilmentParam(m_AilmentChara.cAilment[m_AilmentNum].nMasterDataStatusAilmentID);
			string spriteName 	= StatusAilmentIconUtil.GetResourceName(m_StatusCur);
			// The turn count reuses the balloon text, that is, the value Update last wrote, rather
			// than reading nLife again.
			string strTurn		= string.Format(GameTextUtil.GetText("AILMENT_DETAIL_TURN"), m_BalloonText.text);
				
			UnityUtil.SetUIAtlasSprite(	m_AilmentDetailObj[DETAIL_ICON], 	spriteName );
			UnityUtil.SetUILabelValue( 	m_AilmentDetailObj[DETAIL_NAME], 	param.name );
			UnityUtil.SetUILabelValue( 	m_AilmentDetailObj[DETAIL_EXPLAN], 	param.detail );
			UnityUtil.SetUILabelValue( 	m_AilmentDetailObj[DETAIL_TURN], 	strTurn );
		}
		else if( UnityUtil.ChkObjectEnabled( m_AilmentDetail ) &&
			( Input2DManager.Instance.m_TouchObject != m_DetailCollide ) ) {
			// 状態異常詳細欄を非表示
			UnityUtil.SetObjectEnabledOnce( m_AilmentDetail, false ) ;
		}
	}
}
