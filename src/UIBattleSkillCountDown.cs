/*
 * Drives a countdown display of nine digit sprites, three background sprites, a skip box collider
 * and two animations, all fetched from SceneObjReferGameMain. Initialize must run before anything
 * else. StartCountDown shows the backgrounds, enables skipping, shows the starting digit and arms
 * the object. Update, fed the current count, acts only while armed and only when the count
 * changed. EndCountDown hides everything and disarms.
 */
using UnityEngine;

// 独自クラス
// カウントダウンUIを管理

//--------------------------------
// クラス
//--------------------------------

public class UIBattleSkillCountDown {

    /// <summary>
    /// Sized by the MAX enum members: 9 digit slots and 3 background slots.
    /// </summary>
    UISprite[] m_acCountDownSprite = new UISprite[(int)ECOUNT_TYPE.eCOUNT_MAX];
    UISprite[] m_acCountDownBackSprite = new UISprite[(int)EBACK_TYPE.eBACK_MAX];
    Animation m_cCountDownAnim;
    Animation m_cCountDownBackAnim;

    BoxCollider m_cCountDownSkipCollision;

    /// <summary>
    /// m_nCount is the count last shown; m_bEnable gates Update.
    /// </summary>
    int  m_nCount;
    bool m_bEnable;

    //--------------------------------
    // メソッド
    //--------------------------------

    public void Initialize(){
        // カウントダウン用UISprite計9枚を取得
        m_acCountDownSprite[(int)ECOUNT_TYPE.eCOUNT_1] =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDown1.GetComponent( typeof(UISprite) ) as UISprite;

        // GetComponent with "as" leaves a slot null if the object lacks that component, and later
        // enable calls on it would then throw.
        m_acCountDownSprite[(int)ECOUNT_TYPE.eCOUNT_2] =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDown2.GetComponent( typeof(UISprite) ) as UISprite;

        m_acCountDownSprite[(int)ECOUNT_TYPE.eCOUNT_3] =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDown3.GetComponent( typeof(UISprite) ) as UISprite;

        m_acCountDownSprite[(int)ECOUNT_TYPE.eCOUNT_4] =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDown4.GetComponent( typeof(UISprite) ) as UISprite;

        m_acCountDownSprite[(int)ECOUNT_TYPE.eCOUNT_5] =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDown5.GetComponent( typeof(UISprite) ) as UISprite;

        m_acCountDownSprite[(int)ECOUNT_TYPE.eCOUNT_6] =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDown6.GetComponent( typeof(UISprite) ) as UISprite;

        m_acCountDownSprite[(int)ECOUNT_TYPE.eCOUNT_7] =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDown7.GetComponent( typeof(UISprite) ) as UISprite;

        m_acCountDownSprite[(int)ECOUNT_TYPE.eCOUNT_8] =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDown8.GetComponent( typeof(UISprite) ) as UISprite;

        m_acCountDownSprite[(int)ECOUNT_TYPE.eCOUNT_9] =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDown9.GetComponent( typeof(UISprite) ) as UISprite;


        // カウントダウン用背景UISprite計3枚を取得
        m_acCountDownBackSprite[(int)EBACK_TYPE.eBACK_1] =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDownBack1.GetComponent( typeof(UISprite) ) as UISprite;

        m_acCountDownBackSprite[(int)EBACK_TYPE.eBACK_2] =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDownBack2.GetComponent( typeof(UISprite) ) as UISprite;

        m_acCountDownBackSprite[(int)EBACK_TYPE.eBACK_3] =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDownBack3.GetComponent( typeof(UISprite) ) as UISprite;


        // スキップ用コリジョン
        m_cCountDownSkipCollision =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDownSkip.GetComponent(   typeof(BoxCollider) ) as BoxCollider;


        // カウントダウン用アニメーション取得
        m_cCountDownAnim =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleCountDown.GetComponent( typeof(Animation)  ) as Animation;

        //背景用アニメーション取得
        m_cCountDownBackAnim =
        Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleCountDownBack.GetComponent( typeof(Animation)  ) as Animation;
    }

