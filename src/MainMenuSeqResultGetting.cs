/*
 * Drives the result page that shows the units gained from a quest. On activation it fills the
 * quest labels and rebuilds one panel per result unit inside the draggable grid, marking units
 * that are newly owned. A per-update state machine then steps from NONE to OPEN to END_WAIT. In
 * OPEN the panels play their gain animations one at a time, and after each new unit's animation it
 * requests the new-unit detail page. PageSwitchSetting resets the state that Update advances, but
 * a return via back keeps it, so the reveal resumes where it stopped. In END_WAIT the active
 * button appears, a long press on a panel opens its detail, and the button leaves for the friend
 * result or the next page.
 */
using System;
using UnityEngine;

public class MainMenuSeqResultGetting : MainMenuSeq
{
	//-----------------------------------------------------------
	//	リンク.
	//-----------------------------------------------------------
	private const int LINKER_BUTTON_ACTIVE		= 0;
	private const int LINKER_BUTTON_DISABLE		= 1;
	private const int LINKER_MAX				= 2;
	/// <summary>
	/// Button pair found by name in Start. Every code path here that touches them shows one and
	/// hides the other.
	/// </summary>
	GameObject[] m_ObjectLinker = new GameObject[LINKER_MAX];

	//-----------------------------------------------------------
	//	オブジェクト.
	//-----------------------------------------------------------
	private const int OBJECT_QUEST_NAME_AREA	= 0;
	private const int OBJECT_QUEST_NAME_MISSION	= 1;
	private const int OBJECT_QUEST_NAME_SERIAL	= 2;
	private const int OBJECT_MAX				= 3;
	/// <summary>
	/// Labels for area name, quest name and quest serial, filled in PageSwitchSetting from the
	/// master data for MainMenuParam.m_ResultQuestID.
	/// </summary>
	GameObject[] m_ObjectRefer = new GameObject[OBJECT_MAX];

	//-----------------------------------------------------------
	//	演出.
	//-----------------------------------------------------------
	private const int GETTING_SEQ_NONE			= 0;
	private const int GETTING_SEQ_OPEN			= 1;
	private const int GETTING_SEQ_END_WAIT		= 2;
	/// <summary>
	/// Holds one entry per element of MainMenuParam.m_ResultUnit. An entry whose unit lookup
	/// failed, or whose chara master data is missing, stays in the array without a built panel, so
	/// loops over it check its fields for null.
	/// </summary>
	GettingPanel[] m_GettingPanel;
	/// <summary>
	/// Current reveal state, dispatched on by Update. END_WAIT is the last state and is left only
	/// through page switches.
	/// </summary>
	int m_GettingSeq = GETTING_SEQ_NONE;
	/// <summary>
	/// True on the update right after m_GettingSeq changed, so a handler can run one-time setup
	/// when its state is entered. It starts true, and a fresh page setup sets it true again.
	/// </summary>
	bool m_GettingSeqTriger = true;
	float m_GettingDelta;
	/// <summary>
	/// Index of the panel whose animation was last started, or -1 before the first. The search for
	/// the next panel begins just after it.
	/// </summary>
	int m_GettingAccessNum;
	/// <summary>
	/// Index for which the new-unit detail check has already run. It lags m_GettingAccessNum until
	/// the started animation finishes, which makes the detail request fire once per revealed panel.
	/// </summary>
	int m_GettingAccessNumDetail;


	//-----------------------------------------------------------
	//	※C# ドラッグパネルキャッチ処理テスト.
	//-----------------------------------------------------------
	GameObject m_DraggablePanelObj = null;
	/// <summary>
	/// Added in Start to the draggable panel. Its m_DraggablePanelMoved flag is read in END_WAIT so
	/// that dragging the list is not taken as a long press on a panel.
	/// </summary>
	DraggablePanelMoveCheck m_DraggablePanelChk = null;
	/// <summary>
	/// Parent for the panel objects. Its UIGrid is repositioned after the panels are added.
	/// </summary>
	GameObject m_DraggableGlidObj = null;

