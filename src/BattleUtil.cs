/*
 * Static helpers for a battle scene. One group spawns 2D effects: every spawn goes through
 * EffectManager.CreateEffect2D under the 2D camera and root from SceneObjReferGameMain, then sets
 * local z to -700 and a uniform scale of 480. Effects can be placed at an enemy, the screen centre
 * or bottom, a hand card, a battlefield slot or a given point. SkillUpdate works through a
 * SkillRequestParam's parallel arrays, waiting on DrawSkillCutinManager for each pending skill.
 * Once a skill's cutin stage is reached, it marks the slot done and applies damage, category side
 * effects, kickback and status ailments, either at once through SkillUpdate_StatusAilment or
 * deferred through BattleManager. The ResetSkillRequest methods clear those request arrays so they
 * can be filled again.
 */
using UnityEngine;

public static class BattleUtil
{
	/// <summary>
	/// Spawns an effect on one enemy and returns it, or null when the scene references, the
	/// BattleManager arrays, the effect prefab, the index or that enemy's loaded model object are
	/// missing. The effect is first created at the enemy position marker's local position. It is
	/// then moved to the model object's world position.
	/// </summary>
	public static GameObject PlayEffectEnemyOnce(int enemy_index, GameObject obj_effect)
	{
		if (Singleton<SceneObjReferGameMain>.Instance == null)
		{
			return null;
		}
		if (Singleton<BattleManager>.Instance == null || Singleton<BattleManager>.Instance.m_EnemyObjectCharaPos == null)
		{
			return null;
		}
		if (obj_effect == null)
		{
			return null;
		}
		if (enemy_index < 0 || enemy_index >= Singleton<BattleManager>.Instance.m_EnemyObjectCharaPos.Length)
		{
			return null;
		}
		if (Singleton<BattleManager>.Instance.m_EnemyObjectCharaAssetBundle == null || Singleton<BattleManager>.Instance.m_EnemyObjectCharaAssetBundle[enemy_index] == null || Singleton<BattleManager>.Instance.m_EnemyObjectCharaAssetBundle[enemy_index].m_AssetBundleObject == null)
		{
			return null;
		}
		Vector3 position = GlobalDefine.VECTOR_ZERO;
		position = Singleton<BattleManager>.Instance.m_EnemyObjectCharaPos[enemy_index].transform.localPosition;
		GameObject gameObject = Singleton<EffectManager>.Instance.CreateEffect2D(ref position, obj_effect, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot);
		if (gameObject == null)
		{
			return null;
		}
		position = gameObject.transform.position;
		// Snaps the effect to the world position of the enemy's loaded model object, so it follows
		// the visible model rather than the position marker used at creation.
		position = Singleton<BattleManager>.Instance.m_EnemyObjectCharaAssetBundle[enemy_index].m_AssetBundleObject.transform.position;
		gameObject.transform.position = position;
		// Depth is forced after the world move, keeping the new x and y and putting the effect at
		// local z -700 inside its parent.
		position = gameObject.transform.localPosition;
		position.z = -700f;
		gameObject.transform.localPosition = position;
		// The position variable is reused as scratch space to build a uniform 480 scale.
		position = gameObject.transform.localScale;
		position.x = 480f;
		position.y = 480f;
		position.z = 480f;
		gameObject.transform.localScale = position;
		return gameObject;
	}

	/// <summary>
	/// Spawns an effect with the same guards as PlayEffectEnemyOnce, but creates it at the zero
	/// vector. Only its world y is then aligned with the enemy model, so it sits at the spawn x and
	/// at the enemy's height. For example, an enemy model at world y 1.2 gives an effect at world y
	/// 1.2 and the spawn x.
	/// </summary>
	public static GameObject PlayEffectScreenCenter(int enemy_index, GameObject obj_effect)
	{
		if (Singleton<SceneObjReferGameMain>.Instance == null)
		{
			return null;
		}
		if (Singleton<BattleManager>.Instance == null || Singleton<BattleManager>.Instance.m_EnemyObjectCharaPos == null)
		{
			return null;
		}
		if (obj_effect == null)
		{
			return null;
		}
		if (enemy_index < 0 || enemy_index >= Singleton<BattleManager>.Instance.m_EnemyObjectCharaPos.Length)
		{
			return null;
		}
		if (Singleton<BattleManager>.Instance.m_EnemyObjectCharaAssetBundle == null || Singleton<BattleManager>.Instance.m_EnemyObjectCharaAssetBundle[enemy_index] == null || Singleton<BattleManager>.Instance.m_EnemyObjectCharaAssetBundle[enemy_index].m_AssetBundleObject == null)
		{
			return null;
		}
		Vector3 position = GlobalDefine.VECTOR_ZERO;
		GameObject gameObject = Singleton<EffectManager>.Instance.CreateEffect2D(ref position, obj_effect, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot);
		if (gameObject == null)
		{
			return null;
		}
		// Local z is set before the world y change, and the world position is read afresh
		// afterwards, so the -700 depth carries into the y-only edit.
		position = gameObject.transform.localPosition;
		position.z = -700f;
		gameObject.transform.localPosition = position;
		position = gameObject.transform.position;
		position.y = Singleton<BattleManager>.Instance.m_EnemyObjectCharaAssetBundle[enemy_index].m_AssetBundleObject.transform.position.y;
		gameObject.transform.position = position;
		position = gameObject.transform.localScale;
		position.x = 480f;
		position.y = 480f;
		position.z = 480f;
		gameObject.transform.localScale = position;
		return gameObject;
	}

