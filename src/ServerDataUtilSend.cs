/*
 * Builds one request object for each server API and turns it into JSON with LitJson. It then
 * queues the JSON string with ServerDataManager and returns what that call returns, and the caller
 * keeps that value for polling. Every request starts with CreateHeader, which reserves the next
 * packet unique id in local save and reads three pieces of shared state: the API version, the
 * player's rank from UserDataAdmin and the last ott in ServerDataParam. Some requests also attach
 * a terminal block from CreateTerminal or achievement data loaded from LocalSaveManager. The JSON
 * is built inside the same call, so a caller who changes its arrays or objects afterwards does not
 * change what was queued.
 */
using System;
using UnityEngine;
using LitJson;
using ServerDataDefine;

/// <summary>
/// サーバーAPI送信.
/// Each SendPacketAPI_* builds its Send packet (header first), turns it into JSON and queues it
/// in ServerDataManager. The returned packet unique id is what CheckPacketFinish and
/// GetPacketResult take; the reply lands in its ServerDataParam slot.
/// </summary>
public static class ServerDataUtilSend
{
	/// <summary>
	/// Sent as api_version in every header, so changing it changes the version declared by every
	/// request this class sends.
	/// </summary>
	private const string	API_VERSION			= "3.2.0";
	/// <summary>
	/// A compile-time constant with no device check. Every terminal block built here carries this
	/// platform value, whatever hardware the code runs on.
	/// </summary>
	private const uint		TERMINAL_PLATFORM	= 1;		// 0:iOS 1:Android (MasterDataStoreProduct.platform と同じ)

	//----------------------------------------------------------------
	// 通信状態
	//----------------------------------------------------------------
	public static bool CheckPacketFinish(uint unPacketUniqueID)
	{
		// Pass the value returned by a SendPacketAPI_* call. This wraps ServerDataManager so
		// callers never touch the singleton themselves.
		return Singleton<ServerDataManager>.Instance.ChkCommunicateFinish(unPacketUniqueID);
	}

	/// <summary>
	/// Asks ServerDataManager about all queued requests at once, not one id.
	/// </summary>
	public static bool CheckPacketFinishAll()
	{
		return Singleton<ServerDataManager>.Instance.ChkCommunicateFinishAll();
	}

	public static PacketDataResult GetPacketResult(uint unPacketUniqueID)
	{
		// Gives the result record for the same id that CheckPacketFinish takes. The reply data
		// itself is read from ServerDataParam.
		return Singleton<ServerDataManager>.Instance.GetCommunicateResult(unPacketUniqueID);
	}

	//----------------------------------------------------------------
	// 共通
	//----------------------------------------------------------------
	private static PacketStructTerminal CreateTerminal()
	{
		// A new object on each call. Device model and OS string come from Unity's SystemInfo at
		// call time, so the header and the body of one request carry equal values.
		PacketStructTerminal cTerminal = new PacketStructTerminal();
		cTerminal.platform = TERMINAL_PLATFORM;
		cTerminal.name = SystemInfo.deviceModel;
		cTerminal.os = SystemInfo.operatingSystem;
		return cTerminal;
	}

	/// <summary>
	/// Takes the next packet unique id (kept in local save for resends; 0 is never used).
	/// </summary>
	private static PacketStructHeaderSend CreateHeader()
	{
		// Worked example: when nothing has been saved yet the load gives 0, this request uses 1
		// and saves 2. The next request loads 2 and saves 3.
		uint unPacketUniqueID = Singleton<LocalSaveManager>.Instance.LoadFuncPacketUniqueID();
		if (unPacketUniqueID == 0) { unPacketUniqueID = 1; }
		// The id is saved as used before anything is sent, so an id is consumed even if queuing
		// fails, and no two headers reuse it across restarts. At uint.MaxValue the default
		// unchecked addition wraps to 0, and the check above then turns that 0 into 1.
		Singleton<LocalSaveManager>.Instance.SaveFuncPacketUniqueID(unPacketUniqueID + 1);

		PacketStructHeaderSend cHeader = new PacketStructHeaderSend();
		cHeader.api_version = API_VERSION;
		cHeader.packet_unique_id = unPacketUniqueID;
		cHeader.terminal = CreateTerminal();
		// GetPlayer is called twice. Rank is 0 whenever UserDataAdmin has no instance or no player
		// struct.
		cHeader.rank = (GetPlayer() != null) ? GetPlayer().rank : 0;
		// Copies the ott held in ServerDataParam at build time. An ott stored later only reaches
		// requests built after that.
		cHeader.ott = ServerDataParam.m_ServerOtt;
		return cHeader;
	}

