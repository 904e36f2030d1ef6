// Part of the game-server stand-in: the master data it serves, read from data/*.json (one file a table, rows in the client's MasterData* shapes).
namespace GameServer
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;
	using System.Security.Cryptography;
	using System.Text;
	using LitJson;
	using ServerDataDefine;

	public class MasterTables
	{
		// Table file (= the master_array_ field's suffix in RecvMasterDataAllValue) and its EMASTERDATA.
		static readonly string[,] TABLES =
		{
			{ "asset_path", "eMASTERDATA_ASSET_BUNDLE_PATH" },	{ "information", "eMASTERDATA_INFORMATION" },
			{ "gacha", "eMASTERDATA_GACHA" },					{ "present", "eMASTERDATA_LOGIN_PRESENT" },
			{ "achievement", "eMASTERDATA_ACHIEVEMENT" },		{ "event", "eMASTERDATA_EVENT" },
			{ "notification", "eMASTERDATA_NOTIFICATION" },		{ "rank", "eMASTERDATA_USER_RANK" },
			{ "default_party", "eMASTERDATA_DEFAULT_PARTY" },	{ "store_product", "eMASTERDATA_STORE_PRODUCT" },
			{ "area_amend", "eMASTERDATA_AREA_AMEND" },			{ "begginer_boost", "eMASTERDATA_BEGINNER_BOOST" },
			{ "guerrilla_boss", "eMASTERDATA_GUERRILLA_BOSS" },	{ "status_ailment", "eMASTERDATA_STATUS_AILMENT" },
			{ "panel", "eMASTERDATA_PARAM_PANEL" },				{ "quest_floor", "eMASTERDATA_QUEST_FLOOR" },
			{ "enemy_group", "eMASTERDATA_ENEMY_GROUP" },		{ "text_definition", "eMASTERDATA_TEXT_DEFINITION" },
			{ "link_system", "eMASTERDATA_LINK_SYSTEM" },		{ "area", "eMASTERDATA_AREA" },
			{ "area_category", "eMASTERDATA_AREA_CATEGORY" },	{ "quest", "eMASTERDATA_QUEST" },
			{ "chara", "eMASTERDATA_PARAM_CHARA" },				{ "chara_evol", "eMASTERDATA_PARAM_CHARA_EVOL" },
			{ "skill_active", "eMASTERDATA_SKILL_ACTIVE" },		{ "skill_passive", "eMASTERDATA_SKILL_PASSIVE" },
			{ "skill_limitbreak", "eMASTERDATA_SKILL_LIMITBREAK" }, { "skill_leader", "eMASTERDATA_SKILL_LEADER" },
			{ "skill_boost", "eMASTERDATA_SKILL_BOOST" },		{ "enemy", "eMASTERDATA_PARAM_ENEMY" },
			{ "enemy_ability", "eMASTERDATA_ENEMY_ABILITY" },	{ "enemy_action_table", "eMASTERDATA_ENEMY_ACTION_TABLE" },
			{ "enemy_action_param", "eMASTERDATA_ENEMY_ACTION_PARAM" }, { "quest_requirement", "eMASTERDATA_QUEST_REQUIREMENT" },
			{ "toppage", "eMASTERDATA_TOPPAGE" },				{ "audiodata", "eMASTERDATA_AUDIODATA" },
		};

		public const uint TIMING = 1;		// 公開タイミング: the data files do not change while the stand-in runs

		public readonly string DataDir;
		readonly Dictionary<string, Array> m_Tables = new Dictionary<string, Array>();
		readonly Dictionary<uint, string> m_FileOfType = new Dictionary<uint, string>();
		readonly Dictionary<string, string> m_Hash = new Dictionary<string, string>();

		// Tables of the client's master data.
		public MasterDataParamChara[] Chara;
		public MasterDataParamCharaEvol[] CharaEvol;
		public MasterDataSkillLimitBreak[] SkillLimitBreak;
		public MasterDataUserRank[] Rank;
		public MasterDataDefaultParty[] DefaultParty;
		public MasterDataArea[] Area;
		public MasterDataQuest[] Quest;
		public MasterDataQuestFloor[] QuestFloor;
		public MasterDataEnemyGroup[] EnemyGroup;
		public MasterDataParamEnemy[] Enemy;
		public MasterDataParamPanel[] Panel;
		public MasterDataGacha[] Gacha;
		public MasterDataPresent[] Present;
		public MasterDataAchievementConverted[] Achievement;
		public MasterDataStoreProduct[] StoreProduct;
		public MasterDataAreaAmend[] AreaAmend;
		public MasterDataGuerrillaBoss[] GuerrillaBoss;

		// Tables only the server reads (the client has the row classes but gets no rows of them).
		public MasterDataGachaAssign[] GachaAssign;
		public MasterDataParamPanelGroup[] PanelGroup;
		public MasterDataCategoryPattern[] CategoryPattern;
		public MasterDataExpectPattern[] ExpectPattern;
		public MasterDataStoreProductEvent[] StoreProductEvent;
		public MasterDataLoginMonthlyConverted[] LoginMonthly;
		public string PatchText;			// patch_text.json: PatchManager's PatchStructText[] (key / param), served as written
		public string Banner;				// banner.json: PatchManager's PatchStructBanner[], served as written
		public byte[] BannerImage;			// banner.png: a blank banner-sized image, served for each banner
		public JsonData Server;				// server.json: the stand-in's own settings (starting values, costs)

		public MasterTables(string strDataDir)
		{
			DataDir = strDataDir;
			for (int i = 0; i < TABLES.GetLength(0); i++)
			{
				string strFile = TABLES[i, 0];
				FieldInfo cField = typeof(RecvMasterDataAllValue).GetField("master_array_" + strFile);
				m_Tables[strFile] = Load(strFile, cField.FieldType);
				m_FileOfType[(uint)(EMASTERDATA)Enum.Parse(typeof(EMASTERDATA), TABLES[i, 1])] = strFile;
			}
			Chara = Get<MasterDataParamChara>("chara");
			CharaEvol = Get<MasterDataParamCharaEvol>("chara_evol");
			SkillLimitBreak = Get<MasterDataSkillLimitBreak>("skill_limitbreak");
			Rank = Get<MasterDataUserRank>("rank");
			DefaultParty = Get<MasterDataDefaultParty>("default_party");
			Area = Get<MasterDataArea>("area");
			Quest = Get<MasterDataQuest>("quest");
			QuestFloor = Get<MasterDataQuestFloor>("quest_floor");
			EnemyGroup = Get<MasterDataEnemyGroup>("enemy_group");
			Enemy = Get<MasterDataParamEnemy>("enemy");
			Panel = Get<MasterDataParamPanel>("panel");
			Gacha = Get<MasterDataGacha>("gacha");
			Present = Get<MasterDataPresent>("present");
			Achievement = Get<MasterDataAchievementConverted>("achievement");
			StoreProduct = Get<MasterDataStoreProduct>("store_product");
			AreaAmend = Get<MasterDataAreaAmend>("area_amend");
			GuerrillaBoss = (MasterDataGuerrillaBoss[])m_Tables["guerrilla_boss"];

			GachaAssign = (MasterDataGachaAssign[])Load("gacha_assign", typeof(MasterDataGachaAssign[]));
			PanelGroup = (MasterDataParamPanelGroup[])Load("panel_group", typeof(MasterDataParamPanelGroup[]));
			CategoryPattern = (MasterDataCategoryPattern[])Load("category_pattern", typeof(MasterDataCategoryPattern[]));
			ExpectPattern = (MasterDataExpectPattern[])Load("expect_pattern", typeof(MasterDataExpectPattern[]));
			StoreProductEvent = (MasterDataStoreProductEvent[])Load("store_product_event", typeof(MasterDataStoreProductEvent[]));
			LoginMonthly = (MasterDataLoginMonthlyConverted[])Load("login_monthly", typeof(MasterDataLoginMonthlyConverted[]));
			PatchText = ReadArray("patch_text");
			Banner = ReadArray("banner");
			BannerImage = File.ReadAllBytes(Path.Combine(DataDir, "banner.png"));
			Server = JsonMapper.ToObject(File.ReadAllText(Path.Combine(DataDir, "server.json")));
		}

		string ReadArray(string strFile)
		{
			string strText = File.ReadAllText(Path.Combine(DataDir, strFile + ".json"));
			if (!JsonMapper.ToObject(strText).IsArray) { throw new InvalidDataException(strFile + ".json is not a JSON array"); }
			return strText;
		}

		T[] Get<T>(string strFile) { return (T[])m_Tables[strFile]; }

		/// <summary>A client table by its file name (the master_array_ suffix).</summary>
		public Array Table(string strFile) { return m_Tables[strFile]; }

		Array Load(string strFile, Type cArrayType)
		{
			string strPath = Path.Combine(DataDir, strFile + ".json");
			string strText = File.Exists(strPath) ? File.ReadAllText(strPath) : "[]";
			using (SHA1 cSha = SHA1.Create())
			{
				m_Hash[strFile] = Convert.ToHexString(cSha.ComputeHash(Encoding.UTF8.GetBytes(strText))).ToLowerInvariant();
			}
			return (Array)JsonMapper.ToObject(strText, cArrayType);
		}

		/// <summary>Finds the data folder: the one given, else data/ beside the assembly, else stubs/GameServer/data above the working folder.</summary>
		public static string FindDataDir(string strDir)
		{
			if (!string.IsNullOrEmpty(strDir)) { return strDir; }
			string strBeside = Path.Combine(AppContext.BaseDirectory, "data");
			if (File.Exists(Path.Combine(strBeside, "server.json"))) { return strBeside; }
			for (DirectoryInfo cDir = new DirectoryInfo(Directory.GetCurrentDirectory()); cDir != null; cDir = cDir.Parent)
			{
				string strTry = Path.Combine(cDir.FullName, "stubs", "GameServer", "data");
				if (File.Exists(Path.Combine(strTry, "server.json"))) { return strTry; }
			}
			return strBeside;
		}

		//----------------------------------------------------------------
		// マスターハッシュ
		//----------------------------------------------------------------
		public IEnumerable<uint> Types { get { return m_FileOfType.Keys; } }

		public PacketStructMasterHash GetHash(uint unType)
		{
			string strFile;
			if (!m_FileOfType.TryGetValue(unType, out strFile)) { return null; }
			return new PacketStructMasterHash { type = unType, hash = m_Hash[strFile], timing = TIMING };
		}

		/// <summary>Puts the rows of one table (by its EMASTERDATA type) into its master_array_ field; false for a type the server has no table of.</summary>
		public bool SetTable(RecvMasterDataAllValue cValue, uint unType, Array cRows)
		{
			string strFile;
			if (!m_FileOfType.TryGetValue(unType, out strFile)) { return false; }
			typeof(RecvMasterDataAllValue).GetField("master_array_" + strFile).SetValue(cValue, cRows ?? m_Tables[strFile]);
			return true;
		}

		public bool IsType(uint unType, string strFile)
		{
			string strHave;
			return m_FileOfType.TryGetValue(unType, out strHave) && strHave == strFile;
		}

		//----------------------------------------------------------------
		// 検索
		//----------------------------------------------------------------
		public int ServerInt(string strKey)
		{
			return Server.ContainsKey(strKey) ? (int)Server[strKey] : 0;
		}

		public MasterDataParamChara GetChara(uint unID) { return Array.Find(Chara, c => c.fix_id == unID); }
		public MasterDataQuest GetQuest(uint unID) { return Array.Find(Quest, c => c.fix_id == unID); }
		public MasterDataArea GetArea(uint unID) { return Array.Find(Area, c => c.fix_id == unID); }
		public MasterDataParamPanel GetPanel(uint unID) { return Array.Find(Panel, c => c.fix_id == unID); }
		public MasterDataEnemyGroup GetEnemyGroup(uint unID) { return Array.Find(EnemyGroup, c => c.fix_id == unID); }
		public MasterDataParamEnemy GetEnemy(uint unID) { return Array.Find(Enemy, c => c.fix_id == unID); }
		public MasterDataUserRank GetRank(uint unRank) { return Array.Find(Rank, c => c.fix_id == unRank); }
		public MasterDataPresent GetPresent(uint unID) { return Array.Find(Present, c => c.fix_id == unID); }
		public MasterDataSkillLimitBreak GetSkillLimitBreak(uint unID) { return Array.Find(SkillLimitBreak, c => c.fix_id == unID); }
		public MasterDataParamPanelGroup GetPanelGroup(uint unID) { return Array.Find(PanelGroup, c => c.fix_id == unID); }
	}
}
