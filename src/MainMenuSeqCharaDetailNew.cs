/*
 * Plays a character reveal on this menu page: once the character's mesh asset bundle is cached or
 * downloaded, it shows the mesh, brings in a rarity panel, lights one star per rarity level, then
 * takes the panel out and requests the detail page. PageSwitchEventEnableBefore returns true while
 * the bundle loads and false once it is ready. PageSwitchSetting then resolves the character from
 * MainMenuParam.m_CharaDetailCharaID and resets the step machine. Update runs steps 0 to 5 in
 * order. Each ExecStep method does one-time setup while m_WorkStepTriger is set, then polls until
 * it advances m_WorkStep.
 */
using UnityEngine;

//	MainMenuSeq_CharaDetailNew
public class MainMenuSeqCharaDetailNew : MainMenuSeq
{
	//	ワークシーケンス
	private const int    STEP_000_START     = 0;
	private const int    STEP_010_LOGO_IN   = 1;
	private const int    STEP_015_RARE_IN   = 2;
	private const int    STEP_018_WAIT      = 3;
	private const int    STEP_020_LOGO_OUT  = 4;
	private const int    STEP_999_MAX       = 5;

	//	関連オブジェクト
	private const int    OBJECT_CHARA_MESH  = 0;
	private const int    OBJECT_RARE_ANIM   = 1;
	private const int    OBJECT_MAX         = 8;

	/// <summary>
	/// Star indices double as rarity levels: master-data rare 0 maps to RARE_1, and every star up
	/// to and including that index is lit.
	/// </summary>
	private const int    RARE_1             = 0;
	private const int    RARE_2             = 1;
	private const int    RARE_3             = 2;
	private const int    RARE_4             = 3;
	private const int    RARE_5             = 4;
	private const int    RARE_6             = 5;
	private const int    RARE_MAX           = 6;

	/// <summary>
	/// Layout slots registered with m_LayoutRare in Start: EMPTY is requested at start and for the
	/// out transition, ACTIVE for the in transition.
	/// </summary>
	private const int    LAYER_RARE_EMPTY   = 0;
	private const int    LAYER_RARE_ACTIVE  = 1;
	private const int    LAYER_RARE_MAX     = 2;

	/// <summary>
	/// Non-null only while a download started by PageSwitchEventEnableBefore is pending; it goes
	/// back to null once every request has left the loading states.
	/// </summary>
	private TemplateList< AssetBundleResource >	m_AssetResourceList = null;			//	アセットバンドルリソース管理

	/// <summary>
	/// Resolved in PageSwitchSetting; its rare field decides how many stars light and which voice
	/// plays, and its fix_id selects the mesh.
	/// </summary>
	MasterDataParamChara m_CharaMasterData   = null;

	/// <summary>
	/// Added to the CharaMesh child on the first activation and reused afterwards; its previous
	/// mesh is destroyed at each activation before the new ID is set.
	/// </summary>
	private AssetAutoSetCharaMesh m_AssetAutoSet = null;

	/// <summary>
	/// Sized by OBJECT_MAX, but Start fills only the CharaMesh and LayerRareAnim slots.
	/// </summary>
	private GameObject[]		m_ObjectRefer    = new GameObject[ OBJECT_MAX ];
	private GameObject[]		m_ObjectRare     = new GameObject[ RARE_MAX   ];
	/// <summary>
	/// Parallel to m_ObjectRare: each entry is the AnimationClipShot on the star object at the same
	/// index.
	/// </summary>
	private AnimationClipShot[]	m_ObjectRareAnim = new AnimationClipShot[ RARE_MAX ];

	/// <summary>
	/// m_WorkStep indexes the STEP_ constants, which must stay consecutive because each step
	/// advances with ++. The count tracks stars lit in step 015 and the delta tracks seconds in
	/// step 018. The trigger is true only on the first Update of a step, and Update resets all
	/// three on every step change.
	/// </summary>
	private uint      m_WorkStep           = 0;
	private uint      m_WorkStepCount      = 0;
	private float     m_WorkStepDelta      = 0;
	private bool      m_WorkStepTriger     = true;

	private LayoutSwitchManager m_LayoutRare;

