/*
 * Drives all server traffic from a per-frame Update that keeps state across frames. m_WWW marks a
 * request in flight, and m_ErrorWait marks a dialog awaiting input. Callers add a packet with
 * AddCommunicateRequest, poll ChkCommunicateFinish until the id has left the queue, then read
 * GetCommunicateResult for its code. RecvPacket parses the reply header, records the server time
 * and ott, and on success deserializes the body into the ServerDataParam field for that API. Error
 * codes either resend the head packet or open a dialog, and closing that dialog runs ExecError.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;
using ServerDataDefine;

/// <summary>
/// サーバー通信管理.
/// Packets queued by ServerDataUtilSend go out one at a time in queue order: the JSON body is
/// posted to "http://" + server address + API_PATH + SERVER_API name, the reply header's code
/// picks the handling (ResultCodeType, per-API exceptions in ResultCodeTypeIrregular), and on
/// success the reply is put in its ServerDataParam slot.
/// </summary>
public class ServerDataManager : Singleton<ServerDataManager>
{
	private const string					API_PATH			= "/api/";
	/// <summary>
	/// Counts sends, not retries. With 3, a dead-lock reply is resent automatically twice, and a
	/// third failed send opens the retry dialog.
	/// </summary>
	private const int						RETRY_AUTO_MAX		= 3;		// 自動再送を含めた送信回数
	/// <summary>
	/// Adding a 65th result drops the oldest one. A caller that reads its result only after 64
	/// later packets finish gets nothing back.
	/// </summary>
	private const int						RESULT_MAX			= 64;		// 保持する通信結果数

	/// <summary>
	/// A packet leaves only on a USUALLY result or when ExecError clears the queue, so a failing
	/// head packet holds back everything queued behind it.
	/// </summary>
	private List<PacketData>				m_PacketQueue		= new List<PacketData>();		// [0]が通信中
	/// <summary>
	/// Holds at most one entry per unique id, oldest first.
	/// </summary>
	private List<PacketDataResult>			m_PacketResult		= new List<PacketDataResult>();
	private List<ResultCodeType>			m_ResultCode		= new List<ResultCodeType>();
	/// <summary>
	/// Overrides for one API. GetCodeType checks these before m_ResultCode.
	/// </summary>
	private List<ResultCodeTypeIrregular>	m_ResultCodeIrregular = new List<ResultCodeTypeIrregular>();

	/// <summary>
	/// Non-null exactly while the head packet's request is in flight, from its creation in Update
	/// until its reply has been read.
	/// </summary>
	private WWW								m_WWW				= null;
	/// <summary>
	/// While true, Update sends nothing and only watches the dialog.
	/// </summary>
	private bool							m_ErrorWait			= false;
	private Dialog							m_ErrorDialog		= null;
	/// <summary>
	/// Kept from the failed reply until ExecError reads it after the dialog closes.
	/// </summary>
	private API_CODETYPE					m_ErrorCodeType		= API_CODETYPE.API_CODETYPE_USUALLY;

	protected override void Awake()
	{
		base.Awake();
		// When the instance check fails, the importers and code tables below are not set up on
		// this object.
		if (InstanceOK == false) { return; }

		// Server times and ids above the int range come in as long.
		JsonMapper.RegisterImporter<long, ulong>(v => (ulong)v);
		// These casts run unchecked. A negative value wraps for ulong, and a value above the uint
		// range keeps only its low 32 bits; for example, 4294967296 becomes 0.
		JsonMapper.RegisterImporter<long, uint>(v => (uint)v);

		// 全APIで共通の扱いをする結果コード. Codes not listed go back to the caller.
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_WIDE_DEAD_LOCK, API_CODETYPE.API_CODETYPE_RETRY_AUTO));
		// Order does not matter, because each code appears once and lookup is by code.
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_CLIENT_RETRY, API_CODETYPE.API_CODETYPE_RETRY));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_CLIENT_PARSE_FAILED, API_CODETYPE.API_CODETYPE_RETRY));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_CLIENT_PARSE_FAILED_CODE, API_CODETYPE.API_CODETYPE_RETRY));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_CLIENT_CSUM_ERROR, API_CODETYPE.API_CODETYPE_RETRY));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_WIDE_ERROR_SYSTEM, API_CODETYPE.API_CODETYPE_RESTART));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_WIDE_ERROR_DB, API_CODETYPE.API_CODETYPE_RESTART));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_WIDE_ERROR_SERVER, API_CODETYPE.API_CODETYPE_RESTART));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST, API_CODETYPE.API_CODETYPE_RESTART));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST2, API_CODETYPE.API_CODETYPE_RESTART));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_WIDE_ERROR_USER_INVALID, API_CODETYPE.API_CODETYPE_INVALID_USER));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_WIDE_ERROR_USER_FREEZE, API_CODETYPE.API_CODETYPE_INVALID_USER));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_WIDE_ERROR_VERSION, API_CODETYPE.API_CODETYPE_VERSION_UP));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_WIDE_ERROR_VERSION2, API_CODETYPE.API_CODETYPE_VERSION_UP));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_WIDE_ERROR_MENTENANCE, API_CODETYPE.API_CODETYPE_MENTENANCE));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_USER_AUTH_REQUIRED, API_CODETYPE.API_CODETYPE_AUTH_REQUIRED));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_USER_AUTH_REQUIRED2, API_CODETYPE.API_CODETYPE_AUTH_REQUIRED));
		m_ResultCode.Add(new ResultCodeType(API_CODE.API_CODE_TRANSFER_MOVED, API_CODETYPE.API_CODETYPE_TRANSFER_MOVED));

		// The title's authentication sends the version error on to its version-up page.
		ResultCodeAddIrregular(SERVER_API.SERVER_API_USER_AUTHENTICATION, API_CODE.API_CODE_WIDE_ERROR_VERSION, API_CODETYPE.API_CODETYPE_USUALLY);
		ResultCodeAddIrregular(SERVER_API.SERVER_API_USER_AUTHENTICATION, API_CODE.API_CODE_WIDE_ERROR_VERSION2, API_CODETYPE.API_CODETYPE_USUALLY);
	}

	//----------------------------------------------------------------
	// リクエスト
	//----------------------------------------------------------------
	/// <summary>
	/// Queues a packet. A unique id already in the queue is a resend of that packet: it is sent
	/// again in its place.
	/// </summary>
	public uint AddCommunicateRequest(SERVER_API eAPIType, string strAPIData, uint unPacketUniqueID)
	{
		// A known id keeps its queue position and its m_PacketSendCount, so a resend counts toward
		// RETRY_AUTO_MAX.
		PacketData cPacket = m_PacketQueue.Find(c => c.m_PacketUniqueNum == unPacketUniqueID);
		if (cPacket == null)
		{
			cPacket = new PacketData();
			cPacket.m_PacketUniqueNum = unPacketUniqueID;
			m_PacketQueue.Add(cPacket);
		}
		cPacket.m_PacketAPI = eAPIType;
		cPacket.m_PacketSendMessage = strAPIData;
		// Cleared again for a resend. Update sets it when the packet finishes.
		cPacket.m_CommunicateFinish = false;
		return unPacketUniqueID;
	}

	public bool ChkCommunicateFinish(uint unPacketUniqueID)
	{
		// Also true for an id that was never queued, or that ExecError dropped.
		return !m_PacketQueue.Exists(c => c.m_PacketUniqueNum == unPacketUniqueID);
	}

	public bool ChkCommunicateFinishAll()
	{
		return m_PacketQueue.Count == 0;
	}

	public PacketDataResult GetCommunicateResult(uint unPacketUniqueID)
	{
		// Update keeps at most one entry per id, so FindLast returns that entry or nothing.
		return m_PacketResult.FindLast(c => c.m_PacketUniqueNum == unPacketUniqueID);
	}

	//----------------------------------------------------------------
	// 結果コードの扱い
	//----------------------------------------------------------------
	public void ResultCodeAddIrregular(SERVER_API eAPIType, API_CODE eCode, API_CODETYPE eCodeType)
	{
		// Removing first keeps one entry per API and code pair, so a second add replaces the
		// first.
		ResultCodeDelIrregular(eAPIType, eCode);
		m_ResultCodeIrregular.Add(new ResultCodeTypeIrregular(eAPIType, eCode, eCodeType));
	}

	public void ResultCodeDelIrregular(SERVER_API eAPIType, API_CODE eCode)
	{
		m_ResultCodeIrregular.RemoveAll(c => c.m_APIType == eAPIType && c.m_ResultCodeType.m_Code == eCode);
	}

	private API_CODETYPE GetCodeType(SERVER_API eAPIType, API_CODE eCode)
	{
		// Per-API entries win. For example, WIDE_ERROR_VERSION on USER_AUTHENTICATION gives
		// USUALLY and goes back to the caller, while the same code on any other API gives
		// VERSION_UP.
		ResultCodeTypeIrregular cIrregular = m_ResultCodeIrregular.Find(c => c.m_APIType == eAPIType && c.m_ResultCodeType.m_Code == eCode);
		if (cIrregular != null) { return cIrregular.m_ResultCodeType.m_CodeType; }

		ResultCodeType cCodeType = m_ResultCode.Find(c => c.m_Code == eCode);
		// Success and every unlisted code give USUALLY, which finishes the packet and hands the
		// code to the caller.
		return (cCodeType != null) ? cCodeType.m_CodeType : API_CODETYPE.API_CODETYPE_USUALLY;
	}

	//----------------------------------------------------------------
	// 更新
	//----------------------------------------------------------------
	public void Update()
	{
		// エラーダイアログの入力待ち
		if (m_ErrorWait)
		{
			// Waits while no button has been pressed. A null dialog ends the wait at once.
			if (m_ErrorDialog != null && m_ErrorDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_NONE) { return; }
			m_ErrorWait = false;
			m_ErrorDialog = null;
			// The flags are cleared before ExecError, so a resend it starts can open a fresh
			// dialog.
			ExecError();
			return;
		}

		if (m_PacketQueue.Count == 0) { return; }

		PacketData cPacket = m_PacketQueue[0];
		// First phase: start the request for the head packet. The reply is checked on later
		// frames.
		if (m_WWW == null)
		{
			string strURL = "http://" + Singleton<LocalSaveManager>.Instance.LoadFuncServerAddressIP() + API_PATH + cPacket.m_PacketAPI;
			m_WWW = new WWW(strURL, Encoding.UTF8.GetBytes(cPacket.m_PacketSendMessage));
			// Each send counts, including automatic resends.
			cPacket.m_PacketSendCount++;
			Singleton<LoadingManager>.Instance.RequestLoadingStart();
			return;
		}
		// Waits across frames until the request completes.
		if (!m_WWW.isDone) { return; }

		// The reply is read before Dispose releases it.
		API_CODE eCode = RecvPacket(cPacket.m_PacketAPI, m_WWW);
		m_WWW.Dispose();
		m_WWW = null;

		// Kept in a field so that ExecError can act on it after the dialog closes.
		m_ErrorCodeType = GetCodeType(cPacket.m_PacketAPI, eCode);
		if (m_ErrorCodeType == API_CODETYPE.API_CODETYPE_USUALLY)
		{
			// 呼び出し元に結果を返す
			cPacket.m_CommunicateFinish = true;
			// Removing the head here is what lets the next queued packet go out on a later frame.
			m_PacketQueue.RemoveAt(0);
			// Drops any older result for this id before adding the new one, so each id keeps only
			// its latest code.
			m_PacketResult.RemoveAll(c => c.m_PacketUniqueNum == cPacket.m_PacketUniqueNum);
			m_PacketResult.Add(new PacketDataResult { m_PacketUniqueNum = cPacket.m_PacketUniqueNum, m_PacketAPI = cPacket.m_PacketAPI, m_PacketCode = eCode });
			// Trims the oldest entry once the list exceeds RESULT_MAX.
			if (m_PacketResult.Count > RESULT_MAX) { m_PacketResult.RemoveAt(0); }
		}
		else if (m_ErrorCodeType == API_CODETYPE.API_CODETYPE_RETRY_AUTO && cPacket.m_PacketSendCount < RETRY_AUTO_MAX)
		{
			// The packet stays at the head of the queue with m_WWW now null, so it is posted again
			// on a later Update. The early return also leaves the loading display running.
			ServerDataUtilSendRetry.SendPacketAPIRetry(cPacket.m_PacketAPI, cPacket.m_PacketSendMessage, cPacket.m_PacketUniqueNum);
			return;
		}
		else
		{
			Debug.LogError("Server Error! - " + cPacket.m_PacketAPI + " : " + eCode + " (" + m_ErrorCodeType + ")");
			// The failed packet stays at the head of the queue while the dialog is open.
			m_ErrorDialog = OpenErrorDialog(m_ErrorCodeType);
			m_ErrorWait = true;
		}

		// Loading ends when the queue is empty or a dialog is waiting. Otherwise the next packet
		// starts on a later frame.
		if (m_PacketQueue.Count == 0 || m_ErrorWait) { Singleton<LoadingManager>.Instance.RequestLoadingFinish(); }
	}

	/// <summary>
	/// Reads the reply: the header first, then, on success, the whole packet into its slot.
	/// </summary>
	private API_CODE RecvPacket(SERVER_API eAPIType, WWW cWWW)
	{
		// A transport failure maps to CLIENT_RETRY, which opens the retry dialog.
		if (cWWW.error != null)
		{
			Debug.LogError("Server Connect Error! - " + eAPIType + " : " + cWWW.error);
			return API_CODE.API_CODE_CLIENT_RETRY;
		}

		string strRecv = cWWW.text;
		RecvHeaderChecker cHeader = null;
		try
		{
			// Only the header is read at first, because the body type depends on the API and is
			// needed only on success.
			cHeader = JsonMapper.ToObject<RecvHeaderChecker>(strRecv);
		}
		catch (Exception e)
		{
			Debug.LogError("Packet Parse Error! - " + eAPIType + " : " + e.Message);
			return API_CODE.API_CODE_CLIENT_PARSE_FAILED;
		}
		// A reply that parses but has no header gets a different code from a reply that fails to
		// parse. Both codes map to RETRY.
		if (cHeader == null || cHeader.header == null) { return API_CODE.API_CODE_CLIENT_PARSE_FAILED_CODE; }

		// A server time of 0 keeps the previous value.
		if (cHeader.header.server_time != 0) { ServerDataParam.m_ServerTime = cHeader.header.server_time; }
		// Stored for every reply that has a header, including error replies.
		ServerDataParam.m_ServerOtt = cHeader.header.ott;

		API_CODE eCode = (API_CODE)cHeader.header.code;
		// Error codes return here, so the API's ServerDataParam field keeps its previous value.
		if (eCode != API_CODE.API_CODE_SUCCESS) { return eCode; }

		try
		{
			// Second full parse of the same text into the API's own type. A failure there is
			// reported as a parse failure, not as success.
			SetRecvPacket(eAPIType, strRecv);
		}
		catch (Exception e)
		{
			Debug.LogError("Packet Parse Error! - " + eAPIType + " : " + e.Message);
			return API_CODE.API_CODE_CLIENT_PARSE_FAILED;
		}
		// Set only after the body has been stored.
		ServerDataParam.m_ServerConnectOK = true;
		return eCode;
	}

	private static void SetRecvPacket(SERVER_API eAPIType, string strRecv)
	{
		// An API with no case stores nothing, but its reply still counts as success.
		switch (eAPIType)
		{
			case SERVER_API.SERVER_API_USER_CREATE:					ServerDataParam.m_RecvPacketCreateUser = JsonMapper.ToObject<RecvCreateUser>(strRecv); break;
			case SERVER_API.SERVER_API_USER_AUTHENTICATION:			ServerDataParam.m_RecvPacketUserAuthentication = JsonMapper.ToObject<RecvUserAuthentication>(strRecv); break;
			case SERVER_API.SERVER_API_USER_RENAME:					ServerDataParam.m_RecvPacketRenameUser = JsonMapper.ToObject<RecvRenameUser>(strRecv); break;
			case SERVER_API.SERVER_API_USER_SELECT_DEF_PARTY:		ServerDataParam.m_RecvPacketSelectDefParty = JsonMapper.ToObject<RecvSelectDefParty>(strRecv); break;
			case SERVER_API.SERVER_API_USER_RENEW:					ServerDataParam.m_RecvPacketRenewUser = JsonMapper.ToObject<RecvRenewUser>(strRecv); break;
			case SERVER_API.SERVER_API_USER_RENEW_CHECK:			ServerDataParam.m_RecvPacketRenewUserCheck = JsonMapper.ToObject<RecvCheckRenewUser>(strRecv); break;
			case SERVER_API.SERVER_API_MASTER_HASH_GET:				ServerDataParam.m_RecvGetMasterHash = JsonMapper.ToObject<RecvGetMasterHash>(strRecv); break;
			case SERVER_API.SERVER_API_MASTER_DATA_GET_ALL:			ServerDataParam.m_RecvPacketMasterDataAll = JsonMapper.ToObject<RecvMasterDataAll>(strRecv); break;
			case SERVER_API.SERVER_API_MASTER_DATA_GET_ACHIEVEMENT:	ServerDataParam.m_RecvPacketMasterDataAchievement = JsonMapper.ToObject<RecvMasterDataAchievement>(strRecv); break;
			case SERVER_API.SERVER_API_GET_LOGIN_PACK:				ServerDataParam.m_RecvPacketLoginPack = JsonMapper.ToObject<RecvLoginPack>(strRecv); break;
			case SERVER_API.SERVER_API_FRIEND_LIST_GET:				ServerDataParam.m_RecvPacketFriendListGet = JsonMapper.ToObject<RecvFriendListGet>(strRecv); break;
			case SERVER_API.SERVER_API_FRIEND_REQUEST:				ServerDataParam.m_RecvPacketFriendRequest = JsonMapper.ToObject<RecvFriendRequest>(strRecv); break;
			case SERVER_API.SERVER_API_FRIEND_CONSENT:				ServerDataParam.m_RecvPacketFriendConsent = JsonMapper.ToObject<RecvFriendConsent>(strRecv); break;
			case SERVER_API.SERVER_API_FRIEND_REFUSAL:				ServerDataParam.m_RecvPacketFriendRefusal = JsonMapper.ToObject<RecvFriendRefusal>(strRecv); break;
			case SERVER_API.SERVER_API_FRIEND_SEARCH:				ServerDataParam.m_RecvPacketFriendSearch = JsonMapper.ToObject<RecvFriendSearch>(strRecv); break;
			case SERVER_API.SERVER_API_UNIT_PARTY_ASSIGN:			ServerDataParam.m_RecvPacketUnitPartyAssign = JsonMapper.ToObject<RecvUnitPartyAssign>(strRecv); break;
			case SERVER_API.SERVER_API_UNIT_SALE:					ServerDataParam.m_RecvPacketUnitSale = JsonMapper.ToObject<RecvUnitSale>(strRecv); break;
			case SERVER_API.SERVER_API_UNIT_BLEND_BUILDUP:			ServerDataParam.m_RecvPacketUnitBlendBuildUp = JsonMapper.ToObject<RecvUnitBlendBuildUp>(strRecv); break;
			// Both link APIs write the same field, so the later reply replaces the earlier one.
			case SERVER_API.SERVER_API_UNIT_LINK_CREATE:
			case SERVER_API.SERVER_API_UNIT_LINK_DELETE:			ServerDataParam.m_RecvPacketUnitLink = JsonMapper.ToObject<RecvUnitLink>(strRecv); break;
			case SERVER_API.SERVER_API_QUEST_HELPER_GET_EVOL:		ServerDataParam.m_RecvPacketQuestHelperGetEvol = JsonMapper.ToObject<RecvQuestHelperGetEvol>(strRecv); break;
			case SERVER_API.SERVER_API_QUEST_HELPER_GET_BUILD:		ServerDataParam.m_RecvPacketQuestHelperGetBuild = JsonMapper.ToObject<RecvQuestHelperGetBuild>(strRecv); break;
			case SERVER_API.SERVER_API_QUEST_START:					ServerDataParam.m_RecvPacketQuestStart = JsonMapper.ToObject<RecvQuestStart>(strRecv); break;
			case SERVER_API.SERVER_API_QUEST_CLEAR:					ServerDataParam.m_RecvPacketQuestClear = JsonMapper.ToObject<RecvQuestClear>(strRecv); break;
			case SERVER_API.SERVER_API_QUEST_RETIRE:				ServerDataParam.m_RecvPacketQuestRetire = JsonMapper.ToObject<RecvQuestRetire>(strRecv); break;
			case SERVER_API.SERVER_API_QUEST_ORDER_GET:				ServerDataParam.m_RecvPacketQuestOrderGet = JsonMapper.ToObject<RecvQuestOrderGet>(strRecv); break;
			case SERVER_API.SERVER_API_EVOL_QUEST_START:			ServerDataParam.m_RecvPacketEvolQuestStart = JsonMapper.ToObject<RecvEvolQuestStart>(strRecv); break;
			case SERVER_API.SERVER_API_EVOL_QUEST_CLEAR:			ServerDataParam.m_RecvPacketEvolQuestClear = JsonMapper.ToObject<RecvEvolQuestClear>(strRecv); break;
			case SERVER_API.SERVER_API_STONE_USE_UNIT:				ServerDataParam.m_RecvPacketStoneUsedUnit = JsonMapper.ToObject<RecvStoneUsedUnit>(strRecv); break;
			case SERVER_API.SERVER_API_STONE_USE_FRIEND:			ServerDataParam.m_RecvPacketStoneUsedFriend = JsonMapper.ToObject<RecvStoneUsedFriend>(strRecv); break;
			case SERVER_API.SERVER_API_STONE_USE_STAMINA:			ServerDataParam.m_RecvPacketStoneUsedStamina = JsonMapper.ToObject<RecvStoneUsedStamina>(strRecv); break;
			case SERVER_API.SERVER_API_GACHA_PLAY:					ServerDataParam.m_RecvPacketGachaPlay = JsonMapper.ToObject<RecvGachaPlay>(strRecv); break;
			case SERVER_API.SERVER_API_STONE_PAY_ANDROID:			ServerDataParam.m_RecvPacketStorePay_android = JsonMapper.ToObject<RecvStorePay_android>(strRecv); break;
			case SERVER_API.SERVER_API_GET_STORE_EVENT:				ServerDataParam.m_RecvPacketStoreProductEvent = JsonMapper.ToObject<RecvGetStoreProductEvent>(strRecv); break;
			case SERVER_API.SERVER_API_REVIEW_PRESENT:				ServerDataParam.m_RecvPacketReviewPresent = JsonMapper.ToObject<RecvReviewPresent>(strRecv); break;
			case SERVER_API.SERVER_API_PRESENT_LIST_GET:			ServerDataParam.m_RecvPacketPresentListGet = JsonMapper.ToObject<RecvPresentListGet>(strRecv); break;
			case SERVER_API.SERVER_API_PRESENT_OPEN:				ServerDataParam.m_RecvPacketPresentOpen = JsonMapper.ToObject<RecvPresentOpen>(strRecv); break;
			case SERVER_API.SERVER_API_TRANSFER_ORDER:				ServerDataParam.m_RecvPacketTransferOrder = JsonMapper.ToObject<RecvTransferOrder>(strRecv); break;
			case SERVER_API.SERVER_API_TRANSFER_EXEC:				ServerDataParam.m_RecvPacketTransferExec = JsonMapper.ToObject<RecvTransferExec>(strRecv); break;
			case SERVER_API.SERVER_API_DEBUG_EDIT_USER:				ServerDataParam.m_RecvPacketDebugUserRankUp = JsonMapper.ToObject<RecvDebugUserRankUp>(strRecv); break;
			case SERVER_API.SERVER_API_DEBUG_UNIT_GET:				ServerDataParam.m_RecvPacketDebugUnitGet = JsonMapper.ToObject<RecvDebugUnitGet>(strRecv); break;
			case SERVER_API.SERVER_API_ACHIEVEMENT_OPEN:			ServerDataParam.m_RecvPacketOpenAchievdement = JsonMapper.ToObject<RecvOpenAchievement>(strRecv); break;
			case SERVER_API.SERVER_API_CHECK_SNS_LINK:				ServerDataParam.m_RecvPacketCheckSnsLink = JsonMapper.ToObject<RecvCheckSnsLink>(strRecv); break;
			case SERVER_API.SERVER_API_SET_SNS_LINK:				ServerDataParam.m_RecvPacketSetSnsLink = JsonMapper.ToObject<RecvSetSnsLink>(strRecv); break;
			case SERVER_API.SERVER_API_MOVE_SNS_SAVE_DATA:			ServerDataParam.m_RecvPacketMoveSnsSaveData = JsonMapper.ToObject<RecvMoveSnsSaveData>(strRecv); break;
			case SERVER_API.SERVER_API_TUTORIAL_SKIP:				ServerDataParam.m_RecvPacketSkipTutorial = JsonMapper.ToObject<RecvSkipTutorial>(strRecv); break;
			case SERVER_API.SERVER_API_GET_SNS_ID:					ServerDataParam.m_RecvPacketGetSnsID = JsonMapper.ToObject<RecvGetSnsID>(strRecv); break;
		}
	}

	//----------------------------------------------------------------
	// エラー
	//----------------------------------------------------------------
	private static Dialog OpenErrorDialog(API_CODETYPE eCodeType)
	{
		// Used for the types that have no case below, such as INVALID_USER, AUTH_REQUIRED and
		// TRANSFER_MOVED.
		string strKey = "ERROR_MSG_USER";
		switch (eCodeType)
		{
			case API_CODETYPE.API_CODETYPE_RETRY:
			// Both retry kinds get the retry dialog, including RETRY_AUTO once its send count has
			// reached RETRY_AUTO_MAX.
			case API_CODETYPE.API_CODETYPE_RETRY_AUTO:		return DialogManager.Open1B("ERROR_MSG_RETRY_TITLE", "ERROR_MSG_RETRY", "BTN_RETRY", true, true);
			case API_CODETYPE.API_CODETYPE_VERSION_UP:		strKey = "ERROR_VERSION_UP"; break;
			case API_CODETYPE.API_CODETYPE_MENTENANCE:		strKey = "ERROR_MSG_MENTENANCE"; break;
			case API_CODETYPE.API_CODETYPE_RESTART:			strKey = "ERROR_MSG_WIDEUSE"; break;
		}
		// The title key is the message key plus "_TITLE", for example ERROR_MSG_MENTENANCE_TITLE.
		return DialogManager.Open1B(strKey + "_TITLE", strKey, "BTN_OK", true, true);
	}

	/// <summary>
	/// After the error dialog: a retry sends the same packet again; every other kind drops what
	/// is queued and goes back to the title.
	/// </summary>
	private void ExecError()
	{
		// Nothing to resend or drop when the queue is already empty.
		if (m_PacketQueue.Count == 0) { return; }

		if (m_ErrorCodeType == API_CODETYPE.API_CODETYPE_RETRY || m_ErrorCodeType == API_CODETYPE.API_CODETYPE_RETRY_AUTO)
		{
			PacketData cPacket = m_PacketQueue[0];
			// Resends the head packet with its original API, body and unique id.
			ServerDataUtilSendRetry.SendPacketAPIRetry(cPacket.m_PacketAPI, cPacket.m_PacketSendMessage, cPacket.m_PacketUniqueNum);
			return;
		}

		// Dropped packets get no result entry, and ChkCommunicateFinish returns true for their
		// ids.
		m_PacketQueue.Clear();
		Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_TITLE);
	}
}
