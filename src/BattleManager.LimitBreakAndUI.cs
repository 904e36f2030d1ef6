/*
 * Runs the limit-break and enemy-reaction steps of BattleManager's step machine, and refreshes the
 * battle UI and card objects. Each StepFunc method returns the next EBATTLE_STEP, or
 * eBATTLE_STEP_MAX while it is still waiting, and does its one-time setup when m_BattleStepTriger
 * is set. A limit break moves through LIMITBREAK, LIMITBREAK_WAIT and LIMITBREAK_END, then goes to
 * GAME_CLEAR, GAME_INPUT, or ENEMY_REACTION_START, ENEMY_REACTION and ENEMY_REACTION_END.
 * m_EnemyReactChkSkillID carries the limit-break skill ID from the wait step to the reaction
 * steps, and the reaction path sets it back to 0. UIUpdate syncs the enemy HP bars, ailment icons,
 * combo counter and target window, while CardUpdate moves hand and field cards and refills hand
 * slots from the card pool through GetFreeCardNum.
 */
using UnityEngine;
public partial class BattleManager : Singleton<BattleManager>
{
    //-----------------------------------------------------------------------------
    private EBATTLE_STEP StepFuncLimitBreak()
    {
        // If either stand-ready UI object is missing, ClrLBS is called and control goes straight
        // back to game input, so the limit break is dropped instead of waiting on an animation
        // that cannot play.
        if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceStandReady == null ||
            Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceStandReadyAnim == null)
        {
            Singleton<InGameManager>.Instance.ClrLBS();
            return EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT;
        }

        // m_LBSCharaIdx must be a valid index into m_PlayerPartyChara and m_2DEffectObjSkillPowUP,
        // because both are indexed with it before any range test.
        int idx = Singleton<InGameManager>.Instance.m_LBSCharaIdx;
        CharaOnce parent = Singleton<InGameManager>.Instance.m_PlayerPartyChara[idx];
        // An empty party slot skips the stand-ready display and goes to the wait step, which reads
        // the slot again on its own.
        if (parent == null)
        {
            return EBATTLE_STEP.eBATTLE_STEP_LIMITBREAK_WAIT;
        }

        // With the trigger set, the stand-ready UI is shown, its animation is started and the
        // power-up effect is spawned, and the step returns eBATTLE_STEP_MAX so it can wait for
        // them on later calls.
        if (m_BattleStepTriger)
        {
            UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceStandReady, true);
            Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceStandReadyAnim.Play("stand_ready");

            // pos starts at zero only so it can be passed by ref to CreateEffect2D; the marker
            // position is applied to the effect afterwards.
            Vector3 pos = GlobalDefine.VECTOR_ZERO;
            m_GameObjEffLimitBreak = Singleton<EffectManager>.Instance.CreateEffect2D(
                ref pos,
                Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjSkillPowUP[idx],
                Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera,
                Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot
                );

            //エフェクトSSID
            SoundUtil.PlaySE(SEID.SE_INGAME_LEADERSKILL);

            // The effect is moved onto the character's marker only when idx is inside
            // m_UIInstanceEffectCharaPos and the effect was created; otherwise it keeps the
            // position CreateEffect2D gave it.
            if (idx < Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEffectCharaPos.Length &&
                idx > -1 && null != m_GameObjEffLimitBreak)
            {
                pos = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEffectCharaPos[idx].transform.position;
                m_GameObjEffLimitBreak.transform.position = pos;
            }

