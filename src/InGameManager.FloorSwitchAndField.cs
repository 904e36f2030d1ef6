/*
 * Applies the effects of one stepped-on field cell, queues floor switches, builds step-by-step
 * move paths, hit-tests touches, highlights the panels around the player and toggles field visuals
 * around battles. Cells on a floor form a 5x5 grid addressed as index = z * 5 + x, so index 22 is
 * (2,4) and the goal door cell is (2,0). A floor change is a two-step handshake: a request method
 * fills the m_FloorSwitchParam slot at m_FloorSwitchNext and raises m_FloorSwitchActive, and
 * FloorSwitchExec later consumes it. CellActivityProc turns one CellActivityParam into party
 * changes, move requests and ailments, and returns the next game step.
 */
using UnityEngine;

public partial class InGameManager : Singleton<InGameManager>
{
    /// <summary>
    /// Consumes the effect flags of a CellActivityParam in a fixed order, resetting most of them as
    /// it goes so the caller does not apply the same effect twice. The result defaults to
    /// GAME_INPUT; back move, restart, random move and teleport switch it to GAME_MOVE_FIX, and a
    /// later branch in this order overrides an earlier one. The move target for pit fall and random
    /// move is m_ReqCellActivityPos, not the player's current cell.
    /// </summary>
    private EINGAME_STEP CellActivityProc(ref CellActivityParam cPanelParam)
    {
        FieldCell[] fieldCell = m_FieldFloor[m_QuestFloor].fieldCell;
        EINGAME_STEP nextStep = EINGAME_STEP.eINGAME_STEP_GAME_INPUT;
        int reqCellX = m_ReqCellActivityPosX;
        int reqCellZ = m_ReqCellActivityPosZ;

        // Shows the key count as "count/max" both in the event window and as an acquire message,
        // e.g. 2 of 3 keys gives "2/3". m_AcquireKey is set only when ChkFieldKey reports false
        // for this floor; GetTouchCell reads that flag to allow touching the goal collision.
        if (cPanelParam.m_AcquireKey)
        {
            int keyCount = GetFieldKey(m_QuestFloor);
            int keyMax = GetFieldKeyMax(m_QuestFloor);
            InGameEventWindow eventWindow = Singleton<SceneObjReferGameMain>.Instance.m_EventWindow;
            if (eventWindow != null)
            {
                eventWindow.SetKeyInfo(keyCount, keyMax);
                eventWindow.OpenWindow(InGameEventWindow.EMODE.eGETKEY);
                eventWindow.CloseWindow();
            }
            DrawAcquireManager acquireManager = Singleton<DrawAcquireManager>.Instance;
            if (acquireManager != null)
            {
                string message = string.Format("{0}/{1}", keyCount, keyMax);
                acquireManager.AddAcquireMsg(message, 4);
            }
            if (!ChkFieldKey(m_QuestFloor))
            {
                m_AcquireKey = true;
            }
            cPanelParam.m_AcquireKey = false;
        }

        // Each amount is applied only when positive and then zeroed, so a zero or negative value
        // leaves the party untouched.
        if (cPanelParam.m_RecoveryHP > 0)
        {
            m_PlayerParty.RecoveryHP(cPanelParam.m_RecoveryHP, true);
            cPanelParam.m_RecoveryHP = 0;
        }
        if (cPanelParam.m_RecoverySP > 0)
        {
            m_PlayerParty.RecoverySP(cPanelParam.m_RecoverySP, true, true);
            cPanelParam.m_RecoverySP = 0;
        }
        if (cPanelParam.m_Damage > 0)
        {
            m_PlayerParty.DamageHP(cPanelParam.m_Damage, false, true);
            cPanelParam.m_Damage = 0;
        }
        if (cPanelParam.m_DamageSP > 0)
        {
            m_PlayerParty.DamageSP(cPanelParam.m_DamageSP);
            cPanelParam.m_DamageSP = 0;
        }
        if (cPanelParam.m_ClrMove)
        {
            ClrMoveRequest();
            cPanelParam.m_ClrMove = false;
        }
        // Queues a move back to the cell the player came from, m_PlayerPreCell.
        if (cPanelParam.m_BackMove)
        {
            AddMoveRequest(m_PlayerPreCellX, m_PlayerPreCellZ, 1, true);
            nextStep = EINGAME_STEP.eINGAME_STEP_GAME_MOVE_FIX;
            cPanelParam.m_BackMove = false;
        }
        if (cPanelParam.m_Restart)
        {
            // Restart sends the player to (2,4), index 22, the same cell
            // FloorSwitchRequestResetExec leaves unanimated.
            AddMoveRequest(2, 4, 1, true);
            nextStep = EINGAME_STEP.eINGAME_STEP_GAME_MOVE_FIX;
            cPanelParam.m_Restart = false;
        }
        // The pit fall flag is consumed only when a lower floor exists; on floor 0 the flag stays
        // set and no move is queued.
        if (cPanelParam.m_PitFall)
        {
            int lowerFloor = m_QuestFloor - 1;
            if (lowerFloor >= 0)
            {
                ClrMoveRequest();
                AddMoveRequest(reqCellX, reqCellZ, 5, false);
                cPanelParam.m_PitFall = false;
            }
        }
        if (cPanelParam.m_RandMove)
        {
            ClrMoveRequest();
            bool moved = false;
            // Tries up to 10 random orthogonal steps and stops at the first one AddMoveRequest
            // accepts; if all 10 fail, nothing is queued, yet the step still becomes
            // GAME_MOVE_FIX.
            for (int retry = 0; retry < 10; retry++)
            {
                int moveX = reqCellX;
                int moveZ = reqCellZ;
                int moveType = 6;
                // Each direction carries its own move type for AddMoveRequest; the default branch
                // treats any other random value the same as case 3.
                switch (RandManager.GetRand(0u, 4u))
                {
                    case 0:
                        moveX++;
                        moveType = 8;
                        break;
                    case 1:
                        moveX--;
                        moveType = 9;
                        break;
                    case 2:
                        moveZ++;
                        moveType = 6;
                        break;
                    case 3:
                        moveZ--;
                        moveType = 7;
                        break;
                    default:
                        moveZ--;
                        moveType = 7;
                        break;
                }
                // A step off the 5x5 grid is discarded and retried, e.g. from x = 4 the +X case
                // gives 5 and is skipped.
                if (moveX < 0 || moveX >= 5 || moveZ < 0 || moveZ >= 5)
                {
                    continue;
                }
                if (!CheckSideMoveEnable(reqCellX, reqCellZ, moveX - reqCellX, moveZ - reqCellZ))
                {
                    continue;
                }
                moved = AddMoveRequest(moveX, moveZ, moveType, false);
                if (moved)
                {
                    break;
                }
            }
            nextStep = EINGAME_STEP.eINGAME_STEP_GAME_MOVE_FIX;
            cPanelParam.m_RandMove = false;
        }
        if (cPanelParam.m_Teleport)
        {
            // Both axes are drawn independently with GetRand(0, 5), and the target is queued with
            // the same move type and flag as back move and restart.
            int teleportX = (int)RandManager.GetRand(0u, 5u);
            int teleportZ = (int)RandManager.GetRand(0u, 5u);
            AddMoveRequest(teleportX, teleportZ, 1, true);
            nextStep = EINGAME_STEP.eINGAME_STEP_GAME_MOVE_FIX;
            cPanelParam.m_Teleport = false;
        }
        if (cPanelParam.m_Camerashake)
        {
            if (CameraShake3DManager.Instance != null)
            {
                CameraShake3DManager.Instance.ShakeRequest(InGameDefine.VECTOR_SHAKE_LARGE, 0.945f);
            }
            cPanelParam.m_Camerashake = false;
        }
        // Darkness needs the trap for this cell's m_CellEventParam in the quest build data and its
        // master panel entry; if either lookup fails, no ailment is added and the panels are not
        // darkened. On success m_PanelDarkEnable makes PanelDesignChange redraw the neighbouring
        // panels dark.
        if (cPanelParam.m_Dark > 0u)
        {
            int eventParam = fieldCell[cPanelParam.m_CellIndex].m_CellEventParam;
            ServerDataDefine.PacketStructQuestBuildTrap trap = InGameUtil.GetQuestBuildTrap(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, eventParam);
            if (trap != null)
            {
                MasterDataParamPanel panelParam = MasterDataUtil.GetPanelParamFromID(trap.trap_id);
                if (panelParam != null)
                {
                    StatusAilment ailment = new StatusAilment();
                    ailment.SetupData(1, StatusAilmentUtil.ConvertCategoryToAilment(34, null), 2, 1, (int)cPanelParam.m_Dark, 0, 0, null);
                    StatusAilmentUtil.AddStatusAilment(m_PlayerPartyCharaAilment, ailment);
                    m_PanelDarkEnable = true;
                    PanelDesignChange(false);
                }
            }
        }
        // Poison copies the panel's effective_value into slot 0 of a 12-entry parameter array and
        // passes the party's total max HP into SetupData twice.
        if (cPanelParam.m_Poison)
        {
            int eventParam = fieldCell[cPanelParam.m_CellIndex].m_CellEventParam;
            ServerDataDefine.PacketStructQuestBuildTrap trap = InGameUtil.GetQuestBuildTrap(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, eventParam);
            if (trap != null)
            {
                MasterDataParamPanel panelParam = MasterDataUtil.GetPanelParamFromID(trap.trap_id);
                if (panelParam != null)
                {
                    StatusAilment ailment = new StatusAilment();
                    int[] ailmentParams = new int[12];
                    ailmentParams[0] = panelParam.effective_value;
                    ailment.SetupData(1, StatusAilmentUtil.ConvertCategoryToAilment(13, null), 2, 2, 5, m_PlayerParty.m_PartyTotalHPMax, m_PlayerParty.m_PartyTotalHPMax, ailmentParams);
                    StatusAilmentUtil.AddStatusAilment(m_PlayerPartyCharaAilment, ailment);
                }
            }
        }
        // A nonzero ailment ID is added directly, without the trap lookup used by darkness and
        // poison.
        if (cPanelParam.m_StatusAilmentID != 0)
        {
            StatusAilmentUtil.AddStatusAilment(m_PlayerPartyCharaAilment, cPanelParam.m_StatusAilmentID, m_PlayerParty.m_PartyTotalHPMax, m_PlayerParty.m_PartyTotalHPMax);
        }
        return nextStep;
    }

