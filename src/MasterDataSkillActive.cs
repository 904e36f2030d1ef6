/// <summary>
/// Serializable active skill row holding only data: five costs, type, element, value and random
/// range, plus boost and link text.
/// </summary>
[System.Serializable]
public class MasterDataSkillActive
{
	public uint fix_id;
	public string name;
	public string detail;
	public int effect;
	public int cost1;
	public int cost2;
	public int cost3;
	public int cost4;
	public int cost5;
	public int skill_type;
	public int skill_element;
	public int skill_value;
	public int skill_value_rand;
	public int skill_critical_odds;
	public int skill_active;
	public int resident;			// 2: 常駐スキル(パーティ共通で使える)
	public uint skill_boost_id;
	public string skill_boost_name;
	public string skill_link_name;
	public string skill_link_detail;
}
