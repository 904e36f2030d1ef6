/// <summary>
/// Serializable master-data row holding six numbered cate values under one fix_id.
/// </summary>
[System.Serializable]
public class MasterDataCategoryPattern
{

	public uint fix_id;
	public int cate0;
	public int cate1;
	public int cate2;
	public int cate3;
	public int cate4;
	public int cate5;
}