	//-----------------------------------------------------------
	//	初期化.
	//-----------------------------------------------------------
	protected override void Start()
    {
		// 初期化.
		base.Start();

		//-----------------------------------------------------------
		//	リンク.
		//-----------------------------------------------------------
		m_ObjectLinker[LINKER_BUTTON_ACTIVE]      = UnityUtil.GetChildNode(gameObject, "ButtonOn");
		m_ObjectLinker[LINKER_BUTTON_DISABLE]     = UnityUtil.GetChildNode(gameObject, "ButtonOff");

		//-----------------------------------------------------------
		//	オブジェクト.
		//-----------------------------------------------------------
		m_ObjectRefer[OBJECT_QUEST_NAME_AREA]     = UnityUtil.GetChildNode(gameObject, "AreaNameValue");
		m_ObjectRefer[OBJECT_QUEST_NAME_MISSION]  = UnityUtil.GetChildNode(gameObject, "QuestNameValue");
		m_ObjectRefer[OBJECT_QUEST_NAME_SERIAL]   = UnityUtil.GetChildNode(gameObject, "QuestNameSerial");

		//-----------------------------------------------------------
		//	※C# ドラッグパネルキャッチ処理テスト.
		//-----------------------------------------------------------
		m_DraggableGlidObj					= UnityUtil.GetChildNode(gameObject, "UIGrid");
		m_DraggablePanelObj					= UnityUtil.GetChildNode(gameObject, "UIDraggablePanel");
		if( m_DraggablePanelObj != null )
		{
			// Added only when the panel object exists. END_WAIT checks it for null, so without it
			// the long-press detail never fires.
			m_DraggablePanelChk				= m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
	}
	
	//-----------------------------------------------------------
	//	更新.
	//-----------------------------------------------------------
	public void Update()
	{
		// ページ遷移更新.
		if( PageSwitchUpdate() == false )
		{
			// While PageSwitchUpdate returns false, the reveal sequence does not advance on that
			// update.
			return;
		}


		bool bRet = false;

		//-----------------------------------------------------------
		//	シーケンス更新.
		//-----------------------------------------------------------
		int iLastSeq = m_GettingSeq;
		switch( m_GettingSeq )
		{
		// Each handler may change m_GettingSeq. The new state's handler first runs on the
		// following update.
		case GETTING_SEQ_NONE:		bRet = GettingSeqNone();		break;
		case GETTING_SEQ_OPEN:		bRet = GettingSeqOpen();		break;
		case GETTING_SEQ_END_WAIT:	bRet = GettingSeqEndWait();		break;
		// An unknown state yields false, which takes the error path below.
		default: 					bRet = false;					break;
		}

		// 新規シーケンストリガー更新.
		if( iLastSeq != m_GettingSeq )
		{
			// Set after the handler has run, so the new state's handler sees true on its first
			// run, one update later.
			m_GettingSeqTriger = true;
		}
		else
		{
			m_GettingSeqTriger = false;
		}

		// エラー検出.
		if( bRet == false )
		{
			// All three handlers return true on every path, so only an out-of-range m_GettingSeq
			// leaves the page with the user error dialog.
			Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SWITCH_PAGE );
			DialogManager.Open1B( "ERROR_MSG_USER_TITLE" , "ERROR_MSG_USER" , "BTN_OK" , true );
		}
	}
	

