/*
 * Evaluates the party's passive and link-passive skills for battle: full-HP damage cuts, heals
 * after moving or after battle, hand element fixing, follow-up attacks, and damage-ups from steps
 * taken, active element count and hand count. Each public check walks InGameManager's party
 * characters. It reads a main passive from the character's master data and a link passive from the
 * linked character's master data, then hands it to a per-kind evaluator that yields 0, or leaves
 * the input unchanged, for any other skill kind. The checks keep the strongest result and write
 * the slot that produced it into a ref owner. CheckPrePassiveSkill reuses those owner results to
 * pick the passive id each slot displays, and GetPassiveDamageFollow multiplies the damage-up
 * results with leader, ailment and element rates into follow-up damage. Apart from ref outputs,
 * the only state written is the element rate table that GetSkillElementRate builds lazily.
 */
using UnityEngine;

/// <summary>
/// DLL分離用メソッド記録クラス
/// </summary>
public static partial class InGameUtil
{
	/// <summary>
	/// パッシブスキルチェック群（PT全滅ダメージ軽減）
	/// </summary>
	/// <param name="playerHP">プレイヤーHP</param>
	/// <param name="owner">変更後パッシブスキルオーナー番号</param>
	public static float PassiveChkDamageReduceFullHP(int playerHP, ref int owner, ref ESKILLTYPE skillType)
	{
		// Returns the largest full-HP damage cut among the party's main and link passives, or 0
		// when no cut applies. owner and skillType are written only when a matching passive is
		// found, so otherwise the caller keeps whatever it passed in.
		InGameManager inGameManager = InGameManager.Instance;
		BattleManager battleManager = Singleton<BattleManager>.Instance;
		float retValue = 0.0f;

		if (SceneGoesParam.Instance == null ||
			inGameManager == null ||
			battleManager == null ||
			!battleManager.m_BattleActive)
		{
			return retValue;
		}

		// The cut applies only while the party's total HP equals its maximum exactly; with 999 of
		// 1000 HP this returns 0 without scanning any passive.
		if (inGameManager.m_PlayerParty == null ||
			playerHP != inGameManager.m_PlayerParty.m_PartyTotalHPMax)
		{
			return retValue;
		}

		CharaOnce[] chara = inGameManager.m_PlayerPartyChara;
		if (chara == null)
		{
			return retValue;
		}

		MasterDataParamChara masterChara = null;
		MasterDataSkillPassive passive = null;
		float tempValue = 0.0f;
		float maxValue = 0.0f;
		// firstFalg records that some matching passive was seen. The first match always claims
		// owner and skillType, even with a cut of 0, and later matches replace it only when
		// strictly larger.
		bool firstFalg = false;

		for (int loop = 0; loop < chara.Length; loop++)
		{
			if (chara[loop] == null)
			{
				continue;
			}
			masterChara = chara[loop].m_CharaMasterDataParam;
			if (masterChara == null)
			{
				continue;
			}
			GetMasterDataSkillPassiveChached(masterChara.skill_passive, out passive);
			if (passive == null)
			{
				continue;
			}
			if (passive.skill_type != (int)ESKILLPASSIVE_KIND.DMG_REDUCE_FULL_HP)
			{
				continue;
			}
			tempValue = PassiveDamageReduceFullHP(passive);
			if (firstFalg == false)
			{
				firstFalg = true;
				maxValue = tempValue;
				owner = loop;
				skillType = ESKILLTYPE.ePASSIVE;
			}
			if (maxValue < tempValue)
			{
				maxValue = tempValue;
				owner = loop;
				skillType = ESKILLTYPE.ePASSIVE;
			}
		}

		// Link passives are scanned after main ones against the same maxValue, so a link passive
		// takes over only with a strictly larger cut; on a tie the main-passive owner and ePASSIVE
		// stay. owner is a party slot index in both loops, and only skillType tells them apart.
		for (int loop = 0; loop < chara.Length; loop++)
		{
			if (chara[loop] == null ||
				chara[loop].m_LinkParam == null)
			{
				continue;
			}
			// The link character is looked up by its own chara ID, and its link_skill_passive is
			// used rather than its normal passive.
			GetMasterDataCharaParamChached(chara[loop].m_LinkParam.m_CharaID, out masterChara);
			if (masterChara == null)
			{
				continue;
			}
			GetMasterDataSkillPassiveChached(masterChara.link_skill_passive, out passive);
			if (passive == null)
			{
				continue;
			}
			if (passive.skill_type != (int)ESKILLPASSIVE_KIND.DMG_REDUCE_FULL_HP)
			{
				continue;
			}
			tempValue = PassiveDamageReduceFullHP(passive);
			if (firstFalg == false)
			{
				firstFalg = true;
				maxValue = tempValue;
				owner = loop;
				skillType = ESKILLTYPE.eLINKPASSIVE;
			}
			if (maxValue < tempValue)
			{
				maxValue = tempValue;
				owner = loop;
				skillType = ESKILLTYPE.eLINKPASSIVE;
			}
		}

		if (firstFalg)
		{
			retValue = maxValue;
		}

		return retValue;
	}

	/// <summary>
	/// パッシブスキル全滅時ダメージ軽減発動チェック
	/// </summary>
	/// <param name="passiveParam">パッシブスキルパラメータ</param>
	/// <returns>補正値</returns>
	private static float PassiveDamageReduceFullHP(MasterDataSkillPassive passiveParam)
	{
		float retValue = 0.0f;

		// Returns 0 for null or for any other skill kind, so callers can pass any passive without
		// filtering first.
		if (passiveParam == null ||
			passiveParam.skill_type != (int)ESKILLPASSIVE_KIND.DMG_REDUCE_FULL_HP)
		{
			return retValue;
		}

		// The sixteen raw parameters are gathered into an array so they can be read by index; only
		// index 0 is used here.
		int[] param =
		{
			passiveParam.skill_param_00,
			passiveParam.skill_param_01,
			passiveParam.skill_param_02,
			passiveParam.skill_param_03,
			passiveParam.skill_param_04,
			passiveParam.skill_param_05,
			passiveParam.skill_param_06,
			passiveParam.skill_param_07,
			passiveParam.skill_param_08,
			passiveParam.skill_param_09,
			passiveParam.skill_param_10,
			passiveParam.skill_param_11,
			passiveParam.skill_param_12,
			passiveParam.skill_param_13,
			passiveParam.skill_param_14,
			passiveParam.skill_param_15
		};

		// Nothing clamps the result, so a stored value that converts above 1.0 comes out as a
		// negative cut.
		int rate = param[0];
		// As with the element and kind cuts, the stored value is the share of damage that remains,
		// so the cut rate handed back is its complement. For example, 80 (0.8) gives a 0.2 cut.
		retValue = 1.0f - GetDBRevisionValue(rate);

		return retValue;
	}

