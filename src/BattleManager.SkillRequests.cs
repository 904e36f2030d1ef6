/*
 * Runs the card hand, skill request queues, skill effects and enemy HP changes for a battle.
 * BattleClearHand fills the visible hand and the next-hand row from the card pool, and ChangeCard
 * redraws a pool card's element through GetRandomElement and then ChangeCardDesign. Skill requests
 * go into one of several work buffers: AddSkillRequest writes to the current buffer,
 * AddSkillRequestFinish rotates to the next buffer and clears it, and SetAttackFix copies the last
 * finished buffer into m_AttackFixReq. Reach requests use a ring buffer whose entries only become
 * readable after AddSkillReachRequestFinish bumps the shared batch ID. Leader and passive follow
 * attacks build BattleSkillActivity records with per-enemy damage and queue cut-ins, while the
 * remaining methods handle boost panels, drop icons and enemy damage or healing.
 */
using System;
using UnityEngine;

public partial class BattleManager : Singleton<BattleManager>
{
    /// <summary>
    /// With bHandClear false, pool cards already in the ACTIVE or NEXT state keep their slots, and
    /// every other pool card is reset to NONE and hidden. With true, every pool card is reset and
    /// all four slot arrays are nulled. Either way, empty hand slots are then refilled from
    /// GetFreeCardNum, and every filled slot is repositioned and re-flagged.
    /// </summary>
    public void BattleClearHand(bool bHandClear)
    {
        for (int i = 0; i < m_ObjectCardParam.Length; i++)
        {
            if (!bHandClear)
            {
                // These continues are what keep the current hand and next hand intact across a
                // partial clear.
                if (m_ObjectCardParam[i].m_CardState == BattleCard.CARD_STATE_ACTIVE) continue;
                if (m_ObjectCardParam[i].m_CardState == BattleCard.CARD_STATE_NEXT) continue;
            }
            m_ObjectCardParam[i].m_CardState = BattleCard.CARD_STATE_NONE;
            m_ObjectCardArray[i].SetEnable(false);
        }

        if (bHandClear)
        {
            for (int i = 0; i < m_BattleHandCardArray.Length; i++)
            {
                // All four slot arrays are cleared together so that both fill loops below treat
                // every slot as empty and pull fresh cards.
                m_BattleHandCardArray[i] = null;
                m_BattleHandCardParam[i] = null;
                m_BattleHandCardArrayNext[i] = null;
                m_BattleHandCardParamNext[i] = null;
            }
        }

        // The current hand is filled before the next-hand row, so it takes the first free cards
        // GetFreeCardNum returns.
        for (int i = 0; i < m_BattleHandCardArray.Length; i++)
        {
            if (m_BattleHandCardArray[i] == null || m_BattleHandCardParam[i] == null)
            {
                int idx = GetFreeCardNum();

                // When the pool has no free card, the slot stays null and the positioning below is
                // skipped for it.
                if (idx == -1) continue;

                {
                    m_BattleHandCardArray[i] = m_ObjectCardArray[idx];
                    m_BattleHandCardParam[i] = m_ObjectCardParam[idx];
                }
            }
            // This runs for slots that were already filled as well as newly filled ones, so each
            // call snaps every hand card back to its collider position and marks it ACTIVE.
            m_BattleHandCardArray[i].SetEnable(true);
            m_BattleHandCardArray[i].m_cTrans.localPosition = m_BattleCollideHand[i].localPosition;
            m_BattleHandCardParam[i].m_CardState = BattleCard.CARD_STATE_ACTIVE;
        }

        // The next-hand row is iterated by the length of the hand array, so both rows must be the
        // same size. Next-hand slots keep their cards when bHandClear is false; with true they
        // were nulled above and are refilled here.
        for (int i = 0; i < m_BattleHandCardArray.Length; i++)
        {
            if (m_BattleHandCardArrayNext[i] == null || m_BattleHandCardParamNext[i] == null)
            {
                int idx = GetFreeCardNum();

                if (idx == -1) continue;

                m_BattleHandCardArrayNext[i] = m_ObjectCardArray[idx];
                m_BattleHandCardParamNext[i] = m_ObjectCardParam[idx];
            }
            m_BattleHandCardArrayNext[i].SetEnable(true);
            m_BattleHandCardArrayNext[i].m_cTrans.localPosition = m_BattleCollideHandNext[i].localPosition;
            // Next-hand cards also copy the collider's scale, so they can be drawn at a different
            // size from the current hand.
            m_BattleHandCardArrayNext[i].m_cTrans.localScale = m_BattleCollideHandNext[i].localScale;
            m_BattleHandCardParamNext[i].m_CardState = BattleCard.CARD_STATE_NEXT;
        }
    }

    /// <summary>
    /// Stores the write position just past the last entry, which GetSkillReachRequest counts back
    /// from. Incrementing the ID makes entries written with ID+1 in this batch match the current
    /// ID.
    /// </summary>
    void AddSkillReachRequestFinish()
    {
        m_SkillWorkReachAccessPrev = m_SkillWorkReachAccess;
        m_SkillWorkReachCurrentID++;
    }

