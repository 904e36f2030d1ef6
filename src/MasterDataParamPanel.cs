/// <summary>
/// Serializable master-data row for one panel: texts, resource name, and effect and trap values.
/// </summary>
[System.Serializable]
public class MasterDataParamPanel
{

	public uint	fix_id;
	public string	name;
	public string	detail;
	public string	res_panel;
	public int	effect_type;
	public int	effective_type;
	public int	effective_value;
	public int	trap_type;
}
