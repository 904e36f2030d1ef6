/// <summary>
/// Serializable enemy row holding only data: four ability slots, combat stats, reward money, and
/// offsets for the HP gauge and position.
/// </summary>
[System.Serializable]
public class MasterDataParamEnemy
{
	public uint fix_id;
	public uint chara_id;
	public uint ability1;
	public uint ability2;
	public uint ability3;
	public uint ability4;
	public int status_hp;
	public int status_pow;
	public int status_def;
	public int acquire_money;
	public int status_turn;
	public int hp_gauge_type;
	public int hp_posx_offset;
	public int hp_posy_offset;
	public int pos_absolute;
	public int posx_offset;
	public int posy_offset;
	public int posz_value;
}
