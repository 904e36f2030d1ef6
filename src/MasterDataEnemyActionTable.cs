/// <summary>
/// Serializable enemy action table row: an enemy id, an HP border, a first attack and eight action
/// slots.
/// </summary>
[System.Serializable]
public class MasterDataEnemyActionTable
{
	public uint fix_id;
	public uint enemy_id;
	public int hp_border;
	public int select_type;
	public uint first_attack;
	public uint action1;
	public uint action2;
	public uint action3;
	public uint action4;
	public uint action5;
	public uint action6;
	public uint action7;
	public uint action8;
}
