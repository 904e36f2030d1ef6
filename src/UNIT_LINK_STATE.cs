/// <summary>
/// リンクしているユニットの状態（PacketStructUnit.link_info の値）
/// </summary>
public enum UNIT_LINK_STATE
{
	TYPE_INVALID	= 0,	// リンク無し
	TYPE_JEWEL		= 2,	// リンク先：リンクポイントはリンク元が持つ
}
