/// <summary>
/// Serializable achievement master row with no behavior: six numbered achievement parameters, a
/// timing window and a present id array that is null until filled.
/// </summary>
[System.Serializable]
public class MasterDataAchievementConverted
{
	public uint fix_id;
	public int category;
	public uint timing_start;
	public uint timing_end;
	public uint achievement_type;
	public uint achievement_param_1;
	public uint achievement_param_2;
	public uint achievement_param_3;
	public uint achievement_param_4;
	public uint achievement_param_5;
	public uint achievement_param_6;
	public uint counter;
	public uint quest_id;
	public string draw_msg;
	public uint[] present_ids;
	public uint show_type;
	public uint show_param1;
	public uint server_state;
}
