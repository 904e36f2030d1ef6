/*
 * Turns per-source loading requests into a single loading display. Callers mark a request active
 * or finished in a six-slot table indexed by LOADING_TYPE, and each Update folds the table into
 * one load flag and one wall flag. When the load flag turns on, the loading UI root is enabled,
 * the fade is started forward and the wall collider is switched by the wall flag. When it turns
 * off, the fade is started backward and the UI root is disabled once that animation finishes. The
 * fixed-disable switch forces the folded flags off while the requests stay recorded.
 */
using UnityEngine;

//////////////////////////////////////////////////////////////////////////
//
// ロード管理
//
public class LoadingManager : Singleton<LoadingManager> {
	#region members
	private GameObject			m_LoadingObjMainParts = null;
	private GameObject			m_LoadingObjNGUITop = null;
	private GameObject			m_LoadingObjWallCollide = null;

	private AnimationClipFadeTop	m_AnimationClipFadeTop = null;
	/// <summary>
	/// Holds the last folded load flag, which is compared each frame so the animation triggers fire
	/// only on a change.
	/// </summary>
	private bool					m_AnimationFadeIn = false;
	private bool				m_LoadingFixDisable = false;
	#endregion

	#region event

	/// <summary>
	/// ロード要求タイプ
	/// </summary>
	private LoadingRequestParam[] m_LoadingEnable = new LoadingRequestParam[ 6 ];

	/// <summary>
	/// ロード要求パラメータ
	/// </summary>
	public class LoadingRequestParam {
		public bool m_EnableLoad = false;
		public bool m_EnableWall = false;
	}
	#endregion

	//////////////////////////////////////////////////////////////////////////
	protected override void Awake() {
		base.Awake();
	}

	//////////////////////////////////////////////////////////////////////////
	protected override void Start() {
		base.Start();

		// Child objects are found by name under this object; Update does nothing until Start has
		// run, since the fade component is set up here.
		m_LoadingObjNGUITop		= UnityUtil.GetChildNode(this.gameObject, "_ResidentLoading");
		m_LoadingObjMainParts	= UnityUtil.GetChildNode(this.gameObject, "LoadingaObject");
		m_LoadingObjWallCollide	= UnityUtil.GetChildNode(this.gameObject, "SafetyCollide");

		// Reuses a fade component already on the main parts object, or adds one if none is there.
		m_AnimationClipFadeTop = m_LoadingObjMainParts.GetComponent<AnimationClipFadeTop>();
		if( m_AnimationClipFadeTop == null ) {
			m_AnimationClipFadeTop = m_LoadingObjMainParts.AddComponent<AnimationClipFadeTop>();
		}
	}

	//////////////////////////////////////////////////////////////////////////
	public void Update() {
		if( m_AnimationClipFadeTop == null ) {
			return;
		}

		bool bEnableLoad = false;
		bool bEnableWall = false;
		GetRequestLoadingActive( ref bEnableLoad, ref bEnableWall );

		// The animation advances every frame, whether or not the state changed.
		m_AnimationClipFadeTop.AnimationUpdate();
		if( m_AnimationFadeIn != bEnableLoad ) {
			m_AnimationFadeIn = bEnableLoad;
			if( m_AnimationFadeIn ) {
				UnityUtil.SetObjectEnabled( m_LoadingObjNGUITop, true );
				m_AnimationClipFadeTop.AnimationObjectActive();
				// The wall is set only on this off-to-on change, so a wall flag given while
				// loading is already shown takes effect only on the next show.
				m_AnimationClipFadeTop.AnimationTriger(true,false);
				// The input-blocking wall is turned off when no pending request asked for it, and on otherwise.
				if( !bEnableWall ) {
					UnityUtil.SetObjectEnabled( m_LoadingObjWallCollide, false );
				}
				else {
					UnityUtil.SetObjectEnabled( m_LoadingObjWallCollide, true );
				}
			}
			else {
				m_AnimationClipFadeTop.AnimationTriger(false,false);
			}
		}
		else {
			// After fading out, the UI root stays enabled until the fade animation reports
			// finished, and is then disabled.
			if( !m_AnimationFadeIn && UnityUtil.ChkObjectEnabled(m_LoadingObjNGUITop) ) {
				if( m_AnimationClipFadeTop.AnimationFinishCheck() ) {
					UnityUtil.SetObjectEnabledOnce( m_LoadingObjNGUITop, false );
				}
			}
		}
	}

