using ServerDataDefine;

// パケットデータ
public class PacketData
{
	public SERVER_API		m_PacketAPI;			// 送信したパケットのAPI
	/// <summary>
	/// Number of send attempts made for this packet.
	/// </summary>
	public int				m_PacketSendCount;		// 送信試行回数
	public string			m_PacketSendMessage;	// 送信したパケットの内容
	public uint				m_PacketUniqueNum;		// パケット固有のナンバー
	/// <summary>
	/// Set once communication for this packet has ended.
	/// </summary>
	public bool				m_CommunicateFinish;	// 通信処理終了
}
