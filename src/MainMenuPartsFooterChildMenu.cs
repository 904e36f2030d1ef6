/*
 * Drives one footer child-menu button that is built from a prefab. It looks up the label,
 * background, count-mark and event-label children once, and stores the button's footer type and
 * target page. On request it applies colours, text, collider state and a count badge.
 * SetBatchRequest and SetData only record the badge number; Update draws it later, and only when
 * it differs from the last value drawn. The button is hit-tested through its background object.
 * Its collider stays on only while both the temporary enable flag and the base enable flag are
 * true.
 */
using UnityEngine;

/// <summary>
/// 子メニューアイテム.
/// </summary>
public class MainMenuPartsFooterChildMenu : MonoBehaviour {

	/// <summary>
	/// リンクしてるオブジェクト群.
	/// </summary>
	const int LINKER_LABEL			= 0;
	const int LINKER_BG				= 1;
	const int LINKER_BATCH_ROOT		= 2;
	const int LINKER_BATCH_BASE		= 3;
	const int LINKER_BATCH_TEXT		= 4;
	const int LINKER_EVENT_ROOT		= 5;
	const int LINKER_MAX			= 6;

	bool								m_LinkerObjectCheck;
	int									m_LinkerBatchNum;
	CtrUILabelSwitch					m_LinkerEventLabelSwitch;
	CtrUILabelSwitch					m_LinkerEventLimitLabelSwitch;

	/// <summary>
	/// フッターのタイプ.
	/// </summary>
	FOOTER_MENU_TYPE					m_Type					= FOOTER_MENU_TYPE.FOOTER_MENU_MAX;

	/// <summary>
	/// メインメニューページ
	/// </summary>
	MAINMENU_SEQ						m_ChangePage			= MAINMENU_SEQ.SEQ_MAX;

	/// <summary>
	/// メニューアイテムの表示オブジェクト.
	/// </summary>
	GameObject[]						m_LinkerObject			= new GameObject[ LINKER_MAX ];

	/// <summary>
	/// だいたいで見れば大丈夫なのでintで比較してやります.
	/// </summary>
	int									m_LinkerBatchNumOld		= -1;

	/// <summary>
	/// オリジナルの色のリクエスト.
	/// </summary>
	Color								m_BaseColor				= Color.white;

	///  <summary>
	/// ボタンの有効を一時的に切るフラグ.
	/// </summary>
	bool								m_ButtonEnable			= true;
	bool								m_BaseButtonEnable		= true;