	//--------------------------------------------------------------
	// ロードを必要とするリクエスト状態を取得
	//--------------------------------------------------------------
	private void GetRequestLoadingActive( ref bool rbEnableLoad, ref bool rbEnableWall ) {
		rbEnableLoad = false;
		rbEnableWall = false;
		if( m_LoadingFixDisable ) {
			return;
		}

		// Load is set if any slot is loading; wall is set only if some loading slot also asked for
		// it. For example, slot 0 loading without wall and slot 2 loading with wall gives both
		// true.
		for( int ii = 0; ii < 6; ii++ ) {
			if( m_LoadingEnable[ii] == null ) {
				continue;
			}
			if( !m_LoadingEnable[ii].m_EnableLoad ) {
				continue;
			}
			rbEnableLoad = true;
			if( !m_LoadingEnable[ii].m_EnableWall ) {
				continue;
			}
			rbEnableWall = true;
		}
	}

	//--------------------------------------------------------------
	// 特定のリクエスト状態を取得
	//--------------------------------------------------------------
	public bool ChkRequestLoadingActive( LOADING_TYPE eLoadingType ) {
		// A type that was never requested has no slot object and counts as inactive.
		if( m_LoadingEnable[ (int)eLoadingType ] == null ) {
			return false;
		}
		return m_LoadingEnable[ (int)eLoadingType ].m_EnableLoad;
	}

	//--------------------------------------------------------------
	// ロード開始
	//--------------------------------------------------------------
	public void RequestLoadingStart() {
		// With no type given, the request goes to SERVER_API with the wall on.
		RequestLoadingStart( LOADING_TYPE.SERVER_API, true );
	}
	//--------------------------------------------------------------
	// ロード開始
	//--------------------------------------------------------------
	public void RequestLoadingStart( LOADING_TYPE eLoadingType ) {
		RequestLoadingStart( eLoadingType, true );
	}

	//--------------------------------------------------------------
	// ロード開始(壁設定つき)
	//--------------------------------------------------------------
	public void RequestLoadingStart( LOADING_TYPE eLoadingType, bool bEnableWall ) {
		// A slot is created on the first request and then kept; a repeated start just overwrites
		// both flags.
		if( m_LoadingEnable[ (int)eLoadingType ] == null ) {
			m_LoadingEnable[ (int)eLoadingType ] = new LoadingRequestParam();
		}
		m_LoadingEnable[ (int)eLoadingType ].m_EnableLoad = true;
		m_LoadingEnable[ (int)eLoadingType ].m_EnableWall = bEnableWall;
	}

	//--------------------------------------------------------------
	// ロード完了
	//--------------------------------------------------------------
	public void RequestLoadingFinish() {
		RequestLoadingFinish( LOADING_TYPE.SERVER_API );
	}

	//--------------------------------------------------------------
	// ロード完了
	//--------------------------------------------------------------
	public void RequestLoadingFinish( LOADING_TYPE eLoadingType ) {
		if( m_LoadingEnable[ (int)eLoadingType ] == null ) {
			return;
		}
		// Only the load flag is cleared; the leftover wall flag is ignored because the fold checks
		// the load flag first.
		m_LoadingEnable[ (int)eLoadingType ].m_EnableLoad = false;
	}

	//--------------------------------------------------------------
	// ロード表記非表示リクエスト：ON(特別演出中の非表示)
	//--------------------------------------------------------------
	public void RequestFixDisable_On() {
		// While this is set, Update sees no load, so the display fades out.
		m_LoadingFixDisable = true;
	}

	//--------------------------------------------------------------
	// ロード表記非表示リクエスト：OFF(特別演出中の非表示)
	//--------------------------------------------------------------
	public void RequestFixDisable_Off() {
		m_LoadingFixDisable = false;
	}
}