	/// <summary>
	/// パッシブスキルチェック群（移動後回復）
	/// </summary>
	/// <param name="owner">変更後パッシブスキルオーナー番号</param>
	public static float PassiveChkHealHPMove(ref int owner)
	{
		// Returns the largest move-heal rate found across main passives and then link passives, or
		// 0 when there is none; owner ends on the slot that gave it.
		float retValue = 0.0f;
		if (SceneGoesParam.Instance == null ||
			InGameManager.Instance == null)
		{
			return retValue;
		}

		CharaOnce[] chara = InGameManager.Instance.m_PlayerPartyChara;
		if (chara == null)
		{
			return retValue;
		}

		MasterDataParamChara masterChara = null;
		MasterDataSkillPassive passive = null;
		float tempValue = 0.0f;
		for (int loop = 0; loop < chara.Length; loop++)
		{
			if (chara[loop] == null)
			{
				continue;
			}
			masterChara = chara[loop].m_CharaMasterDataParam;
			if (masterChara == null)
			{
				continue;
			}
			GetMasterDataSkillPassiveChached(masterChara.skill_passive, out passive);
			if (passive == null)
			{
				continue;
			}
			// Any character with a passive of any kind claims owner while it is still -1. When no
			// heal-on-move passive exists, owner can therefore end on a slot whose passive is
			// unrelated. CheckPrePassiveSkill compares this owner against the slot it is testing.
			if (owner == -1)
			{
				owner = loop;
			}
			// Non-matching kinds evaluate to 0, and only a strictly larger value moves owner, so
			// among equal rates the earliest slot keeps it. For example, if slots 1 and 3 both
			// heal 0.1, owner stays at 1.
			tempValue = PassiveHealHPMove(passive);
			if (retValue >= tempValue)
			{
				continue;
			}
			retValue = tempValue;
			owner = loop;
		}

		// The link loop keeps comparing against the main-loop result, so a link passive must beat
		// it strictly to take owner. owner stays a plain slot index with no marker of main versus
		// link.
		for (int loop = 0; loop < chara.Length; loop++)
		{
			if (chara[loop] == null ||
				chara[loop].m_LinkParam == null)
			{
				continue;
			}
			GetMasterDataCharaParamChached(chara[loop].m_LinkParam.m_CharaID, out masterChara);
			if (masterChara == null)
			{
				continue;
			}
			GetMasterDataSkillPassiveChached(masterChara.link_skill_passive, out passive);
			if (passive == null)
			{
				continue;
			}
			if (owner == -1)
			{
				owner = loop;
			}
			tempValue = PassiveHealHPMove(passive);
			if (retValue >= tempValue)
			{
				continue;
			}
			retValue = tempValue;
			owner = loop;
		}

		return retValue;
	}

	/// <summary>
	/// パッシブスキル移動後回復
	/// </summary>
	/// <param name="passiveParam">パッシブスキルパラメータ</param>
	/// <returns>補正値</returns>
	public static float PassiveHealHPMove(MasterDataSkillPassive passiveParam)
	{
		float retValue = 0.0f;

		// Returns the converted param[0] as the heal rate for a HEAL_MOVE passive, and 0 for null
		// or any other kind. That 0 lets the check loops skip unrelated passives by comparison
		// alone.
		if (passiveParam == null ||
			passiveParam.skill_type != (int)ESKILLPASSIVE_KIND.HEAL_MOVE)
		{
			return retValue;
		}

		int[] param =
		{
			passiveParam.skill_param_00,
			passiveParam.skill_param_01,
			passiveParam.skill_param_02,
			passiveParam.skill_param_03,
			passiveParam.skill_param_04,
			passiveParam.skill_param_05,
			passiveParam.skill_param_06,
			passiveParam.skill_param_07,
			passiveParam.skill_param_08,
			passiveParam.skill_param_09,
			passiveParam.skill_param_10,
			passiveParam.skill_param_11,
			passiveParam.skill_param_12,
			passiveParam.skill_param_13,
			passiveParam.skill_param_14,
			passiveParam.skill_param_15
		};

		int rate = param[0];
		retValue = GetDBRevisionValue(rate);

		return retValue;
	}

	/// <summary>
	/// パッシブスキルチェック群（戦闘後回復）
	/// </summary>
	/// <param name="owner">変更後パッシブスキルオーナー番号</param>
	public static float PassiveChkHealHPBattle(ref int owner)
	{
		// Uses the same selection as PassiveChkHealHPMove, but for HEAL_BATTLE passives. It also
		// requires BattleManager.Instance to exist, but does not require an active battle.
		float retValue = 0.0f;
		if (SceneGoesParam.Instance == null ||
			InGameManager.Instance == null ||
			BattleManager.Instance == null)
		{
			return retValue;
		}

		CharaOnce[] chara = InGameManager.Instance.m_PlayerPartyChara;
		if (chara == null)
		{
			return retValue;
		}

		MasterDataParamChara masterChara = null;
		MasterDataSkillPassive passive = null;
		float tempValue = 0.0f;
		for (int loop = 0; loop < chara.Length; loop++)
		{
			if (chara[loop] == null)
			{
				continue;
			}
			masterChara = chara[loop].m_CharaMasterDataParam;
			if (masterChara == null)
			{
				continue;
			}
			GetMasterDataSkillPassiveChached(masterChara.skill_passive, out passive);
			if (passive == null)
			{
				continue;
			}
			// As in the move-heal check, the first slot with any passive claims a -1 owner before
			// its value is compared.
			if (owner == -1)
			{
				owner = loop;
			}
			tempValue = PassiveHealHPBattle(passive);
			if (retValue >= tempValue)
			{
				continue;
			}
			retValue = tempValue;
			owner = loop;
		}

		for (int loop = 0; loop < chara.Length; loop++)
		{
			if (chara[loop] == null ||
				chara[loop].m_LinkParam == null)
			{
				continue;
			}
			GetMasterDataCharaParamChached(chara[loop].m_LinkParam.m_CharaID, out masterChara);
			if (masterChara == null)
			{
				continue;
			}
			GetMasterDataSkillPassiveChached(masterChara.link_skill_passive, out passive);
			if (passive == null)
			{
				continue;
			}
			if (owner == -1)
			{
				owner = loop;
			}
			tempValue = PassiveHealHPBattle(passive);
			if (retValue >= tempValue)
			{
				continue;
			}
			retValue = tempValue;
			owner = loop;
		}

		return retValue;
	}

	/// <summary>
	/// パッシブスキル戦闘後回復
	/// </summary>
	/// <param name="passiveParam">パッシブスキルパラメータ</param>
	/// <returns>補正値</returns>
	public static float PassiveHealHPBattle(MasterDataSkillPassive passiveParam)
	{
		float retValue = 0.0f;

		// Returns the converted param[0] for a HEAL_BATTLE passive and 0 for null or any other
		// kind.
		if (passiveParam == null ||
			passiveParam.skill_type != (int)ESKILLPASSIVE_KIND.HEAL_BATTLE)
		{
			return retValue;
		}

		int[] param =
		{
			passiveParam.skill_param_00,
			passiveParam.skill_param_01,
			passiveParam.skill_param_02,
			passiveParam.skill_param_03,
			passiveParam.skill_param_04,
			passiveParam.skill_param_05,
			passiveParam.skill_param_06,
			passiveParam.skill_param_07,
			passiveParam.skill_param_08,
			passiveParam.skill_param_09,
			passiveParam.skill_param_10,
			passiveParam.skill_param_11,
			passiveParam.skill_param_12,
			passiveParam.skill_param_13,
			passiveParam.skill_param_14,
			passiveParam.skill_param_15
		};

		int rate = param[0];
		retValue = GetDBRevisionValue(rate);

		return retValue;
	}