	//	領域確保されたタイミングで呼ばれる//
	protected override void Start()
	{
		base.Start();

		m_ObjectRefer[OBJECT_CHARA_MESH]  = UnityUtil.GetChildNode( gameObject, "CharaMesh" );
		m_ObjectRefer[OBJECT_RARE_ANIM]   = UnityUtil.GetChildNode( gameObject, "LayerRareAnim" );

		m_ObjectRare[0] = UnityUtil.GetChildNode( gameObject, "StarRare1Pos", "StarRareAnim" );
		m_ObjectRare[1] = UnityUtil.GetChildNode( gameObject, "StarRare2Pos", "StarRareAnim" );
		m_ObjectRare[2] = UnityUtil.GetChildNode( gameObject, "StarRare3Pos", "StarRareAnim" );
		m_ObjectRare[3] = UnityUtil.GetChildNode( gameObject, "StarRare4Pos", "StarRareAnim" );
		m_ObjectRare[4] = UnityUtil.GetChildNode( gameObject, "StarRare5Pos", "StarRareAnim" );
		m_ObjectRare[5] = UnityUtil.GetChildNode( gameObject, "StarRare6Pos", "StarRareAnim" );

		m_ObjectRareAnim[0] = m_ObjectRare[0].GetComponent<AnimationClipShot>();
		m_ObjectRareAnim[1] = m_ObjectRare[1].GetComponent<AnimationClipShot>();
		m_ObjectRareAnim[2] = m_ObjectRare[2].GetComponent<AnimationClipShot>();
		m_ObjectRareAnim[3] = m_ObjectRare[3].GetComponent<AnimationClipShot>();
		m_ObjectRareAnim[4] = m_ObjectRare[4].GetComponent<AnimationClipShot>();
		m_ObjectRareAnim[5] = m_ObjectRare[5].GetComponent<AnimationClipShot>();

		// Two layout slots are registered, and EMPTY is requested first so the panel starts in its
		// out state.
		m_LayoutRare = gameObject.AddComponent<LayoutSwitchManager>();
		m_LayoutRare.SetLayoutMax( LAYER_RARE_MAX );
		m_LayoutRare.SetLayoutSwitch( LAYER_RARE_EMPTY,	UnityUtil.GetChildNode( gameObject, "LayerRareEmpty" ),	false,	null,	typeof( MainMenuDialogSeqWait ) );
		m_LayoutRare.SetLayoutSwitch( LAYER_RARE_ACTIVE,	UnityUtil.GetChildNode( gameObject, "LayerRare" ),	false,	null,	typeof( MainMenuDialogSeqWait ) );
		m_LayoutRare.AddSwitchRequest( LAYER_RARE_EMPTY,	false );
	}

	//**************************************************
	//Updata
	//**************************************************
	public void Update()
	{
		if( m_LayoutRare != null )
		{
			// Issued from Update rather than Start, and repeated each frame until m_LayoutStartOK
			// reads true.
			if( m_LayoutRare.m_LayoutStartOK == false )
			{
				m_LayoutRare.SetLayoutStartOK();
			}
		}

		//	ページ切り替え更新
		if ( PageSwitchUpdate() == false )
		{
			// Steps run only while PageSwitchUpdate returns true; the layout start above still
			// runs when it returns false.
			return;
		}

		// Captured before dispatch so that a step change made by any ExecStep method can be
		// detected below.
		uint workStepOld = m_WorkStep;

		switch( m_WorkStep )
		{
		case STEP_000_START:
			ExecStep_000_Start();
			break;

		case STEP_010_LOGO_IN:
			ExecStep_010_LogoIn();
			break;

		case STEP_015_RARE_IN:
			ExecStep_015_RareIn();
			break;

		case STEP_018_WAIT:
			ExecStep_018_Wait();
			break;

		case STEP_020_LOGO_OUT:
			ExecStep_020_LogoOut();
			break;

		case STEP_999_MAX:
			ExecStep_999_Max();
			break;
		}

		// A changed step makes the next Update the new step's entry frame. Example: step 015 sets
		// m_WorkStep to 3, so the next frame runs ExecStep_018_Wait with m_WorkStepTriger true and
		// m_WorkStepDelta 0.
		if( m_WorkStep != workStepOld )
		{
			m_WorkStepTriger = true;
			m_WorkStepCount	 = 0;
			m_WorkStepDelta	 = 0;
		}
		else
		{
			m_WorkStepTriger = false;
		}
	}