    /// <summary>
    /// The arrays themselves become null, so StartCountDown, EndCountDown and OnChangeCount cannot
    /// run on this instance afterward.
    /// </summary>
    public void OnDestroy(){
        if( m_acCountDownSprite != null ){
            for( int i = 0; i < m_acCountDownSprite.Length ; i++ ){
                m_acCountDownSprite[i] = null;
            }
            m_acCountDownSprite = null;
        }

        if( m_acCountDownBackSprite != null ){
            for( int i = 0; i < m_acCountDownBackSprite.Length ; i++ ){
                m_acCountDownBackSprite[i] = null;
            }
            m_acCountDownBackSprite = null;
        }

        m_cCountDownAnim   = null;
        m_cCountDownBackAnim = null;
    }


	//スキル演出開始分割
	public void StartCountDown(
		int nCount
	)
	{
		//カウントダウン背景
		int iRender = 0, i = 0;
		// The upper bound is taken once from the array length, and i resets to 0 in the same loop
		// header.
		for( iRender = m_acCountDownBackSprite.Length, i=0; i<iRender; i++ )
		{
			m_acCountDownBackSprite[i].enabled	= true;
		}

		//スキップコリジョン
		m_cCountDownSkipCollision.enabled = true;

		//チェンジカウント処理
		OnChangeCount( nCount );

		//演出終了まで、カウントダウン処理を有効化
		m_bEnable = true;
	}

	//スキル演出終了分割
	public void EndCountDown()
	{
		//スプライト表示消去
		int iRender = 0;

		// Digit sprites are hidden here as well as the backgrounds, unlike StartCountDown, which
		// leaves digit selection to OnChangeCount.
		iRender = m_acCountDownSprite.Length;
		for( int i=0; i<iRender; i++ )
		{
			m_acCountDownSprite[i].enabled = false;
		}
		iRender = m_acCountDownBackSprite.Length;
		for( int i=0; i<iRender; i++ )
		{
			m_acCountDownBackSprite[i].enabled	= false;
		}

		//スキップコリジョン
		m_cCountDownSkipCollision.enabled = false;

		//カウントダウン処理を無効化し、内部カウントを消去
		m_nCount = 0;
		// Once disarmed, Update ignores every count until StartCountDown runs again.
		m_bEnable = false;
	}

	//スキル演出更新分割
	public void Update( int nCount )
	{
		if( m_bEnable == false )
		{
			return;
		}

		//カウントの増減チェック
		bool bIsChange = ( nCount != m_nCount );
		// Example: while 3 is shown, Update(3) does nothing; Update(2) calls OnChangeCount, which
		// shows digit slot 2 and replays both animations.
		if( bIsChange == true )
		{
			OnChangeCount( nCount );
		}
	}


    //--------------------------------
    // プライベートメソッド
    //--------------------------------

	private void OnChangeCount( int nCount )
	{
		//現カウントを保持
		m_nCount = nCount;

		//スプライトを指定カウントのみ表示に順次切り替え
		bool bEnable = false;
		int iRender = 0, i = 0;
		for( iRender = m_acCountDownSprite.Length, i=0; i<iRender; i++ )
		{
			// nCount is used directly as the array index, so 0 shows the eCOUNT_1 sprite; a count
			// below 0 or above 8 hides every digit while the animations still play.
			bEnable = ( i == nCount );		//現カウントに対応したスプライトのみ表示

			if( m_acCountDownSprite[i].enabled != bEnable )
			{
				m_acCountDownSprite[i].enabled = bEnable;
			}
		}

        // Both clips restart on every count change.
        m_cCountDownAnim.Play( "CountDownAnim" );
        m_cCountDownBackAnim.Play( "CountDownBackAnim" );
	}

    //--------------------------------
    // enum定義
    //--------------------------------


    private enum EBACK_TYPE
    {
        eBACK_1 = 0,
        eBACK_2,
        eBACK_3,
        /// <summary>
        /// Kept last so its value equals the number of background slots.
        /// </summary>
        eBACK_MAX
    }

    private enum ECOUNT_TYPE
    {
        eCOUNT_1 = 0,
        eCOUNT_2,
        eCOUNT_3,
        eCOUNT_4,
        eCOUNT_5,
        eCOUNT_6,
        eCOUNT_7,
        eCOUNT_8,
        eCOUNT_9,
        /// <summary>
        /// Kept last so its value equals the number of digit slots.
        /// </summary>
        eCOUNT_MAX
    }
}
