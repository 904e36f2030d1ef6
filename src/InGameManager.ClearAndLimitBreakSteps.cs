/*
 * Runs the game-loop steps that follow a floor or quest clear, the limit-break skill sequence and
 * the party skill window. Each StepFunc method is called repeatedly for the current step. It does
 * its entry work inside the m_InGameStepTriger block. It returns eINGAME_STEP_MAX while something
 * is still playing or awaiting a touch, and another step value to move on, often the next entry of
 * m_InGameStepArray. State such as m_BGMPlayed, m_QuestFloor, m_PlayerCellX/Z and the LBS request
 * is shared between these steps. SkillWindowUpdate turns taps on the five party icons into open or
 * close requests, and CharaIconSelectOffset moves the icons to show the selection.
 */
using UnityEngine;
 
public partial class InGameManager : Singleton<InGameManager>
{
	/// <summary>
	/// On entry it shows the boss cut-in, stops the BGM and plays the alert SE, then waits until
	/// the cut-in animation ends and hides it. It then looks up a quest-build battle for the
	/// current floor's bossID. If one exists, it returns eINGAME_STEP_BATTLE_START, queuing the
	/// battle request first only when the boss is neither started nor killed. If none exists, it
	/// goes straight to stage clear.
	/// </summary>
	private EINGAME_STEP StepFuncClearBossBattle()
	{
		Singleton<InGameMenuManager>.Instance.CloseInGameMenu();
		if( m_InGameStepTriger == true )
		{
			// ボスコールカット表示
			if( Singleton<SceneObjReferGameMain>.Instance != null && Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBossAppear != null )
			{
				UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBossAppear, true );
			}			// 音声
			//フロア移動前にMissionBGMを再生してたフラグにセットしてるので、フラグfalseに戻す
			m_BGMPlayed = false;
			SoundUtil.StopBGM( true );
			SoundUtil.PlaySE( SEID.SE_BATTLE_BOSS_ALERT );
		}

