/// <summary>
/// Serializable master-data row holding seven numbered panel_id slots under one fix_id.
/// </summary>
[System.Serializable]
public class MasterDataParamPanelGroup
{

	public uint fix_id;
	public uint	panel_id_1;
	public uint	panel_id_2;
	public uint	panel_id_3;
	public uint	panel_id_4;
	public uint	panel_id_5;
	public uint	panel_id_6;
	public uint	panel_id_7;
}