	private static PacketStructPlayer GetPlayer()
	{
		// Guards against the singleton having no instance, so CreateHeader can run before any user
		// data exists.
		if (Singleton<UserDataAdmin>.Instance == null) { return null; }
		return Singleton<UserDataAdmin>.Instance.m_StructPlayer;
	}

	private static uint SendPacket(SERVER_API eAPI, PacketStructHeaderSend cHeader, object cPacket)
	{
		// The whole packet, header included, is serialized here. cHeader is passed only so its
		// packet_unique_id goes along with the JSON to ServerDataManager.
		return Singleton<ServerDataManager>.Instance.AddCommunicateRequest(eAPI, JsonMapper.ToJson(cPacket), cHeader.packet_unique_id);
	}

	//----------------------------------------------------------------
	// ユーザー
	//----------------------------------------------------------------
	/// <summary>
	/// Makes a new uuid into strUUID; the caller saves it once the reply is a success.
	/// </summary>
	public static uint SendPacketAPI_UserCreate(ref string strUUID)
	{
		// A fresh Guid on every call, so a retried create sends a different uuid. The ref
		// parameter hands the value back while the reply is still pending.
		strUUID = Guid.NewGuid().ToString();
		SendCreateUser cSend = new SendCreateUser { header = CreateHeader(), terminal = CreateTerminal(), uuid = strUUID };
		return SendPacket(SERVER_API.SERVER_API_USER_CREATE, cSend.header, cSend);
	}

	/// <summary>
	/// bBoot: also send the custom URL scheme the app was launched with.
	/// </summary>
	public static uint SendPacketAPI_UserAuthentication(bool bBoot)
	{
		SendUserAuthentication cSend = new SendUserAuthentication { header = CreateHeader(), terminal = CreateTerminal(), boot = new PacketStructBoot() };
		// When bBoot is false the scheme is string.Empty, not null.
		cSend.boot.scheme = bBoot ? CustomURLSchemeUtil.ErsURLScheme() : string.Empty;
		// Authentication sends the uuid that local save holds, not a new one.
		cSend.uuid = Singleton<LocalSaveManager>.Instance.LoadFuncUUID();
		return SendPacket(SERVER_API.SERVER_API_USER_AUTHENTICATION, cSend.header, cSend);
	}

	public static uint SendPacketAPI_UserRenew(ref string strUUID)
	{
		// Same pattern as UserCreate: a new Guid is made each call and handed back through
		// strUUID.
		strUUID = Guid.NewGuid().ToString();
		SendRenewUser cSend = new SendRenewUser { header = CreateHeader(), terminal = CreateTerminal(), uuid = strUUID };
		return SendPacket(SERVER_API.SERVER_API_USER_RENEW, cSend.header, cSend);
	}

	public static uint SendPacketAPI_UserRenewCheck(string strUUIDAfter, uint unUserIDBefore)
	{
		// Unlike create and renew, this request carries no terminal block, only the new uuid and
		// the previous user id.
		SendCheckRenewUser cSend = new SendCheckRenewUser { header = CreateHeader(), uuid_after = strUUIDAfter, user_id_before = unUserIDBefore };
		return SendPacket(SERVER_API.SERVER_API_USER_RENEW_CHECK, cSend.header, cSend);
	}

	public static uint SendPacketAPI_RenameUser(string strUserName)
	{
		SendRenameUser cSend = new SendRenameUser { header = CreateHeader(), user_name = strUserName };
		return SendPacket(SERVER_API.SERVER_API_USER_RENAME, cSend.header, cSend);
	}

