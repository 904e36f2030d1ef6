/*
 * Most hooks return their argument unchanged or do nothing; the ones that act read
 * Singleton<TutorialManager>. TutorialStepUpdate is shared by the dungeon and battle input hooks,
 * which replace the caller's step with the MAX value of its step enum while it returns true. Only
 * the dungeon hook passes bStart, so in battle a queued step is not started here.
 */
using UnityEngine;

//==============================================
// インゲームのチュートリアル差し込み
// 入力・手札・乱数への差し込み口。チュートリアルのステップが動いていない時は何も変えない。
// ステップは迷宮とバトルの入力待ちで進める：メッセージはボタンで閉じてから終わり、
// レイアウトの無いステップ（台本の無いデモ操作も）はすぐ終わる。自由プレイのステップはバトルクリアまで続く。
// クエストクリア後はクエスト終了の案内を終えてから先へ進む。
//==============================================
public static class InGameTutorialUtil
{
	//! インゲームのチュートリアルのステップが動いているか
	private static bool IsTutorialRunning()
	{
		TutorialManager cTutorial = Singleton<TutorialManager>.Instance;
		// True only with a manager present, the tutorial not all finished and a step working;
		// STEP_EMPTY means no step is running.
		return cTutorial != null && cTutorial.TutorialChkAllFinish() == false && cTutorial.m_TutorialStepWork != TUTORIAL_STEP.STEP_EMPTY;
	}

	//! 自由プレイのステップ（敵を倒せる）
	private static bool IsFreePlayStep( TUTORIAL_STEP eStep )
	{
		return eStep == TUTORIAL_STEP.STEP_NEW_1250_10_FREE_MSG_MINI || eStep == TUTORIAL_STEP.STEP_NEW_1350_00_FREE_MSG_MINI;
	}

	//! ステップ進行：レイアウトの閉じたステップを終える。メッセージ表示中は true（入力を待つ）
	//! bStart：次のステップもここで始める（バトルでは BattleManager が始める）
	private static bool TutorialStepUpdate( bool bStart )
	{
		TutorialManager cTutorial = Singleton<TutorialManager>.Instance;
		if( cTutorial == null || cTutorial.TutorialChkAllFinish() )
		{
			return false;
		}
		// Starts the queued step only when no step is working and one is queued.
		if( bStart && cTutorial.m_TutorialStepWork == TUTORIAL_STEP.STEP_EMPTY && cTutorial.m_TutorialStepNext != TUTORIAL_STEP.STEP_EMPTY )
		{
			cTutorial.TutorialStepStart( cTutorial.m_TutorialStepNext );
		}
		// An open layout means the message is still shown, so input is held.
		if( cTutorial.TutorialLayoutActiveChk() )
		{
			return true;
		}
		// Once the layout is closed, a non-free-play step ends at once; a free-play step stays
		// working until TutorialBattleGameClear.
		if( cTutorial.m_TutorialStepWork != TUTORIAL_STEP.STEP_EMPTY && IsFreePlayStep( cTutorial.m_TutorialStepWork ) == false )
		{
			cTutorial.TutorialStepEnd();
		}
		return false;
	}