	/// <summary>
	/// Spawns an effect at the world position of the bottom anchor. Returns null if the scene
	/// references or the effect prefab are missing, or if creation fails.
	/// </summary>
	public static GameObject PlayEffectScreenButtom(GameObject obj_effect)
	{
		if (Singleton<SceneObjReferGameMain>.Instance == null || Singleton<SceneObjReferGameMain>.Instance.m_AnchorBottom == null)
		{
			return null;
		}
		if (obj_effect == null)
		{
			return null;
		}
		// The anchor's world position is passed by reference as the spawn point.
		Vector3 position = Singleton<SceneObjReferGameMain>.Instance.m_AnchorBottom.transform.position;
		GameObject gameObject = Singleton<EffectManager>.Instance.CreateEffect2D(ref position, obj_effect, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot);
		if (gameObject == null)
		{
			return null;
		}
		position = gameObject.transform.localPosition;
		position.z = -700f;
		gameObject.transform.localPosition = position;
		position = gameObject.transform.localScale;
		position.x = 480f;
		position.y = 480f;
		position.z = 480f;
		gameObject.transform.localScale = position;
		return gameObject;
	}

	/// <summary>
	/// Spawns an effect at a caller-supplied position, with the same depth and scale handling as
	/// the other helpers. PlayHandCardEffect and BattleFieldEffect both route through here.
	/// </summary>
	public static GameObject PlayEffectScreenSpesificPosition(Vector3 obj_pos, GameObject obj_effect)
	{
		if (Singleton<SceneObjReferGameMain>.Instance == null || Singleton<SceneObjReferGameMain>.Instance.m_AnchorBottom == null)
		{
			return null;
		}
		if (obj_effect == null)
		{
			return null;
		}
		Vector3 position = obj_pos;
		GameObject gameObject = Singleton<EffectManager>.Instance.CreateEffect2D(ref position, obj_effect, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot);
		if (gameObject == null)
		{
			return null;
		}
		position = gameObject.transform.localPosition;
		position.z = -700f;
		gameObject.transform.localPosition = position;
		position = gameObject.transform.localScale;
		position.x = 480f;
		position.y = 480f;
		position.z = 480f;
		gameObject.transform.localScale = position;
		return gameObject;
	}

	/// <summary>
	/// Spawns an effect vertically aligned with the battle background. The background object is
	/// chosen by the workload option.
	/// </summary>
	public static GameObject PlayEffectBattleCenter(GameObject obj_effect)
	{
		if (Singleton<SceneObjReferGameMain>.Instance == null)
		{
			return null;
		}
		if (Singleton<BattleManager>.Instance == null || Singleton<BattleManager>.Instance.m_EnemyObjectCharaPos == null)
		{
			return null;
		}
		if (obj_effect == null)
		{
			return null;
		}
		Vector3 position = GlobalDefine.VECTOR_ZERO;
		GameObject gameObject = Singleton<EffectManager>.Instance.CreateEffect2D(ref position, obj_effect, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot);
		if (gameObject == null)
		{
			return null;
		}
		Vector3 vposition = GlobalDefine.VECTOR_ZERO;
		// Workload level 1 uses the mesh-type background object, and any other level uses the
		// texture-type one. Only that object's world y is used.
		if (ResidentParam.m_OptionWorkLoadLevel == 1)
		{
			vposition = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleBGTypeMesh.transform.position;
		}
		else
		{
			vposition = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleBGTypeTex.transform.position;
		}
		// Same order as PlayEffectScreenCenter: local z first, then world y copied onto a fresh
		// read of the world position.
		position = gameObject.transform.localPosition;
		position.z = -700f;
		gameObject.transform.localPosition = position;
		position = gameObject.transform.position;
		position.y = vposition.y;
		gameObject.transform.position = position;
		position = gameObject.transform.localScale;
		position.x = 480f;
		position.y = 480f;
		position.z = 480f;
		gameObject.transform.localScale = position;
		return gameObject;
	}

	/// <summary>
	/// Plays an effect at one hand card's world transform position. It silently does nothing for a
	/// null effect, a missing hand card array, an out-of-range index or an empty card slot. The
	/// spawned object is not returned.
	/// </summary>
	public static void PlayHandCardEffect(int idx, GameObject eff)
	{
		if (eff == null)
		{
			return;
		}
		if (Singleton<BattleManager>.Instance == null || Singleton<BattleManager>.Instance.m_BattleHandCardArray == null)
		{
			return;
		}
		if (idx < 0 || idx >= Singleton<BattleManager>.Instance.m_BattleHandCardArray.Length)
		{
			return;
		}
		if (Singleton<BattleManager>.Instance.m_BattleHandCardArray[idx] == null)
		{
			return;
		}
		Vector3 right = GlobalDefine.VECTOR_ZERO;
		right = Singleton<BattleManager>.Instance.m_BattleHandCardArray[idx].m_cTrans.position;
		BattleUtil.PlayEffectScreenSpesificPosition(right, eff);
	}

	/// <summary>
	/// Plays an effect on a battlefield slot. Only indices 0 to 4 are accepted, a fixed five-slot
	/// range checked before the array itself. Nothing happens if the effect, the manager, the field
	/// array or that slot's transform is missing.
	/// </summary>
	public static void BattleFieldEffect(int nIndex, GameObject cEffect)
	{
		BattleManager battleManager = Singleton<BattleManager>.Instance;
		if (nIndex < 0 || nIndex >= 5)
		{
			return;
		}
		if (cEffect == null || battleManager == null || battleManager.m_BattleCollideField == null)
		{
			return;
		}
		if (battleManager.m_BattleCollideField[nIndex] == null)
		{
			return;
		}
		Vector3 obj_pos = battleManager.m_BattleCollideField[nIndex].position;
		BattleUtil.PlayEffectScreenSpesificPosition(obj_pos, cEffect);
	}

