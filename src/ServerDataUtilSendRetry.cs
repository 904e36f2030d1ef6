using UnityEngine;

public static class ServerDataUtilSendRetry
{
    /// <summary>
    /// Resends an API request by passing its type, data and original packet ID to
    /// ServerDataManager.
    /// </summary>
    public static uint SendPacketAPIRetry(ServerDataDefine.SERVER_API eAPIType, string strAPIData, uint unPacketUniqueID)
    {
        Debug.LogError("Packet Retry - " + eAPIType);

        // Returns the manager's result unchanged.
        return Singleton<ServerDataManager>.Instance.AddCommunicateRequest(eAPIType, strAPIData, unPacketUniqueID);
    }
}
