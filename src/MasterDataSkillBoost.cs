/// <summary>
/// Serializable skill boost row: category, type and value, keyed by fix_id.
/// </summary>
[System.Serializable]
public class MasterDataSkillBoost
{
	public uint fix_id;
	public int skill_cate;
	public int skill_type;
	public int skill_value;
}