	/// <summary>
	/// パッシブスキルチェック群（攻撃表示変更）
	/// </summary>
	/// <param name="aPassiveID">攻撃表示用パッシブスキルID</param>
	public static bool CheckPrePassiveSkill(ref uint[] aPassiveID, ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE)
	{
		// Fills aPassiveID for each party slot with the passive fix_id to show for that slot, or 0
		// where there is none, and returns true when at least one id was written. skillType
		// selects main passives or link passives for the whole call.
		bool retValue = false;
		if (InGameManager.Instance == null ||
			InGameManager.Instance.m_PlayerPartyChara == null)
		{
			return retValue;
		}

		CharaOnce[] chara;
		MasterDataParamChara masterChara = null;
		MasterDataSkillPassive passive = null;
		// owner holds, for each slot, the slot chosen for display. It has five entries, and
		// aPassiveID is written at the same five indices, so aPassiveID needs at least five
		// entries.
		int[] owner = new int[5];

		chara = InGameManager.Instance.m_PlayerPartyChara;
		if (chara == null)
		{
			return retValue;
		}

		for (int loop = 0; loop < chara.Length; loop++)
		{
			// Each visited slot starts at -1, which the party-wide checks below treat as not yet
			// owned.
			owner[loop] = -1;
			if (chara[loop] == null ||
				chara[loop].m_bHasCharaMasterDataParam == false)
			{
				continue;
			}

			switch (skillType)
			{
				case ESKILLTYPE.ePASSIVE:
					masterChara = chara[loop].m_CharaMasterDataParam;
					if (masterChara == null)
					{
						continue;
					}
					GetMasterDataSkillPassiveChached(masterChara.skill_passive, out passive);
					if (passive == null)
					{
						continue;
					}
					// The slot's own passive kind decides which party-wide check runs. Each check
					// writes the winning slot for that kind into owner[loop], and the rate or
					// element it returns is discarded.
					switch (passive.skill_type)
					{
						// 移動後HP回復
						case (int)ESKILLPASSIVE_KIND.HEAL_MOVE:
							PassiveChkHealHPMove(ref owner[loop]);
							break;
						// 戦闘後HP回復
						case (int)ESKILLPASSIVE_KIND.HEAL_BATTLE:
							PassiveChkHealHPBattle(ref owner[loop]);
							break;
						// 手札5枚目の属性固定化
						case (int)ESKILLPASSIVE_KIND.FIX_HAND:
							// The element argument does not matter here; only the owner result is
							// used.
							PassiveChkChangeHandElem(0, ref owner[loop]);
							break;
						// 足場（ダメージ増加）
						case (int)ESKILLPASSIVE_KIND.DMG_ADD_FLOOR:
							PassiveChkDamageUPFloorPanel(ref owner[loop], ESKILLTYPE.ePASSIVE, 0);
							break;
						// 属性種類数（ダメージ増加）
						case (int)ESKILLPASSIVE_KIND.DMG_ADD_ELEM_COUNT:
							PassiveChkDamageUPElemNum(ref owner[loop], ESKILLTYPE.ePASSIVE, 0);
							break;
						// 手札数（ダメージ増加）
						case (int)ESKILLPASSIVE_KIND.DMG_ADD_HAND_COUNT:
							PassiveChkDamageUPHandsNum(ref owner[loop], ESKILLTYPE.ePASSIVE, 0);
							break;
						// Kinds with no check here, including DMG_ADD_EXTRA, are marked -1.
						default:
							owner[loop] = -1;
							break;
					}
					break;
				case ESKILLTYPE.eLINKPASSIVE:
					if (chara[loop].m_LinkParam == null)
					{
						continue;
					}
					GetMasterDataCharaParamChached(chara[loop].m_LinkParam.m_CharaID, out masterChara);
					if (masterChara == null)
					{
						continue;
					}
					GetMasterDataSkillPassiveChached(masterChara.link_skill_passive, out passive);
					if (passive == null)
					{
						continue;
					}
					switch (passive.skill_type)
					{
						// 移動後HP回復
						case (int)ESKILLPASSIVE_KIND.HEAL_MOVE:
							PassiveChkHealHPMove(ref owner[loop]);
							break;
						// 戦闘後HP回復
						case (int)ESKILLPASSIVE_KIND.HEAL_BATTLE:
							PassiveChkHealHPBattle(ref owner[loop]);
							break;
						// 手札5枚目の属性固定化
						case (int)ESKILLPASSIVE_KIND.FIX_HAND:
							PassiveChkChangeHandElem(0, ref owner[loop]);
							break;
						// 足場（ダメージ増加）
						case (int)ESKILLPASSIVE_KIND.DMG_ADD_FLOOR:
							// For link passives, the link character's fix_id is passed as the unit
							// id, so the check evaluates only that one link passive instead of
							// scanning the party.
							PassiveChkDamageUPFloorPanel(ref owner[loop], ESKILLTYPE.eLINKPASSIVE, masterChara.fix_id);
							break;
						// 属性種類数（ダメージ増加）
						case (int)ESKILLPASSIVE_KIND.DMG_ADD_ELEM_COUNT:
							PassiveChkDamageUPElemNum(ref owner[loop], ESKILLTYPE.eLINKPASSIVE, masterChara.fix_id);
							break;
						// 手札数（ダメージ増加）
						case (int)ESKILLPASSIVE_KIND.DMG_ADD_HAND_COUNT:
							PassiveChkDamageUPHandsNum(ref owner[loop], ESKILLTYPE.eLINKPASSIVE, masterChara.fix_id);
							break;
						default:
							owner[loop] = -1;
							break;
					}
					break;
			}

			// After this switch, owner[loop] is always -1 or loop. Heal and hand-fix kinds survive
			// only when the party-wide winner is this same slot, while damage-up kinds are forced
			// onto this slot whoever won. For example, if slots 2 and 4 both heal on move and slot
			// 4 heals more, slot 2 gets -1 and slot 4 keeps 4.
			switch (passive.skill_type)
			{
				case (int)ESKILLPASSIVE_KIND.HEAL_MOVE:
				case (int)ESKILLPASSIVE_KIND.HEAL_BATTLE:
				case (int)ESKILLPASSIVE_KIND.FIX_HAND:
					if (owner[loop] != loop)
					{
						// 自パーティのきせき（回復・属性固定化）に限り発動
						owner[loop] = -1;
					}
					break;
				case (int)ESKILLPASSIVE_KIND.DMG_ADD_FLOOR:
				case (int)ESKILLPASSIVE_KIND.DMG_ADD_ELEM_COUNT:
				case (int)ESKILLPASSIVE_KIND.DMG_ADD_HAND_COUNT:
				// DMG_ADD_EXTRA arrives with -1 from the default branch above and is set back to
				// its own slot here.
				case (int)ESKILLPASSIVE_KIND.DMG_ADD_EXTRA:
					if (owner[loop] != loop)
					{
						// 自パーティのきせき（ダメージ増加）は攻撃スキル発動時のみ
						owner[loop] = loop;
					}
					break;
				default:
					break;
			}
		}

		// Every visited slot's owner is -1 or the slot itself, so chara[owner[loop]] is the same
		// character as chara[loop]. The passive is looked up again because passive still holds
		// whatever the first loop last read.
		for (int loop = 0; loop < owner.Length; loop++)
		{
			aPassiveID[loop] = 0;
			if (owner[loop] == -1 ||
				chara[owner[loop]] == null ||
				chara[owner[loop]].m_bHasCharaMasterDataParam == false)
			{
				continue;
			}

			switch (skillType)
			{
				case ESKILLTYPE.ePASSIVE:
					masterChara = chara[owner[loop]].m_CharaMasterDataParam;
					if (masterChara == null)
					{
						continue;
					}
					GetMasterDataSkillPassiveChached(masterChara.skill_passive, out passive);
					if (passive == null)
					{
						continue;
					}
					break;
				case ESKILLTYPE.eLINKPASSIVE:
					GetMasterDataCharaParamChached(chara[loop].m_LinkParam.m_CharaID, out masterChara);
					if (masterChara == null)
					{
						continue;
					}
					GetMasterDataSkillPassiveChached(masterChara.link_skill_passive, out passive);
					if (passive == null)
					{
						continue;
					}
					break;
			}

			// The id shown is the fix_id of the passive record, not of the character.
			aPassiveID[loop] = passive.fix_id;
			retValue = true;
		}

		return retValue;
	}

