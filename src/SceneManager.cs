/*
 * Queues scene load requests and starts at most one per frame from Update, in request order,
 * working with the fade manager, the BGM manager and the scene-mode readiness flags. RequestLoad
 * and RequestLoadSet stamp a slot in m_RequestLoad with a rising sequence number. Update picks the
 * lowest pending number, starts an async single or additive load, clears the slot and records the
 * scene in m_SendMessageScene. Once no level is loading, a later Update resets input, updates
 * m_CurrentScene and lifts the initial fade mask. With no requests pending, Update drives the
 * fade-in instead, and Start seeds the first batch through InitializeScene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// シーン切り替え管理クラス
/// </summary>
public class SceneManager : Singleton<SceneManager>
{
	//! @brief リクエストロードNO-無効
	private const int DEF_SCENE_REQUESTLOAD_NONE = 0;
	//! @brief フェード前ウェイト
	private const float DEF_SCENE_FADE_WAIT = 0.1f;

	//! @brief リクエストロード構造体
	private struct RequestLoadData
	{
		//! @brief リクエストロードNo
		public int	m_RequestLoadNo;
		//! @brief シーン名
		public string m_SceneName;
		//! @brief シーン追加
		public bool m_AddScene;
	};

	/// <summary>
	/// Set by RequestLoadSet and cleared only when an Update scan finds no pending slot; while
	/// true, Update runs the load phase instead of the fade-in phase.
	/// </summary>
	[HideInInspector]
	//! @brief シーンロードのリクエスト判定
	private bool m_RequestInputed = false;
	/// <summary>
	/// Lets InitializeScene queue its batch once; later calls return false.
	/// </summary>
	[HideInInspector]
	//! @brief 初回の初期化の完了判定
	private bool m_FirstResetFinish = false;
	//! @brief フェード前のウェイト制御用
	private float m_FadeWait;
	/// <summary>
	/// Next sequence number handed out by RequestLoadSet. It starts at 1 because 0 marks an empty
	/// slot, and since it only grows, the lowest pending number is the oldest request.
	/// </summary>
	[HideInInspector]
	//! @brief リクエストロード時のナンバリング
	private int m_RequestUniqueNum = 1;	//!< シーンロードの重複防止用

	/// <summary>
	/// Scene names indexed by ESCENE, filled in Awake and copied into a request slot when it is
	/// queued.
	/// </summary>
	[HideInInspector]
	//! @brief シーン名の取得用
	private string[]    m_SceneName = new string[(int)ESCENE.eSCENE_MAX];
	/// <summary>
	/// One request slot per ESCENE value: a slot is pending while its m_RequestLoadNo is nonzero,
	/// and it holds the scene name and whether to load additively. Update clears a slot right after
	/// starting its load.
	/// </summary>
	[HideInInspector]
	//! @brief リクエストロードデータ
	private RequestLoadData[] m_RequestLoad = new RequestLoadData[(int)ESCENE.eSCENE_MAX];
	//! @brief 常駐シーン
	private ESCENE				m_FirstScene = ESCENE.eSCENE_OUTSET;		//!< 文字通り最初のシーン

	//! @brief メッセージ送信先のシーン情報
	private ESCENE              m_SendMessageScene = ESCENE.eSCENE_MAX;	//!< メッセージを送信するタイミング用
	/// <summary>
	/// Changed only in Update's notification block and only for title, main menu, game main and
	/// refresh. m_SendMessageScene instead holds the scene whose load was last started, and is
	/// reset to eSCENE_MAX once handled.
	/// </summary>
	[HideInInspector]
	//! @brief 現在のシーン情報
	private ESCENE				m_CurrentScene = ESCENE.eSCENE_MAX;	//!< メッセージを送信したタイミングで判定用	

	//!<--------------------------------------------
	
	/// <summary>
	/// ロード判定
	/// </summary>
	/// <returns></returns>
	public bool isLoadingScene
	{
		// Stays true after the last load starts until a later Update scan, which first needs every
		// readiness check to pass, finds no pending slot.
		get{ return m_RequestInputed; }
	}

	//! @brief シーン情報の取得や設定用
	public ESCENE currentScene
	{
		get{ return m_CurrentScene; }
	}

	//! @brief シーン情報の取得や設定用
	public ESCENE firstScene
	{
		get{ return m_FirstScene; }
	}

	/// <summary>
	/// 生成
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// When the base class reports this instance as not OK, the name table and counters are
		// left untouched.
		if( InstanceOK == false ) return;

		//!< 変数の一括初期化
		m_SceneName = new string[(int)ESCENE.eSCENE_MAX];

		m_RequestInputed = false;
		// Starting at 1 keeps every sequence number distinct from DEF_SCENE_REQUESTLOAD_NONE (0).
		m_RequestUniqueNum = 1;	//!< 0は初期値だから触らない

        //!< 各シーンで使うシーンの名前 - 情報の格納
        //!< シーン名はアルファベット順に
        //!< シーンは階層が上がる毎にアルファベットを増やす
        m_SceneName[(int)ESCENE.eSCENE_OUTSET]             = "_SceneOutset";		//!< 常駐シーン_Outset_起動し続けるシーン
        m_SceneName[(int)ESCENE.eSCENE_RESIDENT]           = "_SceneResident";	//!< 常駐シーン
        m_SceneName[(int)ESCENE.eSCENE_RESIDENT_00]        = "_SceneResident_00";	//!< 常駐シーン
        m_SceneName[(int)ESCENE.eSCENE_RESIDENT_01]        = "_SceneResident_01";	//!< 常駐シーン
        m_SceneName[(int)ESCENE.eSCENE_RESIDENT_02]        = "_SceneResident_02";	//!< 常駐シーン
        m_SceneName[(int)ESCENE.eSCENE_RESIDENT_TUTORIAL]  = "_SceneResident_Tutorial";	//!< 常駐シーン
        m_SceneName[(int)ESCENE.eSCENE_TITLE]              = "SceneTitleMenu";		//!< タイトルメニュー
        m_SceneName[(int)ESCENE.eSCENE_MAINMENU]           = "SceneMainMenu";		//!< メインメニュー
        m_SceneName[(int)ESCENE.eSCENE_GAMEMAIN]           = "SceneGameMain";		//!< ゲームメイン
        m_SceneName[(int)ESCENE.eSCENE_REFRESH]            = "SceneRefresh";		//!< リフレッシュがシーンには必要								
		// In this class these two values appear only as InitializeScene cases and are never passed
		// to RequestLoad, so no load reads these entries.
		m_SceneName[(int)ESCENE.eSCENE_EDITOR_TUTORIAL]    = string.Empty;			//!< エディターが使用するので予約してあります
        m_SceneName[(int)ESCENE.eSCENE_EDITOR_MAINMENU]    = string.Empty;			//!< エディターが使用するので予約してあります
        m_SceneName[(int)ESCENE.eSCENE_RESIDENT_DEBUG]     = "_SceneResident_Debug";	//!< 常駐シーン	
	}

	/// <summary>
	/// 削除
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Start()
	{
		// Nothing in this class reassigns m_FirstScene, so this passes eSCENE_OUTSET and queues
		// the startup batch.
		base.Start();

		//!< シーンの初期化方法が色々あるから、最初はこれで対応
		InitializeScene( m_FirstScene );
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		//!< メッセージ送信は更新の初回に行う
		if( m_SendMessageScene != ESCENE.eSCENE_MAX )
		{
			//!< 非同期でのシーンロード中に初期化されるのを防ぐ
			if( Application.isLoadingLevel ) return;

			//!< フレームが進むと中途半端な状態が残っているかもしれないので初期化::入力取得も含む
			Input.ResetInputAxes();

			//!< 全ての参加シーンの初期化が終わったらメッセージを送信
			bool	is_SceneBgm =  false;		//!< BGM要求に必要であるかどうか

			// Reached on a frame when no level is loading; the return above also skips the rest of
			// Update until then. Only the four scenes listed below change m_CurrentScene and
			// remove the fade manager's initial mask, while outset and resident leave both alone.
			switch( m_SendMessageScene )
			{
			//!< 必ず投げるが、各自動的に行うので無し
			case ESCENE.eSCENE_OUTSET:
			case ESCENE.eSCENE_RESIDENT:
				break;		

			case ESCENE.eSCENE_TITLE:
				m_CurrentScene = ESCENE.eSCENE_TITLE;
				is_SceneBgm = true;
				break;

			case ESCENE.eSCENE_MAINMENU:
				m_CurrentScene = ESCENE.eSCENE_MAINMENU;
				is_SceneBgm = true;
				break;

			case ESCENE.eSCENE_GAMEMAIN:
				m_CurrentScene = ESCENE.eSCENE_GAMEMAIN;
				is_SceneBgm = true;
				break;

			case ESCENE.eSCENE_REFRESH:	//!< あえて送信しない、これは「次」のシーンの名前なので
				m_CurrentScene = ESCENE.eSCENE_REFRESH;
				is_SceneBgm = true;
				break;
			
			default:
				break;
			}

			//!< シーン遷移した時のみ行う
			if( is_SceneBgm )
			{
				if( Singleton<SceneFadeManager>.Instance != null )
				{
					Singleton<SceneFadeManager>.Instance.DisableSceneInitialMask();
				}
			}

			//!< リフレッシュ後にメモリ削減
			if( m_SendMessageScene == ESCENE.eSCENE_REFRESH )
			{
				// RequestLoad queues refresh as a single load ahead of title, main menu or game
				// main, so this cleanup runs between the refresh and the additive target load.
				Resources.UnloadUnusedAssets();
			}

			// Resetting to eSCENE_MAX makes this block run once per started load.
			m_SendMessageScene = ESCENE.eSCENE_MAX;
		}

		// With nothing pending, Update manages the fade-in; otherwise it works toward starting the
		// next load.
		if( m_RequestInputed == false )
		{
			//!< シーンフェード状態が開始してるならこっち
			if( Singleton<SceneFadeManager>.Instance != null && Singleton<SceneFadeManager>.Instance.m_SceneFadeObject != null &&
				Singleton<SceneFadeManager>.Instance.m_SceneFadeObject.gameObject != null &&
				Singleton<SceneFadeManager>.Instance.m_SceneFadeObject.gameObject.activeSelf == true )
			{
				//!< フェードの判定
				if(	Singleton<SceneFadeManager>.Instance.m_SceneFadeState != 1 &&
					Singleton<SceneFadeManager>.Instance.m_SceneFadeState != 2 )
				{
					//!< AssetBundleの初期化完了までウェイト
					if( SceneModeGameMain.s_AssetBundleReady == false )
					{
						// Both asset bundle flags must be set before the wait below starts
						// counting; until then m_FadeWait does not advance.
						return;
					}

					//!< AssetBundleの初期化完了まで
					if( SceneModeMainMenu.s_AssetBundleReady == false )
					{
						return;
					}

					//!< シーン初期化が終わったこのタイミングで処理を行いたい事がある
					m_FadeWait += Time.deltaTime;

					// m_FadeWait adds up frame times, so fade-in starts after roughly 0.1 s, about
					// six frames at 60 fps.
					if( DEF_SCENE_FADE_WAIT > m_FadeWait ) return;	//!< 秒数間ウェイト

					// Reset so the next fade-in waits the full interval again.
					m_FadeWait = 0.0f;

					Singleton<SceneFadeManager>.Instance.SceneFadeIn();
				}
				else
				{
					// In fade states 1 and 2, the fade-in is finished off once ChkFadeCurrent
					// returns false.
					if( !Singleton<SceneFadeManager>.Instance.ChkFadeCurrent() )
					{
						Singleton<SceneFadeManager>.Instance.SceneFadeInFixFinish();
					}
				}
			}else
			{
				// A missing or inactive fade object resets the wait, so the count starts over each
				// time the object becomes active.
				m_FadeWait = 0.0f;
			}
		}
		else
		{
			//!< フェードアウトしているのでそれを待つ
			if( Singleton<BGMManager>.Instance != null )
			{
				// No load starts while the BGM manager reports a fade-out.
				if( Singleton<BGMManager>.Instance.isFadeOut == true ) return;
			}

			//!< 登録した常駐シーンの初期化が終わってから、次シーンのLoadを開始
			//!< 初期化の終了フラグが立っているか and 上位へシーン遷移をした判定が入っているか
			if( SceneMode<SceneModeOutset>.s_SceneChangeOK &&					//!< 起動状態になるまで何もしない
				SceneMode<SceneModeResident>.s_SceneChangeOK &&
				SceneMode<SceneModeGameMain>.s_SceneChangeOK &&
				SceneMode<SceneModeMainMenu>.s_SceneChangeOK &&
				SceneMode<SceneModeTitleMenu>.s_SceneChangeOK )
			{
				//!< 全てのクラスの初期化完了まで行わない
				if( SingletonCounter.SingletonStartCt == SingletonCounter.SingletonTotalCt )
				{
					//!< データ有りのシーンロードリクエストの中から、割り込んでいるかもしれない常駐シーンを顧みてロードの優先順位を決定
					ESCENE	set_Scene			= ESCENE.eSCENE_MAX;
					// Scans for the pending slot with the smallest sequence number. With REFRESH
					// at 7 and TITLE at 8, REFRESH is picked this pass and TITLE on a later one.
					int		set_ScenePriority 	= 0;

					//!< 他のシーンがなければ優先順位を簡易的に決める
					for( int i = 0; i < (int)ESCENE.eSCENE_MAX; i++ )
					{
						//!< LoadNoの初期値は0
						if( m_RequestLoad[i].m_RequestLoadNo == DEF_SCENE_REQUESTLOAD_NONE ) continue;

						//!< 0以外である場合
						if( set_ScenePriority != 0 && set_ScenePriority <= m_RequestLoad[i].m_RequestLoadNo ) continue;

						//!< 表示順番は要求順に行う
						set_Scene = (ESCENE)i;
						// Numbers are unique, so ties do not arise; because of the <= test, a tie
						// would keep the lower ESCENE index.
						set_ScenePriority = m_RequestLoad[i].m_RequestLoadNo;
					}

					//!< シーンの次の行動を決定
					if( set_Scene != ESCENE.eSCENE_MAX ) //!< 次に行うべきシーンを決定
					{
						//!< 表示と切り替えが同時であると何かと不味いので、ワンクッション置く
						//!< 表は常に起動し続けないといけないシーンなので削除
						bool	fade_flag = false;

						// Only title, main menu, game main and refresh go through the fade
						// handshake; other scenes start loading right away.
						switch( set_Scene )
						{
						case ESCENE.eSCENE_OUTSET:				fade_flag = false; break;
						case ESCENE.eSCENE_RESIDENT:			fade_flag = false; break;
						case ESCENE.eSCENE_TITLE:				fade_flag = true; break;
						case ESCENE.eSCENE_MAINMENU:			fade_flag = true; break;
						case ESCENE.eSCENE_GAMEMAIN:			fade_flag = true; break;
						case ESCENE.eSCENE_REFRESH:				fade_flag = true; break;
						default:								fade_flag = false; break;
						}
									
						//!< フェードがnullではない & (フェードアウトの最後 or フェードインまで待つかどうか) = フェードアウト開始
						if( fade_flag && Singleton<SceneFadeManager>.Instance != null )
						{
							bool	chk_fade_state	= false;
							bool	request_fade_in	= true;

							// Fade state 3 makes this frame return and wait, and state 4 lets the
							// load go ahead. Any other state starts a fade-out and returns, so
							// later frames come back to this check.
							switch( Singleton<SceneFadeManager>.Instance.m_SceneFadeState )
							{
							case 3:	chk_fade_state = true; request_fade_in = false; break;						
							case 4: chk_fade_state = false; request_fade_in = true; break;
							default:									chk_fade_state = false; request_fade_in = false; break;
							}
							
							//!< フェードとシーンが切り替わるタイミングが違うと、変な感じになるのでシーン初期化まで待つ
							if( chk_fade_state )		//!< シーン初期化完了
							{
								return;
							}
							
							if( !chk_fade_state && !request_fade_in )		//!< ループ防止
							{
								//!< フェードアウト開始
								Singleton<SceneFadeManager>.Instance.SceneFadeOut();
								return;
							}
						}

						//!< 実際にいろいろ行う
						string	request_load_name	= m_RequestLoad[(int)set_Scene].m_SceneName;
						// Read before the slot is cleared below.
						bool	request_load_add	= m_RequestLoad[(int)set_Scene].m_AddScene;

						//!< 一旦常駐シーンを入れ、頻度高めのリフレッシュを常駐扱い
						//!< Refresh専用のShader管理のリソースが消滅するのでその復帰が正常に出来ているか
						if( request_load_add == false )
						{
							// RequestLoadSet gets false only for the refresh scene, so only
							// refresh takes this single-load branch; every other queued scene
							// loads additively.
							StartCoroutine( LoadLevelRequest( request_load_name ) );
						}else
						{
							StartCoroutine( LoadLevelRequest_Add( request_load_name ) );
						}

						m_RequestLoad[(int)set_Scene].m_SceneName = string.Empty;	//!< Load前に削除
						m_RequestLoad[(int)set_Scene].m_AddScene = false ;	//!< Load前に削除
						// Clearing the slot as soon as the load starts lets the same scene be
						// requested again, and that request gets a new, higher number.
						m_RequestLoad[(int)set_Scene].m_RequestLoadNo = DEF_SCENE_REQUESTLOAD_NONE;	//!< 次の入力:どのシーンが切り替わっても同じ数値になるはずなので	
						// Hands the scene to the notification block at the top of Update.
						m_SendMessageScene = set_Scene;	//!< シーンロード完了後にメッセージ「処理完了通知」を行う
					}
					else
					{
						//!< 既読状態に
						m_RequestInputed = false;
					}
				}
			}			
		}
	}

	/// <summary>
	/// 非同期処理
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	IEnumerator LoadLevelRequest( string sceneName )
	{		
		// Unity holds progress at 0.9 while allowSceneActivation is false, so the loop polls once
		// per frame until loading is done, then lets the scene activate.
		AsyncOperation    async = Application.LoadLevelAsync(sceneName);
		async.allowSceneActivation = false;
		while( async.progress < 0.9f )
		{
			yield return new WaitForEndOfFrame();
		}
		
		async.allowSceneActivation = true;
		
		yield return null;
	}

	IEnumerator LoadLevelRequest_Add( string sceneName )
	{
		// Same staging as LoadLevelRequest, but the scene is added to those already loaded.
		AsyncOperation    async = Application.LoadLevelAdditiveAsync(sceneName);
		async.allowSceneActivation = false;
		while( async.progress < 0.9f )
		{
			yield return new WaitForEndOfFrame();
		}
		
		async.allowSceneActivation = true;
		
		yield return null;		
	}

	/// <summary>
	/// シーン情報を初期化
	/// </summary>
	/// <param name="eFiestScene">E fiest scene.</param>
	public bool InitializeScene( ESCENE eFiestScene)
	{
		//!< 一貫性の無い初期化を防ぐ
		if( m_FirstResetFinish == true ) return false;

		//!< 初期化の回数は決まっているので
		m_FirstResetFinish = true;

		//!< RequestLoad設定 throughはしない
		m_SendMessageScene = eFiestScene;

		// Logs m_FirstScene, not the argument, and the switch below also branches on m_FirstScene.
		Debug.Log( "SceneManager Initialize Scene !! - [ " + m_FirstScene + " ] ");

		switch( m_FirstScene )
		{
		// Every case queues the same seven requests. With a fresh counter, OUTSET gets 1, RESIDENT
		// 2, RESIDENT_00 to 02 get 3 to 5, and RESIDENT_TUTORIAL 6. RequestLoad(TITLE) then puts
		// REFRESH at 7 (single) and TITLE at 8 (additive), the order Update loads them in.
		case ESCENE.eSCENE_OUTSET:	//!< Outset単体からの初期化(プロダクトで使用するかもしれない)
			RequestLoad( ESCENE.eSCENE_OUTSET );
			RequestLoad( ESCENE.eSCENE_RESIDENT );
			RequestLoad( ESCENE.eSCENE_RESIDENT_00 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_01 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_02 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_TUTORIAL );
			RequestLoad( ESCENE.eSCENE_TITLE );
			break;

		default:
		case ESCENE.eSCENE_TITLE:	//!< シーン直起動からの初起動(開発環境下のみ)			
			RequestLoad( ESCENE.eSCENE_OUTSET );
			RequestLoad( ESCENE.eSCENE_RESIDENT );
			RequestLoad( ESCENE.eSCENE_RESIDENT_00 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_01 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_02 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_TUTORIAL );
			RequestLoad( ESCENE.eSCENE_TITLE );
			break;

		case ESCENE.eSCENE_MAINMENU://!< シーン直起動からの初起動(開発環境下のみ)
			RequestLoad( ESCENE.eSCENE_OUTSET );
			RequestLoad( ESCENE.eSCENE_RESIDENT );
			RequestLoad( ESCENE.eSCENE_RESIDENT_00 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_01 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_02 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_TUTORIAL );
			RequestLoad( ESCENE.eSCENE_TITLE );
			break;

		case ESCENE.eSCENE_GAMEMAIN:	//!< シーン直起動からの初起動(開発環境下のみ)
			RequestLoad( ESCENE.eSCENE_OUTSET );
			RequestLoad( ESCENE.eSCENE_RESIDENT );
			RequestLoad( ESCENE.eSCENE_RESIDENT_00 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_01 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_02 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_TUTORIAL );
			RequestLoad( ESCENE.eSCENE_TITLE );
			break;

		case ESCENE.eSCENE_EDITOR_MAINMENU:	//!< エディター
			RequestLoad( ESCENE.eSCENE_OUTSET );
			RequestLoad( ESCENE.eSCENE_RESIDENT );
			RequestLoad( ESCENE.eSCENE_RESIDENT_00 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_01 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_02 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_TUTORIAL );
			RequestLoad( ESCENE.eSCENE_TITLE );
			break;

		case ESCENE.eSCENE_EDITOR_TUTORIAL:	//!< エディター
			RequestLoad( ESCENE.eSCENE_OUTSET );
			RequestLoad( ESCENE.eSCENE_RESIDENT );
			RequestLoad( ESCENE.eSCENE_RESIDENT_00 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_01 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_02 );
			RequestLoad( ESCENE.eSCENE_RESIDENT_TUTORIAL );
			RequestLoad( ESCENE.eSCENE_TITLE );
			break;
		}

		// True only on the first call; the guard at the top returns false after that.
		return true;
	}

	/// <summary>
	/// シーンを指定して、更新のタイミングでロードする
	/// </summary>
	/// <param name="eScene">E scene.</param>
	public void RequestLoad( ESCENE eScene )
	{
		//!< 要求済みのシーンなら何もしない（リフレッシュを積み直さない）
		if( m_RequestLoad[(int)eScene].m_RequestLoadNo != DEF_SCENE_REQUESTLOAD_NONE ) return;

		//!< シーンロードで必要な前処理 - GameMain等のシーンで利用頻度の高めなリフレッシュシーンもロード扱いに
		if( eScene == ESCENE.eSCENE_GAMEMAIN || eScene == ESCENE.eSCENE_MAINMENU || eScene == ESCENE.eSCENE_TITLE )
		{						
			//!< リフレッシュのみ重ね
			RequestLoadSet( ESCENE.eSCENE_REFRESH, false );
		}

		// For title, main menu and game main, REFRESH is queued first as a single load. It gets
		// the lower number and loads before the target, which is then added on top. If REFRESH is
		// already pending, RequestLoadSet leaves it as is.
		RequestLoadSet( eScene, true );
	}

	/// <summary>
	/// リクエストロードセット
	/// </summary>
	/// <param name="eScene">E scene.</param>
	private void RequestLoadSet( ESCENE eScene, bool add )
	{
		// A pending slot is never overwritten, so a repeated request keeps its first number and
		// add flag.
		int		set_num = (int)eScene;
		//!< 1回めの入力で入力可能 : 上書き 0以外ならロード出来ないよ
		if( m_RequestLoad[set_num].m_RequestLoadNo != DEF_SCENE_REQUESTLOAD_NONE ) return;
		
		m_RequestLoad[set_num].m_AddScene = add;
		m_RequestLoad[set_num].m_SceneName = m_SceneName[(int)eScene];
		// Stamps the slot with the next number; the increment below keeps numbers unique and
		// rising.
		m_RequestLoad[set_num].m_RequestLoadNo = m_RequestUniqueNum;
		//!< 重複防止
		m_RequestUniqueNum++;
		
		// Tells Update that at least one slot is pending.
		m_RequestInputed = true;
	}
}
