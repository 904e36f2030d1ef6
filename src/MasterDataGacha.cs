/// <summary>
/// Serializable master-data row for one gacha entry: display texts, image and web URLs, priorities,
/// tab placement, price and a linked event.
/// </summary>
[System.Serializable]
public class MasterDataGacha
{

	public uint fix_id;
	public string name;
	public string detail;
	public string detail_2;
	public int	priority;
	public int	type;
	public uint	price;
	public uint	event_id;
	public string hint;
	public string url_img;
	public string url_web;
	public int	priority_show;
	public int	tab_num;
	public string tab_name;
	public int	rainbow_decide;
	public string change_title;
	public int	change_odds;
	public string caption_subtext;
}
