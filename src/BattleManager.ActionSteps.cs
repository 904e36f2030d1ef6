/*
 * Each method is one step of the battle state machine and returns the step to go to next. A method
 * advances by taking the entry after m_BattleStep in m_BattleStepArray, jumps by returning a fixed
 * step, or returns eBATTLE_STEP_MAX while a cutin, animation or skill request is still running.
 * Most steps do their setup only while m_BattleStepTriger is set, which this code treats as the
 * first call of a step, and then poll on later calls. After the player acts, control passes
 * through the active, boost, leader, passive and link-passive skill steps, each gated on
 * m_ActiveSkillSuccess, then through the combo, enemy turn, result, and either clear or game over.
 * Fields such as m_RequestCaption, m_ProcStep, m_FirstStep and the skill request objects carry
 * state from one step to the next.
 */
using UnityEngine;

/// <summary>
/// バトルの処理
/// </summary>
public partial class BattleManager : Singleton<BattleManager> {

	#region BattleStepFunc
	/// <summary>
	/// バトルステップごとの処理リスト
	/// </summary>
	//----------------------------------
	// バトルステップ移行判定
	private EBATTLE_STEP StepFuncGameAction()
	{
		// On the first call the final skill requests are added, the field and hand are cleared,
		// and the cutin for m_SkillRequestActive is started. The step then waits rather than
		// advancing.
		if(m_BattleStepTriger){
			// 最終、スキル発動
			// 次のステップへ登録
			AddSkillRequestFinish();
			AddSkillReachRequestFinish();
			
			BattleClearField();
			BattleClearHand(false);

			Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
			Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin(m_SkillRequestActive);
			Singleton<DrawSkillCutinManager>.Instance.CutinStart2();
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		
		
		// When SkillUpdate reports the active request finished, the request is cleared and each
		// enemy's turn data is refreshed. Passive hand healing then runs, using
		// m_AttackFixReqInputNum, before the step advances.
		if( BattleUtil.SkillUpdate(m_SkillRequestActive) ){
			ClrSkillRequest();
			for(int i=0;i<m_EnemyParam.Length;++i){
				if(m_EnemyParam[i]==null){
					continue;
				}
				// Null enemy slots are skipped. m_EnemyTurnMax is reloaded from master
				// status_turn, while the label shows m_EnemyTurn, which is left unchanged here.
				m_EnemyParam[i].m_EnemyTurnMax = m_EnemyParam[i].m_EnemyMasterParamEnemy.status_turn;
				m_EnemyTurnCount[i].text = m_EnemyParam[i].m_EnemyTurn.ToString();
			}

			//PassiveフィールドのチェックとHP回復
			InGameUtil.PassiveChkHandsHealHP(m_AttackFixReqInputNum);

			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}

		
		// The active skill is still running, so the step waits.
		return EBATTLE_STEP.eBATTLE_STEP_MAX;

	}

	// バトルステップ移行判定
	private EBATTLE_STEP StepFuncGameActionFinish()
	{
		/* *//*----------------テスト用----------------------*/
		if(ResidentParam.m_OptionCheat==1) m_AttackCount = 0;

		m_UpdatedStatusAilmentPlayer = false;
		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}
	/// <summary>
	/// This title step never waits, because every path returns the next step. On the first call it
	/// only sets a caption request, and only when the active skill succeeded and BoostReqInputNum
	/// is above zero.
	/// </summary>
	private EBATTLE_STEP StepFuncGameBoostSkillTitle()
	{
		if(m_BattleStepTriger){
			if( !m_ActiveSkillSuccess ){
				return m_BattleStepArray[ (int)m_BattleStep + 1];
			}
			if(m_SkillBoost.BoostReqInputNum <= 0){
				return m_BattleStepArray[ (int)m_BattleStep + 1];
			}
			m_RequestCaption = 5;
		}

		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}
	/// <summary>
	/// Plays the boost skill. It is skipped when the active skill failed or no boost input was
	/// counted. The first call sorts the boost request's activity array and starts its cutin; later
	/// calls advance once SkillUpdate finishes the request.
	/// </summary>
	private EBATTLE_STEP StepFuncGameBoostSkill()
	{
		// ブーストスキルがなかったら終わり
		if( !m_ActiveSkillSuccess ){
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}
		if(m_SkillBoost.BoostReqInputNum <= 0){
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}
		
		if(m_BattleStepTriger){
			//ブーストスキル1種を演出
			SkillActivitySort( m_SkillBoost.SkillRequestBoost.m_SkillActivityArray );
			m_SkillBoost.CutinStart();
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		// ブーストスキルを1つ進行
		if( !BattleUtil.SkillUpdate(m_SkillBoost.SkillRequestBoost) ){
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		//消える前にブーストスキルのフラグをクリアしておく
		m_SkillBoost.ResetSkillRequestBoost();
		// The boost request flags were reset just above, before the step moves on.
		return m_BattleStepArray[ (int)m_BattleStep + 1];


	}
	/// <summary>
	/// The first call may raise the caption again and then stays on this step. Advancing happens on
	/// a later call, once m_BattleStepTriger is no longer set.
	/// </summary>
	private EBATTLE_STEP StepFuncGameBoostSkillFinish()
	{
		// ブーストスキルがなかったら終わり
		if( !m_ActiveSkillSuccess ){
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}

		if(m_BattleStepTriger){
			if(m_SkillBoost.BoostReqInputNum > 0){
				m_RequestCaption = 5;
			}
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}
	

	// バトルステップ移行判定
	private EBATTLE_STEP StepFuncGameActionSkillTitle()
	{
		if(m_BattleStepTriger){
			if( !m_ActiveSkillSuccess ){
				return m_BattleStepArray[ (int)m_BattleStep + 1];
			}
			// Leader skill indices 0 and 4 are both checked, and either one being present is
			// enough to request the caption.
			if(    !InGameUtil.CheckLaeaderSkill(0)
				&& !InGameUtil.CheckLaeaderSkill(4) )
			{
				return m_BattleStepArray[ (int)m_BattleStep + 1];
			}
			m_RequestCaption = 3;
		}

		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}
	/// <summary>
	/// Runs follow-up leader skills for indices 0 and 4, following the same request, cutin and poll
	/// pattern as the boost step, but with m_SkillRequestLeader.
	/// </summary>
	private EBATTLE_STEP StepFuncGameActionSkill()
	{
		// リーダースキルがなかったら終わり
		if( !m_ActiveSkillSuccess ){
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}
		// Both checks are read once per call and reused for the skip test and for registering
		// requests.
		bool LeaderSkillIs0 = InGameUtil.CheckLaeaderSkill(0);
		bool LeaderSkillIs4 = InGameUtil.CheckLaeaderSkill(4);
		
		if(    !LeaderSkillIs0 
			&& !LeaderSkillIs4 )
		{
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}
		
		if(m_BattleStepTriger){
			// 最終、スキル発動
			// リーダースキルの実行リスト初期化
			BattleUtil.ResetSkillRequestLeader();
			
			// スキルリクエストへ移行
			bool bSet = false;
			// The cutin list is cleared once, before both requests. bSet becomes true if either
			// RequestLeaderSkillFollowAttack call succeeds; if neither does, the step advances
			// without starting a cutin.
			Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
			if( LeaderSkillIs0 ){
				if( RequestLeaderSkillFollowAttack(0) ){
					bSet = true;
				}
			}
			if( LeaderSkillIs4 ){
				if( RequestLeaderSkillFollowAttack(4) ){
					bSet = true;
				}
			}
			if(bSet == true){
				Singleton<DrawSkillCutinManager>.Instance.CutinStart2();
				return EBATTLE_STEP.eBATTLE_STEP_MAX;
			}
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}

		// リーダースキルを1つ進行
		if( !BattleUtil.SkillUpdate(m_SkillRequestLeader) ){
			// SkillUpdate has not finished the leader request yet, so the step keeps polling.
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		//消える前にm_SkillRequestLeaderのフラグをクリアしておく
		BattleUtil.ResetSkillRequestLeader();
		// The leader request was reset above before the step advances.
		return m_BattleStepArray[ (int)m_BattleStep + 1];


	}
	/// <summary>
	/// Mirrors the boost finish step. The first call sets caption 3 when either leader index is
	/// present, then the step holds until the trigger clears.
	/// </summary>
	private EBATTLE_STEP StepFuncGameActionSkillFinish()
	{
		// リーダースキルがなかったら終わり
		if( !m_ActiveSkillSuccess ){
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}

		if(m_BattleStepTriger){
			if(    InGameUtil.CheckLaeaderSkill(0)
				|| InGameUtil.CheckLaeaderSkill(4) )
			{
				m_RequestCaption = 3;
			}
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}

	// バトルステップ移行判定
	private EBATTLE_STEP StepFuncGamePassiveSkillTitle()
	{
		if(m_BattleStepTriger){
			if( !m_ActiveSkillSuccess ){
				return m_BattleStepArray[ (int)m_BattleStep + 1];
			}
			if( !InGameUtil.PassiveChkFollowAttack(ESKILLTYPE.ePASSIVE) ){
				return m_BattleStepArray[ (int)m_BattleStep + 1];
			}
			m_RequestCaption = 2;
		}
		
		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}
	/// <summary>
	/// Same shape as the leader step, but for passive follow-up attacks, using
	/// m_SkillRequestPassive and BattleUtil's passive reset.
	/// </summary>
	private EBATTLE_STEP StepFuncGamePassiveSkill()
	{
		if(!m_ActiveSkillSuccess){
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}

		// PassiveChkFollowAttack is evaluated on every call, including the polling calls, before
		// SkillUpdate is reached.
		bool bPassiveFollow = InGameUtil.PassiveChkFollowAttack(ESKILLTYPE.ePASSIVE);
		
		if(!bPassiveFollow){
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}

		if (m_BattleStepTriger) {
			BattleUtil.ResetSkillRequestPassive();
			
			// The cutin is set from m_SkillRequestPassive only when a follow-up was actually
			// registered. Otherwise the step advances at once.
			bool bSet = RequestPassiveSkillFollowAttack(ESKILLTYPE.ePASSIVE);
			if( bSet == true ){
				Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
				Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin(m_SkillRequestPassive);
				Singleton<DrawSkillCutinManager>.Instance.CutinStart2();
				return EBATTLE_STEP.eBATTLE_STEP_MAX;
			}
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}

		// パッシブスキルを1つ進行
		if( !BattleUtil.SkillUpdate(m_SkillRequestPassive) ){
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		//消える前にm_SkillRequestPassiveのフラグをクリアしておく
		BattleUtil.ResetSkillRequestPassive();
		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}
	private EBATTLE_STEP StepFuncGamePassiveSkillFinish()
	{
		if(!m_ActiveSkillSuccess){
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}
		if (m_BattleStepTriger) {
			if( InGameUtil.PassiveChkFollowAttack(ESKILLTYPE.ePASSIVE) ){
				m_RequestCaption = 2;
			}
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}
		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}

	
	// バトルステップ移行判定
	private EBATTLE_STEP StepFuncGameLinkPassiveTitle()
	{
		if(m_BattleStepTriger){
			if( !m_ActiveSkillSuccess ){
				return m_BattleStepArray[ (int)m_BattleStep + 1];
			}
			if( !InGameUtil.PassiveChkFollowAttack(ESKILLTYPE.eLINKPASSIVE) ){
				return m_BattleStepArray[ (int)m_BattleStep + 1];
			}
			m_RequestCaption = 7;
		}

		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}
	/// <summary>
	/// The link-passive counterpart of the passive step, using eLINKPASSIVE,
	/// m_SkillRequestLinkPassive and this class's own ResetSkillRequestLinkPassive.
	/// </summary>
	private EBATTLE_STEP StepFuncGameLinkPassive()
	{
		if(!m_ActiveSkillSuccess){
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}
		bool bLinkPassiveFollow = InGameUtil.PassiveChkFollowAttack(ESKILLTYPE.eLINKPASSIVE);
		if(!bLinkPassiveFollow){
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}

		if (m_BattleStepTriger) {
			ResetSkillRequestLinkPassive();
			
			bool bSet = RequestPassiveSkillFollowAttack(ESKILLTYPE.eLINKPASSIVE);
			if( bSet == true ){
				Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
				Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin(m_SkillRequestLinkPassive);
				Singleton<DrawSkillCutinManager>.Instance.CutinStart2();
				return EBATTLE_STEP.eBATTLE_STEP_MAX;
			}
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}

		// 連携パッシブスキルを1つ進行
		if( !BattleUtil.SkillUpdate(m_SkillRequestLinkPassive) ){
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		//消える前にm_SkillRequestLinkPassiveのフラグをクリアしておく
		ResetSkillRequestLinkPassive();
		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}
	/// <summary>
	/// The first call sets caption 7 when link-passive follow-ups apply, then the step holds until
	/// the trigger clears.
	/// </summary>
	private EBATTLE_STEP StepFuncGameLinkPassiveFinish()
	{
		if(!m_ActiveSkillSuccess){
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}
		if (m_BattleStepTriger) {
			if( InGameUtil.PassiveChkFollowAttack(ESKILLTYPE.eLINKPASSIVE) ){
				m_RequestCaption = 7;
			}
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}
		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}
	
	
	// バトルステップ移行判定
	private EBATTLE_STEP StepFuncGameActionEnd()
	{
		if(!m_ActiveSkillSuccess){
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}

		// 1回スキル発動するごとにコンボ演出発動
		if(m_BattleStepTriger){
			// The combo finish effect is started with m_SkillComboCount on the first call. If
			// BattleComboFinish returns false, the step advances at once, skipping the achievement
			// call.
			bool bSet = InGameUtil.BattleComboFinish( m_SkillComboCount );
			if(!bSet){
				return m_BattleStepArray[ (int)m_BattleStep + 1];
			}
		}
		
		// 演出終了するまで次のステップに進まない
		if (InGameUtil.BattleComboFinishIsPlaying()) {
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		// Reached only after the combo effect has stopped playing. The achievement is unlocked
		// with the same combo count.
		InGameUtil.UnlockAchievement_Hnads(m_SkillComboCount);
		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}

	// バトルステップ移行判定
	private EBATTLE_STEP StepFuncPhaseEnemyStart()
	{
		//生きている敵がいなくなっていたら飛ばす
		if( IsEnemyDestroyAll() ){
			// With no enemy left alive, neither the caption nor the offscreen UI is touched here.
			return m_BattleStepArray[ (int)m_BattleStep + 1];
		}

		//このターンの字幕に切替
		m_RequestCaption = 9;

		//InGameは次のステップで切り替わるから、ステップが切り替わる前にgoを表示する 
		if (Singleton<SceneObjReferGameMain>.Instance != null) {
			// The offscreen UI object is enabled only when the scene reference singleton exists.
			UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceOffscreen, true );
		}
		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}

	// バトルステップ移行判定
	private EBATTLE_STEP StepFuncGameAilmentUpdate()
	{
		// The first call applies heal and poison ticks to every non-null, living enemy and then
		// waits. Later calls resolve deaths and hold until damage animations and the death and
		// drop particles have finished.
		if (m_BattleStepTriger) {
			// 敵の状態異常終了判定
			for(int i=0; i<m_EnemyParam.Length; ++i){
				if(m_EnemyParam[i]==null){
					continue;
				}
				if(m_EnemyParam[i].isDead){
					continue;
				}

				// 回復処理
				bool bCond = StatusAilmentUtil.ChkStatusAilmentCondition(m_EnemyParam[i].m_EnemyAilmentID, 1);
				if(bCond==false){
					int nHeal = StatusAilmentUtil.GetHealValue(m_EnemyParam[i].m_EnemyAilmentID);
					if(nHeal!=0){
						AddHealEnemyHP(i, nHeal);
					}
				}

				// 毒ダメージ
				float fValue = StatusAilmentUtil.GetPoisonDamage(m_EnemyParam[i].m_EnemyAilmentID);
				if(fValue!=0.0f){
					// The float poison damage is truncated by the int cast, so 12.9 becomes 12 and
					// 0.5 becomes 0.
					AddDamageEnemyHP(i, (int)fValue, EDAMAGE_TYPE.eDAMAGE_TYPE_NORMAL, 1);
				}
			}

			// そして止まる
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		// DeadEnemy is called on every polling call, not just once.
		DeadEnemy();
		
		//演出が終了していなかったら次に進まない
		if (Singleton<DrawDamageManager>.Instance.AnimationUpdating) {
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}
		if(EffectUtil.ChkParticleSystemPlaying(m_GameObjEffDeath)){
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}
		if(EffectUtil.ChkParticleSystemPlaying(m_GameObjEffUnitDrop)){
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}
		
		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}
	
	// 敵ターンがひとつ進む演出
	private EBATTLE_STEP StepFuncGameEnemyTurnUpdate()
	{
		// bSoundPlayed makes the turn sound effect play once for all enemies that ticked, instead
		// of once per enemy.
		bool bSoundPlayed = false;

		for(int i=0;i<m_EnemyParam.Length;++i){
			if(m_EnemyParam[i]==null){
				continue;
			}
			if(0>=m_EnemyParam[i].m_EnemyHP){
				continue;
			}

			// Only negative counters are skipped. For example, an enemy at turn 0 still ticks to
			// -1 and is skipped on later passes.
			if(0>m_EnemyParam[i].m_EnemyTurn){
				continue;
			}

			bSoundPlayed = true;
			
			--m_EnemyParam[i].m_EnemyTurn;
			m_EnemyTurnCount[i].text = m_EnemyParam[i].m_EnemyTurn.ToString();
			
			if( Singleton<EffectManager>.Instance != null){
				// ターンが経過したことを示す演出で使用するワーク類 //
				Vector3 vPos = m_EnemyTurnCount[i].transform.position;
				
				// A turn-change effect is created at the counter label's world position, under the
				// 2D camera and root groups.
				GameObject ListObject = Singleton<EffectManager>.Instance.CreateEffect2D( ref vPos, Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjTurnChange,
				                                                                         Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera,
				                                                                         Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot );
				if( ListObject != null ){
					// The effect is moved to the label's world position and then shifted 10 local
					// units on x, so a local x of 100 becomes 110.
					ListObject.transform.position = vPos;
					vPos = ListObject.transform.localPosition;
					vPos.x += 10;
					ListObject.transform.localPosition = vPos;
				}
			}
		}
		if(bSoundPlayed){
			SoundUtil.PlaySE(SEID.SE_BATLE_ENEMY_TURN);
		}
		
		// 次のステップに進む
		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}

	// 敵ターン中のステップ移行判定
	private EBATTLE_STEP StepFuncGameEnemyTurn()
	{
		// 反撃スキルを発動した場合はカウンター直後に再進行
		if(m_BattleStepPrev==EBATTLE_STEP.eBATTLE_STEP_GAME_COUNTER_PLAYER){
			// When returning from the counter step, the trigger is cleared so that action
			// selection and attack pre-processing are not repeated within the same enemy turn.
			m_BattleStepTriger = false;
		}

		// 初回のみ
		if( m_BattleStepTriger ){
			// 敵の行動を選択
			EnemyActionTableSelectAll();
			// 行動対象への攻撃前の前処理
			EnemyAttackAllPreProc();
		}
		
		// 反撃スキル発動フラグが立っている場合はプレイヤー側に処理を一本化
		if( m_SkillCounter ){
			
			// 反撃を行うまで少し時間を入れる
			m_EnemyTurnWait += Time.deltaTime;
			// m_EnemyTurnWait accumulates frame time. Once it reaches ENEMY_TURN_WAIT_TIME,
			// control jumps to the counter step, which returns here through m_BattleStepPrev.
			if(ENEMY_TURN_WAIT_TIME>m_EnemyTurnWait){
				return EBATTLE_STEP.eBATTLE_STEP_MAX;
			}
			
			return EBATTLE_STEP.eBATTLE_STEP_GAME_COUNTER_PLAYER;
		}

		//-----------攻撃
		bool Updated = EnemyAttackAllMainProc(true, 1);
		if( Updated == false ){
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}
		
		//攻撃したらターゲットの攻撃後の前処理
		Updated = EnemyAttackAllPostProc();
		if( Updated == false ){
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		return m_BattleStepArray[ (int)m_BattleStep + 1];
	}
	
	// バトルステップ移行判定
	private EBATTLE_STEP StepFuncPhaseEnemyEnd()
	{
		// The wait timer reset and the action-switch table check happen only on the first call.
		if (m_BattleStepTriger) {
			// 何も行動する前に始めだけ行う
			m_EnemyTurnWait = 0;
			
			// 敵の行動切り替え判定テーブルの更新
			CheckEnemyActionSwitchTable();
		}

		m_EnemyTurnWait += Time.deltaTime;
		// The step waits ENEMY_TURN_WAIT_TIME seconds before hiding the offscreen object.
		if(ENEMY_TURN_WAIT_TIME > m_EnemyTurnWait){
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}
		
		//Goを消して
		if (Singleton<SceneObjReferGameMain>.Instance != null) {
			UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceOffscreen, false );
		}
		
		//このステップで必要な字幕を呼び出す
		//全滅フェイズだった場合は、どうせ使われない
		if( IsDisplayCaption() ) m_RequestCaption = m_CurrentCaption;

		
		// Always jumps to the result step instead of the next array entry.
		return EBATTLE_STEP.eBATTLE_STEP_GAME_RESULT;
	}
	
	#region 反撃
	/// <summary>
	/// Plays a counter attack. The first call starts the passive cutin if m_PassiveSkillCounter is
	/// set, or else the link-passive cutin, and waits. Later calls run the passive request; if a
	/// link counter is also pending, its cutin starts and it runs on the following calls through
	/// the else branch.
	/// </summary>
	private EBATTLE_STEP StepFuncGameCounterPlayer()
	{
		// 最初に反撃スキル発動演出の設定を行う
		if( m_BattleStepTriger ){
			Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
			
			if( m_PassiveSkillCounter ){
				
				m_RequestCaption = 2;
				
				Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin(m_SkillRequestPassive);
			}
			
			else if( this.m_LinkPassiveCounter ){
				
				m_RequestCaption = 7;
				
				Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin(m_SkillRequestLinkPassive);
			}
			
			Singleton<DrawSkillCutinManager>.Instance.CutinStart2();
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}
		
		
		if( m_PassiveSkillCounter ){
			
			if( !BattleUtil.SkillUpdate(m_SkillRequestPassive) ){
				return EBATTLE_STEP.eBATTLE_STEP_MAX;
			}
			
			BattleUtil.ResetSkillRequestPassive();
			m_PassiveSkillCounter = false;

			// m_PassiveSkillCounter is already false at this point, so the next call takes the
			// link-passive branch below.
			if( this.m_LinkPassiveCounter ){
				
				m_RequestCaption = 7;
				Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
				Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin(m_SkillRequestLinkPassive);
				
				Singleton<DrawSkillCutinManager>.Instance.CutinStart2();
				return EBATTLE_STEP.eBATTLE_STEP_MAX;
			}
		}
		
		else if( m_LinkPassiveCounter ){
			
			if( !BattleUtil.SkillUpdate(this.m_SkillRequestLinkPassive) ){
				return EBATTLE_STEP.eBATTLE_STEP_MAX;
			}
			
			ResetSkillRequestLinkPassive();
			this.m_LinkPassiveCounter = false;
		}



		// スキル発動しているフラグを目おろし
		m_SkillCounter = false;



		// 敵が全滅していたら死亡処理へ
		DeadEnemy();

		// A counter raised during one of these enemy-side steps returns to that step, where
		// StepFuncGameEnemyTurn sees the counter step as previous and skips its first-call setup.
		// A counter from any other step goes to the result step.
		switch(m_BattleStepPrev){
		case EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURN_FIRST:
		case EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE_ATTACK:
		case EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURN:
		case EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_REACTION:
			//-----うまくいかない事があるので保険入れとく----
			if( IsEnemyDestroyAll() ){
				// With all enemies down, the stored current caption is requested; otherwise
				// caption 9 is requested, as in StepFuncPhaseEnemyStart.
				m_RequestCaption = m_CurrentCaption;
			}else{
				m_RequestCaption = 9;		
			}
			return m_BattleStepPrev;
		default:
			m_RequestCaption = m_CurrentCaption;
			return EBATTLE_STEP.eBATTLE_STEP_GAME_RESULT;
		}
	}
	#endregion
	
	// バトルステップ移行判定
	private EBATTLE_STEP StepFuncGameResult()
	{
		// The active skill request is reset on every entry to the result step.
		BattleUtil.ResetSkillRequestActive();
		
		//プレイヤーパーティが死んでしまっていたら
		if( 0 >= Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP ){
			// The party is wiped, so the attack fix is cleared and control goes to game over,
			// skipping skill points, healing, turn counting and the save.
			ClrAttackFix();
			return EBATTLE_STEP.eBATTLE_STEP_DEAD_GAMEOVER;
		}
		
		// スキルを1回発動したらスキルポイント加算
		if( m_ActiveSkillSuccess ){
			InGameUtil.AddLimitBreakSkill(1);
		}

		ClrAttackFix();
		
		// 全ての敵が攻撃済みなら攻撃フラグをクリア
		bool bClr = true;
		// Attack flags are cleared only when every non-null enemy has attackFlag set; a single
		// false keeps all flags. If every slot is null, bClr stays true and the clearing loop does
		// nothing.
		for(int i=0; i<m_EnemyParam.Length;++i){
			if(m_EnemyParam[i]==null){
				continue;
			}
			if( !m_EnemyParam[i].attackFlag ){
				bClr = false;
			}
		}
		if(bClr){
			for(int i=0; i<m_EnemyParam.Length;++i){
				if(m_EnemyParam[i]==null){
					continue;
				}
				m_EnemyParam[i].ClearOnAttack();
			}
		}
		
		// ターン終了時の処理 バトルシーンに入ったらすぐ次のターンになると見せかけてチュートリアルで進む
		bool IsDestroy = IsEnemyDestroyAll();

		// StepFuncGameClear resets m_ProcStep to 0 and m_FirstStep to true, so the first result of
		// a battle runs this block. Later results meet 1 and false and run it as well.
		if(m_ProcStep==0 || (m_ProcStep == 1 && m_FirstStep==false) ){

			// HP回復、その決定時間、その効果音を1つにまとめる 
			float fHealRatio = 0.0f;
			int nHealTotal = 0;
			fHealRatio = InGameUtil.GetLeaderSkillHealBattle( 0 );	// リーダースキル
			// Each heal ratio is turned into HP by GetHealValue, truncated and summed, so one
			// RecoveryHP call, one effect and one sound cover all three. For example, 120.7 and
			// 30.2 add up to 150.
			nHealTotal += (int)InGameUtil.GetHealValue(Singleton<InGameManager>.Instance.m_PlayerParty, fHealRatio);// プレイヤーパーティーHP
			fHealRatio = InGameUtil.GetLeaderSkillHealBattle( 4 );	// ブーストリーダースキル
			nHealTotal += (int)InGameUtil.GetHealValue(Singleton<InGameManager>.Instance.m_PlayerParty, fHealRatio);// プレイヤーパーティーHP
			int nCount = 5;
			fHealRatio = InGameUtil.PassiveChkHealHPBattle( ref nCount );		// パッシブスキル	
			nHealTotal += (int)InGameUtil.GetHealValue(Singleton<InGameManager>.Instance.m_PlayerParty, fHealRatio);// プレイヤーパーティーHP
			if (nHealTotal > 0) {
				Singleton<InGameManager>.Instance.m_PlayerParty.RecoveryHP(nHealTotal, true);
				
				InGameUtil.InGameCreateUIEffect( Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_03 );
				SoundUtil.PlaySE(SEID.SE_BATTLE_SKILL_HEAL);
			}

			// ターン終了時、状態異常の経過ターン判定チェック
			// チェック前に死んでいた場合は、最後のダメージが入るとは限らない（干渉で上書きされる事も）
			// 連続戦闘の時は最後の戦闘の最後のローディングで行うのであとで

			bool bResetBoostOFF = true;		// 敵の状態異常のターン経過を行うか決定するフラグ

			// In a chained battle with every enemy down, enemy ailment turns are not advanced
			// here.
			if( IsDestroy && m_BattleRequest.isChainNextBattle){
				// 連続戦闘の場合、次のバトルへ進む前にターンを終了したくない 戻ってきた時点ではぜんぶ死んでるので意味がないので
				// 飛ばすだけで次は必ずturnendを通ってくる
				bResetBoostOFF = false;
			}
			
			// Ailments delayed by enemy deaths are collected only when the battle is not chained.
			if( IsDestroy && !m_BattleRequest.isChainNextBattle ){
				// 敵をやっつけた後はダメージの他に状態異常になってないかもチェック
				ClearDelayAilment();	// 敵を倒した後の状態異常は遅延させていたので、ここでまとめて取得する
			}

			if(bResetBoostOFF){
				if( Singleton<StatusAilmentsManager>.Instance != null ) {
					for(int i=0; i<m_EnemyParam.Length;++i){
						if(m_EnemyParam[i]==null){
							continue;
						}
						// Each non-null enemy's ailment advances one battle-timed turn, dead
						// enemies included.
						Singleton<StatusAilmentsManager>.Instance.UpdateTurnOnce( EAILMENT_UPDATE_TIMING.eBATTLE, m_EnemyParam[i].m_EnemyAilmentID );
					}
				}
			}
			
			// ターン増加処理
			m_BattleTotalTurn = m_BattleTotalTurn+1;
			
			// 累計ターンカウント
			InGameUtil.IncrementTotalTurn();
			
			// バトル中だけのシード値をランダム更新
			m_BattleSeed = RandManager.GetRand(); 
			
			// 敵ターンは1回も介さないため、一度変数の初期化を行う
			m_ProcStep = 1;
		}
		
		// 初回特殊処理も1回だけでいい（2回行くと処理をすり抜けて永遠に1回しか行かなくなる）
		m_FirstStep = false;

		
		//---保存
		InGameUtil.SaveLocalData();
		
		
		// チュートリアル進行
		InGameTutorialUtil.TutorialBattleTurnEnd();

		// ブーストスキルをクリアする処理
		SwitchBoostField(EBOOST_CLEAR_MODE.eCLEAR);

		
		// 全滅でなければターン開始
		if(!IsDestroy){
			// Enemies remain, so the next player phase starts.
			return EBATTLE_STEP.eBATTLE_STEP_GAME_PHASE_PLAYER_START;
		}

		//消したもののCLEARに行ってから出る状態異常ダメージが有効にならないので見つからない状態にしておく
		DisableAllWindow();
			
		//全滅したら
		return EBATTLE_STEP.eBATTLE_STEP_GAME_CLEAR;
	}

	// バトルステップ移行判定
	private EBATTLE_STEP StepFuncGameClear()
	{
		//味方敵領域のオブジェが消えていなかったら次に進まない
		GameObject EnemyInstance = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleEnemy;
		GameObject FieldInstance = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleField;
		// These Animation references stay null when their group object is missing, and every later
		// use checks them first.
		Animation AnimationEnemyGroup = null;
		Animation AnimationFieldGroup = null;
		
		if (EnemyInstance != null) {	AnimationEnemyGroup = EnemyInstance.animation;	}
		if (FieldInstance != null) {	AnimationFieldGroup = FieldInstance.animation;	}
		
		
		if( m_BattleStepTriger ){
			//ボス戦闘だった時は通常BGMを流さない
			if( m_BattleRequest.isBoss ){
				//ボス討伐演出
				if(m_BattleRequest.isChainNextBattle){
					// Chained battles fade the BGM over 1.8 seconds. A boss battle that is not
					// chained stops it at once, and a non-boss battle that is not chained leaves
					// it playing.
					Singleton<BGMManager>.Instance.StopBGM(true, 1.8f);//1.8秒クロスフェードで曲終了
				}else{
					SoundUtil.StopBGM( false );					//パッと止めて曲終了
				}
				int nQuestID = Singleton<InGameManager>.Instance.m_QuestFloor;
				// The boss-killed flag is stored for the current quest floor and saved locally
				// straight away.
				Singleton<FieldManager>.Instance.SetFieldBossKilled(nQuestID,true);//ボスを討伐して立った旗を記録
				InGameUtil.SaveLocalData();					//ローカル記録
			}else{
				if(m_BattleRequest.isChainNextBattle){
					Singleton<BGMManager>.Instance.StopBGM(true, 1.8f);//1.8秒クロスフェードで曲終了
				}
			}


			m_EnemyReactChkSkillID = 0;				// 前ターンの反応チェックリセット
			// Only the first eight slots of next action IDs and switch flags are reset.
			for(int i=0;i<8;++i){
				m_anEnemyNextActionID[i] = 0;
				m_abEnemyActionSwitch[i] = false;	// 反応反応検出フラグもリセット
			}
			EnemyActionTableControlManager.RemoveActCtrlAll();

			// UIのアニメ削除（行動演出は呼び出し済みだから見せなくてOK、強制終了）
			if( AnimationEnemyGroup ){
				AnimationEnemyGroup.Play("UIanimBattleEnemyEnd");
			}
			if( AnimationFieldGroup ){
				AnimationFieldGroup.Play("UIanimBattleFieldEnd");
			}
			
			// スキルは敵が反応して発動する場合があるのでバトルから出るときにまとめてクリアすることにした
			for(int i=0;i<150;++i){
				// Icons are removed for all 150 entries of the current input set, then the icon
				// display is refreshed with -1.
				Singleton<DrawSkillIconManager>.Instance.SubSkillIcon(m_SkillWorkReq[m_SkillWorkReqInputedID][i]);
			}
			Singleton<DrawSkillIconManager>.Instance.UpdateSkillIcon(-1);
			
			// オプションが低負荷に設定されている場合はHidingを消す（戻ってきた時に再度設定させる）
			if( ResidentParam.m_OptionWorkLoadLevel == 1 ){
				if( Singleton<InGameHidingManager>.Instance != null ){
					Singleton<InGameHidingManager>.Instance.HidingOFF();
				}
			}
		}

		//アニメが終了していないなら次に進まない
		if( AnimationEnemyGroup  &&  AnimationEnemyGroup.isPlaying ){
			// The step waits until both end animations have stopped before disabling the groups.
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}
		if( AnimationFieldGroup  &&  AnimationFieldGroup.isPlaying ){
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		// バトル演出とドロップ演出の終了後に敵ごとのオブジェクトをクリアする
		UnityUtil.SetObjectEnabledOnce(EnemyInstance, false);
		UnityUtil.SetObjectEnabledOnce(FieldInstance, false);
		
		//バトルステップ情報をリセット 
		m_ProcStep = 0;
		// Resetting the step counters and first-call flags lets the next battle's first result run
		// the turn-end block.
		m_ProcStep_player = 0;
		
		//全ての初回を有効にしておく
		m_FirstStep = true;
		m_FirstStep_player = true;
		
		//バトル完了
		m_BattleActive = false;
		// m_BattleRequest is set to null, so any code that reads it afterwards needs a new request
		// first.
		m_BattleRequest = null;

		//演出されるドロップキャラの情報消去
		DelDropIcon();

		//TUTORIAL
		InGameTutorialUtil.TutorialBattleGameClear();
		
		return EBATTLE_STEP.eBATTLE_STEP_MAX;
	}
	
	// バトルステップ移行判定
	private EBATTLE_STEP StepFuncDeadGameOver()
	{
		// The tutorial may force a different step, which overrides everything below.
		EBATTLE_STEP ForcedStep = InGameTutorialUtil.TutorialBattleGameOver(m_BattleStep);
		// チュートリアル進行
		if(ForcedStep != m_BattleStep){
			return ForcedStep;
		}
		
		// クエスト終了不可条件のいずれかを満たす場合は、問答無用でコンティニュー
		if( InGameUtil.ChkNoContinueQuest( Singleton<InGameManager>.Instance.m_QuestMissionID ) == false ){
			// When ChkNoContinueQuest returns false, control goes straight to the game over wait
			// without using the shop.
			return EBATTLE_STEP.eBATTLE_STEP_DEAD_GAMEOVER_WAIT;
		}

		if(m_BattleStepTriger) {
			// 回復アイテムに頼れない状況つくる
			InGameUtil.SaveLocalData();

			// コンティニュー補助アイテムがあればそれ使ってコンティニュー
			if(ResidentParam.m_QuestRestoreContinue ){
				// The restore flag is consumed and nContinueNext is set one above nContinueCt, so
				// a count of 2 gives 3, and continue is entered without the shop.
				ResidentParam.m_QuestRestoreContinue = false;
				LocalSaveContinue SaveData = Singleton<LocalSaveManager>.Instance.LoadFuncInGameContinue();
				SaveData.nContinueNext = SaveData.nContinueCt + 1;	// 次回が氏任に必要なフェバ数
				Singleton<LocalSaveManager>.Instance.SaveFuncInGameContinue(SaveData);
				return EBATTLE_STEP.eBATTLE_STEP_DEAD_CONTINUE;//コンティニューされた時用のシーンへ
			}else{
				// フェバリット消費処理、回数カウントアップ、戻り値必要  Contniue数リセットもここ
				LocalSaveContinue SaveData = Singleton<LocalSaveManager>.Instance.LoadFuncInGameContinue();
				// Otherwise a shop continue request is sent with the current count, and
				// m_ShopResult is polled below on this call and later ones.
				Singleton<InGameShopManager>.Instance.RequestShopWorkContinue( SaveData.nContinueCt );
				//リクエスト送信して戻り値待ち
			}
		}
		// コンティニュー消費処理
		// --------------
		switch(Singleton<InGameShopManager>.Instance.m_ShopResult){
		case InGameShopManager.INGAME_SHOP_RESAULT.RESULT_OK:

			//フェバリットを消費してコンティニューを選択した場合、ContinueCTをカウントアップしたNextを保存
			LocalSaveContinue SaveData = Singleton<LocalSaveManager>.Instance.LoadFuncInGameContinue();
			SaveData.nContinueNext = SaveData.nContinueCt + 1;	// 次回が氏任に必要なフェバ数
			Singleton<LocalSaveManager>.Instance.SaveFuncInGameContinue(SaveData);

			return EBATTLE_STEP.eBATTLE_STEP_DEAD_CONTINUE;//コンティニューされた時用のシーンへ

		case InGameShopManager.INGAME_SHOP_RESAULT.RESULT_NG:
			return EBATTLE_STEP.eBATTLE_STEP_DEAD_GAMEOVER_WAIT;//強制リタイヤ時用のシーンへ
		
		default:
			break;
		}
		
		// No shop result yet, so the step keeps waiting.
		return EBATTLE_STEP.eBATTLE_STEP_MAX;
	}

	/// <summary>
	/// Shows the game over UI and sound on the first call, then waits for the GameOver animation to
	/// finish before moving to retire.
	/// </summary>
	private EBATTLE_STEP StepFuncDeadGameOverWait(){
		// 字幕
		if(m_BattleStepTriger) {
			if( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGameOver != null){
				UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGameOver, true);
				
				if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGameOverAnim != null) {
					Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGameOverAnim.Play("GameOver");
				}
			}
			SoundUtil.PlaySE(SEID.SE_STARGE_GAMEOVER);
			
			
			
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		if( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGameOverAnim != null  &&
		    Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGameOverAnim.isPlaying ){

			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		return EBATTLE_STEP.eBATTLE_STEP_DEAD_RETIRE;
	}

	/// <summary>
	/// Restores party HP and SP, clears player ailments, skill icons, field and hand, and then
	/// restarts from the player phase in a single call.
	/// </summary>
	private EBATTLE_STEP StepFuncDeadContinue(){
		
		
		// パーティーHPSP回復処理
		if( Singleton<InGameManager>.Instance.m_PlayerParty != null){
			Singleton<InGameManager>.Instance.m_PlayerParty.ContinueRecovery();
			Singleton<InGameManager>.Instance.m_InGameSPLimitDisplayed = false;
		}
		
		// 状態異常もクリアしておく
		StatusAilmentUtil.DelAllStatusAilment( Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment );
		
		// スキルは敵が反応して発動する場合があるのでバトルから出るときにまとめてクリアすることにした
		for(int i=0;i<150;++i){
			Singleton<DrawSkillIconManager>.Instance.SubSkillIcon(m_SkillWorkReq[m_SkillWorkReqInputedID][i]);
		}
		Singleton<DrawSkillIconManager>.Instance.UpdateSkillIcon(-1);
		
		//バトル手札をクリア(ドロップは残す
		BattleClearField();
		BattleClearHand(false);
		
		// バトル開始前からやりなおし
		return EBATTLE_STEP.eBATTLE_STEP_GAME_PHASE_PLAYER_START;
	}

	/// <summary>
	/// Retire is a terminal step that always stays where it is.
	/// </summary>
	private EBATTLE_STEP StepFuncDeadRetire(){
		return EBATTLE_STEP.eBATTLE_STEP_MAX;
	}

	#endregion	// BattleStepFunc
}
