/*
 * Holds one packet's unique number, API type and returned API code.
 */
using ServerDataDefine;
public class PacketDataResult
{
	public uint							m_PacketUniqueNum;		// パケット固有のナンバー
	public	SERVER_API					m_PacketAPI;			// APIタイプ
	public	API_CODE					m_PacketCode;			// APIステータス
}
