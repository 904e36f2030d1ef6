/// <summary>
/// The three arrays are separate fields, and nothing here ties their lengths together.
/// </summary>
public class LocalSaveScratch
{
	public uint 	unGachaID;
	public long[]	anUnitUniqueID;
	public uint[]	anUnitBlank;
	public byte[]	abPrevUnitGetFlag;
}

/// <summary>
/// パケット用ユニークID
/// </summary>
public class LocalSavePacketUniqueID
{
	public uint		m_PacketUniqueID;
}

/// <summary>
/// セーブVersion
/// </summary>
public class LocalSaveVersion
{
	public uint		m_SaveVertsion;
}

/// <summary>
/// 復活のシード管理
/// </summary>
public class LocalSaveContinue
{
	/// <summary>
	/// The count and the next value are kept as a pair. LocalSaveReset uses the same layout.
	/// </summary>
	public uint		nContinueCt;
	public uint		nContinueNext;
}

/// <summary>
/// リセットのシード管理
/// </summary>
public class LocalSaveReset
{
	public uint		nResetCt;
	public uint		nResetNext;
}

/// <summary>
/// NEW入手済みユニット管理
/// </summary>
public class LocalSaveNewUnit
{
}

/// <summary>
/// クエストでNEWのクエストマーク管理
/// </summary>
public class LocalSaveNewQuest
{
}

/// <summary>
/// フレンドサポート使用管理
/// </summary>
public class LocalSaveFriendUse
{
	public uint 	m_FriendID;
	public ulong 	m_FriendUseTime;
}

/// <summary>
/// クエスト毎のフレンドポイント
/// </summary>
public class LocalSaveQuestFriend
{
	public uint		m_FriendPt;
	public uint		m_FriendPtHave;
}

/// <summary>
/// データ用ハッシュ
/// </summary>
public class LocalSaveMasterHash
{
	public ServerDataDefine.PacketStructMasterHash[] m_MasterHash;
}

/// <summary>
/// オプション管理
/// </summary>
public class LocalSaveOption
{
	/// <summary>
	/// Option values are ints rather than bools, so a setting can hold more than on and off.
	/// </summary>
	public int		m_OptionBGM;
	public int		m_OptionSE;
	public int		m_OptionVoice;
	public int		m_OptionGuide;
	public int		m_OptionNotification;
	public int		m_OptionTIPS;
	public int		m_NotificationCasino;
	public int		m_NotificationEvent;
	public int		m_NotificationSeisekiden;
	public int		m_NotificationLoginBonus;
	public int		m_NotificationStaminaMax;
}

/// <summary>
/// 複合フィルター管理
/// </summary>
public class LocalSaveFilter
{
	/// <summary>
	/// The filter arrays have no fixed length here, and each may be null until assigned.
	/// </summary>
	public int[]	m_FilterElements;
	public int[]	m_FilterKinds;
	public int[]	m_FilterKindsSub;
	public int		m_FilterPriority;
}

/// <summary>
/// イベント通知設定管理
/// </summary>
public class LocalSaveEventNotification
{
	public uint		m_FixID;
	/// <summary>
	/// Each record pairs one event fix ID with its own push flag.
	/// </summary>
	public bool		m_Push;
}

/// <summary>
/// SAVE構造
/// </summary>
public class LocalSaveStruct
{
}