	public static uint SendPacketAPI_SelectDefParty(uint unSelectParty)
	{
		SendSelectDefParty cSend = new SendSelectDefParty { header = CreateHeader(), select_party = unSelectParty };
		return SendPacket(SERVER_API.SERVER_API_USER_SELECT_DEF_PARTY, cSend.header, cSend);
	}

	public static uint SendPacketAPI_SkipTutorial(uint unSelectParty)
	{
		SendSkipTutorial cSend = new SendSkipTutorial { header = CreateHeader(), select_party = unSelectParty };
		return SendPacket(SERVER_API.SERVER_API_TUTORIAL_SKIP, cSend.header, cSend);
	}

	//----------------------------------------------------------------
	// マスターデータ
	//----------------------------------------------------------------
	public static uint SendPacketAPI_GetMasterHash()
	{
		// Sends the hash list saved in local storage as it stands.
		SendGetMasterHash cSend = new SendGetMasterHash { header = CreateHeader(), hash = Singleton<LocalSaveManager>.Instance.LoadFuncMasterHashList() };
		return SendPacket(SERVER_API.SERVER_API_MASTER_HASH_GET, cSend.header, cSend);
	}

	/// <summary>
	/// One hash entry per table asked for; its type is the EMASTERDATA value of the table.
	/// </summary>
	public static uint SendPacketAPI_GetMasterDataAll(TemplateList<EMASTERDATA> cMasterList)
	{
		// cMasterList must not be null; m_BufferSize gives both the array length and the loop
		// bound.
		SendGetMasterDataAll cSend = new SendGetMasterDataAll { header = CreateHeader(), hash = new PacketStructMasterHash[cMasterList.m_BufferSize] };
		for (int i = 0; i < cMasterList.m_BufferSize; i++)
		{
			// Worked example: a list holding two tables gives two entries, each with type set to
			// that table's EMASTERDATA value cast to uint. Every hash is string.Empty here, unlike
			// GetMasterHash, which sends the saved hashes.
			cSend.hash[i] = new PacketStructMasterHash { type = (uint)cMasterList[i], hash = string.Empty };
		}
		// The same saved achievement data is attached to the achievement page, achievement open
		// and SNS link requests as well.
		cSend.achievement_viewed = Singleton<LocalSaveManager>.Instance.LoadFuncAchievementEnsyutsu();
		return SendPacket(SERVER_API.SERVER_API_MASTER_DATA_GET_ALL, cSend.header, cSend);
	}

	public static uint SendPacketAPI_GetMasterDataAchievement(uint unCategory, uint unPageNo, int nSortType)
	{
		// nSortType is cast to uint, so a negative value wraps; -1 becomes 4294967295.
		SendGetMasterDataAchievement cSend = new SendGetMasterDataAchievement { header = CreateHeader(), achievement_cate = unCategory, achievement_page_no = unPageNo, achievement_sort_type = (uint)nSortType };
		cSend.achievement_viewed = Singleton<LocalSaveManager>.Instance.LoadFuncAchievementEnsyutsu();
		return SendPacket(SERVER_API.SERVER_API_MASTER_DATA_GET_ACHIEVEMENT, cSend.header, cSend);
	}

	//----------------------------------------------------------------
	// ログイン
	//----------------------------------------------------------------
	/// <summary>
	/// Login bonus, friend list, helper list and presents in one call; each flag asks for one part.
	/// </summary>
	public static uint SendPacketAPI_LoginPack(bool bLogin, bool bFriend, bool bHelper, bool bPresent)
	{
		// Each bool becomes 1 or 0. Worked example: (true, false, true, false) sends get_login 1,
		// get_friend 0, get_helper 1, get_present 0.
		SendLoginPack cSend = new SendLoginPack { header = CreateHeader(), get_login = bLogin ? 1 : 0, get_friend = bFriend ? 1 : 0, get_helper = bHelper ? 1 : 0, get_present = bPresent ? 1 : 0 };
		return SendPacket(SERVER_API.SERVER_API_GET_LOGIN_PACK, cSend.header, cSend);
	}

