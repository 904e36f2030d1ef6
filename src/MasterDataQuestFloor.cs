/// <summary>
/// Serializable master-data row for one floor of quest_id. It holds boss and pattern references and
/// four families of group ids (enemy, trap, item and heal), each in seven numbered slots.
/// </summary>
[System.Serializable]
public class MasterDataQuestFloor
{
	public uint fix_id;
	public int active;
	
	//====================================================

	public uint quest_id;
	public int under;
	public uint boss_group_id;
	public int evol_direct_type;
	public uint pattern_expect;
	public uint pattern_category;
	public uint question_ct;
	public int ticket_rate;
	public int ticket_effective;
	/// <summary>
	/// Each family's seven slots are separate fields rather than an array, so code must read each
	/// slot by its name, not by an index.
	/// </summary>
	public uint enemy_group_id_1;
	public uint enemy_group_id_2;
	public uint enemy_group_id_3;
	public uint enemy_group_id_4;
	public uint enemy_group_id_5;
	public uint enemy_group_id_6;
	public uint enemy_group_id_7;
	public uint trap_group_id_1;
	public uint trap_group_id_2;
	public uint trap_group_id_3;
	public uint trap_group_id_4;
	public uint trap_group_id_5;
	public uint trap_group_id_6;
	public uint trap_group_id_7;
	public uint item_group_id_1;
	public uint item_group_id_2;
	public uint item_group_id_3;
	public uint item_group_id_4;
	public uint item_group_id_5;
	public uint item_group_id_6;
	public uint item_group_id_7;
	public uint heal_group_id_1;
	public uint heal_group_id_2;
	public uint heal_group_id_3;
	public uint heal_group_id_4;
	public uint heal_group_id_5;
	public uint heal_group_id_6;
	public uint heal_group_id_7;
}
