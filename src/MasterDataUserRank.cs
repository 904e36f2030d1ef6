/// <summary>
/// Serializable master-data row with exp_next values and stamina, friend, unit and party cost
/// limits.
/// </summary>
[System.Serializable]
public class MasterDataUserRank
{

	public uint fix_id;
	public uint exp_next;
	public uint exp_next_total;
	public uint stamina;
	public uint friend_max;
	public uint unit_max;
	public uint party_cost;
}
