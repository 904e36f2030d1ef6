/*
 * Sends one transfer-order request to the server and polls it until it finishes, recording an
 * outcome and the server's reply value. TransferRequest starts the request and marks it WORKING.
 * TransferUpdate must then be called repeatedly; once the packet finishes, it sets the final
 * result and takes the reply from a shared ServerDataParam field.
 */
using UnityEngine;

public class SaveTransferOrder
{
	private uint m_TransferPacketUniqueID;

	public SaveTransferOrder.TRANSFER_ORDER_RESULT m_TransferResult;

	public ServerDataDefine.RecvTransferOrderValue m_TransferResultValue;

	public SaveTransferOrder()
	{
		this.m_TransferPacketUniqueID = 0u;
	}

	/// <summary>
	/// Returns the new packet ID, or 0 without sending while a request is still WORKING; a finished
	/// request (SUCCESS, ERROR or RANK_ERROR) can be replaced by a new one.
	/// </summary>
	public uint TransferRequest()
	{
		if (this.m_TransferPacketUniqueID != 0u && this.m_TransferResult == SaveTransferOrder.TRANSFER_ORDER_RESULT.WORKING)
		{
			Debug.LogError("Transfer Request Error!");
			return 0u;
		}
		this.m_TransferPacketUniqueID = ServerDataUtilSend.SendPacketAPI_TransferOrder();
		this.m_TransferResult = SaveTransferOrder.TRANSFER_ORDER_RESULT.WORKING;
		this.m_TransferResultValue = null;
		return this.m_TransferPacketUniqueID;
	}

	public void TransferUpdate()
	{
		if (this.m_TransferPacketUniqueID == 0u || this.m_TransferResult != SaveTransferOrder.TRANSFER_ORDER_RESULT.WORKING)
		{
			return;
		}
		if (!ServerDataUtilSend.CheckPacketFinish(this.m_TransferPacketUniqueID))
		{
			return;
		}
		PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(this.m_TransferPacketUniqueID);
		// A missing packet result counts as ERROR. The rank code is tested before the general
		// non-success check, so it becomes RANK_ERROR rather than ERROR.
		if (packetResult == null)
		{
			this.m_TransferResult = SaveTransferOrder.TRANSFER_ORDER_RESULT.ERROR;
		}
		else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_MAKEPASSWORD_INVALID_RANK_ERROR)
		{
			this.m_TransferResult = SaveTransferOrder.TRANSFER_ORDER_RESULT.RANK_ERROR;
		}
		else if (packetResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
		{
			this.m_TransferResult = SaveTransferOrder.TRANSFER_ORDER_RESULT.ERROR;
		}
		else
		{
			this.m_TransferResult = SaveTransferOrder.TRANSFER_ORDER_RESULT.SUCCESS;
		}
		// The reply value is taken whatever the outcome, so it may be non-null even on ERROR.
		if (ServerDataParam.m_RecvPacketTransferOrder != null && ServerDataParam.m_RecvPacketTransferOrder.result != null)
		{
			this.m_TransferResultValue = ServerDataParam.m_RecvPacketTransferOrder.result;
		}
		else
		{
			this.m_TransferResultValue = null;
		}
		// Clearing the shared reply keeps a later completion here from reusing this one.
		ServerDataParam.m_RecvPacketTransferOrder = null;
	}

	public enum TRANSFER_ORDER_RESULT
	{
		NONE,
		WORKING,
		SUCCESS,
		ERROR,
		RANK_ERROR,
		MAX
	}
}