    bool AddSkillReachRequest(int nFieldNum, int nElement, uint unSkillID)
    {
        // Entries are tagged with the next batch ID, so GetSkillReachRequest rejects them until
        // AddSkillReachRequestFinish advances m_SkillWorkReachCurrentID.
        m_SkillWorkReach[m_SkillWorkReachAccess].m_ReachCurrentID = (m_SkillWorkReachCurrentID + 1);
        m_SkillWorkReach[m_SkillWorkReachAccess].m_ReachElement = nElement;
        m_SkillWorkReach[m_SkillWorkReachAccess].m_ReachFieldNum = nFieldNum;

        // The write index wraps around, so once more entries than the array length are added, the
        // oldest slots are overwritten.
        m_SkillWorkReachAccess = (m_SkillWorkReachAccess + 1) % m_SkillWorkReach.Length;
        return true;
    }

    public BattleSkillReach GetSkillReachRequest(int nAccess)
    {
        // Counts back from the position after the last finished write. Example: with Length 8 and
        // two entries written at slots 0 and 1, prev is 2, so nAccess 1 gives (2-1+8)%8 = 1, the
        // newest entry, and nAccess 2 gives slot 0.
        int idx = (m_SkillWorkReachAccessPrev - nAccess + m_SkillWorkReach.Length) % m_SkillWorkReach.Length;

        if (m_SkillWorkReach[idx] == null) return null;
        // Slots left over from an earlier batch carry an older ID, so they read as null rather
        // than stale data.
        if (m_SkillWorkReach[idx].m_ReachCurrentID != m_SkillWorkReachCurrentID) return null;

        return m_SkillWorkReach[idx];
    }

    /// <summary>
    /// Appends a request to the current work buffer and returns true. It returns false when the
    /// buffer is full, when the skill has no active master data, when the skill's type is 0, or
    /// when the target slot was not cleared to NONE.
    /// </summary>
    bool AddSkillRequest(int nCharaNum, int nFieldNum, uint unSkillID)
    {
        int nBuffer = m_SkillWorkReqCurrentID;

        // The input count doubles as the next write index, so a count at or beyond the row length
        // means no room is left.
        if (m_SkillWorkReq[nBuffer].Length <= m_SkillWorkReqInputNum[nBuffer]) return false;

        MasterDataSkillActive active = null;

        InGameUtil.GetMasterDataSkillActiveChached(unSkillID, out active);
        if (active == null) return false;
        if (active.skill_type == 0) return false;

        // Slots are expected to have been reset by ClrSkillRequest. A slot that is still in use is
        // reported and refused rather than overwritten.
        if (m_SkillWorkReq[nBuffer][m_SkillWorkReqInputNum[nBuffer]].m_SkillReqState != BattleSkillReq.SKILL_REQ_STATE_NONE)
        {
            Debug.LogError("AttackRequest Buffer Used!?");
            return false;
        }
        m_SkillWorkReq[nBuffer][m_SkillWorkReqInputNum[nBuffer]].m_SkillReqState = BattleSkillReq.SKILL_REQ_STATE_REQUESTED;
        m_SkillWorkReq[nBuffer][m_SkillWorkReqInputNum[nBuffer]].m_SkillParamCharaNum = nCharaNum;
        m_SkillWorkReq[nBuffer][m_SkillWorkReqInputNum[nBuffer]].m_SkillParamFieldNum = nFieldNum;
        m_SkillWorkReq[nBuffer][m_SkillWorkReqInputNum[nBuffer]].m_SkillParamSkillID = unSkillID;
        m_SkillWorkReqInputNum[nBuffer]++;
        return true;
    }

