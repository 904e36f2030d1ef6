/*
 * Shows an in-battle party detail window with two tab pages: the party's HP, cost and per-element
 * attack, corrected by leader, passive and ailment factors and compared with the party totals, and
 * a grid of active ailment icons whose details appear when one is tapped. Start caches child
 * objects, builds the ailment button grid from a prefab, reads the party cost cap for the player's
 * rank, parks the window off to the side and switches it off. On the first Update after it is
 * active again, figures and icons are filled in, the window returns to its saved position and the
 * party page is entered. Later frames handle closing, tab switches and ailment taps. Page changes
 * go through ChangeState, which pairs each page's exit and enter steps, and closing clears
 * m_SetUpInfo so the next opening recomputes everything.
 */
using UnityEngine;

public class InGamePartyDetailWindow : MonoBehaviour
// 基本情報リスト.
{
	/// <summary>
	/// Indices into m_InfoList: the ailment button container, the base stats page and the ailment
	/// detail page.
	/// </summary>
	private const int	INFO_LIST_BUTTON	= 0;
	private const int	INFO_LIST_BASE		= 1;
	private const int	INFO_LIST_AILMENT	= 2;

	private const int	INFO_LIST_MAX		= 3;
// 基本情報.
	private const int	BASE_LABEL_TITLE	= 0;
	/// <summary>
	/// Indices into the local caption array built in Start; only the title, HP and cost captions
	/// get text there.
	/// </summary>
	private const int	BASE_LABEL_HP		= 1;
	private const int	BASE_LABEL_COST		= 2;
	private const int	BASE_LABEL_MAX		= 3;

	/// <summary>
	/// Slots of m_AttackValue and m_AttackArrow. HP and cost have value labels only, so their
	/// m_AttackArrow entries stay null; the six element slots get both.
	/// </summary>
	private const int	BASE_OBJ_HP			= 0;
	private const int	BASE_OBJ_COST		= 1;
	private const int	BASE_OBJ_FIRE		= 2;
	private const int	BASE_OBJ_WATER		= 3;
	private const int	BASE_OBJ_WIND		= 4;
	private const int	BASE_OBJ_LIGHT		= 5;
	private const int	BASE_OBJ_DARK		= 6;
	private const int	BASE_OBJ_NAUGHT		= 7;
	private const int	BASE_OBJ_MAX		= 8;

	/// <summary>
	/// Indices into m_BaseButton: the close button and the collision objects under the party and
	/// status tabs.
	/// </summary>
	private const int	BASE_BUTTON_CLOSE	= 0;
	private const int	BASE_BUTTON_PARTY	= 1;
	private const int	BASE_BUTTON_STATUS	= 2;

	private const int	BASE_BUTTON_MAX		= 3;

// 状態異常.
	private const int	AILMENT_LABEL_EMPTY	= 0;
	/// <summary>
	/// Indices into m_AilmentDetailObj; the EMPTY label is shown when no ailment icon was placed,
	/// the other three receive the tapped ailment's name, explanation and turn line.
	/// </summary>
	private const int	AILMENT_LABEL_NAME	= 1;
	private const int	AILMENT_LABEL_EXPLAN	= 2;
	private const int	AILMENT_LABEL_TURN	= 3;
	private const int	AILMENT_LABEL_MAX	= 4;

	/// <summary>
	/// Local position of the first ailment button and the step to the next column and row. Button i
	/// goes to column i % 5 and row i / 5; for i = 7 that is x = -220 + 110 * 2 = 0 and y = 102 -
	/// 86.5 * 1 = 15.5, with z fixed at -100.
	/// </summary>
	private const float	AILMENT_BUTTON_BASE_X		= -220.0f;
	private const float	AILMENT_BUTTON_BASE_Y		= 102.0f;
	private const float	AILMENT_BUTTON_BASE_Z		= -100.0f;
	private const float	AILMENT_SPACE_VALUE_X		= 110.0f;
	private const float	AILMENT_SPACE_VALUE_Y		= -86.5f;

	private const int	AILMENT_BUTTON_IN_LINE		= 5;


	/// <summary>
	/// Which tab page is open; eSTATE_NULL means no page, which is the state before the first
	/// opening and after every close.
	/// </summary>
	public enum ESTATE
	{
		eSTATE_NULL				= 0,
		eSTATE_PAGE_PARTY,
		eSTATE_PAGE_STATUS,
	};

	private GameObject[]	m_InfoList	= new GameObject[( int )INFO_LIST_MAX];
// 基本情報.
	private GameObject[]	m_AttackValue		= new GameObject[( int )BASE_OBJ_MAX];
	private GameObject[]	m_AttackArrow		= new GameObject[( int )BASE_OBJ_MAX];
// 状態異常.
	private GameObject[]	m_AilmentDetailObj	= new GameObject[( int )AILMENT_LABEL_MAX];
	/// <summary>
	/// Each of these arrays is StatusAilmentChara.AILMENT_MAX long, and index i in all of them
	/// refers to the same instantiated button set.
	/// </summary>
	private GameObject[]	m_AilmentButtonSet	= new GameObject[( int )StatusAilmentChara.AILMENT_MAX];
	private GameObject[]	m_AilmentIcon		= new GameObject[( int )StatusAilmentChara.AILMENT_MAX];
	private GameObject[]	m_AilmentBalloonText = new GameObject[( int )StatusAilmentChara.AILMENT_MAX];
	private GameObject[]	m_AilmentButton		= new GameObject[( int )StatusAilmentChara.AILMENT_MAX];

	/// <summary>
	/// Full-window collision behind the content; a touch released on it also closes the window.
	/// </summary>
	private GameObject		m_cMaskCollision;

	/// <summary>
	/// Local position saved in Start before the window is moved to x = 1000, restored once the
	/// first-pass setup has written the labels.
	/// </summary>
	private	Vector3			m_DispPos;

	/// <summary>
	/// For each visible ailment slot, the index into m_AilmentChara.cAilment whose details that
	/// slot shows; SetAilmentIcon resets every entry to 0.
	/// </summary>
	private int[]				m_AilmentStatusID = new int[( int )StatusAilmentChara.AILMENT_MAX];
	private StatusAilmentChara	m_AilmentChara;
	/// <summary>
	/// Slot of the ailment button currently highlighted, or -1 when none is.
	/// </summary>
	private int					m_TouchButton		= -1;
	/// <summary>
	/// Party cost cap for the player's rank; stays 0 if no rank row matches.
	/// </summary>
	private int					m_PartyCostMax;

	private GameObject[]		m_BaseButton		= new GameObject[( int )BASE_BUTTON_MAX];
	/// <summary>
	/// False until Update has filled the window for the current opening; cleared again on close so
	/// the next opening recomputes.
	/// </summary>
	private bool				m_SetUpInfo;

	private Color				m_ColorWhite;
	private Color				m_ColorGray;
	private Color				m_ColorGrayTab;
	private Color				m_ColorRed;
	private Color				m_ColorLightBlue;

	/// <summary>
	/// Arrow glyphs loaded from game text in Start and put on element rows whose corrected attack
	/// differs from the party total.
	/// </summary>
	private string				m_ArrowUp			= string.Empty;
	private string				m_ArrowDown			= string.Empty;

	private ESTATE				m_eState;
	// ウインドウ表示後に一度タッチをはなしてから親を閉じるボタンを反応させる。
	bool						m_bTouchReleaseAfterWindowOpen;

	// Use this for initialization
	void Start()
	{
		// Without master data the method returns before caching any child object, which leaves
		// m_AttackValue all null so Update returns on every frame.
		MasterDataManager	cMasterData	= Singleton<MasterDataManager>.Instance;
		if( ( cMasterData == null ) || ( cMasterData.m_MasterDataUserRank == null ) ) return;

		// Holds each stat row's parent object only while Start runs; the value, arrow and caption
		// children are looked up under it.
		GameObject[]	cAttackValue	= new GameObject[( int )BASE_OBJ_MAX];
		GameObject[]	cTitleObject	= new GameObject[( int )BASE_LABEL_MAX];

		m_InfoList[INFO_LIST_BUTTON]	= UnityUtil.GetChildNode( gameObject, "InfoButton" );
		m_InfoList[INFO_LIST_BASE]		= UnityUtil.GetChildNode( gameObject, "InfoBase" );
		m_InfoList[INFO_LIST_AILMENT]	= UnityUtil.GetChildNode( gameObject, "InfoAilment" );

		m_BaseButton[BASE_BUTTON_CLOSE] = UnityUtil.GetChildNode( gameObject, "ButtonClose" );
		m_BaseButton[BASE_BUTTON_PARTY] = UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_party" ), "Collision" );
		m_BaseButton[BASE_BUTTON_STATUS] = UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_status" ), "Collision" );

		m_cMaskCollision	= UnityUtil.GetChildNode( gameObject, "Collision" );

		cAttackValue[0]		= UnityUtil.GetChildNode( m_InfoList[INFO_LIST_BASE], "Hp" );
		cAttackValue[1]		= UnityUtil.GetChildNode( m_InfoList[INFO_LIST_BASE], "Cost" );
		cAttackValue[2]		= UnityUtil.GetChildNode( m_InfoList[INFO_LIST_BASE], "Fire" );
		cAttackValue[3]		= UnityUtil.GetChildNode( m_InfoList[INFO_LIST_BASE], "Water" );
		cAttackValue[4]		= UnityUtil.GetChildNode( m_InfoList[INFO_LIST_BASE], "Wind" );
		cAttackValue[5]		= UnityUtil.GetChildNode( m_InfoList[INFO_LIST_BASE], "Light" );
		cAttackValue[6]		= UnityUtil.GetChildNode( m_InfoList[INFO_LIST_BASE], "Dark" );
		cAttackValue[7]		= UnityUtil.GetChildNode( m_InfoList[INFO_LIST_BASE], "Naught" );

		cTitleObject[BASE_LABEL_TITLE] = UnityUtil.GetChildNode( gameObject, "Title" );
		cTitleObject[BASE_LABEL_HP]		= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_HP], "Label" );
		cTitleObject[BASE_LABEL_COST]	= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_COST], "Label" );

		m_AttackValue[BASE_OBJ_HP]		= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_HP], "Value" );
		m_AttackValue[BASE_OBJ_COST]	= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_COST], "Value" );
		m_AttackValue[BASE_OBJ_FIRE]	= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_FIRE], "Value" );
		m_AttackValue[BASE_OBJ_WATER]	= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_WATER], "Value" );
		m_AttackValue[BASE_OBJ_WIND]	= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_WIND], "Value" );
		m_AttackValue[BASE_OBJ_LIGHT]	= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_LIGHT], "Value" );
		m_AttackValue[BASE_OBJ_DARK]	= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_DARK], "Value" );
		m_AttackValue[BASE_OBJ_NAUGHT]	= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_NAUGHT], "Value" );

		m_AttackArrow[BASE_OBJ_FIRE]	= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_FIRE], "Arrow" );
		m_AttackArrow[BASE_OBJ_WATER]	= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_WATER], "Arrow" );
		m_AttackArrow[BASE_OBJ_WIND]		= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_WIND], "Arrow" );
		m_AttackArrow[BASE_OBJ_LIGHT]	= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_LIGHT], "Arrow" );
		m_AttackArrow[BASE_OBJ_DARK]		= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_DARK], "Arrow" );
		m_AttackArrow[BASE_OBJ_NAUGHT]	= UnityUtil.GetChildNode( cAttackValue[BASE_OBJ_NAUGHT], "Arrow" );

		m_AilmentDetailObj[AILMENT_LABEL_EMPTY]	= UnityUtil.GetChildNode( m_InfoList[INFO_LIST_AILMENT], "EmptyLabel" );
		m_AilmentDetailObj[AILMENT_LABEL_NAME]	= UnityUtil.GetChildNode( m_InfoList[INFO_LIST_AILMENT], "MsgValueName" );
		m_AilmentDetailObj[AILMENT_LABEL_EXPLAN]	= UnityUtil.GetChildNode( m_InfoList[INFO_LIST_AILMENT], "MsgValueExplan" );
		m_AilmentDetailObj[AILMENT_LABEL_TURN]	= UnityUtil.GetChildNode( m_InfoList[INFO_LIST_AILMENT], "MsgValueTurn" );