	/// <summary>
	/// パッシブスキルチェック（追加攻撃）
	/// </summary>
	/// <returns>発動フラグ</returns>
	public static bool PassiveChkFollowAttack(ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE)
	{
		// Returns true as soon as one party member's main passive, or link passive for
		// eLINKPASSIVE, is FOLLOW_ATK, and only while a battle is active. Any other skillType
		// returns false.
		bool retValue = false;

		if (BattleManager.Instance == null ||
			InGameManager.Instance == null ||
			BattleManager.Instance.m_BattleActive == false)
		{
			return retValue;
		}

		CharaOnce[] chara = InGameManager.Instance.m_PlayerPartyChara;
		if (chara == null)
		{
			return retValue;
		}

		MasterDataParamChara masterChara = null;
		MasterDataSkillPassive passive = null;

		switch (skillType)
		{
			case ESKILLTYPE.ePASSIVE:
				for (int loop = 0; loop < chara.Length; loop++)
				{
					if (chara[loop] == null)
					{
						continue;
					}
					masterChara = chara[loop].m_CharaMasterDataParam;
					if (masterChara == null)
					{
						continue;
					}
					GetMasterDataSkillPassiveChached(masterChara.skill_passive, out passive);
					if (passive == null)
					{
						continue;
					}
					if (passive.skill_type != (int)ESKILLPASSIVE_KIND.FOLLOW_ATK)
					{
						continue;
					}
					// This break leaves only the for loop; the switch's own break follows it.
					retValue = true;
					break;
				}
				break;
			case ESKILLTYPE.eLINKPASSIVE:
				for (int loop = 0; loop < chara.Length; loop++)
				{
					if (chara[loop] == null ||
						chara[loop].m_LinkParam == null)
					{
						continue;
					}
					GetMasterDataCharaParamChached(chara[loop].m_LinkParam.m_CharaID, out masterChara);
					if (masterChara == null)
					{
						continue;
					}
					GetMasterDataSkillPassiveChached(masterChara.link_skill_passive, out passive);
					if (passive == null)
					{
						continue;
					}
					if (passive.skill_type != (int)ESKILLPASSIVE_KIND.FOLLOW_ATK)
					{
						continue;
					}
					retValue = true;
					break;
				}
				break;
		}

		return retValue;
	}

