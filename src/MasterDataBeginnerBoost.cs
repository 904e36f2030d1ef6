/// <summary>
/// Serializable beginner boost row with a rank range, a timing window and four boost values.
/// </summary>
[System.Serializable]
public class MasterDataBeginnerBoost
{
	public uint fix_id;
	public int active;
	public uint timing_start;
	public uint timing_end;
	public int rank_min;
	public int rank_max;
	public int boost_stamina_use;
	public int boost_exp;
	public int boost_money;
	public int boost_build_money;
}