// ボタン文言設定.
		UnityUtil.SetUILabelValue( cTitleObject[BASE_LABEL_TITLE], GameTextUtil.GetText( "WORD_PARTY" ) );
		UnityUtil.SetUILabelValue( cTitleObject[BASE_LABEL_HP], GameTextUtil.GetText( "WORD_HP" ) );
		UnityUtil.SetUILabelValue( cTitleObject[BASE_LABEL_COST], GameTextUtil.GetText( "WORD_COST" ) );

		Vector3	vPosition;
		GameObject	cPrefab	= Singleton<SceneObjReferGameMain>.Instance.m_GameObjButtonAilmentSet;

		// One button set is cloned per ailment slot, parented to the button container, named with
		// the prefab name plus its index, placed on the grid described at AILMENT_BUTTON_BASE_X
		// with its scale set back to 1, and left hidden until SetAilmentIcon fills it.
		for( int i=0; i<StatusAilmentChara.AILMENT_MAX; i++ )
		{
			m_AilmentButtonSet[i]		= Object.Instantiate( cPrefab ) as GameObject;
			if( m_AilmentButtonSet[i] != null )
			{
				m_AilmentButtonSet[i].transform.parent	= m_InfoList[INFO_LIST_BUTTON].transform;
				m_AilmentButtonSet[i].name				= cPrefab.name + i;

				vPosition	= new Vector3( AILMENT_BUTTON_BASE_X, AILMENT_BUTTON_BASE_Y, AILMENT_BUTTON_BASE_Z );
				vPosition.x					+= AILMENT_SPACE_VALUE_X * ( i % AILMENT_BUTTON_IN_LINE );
				vPosition.y					+= AILMENT_SPACE_VALUE_Y * ( i / AILMENT_BUTTON_IN_LINE );

				m_AilmentButtonSet[i].transform.localPosition	= vPosition;
				m_AilmentButtonSet[i].transform.localScale	= new Vector3( 1.0f, 1.0f, 1.0f );

				m_AilmentButton[i]	= UnityUtil.GetChildNode( m_AilmentButtonSet[i], "Button" );
				m_AilmentIcon[i]		= UnityUtil.GetChildNode( m_AilmentButtonSet[i], "Icon" );
				m_AilmentBalloonText[i]	= UnityUtil.GetChildNode( m_AilmentButtonSet[i], "BalloonText" );

				UnityUtil.SetObjectEnabledOnce( m_AilmentButtonSet[i], false );
			}
		}

		// Start ends with the ailment page and the window itself switched off through
		// SetObjectEnabledOnce; the ailment page is shown again only by the status page's enter
		// step.
		UnityUtil.SetObjectEnabledOnce( m_InfoList[INFO_LIST_AILMENT], false );
		UnityUtil.SetObjectEnabledOnce( gameObject, false );

		// Linear search of the rank table for the player's current rank; the first matching row
		// gives the cost cap and ends the search.
		foreach( MasterDataUserRank rank in cMasterData.m_MasterDataUserRank )
		{
			if( rank.fix_id == Singleton<UserDataAdmin>.Instance.m_StructPlayer.rank )
			{
				m_PartyCostMax	= ( int )rank.party_cost;
				break;
			}
		}

		m_ArrowUp				= GameTextUtil.GetText( "ARROW_UP" );
		m_ArrowDown				= GameTextUtil.GetText( "ARROW_DOWN" );

		m_ColorWhite			= ColorUtil.GetColor( APP_COLOR.LABEL_WHITE );
		m_ColorGray				= ColorUtil.GetColor( APP_COLOR.LABEL_GRAY );
		m_ColorGrayTab			= ColorUtil.GetColor( APP_COLOR.LABEL_GRAY_TAB );
		m_ColorRed				= ColorUtil.GetColor( APP_COLOR.LABEL_RED );
		m_ColorLightBlue		= ColorUtil.GetColor( APP_COLOR.LABEL_LIGHT_BLUE );


		// The shown position is saved and the window moved to local x = 1000 until the first-pass
		// setup in Update puts it back at m_DispPos.
		m_DispPos	= gameObject.transform.localPosition;
		gameObject.transform.localPosition = new Vector3( 1000.0f, 1.0f, 1.0f );