	//----------------------------------------------------------------
	// フレンド
	//----------------------------------------------------------------
	public static uint SendPacketAPI_FriendListGet()
	{
		SendFriendListGet cSend = new SendFriendListGet { header = CreateHeader() };
		return SendPacket(SERVER_API.SERVER_API_FRIEND_LIST_GET, cSend.header, cSend);
	}

	public static uint SendPacketAPI_FriendRequest(uint[] aunUserID)
	{
		// The array is sent as given. Consent and refusal below take the same uint user id arrays.
		SendFriendRequest cSend = new SendFriendRequest { header = CreateHeader(), user_id = aunUserID };
		return SendPacket(SERVER_API.SERVER_API_FRIEND_REQUEST, cSend.header, cSend);
	}

	public static uint SendPacketAPI_FriendConsent(uint[] aunUserID)
	{
		SendFriendConsent cSend = new SendFriendConsent { header = CreateHeader(), user_id = aunUserID };
		return SendPacket(SERVER_API.SERVER_API_FRIEND_CONSENT, cSend.header, cSend);
	}

	public static uint SendPacketAPI_FriendRefusal(uint[] aunUserID)
	{
		SendFriendRefusal cSend = new SendFriendRefusal { header = CreateHeader(), user_id = aunUserID };
		return SendPacket(SERVER_API.SERVER_API_FRIEND_REFUSAL, cSend.header, cSend);
	}

	public static uint SendPacketAPI_FriendSearch(uint unUserID)
	{
		SendFriendSearch cSend = new SendFriendSearch { header = CreateHeader(), user_id = unUserID };
		return SendPacket(SERVER_API.SERVER_API_FRIEND_SEARCH, cSend.header, cSend);
	}

	//----------------------------------------------------------------
	// ユニット
	//----------------------------------------------------------------
	public static uint SendPacketAPI_UnitPartyAssign(PacketStructPartyAssign[] acPartyAssign, int nPartyCurrent)
	{
		// Sends the whole party assignment array and the current party index together.
		SendUnitPartyAssign cSend = new SendUnitPartyAssign { header = CreateHeader(), party_assign = acPartyAssign, party_current = nPartyCurrent };
		return SendPacket(SERVER_API.SERVER_API_UNIT_PARTY_ASSIGN, cSend.header, cSend);
	}

	public static uint SendPacketAPI_UnitSale(long[] anUnitUniqueID)
	{
		SendUnitSale cSend = new SendUnitSale { header = CreateHeader(), unit_unique_id = anUnitUniqueID };
		return SendPacket(SERVER_API.SERVER_API_UNIT_SALE, cSend.header, cSend);
	}

	public static uint SendPacketAPI_UnitBlendBuildUp(long nBaseUniqueID, long[] anPartsUniqueID, PacketStructFriend cHelper, bool bHelperPointOK, uint unEventFP, uint unEventSLV, uint unBeginnerBoostID, int nTutorial)
	{
		SendUnitBlendBuildUp cSend = new SendUnitBlendBuildUp { header = CreateHeader(), unique_id_base = nBaseUniqueID, unique_id_parts = anPartsUniqueID };
		// cHelper is dereferenced here, so this method needs a non-null helper.
		cSend.helper_user_id = cHelper.user_id;
		cSend.helper_unit = cHelper.unit;
		// Premium is 1 only when friend_state equals FRIEND_STATE_PREMIUM; every other state sends
		// 0. QuestEvolStart instead takes premium as a bool from the caller.
		cSend.helper_premium = (cHelper.friend_state == (uint)FRIEND_STATE.FRIEND_STATE_PREMIUM) ? 1 : 0;
		cSend.helper_point_ok = bHelperPointOK ? 1 : 0;
		cSend.event_friendpoint = unEventFP;
		cSend.event_skilllv = unEventSLV;
		// The uint boost id is cast to int, so values above int.MaxValue go out negative. The link
		// and quest requests below do the same.
		cSend.beginner_boost_id = (int)unBeginnerBoostID;
		cSend.buildup_tutorial = (uint)nTutorial;
		return SendPacket(SERVER_API.SERVER_API_UNIT_BLEND_BUILDUP, cSend.header, cSend);
	}

