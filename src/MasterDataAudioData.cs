/// <summary>
/// Serializable audio row; six rand_id fields numbered 00 to 05 sit beside the resource name and
/// volume.
/// </summary>
[System.Serializable]
public class MasterDataAudioData
{
	public uint fix_id;
	public uint group_id;
	public string res_name;
	public int vol_lv;
	public int ducking_disable;
	public uint rand_id_00;
	public uint rand_id_01;
	public uint rand_id_02;
	public uint rand_id_03;
	public uint rand_id_04;
	public uint rand_id_05;
}
