/// <summary>
/// Serializable master-data row that names a party and lists five character slots, numbered 0 to 4,
/// each as an id and level pair.
/// </summary>
[System.Serializable]
public class MasterDataDefaultParty
{
	public uint fix_id;
	
	//====================================================

	public string party_name;	
	public uint party_chara0_id;
	public uint party_chara0_level;
	public uint party_chara1_id;
	public uint party_chara1_level;
	public uint party_chara2_id;
	public uint party_chara2_level;
	public uint party_chara3_id;
	public uint party_chara3_level;
	public uint party_chara4_id;
	public uint party_chara4_level;
}
