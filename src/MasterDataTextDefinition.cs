/// <summary>
/// Serializable key-to-text row; MasterDataUtil.GetTextDefinitionTextFromKey returns the text of
/// the first row whose key matches exactly.
/// </summary>
[System.Serializable]
public class MasterDataTextDefinition
{
	public uint fix_id;
	public string key;
	public string text;
}