	//**************************************************
	//	ページ切替え
	//**************************************************
	public override bool PageSwitchEventEnableBefore()
    {
		// The first call decides whether a download is needed; later calls poll the requests it
		// started.
		base.PageSwitchEventEnableBefore();

		//	リソースのロード
		if( m_AssetResourceList == null )
		{
			//	インゲームで使うメッシュだけロード( ロードリストに入ってくる時に設定 - 当面はセットするだけ )
			TemplateList< uint > loadList = new TemplateList< uint >();
			loadList.Add( MainMenuParam.m_CharaDetailCharaID );

			bool bChkLoadEnd = true;
			for( int i = 0; i < loadList.m_BufferSize; i++ )
			{
				if( Singleton< AssetBundleManager >.Instance.ChkVersionCache( AssetBundleUtil.GetCharaMeshAssetBundleName( loadList[ i ] ) ) == false )
				{
					bChkLoadEnd = false;
					break;
				}
			}

			// When every bundle is already in the version cache, no request is made and
			// m_AssetResourceList stays null, so the next call repeats this cache check.
			if( bChkLoadEnd == true )
			{
				//	キャッシュ内チェックの時点でロード済み
				return false;	//	false == ロード完了
			}

			Debug.Log( "Resource Download... " );

			//	キャッシュ外分のロード
			m_AssetResourceList = new TemplateList< AssetBundleResource >();
			// Requests are issued for every ID in the list, not only the uncached ones.
			for( int i = 0; i < loadList.m_BufferSize; i++ )
			{
				m_AssetResourceList.Add( AssetBundleUtil.RequestCharaMesh( loadList[ i ] ) );
			}

			// The loading indicator started here is finished only in the completion branch below.
			if( Singleton< LoadingManager >.Instance != null )
			{
				Singleton< LoadingManager >.Instance.RequestLoadingStart( LOADING_TYPE.ASSETBUNDLE );
			}

			return true;	//	true == ロード中
		}
		
		
		//	リソースロード中
		if( m_AssetResourceList != null )
		{
			//	ロード完了まで待つ
			bool bChkLoadContinue = false;
			for( int i = 0; i < m_AssetResourceList.m_BufferSize; i++ )
			{
				if( m_AssetResourceList[ i ] == null )
				{
					continue;
				}

				// Any entry still in LOAD_INIT or LOAD_LOADING keeps the page waiting; null
				// entries are ignored.
				if( m_AssetResourceList[ i ].m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT
				||	m_AssetResourceList[ i ].m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING )
				{
					bChkLoadContinue = true;
					break;
				}
			}

			if( bChkLoadContinue == true )
			{
				return true;	//	ロード中
			}

			// All requests are now in some other result step, so each is released and the list
			// reset to null, returning this method to its cache-check path.
			Debug.Log( "Resource Download Finish! " );

			//	リソースの解放
			for( int i = 0; i < m_AssetResourceList.m_BufferSize; i++ )
			{
				if( m_AssetResourceList[ i ] == null )
				{
					continue;
				}

				Singleton< AssetBundleManager >.Instance.ClearAssetBundleRequest( m_AssetResourceList[ i ] );
				m_AssetResourceList[ i ] = null;
			}
			m_AssetResourceList = null;

			if( Singleton< LoadingManager >.Instance != null )
			{
				Singleton< LoadingManager >.Instance.RequestLoadingFinish( LOADING_TYPE.ASSETBUNDLE );
			}

			return false;	//	ロード完了
		}

		//	リソースロード完了
		return false;	//	ロード完了
	}