	//-----------------------------------------------------------
	//	ページ切り替え時の設定.
	//-----------------------------------------------------------
	protected override void PageSwitchSetting( bool bActive , bool bBack )
	{
		// 親の処理を実行.
		base.PageSwitchSetting( bActive , bBack );

		// 非アクティブ時は処理なし.
		if( bActive == false )
		{
			// Nothing is rebuilt on deactivation. Panels persist until the next activation that is
			// not a back return destroys them.
			return;
		}

		// UI会話アナウンス.
		MainMenuFixPlayerParam.UnderMsgRequest( Singleton<GameTextManager>.Instance.GetText( "MM_UNDERMSG_RESULT_UNIT" ) );

		//-----------------------------------------------------------
		//	戻る設定.
		//-----------------------------------------------------------
		if( bBack == true )
		{
			// 演出中なら.
			if( m_GettingSeq == GETTING_SEQ_OPEN )
			{
				// ボタン状態表示設定.
				UnityUtil.SetObjectEnabled( m_ObjectLinker[LINKER_BUTTON_ACTIVE]  , false );
				// A back return during OPEN keeps the button disabled. The reveal then continues
				// from the stored indices, because the early return below skips the reset.
				UnityUtil.SetObjectEnabled( m_ObjectLinker[LINKER_BUTTON_DISABLE] , true );
			}

			// 演出終了なら.
			if( m_GettingSeq == GETTING_SEQ_END_WAIT )
			{
				// ボタン状態表示設定.
				UnityUtil.SetObjectEnabled( m_ObjectLinker[LINKER_BUTTON_ACTIVE]  , true );
				// After the reveal, a back return shows the active button directly. END_WAIT only
				// swaps the buttons when it is entered through the trigger, and that has already
				// happened.
				UnityUtil.SetObjectEnabled( m_ObjectLinker[LINKER_BUTTON_DISABLE] , false );
			}

			// 処理終了.
			return;
		}

		//-----------------------------------------------------------
		//	初期化.
		//-----------------------------------------------------------
		m_GettingSeq		    = GETTING_SEQ_NONE;
		// The index values set here are overwritten with -1 once OPEN is entered, because Update
		// raises the trigger after NONE switches to OPEN.
		m_GettingSeqTriger      = true;
		m_GettingDelta			= 0.0f;
		m_GettingAccessNum		= 0;
		m_GettingAccessNumDetail= 0;
		


		//-----------------------------------------------------------
		//	ボタン状態表示設定.
		//-----------------------------------------------------------
		UnityUtil.SetObjectEnabled( m_ObjectLinker[LINKER_BUTTON_ACTIVE]  , false );
		UnityUtil.SetObjectEnabled( m_ObjectLinker[LINKER_BUTTON_DISABLE] , true );


		//-----------------------------------------------------------
		//	クエスト中のエリア名とミッション名取得.
		//-----------------------------------------------------------
		MasterDataQuest		pQuestParam = null;
		MasterDataArea		pAreaParam  = null;
		// The area lookup needs the quest's area_id. A missing quest therefore leaves both the
		// quest and area labels holding their previous text.
		pQuestParam = MasterDataUtil.GetQuestParamFromID( MainMenuParam.m_ResultQuestID );
		if( pQuestParam != null )
		{
			pAreaParam = MasterDataUtil.GetAreaParamFromID( pQuestParam.area_id );
		}

		if( pQuestParam != null )
		{
			UnityUtil.SetUILabelValue( m_ObjectRefer[OBJECT_QUEST_NAME_MISSION], pQuestParam.quest_name );
		}

		if( pAreaParam != null )
		{
			UnityUtil.SetUILabelValue( m_ObjectRefer[OBJECT_QUEST_NAME_AREA], pAreaParam.area_name );
		}

		UInt32	uiSerialSM = 0;
		UInt32	uiSerialMM = 0;
		if( pQuestParam != null && pAreaParam != null )
		{
			// The serial label is set only when both master rows exist and the serial lookup
			// succeeds. Otherwise it keeps its old text.
			if( MasterDataUtil.GetQuestSerialNumber( pQuestParam.fix_id , pAreaParam.fix_id , ref uiSerialSM , ref uiSerialMM ) == true )
			{
				// Incremented before display, so a returned uiSerialSM of 0 is shown as 1 through
				// the RESULT_INFO_QUEST_SERIAL format text. uiSerialMM is not displayed.
				uiSerialSM ++;
				UnityUtil.SetUILabelValue( m_ObjectRefer[OBJECT_QUEST_NAME_SERIAL], String.Format( GameTextUtil.GetText("RESULT_INFO_QUEST_SERIAL") , uiSerialSM ) );
			}
		}
		

 		//-----------------------------------------------------------
 		//	パネル削除.
 		//-----------------------------------------------------------
 		if( m_GettingPanel != null )
 		{
 			// Each previous panel's objects are destroyed and their references cleared, then the
 			// array itself is dropped, so the rebuild below starts from nothing.
 			for( int i=0; i<m_GettingPanel.Length; i++ )
 			{
 				if( m_GettingPanel[i] != null )
 				{
 					GameObject.DestroyObject( m_GettingPanel[i].m_GettingPanelObj );
					GameObject.DestroyObject( m_GettingPanel[i].m_GettingPanelObjRare );
					GameObject.DestroyObject( m_GettingPanel[i].m_GettingPanelObjChara );
					GameObject.DestroyObject( m_GettingPanel[i].m_GettingPanelObjAnim );
					GameObject.DestroyObject( m_GettingPanel[i].m_GettingPanelNew );
					GameObject.DestroyObject( m_GettingPanel[i].m_GettingPanelPlus );
 					m_GettingPanel[i].m_GettingPanelObj       = null;
 					m_GettingPanel[i].m_GettingPanelObjRare   = null;
 					m_GettingPanel[i].m_GettingPanelObjChara  = null;
 					m_GettingPanel[i].m_GettingPanelObjAnim   = null;
 					m_GettingPanel[i].m_GettingPanelNew       = null;
 					m_GettingPanel[i].m_GettingPanelPlus      = null;
 				}
 			}
 			m_GettingPanel = null;
 		}
 		
		//-----------------------------------------------------------
 		//	表示情報の作成.
 		//-----------------------------------------------------------
		if( MainMenuParam.m_ResultUnit != null &&
			MainMenuParam.m_ResultUnit.Length > 0 )
		{
			// Sized from m_ResultUnit. A null or empty list leaves m_GettingPanel null, which OPEN
			// treats as nothing to reveal.
			m_GettingPanel = new GettingPanel[MainMenuParam.m_ResultUnit.Length];
			for( int i=0; i<m_GettingPanel.Length; i++ )
			{
				m_GettingPanel[i] = new GettingPanel();
				// A null result from SearchChara leaves this entry without a panel, and later
				// loops pass over it.
				m_GettingPanel[i].m_GettingUnit	= Singleton<UserDataAdmin>.Instance.SearchChara( MainMenuParam.m_ResultUnit[i] );
			}
		}
		
		//-----------------------------------------------------------
		//	パネル表示.
		//-----------------------------------------------------------
		if( m_GettingPanel != null )
		{
			for( int i=0; i<m_GettingPanel.Length; i++ )
			{
				if( m_GettingPanel[i] != null &&
					m_GettingPanel[i].m_GettingUnit != null )
				{
					// データを取得.
					MasterDataParamChara	pCharaParam = MasterDataUtil.GetCharaParamFromID( m_GettingPanel[i].m_GettingUnit.id );

					// データがなければ表示しない.
					if( pCharaParam == null )
					{
						Debug.LogError( "Chara MasterData None! - " + m_GettingPanel[i].m_GettingUnit.id );
						// A skipped entry keeps a null m_GettingUnitMasterData, which the OPEN
						// search uses to pass over it.
						continue;
					}

					// パネル生成.
					m_GettingPanel[i].m_GettingPanelObj        = GameObject.Instantiate( Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjGettingUnit ) as GameObject;
					m_GettingPanel[i].m_GettingPanelObjChara   = UnityUtil.GetChildNode( m_GettingPanel[i].m_GettingPanelObj , "GettingUnitChara" );
					m_GettingPanel[i].m_GettingPanelObjRare    = UnityUtil.GetChildNode( m_GettingPanel[i].m_GettingPanelObj , "GettingUnitRare" );
					m_GettingPanel[i].m_GettingPanelObjAnim    = UnityUtil.GetChildNode( m_GettingPanel[i].m_GettingPanelObj , "GettingUnitAnim" );
					m_GettingPanel[i].m_GettingPanelNew        = UnityUtil.GetChildNode( m_GettingPanel[i].m_GettingPanelObj , "GettingNew" );
					m_GettingPanel[i].m_GettingPanelPlus       = UnityUtil.GetChildNode( m_GettingPanel[i].m_GettingPanelObj , "GettingPlus" );
					m_GettingPanel[i].m_GettingNew             = false;
					// The animation component drives both the busy check and the reveal in OPEN.
					m_GettingPanel[i].m_GettingAnimation       = m_GettingPanel[i].m_GettingPanelObjAnim.GetComponent<AnimationClipGettingUnit>();
					// Stays -1 until OPEN starts this panel's reveal and sets it to 1.
					m_GettingPanel[i].m_GettingPanelSeq        = -1;
					m_GettingPanel[i].m_GettingUnitMasterData  = pCharaParam;

					// NEW判定.
					if( MainMenuParam.m_ResultPrevUnitGetFlag != null &&
						ServerDataUtil.ChkBitFlag( ref MainMenuParam.m_ResultPrevUnitGetFlag , m_GettingPanel[i].m_GettingUnitMasterData.fix_id ) == false )
					{
						// The unit is new when the previous-ownership bit for its chara fix_id was
						// clear. The bit is then set in MainMenuParam.m_ResultPrevUnitGetFlag.
						// Example: two result units with fix_id 10 and the bit clear; the first
						// gets the NEW badge, and the second finds the bit set and loses its
						// badge.
						m_GettingPanel[i].m_GettingNew         = true;
						ServerDataUtil.AddBitFlag( ref MainMenuParam.m_ResultPrevUnitGetFlag , m_GettingPanel[i].m_GettingUnitMasterData.fix_id );
					}
					else
					{
						// Also reached when m_ResultPrevUnitGetFlag is null. In that case no unit
						// is marked new, and no new-unit detail page opens during the reveal.
						GameObject.DestroyObject( m_GettingPanel[i].m_GettingPanelNew );
					}

					// 強化状況.
					if( m_GettingPanel[i].m_GettingUnit.add_hp == 0 &&
						m_GettingPanel[i].m_GettingUnit.add_pow == 0 )
					{
						// The plus badge stays only when add_hp or add_pow is non-zero.
						GameObject.DestroyObject( m_GettingPanel[i].m_GettingPanelPlus );
					}

					// レアリティスプライト.
					switch( m_GettingPanel[i].m_GettingUnitMasterData.rare )
					{
					// rare values 0 to 5 map to sprites rare01 to rare06. Any other value leaves
					// the template's sprite.
					case 0:	UnityUtil.SetUIAtlasSprite( m_GettingPanel[i].m_GettingPanelObjRare , "chara_icon_rare01" );	break;
					case 1:	UnityUtil.SetUIAtlasSprite( m_GettingPanel[i].m_GettingPanelObjRare , "chara_icon_rare02" );	break;
					case 2:	UnityUtil.SetUIAtlasSprite( m_GettingPanel[i].m_GettingPanelObjRare , "chara_icon_rare03" );	break;
					case 3:	UnityUtil.SetUIAtlasSprite( m_GettingPanel[i].m_GettingPanelObjRare , "chara_icon_rare04" );	break;
					case 4:	UnityUtil.SetUIAtlasSprite( m_GettingPanel[i].m_GettingPanelObjRare , "chara_icon_rare05" );	break;
					case 5:	UnityUtil.SetUIAtlasSprite( m_GettingPanel[i].m_GettingPanelObjRare , "chara_icon_rare06" );	break;
					}

					// アイコンスプライト.
					int iBg = MainMenuPartsCharaIcon.StatSetObjectIconAlpha( m_GettingPanel[i].m_GettingPanelObjChara , m_GettingPanel[i].m_GettingUnitMasterData , false );
					// The Z offset grows with the value StatSetObjectIconAlpha returns: a return
					// of 0 gives 1.0, and a return of 2 gives 3.0. It is applied to the chara
					// child after reparenting.
					float fZAdjust = ( 1.0f * (float)( iBg + 1 ) );
					
					// パネル移動.
					m_GettingPanel[i].m_GettingPanelObj.transform.parent        = m_DraggableGlidObj.transform;
					m_GettingPanel[i].m_GettingPanelObj.transform.localPosition = new Vector3( 0.0f , 0.0f , 0.0f );
					m_GettingPanel[i].m_GettingPanelObj.transform.localScale    = new Vector3( 1.0f , 1.0f , 1.0f );
					m_GettingPanel[i].m_GettingPanelObj.transform.localRotation = new Quaternion();
					m_GettingPanel[i].m_GettingPanelObjChara.transform.localPosition = new Vector3( 0.0f , 0.0f , fZAdjust );
                
					// パネルアクティブ.
					UnityUtil.SetObjectEnabled( m_GettingPanel[i].m_GettingPanelObj , true );
				}
			}

			//  更新.
			UIGrid pGrid = m_DraggableGlidObj.GetComponent<UIGrid>();
			if( pGrid )
			{
				// repositionNow asks the grid to lay out the panels that were just added.
				pGrid.repositionNow = true;
			}
		
			// ページサイズ調整.
			UnityUtil.SetDraggablePanelReset( m_DraggablePanelObj );
		}
	}

	
	//-----------------------------------------------------------
	//	演出用シーケンス更新.
	//-----------------------------------------------------------
	bool GettingSeqNone()
	{
		// 演出開始.
		m_GettingSeq = GETTING_SEQ_OPEN;

		// Always moves straight to OPEN. The trigger that Update raises makes OPEN reset its
		// indices on its first run.
		return true;
	}

