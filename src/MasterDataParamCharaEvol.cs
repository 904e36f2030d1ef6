/// <summary>
/// Serializable master-data row mapping unit_id_pre to unit_id_after, with four numbered parts
/// units, friend requirements, money and a quest.
/// </summary>
[System.Serializable]
public class MasterDataParamCharaEvol
{

	public uint fix_id;
	public uint timing_public;
	public int	active;
	public uint	unit_id_pre;
	public uint	unit_id_after;
	public uint	unit_id_parts1;
	public uint	unit_id_parts2;
	public uint	unit_id_parts3;
	public uint	unit_id_parts4;
	public int	friend_elem;
	public int	friend_kind;
	public int	friend_level;
	public uint	money;
	public uint quest_id;
}