	/// <summary>
	/// Resolves queued skills and returns true once the cutin manager is no longer running. It
	/// returns false early whenever a pending skill's cutin has not reached the stage it needs.
	/// That skill's end flag stays false, so the next call retries it, and skills after it in the
	/// array are not touched in that call. m_SkillEndArray is what keeps each skill from being
	/// applied more than once across repeated calls.
	/// </summary>
	public static bool SkillUpdate(SkillRequestParam request_param)
	{
		InGameManager inGameManager = Singleton<InGameManager>.Instance;
		BattleManager battleManager = Singleton<BattleManager>.Instance;
		DrawSkillCutinManager cutinManager = Singleton<DrawSkillCutinManager>.Instance;
		// Refreshes one skill icon field per call in round robin: field 4 is refreshed, then the
		// index wraps to (4 + 1) % 5 = 0.
		Singleton<DrawSkillIconManager>.Instance.UpdateSkillIcon(battleManager.m_nSkillIconCheckField);
		battleManager.m_nSkillIconCheckField = (battleManager.m_nSkillIconCheckField + 1) % 5;
		if (inGameManager == null || battleManager == null || cutinManager == null)
		{
			return false;
		}
		// The activity, cutin ID and end-flag arrays are parallel and indexed by the same i. A
		// cutin ID of -1 or a null activity leaves the slot skipped.
		BattleSkillActivity[] m_SkillActivityArray = request_param.m_SkillActivityArray;
		int[] m_SkillCutinIDArray = request_param.m_SkillCutinIDArray;
		for (int i = 0; i < m_SkillActivityArray.Length; i++)
		{
			BattleSkillActivity battleSkillActivity = m_SkillActivityArray[i];
			int item_id = m_SkillCutinIDArray[i];
			if (battleSkillActivity != null)
			{
				if (item_id != -1)
				{
					if (!request_param.m_SkillEndArray[i])
					{
						// An active skill while caption 6 is shown requests caption 1. A link
						// skill while caption 1 is shown requests caption 6. These requests are
						// made even if the cutin is not ready yet.
						if (battleSkillActivity.m_SkillType == ESKILLTYPE.eACTIVE && battleManager.currentCaption == 6)
						{
							battleManager.requestCaption = 1;
						}
						else if (battleSkillActivity.m_SkillType == ESKILLTYPE.eLINK && battleManager.currentCaption == 1)
						{
							battleManager.requestCaption = 6;
						}
						// Waits until this skill's cutin has started. Returning false here leaves
						// the slot unfinished so it is retried.
						if (!cutinManager.ChkCutinStart(item_id))
						{
							return false;
						}
						// The stage waited for depends on type. Limit break waits for the cutin to
						// end. Leader, passive, boost, link and link passive wait for execution.
						// Every other type, active included, waits for execution and must also
						// consume its skill icon.
						switch (battleSkillActivity.m_SkillType)
						{
						default:
							if (!cutinManager.ChkCutinExec(item_id))
							{
								return false;
							}
							if (!Singleton<DrawSkillIconManager>.Instance.UseSkillIcon(battleSkillActivity.m_SkillParamFieldID))
							{
								return false;
							}
							break;
						case ESKILLTYPE.eLIMITBREAK:
							if (!cutinManager.ChkCutinEnd(item_id))
							{
								return false;
							}
							break;
						case ESKILLTYPE.eLEADER:
						case ESKILLTYPE.ePASSIVE:
						case ESKILLTYPE.eBOOST:
						case ESKILLTYPE.eLINK:
						case ESKILLTYPE.eLINKPASSIVE:
							if (!cutinManager.ChkCutinExec(item_id))
							{
								return false;
							}
							break;
						}
						// The slot is marked finished before any damage is applied. A later call
						// therefore never re-applies this skill, even though the target check
						// below can still return false.
						request_param.m_SkillEndArray[i] = true;
						if (battleSkillActivity.m_SkillType == ESKILLTYPE.eACTIVE)
						{
							battleManager.m_SkillComboCount++;
						}
						battleManager.AddSkillEffect(battleSkillActivity);
						// Leader skills are forced to effect type 2. In the active and passive
						// branches, effect type 5 means a heal instead of damage.
						int effectType = battleSkillActivity.m_Type;
						if (battleSkillActivity.m_SkillType == ESKILLTYPE.eLEADER)
						{
							effectType = 2;
						}
						// Each defence-check flag is true unless the master value is exactly 2.
						// Both are passed to DamageReduce for every target.
						bool skill_chk_def_defence = battleSkillActivity.m_skill_chk_def_defence != 2;
						bool skill_chk_def_ailment = battleSkillActivity.m_skill_chk_def_ailment != 2;
						bool addDmg = true;
						int damageValue = 0;
						int element = 0;
						int kickbackFix = 0;
						int kickbackRate = 0;
						BattleSkillTarget battleSkillTarget = null;
						EDAMAGE_TYPE damageType = EDAMAGE_TYPE.eDAMAGE_TYPE_NORMAL;
						int atk = 0;
						int hpMax = 0;
						// Attack and max HP come from the owning party member and stay 0 when the
						// owner index is out of range or the slot is empty. They are only used to
						// set up status ailments after the target loop.
						if (battleSkillActivity.m_SkillParamOwnerNum >= 0 && battleSkillActivity.m_SkillParamOwnerNum < inGameManager.m_PlayerPartyChara.Length)
						{
							CharaOnce charaOnce = inGameManager.m_PlayerPartyChara[battleSkillActivity.m_SkillParamOwnerNum];
							if (charaOnce != null)
							{
								atk = charaOnce.m_CharaPow;
								hpMax = charaOnce.m_CharaHP;
							}
						}
						if (battleSkillActivity.m_SkillParamTarget == null)
						{
							Debug.LogError("Skill Target Error");
							return false;
						}
						// handCardDefault is reset for every target, so the hand-clear check below
						// compares the state before and after this target's ailment clearing only.
						bool handCardDefault = false;
						for (int j = 0; j < battleSkillActivity.m_SkillParamTarget.Length; j++)
						{
							battleSkillTarget = battleSkillActivity.m_SkillParamTarget[j];
							if (battleSkillTarget != null)
							{
								damageValue = battleSkillTarget.m_SkillValue;
								// Damage is applied only when m_skill_damage_enable equals 2. Heal
								// branches force it off again for this target.
								addDmg = (battleSkillActivity.m_skill_damage_enable == 2);
								element = battleSkillActivity.m_Element;
								damageType = EDAMAGE_TYPE.eDAMAGE_TYPE_NORMAL;
								handCardDefault = false;
								bool instantKill = false;
								switch (battleSkillActivity.m_SkillType)
								{
								// Active skills, and any unlisted type, use critical damage when
								// the activity is flagged critical, and otherwise the element
								// affinity against the target enemy.
								case ESKILLTYPE.eACTIVE:
								default:
									if (effectType != 5)
									{
										if (battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum] != null)
										{
											if (battleSkillActivity.m_bCritical)
											{
												damageType = EDAMAGE_TYPE.eDAMAGE_TYPE_CRITICAL;
											}
											else
											{
												damageType = InGameUtil.GetSkillElementAffinity(element, battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum].m_EnemyMasterParamChara.element);
											}
										}
									}
									else
									{
										InGameUtil.HealHPSkillProc(battleSkillActivity);
										SoundUtil.PlaySE(SEID.SE_BATTLE_SKILL_HEAL);
										addDmg = false;
									}
									break;
								// Leader skills only get element affinity when their owner is
								// party slot 0 or 4; other owners keep normal damage.
								case ESKILLTYPE.eLEADER:
									if (battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum] != null)
									{
										if (battleSkillActivity.m_SkillParamOwnerNum == 0 || battleSkillActivity.m_SkillParamOwnerNum == 4)
										{
											damageType = InGameUtil.GetSkillElementAffinity(element, battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum].m_EnemyMasterParamChara.element);
										}
									}
									break;
								case ESKILLTYPE.ePASSIVE:
								case ESKILLTYPE.eLINKPASSIVE:
									if (effectType != 5)
									{
										if (battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum] != null)
										{
											damageType = InGameUtil.GetSkillElementAffinity(element, battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum].m_EnemyMasterParamChara.element);
										}
									}
									else
									{
										InGameUtil.HealHPSkillProc(battleSkillActivity);
										SoundUtil.PlaySE(SEID.SE_BATTLE_SKILL_HEAL);
										addDmg = false;
									}
									break;
								case ESKILLTYPE.eLIMITBREAK:
									// Kickback values are captured here but applied once after all
									// targets, to the party as a whole.
									kickbackFix = battleSkillActivity.m_skill_kickback_fix;
									kickbackRate = battleSkillActivity.m_skill_kickback;
									if (battleSkillActivity.m_skill_chk_atk_affinity == 2 && battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum] != null)
									{
										damageType = InGameUtil.GetSkillElementAffinity(battleSkillActivity.m_Element, battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum].m_EnemyMasterParamChara.element);
									}
									switch (battleSkillActivity.m_Category)
									{
									// Instant kill chance, skipped when the target's master data
									// invalidates ability 7. A roll no greater than m_Param[0]
									// succeeds: with a rate of 30, rolls 0 to 30 kill. The damage
									// becomes the enemy's current HP, and instantKill forces HP to
									// 0 later even if DamageReduce lowers that value.
									case 7:
									{
										if (battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum] == null)
										{
											break;
										}
										MasterDataParamEnemy m_EnemyMasterParamEnemy = battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum].m_EnemyMasterParamEnemy;
										if (EnemyAbility.ChkAbilityInvalid(m_EnemyMasterParamEnemy, 7))
										{
											break;
										}
										int killRate = battleSkillActivity.m_Param[0];
										int rand = (int)RandManager.GetRand(0u, 100u);
										if (rand <= killRate)
										{
											damageValue = battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum].m_EnemyHP;
											instantKill = true;
										}
										break;
									}
									// Gives every non-empty hand card a random element, redraws it
									// and plays the hand card effect on it.
									case 25:
										for (int cardIdx = 0; cardIdx < battleManager.m_BattleHandCardParam.Length; cardIdx++)
										{
											if (battleManager.m_BattleHandCardParam[cardIdx] != null)
											{
												battleManager.m_BattleHandCardParam[cardIdx].m_CardElement = battleManager.GetRandomElement();
												battleManager.ChangeCardDesign(battleManager.m_BattleHandCardParam[cardIdx].m_CardIndex);
												BattleUtil.PlayHandCardEffect(cardIdx, Singleton<SceneObjReferGameMain>.Instance.m_EffectHandCardTransform);
											}
										}
										break;
									case 24:
									{
										// Converts cards of one element to another. With
										// m_Param[0] = 1 and m_Param[1] = 3, every hand card of
										// element 1 becomes element 3 and is redrawn with an
										// effect; other cards are untouched.
										int fromElement = battleSkillActivity.m_Param[0];
										int toElement = battleSkillActivity.m_Param[1];
										for (int cardIdx = 0; cardIdx < battleManager.m_BattleHandCardParam.Length; cardIdx++)
										{
											if (battleManager.m_BattleHandCardParam[cardIdx].m_CardElement == fromElement)
											{
												battleManager.m_BattleHandCardParam[cardIdx].m_CardElement = toElement;
												battleManager.ChangeCardDesign(battleManager.m_BattleHandCardParam[cardIdx].m_CardIndex);
												BattleUtil.PlayHandCardEffect(cardIdx, Singleton<SceneObjReferGameMain>.Instance.m_EffectHandCardTransform);
											}
										}
										break;
									}
									case 23:
										// When m_Param[0] is 2, the current hand is also set to
										// element m_Param[3]. The next hand is always set to that
										// element. No effect is played in this category.
										if (battleSkillActivity.m_Param[0] == 2)
										{
											for (int k = 0; k < battleManager.m_BattleHandCardParam.Length; k++)
											{
												battleManager.m_BattleHandCardParam[k].m_CardElement = battleSkillActivity.m_Param[3];
												battleManager.ChangeCardDesign(battleManager.m_BattleHandCardParam[k].m_CardIndex);
											}
										}
										for (int k = 0; k < battleManager.m_BattleHandCardParamNext.Length; k++)
										{
											battleManager.m_BattleHandCardParamNext[k].m_CardElement = battleSkillActivity.m_Param[3];
											battleManager.ChangeCardDesign(battleManager.m_BattleHandCardParamNext[k].m_CardIndex);
										}
										break;
									case 40:
										battleManager.SwitchBoostField(EBOOST_CLEAR_MODE.eALL);
										break;
									case 44:
										InGameUtil.LBSCostSkillProc(battleSkillActivity);
										break;
									case 45:
									{
										int moveX = 0;
										int moveY = 0;
										// Move mode 2 picks both offsets with RandManager over the
										// range 0 to 4. Any other mode takes them from m_Param[1]
										// and m_Param[2]. Pending move requests are cleared first,
										// so this becomes the only queued move.
										int moveMode = battleSkillActivity.m_Param[0];
										if (moveMode == 2)
										{
											moveX = (int)RandManager.GetRand(0u, 4u);
											moveY = (int)RandManager.GetRand(0u, 4u);
										}
										else
										{
											moveX = battleSkillActivity.m_Param[1];
											moveY = battleSkillActivity.m_Param[2];
										}
										inGameManager.ClrMoveRequest();
										inGameManager.AddMoveRequest(moveX, moveY, 1, false);
										break;
									}
									case 46:
										// Grants the key for the current quest floor and flags it
										// as acquired, but only when a FieldManager exists.
										if (Singleton<FieldManager>.Instance != null)
										{
											Singleton<FieldManager>.Instance.SetFieldKey(inGameManager.m_QuestFloor, true);
											inGameManager.m_AcquireKey = true;
										}
										break;
									case 41:
									{
										int[] array = new int[]
										{
											battleSkillActivity.m_Param[0],
											battleSkillActivity.m_Param[1],
											battleSkillActivity.m_Param[2],
											battleSkillActivity.m_Param[3],
											battleSkillActivity.m_Param[4]
										};
										// m_Param[0..4] give one element per hand slot. A value of
										// 0 or 8 leaves that slot alone, and a slot already
										// holding the requested element is not redrawn and plays
										// no effect.
										for (int l = 0; l < array.Length; l++)
										{
											if (array[l] != 0 && array[l] != 8)
											{
												if (battleManager.m_BattleHandCardParam[l].m_CardElement != array[l])
												{
													battleManager.m_BattleHandCardParam[l].m_CardElement = array[l];
													battleManager.ChangeCardDesign(battleManager.m_BattleHandCardParam[l].m_CardIndex);
													BattleUtil.PlayHandCardEffect(l, Singleton<SceneObjReferGameMain>.Instance.m_EffectHandCardTransform);
												}
											}
										}
										break;
									}
									case 47:
										// The hand-card-default state is captured before ailments
										// are cleared so the check after the switch can see
										// whether clearing removed it.
										handCardDefault = StatusAilmentUtil.GetHandCardDefault(inGameManager.m_PlayerPartyCharaAilment);
										InGameUtil.ClearAilmentStatusSkillProc(battleSkillActivity);
										break;
									case 28:
									case 29:
										InGameUtil.HealHPSkillProc(battleSkillActivity);
										SoundUtil.PlaySE(SEID.SE_BATTLE_SKILL_HEAL);
										break;
									case 30:
										InGameUtil.HealSPSkillProc(battleSkillActivity);
										SoundUtil.PlaySE(SEID.SE_BATTLE_SKILL_HEAL);
										break;
									case 48:
										handCardDefault = StatusAilmentUtil.GetHandCardDefault(inGameManager.m_PlayerPartyCharaAilment);
										InGameUtil.ClearAilmentStatusCondition(battleSkillActivity);
										break;
									case 49:
										InGameUtil.SkillBattlefieldPanel(battleSkillActivity);
										break;
									}
									// If the party was in the hand-card-default state before this
									// target's ailment clear and no longer is, the hand is
									// cleared.
									if (handCardDefault && !StatusAilmentUtil.GetHandCardDefault(inGameManager.m_PlayerPartyCharaAilment))
									{
										battleManager.BattleClearHand(false);
									}
									break;
								case ESKILLTYPE.eBOOST:
									// Boost skills take element affinity only when
									// m_skill_chk_atk_affinity is 2. Their category then picks a
									// heal or one of the m_SkillBoost operations.
									if (battleSkillActivity.m_skill_chk_atk_affinity == 2 && battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum] != null)
									{
										damageType = InGameUtil.GetSkillElementAffinity(battleSkillActivity.m_Element, battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum].m_EnemyMasterParamChara.element);
									}
									switch (battleSkillActivity.m_Category)
									{
									case 1:
									case 2:
										InGameUtil.HealHPSkillProc(battleSkillActivity);
										SoundUtil.PlaySE(SEID.SE_BATTLE_SKILL_HEAL);
										break;
									case 3:
										InGameUtil.HealSPSkillProc(battleSkillActivity);
										SoundUtil.PlaySE(SEID.SE_BATTLE_SKILL_HEAL);
										break;
									case 4:
										battleManager.m_SkillBoost.ChangeHandPanel(battleSkillActivity);
										break;
									case 5:
										battleManager.m_SkillBoost.ChangeHandElement(battleSkillActivity);
										break;
									case 6:
										InGameUtil.SkillBattlefieldPanel(battleSkillActivity);
										SoundUtil.PlaySE(SEID.SE_BATTLE_BUFF);
										break;
									case 7:
										battleManager.m_SkillBoost.ChangeField();
										break;
									case 8:
										battleManager.m_SkillBoost.AttackElementTarget();
										break;
									case 9:
										battleManager.m_SkillBoost.ReduceLBSTurn();
										break;
									case 10:
										battleManager.m_SkillBoost.ClearAbstate();
										break;
									}
									break;
								}
								// Damage needs addDmg and a live enemy slot. It is reduced by the
								// enemy's ailments and defence, using the two flags from above,
								// before being added.
								if (addDmg && battleManager.m_EnemyParam != null && battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum] != null)
								{
									damageValue = InGameUtil.DamageReduce(damageValue, element, battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum].m_EnemyAilmentID, battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum].m_EnemyDefense, skill_chk_def_defence, skill_chk_def_ailment);
									battleManager.AddDamageEnemyHP(battleSkillTarget.m_TargetNum, damageValue, damageType, 1);
									// Setting HP to 0 after the damage call makes an instant kill
									// stick regardless of the reduced amount.
									if (instantKill)
									{
										BattleEnemy battleEnemy = battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum];
										battleEnemy.SetHP(0);
									}
									// Absorption heals the party by the reduced damage times the
									// revision value of m_skill_absorb. A dead target whose
									// position object is disabled skips the rest of this target's
									// work but not the rest of the loop.
									if (battleSkillActivity.m_skill_absorb != 0)
									{
										if (battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum].isDead && !UnityUtil.ChkObjectEnabled(battleManager.m_EnemyObjectCharaPos[battleSkillTarget.m_TargetNum].gameObject))
										{
											continue;
										}
										float dBRevisionValue = InGameUtil.GetDBRevisionValue(battleSkillActivity.m_skill_absorb);
										int absorbHP = (int)InGameUtil.AvoidErrorMultiple(damageValue, dBRevisionValue);
										inGameManager.m_PlayerParty.RecoveryHP(absorbHP, true);
										InGameUtil.InGameCreateUIEffect(Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_03);
										SoundUtil.PlaySE(SEID.SE_BATTLE_SKILL_HEAL);
									}
								}
							}
						}
						CharaParty m_PlayerParty = inGameManager.m_PlayerParty;
						if (m_PlayerParty != null)
						{
							// Fixed kickback is capped at the party's current total HP minus 1.
							// For example, 800 kickback against 500 HP deals 499.
							if (kickbackFix != 0)
							{
								if (kickbackFix >= m_PlayerParty.m_PartyTotalHP)
								{
									kickbackFix = m_PlayerParty.m_PartyTotalHP - 1;
								}
								m_PlayerParty.DamageHP(kickbackFix, true, true);
							}
							// Rate kickback is a share of max HP through the revision value and is
							// capped the same way, so it is applied after the fixed kickback
							// against the already-reduced HP.
							if (kickbackRate != 0)
							{
								int kickbackDamage = m_PlayerParty.m_PartyTotalHPMax;
								float kickbackRevision = 0f;
								kickbackRevision = InGameUtil.GetDBRevisionValue(kickbackRate);
								kickbackDamage = (int)InGameUtil.AvoidErrorMultiple(kickbackDamage, kickbackRevision);
								if (kickbackDamage >= m_PlayerParty.m_PartyTotalHP)
								{
									kickbackDamage = m_PlayerParty.m_PartyTotalHP - 1;
								}
								m_PlayerParty.DamageHP(kickbackDamage, true, true);
							}
						}
						// Ailments apply immediately when the delay is zero or less. Otherwise
						// they are handed to BattleManager with the owner, targets and ailment
						// list to apply later.
						if (battleSkillActivity.m_nStatusAilmentDelay <= 0)
						{
							BattleUtil.SkillUpdate_StatusAilment(battleSkillActivity, atk, hpMax);
						}
						else
						{
							Singleton<BattleManager>.Instance.ReserveDelayAilment(battleSkillActivity.m_SkillParamOwnerNum, ref battleSkillActivity.m_SkillParamTarget, battleSkillActivity.m_statusAilment_target, ref battleSkillActivity.m_statusAilment);
						}
						// Limit break skills save local data once they have been fully applied.
						if (battleSkillActivity.m_SkillType == ESKILLTYPE.eLIMITBREAK)
						{
							InGameUtil.SaveLocalData();
						}
					}
				}
			}
		}
		// True only when no cutin is still playing. Until then the caller gets false even though
		// every slot may already be marked finished.
		return !cutinManager.isRunning;
	}

	/// <summary>
	/// Drops all three active request arrays entirely by setting them to null, unlike the other
	/// resets, which keep the arrays and only clear their entries.
	/// </summary>
	public static void ResetSkillRequestActive()
	{
		if (Singleton<BattleManager>.Instance == null)
		{
			return;
		}
		if (Singleton<BattleManager>.Instance.m_SkillRequestActive == null)
		{
			return;
		}
		Singleton<BattleManager>.Instance.m_SkillRequestActive.m_SkillActivityArray = null;
		Singleton<BattleManager>.Instance.m_SkillRequestActive.m_SkillCutinIDArray = null;
		Singleton<BattleManager>.Instance.m_SkillRequestActive.m_SkillEndArray = null;
	}

	/// <summary>
	/// Keeps the leader request's arrays but empties every slot: null activity, cutin ID -1 and end
	/// flag false. SkillUpdate then skips all of them. Each array is handled only if present.
	/// </summary>
	public static void ResetSkillRequestLeader()
	{
		if (Singleton<BattleManager>.Instance == null)
		{
			return;
		}
		SkillRequestParam m_SkillRequestLeader = Singleton<BattleManager>.Instance.m_SkillRequestLeader;
		if (m_SkillRequestLeader == null)
		{
			return;
		}
		if (m_SkillRequestLeader.m_SkillActivityArray != null)
		{
			for (int i = 0; i < m_SkillRequestLeader.m_SkillActivityArray.Length; i++)
			{
				Singleton<BattleManager>.Instance.m_SkillRequestLeader.m_SkillActivityArray[i] = null;
			}
		}
		if (m_SkillRequestLeader.m_SkillCutinIDArray != null)
		{
			for (int j = 0; j < m_SkillRequestLeader.m_SkillCutinIDArray.Length; j++)
			{
				Singleton<BattleManager>.Instance.m_SkillRequestLeader.m_SkillCutinIDArray[j] = -1;
			}
		}
		if (m_SkillRequestLeader.m_SkillEndArray != null)
		{
			for (int k = 0; k < m_SkillRequestLeader.m_SkillEndArray.Length; k++)
			{
				Singleton<BattleManager>.Instance.m_SkillRequestLeader.m_SkillEndArray[k] = false;
			}
		}
	}

	/// <summary>
	/// Same slot-by-slot clearing as the leader reset, applied to the passive request.
	/// </summary>
	public static void ResetSkillRequestPassive()
	{
		if (Singleton<BattleManager>.Instance == null)
		{
			return;
		}
		SkillRequestParam m_SkillRequestPassive = Singleton<BattleManager>.Instance.m_SkillRequestPassive;
		if (m_SkillRequestPassive == null)
		{
			return;
		}
		if (m_SkillRequestPassive.m_SkillActivityArray != null)
		{
			for (int i = 0; i < m_SkillRequestPassive.m_SkillActivityArray.Length; i++)
			{
				Singleton<BattleManager>.Instance.m_SkillRequestPassive.m_SkillActivityArray[i] = null;
			}
		}
		if (m_SkillRequestPassive.m_SkillCutinIDArray != null)
		{
			for (int j = 0; j < m_SkillRequestPassive.m_SkillCutinIDArray.Length; j++)
			{
				Singleton<BattleManager>.Instance.m_SkillRequestPassive.m_SkillCutinIDArray[j] = -1;
			}
		}
		if (m_SkillRequestPassive.m_SkillEndArray != null)
		{
			for (int k = 0; k < m_SkillRequestPassive.m_SkillEndArray.Length; k++)
			{
				Singleton<BattleManager>.Instance.m_SkillRequestPassive.m_SkillEndArray[k] = false;
			}
		}
	}

	/// <summary>
	/// Clears only slot 0 of the limit break request, which lives on InGameManager rather than
	/// BattleManager. The three arrays must already exist with at least one element, since they are
	/// not null-checked.
	/// </summary>
	public static void ResetSkillRequestLimitBreak()
	{
		if (Singleton<InGameManager>.Instance == null)
		{
			return;
		}
		SkillRequestParam m_SkillRequestLimitBreak = Singleton<InGameManager>.Instance.m_SkillRequestLimitBreak;
		if (m_SkillRequestLimitBreak == null)
		{
			return;
		}
		Singleton<InGameManager>.Instance.m_SkillRequestLimitBreak.m_SkillActivityArray[0] = null;
		Singleton<InGameManager>.Instance.m_SkillRequestLimitBreak.m_SkillCutinIDArray[0] = -1;
		Singleton<InGameManager>.Instance.m_SkillRequestLimitBreak.m_SkillEndArray[0] = false;
	}

	/// <summary>
	/// Applies each nonzero ailment ID of an activity to the side chosen by m_statusAilment_target.
	/// IDs with no master data are logged and skipped. nAtk and nHPMax feed the ailment setup; case
	/// 5 also uses the activity's m_Life for the party.
	/// </summary>
	public static void SkillUpdate_StatusAilment(BattleSkillActivity activity, int nAtk, int nHPMax)
	{
		if (activity == null)
		{
			return;
		}
		if (activity.m_SkillParamTarget == null)
		{
			return;
		}
		if (activity.m_statusAilment == null)
		{
			return;
		}
		bool canApply = true;
		int[] ailmentParams = null;
		int ailmentId = 0;
		// One StatusAilment object is reused for every ailment and target, and SetupData is called
		// on it before it is added.
		StatusAilment data = new StatusAilment();
		MasterDataStatusAilmentParam masterDataStatusAilmentParam = null;
		BattleSkillTarget battleSkillTarget = null;
		BattleManager battleManager = Singleton<BattleManager>.Instance;
		if (battleManager == null)
		{
			return;
		}
		for (int i = 0; i < activity.m_statusAilment.Length; i++)
		{
			ailmentId = activity.m_statusAilment[i];
			if (ailmentId != 0)
			{
				masterDataStatusAilmentParam = MasterDataUtil.GetMasterDataStatusAilmentParam(ailmentId);
				if (masterDataStatusAilmentParam == null)
				{
					Debug.LogError("statusAilment Param not found.");
				}
				else
				{
					// The twelve master parameters are gathered so the turn-delay range can be
					// read from the first two.
					ailmentParams = new int[]
					{
						masterDataStatusAilmentParam.param01,
						masterDataStatusAilmentParam.param02,
						masterDataStatusAilmentParam.param03,
						masterDataStatusAilmentParam.param04,
						masterDataStatusAilmentParam.param05,
						masterDataStatusAilmentParam.param06,
						masterDataStatusAilmentParam.param07,
						masterDataStatusAilmentParam.param08,
						masterDataStatusAilmentParam.param09,
						masterDataStatusAilmentParam.param10,
						masterDataStatusAilmentParam.param11,
						masterDataStatusAilmentParam.param12
					};
					canApply = true;
					// A category 7 ailment is blocked entirely if any living enemy has attackFlag
					// false. Every living enemy must have it set.
					if (masterDataStatusAilmentParam.category == 7)
					{
						for (int j = 0; j < battleManager.m_EnemyParam.Length; j++)
						{
							if (battleManager.m_EnemyParam[j] != null)
							{
								if (!battleManager.m_EnemyParam[j].isDead)
								{
									if (!battleManager.m_EnemyParam[j].attackFlag)
									{
										canApply = false;
									}
								}
							}
						}
					}
					if (canApply)
					{
						switch (activity.m_statusAilment_target)
						{
						// Targets 1 and 3 add the ailment to the player party's ailment list only.
						case 1:
						case 3:
						{
							data.SetupData(ailmentId, nAtk, nHPMax);
							StatusAilmentUtil.AddStatusAilment(Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment, data);
							break;
						}
						// Target 2 adds the ailment to each living enemy named in the skill's
						// target list; null targets and dead enemies are skipped.
						case 2:
						{
							bool added = false;
							for (int k = 0; k < activity.m_SkillParamTarget.Length; k++)
							{
								battleSkillTarget = activity.m_SkillParamTarget[k];
								if (battleSkillTarget != null)
								{
									BattleEnemy battleEnemy = battleManager.m_EnemyParam[battleSkillTarget.m_TargetNum];
									if (battleEnemy != null)
									{
										if (!battleEnemy.isDead)
										{
											data.SetupData(ailmentId, nAtk, nHPMax);
											added = StatusAilmentUtil.AddStatusAilment(battleEnemy.m_EnemyAilmentID, data);
											// When a category 7 ailment is actually added, the
											// enemy's turn counter grows by a random amount
											// between param01 and param02. Its on-screen turn text
											// is then refreshed.
											if (masterDataStatusAilmentParam.category == 7 && added)
											{
												int turnNum = (int)RandManager.GetRand((uint)ailmentParams[0], (uint)ailmentParams[1]);
												battleEnemy.AddTurn(turnNum);
												battleManager.m_EnemyTurnCount[battleSkillTarget.m_TargetNum].text = battleEnemy.m_EnemyTurn.ToString();
											}
										}
									}
								}
							}
							break;
						}
						// Target 4 adds the ailment to every living enemy in the battle, ignoring
						// the skill's target list. The data is set up once before the loop.
						case 4:
						{
							BattleEnemy battleEnemy = null;
							bool added = false;
							data.SetupData(ailmentId, nAtk, nHPMax);
							for (int l = 0; l < battleManager.m_EnemyParam.Length; l++)
							{
								battleEnemy = battleManager.m_EnemyParam[l];
								if (battleEnemy != null)
								{
									if (!battleEnemy.isDead)
									{
										added = StatusAilmentUtil.AddStatusAilment(battleEnemy.m_EnemyAilmentID, data);
										if (masterDataStatusAilmentParam.category == 7 && added)
										{
											int turnNum = (int)RandManager.GetRand((uint)ailmentParams[0], (uint)ailmentParams[1]);
											battleEnemy.AddTurn(turnNum);
											battleManager.m_EnemyTurnCount[l].text = battleEnemy.m_EnemyTurn.ToString();
										}
									}
								}
							}
							break;
						}
						// Target 5 applies to both sides. The party copy is set up with the
						// activity's m_Life in place of nHPMax, and the data is then set up again
						// with nHPMax before the enemy loop.
						case 5:
						{
							data.SetupData(ailmentId, nAtk, activity.m_Life);
							StatusAilmentUtil.AddStatusAilment(Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment, data);
							BattleEnemy battleEnemy = null;
							bool added = false;
							data.SetupData(ailmentId, nAtk, nHPMax);
							for (int m = 0; m < battleManager.m_EnemyParam.Length; m++)
							{
								battleEnemy = battleManager.m_EnemyParam[m];
								if (battleEnemy != null)
								{
									if (!battleEnemy.isDead)
									{
										added = StatusAilmentUtil.AddStatusAilment(battleEnemy.m_EnemyAilmentID, data);
										if (masterDataStatusAilmentParam.category == 7 && added)
										{
											int turnNum = (int)RandManager.GetRand((uint)ailmentParams[0], (uint)ailmentParams[1]);
											battleEnemy.AddTurn(turnNum);
											battleManager.m_EnemyTurnCount[m].text = battleEnemy.m_EnemyTurn.ToString();
										}
									}
								}
							}
							break;
						}
						}
					}
				}
			}
		}
	}
}