	//-----------------------------------------------------------
	//	演出用シーケンス更新.
	//-----------------------------------------------------------
	bool GettingSeqOpen()
	{
		// 表示情報がなければ終了.
		if( m_GettingPanel == null )
		{
			// 演出終了.
			m_GettingSeq = GETTING_SEQ_END_WAIT;
			// With no result units there is nothing to reveal. END_WAIT then enables the button.
			return true;
		}
		
		// トリガーの時のみ.
		if( m_GettingSeqTriger == true )
		{
			// 値を初期化.
			m_GettingDelta = 0.0f;
			// -1 means no panel has been started yet. The search below then begins at index 0, and
			// the detail check skips itself because both values match.
			m_GettingAccessNum = -1;
			m_GettingAccessNumDetail = -1;
		}

		//-----------------------------------------------------------
		//	アニメの再生中を検知.
		//-----------------------------------------------------------
		bool bPlaying = false;
		for( int i=0; i<m_GettingPanel.Length; i++ )
		{
			if( m_GettingPanel[i] == null )
			{
				continue;
			}
			if( m_GettingPanel[i].m_GettingAnimation == null ||
				m_GettingPanel[i].m_GettingAnimation.ChkAnimationPlaying() == false )
			{
				continue;
			}
			bPlaying = true;
			break;
		}
		if( bPlaying == true )
		{
			// While any panel is still animating, everything else waits. The detail request and
			// the next reveal happen only once all animations have stopped.
			return true;
		}
		
		//-----------------------------------------------------------
		//	詳細要求.
		//-----------------------------------------------------------
		if( m_GettingAccessNumDetail != m_GettingAccessNum )
		{
			// 再生済み設定.
			m_GettingAccessNumDetail = m_GettingAccessNum;

			// Runs once per started panel, on the first idle update after its animation. Example:
			// after panel 0 finishes, the detail index goes from -1 to 0, and on later updates
			// both equal 0, so this block is skipped.
			if( m_GettingAccessNumDetail >= 0 )
			{
				// ユニット情報取得.
				ServerDataDefine.PacketStructUnit pUnitData = m_GettingPanel[m_GettingAccessNumDetail].m_GettingUnit;

				// データがあれば.
				if( pUnitData != null )
				{
					bool	bDetail = false;
					
					// Newユニットなら.
					if( m_GettingPanel[m_GettingAccessNumDetail].m_GettingNew == true )
					{
						bDetail = true;
					}

					if( bDetail == true )
					{
						// A new unit opens the new-unit detail page, with the back target set to
						// the result info page. Returning here skips the search, and the next
						// reveal follows once the page returns via back, since the two indices now
						// match.
						MainMenuParam.m_CharaDetailCharaLevel		= pUnitData.level;
						MainMenuParam.m_CharaDetailCharaID			= pUnitData.id;
						MainMenuParam.m_CharaDetailCharaExp			= pUnitData.exp;
						MainMenuParam.m_CharaDetailCharaAddPow		= pUnitData.add_pow;
						MainMenuParam.m_CharaDetailCharaAddHP		= pUnitData.add_hp;
						MainMenuParam.m_CharaDetailCharaLBSkillLV	= pUnitData.limitbreak_lv;
						MainMenuParam.m_CharaDetailBack				= MAINMENU_SEQ.SEQ_RESULT_INFO;
						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL_NEW );
						return true;
					}
				}
			}
		}

