/*
 * Battle helpers for the in-game scene. They turn skill master data into BattleSkillActivity
 * records and fold attack, element, leader, passive, link-passive, ailment and combo rates into
 * damage and heal values through AvoidErrorMultiple. They also check passive effects such as trap
 * passing, boost chances and back-attack rates. Master records come through the
 * GetMasterData...Chached helpers, which return null for an ID of 0, and most checks read party
 * and enemy state from the InGameManager and BattleManager singletons, falling back to a neutral
 * 1, 0, false or null when that state is missing. The later methods count floor panels and money,
 * spawn UI effects, delay BGM, decide when windows and limit break skills may be used, and log
 * turn and damage figures.
 */
using UnityEngine;

public static partial class InGameUtil
{
	/// <summary>
	/// Builds attack damage in two stages. First each rate group starts at 1 and gathers its
	/// factors. Then the base, made of scaled power, fixed power and a share of the target's HP, is
	/// summed, and each group is folded in unless the skill's matching m_skill_chk_atk_* flag
	/// equals 1. The enemy ability rate is applied last without any flag, and the float result is
	/// truncated to int.
	/// </summary>
	public static int GetDamageValue(CharaOnce cLeader, CharaOnce cFriend, CharaOnce cChara, CharaOnce cTarget, BattleEnemy targetParam, bool bBoost, int nAilmentID, int nSkillCount, BattleSkillActivity skillActivity)
	{
		// With no attacker it logs and returns 0 before skillActivity or targetParam are read.
		if (cChara == null)
		{
			Debug.LogError("DamageValue , Owner Is None!");
			return 0;
		}
		float attackPower = 0f;
		float elementRate = 1f;
		float leaderRate = 1f;
		float passiveRate = 1f;
		float linkPassiveRate = 1f;
		float boostRate = 1f;
		float ailmentRate = 1f;
		// The critical multiplier starts at 1.5 and can only grow by the link unit's critical
		// bonus. For example, a critical active skill whose link bonus comes out of
		// GetDBRevisionValue as 0.2 scales attack power by 1.7.
		float criticalRate = 1.5f;
		int skill_elem = skillActivity.m_Element;
		// linkCharaID stays 0 without a link, and the chara lookup returns null for ID 0, so the
		// link critical and boost bonuses then keep their defaults.
		uint linkCharaID = 0U;
		float linkBoostBonus = 0f;
		attackPower = cChara.m_CharaPow;
		if (cChara.m_LinkParam != null)
		{
			linkCharaID = cChara.m_LinkParam.m_CharaID;
		}
		ESKILLTYPE skillType = skillActivity.m_SkillType;
		// Link critical and boost bonuses are gathered only for active and link skills. Every
		// other skill type keeps a 1.5 critical and a plain 1.5 boost.
		if (skillType == ESKILLTYPE.eACTIVE || skillType == ESKILLTYPE.eLINK)
		{
			MasterDataParamChara masterDataParamChara = null;
			InGameUtil.GetMasterDataCharaParamChached(linkCharaID, out masterDataParamChara);
			if (masterDataParamChara != null)
			{
				float linkCriticalBonus = 0f;
				// Each bonus adds the entries for the unit's kind and sub_kind and then passes the
				// sum once through GetDBRevisionValue.
				linkCriticalBonus = CharaLinkUtil.GetLinkUnitBonusRace(masterDataParamChara, masterDataParamChara.kind, 6);
				linkCriticalBonus += CharaLinkUtil.GetLinkUnitBonusRace(masterDataParamChara, masterDataParamChara.sub_kind, 6);
				linkCriticalBonus = InGameUtil.GetDBRevisionValue(linkCriticalBonus);
				criticalRate += linkCriticalBonus;
				linkBoostBonus = CharaLinkUtil.GetLinkUnitBonusRace(masterDataParamChara, masterDataParamChara.kind, 7);
				linkBoostBonus += CharaLinkUtil.GetLinkUnitBonusRace(masterDataParamChara, masterDataParamChara.sub_kind, 7);
				linkBoostBonus = InGameUtil.GetDBRevisionValue(linkBoostBonus);
			}
		}
		// Critical scales attackPower itself, so it only affects the m_skill_power part of the
		// base. The flat m_skill_power_fix and the target-HP share added below are not raised by a
		// critical.
		if (skillActivity.m_bCritical)
		{
			attackPower *= criticalRate;
		}
		if (cTarget != null)
		{
			// Without a target character the element rate stays 1.
			elementRate = InGameUtil.GetSkillElementRate(skill_elem, cTarget.m_CharaMasterDataParam.element);
		}
		// With boost the factor is 1.5 plus the link boost bonus, for example 1.5 + 0.1 = 1.6.
		// Without boost it is exactly 1 and the bonus is ignored.
		boostRate = (bBoost ? (1.5f + linkBoostBonus) : 1f);
		leaderRate = InGameUtil.AvoidErrorMultiple(leaderRate, InGameUtil.GetLeaderSkillDamageRate(0, cChara, skillActivity.m_nHealTmp));
		leaderRate = InGameUtil.AvoidErrorMultiple(leaderRate, InGameUtil.GetLeaderSkillDamageRate(4, cChara, skillActivity.m_nHealTmp));
		// Limit break skills skip the two conditional leader rates but still take the two
		// per-character leader rates above.
		if (skillActivity.m_SkillType != ESKILLTYPE.eLIMITBREAK)
		{
			leaderRate = InGameUtil.AvoidErrorMultiple(leaderRate, InGameUtil.GetLeaderSkillDamageRateCondition(0));
			leaderRate = InGameUtil.AvoidErrorMultiple(leaderRate, InGameUtil.GetLeaderSkillDamageRateCondition(4));
		}
		// One loop_lim counter, set to 5 here, is passed by ref through all six floor-panel,
		// element-count and hands-count checks, passive ones first and link-passive ones after.
		// Whatever an earlier call leaves in it is what the next call starts with, so reordering
		// these calls can change the rates.
		int loop_lim = 5;
		// Own-passive checks pass 0U as the link ID, while the link-passive checks below pass the
		// linked unit's ID.
		passiveRate = InGameUtil.AvoidErrorMultiple(passiveRate, InGameUtil.PassiveChkSkillDamageRate(cChara, skillActivity.m_nHealTmp, ESKILLTYPE.ePASSIVE));
		passiveRate = InGameUtil.AvoidErrorMultiple(passiveRate, InGameUtil.PassiveChkKindKillerAtk(cChara, ESKILLTYPE.ePASSIVE));
		passiveRate = InGameUtil.AvoidErrorMultiple(passiveRate, InGameUtil.PassiveChkDamageUPFloorPanel(ref loop_lim, ESKILLTYPE.ePASSIVE, 0U));
		passiveRate = InGameUtil.AvoidErrorMultiple(passiveRate, InGameUtil.PassiveChkDamageUPElemNum(ref loop_lim, ESKILLTYPE.ePASSIVE, 0U));
		passiveRate = InGameUtil.AvoidErrorMultiple(passiveRate, InGameUtil.PassiveChkDamageUPHandsNum(ref loop_lim, ESKILLTYPE.ePASSIVE, 0U));
		linkPassiveRate = InGameUtil.AvoidErrorMultiple(linkPassiveRate, InGameUtil.PassiveChkSkillDamageRate(cChara, skillActivity.m_nHealTmp, ESKILLTYPE.eLINKPASSIVE));
		linkPassiveRate = InGameUtil.AvoidErrorMultiple(linkPassiveRate, InGameUtil.PassiveChkKindKillerAtk(cChara, ESKILLTYPE.eLINKPASSIVE));
		linkPassiveRate = InGameUtil.AvoidErrorMultiple(linkPassiveRate, InGameUtil.PassiveChkDamageUPFloorPanel(ref loop_lim, ESKILLTYPE.eLINKPASSIVE, linkCharaID));
		linkPassiveRate = InGameUtil.AvoidErrorMultiple(linkPassiveRate, InGameUtil.PassiveChkDamageUPElemNum(ref loop_lim, ESKILLTYPE.eLINKPASSIVE, linkCharaID));
		linkPassiveRate = InGameUtil.AvoidErrorMultiple(linkPassiveRate, InGameUtil.PassiveChkDamageUPHandsNum(ref loop_lim, ESKILLTYPE.eLINKPASSIVE, linkCharaID));
		// All four offence factors come from the same ailment ID, crossed with the attacker's
		// element, main kind and sub kind.
		ailmentRate = InGameUtil.AvoidErrorMultiple(ailmentRate, StatusAilmentUtil.GetOffenceRate(nAilmentID));
		ailmentRate = InGameUtil.AvoidErrorMultiple(ailmentRate, StatusAilmentUtil.GetOffenceElementRate(nAilmentID, cChara.m_CharaMasterDataParam.element));
		ailmentRate = InGameUtil.AvoidErrorMultiple(ailmentRate, StatusAilmentUtil.GetOffenceKindRate(nAilmentID, cChara.kind));
		ailmentRate = InGameUtil.AvoidErrorMultiple(ailmentRate, StatusAilmentUtil.GetOffenceKindRate(nAilmentID, cChara.kind_sub));
		float skillCountRate = InGameUtil.GetSkillCountRate(nSkillCount);
		float damage = 0f;
		float powerRate = 1f;
		// The base is the sum of up to three independent parts, each added only when its field is
		// nonzero: attack power scaled by m_skill_power, the flat m_skill_power_fix, and the
		// target's m_EnemyHP scaled by m_skill_power_hp_rate. With all three at zero the result is
		// 0 whatever the rates are.
		if (skillActivity.m_skill_power != 0)
		{
			powerRate = 1f;
			powerRate = InGameUtil.GetDBRevisionValue(skillActivity.m_skill_power);
			damage += InGameUtil.AvoidErrorMultiple(attackPower, powerRate);
		}
		if (skillActivity.m_skill_power_fix != 0)
		{
			damage += (float)skillActivity.m_skill_power_fix;
		}
		if (skillActivity.m_skill_power_hp_rate != 0)
		{
			powerRate = 1f;
			powerRate = InGameUtil.GetDBRevisionValue(skillActivity.m_skill_power_hp_rate);
			// This part reads targetParam, so a skill with a nonzero m_skill_power_hp_rate needs a
			// target enemy.
			damage += InGameUtil.AvoidErrorMultiple(targetParam.m_EnemyHP, powerRate);
		}
		// Boost always applies. Each later group is skipped only when its flag is exactly 1; any
		// other value applies it.
		damage = InGameUtil.AvoidErrorMultiple(damage, boostRate);
		if (skillActivity.m_skill_chk_atk_affinity != 1)
		{
			damage = InGameUtil.AvoidErrorMultiple(damage, elementRate);
		}
		if (skillActivity.m_skill_chk_atk_leader != 1)
		{
			damage = InGameUtil.AvoidErrorMultiple(damage, leaderRate);
		}
		if (skillActivity.m_skill_chk_atk_passive != 1)
		{
			damage = InGameUtil.AvoidErrorMultiple(damage, passiveRate);
			damage = InGameUtil.AvoidErrorMultiple(damage, linkPassiveRate);
		}
		if (skillActivity.m_skill_chk_atk_ailment != 1)
		{
			damage = InGameUtil.AvoidErrorMultiple(damage, ailmentRate);
		}
		if (skillActivity.m_skill_chk_atk_combo != 1)
		{
			damage = InGameUtil.AvoidErrorMultiple(damage, skillCountRate);
		}
		// The enemy-side ability rate depends on both the skill and the target, and no flag can
		// switch it off.
		float abilityDamageRatePlayer = EnemyAbility.GetAbilityDamageRatePlayer(skillActivity, targetParam);
		damage = InGameUtil.AvoidErrorMultiple(damage, abilityDamageRatePlayer);
		// The cast truncates toward zero, so 99.9 becomes 99.
		return (int)damage;
	}

