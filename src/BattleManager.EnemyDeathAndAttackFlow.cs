/*
 * Handles the enemy side of a battle turn: cleanup and rewards for enemies that have died, the
 * enemies' attacks, and the sliding phase and skill captions. The caller starts an enemy phase
 * with EnemyAttackAllPreProc, then calls EnemyAttackAllMainProc once per frame until it returns
 * true, then calls EnemyAttackAllPostProc. Progress between frames is kept in fields:
 * m_EnemyTurnAccess is the next enemy index, the delta and wait fields are timers, and
 * m_EnemyTextDisplay and m_bPlayVoice are per-action flags. When no enemy is left to act, the main
 * step runs DeadEnemy and refills the turn counters. CaptionUpdate is driven the same way, moving
 * a requested caption into m_CurrentCaption through its slide animations.
 */
using UnityEngine;

public partial class BattleManager : Singleton< BattleManager>
{
	// エネミー死亡
	private void DeadEnemy()
	{
		// Only enemies whose animation component is still enabled and whose isDead is set are
		// handled. The component is disabled further down, so a later call skips an enemy that has
		// already been handled and does not pay out its money or drop twice.
		if(m_EnemyParam == null){
			return;
		}
		
		// アニメーション有効なものは死亡させる
		
		BattleEnemy enemyParam = null;
		
		for(int ii = 0; ii < m_EnemyParam.Length; ii++){
			enemyParam = m_EnemyParam[ii];
			
			if(enemyParam == null){
				continue;
			}
			
			if(m_EnemyObjectCharaAnim[ii].enabled == false){
				continue;
			}
			if(enemyParam.isDead == false){
				continue;
			}
			
			UnityUtil.SetObjectEnabled(m_EnemyObjectHP[ii], false);
			
			// お金
			if(Singleton<InGameQuestData>.Instance != null){
				// Money is the enemy's acquire_money adjusted by the area coin revision through
				// AvoidErrorMultiple and then truncated to int. The amend factor stays at 1.0 when
				// the scene parameters are absent.
				int money = enemyParam.m_EnemyMasterParamEnemy.acquire_money;
				float amend = 1.0f;
				if(Singleton<SceneGoesParam>.Instance != null && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain != null){
					amend = InGameUtil.GetDBRevisionValue(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestAreaAmendCoin);
				}
				money = (int)InGameUtil.AvoidErrorMultiple(money, amend);
				InGameUtil.AddMoney(Singleton<InGameManager>.Instance.m_QuestFloor, money, false);
			}
			
			// ドロップ登録
			if(enemyParam.m_EnemyDrop != 0){
				ServerDataDefine.PacketStructQuestBuildDrop questBuildDrop = null;
				int dropCSVID = enemyParam.m_EnemyDrop;
				questBuildDrop = InGameUtil.GetQuestBuildDrop(m_BattleRequest.m_QuestBuild, dropCSVID);
				if(questBuildDrop != null){
					
					uint	nDropUnitID			= 0;
					int		nDropUnitPlusPower	= 0;
					int		nDropUnitPlusHP		= 0;
					int		nSessionID			= 0;
					int		nAreaIndex			= Singleton<InGameManager>.Instance.m_QuestFloor;
					
					nDropUnitID = (uint)questBuildDrop.unit_id;
					nDropUnitPlusPower = questBuildDrop.plus_pow;
					nDropUnitPlusHP = questBuildDrop.plus_hp;
					// The unit is recorded in the quest data only while m_AcquireDropUnit is
					// false. Nothing here clears the flag, so later drops still get an icon and an
					// effect but are not recorded again.
					if(!m_AcquireDropUnit){
						if(Singleton<InGameQuestData>.Instance != null){
							Singleton<InGameQuestData>.Instance.AddAcquireUnitParam(nDropUnitID, nSessionID, nAreaIndex, nDropUnitPlusPower, nDropUnitPlusHP);
						}
						this.m_AcquireDropUnit = true;
					}
					
					if(Singleton<SceneObjReferGameMain>.Instance != null){
						MasterDataParamChara param = null;
						
						InGameUtil.GetMasterDataCharaParamChached(nDropUnitID, out param);
						
						if(param != null){
							
							GameObject dropIcon = AddDropIcon(param.rare);
							
							if(dropIcon != null){
								// Scale is saved before the parent changes and written back
								// afterwards, because setting transform.parent in Unity keeps the
								// world transform and so changes localScale under the new parent.
								Vector3 scale = dropIcon.transform.localScale;
								Vector3 local = dropIcon.transform.localPosition;
								
								dropIcon.transform.parent = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleEnemy.transform;
								
								// The icon takes its x from the enemy's x and its z from the
								// enemy's y, while y is fixed at -150.
								local.x = this.m_EnemyObjectCharaPos[ii].localPosition.x;
								local.z = this.m_EnemyObjectCharaPos[ii].localPosition.y;
								local.y = -150.0f;
								dropIcon.transform.localScale = scale;
								dropIcon.transform.localPosition = local;
								
								UnityUtil.SetObjectEnabled(dropIcon, true);
								
								GameObject objPlus = UnityUtil.GetChildNode(dropIcon, "plus");
								// The "plus" child is shown when either plus bonus is nonzero.
								if(nDropUnitPlusPower != 0 || nDropUnitPlusHP != 0){
									UnityUtil.SetObjectEnabledOnce(objPlus, true);
								} else {
									UnityUtil.SetObjectEnabledOnce(objPlus, false);
								}
							}
							if(dropIcon != null && Singleton<EffectManager>.Instance != null){
								// The effect is placed at the drop icon, so it is created only
								// when AddDropIcon returned an icon.
								Vector3 vpos = dropIcon.transform.position;
								// vpos is passed by ref, and the value it holds after the call is
								// applied to the created effect.
								GameObject obj = Singleton<EffectManager>.Instance.CreateEffect2D(ref vpos, Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjUnitDrop, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot);
								if(null != obj){
									obj.transform.position = vpos;
									m_GameObjEffUnitDrop = obj;
								}
							}
						}
						
					}
				}
			}
			
			
			
			// Disabling the animation marks this enemy as handled for the check at the top of the
			// loop. The mesh is destroyed, and any forced next action and pending action switch
			// are cleared.
			this.m_EnemyObjectCharaAnim[ii].enabled = false;
			
			this.m_EnemyObjectCharaShake[ii].enabled = false;
			
			
			this.m_EnemyObjectCharaAssetBundle[ii].enabled = false;
			this.m_EnemyObjectCharaAssetBundle[ii].DestroyCharaMesh();
			
			this.m_anEnemyNextActionID[ii] = 0;
			this.m_abEnemyActionSwitch[ii] = false;
			
			// 状態異常を削除
			if(Singleton<StatusAilmentsManager>.Instance != null){
				Singleton<StatusAilmentsManager>.Instance.ClearChara(enemyParam.m_EnemyAilmentID);
			}
			
			SoundUtil.PlaySE(SEID.SE_BATTLE_ENEMYDEATH);
			
			// Boss battles use the boss variant of the death effect in place of the normal one.
			if(Singleton<EffectManager>.Instance != null){
				GameObject prefabObj = Singleton<SceneObjReferGameMain>.Instance.m_EffectEnemyDeath;
				if(m_BattleRequest != null){
					if(m_BattleRequest.isBoss){
						prefabObj = Singleton<SceneObjReferGameMain>.Instance.m_EffectEnemyDeath_BOSS;
					}
				}
				Vector3 vpos = this.m_EnemyObjectCharaPos[ii].position;
				this.m_GameObjEffDeath = Singleton<EffectManager>.Instance.CreateEffect2D(ref vpos, prefabObj, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot);
			}
			
		}
		
	}
	