		//-----------------------------------------------------------
		//	再生アニメを検索.
		//-----------------------------------------------------------
		bool bFind = false;
		// The search starts after the last started index and skips entries without a unit or
		// master data. Example: with panels 0, 1 and 2, access at 0 and panel 1 lacking master
		// data, the next index is 2.
		for( int i=(m_GettingAccessNum+1); i<m_GettingPanel.Length; i++ )
		{
			if( m_GettingPanel[i] != null &&
				m_GettingPanel[i].m_GettingUnit != null &&
				m_GettingPanel[i].m_GettingUnitMasterData != null )
			{
				m_GettingAccessNum = i;
				bFind = true;
				break;
			}
		}

		// 新規要素がなければ.
		if( bFind == false )
		{
			// Every panel has been revealed or skipped, so the state moves to END_WAIT, whose
			// trigger shows the active button.
			m_GettingSeq = GETTING_SEQ_END_WAIT;
			return true;
		}

		//-----------------------------------------------------------
		//	再生アニメ別アニメ設定.
		//-----------------------------------------------------------
		if( m_GettingAccessNum >= 0 &&
			m_GettingAccessNum < m_GettingPanel.Length &&
			m_GettingPanel[m_GettingAccessNum]                       != null &&
			m_GettingPanel[m_GettingAccessNum].m_GettingUnitMasterData != null )
		{
			// ガチャエフェクト.
			GameObject pEffectObj = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare1;
			
			// 再生判定.
			if( m_GettingPanel[m_GettingAccessNum].m_GettingNew == false )
			{
				// A unit that is not new uses the first rarity's animation and effect, whatever
				// its rare value.
				pEffectObj = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare1;
				m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation( AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_1 );
			}
			else
			{
				// アニメ指定.
				switch( m_GettingPanel[m_GettingAccessNum].m_GettingUnitMasterData.rare )
				{
				// A new unit picks its animation and effect by rare 0 to 5. Another rare value
				// plays no animation and keeps the rare-1 effect, so the next update finds nothing
				// playing and moves on.
				case 0:	m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation( AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_1 );	break;
				case 1:	m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation( AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_2 );	break;
				case 2:	m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation( AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_3 );	break;
				case 3:	m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation( AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_4 );	break;
				case 4:	m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation( AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_5 );	break;
				case 5:	m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation( AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_6 );	break;
				}

				// アニメ指定.
				switch( m_GettingPanel[m_GettingAccessNum].m_GettingUnitMasterData.rare )
				{
				case 0:	pEffectObj = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare1;	break;
				case 1:	pEffectObj = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare2;	break;
				case 2:	pEffectObj = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare3;	break;
				case 3:	pEffectObj = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare4;	break;
				case 4:	pEffectObj = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare5;	break;
				case 5:	pEffectObj = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare6;	break;
				}
			}
			
			// Effect再生.
			if( pEffectObj != null )
			{
				// The effect appears at the panel's world x and y but at the z of the EffectPos
				// child, and only if that child is found.
				GameObject	pPosObj		= UnityUtil.GetChildNode( gameObject , "EffectPos" );
				Vector3		vEffectPos;
				if( pPosObj != null )
				{
					vEffectPos = m_GettingPanel[m_GettingAccessNum].m_GettingPanelObj.transform.position;
					vEffectPos.z = pPosObj.transform.position.z;
					Singleton<EffectManager>.Instance.CreateEffect2D( ref vEffectPos , pEffectObj , gameObject );
				}
			}

			// パネル再生アニメ設定.
			m_GettingPanel[m_GettingAccessNum].m_GettingPanelSeq = 1;
		}
		else
		{
			m_GettingSeq = GETTING_SEQ_END_WAIT;
			return true;
		}