	/// <summary>
	/// Fills only the first element of activitySkill from the limit break master record. If the
	/// array, its first slot or the record is missing, nothing is written and the slot keeps
	/// whatever it held before.
	/// </summary>
	public static void ActivityLimitBreakSkill(BattleSkillActivity[] activitySkill, int charaIdx, int fieldID, uint skillID)
	{
		if (activitySkill == null)
		{
			return;
		}
		if (activitySkill[0] == null)
		{
			return;
		}
		MasterDataSkillLimitBreak masterDataSkillLimitBreak = null;
		InGameUtil.GetMasterDataSkillLimitBreakChached(skillID, out masterDataSkillLimitBreak);
		if (masterDataSkillLimitBreak == null)
		{
			return;
		}
		BattleSkillActivity battleSkillActivity = activitySkill[0];
		battleSkillActivity.m_SkillParamOwnerNum = charaIdx;
		battleSkillActivity.m_SkillParamFieldID = -1;
		battleSkillActivity.m_SkillParamSkillID = skillID;
		battleSkillActivity.m_Effect = masterDataSkillLimitBreak.skill_effect;
		battleSkillActivity.m_Type = masterDataSkillLimitBreak.skill_type;
		battleSkillActivity.m_Element = masterDataSkillLimitBreak.skill_elem;
		// Marking the activity eLIMITBREAK makes GetDamageValue skip the conditional leader rates
		// and the link critical and boost bonuses.
		battleSkillActivity.m_SkillType = ESKILLTYPE.eLIMITBREAK;
		battleSkillActivity.m_Category = masterDataSkillLimitBreak.skill_cate;
		// The lifetime is drawn from RandManager between value_turn_min and value_turn_max. Both
		// are cast to uint, so the master turn values are expected to be non-negative.
		battleSkillActivity.m_Life = (int)RandManager.GetRand((uint)masterDataSkillLimitBreak.value_turn_min, (uint)masterDataSkillLimitBreak.value_turn_max);
		battleSkillActivity.m_SkillParamTarget = null;
		battleSkillActivity.m_skill_damage_enable = masterDataSkillLimitBreak.skill_damage_enable;
		battleSkillActivity.m_skill_power = masterDataSkillLimitBreak.skill_power;
		battleSkillActivity.m_skill_power_fix = masterDataSkillLimitBreak.skill_power_fix;
		battleSkillActivity.m_skill_power_hp_rate = masterDataSkillLimitBreak.skill_power_hp_rate;
		battleSkillActivity.m_skill_absorb = masterDataSkillLimitBreak.skill_absorb;
		battleSkillActivity.m_skill_kickback = masterDataSkillLimitBreak.skill_kickback;
		battleSkillActivity.m_skill_kickback_fix = masterDataSkillLimitBreak.skill_kickback_fix;
		battleSkillActivity.m_skill_chk_atk_affinity = masterDataSkillLimitBreak.skill_chk_atk_affinity;
		battleSkillActivity.m_skill_chk_atk_leader = masterDataSkillLimitBreak.skill_chk_atk_leader;
		battleSkillActivity.m_skill_chk_atk_passive = masterDataSkillLimitBreak.skill_chk_atk_passive;
		battleSkillActivity.m_skill_chk_atk_ailment = masterDataSkillLimitBreak.skill_chk_atk_ailment;
		// The combo flag is set to 1 instead of being copied from master data, so GetDamageValue
		// never applies the combo rate to limit break damage.
		battleSkillActivity.m_skill_chk_atk_combo = 1;
		battleSkillActivity.m_skill_chk_def_defence = masterDataSkillLimitBreak.skill_chk_def_defence;
		battleSkillActivity.m_skill_chk_def_ailment = masterDataSkillLimitBreak.skill_chk_def_ailment;
		battleSkillActivity.m_statusAilment_target = masterDataSkillLimitBreak.status_ailment_target;
		// A new four-entry array replaces any earlier ailment list on this activity.
		battleSkillActivity.m_statusAilment = new int[]
		{
			masterDataSkillLimitBreak.status_ailment1,
			masterDataSkillLimitBreak.status_ailment2,
			masterDataSkillLimitBreak.status_ailment3,
			masterDataSkillLimitBreak.status_ailment4
		};
		// Values are copied index by index into the existing m_Param array, which must be at least
		// as long as value_list. Entries past value_list's length keep their old values.
		for (int i = 0; i < masterDataSkillLimitBreak.value_list.Length; i++)
		{
			battleSkillActivity.m_Param[i] = masterDataSkillLimitBreak.value_list[i];
		}
	}