		// 演出が済んでいるかのチェック
		if( Singleton<SceneObjReferGameMain>.Instance != null && Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBossAppearAnim != null )
		{
			// While the animation is playing this returns before any boss lookup, so the battle is
			// never queued during the cut-in. If the animation reference is null there is no wait
			// and the cut-in stays enabled.
			if( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBossAppearAnim.isPlaying )
			{
				return(EINGAME_STEP.eINGAME_STEP_MAX);
			}

			UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBossAppear, false );
		}

		// ボス情報があるかチェック
		int					nBossEnemyMasterID = 0;
		ServerDataDefine.PacketStructQuestBuildBattle	pQuestBuildBattle = null;

		// A null pQuestBuildBattle from this lookup is what sends the flow to
		// eINGAME_STEP_CLEAR_STAGE below.
		nBossEnemyMasterID = m_FieldFloor[ m_QuestFloor ].bossID;
		pQuestBuildBattle = InGameUtil.GetQuestBuildBattle( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, nBossEnemyMasterID );
		// ボスが起動済みかのチェック
		bool	bBossStart  = Singleton<FieldManager>.Instance.GetFieldBossStart( m_QuestFloor );
		bool	bBossKilled = Singleton<FieldManager>.Instance.GetFieldBossKilled( m_QuestFloor );
		if( pQuestBuildBattle != null )
		{
			// ボスBGM設定
			if( m_BGMPlayed == false )
			{
				// The m_BGMPlayed flag, reset in the entry block above, makes the boss BGM start
				// only once however often this step is polled.
				InGameUtil.PlayBGM( BGMManager.EBGM_ID.eBGM_3_1, false );
				m_BGMPlayed = true;
			}
			// ボスバトルができていないなら作成
			if( bBossStart == false && bBossKilled == false )
			{
				// Marking the boss as started right after queuing the request means a later call
				// on the same floor skips this block. bBossKilled keeps a defeated boss from being
				// queued again, while the step still returns BATTLE_START.
				Singleton<BattleReqManager>.Instance.BattleRequestAdd( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, pQuestBuildBattle, true, false, 0 );
				Singleton<FieldManager>.Instance.SetFieldBossStart( m_QuestFloor, true );
			}
			return(EINGAME_STEP.eINGAME_STEP_BATTLE_START);
		}

		return(EINGAME_STEP.eINGAME_STEP_CLEAR_STAGE);
	}

	/// <summary>
	/// Clears the restore parameter and saves on every call. On the last floor it also runs the
	/// quest-clear entry work and waits for the clear panel animation before releasing the clear
	/// effect. It then waits for all panel animations, disables the side-cell emphasis renderers
	/// and moves to the answer step. Non-final floors skip the clear block entirely.
	/// </summary>
	private EINGAME_STEP StepFuncClearStage()
	{
		Singleton<InGameMenuManager>.Instance.CloseInGameMenu();

		if( Singleton<SceneGoesParam>.Instance != null )
		{
			// This runs on every call of the step, not only on entry.
			Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore = null;
		}

		InGameUtil.SaveLocalData();

		// クリアチェック
		if( m_QuestFloor + 1 >= m_QuestFloorMax )
		{
			// ゲームクリア時の処理
			if( m_InGameStepTriger == true )
			{
				m_InGameClear = true;
				Singleton<InGameQuestData>.Instance.QuestComplete();	// クエスト進行状況をクリア状態
				// Saved again after QuestComplete so the local data records the completed state
				// rather than the one written at the top of the step.
				InGameUtil.SaveLocalData();								// ローカルデータ更新
				//クリアパネル表示ステップに切り替わった時にMissionBGMを再生してるため、
				//PlayBGM内のフラグを初期化しておく
				m_BGMPlayed = false;

				SoundUtil.StopBGM( false );
				SoundUtil.PlaySE( SEID.SE_STARGE_CLEAR );
				if( m_QuestClear != null )
				{
					UnityUtil.SetObjectEnabledOnce( m_QuestClear, true );
				}
				if( Singleton<EffectManager>.Instance != null )
				{
					Vector3	vPos = GlobalDefine.VECTOR_ZERO;
					// The effect object comes back through the ref field and is then placed at the
					// zero vector in local space. The null check covers a failed creation.
					Singleton<EffectManager>.Instance.CreateEffect2D( ref vPos, Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjGameClear, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera, ref m_GameObjEffStageClear );
					if( m_GameObjEffStageClear != null )
					{
						m_GameObjEffStageClear.m_cTrans.localPosition = vPos;
					}
				}
			}

			// クリアパネルのアニメ終了待機
			if( m_QuestClear != null && m_QuestClearAnim != null )
			{
				// With both references present the step holds here until the panel animation
				// stops, then hides the panel. If only m_QuestClear exists there is no wait.
				if( m_QuestClearAnim.isPlaying == false )
				{
					UnityUtil.SetObjectEnabledOnce( m_QuestClear, false );
				}
				else
				{
					return(EINGAME_STEP.eINGAME_STEP_MAX);
				}
			}
			// This runs on every call that gets past the wait, so the field is nulled after
			// release and later calls pass null.
			if( Singleton<EffectManager>.HasInstance )
			{
				Singleton<EffectManager>.Instance.ReleaseEffect( ref m_GameObjEffStageClear, true );
				m_GameObjEffStageClear = null;
			}
		}

		// パネルアニメ終了待ち
		if( PanelAnimAllFinishChk() == false )
		{
			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}

		// 先の見えないパネル用パネルのレンダー無効化
		if( m_bHasMeshSideCellEmphasis == true )
		{
			for( int i = 0, iMax = m_acMeshSideCellEmphasis.Length; i < iMax; i++ )
			{
				m_acMeshSideCellEmphasis[i].enabled = false;
			}
		}

		return(EINGAME_STEP.eINGAME_STEP_CLEAR_ANSWER);
	}

	private EINGAME_STEP StepFuncClearArea()
	{
		Singleton<InGameMenuManager>.Instance.CloseInGameMenu();

		return(EINGAME_STEP.eINGAME_STEP_MAX);
	}

	/// <summary>
	/// Reveals the answers by flipping enabled, front-facing cards one at a time, paced by
	/// m_AnswerWait against m_AnswerWaitCycle. It advances to the next step in m_InGameStepArray
	/// once no front card remains and PanelAnimAllFinishChkAnswer reports done. The entry block
	/// switches on answer mode, saves and changes the panel design.
	/// </summary>
	private EINGAME_STEP StepFuncClearAnswer()
	{
		if( m_InGameStepTriger == true )
		{
			m_AnswerMode = true;

			InGameUtil.SaveLocalData();

			PanelDesignChange(true);
		}

		// 回答めくり開始前の準備
		m_AnswerWait += Time.deltaTime;

		// 回答めくりが終了していないパネルがあるかを探索
		bool	bHasExistFrontPanel = false;
		// This scan only decides whether to keep waiting. It stops at the first enabled front
		// card, and null or disabled cards never count.
		for( int i = 0; i < m_inGameCard.Length; i++ )
		{
			if( m_inGameCard[i] == null )					{	continue;	}
			if( m_inGameCard[i].cardEnable == false )		{	continue;	}
			if( m_inGameCard[i].IsFront() == false )		{	continue;	}
			bHasExistFrontPanel = true;
			break;
		}

		// めくり演出開始
		if( m_AnswerWait > m_AnswerWaitCycle )
		{
			// 初期化
			m_AnswerWait = 0.0f;
			// パネル探索
			for( int i = 0; i < m_inGameCard.Length; i++ )
			{
				if( m_inGameCard[i] == null )					{	continue;	}
				if( m_inGameCard[i].cardEnable == false )		{	continue;	}
				if( m_inGameCard[i].IsFront() == false )		{	continue;	}

				// Cards are stored row by row in a grid 5 wide. For example, index 7 gives X 7 % 5
				// = 2 and Z 7 / 5 = 1.
				int		nCellX = i % 5;
				int		nCellZ = i / 5;

				PanelAnimRequest( nCellX, nCellZ );
				// Returning right after the first request limits the reveal to one card per cycle.
				return(EINGAME_STEP.eINGAME_STEP_MAX);
			}
		}

		// めくりが終了していないパネルがあるなら待機
		if( bHasExistFrontPanel == true )
		{
			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}

		// パネルアニメ終了待ち
		if( PanelAnimAllFinishChkAnswer() == false )
		{
			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}

		return(m_InGameStepArray[ (int)m_InGameStep + 1 ]);
	}

	/// <summary>
	/// Lets the tutorial redirect the flow first. Without an Input2DManager it advances at once.
	/// Otherwise it shows the goal tap prompt and waits for any touch before hiding the prompt and
	/// advancing.
	/// </summary>
	private EINGAME_STEP StepFuncClearAnswerDone()
	{
		EINGAME_STEP eStep = InGameTutorialUtil.TutorialInGameRestart( m_InGameStep );
		if( eStep != m_InGameStep )
		{
			return(eStep);
		}

		// Input2DManagerがなければ遷移する？
		if( Input2DManager.Instance == null )
		{
			return(m_InGameStepArray[ (int)m_InGameStep + 1 ]);
		}

		if( m_InGameStepTriger == true )
		{
			// The player cell is set to -1 on both axes on entry, before the tap is awaited.
			m_PlayerCellX = -1;
			m_PlayerCellZ = -1;

			UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGoalTapCheckOut, true );
		}
		if( Input2DManager.Instance.m_TouchInput == false )
		{
			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}

		UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGoalTapCheckOut, false );

		return(m_InGameStepArray[ (int)m_InGameStep + 1 ]);
	}
	
	/// <summary>
	/// Decides what follows a floor clear. An evolve quest goes straight to results. A quest where
	/// ChkNoRetryQuest is false goes to results on the last floor, and otherwise requests the floor
	/// switch and restarts at init. A retry quest opens the retry window and then polls the shop
	/// result every call until it is OK or NG.
	/// </summary>
	private EINGAME_STEP StepFuncClearRestartWait()
	{
		if( Singleton<SceneGoesParam>.Instance != null && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain != null && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestEvolve == true )
		{
			return(EINGAME_STEP.eINGAME_STEP_GO_RESULT);
		}

		if( InGameUtil.ChkNoRetryQuest( m_QuestMissionID ) == false )
		{
			if( m_QuestFloor + 1 >= m_QuestFloorMax )
			{
				// Same last-floor test as in StepFuncClearStage: floor index + 1 reaching
				// m_QuestFloorMax.
				return(EINGAME_STEP.eINGAME_STEP_GO_RESULT);
			}

			bool	bResponse = FloorSwitchRequestFloorClear();
			if( bResponse == false )
			{
				// A failed floor switch request sends the flow to the error step. The player cell
				// is reset only on success.
				return(EINGAME_STEP.eINGAME_STEP_ERROR);
			}

			m_PlayerCellX = -1;
			m_PlayerCellZ = -1;

			return(EINGAME_STEP.eINGAME_STEP_INIT);
		}

		if( m_InGameStepTriger == true )
		{
			// ログ・ローカルセーブのリセット時起動処理
			if( ResidentParam.m_QuestRestoreReset == true )
			{
				// 念のためフラグをリセット
				ResidentParam.m_QuestRestoreReset = false;
				// イベントウインドウが開いているなら閉じる
				InGameEventWindow		pResetEventWindow = Singleton<SceneObjReferGameMain>.Instance.m_EventWindow;
				if( pResetEventWindow != null )
				{
					pResetEventWindow.CloseWindow();
				}
				// フラグの操作
				LocalSaveReset	pSaveResetFlag;
				pSaveResetFlag = Singleton<LocalSaveManager>.Instance.LoadFuncInGameReset();
				// The next reset number is one past the stored count; nResetCt 3 gives nResetNext
				// 4.
				pSaveResetFlag.nResetNext = pSaveResetFlag.nResetCt + 1;
				Singleton<LocalSaveManager>.Instance.SaveFuncInGameReset( pSaveResetFlag );
				// そのまま遷移
				return(m_InGameStepArray[ (int)m_InGameStep + 1 ]);
			}

			// リトライ画面
			int		nFloorCount    = Singleton<FieldManager>.Instance.GetDisplayFloorCount(    m_QuestFloor    );
			int		nFloorCountMax = Singleton<FieldManager>.Instance.GetDisplayFloorCountMax( m_QuestFloorMax );
			int		floorUnder     = Singleton<FieldManager>.Instance.floorUnder;
			//改行フロアであれば加算
			if(m_QuestFloor >= floorUnder)
			{
				nFloorCount++;
			}
	
			// The mission number passed to the shop is one-based, so floor index 0 is mission 1.
			int nMissionNum = m_QuestFloor + 1;


			// 現在のリセット数
			LocalSaveReset	ResetCurrent = Singleton<LocalSaveManager>.Instance.LoadFuncInGameReset();

			// The shop request is made with the current stored reset count, before any increment.
			Singleton<InGameShopManager>.Instance.RequestShopWorkReset(ResetCurrent.nResetCt, nMissionNum, nFloorCount, nFloorCountMax);
			InGameEventWindow		pEventWindow = Singleton<SceneObjReferGameMain>.Instance.m_EventWindow;
			if( pEventWindow != null )
			{
				// FieldsStatus is a struct declared without new, so every field is set before the
				// local is passed by ref to GetFieldsStatus.
				FieldsStatus	pFieldStatus;
				pFieldStatus.m_PanelItem = 0;
				pFieldStatus.m_PanelItemTotal = 0;
				pFieldStatus.m_PanelCount = 0;
				pFieldStatus.m_PanelTotal = 0;
				pFieldStatus.m_Money = 0;
				pFieldStatus.m_MoneyTotal = 0;
				InGameUtil.GetFieldsStatus( ref pFieldStatus );
				pEventWindow.SetRetryWindow( m_QuestMissionID, pFieldStatus.m_PanelItem, pFieldStatus.m_PanelItemTotal, pFieldStatus.m_PanelCount, pFieldStatus.m_Money, pFieldStatus.m_MoneyTotal );
				pEventWindow.OpenWindow( InGameEventWindow.EMODE.eRETRY );
			}
		}
		// The result is read on every call, including the entry call. Any value other than
		// RESULT_OK or RESULT_NG keeps the step waiting.
		switch( Singleton<InGameShopManager>.Instance.m_ShopResult )
		{
		case InGameShopManager.INGAME_SHOP_RESAULT.RESULT_OK:
			// A variable declared in a switch section is scoped to the whole switch block, which
			// is why the NG case below assigns pEventWindow without declaring it again.
			InGameEventWindow		pEventWindow = Singleton<SceneObjReferGameMain>.Instance.m_EventWindow;
			if( pEventWindow != null )
			{
				pEventWindow.CloseWindow();
			}

			// フラグの操作
			LocalSaveReset	pSaveResetFlag;
			// The same counter increment as the restore-reset path, applied after the shop
			// returned OK.
			pSaveResetFlag = Singleton<LocalSaveManager>.Instance.LoadFuncInGameReset();
			pSaveResetFlag.nResetNext = pSaveResetFlag.nResetCt + 1;
			Singleton<LocalSaveManager>.Instance.SaveFuncInGameReset( pSaveResetFlag );

			m_BGMPlayed = false;
			return(m_InGameStepArray[ (int)m_InGameStep + 1 ]);
		case InGameShopManager.INGAME_SHOP_RESAULT.RESULT_NG:
			pEventWindow = Singleton<SceneObjReferGameMain>.Instance.m_EventWindow;
			if( pEventWindow != null )
			{
				pEventWindow.CloseWindow();
			}

			// フロアを戻す
			if( m_QuestFloor + 1 >= m_QuestFloorMax )
			{
				return(EINGAME_STEP.eINGAME_STEP_GO_RESULT);
			}

			bool	bResponse = FloorSwitchRequestFloorClear();
			if( bResponse == false )
			{
				return(EINGAME_STEP.eINGAME_STEP_ERROR);
			}

			m_PlayerCellX = -1;
			m_PlayerCellZ = -1;

			m_BGMPlayed = false;
			return(EINGAME_STEP.eINGAME_STEP_INIT);
		}

		return(EINGAME_STEP.eINGAME_STEP_MAX);
	}

	/// <summary>
	/// On entry it resets every card except index 22: enables it, flips it, restarts its reverse
	/// animation at its cell and sets its mesh rotation. It also hides the player and shows the
	/// restart prompt. On every call it clears the quest data and display flags and prepares a
	/// reset request. The reset is executed only after a touch.
	/// </summary>
	private EINGAME_STEP StepFuncClearRestartWaitDone()
	{
		int		nCenterIndex = 22;

		if( m_InGameStepTriger == true )
		{
			// カードをめくる
			for( int i = 0; i < m_inGameCard.Length; i++ )
			{
				if( i == nCenterIndex ){												continue;	}
				if( m_inGameCard[i] == null ){											continue;	}

				m_inGameCard[i].cardEnable = true;
				m_inGameCard[i].Flip( false );

				m_inGameCard[i].reverseAnim.PanelAnimReset();
				m_inGameCard[i].reverseAnim.PanelAnimStart( "card02_kotae" , m_inGameCard[i].nCellX, m_inGameCard[i].nCellZ );

				// メッシュのローテーションを戻す(怪しい)
				Quaternion	qRot = m_inGameCard[i].card.transform.GetChild(0).transform.rotation;
				// The rotation read on the line above only serves as a holder. Setting eulerAngles
				// replaces it with the absolute (0, 180, 180), whatever it was before.
				qRot.eulerAngles = new Vector3( 0.0f, 180.0f, 180.0f );
				m_inGameCard[i].card.transform.GetChild(0).rotation = qRot;
			}

			// プレイヤー消去
			UnityUtil.SetObjectEnabledOnce( m_GameObjPlayer, false );

			// UI立ち上げ
			UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGoalTapRestart, true );
		}

		// クエスト情報のリセット
		Singleton<InGameQuestData>.Instance.QuestClear();
		// These resets and FloorSwitchRequestReset run on every call while the touch is awaited,
		// not only once.
		m_InGameStartDisplayed		= false;
		m_InGameSPLimitDisplayed	= false;
		m_AcquireKeyDisplayed		= false;
		m_InGameClear				= false;

		FloorSwitchRequestReset();

		// 入力待ち
		if( Input2DManager.Instance.m_TouchInput == false )
		{
			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}

		// UI消去
		UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGoalTapRestart, false );

		// The reset request prepared above is executed only here, after the tap, and the flow
		// restarts at init.
		FloorSwitchRequestResetExec();

		return(EINGAME_STEP.eINGAME_STEP_INIT);
	}

	/// <summary>
	/// Returns the waiting value on every call and never changes the step by itself.
	/// </summary>
	private EINGAME_STEP StepFuncClearNextWait()
	{
		return(EINGAME_STEP.eINGAME_STEP_MAX);
	}

	/// <summary>
	/// Plays the stand-ready animation and the skill power-up effect for m_LBSCharaIdx, then waits
	/// for the back screen, the stand-ready animation and the particles to finish before advancing.
	/// If any of the four UI references is missing, it drops the LBS request and returns to game
	/// input.
	/// </summary>
	private EINGAME_STEP StepFuncLimitBreak()
	{
		if( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkill == null ||
			Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkillAnim == null ||
			Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceStandReady == null ||
			Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceStandReadyAnim == null )
		{
			Singleton<InGameManager>.Instance.ClrLBS(); // skip

			return(EINGAME_STEP.eINGAME_STEP_GAME_INPUT);
		}

		if( m_InGameStepTriger == true )
		{
			UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceStandReady, true );
			Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceStandReadyAnim.Play( "stand_ready" );

			Vector3		vPos = GlobalDefine.VECTOR_ZERO;
			// The index must lie in 0 to Length - 1 of the effect position array; -1 or a larger
			// value creates no effect.
			if( ( m_LBSCharaIdx < Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEffectCharaPos.Length ) && ( -1 < m_LBSCharaIdx ) )
			{
				m_GameObjEffLimitBreak = Singleton<EffectManager>.Instance.CreateEffect2D( ref vPos, Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjSkillPowUP[ m_LBSCharaIdx ], Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot );
			}

			SoundUtil.PlaySE( SEID.SE_INGAME_LEADERSKILL );
			// The effect is moved to the character's position only when it was created, and is
			// otherwise left untouched.
			if( m_LBSCharaIdx < Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEffectCharaPos.Length && -1 < m_LBSCharaIdx && null != m_GameObjEffLimitBreak )
			{
				vPos = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEffectCharaPos[ m_LBSCharaIdx ].transform.position;
				m_GameObjEffLimitBreak.transform.position = vPos;
			}

			// リミットブレイクスキル遷移時はアイコンをクリアしておく
			InGameUtil.DelLimitBreakSkillCost( m_LBSCharaIdx );

			// The entry call always waits, so the animation and particle checks below start on the
			// next call.
			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}
		if( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBackScreen.animation.isPlaying == true )
		{
			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}
		if( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceStandReadyAnim.isPlaying == true )
		{
			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}
		// The step holds while the effect's particle system is still playing.
		if( true == EffectUtil.ChkParticleSystemPlaying( m_GameObjEffLimitBreak ) )
		{
			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}
		UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceStandReady, false );

		return(m_InGameStepArray[ (int)m_InGameStep + 1 ]);
	}

	/// <summary>
	/// Slides in the limit-break title. Once it finishes, a pending LBS request for m_LBSCharaIdx
	/// is turned into skill activities with targets and handed to the cut-in manager, and the
	/// request is cleared. Later calls with no request wait on BattleUtil.SkillUpdate. When it
	/// returns true, the limit-break request is reset, the data saved and the step advances.
	/// </summary>
	private EINGAME_STEP StepFuncLimitBreakWait()
	{
		if( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkill == null ||
			Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkillAnim == null )
		{
			Singleton<InGameManager>.Instance.ClrLBS(); // skip

			return(EINGAME_STEP.eINGAME_STEP_GAME_INPUT);
		}

		if( m_InGameStepTriger == true )
		{
			UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBackScreen, true );
			UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkill, true );
			Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkillAnim.Play( "TitleSlide_00_in" );

			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}
		if( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkillAnim.isPlaying == true )
		{
			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}
		// Which branch runs depends on this check, so ClrLBS below is what moves later calls onto
		// the SkillUpdate branch.
		if( ChkRequestLBS() )
		{
			// リーダースキル判定
			CharaOnce			charaOnce = Singleton<InGameManager>.Instance.m_PlayerPartyChara[ m_LBSCharaIdx ];
			if( charaOnce == null )
			{
				// With no character in the party slot the step advances without running the skill
				// or saving.
				return(m_InGameStepArray[ (int)m_InGameStep + 1 ]);
			}

			// Only slot 0 is newly allocated here. The loop below skips any slot that stays null
			// after ActivityLimitBreakSkill fills the array.
			m_SkillRequestLimitBreak.m_SkillActivityArray[ 0 ] = new BattleSkillActivity();
			InGameUtil.ActivityLimitBreakSkill( m_SkillRequestLimitBreak.m_SkillActivityArray, m_LBSCharaIdx, -1, charaOnce.m_CharaMasterDataParam.skill_limitbreak );

			for( int i = 0; i < m_SkillRequestLimitBreak.m_SkillActivityArray.Length; ++i )
			{
				if( m_SkillRequestLimitBreak.m_SkillActivityArray[ i ] == null )
				{
					continue;
				}

				// An activity with m_Type 5 is given heal targets, and every other type is given
				// player targets.
				if( m_SkillRequestLimitBreak.m_SkillActivityArray[ i ].m_Type == 5 )
				{
					// 回復用処理
					InGameUtil.CreateHealTarget( ref m_SkillRequestLimitBreak.m_SkillActivityArray[ i ], false );
				}
				else
				{
					// 攻撃用処理
					InGameUtil.CreateTargetPlayer( ref m_SkillRequestLimitBreak.m_SkillActivityArray[ i ] );
				}
			}

			// カットイン表示処理
			Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
			Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin( m_SkillRequestLimitBreak );
			// The cut-in is cleared, set and started in this order before the request is dropped,
			// and the step waits on the next call.
			Singleton<DrawSkillCutinManager>.Instance.CutinStart2();

			Singleton<InGameManager>.Instance.ClrLBS();

			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}
		else
		{
			if( BattleUtil.SkillUpdate( m_SkillRequestLimitBreak ) == false )
			{
				return(EINGAME_STEP.eINGAME_STEP_MAX);
			}
		}

		BattleUtil.ResetSkillRequestLimitBreak();
		InGameUtil.SaveLocalData();

		return(m_InGameStepArray[ (int)m_InGameStep + 1 ]);
	}

	/// <summary>
	/// Plays the out animations for the back screen and the skill title, waits for both, then hides
	/// them and returns to game input. A missing title reference skips to game input at once,
	/// without the ClrLBS call made in the two steps before.
	/// </summary>
	private EINGAME_STEP StepFuncLimitBreakEnd()
	{
		if( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkill == null ||
			Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkillAnim == null )
		{
			return(EINGAME_STEP.eINGAME_STEP_GAME_INPUT);
		}

		if( m_InGameStepTriger == true )
		{
			Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBackScreen.animation.Play( "UIanimBattleFieldEnd" );
			Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkillAnim.Play( "TitleSlide_00_out" );

			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}
		if( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkillAnim.isPlaying == true )
		{
			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}
		if( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBackScreen.animation.isPlaying == true )
		{
			return(EINGAME_STEP.eINGAME_STEP_MAX);
		}

		UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkill, false );
		UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBackScreen, false );

		return(EINGAME_STEP.eINGAME_STEP_GAME_INPUT);
	}

	/// <summary>
	/// Every call closes the menu, removes the local save data and stops the BGM with its flag
	/// reset. The three score submissions run only on entry, and the step then holds with the
	/// waiting value.
	/// </summary>
	private EINGAME_STEP StepFuncGoResult()
	{
		Singleton<InGameMenuManager>.Instance.CloseInGameMenu();
		InGameUtil.RemoveLocalData();
		m_BGMPlayed = false;
		SoundUtil.StopBGM( false );

		// 最後に行った処理を送信する場合
		if( m_InGameStepTriger == true )
		{
			InGameUtil.SubmitDamageRanking();
			InGameUtil.SubmitTotalTurn();
			InGameUtil.SubmitTotalFloor();
		}

		return(EINGAME_STEP.eINGAME_STEP_MAX);
	}

	/// <summary>
	/// Like StepFuncClearNextWait, this and the error step only return the waiting value.
	/// </summary>
	private EINGAME_STEP StepFuncGoNext()
	{
		return(EINGAME_STEP.eINGAME_STEP_MAX);
	}

	private EINGAME_STEP StepFuncError()
	{
		return(EINGAME_STEP.eINGAME_STEP_MAX);
	}

	// スキルウインドウ
	private void SkillWindowUpdate()
	{
		// Turns taps into an open or close request held in nFlag (1 opens for nTouchIndex, -1
		// closes, 0 does nothing). One branch handles an open window for a valid charaIdx: close
		// button, mask, back button, icon taps and the activate request. The other handles a
		// closed window, where only an icon tap can open it.
		if( Singleton<InGameSkillWindow>.Instance == null )
		{
			return;
		}

		// Outside the allowed timing the window is forced closed on every call.
		bool	bEnableTiming = InGameUtil.ChkInGameOpenWindowTiming();

		// 起動条件を満たしていないなら非アクティブ(元々情報ウインドウが開いていないならはじく)
		if( bEnableTiming == false )
		{
			Singleton<InGameSkillWindow>.Instance.Close();
			return;
		}

		// ウインドウの開閉情報
		// -1 : 閉じる
		//  1 : 開いて再更新を行う
		int		nFlag = 0;
		int		nTouchIndex = -1;
		int		charaIdx    = Singleton<InGameSkillWindow>.Instance.charaIdx;
		// 開いていればボタン関係
		// 閉じている時のボタン関係
		if( charaIdx != -1 && m_PlayerPartyChara[ charaIdx ] != null && m_PlayerPartyChara[ charaIdx ].m_bHasCharaMasterDataParam == true )
		{
			if( Input2DManager.Instance != null )
			{
				bool	bFlagCloseReq = false;
				if( Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillWindowClose )
				{
					bFlagCloseReq = true;
				}
				// A tap on the mask closes the window only when the release trigger flag is also
				// set, while the close button and back button close it on any release.
				if( Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillWindowMask && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true )
				{
					bFlagCloseReq = true;
				}
				if( Input2DManager.Instance.m_BackButonInputTrigger == true )
				{
					bFlagCloseReq = true;
				}
				//チュートリアル用の挙動
				//押せるものはスフィアウィンドウを閉じる以外ないので、
				//いかなる場合でもウィンドウを閉じる
				bFlagCloseReq = InGameTutorialUtil.TutorialSkillWindowClose( bFlagCloseReq );
				if( bFlagCloseReq == true )
				{
					nFlag = -1;
				}

				// The released object is matched against the five party icons to give index 0 to
				// 4, and -1 when no icon was released.
				if( Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceChara0 )
				{
					nTouchIndex = 0;
				}
				else if( Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceChara1 )
				{
					nTouchIndex = 1;
				}
				else if( Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceChara2 )
				{
					nTouchIndex = 2;
				}
				else if( Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceChara3 )
				{
					nTouchIndex = 3;
				}
				else if( Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceChara4 )
				{
					nTouchIndex = 4;
				}
				// チュートリアル時の制限
				nTouchIndex = InGameTutorialUtil.TutorialSelectPartyUnit( nTouchIndex );
				if( nTouchIndex != -1 )
				{
					// 開いているものと同じパネルを選んだ場合は閉じるリクエストを出す
					if( charaIdx == nTouchIndex )
					{
						nFlag = -1;
					}
					else
					{
						if( nTouchIndex != -1 )
						{
							// Tapping another icon reopens the window for it only when that slot
							// has master data; otherwise the window closes.
							if( m_PlayerPartyChara[ nTouchIndex ] != null && m_PlayerPartyChara[ nTouchIndex ].m_bHasCharaMasterDataParam == true )
							{
								nFlag = 1;
							}
							else
							{
								nFlag = -1;
							}
						}
					}
				}

				// An activate request sends RequestLBS for the open character, closes the window
				// and clears isActivate so it is handled once.
				bool	bRequest = Singleton<InGameSkillWindow>.Instance.isActivate;

				if( bRequest == true )
				{
					if( Singleton<InGameSkillWindow>.Instance.charaIdx != -1 || m_PlayerPartyChara[ charaIdx ] != null )
					{
						RequestLBS( charaIdx );

						nFlag = -1;
					}
					Singleton<InGameSkillWindow>.Instance.isActivate = false;
				}
			}
		}
		else
		{
			// While a battle card is being touched, taps on the party icons are ignored.
			if( Singleton<BattleManager>.Instance != null && Singleton<BattleManager>.Instance.isTouchCard == true )
			{
				return;
			}

			if( Input2DManager.Instance != null )
			{
				if( Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceChara0 )
				{
					nTouchIndex = 0;
				}
				else if( Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceChara1 )
				{
					nTouchIndex = 1;
				}
				else if( Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceChara2 )
				{
					nTouchIndex = 2;
				}
				else if( Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceChara3 )
				{
					nTouchIndex = 3;
				}
				else if( Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceChara4 )
				{
					nTouchIndex = 4;
				}
				// チュートリアル時の制限
				nTouchIndex = InGameTutorialUtil.TutorialSelectPartyUnit( nTouchIndex );
				// Two tutorial filters can replace or cancel the tapped index before it is used.
				nTouchIndex = InGameTutorialUtil.TutorialSkillWindow( m_QuestMissionID, nTouchIndex );
				if( nTouchIndex != -1 )
				{
					if( m_PlayerPartyChara[ nTouchIndex ] != null && m_PlayerPartyChara[ nTouchIndex ].m_bHasCharaMasterDataParam == true )
					{
						nFlag = 1;
					}
				}
			}
		}
		// フラグを参照して挙動を決める
		if( nFlag != 0 )
		{
			SceneObjReferGameMain	pSceneObjReferGameMain = Singleton<SceneObjReferGameMain>.Instance;
			// 開くリクエストが出ている
			if( nFlag == 1 )
			{
				// When switching characters, the previously open icon set is pushed back first so
				// only one set stays offset.
				if( charaIdx != -1 )
				{
					GameObject	gameObjUI = pSceneObjReferGameMain.m_UIInstanceCharaUI[ charaIdx ];
					if( gameObjUI != null )
					{
						CharaIconSelectOffset( gameObjUI, 0.6f, false );
						CharaIconSelectOffset( m_GameObjPartyBack[ charaIdx ], 0.6f, false );
						CharaIconSelectOffset( pSceneObjReferGameMain.m_UIInstancePartyCharaPost[ charaIdx ], 0.6f, false );
						CharaIconSelectOffset( m_GameObjPartyLink[ charaIdx ],  0.6f, false );
						CharaIconSelectOffset( m_GameObjPartyLinkBack[ charaIdx ],  0.6f, false );
						CharaIconSelectOffset( m_EffectLBSStanby[ charaIdx ],  330.0f, false );
					}
				}
				if( nTouchIndex != -1 )
				{
					// The new icon set is pulled forward by the same amounts before the window
					// opens for that index.
					CharaIconSelectOffset( pSceneObjReferGameMain.m_UIInstanceCharaUI[ nTouchIndex ], 0.6f, true );
					CharaIconSelectOffset( m_GameObjPartyBack[ nTouchIndex ], 0.6f, true );
					CharaIconSelectOffset( pSceneObjReferGameMain.m_UIInstancePartyCharaPost[ nTouchIndex ], 0.6f, true );
					CharaIconSelectOffset( m_GameObjPartyLink[ nTouchIndex ],  0.6f, true );
					CharaIconSelectOffset( m_GameObjPartyLinkBack[ nTouchIndex ],  0.6f, true );
					CharaIconSelectOffset( m_EffectLBSStanby[ nTouchIndex ],  330.0f, true );
					Singleton<InGameSkillWindow>.Instance.Open( nTouchIndex );
					InGameTutorialUtil.TutorialInGameSkillWindowUpdate();
				}
			}
			// 閉じるリクエストが出ている
			else
			{
				if( charaIdx != -1 )
				{
					// Undoes the select offsets applied when this character's window was opened.
					CharaIconSelectOffset( pSceneObjReferGameMain.m_UIInstanceCharaUI[ charaIdx ], 0.6f, false );
					CharaIconSelectOffset( m_GameObjPartyBack[ charaIdx ], 0.6f, false );
					CharaIconSelectOffset( pSceneObjReferGameMain.m_UIInstancePartyCharaPost[ charaIdx ], 0.6f, false );
					CharaIconSelectOffset( m_GameObjPartyLink[ charaIdx ],  0.6f, false );
					CharaIconSelectOffset( m_GameObjPartyLinkBack[ charaIdx ],  0.6f, false );
					CharaIconSelectOffset( m_EffectLBSStanby[ charaIdx ],  330.0f, false );
				}
				Singleton<InGameSkillWindow>.Instance.Close();
			}
		}
	}

	/// <summary>
	/// Moves an object along local z: enabling subtracts the offset and disabling adds it back. The
	/// move is relative, so each select must be matched by one deselect with the same offset; z 2.0
	/// goes to 1.4 and back to 2.0. Null objects are ignored.
	/// </summary>
	private void CharaIconSelectOffset( GameObject obj, float offset, bool enable )
	{
		if( obj == null )
		{
			return;
		}
		Vector3	pos = obj.transform.localPosition;
		// 奥行きを移動させてカーソル要素をアニメーションとして表しているが
		// 0.0F～1.0Fまで遷移するアニメーションの真ん中あたりの値を持たせる
		if( enable == true )
		{
			pos.z -= offset;
		}
		else
		{
			pos.z += offset;
		}
		// localPosition returns a Vector3 copy, so the changed value must be written back for the
		// move to take effect.
		obj.transform.localPosition = pos;
	}
}
