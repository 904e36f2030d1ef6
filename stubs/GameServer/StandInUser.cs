// Part of the game-server stand-in: what it keeps for one user (the player packet itself, friends, presents, quest in progress, logins).
namespace GameServer
{
	using System;
	using System.Collections.Generic;
	using ServerDataDefine;

	public class StandInUser
	{
		public string Uuid;							// 端末のUUID (null: 端末から外れた)
		public long Ott;							// 認証ごとに発行し、以後の送信ヘッダで本人を見分ける
		public PacketStructPlayer Player;
		public PacketStructTerminal Terminal;
		public uint MovedTo;						// 引継ぎ先のユーザーID (0: 引継ぎしていない)
		public uint RenewedFrom;					// 作り直す前のユーザーID
		public Random Rand;

		public readonly Dictionary<uint, FriendLink> Friends = new Dictionary<uint, FriendLink>();
		public readonly List<PacketStructPresent> Presents = new List<PacketStructPresent>();
		public QuestOrder Quest;

		public string TransferPassword;
		public ulong TransferPasswordTime;
		public string SnsID;

		public uint LoginTotal;
		public uint LoginChain;
		public DateTime LastLoginDate;
		public readonly List<uint> LoginMonth = new List<uint>();	// 今月ログインした日
		public uint HelpCount;						// 前回ログイン後に助っ人で使われた回数
		public uint HelpPoint;
		public ulong LastPlay;

		public uint QuestClearCount;
		public readonly HashSet<uint> AchievementViewed = new HashSet<uint>();
		public readonly HashSet<uint> AchievementOpened = new HashSet<uint>();
		public readonly HashSet<string> PaidOrders = new HashSet<string>();
		public readonly List<PacketStructEventPurchase> EventPurchase = new List<PacketStructEventPurchase>();
		public uint PendingEvent;					// 購入前確認を通ったイベント商品のイベントID
		public bool Reviewed;
		public uint TutorialStep;

		public uint UserID { get { return Player.user.user_id; } }

		public PacketStructUnit FindUnit(long nUniqueID)
		{
			return (nUniqueID == 0 || Player.unit_list == null) ? null : Array.Find(Player.unit_list, u => u.unique_id == nUniqueID);
		}

		/// <summary>The leader of the current party: what others see of this user as a friend or helper.</summary>
		public PacketStructUnit Leader
		{
			get
			{
				PacketStructPartyAssign[] acAssign = Player.unit_party_assign;
				int nParty = Player.unit_party_current;
				if (acAssign == null || nParty < 0 || nParty >= acAssign.Length || acAssign[nParty] == null) { return null; }
				return FindUnit(acAssign[nParty].unit0_unique_id);
			}
		}
	}

	public class FriendLink
	{
		public FRIEND_STATE State;					// この利用者から見た関係
		public ulong Update;
	}

	public class QuestOrder
	{
		public uint QuestID;
		public bool Evol;
		public PacketStructQuestBuild Build;
		public uint ContinueCt;
		public uint ResetCt;
		public uint HelperUserID;
		public bool HelperPointOK;
		public MasterDataBeginnerBoost Boost;		// 開始時に有効だった初心者ブースト
		public SendEvolQuestStart EvolSend;			// 進化クエスト: 開始時の素材と進化先
	}
}
