/*
 * Moves save data linked to an SNS ID through one server request, then offers a teardown that
 * returns to the title screen. TransferRequest sends the ID and marks the request WORKING.
 * TransferUpdate is polled until the packet finishes, then maps the packet code to a result and
 * takes the reply from a shared ServerDataParam field. After SUCCESS, the caller can run
 * TransferSuccessGotoTitle.
 */
using UnityEngine;

public class SaveTransferExecGoogle
{
	private uint m_TransferPacketUniqueID;

	public SaveTransferExecGoogle.TRANSFER_EXEC_GOOGLE_RESULT m_TransferResult;

	public ServerDataDefine.RecvMoveSnsSaveDataValue m_MoveSnsSaveDataValue;

	public SaveTransferExecGoogle()
	{
		this.m_TransferPacketUniqueID = 0u;
	}

	/// <summary>
	/// strSnsID goes straight to the send. Returns 0 without sending while an earlier request is
	/// still WORKING.
	/// </summary>
	public uint TransferRequest(string strSnsID)
	{
		if (this.m_TransferPacketUniqueID != 0u && this.m_TransferResult == SaveTransferExecGoogle.TRANSFER_EXEC_GOOGLE_RESULT.WORKING)
		{
			Debug.LogError("Transfer Request Error!");
			return 0u;
		}
		// If the send returns 0, TransferUpdate keeps returning early, because it treats ID 0 as
		// no request.
		this.m_TransferPacketUniqueID = ServerDataUtilSend.SendPacketAPI_MoveSnsSaveData(strSnsID);
		this.m_TransferResult = SaveTransferExecGoogle.TRANSFER_EXEC_GOOGLE_RESULT.WORKING;
		this.m_MoveSnsSaveDataValue = null;
		return this.m_TransferPacketUniqueID;
	}

	public void TransferUpdate()
	{
		if (this.m_TransferPacketUniqueID == 0u || this.m_TransferResult != SaveTransferExecGoogle.TRANSFER_EXEC_GOOGLE_RESULT.WORKING)
		{
			return;
		}
		if (!ServerDataUtilSend.CheckPacketFinish(this.m_TransferPacketUniqueID))
		{
			return;
		}
		PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(this.m_TransferPacketUniqueID);
		if (packetResult == null)
		{
			this.m_TransferResult = SaveTransferExecGoogle.TRANSFER_EXEC_GOOGLE_RESULT.ERROR;
		}
		else
		{
			// Only MOVE_SNS_SAVE_NONE_USER gets its own outcome, ERROR_USER_ID; every other
			// non-success code becomes ERROR, as does a null packet result.
			ServerDataDefine.API_CODE packetCode = packetResult.m_PacketCode;
			if (packetCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				if (packetCode != ServerDataDefine.API_CODE.MOVE_SNS_SAVE_NONE_USER)
				{
					this.m_TransferResult = SaveTransferExecGoogle.TRANSFER_EXEC_GOOGLE_RESULT.ERROR;
				}
				else
				{
					this.m_TransferResult = SaveTransferExecGoogle.TRANSFER_EXEC_GOOGLE_RESULT.ERROR_USER_ID;
				}
			}
			else
			{
				this.m_TransferResult = SaveTransferExecGoogle.TRANSFER_EXEC_GOOGLE_RESULT.SUCCESS;
			}
		}
		if (ServerDataParam.m_RecvPacketMoveSnsSaveData != null && ServerDataParam.m_RecvPacketMoveSnsSaveData.result != null)
		{
			this.m_MoveSnsSaveDataValue = ServerDataParam.m_RecvPacketMoveSnsSaveData.result;
		}
		else
		{
			this.m_MoveSnsSaveDataValue = null;
		}
		// Clears the shared reply, so a later completion cannot pick up this one.
		ServerDataParam.m_RecvPacketMoveSnsSaveData = null;
	}

	/// <summary>
	/// Requests the title scene, stops the BGM, plays SE_MENU_OK2 and resets the transfer, menu and
	/// resident parameters. UserDataAdmin is reset only when its instance exists, and the last
	/// login time is set back to 0.
	/// </summary>
	public void TransferSuccessGotoTitle()
	{
		Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_TITLE);
		SoundUtil.StopBGM(false);
		SoundUtil.PlaySE(SEID.SE_MENU_OK2);
		LocalSaveManager.RefreshTransfer();
		MainMenuParam.ParamReset();
		ResidentParam.ParamResetUserRenew();
		if (Singleton<UserDataAdmin>.Instance != null)
		{
			Singleton<UserDataAdmin>.Instance.ParamReset();
		}
		MainMenuSeqSetupServerSend.s_LastLoginTime = 0uL;
	}

	/// <summary>
	/// NONE is what a new instance reports before any request, because the result field starts at
	/// its default of 0.
	/// </summary>
	public enum TRANSFER_EXEC_GOOGLE_RESULT
	{
		NONE,
		WORKING,
		SUCCESS,
		ERROR_USER_ID,
		ERROR,
		MAX
	}
}