	// クリックタッチ対象のフィールドを検索
	private int GetFieldSelect()
	{
		// Returns the index of the battle field collider that is being touched, or -1 when there
		// is no input manager, the first entry of m_BattleHandCurrent is -1, nothing is touched,
		// or the touched object is not a field.
		int marge = -1;
		
		if(Input2DManager.Instance == null){
			return marge;
		}
		
		if(this.m_BattleHandCurrent[0] == -1){
			return marge;
		}
		
		
		GameObject touchObject = Input2DManager.Instance.m_TouchObject;
		bool touchInput = Input2DManager.Instance.m_TouchInput;
		
		// While the tutorial is unfinished and a demo is playing, the scripted touch object and
		// input replace the real ones.
		if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false){
			if(this.m_TutorialDemoPlay){
				touchObject = this.m_TutorialObjTouch;
				touchInput = this.m_TutorialInput;
			}
		}
		
		if(touchObject != null && touchInput == true){
			
			for(int ii = 0; ii < this.m_BattleCollideField.Length; ii++){
				if(touchObject == this.m_BattleCollideField[ii].gameObject){
					marge = ii;
					break;
				}
			}
		}
		
		return marge;
	}
	
	/// <summary>
	/// Counts 0 to 8 pick COMBO_00 to COMBO_08, and any other count keeps COMBO_09. The count
	/// increases on every call, so from the tenth call onwards COMBO_09 repeats.
	/// </summary>
	public void PlaySE_SkillCombo()
	{
		SEID seID = SEID.SE_SKILL_COMBO_09;
		switch(m_SkillComboCountSound)
		{
			case 0: seID = SEID.SE_SKILL_COMBO_00; break;
			case 1: seID = SEID.SE_SKILL_COMBO_01; break;
			case 2: seID = SEID.SE_SKILL_COMBO_02; break;
			case 3: seID = SEID.SE_SKILL_COMBO_03; break;
			case 4: seID = SEID.SE_SKILL_COMBO_04; break;
			case 5: seID = SEID.SE_SKILL_COMBO_05; break;
			case 6: seID = SEID.SE_SKILL_COMBO_06; break;
			case 7: seID = SEID.SE_SKILL_COMBO_07; break;
			case 8: seID = SEID.SE_SKILL_COMBO_08; break;
			default: break;
		}
		SoundUtil.PlaySE(seID);
		m_SkillComboCountSound++;
	}

	// エネミー全滅確認
	private bool IsEnemyDestroyAll()
	{
		// Returns true when every non-null enemy has HP of zero or less. That includes an empty
		// array or one that is all null. Returns false when the array itself is null.
		if(this.m_EnemyParam == null){
			return false;
		}
		
		bool bRet = true;
		for(int ii = 0; ii < this.m_EnemyParam.Length; ii++){
			if(this.m_EnemyParam[ii] == null){
				continue;
			}
			if(this.m_EnemyParam[ii].m_EnemyHP <= 0){
				continue;
			}
			
			bRet = false;
			break;
		}
		
		return bRet;
	}
	
	
	// キャプション更新
	private bool CaptionUpdate()
	{
		// Returns false while a caption animation blocks progress and true otherwise. With both a
		// current and a requested caption, the out animation plays first, then the current caption
		// is hidden and cleared. A request equal to the current caption is dropped at that point.
		// With no current caption, the requested one is shown and slid in, then promoted to
		// current. A current caption with no request stays displayed.
		bool bRet = true;
		
		if(m_CurrentCaption != 0 && m_RequestCaption != 0){
			GameObject current = GetCaption((ECAPTION)m_CurrentCaption);
			if(current != null){
				if(m_RequestCaptionAnim){
					if(current.animation.isPlaying){
						bRet = false;
					} else {
						UnityUtil.SetObjectEnabledOnce(current, false);
						if(m_CurrentCaption == m_RequestCaption){
							m_RequestCaption = 0;
						}
						m_CurrentCaption = 0;
						m_RequestCaptionAnim = false;
					}
				} else {
					current.animation.Play("TitleSlide_00_out");
					m_RequestCaptionAnim = true;
					bRet = false;
				}
				// The player phase caption never blocks the caller, even while its out animation
				// is still playing.
				if(m_CurrentCaption == (int)ECAPTION.ePLAYERPHASE){
					bRet = true;
				}
			}
		} else if(m_RequestCaption != 0){
			GameObject request = GetCaption((ECAPTION)m_RequestCaption);
			if(request != null){
				if(m_RequestCaptionAnim == false){
					UnityUtil.SetObjectEnabledOnce(request, true);
					request.animation.Play("TitleSlide_00_in");
					m_RequestCaptionAnim = true;
					bRet = false;
				} else {
					if(request.animation.isPlaying){
						bRet = false;
					} else {
						m_CurrentCaption = m_RequestCaption;
						m_RequestCaption = 0;
						m_RequestCaptionAnim = false;
					}
				}
				// The player phase caption is promoted at once. For example, a request with
				// nothing current is enabled, starts its in animation and becomes current in the
				// same call, which returns true.
				if(m_RequestCaption == (int)ECAPTION.ePLAYERPHASE){
					m_CurrentCaption = m_RequestCaption;
					m_RequestCaption = 0;
					m_RequestCaptionAnim = false;
					bRet = true;
				}
			}
		}
		
		return bRet;
	}
	
	// キャプションのアウトを強制
	private void CaptionOutForce()
	{
		// Starts the out animation without waiting for it and clears all caption state. The object
		// is not disabled here.
		GameObject current = GetCaption((ECAPTION)m_CurrentCaption);
		if(current != null){
			current.animation.Stop();
			current.animation.Play("TitleSlide_00_out");
		}
		m_CurrentCaption = 0;
		m_RequestCaption = 0;
		m_RequestCaptionAnim = false;
	}
	
	// キャプション―ゲームオブジェクトをENUMから取得できるように
	private GameObject GetCaption(ECAPTION eCaption)
	{
		// Values without a case, including 0 for "no caption", return null, and callers then skip
		// the caption.
		switch(eCaption){
			case ECAPTION.eACTIVESKILL:  { return Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceActiveSkill; }
			case ECAPTION.ePASSIVESKILL: { return Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePassiveSkill; }
			case ECAPTION.eLEADERSKILL:  { return Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLeaderSkill; }
			case ECAPTION.eLBSSKILL:     { return Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkill; }
			case ECAPTION.eBOOSTSKILL:   { return Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBoostSkill; }
			case ECAPTION.eLINKSKILL:    { return Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLinkSkill; }
			case ECAPTION.eLINKPASSIVE:  { return Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLinkPassive; }
			case ECAPTION.ePLAYERPHASE:  { return Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePlayerPhase; }
			case ECAPTION.eENEMYPHASE:   { return Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEnemyPhase; }
		}
		return null;
	}
	
	// キャプションが動いているか
	private bool IsDisplayCaption()
	{
		// Only the current caption counts; a request that is still sliding in reports false.
		if(m_CurrentCaption != 0){return true;}
		return false;
	}
	
	/// <summary>
	/// Hides the combo and target windows and the cursor, and resets both target indices to -1,
	/// meaning no target.
	/// </summary>
	private void DisableAllWindow()
	{
		UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboRoot, false);
		UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceTargetWindow, false);
		UnityUtil.SetObjectEnabledOnce(this.m_TargetEnemyCursor, false);
		
		m_TargetEnemyCurrent = -1;
		m_TargetEnemyNext = -1;
	}
	
	
	// エネミー攻撃前処理
	private void EnemyAttackAllPreProc()
	{
		// Must run before the first EnemyAttackAllMainProc call of a phase so that iteration
		// restarts at enemy 0 with no pending delay or message.
		Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
		
		this.m_EnemyTurnAccess = 0;
		this.m_EnemyTurnDelta = 0.0f;
		this.m_EnemyTextDelta = 0.0f;
		this.m_EnemyTextDisplay = false;
	}
	
	// エネミー攻撃本処理
	private bool EnemyAttackAllMainProc(bool bCounter, int phase)
	{
		// m_EnemyTurnDelta is the pause between enemy actions. It is set below to
		// RandManager.GetRand(20, 30) times 0.01, so a roll of 25 gives 0.25 seconds.
		this.m_EnemyTurnDelta -= Time.deltaTime;
		if(this.m_EnemyTurnDelta > 0.0f){
			return false;
		}
		this.m_EnemyTurnDelta = 0.0f;
		
		
		
		bool bFunctionFinish = false;
		bool bSkip = false;
		MasterDataEnemyActionParam enemyActionParam = null;
		EnemyActionTableControl	enemyActCtlr = null;
		
		BattleEnemy enemyParam = null;
		// The loop resumes at m_EnemyTurnAccess, so each call continues with the enemy after the
		// last one that finished. Null enemies and enemies at zero HP are skipped.
		for(int ii = this.m_EnemyTurnAccess; ii < this.m_EnemyParam.Length; ii++){
			enemyParam = this.m_EnemyParam[ii];
			
			if(enemyParam == null){
				continue;
			}
			if(enemyParam.m_EnemyHP <= 0){
				continue;
			}
			
			enemyActionParam = null;
			enemyActCtlr = null;
			bSkip = false;
			
			// 行動取得
			enemyActCtlr = EnemyActionTableControlManager.GetEnemyActCtlr(ii);
			// Without a forced next action, phase 0 takes the first-attack action and acts
			// whatever the turn counter shows, and other phases take the table's current action. A
			// forced action first waits ENEMY_TURN_WAIT_TIME and then acts at once.
			if(this.m_anEnemyNextActionID[ii] == 0){
				if(enemyActCtlr != null){
					switch(phase){
					case 0:
						// 初撃アクション
						enemyActionParam = enemyActCtlr.GetActionFirstAttack();
						bSkip = true;
						break;
					default:
						// 通常
						enemyActionParam = enemyActCtlr.GetCurrentActionParam();
						break;
					}
				}
			} else {
				
				// 強制行動時はウェイトを挟む
				this.m_EnemyTurnWait += Time.deltaTime;
				if(this.m_EnemyTurnWait < ENEMY_TURN_WAIT_TIME){
					return false;
				}
				
				enemyActionParam = MasterDataUtil.GetMasterDataEnemyActionParam(this.m_anEnemyNextActionID[ii]);
				bSkip = true;
			}
			// An enemy that is not forced and still has turns left does not act. Its counter label
			// is refreshed and the access index moves past it.
			if(bSkip == false){
				if(enemyParam.m_EnemyTurn > 0){
					this.m_EnemyTurnCount[ii].text = enemyParam.m_EnemyTurn.ToString();
					
					this.m_EnemyTurnAccess = ii + 1;
					
					continue;
				}
			}
				
			// Once set, the call returns false even after this enemy's action completes. The death
			// handling and counter refill below run only on a call in which no enemy acts.
			bFunctionFinish = true;
			
			if(Singleton<DrawSkillCutinManager>.Instance.isRunning){
				return false;
			}
			
			if(m_SkillTitle == true){
				if(m_RequestCaption != (int)ECAPTION.eENEMYPHASE){
					m_SkillTitle = false;
					m_RequestCaption = (int)ECAPTION.eENEMYPHASE;
				}
			}
			
			
			if(enemyActionParam != null){
				if(m_bPlayVoice == false){
					MasterDataAudioData audioData = MasterDataUtil.GetMasterDataAudioDataFromID(enemyActionParam.audio_data_id);
					if(audioData != null){
						SoundUtil.PlayVoice(audioData.fix_id);
						m_bPlayVoice = true;
					}
				}
			}
			
			
			// Called every frame. The message only opens the dialog while it is hidden, so
			// repeated calls do not restart it.
			EnemyAttackAllMessage(ii, enemyActionParam);
			
			if(enemyActionParam != null){
				// A named skill holds its text for m_EnemyTextDelta, which is 1.5 seconds when the
				// message opened.
				if(enemyActionParam.skill_name != string.Empty){
				
					m_EnemyTextDelta -= Time.deltaTime;
					if(m_EnemyTextDelta > 0.0f){
						return false;
					}
					m_EnemyTextDelta = 0.0f;
				}
			}
			
			// Closing takes three calls at least: one starts the close animation, the following
			// ones wait for it, and then the box is hidden.
			if(m_EnemyTextDisplay == false){
				EnemyAttackAllMessageCloseAnim();
				m_EnemyTextDisplay = true;
				return false;
			}
			if(EnemyAttackAllMessageCloseAnimIsPlaying() == true){
				return false;
			}
			
			EnemyAttackAllMessageClose();
			
			// The party HP from before the damage lets the cut-in and the last-stand check compare
			// it with the HP after the damage.
			int nPrevHP = Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP;
			
			// ダメージ
			int nDamage = EnemyAttackAllDamage(ii, enemyActionParam);
			
			// カットイン
			EnemyAttackCutinDamagePlayer(nPrevHP);
			
			// ふんばり
			EnemyAttackAllFunbari(nPrevHP);
			
			if(bCounter == true){
				// カウンター
				EnemyAttackAllCounter(ii, nDamage);
			}
			
			// エフェクト
			EnemyAttackAllEffect(ii, enemyActionParam);
			
			// A follow-up action is chained: its id is stored and the timers and flags are reset,
			// but m_EnemyTurnAccess is not advanced. Later calls therefore run this same enemy
			// through the forced branch before its ailments and action table are updated.
			if(enemyActionParam != null && enemyActionParam.add_fix_id > 0){
				// 次回行動の強制変更処理
				this.m_anEnemyNextActionID[ii] = enemyActionParam.add_fix_id;
				this.m_EnemyTurnWait = 0.0f;
				this.m_EnemyTurnDelta = (float)RandManager.GetRand(20, 30) * 0.01f;
				this.m_EnemyTextDisplay = false;
				m_bPlayVoice = false;
				return false;
			} else {
				this.m_anEnemyNextActionID[ii] = 0;
			}
			
			
			StatusAilmentUtil.ActiveAttackFlag(enemyParam.m_EnemyAilmentID);
			
			enemyParam.attackFlag = true;
			
			// 攻撃する度に状態異常を更新
			StatusAilmentUtil.DelStatusAilment(enemyParam.m_EnemyAilmentID, 7);
			
			// アイコンも更新
			if(this.m_EnemyObjectAilmentIcon[ii] != null){
				StatusAilmentChara ailmentChara = StatusAilmentUtil.GetAilmentChara(enemyParam.m_EnemyAilmentID);
				if(ailmentChara != null){
					this.m_EnemyObjectAilmentIcon[ii].SetStatus(ailmentChara);
				}
			}
			
			// アクションスイッチ
			if(phase != 0 && this.m_abEnemyActionSwitch[ii] == true){
				this.m_abEnemyActionSwitch[ii] = false;
				if(enemyActCtlr != null){
					enemyActCtlr.m_ActionSwitchParamID = 0;// リセット
				}
				phase = 0;
			}
			
			// 挙動遷移
			bool bAdvance = true;
			if(phase == 0){
				bAdvance = false;
			}
			if(enemyActCtlr != null && bAdvance == true){
				enemyActCtlr.StepActionTable();
			}
			
			
			// This enemy is finished. The next call waits out the new random delay and continues
			// with the following index.
			this.m_EnemyTurnAccess = ii + 1;
			this.m_EnemyTurnWait = 0.0f;
			this.m_EnemyTurnDelta = (float)RandManager.GetRand(20, 30) * 0.01f;
			this.m_EnemyTextDisplay = false;
			m_bPlayVoice = false;
			break;
		}
		
		if(bFunctionFinish){
			return false;
		}
		
		
		// 死亡者系処理
		this.DeadEnemy();
		
		
		
		// 次回ターン
		for(int ii = 0; ii < this.m_EnemyParam.Length; ii++){
			if(this.m_EnemyParam[ii] == null){
				continue;
			}
			if(this.m_EnemyParam[ii].m_EnemyTurn > 0){
				continue;
			}
			
			this.m_EnemyParam[ii].m_EnemyTurn = this.m_EnemyParam[ii].m_EnemyTurnMax;
			this.m_EnemyTurnCount[ii].text = this.m_EnemyParam[ii].m_EnemyTurn.ToString();
		}
		
		return true;
	}
	
	// エネミー攻撃後処理
	private bool EnemyAttackAllPostProc()
	{
		// Hides the enemy dialog without animation and always reports completion.
		this.EnemyAttackAllMessageClose();
		
		return true;
	}
	
	// エネミー攻撃メッセージ
	private void EnemyAttackAllMessage(int enemyIndex, MasterDataEnemyActionParam enemyActionParam)
	{
		string skillName = string.Empty;
		
		if(enemyIndex < 0 || enemyIndex >= this.m_EnemyParam.Length){
			return;
		}
		
		if(this.m_EnemyParam == null || this.m_EnemyParam[enemyIndex] == null){
			return;
		}
		
		if(enemyActionParam != null){
			skillName = enemyActionParam.skill_name;
		}
		
		
		GameObject enemyDialogBox = null;
		UILabel enemyLabel = null;
		if(Singleton<SceneObjReferGameMain>.Instance != null){
		enemyDialogBox = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEnemyTextBox;
		enemyLabel = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEnemyTextBoxLabel;
		}
		
		if(enemyDialogBox != null && enemyLabel != null){
			// An empty skill name hides the dialog and clears the label. Otherwise, only a hidden
			// dialog is opened, labelled, animated in, and made to play the enemy's talk
			// animation.
			if(skillName != string.Empty){
				if(UnityUtil.ChkObjectEnabled(enemyDialogBox) == false){
					
					UnityUtil.SetObjectEnabledOnce(enemyDialogBox, true);
					
					enemyLabel.text = skillName;
					if(enemyDialogBox.animation != null){
						enemyDialogBox.animation.Play("DialogAllIn");
					}
					
					m_EnemyTextDelta = 0.0f;
					if(enemyActionParam != null){
						if(enemyActionParam.skill_name != null){
							m_EnemyTextDelta = 1.5f;
						}
					}
					
					this.m_EnemyObjectCharaAnim[enemyIndex].Play("EnemyTalk00");
				}
			} else {
				UnityUtil.SetObjectEnabledOnce(enemyDialogBox, false);
				enemyLabel.text = string.Empty;
			}
		}
	}
	
	// エネミー攻撃メッセージクローズアニメーション
	private void EnemyAttackAllMessageCloseAnim()
	{
		GameObject enemyDialogBox = null;
		if(Singleton<SceneObjReferGameMain>.Instance != null){
		enemyDialogBox = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEnemyTextBox;
		}
		// Does nothing when the dialog is hidden. If an animation such as DialogAllIn is still
		// playing, the out animation is not started, and the caller's wait then ends with a plain
		// hide.
		if(UnityUtil.ChkObjectEnabled(enemyDialogBox) == false){
			return;
		}
		
		if(enemyDialogBox != null){
			if(enemyDialogBox.animation != null){
				if(enemyDialogBox.animation.isPlaying){
					return;
				}
				enemyDialogBox.animation.Play("DialogAllOut");
			}
		}
	}
	
	// エネミー攻撃メッセージクローズアニメーション再生中か
	private bool EnemyAttackAllMessageCloseAnimIsPlaying()
	{
		GameObject enemyDialogBox = null;
		if(Singleton<SceneObjReferGameMain>.Instance != null){
		enemyDialogBox = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEnemyTextBox;
		}
		
		// Any animation playing on the dialog counts, not only DialogAllOut.
		if(enemyDialogBox != null){
			if(enemyDialogBox.animation != null){
				if(enemyDialogBox.animation.isPlaying){
					return true;
				}
			}
		}
		
		return false;
	}
	
	// エネミー攻撃メッセージクローズ
	private void EnemyAttackAllMessageClose()
	{
		
		GameObject enemyDialogBox = null;
		if(Singleton<SceneObjReferGameMain>.Instance != null){
		enemyDialogBox = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEnemyTextBox;
		}
		
		// Hides the dialog immediately, whether or not its out animation has finished.
		UnityUtil.SetObjectEnabledOnce(enemyDialogBox, false);
		
	}
	
}
