/// <summary>
/// Serializable enemy ability row: id, name, detail, category and two parameters.
/// </summary>
[System.Serializable]
public class MasterDataEnemyAbility
{
	public uint fix_id;
	public string name;
	public string detail;
	public int category;
	public int param1;
	public int param2;
}