	/// <summary>
	/// Creates a new activity for the own passive or the link passive of party slot 0 to 4. It
	/// returns null when the manager, party array, slot, master data, link unit or passive record
	/// is missing. Any skillType other than the two handled leaves the passive unset and so also
	/// yields null.
	/// </summary>
	public static BattleSkillActivity ActivityPassiveSkill(int charaIdx, ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE)
	{
		if (Singleton<InGameManager>.Instance == null)
		{
			return null;
		}
		if (Singleton<InGameManager>.Instance.m_PlayerPartyChara == null)
		{
			return null;
		}
		// Only indexes 0 to 4 are accepted, matching the five party slots the other passive checks
		// loop over.
		if (charaIdx < 0)
		{
			return null;
		}
		if (charaIdx >= 5)
		{
			return null;
		}
		CharaOnce charaOnce = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaIdx];
		if (charaOnce == null)
		{
			return null;
		}
		if (!charaOnce.m_bHasCharaMasterDataParam)
		{
			return null;
		}
		MasterDataSkillPassive masterDataSkillPassive = null;
		switch (skillType)
		{
		case ESKILLTYPE.ePASSIVE:
			InGameUtil.GetMasterDataSkillPassiveChached(charaOnce.m_CharaMasterDataParam.skill_passive, out masterDataSkillPassive);
			break;
		case ESKILLTYPE.eLINKPASSIVE:
		{
			if (charaOnce.m_LinkParam == null)
			{
				return null;
			}
			MasterDataParamChara masterDataParamChara = null;
			InGameUtil.GetMasterDataCharaParamChached(charaOnce.m_LinkParam.m_CharaID, out masterDataParamChara);
			if (masterDataParamChara == null)
			{
				return null;
			}
			InGameUtil.GetMasterDataSkillPassiveChached(masterDataParamChara.link_skill_passive, out masterDataSkillPassive);
			break;
		}
		}
		if (masterDataSkillPassive == null)
		{
			return null;
		}
		BattleSkillActivity battleSkillActivity = new BattleSkillActivity();
		if (battleSkillActivity == null)
		{
			return null;
		}
		int type = 0;
		int category = 0;
		int element = 0;
		int effect = 0;
		// The flags are tested in this order and the first one equal to 2 decides the fields. A
		// passive that matches none keeps type, category, element and effect at 0.
		if (masterDataSkillPassive.skill_trap_pass_active == 2)
		{
			type = 7;
			category = 0;
		}
		else if (masterDataSkillPassive.skill_powup_kind_active == 2)
		{
			type = 7;
			category = 0;
		}
		else if (masterDataSkillPassive.skill_counter_atk_active == 2)
		{
			// Counter attack is the only branch that takes element and effect from the master
			// record; the damage recovery branch writes fixed values.
			type = 1;
			category = 2;
			element = masterDataSkillPassive.skill_counter_atk_element;
			effect = masterDataSkillPassive.skill_counter_atk_effect;
		}
		else if (masterDataSkillPassive.skill_damage_recovery_active == 2)
		{
			type = 5;
			category = 0;
			element = 7;
			effect = 61;
		}
		else if (masterDataSkillPassive.skill_hp_full_powup_active == 2)
		{
			type = 7;
			category = 0;
		}
		else if (masterDataSkillPassive.skill_dying_powup_active == 2)
		{
			type = 7;
			category = 0;
		}
		battleSkillActivity.m_SkillParamOwnerNum = charaIdx;
		battleSkillActivity.m_SkillParamFieldID = -1;
		// The skill ID recorded is the passive's fix_id, not a character ID.
		battleSkillActivity.m_SkillParamSkillID = masterDataSkillPassive.fix_id;
		battleSkillActivity.m_Effect = effect;
		battleSkillActivity.m_Type = type;
		battleSkillActivity.m_Element = element;
		battleSkillActivity.m_SkillType = skillType;
		battleSkillActivity.m_Category = category;
		battleSkillActivity.m_SkillParamTarget = null;
		return battleSkillActivity;
	}

	/// <summary>
	/// Makes sure the activity has a first target, creating a one-element array and a target object
	/// only where they are missing. It then points that target at the player and stores the heal
	/// amount for the whole party. An existing longer array is kept and only slot 0 is written.
	/// </summary>
	public static void CreateHealTarget(ref BattleSkillActivity activity, bool boost)
	{
		if (activity.m_SkillParamTarget == null)
		{
			activity.m_SkillParamTarget = new BattleSkillTarget[1];
			if (activity.m_SkillParamTarget == null)
			{
				return;
			}
		}
		if (activity.m_SkillParamTarget[0] == null)
		{
			activity.m_SkillParamTarget[0] = new BattleSkillTarget();
			if (activity.m_SkillParamTarget[0] == null)
			{
				return;
			}
		}
		activity.m_SkillParamTarget[0].m_TargetType = BattleSkillTarget.TARGET_PLAYER;
		// The heal comes from the InGameManager's m_PlayerParty and is truncated to int.
		activity.m_SkillParamTarget[0].m_SkillValue = (int)InGameUtil.GetHealValue(Singleton<InGameManager>.Instance.m_PlayerParty, boost, activity);
	}

	/// <summary>
	/// Same target setup as CreateHealTarget, but the stored value is 0, for skills aimed at the
	/// player that carry no amount.
	/// </summary>
	public static void CreateTargetPlayer(ref BattleSkillActivity activity)
	{
		if (activity.m_SkillParamTarget == null)
		{
			activity.m_SkillParamTarget = new BattleSkillTarget[1];
			if (activity.m_SkillParamTarget == null)
			{
				return;
			}
		}
		if (activity.m_SkillParamTarget[0] == null)
		{
			activity.m_SkillParamTarget[0] = new BattleSkillTarget();
			if (activity.m_SkillParamTarget[0] == null)
			{
				return;
			}
		}
		activity.m_SkillParamTarget[0].m_TargetType = BattleSkillTarget.TARGET_PLAYER;
		activity.m_SkillParamTarget[0].m_SkillValue = 0;
	}

	/// <summary>
	/// Picks a heal amount from the activity. Fixed-value categories return m_Param[0] unchanged.
	/// All other categories pass a revised rate to the party overload below, which scales the
	/// party's maximum HP by it.
	/// </summary>
	public static float GetHealValue(CharaParty party, bool bBoost, BattleSkillActivity activity)
	{
		float healValue = 0f;
		float linkBoostBonus = 0f;
		ESKILLTYPE skillType = activity.m_SkillType;
		// The link boost bonus is gathered only for eACTIVE here, whereas GetDamageValue also
		// includes eLINK. The owner's link unit is found from its party slot through
		// CharaLinkUtil.
		if (skillType == ESKILLTYPE.eACTIVE)
		{
			uint linkUnitID = CharaLinkUtil.GetLinkUnitID(activity.m_SkillParamOwnerNum);
			MasterDataParamChara masterDataParamChara = null;
			InGameUtil.GetMasterDataCharaParamChached(linkUnitID, out masterDataParamChara);
			if (masterDataParamChara != null)
			{
				linkBoostBonus = CharaLinkUtil.GetLinkUnitBonusRace(masterDataParamChara, masterDataParamChara.kind, 7);
				linkBoostBonus += CharaLinkUtil.GetLinkUnitBonusRace(masterDataParamChara, masterDataParamChara.sub_kind, 7);
				linkBoostBonus = InGameUtil.GetDBRevisionValue(linkBoostBonus);
			}
		}
		switch (activity.m_SkillType)
		{
		default:
			switch (activity.m_Category)
			{
			case 28:
			{
				// A fixed heal ignores boost. For example, m_Param[0] = 500 heals 500 with or
				// without boost.
				int fixedValue = activity.m_Param[0];
				healValue = (float)fixedValue;
				break;
			}
			default:
			{
				float healRate = InGameUtil.GetDBRevisionValue(activity.m_Param[0]);
				float subRate = InGameUtil.GetDBRevisionValue(activity.m_Param[1]);
				// When m_Param[1] is nonzero, active and link skills take their rate from
				// m_skill_power instead of m_Param[0]; other types keep m_Param[0].
				if (subRate != 0f)
				{
					ESKILLTYPE skillType2 = activity.m_SkillType;
					if (skillType2 == ESKILLTYPE.eACTIVE || skillType2 == ESKILLTYPE.eLINK)
					{
						healRate = InGameUtil.GetDBRevisionValue(activity.m_skill_power);
					}
				}
				healValue = InGameUtil.GetHealValue(party, healRate, bBoost, linkBoostBonus);
				break;
			}
			}
			break;
		// Boost skills use their own category rule: category 2 is a fixed value, and any other
		// category is a rate that is never boosted.
		case ESKILLTYPE.eBOOST:
			switch (activity.m_Category)
			{
			case 2:
			{
				int fixedValue = activity.m_Param[0];
				healValue = (float)fixedValue;
				break;
			}
			default:
			{
				float healRate = InGameUtil.GetDBRevisionValue(activity.m_Param[0]);
				healValue = InGameUtil.GetHealValue(party, healRate, false, 0f);
				break;
			}
			}
			break;
		}
		return healValue;
	}

	/// <summary>
	/// Scales the party's total maximum HP by rate and then by the boost factor, and returns 0 for
	/// a null party. With boost and a link bonus of 0.2 the factor is 1.7; without boost the bonus
	/// is ignored and the factor is 1.
	/// </summary>
	public static float GetHealValue(CharaParty party, float rate, bool boost = false, float fLinkBonusBst = 0f)
	{
		float healValue = 0f;
		if (party == null)
		{
			return healValue;
		}
		float boostRate = (!boost) ? 1f : (1.5f + fLinkBonusBst);
		healValue = InGameUtil.AvoidErrorMultiple(party.m_PartyTotalHPMax, rate);
		return InGameUtil.AvoidErrorMultiple(healValue, boostRate);
	}

	/// <summary>
	/// Applies the ailment's defence rate and element defence rate, truncating to int after each,
	/// then subtracts defence scaled by the ailment's weak rate, and clamps at 0. For example, when
	/// the rates leave the values unchanged, 1000 damage against 300 defence gives 700, and 200
	/// against 300 gives 0 rather than -100. The flags skip the ailment stage or the defence stage
	/// independently.
	/// </summary>
	public static int DamageReduce(int damage, int elem, int ailmentID, int defence, bool ignoreDef, bool ignoreDefAilment)
	{
		float rate = 1f;
		if (!ignoreDefAilment)
		{
			rate = StatusAilmentUtil.GetDefenceRate(ailmentID);
			damage = (int)InGameUtil.AvoidErrorMultiple((float)damage, rate);
			rate = StatusAilmentUtil.GetDeffenceElementRate(ailmentID, elem);
			damage = (int)InGameUtil.AvoidErrorMultiple((float)damage, rate);
		}
		if (!ignoreDef)
		{
			float weakRate = StatusAilmentUtil.GetDefenceWeekRate(ailmentID);
			damage -= (int)InGameUtil.AvoidErrorMultiple((float)defence, weakRate);
		}
		if (damage <= 0)
		{
			damage = 0;
		}
		return damage;
	}

	/// <summary>
	/// Returns true when any of the first five party members' own passive lets them pass trapType.
	/// Link passives are not checked here, and the loop keeps running after a match.
	/// </summary>
	public static bool ChkPassTrap(int trapType)
	{
		if (Singleton<InGameManager>.Instance == null)
		{
			return false;
		}
		CharaOnce[] m_PlayerPartyChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
		CharaOnce charaOnce = null;
		bool result = false;
		for (int i = 0; i < 5; i++)
		{
			charaOnce = m_PlayerPartyChara[i];
			if (charaOnce == null)
			{
				continue;
			}
			if (InGameUtil.PassiveChkPassTrap(charaOnce, trapType, ESKILLTYPE.ePASSIVE))
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Finds the character's own passive, or its linked unit's link passive, and hands it to
	/// PassiveKindKillerAtk. Every missing piece, and any other skillType, gives the neutral rate
	/// of 1.
	/// </summary>
	public static float PassiveChkKindKillerAtk(CharaOnce cChara, ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE)
	{
		float rate = 1f;
		if (cChara == null)
		{
			return rate;
		}
		if (!cChara.m_bHasCharaMasterDataParam)
		{
			return rate;
		}
		MasterDataSkillPassive masterDataSkillPassive = null;
		switch (skillType)
		{
		case ESKILLTYPE.ePASSIVE:
			InGameUtil.GetMasterDataSkillPassiveChached(cChara.m_CharaMasterDataParam.skill_passive, out masterDataSkillPassive);
			break;
		case ESKILLTYPE.eLINKPASSIVE:
		{
			if (cChara.m_LinkParam == null)
			{
				return rate;
			}
			MasterDataParamChara masterDataParamChara = null;
			InGameUtil.GetMasterDataCharaParamChached(cChara.m_LinkParam.m_CharaID, out masterDataParamChara);
			if (masterDataParamChara == null)
			{
				return rate;
			}
			InGameUtil.GetMasterDataSkillPassiveChached(masterDataParamChara.link_skill_passive, out masterDataSkillPassive);
			break;
		}
		}
		if (masterDataSkillPassive == null)
		{
			return rate;
		}
		rate = InGameUtil.PassiveKindKillerAtk(masterDataSkillPassive);
		return rate;
	}

	/// <summary>
	/// Scans live enemies that have master data for the first one whose kind or sub kind equals the
	/// passive's target kind. The loop stops at that enemy, so the rate applies at most once
	/// however many enemies match. If skill_powup_kind_status is not 1, the loop still stops there
	/// and 1 is returned.
	/// </summary>
	private static float PassiveKindKillerAtk(MasterDataSkillPassive passiveParam)
	{
		float rate = 1f;
		if (Singleton<BattleManager>.Instance == null)
		{
			return rate;
		}
		if (passiveParam == null)
		{
			return rate;
		}
		if (passiveParam.skill_powup_kind_active != 2)
		{
			return rate;
		}
		BattleEnemy[] m_EnemyParam = Singleton<BattleManager>.Instance.m_EnemyParam;
		for (int i = 0; i < m_EnemyParam.Length; i++)
		{
			if (m_EnemyParam[i] != null)
			{
				if (m_EnemyParam[i].m_EnemyMasterParamChara != null)
				{
					if (!m_EnemyParam[i].isDead)
					{
						if (m_EnemyParam[i].kind == passiveParam.skill_powup_kind_type || m_EnemyParam[i].kind_sub == passiveParam.skill_powup_kind_type)
						{
							int skill_powup_kind_status = passiveParam.skill_powup_kind_status;
							float kindRate = passiveParam.skill_powup_kind_rate;
							if (skill_powup_kind_status == 1)
							{
								kindRate = InGameUtil.GetDBRevisionValue(kindRate);
								rate = InGameUtil.AvoidErrorMultiple(rate, kindRate);
							}
							break;
						}
					}
				}
			}
		}
		return rate;
	}

	/// <summary>
	/// Returns the largest skill_boost_chance_count among the boost-chance passives that are
	/// switched on. It checks the first five members' own passives, then their linked units' link
	/// passives, and returns 0 if none apply. Counts are not summed: 1 and 3 give 3, not 4.
	/// </summary>
	public static int PassiveChkAddBoostChance()
	{
		int chanceCount = 0;
		if (Singleton<InGameManager>.Instance == null)
		{
			return chanceCount;
		}
		CharaOnce[] m_PlayerPartyChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
		if (m_PlayerPartyChara == null)
		{
			return chanceCount;
		}
		MasterDataParamChara charaParam = null;
		MasterDataSkillPassive masterDataSkillPassive = null;
		for (int i = 0; i < 5; i++)
		{
			if (m_PlayerPartyChara[i] != null)
			{
				charaParam = m_PlayerPartyChara[i].m_CharaMasterDataParam;
				if (charaParam != null)
				{
					InGameUtil.GetMasterDataSkillPassiveChached(charaParam.skill_passive, out masterDataSkillPassive);
					if (masterDataSkillPassive != null)
					{
						if (masterDataSkillPassive.skill_boost_chance_active == 2)
						{
							if (chanceCount <= masterDataSkillPassive.skill_boost_chance_count)
							{
								chanceCount = masterDataSkillPassive.skill_boost_chance_count;
							}
						}
					}
				}
			}
		}
		for (int j = 0; j < 5; j++)
		{
			if (m_PlayerPartyChara[j] != null)
			{
				if (m_PlayerPartyChara[j].m_LinkParam != null)
				{
					// charaParam and masterDataSkillPassive are reused from the first loop, but
					// each lookup overwrites its out value, so nothing stale carries over.
					InGameUtil.GetMasterDataCharaParamChached(m_PlayerPartyChara[j].m_LinkParam.m_CharaID, out charaParam);
					if (charaParam != null)
					{
						InGameUtil.GetMasterDataSkillPassiveChached(charaParam.link_skill_passive, out masterDataSkillPassive);
						if (masterDataSkillPassive != null)
						{
							if (masterDataSkillPassive.skill_boost_chance_active == 2)
							{
								if (chanceCount <= masterDataSkillPassive.skill_boost_chance_count)
								{
									chanceCount = masterDataSkillPassive.skill_boost_chance_count;
								}
							}
						}
					}
				}
			}
		}
		return chanceCount;
	}

	/// <summary>
	/// Trap types fall into bands 1–10, 11–20, 21–30 and 31–40. A pass type inside a band lets
	/// through trap types of that band up to and including itself. For example, pass type 7 passes
	/// traps 1 to 7 but not 8, and never 15. Pass types outside 1–50 pass nothing.
	/// </summary>
	public static bool PassiveChkPassTrap(CharaOnce chara, int trapType, ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE)
	{
		bool result = false;
		if (chara == null)
		{
			return result;
		}
		if (!chara.m_bHasCharaMasterDataParam)
		{
			return result;
		}
		MasterDataSkillPassive masterDataSkillPassive = null;
		switch (skillType)
		{
		case ESKILLTYPE.ePASSIVE:
			InGameUtil.GetMasterDataSkillPassiveChached(chara.m_CharaMasterDataParam.skill_passive, out masterDataSkillPassive);
			break;
		case ESKILLTYPE.eLINKPASSIVE:
		{
			if (chara.m_LinkParam == null)
			{
				return result;
			}
			MasterDataParamChara masterDataParamChara = null;
			InGameUtil.GetMasterDataCharaParamChached(chara.m_LinkParam.m_CharaID, out masterDataParamChara);
			if (masterDataParamChara == null)
			{
				return result;
			}
			InGameUtil.GetMasterDataSkillPassiveChached(masterDataParamChara.link_skill_passive, out masterDataSkillPassive);
			break;
		}
		}
		if (masterDataSkillPassive == null)
		{
			return result;
		}
		if (masterDataSkillPassive.skill_trap_pass_active != 2)
		{
			return result;
		}
		if (masterDataSkillPassive.skill_trap_pass_type >= 1 && masterDataSkillPassive.skill_trap_pass_type <= 10)
		{
			if (trapType >= 1 && trapType <= 10 && trapType <= masterDataSkillPassive.skill_trap_pass_type)
			{
				result = true;
			}
		}
		else if (masterDataSkillPassive.skill_trap_pass_type >= 21 && masterDataSkillPassive.skill_trap_pass_type <= 30)
		{
			if (trapType >= 21 && trapType <= 30 && trapType <= masterDataSkillPassive.skill_trap_pass_type)
			{
				result = true;
			}
		}
		else if (masterDataSkillPassive.skill_trap_pass_type >= 31 && masterDataSkillPassive.skill_trap_pass_type <= 40)
		{
			if (trapType >= 31 && trapType <= 40 && trapType <= masterDataSkillPassive.skill_trap_pass_type)
			{
				result = true;
			}
		}
		else if (masterDataSkillPassive.skill_trap_pass_type >= 11 && masterDataSkillPassive.skill_trap_pass_type <= 20)
		{
			if (trapType >= 11 && trapType <= 20 && trapType <= masterDataSkillPassive.skill_trap_pass_type)
			{
				result = true;
			}
		}
		else if (masterDataSkillPassive.skill_trap_pass_type >= 41 && masterDataSkillPassive.skill_trap_pass_type <= 50)
		{
			// Pass types 41 to 50 cover every band at once. They set bits 0 through (pass type −
			// 41), and a trap's bit is its position within its band minus 1. For example, pass
			// type 45 gives maxShift 4 and mask 0x1F, so traps 3 and 23 (bit 2) pass while trap 6
			// (bit 5) does not.
			int passMask = 0;
			int maxShift = 9 - (50 - masterDataSkillPassive.skill_trap_pass_type);
			for (int i = 0; i < maxShift + 1; i++)
			{
				int passBit = 1 << (i & 31);
				passMask |= passBit;
			}
			if (trapType >= 1 && trapType <= 10)
			{
				// This works out to trapType − 1, so trap 10 uses bit 9, the highest bit the mask
				// can hold.
				int shift = 9 - (10 - trapType);
				int trapBit = 1 << shift;
				if ((passMask & trapBit) != 0)
				{
					result = true;
				}
			}
			else if (trapType >= 21 && trapType <= 30)
			{
				int shift = 9 - (30 - trapType);
				int trapBit = 1 << shift;
				if ((passMask & trapBit) != 0)
				{
					result = true;
				}
			}
			else if (trapType >= 31 && trapType <= 40)
			{
				int shift = 9 - (40 - trapType);
				int trapBit = 1 << shift;
				if ((passMask & trapBit) != 0)
				{
					result = true;
				}
			}
			else if (trapType >= 11 && trapType <= 20)
			{
				int shift = 9 - (20 - trapType);
				int trapBit = 1 << shift;
				if ((passMask & trapBit) != 0)
				{
					result = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Starts at 30 and lowers it to the smallest skill_backatk_pass_rate among the back-attack
	/// passives that are switched on, across the whole party array, own passives first and then
	/// link passives. A passive rate above 30 never raises it; rates of 20 and 10 give 10. The
	/// InGameManager instance must exist when this is called.
	/// </summary>
	public static int PassiveChkpassBackAttack()
	{
		int backAttackRate = 30;
		CharaOnce[] m_PlayerPartyChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
		if (m_PlayerPartyChara == null)
		{
			return backAttackRate;
		}
		MasterDataParamChara charaParam = null;
		MasterDataSkillPassive masterDataSkillPassive = null;
		for (int i = 0; i < m_PlayerPartyChara.Length; i++)
		{
			if (m_PlayerPartyChara[i] != null)
			{
				charaParam = m_PlayerPartyChara[i].m_CharaMasterDataParam;
				if (charaParam != null)
				{
					InGameUtil.GetMasterDataSkillPassiveChached(charaParam.skill_passive, out masterDataSkillPassive);
					if (masterDataSkillPassive != null)
					{
						if (masterDataSkillPassive.skill_backatk_pass_active == 2)
						{
							if (backAttackRate > masterDataSkillPassive.skill_backatk_pass_rate)
							{
								backAttackRate = masterDataSkillPassive.skill_backatk_pass_rate;
							}
						}
					}
				}
			}
		}
		for (int j = 0; j < m_PlayerPartyChara.Length; j++)
		{
			if (m_PlayerPartyChara[j] != null)
			{
				if (m_PlayerPartyChara[j].m_LinkParam != null)
				{
					InGameUtil.GetMasterDataCharaParamChached(m_PlayerPartyChara[j].m_LinkParam.m_CharaID, out charaParam);
					if (charaParam != null)
					{
						InGameUtil.GetMasterDataSkillPassiveChached(charaParam.link_skill_passive, out masterDataSkillPassive);
						if (masterDataSkillPassive != null)
						{
							if (masterDataSkillPassive.skill_backatk_pass_active == 2)
							{
								if (backAttackRate > masterDataSkillPassive.skill_backatk_pass_rate)
								{
									backAttackRate = masterDataSkillPassive.skill_backatk_pass_rate;
								}
							}
						}
					}
				}
			}
		}
		return backAttackRate;
	}

	/// <summary>
	/// Computes a follow-up attack driven by the attacker's leader skill. It combines attack power,
	/// the leader's follow rate, the follow element against the target's element, and the leader,
	/// passive, link-passive and party-ailment rates. There is no boost, critical or combo factor
	/// and no skip flag. It returns 0 when either character, the master data or the leader skill is
	/// missing.
	/// </summary>
	public static int GetDamageFollow(CharaOnce cLeader, CharaOnce cFriend, CharaOnce chara, CharaOnce target, int nAilmentID)
	{
		if (chara == null || target == null)
		{
			return 0;
		}
		float followRate = 1f;
		if (!chara.m_bHasCharaMasterDataParam)
		{
			return 0;
		}
		MasterDataSkillLeader masterDataSkillLeader = null;
		if (!InGameUtil.GetMasterDataSkillLeaderChached(chara.m_CharaMasterDataParam.skill_leader, out masterDataSkillLeader))
		{
			return 0;
		}
		followRate = InGameUtil.GetDBRevisionValue(masterDataSkillLeader.skill_follow_atk_rate);
		float leaderRate = 1f;
		leaderRate = InGameUtil.AvoidErrorMultiple(leaderRate, InGameUtil.GetLeaderSkillDamageRate(0, chara, 0));
		leaderRate = InGameUtil.AvoidErrorMultiple(leaderRate, InGameUtil.GetLeaderSkillDamageRate(4, chara, 0));
		// Unlike GetDamageValue, the conditional leader rates always apply here.
		leaderRate = InGameUtil.AvoidErrorMultiple(leaderRate, InGameUtil.GetLeaderSkillDamageRateCondition(0));
		leaderRate = InGameUtil.AvoidErrorMultiple(leaderRate, InGameUtil.GetLeaderSkillDamageRateCondition(4));
		// A fresh loop_lim of 5 is shared through the six checks in the same order GetDamageValue
		// uses.
		int loop_lim = 5;
		float passiveRate = 1f;
		passiveRate = InGameUtil.AvoidErrorMultiple(passiveRate, InGameUtil.PassiveChkSkillDamageRate(chara, 0, ESKILLTYPE.ePASSIVE));
		passiveRate = InGameUtil.AvoidErrorMultiple(passiveRate, InGameUtil.PassiveChkKindKillerAtk(chara, ESKILLTYPE.ePASSIVE));
		passiveRate = InGameUtil.AvoidErrorMultiple(passiveRate, InGameUtil.PassiveChkDamageUPFloorPanel(ref loop_lim, ESKILLTYPE.ePASSIVE, 0U));
		passiveRate = InGameUtil.AvoidErrorMultiple(passiveRate, InGameUtil.PassiveChkDamageUPElemNum(ref loop_lim, ESKILLTYPE.ePASSIVE, 0U));
		passiveRate = InGameUtil.AvoidErrorMultiple(passiveRate, InGameUtil.PassiveChkDamageUPHandsNum(ref loop_lim, ESKILLTYPE.ePASSIVE, 0U));
		float linkPassiveRate = 1f;
		uint linkCharaID = 0U;
		if (chara.m_LinkParam != null)
		{
			linkCharaID = chara.m_LinkParam.m_CharaID;
		}
		linkPassiveRate = InGameUtil.AvoidErrorMultiple(linkPassiveRate, InGameUtil.PassiveChkSkillDamageRate(chara, 0, ESKILLTYPE.eLINKPASSIVE));
		linkPassiveRate = InGameUtil.AvoidErrorMultiple(linkPassiveRate, InGameUtil.PassiveChkKindKillerAtk(chara, ESKILLTYPE.eLINKPASSIVE));
		linkPassiveRate = InGameUtil.AvoidErrorMultiple(linkPassiveRate, InGameUtil.PassiveChkDamageUPFloorPanel(ref loop_lim, ESKILLTYPE.eLINKPASSIVE, linkCharaID));
		linkPassiveRate = InGameUtil.AvoidErrorMultiple(linkPassiveRate, InGameUtil.PassiveChkDamageUPElemNum(ref loop_lim, ESKILLTYPE.eLINKPASSIVE, linkCharaID));
		linkPassiveRate = InGameUtil.AvoidErrorMultiple(linkPassiveRate, InGameUtil.PassiveChkDamageUPHandsNum(ref loop_lim, ESKILLTYPE.eLINKPASSIVE, linkCharaID));
		// The ailment ID comes from the party's current ailment in InGameManager and replaces the
		// value passed in.
		nAilmentID = Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment;
		float ailmentRate = 1f;
		ailmentRate = InGameUtil.AvoidErrorMultiple(ailmentRate, StatusAilmentUtil.GetOffenceRate(nAilmentID));
		ailmentRate = InGameUtil.AvoidErrorMultiple(ailmentRate, StatusAilmentUtil.GetOffenceElementRate(nAilmentID, chara.m_CharaMasterDataParam.element));
		ailmentRate = InGameUtil.AvoidErrorMultiple(ailmentRate, StatusAilmentUtil.GetOffenceKindRate(nAilmentID, chara.kind));
		ailmentRate = InGameUtil.AvoidErrorMultiple(ailmentRate, StatusAilmentUtil.GetOffenceKindRate(nAilmentID, chara.kind_sub));
		float charaPow = chara.m_CharaPow;
		// The element rate uses the leader skill's follow element, not the attacker's own element.
		float skillElementRate = InGameUtil.GetSkillElementRate(masterDataSkillLeader.skill_follow_atk_element, target.m_CharaMasterDataParam.element);
		// Damage starts at 1 so that attack power and every rate are folded in through the same
		// AvoidErrorMultiple path.
		float damage = 1f;
		damage = InGameUtil.AvoidErrorMultiple(damage, charaPow);
		damage = InGameUtil.AvoidErrorMultiple(damage, followRate);
		damage = InGameUtil.AvoidErrorMultiple(damage, skillElementRate);
		damage = InGameUtil.AvoidErrorMultiple(damage, leaderRate);
		damage = InGameUtil.AvoidErrorMultiple(damage, passiveRate);
		damage = InGameUtil.AvoidErrorMultiple(damage, linkPassiveRate);
		damage = InGameUtil.AvoidErrorMultiple(damage, ailmentRate);
		return (int)damage;
	}

	private const int DEF_INGAME_SCREEN_WIDTH = 640;

	private const float DEF_INGAME_DB_RATE = 0.01f;

	private const float DEF_INGAME_AVOID_ERROR = 1E-07f;

	/// <summary>
	/// The number of seconds PlayBGMDelay waits before starting a track; it is converted to float
	/// there.
	/// </summary>
	private const double DEF_INGAME_BGM_DELAY_DEFAULT = 0.3;

	private const double DEF_INGAME_BGM_CROSSFADE_TIME = 1.0;

	/// <summary>
	/// The VALUE_ATK constants are the lower power bounds SetSkillEffectToValue compares attacks
	/// against: 180 for all-target attacks, and 160 and 230 for single-target attacks.
	/// </summary>
	public const int VALUE_ATK_ALL_HIGH = 180;

	public const int VALUE_ATK_ONCE_MID = 160;

	public const int VALUE_ATK_ONCE_HIGH = 230;

	/// <summary>
	/// The lower power bounds for heal effect tiers in SetSkillEffectToValue: 30, 60 and 100.
	/// </summary>
	public const int VALUE_HEAL_MID = 30;

	public const int VALUE_HEAL_HIGH = 60;

	public const int VALUE_HEAL_MAX = 100;

	/// <summary>
	/// The tiers SetSkillEffectToValue writes, from 0 for low to 3 for max. Only heals can reach
	/// SKILL_EFFECT_MAX.
	/// </summary>
	public const int SKILL_EFFECT_LOW = 0;

	public const int SKILL_EFFECT_MID = 1;

	public const int SKILL_EFFECT_HIGH = 2;

	public const int SKILL_EFFECT_MAX = 3;

	private static float[][] m_SkillElementRate = null;

	//============================================================
	// マスターデータ取得
	//============================================================
	public static bool GetMasterDataCharaParamChached(uint id, out MasterDataParamChara param)
	{
		// An ID of 0 is treated as no entry and returns null without asking MasterDataUtil. The
		// bool result mirrors whether param is non-null, so callers may test either one. The
		// lookups below follow the same pattern.
		param = (id != 0) ? MasterDataUtil.GetCharaParamFromID(id) : null;
		return param != null;
	}

	public static bool GetMasterDataSkillActiveChached(uint id, out MasterDataSkillActive param)
	{
		param = (id != 0) ? MasterDataUtil.GetActiveSkillParamFromID(id) : null;
		return param != null;
	}

	public static bool GetMasterDataSkillPassiveChached(uint id, out MasterDataSkillPassive param)
	{
		param = (id != 0) ? MasterDataUtil.GetPassiveSkillParamFromID(id) : null;
		return param != null;
	}

	public static bool GetMasterDataSkillLeaderChached(uint id, out MasterDataSkillLeader param)
	{
		param = (id != 0) ? MasterDataUtil.GetLeaderSkillParamFromID(id) : null;
		return param != null;
	}

	public static bool GetMasterDataSkillLimitBreakChached(uint id, out MasterDataSkillLimitBreak param)
	{
		param = (id != 0) ? MasterDataUtil.GetLimitBreakSkillParamFromID(id) : null;
		return param != null;
	}

	//! クエスト開始時に保持したエリア情報を優先
	public static bool GetMasterDataAreaParamChached(uint id, out MasterDataArea param)
	{
		InGameManager inGameManager = Singleton<InGameManager>.Instance;
		// The quest-start snapshot is used only when its flag is set and its fix_id matches. Any
		// other ID falls back to MasterDataUtil, and unlike the lookups above an ID of 0 is passed
		// through.
		if (inGameManager != null && inGameManager.m_bMasterDataAreaOnQuestStartChached && inGameManager.m_cMasterDataAreaOnQuestStart.fix_id == id)
		{
			param = inGameManager.m_cMasterDataAreaOnQuestStart;
			return true;
		}
		param = MasterDataUtil.GetAreaParamFromID(id);
		return param != null;
	}

	//============================================================
	// クエストビルド
	//============================================================
	public static ServerDataDefine.PacketStructQuestBuildBattle GetQuestBuildBattle(ServerDataDefine.PacketStructQuestBuild questBuild, int uniqueID)
	{
		// Returns null for a missing build, a missing list or uniqueID 0. Array.Find skips null
		// entries and returns the first one whose unique_id matches, or null when none do, so
		// duplicate IDs resolve to the earliest entry. The item, trap and drop lookups below work
		// the same way.
		if (questBuild == null || questBuild.list_battle == null || uniqueID == 0) return null;
		return System.Array.Find(questBuild.list_battle, x => x != null && x.unique_id == uniqueID);
	}

	public static ServerDataDefine.PacketStructQuestBuildItem GetQuestBuildItem(ServerDataDefine.PacketStructQuestBuild questBuild, int uniqueID)
	{
		if (questBuild == null || questBuild.list_item == null || uniqueID == 0) return null;
		return System.Array.Find(questBuild.list_item, x => x != null && x.unique_id == uniqueID);
	}

	public static ServerDataDefine.PacketStructQuestBuildTrap GetQuestBuildTrap(ServerDataDefine.PacketStructQuestBuild questBuild, int uniqueID)
	{
		if (questBuild == null || questBuild.list_trap == null || uniqueID == 0) return null;
		return System.Array.Find(questBuild.list_trap, x => x != null && x.unique_id == uniqueID);
	}

	public static ServerDataDefine.PacketStructQuestBuildDrop GetQuestBuildDrop(ServerDataDefine.PacketStructQuestBuild questBuild, int uniqueID)
	{
		if (questBuild == null || questBuild.list_drop == null || uniqueID == 0) return null;
		return System.Array.Find(questBuild.list_drop, x => x != null && x.unique_id == uniqueID);
	}

	//============================================================
	// フィールド状況（現在の階層）
	//============================================================
	public static void GetFieldsStatus(ref FieldsStatus status)
	{
		// All six counters are zeroed first, so an early return leaves a fully zeroed status
		// instead of numbers from an earlier call.
		status.m_PanelItem = status.m_PanelItemTotal = status.m_PanelCount = status.m_PanelTotal = 0;
		status.m_Money = status.m_MoneyTotal = 0;
		InGameManager inGameManager = Singleton<InGameManager>.Instance;
		if (inGameManager == null || Singleton<FieldManager>.Instance == null) return;

		FieldFloor[] floors = Singleton<FieldManager>.Instance.fieldFloor;
		// m_QuestFloor indexes the floor array and is range-checked. When it is out of range the
		// panel counts stay 0, but money is still filled in below.
		if (floors != null && inGameManager.m_QuestFloor >= 0 && inGameManager.m_QuestFloor < floors.Length && floors[inGameManager.m_QuestFloor] != null)
		{
			FieldCell[] cells = floors[inGameManager.m_QuestFloor].fieldCell;
			for (int i = 0; cells != null && i < cells.Length; i++)
			{
				if (cells[i] == null) continue;
				// A cell counts as opened when cellEnable is false. For example, three cells with
				// two disabled, one of which is an item cell, give PanelTotal 3, PanelCount 2,
				// PanelItemTotal 1 and PanelItem 1.
				bool opened = !cells[i].cellEnable;
				status.m_PanelTotal++;
				if (opened) status.m_PanelCount++;
				if (cells[i].m_CellEventType != (int)InGameDefine.EEVENT.ITEM) continue;
				status.m_PanelItemTotal++;
				if (opened) status.m_PanelItem++;
			}
		}
		if (Singleton<InGameQuestData>.Instance != null)
		{
			// Money for the current floor and for the whole quest come from InGameQuestData;
			// without it both stay 0.
			status.m_Money = Singleton<InGameQuestData>.Instance.GetAcquireMoneyTotalFloor(inGameManager.m_QuestFloor);
			status.m_MoneyTotal = Singleton<InGameQuestData>.Instance.GetAcquireMoneyTotal();
		}
	}

	//! バトル中はバトル開始時の状況を使う
	public static void GetFieldsStatusChached(ref FieldsStatus status)
	{
		InGameManager inGameManager = Singleton<InGameManager>.Instance;
		if (inGameManager != null && inGameManager.m_bFieldsStatusOnBattleStartChached)
		{
			// While the battle-start flag is set, the snapshot is returned as it is and the live
			// field is not read.
			status = inGameManager.m_cFieldsStatusOnBattleStart;
			return;
		}
		GetFieldsStatus(ref status);
	}

	//============================================================
	// 演出
	//============================================================
	//! パーティ表示に UI エフェクト
	public static void InGameCreateUIEffect(GameObject effect)
	{
		SceneObjReferGameMain refer = Singleton<SceneObjReferGameMain>.Instance;
		if (effect == null || refer == null || Singleton<EffectManager>.Instance == null || refer.m_UIInstanceGroupInGameParty == null) return;
		// The effect is placed at the party UI group's position under the 2D instance root; if any
		// of these references is missing, nothing is spawned.
		Vector3 pos = refer.m_UIInstanceGroupInGameParty.transform.position;
		Singleton<EffectManager>.Instance.CreateEffect2D(ref pos, effect, refer.m_InstanceGroup2DRoot);
	}

	//! キャラ表示位置に属性のエフェクト
	private static void InGameCreateCharaEffect(int charaIdx, int element)
	{
		SceneObjReferGameMain refer = Singleton<SceneObjReferGameMain>.Instance;
		if (refer == null || Singleton<EffectManager>.Instance == null || refer.m_UIInstancePartyChara == null) return;
		// The slot is checked against the party UI array, so an index with no shown character does
		// nothing.
		if (charaIdx < 0 || charaIdx >= refer.m_UIInstancePartyChara.Length || refer.m_UIInstancePartyChara[charaIdx] == null) return;
		Vector3 pos = refer.m_UIInstancePartyChara[charaIdx].transform.position;
		// The effect prefab is chosen by element through GetEffectLeaderSkill.
		Singleton<EffectManager>.Instance.CreateEffect2D(ref pos, GetEffectLeaderSkill(element), refer.m_InstanceGroup2DRoot);
	}

	public static void InGameCreateLeaderSkillEffect(int charaIdx)
	{
		CharaOnce chara = GetPartyChara(charaIdx);
		if (chara == null) return;
		// GetPartyChara only returns members that have master data, so the element can be read
		// here without another check.
		InGameCreateCharaEffect(charaIdx, chara.m_CharaMasterDataParam.element);
		PlayLeaderSkillSE(0);
	}

	public static void InGameCreatePassiveSkillEffect(int charaIdx, ESKILLTYPE skillType)
	{
		CharaOnce chara = GetPartyChara(charaIdx);
		if (chara == null) return;
		int element = chara.m_CharaMasterDataParam.element;
		// A link passive shows the linked unit's element when that unit has master data; otherwise
		// the member's own element is used.
		if (skillType == ESKILLTYPE.eLINKPASSIVE && chara.m_LinkParam != null && chara.m_LinkParam.m_bHasCharaMasterDataParam)
		{
			element = chara.m_LinkParam.m_cCharaMasterDataParam.element;
		}
		InGameCreateCharaEffect(charaIdx, element);
		PlayLeaderSkillSE(0);
	}

	/// <summary>
	/// Returns the party member in slot charaIdx only when the manager, the party array and the
	/// index are valid and the member has master data; otherwise it returns null.
	/// </summary>
	private static CharaOnce GetPartyChara(int charaIdx)
	{
		InGameManager inGameManager = Singleton<InGameManager>.Instance;
		if (inGameManager == null || inGameManager.m_PlayerPartyChara == null || charaIdx < 0 || charaIdx >= inGameManager.m_PlayerPartyChara.Length) return null;
		CharaOnce chara = inGameManager.m_PlayerPartyChara[charaIdx];
		return (chara != null && chara.m_bHasCharaMasterDataParam) ? chara : null;
	}

	//! キャラテクスチャの表示位置（マスターの 1/1000 値、スロット 0 が img_4 … スロット 4 が img_0）
	public static void SetupCharaTextureFocus(ref Material material, ref MasterDataParamChara param, int slot, bool link)
	{
		if (material == null || param == null) return;
		// Master values are in thousandths, so an offset of 250 becomes 0.25 and a tiling of 500
		// becomes a scale of 0.5. The same tiling value is used for both axes, so the scale is
		// always uniform.
		int[] offsetX = { param.img_4_offsetX, param.img_3_offsetX, param.img_2_offsetX, param.img_1_offsetX, param.img_0_offsetX };
		int[] offsetY = { param.img_4_offsetY, param.img_3_offsetY, param.img_2_offsetY, param.img_1_offsetY, param.img_0_offsetY };
		int[] tiling = { param.img_4_tiling, param.img_3_tiling, param.img_2_tiling, param.img_1_tiling, param.img_0_tiling };
		// A slot outside 0 to 4 leaves the material untouched.
		if (slot < 0 || slot >= tiling.Length) return;
		material.SetTextureOffset("_MainTex", new Vector2(offsetX[slot] * 0.001f, offsetY[slot] * 0.001f));
		material.SetTextureScale("_MainTex", new Vector2(tiling[slot] * 0.001f, tiling[slot] * 0.001f));
	}

	//! スキルの威力から演出の段階を決める（1:単体攻撃 2:全体攻撃 5:回復）
	public static void SetSkillEffectToValue(ref int effect, int type, int power)
	{
		switch (type)
		{
		case 1:
			// Single-target attacks: 230 and above is high, 160 to 229 is mid, lower is low, so
			// 200 gives MID. All-target attacks are either high (180 and above) or low. Heals: 100
			// and above is max, 60 to 99 high, 30 to 59 mid, so 75 gives HIGH. Any other type
			// leaves effect unchanged.
			effect = (power >= VALUE_ATK_ONCE_HIGH) ? SKILL_EFFECT_HIGH : ((power >= VALUE_ATK_ONCE_MID) ? SKILL_EFFECT_MID : SKILL_EFFECT_LOW);
			break;
		case 2:
			effect = (power >= VALUE_ATK_ALL_HIGH) ? SKILL_EFFECT_HIGH : SKILL_EFFECT_LOW;
			break;
		case 5:
			effect = (power >= VALUE_HEAL_MAX) ? SKILL_EFFECT_MAX : ((power >= VALUE_HEAL_HIGH) ? SKILL_EFFECT_HIGH : ((power >= VALUE_HEAL_MID) ? SKILL_EFFECT_MID : SKILL_EFFECT_LOW));
			break;
		}
	}

	public static bool BattleComboFinishIsPlaying()
	{
		SceneObjReferGameMain refer = Singleton<SceneObjReferGameMain>.Instance;
		// Any missing reference counts as not playing.
		if (refer == null || refer.m_UIInstanceComboFinishAnim == null || refer.m_UIInstanceComboFinishAnim.animation == null) return false;
		return refer.m_UIInstanceComboFinishAnim.animation.isPlaying;
	}

	//! インゲームBGM：少し遅らせて再生
	public static void PlayBGM(BGMManager.EBGM_ID eID, bool bFadeIn)
	{
		InGameManager inGameManager = Singleton<InGameManager>.Instance;
		if (inGameManager == null)
		{
			// Without the manager there is no object to run the coroutine, so the track plays at
			// once.
			SoundUtil.PlayBGM(eID, bFadeIn);
			return;
		}
		// Fade-in is also forced when a BGMManager exists and is fading out. The coroutine runs on
		// InGameManager, so if that object is destroyed or disabled before the delay ends, Unity
		// stops it and the track does not start.
		inGameManager.StartCoroutine(PlayBGMDelay(eID, bFadeIn || Singleton<BGMManager>.HasInstance && Singleton<BGMManager>.Instance.isFadeOut));
	}

	private static System.Collections.IEnumerator PlayBGMDelay(BGMManager.EBGM_ID eID, bool bFadeIn)
	{
		yield return new WaitForSeconds((float)DEF_INGAME_BGM_DELAY_DEFAULT);
		SoundUtil.PlayBGM(eID, bFadeIn);
	}

	//============================================================
	// 判定
	//============================================================
	//! 情報ウインドウ・メニューを開ける時（移動入力待ち、またはバトルの入力待ち）
	public static bool ChkInGameOpenWindowTiming()
	{
		InGameManager inGameManager = Singleton<InGameManager>.Instance;
		if (inGameManager == null) return false;
		// During field input the window opens only while the player is not moving. In battle it
		// also needs an active battle in its input step with the countdown not yet started. Every
		// other step returns false.
		switch (inGameManager.m_InGameStep)
		{
		case EINGAME_STEP.eINGAME_STEP_GAME_INPUT:
			return !inGameManager.m_PlayerMoveActive;
		case EINGAME_STEP.eINGAME_STEP_BATTLE:
			BattleManager battleManager = Singleton<BattleManager>.Instance;
			return battleManager != null && battleManager.m_BattleActive && battleManager.m_BattleStep == EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT && !battleManager.m_InputCountDownStart;
		}
		return false;
	}

	//! コンティニューできるクエストか
	public static bool ChkNoContinueQuest(uint questID)
	{
		MasterDataQuest quest = MasterDataUtil.GetQuestParamFromID(questID);
		// Returns true when the quest is not found or its enable_continue is nonzero.
		return quest == null || quest.enable_continue != 0;
	}

	//! 階層のやり直しができるクエストか
	public static bool ChkNoRetryQuest(uint questID)
	{
		MasterDataQuest quest = MasterDataUtil.GetQuestParamFromID(questID);
		// Returns true when the quest is not found or its enable_retry is nonzero.
		return quest == null || quest.enable_retry != 0;
	}

	private static MasterDataSkillLimitBreak GetPartyLimitBreakSkill(int charaIdx)
	{
		CharaOnce chara = GetPartyChara(charaIdx);
		MasterDataSkillLimitBreak skill = null;
		// The skill stays null when the member is missing or its skill_limitbreak ID is 0.
		if (chara != null) GetMasterDataSkillLimitBreakChached(chara.m_CharaMasterDataParam.skill_limitbreak, out skill);
		return skill;
	}

	//! リミットブレイクスキル発動に使ったターンを減らす
	public static void DelLimitBreakSkillCost(int charaIdx)
	{
		CharaOnce chara = GetPartyChara(charaIdx);
		if (chara == null) return;
		// Subtracts the cost and clamps at 0, so 3 with a cost of 5 gives 0.
		chara.m_CharaLimitBreak -= chara.GetLimitBreakCost();
		if (chara.m_CharaLimitBreak < 0) chara.m_CharaLimitBreak = 0;
	}

	private static int[] GetLimitBreakAilmentTypes(int charaIdx)
	{
		MasterDataSkillLimitBreak skill = GetPartyLimitBreakSkill(charaIdx);
		// With no skill the result is an empty array, so the loops that use it run zero times and
		// return false.
		if (skill == null) return new int[0];
		// The result always has four entries; an empty ailment ID or an unknown parameter leaves
		// category 0 in that position.
		int[] ids = { skill.status_ailment1, skill.status_ailment2, skill.status_ailment3, skill.status_ailment4 };
		int[] types = new int[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			MasterDataStatusAilmentParam param = (ids[i] != 0) ? MasterDataUtil.GetMasterDataStatusAilmentParam(ids[i]) : null;
			types[i] = (param != null) ? param.category : 0;
		}
		return types;
	}

	//! スキルで付与する状態異常を味方がすでに持っているか
	public static bool ChkLimitBreakAilmentStatusPlayer(int charaIdx)
	{
		// True as soon as any of the skill's ailment categories is already on the player side.
		foreach (int type in GetLimitBreakAilmentTypes(charaIdx))
		{
			if (StatusAilmentUtil.ChkStatusAilmentPlayer(type)) return true;
		}
		return false;
	}

	//! スキルで付与する状態異常を敵がすでに持っているか
	public static bool ChkLimitbreakAilmentStatusEnemy(int charaIdx)
	{
		// True as soon as any of the skill's ailment categories is already on an enemy.
		foreach (int type in GetLimitBreakAilmentTypes(charaIdx))
		{
			if (StatusAilmentUtil.ChkStatusAilmentEnemy(type)) return true;
		}
		return false;
	}

	//! 条件解除スキル：解除できる状態異常がある時だけ使える（value_list[0]:対象 1,3 味方 2,4 敵 5 両方 / [1]:GOOD or BAD）
	public static bool ChkLimitbreakAilmentStatusCondition(int charaIdx)
	{
		MasterDataSkillLimitBreak skill = GetPartyLimitBreakSkill(charaIdx);
		// value_list needs at least two entries; otherwise the skill is treated as unusable.
		if (skill == null || skill.value_list == null || skill.value_list.Length < 2) return false;
		int target = skill.value_list[0];
		int goodOrBad = skill.value_list[1];
		// Target 5 checks both sides; the player side is checked first and returns immediately on
		// a match.
		if ((target == 1 || target == 3 || target == 5) && Singleton<InGameManager>.Instance != null
		&& StatusAilmentUtil.ChkStatusAilmentClearType(Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment, goodOrBad)) return true;
		BattleManager battleManager = Singleton<BattleManager>.Instance;
		if ((target == 2 || target == 4 || target == 5) && battleManager != null && battleManager.m_EnemyParam != null)
		{
			foreach (BattleEnemy enemy in battleManager.m_EnemyParam)
			{
				// Only live enemies count, and the first match returns true.
				if (enemy != null && !enemy.isDead && StatusAilmentUtil.ChkStatusAilmentClearType(enemy.m_EnemyAilmentID, goodOrBad)) return true;
			}
		}
		return false;
	}

	//! 指定属性の敵がいるか（ターゲット指定中はその敵のみ）
	public static bool ChkSpecificElementEnemy(int element, int targetIdx)
	{
		BattleManager battleManager = Singleton<BattleManager>.Instance;
		if (battleManager == null || battleManager.m_EnemyParam == null) return false;
		for (int i = 0; i < battleManager.m_EnemyParam.Length; i++)
		{
			// A negative targetIdx checks every enemy. A non-negative one checks only that index,
			// and an index past the array matches nothing and gives false.
			if (targetIdx >= 0 && i != targetIdx) continue;
			BattleEnemy enemy = battleManager.m_EnemyParam[i];
			if (enemy != null && !enemy.isDead && enemy.m_EnemyMasterParamChara != null && enemy.m_EnemyMasterParamChara.element == element) return true;
		}
		return false;
	}

	//============================================================
	// 記録（ターン数・最大ダメージ）
	// この版の Play Games スタンドインにはリーダーボード・実績の送信が無いので、値を記録するだけ
	//============================================================
	public static void IncrementTotalTurn()
	{
		// Nothing is counted when the manager is missing.
		if (Singleton<InGameManager>.Instance != null) Singleton<InGameManager>.Instance.m_QuestTotalTurn++;
	}

	public static void SubmitDamageRanking(int damage)
	{
		InGameManager inGameManager = Singleton<InGameManager>.Instance;
		// Keeps the highest single damage; equal or lower values are ignored.
		if (inGameManager != null && damage > inGameManager.m_QuestDamageMax) inGameManager.m_QuestDamageMax = damage;
	}

	public static void SubmitDamageRanking()
	{
		if (Singleton<InGameManager>.Instance != null) Debug.Log("Ranking damage: " + Singleton<InGameManager>.Instance.m_QuestDamageMax);
	}

	public static void SubmitTotalTurn()
	{
		if (Singleton<InGameManager>.Instance != null) Debug.Log("Ranking turn: " + Singleton<InGameManager>.Instance.m_QuestTotalTurn);
	}

	public static void SubmitTotalFloor()
	{
		// m_QuestFloor is zero-based, as the floor-array index above shows, so the first floor is
		// logged as 1.
		if (Singleton<InGameManager>.Instance != null) Debug.Log("Ranking floor: " + (Singleton<InGameManager>.Instance.m_QuestFloor + 1));
	}

	//! コンボ数の実績（5,10,15,20,25）
	public static void UnlockAchievement_Hnads(int combo)
	{
		// Logs every achievement whose threshold is reached, not only the highest. The threshold
		// (i + 1) * 5 depends on the enum's integer values.
		for (int i = (int)EACHIEVEMENT.eHANDS_05; i <= (int)EACHIEVEMENT.eHANDS_25; i++)
		{
			if (combo >= (i + 1) * 5) Debug.Log("Achievement: " + (EACHIEVEMENT)i);
		}
	}

	//============================================================
	// バトルフィールドパネル（ブーストパネル）を変えるスキル
	//============================================================
	//! リーダー・パッシブ・リンクパッシブ：該当するスキルなら enable の時に全ての場をブーストパネルにする
	public static bool SkillBattlefieldPanel(uint skillID, ESKILLTYPE skillType, bool enable)
	{
		// Returns true only when the skill is of the battle-field-panel kind, enable is true and a
		// BattleManager exists. The switch to all boost panels happens before true is returned,
		// and skill types other than leader, passive and link passive never match.
		bool hit = false;
		switch (skillType)
		{
		case ESKILLTYPE.eLEADER:
			MasterDataSkillLeader leader = null;
			hit = GetMasterDataSkillLeaderChached(skillID, out leader) && leader.skill_type == MasterDataDefineLabel.SkillLeaderType.ENUM_SKILL_LEADER_TYPE_BATTLE_FIELD_PANEL;
			break;
		case ESKILLTYPE.ePASSIVE:
		case ESKILLTYPE.eLINKPASSIVE:
			MasterDataSkillPassive passive = null;
			hit = GetMasterDataSkillPassiveChached(skillID, out passive) && passive.skill_type == (int)ESKILLPASSIVE_KIND.BATTLE_FIELD_PANEL;
			break;
		}
		if (!hit || !enable || Singleton<BattleManager>.Instance == null) return false;
		Singleton<BattleManager>.Instance.SwitchBoostField(EBOOST_CLEAR_MODE.eALL);
		return true;
	}

	//! 敵の行動：ブーストパネルを通常の抽選に戻す
	public static void SkillBattlefieldPanel(int skillType, int[] skillParam, ESKILLTYPE owner)
	{
		if (Singleton<BattleManager>.Instance == null) return;
		// The arguments are not read; whenever the BattleManager exists, the panels are reset to
		// normal mode.
		Singleton<BattleManager>.Instance.SwitchBoostField(EBOOST_CLEAR_MODE.eNORMAL);
	}

	//! アクティブ・ブーストスキル：全ての場をブーストパネルにする
	public static void SkillBattlefieldPanel(BattleSkillActivity activity)
	{
		if (activity == null || Singleton<BattleManager>.Instance == null) return;
		// Switches to all boost panels like the leader overload, but without checking master data
		// or an enable flag.
		Singleton<BattleManager>.Instance.SwitchBoostField(EBOOST_CLEAR_MODE.eALL);
	}
}