    /// <summary>
    /// Consumes a pending switch request: the filled slot becomes current and m_FloorSwitchNext
    /// advances around the ring. With two slots and Next = 1, Now becomes 1 and Next wraps to 0;
    /// m_FloorSwitchUniqueID counts every executed switch.
    /// </summary>
    private bool FloorSwitchExec()
    {
        if (!m_FloorSwitchActive)
        {
            return false;
        }
        m_FloorSwitchActive = false;
        m_FloorSwitchNow = m_FloorSwitchNext;
        m_FloorSwitchNext = (m_FloorSwitchNext + 1) % m_FloorSwitchParam.Length;
        m_FloorSwitchUniqueID++;
        return true;
    }

    /// <summary>
    /// Unlike the other request methods, this one does not refuse while a switch is already
    /// pending; it overwrites the Next slot with the current floor and recovery values of 1.
    /// </summary>
    private bool FloorSwitchRequestStartQuest()
    {
        m_FloorSwitchActive = true;
        int floor = m_QuestFloor;
        m_FloorSwitchParam[m_FloorSwitchNext].m_FloorNum = floor;
        m_FloorSwitchParam[m_FloorSwitchNext].m_PlayerRecoveryHP = 1;
        m_FloorSwitchParam[m_FloorSwitchNext].m_PlayerRecoverySP = 1;
        return true;
    }