	/// <summary>
	/// パッシブスキルチェック（追加攻撃）
	/// </summary>
	/// <returns>ダメージ値</returns>
	public static int GetPassiveDamageFollow(
		CharaOnce chara,
		CharaOnce target,
		int nAilmentID,
		ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE
	)
	{
		// Computes chara's follow-up hit damage against target as a product of attack power, the
		// passive's rate, element affinity, leader skills, passive and link-passive damage-ups and
		// ailment offence rates. Returns 0 when either character is missing, when chara lacks
		// master data, or when the chosen passive is not FOLLOW_ATK.
		if (chara == null ||
			target == null)
		{
			return 0;
		}

		float romRate = 1.0f;
		if (chara.m_bHasCharaMasterDataParam == false)
		{
			return 0;
		}
		MasterDataSkillPassive passive = null;

		switch (skillType)
		{
			case ESKILLTYPE.ePASSIVE:
				GetMasterDataSkillPassiveChached(chara.m_CharaMasterDataParam.skill_passive, out passive);
				break;
			case ESKILLTYPE.eLINKPASSIVE:
				if (chara.m_LinkParam == null)
				{
					return 0;
				}
				MasterDataParamChara masterChara = null;
				GetMasterDataCharaParamChached(chara.m_LinkParam.m_CharaID, out masterChara);
				if (masterChara == null)
				{
					return 0;
				}
				GetMasterDataSkillPassiveChached(masterChara.link_skill_passive, out passive);
				break;
		}

		if (passive == null ||
			passive.skill_type != (int)ESKILLPASSIVE_KIND.FOLLOW_ATK)
		{
			return 0;
		}

		int[] param =
		{
			passive.skill_param_00,
			passive.skill_param_01,
			passive.skill_param_02,
			passive.skill_param_03,
			passive.skill_param_04,
			passive.skill_param_05,
			passive.skill_param_06,
			passive.skill_param_07,
			passive.skill_param_08,
			passive.skill_param_09,
			passive.skill_param_10,
			passive.skill_param_11,
			passive.skill_param_12,
			passive.skill_param_13,
			passive.skill_param_14,
			passive.skill_param_15
		};

		// param[1] is the damage rate. param[0] is the attack element, which is later matched
		// against the target's element in GetSkillElementRate.
		int rate = param[1];
		romRate = GetDBRevisionValue(rate);

		// Leader damage rates are read for slot 0 and for slot MAX_PLAYER_CHARA_SLOT - 1, each
		// through both the plain and the condition-based variant, and all four are multiplied
		// together.
		float skillLaederRate = 1.0f;
		skillLaederRate = AvoidErrorMultiple(
			skillLaederRate,
			GetLeaderSkillDamageRate(0, chara, (int)ESKILLTYPE.ePASSIVE)
		);
		skillLaederRate = AvoidErrorMultiple(
			skillLaederRate,
			GetLeaderSkillDamageRate(GlobalDefine.MAX_PLAYER_CHARA_SLOT - 1, chara, (int)ESKILLTYPE.ePASSIVE)
		);
		skillLaederRate = AvoidErrorMultiple(
			skillLaederRate,
			GetLeaderSkillDamageRateCondition(0)
		);
		skillLaederRate = AvoidErrorMultiple(
			skillLaederRate,
			GetLeaderSkillDamageRateCondition(GlobalDefine.MAX_PLAYER_CHARA_SLOT - 1)
		);
		// owner is shared scratch for the three damage-up checks and affects only which slot they
		// record, not the rates they return. For ePASSIVE those checks scan the whole party, not
		// only chara, and return 1.0 when nothing triggers, leaving the product unchanged.
		int owner = -1;

		float passiveSkillRate = 1.0f;
		passiveSkillRate = AvoidErrorMultiple(
			passiveSkillRate,
			PassiveChkSkillDamageRate(chara, (int)ESKILLTYPE.ePASSIVE, ESKILLTYPE.ePASSIVE)
		);
		passiveSkillRate = AvoidErrorMultiple(
			passiveSkillRate,
			PassiveChkKindKillerAtk(chara, ESKILLTYPE.ePASSIVE)
		);
		passiveSkillRate = AvoidErrorMultiple(
			passiveSkillRate,
			PassiveChkDamageUPFloorPanel(ref owner, ESKILLTYPE.ePASSIVE, 0)
		);
		passiveSkillRate = AvoidErrorMultiple(
			passiveSkillRate,
			PassiveChkDamageUPElemNum(ref owner, ESKILLTYPE.ePASSIVE, 0)
		);
		passiveSkillRate = AvoidErrorMultiple(
			passiveSkillRate,
			PassiveChkDamageUPHandsNum(ref owner, ESKILLTYPE.ePASSIVE, 0)
		);

		float linkPassiveSkillLate = 1.0f;
		uint linkCharaID = 0;
		// The link-passive damage-ups use chara's own link character id; without a link, the id
		// passed is 0.
		if (chara.m_LinkParam != null)
		{
			linkCharaID = chara.m_LinkParam.m_CharaID;
		}
		linkPassiveSkillLate = AvoidErrorMultiple(
			linkPassiveSkillLate,
			PassiveChkSkillDamageRate(chara, (int)ESKILLTYPE.ePASSIVE, ESKILLTYPE.eLINKPASSIVE)
		);
		linkPassiveSkillLate = AvoidErrorMultiple(
			linkPassiveSkillLate,
			PassiveChkKindKillerAtk(chara, ESKILLTYPE.eLINKPASSIVE)
		);
		linkPassiveSkillLate = AvoidErrorMultiple(
			linkPassiveSkillLate,
			PassiveChkDamageUPFloorPanel(ref owner, ESKILLTYPE.eLINKPASSIVE, linkCharaID)
		);
		linkPassiveSkillLate = AvoidErrorMultiple(
			linkPassiveSkillLate,
			PassiveChkDamageUPElemNum(ref owner, ESKILLTYPE.eLINKPASSIVE, linkCharaID)
		);
		linkPassiveSkillLate = AvoidErrorMultiple(
			linkPassiveSkillLate,
			PassiveChkDamageUPHandsNum(ref owner, ESKILLTYPE.eLINKPASSIVE, linkCharaID)
		);

		float statusAilmentRate = 1.0f;
		// The incoming nAilmentID is overwritten with the party's current ailment value, so the
		// argument has no effect on the result.
		nAilmentID = InGameManager.Instance.m_PlayerPartyCharaAilment;
		statusAilmentRate = AvoidErrorMultiple(
			statusAilmentRate,
			StatusAilmentUtil.GetOffenceRate(nAilmentID)
		);
		statusAilmentRate = AvoidErrorMultiple(
			statusAilmentRate,
			StatusAilmentUtil.GetOffenceElementRate(nAilmentID, chara.m_CharaMasterDataParam.element)
		);
		statusAilmentRate = AvoidErrorMultiple(
			statusAilmentRate,
			StatusAilmentUtil.GetOffenceKindRate(nAilmentID, chara.kind)
		);
		statusAilmentRate = AvoidErrorMultiple(
			statusAilmentRate,
			StatusAilmentUtil.GetOffenceKindRate(nAilmentID, chara.kind_sub)
		);

		float charaPow = chara.m_CharaPow;
		// For example, a fire follow-up (param[0] is FIRE) against a wood target gives 2.0, and
		// against a water target gives 0.5.
		float elementRate = GetSkillElementRate(param[0], target.m_CharaMasterDataParam.element);

		// The factors are folded in one at a time starting from 1.0. With charaPow 1000, a rate
		// that converts to 1.5, fire against wood and every other factor at 1.0, they come to
		// 3000.
		float hitDamage = 1.0f;
		hitDamage = AvoidErrorMultiple(hitDamage, charaPow);
		hitDamage = AvoidErrorMultiple(hitDamage, romRate);
		hitDamage = AvoidErrorMultiple(hitDamage, elementRate);
		hitDamage = AvoidErrorMultiple(hitDamage, skillLaederRate);
		hitDamage = AvoidErrorMultiple(hitDamage, passiveSkillRate);
		hitDamage = AvoidErrorMultiple(hitDamage, linkPassiveSkillLate);
		hitDamage = AvoidErrorMultiple(hitDamage, statusAilmentRate);

		// The cast truncates toward zero, so 1234.9 becomes 1234.
		return (int)hitDamage;
	}

