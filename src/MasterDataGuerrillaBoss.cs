/// <summary>
/// Master-data row that ties an enemy group and its rate to quests within a timing window.
/// </summary>
public class MasterDataGuerrillaBoss {
	public uint fix_id;
	public int active;
	public uint timing_start;
	public uint timing_end;
	public int user_group;
	public uint enemy_group_id;
	public int enemy_rate;
	public uint quest_id;
	public uint quest_id_must;
}
