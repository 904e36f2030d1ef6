/// <summary>
/// Serializable master-data row for an area_id, with active flag, timing and amend fields.
/// </summary>
[System.Serializable]
public class MasterDataAreaAmend
{
	public uint fix_id;
	public int active;
	public uint timing_start;
	public uint timing_end;
	public int user_group;
	public uint area_id;
	public int amend;
	public int amend_value;
}
