/// <summary>
/// Serializable top page row; MasterDataUtil.GetMasterDataTopPageFromID picks the last open row,
/// whose banner and two caption slots point at gacha or quest IDs.
/// </summary>
[System.Serializable]
public class MasterDataTopPage
{
	public uint fix_id;
	public int active;
	public uint timing_start;
	public uint timing_end;
	public string img_bg;
	public string banner_img;
	public uint banner_gacha_id;
	public uint banner_quest_id;
	public string a_cap;
	public string a_txt;
	public uint a_gacha_id;
	public uint a_quest_id;
	public string b_cap;
	public string b_txt;
	public uint b_gacha_id;
	public uint b_quest_id;
}
