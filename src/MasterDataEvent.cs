/// <summary>
/// Serializable master-data row that links event_id to an active flag, a timing window and a user
/// group.
/// </summary>
[System.Serializable]
public class MasterDataEvent
{

	public uint fix_id;
	public int active;
	public uint timing_start;
	public uint timing_end;
	public int user_group;
	public uint event_id;
	public uint event_schedule_show;
}
