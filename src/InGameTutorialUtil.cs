using UnityEngine;

//==============================================
// インゲームのチュートリアル差し込み
// 入力・手札・乱数への差し込み口。チュートリアルのステップが動いていない時は何も変えない。
// この版には台本（デモ操作の手順）のデータが無いので、動いている時も通常の進行を通す。
//==============================================
public static class InGameTutorialUtil
{
	//! インゲームのチュートリアルのステップが動いているか
	private static bool IsTutorialRunning()
	{
		TutorialManager cTutorial = Singleton<TutorialManager>.Instance;
		return cTutorial != null && cTutorial.TutorialChkAllFinish() == false && cTutorial.m_TutorialStepWork != TUTORIAL_STEP.STEP_EMPTY;
	}

	//------------------------------------------ 迷宮
	public static EINGAME_STEP TutorialInGameInputUpdate( EINGAME_STEP eStep )	{ return eStep; }
	public static void TutorialInGameMoveFix()										{ }
	public static EINGAME_STEP TutorialInGameRestart( EINGAME_STEP eStep )		{ return eStep; }
	public static bool TutorialMenuButton( bool bOpen )							{ return IsTutorialRunning() ? false : bOpen; }

	//------------------------------------------ スキルウインドウ
	public static bool TutorialSkillWindowClose( bool bClose )					{ return bClose; }
	public static int TutorialSelectPartyUnit( int nTouchIndex )					{ return nTouchIndex; }
	public static int TutorialSkillWindow( uint unQuestID, int nTouchIndex )		{ return nTouchIndex; }
	public static void TutorialInGameSkillWindowUpdate()							{ }
	public static bool TutorialIsSkillWindowActive()								{ return true; }
	public static void TutorialSkillWindowActive()									{ }

	//------------------------------------------ バトル
	//! デモ操作：台本が無いのでデモは行わない
	public static bool TutorialDemoPlayInputData( int nCount, float fSpeed, ref TutorialDemoPlayInput demoInput )
	{
		return false;
	}

	public static void TutorialExchangeHandCard( BattleCard[] acHand, BattleCard[] acHandNext )	{ }
	public static EBATTLE_STEP TutorialBattleInputUpdate( EBATTLE_STEP eStep )	{ return eStep; }
	public static int TutorialSelectHandCardCheck( int nHand )					{ return nHand; }
	public static void TutorialEnemyTurn( ref int nTurn )							{ }
	public static void TutorialChkSkillActivate()									{ }
	public static void TutorialBattleTurnEnd()										{ }
	public static void TutorialBattleGameClear()									{ }
	public static EBATTLE_STEP TutorialBattleGameOver( EBATTLE_STEP eStep )		{ return eStep; }
	public static int TutorialBattleBoostPanel( int nRand )						{ return nRand; }
	public static int TutorialElementControl( int nElement )						{ return nElement; }

	//! カットインを飛ばしてよいか：チュートリアル中は飛ばさない
	public static bool TutorialChkCutinSkip()
	{
		return IsTutorialRunning() == false;
	}
}
