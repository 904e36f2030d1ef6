/// <summary>
/// Serializable master row that has only its fix_id field.
/// </summary>
[System.Serializable]
public class MasterDataLoginChain
{
	public uint fix_id;
}
