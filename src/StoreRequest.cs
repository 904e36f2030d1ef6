/// <summary>
/// ストアリクエスト：StoreManager のリクエストバッファの1件
/// </summary>
public class StoreRequest
{
	public STORE_REQUEST				m_RequestType;			// リクエスト種類
	public uint							m_RequestUniqueID;		// リクエストID（1から）
	public string						m_RequestValue;			// 商品ID
	public int							m_RequestAgeType;		// 年齢区分
	public uint							m_RequestEeventID;		// イベントID
	public STORE_RESULT					m_WorkResult;			// 処理結果
	public int							m_WorkResultAddTip;		// 増えた有料チップ数
	public bool							m_AddPresent;			// プレゼント追加有無
	public ServerDataDefine.API_CODE	m_PacketCode;			// 失敗時のAPI結果コード
}