	/// <summary>
	/// パッシブスキルチェック（属性入替）
	/// </summary>
	/// <param name="element_hand">変更前属性ID</param>
	/// <param name="owner">変更後パッシブスキルオーナー番号</param>
	/// <returns>変更後属性ID</returns>
	public static int PassiveChkChangeHandElem(int element_hand, ref int owner)
	{
		// Returns element_hand, replaced by the first FIX_HAND passive whose source element
		// matches. Main passives are tried before link passives, and the first FIX_HAND found
		// stops the search even when it does not change this element.
		int retValue = element_hand;
		if (InGameManager.Instance == null ||
			Singleton<BattleManager>.Instance == null)
		{
			return retValue;
		}

		CharaOnce[] chara = InGameManager.Instance.m_PlayerPartyChara;
		if (chara == null)
		{
			return retValue;
		}

		MasterDataParamChara masterChara = null;
		MasterDataSkillPassive passive = null;
		bool skillFlag = false;

		for (int loop = 0; loop < chara.Length; loop++)
		{
			if (chara[loop] == null)
			{
				continue;
			}
			masterChara = chara[loop].m_CharaMasterDataParam;
			if (masterChara == null)
			{
				continue;
			}
			GetMasterDataSkillPassiveChached(masterChara.skill_passive, out passive);
			if (passive == null)
			{
				continue;
			}
			// retValue is fed back in, but the loop stops at the first FIX_HAND, so at most one
			// passive can rewrite it.
			retValue = PassiveChangeHandElem(passive, retValue, ref skillFlag);
			// owner is set only when a FIX_HAND passive is found. Unlike the link loop below, the
			// main loop leaves a -1 owner untouched otherwise.
			if (skillFlag == true)
			{
				owner = loop;
				break;
			}
		}
		// Link passives are consulted only when no main passive is FIX_HAND.
		if (skillFlag == false)
		{
			for (int loop = 0; loop < chara.Length; loop++)
			{
				if (chara[loop] == null ||
					chara[loop].m_LinkParam == null)
				{
					continue;
				}
				GetMasterDataCharaParamChached(chara[loop].m_LinkParam.m_CharaID, out masterChara);
				if (masterChara == null)
				{
					continue;
				}
				GetMasterDataSkillPassiveChached(masterChara.link_skill_passive, out passive);
				if (passive == null)
				{
					continue;
				}
				// Here any link passive claims a -1 owner, so owner can end on a slot without
				// FIX_HAND when none exists.
				if (owner == -1)
				{
					owner = loop;
				}
				retValue = PassiveChangeHandElem(passive, retValue, ref skillFlag);
				if (skillFlag == true)
				{
					owner = loop;
					break;
				}
			}
		}

		return retValue;
	}

	/// <summary>
	/// パッシブスキル属性入替
	/// </summary>
	/// <param name="passiveParam">パッシブスキルパラメータ</param>
	/// <param name="element_hand">変更前属性ID</param>
	/// <param name="skillFlag">参照フラグ</param>
	/// <returns>変更後属性ID</returns>
	private static int PassiveChangeHandElem(MasterDataSkillPassive passiveParam, int element_hand, ref bool skillFlag)
	{
		int retValue = element_hand;
		if (passiveParam == null ||
			passiveParam.skill_type != (int)ESKILLPASSIVE_KIND.FIX_HAND)
		{
			return retValue;
		}

		int[] param =
		{
			passiveParam.skill_param_00,
			passiveParam.skill_param_01,
			passiveParam.skill_param_02,
			passiveParam.skill_param_03,
			passiveParam.skill_param_04,
			passiveParam.skill_param_05,
			passiveParam.skill_param_06,
			passiveParam.skill_param_07,
			passiveParam.skill_param_08,
			passiveParam.skill_param_09,
			passiveParam.skill_param_10,
			passiveParam.skill_param_11,
			passiveParam.skill_param_12,
			passiveParam.skill_param_13,
			passiveParam.skill_param_14,
			passiveParam.skill_param_15
		};

		// param[0] is the element to replace and param[1] is its replacement. With 2 and 4, a hand
		// element of 2 becomes 4 and a 3 stays 3.
		if (retValue == param[0])
		{
			retValue = param[1];
		}
		// skillFlag is raised for every FIX_HAND passive, matched or not, and that is what ends
		// the caller's search.
		skillFlag = true;

		return retValue;
	}

	/// <summary>
	/// パッシブスキルチェック（足場）
	/// </summary>
	/// <param name="owner">変更後ダメージUPオーナー</param>
	/// <returns>補正率</returns>
	public static float PassiveChkDamageUPFloorPanel(ref int owner, ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE, uint linkUnitID = 0)
	{
		// Returns a damage multiplier from floor-panel passives. The result is 1.0 unless a battle
		// is active and some evaluated passive met its step threshold; then it is the chosen rate
		// itself. ePASSIVE takes the best rate across the party's main passives, and eLINKPASSIVE
		// evaluates only the link passive of the character that linkUnitID names.
		float retValue = 1.0f;

		if (SceneGoesParam.Instance == null ||
			InGameManager.Instance == null ||
			Singleton<BattleManager>.Instance == null)
		{
			return retValue;
		}

		MasterDataParamChara masterChara = null;
		MasterDataSkillPassive passive = null;
		float tempValue = 0.0f;
		bool skillFlag = false;
		FieldsStatus fieldStatus;

		// FieldsStatus is a struct passed by ref, so every field is zeroed first to make it
		// definitely assigned before the GetFieldsStatusChached call.
		fieldStatus.m_PanelItem = 0;
		fieldStatus.m_PanelItemTotal = 0;
		fieldStatus.m_PanelCount = 0;
		fieldStatus.m_PanelTotal = 0;
		fieldStatus.m_Money = 0;
		fieldStatus.m_MoneyTotal = 0;
		GetFieldsStatusChached(ref fieldStatus);

		switch (skillType)
		{
			case ESKILLTYPE.ePASSIVE:
				CharaOnce[] chara = InGameManager.Instance.m_PlayerPartyChara;
				float passiveValue = 0.0f;
				if (chara == null)
				{
					return retValue;
				}

				for (int loop = 0; loop < chara.Length; loop++)
				{
					if (chara[loop] == null)
					{
						continue;
					}
					masterChara = chara[loop].m_CharaMasterDataParam;
					if (masterChara == null)
					{
						continue;
					}
					GetMasterDataSkillPassiveChached(masterChara.skill_passive, out passive);
					if (passive == null)
					{
						continue;
					}
					// As in the heal checks, the first slot with any passive claims a -1 owner,
					// and a later slot takes it only with a strictly larger rate.
					if (owner == -1)
					{
						owner = loop;
					}
					passiveValue = PassiveDamageUPFloorPanel(passive, fieldStatus.m_PanelCount, ref skillFlag);
					if (tempValue >= passiveValue)
					{
						continue;
					}
					tempValue = passiveValue;
					owner = loop;
				}
				break;
			case ESKILLTYPE.eLINKPASSIVE:
				GetMasterDataCharaParamChached(linkUnitID, out masterChara);
				if (masterChara == null)
				{
					return retValue;
				}
				GetMasterDataSkillPassiveChached(masterChara.link_skill_passive, out passive);
				if (passive == null)
				{
					return retValue;
				}
				tempValue = PassiveDamageUPFloorPanel(passive, fieldStatus.m_PanelCount, ref skillFlag);
				break;
		}

		// Outside a battle, or when no passive triggered, the neutral 1.0 is returned. Otherwise
		// the result equals tempValue, so the stored rate is a full multiplier, not an increment.
		if (Singleton<BattleManager>.Instance.m_BattleActive && skillFlag)
		{
			retValue = AvoidErrorMultiple(retValue, tempValue);
		}

		return retValue;
	}

