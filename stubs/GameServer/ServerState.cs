// Part of the game-server stand-in: everything it keeps between requests (users, id counters, clock); tests read it.
namespace GameServer
{
	using System;
	using System.Collections.Generic;
	using ServerDataDefine;

	public class ServerState
	{
		static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public readonly MasterTables Master;
		public readonly List<StandInUser> Users = new List<StandInUser>();
		/// <summary>Other players already on the server (server.json "helpers"): they lend their leader as quest helpers.</summary>
		public readonly List<StandInUser> Helpers = new List<StandInUser>();
		public readonly object Lock = new object();

		/// <summary>Uuids no user holds any more, and why: the data moved to another device, or the user started over.</summary>
		public readonly Dictionary<string, string> FormerUuids = new Dictionary<string, string>();
		public const string UUID_MOVED = "moved";
		public const string UUID_RENEWED = "renewed";

		/// <summary>The server's clock (UTC). Tests may replace it to fix the time.</summary>
		public Func<DateTime> Clock = () => DateTime.UtcNow;

		public uint NextUserID = 100000001;
		public long NextUnitUniqueID = 1;
		public long NextPresentSerial = 1;
		long m_NextOtt = 0x1000;

		public ServerState(MasterTables cMaster)
		{
			Master = cMaster;
		}

		/// <summary>サーバー時間: seconds since 1970 (UTC), as TimeUtil reads it.</summary>
		public ulong Now { get { return (ulong)(Clock().ToUniversalTime() - UNIX_EPOCH).TotalSeconds; } }

		/// <summary>Server time as a calendar date (UTC+9, the zone the game's timings are written in).</summary>
		public DateTime NowDate { get { return Clock().ToUniversalTime().AddHours(9); } }

		public StandInUser FindUser(uint unUserID) { return Users.Find(u => u.UserID == unUserID) ?? Helpers.Find(u => u.UserID == unUserID); }
		public StandInUser FindByUuid(string strUuid) { return string.IsNullOrEmpty(strUuid) ? null : Users.Find(u => u.Uuid == strUuid); }
		public StandInUser FindByOtt(long nOtt) { return nOtt == 0 ? null : Users.Find(u => u.Ott == nOtt); }

		public long NewOtt() { return ++m_NextOtt * 7919 + 17; }

		/// <summary>A new user bound to uuid: rank 1, the starting values of server.json, no units yet (the first party is chosen in the tutorial). unFixedID, where not 0, is taken instead of the next id.</summary>
		public StandInUser CreateUser(string strUuid, string strName, PacketStructTerminal cTerminal, uint unFixedID = 0)
		{
			MasterTables M = Master;
			StandInUser cUser = new StandInUser();
			cUser.Uuid = strUuid;
			cUser.Terminal = cTerminal;
			uint unUserID = (unFixedID != 0) ? unFixedID : NextUserID++;
			cUser.Rand = new Random((int)unUserID);

			PacketStructPlayer cPlayer = new PacketStructPlayer();
			cPlayer.user = new PacketStructUser { user_id = unUserID, user_name = strName ?? (string)M.Server["user_name"], user_group = unUserID % 2 };
			cPlayer.rank = 1;
			cPlayer.have_money = (uint)M.ServerInt("money");
			cPlayer.have_stone_free = (uint)M.ServerInt("stone");
			cPlayer.have_stone = cPlayer.have_stone_free;
			cPlayer.have_friend_pt = (uint)M.ServerInt("friend_pt");
			cPlayer.have_ticket = (uint)M.ServerInt("ticket");
			cPlayer.unit_list = new PacketStructUnit[0];
			cPlayer.unit_party_assign = new PacketStructPartyAssign[M.ServerInt("party_count")];
			for (int i = 0; i < cPlayer.unit_party_assign.Length; i++) { cPlayer.unit_party_assign[i] = new PacketStructPartyAssign(); }
			cPlayer.unit_party_current = 0;
			cPlayer.first_select_num = -1;
			cPlayer.flag_quest_clear = new byte[0];
			cPlayer.flag_unit_get = new byte[0];
			cPlayer.flag_unit_check = new byte[0];
			cUser.Player = cPlayer;
			ApplyRank(cUser, true);
			cPlayer.stamina_recover = Now;
			cUser.LastPlay = Now;
			Users.Add(cUser);
			return cUser;
		}

		/// <summary>Sets what the rank gives (stamina max, unit box, friends, party cost); bRefill also fills stamina.</summary>
		public void ApplyRank(StandInUser cUser, bool bRefill)
		{
			PacketStructPlayer cPlayer = cUser.Player;
			MasterDataUserRank cRank = Master.GetRank(cPlayer.rank);
			if (cRank == null) { return; }
			cPlayer.stamina_max = cRank.stamina;
			cPlayer.total_unit = cRank.unit_max + cPlayer.extend_unit * (uint)Master.ServerInt("extend_unit_num");
			cPlayer.total_friend = cRank.friend_max + cPlayer.extend_friend * (uint)Master.ServerInt("extend_friend_num");
			cPlayer.total_party = cRank.party_cost;
			if (bRefill && cPlayer.stamina_now < cPlayer.stamina_max) { cPlayer.stamina_now = cPlayer.stamina_max; }
		}
	}
}
