/*
 * Runs the opening steps of a battle and the player's per-turn setup as step functions of a state
 * machine. Each one returns either eBATTLE_STEP_MAX, while an animation, effect or attack is still
 * running, or m_BattleStepArray[(int)m_BattleStep + 1], the next listed step, when it has
 * finished. m_BattleStepTriger marks the first call of a step, so one-time setup runs there and
 * later calls only poll. Restore data held in SceneGoesParam is read once when the battle is
 * entered and then cleared. That restore data rebuilds the hand, the field, the proc-step counters
 * and the ailment flag, which later steps read.
 */
using UnityEngine;

public partial class BattleManager : Singleton<BattleManager>
{
	/// <summary>
	/// 戦闘開始演出フェードイン処理
	/// </summary>
	/// <returns></returns>
	private EBATTLE_STEP StepFuncInitFadeIn()
	{
		if (m_BattleStepTriger) {
			// 戦闘に入る
			GameObject instEnemy = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleEnemy;
			GameObject instUI = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleField;
			UnityUtil.SetObjectEnabledOnce(instEnemy, true);
			UnityUtil.SetObjectEnabled( instUI, true);
			// Kept so that every call of this step, including later ones, can wait below for the
			// enemy group's animation to stop.
			m_BattleEnemyAnim = instEnemy.animation;
			if (Singleton<SceneObjReferGameMain>.Instance != null) {
				UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceOffscreen, false);
			}
			// Workload level 1 shows the mesh background and hides the texture one, and any other
			// level does the opposite. Level 1 also turns on InGameHidingManager hiding further
			// down.
			if (ResidentParam.m_OptionWorkLoadLevel == 1) {
				UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleBGTypeTex, false);
				UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleBGTypeMesh, true);
			}else {
				UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleBGTypeTex, true);
				UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleBGTypeMesh, false);
			}
			m_BattleSpriteFieldSelect.enabled = false;
			BattleClearField ();
			BattleClearHand (false);

			if (Singleton<SceneGoesParam>.Instance != null) {
				if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore != null) {
					int[] handCardElem = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleHandCardElem;
					if (handCardElem != null) {
						// The loop is bounded by m_BattleHandCardParam.Length, so handCardElem
						// must be at least that long. A NONE entry leaves that slot as
						// BattleClearHand left it.
						for( int i = 0; i < m_BattleHandCardParam.Length; i++) {
							if( handCardElem[i] == MasterDataDefineLabel.CARD_CLASS.NONE) {
								continue;
							}
							m_BattleHandCardParam[i].m_CardElement = handCardElem[i];
							ChangeCardDesign(m_BattleHandCardParam[i].m_CardIndex);
						}
					}
					// Each restore field is nulled or zeroed after it is read, so the saved state
					// is applied only once.
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleHandCardElem = null;

					// Entries are read in rows of five. Entry i goes to row iBtlField, column
					// iFieldCard, so entry 7 lands in row 1, column 2. A NONE entry still advances
					// the column and leaves that cell empty.
					int[] fieldPanelElem = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleFieldPanelElem;
					if (fieldPanelElem != null) {
						int puNo = -1;
						int iBtlField = 0;
						int iFieldCard = 0;
						for (int i = 0; i < fieldPanelElem.Length; i++) {
							if( fieldPanelElem[i] != MasterDataDefineLabel.CARD_CLASS.NONE) {
								// A result of -1 means no card object is free, and that entry is
								// dropped.
								puNo = GetFreeCardNum();
								if( puNo == -1) {
									continue;
								}
								// カードオブジェクトの設定
								m_ObjectCardParam[puNo].m_CardElement    = fieldPanelElem[i];
								m_ObjectCardParam[puNo].m_CardState      = BattleCard.CARD_STATE_FIELD;
								ChangeCardDesign(puNo);
								m_ObjectCardArray[puNo].SetEnable(true);
								// フィールドオブジェクトの設定
								m_BattleFieldCardParam[iBtlField][iFieldCard] = m_ObjectCardParam[puNo];
								m_BattleFieldCardArray[iBtlField][iFieldCard] = m_ObjectCardArray[puNo];
							} 
							iFieldCard++;
							// When a row has taken five entries and its last cell (column 4) holds
							// a card, that row's "full" indicator is shown. The row index wraps
							// modulo 5, so a 25-entry array fills rows 0 to 4.
							if( iFieldCard >= 5) {
								if( m_BattleFieldCardArray[iBtlField][4] != null) {
									switch ((int)iBtlField) {
									case 0:	// 1列全粋
										UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull0, true);
										break;
									case 1:	// 2列全粋
										UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull1, true);
										break;
									case 2:	// 3列全粋
										UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull2, true);
										break;
									case 3:	// 4列全粋
										UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull3, true);
										break;
									case 4:	// 5列全粋
										UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull4, true);
										break;
									default:// ありえないはず
										break;
									}
								}
								iBtlField++;
								iBtlField %= 5;
								iFieldCard = 0;
							}
						}
						Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleFieldPanelElem = null;
					}

					// The saved proc-step counters let a resumed battle continue mid-turn. A
					// nonzero m_ProcStep_player blocks the enemy first strike in
					// StepFuncGameSelectAction and changes the turn-start work in
					// StepFuncGameThink.
					m_ProcStep = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_ProcStep;
					m_ProcStep_player = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_ProcStep_player;
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_ProcStep = 0;
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_ProcStep_player = 0;

					// When this restored flag is true, StepFuncGameThink skips its heal and poison
					// update for the resumed turn.
					m_UpdatedStatusAilmentPlayer = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_UpdateStatusAilmentPlayer;
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_UpdateStatusAilmentPlayer = false;
				}

			}
				if (ResidentParam.m_OptionWorkLoadLevel == 1) {
				if (Singleton<InGameHidingManager>.Instance != null) {
					Singleton<InGameHidingManager>.Instance.HidingON();
				}
			}
			// The hand stays hidden through the opening. StepFuncInitStart enables it again and
			// plays the deal animation.
			for (int i = 0; i < m_BattleHandCardArray.Length; i++) {
				if (m_BattleHandCardArray[i] == null) {
					continue;
				}
				m_BattleHandCardArray[i].SetEnable(false);
			}
		}
		// フェードイン
		if (m_BattleEnemyAnim != null) {
			// With no enemy animation the step advances at once. Otherwise it waits until the
			// animation stops, on the first call as well as later ones.
			if (m_BattleEnemyAnim.isPlaying) {
				return EBATTLE_STEP.eBATTLE_STEP_MAX;
			}
		}
		return m_BattleStepArray[(int)m_BattleStep + 1];
	}



	/// <summary>
	/// 進化演出（ボス戦時のみ）
	/// </summary>
	/// <returns></returns>
	private EBATTLE_STEP StepFuncGameEvolStart()
	{
		// The evolve effect is shown only in chain battles. The step passes straight through when
		// it is not a chain battle, or when the effect object or its ParticleSystem is missing.
		if (m_BattleRequest.isChain == false) {
			return m_BattleStepArray[(int)m_BattleStep + 1];
		}

		GameObject gobjevol = Singleton<InGameManager>.Instance.m_GameObjEffEnemyEvol;
		if (gobjevol == null) {
			return m_BattleStepArray[(int)m_BattleStep + 1];
		}

		ParticleSystem partsys = gobjevol.GetComponent<ParticleSystem>();
		if (partsys == null) {
			return m_BattleStepArray[(int)m_BattleStep + 1];
		}

		// Waits until the particle system has run for 1.8 seconds. The call that passes this check
		// spawns the second 2D evolve effect and the enemy pose change, then advances, so they
		// happen only once.
		if (partsys.time < 1.8f) {
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}
			
		GameObject obj2deff;
		// The spawn point is 180 units up and -100 in z from the origin. The value after
		// CreateEffect2D, which takes it by ref, is set as the effect's local position.
		Vector3 uipos = GlobalDefine.VECTOR_ZERO;
		uipos.y += 180f;
		uipos.z += -100f;
		obj2deff = Singleton<EffectManager>.Instance.CreateEffect2D(ref uipos,
			Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjEnemyEvol2,
			Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera);
		if (obj2deff != null) {
			obj2deff.transform.localPosition = uipos;
		}

		// 敵向き演出 ポーズ方向をあわせる
		EnemyEvolveDirection();

		return m_BattleStepArray[(int)m_BattleStep + 1];
	}

	/// <summary>
	/// 進化演出待ち（ボス戦時のみ）
	/// </summary>
	/// <returns></returns>
	private EBATTLE_STEP StepFuncGameEvolEnd()
	{
		// In chain battles this waits for m_GameObjEvolve's animation to finish. It then starts
		// the boss or non-boss BGM and hides the evolve object. If any object is missing, the step
		// is skipped.
		if (m_BattleRequest.isChain == false) {
			return m_BattleStepArray[(int)m_BattleStep + 1];
		}
		if (Singleton<SceneObjReferGameMain>.Instance == null) {
			return m_BattleStepArray[(int)m_BattleStep + 1];
		}
		if (Singleton<SceneObjReferGameMain>.Instance.m_GameObjEvolve == null) {
			return m_BattleStepArray[(int)m_BattleStep + 1];
		}
		UnityEngine.Animation ani = Singleton<SceneObjReferGameMain>.Instance.m_GameObjEvolve.animation;
		if (ani == null) {
			return m_BattleStepArray[(int)m_BattleStep + 1];
		}
		if (ani.isPlaying) {
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		// BGM変更
		if (m_BattleRequest.isBoss) {
			InGameUtil.PlayBGM( BGMManager.EBGM_ID.eBGM_3_1, false );
		}
		else{
			InGameUtil.PlayBGM(  BGMManager.EBGM_ID.eBGM_4_1, false);
		}
		UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_GameObjEvolve, false);

		return m_BattleStepArray[(int)m_BattleStep + 1];
	}



	/// <summary>
	/// 戦闘開始演出ハンドカード表示演出処理
	/// </summary>
	/// <returns></returns>
	private EBATTLE_STEP StepFuncInitStart()
	{
		// Called on every call of this step, not only the first, including the calls that wait for
		// the deal animation.
		InGameTutorialUtil.TutorialExchangeHandCard(m_BattleHandCardParam, m_BattleHandCardParamNext);

		// On the first call each hand card is dealt with eCARDANIM_COST_IN_0 + i. MAX is returned
		// so the animation check starts from the next call.
		if (m_BattleStepTriger) {
			// たぐる風アニメーションを再生
			for (int i = 0; i < m_BattleHandCardArray.Length; i++) {
				if (m_BattleHandCardArray[i] == null) {
					continue;
				}
				m_BattleHandCardArray[i].SetEnable(true);
				// Each hand slot i plays the deal animation eCARDANIM_COST_IN_0 + i, so the
				// animation enum needs one consecutive entry per hand slot.
				m_BattleHandCardArray[i].PlayAnim((BattleCardObject.ECARDANIM_TYPE)(BattleCardObject.ECARDANIM_TYPE.eCARDANIM_COST_IN_0 + i));
			}
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		// アニメーションが再生中かどうか検査する
		for (int i = 0; i < m_BattleHandCardArray.Length; i++) {
			// Advances only when no non-null hand card is still animating, and plays the hand-set
			// voice once at that point.
			if (m_BattleHandCardArray[i] == null) {
				continue;
			}
			if (m_BattleHandCardArray[i].m_cAnimation.isPlaying == false) {
				continue;
			}			
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		SoundUtil.PlaySE( SEID.VOICE_INGAME_QUEST_HANDCARD_SET);
		return m_BattleStepArray[(int)m_BattleStep + 1];
	}


	/// <summary>
	/// ゲーム開始コマンド選択
	/// </summary>
	/// <returns>The func game select action.</returns>
	private EBATTLE_STEP StepFuncGameSelectAction()
	{
		// The enemy strikes first only when the enemy action table asks for it, no turn has
		// passed, and the player proc step is 0. Setting the offset to 0 makes
		// StepFuncGameTitleInitiative skip its cut-in and leaves the enemy turn counts unchanged.
		if ( EnemyActionTableCheckFirstAttack() && m_BattleTotalTurn == 0 && m_ProcStep_player == 0 ) {
			m_BattleRequest.m_BattleTurnOffset = 0;
			return EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURN_FIRST;
		}

		return EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE_TITLE;
	}

	/// <summary>
	/// ゲーム敵の先制攻撃
	/// </summary>
	/// <returns>The func game enemy turn first.</returns>
	private EBATTLE_STEP StepFuncGameEnemyTurnFirst()
	{
		// When coming back from the counter step, the trigger is cleared so EnemyAttackAllPreProc
		// does not run a second time.
		if (m_BattleStepPrev == EBATTLE_STEP.eBATTLE_STEP_GAME_COUNTER_PLAYER) {
			m_BattleStepTriger = false;
		}

		if (m_BattleStepTriger) {
			EnemyAttackAllPreProc();
		}
		// While m_SkillCounter is set, frame time is added to m_EnemyTurnWait. The step jumps to
		// the counter step once ENEMY_TURN_WAIT_TIME is reached.
		if (m_SkillCounter) {
			m_EnemyTurnWait += Time.deltaTime;
			// 敵攻撃前の演出を先に描画するための待ち時間
			if(m_EnemyTurnWait < ENEMY_TURN_WAIT_TIME){
				return EBATTLE_STEP.eBATTLE_STEP_MAX;
			}
			return EBATTLE_STEP.eBATTLE_STEP_GAME_COUNTER_PLAYER;
		}

		// The main and post attack procs are polled in order. Both must report true before the
		// step advances.
		bool bEnd = EnemyAttackAllMainProc(true, 0);
		if( bEnd == false) {
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		bEnd = EnemyAttackAllPostProc();
		if (bEnd == false) {
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		return m_BattleStepArray[(int)m_BattleStep + 1];
	}

	/// <summary>
	/// ゲーム開始時行動順カットイン
	/// </summary>
	/// <returns>The func game title initiative.</returns>
	private EBATTLE_STEP StepFuncGameTitleInitiative()
	{
		// On the first call, chain battles and a zero turn offset skip the cut-in entirely.
		if (m_BattleStepTriger) {
			if (m_BattleRequest.isChain) {
				return m_BattleStepArray[(int)m_BattleStep + 1];
			}

			int nTurnOffset = m_BattleRequest.m_BattleTurnOffset;
			if (nTurnOffset == 0) {
				// スキップ
				return m_BattleStepArray[(int)m_BattleStep + 1];
			}

			GameObject cgobjTurnTitle;
			Animation cAniTurnTitle;
			SEID nSEID = SEID.SE_NONE;
			// A negative offset means the enemy acts first. It shows the back-attack cut-in,
			// requests caption 9 and shows the offscreen overlay. A positive offset shows the
			// first-attack cut-in.
			if (nTurnOffset < 0) {
				// 敵先制
				cgobjTurnTitle = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBackAttack;
				nSEID = SEID.SE_BATTLE_ATTACK_BACK;
				m_RequestCaption = 9;
				// 敵をBack
				if (Singleton<SceneObjReferGameMain>.Instance != null) {
					UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceOffscreen, true);
				}
			} else {
				// プレイヤー先行
				cgobjTurnTitle = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceFirstAttack;
				nSEID = SEID.SE_BATTLE_ATTACK_FIRST;
			}

			if (cgobjTurnTitle != null) {
				UnityUtil.SetObjectEnabledOnce(cgobjTurnTitle, true);
				cAniTurnTitle = cgobjTurnTitle.animation;
				if (cAniTurnTitle) {
					cAniTurnTitle.Play("CutinSlide2");
				}
				m_TitleAnimInitiative = cAniTurnTitle;
			}
			if (nSEID != SEID.SE_NONE) {
				SoundUtil.PlaySE(nSEID);
			}
		}
		

		// Waits for the cut-in animation to stop, then hides its object.
		if ( m_TitleAnimInitiative != null) {
			if ( m_TitleAnimInitiative.isPlaying) {
				return EBATTLE_STEP.eBATTLE_STEP_MAX;
			}
		}
		// なんかわからんけど消しておく
		UnityUtil.SetObjectEnabledOnce(m_TitleAnimInitiative.gameObject, false);

		return m_BattleStepArray[(int)m_BattleStep + 1];

	}
	/// <summary>
	/// ゲーム開始時行動順表示
	/// </summary>
	/// <returns>The func game initiative.</returns>
	private EBATTLE_STEP StepFuncGameInitiative()
	{
		if (m_BattleStepTriger) {
			{
				Vector3 tpos;
				GameObject obj2deff;
				// Each enemy that has both an HP object and a param gets turn m_EnemyTurn plus the
				// offset, clamped at 0. So 3 with offset -1 gives 2, and 3 with offset -5 gives 0.
				// The tutorial may then override the value through ref before it is stored and
				// shown.
				for (int i = 0; i < m_EnemyObjectHP.Length; i++) {
					if (m_EnemyObjectHP [i] == null || m_EnemyParam [i] == null) {
						continue;
					} 
					// ターンカウント
					int turn = m_EnemyParam[i].m_EnemyTurn + m_BattleRequest.m_BattleTurnOffset;
					if( turn <= 0) {
						turn = 0;
					}
					// チュートリアルの場合は個別処理
					InGameTutorialUtil.TutorialEnemyTurn(ref turn);

					m_EnemyParam [i].m_EnemyTurn = turn;
					m_EnemyTurnCount [i].text = turn.ToString();
					// The turn-change effect appears only when the offset is nonzero. It is placed
					// at the label's world position and then moved 10 local units along x.
					if( m_BattleRequest.m_BattleTurnOffset != 0) {
						if (Singleton<EffectManager>.Instance != null) {
							tpos = m_EnemyTurnCount[i].transform.position;
							obj2deff = Singleton<EffectManager>.Instance.CreateEffect2D(ref tpos,
								Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjTurnChange,
								Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera,
								Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot);
							if (obj2deff != null) {
								obj2deff.transform.position = tpos;
								tpos = obj2deff.transform.localPosition;
								tpos.x += 10f;
								obj2deff.transform.localPosition = tpos;
							}
						}
					}
				}
			}
		}
		return m_BattleStepArray[(int)m_BattleStep + 1];
	}


	/// <summary>
	/// 行動順表示
	/// </summary>
	/// <returns></returns>
	private EBATTLE_STEP StepFuncPhasePlayerStart()
	{
		// Requests caption 8, where the back-attack path in StepFuncGameTitleInitiative requests
		// caption 9.
		m_RequestCaption = 8;
		return m_BattleStepArray[(int)m_BattleStep + 1];
	}

	/// <summary>
	/// 操作カード表示
	/// </summary>
	private EBATTLE_STEP StepFuncGameThink()
	{
		// Every turn, the active-skill flags and the boost field are reset here and the player's
		// think timer is set to 5 seconds.
		for (int i = 0; i < m_ActiveSkillElement.Length; i++) {
			m_ActiveSkillElement[i] = false;
		}
		SwitchBoostField(EBOOST_CLEAR_MODE.eNORMAL);

		// プレイヤーの思考中タイマー値設定
		m_InputCountDown = 5f;

		// プレイヤー想定の状態異常効果
		if (m_UpdatedStatusAilmentPlayer == false) {
			// Heal is skipped when ailment condition 1 holds, but poison damage is applied either
			// way. Setting m_UpdatedStatusAilmentPlayer afterwards keeps both from being applied
			// again while it stays true.
			bool bBlock = StatusAilmentUtil.ChkStatusAilmentCondition( Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment, 1);
			if (bBlock == false) {
				// HP回復
				int nHealValue = StatusAilmentUtil.GetHealValue( Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment );
				if( nHealValue != 0) {
					Singleton<InGameManager>.Instance.m_PlayerParty.RecoveryHP( nHealValue, true);
				}
			}
			// 毒ダメージ取得
			float fPoisonDamage = StatusAilmentUtil.GetPoisonDamage( Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment);
			if( fPoisonDamage != 0f) {
				Singleton<InGameManager>.Instance.m_PlayerParty.DamageHP((int)fPoisonDamage, true, true);	// ダメージをうけてもガードが解除されない特別処理
			}
			m_UpdatedStatusAilmentPlayer = true;
		}

		// ターン進行度が０行ならほとんどの処理をしてよし
		if ( m_ProcStep_player == 0 || ( m_ProcStep_player == 1 && m_FirstStep_player == false)) {
			// ターン内に使用するアビリティの発動タイミング通達
			if (Singleton<StatusAilmentsManager>.Instance != null) {
				bool bState01 = false;
				bool bState02 = false;
				bState01 = StatusAilmentUtil.GetHandCardDefault( Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment );
				Singleton<StatusAilmentsManager>.Instance.UpdateTurnOnce( EAILMENT_UPDATE_TIMING.eBATTLE, Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment);
				// The hand is cleared only when GetHandCardDefault is true before UpdateTurnOnce
				// and false after it.
				if( bState01 == true) {	// 開始時点で手札が規定数未満の場合
					bState02 = StatusAilmentUtil.GetHandCardDefault( Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment);
					if( bState02 == false) {
						BattleClearHand(false);
					}
				}
			}
			// フィールド配置型パッシブの効果反映 基本設置時点と判定が異なる可能性があるので敵行動テーブルの前に実施
			SkillBattlefieldPanel();

			// 敵行動ターンが０ターンの場合次の敵行動を行うテーブルに移行する必要がある。
			CheckEnemyActionSwitchTable();

			// The turn-start block runs when the proc step is 0, or when it is 1 and
			// m_FirstStep_player is false. Setting 1 here and clearing m_FirstStep_player on every
			// call decides which later calls repeat it.
			m_ProcStep_player = 1;
		}

		m_FirstStep_player = false;

		// 絶対発動直後付与の状態異常効果
		if ( m_bDelayAilment) {
			// Delayed ailments are read until the first null entry. Entries whose owner index is
			// outside the party, or whose owner is null, are skipped. Each remaining one is
			// applied with its owner's power and HP, and the list is cleared afterwards.
			CharaOnce chara = null;
			for ( int i = 0; i < m_acDelayAilment.Length; i ++) {
				if( m_acDelayAilment[i] == null) {
					break;
				}
				if( m_acDelayAilment[i].m_SkillParamOwnerNum < 0 || m_acDelayAilment[i].m_SkillParamOwnerNum >= Singleton<InGameManager>.Instance.m_PlayerPartyChara.Length) {
					continue;
				}
				chara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[m_acDelayAilment[i].m_SkillParamOwnerNum];
				if( chara == null) {
					continue;
				}
				BattleUtil.SkillUpdate_StatusAilment( m_acDelayAilment[i], chara.m_CharaPow, chara.m_CharaHP);
			}
			ClearDelayAilment();
		}

		// A nonzero reaction-check skill ID sends play to the enemy reaction step instead of the
		// next listed step.
		if (m_EnemyReactChkSkillID != 0u) {
			return EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_REACTION_START;
		}
		return m_BattleStepArray[(int)m_BattleStep + 1];
	}

}
