/// <summary>
/// Serializable area category row: id, type, sort order and name.
/// </summary>
[System.Serializable]
public class MasterDataAreaCategory
{
	public uint fix_id;
	public uint area_cate_type;
	public int questlist_sort;
	public string area_cate_name;
}