	/// <summary>
	/// 起動時呼出.
	/// </summary>
	void Start( ) 
	{
		// SetObjectLink is guarded by a flag, so when SetData has already linked the objects this
		// call returns at once.
		SetObjectLink();
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	public void Update()
	{
		// Redrawing only on change keeps SetBatch from running every frame. m_LinkerBatchNumOld
		// starts at -1, so the first Update always draws, including a request of 0, which hides
		// the badge.
		if( m_LinkerBatchNumOld != m_LinkerBatchNum ){
			// リクエストがあれば更新をかけてあげる.
			SetBatch( m_LinkerBatchNum );

			// メニュー情報更新.
			m_LinkerBatchNumOld		= m_LinkerBatchNum;
		}
	}

	public void OnEnable( )
	{
		// 更新フラグを強制してあげる.
		m_LinkerBatchNumOld = m_LinkerBatchNum+1;
	}

	public void OnDisable()
	{
		// Leaves the count-mark root enabled while the item is inactive. OnEnable then forces
		// Update to run SetBatch again, which hides the root when the count is 0 or less.
		UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_BATCH_ROOT], true );
	}

	// #### 情報系読み出し関数 ####
	/// <summary>
	/// 指定タイプのリストか.
	/// </summary>
	/// <returns><c>true</c>, if list type was ised, <c>false</c> otherwise.</returns>
	public bool IsListType( FOOTER_MENU_TYPE eType )
	{
		return eType == m_Type;
	}

	public FOOTER_MENU_TYPE GetListType()
	{
		return m_Type;
	}

	public bool IsHitObject( GameObject objHit )
	{
		return objHit == m_LinkerObject[LINKER_BG];
	}

	public MAINMENU_SEQ GetChangePage()
	{
		return m_ChangePage;
	}

	public void SetData( FOOTER_MENU_TYPE eType, MAINMENU_SEQ ePage, string strLabel, int nBatch ){
		// リンクしてるオブジェクト取得.
		SetObjectLink();

		// データ受け取り.
		m_Type			= eType;
		m_ChangePage	= ePage;
		UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_LABEL], strLabel );

		// バッチ更新用フラグ設定.
		m_LinkerBatchNum= nBatch;
	}

	/// <summary>
	/// ラベルの表示文字列を変更する.
	/// </summary>
	public void SetMessage( string strLabel )
	{
		UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_LABEL], strLabel );
	}

	public void ResetEventMessage()
	{
	}

	public void SetEventMessage( string strLabel, string strLimitLabel )
	{
	}

	public void SetColor( Color cMenuColor, Color cBatchBase, Color cBatchText )
	{
		UnityUtil.SetUISpriteColor( m_LinkerObject[LINKER_BG], cMenuColor );

		// Colours multiply channel by channel. With the default white base the label takes
		// cMenuColor exactly. A base set through SetButtonBaseColor only shows once SetColor runs
		// again.
		Color	cMenuLabelColor	= m_BaseColor;
				cMenuLabelColor	= cMenuLabelColor * cMenuColor;
		UnityUtil.SetUILabelColor( m_LinkerObject[LINKER_LABEL], cMenuLabelColor );

		Color		cColorEvent	= cMenuColor * ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW3 );
		UnityUtil.SetUILabelColor( m_LinkerEventLabelSwitch.gameObject, cColorEvent );
		m_LinkerEventLabelSwitch.SetColor( cColorEvent );

		Color		cColorEventLimit	= cMenuColor * ColorUtil.GetColor( APP_COLOR.LABEL_WHITE );
		UnityUtil.SetUILabelColor( m_LinkerEventLimitLabelSwitch.gameObject, cColorEventLimit );
		m_LinkerEventLimitLabelSwitch.SetColor( cColorEventLimit );

		UnityUtil.SetUISpriteColor( m_LinkerObject[LINKER_BATCH_BASE], cBatchBase );
		UnityUtil.SetUILabelColor( m_LinkerObject[LINKER_BATCH_TEXT], cBatchText );
	}

	public void SetButtonEnable( bool bEnable )
	{
		BoxCollider		boxColl	= m_LinkerObject[LINKER_BG].GetComponent<BoxCollider>();
		// Example: after SetButtonBaseEnable(false), a call to SetButtonEnable(true) still leaves
		// the collider off. Because m_ButtonEnable keeps true, restoring the base flag turns the
		// collider back on.
		boxColl.enabled			= bEnable && m_BaseButtonEnable;
		m_ButtonEnable			= bEnable;
	}

	public void SetButtonBaseColor( Color cBaseColor )
	{
		m_BaseColor	= cBaseColor;
	}

	public void SetButtonBaseEnable( bool bBaseEnable )
	{
		m_BaseButtonEnable	= bBaseEnable;
		// Reapplies the last temporary flag so the collider reflects the new combination of the
		// two flags.
		SetButtonEnable( m_ButtonEnable );
	}

	public void SetBatchRequest( int nBatch )
	{
		m_LinkerBatchNum	= nBatch;
	}

	void SetBatch( int nBatch )
	{
		// A count of 0 or below hides the whole badge instead of showing a number.
		if( nBatch > 0 ){
			UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_BATCH_ROOT], true );
			UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_BATCH_TEXT], nBatch );
		}else{
			UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_BATCH_ROOT], false );
		}
	}

	public void ClearEventText()
	{
		m_LinkerEventLabelSwitch.ClrText();
		m_LinkerEventLimitLabelSwitch.ClrText();
	}

	public void SetEventText( string strEventText, string strEventLimitText )
	{
		// Each switch gets its text and is then refreshed through MessageFixUpdate. Emptying the
		// switches is the separate ClearEventText step.
		m_LinkerEventLabelSwitch.AddText( strEventText );
		m_LinkerEventLabelSwitch.MessageFixUpdate();

		m_LinkerEventLimitLabelSwitch.AddText( strEventLimitText );
		m_LinkerEventLimitLabelSwitch.MessageFixUpdate();
	}

	// #### オブジェクト連携 ####
	/// <summary>
	/// オブジェクト設定.
	/// </summary>
	public void SetObjectLink( ){
		// Links are resolved once, and later calls return immediately.
		if( m_LinkerObjectCheck == true ){
			return;
		}

		// プレハブから.
		m_LinkerObject[LINKER_LABEL]		= UnityUtil.GetChildNode( gameObject, "ElementLabel" );
		m_LinkerObject[LINKER_BG]			= UnityUtil.GetChildNode( gameObject, "ElementBG" );
		m_LinkerObject[LINKER_BATCH_ROOT]	= UnityUtil.GetChildNode( gameObject, "CountMark" );
		// The count base and the count number are looked up under CountMark, not under the item
		// root.
		m_LinkerObject[LINKER_BATCH_BASE]	= UnityUtil.GetChildNode( m_LinkerObject[LINKER_BATCH_ROOT], "CountMarkBase" );
		m_LinkerObject[LINKER_BATCH_TEXT]	= UnityUtil.GetChildNode( m_LinkerObject[LINKER_BATCH_ROOT], "CountMarkNum" );
		m_LinkerObject[LINKER_EVENT_ROOT]	= UnityUtil.GetChildNode( gameObject, "EventRoot" );

		// 中でも更に.
		{
			GameObject	obj				= UnityUtil.GetChildNode( m_LinkerObject[LINKER_EVENT_ROOT], "ElementEventLabel" );
			m_LinkerEventLabelSwitch	= obj.GetComponent<CtrUILabelSwitch>();
			// If the prefab has no switch component, one is added by type name and then fetched
			// again.
			if( m_LinkerEventLabelSwitch == null ){
				UnityUtil.AddComponent( obj, "CtrUILabelSwitch" );
				m_LinkerEventLabelSwitch	= obj.GetComponent<CtrUILabelSwitch>();
			}
			// Both event switches get a cycle of 10 and a default colour. SetColor later replaces
			// that colour with the menu colour multiplied by the same palette colour.
			m_LinkerEventLabelSwitch.m_LabelSwitchCycle	= 10;
			m_LinkerEventLabelSwitch.SetColor( ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW3 ) );
		}
		{
			GameObject	obj						= UnityUtil.GetChildNode( m_LinkerObject[LINKER_EVENT_ROOT], "ElementEventLimitLabel" );
			m_LinkerEventLimitLabelSwitch		= obj.GetComponent<CtrUILabelSwitch>();
			if( m_LinkerEventLimitLabelSwitch == null ){
				UnityUtil.AddComponent( obj, "CtrUILabelSwitch" );
				m_LinkerEventLimitLabelSwitch	= obj.GetComponent<CtrUILabelSwitch>();
			}
			m_LinkerEventLimitLabelSwitch.m_LabelSwitchCycle	= 10;
			m_LinkerEventLimitLabelSwitch.SetColor( ColorUtil.GetColor( APP_COLOR.LABEL_WHITE ) );
		}

		m_LinkerObjectCheck	= true;
	}
}
