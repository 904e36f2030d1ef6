/// <summary>
/// Serializable master row that has only its fix_id field.
/// </summary>
[System.Serializable]
public class MasterDataLoginEvent
{
	public uint fix_id;
}
