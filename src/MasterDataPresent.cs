/// <summary>
/// Serializable present row; the MasterDataDefineConvert.PresentType enum names this type field.
/// </summary>
[System.Serializable]
public class MasterDataPresent
{
	public uint fix_id;
	public int present_type;
	public int present_param1;
}
