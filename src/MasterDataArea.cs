/// <summary>
/// Serializable area master row holding only data; cost0 to cost6 are seven separate int fields,
/// alongside resource, mesh and pack-name strings.
/// </summary>
[System.Serializable]
public class MasterDataArea
{
	public uint fix_id;
	public uint area_cate_id;
	public uint event_id;
	public uint pre_area;
	public int type;
	public int questlist_sort;
	public uint area_element;
	public string area_name;
	public string area_name_eng;
	public string area_url;
	public string area_effect;
	public int cost0;
	public int cost1;
	public int cost2;
	public int cost3;
	public int cost4;
	public int cost5;
	public int cost6;
	public string mesh_map;
	public string mesh_door;
	public string res_map;
	public string res_map_icon;
	public string res_icon_box;
	public string res_icon_key;
	public string packname_bgm;
	public string packname_se;
}