            return EBATTLE_STEP.eBATTLE_STEP_MAX;
        }

        // On later calls the step waits while the stand_ready animation or the effect's particles
        // are still playing; only once both have stopped is the stand-ready UI hidden and the wait
        // step entered.
        if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceStandReadyAnim.isPlaying)
        {
            return EBATTLE_STEP.eBATTLE_STEP_MAX;
        }

        if (EffectUtil.ChkParticleSystemPlaying(m_GameObjEffLimitBreak))
        {
            return EBATTLE_STEP.eBATTLE_STEP_MAX;
        }

        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceStandReady, false);
        return EBATTLE_STEP.eBATTLE_STEP_LIMITBREAK_WAIT;
    }

    /// <summary>
    /// Issues the limit-break skill once and then polls it to completion: the trigger call requests
    /// caption 4, the next call that finds a pending request builds and starts the skill, and later
    /// calls wait for the skill, the cut-in and the death effect.
    /// </summary>
    private EBATTLE_STEP StepFuncLimitBreakWait()
    {
        // Same guard as the stand-ready step, but on the limit-break skill UI objects.
        if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkill == null ||
            Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkillAnim == null)
        {
            Singleton<InGameManager>.Instance.ClrLBS();
            return EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT;
        }

        if (m_BattleStepTriger)
        {
            //必殺カットインのリクエストを積み算出はここから行う
            m_RequestCaption = 4;
            return EBATTLE_STEP.eBATTLE_STEP_MAX;
        }

        // The setup below runs on a call where ChkRequestLBS reports a pending request and ends
        // with ClrLBS and eBATTLE_STEP_MAX; the polling further down runs only on calls where no
        // request is pending.
        if (Singleton<InGameManager>.Instance.ChkRequestLBS())
        {
            int idx = Singleton<InGameManager>.Instance.m_LBSCharaIdx;
            CharaOnce parent = Singleton<InGameManager>.Instance.m_PlayerPartyChara[idx];
            if (parent == null)
            {
                // With no character in the slot, no skill is built and the flow goes straight to
                // the end step.
                return EBATTLE_STEP.eBATTLE_STEP_LIMITBREAK_END;
            }

            // Slot 0 of the request's activity array gets a fresh BattleSkillActivity, which
            // ActivityLimitBreakSkill then fills from the character's skill_limitbreak.
            Singleton<InGameManager>.Instance.m_SkillRequestLimitBreak.m_SkillActivityArray[0] = new BattleSkillActivity();
            BattleSkillActivity[] skill = Singleton<InGameManager>.Instance.m_SkillRequestLimitBreak.m_SkillActivityArray;

            //スキル発動開始
            InGameUtil.ActivityLimitBreakSkill(skill, idx, -1, parent.m_CharaMasterDataParam.skill_limitbreak);

            //技の発動をリストする
            SkillActivitySort(skill);

            //エネミアリアクション確認用にスキルIDを保存
            m_EnemyReactChkSkillID = parent.m_CharaMasterDataParam.skill_limitbreak;

            // Stores skill as the request's activity array, so the cut-in and SkillUpdate below
            // read the array that was filled and sorted here.
            Singleton<InGameManager>.Instance.m_SkillRequestLimitBreak.m_SkillActivityArray = skill;

            //スキルカットイン表示
            Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
            // The cut-in is cleared, loaded from the same limit-break request and started; the
            // isRunning test below waits for it to end.
            Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin(Singleton<InGameManager>.Instance.m_SkillRequestLimitBreak);
            Singleton<DrawSkillCutinManager>.Instance.CutinStart2();

            //必殺技ブーストを消費
            InGameUtil.DelLimitBreakSkillCost(idx);

            //インゲーム中の状態管理は削除する
            Singleton<InGameManager>.Instance.ClrLBS();

            return EBATTLE_STEP.eBATTLE_STEP_MAX;
        }

        // Order of the wait: SkillUpdate must report the skill finished, then the cut-in must
        // stop, before DeadEnemy and ResetSkillRequestLimitBreak run.
        if (!BattleUtil.SkillUpdate(Singleton<InGameManager>.Instance.m_SkillRequestLimitBreak))
        {
            return EBATTLE_STEP.eBATTLE_STEP_MAX;
        }

        if (Singleton<DrawSkillCutinManager>.Instance.isRunning)
        {
            return EBATTLE_STEP.eBATTLE_STEP_MAX;
        }

        // DeadEnemy and ResetSkillRequestLimitBreak run again on each call that gets this far,
        // including calls that then keep waiting on m_GameObjEffDeath below.
        DeadEnemy();

        BattleUtil.ResetSkillRequestLimitBreak();

        if (EffectUtil.ChkParticleSystemPlaying(m_GameObjEffDeath))
        {
            return EBATTLE_STEP.eBATTLE_STEP_MAX;
        }

        return EBATTLE_STEP.eBATTLE_STEP_LIMITBREAK_END;
    }

    private EBATTLE_STEP StepFuncLimitBreakEnd()
    {
        if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkill == null ||
            Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceLimitBreakSkillAnim == null)
        {
            Singleton<InGameManager>.Instance.ClrLBS();
            return EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT;
        }

        // On the trigger call the caption request is set back to m_CurrentCaption.
        if (m_BattleStepTriger)
        {
            m_RequestCaption = m_CurrentCaption;
            return EBATTLE_STEP.eBATTLE_STEP_MAX;
        }

        // bEnemyAll becomes true at the first enemy that is not null and has HP above 0. For
        // example, HP values [0, null, 15] stop the loop at index 2. If no such enemy exists,
        // including an empty array, the battle goes to GAME_CLEAR.
        bool bEnemyAll = false;
        for (int i = 0; i < m_EnemyParam.Length; i++)
        {
            if (m_EnemyParam[i] == null)
            {
                continue;
            }
            if (m_EnemyParam[i].m_EnemyHP <= 0)
            {
                continue;
            }
            bEnemyAll = true;
            break;
        }
        if (!bEnemyAll)
        {
            return EBATTLE_STEP.eBATTLE_STEP_GAME_CLEAR;
        }

        // A nonzero skill ID saved by the wait step sends the flow to the enemy-reaction steps;
        // with 0, caption 8 is requested and input resumes.
        if (0 != m_EnemyReactChkSkillID)
        {
            return EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_REACTION_START;
        }

        m_RequestCaption = 8;
        return EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT;
    }

    private EBATTLE_STEP StepFuncGameEnemyReactionStart()
    {
        // If every enemy is already destroyed there is nothing left to react, so input resumes
        // with caption 8 and the saved skill ID is left as it is.
        if (IsEnemyDestroyAll())
        {
            m_RequestCaption = 8;
            return EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT;
        }

        bool ret = false;
        // EnemyAbility.AbilitySpecificActionReaction reports whether the saved skill ID sets off
        // an enemy reaction; false takes the exit below.
        ret = EnemyAbility.AbilitySpecificActionReaction(m_EnemyReactChkSkillID);
        if (!ret)
        {
            //演出がない、アビリティ保有数が0などの理由で
            //個体の挙動に影響を及ぼさない場合もある
            //ここで演出側の受理を待ち続けると詰みが発生するので
            //少なくともこのようにして処理を抜けて通常時に挙動をさせます
            m_EnemyReactChkSkillID = 0;

            m_RequestCaption = 8;
            return EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT;
        }

        // When a reaction is accepted, caption 9 is requested and the offscreen UI is shown;
        // StepFuncGameEnemyReactionEnd hides it again.
        m_RequestCaption = 9;

        if (null != Singleton<SceneObjReferGameMain>.Instance)
        {
            UnityUtil.SetObjectEnabledOnce(
                Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceOffscreen,
                true
                );
        }

        return EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_REACTION;
    }

    private EBATTLE_STEP StepFuncGameEnemyReaction()
    {
        // When the step is re-entered from GAME_COUNTER_PLAYER, the trigger is forced off so
        // EnemyAttackAllPreProc is not run again for the same reaction.
        if (m_BattleStepPrev == EBATTLE_STEP.eBATTLE_STEP_GAME_COUNTER_PLAYER)
        {
            m_BattleStepTriger = false;
        }

        if (m_BattleStepTriger)
        {
            EnemyAttackAllPreProc();
        }

        // While m_SkillCounter is set, frame time adds up in m_EnemyTurnWait until it reaches
        // ENEMY_TURN_WAIT_TIME, then control passes to GAME_COUNTER_PLAYER. m_EnemyTurnWait is not
        // reset in this method.
        if (m_SkillCounter)
        {
            m_EnemyTurnWait += Time.deltaTime;
            if (m_EnemyTurnWait < ENEMY_TURN_WAIT_TIME)
            {
                return EBATTLE_STEP.eBATTLE_STEP_MAX;
            }

            return EBATTLE_STEP.eBATTLE_STEP_GAME_COUNTER_PLAYER;
        }

        // EnemyAttackReaction and then EnemyAttackAllPostProc must each return true before
        // EnemyAbility.InitReaction runs and the end step is entered; a false from either keeps
        // the step waiting.
        if (!EnemyAttackReaction(true))
        {
            return EBATTLE_STEP.eBATTLE_STEP_MAX;
        }

        if (!EnemyAttackAllPostProc())
        {
            return EBATTLE_STEP.eBATTLE_STEP_MAX;
        }

        EnemyAbility.InitReaction();

        return EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_REACTION_END;
    }

    private EBATTLE_STEP StepFuncGameEnemyReactionEnd()
    {
        if (null != Singleton<SceneObjReferGameMain>.Instance)
        {
            UnityUtil.SetObjectEnabledOnce(
                Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceOffscreen,
                false
                );
        }

        // Clearing the saved skill ID here means a later LIMITBREAK_END goes to the reaction steps
        // only if a new limit break sets it again.
        m_EnemyReactChkSkillID = 0;

        // If the party's total HP has dropped to 0 or below during the reaction, the battle ends
        // in game over; otherwise caption 8 is requested and input resumes.
        if (Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP <= 0)
        {
            return EBATTLE_STEP.eBATTLE_STEP_DEAD_GAMEOVER;
        }

        m_RequestCaption = 8;
        return EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT;
    }

    /// <summary>
    /// Has no work to do and always returns eBATTLE_STEP_MAX, the same value the other steps return
    /// while they wait.
    /// </summary>
    private EBATTLE_STEP StepFuncError()
    {
        return EBATTLE_STEP.eBATTLE_STEP_MAX;
    }
    //-----------------------------------------------------------------------------


    //-----------------------------------------------------------------------------
    private void UIUpdate()
    {
        //オプションガイドON/OFF
        if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceElementGuide != null)
        {
            // The option data is loaded through LoadFuncOption on every UIUpdate call; the element
            // guide shows only when m_OptionGuide is exactly 1, and any other value hides it.
            LocalSaveOption localSaveOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
            bool bActive = (localSaveOption.m_OptionGuide == 1 ? true : false);
            UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceElementGuide, bActive);
        } 
        
        //ターゲット選択ウィンドウ
        UIUpdateTargetWindow();

        //敵HP
        float fValue;
        // m_EnemyObjectHPSlider and m_EnemyObjectAilmentIcon are indexed with the same i as
        // m_EnemyParam, so they need at least as many entries.
        for (int i = 0; i < m_EnemyParam.Length; i++)
        {
            if (m_EnemyObjectHPSlider[i] != null && m_EnemyParam[i] != null)
            {
                // A max HP of 0 gives an empty bar instead of a division by zero. Negative HP
                // after overkill is clamped: -30/200 gives -0.15, which becomes 0, while 50/200
                // gives 0.25. HP above max is not clamped.
                if (0 == m_EnemyParam[i].m_EnemyHPMax)
                {
                    fValue = 0;
                }
                else
                {
                    //オーバーキルの継続対応
                    fValue = ((float)m_EnemyParam[i].m_EnemyHP / (float)m_EnemyParam[i].m_EnemyHPMax);
                    if (0 > fValue)
                    {
                        fValue = 0;
                    }
                }

                // The slider is written only when the ratio has changed.
                if (m_EnemyObjectHPSlider[i].sliderValue != fValue)
                {
                    m_EnemyObjectHPSlider[i].sliderValue = fValue;
                }
            }

            //エネミー状態異常
            if (m_EnemyObjectAilmentIcon[i] != null && m_EnemyParam[i] != null && m_EnemyObjectAilmentIcon[i] != null)
            {
                // The ailment icon is rebuilt from m_EnemyAilmentID on every call, so it follows
                // ailment changes without any extra notice.
                StatusAilmentChara chara = StatusAilmentUtil.GetAilmentChara(m_EnemyParam[i].m_EnemyAilmentID);
                m_EnemyObjectAilmentIcon[i].SetStatus(chara);
            }
        }

        //カウント制限
        if (m_InputCountDownStart)
        {
            // The countdown value is truncated to an int before it is shown.
            m_cUICountDown.Update((int)m_InputCountDown);
        }

        //連鎖ラベル
        if (m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_GAME_RESULT ||
            m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_GAME_PHASE_ENEMY_START ||
            m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_LIMITBREAK_END)
        {
            // Combo counts go back to zero whenever the step is GAME_RESULT,
            // GAME_PHASE_ENEMY_START or LIMITBREAK_END.
            m_SkillComboCount = 0;
            m_SkillComboCountSound = 0;
        }

        //更新
        GameObject obj = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboRoot;
        if (obj != null)
        {
            if (m_SkillComboSprite0 != null && m_SkillComboSprite1 != null)
            {
                // The combo display cycles through four states. eNONE shows it once GAME_ACTION
                // has a combo, eIN waits for the start animation, eIDLE redraws the digits each
                // call, and eOUT waits for the animation, then hides the root and returns to
                // eNONE.
                switch (m_SkillComboState)
                {
                    case ECOMBO_STATE.eNONE:
                        {
                            if (m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION)
                            {
                                if (m_SkillComboCount > 0)
                                {
                                    if (null != m_SkillCountAnim)
                                    {
                                        m_SkillComboAnim.Play("BattleCountStart");
                                    }

                                    UnityUtil.SetObjectEnabledOnce(obj, true);

                                    // The count is split across two number sprites: sprite0 shows
                                    // the remainder of dividing by DELAYAILMENT_MAX and sprite1
                                    // shows the quotient.
                                    int nSprite0Num = m_SkillComboCount % DELAYAILMENT_MAX;
                                    int nSprite1Num = m_SkillComboCount / DELAYAILMENT_MAX;

                                    UnityUtil.SetUIAtlasSprite(m_SkillComboSprite0.gameObject, InGameUtil.GetComboNumberSprite(nSprite0Num));
                                    UnityUtil.SetUIAtlasSprite(m_SkillComboSprite1.gameObject, InGameUtil.GetComboNumberSprite(nSprite1Num));

                                    m_SkillComboState = ECOMBO_STATE.eIN;
                                }
                                else
                                {
                                    // With no combo yet during GAME_ACTION, the state stays eNONE
                                    // and the root stays hidden.
                                    UnityUtil.SetObjectEnabledOnce(obj, false);
                                }
                            }
                            else
                            {
                                UnityUtil.SetObjectEnabledOnce(obj, false);
                            }
                        }
                        break;

                    case ECOMBO_STATE.eIN:
                        {
                            if (null != m_SkillCountAnim)
                            {
                                if (m_SkillComboAnim.isPlaying)
                                {
                                    break;
                                }
                            }

                            // eIN moves to eIDLE once the start animation stops.
                            m_SkillComboState = ECOMBO_STATE.eIDLE;
                        }
                        break;

                    case ECOMBO_STATE.eIDLE:
                        {
                            // The clamp writes 99 back into m_SkillComboCount itself, so any later
                            // read of the count sees 99 as well, not only the display.
                            if (m_SkillComboCount >= 100)
                            {
                                m_SkillComboCount = 99;
                            }

                            int nSprite0Num = m_SkillComboCount % DELAYAILMENT_MAX;
                            int nSprite1Num = m_SkillComboCount / DELAYAILMENT_MAX;

                            UnityUtil.SetUIAtlasSprite(m_SkillComboSprite0.gameObject, InGameUtil.GetComboNumberSprite(nSprite0Num));
                            UnityUtil.SetUIAtlasSprite(m_SkillComboSprite1.gameObject, InGameUtil.GetComboNumberSprite(nSprite1Num));

                            // eIDLE moves to eOUT only when a boost-skill title or finish step is
                            // running; eOUT starts no animation itself and only waits while
                            // m_SkillComboAnim is playing.
                            if (m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL_TITLE ||
                                m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL_FINISH)
                            {
                                m_SkillComboState = ECOMBO_STATE.eOUT;
                            }
                        }
                        break;

                    case ECOMBO_STATE.eOUT:
                        {
                            if (m_SkillComboAnim != null)
                            {
                                if (m_SkillComboAnim.isPlaying)
                                {
                                    break;
                                }
                            }

                            UnityUtil.SetObjectEnabled(obj, false);
                            // After this the counter stays hidden in eNONE until GAME_ACTION has a
                            // combo again.
                            m_SkillComboState = ECOMBO_STATE.eNONE;
                        }
                        break;
                }
            }
        }
        else
        {
            // A missing combo root is logged on every UIUpdate call and skips the whole combo
            // state machine.
            Debug.LogError("SceneObjReferGameMain.Instance.m_UIInstanceComboRoot is null.");
        }

        // With a combo, the skill count rate object is shown during GAME_ACTION and hidden in the
        // action and boost title and finish steps; in any other step it keeps its current state.
        // With no combo it is hidden.
        if (m_SkillComboCount > 0)
        {
            if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountRate != null)
            {
                if (m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION)
                {
                    UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountRate, true);
                }
                else if (m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_SKILL_FINISH ||
                    m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_SKILL_TITLE ||
                    m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL_TITLE ||
                    m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL_FINISH)
                {
                    UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountRate, false);
                }
            }
        }
        else
        {
            UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountRate, false);
        }
    }

    private void UIUpdateTargetWindow()
    {
        // iWindowIDX gets the index of the enemy hit collider that matches this call's touch, or
        // stays -1 when nothing matches.
        int iWindowIDX = -1;

        // A current target whose index is out of range or whose enemy is dead is dropped and its
        // cursor hidden, before any input is read.
        if (m_TargetEnemyCurrent != -1)
        {
            if (m_EnemyParam.Length <= m_TargetEnemyCurrent ||
                m_EnemyParam[m_TargetEnemyCurrent].isDead)
            {
                m_TargetEnemyCurrent = -1;
                UnityUtil.SetObjectEnabledOnce(m_TargetEnemyCursor, false);
            }
        }

        // Outside the timing where the window may open, the pending target is cleared and the
        // window hidden, but m_TargetEnemyCurrent and the cursor are kept.
        if (!InGameUtil.ChkInGameOpenWindowTiming())
        {
            m_TargetEnemyNext = -1;
            UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceTargetWindow, false);
            return;
        }

        GameObject[] aobjEnemyHit = m_EnemyObjectHPCollision;
        GameObject objTouchIN = Input2DManager.Instance.m_LongPressObject;
        GameObject objTouchOUT = Input2DManager.Instance.m_TouchObjectRelease;
        bool bTouchOUT = Input2DManager.Instance.m_TouchObjectReleaseEqualTriger;
        bool bWindowPermission = false;

        // A long press is checked before a release. A long press on an enemy collider grants
        // permission to open the window; a release on one, when m_TouchObjectReleaseEqualTriger is
        // set, marks a target change in m_TargetEnemyUpdate instead.
        if (objTouchIN)
        {
            for (int i = 0; i < aobjEnemyHit.Length; i++)
            {
                if (null == aobjEnemyHit[i])
                {
                    continue;
                }
                if (objTouchIN != aobjEnemyHit[i])
                {
                    continue;
                }
                bWindowPermission = true;
                iWindowIDX = i;
                break;
            }
        }
        else if (objTouchOUT && bTouchOUT)
        {
            for (int i = 0; i < aobjEnemyHit.Length; i++)
            {
                if (null == aobjEnemyHit[i])
                {
                    continue;
                }
                if (objTouchOUT != aobjEnemyHit[i])
                {
                    continue;
                }
                m_TargetEnemyUpdate = true;
                iWindowIDX = i;
                break;
            }
        }

        // When no collider matched, m_TargetEnemyNext keeps its earlier value.
        if (iWindowIDX != -1)
        {
            m_TargetEnemyNext = iWindowIDX;
        }

        // While the input countdown runs the window may not open, but a release can still change
        // the target.
        if (m_InputCountDownStart)
        {
            bWindowPermission = false;
        }

        GameObject window = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceTargetWindow;
        // m_BattleHandCurrent[0] == -1 means no hand card is held. If the window is open, only a
        // target change is handled. If it is closed, a long press with an empty hand opens it once
        // all tutorials are finished. Otherwise the same target change logic applies.
        bool bActive = UnityUtil.ChkObjectEnabled(window);
        if (bActive)
        {
            if (m_TargetEnemyUpdate && !bWindowPermission && m_TargetEnemyCursor != null &&
                m_TargetEnemyNext != -1 && m_BattleHandCurrent != null && m_BattleHandCurrent[0] == -1)
            {
                // Releasing on the current target again clears targeting, and releasing on another
                // enemy moves the cursor. For example, with current 1, a release on enemy 1 sets
                // both indices to -1 and hides the cursor, while a release on enemy 2 makes 2
                // current.
                if (m_TargetEnemyCurrent != m_TargetEnemyNext)
                {
                    m_TargetEnemyCurrent = m_TargetEnemyNext;
                    m_TargetEnemyNext = -1;
                    UnityUtil.SetObjectEnabledOnce(m_TargetEnemyCursor, true);

                    // The cursor takes x from the enemy's position marker. For y it adds the
                    // loaded model's local y to the marker's y, or uses the marker alone if no
                    // model is loaded. If m_EnemyObjectCharaAssetBundle is null, the cursor keeps
                    // its old y.
                    Vector3 pos = m_TargetEnemyCursor.transform.localPosition;
                    pos.x = m_EnemyObjectCharaPos[m_TargetEnemyCurrent].localPosition.x;
                    if (m_EnemyObjectCharaAssetBundle != null)
                    {
                        GameObject obj = m_EnemyObjectCharaAssetBundle[m_TargetEnemyCurrent].m_AssetBundleObject;
                        if (obj != null)
                        {
                            pos.y = obj.transform.localPosition.y + m_EnemyObjectCharaPos[m_TargetEnemyCurrent].localPosition.y;
                        }
                        else
                        {
                            pos.y = m_EnemyObjectCharaPos[m_TargetEnemyCurrent].localPosition.y;
                        }

                    }
                    m_TargetEnemyCursor.transform.localPosition = pos;
                }
                else
                {
                    m_TargetEnemyCurrent = -1;
                    m_TargetEnemyNext = -1;
                    UnityUtil.SetObjectEnabledOnce(m_TargetEnemyCursor, false);
                }
                // The update flag is cleared only inside this branch, so a pending change waits
                // until its conditions, such as an empty hand, hold.
                m_TargetEnemyUpdate = false;
            }
        }
        else if (!bActive && bWindowPermission && m_TargetEnemyNext != -1
            && m_BattleHandCurrent != null && m_BattleHandCurrent[0] == -1
            && Singleton<TutorialManager>.Instance != null
            && Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
        {
            // m_TargetEnemyWindow records which enemy the window was opened for, and
            // m_TargetEnemyNext is left set.
            m_TargetEnemyWindow = m_TargetEnemyNext;
            UnityUtil.SetObjectEnabledOnce(window, true);
        }
        else if (m_TargetEnemyUpdate && !bWindowPermission && m_TargetEnemyCursor != null &&
            m_TargetEnemyNext != -1 && m_BattleHandCurrent != null && m_BattleHandCurrent[0] == -1)
        {
            // Same target change as the open-window branch above: the same enemy clears targeting,
            // and a different one moves the cursor.
            if (m_TargetEnemyCurrent != m_TargetEnemyNext)
            {
                m_TargetEnemyCurrent = m_TargetEnemyNext;
                m_TargetEnemyNext = -1;
                UnityUtil.SetObjectEnabledOnce(m_TargetEnemyCursor, true);

                Vector3 pos = m_TargetEnemyCursor.transform.localPosition;
                pos.x = m_EnemyObjectCharaPos[m_TargetEnemyCurrent].localPosition.x;
                if (m_EnemyObjectCharaAssetBundle != null)
                {
                    GameObject obj = m_EnemyObjectCharaAssetBundle[m_TargetEnemyCurrent].m_AssetBundleObject;
                    if (obj != null)
                    {
                        pos.y = obj.transform.localPosition.y + m_EnemyObjectCharaPos[m_TargetEnemyCurrent].localPosition.y;
                    }
                    else
                    {
                        pos.y = m_EnemyObjectCharaPos[m_TargetEnemyCurrent].localPosition.y;
                    }
                }
                m_TargetEnemyCursor.transform.localPosition = pos;
            }
            else
            {
                m_TargetEnemyCurrent = -1;
                m_TargetEnemyNext = -1;
                UnityUtil.SetObjectEnabledOnce(m_TargetEnemyCursor, false);
            }
            m_TargetEnemyUpdate = false;
        }
    }
    //-----------------------------------------------------------------------------

    //-----------------------------------------------------------------------------
    //カードオブジェクト更新処理
    private void CardUpdate()
    {
        // Depth offsets for card z: -120 for cards resting in the hand, -100 for held cards, and
        // -5 more per hand slot index so overlapping cards stack.
        float fInputPosDepthZOffset = -120.0f;
        float fHandDepthZOffset = -100.0f;
        float fHandDepthZStackOffset = -5.0f;

        bool bHandCard = false;
        int iHandCardNum = 0;
        //手札カード
        for (int i = 0; i < m_BattleCollideHand.Length; i++)
        {
            // m_BattleHandCardArray and the other per-slot arrays are indexed up to
            // m_BattleCollideHand.Length, so they need at least that many entries.
            if (null == m_BattleHandCardArray[i])
            {
                continue;
            }

            bHandCard = false;
            iHandCardNum = 0;
            // m_BattleHandCurrent lists the held hand slots in the order they were taken, ending
            // at the first -1. For [3, 1, -1], slot 3 is at position 0, slot 1 at position 1, and
            // slot 0 is not held.
            for (int j = 0; j < m_BattleHandCurrent.Length; j++)
            {
                if (-1 == m_BattleHandCurrent[j])
                {
                    break;
                }
                if (m_BattleHandCurrent[j] != i)
                {
                    continue;
                }
                iHandCardNum = j;
                bHandCard = true;
                break;
            }

            // When m_HandCardRemove is set, each occupied hand slot is emptied, set to state 0 and
            // disabled. It is then refilled from its Next slot if that card is in state 1 and the
            // pool has a free card.
            if (m_HandCardRemove)
            {
                m_BattleHandCardParam[i].m_CardState = 0;
                m_BattleHandCardArray[i].SetEnable(false);
                m_BattleHandCardArray[i] = null;
                m_BattleHandCardParam[i] = null;
                if (null != m_BattleHandCardParamNext[i])
                {
                    if (1 == m_BattleHandCardParamNext[i].m_CardState)
                    {
                        // If the pool has no free card, the hand slot stays empty and the Next
                        // slot is left unchanged.
                        int iNewCardNum = GetFreeCardNum();
                        if (iNewCardNum != -1)
                        {
                            m_BattleHandCardArray[i] = m_BattleHandCardArrayNext[i];
                            m_BattleHandCardParam[i] = m_BattleHandCardParamNext[i];
                            // The promoted card gets state 2, and a new pool card takes its place
                            // at the m_BattleCollideHandNext transform with state 1, which also
                            // keeps GetFreeCardNum from returning it again.
                            m_BattleHandCardParam[i].m_CardState = 2;

                            m_BattleHandCardArrayNext[i] = null;
                            m_BattleHandCardParamNext[i] = null;

                            m_BattleHandCardArrayNext[i] = m_ObjectCardArray[iNewCardNum];
                            m_BattleHandCardParamNext[i] = m_ObjectCardParam[iNewCardNum];
                            m_BattleHandCardArrayNext[i].m_cTrans.localPosition = m_BattleCollideHandNext[i].localPosition;
                            m_BattleHandCardArrayNext[i].m_cTrans.localScale = m_BattleCollideHandNext[i].localScale;
                            m_BattleHandCardParamNext[i].m_CardState = 1;
                            m_BattleHandCardArrayNext[i].SetEnable(true);
                        }
                    }
                }
            }
            else
            {
                if (bHandCard)
                {
                    Vector3 depth_pos;

                    // Every held card is placed from the first held card's position. Outside
                    // tutorial demo play, x and y follow the touch point in world space, and z
                    // comes from the card's hand collider.
                    int iTouchObjectNum = m_BattleHandCurrent[0];

                    depth_pos = m_BattleHandCardArray[iTouchObjectNum].m_cTrans.position;

                    if (!m_TutorialDemoPlay)
                    {
                        depth_pos.x = Input2DManager.Instance.m_TouchInputPosWorld.x;
                        depth_pos.y = Input2DManager.Instance.m_TouchInputPosWorld.y;
                        depth_pos.z = m_BattleCollideHand[i].position.z;
                    }

                    m_BattleHandCardArray[i].m_cTrans.position = depth_pos;

                    Vector3 scale_size = m_BattleHandCardArray[i].m_cTrans.localScale;

                    Vector3 local_pos = m_BattleHandCardArray[i].m_cTrans.localPosition;
                    // Each held card is shifted a quarter of its scale right and down per position
                    // in the held list, which fans the stack. For example, scale 56 at position 2
                    // gives +28 x and -28 y. Outside demo play, slot 3 also gets z offset -100 +
                    // (-5 × 3) = -115.
                    local_pos.x += (scale_size.x / 4f) * iHandCardNum;
                    local_pos.y -= (scale_size.y / 4f) * iHandCardNum;
                    if (m_TutorialDemoPlay)
                    {
                        local_pos.z += fHandDepthZStackOffset * i;
                    }
                    else
                    {
                        local_pos.z += fHandDepthZOffset + (fHandDepthZStackOffset * i);
                    }
                    m_BattleHandCardArray[i].m_cTrans.localPosition = local_pos;
                }
                else
                {
                    // Cards not held ease toward their hand collider: lp = 20 × deltaTime, capped
                    // at 1. At about 60 fps lp is about 0.33, so each frame closes a third of the
                    // gap; at 20 fps or below lp is 1 and the card snaps into place.
                    float lp = 20.0f * Time.deltaTime;
                    if (lp > 1.0f)
                    {
                        lp = 1.0f;
                    }

                    Vector3 tmp_local_pos = m_BattleCollideHand[i].localPosition;
                    Vector3 now_local_pos = m_BattleHandCardArray[i].m_cTrans.localPosition;
                    Vector3 now_hand_scale = m_BattleHandCardArray[i].m_cTrans.localScale;

                    //ローカル位置Update
                    tmp_local_pos = tmp_local_pos * lp + now_local_pos * (1.0f - lp);
                    // z is forced to the resting depth instead of being blended, and the target
                    // scale is 0.89 of the collider's scale with z held at 1.
                    tmp_local_pos.z = fInputPosDepthZOffset;

                    //アップ時のサイズはm_BattleCollideHandNextから切り変わる　なので通常時のサイズ更新は手前
                    Vector3 tmp_scale = m_BattleCollideHand[i].localScale * 0.89f * lp + now_hand_scale * (1.0f - lp);
                    tmp_scale.z = 1.0f;

                    //ローカルスケールなので親要素の情報は考慮しない
                    if (now_local_pos.x != tmp_local_pos.x ||
                        now_local_pos.y != tmp_local_pos.y ||
                        now_local_pos.z != tmp_local_pos.z)
                    {
                        m_BattleHandCardArray[i].m_cTrans.localPosition = tmp_local_pos;
                    }

                    if (now_hand_scale.x != tmp_scale.x ||
                        now_hand_scale.y != tmp_scale.y ||
                        now_hand_scale.z != tmp_scale.z)
                    {
                        m_BattleHandCardArray[i].m_cTrans.localScale = tmp_scale;
                    }
                }
            }
        }


        //表示位置更新
        Vector3 avFieldPos, now_pos, now_scale;

        //手札カード以外は親要素
        for (int i = 0; i < m_BattleCollideField.Length; i++)
        {
            // Each field card goes to its field's parent position plus a per-index offset from
            // m_avFieldOffset, so that array needs as many entries as the longest field row.
            avFieldPos.x = m_avBattleFieldParentPos[i].x;
            avFieldPos.y = m_avBattleFieldParentPos[i].y;
            avFieldPos.z = m_avBattleFieldParentPos[i].z;

            for (int j = 0; j < m_BattleFieldCardArray[i].Length; j++)
            {
                // A null entry ends that field's row, so rows must be filled from index 0 without
                // gaps.
                if (null == m_BattleFieldCardArray[i][j])
                {
                    break;
                }

                now_pos = m_BattleFieldCardArray[i][j].m_cTrans.localPosition;
                if (avFieldPos.x + m_avFieldOffset[j].x != now_pos.x ||
                    avFieldPos.y + m_avFieldOffset[j].y != now_pos.y ||
                    avFieldPos.z + m_avFieldOffset[j].z != now_pos.z)
                {
                    m_BattleFieldCardArray[i][j].m_cTrans.localPosition = (avFieldPos + m_avFieldOffset[j]);
                }

                now_scale = m_BattleFieldCardArray[i][j].m_cTrans.localScale;
                // Field cards are held at x/y scale 56 and written only when either axis differs.
                if (now_scale.x != 56.0f || now_scale.y != 56.0f)
                {
                    now_scale.x = 56.0f;
                    now_scale.y = 56.0f;
                    m_BattleFieldCardArray[i][j].m_cTrans.localScale = now_scale;
                }
            }
        }

        // The remove flag is cleared after the pass, so each request empties the hand only once.
        m_HandCardRemove = false;
    }
    //-----------------------------------------------------------------------------

    //-----------------------------------------------------------------------------

    public int GetFreeCardNum()
    {
        // Searches the pool round-robin from m_ObjectCardAccess for a card in state 0. For
        // example, with 8 cards and access 6 it checks 6, 7, 0, 1 and so on; if 7 is free it
        // returns 7 and stores 7. It returns -1 when every card is in use.
        for (int i = 0; i < m_ObjectCardParam.Length; i++)
        {
            int iNowCheck = (m_ObjectCardAccess + i) % m_ObjectCardParam.Length;
            if (m_ObjectCardParam[iNowCheck].m_CardState != 0)
            {
                continue;
            }
            // The next search starts at the index just returned, so the caller must change that
            // card's state or it will be returned again.
            m_ObjectCardAccess = iNowCheck;
            return iNowCheck;
        }
        return -1;
    }
    //-----------------------------------------------------------------------------


    //-----------------------------------------------------------------------------
    private void BattleClearField()
    {
        // Clears every field slot reference in both the card and param arrays; the cards'
        // m_CardState values are not changed here.
        for (int i = 0; i < m_BattleFieldCardArray.Length; i++)
        {
            for (int j = 0; j < m_BattleFieldCardArray[i].Length; j++)
            {
                m_BattleFieldCardArray[i][j] = null;
                m_BattleFieldCardParam[i][j] = null;
            }
        }

        for (int i = 0; i < m_ObjectCardArray.Length; i++)
        {
            if (null == m_ObjectCardArray[i])
            {
                continue;
            }
            // Every pool card is moved back to the battle element object's local position and
            // scale.
            m_ObjectCardArray[i].m_cTrans.localPosition = Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleElement.transform.localPosition;
            m_ObjectCardArray[i].m_cTrans.localScale = Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleElement.transform.localScale;
        }

        //init
        m_BattleFieldTouch = -1;

        // Every entry is set to -1, so no hand card counts as held after the field is cleared.
        for (int i = 0; i < m_BattleHandCurrent.Length; i++)
        {
            m_BattleHandCurrent[i] = -1;
        }

        // All five field-full indicators are hidden.
        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull0, false);
        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull1, false);
        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull2, false);
        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull3, false);
        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull4, false);
    }
    //-----------------------------------------------------------------------------
}
