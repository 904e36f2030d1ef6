/// <summary>
/// Serializable limit break skill row with no methods. It holds the level cap, use turn and SP,
/// power and kickback settings, attack and defence check fields, four ailment slots and sixteen
/// numbered values.
/// </summary>
[System.Serializable]
public class MasterDataSkillLimitBreak
{
	public uint fix_id;
	public string name;
	public string detail;
	public int level_max;
	public int phase;
	public int use_turn;
	public int use_sp;
	public int skill_cate;
	public int skill_type;
	public int skill_elem;
	public int skill_effect;
	public int skill_power;
	public int skill_power_fix;
	public int skill_power_hp_rate;
	public int skill_absorb;
	public int skill_kickback;
	public int skill_kickback_fix;
	public int skill_damage_enable;
	public int skill_chk_atk_affinity;
	public int skill_chk_atk_leader;
	public int skill_chk_atk_passive;
	public int skill_chk_atk_ailment;
	public int skill_chk_def_defence;
	public int skill_chk_def_ailment;
	public int status_ailment1;
	public int status_ailment2;
	public int status_ailment3;
	public int status_ailment4;
	public int status_ailment_target;
	public int value_turn_min;
	public int value_turn_max;
	/// <summary>
	/// value_00 to value_15 are sixteen separate fields; value_list, as a reference field, stays
	/// null until the conversion fills it.
	/// </summary>
	public int value_00;
	public int value_01;
	public int value_02;
	public int value_03;
	public int value_04;
	public int value_05;
	public int value_06;
	public int value_07;
	public int value_08;
	public int value_09;
	public int value_10;
	public int value_11;
	public int value_12;
	public int value_13;
	public int value_14;
	public int value_15;
	/// <summary>
	/// value_00 to value_15 gathered into one array by MasterDataUtil.ConvertMasterSkillLimitBreak.
	/// </summary>
	public int[] value_list;
}
