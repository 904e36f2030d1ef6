/// <summary>
/// Serializable enemy action row holding only data, with motion, effect and sound fields beside its
/// skill values.
/// </summary>
[System.Serializable]
public class MasterDataEnemyActionParam
{
	public uint fix_id;
	public int add_fix_id;
	public string skill_name;
	public int skill_type;
	public int damage_draw;
	/// <summary>
	/// skill_param1 to skill_param16 are sixteen separate int fields, not an array.
	/// </summary>
	public int skill_param1;
	public int skill_param2;
	public int skill_param3;
	public int skill_param4;
	public int skill_param5;
	public int skill_param6;
	public int skill_param7;
	public int skill_param8;
	public int skill_param9;
	public int skill_param10;
	public int skill_param11;
	public int skill_param12;
	public int skill_param13;
	public int skill_param14;
	public int skill_param15;
	public int skill_param16;
	public int attack_motion;
	public int shake_screen;
	public int damage_effect;
	public int effect_id;
	public int se_id;
	public uint audio_data_id;
	/// <summary>
	/// Four ailment slots and a target field, the same layout as in MasterDataSkillLimitBreak.
	/// </summary>
	public int status_ailment1;
	public int status_ailment2;
	public int status_ailment3;
	public int status_ailment4;
	public int status_ailment_target;
}