// タブ色設定.
		UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_party" ), "Button" ), m_ColorGrayTab );
		UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_party" ), "Text" ), m_ColorGray );
		UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_status" ), "Button" ), m_ColorGrayTab );
		UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_status" ), "Text" ), m_ColorGray );
	}

	// Update is called once per frame
	void Update()
	{
		// Nothing happens until both managers exist and every m_AttackValue slot was found by
		// Start. The first active frame fills the window once; after that each frame checks, in
		// order, for a close, a tab press, then the current page's own update.
		Input2DManager	cInput		= Input2DManager.Instance;
		InGameManager	cInGameMan	= Singleton<InGameManager>.Instance;

		if( ( cInput == null ) || ( cInGameMan == null ) ) return;

		for( int i=0; i<m_AttackValue.Length; i++ )
		{
			if( m_AttackValue[i] == null ) return;
		}

		CharaParty		cCharaParty	= cInGameMan.m_PlayerParty;
		if( cCharaParty == null ) return;

		if( !m_SetUpInfo )
		{
			CharaOnce[]	cChara		= cInGameMan.m_PlayerPartyChara;

			// Sum of corrected attack per element, indexed by ELEMENT_TYPE value and sized WIND +
			// 1, so every element value read below must be under that size.
			int[]	i_Atk			= new int[( int )(MasterDataDefineLabel.ELEMENT_TYPE.WIND + 1)];
			// Corrected attack per party member, indexed by the member's position in
			// m_PlayerPartyChara; it has five entries.
			int[]	i_CharaAtk	= new int[]{ 0, 0, 0, 0, 0 };
			int		nElement			= 0;
			int		nAilmentID	= cInGameMan.m_PlayerPartyCharaAilment;
			int		nButtonPos	= 0;
			int		nArrowFlag	= 0;

			// Members that are missing or lack master data add nothing, so an empty party leaves
			// every element sum at 0.
			for( int i=0; i<cChara.Length; i++ ) 
			{
// データ未取得.
				if( ( cChara[i] == null ) || !cChara[i].m_bHasCharaMasterDataParam ) continue;

// ステータス異常状態で補正された攻撃力を計算する.
				i_CharaAtk[i]	= GetAttackCorrection( cChara[i], nAilmentID );
				nElement			= cChara[i].m_CharaMasterDataParam.element;

				// Element values at or past ELEMENT_TYPE.WIND+1 are dropped from the sums rather than
				// indexed out of range.
				if( nElement < ( int )(MasterDataDefineLabel.ELEMENT_TYPE.WIND + 1) ) i_Atk[nElement]		+= i_CharaAtk[i];
			}

// 補正が入っていない攻撃力とステータス異常補正後の攻撃力を比較して、状態を確認する.
			for( int i=0; i<( int )(MasterDataDefineLabel.ELEMENT_TYPE.WIND + 1); i++ )
			{
				// A corrected sum above the party total marks the row as raised, below marks it
				// lowered, equal leaves the flag at 0. Example: a fire sum of 1200 against a total
				// of 1500 gives -1, a red value and the down arrow.
				if( i_Atk[i] > cCharaParty.m_PartyTotalAtk[i] )
				{
					nArrowFlag		= 1;
				}
				else if( i_Atk[i] < cCharaParty.m_PartyTotalAtk[i] )
				{
					nArrowFlag		= -1;
				}

				// Maps the element value to its stat row; a value not listed is skipped with
				// continue, which also skips the flag reset at the end of the loop body.
				switch( i )
				{
				case ( int )MasterDataDefineLabel.ELEMENT_TYPE.FIRE:
					nButtonPos	= BASE_OBJ_FIRE;
					break;

				case ( int )MasterDataDefineLabel.ELEMENT_TYPE.WATER:
					nButtonPos	= BASE_OBJ_WATER;
					break;

				case ( int )MasterDataDefineLabel.ELEMENT_TYPE.WIND:
					nButtonPos	= BASE_OBJ_WIND;
					break;

				case ( int )MasterDataDefineLabel.ELEMENT_TYPE.LIGHT:
					nButtonPos	= BASE_OBJ_LIGHT;
					break;

				case ( int )MasterDataDefineLabel.ELEMENT_TYPE.DARK:
					nButtonPos	= BASE_OBJ_DARK;
					break;

				case ( int )MasterDataDefineLabel.ELEMENT_TYPE.NAUGHT:
					nButtonPos	= BASE_OBJ_NAUGHT;
					break;

				default:
					continue;
				}

				if( nArrowFlag == 1 )
				{
					UnityUtil.SetUILabelColor( m_AttackValue[nButtonPos], m_ColorLightBlue );
					UnityUtil.SetUILabelColor( m_AttackArrow[nButtonPos], m_ColorLightBlue );
					UnityUtil.SetUILabelValue( m_AttackArrow[nButtonPos], m_ArrowUp );
					UnityUtil.SetObjectEnabledOnce( m_AttackArrow[nButtonPos], true );
				}
				else if( nArrowFlag == -1 )
				{
					UnityUtil.SetUILabelColor( m_AttackValue[nButtonPos], m_ColorRed );
					UnityUtil.SetUILabelColor( m_AttackArrow[nButtonPos], m_ColorRed );
					UnityUtil.SetUILabelValue( m_AttackArrow[nButtonPos], m_ArrowDown );
					UnityUtil.SetObjectEnabledOnce( m_AttackArrow[nButtonPos], true );
				}
				else
				{
					UnityUtil.SetUILabelColor( m_AttackValue[nButtonPos], m_ColorWhite );
					UnityUtil.SetObjectEnabledOnce( m_AttackArrow[nButtonPos], false );
				}

				// Clears the flag before the next element's comparison.
				nArrowFlag	= 0;
			}

			// HP is shown as current over maximum and cost as the party total over the rank cap,
			// e.g. "820 / 1000" and "35 / 40".
			UnityUtil.SetUILabelValue( m_AttackValue[BASE_OBJ_HP], cCharaParty.m_PartyTotalHP + " / " + cCharaParty.m_PartyTotalHPMax );
			UnityUtil.SetUILabelValue( m_AttackValue[BASE_OBJ_COST], cCharaParty.m_PartyTotalCost + " / " + m_PartyCostMax );

			// The element rows show the corrected sums, not the party totals they were compared
			// with.
			UnityUtil.SetUILabelValue( m_AttackValue[BASE_OBJ_FIRE], i_Atk[( int )MasterDataDefineLabel.ELEMENT_TYPE.FIRE] );
			UnityUtil.SetUILabelValue( m_AttackValue[BASE_OBJ_WATER], i_Atk[( int )MasterDataDefineLabel.ELEMENT_TYPE.WATER] );
			UnityUtil.SetUILabelValue( m_AttackValue[BASE_OBJ_WIND], i_Atk[( int )MasterDataDefineLabel.ELEMENT_TYPE.WIND] );
			UnityUtil.SetUILabelValue( m_AttackValue[BASE_OBJ_LIGHT], i_Atk[( int )MasterDataDefineLabel.ELEMENT_TYPE.LIGHT] );
			UnityUtil.SetUILabelValue( m_AttackValue[BASE_OBJ_DARK], i_Atk[( int )MasterDataDefineLabel.ELEMENT_TYPE.DARK] );
			UnityUtil.SetUILabelValue( m_AttackValue[BASE_OBJ_NAUGHT], i_Atk[( int )MasterDataDefineLabel.ELEMENT_TYPE.NAUGHT] );

			// The ailment page is filled from the same ailment ID that fed the attack correction
			// above.
			SetAilmentIcon( nAilmentID );

			m_SetUpInfo	= true;

			// Only now, with every label written, does the window return to its saved position.
			gameObject.transform.localPosition	= m_DispPos;

			// ウインドウオープン時はタッチしていないはずなのでタッチオンからリリースのタイミングとして条件付け
			m_bTouchReleaseAfterWindowOpen = false;

			// m_eState is eSTATE_NULL on the first opening and after every close, so ChangeState
			// always runs the party page's enter step here.
			ChangeState( ESTATE.eSTATE_PAGE_PARTY );
		}
		else
		{
// 閉じるボタン判別.

			bool bClose = false;
			// The close button and mask are ignored until a frame with no touch at all has been
			// seen after opening; that frame sets the flag, and releases from then on count.
			if ( m_bTouchReleaseAfterWindowOpen )
			{
				if(	( m_BaseButton[BASE_BUTTON_CLOSE] != null ) && (		// 自身のボタン
						Input2DManager.Instance.m_TouchObjectRelease == m_BaseButton[BASE_BUTTON_CLOSE] ) )
				{
					bClose = true;
				}

				// 後ろのボタンでも閉じるようにする.
				if(	( Input2DManager.Instance.m_TouchObjectRelease == m_cMaskCollision ) && (	// Mask
						Input2DManager.Instance.m_TouchObjectReleaseEqualTriger ) )				// Mask 指を乗せた時にタッチリリースされる対策
				{
					bClose = true;
				}
			}
			else
			{
				// 初回にうしろのボタンがタッチしていないことを確認
				if ( !Input2DManager.Instance.m_TouchInput )
				{
					m_bTouchReleaseAfterWindowOpen = true;
				}
			}

			// Exitキー(金Button/Androidの物理戻るボタン)の押下で閉じる
			if( ( Input2DManager.Instance.m_BackButonInputTrigger ) )
			{
				// The back-button trigger closes the window even before the touch-release gate has
				// opened.
				bClose = true;
			}

			// Closing exits the current page first, then Reset restores the default page layout
			// and clears the ailment highlight, m_SetUpInfo is cleared so the next opening
			// rebuilds all values, and the window is switched off. Its position stays at
			// m_DispPos.
			if ( bClose )
			{
				ChangeState( ESTATE.eSTATE_NULL );

				Reset();

				m_SetUpInfo	= false;
				UnityUtil.SetObjectEnabledOnce( gameObject, false );
			}
			else
			{
// パーティタブ押下判別.
				if( ( null != m_BaseButton[BASE_BUTTON_PARTY] ) && ( Input2DManager.Instance.m_TouchObjectRelease == m_BaseButton[BASE_BUTTON_PARTY] ) )
				{
					// Tapping the tab of the page already open does nothing, so the tab sound
					// plays only on a real page change.
					if( m_eState != ESTATE.eSTATE_PAGE_PARTY )
					{
						SoundUtil.PlaySE( SEID.SE_MM_A03_TAB );
						ChangeState( ESTATE.eSTATE_PAGE_PARTY );
					}
				}
			// ステータスタブ押下判別.
				else if( ( null != m_BaseButton[BASE_BUTTON_STATUS] ) && ( Input2DManager.Instance.m_TouchObjectRelease == m_BaseButton[BASE_BUTTON_STATUS] ) )
				{
					if( m_eState != ESTATE.eSTATE_PAGE_STATUS )
					{
						SoundUtil.PlaySE( SEID.SE_MM_A03_TAB );
						ChangeState( ESTATE.eSTATE_PAGE_STATUS );
					}
				}
				else
				{
					// A frame with a tab press skips the page update; only the status page does
					// per-frame work, checking for ailment taps.
					switch( m_eState )
					{
					case ESTATE.eSTATE_PAGE_PARTY:
						State_PagePartyUpdate();
						break;

					case ESTATE.eSTATE_PAGE_STATUS:
						State_PageStatusAilmentUpdate();
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the ailment page's icons: all slots are hidden and their indices zeroed, then each
	/// ailment type flagged in bStatus, in type order, takes the next free slot with its icon and
	/// the remaining turns of its matching cAilment entry. If the lookup returns null the method
	/// returns after hiding the slots, leaving the empty label as it was.
	/// </summary>
	private void SetAilmentIcon( int ailmentID )
	{
		m_AilmentChara	= null;
		for( int i=0; i<m_AilmentButtonSet.Length; i++ )
		{
			m_AilmentStatusID[i]	= 0;
			UnityUtil.SetObjectEnabledOnce( m_AilmentButtonSet[i], false );
		}

		m_AilmentChara	= StatusAilmentUtil.GetAilmentChara( ailmentID );
		if( m_AilmentChara == null ) return;

		string	sIconName			= string.Empty;
		int		nAilmentSetPos	= 0;
		int		nAilmentLife	= 0;
		bool	bAilmentEnable	= true;

		// j runs over ailment types; nAilmentSetPos counts filled slots and moves on only when a
		// slot was shown, so types are packed into consecutive slots. Types with no icon resource
		// name are skipped.
		for( int j=0; j<( int )StatusAilmentChara.ePARAM_MAX; j++ )
		{
			if( ( m_AilmentButtonSet[nAilmentSetPos] == null ) || ( m_AilmentIcon[nAilmentSetPos] == null ) || ( m_AilmentBalloonText[nAilmentSetPos] == null ) || !m_AilmentChara.bStatus[j] ) continue;

			sIconName		= StatusAilmentIconUtil.GetResourceName( j );
			if( sIconName == string.Empty ) continue;

			UnityUtil.SetUIAtlasSprite( m_AilmentIcon[nAilmentSetPos], sIconName );

			// Each used cAilment entry of type j overwrites the slot's index and turn text, so
			// with several matches the last one in array order is shown. Turns are formatted to
			// two digits, e.g. 3 becomes "03".
			for( int i=0; i<m_AilmentChara.cAilment.Length; i++ )
			{
// 無効フラグ確認.
				if( ( m_AilmentChara.cAilment[i] == null ) || !m_AilmentChara.cAilment[i].bUsed ) continue;

				int	nAilmentType = m_AilmentChara.cAilment[i].nType;
				if( nAilmentType != j ) continue;
// 有効な異常で、表示上限内のインデックスを保持
				m_AilmentStatusID[nAilmentSetPos]	= i;
				nAilmentLife					= m_AilmentChara.cAilment[m_AilmentStatusID[nAilmentSetPos]].nLife;
				UnityUtil.SetUILabelValue( m_AilmentBalloonText[nAilmentSetPos], nAilmentLife.ToString( "00" ) );
			}

			// Any placed slot clears bAilmentEnable, which decides the empty label below.
			bAilmentEnable						= false;
			UnityUtil.SetObjectEnabledOnce( m_AilmentButtonSet[nAilmentSetPos], true );

			nAilmentSetPos++;
			// Stops once every slot is used; any remaining flagged types are not shown.
			if( nAilmentSetPos >= m_AilmentButtonSet.Length ) break;
		}

//	情報セットがない場合は本来無しでいいが、削除するのを避けたいので非表示.
		if( bAilmentEnable )
		{
			UnityUtil.SetObjectEnabledOnce( m_AilmentDetailObj[AILMENT_LABEL_EMPTY], true );
		}
		else
		{
			UnityUtil.SetObjectEnabledOnce( m_AilmentDetailObj[AILMENT_LABEL_EMPTY], false );
		}
	}

	/// <summary>
	/// Runs each frame on the status page. When a touch is released on an ailment button, that
	/// slot's cAilment entry is looked up in the status-ailment master data and its name, detail
	/// and turn line are written to the detail labels; the previous selection's icon goes gray and
	/// the new one white. Releasing on the button already selected returns without rewriting
	/// anything.
	/// </summary>
	private void CheckSwitchButton()
	{
		if( m_AilmentChara == null ) return;
		MasterDataStatusAilmentParam	cAilmentData	= null;
		string							sTurn			= string.Empty;

		for( int i=0; i<m_AilmentButton.Length; i++ )
		{
			if( m_AilmentButton[i] == null ) continue;

			if( ( Input2DManager.Instance != null ) && ( Input2DManager.Instance.m_TouchObjectRelease != null ) && ( Input2DManager.Instance.m_TouchObjectRelease == m_AilmentButton[i] ) )
			{
				if( i == m_TouchButton ) return;

				cAilmentData	= MasterDataUtil.GetMasterDataStatusAilmentParam( m_AilmentChara.cAilment[m_AilmentStatusID[i]].nMasterDataStatusAilmentID );
				// The localized turn-count text is wrapped in "<< " and " >>" and used as the
				// format string, with the two-digit remaining turns passed as its argument.
				sTurn			= string.Format( "<< " + GameTextUtil.GetText( "WORD_TURN_COUNT" ) + " >>", m_AilmentChara.cAilment[m_AilmentStatusID[i]].nLife.ToString( "00" ) );

				UnityUtil.SetUILabelValue( m_AilmentDetailObj[AILMENT_LABEL_NAME], cAilmentData.name );
				UnityUtil.SetUILabelValue( m_AilmentDetailObj[AILMENT_LABEL_EXPLAN], cAilmentData.detail );
				UnityUtil.SetUILabelValue( m_AilmentDetailObj[AILMENT_LABEL_TURN], sTurn );

				if( m_TouchButton >= 0 )
				{
					UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( m_AilmentButton[m_TouchButton], "Icon" ), m_ColorGray );
				}

				UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( m_AilmentButton[i], "Icon" ), m_ColorWhite );
				m_TouchButton		= i;

				return;
			}
		}
	}

	/// <summary>
	/// Returns one member's attack after four factor groups are applied to m_CharaPow: leader
	/// skills, passive skills, link passive skills and status-ailment offence rates. Each group
	/// starts at 1.0 and folds in its rates through InGameUtil.AvoidErrorMultiple, then the attack
	/// folds in the groups in that order and is cast to int, so 1234.9 becomes 1234.
	/// </summary>
	private int GetAttackCorrection( CharaOnce chara, int ailmentID )
	{
		float	fLeaderBuf		= 1.0f;
		float	fPassiveBuf		= 1.0f;
		float	fLinkPassiveBuf	= 1.0f;
		float	fAilmentBuf		= 1.0f;
		float	fAtk			= chara.m_CharaPow;

		// Leader rates come from party slot 0 and from slot MAX_PLAYER_CHARA_SLOT - 1, for the
		// damage rate, colour and hands checks alike.
		fLeaderBuf		= InGameUtil.AvoidErrorMultiple( fLeaderBuf, InGameUtil.GetLeaderSkillDamageRate( 0, chara, 0 ) );
		fLeaderBuf		= InGameUtil.AvoidErrorMultiple( fLeaderBuf, InGameUtil.GetLeaderSkillDamageRate( GlobalDefine.MAX_PLAYER_CHARA_SLOT - 1, chara, 0 ) );
		fLeaderBuf		= InGameUtil.AvoidErrorMultiple( fLeaderBuf, InGameUtil.GetLeaderSkillDamageUPColor( 0 ) );
		fLeaderBuf		= InGameUtil.AvoidErrorMultiple( fLeaderBuf, InGameUtil.GetLeaderSkillDamageUPColor( GlobalDefine.MAX_PLAYER_CHARA_SLOT - 1 ) );
		fLeaderBuf		= InGameUtil.AvoidErrorMultiple( fLeaderBuf, InGameUtil.GetLeaderSkillDamageUPHands( 0 ) );
		fLeaderBuf		= InGameUtil.AvoidErrorMultiple( fLeaderBuf, InGameUtil.GetLeaderSkillDamageUPHands( GlobalDefine.MAX_PLAYER_CHARA_SLOT - 1 ) );

		// Starts at 5 and is passed by reference through the floor-panel, element-count and
		// hands-count checks of both passive groups, so whatever one call leaves in it is what the
		// next call receives.
		int	nFieldDamageRate	= 5;
		fPassiveBuf		= InGameUtil.AvoidErrorMultiple( fPassiveBuf, InGameUtil.PassiveChkSkillDamageRate( chara, 0, ESKILLTYPE.ePASSIVE ) );
		fPassiveBuf		= InGameUtil.AvoidErrorMultiple( fPassiveBuf, InGameUtil.PassiveChkKindKillerAtk( chara, ESKILLTYPE.ePASSIVE ) );
		fPassiveBuf		= InGameUtil.AvoidErrorMultiple( fPassiveBuf, InGameUtil.PassiveChkDamageUPFloorPanel( ref nFieldDamageRate, ESKILLTYPE.ePASSIVE, 0 ) );
		fPassiveBuf		= InGameUtil.AvoidErrorMultiple( fPassiveBuf, InGameUtil.PassiveChkDamageUPElemNum( ref nFieldDamageRate, ESKILLTYPE.ePASSIVE, 0 ) );
		fPassiveBuf		= InGameUtil.AvoidErrorMultiple( fPassiveBuf, InGameUtil.PassiveChkDamageUPHandsNum( ref nFieldDamageRate, ESKILLTYPE.ePASSIVE, 0 ) );

		// Link chara ID for the link passive checks; 0 when the member has no link.
		uint	uLinkid = 0;
		if( chara.m_LinkParam != null )
			uLinkid = chara.m_LinkParam.m_CharaID;

		fLinkPassiveBuf	= InGameUtil.AvoidErrorMultiple( fLinkPassiveBuf, InGameUtil.PassiveChkSkillDamageRate( chara, 0, ESKILLTYPE.eLINKPASSIVE ) );
		fLinkPassiveBuf	= InGameUtil.AvoidErrorMultiple( fLinkPassiveBuf, InGameUtil.PassiveChkKindKillerAtk( chara, ESKILLTYPE.eLINKPASSIVE ) );
		fLinkPassiveBuf	= InGameUtil.AvoidErrorMultiple( fLinkPassiveBuf, InGameUtil.PassiveChkDamageUPFloorPanel( ref nFieldDamageRate, ESKILLTYPE.eLINKPASSIVE, uLinkid ) );
		fLinkPassiveBuf	= InGameUtil.AvoidErrorMultiple( fLinkPassiveBuf, InGameUtil.PassiveChkDamageUPElemNum( ref nFieldDamageRate, ESKILLTYPE.eLINKPASSIVE, uLinkid ) );
		fLinkPassiveBuf	= InGameUtil.AvoidErrorMultiple( fLinkPassiveBuf, InGameUtil.PassiveChkDamageUPHandsNum( ref nFieldDamageRate, ESKILLTYPE.eLINKPASSIVE, uLinkid ) );

		// Ailment rates: an overall offence rate, one for the member's element, and one each for
		// its main and sub kind.
		fAilmentBuf		= InGameUtil.AvoidErrorMultiple( fAilmentBuf, StatusAilmentUtil.GetOffenceRate( ailmentID ) );
		fAilmentBuf		= InGameUtil.AvoidErrorMultiple( fAilmentBuf, StatusAilmentUtil.GetOffenceElementRate( ailmentID, chara.m_CharaMasterDataParam.element ) );
		fAilmentBuf		= InGameUtil.AvoidErrorMultiple( fAilmentBuf, StatusAilmentUtil.GetOffenceKindRate( ailmentID, chara.kind ) );
		fAilmentBuf		= InGameUtil.AvoidErrorMultiple( fAilmentBuf, StatusAilmentUtil.GetOffenceKindRate( ailmentID, chara.kind_sub ) );

		fAtk			= InGameUtil.AvoidErrorMultiple( fAtk, fLeaderBuf );
		fAtk			= InGameUtil.AvoidErrorMultiple( fAtk, fPassiveBuf );
		fAtk			= InGameUtil.AvoidErrorMultiple( fAtk, fLinkPassiveBuf );
		fAtk			= InGameUtil.AvoidErrorMultiple( fAtk, fAilmentBuf );

		return ( int )fAtk;
	}

	/// <summary>
	/// Returns the window to its closed layout: base page on, ailment page off, and any highlighted
	/// ailment icon back to gray with the selection cleared. Unity also calls a MonoBehaviour
	/// method with this name in the editor when the component is added or reset.
	/// </summary>
	void Reset()
	{
		UnityUtil.SetObjectEnabledOnce( m_InfoList[INFO_LIST_BASE], true );
		UnityUtil.SetObjectEnabledOnce( m_InfoList[INFO_LIST_AILMENT], false );

		if( m_TouchButton >= 0 )
		{
			UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( m_AilmentButton[m_TouchButton], "Icon" ), m_ColorGray );
		}

		m_TouchButton		= -1;
	}

// ステートメソッド.
	void ChangeState( ESTATE eState )
	{
		// Switching to the current state does nothing. Otherwise the old page's exit runs before
		// m_eState changes and the new page's enter after; eSTATE_NULL has neither, so a close
		// runs only an exit and an opening only an enter.
		if( eState == m_eState ) return;

		switch( m_eState )
		{
		case ESTATE.eSTATE_PAGE_PARTY:
			State_PagePartyExit();
			break;

		case ESTATE.eSTATE_PAGE_STATUS:
			State_PageStatusAilmentExit();
			break;
		}
		
		m_eState = eState;

		switch( m_eState )
		{
		case ESTATE.eSTATE_PAGE_PARTY:
			State_PagePartyEnter();
			break;

		case ESTATE.eSTATE_PAGE_STATUS:
			State_PageStatusAilmentEnter();
			break;
		}
	}

	// パーティページ開始.
	void State_PagePartyEnter()
	{
		// Each page's enter and exit touch only their own tab and info list, so the exit and enter
		// pair run by ChangeState swaps one page for the other.
		UnityUtil.SetObjectEnabledOnce( m_InfoList[INFO_LIST_BASE], true );

		// タブ色設定.
		UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( gameObject, "Title" ), GameTextUtil.GetText( "WORD_PARTY" ) );
		UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_party" ), "Button" ), m_ColorWhite );
		UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_party" ), "Text" ), m_ColorWhite );

	}

	// パーティページ終了.
	void State_PagePartyExit()
	{
		UnityUtil.SetObjectEnabledOnce( m_InfoList[INFO_LIST_BASE], false );

		UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_party" ), "Button" ), m_ColorGrayTab );
		UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_party" ), "Text" ), m_ColorGray );
	}
	
	/// <summary>
	/// The party page's content is written during first-pass setup, so it has no per-frame work.
	/// </summary>
	void State_PagePartyUpdate()
	{
	}

	// ステータス異常ページ開始.
	void State_PageStatusAilmentEnter()
	{
		// The detail labels are cleared on every entry, so the page shows no ailment text until a
		// button is tapped.
		UnityUtil.SetObjectEnabledOnce( m_InfoList[INFO_LIST_AILMENT], true );
		UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( gameObject, "Title" ), GameTextUtil.GetText( "PARTYWINDOW_TITLE_STATUS" ) );
		UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_status" ), "Button" ), m_ColorWhite );
		UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_status" ), "Text" ), m_ColorWhite );

		UnityUtil.SetUILabelValue( m_AilmentDetailObj[AILMENT_LABEL_NAME], string.Empty );
		UnityUtil.SetUILabelValue( m_AilmentDetailObj[AILMENT_LABEL_EXPLAN], string.Empty );
		UnityUtil.SetUILabelValue( m_AilmentDetailObj[AILMENT_LABEL_TURN], string.Empty );
	}

	// ステータス異常ページ終了.
	void State_PageStatusAilmentExit()
	{
		// Hides the ailment page and returns its tab to the gray colours Start gave it.
		UnityUtil.SetObjectEnabledOnce( m_InfoList[INFO_LIST_AILMENT], false );

		UnityUtil.SetUISpriteColor( UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_status" ), "Button" ), m_ColorGrayTab );
		UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( UnityUtil.GetChildNode( gameObject, "tab_status" ), "Text" ), m_ColorGray );
	}
	
	void State_PageStatusAilmentUpdate()
	{
		CheckSwitchButton();
	}
}