    /// <summary>
    /// Refused while a switch is pending or when already on floor 0. The target is one floor down,
    /// both recovery values are 0, and local data is removed.
    /// </summary>
    private bool FloorSwitchRequestFall()
    {
        if (m_FloorSwitchActive)
        {
            return false;
        }
        int lowerFloor = m_QuestFloor - 1;
        if (lowerFloor < 0)
        {
            return false;
        }
        m_FloorSwitchActive = true;
        m_FloorSwitchParam[m_FloorSwitchNext].m_FloorNum = lowerFloor;
        m_FloorSwitchParam[m_FloorSwitchNext].m_PlayerRecoveryHP = 0;
        m_FloorSwitchParam[m_FloorSwitchNext].m_PlayerRecoverySP = 0;
        InGameUtil.RemoveLocalData();
        return true;
    }

    /// <summary>
    /// Targets the next floor, clamped to the top one: with m_QuestFloorMax = 3 and current floor
    /// 2, 3 is clamped back to 2. HP recovery is 0 and SP recovery is 2.
    /// </summary>
    private bool FloorSwitchRequestFloorClear()
    {
        if (m_FloorSwitchActive)
        {
            return false;
        }
        m_FloorSwitchActive = true;
        m_FloorSwitchParam[m_FloorSwitchNext].m_FloorNum = m_QuestFloor + 1;
        m_FloorSwitchParam[m_FloorSwitchNext].m_PlayerRecoveryHP = 0;
        m_FloorSwitchParam[m_FloorSwitchNext].m_PlayerRecoverySP = 2;
        if (m_FloorSwitchParam[m_FloorSwitchNext].m_FloorNum >= m_QuestFloorMax)
        {
            m_FloorSwitchParam[m_FloorSwitchNext].m_FloorNum = m_QuestFloorMax - 1;
        }
        InGameUtil.RemoveLocalData();
        return true;
    }

