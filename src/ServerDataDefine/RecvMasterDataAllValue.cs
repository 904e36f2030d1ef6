/*
 * Body of the master-data reply: master_hash plus one array for each master table. LitJson fills
 * each array from the JSON key with the same name, so the field names must match the server's keys
 * exactly.
 */
using System;

namespace ServerDataDefine
{
	/// <summary>
	/// Only the tables asked for in SendGetMasterDataAll.hash are filled; the rest stay null.
	/// </summary>
	[Serializable]
	public class RecvMasterDataAllValue
	{
		/// <summary>
		/// Sent with the table arrays in the same reply, so a caller can pair the returned tables
		/// with their hashes.
		/// </summary>
		public PacketStructMasterHash[] master_hash;
		public MasterDataAssetBundlePath[] master_array_asset_path;
		public MasterDataInformation[] master_array_information;
		public MasterDataGacha[] master_array_gacha;
		public MasterDataPresent[] master_array_present;
		public MasterDataAchievementConverted[] master_array_achievement;
		public MasterDataEvent[] master_array_event;
		public MasterDataNotification[] master_array_notification;
		public MasterDataUserRank[] master_array_rank;
		public MasterDataDefaultParty[] master_array_default_party;
		public MasterDataStoreProduct[] master_array_store_product;
		public MasterDataAreaAmend[] master_array_area_amend;
		/// <summary>
		/// The key is matched as spelled here. Renaming this field would stop the table from being
		/// filled.
		/// </summary>
		public MasterDataBeginnerBoost[] master_array_begginer_boost;
		public MasterDataGuerrillaBoss[] master_array_guerrilla_boss;
		public MasterDataStatusAilmentParam[] master_array_status_ailment;
		public MasterDataParamPanel[] master_array_panel;
		public MasterDataQuestFloor[] master_array_quest_floor;
		public MasterDataEnemyGroup[] master_array_enemy_group;
		public MasterDataTextDefinition[] master_array_text_definition;
		public MasterDataLinkSystem[] master_array_link_system;
		public MasterDataArea[] master_array_area;
		public MasterDataAreaCategory[] master_array_area_category;
		/// <summary>
		/// Like every table here, this can be null when it was not requested, so readers must check
		/// before indexing.
		/// </summary>
		public MasterDataQuest[] master_array_quest;
		public MasterDataParamChara[] master_array_chara;
		public MasterDataParamCharaEvol[] master_array_chara_evol;
		public MasterDataSkillActive[] master_array_skill_active;
		public MasterDataSkillPassive[] master_array_skill_passive;
		public MasterDataSkillLimitBreak[] master_array_skill_limitbreak;
		public MasterDataSkillLeader[] master_array_skill_leader;
		public MasterDataSkillBoost[] master_array_skill_boost;
		public MasterDataParamEnemy[] master_array_enemy;
		public MasterDataEnemyAbility[] master_array_enemy_ability;
		public MasterDataEnemyActionTable[] master_array_enemy_action_table;
		public MasterDataEnemyActionParam[] master_array_enemy_action_param;
		public MasterDataQuestRequirement[] master_array_quest_requirement;
		public MasterDataTopPage[] master_array_toppage;
		public MasterDataAudioData[] master_array_audiodata;
	}
}