	/// <summary>
	/// パッシブスキル足場ダメージアップ
	/// </summary>
	/// <param name="passiveParam">パッシブスキルパラメータ</param>
	/// <param name="panelCnt">踏んだ歩の数</param>
	/// <param name="skillFlag">参照フラグ</param>
	/// <returns>補正値</returns>
	private static float PassiveDamageUPFloorPanel(MasterDataSkillPassive passiveParam, uint panelCnt, ref bool skillFlag)
	{
		float retValue = 0.0f;
		if (passiveParam == null ||
			passiveParam.skill_type != (int)ESKILLPASSIVE_KIND.DMG_ADD_FLOOR)
		{
			return retValue;
		}

		int[] param =
		{
			passiveParam.skill_param_00,
			passiveParam.skill_param_01,
			passiveParam.skill_param_02,
			passiveParam.skill_param_03,
			passiveParam.skill_param_04,
			passiveParam.skill_param_05,
			passiveParam.skill_param_06,
			passiveParam.skill_param_07,
			passiveParam.skill_param_08,
			passiveParam.skill_param_09,
			passiveParam.skill_param_10,
			passiveParam.skill_param_11,
			passiveParam.skill_param_12,
			passiveParam.skill_param_13,
			passiveParam.skill_param_14,
			passiveParam.skill_param_15
		};

		// param[0] is the step threshold, param[1] the base rate, param[2] the steps per increment
		// and param[3] the rate added per increment.
		int nNum = param[0];
		// 規定の歩数に満たない場合は発動しない
		if (Singleton<BattleManager>.Instance.m_BattleActive && panelCnt < nNum)
		{
			return retValue;
		}

		int incDivNum = param[2];
		int incCount = 0;	// 増加数
		// A zero or negative param[2] turns the increment off. Integer division drops partial
		// steps: a threshold of 10, 5 steps per increment and 22 steps give (22 - 10) / 5 = 2.
		if (incDivNum > 0)
		{
			incCount = ((int)panelCnt - nNum) / incDivNum;
		}

		float rate = GetDBRevisionValue(param[1]);
		float incRate = GetDBRevisionValue(param[3]);	// 増加率

		// If param[1] converts to 1.2 and param[3] to 0.1, two increments give 1.2 + 0.2 = 1.4.
		incRate = incRate * incCount;	// 増加率適用
		retValue = rate + incRate;

		skillFlag = true;
		// Outside a battle the threshold check is skipped, so fewer steps than param[0] make
		// incCount negative; for example, 3 steps against 10 with 5 per increment give -1. The
		// floor at 0 keeps the result from dropping below zero.
		if (retValue <= 0.0f)
		{
			retValue = 0.0f;
		}

		return retValue;
	}

	/// <summary>
	/// パッシブスキルチェック（属性数）
	/// </summary>
	/// <param name="owner">変更後ダメージUPオーナー</param>
	/// <returns>補正率</returns>
	public static float PassiveChkDamageUPElemNum(ref int owner, ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE, uint linkUnitID = 0)
	{
		// Uses the same selection and 1.0 default as the floor check, but its condition is how
		// many elements are marked active in m_ActiveSkillElement.
		float retValue = 1.0f;

		if (Singleton<BattleManager>.Instance == null ||
			InGameManager.Instance == null)
		{
			return retValue;
		}

		bool[] activeSkillElement = Singleton<BattleManager>.Instance.m_ActiveSkillElement;
		if (activeSkillElement == null)
		{
			return retValue;
		}

		MasterDataParamChara masterChara = null;
		MasterDataSkillPassive passive = null;
		float tempValue = 0.0f;
		bool skillFlag = false;
		int nNum = 0;

		// Counts true entries while skipping the ALL index; for example, fire, water and ALL
		// marked gives a count of 2.
		for (int loop = 0; loop < activeSkillElement.Length; loop++)
		{
			if (loop == (int)MasterDataDefineLabel.ElementType.ALL)
			{
				// お稲荷様は属性を持たないため除外する
				continue;
			}
			if (activeSkillElement[loop])
			{
				nNum++;
			}
		}

		switch (skillType)
		{
			case ESKILLTYPE.ePASSIVE:
				CharaOnce[] chara = InGameManager.Instance.m_PlayerPartyChara;
				float passiveValue = 0.0f;
				if (chara == null)
				{
					return retValue;
				}

				for (int loop = 0; loop < chara.Length; loop++)
				{
					if (chara[loop] == null)
					{
						continue;
					}
					masterChara = chara[loop].m_CharaMasterDataParam;
					if (masterChara == null)
					{
						continue;
					}
					GetMasterDataSkillPassiveChached(masterChara.skill_passive, out passive);
					if (passive == null)
					{
						continue;
					}
					if (owner == -1)
					{
						owner = loop;
					}
					passiveValue = PassiveDamageUPElemNum(passive, nNum, ref skillFlag);
					if (tempValue >= passiveValue)
					{
						continue;
					}
					tempValue = passiveValue;
					owner = loop;
				}
				break;
			case ESKILLTYPE.eLINKPASSIVE:
				GetMasterDataCharaParamChached(linkUnitID, out masterChara);
				if (masterChara == null)
				{
					return retValue;
				}
				GetMasterDataSkillPassiveChached(masterChara.link_skill_passive, out passive);
				if (passive == null)
				{
					return retValue;
				}
				tempValue = PassiveDamageUPElemNum(passive, nNum, ref skillFlag);
				break;
		}

		if (Singleton<BattleManager>.Instance.m_BattleActive && skillFlag)
		{
			retValue = AvoidErrorMultiple(retValue, tempValue);
		}

		return retValue;
	}

	/// <summary>
	/// パッシブスキル属性数ダメージアップ
	/// </summary>
	/// <param name="passiveParam">パッシブスキルパラメータ</param>
	/// <param name="elemCnt">属性数</param>
	/// <param name="skillFlag">参照フラグ</param>
	/// <returns>補正値</returns>
	private static float PassiveDamageUPElemNum(MasterDataSkillPassive passiveParam, int elemCnt, ref bool skillFlag)
	{
		float retValue = 0.0f;
		if (passiveParam == null ||
			passiveParam.skill_type != (int)ESKILLPASSIVE_KIND.DMG_ADD_ELEM_COUNT)
		{
			return retValue;
		}

		int[] param =
		{
			passiveParam.skill_param_00,
			passiveParam.skill_param_01,
			passiveParam.skill_param_02,
			passiveParam.skill_param_03,
			passiveParam.skill_param_04,
			passiveParam.skill_param_05,
			passiveParam.skill_param_06,
			passiveParam.skill_param_07,
			passiveParam.skill_param_08,
			passiveParam.skill_param_09,
			passiveParam.skill_param_10,
			passiveParam.skill_param_11,
			passiveParam.skill_param_12,
			passiveParam.skill_param_13,
			passiveParam.skill_param_14,
			passiveParam.skill_param_15
		};

		// param[0] is the minimum element count and param[1] the rate. In a battle, 3 active
		// elements against a minimum of 4 return 0 and leave skillFlag down; outside a battle the
		// minimum is ignored.
		if (Singleton<BattleManager>.Instance.m_BattleActive && elemCnt < param[0])
		{
			return retValue;
		}

		retValue = GetDBRevisionValue(param[1]);
		skillFlag = true;

		return retValue;
	}