	public static uint SendPacketAPI_UnitLinkCreate(long nBaseUniqueID, long nLinkUniqueID, long[] anPartsUniqueID, uint unBeginnerBoostID)
	{
		// Create carries the link unit's unique id.
		SendUnitLinkCreate cSend = new SendUnitLinkCreate { header = CreateHeader(), unique_id_base = nBaseUniqueID, unique_id_link = nLinkUniqueID, unique_id_parts = anPartsUniqueID, beginner_boost_id = (int)unBeginnerBoostID };
		return SendPacket(SERVER_API.SERVER_API_UNIT_LINK_CREATE, cSend.header, cSend);
	}

	public static uint SendPacketAPI_UnitLinkDelete(long nBaseUniqueID, long[] anPartsUniqueID, uint unBeginnerBoostID)
	{
		// Delete names only the base unit and the parts, with no link id.
		SendUnitLinkDelete cSend = new SendUnitLinkDelete { header = CreateHeader(), unique_id_base = nBaseUniqueID, unique_id_parts = anPartsUniqueID, beginner_boost_id = (int)unBeginnerBoostID };
		return SendPacket(SERVER_API.SERVER_API_UNIT_LINK_DELETE, cSend.header, cSend);
	}

	//----------------------------------------------------------------
	// クエスト
	//----------------------------------------------------------------
	public static uint SendPacketAPI_QuestHelperGetEvol(long nBaseUniqueID, uint unBlendPattern)
	{
		// blend_pattern is sent with the base unit so the helper query matches that evolution.
		SendQuestHelperGetEvol cSend = new SendQuestHelperGetEvol { header = CreateHeader(), blend_base_unique_id = nBaseUniqueID, blend_pattern = unBlendPattern };
		return SendPacket(SERVER_API.SERVER_API_QUEST_HELPER_GET_EVOL, cSend.header, cSend);
	}

	public static uint SendPacketAPI_QuestHelperGetBuild(long nBaseUniqueID)
	{
		// The build variant takes only the base unit.
		SendQuestHelperGetBuild cSend = new SendQuestHelperGetBuild { header = CreateHeader(), blend_base_unique_id = nBaseUniqueID };
		return SendPacket(SERVER_API.SERVER_API_QUEST_HELPER_GET_BUILD, cSend.header, cSend);
	}

	public static uint SendPacketAPI_QuestStart(uint unQuestID, uint unAmendType, uint unHelperUserID, PacketStructUnit cHelperUnit, bool bHelperPointOK,
												int nPartyCurrent, uint unPickupUnit, uint unEventFP, uint unBeginnerBoostID, uint[] aunAreaAmendID)
	{
		// cHelperUnit is stored without being dereferenced, so a null unit goes through to the
		// JSON as it is.
		SendQuestStart cSend = new SendQuestStart { header = CreateHeader(), quest_id = unQuestID, amend_type = unAmendType, helper_user_id = unHelperUserID, helper_unit = cHelperUnit };
		cSend.helper_point_ok = bHelperPointOK ? 1 : 0;
		cSend.party_current = nPartyCurrent;
		cSend.pickup_unit = unPickupUnit;
		cSend.event_friendpoint = unEventFP;
		cSend.beginner_boost_id = (int)unBeginnerBoostID;
		cSend.area_amend_id = aunAreaAmendID;
		return SendPacket(SERVER_API.SERVER_API_QUEST_START, cSend.header, cSend);
	}