	//------------------------------------------ 迷宮
	public static EINGAME_STEP TutorialInGameInputUpdate( EINGAME_STEP eStep )	{ return TutorialStepUpdate( true ) ? EINGAME_STEP.eINGAME_STEP_MAX : eStep; }
	public static void TutorialInGameMoveFix()										{ }
	//! クエストクリア後：ボス戦の案内が終わっていれば、クエスト終了の案内（もう一度／終了）を終えるまで待つ
	public static EINGAME_STEP TutorialInGameRestart( EINGAME_STEP eStep )
	{
		TutorialManager cTutorial = Singleton<TutorialManager>.Instance;
		// Passes the step straight through unless the boss battle group is finished and the
		// quest-out group is not.
		if( cTutorial == null || cTutorial.TutorialChkAllFinish()
		|| cTutorial.TutorialChkGroupFinish( TUTORIAL_GROUP.GROUP_INGAME_BATTLE_BOSS ) == false
		|| cTutorial.TutorialChkGroupFinish( TUTORIAL_GROUP.GROUP_INGAME_QUESTOUT ) )
		{
			return eStep;
		}
		// 始めたフレームはクリアの処理をそのまま通す
		if( cTutorial.TutorialChkGroupActive( TUTORIAL_GROUP.GROUP_INGAME_QUESTOUT ) == false )
		{
			cTutorial.TutorialGroupActive( TUTORIAL_GROUP.GROUP_INGAME_QUESTOUT );
			cTutorial.TutorialStepStart( cTutorial.m_TutorialStepNext );
			return eStep;
		}
		// Later calls keep returning eINGAME_STEP_MAX every frame until TutorialChkGroupFinish
		// reports the quest-out group finished.
		TutorialStepUpdate( true );
		return EINGAME_STEP.eINGAME_STEP_MAX;
	}
	/// <summary>
	/// The menu stays closed whenever a step is running, whatever was requested.
	/// </summary>
	public static bool TutorialMenuButton( bool bOpen )							{ return IsTutorialRunning() ? false : bOpen; }

	//------------------------------------------ スキルウインドウ
	public static bool TutorialSkillWindowClose( bool bClose )					{ return bClose; }
	public static int TutorialSelectPartyUnit( int nTouchIndex )					{ return nTouchIndex; }
	public static int TutorialSkillWindow( uint unQuestID, int nTouchIndex )		{ return nTouchIndex; }
	public static void TutorialInGameSkillWindowUpdate()							{ }
	/// <summary>
	/// Always reports the skill window as active.
	/// </summary>
	public static bool TutorialIsSkillWindowActive()								{ return true; }
	public static void TutorialSkillWindowActive()									{ }

	//------------------------------------------ バトル
	//! デモ操作：台本が無いのでデモは行わない（デモ操作のステップはレイアウト無しとして終わる）
	public static bool TutorialDemoPlayInputData( int nCount, float fSpeed, ref TutorialDemoPlayInput demoInput )
	{
		return false;
	}

	public static void TutorialExchangeHandCard( BattleCard[] acHand, BattleCard[] acHandNext )	{ }
	/// <summary>
	/// Passes false, so this hook never starts the next step; it only holds input while a message
	/// is shown and ends closed steps.
	/// </summary>
	public static EBATTLE_STEP TutorialBattleInputUpdate( EBATTLE_STEP eStep )	{ return TutorialStepUpdate( false ) ? EBATTLE_STEP.eBATTLE_STEP_MAX : eStep; }
	public static int TutorialSelectHandCardCheck( int nHand )					{ return nHand; }
	public static void TutorialEnemyTurn( ref int nTurn )							{ }
	public static void TutorialChkSkillActivate()									{ }
	public static void TutorialBattleTurnEnd()										{ }
	//! バトルクリア：自由プレイのステップを終える
	public static void TutorialBattleGameClear()
	{
		// Only a free-play step is ended here; other steps are left to TutorialStepUpdate.
		if( IsTutorialRunning() && IsFreePlayStep( Singleton<TutorialManager>.Instance.m_TutorialStepWork ) )
		{
			Singleton<TutorialManager>.Instance.TutorialStepEnd();
		}
	}
	public static EBATTLE_STEP TutorialBattleGameOver( EBATTLE_STEP eStep )		{ return eStep; }
	public static int TutorialBattleBoostPanel( int nRand )						{ return nRand; }
	public static int TutorialElementControl( int nElement )						{ return nElement; }

	//! カットインを飛ばしてよいか：チュートリアル中は飛ばさない
	public static bool TutorialChkCutinSkip()
	{
		// Cutins can be skipped only when no step is running.
		return IsTutorialRunning() == false;
	}
}
