/// <summary>
/// Serializable master row that has only its fix_id field.
/// </summary>
[System.Serializable]
public class MasterDataLoginMonthlyOld
{
	public uint fix_id;
}