	public static uint SendPacketAPI_QuestEvolStart(uint unQuestID, uint unAmendType, uint unHelperUserID, PacketStructUnit cHelperUnit, bool bHelperPremium, bool bHelperPointOK,
													long nBaseUniqueID, long[] anPartsUniqueID, uint unBlendPattern, uint unBlendUnitID, uint unPickupUnit, uint unEventFP, uint unBeginnerBoostID)
	{
		// Combines the quest start fields with the blend fields (base, parts, pattern, unit), so
		// one request both starts the quest and describes the evolution.
		SendEvolQuestStart cSend = new SendEvolQuestStart { header = CreateHeader(), quest_id = unQuestID, amend_type = unAmendType, helper_user_id = unHelperUserID, helper_unit = cHelperUnit };
		cSend.helper_premium = bHelperPremium ? 1 : 0;
		cSend.helper_point_ok = bHelperPointOK ? 1 : 0;
		cSend.unique_id_base = nBaseUniqueID;
		cSend.unique_id_parts = anPartsUniqueID;
		cSend.blend_pattern = unBlendPattern;
		cSend.blend_unit_id = unBlendUnitID;
		cSend.pickup_unit = unPickupUnit;
		cSend.event_friendpoint = unEventFP;
		cSend.beginner_boost_id = (int)unBeginnerBoostID;
		return SendPacket(SERVER_API.SERVER_API_EVOL_QUEST_START, cSend.header, cSend);
	}

	/// <summary>
	/// nDetailFlag 1: with the quest build, 0: ids and counts only.
	/// </summary>
	public static uint SendPacketAPI_QuestOrderGet(int nDetailFlag)
	{
		// The int flag is sent unchanged, with no range check.
		SendQuestOrderGet cSend = new SendQuestOrderGet { header = CreateHeader(), detail_flag = nDetailFlag };
		return SendPacket(SERVER_API.SERVER_API_QUEST_ORDER_GET, cSend.header, cSend);
	}

	public static uint SendPacketAPI_QuestClear(uint unQuestID, uint unGetMoney, uint unGetExp, PacketStructUnitGet[] acGetUnit, int[] anOpenPanel)
	{
		SendQuestClear cSend = new SendQuestClear { header = CreateHeader(), quest_id = unQuestID, get_money = unGetMoney, get_exp = unGetExp, get_unit = acGetUnit };
		// The opened panel array is wrapped in a new PacketStructQuestResult rather than set on
		// the packet directly.
		cSend.quest_result = new PacketStructQuestResult { panel_unique = anOpenPanel };
		return SendPacket(SERVER_API.SERVER_API_QUEST_CLEAR, cSend.header, cSend);
	}

	public static uint SendPacketAPI_QuestEvolClear(uint unQuestID, uint unGetMoney, uint unGetExp, PacketStructUnitGet[] acGetUnit, int[] anOpenPanel)
	{
		// Same body as QuestClear, sent under the evolution clear API.
		SendEvolQuestClear cSend = new SendEvolQuestClear { header = CreateHeader(), quest_id = unQuestID, get_money = unGetMoney, get_exp = unGetExp, get_unit = acGetUnit };
		cSend.quest_result = new PacketStructQuestResult { panel_unique = anOpenPanel };
		return SendPacket(SERVER_API.SERVER_API_EVOL_QUEST_CLEAR, cSend.header, cSend);
	}

	public static uint SendPacketAPI_QuestRetire(uint unQuestID)
	{
		// Only the quest id is sent.
		SendQuestRetire cSend = new SendQuestRetire { header = CreateHeader(), quest_id = unQuestID };
		return SendPacket(SERVER_API.SERVER_API_QUEST_RETIRE, cSend.header, cSend);
	}

	public static uint SendPacketAPI_QuestContinue(uint unContinueCt)
	{
		// The count is sent as given, with no local check.
		SendQuestContinue cSend = new SendQuestContinue { header = CreateHeader(), continue_ct = unContinueCt };
		return SendPacket(SERVER_API.SERVER_API_QUEST_CONTINUE, cSend.header, cSend);
	}

	public static uint SendPacketAPI_QuestReset(uint unResetCt, int nFloor)
	{
		// Sends the reset count together with the floor as an int.
		SendQuestReset cSend = new SendQuestReset { header = CreateHeader(), reset_ct = unResetCt, floor = nFloor };
		return SendPacket(SERVER_API.SERVER_API_QUEST_RESET, cSend.header, cSend);
	}

	//----------------------------------------------------------------
	// チップ使用、ガチャ、ストア
	//----------------------------------------------------------------
	public static uint SendPacketAPI_StoneUsedUnit()
	{
		// Header only. The three stone requests differ in API alone.
		SendStoneUsedUnit cSend = new SendStoneUsedUnit { header = CreateHeader() };
		return SendPacket(SERVER_API.SERVER_API_STONE_USE_UNIT, cSend.header, cSend);
	}