    /// <summary>
    /// Closes the current batch of requests by rotating to the next work buffer.
    /// </summary>
    void AddSkillRequestFinish()
    {
        SetSkillRequestSwitch();
    }
    void ClrSkillRequest()
    {
        // Only the buffer now marked current is reset. The buffer just filled, held in
        // m_SkillWorkReqInputedID, is left for SetAttackFix.
        int nBuffer = m_SkillWorkReqCurrentID;
        m_SkillWorkReqInputNum[nBuffer] = 0;

        for (int i = 0; i < m_SkillWorkReq[nBuffer].Length; i++)
        {
            // Null slots are skipped here, but AddSkillRequest reads slot fields directly, so
            // every slot it may write to must already hold an object.
            if (m_SkillWorkReq[nBuffer][i] == null) continue;
            m_SkillWorkReq[nBuffer][i].m_SkillReqState = BattleSkillReq.SKILL_REQ_STATE_NONE;
        }
        // Pending link requests are reset together with the skill buffer whenever a new batch
        // starts.
        if (m_SkillLink.linkReqInputNum > 0)
        {
            m_SkillLink.ResetSkillRequestLink();
        }

        if (ResidentParam.m_OptionCheat == 1) {
            m_AttackCount = 0;
        }
    }
    void SetSkillRequestSwitch()
    {
        // The order matters: the finished buffer is recorded first, then the index advances and
        // the new current buffer is cleared. Example with two buffers: current 0 becomes inputted
        // 0, current becomes 1, and only buffer 1 is wiped.
        m_SkillWorkReqInputedID = m_SkillWorkReqCurrentID;
        m_SkillWorkReqCurrentID = (m_SkillWorkReqInputedID + 1) % m_SkillWorkReq.Length;
        ClrSkillRequest();
    }
    /// <summary>
    /// Nulls every fixed attack entry and resets the count, so SetAttackFix always starts from an
    /// empty list.
    /// </summary>
    void ClrAttackFix()
    {
        for (int i = 0; i < m_AttackFixReq.Length; i++) m_AttackFixReq[i] = null;
        m_AttackFixReqInputNum = 0;
    }
    /// <summary>
    /// Builds the attack list from the last finished request buffer. Each entry becomes a new
    /// BattleSkillReq constructed from the work entry and is marked REQUESTED.
    /// </summary>
    void SetAttackFix()
    {
        ClrAttackFix();

        // -1 means no batch has been finished yet, so the fixed list is left empty.
        if (m_SkillWorkReqInputedID == -1) return;

        // m_AttackFixReq must be at least as long as the finished buffer's input count.
        for (int i = 0; i < m_SkillWorkReqInputNum[m_SkillWorkReqInputedID]; i++)
        {
            m_AttackFixReq[i] = new BattleSkillReq(m_SkillWorkReq[m_SkillWorkReqInputedID][i]);
            m_AttackFixReq[i].m_SkillReqState = BattleSkillReq.SKILL_REQ_STATE_REQUESTED;
            m_AttackFixReqInputNum++;
        }
    }
    /// <summary>
    /// Chooses an effect prefab and its play position for a skill activity, plays its sound, and
    /// shows the effect. The return value is false on every path.
    /// </summary>
    public bool AddSkillEffect(BattleSkillActivity cSkillActivity)
    {
        GameObject pEffect = null;
        int nOffset = 0;
        int nType = -1;
        int nSkillParamOwnerNum = cSkillActivity.m_SkillParamOwnerNum;

        //リーダースキルは動作タイプ加算しない
        if (cSkillActivity.m_SkillType == ESKILLTYPE.eLEADER
        && (nSkillParamOwnerNum == 0 || nSkillParamOwnerNum == GlobalDefine.MAX_PLAYER_CHARA_SLOT - 1))
        {
            // For leader skills the effect comes from the owner's leader master data, and only
            // when skill_follow_atk_active is 2. Otherwise pEffect stays null and the method
            // returns at the null check below, but nType is still set to 2.
            if (Singleton<InGameManager>.Instance != null && Singleton<InGameManager>.Instance.m_PlayerPartyChara[nSkillParamOwnerNum] != null)
            {
                MasterDataSkillLeader leaderskill = null;
                uint skillLeaderID = Singleton<InGameManager>.Instance.m_PlayerPartyChara[nSkillParamOwnerNum].m_CharaMasterDataParam.skill_leader;
                InGameUtil.GetMasterDataSkillLeaderChached(skillLeaderID, out leaderskill);

                if (leaderskill != null)
                {
                    if (leaderskill.skill_follow_atk_active == 2)
                    {
                        InGameUtil.GetSkillEffect(leaderskill.skill_follow_atk_effect, ref nOffset, ref pEffect);
                        InGameUtil.PlayActiveSkillSE(2, cSkillActivity.m_Element);
                    }
                }
            }
            nType = 2;
        }
        else
        {
            // The activity's own effect and type are used for every skill that is not a leader
            // skill, and for leader skills owned by slots other than 0 and the last slot.
            InGameUtil.GetSkillEffect(cSkillActivity.m_Effect, ref nOffset, ref pEffect);
            InGameUtil.PlayActiveSkillSE(cSkillActivity.m_Type, cSkillActivity.m_Element);
            nType = cSkillActivity.m_Type;
        }

        if (pEffect == null) return false;

        bool isTarget = true;
        // Types 5 to 7 play without an enemy target, and every other type, including unknown
        // values, is targeted.
        switch (nType)
        {
            case 1:     isTarget = true; break;
            case 2:     isTarget = true; break;
            case 3:     isTarget = true; break;
            case 4:     isTarget = true; break;
            case 5:     isTarget = false; break;
            case 6:     isTarget = false; break;
            case 7:     isTarget = false; break;
            default:    isTarget = true; break;
        }

        int nTargetNum = -1;
        if (isTarget)
        {
            // Target scanning only starts when element 0 of the target list is non-null. It then
            // takes the first non-null target's number and clamps negative numbers to 0.
            if (cSkillActivity != null
            && cSkillActivity.m_SkillParamTarget != null
            && cSkillActivity.m_SkillParamTarget[0] != null)
            {
                for (int _i = 0; _i < cSkillActivity.m_SkillParamTarget.Length; _i++)
                {
                    if (cSkillActivity.m_SkillParamTarget[_i] == null) continue;

                    nTargetNum = cSkillActivity.m_SkillParamTarget[_i].m_TargetNum;

                    if (nTargetNum < 0) nTargetNum = 0;

                    break;
                }
            }

            // A targeted skill without a usable target falls back to the battle-center position.
            if(nTargetNum == -1) {
                nOffset = 0;
            }
        }

        //回復スキルの場合は演出を変える
        if(nType == 5) {
            InGameUtil.InGameCreateUIEffect(Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_03);
        } else if(nType == 6) {
            InGameUtil.InGameCreateUIEffect(Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_SP);
        } else {
            // An offset of 2 plays on one enemy, 0 plays at the battle center, 1 plays at the
            // bottom of the screen, and any other offset plays nothing.
            switch (nOffset)
            {
                case 2:
                    BattleUtil.PlayEffectEnemyOnce(nTargetNum, pEffect);
                    break;
                case 0:
                    BattleUtil.PlayEffectBattleCenter(pEffect);
                    break;
                case 1:
                    BattleUtil.PlayEffectScreenButtom(pEffect);
                    break;
                default:
                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// Decides which field panels are boosted and shows or hides each panel's boost sprite to
    /// match.
    /// </summary>
    public void SwitchBoostField(EBOOST_CLEAR_MODE mode)
    {
        UISprite collider;

        //boostパネルをfalseで初期化しておく
        for (int i = 0; i < m_abBoostField.Length; i++)
        {
            m_abBoostField[i] = false;
        }

        GameObject obj = null;
        int rand;
        int randomRange = 1;
        // The number of random draws is 1 plus the passive bonus. Example: a bonus of 1 gives two
        // draws, and because both can pick the same panel, at most two panels light up.
        randomRange += InGameUtil.PassiveChkAddBoostChance();

        switch (mode)
        {
            case EBOOST_CLEAR_MODE.eNORMAL:
                for (int i = 0; i < randomRange; i++)
                {
                    rand = (int)RandManager.GetRand((uint)(0), (uint)(10));
                    rand = InGameTutorialUtil.TutorialBattleBoostPanel(rand);
                    // Out-of-range results, including values returned by the tutorial override,
                    // are discarded, so fewer panels can be boosted than there were draws.
                    if (rand < 0 || rand >= m_abBoostField.Length) continue;

                    m_abBoostField[rand] = true;
                }
                break;
            case EBOOST_CLEAR_MODE.eALL:
                for (int i = 0; i < m_abBoostField.Length; i++)
                {
                    m_abBoostField[i] = true;
                }
                break;

            default:
                break;
        }

        //コンティニュー リストアならば、その時点のboostパネルで復元
        if (mode == EBOOST_CLEAR_MODE.eNORMAL && Singleton<SceneGoesParam>.Instance != null &&
            Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore != null &&
            Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleBoost != null)
        {
            bool[] refBool = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleBoost;

            if (refBool != null)
            {
                for (int i = 0; i < refBool.Length; i++)
                {
                    m_abBoostField[i] = refBool[i];
                }

                Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleBoost = null;
            }
        }

        // The collider array sets the loop length, so m_abBoostField and m_BattleSpriteFieldBoost
        // must be at least as long. The UISprite lookup only decides whether a panel is skipped.
        for (int i = 0; i < m_BattleCollideField.Length; i++)
        {
            obj = m_BattleCollideField[i].gameObject;
            if (obj == null) continue;
            collider = obj.GetComponent<UISprite>();
            if (collider == null) continue;

            if (m_abBoostField[i])
            {
                m_BattleSpriteFieldBoost[i].enabled = true;
            }
            else
            {
                m_BattleSpriteFieldBoost[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Builds a leader follow-attack activity for party slot nCharaID and queues its cut-in. It
    /// returns false when the slot, manager, party, character data or leader master data is
    /// missing.
    /// </summary>
    bool RequestLeaderSkillFollowAttack(int nCharaID)
    {
        if (nCharaID < 0 || nCharaID >= GlobalDefine.MAX_PLAYER_CHARA_SLOT) return false;
        if (Singleton<InGameManager>.Instance == null) return false;
        if (Singleton<InGameManager>.Instance.m_PlayerPartyChara == null) return false;

        CharaOnce pChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[nCharaID];

        if (pChara == null) return false;
        if (!pChara.m_bHasCharaMasterDataParam) return false;


        MasterDataSkillLeader lskill = null;
        if (!InGameUtil.GetMasterDataSkillLeaderChached(pChara.m_CharaMasterDataParam.skill_leader, out lskill)) return false;

        // The leader request has two entries: slot 0 uses index 0, and every other slot shares
        // index 1. For example, nCharaID 3 writes to index 1.
        int nID = (nCharaID == 0) ? 0 : 1;

        BattleSkillActivity _cSkillActivity = new BattleSkillActivity();
        _cSkillActivity.m_SkillParamOwnerNum = nCharaID;
        _cSkillActivity.m_SkillParamFieldID = -1;
        _cSkillActivity.m_SkillParamSkillID = pChara.m_CharaMasterDataParam.skill_leader;
        _cSkillActivity.m_SkillType = ESKILLTYPE.eLEADER;
        _cSkillActivity.m_Effect = lskill.skill_follow_atk_effect;
        _cSkillActivity.m_Element = lskill.skill_follow_atk_element;
        m_SkillRequestLeader.m_SkillActivityArray[nID] = _cSkillActivity;

        //アクティブ
        if (lskill.skill_follow_atk_active == 2)
        {
            BattleSkillTarget cSkillTarget = null;
            BattleEnemy cEnemy = null;
            // The list is indexed by enemy number, so missing enemies leave null gaps.
            // AddSkillEffect skips target scanning when entry 0 is one of these gaps.
            BattleSkillTarget[] cSkillTargetList = new BattleSkillTarget[m_EnemyTotalNum];
            for (int _i = 0; _i < m_EnemyTotalNum; _i++)
            {
                cEnemy = m_EnemyParam[_i];
                if (cEnemy == null) continue;

                cSkillTarget = new BattleSkillTarget();
                // m_ActivityTarget is a shared scratch character that is reloaded for each enemy
                // before the damage call. Because of this, its contents after the loop reflect the
                // last enemy.
                m_ActivityTarget.CharaSetupFromParamEnemy(cEnemy.m_EnemyMasterParamEnemy);

                cSkillTarget.m_TargetType = BattleSkillTarget.TARGET_ENEMY;
                cSkillTarget.m_TargetNum = _i;
                // Follow damage is computed from both leader slots (0 and the last slot) plus the
                // owning character, against the current enemy and its ailment state.
                cSkillTarget.m_SkillValue = InGameUtil.GetDamageFollow(
                    Singleton<InGameManager>.Instance.m_PlayerPartyChara[0],
                    Singleton<InGameManager>.Instance.m_PlayerPartyChara[GlobalDefine.MAX_PLAYER_CHARA_SLOT - 1],
                    pChara,
                    m_ActivityTarget,
                    cEnemy.m_EnemyAilmentID);

                cSkillTargetList[_i] = cSkillTarget;
            }

            m_SkillRequestLeader.m_SkillActivityArray[nID].m_SkillParamTarget = cSkillTargetList;
        }

        InGameUtil.InGameCreateLeaderSkillEffect(nCharaID);

        //演出
        int nCutID = Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin(_cSkillActivity);
        m_SkillRequestLeader.m_SkillActivityArray[nID] = _cSkillActivity;
        //カットインセット
        m_SkillRequestLeader.m_SkillCutinIDArray[nID] = nCutID;
        //スキル有効化解除
        m_SkillRequestLeader.m_SkillEndArray[nID] = false;

        return true;
    }

    /// <summary>
    /// Requires the battle to be active, then tries a follow attack for every party slot. It
    /// returns true if at least one slot queued an activity.
    /// </summary>
    bool RequestPassiveSkillFollowAttack(ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE)
    {
        bool rtn = false;

        if (Singleton<InGameManager>.Instance == null ||
            Singleton<BattleManager>.Instance == null ||
            !Singleton<BattleManager>.Instance.m_BattleActive
            )
        {
            return rtn;
        }

        CharaOnce[] charaOnce = Singleton<InGameManager>.Instance.m_PlayerPartyChara;

        if (charaOnce == null)
        {
            return rtn;
        }
		
        for (int i = 0; i < charaOnce.Length; i++)
        {
            if (!PassiveSkillFollowAttack(charaOnce[i],i, skillType))
            {
                continue;
            }
            rtn = true;
        }
        return rtn;
    }

    //パッシブのスキルリストに押し込む
    bool PassiveSkillFollowAttack(CharaOnce chara,int owner,ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE)
    {
        MasterDataParamChara charaParam = null;
        MasterDataSkillPassive passive = null;
        BattleEnemy cEnemy               = null;
        BattleSkillActivity cSkillActivity  = null;
        BattleSkillTarget cSkillTarget = null;
        BattleSkillTarget[] cSkillTargetList = null;
        SkillRequestParam skillParam = null;
        bool rtn                           = false;

        if (chara == null)
        {
            return rtn;
        }

        //パッシブの場合とリンクパッシブの場合で対象キャラを変えるのがいい感じがするの。
        switch(skillType){
            case ESKILLTYPE.ePASSIVE:
                charaParam = chara.m_CharaMasterDataParam;

                if (charaParam == null)
                {
                    return rtn;
                }

                InGameUtil.GetMasterDataSkillPassiveChached(charaParam.skill_passive, out passive);
                if (passive == null)
                {
                    return rtn;
                }

                //リクエストの該当先を代入
                //スキルをストックしておく場所
                skillParam = m_SkillRequestPassive;
                break;
            case ESKILLTYPE.eLINKPASSIVE:
                InGameUtil.GetMasterDataCharaParamChached(chara.m_LinkParam.m_CharaID, out charaParam);
                if(charaParam == null){
                    return rtn;
                }

                InGameUtil.GetMasterDataSkillPassiveChached(charaParam.link_skill_passive, out passive);
                if (passive == null)
                {
                    return rtn;
                }

                //リクエストの該当先を代入
                //スキルをストックしておく場所
                skillParam = m_SkillRequestLinkPassive;
                break;
        }

        // Only passives of skill type 11 produce a follow attack. Every other passive returns
        // false without queuing anything.
        if (passive.skill_type != 11)
        {
            return rtn;
        }

        // The parameter block is read positionally: index 0 supplies the element and index 2
        // supplies the effect.
        int[] passiveSkillData = new int[16] { passive.skill_param_00, passive.skill_param_01, passive.skill_param_02, passive.skill_param_03,
                                               passive.skill_param_04, passive.skill_param_05, passive.skill_param_06, passive.skill_param_07,
                                               passive.skill_param_08, passive.skill_param_09, passive.skill_param_10, passive.skill_param_11,
                                               passive.skill_param_12, passive.skill_param_13, passive.skill_param_14, passive.skill_param_15 };

        //空きスペース探し
        int activityIndex = -1;
        // The activity takes the first empty entry of the chosen request array, and the target
        // list, cut-in ID and end flag are stored at that same index.
        for (int i = 0; i < skillParam.m_SkillActivityArray.Length; i++)
        {
            if (skillParam.m_SkillActivityArray[i] != null)
            {
                continue;
            }
            activityIndex = i;
            break;
        }
        cSkillActivity = new BattleSkillActivity();
        cSkillActivity.m_SkillParamOwnerNum = owner;
        cSkillActivity.m_SkillParamFieldID = -1;
        cSkillActivity.m_SkillParamSkillID = passive.fix_id;
        cSkillActivity.m_SkillType = skillType;
        cSkillActivity.m_Effect = passiveSkillData[2];
        cSkillActivity.m_Element = passiveSkillData[0];
        // Type 2 falls in AddSkillEffect's targeted group, so these activities play on their first
        // non-null enemy target.
        cSkillActivity.m_Type = 2;

        skillParam.m_SkillActivityArray[activityIndex] = cSkillActivity;

        cSkillTargetList = new BattleSkillTarget[m_EnemyTotalNum];

        // As in the leader path, m_ActivityTarget is reloaded for each enemy before the passive
        // damage is computed, and missing enemies leave null entries.
        for (int _i = 0; _i < m_EnemyTotalNum; _i++)
        {
            //倍率の入力
            cEnemy = m_EnemyParam[_i];
            if (cEnemy == null) continue;

            cSkillTarget = new BattleSkillTarget();
            m_ActivityTarget.CharaSetupFromParamEnemy(cEnemy.m_EnemyMasterParamEnemy);
    
            cSkillTarget.m_TargetType = BattleSkillTarget.TARGET_ENEMY;
            cSkillTarget.m_TargetNum = _i;
            cSkillTarget.m_SkillValue = InGameUtil.GetPassiveDamageFollow(
                chara,
                m_ActivityTarget,
                cEnemy.m_EnemyAilmentID,
                cSkillActivity.m_SkillType
                );

            cSkillTargetList[_i] = cSkillTarget;
        }

        skillParam.m_SkillActivityArray[activityIndex].m_SkillParamTarget = cSkillTargetList;

        Vector3 vZero = GlobalDefine.VECTOR_ZERO;
        // The power-up effect is created at the origin and only moved to the owner's UI position
        // when the owner index is in range and the effect exists. m_GameObjEffLimitBreak holds
        // only the most recently created effect.
        m_GameObjEffLimitBreak = Singleton<EffectManager>.Instance.CreateEffect2D(ref vZero,
                                                                                  Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjSkillPowUP[cSkillActivity.m_SkillParamOwnerNum],
                                                                                  Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera,
                                                                                  Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot);
        //SE
        SoundUtil.PlaySE(SEID.SE_INGAME_LEADERSKILL);

        if (cSkillActivity.m_SkillParamOwnerNum < Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEffectCharaPos.Length && cSkillActivity.m_SkillParamOwnerNum > -1 && null != m_GameObjEffLimitBreak)
        {
            vZero = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceEffectCharaPos[cSkillActivity.m_SkillParamOwnerNum].transform.position;
            m_GameObjEffLimitBreak.transform.position = vZero;
        }
        //スキルの演出要求
        int nCutID = Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin(cSkillActivity);

        //カットインセット
        skillParam.m_SkillCutinIDArray[activityIndex] = nCutID;
        //スキル有効化解除
        skillParam.m_SkillEndArray[activityIndex] = false;
        rtn = true;
        return rtn;
    }

    /// <summary>
    /// Picks an element by weighted random draw using the current quest area's costs. It returns 0
    /// when the area data is missing.
    /// </summary>
    public int GetRandomElement()
    {
        //ランダムの正しい取り方
        uint areaID = (uint)Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestAreaID;

        MasterDataArea areaData = null;

        InGameUtil.GetMasterDataAreaParamChached(areaID, out areaData);

        if (areaData == null)
        {
            Debug.LogError("AreaID Error! - " + areaID);
            return 0;
        }

        m_anElementCostWork[(int)MasterDataDefineLabel.CARD_CLASS.NONE] = 0;
        // The costs do not map in order: cost3 goes to index 6 and cost4 to index 4, so the index
        // is the element number rather than the cost's position.
        m_anElementCostWork[1] = areaData.cost0;
        m_anElementCostWork[2] = areaData.cost1;
        m_anElementCostWork[3] = areaData.cost2;
        m_anElementCostWork[6] = areaData.cost3;
        m_anElementCostWork[4] = areaData.cost4;
        m_anElementCostWork[5] = areaData.cost5;
        m_anElementCostWork[7] = areaData.cost6;

        float power = 1.0f;
        float tempfCost = 0.0f;
        int currentElement = 0;

        int count = 0;

        bool avoidFlag = false;

        if (Singleton<InGameManager>.Instance != null)
        {
            count = Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment;
            avoidFlag = StatusAilmentUtil.GetHandCardDefault(count);
        }
        // Unless the ailment check sets avoidFlag, each weight is combined with its passive
        // hand-chance multiplier, truncated to an int, and clamped at 0.
        if (!avoidFlag)
        {
            for (int i = 0; i < 8; i++)
            {
                currentElement = i;
                tempfCost = m_anElementCostWork[currentElement];
                power = InGameUtil.PassiveChkHandCardChanceUPElement(currentElement);
                tempfCost = InGameUtil.AvoidErrorMultiple(tempfCost, power);
                if (tempfCost >= 0)
                {
                    m_anElementCostWork[currentElement] = (int)tempfCost;
                }
                else
                {
                    m_anElementCostWork[currentElement] = 0;
                }
            }
        }

        // Index 0 is left out of the total and is always 0, so it can never be drawn.
        int totalCost = m_anElementCostWork[1] + m_anElementCostWork[2] + m_anElementCostWork[3] + m_anElementCostWork[6] + m_anElementCostWork[4] + m_anElementCostWork[5] +
                        m_anElementCostWork[7];

        int randum = (int)m_ObjectCardRand.GetRand(0, (uint)totalCost);
        int result = 2;
        // Weights are subtracted in index order until the value goes negative. Example: with
        // weights 3 at index 1 and 5 at index 3, rand 4 gives 4-3=1 and then 1-5=-4, so index 3 is
        // chosen. If nothing is chosen, the result stays 2.
        for (int i = 0; i < 8; i++)
        {
            if (m_anElementCostWork[i] == 0) continue;

            randum = randum - m_anElementCostWork[i];

            if (randum >= 0) continue;

            result = i;
            break;
        }

        return result;
    }
    
    public bool ChangeCard(int nCardAccessNum)
    {
        // Valid indices are 0 to 49.
        if (nCardAccessNum < 0 || nCardAccessNum >= 50)
        {
            Debug.LogError("Index Error! - " + nCardAccessNum);
            return false;
        }
        int nRandom = GetRandomElement();

        if (nRandom == (int)MasterDataDefineLabel.CARD_CLASS.NONE)
        {
            return false;
        }

        //リーダースキルによるカードチェンジを行う
        //ランダム取得で適切コストからどのカードを伏せるかを絞り込めるならば、ここでリーダースキル効果を決定するのが妥当でしょう！

        nRandom = InGameUtil.GetLeaderSkillTransformCard(0, nRandom);
        //フレンド枠CARDCHANGEチェッカー
        nRandom = InGameUtil.GetLeaderSkillTransformCard(GlobalDefine.MAX_PLAYER_CHARA_SLOT - 1, nRandom);

        int statid = 5;
        // statid is passed by reference, but its value is not read again here.
        nRandom = InGameUtil.PassiveChkChangeHandElem(nRandom, ref statid);

        //ここでステータス異常チェック
        //ステータス異常に引っかかってたら固定情報を返す
        int resultCode = StatusAilmentUtil.GetPanelElemFix(Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment);
        if (resultCode != 0)
        {
            nRandom = resultCode;
        }

        nRandom = InGameTutorialUtil.TutorialElementControl(nRandom);

        // Only the element is stored. ChangeCardDesign then derives the sprite from it.
        m_ObjectCardParam[nCardAccessNum].m_CardElement = nRandom;

        ChangeCardDesign(nCardAccessNum);

        return true;
    }

    /// <summary>
    /// Picks the sprite name from the card's element and whether that element's active-skill cost
    /// flag is set, using the "_off" sprites when it is not.
    /// </summary>
    public void ChangeCardDesign(int idx)
    {
        if (idx < 0 || idx >= m_ObjectCardArray.Length) return;

        int nElem = m_ObjectCardParam[idx].m_CardElement;

        string strSpriteNameActive = System.String.Empty;
        // m_ActiveSkillCost is indexed by element, so it must cover every element a card can hold.
        if (m_ActiveSkillCost[nElem])
        {
            switch (nElem)
            {
                case (int)MasterDataDefineLabel.CARD_CLASS.NONE: break;
                case 1: strSpriteNameActive = "mu"; break;
                case 2: strSpriteNameActive = "hi"; break;
                case 3: strSpriteNameActive = "mizu"; break;
                case 4: strSpriteNameActive = "hikari"; break;
                case 5: strSpriteNameActive = "yami"; break;
                case 6: strSpriteNameActive = "kaze"; break;
                case 7: strSpriteNameActive = "kaifuku"; break;
                default: break;
            }
        }
        else
        {
            switch (nElem)
            {

                case 5: strSpriteNameActive = "yami_off"; break;
                case 2: strSpriteNameActive = "hi_off"; break;
                case 4: strSpriteNameActive = "hikari_off"; break;
                case 1: strSpriteNameActive = "mu_off"; break;
                case 3: strSpriteNameActive = "mizu_off"; break;
                case 6: strSpriteNameActive = "kaze_off"; break;
                // Element 7 uses the same sprite whether or not its cost flag is set. The NONE
                // element and unknown elements keep the empty name.
                case 7: strSpriteNameActive = "kaifuku"; break;
                case (int)MasterDataDefineLabel.CARD_CLASS.NONE: break;
                default: break;
            }
        }

        // The name is only assigned when it differs from the current one, so repeated calls with
        // the same element leave the sprite untouched.
        if (m_ObjectCardArray[idx].m_cSprite.spriteName != strSpriteNameActive)
            m_ObjectCardArray[idx].m_cSprite.spriteName = strSpriteNameActive;
    }

    /// <summary>
    /// Instantiates the drop-icon prefab for the given rarity into the first empty drop slot and
    /// returns it. It returns null for a rarity outside 0 to 6, when no slot is free, or when
    /// instantiation fails.
    /// </summary>
    GameObject AddDropIcon(int rarity)
    {
        if (rarity < 0 || rarity >= 7)               // 0:'レア度が規定外のため取得できませんでした
        {
            return null;
        }

        for (int i = 0; i < m_EnemyDropObject.Length; i++)
        {
            //空きがあったら設置する
            if (m_EnemyDropObject[i] != null)
            {
                continue;
            }

            {
                //レア度を使って、描写オブジェクトを決める。
                GameObject prefabDropIcon = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceDropIcon[rarity];

                // A missing prefab moves on to the next slot, but every slot uses the same prefab,
                // so the search ends with null.
                if (prefabDropIcon == null)      // 0:'エネミードロップオブジェクトが取得できませんでした
                {
                    continue;
                }
                m_EnemyDropObject[i] = UnityEngine.Object.Instantiate(prefabDropIcon) as GameObject;

                if (m_EnemyDropObject[i] == null)
                {
                    return null;
                }
                return m_EnemyDropObject[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Destroys each drop icon, leaving the references in the array. Unity's null comparison treats
    /// destroyed objects as null once destruction completes, which AddDropIcon's empty-slot check
    /// depends on.
    /// </summary>
    void DelDropIcon()
    {
        for (int i = 0; i < m_EnemyDropObject.Length; i++)
        {
            UnityEngine.Object.Destroy(m_EnemyDropObject[i]);
        }
    }

    /// <summary>
    /// Applies damage to one enemy and shows the hit feedback. Out-of-range or null enemies and
    /// enemies whose animation is disabled are ignored.
    /// </summary>
    public void AddDamageEnemyHP(int enemyIdx, int damage, EDAMAGE_TYPE type, int dmg_min = 1)
    {
        if (m_EnemyParam == null) return;
        if (enemyIdx >= m_EnemyParam.Length || enemyIdx < 0) return;
      
        BattleEnemy enemy = m_EnemyParam[enemyIdx];
      
        if (enemy == null) return;
        
        if (m_EnemyObjectCharaAnim[enemyIdx].enabled == false) return;

        bool flgBossQuestWork = false;
        // The flag is set while either in-game battle tutorial group is active and unfinished,
        // except at the two listed message steps, and it is passed to DelHP as its third argument.
        if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
        {
            if ((Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_INGAME_BATTLE)
            &&!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_INGAME_BATTLE))
            ||(Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_INGAME_BATTLE_BOSS)
            &&!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_INGAME_BATTLE_BOSS))){

                switch (Singleton<TutorialManager>.Instance.m_TutorialStepWork)
                {
                    case TUTORIAL_STEP.STEP_NEW_1250_10_FREE_MSG_MINI:
                    case TUTORIAL_STEP.STEP_NEW_1350_00_FREE_MSG_MINI:
                        break;
                    default: flgBossQuestWork = true; break; //そのほかのチュートリアルの場合はティンクルを入れない。
                }
            }
        }

        // Damage is raised to at least dmg_min. Example: 0 damage with the default dmg_min of 1
        // becomes 1, and the ranking, HP loss and popup all use this clamped value.
        if (damage <= dmg_min)
        {
            damage = dmg_min;
        }

        //ランキングの　ダメージ値集計関数
        InGameUtil.SubmitDamageRanking(damage);

        enemy.DelHP(damage, 1, flgBossQuestWork);

        if (m_EnemyObjectChara != null && m_EnemyObjectChara[enemyIdx] != null)
        {
            // 被弾処理のシェイクの呼び出し
            CtrUIShake cShake = m_EnemyObjectChara[enemyIdx].GetComponent<CtrUIShake>();
            if (cShake != null)
            {
                Vector3 posShake = new Vector3(6f, 6f, 0f);
                cShake.ShakeRequest(posShake, 0.8f);
            }
        }

        //ダメージ表示
        if (m_EnemyObjectCharaPos != null && m_EnemyObjectCharaPos[enemyIdx] != null)
        {
            Vector3 v = m_EnemyObjectCharaPos[enemyIdx].localPosition;
            // The z value of -400 is written to the popup position, and the popup shows the same
            // damage value that DelHP received.
            v.z = -400f;

            Singleton<DrawDamageManager>.Instance.AddDamage(ref v, damage, type, EDAMAGE_SIDE.eDAMAGE_SIDE_ENEMY);
        }
    }

    /// <summary>
    /// Heals one enemy and shows a heal-type popup. Unlike AddDamageEnemyHP, it also skips dead
    /// enemies and applies no minimum to the value.
    /// </summary>
    void AddHealEnemyHP(int enemyIdx, int healVal)
    {
        if (m_EnemyParam == null) return;
        if (enemyIdx >= m_EnemyParam.Length || enemyIdx < 0) return;

        BattleEnemy enemy = m_EnemyParam[enemyIdx];

        if (enemy == null) return;

        if (enemy.isDead) return;

        // ビルボード回りの有無のため、アニメが動作しているかで判定
        if (m_EnemyObjectCharaAnim[enemyIdx].enabled == false) return;

        enemy.AddHP(healVal);

        //ダメージ表示
        if (m_EnemyObjectCharaPos != null && m_EnemyObjectCharaPos[enemyIdx] != null)
        {
            Vector3 v = m_EnemyObjectCharaPos[enemyIdx].localPosition;
            v.z = -400f;

            Singleton<DrawDamageManager>.Instance.AddDamage(ref v, healVal, EDAMAGE_TYPE.eDAMAGE_TYPE_HEAL, EDAMAGE_SIDE.eDAMAGE_SIDE_ENEMY);
        }
    }
}