	//	ページ切り替え時の設定
	protected override void PageSwitchSetting( bool bActive, bool bBack )
	{
		base.PageSwitchSetting( bActive, bBack );

		//	非活性は何もしない
		if( bActive == false )
		{
			return;
		}

		MainMenuFixPlayerParam.CaptionRequest( MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_NONE, null );
		MainMenuFixPlayerParam.CaptionUnitCutinRequest( MainMenuFixPlayerParam.CAPTION_CUTIN_TYPE.CUTIN_NONE, 0 );
		MainMenuFixPlayerParam.UnderMsgRequest( "" );

		if( m_AssetAutoSet != null )
		{
			m_AssetAutoSet.DestroyCharaMesh();
		}

		bool bChkError = false;

		m_CharaMasterData = MasterDataUtil.GetCharaParamFromID( MainMenuParam.m_CharaDetailCharaID );
		if( m_CharaMasterData == null )		//↑このタイミングで上書きされるので
		{
			Debug.LogError( "CharaDetail CharaID Error! - " + MainMenuParam.m_CharaDetailCharaID );
			bChkError = true;
		}

		if( bChkError == true )
		{
			// An unknown ID logs an error and switches back to the page stored in
			// m_CharaDetailBack without touching the step machine.
			Singleton< MainMenuManager >.Instance.AddSwitchRequest( MainMenuParam.m_CharaDetailBack, false, true );
			return;
		}

		// m_WorkStepCount is not reset here; Update zeroes it when step 000 advances to 010.
		m_WorkStep       = 0;
		m_WorkStepDelta  = 0;
		m_WorkStepTriger = true;

		if( m_AssetAutoSet == null )
		{
			m_AssetAutoSet = m_ObjectRefer[OBJECT_CHARA_MESH].AddComponent<AssetAutoSetCharaMesh>();
			m_AssetAutoSet.m_AssetBundleMeshScaleUp  = true;
			m_AssetAutoSet.m_AssetBundleMeshPosition = true;
		}

		m_AssetAutoSet.SetCharaID( m_CharaMasterData.fix_id, true );

		// All layouts and every star are switched off so that a repeat visit starts from a blank
		// panel before step 010 requests ACTIVE.
		m_LayoutRare.SetLayoutAllDisable();
		UnityUtil.SetObjectEnabled( m_ObjectRareAnim[0].gameObject, false );
		UnityUtil.SetObjectEnabled( m_ObjectRareAnim[1].gameObject, false );
		UnityUtil.SetObjectEnabled( m_ObjectRareAnim[2].gameObject, false );
		UnityUtil.SetObjectEnabled( m_ObjectRareAnim[3].gameObject, false );
		UnityUtil.SetObjectEnabled( m_ObjectRareAnim[4].gameObject, false );
		UnityUtil.SetObjectEnabled( m_ObjectRareAnim[5].gameObject, false );
	}

	void ExecStep_000_Start()
	{
		// Advances on its first frame, so step 010's entry work runs on the next Update.
		m_WorkStep++;

		//	イン
		SoundUtil.PlaySE( SEID.VOICE_INGAME_MM_UNIT_GET );
	}

	void ExecStep_010_LogoIn()
	{
		// The entry frame only requests the ACTIVE layout; completion is checked from the next
		// frame on.
		if( m_WorkStepTriger == true )
		{
			//	イン
			m_LayoutRare.AddSwitchRequest( LAYER_RARE_ACTIVE, false );

			SoundUtil.PlaySE( SEID.SE_MM_B04_RARE_START );
			return;
		}

		UnityUtil.SetObjectEnabledOnce( m_ObjectRareAnim[0].gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_ObjectRareAnim[1].gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_ObjectRareAnim[2].gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_ObjectRareAnim[3].gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_ObjectRareAnim[4].gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_ObjectRareAnim[5].gameObject, false );

		// Advances only after the ACTIVE layout is both active and done animating, which can take
		// many frames.
		if( m_LayoutRare.ChkLayoutActive( LAYER_RARE_ACTIVE ) == true )
		{
			if( m_LayoutRare.ChkLayoutAnimationFinish( LAYER_RARE_ACTIVE ) == true )
			{
				m_WorkStep++;
			}
		}
	}
	
