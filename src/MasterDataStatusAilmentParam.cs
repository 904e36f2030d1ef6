/// <summary>
/// Serializable row of the status ailment table. MasterDataUtil.GetMasterDataStatusAilmentParam
/// returns the first row whose fix_id equals a positive requested ID.
/// </summary>
[System.Serializable]
public class MasterDataStatusAilmentParam
{
	public int fix_id;
	public string name;
	public string detail;
	public int category;
	public int good_or_bad;
	public int duration;
	public int clear_type;
	public int update_move;
	public int update_battle;
	public int param01;
	public int param02;
	public int param03;
	public int param04;
	public int param05;
	public int param06;
	public int param07;
	public int param08;
	public int param09;
	public int param10;
	public int param11;
	public int param12;
}
