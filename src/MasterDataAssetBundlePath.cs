/// <summary>
/// Serializable asset bundle path row with name, category and version.
/// </summary>
[System.Serializable]
public class MasterDataAssetBundlePath
{
	public uint fix_id;
	public string name;
	public int category;
	public uint version;
	public uint title_dl;
}