		return true;
	}

	//-----------------------------------------------------------
	//	演出終了待ち.
	//-----------------------------------------------------------
	bool GettingSeqEndWait()
	{
		// 状態を切り替えた時のみ処理.
		if( m_GettingSeqTriger == true )
		{
			// ボタンエフェクトの設定.
			Vector3 vEffectPos = m_ObjectLinker[LINKER_BUTTON_ACTIVE].transform.position;
			// Runs once on entry: an effect at the active button, then the button swap.
			Singleton<EffectManager>.Instance.CreateEffect2D( ref vEffectPos , Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveM , gameObject );

			// ボタン状態表示設定.
			UnityUtil.SetObjectEnabled( m_ObjectLinker[LINKER_BUTTON_ACTIVE]  , true );
			UnityUtil.SetObjectEnabled( m_ObjectLinker[LINKER_BUTTON_DISABLE] , false );
		}

		bool bBonusGet = false;

		// パネル確認.
		if( bBonusGet == false )
		{
			// パネルがタッチされた.
			// ※押しながら処理を捌く.
			if( Input2DManager.Instance.m_LongPressObject != null &&
				m_DraggablePanelChk                       != null &&
				m_DraggablePanelChk.m_DraggablePanelMoved == false &&
				m_GettingPanel != null )
			{
				// A long press counts only while the draggable panel has not moved, and the
				// pressed object must be a panel's root object.
				for( int i=0; i<m_GettingPanel.Length; i++ )
				{
					if( m_GettingPanel[i] == null ||
						m_GettingPanel[i].m_GettingUnit == null ||
						m_GettingPanel[i].m_GettingPanelObj == null  )
					{
						continue;
					}

					if( m_GettingPanel[i].m_GettingPanelObj == Input2DManager.Instance.m_LongPressObject )
					{
						// SE再生.
						SoundUtil.PlaySE( SEID.SE_MENU_OK );

						ServerDataDefine.PacketStructUnit pUnitData = m_GettingPanel[i].m_GettingUnit;
						MainMenuParam.m_CharaDetailCharaLevel		= pUnitData.level;
						MainMenuParam.m_CharaDetailCharaID			= pUnitData.id;
						MainMenuParam.m_CharaDetailCharaExp			= pUnitData.exp;
						MainMenuParam.m_CharaDetailCharaAddPow		= pUnitData.add_pow;
						MainMenuParam.m_CharaDetailCharaAddHP		= pUnitData.add_hp;
						MainMenuParam.m_CharaDetailCharaLBSkillLV	= pUnitData.limitbreak_lv;
						MainMenuParam.m_CharaDetailBack				= MAINMENU_SEQ.SEQ_RESULT_INFO;
						// Opens the regular detail page, not the new-unit page used during the
						// reveal. Returning here skips the button check on this update.
						Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL );
						return true;
					}
				}
			}
		}
		
		// ボタン押下判定.
		if( Input2DManager.Instance != null &&
			Input2DManager.Instance.m_TouchObjectTriger != null &&
			Input2DManager.Instance.m_TouchInputTriger == true &&
			Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[LINKER_BUTTON_ACTIVE] )
		{
			// 友達にリザルトを表示させるかの処理.
			if( MainMenuParam.m_ResultPrevFriend != null &&
				MainMenuParam.m_ResultPrevFriend.user_id != 0 )
			{
				// 友達リザルトシーケンスに移動.
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_RESULT_FRIEND );
				// Both branches play the same sound. Only the target page differs, chosen by
				// whether m_ResultPrevFriend has a non-zero user_id.
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
			}
			else
			{
				// リザルトを終了.
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SWITCH_PAGE );
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
			}
			
			//-----------------------------------------------------------
			//	Game Center 実績解除.
			//-----------------------------------------------------------
			MainMenuAchievement.GameCenterUnlockUnit();
		}
		
		// Always true, so Update never reaches its error path from this state.
		return true;
	}
}
