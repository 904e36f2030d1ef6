/*
 * Per-frame step handlers for the in-game state machine. They cover player input, movement, panel
 * events, game over, continue, retire and battles. Each handler returns the next EINGAME_STEP:
 * eINGAME_STEP_MAX means stay in the current step, and m_InGameStepArray[current + 1] means
 * advance to the configured next step. Input queues move requests from touches, the move-fix step
 * pops one request and applies per-turn effects, the move step interpolates the player onto that
 * cell, and the panel steps run the landed cell's event. Battle steps drive BattleManager through
 * the request held in BattleReqManager. The 5x5 board is addressed throughout as z * 5 + x.
 */
using UnityEngine;

public partial class InGameManager : Singleton<InGameManager>
{
	// プレイヤー入力処理
	private EINGAME_STEP StepFuncGameInput()
	{
		// ゲームリタイア
		if (Singleton<InGameQuestData>.Instance && Singleton<InGameQuestData>.Instance.m_InGameRetire)
		{
			// Retire is tested before anything else, so it wins over queued moves, pending battles
			// and clear checks.
			return EINGAME_STEP.eINGAME_STEP_GAME_RETIRE;
		}

		// Answer mode skips every input rule and goes straight to stage clear.
		if (m_AnswerMode == true)
		{
			return EINGAME_STEP.eINGAME_STEP_CLEAR_STAGE;
		}

		// プレイヤー移動チェイン中ならこの先へ進まない 
		if	((m_PlayerMoveChain == false) && (ChkMoveRequest() == true))
		{
			// When no drag chain is in progress and a move request is queued, the step advances so
			// the queued path keeps walking without new touches.
			return m_InGameStepArray[((int)m_InGameStep) + 1];
		}
		
		// リミットブレイクスキル発動チェック
		if (ChkRequestLBS() == true)
		{
			return EINGAME_STEP.eINGAME_STEP_LIMITBREAK_TITLE;
		}

		// バトルリクエストの存在チェック
		BattleReq cSelectReq = null;
		// Pending battles are handled before the local save and the clear and game-over checks, so
		// an encounter raised by the last panel starts first; a boss request goes to the
		// boss-clear step instead of a normal battle start.
		if (Singleton<BattleReqManager>.Instance.ChkBattleRequest() == true)
		{
			cSelectReq = Singleton<BattleReqManager>.Instance.GetBattleRequest();
			if (cSelectReq != null)
			{
				// 遭遇しているのがボス
				if (cSelectReq.isBoss == true)
				{
					return EINGAME_STEP.eINGAME_STEP_CLEAR_BOSS_BATTLE;
				}
				return EINGAME_STEP.eINGAME_STEP_BATTLE_START;
			}
		}

		// ローカルセーブ
		if (true == m_InGameStepTriger)
		{
			// Saves only when m_InGameStepTriger is set, not on every frame spent in this step.
			InGameUtil.SaveLocalData();
		}

		if (m_InGameClear == true)
		{
			return EINGAME_STEP.eINGAME_STEP_CLEAR_STAGE;
		}

		// 最深部だったらボスを倒して終わりのチェック
		if ((m_QuestFloor + 1) > m_QuestFloorMax)
		{
			// Only reached when m_QuestFloor + 1 exceeds m_QuestFloorMax; for example, with
			// m_QuestFloorMax 3 this happens on floor 3 but not on floor 2.
			bool bBossKilled = Singleton<FieldManager>.Instance.GetFieldBossKilled(m_QuestFloor);
			if (bBossKilled == true)
			{
				return EINGAME_STEP.eINGAME_STEP_CLEAR_STAGE;
			}
		}

		// パーティに生命がなければゲームオーバーへ進む 
		if (m_PlayerParty.m_PartyTotalHP == 0)
		{
			// Checked after the clear checks, so clearing and dying on the same turn counts as a
			// clear.
			return EINGAME_STEP.eINGAME_STEP_GAME_GAMEOVER;
		}

		// ドロップスキルのインスタンス演出停止待ち
		if (Singleton<DrawSkillCutinManager>.Instance.isRunning == true)
		{
			// This check and the next two hold input (return MAX) while the skill cut-in runs,
			// while the SP limit popup is shown, or while a player animation plays.
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		// ターンポップアップの部分をチェック
		if (UnityUtil.ChkObjectEnabled(m_GameObjUISPLimitOver) == true)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		// プレイヤーのアニメーション再生中処理
		if (m_GameObjPlayerAnim.isPlaying == true)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		// プレイヤーの移動セル情報を取得
		int nNowCardID = (m_PlayerCellZ * 5) + m_PlayerCellX;
		
		// 今乗っているパネルが操作不能だったら動かせない
		if (m_inGameCard[nNowCardID].cardEnable == true)
		{
			// If the card under the player has cardEnable set, control goes to the panel-start
			// step so that card is processed before any new input.
			return EINGAME_STEP.eINGAME_STEP_GAME_PANEL_START;
		}

		// The tutorial may redirect input; any step other than the current one it returns is taken
		// as-is.
		EINGAME_STEP nResultInGameInputUpdate = InGameTutorialUtil.TutorialInGameInputUpdate(m_InGameStep);
		if (nResultInGameInputUpdate != m_InGameStep)
		{
			return nResultInGameInputUpdate;
		}
		
		// -1 is the "no cell" sentinel for both coordinates; GetTouchCell fills them and reports
		// separately whether a panel collider was hit.
		int nArrivePointX = -1;
		int nArrivePointZ = -1;
		bool bTouchCollider = false;
		
		bool bGetTouch = GetTouchCell(ref nArrivePointX, ref nArrivePointZ, ref bTouchCollider);
		// タッチ入力されていないなら以下の処理は行わない
		// (移動先インデックスが無効な値かどうか、パネルとのあたり判定があったかどうか)
		if (nArrivePointX == -1 && nArrivePointZ == -1 && bTouchCollider == false)
		{
			// No cell and no collider hit. If the touch was released, the queued path starts
			// walking, or the chain ends if nothing is queued. If the touch is still held off the
			// board, the chain ends only when nothing is queued.
			if (bGetTouch == false)
			{
				// 移動リクエストがあるならプレイヤーを移動させる 
				if (ChkMoveRequest() == true)
				{
					return m_InGameStepArray[((int)m_InGameStep) + 1];
				}

				// チェイン終了
				m_PlayerMoveChain = false;

				return EINGAME_STEP.eINGAME_STEP_MAX;
			}
			else
			{
				if (ChkMoveRequest() == false)
				{
					// 選択を座標の移動リクエストがない状態で終了した場合は、チェインを解除する
					m_PlayerMoveChain = false;
				}
				return EINGAME_STEP.eINGAME_STEP_MAX;
			}
		}
		
		// アイテムボタンを表示しているかチェック
		bool bItemButtonDisplayed = false;
		// The item button being visible blocks the key-collider shortcut below.
		if (UnityUtil.ChkObjectEnabled(m_GameObjUIGetKey) == true)
		{
			bItemButtonDisplayed = true;
		}
		// 入力キャンセル
		if (bTouchCollider == true && bItemButtonDisplayed == false && m_AcquireKeyDisplayed == true && m_PlayerMoveChain == false)
		{
			// Tapping the collider while the key is displayed, with no item button and no active
			// chain, finishes the floor: a living boss on this floor leads to the boss battle,
			// otherwise to stage clear.
			bool bBossFlag   = Singleton<FieldManager>.Instance.GetFieldBossFlag(m_QuestFloor);
			bool bKilledFlag = Singleton<FieldManager>.Instance.GetFieldBossKilled(m_QuestFloor);
			if (bBossFlag == true && bKilledFlag == false)
			{
				return EINGAME_STEP.eINGAME_STEP_CLEAR_BOSS_BATTLE;
			}
			return EINGAME_STEP.eINGAME_STEP_CLEAR_STAGE;
		}


		// The path is extended from the last queued request; with an empty queue the plan point
		// stays on the player's own cell.
		InGameMoveReq cFinalReq = GetMoveRequestFinal(0);
		
		// 移動予定のセルを調べる 
		int nPlanCellX = m_PlayerCellX;
		int nPlanCellZ = m_PlayerCellZ;
		if (cFinalReq != null)
		{
			nPlanCellX = cFinalReq.m_MoveCellIndexX;
			nPlanCellZ = cFinalReq.m_MoveCellIndexZ;
		}
		
		// 移動予定のセルを取得
		int nPlanCardID = (nPlanCellZ * 5) + nPlanCellX;
		
		// 移動予定先にカードがなければ表情変化
		if (m_inGameCard[nPlanCardID].IsFront() == false)
		{
			// A face-down card on the planned cell gets its design changed via PanelDesignChange
			// before the move is validated.
			PanelDesignChange(nPlanCellX, nPlanCellZ, false);
		}
		
		// 指定したマス目が移動先となり得るかどうかを調べる 
		int nDifferenceX = nPlanCellX - nArrivePointX;
		// Plan minus touch: with plan (2,2), touching (3,2) gives (-1,0), a valid one-step move;
		// (3,3) gives (-1,-1), a diagonal that is rejected; (4,2) gives (-2,0), which is too far.
		int nDifferenceZ = nPlanCellZ - nArrivePointZ;
		
		bool bMoveEnable = true;
		if (nDifferenceX == 0 && nDifferenceZ == 0)
		{
			// Touching the cell the path already ends on changes nothing.
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		if (nDifferenceX != 0 && nDifferenceZ != 0)
		{
			bMoveEnable = false;
		}
		if ((nDifferenceX >= 2 || nDifferenceX <= -2) || (nDifferenceZ >= 2 || nDifferenceZ <= -2))
		{
			bMoveEnable = false;
		}
		// The negated differences passed here are the touched cell minus the plan point, i.e. the
		// step direction.
		if(CheckSideMoveEnable(nPlanCellX, nPlanCellZ ,(-nDifferenceX) ,(-nDifferenceZ)) == false)//移動先のセルと自分との差を渡す
		{
			bMoveEnable = false;
		}

		if (bMoveEnable == false)
		{
			// リクエストがないときに限り移動リクエストを追加する 
			if (GetMoveRequestInputed() == 0)
			{
				// An invalid step only builds an automatic path (plan to touched cell) when
				// nothing has been input yet; once requests exist, the touch is ignored.
				MoveRequestAutoCreate(nPlanCellX, nPlanCellZ, nArrivePointX, nArrivePointZ);
				m_PlayerMoveChain = true;
			}
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		InGameMoveReq cNextCheck = GetMoveRequestFinal(1);
		// Touching the cell given by GetMoveRequestFinal(1) erases the final request, so dragging
		// back undoes one step instead of adding one.
		if (cNextCheck != null && (cNextCheck.m_MoveCellIndexX == nArrivePointX && cNextCheck.m_MoveCellIndexZ == nArrivePointZ))
		{
			// 一つ前に戻るだけなら削除してリターン
			ErsMoveRequestFinal();
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		// With a single input request, touching the player's own cell also removes it.
		if (GetMoveRequestInputed() == 1 && (m_PlayerCellX == nArrivePointX && m_PlayerCellZ == nArrivePointZ))
		{
			// 一つ前に戻るだけなら削除してリターン
			ErsMoveRequestFinal();
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		// 移動オプションのチェック
		switch(ResidentParam.m_OptionPlayMove)
		{
		case 0:
		default:
			{
				// FULLは特に何もしない
			}
			break;
		case 1:
			{
				// NORMALならどちらかのリクエストでも捲られたパネルのリクエストであれば追加できない
				if (cFinalReq != null)
				{
					int nTargetCardID = (cFinalReq.m_MoveCellIndexZ * 5) + cFinalReq.m_MoveCellIndexX;
					if (m_inGameCard[nTargetCardID] == null || 
						m_inGameCard[nTargetCardID].cardEnable == true )
					{
						return EINGAME_STEP.eINGAME_STEP_MAX;
					}
				}
			}
			break;
		case 2:
			{
				// FIXEDなら最終リクエストが一つでも入っていたらダメ！
				if (cFinalReq != null)
				{
					return EINGAME_STEP.eINGAME_STEP_MAX;
				}
			}
			break;
		}

		// パス座標追加
		bool bPathResult = AddMoveRequest(nArrivePointX, nArrivePointZ, 1);
		if (bPathResult == true)
		{
			SoundUtil.PlaySE(SEID.SE_INGAME_PATH_PLUS);
		}
		
		// チェイン継続。
		m_PlayerMoveChain = true;
		
		return EINGAME_STEP.eINGAME_STEP_MAX;
	}

	// プレイヤー移動先決定処理
	private	EINGAME_STEP	StepFuncGameMoveFix()
	{
		// Waits while the event window is busy and waiting, so turn effects are not applied under
		// an open event.
		if (Singleton<SceneObjReferGameMain>.Instance.m_EventWindow != null && 
			Singleton<SceneObjReferGameMain>.Instance.m_EventWindow.isIdle == false &&
			Singleton<SceneObjReferGameMain>.Instance.m_EventWindow.isWait == true)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		// ローカルセーブ
		if (true == m_InGameStepTriger)
		{
			InGameUtil.SaveLocalData();
		}

		// Tutorial hook that runs once per move fix, before any turn effects.
		InGameTutorialUtil.TutorialInGameMoveFix();

		// フィールド上の状態異常
		bool bPanelDark = false;
		{
			// Poison
			if (Singleton<StatusAilmentsManager>.Instance != null)
			{
				// Per-turn healing from the ailment system applies only while the party has no bad
				// ailment (good_or_bad 1). Poison damage is applied after that, and then the field
				// ailment timers tick down once.
				bool bPoison = StatusAilmentUtil.ChkStatusAilmentCondition(m_PlayerPartyCharaAilment, 1);
				if (bPoison == false)
				{
					// PosisonのHP回復
					int nHealValue = StatusAilmentUtil.GetHealValue(m_PlayerPartyCharaAilment);
					if( nHealValue != 0 )
					{
						m_PlayerParty.RecoveryHP(nHealValue, true);
					}
				}
				// 毒状態のダメージ
				float fPoisonDamage = StatusAilmentUtil.GetPoisonDamage(m_PlayerPartyCharaAilment);
				if (fPoisonDamage != 0f)
				{
					Debug.Log("POISON "+fPoisonDamage);
					// Poison damage is truncated to an int before being applied; for example, 12.7
					// becomes 12.
					m_PlayerParty.DamageHP(	(int)fPoisonDamage, true, true );
				}
				// 状態異常キャンセルターン経過
				Singleton<StatusAilmentsManager>.Instance.UpdateTurn(EAILMENT_UPDATE_TIMING.eFIELD);

				// 暗闇状態
				bPanelDark = StatusAilmentUtil.GetDark(m_PlayerPartyCharaAilment);
			}
		}
		// ダークでなければ表情を元に戻す
		if (bPanelDark == false)
		{
			// When dark is active, panel designs are left as they are; otherwise they are restored
			// and the dark flag is cleared.
			PanelDesignChange(false);
			m_PanelDarkEnable = false;
		}
		
		// NowTurn の増加
		InGameUtil.IncrementTotalTurn();
	
		// 危険度も更新する
		UpdateCautionLevel(false);

		// 移動リクエスト解除
		InGameMoveReq cLastReq = ErsMoveRequest();
		// ErsMoveRequest hands back the removed request; without one there is nothing to move to,
		// and the step goes to eINGAME_STEP_ERROR.
		if (cLastReq != null)
		{
			// プレイヤー移動前情報を格納
			m_PlayerMoveAftCellX = cLastReq.m_MoveCellIndexX;
			m_PlayerMoveAftCellZ = cLastReq.m_MoveCellIndexZ;
		
			// プレイヤー移動状態セット
			m_PlayerMoveActive	= true;
			// The rate starts at 0 so StepFuncGameMove interpolates from the saved start position
			// to the target cell center.
			m_PlayerMoveRate	= 0.0f;
			
			// プレイヤー移動前位置、移動後位置を格納
			m_PlayerMovePrevX = m_PlayerPosX;
			m_PlayerMovePrevZ = m_PlayerPosZ;
			Vector3 vNextPos = InGameUtil.GetCellCenter(m_PlayerMoveAftCellX, m_PlayerMoveAftCellZ);
			m_PlayerMoveAftX = vNextPos.x;
			m_PlayerMoveAftZ = vNextPos.z;

			// Only move action 1 touches SP. With SP left, one point is taken when m_UseSP is set,
			// and reaching 0 clears the rest of the queue so the player stops after this step.
			// With no SP, the step costs HP instead.
			if (cLastReq.m_MoveAction == 1)
			{
				// SPが残っていれば SPを減らす
				if (m_PlayerParty.m_PartyTotalSP > 0)
				{
					// SP減らす前に アニメーションで移行取れなくなる時の事前処理
					if (cLastReq.m_UseSP == true)
					{
						m_PlayerParty.DamageSP(1);
					}

					if (m_PlayerParty.m_PartyTotalSP <= 0)
					{
						// SPがなくなったら移動リクエストは解除する
						ClrMoveRequest();
					}
				}
				else
				{
					// 歩くダメージを減らす処理その他諸々
					int nDamageValue = (int)(m_PlayerParty.m_PartyTotalHPMax * 0.2f);
					// The penalty is 20% of max HP, capped to leave 1 HP; for example, with max
					// 1000 it is 200, but with 150 HP left it becomes 149.
					if (m_PlayerParty.m_PartyTotalHP < nDamageValue)
					{	// 最大	まで送ると死んでしまう
						nDamageValue = m_PlayerParty.m_PartyTotalHP - 1;
					}
					m_PlayerParty.DamageHP(nDamageValue, true, true );
					
					// SPが空になった時にエフェクトを出す				
					if (Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjInGameUseSPEmpty != null	&&
						m_PlayerParty.m_PartyTotalSP >= 0 && 
						m_PlayerParty.m_PartyTotalSP < 20)
					{
						Vector3 vEffGeneratePos = GlobalDefine.VECTOR_ZERO;
						GameObject oEffect = Singleton<EffectManager>.Instance.CreateEffect2D(ref vEffGeneratePos, 
							Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjInGameUseSPEmpty,
							Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot);
						if (oEffect != null)
						{
							vEffGeneratePos = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSPEffGenerate[m_PlayerParty.m_PartyTotalSP].position;
							oEffect.transform.position = vEffGeneratePos;
						}
					}
					if (CameraShake3DManager.Instance != null)
					{
						CameraShake3DManager.Instance.ShakeRequest(InGameDefine.VECTOR_SHAKE_MIDDLE, 0.85f);
					}
					SoundUtil.PlaySE(SEID.SE_BATLE_ATTACK_EN_NORMAL);
				}
			}
			
			// プレイヤーアニメーション再生
			if( m_GameObjPlayerAnim != null )
			{
				string sPlayAnimName = null;
				// Maps the move action to a player animation. Action 0 and unknown values play
				// nothing and set m_PlayerAction to -1, which StepFuncGameMove treats as not
				// blocking.
				switch(cLastReq.m_MoveAction)
				{
				case 0:
					sPlayAnimName = null;
					break;
				case 1:
					sPlayAnimName = "pq_c_03_mov";
					break;
				case 2:
					sPlayAnimName = "pq_c_03_SPLow";
					break;
				case 3:
					sPlayAnimName = "pq_c_03_Appear";
					break;
				case 4:
					sPlayAnimName = "chara01_fallLand";
					break;
				case 5:
					sPlayAnimName = "chara01_fall";
					break;
				case 10:
					sPlayAnimName = "pq_c_03_Dead";
					break;
				default:
					break;
				}
				
				if( sPlayAnimName != null )
				{
					m_GameObjPlayerAnim.Play(sPlayAnimName);
					// m_PlayerAction is read later by StepFuncGameMove to decide whether to wait
					// for this animation, and to detect a fall (5).
					m_PlayerAction = cLastReq.m_MoveAction;
				}
				else
				{
					m_PlayerAction = -1;
				}
			}
		}
		else
		{
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}


		// 歩数による回復チェック

		// リーダースキル回復
		float fLSHealValue = 0;
		// Move healing sums three sources: the leader skill with arguments 0 and 4, and the
		// passive conditional heal. Each is converted by GetHealValue and truncated to an int
		// before being added.
		int nTotalHeal = 0;
		
		fLSHealValue = InGameUtil.GetLeaderSkillHealMove(0);
		nTotalHeal += (int)InGameUtil.GetHealValue(	Singleton<InGameManager>.Instance.m_PlayerParty,
													fLSHealValue, 
													false, 
													0);
		fLSHealValue = InGameUtil.GetLeaderSkillHealMove(4);
		nTotalHeal += (int)InGameUtil.GetHealValue(	Singleton<InGameManager>.Instance.m_PlayerParty,
													fLSHealValue, 
													false, 
													0);
		// 条件付き回復
		int nCount = 5;
		// nCount is passed by reference but its value after the call is not used here.
		fLSHealValue = InGameUtil.PassiveChkHealHPMove(ref nCount);
		nTotalHeal += (int)InGameUtil.GetHealValue(	Singleton<InGameManager>.Instance.m_PlayerParty,
													fLSHealValue, 
													false, 
													0);
		
		// The effect and sound fire only when the summed heal is positive.
		if (nTotalHeal > 0)
		{
			// 回復
			Singleton<InGameManager>.Instance.m_PlayerParty.RecoveryHP(nTotalHeal, true);
			
			// エフェクト＆SE
			InGameUtil.InGameCreateUIEffect(Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_03);
			SoundUtil.PlaySE(SEID.SE_BATTLE_SKILL_HEAL);
		}

		
		// Move fix always advances one configured step once a request was consumed.
		return m_InGameStepArray[((int)m_InGameStep) + 1];
	}
	
	// プレイヤー移動処理
	private EINGAME_STEP	StepFuncGameMove()
	{
		bool bMoveFinish = false;
			
		// If the target cell is already the current cell, the move counts as finished immediately,
		// with no interpolation.
		if (bMoveFinish == false && 
			m_PlayerMoveAftCellX == m_PlayerCellX && 
			m_PlayerMoveAftCellZ == m_PlayerCellZ)
		{
			bMoveFinish = true;
		}

		// ゴールしていない場合は座標更新
		if (bMoveFinish == false)
		{
			// プレイヤーの移動の割合
			m_PlayerMoveRate += Time.deltaTime * 3.0f;
			// The rate grows by 3 per second, so a step takes about a third of a second; at 60 fps
			// it gains about 0.05 per frame. Position is a linear blend: at rate 0.25, x = prev *
			// 0.75 + target * 0.25. Reaching 1 is clamped, and the final snap happens below.
			if (m_PlayerMoveRate >= 1.0f)
			{
				m_PlayerMoveRate = 1.0f;
				bMoveFinish = true;
			}
			else
			{
				// 今のプレイヤー位置を更新
				m_PlayerPosX = (m_PlayerMovePrevX * (1.0f - m_PlayerMoveRate)) + (m_PlayerMoveAftX * m_PlayerMoveRate);
				m_PlayerPosZ = (m_PlayerMovePrevZ * (1.0f - m_PlayerMoveRate)) + (m_PlayerMoveAftZ * m_PlayerMoveRate);
			}
		}
		
		// While still moving, touching any registered panel collider clears the queued requests.
		// The current step still completes, but the path stops after it.
		if (bMoveFinish == false)
		{
			// タッチが有効の場合
			if (Input3DManager.Instance.m_TouchInput == true)
			{
				// パネル判定の登録数
				for (int nCount = 0; nCount < m_GameObjPanelCollide.Length; ++nCount)
				{
					if (m_GameObjPanelCollide[nCount] == null)
					{
						continue;
					}

					//	パネルにタッチしていればリクエスト解除 
					if (m_GameObjPanelCollide[nCount].Equals(Input3DManager.Instance.m_TouchObject) == false)
					{
						continue;
					}

					ClrMoveRequest();
					break;
				}
			}
			
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		// Idle (-1) and walk (1) animations never hold the step; any other playing animation
		// (appear, fall, dead, etc.) must finish before the player is placed.
		bool bPlayerAnimFinish = true;
		if( m_GameObjPlayerAnim != null && m_GameObjPlayerAnim.isPlaying == true )
		{
			switch( m_PlayerAction )
			{
			case -1:
				// たんに停止してるか
				break;
			case 1:
				// 歩き
				break;
			default:
				// 他アニメ
				bPlayerAnimFinish = false;
				break;
			}
		}
		
		if (bPlayerAnimFinish == false)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		// プレイヤーをターゲットのセルに設置
		m_PlayerPreCellX = m_PlayerCellX;
		// The previous cell is kept before the current cell is overwritten.
		m_PlayerPreCellZ = m_PlayerCellZ;
			
		// Commits the target cell; -1 marks that no move target is pending.
		m_PlayerCellX = m_PlayerMoveAftCellX;
		m_PlayerCellZ = m_PlayerMoveAftCellZ;
		m_PlayerMoveAftCellX = -1;
		m_PlayerMoveAftCellZ = -1;

		// プレイヤー座標を移動後の位置にセット
		m_PlayerPosX = m_PlayerMoveAftX;
		// Snaps to the exact target so no interpolation remainder is left in the stored position.
		m_PlayerPosZ = m_PlayerMoveAftZ;

		// プレイヤー移動状態解除
		m_PlayerMoveActive	= false;

		// 落下ムーブチェック
		if (m_PlayerAction == 5)
		{
			// フロア遷移
			bool bFloorChanged = FloorSwitchRequestFall();
			// A completed fall move (action 5) asks for a floor switch; if the floor changed, the
			// state machine restarts from init.
			if (bFloorChanged == true)
			{
				return EINGAME_STEP.eINGAME_STEP_INIT;
			}
		}

		// Otherwise the step advances, normally toward panel processing.
		return m_InGameStepArray[((int)m_InGameStep) + 1];
	}
	
	// 現在乗っているパネル表示
	private EINGAME_STEP	StepFuncGamePanelStart()
	{
		// プレイヤーの移動セル情報を取得
		int nNowCardID = (m_PlayerCellZ * 5) + m_PlayerCellX;
		
		// 今乗っているパネルがなければ何もしない 
		if (m_inGameCard[nNowCardID] == null)
		{
			// With no card under the player, the step returns MAX and is re-run.
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		// The activity position is reset before PanelAnimRequest; StepFuncGamePanelAct treats -1
		// as "nothing to run" and returns to input.
		m_ReqCellActivityPosX = -1;
		m_ReqCellActivityPosZ = -1;
		bool bActiveCell = PanelAnimRequest(m_PlayerCellX, m_PlayerCellZ);
		// A panel that became active adds one to the limit break skill count.
		if (bActiveCell == true)
		{
			InGameUtil.AddLimitBreakSkill(1);
		}
		// Every m_OptionMoveVariation value ends in PanelDesignChange(false).
		switch(ResidentParam.m_OptionMoveVariation)
		{
		default:
		case 0:
		case 1:
		case 2:
		case 3:
			PanelDesignChange(false);
			break;
		case 4:
		case 5:
		case 6:
			PanelDesignChange(false);
			break;
		}

		return m_InGameStepArray[((int)m_InGameStep) + 1];
	}
	
	// 現在乗っているパネルの上にあるパネルの表示処理
	private EINGAME_STEP	StepFuncGamePanelAct()
	{
		// With no requested activity cell, control goes straight back to input.
		if (m_ReqCellActivityPosX == -1 || m_ReqCellActivityPosZ == -1)
		{
			return EINGAME_STEP.eINGAME_STEP_GAME_INPUT;
		}

		FieldCell[] stArrayFieldCell = GetFieldCell(m_QuestFloor);

		// Two phases tracked by m_ActGamePanel. On the first call the activity is set up and
		// started, then the step repeats. On later calls pre-processing runs, the step waits for
		// the event window, and the activity result is taken.
		if (m_ActGamePanel == false)
		{
			int nCardID = (m_ReqCellActivityPosZ * 5) + m_ReqCellActivityPosX;
			
			// 移動後に実行開始するイベントの全終了確認
			bool bEndSkip = false;
			// Event types 3 and 4 wait for all panel animations to finish before the activity
			// starts; every other type starts at once.
			switch(stArrayFieldCell[nCardID].m_CellEventType)
			{
			case 4:
				bEndSkip = true;
				break;
			case 5:
				bEndSkip = false;
				break;
			case 3:
				bEndSkip = true;
				break;
			case 6:
				bEndSkip = false;
				break;
			case 2:
				bEndSkip = false;
				break;
			case 0:
			case 1:
			default:
				bEndSkip = false;
				break;
			}
			// パネル表示の演出があるものであれば、全てのパネル表示演出が終了した後にイベント進行
			if (bEndSkip == true && PanelAnimAllFinishChk() == false)
			{
				return EINGAME_STEP.eINGAME_STEP_MAX;
			}
			
			InitCellActivityParam();
			CellActivity(ref m_CellActivityParam);
			m_ActGamePanel = true;
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		
		// Pre-processing runs on every frame of phase two, including frames spent waiting on the
		// event window below.
		CellActivityPreProc(ref m_CellActivityParam);

		if (Singleton<SceneObjReferGameMain>.Instance.m_EventWindow != null && 
			Singleton<SceneObjReferGameMain>.Instance.m_EventWindow.isIdle == false &&
			Singleton<SceneObjReferGameMain>.Instance.m_EventWindow.isWait == true)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		// The step returned by the cell activity becomes this step's result, after the trap effect
		// and request state are reset.
		EINGAME_STEP nResult = CellActivityProc(ref m_CellActivityParam);
		InitCellActivityParam();
		
		GameObject o3DEffect = null;
		// The trap effect request is consumed once here and reset to NONE below, so it plays once
		// per activity.
		switch(m_TrapEffectRequest)
		{
		case REQ_TRAPEFFECT.GOOD:
			SoundUtil.PlaySE(SEID.SE_TRAP_LUCK);
			o3DEffect = Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjTrapLuck;
			break;
		case REQ_TRAPEFFECT.BAD:
			SoundUtil.PlaySE(SEID.SE_TRAP_BAD);
			o3DEffect = Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjTrapBad;
			if (CameraShake3DManager.Instance != null)
			{
				CameraShake3DManager.Instance.ShakeRequest(InGameDefine.VECTOR_SHAKE_MIDDLE, 0.95f);
			}
			break;
		default:
			break;
		}
		
		if ( o3DEffect != null )
		{
			// The trap effect is placed 0.5 units above the player under the 3D instance root.
			Vector3 v3EffPos = m_GameObjPlayer.gameObject.transform.position;
			v3EffPos.y += 0.5f;
			Singleton<EffectManager>.Instance.CreateEffect2D(ref v3EffPos, 
												   o3DEffect,
												   Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DRoot);
		}
		m_TrapEffectRequest = REQ_TRAPEFFECT.NONE;
		m_ReqCellActivityPosX = -1;
		m_ReqCellActivityPosZ = -1;

		// Clearing the flag makes the next activity start again from phase one.
		m_ActGamePanel = false;

		return nResult;
	}
	
	// ゲームオーバー
	private EINGAME_STEP StepFuncGameGameOver()
	{
		// When ChkNoContinueQuest returns false, the game goes straight to the result with no
		// continue offer; the continue flow below runs only when it returns true.
		if (InGameUtil.ChkNoContinueQuest(m_QuestMissionID) == false)
		{
			return EINGAME_STEP.eINGAME_STEP_GO_RESULT;
		}

		// Trigger-time setup: plays the death animation and records action 10, then chooses
		// between a restored continue and a shop request.
		if (m_InGameStepTriger == true)
		{
			m_GameObjPlayerAnim.Play("pq_c_03_Dead");
			m_PlayerAction = 10;
			
  			// コンティニュー復元
 			if(ResidentParam.m_QuestRestoreContinue == true)
 			{
 				// コンティニューサーバー連絡用パラメータ
 				ResidentParam.m_QuestRestoreContinue = false;
 				
 				// ローカルセーブ
 				LocalSaveContinue cLocalContinueSave = Singleton<LocalSaveManager>.Instance.LoadFuncInGameContinue();
 				// A restored continue skips the shop; the next continue count is the saved count
 				// plus one (count 2 gives next 3), and it is written back before continuing.
 				cLocalContinueSave.nContinueNext = cLocalContinueSave.nContinueCt + 1;
 				Singleton<LocalSaveManager>.Instance.SaveFuncInGameContinue(cLocalContinueSave);
 				return EINGAME_STEP.eINGAME_STEP_GAME_CONTINUE;
 			}

			LocalSaveContinue cLocalContinueLoad = Singleton<LocalSaveManager>.Instance.LoadFuncInGameContinue();
			// Starts the shop continue request with the saved continue count; its result is polled
			// on later frames by the switch below.
			Singleton<InGameShopManager>.Instance.RequestShopWorkContinue(cLocalContinueLoad.nContinueCt );
		}

		// OK bumps the next continue count and continues, NG goes to the result, and any other
		// shop state keeps waiting with MAX.
		switch( Singleton<InGameShopManager>.Instance.m_ShopResult )
		{
		case InGameShopManager.INGAME_SHOP_RESAULT.RESULT_OK:
			// 成功
			{
				LocalSaveContinue cLocalContinueSave = Singleton<LocalSaveManager>.Instance.LoadFuncInGameContinue();
				cLocalContinueSave.nContinueNext = cLocalContinueSave.nContinueCt + 1;
				Singleton<LocalSaveManager>.Instance.SaveFuncInGameContinue(cLocalContinueSave);
			}
			
			return EINGAME_STEP.eINGAME_STEP_GAME_CONTINUE;
		case InGameShopManager.INGAME_SHOP_RESAULT.RESULT_NG:
			// 失敗
			return EINGAME_STEP.eINGAME_STEP_GO_RESULT;
		}
		
		// 結果待ち
		return EINGAME_STEP.eINGAME_STEP_MAX;
	}
		
	// コンティニュー
	private EINGAME_STEP StepFuncGameContinue()
	{
		// プレイヤー状態回復
		m_PlayerParty.ContinueRecovery();
		
		// 状態異常解除
		StatusAilmentUtil.DelAllStatusAilment(m_PlayerPartyCharaAilment);
		
		// 移動リクエスト解除
		ClrMoveRequest();
		
		// 現在のプレイヤーのセル位置からスタート
		AddMoveRequest(m_PlayerCellX, m_PlayerCellZ, 1);

		// SP警告表示フラグクリア
		m_InGameSPLimitDisplayed = false;
		
		// After restoring the party and removing all ailments, the move queue is reset to a single
		// request on the player's current cell, and the SP warning may show again once input
		// resumes.
		return EINGAME_STEP.eINGAME_STEP_GAME_INPUT;
	}
	// ゲームリタイア演出
	private EINGAME_STEP StepFuncGameRetire()
	{
		// バトル終了処理
		OnBattleEnd();

		// リザルト演出移動
		m_BGMPlayed = false;
		// Battle teardown and stopping the BGM come first; m_BGMPlayed is cleared, and the restore
		// parameters and acquired quest data are discarded before the result.
		SoundUtil.StopBGM(false);

		// 帰ってきた後のゲームシーンの復元パラメータ破棄
		Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore = null;
		
		// クエストデータ:獲得クエストの削除
		Singleton<InGameQuestData>.Instance.ClrAcquireQuest();
		
		return EINGAME_STEP.eINGAME_STEP_GO_RESULT;
	}
	
	// バトルスタート
	private EINGAME_STEP StepFuncBattleStart()
	{
		// バトルリクエストの確認
		if (Singleton<BattleReqManager>.Instance == null || Singleton<BattleManager>.Instance == null)
		{
			// Both managers are required; a missing one sends the state machine to the error step.
			Debug.LogError("BattleManager Is  Null!!");
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}
		
		BattleReq cBattleReq = Singleton<BattleReqManager>.Instance.GetBattleRequest();
		if (cBattleReq == null)
		{
			Debug.LogError("BattleRequest Is Null!!");
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}

		// バトル初期化
		bool bResult = true;
		// &= evaluates both calls even when initialization fails; a false from either one routes
		// to the error step.
		bResult &= Singleton<BattleManager>.Instance.BattleInitialize(cBattleReq);
		bResult &= Singleton<BattleManager>.Instance.BattleStart();
		if (bResult == false)
		{
			Debug.LogError("BattleRequest Is Error!!");
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}
		
		// BGMチェンジなど
		OnBattleStart();
		
		// バトル要求使用済みの印
		cBattleReq.m_BattleRequestAttached = true;
		// The request is marked attached before the battle step begins polling BattleManager.
		return EINGAME_STEP.eINGAME_STEP_BATTLE;
	}
	
	// バトル
	private EINGAME_STEP StepFuncBattle()
	{
		// ゲームリタイア
		if (Singleton<InGameQuestData>.Instance && Singleton<InGameQuestData>.Instance.m_InGameRetire)
		{
			// Retire is honored during battle too.
			return EINGAME_STEP.eINGAME_STEP_GAME_RETIRE;
		}

		// 死亡またはリタイア判定
		if (Singleton<BattleManager>.Instance.m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_DEAD_RETIRE)
		{
			// A dead/retire battle step ends the quest through battle game over, which goes
			// straight to the result.
			return EINGAME_STEP.eINGAME_STEP_BATTLE_GAMEOVER;
		}
		
		// バトル処理中
		if (Singleton<BattleManager>.Instance.m_BattleActive == true)
		{
			// Waits while the battle is active; once it is inactive and not dead, the battle has
			// ended.
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		// バトル終了
		return EINGAME_STEP.eINGAME_STEP_BATTLE_END;
	}
	
	// バトルゲームオーバー
	private EINGAME_STEP StepFuncBattleGameOver()
	{
		// バトル終了処理
		OnBattleEnd();
		
		// Tears down the battle and goes directly to the result, with no continue offer.
		return EINGAME_STEP.eINGAME_STEP_GO_RESULT;
	}
	
	// バトル修了
	private EINGAME_STEP StepFuncBattleEnd()
	{
		// バトルリクエストの確認
		if (Singleton<BattleReqManager>.Instance == null || Singleton<BattleManager>.Instance == null)
		{
			Debug.LogError("BattleManager Is  Null!!");
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}

		// The request is still needed here to read its boss flag and chain data.
		BattleReq cBattleReq = Singleton<BattleReqManager>.Instance.GetBattleRequest();
		if (cBattleReq == null)
		{
			Debug.LogError("GetBattleRequest Failed!!");
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}

		// 終了処理
		OnBattleEnd();

		// 挑戦したバトルがボスかどうか
		bool bChallengeBossBattle = cBattleReq.isBoss;

		// バトルチェインのチェックの為パラメータ受け渡すものを取得
		int nChainNextBattle = cBattleReq.chainNextBattle;
		// The chain values are copied before ErsBattleRequest removes the request they come from.
		int nChainNextBattleTurnOffset = cBattleReq.chainNextBattleTurnOffset;
		
		// まずは対象のバトルリクエストを削除する
		bool bChkBattleRequest = Singleton<BattleReqManager>.Instance.ErsBattleRequest();
		// A failed delete is treated as an error, since the request would otherwise be seen again
		// on the next input step.
		if (bChkBattleRequest == false)
		{
			Debug.LogError("BattleRequest Delete Failed!!");
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}

		// バトルチェインのチェック
		ServerDataDefine.PacketStructQuestBuildBattle cNextStructBattle = null;
		// Looks up the chained battle by nChainNextBattle in the quest build. When found, it is
		// queued with the same boss flag and turn offset, and the enemy evolve effect plays before
		// the next battle.
		cNextStructBattle = InGameUtil.GetQuestBuildBattle(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, nChainNextBattle);
		if (cNextStructBattle != null)
		{
			bChkBattleRequest = Singleton<BattleReqManager>.Instance.BattleRequestAdd(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, 
																						cNextStructBattle, 
																						bChallengeBossBattle,
																						true,
																						nChainNextBattleTurnOffset);
			if (bChkBattleRequest == false)
			{
				return EINGAME_STEP.eINGAME_STEP_ERROR;
			}

			return EINGAME_STEP.eINGAME_STEP_BATTLE_EVOL_START;
		}

		// 危険度更新
		UpdateCautionLevel(true);

		// 基本セル表示、基本セルセット
		PanelDesignChange(false);


		// ダンジョンの全敵を倒したのかチェック
		bool bBossFlag = Singleton<FieldManager>.Instance.GetFieldBossFlag(m_QuestFloor);
		// A boss that exists and has been killed on this floor clears the stage; otherwise
		// adjacent enemy panels are checked.
		bool bKilledFlag = Singleton<FieldManager>.Instance.GetFieldBossKilled(m_QuestFloor);
		if (bBossFlag == true && bKilledFlag == true)
		{
			return EINGAME_STEP.eINGAME_STEP_CLEAR_STAGE;
		}
		
		// 隣接する敵とのバトルチェインをチェック
		return EINGAME_STEP.eINGAME_STEP_BATTLE_CHAIN;
	}
	
	// 隣接する敵パネルによるバトルチェインのチェック
	private EINGAME_STEP StepFuncBattleChain()
	{
		// Input is the fallback whenever no chain applies.
		EINGAME_STEP nChain = EINGAME_STEP.eINGAME_STEP_GAME_INPUT;

		// クエスト情報の取得
		MasterDataQuest cMasterQuest = MasterDataUtil.GetQuestParamFromID(m_QuestMissionID);
		if (cMasterQuest == null)
		{
			// 失敗
			return nChain;
		}
		// バトルチェイン発動しないクエストなら何もしない
		if (cMasterQuest.battle_chain == 0 || cMasterQuest.battle_chain == 1)
		{
			// battle_chain values 0 and 1 turn chaining off for the quest.
			return nChain;
		}

		// Neighbors are checked in the order +x, -x, +z, -z, and only the first match chains. Its
		// panel animation is requested and the panel-act step runs its event.
		int nChkPosX = (int)m_PlayerCellX + 1;
		int nChkPosZ = (int)m_PlayerCellZ;
		if (ChkBattleChain(nChkPosX, nChkPosZ) == true)
		{
			m_ReqCellActivityPosX = -1;
			m_ReqCellActivityPosZ = -1;
			PanelAnimRequest(nChkPosX, nChkPosZ);
			return EINGAME_STEP.eINGAME_STEP_GAME_PANEL_ACT;
		}
		nChkPosX = (int)m_PlayerCellX - 1;
		nChkPosZ = (int)m_PlayerCellZ;
		if (ChkBattleChain(nChkPosX, nChkPosZ) == true)
		{
			m_ReqCellActivityPosX = -1;
			m_ReqCellActivityPosZ = -1;
			PanelAnimRequest(nChkPosX, nChkPosZ);
			return EINGAME_STEP.eINGAME_STEP_GAME_PANEL_ACT;
		}
		nChkPosX = (int)m_PlayerCellX;
		nChkPosZ = (int)m_PlayerCellZ + 1;
		if (ChkBattleChain(nChkPosX, nChkPosZ) == true)
		{
			m_ReqCellActivityPosX = -1;
			m_ReqCellActivityPosZ = -1;
			PanelAnimRequest(nChkPosX, nChkPosZ);
			return EINGAME_STEP.eINGAME_STEP_GAME_PANEL_ACT;
		}
		nChkPosX = (int)m_PlayerCellX;
		nChkPosZ = (int)m_PlayerCellZ - 1;
		if (ChkBattleChain(nChkPosX, nChkPosZ) == true)
		{
			m_ReqCellActivityPosX = -1;
			m_ReqCellActivityPosZ = -1;
			PanelAnimRequest(nChkPosX, nChkPosZ);
			return EINGAME_STEP.eINGAME_STEP_GAME_PANEL_ACT;
		}
		
		return nChain;
	}

	// バトルチェイン発生による敵進化演出開始
	private EINGAME_STEP StepFuncBattleEvolStart()
	{
		// 召喚エフェクトの開始
		Vector3 vGeneratePosition = GlobalDefine.VECTOR_ZERO;
		// The effect is offset 180 up and 100 toward the camera from zero, and the same vector is
		// applied as localPosition under the 2D camera group.
		vGeneratePosition.y += 180.0f;
		vGeneratePosition.z += -100.0f;
				
		m_GameObjEffEnemyEvol = Singleton<EffectManager>.Instance.CreateEffect2D(
																ref vGeneratePosition,
																Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjEnemyEvol,
																Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera);

		if (m_GameObjEffEnemyEvol != null)
			m_GameObjEffEnemyEvol.transform.localPosition = vGeneratePosition;
		
		SoundUtil.PlaySE(SEID.SE_MM_D09_EVOLVE_ROLL);
		
		// Evolve end follows immediately, with no wait on the effect.
		return EINGAME_STEP.eINGAME_STEP_BATTLE_EVOL_END;
	}
	
	// バトルチェイン発生による敵進化演出終了
	private EINGAME_STEP StepFuncBattleEvolEnd()
	{
		// Goes straight to battle start, which picks up the chained request queued in
		// StepFuncBattleEnd.
		return EINGAME_STEP.eINGAME_STEP_BATTLE_START;
	}
	
	// バトルチェイン
	private bool ChkBattleChain(int cellX, int cellY)
	{
		// Bounds checks keep the index inside 0..24: without them, x = -1 at z = 0 would give -1,
		// and x = 5 at z = 0 would wrap to index 5 on the next row.
		if (cellX < 0 || cellX >= 5)
		{
			return false;
		}
		if (cellY < 0 || cellY >= 5)
		{
			return false;
		}
		
		int nCheckCardID = (cellY * 5) + cellX;

		// そもそものカード
		if (m_inGameCard[nCheckCardID].cardEnable == false)
		{
			// Chaining needs an enabled card whose event is BATTLE, shown face up (not blank,
			// attention or question dummy), with a caution level above eCAUTION_RED.
			return false;
		}
		
		// イベントが敵であること
		if (m_inGameCard[nCheckCardID].panelType != (int)InGameDefine.EEVENT.BATTLE)
		{
			return false;
		}

		// 裏は除く
		if (m_inGameCard[nCheckCardID].panelDisplay == FieldCell.CELL_DISPLAY_BLANK ||
		    m_inGameCard[nCheckCardID].panelDisplay == FieldCell.CELL_DISPLAY_ATENSION ||
		    m_inGameCard[nCheckCardID].panelDisplay == FieldCell.CELL_DISPLAY_QUESTION_DUMMY)
		{
			return false;
		}
		
		// 警戒度が指定状態であること
		if (m_inGameCard[nCheckCardID].cautionLevel <= (int)ECAUTION_LEVEL.eCAUTION_RED)
		{
			return false;
		}
		
		return true;
	}

	// マップ上の扉処理
	private void DoorOpen(bool bFixOpen)
	{
		// m_AcquireKeyUsed makes the door open only once per floor.
		if (m_AcquireKeyUsed == true)
		{
			return;
		}
		AnimationArray cAnimDoor = null;
		if (m_MapDoor != null)
		{
			cAnimDoor = m_MapDoor.GetComponent<AnimationArray>();
		}
		if (cAnimDoor == null)
		{
			Debug.LogError("Door Animation Component Is None!");
			// A missing animation component is also marked used, so the error is logged once
			// rather than every call.
			m_AcquireKeyUsed = true;
			return;
		}

		// ボスの状態を取得
		bool bBossFlag = Singleton<FieldManager>.Instance.GetFieldBossFlag(m_QuestFloor);
		bool bKilledFlag = Singleton<FieldManager>.Instance.GetFieldBossKilled(m_QuestFloor);
		// A living boss plays clip 0 (opened with the key). Otherwise a boss-flagged floor plays
		// clip 3 and a floor without a boss plays clip 0.
		if (bBossFlag == true && bKilledFlag == false)
		{
			// 鍵を持って
			cAnimDoor.PlayForce(0);
			m_AcquireKeyUsed = true;
		}
		else if (m_AcquireKeyUsed == false)
		{
			if (bBossFlag == true)
			{
				// 鍵なしで
				cAnimDoor.PlayForce(3);
			}
			else
			{
			// 通常オープン
				cAnimDoor.PlayForce(0);
			}
			m_AcquireKeyUsed = true;
		}
		
		// エフェクト
		if (Singleton<EffectManager>.Instance != null && Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DDoorPos)
		{
			// The open effect spawns at the door position object under the 3D root.
			Vector3 vGeneratePosition = Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DDoorPos.transform.position;
			
			Singleton<EffectManager>.Instance.CreateEffect3D(ref vGeneratePosition,
								   Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjDoorOpen,
								   Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DRoot );
		}
		
		// カギ回収演出エフェクト消去
		if (m_cEffectDoor != null && Singleton<EffectManager>.HasInstance)
		{
			// The key effect is released and the field cleared, so a later call does not release
			// it again.
			Singleton<EffectManager>.Instance.ReleaseEffect(ref m_cEffectDoor, true);
			m_cEffectDoor = null;
		}
	}
}
