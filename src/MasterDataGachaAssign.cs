/// <summary>
/// Serializable master-data row that assigns a character to gacha_id, with rate, level and plus
/// values.
/// </summary>
[System.Serializable]
public class MasterDataGachaAssign
{

	public uint fix_id;
	public int active;
	public uint gacha_id;
	public uint assign_chara_id;
	public uint assign_rate;
	public uint assign_level;
	public uint plus_pow;
	public uint plus_hp;
	public uint plus_none;
}