	public static uint SendPacketAPI_StoneUsedFriend()
	{
		SendStoneUsedFriend cSend = new SendStoneUsedFriend { header = CreateHeader() };
		return SendPacket(SERVER_API.SERVER_API_STONE_USE_FRIEND, cSend.header, cSend);
	}

	public static uint SendPacketAPI_StoneUsedStamina()
	{
		SendStoneUsedStamina cSend = new SendStoneUsedStamina { header = CreateHeader() };
		return SendPacket(SERVER_API.SERVER_API_STONE_USE_STAMINA, cSend.header, cSend);
	}

	public static uint SendPacketAPI_GachaPlay(uint unGachaID, uint unGachaCt, uint unGachaTutorial)
	{
		// Id, count and tutorial flag are passed through unchanged.
		SendGachaPlay cSend = new SendGachaPlay { header = CreateHeader(), gacha_id = unGachaID, gacha_ct = unGachaCt, gacha_tutorial = unGachaTutorial };
		return SendPacket(SERVER_API.SERVER_API_GACHA_PLAY, cSend.header, cSend);
	}

	public static uint SendPacketAPI_StorePayPrev_android(string strProductID, uint unEventID, int nAgeType)
	{
		// Product id and event id also appear in StorePayCancel, so both requests can name the
		// same purchase.
		SendStorePayPrev_android cSend = new SendStorePayPrev_android { header = CreateHeader(), product_id = strProductID, event_id = unEventID, age_type = nAgeType };
		return SendPacket(SERVER_API.SERVER_API_STONE_PAY_PREV_ANDROID, cSend.header, cSend);
	}

	public static uint SendPacketAPI_StorePay_android(string strReceipt, string strReceiptSign)
	{
		// Receipt and its signature are sent as the strings given; nothing here parses them.
		SendStorePay_android cSend = new SendStorePay_android { header = CreateHeader(), receipt = strReceipt, receipt_sign = strReceiptSign };
		return SendPacket(SERVER_API.SERVER_API_STONE_PAY_ANDROID, cSend.header, cSend);
	}

	public static uint SendPacketAPI_StorePayCancel(string strProductID, uint unEventID)
	{
		// Sends no receipt, only the product id and event id.
		SendStorePayCancel cSend = new SendStorePayCancel { header = CreateHeader(), product_id = strProductID, event_id = unEventID };
		return SendPacket(SERVER_API.SERVER_API_STORE_PAY_CANCEL, cSend.header, cSend);
	}

	public static uint SendPacketAPI_GetStoreProductEvent()
	{
		// Header only; the reply goes to its ServerDataParam slot.
		SendGetStoreProductEvent cSend = new SendGetStoreProductEvent { header = CreateHeader() };
		return SendPacket(SERVER_API.SERVER_API_GET_STORE_EVENT, cSend.header, cSend);
	}

	//----------------------------------------------------------------
	// プレゼント、アチーブメント
	//----------------------------------------------------------------
	public static uint SendPacketAPI_ReviewPresent()
	{
		// Header only.
		SendReviewPresent cSend = new SendReviewPresent { header = CreateHeader() };
		return SendPacket(SERVER_API.SERVER_API_REVIEW_PRESENT, cSend.header, cSend);
	}

	public static uint SendPacketAPI_PresentListGet()
	{
		// Header only.
		SendPresentListGet cSend = new SendPresentListGet { header = CreateHeader() };
		return SendPacket(SERVER_API.SERVER_API_PRESENT_LIST_GET, cSend.header, cSend);
	}

	public static uint SendPacketAPI_PresentOpen(long[] anPresentSerialID)
	{
		// The serial ids are sent as given.
		SendPresentOpen cSend = new SendPresentOpen { header = CreateHeader(), present_serial_id = anPresentSerialID };
		return SendPacket(SERVER_API.SERVER_API_PRESENT_OPEN, cSend.header, cSend);
	}

