/*
 * Builds the player party, its portrait and link panels, and the player model, then sets up each
 * floor before play, with the quest's saved progress put back when a restore record is present.
 * Each StepFunc method is one stage of a step sequence. It returns either an error value or the
 * entry of m_InGameStepArray just after the current m_InGameStep, so the table sets the order in
 * which the stages run. The methods share the restore record in SceneGoesParam, the five party
 * slots, and the m_inGameCard panel array. They also write into singletons such as FieldManager,
 * InGameQuestData and BattleReqManager.
 */
using UnityEngine;

public partial class InGameManager : Singleton<InGameManager>
{
	/// <summary>
	/// Builds the five-slot party, either from a restore record or from the unit parameters passed
	/// into the scene. It then builds the slot and link UI and spawns the player model, whose look
	/// comes from the slot 0 character's element. It returns the error step on a setup failure or a
	/// missing prefab or child node, and the next table step otherwise.
	/// </summary>
	private EINGAME_STEP StepFuncReadyCreateParty()
	{
		// The party and all five character slots are recreated on every run, so nothing from an
		// earlier party survives.
		m_PlayerParty = new CharaParty();
		m_PlayerPartyChara = new CharaOnce[5];
		for (int i = 0; i < 5; i++)
		{
			m_PlayerPartyChara[i] = new CharaOnce();
		}
		// Clearing every ailment owner before registering the party's owner keeps ailments
		// restored below from stacking on top of old ones.
		Singleton<StatusAilmentsManager>.Instance.ClearAllChara();
		m_PlayerPartyCharaAilment = Singleton<StatusAilmentsManager>.Instance.ReqAddChara(true);
		bool setupResult = true;
		// A non-null restore record means a quest in progress is being resumed, and its saved
		// arrays take priority over the fresh scene parameters.
		SceneGoesParamToGameMainRestore sceneGoesParamToGameMainRestore = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore;
		// In this branch the return of CharaSetupFromID is not folded into setupResult, so only
		// PartySetup can fail this path. A slot whose saved ID is 0 keeps a blank CharaOnce.
		if (sceneGoesParamToGameMainRestore != null)
		{
			for (int j = 0; j < 5; j++)
			{
				if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_PartyCharaID[j] != 0)
				{
					// The limit break value is written after setup, so the saved value stands over
					// whatever CharaSetupFromID set.
					m_PlayerPartyChara[j].CharaSetupFromID(sceneGoesParamToGameMainRestore.m_PartyCharaID[j], sceneGoesParamToGameMainRestore.m_PartyCharaLevel[j], sceneGoesParamToGameMainRestore.m_PartyCharaLBSLv[j], sceneGoesParamToGameMainRestore.m_PartyCharaPlusPow[j], sceneGoesParamToGameMainRestore.m_PartyCharaPlusHP[j], sceneGoesParamToGameMainRestore.m_PartyCharaLinkID[j], sceneGoesParamToGameMainRestore.m_PartyCharaLinkLv[j], sceneGoesParamToGameMainRestore.m_PartyCharaLinkPlusPow[j], sceneGoesParamToGameMainRestore.m_PartyCharaLinkPlusHP[j], sceneGoesParamToGameMainRestore.m_PartyCharaLinkPoint[j]);
					m_PlayerPartyChara[j].m_CharaLimitBreak = sceneGoesParamToGameMainRestore.m_PartyCharaLimitBreak[j];
				}
			}
			// Each non-null saved ailment is added again to the party's ailment owner, and null
			// entries are skipped.
			for (int k = 0; k < sceneGoesParamToGameMainRestore.m_PartyAilment.Length; k++)
			{
				if (sceneGoesParamToGameMainRestore.m_PartyAilment[k] != null)
				{
					StatusAilmentUtil.AddStatusAilment(m_PlayerPartyCharaAilment, sceneGoesParamToGameMainRestore.m_PartyAilment[k]);
				}
			}
		}
		else
		{
			// The five per-slot parameter fields are gathered into one array so a single loop can
			// index them by slot.
			UserDataUnitParam[] unitParams = new UserDataUnitParam[5]
			{
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara0Param,
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara1Param,
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara2Param,
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara3Param,
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyChara4Param
			};
			for (int l = 0; l < 5; l++)
			{
				// A null entry or a unit ID of 0 leaves the slot empty, and that does not count as
				// a failure.
				if (unitParams[l] != null && unitParams[l].m_UnitDataID != 0)
				{
					setupResult &= m_PlayerPartyChara[l].CharaSetupFromID(unitParams[l].m_UnitDataID, unitParams[l].m_UnitParamLevel, unitParams[l].m_UnitParamLimitBreakLV, unitParams[l].m_UnitParamPlusPow, unitParams[l].m_UnitParamPlusHP, unitParams[l].m_UnitParamLinkID, unitParams[l].m_UnitParamLinkLv, unitParams[l].m_UnitParamLinkPlusPow, unitParams[l].m_UnitParamLinkPlusHP, unitParams[l].m_UnitParamLinkPoint);
				}
			}
			// One failed slot is enough to fail this step, because the results are combined with
			// &=. For example, true, false, true gives false.
			if (!setupResult)
			{
				return EINGAME_STEP.eINGAME_STEP_ERROR;
			}
		}
		// PartySetup runs in both branches and is combined into the same flag.
		setupResult &= m_PlayerParty.PartySetup(m_PlayerPartyChara);
		if (!setupResult)
		{
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}
		// Restored party totals overwrite the values PartySetup just computed, so the resumed
		// quest keeps its saved HP and SP.
		if ((bool)Singleton<SceneGoesParam>.Instance && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore != null)
		{
			m_PlayerParty.m_PartyTotalHP = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestHP;
			m_PlayerParty.m_PartyTotalSP = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestSP;
			m_PlayerParty.m_PartyTotalHPMax = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestHPMax;
			m_PlayerParty.m_PartyTotalSPMax = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestSPMax;
		}
		// These arrays are created only once and are reused when the step runs again.
		// m_GameObjParty is filled from the scene's party portrait instances.
		if (m_GameObjPartyBack == null)
		{
			m_GameObjPartyBack = new GameObject[5];
		}
		if (m_GameObjParty == null)
		{
			m_GameObjParty = new GameObject[5];
			for (int m = 0; m < m_GameObjParty.Length; m++)
			{
				m_GameObjParty[m] = Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyChara[m];
			}
		}
		if (m_GameObjPartyAssetBundleTex == null)
		{
			m_GameObjPartyAssetBundleTex = new AssetAutoSetCharaTexture[5];
		}
		if (m_PlayerPartyChara != null)
		{
			for (int n = 0; n < 5; n++)
			{
				if (m_GameObjParty == null || m_GameObjParty[n] == null)
				{
					continue;
				}
				// Each slot's portrait is hidden first and shown again only if the slot has
				// character master data.
				UnityUtil.SetObjectEnabledOnce(m_GameObjParty[n], false);
				if (m_PlayerPartyChara[n] == null)
				{
					continue;
				}
				// The background from any earlier run is destroyed at once so that duplicates do
				// not pile up under the shared root.
				if (m_GameObjPartyBack[n] != null)
				{
					Object.DestroyImmediate(m_GameObjPartyBack[n]);
				}
				if (m_PlayerPartyChara[n].m_bHasCharaMasterDataParam)
				{
					UnityUtil.SetObjectEnabledOnce(m_GameObjParty[n], true);
					// A texture component is attached to the existing portrait object and given
					// the character's fix_id.
					m_GameObjPartyAssetBundleTex[n] = m_GameObjParty[n].AddComponent<AssetAutoSetCharaTexture>();
					m_GameObjPartyAssetBundleTex[n].SetCharaID(m_PlayerPartyChara[n].m_CharaMasterDataParam.fix_id);
					// The element value picks the background color: 1 gray, 2 red, 3 blue, 4
					// yellow, 5 purple, 6 green.
					switch (m_PlayerPartyChara[n].m_CharaMasterDataParam.element)
					{
					case 3:
						m_GameObjPartyBack[n] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaBackBlue[n]) as GameObject;
						break;
					case 1:
						m_GameObjPartyBack[n] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaBackGray[n]) as GameObject;
						break;
					case 6:
						m_GameObjPartyBack[n] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaBackGreen[n]) as GameObject;
						break;
					case 5:
						m_GameObjPartyBack[n] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaBackPurple[n]) as GameObject;
						break;
					case 2:
						m_GameObjPartyBack[n] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaBackRed[n]) as GameObject;
						break;
					case 4:
						m_GameObjPartyBack[n] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaBackYellow[n]) as GameObject;
						break;
					}
				}
				else
				{
					// A slot without master data gets the empty background, and its post object is
					// hidden.
					m_GameObjPartyBack[n] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaBackEmpty[n]) as GameObject;
					UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaPost[n], false);
				}
				// Every new background is placed under one shared root and reset to unit scale at
				// the local origin.
				m_GameObjPartyBack[n].transform.parent = Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaBackRoot.transform;
				m_GameObjPartyBack[n].transform.localScale = GlobalDefine.VECTOR_ONE;
				m_GameObjPartyBack[n].transform.localPosition = GlobalDefine.VECTOR_ZERO;
			}
		}
		// The link arrays follow the same pattern as the party arrays, with m_GameObjPartyLink
		// filled from the scene's link mesh instances.
		if (m_GameObjPartyLinkBack == null)
		{
			m_GameObjPartyLinkBack = new GameObject[5];
		}
		if (m_GameObjPartyLink == null)
		{
			m_GameObjPartyLink = new GameObject[5];
			for (int linkIndex = 0; linkIndex < m_GameObjPartyLink.Length; linkIndex++)
			{
				m_GameObjPartyLink[linkIndex] = Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaLinkMesh[linkIndex];
			}
		}
		if (m_GameObjPartyLinkAssetBundleTex == null)
		{
			m_GameObjPartyLinkAssetBundleTex = new AssetAutoSetCharaTexture[5];
		}
		if (m_PlayerPartyChara != null)
		{
			for (int slot = 0; slot < 5; slot++)
			{
				// Slots with no link mesh are skipped completely, so no link background is made
				// for them.
				if (m_GameObjPartyLink == null || null == m_GameObjPartyLink[slot])
				{
					continue;
				}
				bool hasLink = false;
				// A slot counts as linked only when its link character ID is non-zero and the
				// cached master data lookup finds a record for it.
				if (m_PlayerPartyChara[slot] != null && m_PlayerPartyChara[slot].m_LinkParam.m_CharaID != 0)
				{
					MasterDataParamChara ret = null;
					// The lookup hands back null through ret when no record exists, and the slot
					// is then treated as unlinked.
					InGameUtil.GetMasterDataCharaParamChached(m_PlayerPartyChara[slot].m_LinkParam.m_CharaID, out ret);
					if (ret != null)
					{
						hasLink = true;
						if ((bool)m_GameObjPartyLinkBack[slot])
						{
							Object.DestroyImmediate(m_GameObjPartyLinkBack[slot]);
						}
						m_GameObjPartyLinkAssetBundleTex[slot] = m_GameObjPartyLink[slot].AddComponent<AssetAutoSetCharaTexture>();
						m_GameObjPartyLinkAssetBundleTex[slot].SetCharaID(ret.fix_id);
						// This is the same element-to-color mapping as the party backgrounds,
						// applied to the link background prefabs.
						switch (ret.element)
						{
						case 3:
							m_GameObjPartyLinkBack[slot] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaLinkBackBlue[slot]) as GameObject;
							break;
						case 1:
							m_GameObjPartyLinkBack[slot] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaLinkBackGray[slot]) as GameObject;
							break;
						case 6:
							m_GameObjPartyLinkBack[slot] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaLinkBackGreen[slot]) as GameObject;
							break;
						case 5:
							m_GameObjPartyLinkBack[slot] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaLinkBackPurple[slot]) as GameObject;
							break;
						case 2:
							m_GameObjPartyLinkBack[slot] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaLinkBackRed[slot]) as GameObject;
							break;
						case 4:
							m_GameObjPartyLinkBack[slot] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaLinkBackYellow[slot]) as GameObject;
							break;
						}
					}
				}
				// The link mesh is shown only for a slot with a resolved link, and hidden
				// otherwise.
				UnityUtil.SetObjectEnabledOnce(m_GameObjPartyLink[slot], hasLink);
				// An unlinked slot gets the empty link background in place of a colored one.
				if (!hasLink)
				{
					m_GameObjPartyLinkBack[slot] = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaLinkBackEmpty[slot]) as GameObject;
				}
				// Link backgrounds share the party background root and get the same scale and
				// position reset.
				m_GameObjPartyLinkBack[slot].transform.parent = Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyCharaBackRoot.transform;
				m_GameObjPartyLinkBack[slot].transform.localScale = GlobalDefine.VECTOR_ONE;
				m_GameObjPartyLinkBack[slot].transform.localPosition = GlobalDefine.VECTOR_ZERO;
			}
		}
		// The five party materials are collected so that each slot's texture focus can be set by
		// index.
		Material[] materials = new Material[5]
		{
			Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstancePartyChara0,
			Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstancePartyChara1,
			Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstancePartyChara2,
			Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstancePartyChara3,
			Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstancePartyChara4
		};
		// A material is set up only when it exists and its slot has master data. The slot index is
		// passed through, and false marks these as party materials.
		for (int matIndex = 0; matIndex < materials.Length; matIndex++)
		{
			if (!(materials[matIndex] == null) && m_PlayerPartyChara[matIndex] != null && m_PlayerPartyChara[matIndex].m_bHasCharaMasterDataParam)
			{
				InGameUtil.SetupCharaTextureFocus(ref materials[matIndex], ref m_PlayerPartyChara[matIndex].m_CharaMasterDataParam, matIndex, false);
			}
		}
		MasterDataParamChara ret2 = null;
		for (int linkMatIndex = 0; linkMatIndex < 5; linkMatIndex++)
		{
			// Link materials use a direct master data lookup. The assignment inside the condition
			// leaves ret2 holding the found record, which is then passed on with true to mark it
			// as a link material.
			if (!(null == Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstancePartyCharaLink[linkMatIndex]) && m_PlayerPartyChara[linkMatIndex] != null && m_PlayerPartyChara[linkMatIndex].m_LinkParam.m_CharaID != 0 && (ret2 = MasterDataUtil.GetCharaParamFromID(m_PlayerPartyChara[linkMatIndex].m_LinkParam.m_CharaID)) != null)
			{
				InGameUtil.SetupCharaTextureFocus(ref Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstancePartyCharaLink[linkMatIndex], ref ret2, linkMatIndex, true);
			}
		}
		// The slot 0 character's element picks the player model prefab and the effect prefab.
		int element = m_PlayerPartyChara[0].m_CharaMasterDataParam.element;
		m_GameObjPlayer = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_GameObjPlayer) as GameObject;
		if (m_GameObjPlayer == null)
		{
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}
		// The animated node is found by name. Without it, the step fails.
		GameObject childNode = UnityUtil.GetChildNode(m_GameObjPlayer, "InGamePlayerAnim");
		if (childNode == null)
		{
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}
		// The element is used directly as an index into the prefab array, so the array needs an
		// entry at that index.
		GameObject playerPrefab = Singleton<SceneObjReferGameMain>.Instance.m_GameObjPlayerArray[element];
		if (playerPrefab == null)
		{
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}
		GameObject playerModel = Object.Instantiate(playerPrefab) as GameObject;
		if (playerModel == null)
		{
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}
		// The Appear clip is started and then stopped right away, so it is selected but not left
		// running at this point.
		m_GameObjPlayerAnim = childNode.animation;
		m_GameObjPlayerAnim.Play("pq_c_03_Appear");
		m_GameObjPlayerAnim.Stop();
		// The element model goes under the animated child node and is given a zero-valued rotation
		// quaternion.
		playerModel.transform.parent = childNode.transform;
		playerModel.transform.rotation = default(Quaternion);
		// The element effect is made only at workload level 0 and only once. The null check stops
		// a second copy when the step runs again.
		if (ResidentParam.m_OptionWorkLoadLevel == 0 && m_EffectPlayer == null)
		{
			m_EffectPlayer = Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_EffectPlayerElement[element]) as GameObject;
			if (m_EffectPlayer != null)
			{
				m_EffectPlayer.transform.parent = m_GameObjPlayer.transform;
			}
		}
		// The player is positioned last, after every object it may move has been created.
		UpdatePlayerPosition();
		return m_InGameStepArray[(int)(m_InGameStep + 1)];
	}

	/// <summary>
	/// Creates the battle objects through BattleManager and always moves on to the next table step.
	/// </summary>
	private EINGAME_STEP StepFuncReadyCreateBattle()
	{
		Singleton<BattleManager>.Instance.CreateBattleGameObject();
		return m_InGameStepArray[(int)(m_InGameStep + 1)];
	}

	/// <summary>
	/// Resets per-floor play state. Card 22 is disabled and flipped. Every other card is reset
	/// unless a panel reverse animation is still in state 1, in which case the method returns
	/// eINGAME_STEP_MAX instead of the next step. The move requests are also cleared, and the
	/// previous HP and SP values are set to -1.
	/// </summary>
	private EINGAME_STEP StepFuncInit()
	{
		m_AnswerMode = false;
		m_PanelDarkEnable = false;
		// Card 22 is always made inactive and turned with Flip(false), before any card is reset.
		int fixedCardIndex = 22;
		m_inGameCard[fixedCardIndex].cardEnable = false;
		m_inGameCard[fixedCardIndex].Flip(false);
		if (m_inGameCard != null)
		{
			for (int i = 0; i < m_inGameCard.Length; i++)
			{
				// The loop stops at the first card whose reverse animation state is 1. The cards
				// before it have already been reset at that point.
				if ((bool)m_inGameCard[i].reverseAnim && m_inGameCard[i].reverseAnim.m_PanelAnimationState == 1)
				{
					return EINGAME_STEP.eINGAME_STEP_MAX;
				}
				m_inGameCard[i].Reset();
			}
		}
		// The emphasis meshes are switched off only when the flag says they exist.
		if (m_bHasMeshSideCellEmphasis)
		{
			int emphasisCount = m_acMeshSideCellEmphasis.Length;
			for (int j = 0; j < emphasisCount; j++)
			{
				m_acMeshSideCellEmphasis[j].enabled = false;
			}
		}
		// Both move request counters start from zero on every init.
		m_PlayerMoveReqAccess = 0;
		m_PlayerMoveReqInput = 0;
		// The value -1 marks these as having no recorded previous value.
		m_PartyTotalHPPrv = -1;
		m_PartyTotalHPMaxPrv = -1;
		m_PartyTotalSPPrv = -1;
		return m_InGameStepArray[(int)(m_InGameStep + 1)];
	}

	/// <summary>
	/// Switches to the current floor and binds its cells to the panel cards. When a restore record
	/// is present, it then puts back the acquired rewards, the keys and boss state of each floor,
	/// the panel states, the player cell, and any pending battle or move. Last, it writes the floor
	/// label. It returns the error step if the switch fails or the floor data is missing.
	/// </summary>
	private EINGAME_STEP StepFuncInitFloorSwitch()
	{
		// The three display flags are cleared here, and later restore branches set them back to
		// true.
		m_AcquireKeyDisplayed = false;
		m_InGameStartDisplayed = false;
		m_InGameSPLimitDisplayed = false;
		// If FloorSwitchExec reports no floor to switch to, the step fails with a logged error.
		bool switched = FloorSwitchExec();
		if (!switched)
		{
			Debug.LogError("SwitchFloor Is None!! ");
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}
		// The quest floor comes from the switch entry selected at m_FloorSwitchNow.
		m_QuestFloor = m_FloorSwitchParam[m_FloorSwitchNow].m_FloorNum;
		m_FieldFloor = Singleton<FieldManager>.Instance.fieldFloor;
		if (m_FieldFloor == null)
		{
			Debug.LogError("floorData is None");
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}
		// Cards are bound to cells only when the current floor exists. A missing cell array is an
		// error.
		if (m_FieldFloor[m_QuestFloor] != null)
		{
			FieldCell[] fieldCell = GetFieldCell(m_QuestFloor);
			if (fieldCell == null)
			{
				return EINGAME_STEP.eINGAME_STEP_ERROR;
			}
			// The floor's start point is disabled before its cells are handed to the cards.
			m_FieldFloor[m_QuestFloor].DisableStartPoint();
			for (int i = 0; i < fieldCell.Length; i++)
			{
				// Cells and cards share the same index. A null cell leaves its card as it was.
				if (!(fieldCell[i] == null))
				{
					m_inGameCard[i].SetupGameCardParam(fieldCell[i]);
					m_inGameCard[i].SetFrontPanelMaterial(fieldCell[i]);
					// A disabled cell makes its card inactive and turns it with Flip(false).
					if (!fieldCell[i].cellEnable)
					{
						m_inGameCard[i].cardEnable = false;
						m_inGameCard[i].Flip(false);
					}
					// Saved caution levels are applied per card index when the restore record
					// carries them.
					if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore != null && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_PanelCautionLevel != null)
					{
						m_inGameCard[i].cautionLevel = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_PanelCautionLevel[i];
					}
				}
			}
		}
		// Card 22 is made inactive again because the cell binding above may have changed it.
		int fixedCardIndex = 22;
		m_inGameCard[fixedCardIndex].cardEnable = false;
		m_inGameCard[fixedCardIndex].Flip(false);
		if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore != null)
		{
			RestoreFloor[] questFloorParam = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestFloorParam;
			if (questFloorParam != null)
			{
				// Only non-null saved entries are copied. The money, unit and ticket arrays are
				// matched index for index with InGameQuestData's arrays.
				for (int j = 0; j < Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireMoney.Length; j++)
				{
					if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireMoney[j] != null)
					{
						Singleton<InGameQuestData>.Instance.m_AcquireMoney[j].m_MoneyValue = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireMoney[j].m_MoneyValue;
						Singleton<InGameQuestData>.Instance.m_AcquireMoney[j].m_MoneyFloor = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireMoney[j].m_MoneyFloor;
					}
				}
				for (int k = 0; k < Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireUnit.Length; k++)
				{
					if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireUnit[k] != null)
					{
						Singleton<InGameQuestData>.Instance.m_AcquireUnit[k].m_UnitID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireUnit[k].m_UnitID;
						Singleton<InGameQuestData>.Instance.m_AcquireUnit[k].m_UnitLevel = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireUnit[k].m_UnitLevel;
						Singleton<InGameQuestData>.Instance.m_AcquireUnit[k].m_UnitFloor = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireUnit[k].m_UnitFloor;
						Singleton<InGameQuestData>.Instance.m_AcquireUnit[k].m_UnitAddPow = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireUnit[k].m_UnitAddPow;
						Singleton<InGameQuestData>.Instance.m_AcquireUnit[k].m_UnitAddHP = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireUnit[k].m_UnitAddHP;
					}
				}
				for (int l = 0; l < Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireTicket.Length; l++)
				{
					if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireTicket[l] != null)
					{
						Singleton<InGameQuestData>.Instance.m_AcquireTicket[l].m_TicketValue = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireTicket[l].m_TicketValue;
						Singleton<InGameQuestData>.Instance.m_AcquireTicket[l].m_TicketFloor = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_AcquireTicket[l].m_TicketFloor;
					}
				}
				// The saved quest floor replaces the one from the floor switch, so the cards
				// restored below use the saved floor.
				m_QuestFloor = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestFloor;
				bool cardEnable = false;
				int flipPenalty = 0;
				// Every saved floor gets its key, boss killed and boss start flags back, and each
				// cell's enabled state is taken from m_PanelEnable at the same index.
				for (int m = 0; m < questFloorParam.Length; m++)
				{
					if (questFloorParam[m] == null)
					{
						continue;
					}
					Singleton<FieldManager>.Instance.SetFieldKey(m, questFloorParam[m].m_GetKey);
					Singleton<FieldManager>.Instance.SetFieldBossKilled(m, questFloorParam[m].m_BossKilled);
					Singleton<FieldManager>.Instance.SetFieldBossStart(m, questFloorParam[m].m_BossStart);
					FieldFloor[] floors = Singleton<FieldManager>.Instance.fieldFloor;
					FieldCell[] cells = null;
					cells = floors[m].fieldCell;
					for (int n = 0; n < cells.Length; n++)
					{
						if (!(cells[n] == null))
						{
							cells[n].cellEnable = questFloorParam[m].m_PanelEnable[n];
						}
					}
					// Only the saved current floor restores the card array, so the other floors
					// update only their cell data.
					if (m != m_QuestFloor)
					{
						continue;
					}
					// Each card gets its saved enabled state and caution level, read by the card's
					// index.
					for (int cardIndex = 0; cardIndex < m_inGameCard.Length; cardIndex++)
					{
						cardEnable = questFloorParam[m].m_PanelEnable[cardIndex];
						flipPenalty = questFloorParam[m].m_cautionLevel[cardIndex];
						m_inGameCard[cardIndex].RestoreGameCardParam(cardEnable, flipPenalty);
					}
				}
				// A resumed answer mode marks all three messages as already shown, so they are
				// treated as displayed.
				m_AnswerMode = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestAnswerMode;
				if (m_AnswerMode)
				{
					m_InGameStartDisplayed = true;
					m_InGameSPLimitDisplayed = true;
					m_AcquireKeyDisplayed = true;
				}
				// The previous cell is set equal to the restored cell, so the resumed player
				// starts with no move in progress.
				m_PlayerCellX = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_PlayerCellX;
				m_PlayerCellZ = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_PlayerCellZ;
				m_PlayerPreCellX = m_PlayerCellX;
				m_PlayerPreCellZ = m_PlayerCellZ;
			}
			// A quest saved during a battle queues that battle again. It is looked up by its
			// unique ID in the quest build.
			if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestBattle && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleRestore != null)
			{
				m_InGameStartDisplayed = true;
				m_InGameSPLimitDisplayed = true;
				m_AcquireKeyDisplayed = true;
				RestoreBattle battleRestore = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleRestore;
				if (battleRestore != null)
				{
					ServerDataDefine.PacketStructQuestBuildBattle questBuildBattle = null;
					// If no battle in the quest build matches that ID, no request is queued, and
					// the restore entry is still cleared.
					questBuildBattle = InGameUtil.GetQuestBuildBattle(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, battleRestore.m_BattleUniqueID);
					if (questBuildBattle != null)
					{
						Singleton<BattleReqManager>.Instance.BattleRequestAdd(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, questBuildBattle, battleRestore.m_Boss, battleRestore.m_Chain, 0);
					}
					// The battle restore entry is cleared so that running this step again cannot
					// queue the same battle twice.
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleRestore = null;
				}
			}
			// The value -1 on either axis means there is no pending move. A saved target replaces
			// every queued move with this one request.
			if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_MoveTargetCellX != -1 && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_MoveTargetCellZ != -1)
			{
				m_InGameStartDisplayed = true;
				m_InGameSPLimitDisplayed = true;
				m_AcquireKeyDisplayed = true;
				ClrMoveRequest();
				AddMoveRequest(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_MoveTargetCellX, Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_MoveTargetCellZ, Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_MoveAction);
				// The target and action are reset to -1, so the saved move is used up and applied
				// only once.
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_MoveTargetCellX = -1;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_MoveTargetCellZ = -1;
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_MoveAction = -1;
			}
		}
		// The panel design is switched with false after the card states are final.
		PanelDesignChange(false);
		if ((bool)Singleton<SceneObjReferGameMain>.Instance && (bool)Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceTextMenu)
		{
			// Display floor numbers come from FieldManager. Floors at or above floorUnder are
			// shifted up by one.
			int displayFloor = Singleton<FieldManager>.Instance.GetDisplayFloorCount(m_QuestFloor);
			int displayFloorCountMax = Singleton<FieldManager>.Instance.GetDisplayFloorCountMax(m_QuestFloorMax);
			int floorUnder = Singleton<FieldManager>.Instance.floorUnder;
			if (m_QuestFloor >= floorUnder)
			{
				displayFloor++;
			}
			// A negative floor shows as a basement number. For example, -2 with a maximum of 10
			// gives "B2 / 10 F", and 3 gives "3 / 10 F".
			if (displayFloor < 0)
			{
				Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceTextFloor.text = "B" + Mathf.Abs(displayFloor) + " / " + displayFloorCountMax + " F";
			}
			else
			{
				Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceTextFloor.text = displayFloor + " / " + displayFloorCountMax + " F";
			}
		}
		// Advances to the next step in the table.
		return m_InGameStepArray[(int)(m_InGameStep + 1)];
	}
}
