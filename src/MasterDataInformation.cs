/// <summary>
/// Serializable information row with an active flag, a timing window and a user group.
/// </summary>
[System.Serializable]
public class MasterDataInformation
{
	public uint fix_id;
	public int active;
	public uint timing_start;
	public uint timing_end;
	public int user_group;
	public string message;
}
