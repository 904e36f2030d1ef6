/*
 * Runs a save transfer keyed by user ID and password as one server request, then maps the finished
 * packet's code to a detailed result. TransferRequest sends the credentials and marks the request
 * WORKING. TransferUpdate must be polled until the packet finishes, after which it sets the result
 * and takes the reply value from a shared ServerDataParam field. On SUCCESS the caller can use
 * TransferSuccessGotoTitle to reset client state and load the title scene.
 */
using UnityEngine;

public class SaveTransferExec
{
	private uint m_TransferPacketUniqueID;

	public SaveTransferExec.TRANSFER_EXEC_RESULT m_TransferResult;

	public ServerDataDefine.RecvTransferExecValue m_TransferResultValue;

	public SaveTransferExec()
	{
		this.m_TransferPacketUniqueID = 0u;
	}

	/// <summary>
	/// Sends the user ID and password together. Returns 0 without sending while a previous request
	/// is still WORKING; otherwise it returns the new packet ID.
	/// </summary>
	public uint TransferRequest(uint unUserID, string strPassword)
	{
		if (this.m_TransferPacketUniqueID != 0u && this.m_TransferResult == SaveTransferExec.TRANSFER_EXEC_RESULT.WORKING)
		{
			Debug.LogError("Transfer Request Error!");
			return 0u;
		}
		this.m_TransferPacketUniqueID = ServerDataUtilSend.SendPacketAPI_TransferExec(unUserID, strPassword);
		this.m_TransferResult = SaveTransferExec.TRANSFER_EXEC_RESULT.WORKING;
		this.m_TransferResultValue = null;
		return this.m_TransferPacketUniqueID;
	}

	public void TransferUpdate()
	{
		// Nothing happens until a request is in flight: ID 0, or any state other than WORKING,
		// returns at once.
		if (this.m_TransferPacketUniqueID == 0u || this.m_TransferResult != SaveTransferExec.TRANSFER_EXEC_RESULT.WORKING)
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
			this.m_TransferResult = SaveTransferExec.TRANSFER_EXEC_RESULT.ERROR;
		}
		else
		{
			// Example: API_CODE_TRANSFER_PASSWORD fails the success and user-ID tests, matches the
			// password test and gives ERROR_PASSWORD. A code not listed here falls through all the
			// tests to ERROR.
			ServerDataDefine.API_CODE packetCode = packetResult.m_PacketCode;
			if (packetCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				if (packetCode != ServerDataDefine.API_CODE.API_CODE_TRANSFER_USER_ID)
				{
					if (packetCode != ServerDataDefine.API_CODE.API_CODE_TRANSFER_PASSWORD)
					{
						if (packetCode != ServerDataDefine.API_CODE.API_CODE_TRANSFER_TIME_LIMIT)
						{
							this.m_TransferResult = SaveTransferExec.TRANSFER_EXEC_RESULT.ERROR;
						}
						else
						{
							this.m_TransferResult = SaveTransferExec.TRANSFER_EXEC_RESULT.ERROR_TIME_LIMIT;
						}
					}
					else
					{
						this.m_TransferResult = SaveTransferExec.TRANSFER_EXEC_RESULT.ERROR_PASSWORD;
					}
				}
				else
				{
					this.m_TransferResult = SaveTransferExec.TRANSFER_EXEC_RESULT.ERROR_USER_ID;
				}
			}
			else
			{
				this.m_TransferResult = SaveTransferExec.TRANSFER_EXEC_RESULT.SUCCESS;
			}
		}
		// The reply value is stored whatever the result, and is null only when no reply or no
		// result body exists.
		if (ServerDataParam.m_RecvPacketTransferExec != null && ServerDataParam.m_RecvPacketTransferExec.result != null)
		{
			this.m_TransferResultValue = ServerDataParam.m_RecvPacketTransferExec.result;
		}
		else
		{
			this.m_TransferResultValue = null;
		}
		// Clears the shared reply, so the next completed request does not read this one.
		ServerDataParam.m_RecvPacketTransferExec = null;
	}

	/// <summary>
	/// Requests the title scene and stops the music. It then resets local transfer, menu, resident
	/// and user data, skipping UserDataAdmin when it has no instance, and sets the last login time
	/// to 0.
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
	/// The values are ordered differently from the tests in TransferUpdate; NONE is the default
	/// before any request.
	/// </summary>
	public enum TRANSFER_EXEC_RESULT
	{
		NONE,
		WORKING,
		SUCCESS,
		ERROR_PASSWORD,
		ERROR_USER_ID,
		ERROR_TIME_LIMIT,
		ERROR,
		MAX
	}
}
