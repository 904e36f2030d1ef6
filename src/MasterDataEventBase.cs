/// <summary>
/// Serializable master-data row with the event fields plus notification title, body and type, and
/// timing_public.
/// </summary>
[System.Serializable]
public class MasterDataEventBase
{
	public uint fix_id;
	public int active;
	public uint timing_start;
	public uint timing_end;
	public int user_group;
	public uint event_id;
	public string notification_title;
	public string notification_body;
	public uint notification_type;
	public uint event_schedule_show;
	public uint timing_public;
}
