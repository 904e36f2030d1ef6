/// <summary>
/// Serializable master-data row with count bounds, seven numbered enemy id slots, chain settings
/// and a drop type.
/// </summary>
[System.Serializable]
public class MasterDataEnemyGroup
{

	public uint fix_id;
	public int	fix;
	public int	num_min;
	public int	num_max;
	public uint	enemy_id_1;
	public uint	enemy_id_2;
	public uint	enemy_id_3;
	public uint	enemy_id_4;
	public uint	enemy_id_5;
	public uint	enemy_id_6;
	public uint	enemy_id_7;
	public uint chain_id;
	public int	chain_turn_offset;
	public int	drop_type;
}
