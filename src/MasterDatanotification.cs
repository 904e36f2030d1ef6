/// <summary>
/// Serializable master-data row holding a notification's timing_start, title, body, type and
/// schedule flag.
/// </summary>
[System.Serializable]
public class MasterDataNotification
{

	public uint fix_id;
	public uint timing_start;
	public string notification_title;
	public string notification_body;
	public uint notification_type;
	public uint event_schedule_show;
}