	public static uint SendPacketAPI_AchievementOpen(uint[] aunAchievementID)
	{
		SendOpenAchievement cSend = new SendOpenAchievement { header = CreateHeader(), achievement_open = aunAchievementID };
		// Attaches the same saved achievement data as the master data requests.
		cSend.achievement_viewed = Singleton<LocalSaveManager>.Instance.LoadFuncAchievementEnsyutsu();
		return SendPacket(SERVER_API.SERVER_API_ACHIEVEMENT_OPEN, cSend.header, cSend);
	}

	//----------------------------------------------------------------
	// データ引継ぎ、SNS
	//----------------------------------------------------------------
	public static uint SendPacketAPI_TransferOrder()
	{
		SendTransferOrder cSend = new SendTransferOrder { header = CreateHeader() };
		return SendPacket(SERVER_API.SERVER_API_TRANSFER_ORDER, cSend.header, cSend);
	}

	public static uint SendPacketAPI_TransferExec(uint unMoveUserID, string strPassword)
	{
		SendTransferExec cSend = new SendTransferExec { header = CreateHeader(), move_user_id = unMoveUserID, password = strPassword };
		return SendPacket(SERVER_API.SERVER_API_TRANSFER_EXEC, cSend.header, cSend);
	}

	public static uint SendPacketAPI_CheckSnsLink(string strSnsID)
	{
		SendCheckSnsLink cSend = new SendCheckSnsLink { header = CreateHeader(), sns_id = strSnsID };
		return SendPacket(SERVER_API.SERVER_API_CHECK_SNS_LINK, cSend.header, cSend);
	}

	public static uint SendPacketAPI_SetSnsLink(string strSnsID)
	{
		SendSetSnsLink cSend = new SendSetSnsLink { header = CreateHeader(), sns_id = strSnsID };
		// Prefers the user id of the loaded player. Worked example: if UserDataAdmin has no player
		// or the player has no user, the id saved in local storage is sent instead.
		cSend.user_id = (GetPlayer() != null && GetPlayer().user != null) ? GetPlayer().user.user_id : Singleton<LocalSaveManager>.Instance.LoadFuncUserID();
		cSend.achievement_viewed = Singleton<LocalSaveManager>.Instance.LoadFuncAchievementEnsyutsu();
		return SendPacket(SERVER_API.SERVER_API_SET_SNS_LINK, cSend.header, cSend);
	}

	public static uint SendPacketAPI_MoveSnsSaveData(string strSnsID)
	{
		// Carries only the SNS id; no user id is added, unlike SetSnsLink.
		SendMoveSnsSaveData cSend = new SendMoveSnsSaveData { header = CreateHeader(), sns_id = strSnsID };
		return SendPacket(SERVER_API.SERVER_API_MOVE_SNS_SAVE_DATA, cSend.header, cSend);
	}

	public static uint SendPacketAPI_GetSnsID()
	{
		// Header only.
		SendGetSnsID cSend = new SendGetSnsID { header = CreateHeader() };
		return SendPacket(SERVER_API.SERVER_API_GET_SNS_ID, cSend.header, cSend);
	}

	//----------------------------------------------------------------
	// デバッグ
	//----------------------------------------------------------------
	public static uint SendPacketAPI_DebugUnitGet(PacketStructUnitGetDebug[] acGetUnit)
	{
		// The debug unit array is sent as given.
		SendDebugUnitGet cSend = new SendDebugUnitGet { header = CreateHeader(), get_unit = acGetUnit };
		return SendPacket(SERVER_API.SERVER_API_DEBUG_UNIT_GET, cSend.header, cSend);
	}

	/// <summary>
	/// SERVER_API has no own entry for this one: it goes as DEBUG_EDIT_USER.
	/// </summary>
	public static uint SendPacketAPI_DebugUserRankUp(uint unExp, uint unMoney, uint unFriendPt, uint unTicket)
	{
		// All four values go out unchanged as uints.
		SendDebugUserRankUp cSend = new SendDebugUserRankUp { header = CreateHeader(), exp = unExp, money = unMoney, friend_pt = unFriendPt, ticket = unTicket };
		return SendPacket(SERVER_API.SERVER_API_DEBUG_EDIT_USER, cSend.header, cSend);
	}
}