	void ExecStep_015_RareIn()
	{
		// The entry frame hides every star, so lighting starts on the following frame with
		// m_WorkStepCount at 0.
		if( m_WorkStepTriger == true )
		{
			UnityUtil.SetObjectEnabled( m_ObjectRareAnim[0].gameObject, false );
			UnityUtil.SetObjectEnabled( m_ObjectRareAnim[1].gameObject, false );
			UnityUtil.SetObjectEnabled( m_ObjectRareAnim[2].gameObject, false );
			UnityUtil.SetObjectEnabled( m_ObjectRareAnim[3].gameObject, false );
			UnityUtil.SetObjectEnabled( m_ObjectRareAnim[4].gameObject, false );
			UnityUtil.SetObjectEnabled( m_ObjectRareAnim[5].gameObject, false );
			return;
		}

		// Waits while any star animation plays, so stars appear one at a time, each after the
		// previous one finishes.
		if( m_ObjectRareAnim[0].ChkAnimationPlaying() == true
		||	m_ObjectRareAnim[1].ChkAnimationPlaying() == true
		||	m_ObjectRareAnim[2].ChkAnimationPlaying() == true
		||	m_ObjectRareAnim[3].ChkAnimationPlaying() == true
		||	m_ObjectRareAnim[4].ChkAnimationPlaying() == true
		||	m_ObjectRareAnim[5].ChkAnimationPlaying() == true )
		{
			return;
		}

		int iStarIndex  = -1;
		int iCharaRare  = -1;

		// m_WorkStepCount picks the next star; a count of 6 or more leaves iStarIndex at -1.
		switch( m_WorkStepCount )
		{
		case 0:
			iStarIndex = RARE_1;
			break;

		case 1:
			iStarIndex = RARE_2;
			break;

		case 2:
			iStarIndex = RARE_3;
			break;

		case 3:
			iStarIndex = RARE_4;
			break;

		case 4:
			iStarIndex = RARE_5;
			break;

		case 5:
			iStarIndex = RARE_6;
			break;
		}

		if( m_CharaMasterData != null )
		{
			// A rare value from 0 to 5 maps to the highest star index to light. Any other value,
			// or missing master data, leaves -1, so no star lights.
			switch( m_CharaMasterData.rare )
			{
			case 0:
				iCharaRare  = RARE_1;
				break;

			case 1:
				iCharaRare  = RARE_2;
				break;

			case 2:
				iCharaRare  = RARE_3;
				break;

			case 3:
				iCharaRare  = RARE_4;
				break;

			case 4:
				iCharaRare  = RARE_5;
				break;

			case 5:
				iCharaRare  = RARE_6;
				break;
			}
		}

		// Example: rare 2 gives iCharaRare 2, so counts 0, 1 and 2 light RARE_1 to RARE_3 in turn.
		// At count 3, index 3 exceeds 2 and the step advances. The count grows without a step
		// change, so Update does not reset it.
		if( ( iStarIndex >= 0 && iStarIndex <= iCharaRare ) )
		{
			UnityUtil.SetObjectEnabled( m_ObjectRareAnim[iStarIndex].gameObject, true );
			m_ObjectRareAnim[iStarIndex].PlayAnimation( AnimationClipShot.SHOT_ANIM.PLAY );

			m_WorkStepCount++;

			SoundUtil.PlaySE( SEID.SE_MM_B05_RARE_STAR_PUT );
		}
		else
		{
			m_WorkStep++;
		}
	}

	void ExecStep_018_Wait()
	{
		// m_WorkStepDelta is zeroed by Update on entry, so this waits just over 0.3 seconds of
		// frame time after the last star.
		m_WorkStepDelta += Time.deltaTime;

		if( m_WorkStepDelta > 0.3f )
		{
			m_WorkStep++;
		}
	}

	void ExecStep_020_LogoOut()
	{
		// The entry frame requests the EMPTY layout and plays the end sound plus a voice chosen by
		// rare 0 to 5; any other rare value plays no voice.
		if( m_WorkStepTriger == true )
		{
			//	アウト
			m_LayoutRare.AddSwitchRequest( LAYER_RARE_EMPTY, false );

			SoundUtil.PlaySE( SEID.SE_MM_B06_RARE_END );

			if( m_CharaMasterData != null )
			{
				switch( m_CharaMasterData.rare )
				{
				case 0:
					SoundUtil.PlaySE( SEID.VOICE_INGAME_MM_UNIT_GET_1 );
					break;

				case 1:
					SoundUtil.PlaySE( SEID.VOICE_INGAME_MM_UNIT_GET_2 );
					break;

				case 2:
					SoundUtil.PlaySE( SEID.VOICE_INGAME_MM_UNIT_GET_3 );
					break;

				case 3:
					SoundUtil.PlaySE( SEID.VOICE_INGAME_MM_UNIT_GET_4 );
					break;

				case 4:
					SoundUtil.PlaySE( SEID.VOICE_INGAME_MM_UNIT_GET_5 );
					break;

				case 5:
					SoundUtil.PlaySE( SEID.VOICE_INGAME_MM_UNIT_GET_6 );
					break;
				}
			}
			return;
		}

		// Advances once the EMPTY layout is active and its animation has finished.
		if( m_LayoutRare.ChkLayoutActive( LAYER_RARE_EMPTY ) == true )
		{
			if( m_LayoutRare.ChkLayoutAnimationFinish( LAYER_RARE_EMPTY ) == true )
			{
				m_WorkStep++;
			}
		}
	}

	void ExecStep_999_Max()
	{
		// This step never changes m_WorkStep, so the request is issued on every Update that gets
		// past PageSwitchUpdate while in it.
		Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false );
	}
}
