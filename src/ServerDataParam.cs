/*
 * Static slots for data received from the server, shared by the network layer and the game code
 * without any instance. There is one slot for each reply type, plus the last server time, a
 * connection flag and the ott. ServerDataUtilSend.CreateHeader copies m_ServerOtt into every
 * request header it builds. Because every field is static, each slot holds at most one reply of
 * its type at a time, and any code in the program can read or clear it.
 */
using ServerDataDefine;

/// <summary>
/// サーバー受信結果の置き場.
/// ServerDataManager writes the reply of each API into its slot on success; callers read the slot
/// and set it back to null.
/// </summary>
public static class ServerDataParam
{
	public static ulong								m_ServerTime = 0;				// 最後に受信したサーバー時間
	/// <summary>
	/// Starts false when the class loads. Nothing in this class sets it, so it changes only when
	/// other code assigns it.
	/// </summary>
	public static bool								m_ServerConnectOK = false;		// サーバーと正常に通信できた
	/// <summary>
	/// CreateHeader reads this at the moment a request is built. A request built before a new ott
	/// is stored carries the older value.
	/// </summary>
	public static long								m_ServerOtt = 0;				// 最後に受信したott(次の送信ヘッダに載せる)

	/// <summary>
	/// Each slot below is one static reference per reply type. A reply read from a slot is only the
	/// one most recently stored there, never a queue of earlier replies.
	/// </summary>
	public static RecvCreateUser					m_RecvPacketCreateUser;
	public static RecvUserAuthentication			m_RecvPacketUserAuthentication;
	public static RecvRenameUser					m_RecvPacketRenameUser;
	public static RecvSelectDefParty				m_RecvPacketSelectDefParty;
	public static RecvRenewUser						m_RecvPacketRenewUser;
	public static RecvCheckRenewUser				m_RecvPacketRenewUserCheck;
	/// <summary>
	/// The name lacks the Packet part that the other slots use. Search for it as written.
	/// </summary>
	public static RecvGetMasterHash					m_RecvGetMasterHash;
	public static RecvMasterDataAll					m_RecvPacketMasterDataAll;
	public static RecvMasterDataAchievement			m_RecvPacketMasterDataAchievement;
	public static RecvLoginPack						m_RecvPacketLoginPack;
	public static RecvFriendListGet					m_RecvPacketFriendListGet;
	public static RecvFriendRequest					m_RecvPacketFriendRequest;
	public static RecvFriendConsent					m_RecvPacketFriendConsent;
	public static RecvFriendRefusal					m_RecvPacketFriendRefusal;
	public static RecvFriendSearch					m_RecvPacketFriendSearch;
	public static RecvUnitPartyAssign				m_RecvPacketUnitPartyAssign;
	public static RecvUnitSale						m_RecvPacketUnitSale;
	public static RecvUnitBlendBuildUp				m_RecvPacketUnitBlendBuildUp;
	public static RecvUnitLink						m_RecvPacketUnitLink;
	public static RecvQuestHelperGetEvol			m_RecvPacketQuestHelperGetEvol;
	public static RecvQuestHelperGetBuild			m_RecvPacketQuestHelperGetBuild;
	public static RecvQuestStart					m_RecvPacketQuestStart;
	public static RecvQuestClear					m_RecvPacketQuestClear;
	public static RecvQuestRetire					m_RecvPacketQuestRetire;
	public static RecvQuestOrderGet					m_RecvPacketQuestOrderGet;
	public static RecvEvolQuestStart				m_RecvPacketEvolQuestStart;
	public static RecvEvolQuestClear				m_RecvPacketEvolQuestClear;
	public static RecvStoneUsedUnit					m_RecvPacketStoneUsedUnit;
	public static RecvStoneUsedFriend				m_RecvPacketStoneUsedFriend;
	public static RecvStoneUsedStamina				m_RecvPacketStoneUsedStamina;
	public static RecvGachaPlay						m_RecvPacketGachaPlay;
	public static RecvStorePay_android				m_RecvPacketStorePay_android;
	public static RecvGetStoreProductEvent			m_RecvPacketStoreProductEvent;
	public static RecvReviewPresent					m_RecvPacketReviewPresent;
	public static RecvPresentListGet				m_RecvPacketPresentListGet;
	public static RecvPresentOpen					m_RecvPacketPresentOpen;
	public static RecvTransferOrder					m_RecvPacketTransferOrder;
	public static RecvTransferExec					m_RecvPacketTransferExec;
	public static RecvDebugUnitGet					m_RecvPacketDebugUnitGet;
	public static RecvDebugUserRankUp				m_RecvPacketDebugUserRankUp;
	/// <summary>
	/// The field name is spelled this way. Any code that reads the achievement open reply must use
	/// this exact spelling.
	/// </summary>
	public static RecvOpenAchievement				m_RecvPacketOpenAchievdement;
	public static RecvCheckSnsLink					m_RecvPacketCheckSnsLink;
	public static RecvSetSnsLink					m_RecvPacketSetSnsLink;
	public static RecvMoveSnsSaveData				m_RecvPacketMoveSnsSaveData;
	public static RecvGetSnsID						m_RecvPacketGetSnsID;
	public static RecvSkipTutorial					m_RecvPacketSkipTutorial;
}
