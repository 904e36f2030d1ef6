/// <summary>
/// Serializable master-data row for one quest. It holds the area, stamina and ticket costs, clear
/// rewards and limits, and the story and clear-unit texts. It also holds int toggles for continue,
/// retry and friend points, and voice and boss icon settings.
/// </summary>
[System.Serializable]
public class MasterDataQuest
{
	public uint fix_id;
	public uint timing_public;
	public uint area_id;
	public int active;
	public string quest_name;
	public string difficulty_name;
	public int quest_stamina;
	public int quest_ticket;
	public int clear_money;
	public int clear_exp;
	public int clear_link_point;
	public int clear_stone;
	public int item_money;
	public uint limit_money;
	public uint limit_exp;
	public string story;
	public uint clear_unit;
	public uint clear_unit_lv;
	public string clear_unit_msg;
	public int once;
	public int battle_chain;
	public uint quest_requirement_id;
	public string quest_requirement_text;
	public int enable_continue;
	public int enable_retry;
	public int enable_friendpoint;
	public uint voice_group_id;
	public string packname_voice;
	public int boss_icon_hide;
	public uint boss_icon_unit;
}