	/// <summary>
	/// パッシブスキルチェック（手札数）
	/// </summary>
	/// <param name="owner">変更後ダメージUPオーナー</param>
	/// <returns>補正率</returns>
	public static float PassiveChkDamageUPHandsNum(ref int owner, ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE, uint linkUnitID = 0)
	{
		// Follows the same pattern again, with BattleManager's m_AttackFixReqInputNum as the count
		// compared against each passive's minimum.
		float retValue = 1.0f;

		if (Singleton<BattleManager>.Instance == null ||
			InGameManager.Instance == null)
		{
			return retValue;
		}

		MasterDataParamChara masterChara = null;
		MasterDataSkillPassive passive = null;
		float tempValue = 0.0f;
		bool skillFlag = false;
		int fixReqNum = Singleton<BattleManager>.Instance.m_AttackFixReqInputNum;

		switch (skillType)
		{
			case ESKILLTYPE.ePASSIVE:
				CharaOnce[] chara = InGameManager.Instance.m_PlayerPartyChara;
				float passiveValue = 0.0f;
				if (chara == null)
				{
					return retValue;
				}

				for (int loop = 0; loop < chara.Length; loop++)
				{
					if (chara[loop] == null)
					{
						continue;
					}
					masterChara = chara[loop].m_CharaMasterDataParam;
					if (masterChara == null)
					{
						continue;
					}
					GetMasterDataSkillPassiveChached(masterChara.skill_passive, out passive);
					if (passive == null)
					{
						continue;
					}
					if (owner == -1)
					{
						owner = loop;
					}
					passiveValue = PassiveDamageUPHandsNum(passive, fixReqNum, ref skillFlag);
					if (tempValue >= passiveValue)
					{
						continue;
					}
					tempValue = passiveValue;
					owner = loop;
				}
				break;
			case ESKILLTYPE.eLINKPASSIVE:
				GetMasterDataCharaParamChached(linkUnitID, out masterChara);
				if (masterChara == null)
				{
					return retValue;
				}
				GetMasterDataSkillPassiveChached(masterChara.link_skill_passive, out passive);
				if (passive == null)
				{
					return retValue;
				}
				tempValue = PassiveDamageUPHandsNum(passive, fixReqNum, ref skillFlag);
				break;
		}

		if (Singleton<BattleManager>.Instance.m_BattleActive && skillFlag)
		{
			retValue = AvoidErrorMultiple(retValue, tempValue);
		}

		return retValue;
	}

	/// <summary>
	/// パッシブスキル手札数ダメージアップ
	/// </summary>
	/// <param name="passiveParam">パッシブスキルパラメータ</param>
	/// <param name="handNum">手札の枚数</param>
	/// <param name="skillFlag">参照フラグ</param>
	/// <returns>補正値</returns>
	private static float PassiveDamageUPHandsNum(MasterDataSkillPassive passiveParam, int handNum, ref bool skillFlag)
	{
		float retValue = 0.0f;
		if (passiveParam == null ||
			passiveParam.skill_type != (int)ESKILLPASSIVE_KIND.DMG_ADD_HAND_COUNT)
		{
			return retValue;
		}

		int[] param =
		{
			passiveParam.skill_param_00,
			passiveParam.skill_param_01,
			passiveParam.skill_param_02,
			passiveParam.skill_param_03,
			passiveParam.skill_param_04,
			passiveParam.skill_param_05,
			passiveParam.skill_param_06,
			passiveParam.skill_param_07,
			passiveParam.skill_param_08,
			passiveParam.skill_param_09,
			passiveParam.skill_param_10,
			passiveParam.skill_param_11,
			passiveParam.skill_param_12,
			passiveParam.skill_param_13,
			passiveParam.skill_param_14,
			passiveParam.skill_param_15
		};

		// param[0] is the minimum count and param[1] the rate. Outside a battle the minimum is
		// ignored, so the checks can still pick an owner, as CheckPrePassiveSkill uses, while
		// their returned rate stays at 1.0.
		if (Singleton<BattleManager>.Instance.m_BattleActive && handNum < param[0])
		{
			return retValue;
		}

		retValue = GetDBRevisionValue(param[1]);
		skillFlag = true;

		return retValue;
	}

	// 攻撃属性に対する防御属性の倍率を取得する
	// prm -nElementSkill 攻撃属性
	// prm -nElementTarget 防御属性
	public static float GetSkillElementRate(int nElementSkill, int nElementTarget)
	{
		// The table is built on the first call and reused after that. Rows are the attacking
		// element and columns the defending one, and both are sized HEART + 1 so every element up
		// to HEART is a valid index.
		if (m_SkillElementRate == null)
		{
			// 倍率を等倍で初期化しておく
			m_SkillElementRate = new float[(int)(MasterDataDefineLabel.ElementType.HEART + 1)][];
			// Every pair starts at 1.0, so any pair not set below, including same-element hits,
			// stays neutral.
			for (int i = 0; i < m_SkillElementRate.Length; i++)
			{
				m_SkillElementRate[i] = new float[(int)(MasterDataDefineLabel.ElementType.HEART + 1)];
				for (int j = 0; j < m_SkillElementRate[i].Length; j++)
				{
					m_SkillElementRate[i][j] = 1.0f;
				}
			}

			// 抵抗値設定

			m_SkillElementRate[(int)MasterDataDefineLabel.ElementType.FIRE][(int)MasterDataDefineLabel.ElementType.WATER] = 0.5f;	// 苦手
			// Fire, water and wood form a cycle: FIRE against WOOD gives 2.0, and WOOD against
			// FIRE gives 0.5.
			m_SkillElementRate[(int)MasterDataDefineLabel.ElementType.FIRE][(int)MasterDataDefineLabel.ElementType.WOOD] = 2.0f;	// 得意
			m_SkillElementRate[(int)MasterDataDefineLabel.ElementType.WATER][(int)MasterDataDefineLabel.ElementType.WOOD] = 0.5f;	// 苦手
			m_SkillElementRate[(int)MasterDataDefineLabel.ElementType.WATER][(int)MasterDataDefineLabel.ElementType.FIRE] = 2.0f;	// 得意
			m_SkillElementRate[(int)MasterDataDefineLabel.ElementType.WOOD][(int)MasterDataDefineLabel.ElementType.FIRE] = 0.5f;	// 苦手
			m_SkillElementRate[(int)MasterDataDefineLabel.ElementType.WOOD][(int)MasterDataDefineLabel.ElementType.WATER] = 2.0f;	// 得意

			// LIGHT and DARK each deal double damage to the other, and neither takes reduced
			// damage from anything.
			m_SkillElementRate[(int)MasterDataDefineLabel.ElementType.LIGHT][(int)MasterDataDefineLabel.ElementType.DARK] = 2.0f;	// 得意
			m_SkillElementRate[(int)MasterDataDefineLabel.ElementType.DARK][(int)MasterDataDefineLabel.ElementType.LIGHT] = 2.0f;  // 得意
		}

		// Both arguments must lie from 0 to ElementType.HEART+1 minus 1, or indexing throws.
		return m_SkillElementRate[nElementSkill][nElementTarget];
	}
}
