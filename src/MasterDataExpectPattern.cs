/// <summary>
/// Serializable master-data row holding seven numbered level values under one fix_id.
/// </summary>
[System.Serializable]
public class MasterDataExpectPattern
{

	public uint fix_id;
	public int level1;
	public int level2;
	public int level3;
	public int level4;
	public int level5;
	public int level6;
	public int level7;
}