    /// <summary>
    /// Restarts the current floor. It drops any pending restore parameter and battle requests,
    /// recovers the party, marks the player cell as -1 (off grid), clears key state and clears boss
    /// start and killed flags. The boss flags use the floor stored in the current slot
    /// (m_FloorSwitchNow), not m_QuestFloor.
    /// </summary>
    public bool FloorSwitchRequestReset()
    {
        if (m_FloorSwitchActive)
        {
            return false;
        }
        if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore != null)
        {
            Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore = null;
        }
        Singleton<BattleReqManager>.Instance.BattleRequestClear();
        m_PlayerParty.ContinueRecovery();
        m_AnswerMode = false;
        m_PlayerCellX = -1;
        m_PlayerCellZ = -1;
        m_FloorSwitchActive = true;
        Singleton<FieldManager>.Instance.SetFieldKey(m_QuestFloor, false);
        m_AcquireKey = false;
        m_AcquireKeyUsed = false;
        m_FloorSwitchParam[m_FloorSwitchNext].m_FloorNum = m_QuestFloor;
        m_FloorSwitchParam[m_FloorSwitchNext].m_PlayerRecoveryHP = 1;
        m_FloorSwitchParam[m_FloorSwitchNext].m_PlayerRecoverySP = 1;
        Singleton<FieldManager>.Instance.SetFieldBossStart(m_FloorSwitchParam[m_FloorSwitchNow].m_FloorNum, false);
        Singleton<FieldManager>.Instance.SetFieldBossKilled(m_FloorSwitchParam[m_FloorSwitchNow].m_FloorNum, false);
        if (Singleton<InGameQuestData>.Instance != null)
        {
            Singleton<InGameQuestData>.Instance.ClrAcquireFloor(m_QuestFloor);
        }
        // Local data is removed and then saved again, so what is saved reflects the state after
        // this reset.
        InGameUtil.RemoveLocalData();
        InGameUtil.SaveLocalData();
        return true;
    }

    /// <summary>
    /// Plays the "card02_reset" animation on every card that has a reverse animation, except index
    /// 22, the (2,4) restart cell.
    /// </summary>
    public bool FloorSwitchRequestResetExec()
    {
        int startCellIndex = 22;
        for (int i = 0; i < m_inGameCard.Length; i++)
        {
            if (startCellIndex == i)
            {
                continue;
            }
            if (m_inGameCard[i] == null)
            {
                continue;
            }
            if (m_inGameCard[i].reverseAnim == null)
            {
                continue;
            }
            // The card index is converted back to grid coordinates for the animation, e.g. 13
            // gives x = 3, z = 2.
            int cellX = i % 5;
            int cellZ = i / 5;
            m_inGameCard[i].card.transform.GetChild(0).rotation = default(Quaternion);
            m_inGameCard[i].reverseAnim.PanelAnimReset();
            m_inGameCard[i].reverseAnim.PanelAnimStart("card02_reset", cellX, cellZ);
        }
        return true;
    }

    /// <summary>
    /// Only the grid bounds are checked here: true when cell plus offset stays within 0..4 on both
    /// axes.
    /// </summary>
    private bool CheckSideMoveEnable(int nCellX, int nCellZ, int nOffsetX, int nOffsetZ)
    {
        int targetX = nCellX + nOffsetX;
        int targetZ = nCellZ + nOffsetZ;
        if (targetX < 0 || targetX >= 5 || targetZ < 0 || targetZ >= 5)
        {
            return false;
        }
        return true;
    }

    private void SideCellEmphasisUpdate()
    {
        // Alpha pulses between 0.4 and 1.0 (0.7 ± 0.3) as m_TotalDelta grows; at m_TotalDelta = 0
        // it is 0.7. Only enabled emphasis meshes get the new colour.
        float alpha = Mathf.Sin(m_TotalDelta * 2f) * 0.3f + 0.7f;
        m_EmphasisColor.a = alpha;
        if (m_bHasMeshSideCellEmphasis)
        {
            for (int count = m_acMeshSideCellEmphasis.Length, i = 0; i < count; i++)
            {
                if (!m_acMeshSideCellEmphasis[i].enabled)
                {
                    continue;
                }
                m_acMeshSideCellEmphasis[i].material.SetColor("_Color", m_EmphasisColor);
            }
        }
    }

    private void PanelDesignChange(bool expect)
    {
        PanelDesignChange(m_PlayerCellX, m_PlayerCellZ, expect);
    }

    /// <summary>
    /// Resets all expectation panels, then adds the four orthogonal neighbours of the given cell,
    /// darkened while m_PanelDarkEnable is set. Neighbour coordinates are passed through even when
    /// they fall off the grid, e.g. x = -1 at the left edge.
    /// </summary>
    private void PanelDesignChange(int pos_x, int pos_z, bool expect)
    {
        bool dark = false;
        if (m_PanelDarkEnable)
        {
            dark = true;
        }
        ExpectPanelReset(dark, expect);
        ExpectPanelAdd(pos_x + 1, pos_z, dark);
        ExpectPanelAdd(pos_x - 1, pos_z, dark);
        ExpectPanelAdd(pos_x, pos_z + 1, dark);
        ExpectPanelAdd(pos_x, pos_z - 1, dark);
    }

    /// <summary>
    /// Left and right indexes are built only when the neighbour is on the same row; without that
    /// guard, +1 from (4,1) would give index 10, which is (0,2) on the next row. Up and down only
    /// need the 0..24 range check.
    /// </summary>
    private void UpdateCautionLevel(bool levelup)
    {
        int rightIndex = -1;
        int leftIndex = -1;
        if (m_PlayerCellX + 1 < 5)
        {
            rightIndex = m_PlayerCellZ * 5 + m_PlayerCellX + 1;
        }
        if (m_PlayerCellX - 1 >= 0)
        {
            leftIndex = m_PlayerCellZ * 5 + m_PlayerCellX - 1;
        }
        int upIndex = (m_PlayerCellZ + 1) * 5 + m_PlayerCellX;
        int downIndex = (m_PlayerCellZ - 1) * 5 + m_PlayerCellX;

        // Lowering decrements every card by one; raising touches only the enabled orthogonal
        // neighbours, adding one level, an effect at the card and an expectation panel, and does
        // nothing at all without an EffectManager.
        if (!levelup)
        {
            for (int i = 0; i < m_inGameCard.Length; i++)
            {
                m_inGameCard[i].AddCautionLevel(-1);
            }
        }
        else
        {
            EffectManager effectManager = Singleton<EffectManager>.Instance;
            Vector3 position;
            GameObject effectObj = Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjCautionLevelUP;
            GameObject effectRoot = Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DRoot;
            if (effectManager != null)
            {
                if (rightIndex != -1 && rightIndex >= 0 && rightIndex < 25 && m_inGameCard[rightIndex].cardEnable)
                {
                    m_inGameCard[rightIndex].AddCautionLevel(1);
                    position = m_inGameCard[rightIndex].card.transform.position;
                    effectManager.CreateEffect3D(ref position, effectObj, effectRoot);
                    ExpectPanelAdd(m_PlayerCellX + 1, m_PlayerCellZ, m_PanelDarkEnable);
                }
                if (leftIndex != -1 && leftIndex >= 0 && leftIndex < 25 && m_inGameCard[leftIndex].cardEnable)
                {
                    m_inGameCard[leftIndex].AddCautionLevel(1);
                    position = m_inGameCard[leftIndex].card.transform.position;
                    effectManager.CreateEffect3D(ref position, effectObj, effectRoot);
                    ExpectPanelAdd(m_PlayerCellX - 1, m_PlayerCellZ, m_PanelDarkEnable);
                }
                if (upIndex >= 0 && upIndex < 25 && m_inGameCard[upIndex].cardEnable)
                {
                    m_inGameCard[upIndex].AddCautionLevel(1);
                    position = m_inGameCard[upIndex].card.transform.position;
                    effectManager.CreateEffect3D(ref position, effectObj, effectRoot);
                    ExpectPanelAdd(m_PlayerCellX, m_PlayerCellZ + 1, m_PanelDarkEnable);
                }
                if (downIndex >= 0 && downIndex < 25 && m_inGameCard[downIndex].cardEnable)
                {
                    m_inGameCard[downIndex].AddCautionLevel(1);
                    position = m_inGameCard[downIndex].card.transform.position;
                    effectManager.CreateEffect3D(ref position, effectObj, effectRoot);
                    ExpectPanelAdd(m_PlayerCellX, m_PlayerCellZ - 1, m_PanelDarkEnable);
                }
            }
        }
    }

    /// <summary>
    /// -1 means no limit-break skill request is pending.
    /// </summary>
    public bool ChkRequestLBS()
    {
        return m_LBSCharaIdx != -1;
    }

    public void RequestLBS(int nIdx)
    {
        // Indexes 0 to 5 inclusive are accepted; anything else is ignored and keeps the previous
        // request.
        if (nIdx < 0 || nIdx > 5)
        {
            return;
        }
        m_LBSCharaIdx = nIdx;
    }

    public void ClrLBS()
    {
        m_LBSCharaIdx = -1;
    }

    /// <summary>
    /// Queues one-cell move requests from (cellX, cellZ) toward the target until the goal is
    /// reached. An off-grid target axis keeps the start coordinate on that axis, e.g. from (1,1)
    /// toward (7,3) the goal becomes (1,3). Each pass moves one cell closer, so the loop ends.
    /// </summary>
    private void MoveRequestAutoCreate(int cellX, int cellZ, int targetX, int targetZ)
    {
        int currentX = cellX;
        int currentZ = cellZ;
        int goalX = targetX;
        int goalZ = targetZ;
        if (targetX < 0 || targetX >= 5)
        {
            goalX = cellX;
        }
        if (targetZ < 0 || targetZ >= 5)
        {
            goalZ = cellZ;
        }
        while (true)
        {
            if (currentX == goalX && currentZ == goalZ)
            {
                break;
            }
            // With move option 1, path building stops early once the last queued cell has no card
            // or a card whose IsFront reports true.
            if (ResidentParam.m_OptionPlayMove == 1)
            {
                InGameMoveReq lastRequest = GetMoveRequestFinal(0);
                if (lastRequest != null)
                {
                    int lastIndex = lastRequest.m_MoveCellIndexZ * 5 + lastRequest.m_MoveCellIndexX;
                    if (m_inGameCard[lastIndex] == null || m_inGameCard[lastIndex].IsFront())
                    {
                        break;
                    }
                }
            }
            // On a diagonal, the step goes along X when the card at (nextX, currentZ) reports
            // IsFront false, otherwise along Z. From (0,0) to (2,1) the first check is the card at
            // index 1.
            if (currentX != goalX && currentZ != goalZ)
            {
                int nextX = currentX < goalX ? currentX + 1 : currentX - 1;
                int nextZ = currentZ < goalZ ? currentZ + 1 : currentZ - 1;
                int nextIndex = currentZ * 5 + nextX;
                if (!m_inGameCard[nextIndex].IsFront())
                {
                    currentX = nextX;
                    AddMoveRequest(currentX, currentZ, 1);
                }
                else
                {
                    currentZ = nextZ;
                    AddMoveRequest(currentX, currentZ, 1);
                }
            }
            else if (currentX != goalX)
            {
                currentX = currentX < goalX ? currentX + 1 : currentX - 1;
                AddMoveRequest(currentX, currentZ, 1);
            }
            else if (currentZ != goalZ)
            {
                currentZ = currentZ < goalZ ? currentZ + 1 : currentZ - 1;
                AddMoveRequest(currentX, currentZ, 1);
            }
        }
    }

    /// <summary>
    /// Returns false only when there is no input manager or no touch this frame; a touch that hits
    /// no panel still returns true with cells of -1. Each panel collider's array index maps to its
    /// cell, e.g. collider 7 gives (2,1).
    /// </summary>
    private bool GetTouchCell(ref int cellX, ref int cellZ, ref bool doorTouch)
    {
        cellX = -1;
        cellZ = -1;
        doorTouch = false;
        if (Input3DManager.Instance == null)
        {
            return false;
        }
        if (!Input3DManager.Instance.m_TouchInput)
        {
            return false;
        }
        bool door = false;
        int touchX = -1;
        int touchZ = -1;
        for (int i = 0; i < m_GameObjPanelCollide.Length; i++)
        {
            if (m_GameObjPanelCollide[i] == null)
            {
                continue;
            }
            if (!m_GameObjPanelCollide[i].Equals(Input3DManager.Instance.m_TouchObject))
            {
                continue;
            }
            touchX = i % 5;
            touchZ = i / 5;
            break;
        }
        // While m_AcquireKey is set, touching the goal collision targets cell (2,0); doorTouch is
        // true only if the player already stands there.
        if (m_AcquireKey && Singleton<SceneObjReferGameMain>.Instance.m_MapGoalCollision != null && Singleton<SceneObjReferGameMain>.Instance.m_MapGoalCollision == Input3DManager.Instance.m_TouchObject)
        {
            touchX = 2;
            touchZ = 0;
            if (m_PlayerCellX == 2 && m_PlayerCellZ == 0)
            {
                door = true;
            }
        }
        cellX = touchX;
        cellZ = touchZ;
        doorTouch = door;
        return true;
    }

    private void UpdatePlayerPosition()
    {
        if (m_GameObjPlayer == null)
        {
            return;
        }
        // Only x and z are replaced, so the object's current height is kept.
        Vector3 position = m_GameObjPlayer.transform.position;
        position.x = m_PlayerPosX;
        position.z = m_PlayerPosZ;
        m_GameObjPlayer.transform.position = position;
    }

    /// <summary>
    /// For each party member, shows a standby effect while limit break is available and hides it
    /// otherwise. The effect is created once and afterwards only re-enabled.
    /// </summary>
    public void ChkLBSStanbyEffect()
    {
        Vector3 position = GlobalDefine.VECTOR_ZERO;
        if (m_PlayerPartyChara == null)
        {
            return;
        }
        for (int i = 0; i < m_PlayerPartyChara.Length; i++)
        {
            if (m_PlayerPartyChara[i] == null)
            {
                continue;
            }
            if (m_PlayerPartyChara[i].ChkCharaLimitBreak())
            {
                if (m_EffectLBSStanby[i] == null)
                {
                    SceneObjReferGameMain sceneRefer = Singleton<SceneObjReferGameMain>.Instance;
                    // The new effect is created at the current value of position and then moved to
                    // that member's UI anchor when an anchor exists for this index.
                    m_EffectLBSStanby[i] = Singleton<EffectManager>.Instance.CreateEffect2D(ref position, sceneRefer.m_2DEffectObjSkillStanby[i], sceneRefer.m_InstanceGroup2DCamera, sceneRefer.m_InstanceGroup2DRoot);
                    if (m_EffectLBSStanby[i] != null && i < sceneRefer.m_UIInstanceEffectCharaPos.Length && i > -1)
                    {
                        position = sceneRefer.m_UIInstanceEffectCharaPos[i].transform.position;
                        m_EffectLBSStanby[i].transform.position = position;
                    }
                }
                else
                {
                    UnityUtil.SetObjectEnabledOnce(m_EffectLBSStanby[i], true);
                }
            }
            else if (m_EffectLBSStanby[i] != null)
            {
                UnityUtil.SetObjectEnabledOnce(m_EffectLBSStanby[i], false);
            }
        }
    }

    private void InitCellActivityParam()
    {
        m_CellActivityParam.Clear();
    }

    /// <summary>
    /// Returns null when the floor table or the floor entry is missing.
    /// </summary>
    private FieldCell[] GetFieldCell(int floor)
    {
        if (m_FieldFloor == null || m_FieldFloor[floor] == null)
        {
            return null;
        }
        return m_FieldFloor[floor].fieldCell;
    }

    /// <summary>
    /// These key helpers return false or 0 for a missing table, an out-of-range floor or a missing
    /// floor entry instead of throwing.
    /// </summary>
    private bool ChkFieldKey(int floor)
    {
        if (m_FieldFloor == null)
        {
            return false;
        }
        if (floor < 0 || floor >= m_FieldFloor.Length)
        {
            return false;
        }
        if (m_FieldFloor[floor] == null)
        {
            return false;
        }
        return m_FieldFloor[floor].ChkFieldKey();
    }

    private int GetFieldKey(int floor)
    {
        if (m_FieldFloor == null)
        {
            return 0;
        }
        if (floor < 0 || floor >= m_FieldFloor.Length)
        {
            return 0;
        }
        if (m_FieldFloor[floor] == null)
        {
            return 0;
        }
        return m_FieldFloor[floor].GetFieldKey();
    }

    private int GetFieldKeyMax(int floor)
    {
        if (m_FieldFloor == null)
        {
            return 0;
        }
        if (floor < 0 || floor >= m_FieldFloor.Length)
        {
            return 0;
        }
        if (m_FieldFloor[floor] == null)
        {
            return 0;
        }
        return m_FieldFloor[floor].GetFieldKeyMax();
    }

    private void PartyDetailWindow()
    {
        BattleManager battleManager = Singleton<BattleManager>.Instance;
        InGameSkillWindow skillWindow = Singleton<InGameSkillWindow>.Instance;
        if (battleManager == null || skillWindow == null)
        {
            return;
        }
        // The detail window is forced closed while the skill window shows a character or windows
        // may not open now.
        if (skillWindow.charaIdx != -1 || !InGameUtil.ChkInGameOpenWindowTiming())
        {
            UnityUtil.SetObjectEnabledOnce(m_PartyDetailWindow, false);
            return;
        }
        GameObject longPressObject = Input2DManager.Instance.m_LongPressObject;
        bool longPressed = false;
        if (longPressObject != null && m_PartyDetailCollision != null && longPressObject == m_PartyDetailCollision)
        {
            longPressed = true;
        }
        bool windowOpen = UnityUtil.ChkObjectEnabled(m_PartyDetailWindow);
        // It opens only on a long press of the party collision while closed, no card is being
        // touched and all tutorials are finished; nothing here closes it otherwise.
        if (!windowOpen && longPressed && !battleManager.isTouchCard && Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
        {
            UnityUtil.SetObjectEnabledOnce(m_PartyDetailWindow, true);
        }
    }

    /// <summary>
    /// Hides side-cell emphasis, the player effect and the path and foot meshes, and stores a
    /// snapshot of the field status, flagged as cached, for use during the battle.
    /// </summary>
    public void OnBattleStart()
    {
        if (m_bHasMeshSideCellEmphasis)
        {
            for (int count = m_acMeshSideCellEmphasis.Length, i = 0; i < count; i++)
            {
                m_acMeshSideCellEmphasis[i].enabled = false;
            }
        }
        UnityUtil.SetObjectEnabledOnce(m_EffectPlayer, false);
        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_GameObjInGameMeshPath, false);
        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_GameObjInGameMeshFoot, false);
        InGameUtil.GetFieldsStatus(ref m_cFieldsStatusOnBattleStart);
        m_bFieldsStatusOnBattleStartChached = true;
    }

    /// <summary>
    /// Redraws the neighbouring panels, shows the field visuals again and marks the battle-start
    /// snapshot as no longer cached.
    /// </summary>
    public void OnBattleEnd()
    {
        PanelDesignChange(false);
        UnityUtil.SetObjectEnabledOnce(m_EffectPlayer, true);
        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_GameObjInGameMeshPath, true);
        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_GameObjInGameMeshFoot, true);
        m_bFieldsStatusOnBattleStartChached = false;
    }

    /// <summary>
    /// Pairs an atlas with one of its sprites.
    /// </summary>
    public class PanelSpriteInfo
    {
        public UIAtlas m_cAtlas;
        public UIAtlas.Sprite m_cSprite;

        public PanelSpriteInfo(UIAtlas cAtlas, UIAtlas.Sprite cSprite)
        {
            m_cAtlas = cAtlas;
            m_cSprite = cSprite;
        }
    }
}
