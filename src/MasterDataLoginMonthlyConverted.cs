/// <summary>
/// Serializable converted monthly login row: a date, a message and present ids.
/// </summary>
[System.Serializable]
public class MasterDataLoginMonthlyConverted
{
	public uint date;
	public string message;
	public uint[] present_ids;
}
