/// <summary>
/// Serializable row describing a timed store product event, with its platform, timing window, item
/// texts and display texts.
/// </summary>
[System.Serializable]
public class MasterDataStoreProductEvent
{
	public uint fix_id;
	public uint event_id;
	public int active;
	public int platform;
	public uint kind;
	public uint timing_start;
	public uint timing_end;
	public int timing_st_m;
	public int timing_ed_m;
	public string item_before;
	public string item_after;
	public uint add_chip;
	public uint count_draw;
	public string event_text;
	public string event_caption_text;
}
