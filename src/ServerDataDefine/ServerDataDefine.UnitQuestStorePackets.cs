/*
 * Defines the serializable request and response shapes for unit blending and linking, helper
 * lists, quest flow, stone use, gacha, store payment, presents, transfer, achievements, debug
 * edits, master hashes and SNS linking. Every Send type starts with a PacketStructHeaderSend
 * header followed by its request fields. Every Recv type except RecvAchievementCount pairs a
 * PacketStructHeaderRecv header with a result object, and that result's Value type holds the
 * returned data. The types hold only public fields and no logic, so building, sending and parsing
 * happen in the code that uses them. Renaming a public field changes the member name that any
 * reflection-based serializer reads or writes.
 */
using System;

namespace ServerDataDefine
{
	/// <summary>
	/// Request with a base unit id, an array of part unit ids, and helper_* fields that describe
	/// another user's unit (helper_user_id, helper_unit) sent along with it.
	/// </summary>
	[Serializable]
	public class SendUnitBlendBuildUp
	{
		public PacketStructHeaderSend header;

		/// <summary>
		/// Unit unique ids are long in this request and in both link requests, while
		/// SendUnitBlendEvol declares its ids as uint.
		/// </summary>
		public long unique_id_base;

		/// <summary>
		/// Nothing in this type checks the array, so a null or empty array is serialized as it
		/// stands.
		/// </summary>
		public long[] unique_id_parts;

		public uint helper_user_id;

		public PacketStructUnit helper_unit;

		/// <summary>
		/// helper_premium and helper_point_ok are ints rather than bools, so they go out as
		/// numbers.
		/// </summary>
		public int helper_premium;

		public int helper_point_ok;

		public uint event_friendpoint;

		public uint event_skilllv;

		public int beginner_boost_id;

		public uint buildup_tutorial;
	}

	[Serializable]
	public class RecvUnitBlendBuildUp
	{
		public PacketStructHeaderRecv header;

		public RecvUnitBlendBuildUpValue result;
	}

	/// <summary>
	/// Returns the updated player block together with blend_pattern, blend_exp and a long unit
	/// unique id.
	/// </summary>
	[Serializable]
	public class RecvUnitBlendBuildUpValue
	{
		public PacketStructPlayer player;

		public uint blend_pattern;

		public uint blend_exp;

		public long blend_unit_unique;
	}

	/// <summary>
	/// Both link requests share RecvUnitLink as their response, and that response returns only the
	/// player block.
	/// </summary>
	[Serializable]
	public class SendUnitLinkCreate
	{
		public PacketStructHeaderSend header;

		public long unique_id_base;

		public long unique_id_link;

		public long[] unique_id_parts;

		public int beginner_boost_id;
	}

	/// <summary>
	/// Has the same fields as SendUnitLinkCreate except that unique_id_link is absent.
	/// </summary>
	[Serializable]
	public class SendUnitLinkDelete
	{
		public PacketStructHeaderSend header;

		public long unique_id_base;

		public long[] unique_id_parts;

		public int beginner_boost_id;
	}

	[Serializable]
	public class RecvUnitLink
	{
		public PacketStructHeaderRecv header;

		public RecvUnitLinkValue result;
	}

	[Serializable]
	public class RecvUnitLinkValue
	{
		public PacketStructPlayer player;
	}

	/// <summary>
	/// Carries only the header. This request and its Evol and Build variants each get back an array
	/// of PacketStructFriend.
	/// </summary>
	[Serializable]
	public class SendQuestHelperGet
	{
		public PacketStructHeaderSend header;
	}

	[Serializable]
	public class RecvQuestHelperGet
	{
		public PacketStructHeaderRecv header;

		public RecvQuestHelperGetValue result;
	}

	[Serializable]
	public class RecvQuestHelperGetValue
	{
		public PacketStructFriend[] friend;
	}

	/// <summary>
	/// Gets the same friend-array reply as SendQuestHelperGet, with the base unit id and the blend
	/// pattern added to the request.
	/// </summary>
	[Serializable]
	public class SendQuestHelperGetEvol
	{
		public PacketStructHeaderSend header;

		public long blend_base_unique_id;

		public uint blend_pattern;
	}

	[Serializable]
	public class RecvQuestHelperGetEvol
	{
		public PacketStructHeaderRecv header;

		public RecvQuestHelperGetEvolValue result;
	}

	[Serializable]
	public class RecvQuestHelperGetEvolValue
	{
		public PacketStructFriend[] friend;
	}

	/// <summary>
	/// Like SendQuestHelperGetEvol, but without blend_pattern.
	/// </summary>
	[Serializable]
	public class SendQuestHelperGetBuild
	{
		public PacketStructHeaderSend header;

		public long blend_base_unique_id;
	}

	[Serializable]
	public class RecvQuestHelperGetBuild
	{
		public PacketStructHeaderRecv header;

		public RecvQuestHelperGetBuildValue result;
	}

	[Serializable]
	public class RecvQuestHelperGetBuildValue
	{
		public PacketStructFriend[] friend;
	}

	[Serializable]
	public class RecvQuestStart
	{
		public PacketStructHeaderRecv header;

		public RecvQuestStartValue result;
	}

	/// <summary>
	/// stamina_now is a 32-bit uint while stamina_recover is a 64-bit ulong.
	/// RecvEvolQuestStartValue has the same three fields with the same types.
	/// </summary>
	[Serializable]
	public class RecvQuestStartValue
	{
		public uint stamina_now;

		public ulong stamina_recover;

		public PacketStructQuestBuild quest;
	}

	[Serializable]
	public class RecvQuestClear
	{
		public PacketStructHeaderRecv header;

		public RecvQuestClearValue result;
	}

	/// <summary>
	/// Names the quest by quest_id; the reply's result holds nothing but the int field dummy.
	/// </summary>
	[Serializable]
	public class SendQuestRetire
	{
		public PacketStructHeaderSend header;

		public uint quest_id;
	}

	[Serializable]
	public class RecvQuestRetire
	{
		public PacketStructHeaderRecv header;

		public RecvQuestRetireValue result;
	}

	[Serializable]
	public class RecvQuestRetireValue
	{
		public int dummy;
	}

	/// <summary>
	/// detail_flag is sent as a plain int. The reply returns quest_id, the continue and reset
	/// counters, and a PacketStructQuestBuild.
	/// </summary>
	[Serializable]
	public class SendQuestOrderGet
	{
		public PacketStructHeaderSend header;

		public int detail_flag;
	}

	[Serializable]
	public class RecvQuestOrderGet
	{
		public PacketStructHeaderRecv header;

		public RecvQuestOrderGetValue result;
	}

	[Serializable]
	public class RecvQuestOrderGetValue
	{
		public uint quest_id;

		/// <summary>
		/// continue_ct and reset_ct have the same uint type as the same-named fields sent in
		/// SendQuestContinue and SendQuestReset.
		/// </summary>
		public uint continue_ct;

		public uint reset_ct;

		public PacketStructQuestBuild quest;
	}

	/// <summary>
	/// Sends continue_ct; the reply carries a PacketStructQuestBuild alongside dummy.
	/// </summary>
	[Serializable]
	public class SendQuestContinue
	{
		public PacketStructHeaderSend header;

		public uint continue_ct;
	}

	[Serializable]
	public class RecvQuestContinue
	{
		public PacketStructHeaderRecv header;

		public RecvQuestContinueValue result;
	}

	[Serializable]
	public class RecvQuestContinueValue
	{
		public int dummy;

		public PacketStructQuestBuild quest;
	}

	/// <summary>
	/// Sends a signed floor number besides reset_ct. The reply has the same shape as
	/// RecvQuestContinueValue: dummy plus quest.
	/// </summary>
	[Serializable]
	public class SendQuestReset
	{
		public PacketStructHeaderSend header;

		public uint reset_ct;

		public int floor;
	}

	[Serializable]
	public class RecvQuestReset
	{
		public PacketStructHeaderRecv header;

		public RecvQuestResetValue result;
	}

	[Serializable]
	public class RecvQuestResetValue
	{
		public int dummy;

		public PacketStructQuestBuild quest;
	}

	[Serializable]
	public class RecvEvolQuestStart
	{
		public PacketStructHeaderRecv header;

		public RecvEvolQuestStartValue result;
	}

	[Serializable]
	public class RecvEvolQuestStartValue
	{
		public uint stamina_now;

		public ulong stamina_recover;

		public PacketStructQuestBuild quest;
	}

	[Serializable]
	public class RecvEvolQuestClear
	{
		public PacketStructHeaderRecv header;

		public RecvEvolQuestClearValue result;
	}

	/// <summary>
	/// injustice_flag is a uint array sent as given; the reply contains only dummy.
	/// </summary>
	[Serializable]
	public class SendInjustice
	{
		public PacketStructHeaderSend header;

		public uint[] injustice_flag;
	}

	[Serializable]
	public class RecvInjustice
	{
		public PacketStructHeaderRecv header;

		public RecvInjusticeValue result;
	}

	[Serializable]
	public class RecvInjusticeValue
	{
		public int dummy;
	}

	/// <summary>
	/// Sends a single uint step value; the reply carries nothing beyond dummy.
	/// </summary>
	[Serializable]
	public class SendTutorialStep
	{
		public PacketStructHeaderSend header;

		public uint tutorial_step;
	}

	[Serializable]
	public class RecvTutorialStep
	{
		public PacketStructHeaderRecv header;

		public RecvTutorialStepValue result;
	}

	[Serializable]
	public class RecvTutorialStepValue
	{
		public int dummy;
	}

	/// <summary>
	/// The four StoneUsed requests (Unit, Friend, PartyCost, Stamina) carry only the header, and
	/// each reply returns just the player block. The action is therefore told apart by the request
	/// type alone.
	/// </summary>
	[Serializable]
	public class SendStoneUsedUnit
	{
		public PacketStructHeaderSend header;
	}

	[Serializable]
	public class RecvStoneUsedUnit
	{
		public PacketStructHeaderRecv header;

		public RecvStoneUsedUnitValue result;
	}

	[Serializable]
	public class RecvStoneUsedUnitValue
	{
		public PacketStructPlayer player;
	}

	[Serializable]
	public class SendStoneUsedFriend
	{
		public PacketStructHeaderSend header;
	}

	[Serializable]
	public class RecvStoneUsedFriend
	{
		public PacketStructHeaderRecv header;

		public RecvStoneUsedFriendValue result;
	}

	[Serializable]
	public class RecvStoneUsedFriendValue
	{
		public PacketStructPlayer player;
	}

	[Serializable]
	public class SendStoneUsedPartyCost
	{
		public PacketStructHeaderSend header;
	}

	[Serializable]
	public class RecvStoneUsedPartyCost
	{
		public PacketStructHeaderRecv header;

		public RecvStoneUsedPartyCostValue result;
	}

	[Serializable]
	public class RecvStoneUsedPartyCostValue
	{
		public PacketStructPlayer player;
	}

	[Serializable]
	public class SendStoneUsedStamina
	{
		public PacketStructHeaderSend header;
	}

	[Serializable]
	public class RecvStoneUsedStamina
	{
		public PacketStructHeaderRecv header;

		public RecvStoneUsedStaminaValue result;
	}

	[Serializable]
	public class RecvStoneUsedStaminaValue
	{
		public PacketStructPlayer player;
	}

	/// <summary>
	/// gacha_id, gacha_tutorial and gacha_ct are all uint values.
	/// </summary>
	[Serializable]
	public class SendGachaPlay
	{
		public PacketStructHeaderSend header;

		public uint gacha_id;

		public uint gacha_tutorial;

		public uint gacha_ct;
	}

	[Serializable]
	public class RecvGachaPlay
	{
		public PacketStructHeaderRecv header;

		public RecvGachaPlayValue result;
	}

	/// <summary>
	/// unit_unique_id holds long ids and blank_unit_id holds uint ids. They are separate arrays,
	/// and nothing here ties their lengths together.
	/// </summary>
	[Serializable]
	public class RecvGachaPlayValue
	{
		public PacketStructPlayer player;

		public long[] unit_unique_id;

		public uint[] blank_unit_id;
	}

	/// <summary>
	/// The ios and android Prev requests have identical fields and identical replies that hold only
	/// dummy, so they differ only by type name.
	/// </summary>
	[Serializable]
	public class SendStorePayPrev_ios
	{
		public PacketStructHeaderSend header;

		public string product_id;

		public uint event_id;

		/// <summary>
		/// age_type is a signed int, unlike the uint event_id next to it.
		/// </summary>
		public int age_type;
	}

	[Serializable]
	public class RecvStorePayPrev_ios
	{
		public PacketStructHeaderRecv header;

		public RecvStorePayPrev_ios_Value result;
	}

	[Serializable]
	public class RecvStorePayPrev_ios_Value
	{
		public uint dummy;
	}

	[Serializable]
	public class SendStorePayPrev_android
	{
		public PacketStructHeaderSend header;

		public string product_id;

		public uint event_id;

		public int age_type;
	}

	[Serializable]
	public class RecvStorePayPrev_android
	{
		public PacketStructHeaderRecv header;

		public RecvStorePayPrev_android_Value result;
	}

	[Serializable]
	public class RecvStorePayPrev_android_Value
	{
		public uint dummy;
	}

	/// <summary>
	/// Sends one receipt string; SendStorePay_android adds receipt_sign beside receipt.
	/// </summary>
	[Serializable]
	public class SendStorePay_ios
	{
		public PacketStructHeaderSend header;

		public string receipt;
	}

	[Serializable]
	public class RecvStorePay_ios
	{
		public PacketStructHeaderRecv header;

		public RecvStorePayValue_ios result;
	}

	[Serializable]
	public class SendStorePay_android
	{
		public PacketStructHeaderSend header;

		public string receipt;

		public string receipt_sign;
	}

	[Serializable]
	public class RecvStorePay_android
	{
		public PacketStructHeaderRecv header;

		public RecvStorePayValue_android result;
	}

	/// <summary>
	/// Names the product by product_id and event_id, as the Prev requests do, but without age_type.
	/// </summary>
	[Serializable]
	public class SendStorePayCancel
	{
		public PacketStructHeaderSend header;

		public string product_id;

		public uint event_id;
	}

	[Serializable]
	public class RecvStorePayCancel
	{
		public PacketStructHeaderRecv header;

		public RecvStorePayCancelValue result;
	}

	[Serializable]
	public class RecvStorePayCancelValue
	{
		public int dummy;
	}

	/// <summary>
	/// Header-only request; the reply returns the player block.
	/// </summary>
	[Serializable]
	public class SendReviewPresent
	{
		public PacketStructHeaderSend header;
	}

	[Serializable]
	public class RecvReviewPresent
	{
		public PacketStructHeaderRecv header;

		public RecvReviewPresentValue result;
	}

	[Serializable]
	public class RecvReviewPresentValue
	{
		public PacketStructPlayer player;
	}

	/// <summary>
	/// Header-only request; the reply is an array of PacketStructPresent.
	/// </summary>
	[Serializable]
	public class SendPresentListGet
	{
		public PacketStructHeaderSend header;
	}

	[Serializable]
	public class RecvPresentListGet
	{
		public PacketStructHeaderRecv header;

		public RecvPresentListGetValue result;
	}

	[Serializable]
	public class RecvPresentListGetValue
	{
		public PacketStructPresent[] present;
	}

	/// <summary>
	/// Header-only request; the reply holds a single PacketStructLoginMonthly rather than an array.
	/// </summary>
	[Serializable]
	public class SendLoginMonthlyGet
	{
		public PacketStructHeaderSend header;
	}

	[Serializable]
	public class RecvLoginMonthlyGet
	{
		public PacketStructHeaderRecv header;

		public RecvLoginMonthlyGetValue result;
	}

	[Serializable]
	public class RecvLoginMonthlyGetValue
	{
		public PacketStructLoginMonthly monthly_present;
	}

	/// <summary>
	/// present_serial_id is an array, so one request can name several presents. The reply returns
	/// the player block, long unit unique ids and a present array.
	/// </summary>
	[Serializable]
	public class SendPresentOpen
	{
		public PacketStructHeaderSend header;

		public long[] present_serial_id;
	}

	[Serializable]
	public class RecvPresentOpen
	{
		public PacketStructHeaderRecv header;

		public RecvPresentOpenValue result;
	}

	[Serializable]
	public class RecvPresentOpenValue
	{
		public PacketStructPlayer player;

		public long[] unit_unique_id;

		public PacketStructPresent[] present;
	}

	/// <summary>
	/// Header-only request whose reply holds a password string. SendTransferExec sends a password
	/// string together with move_user_id.
	/// </summary>
	[Serializable]
	public class SendTransferOrder
	{
		public PacketStructHeaderSend header;
	}

	[Serializable]
	public class RecvTransferOrder
	{
		public PacketStructHeaderRecv header;

		public RecvTransferOrderValue result;
	}

	[Serializable]
	public class RecvTransferOrderValue
	{
		public string password;
	}

	[Serializable]
	public class SendTransferExec
	{
		public PacketStructHeaderSend header;

		public uint move_user_id;

		public string password;
	}

	[Serializable]
	public class RecvTransferExec
	{
		public PacketStructHeaderRecv header;

		public RecvTransferExecValue result;
	}

	[Serializable]
	public class RecvTransferExecValue
	{
		public int dummy;
	}

	/// <summary>
	/// Sends two uint arrays, achievement_open and achievement_viewed. The reply returns the player
	/// block and the uint array achievement_opened.
	/// </summary>
	[Serializable]
	public class SendOpenAchievement
	{
		public PacketStructHeaderSend header;

		public uint[] achievement_open;

		public uint[] achievement_viewed;
	}

	[Serializable]
	public class RecvOpenAchievement
	{
		public PacketStructHeaderRecv header;

		public RecvOpenAchievementValue result;
	}

	[Serializable]
	public class RecvOpenAchievementValue
	{
		public PacketStructPlayer player;

		public uint[] achievement_opened;
	}

	/// <summary>
	/// Unlike the other Recv types, this has no header or result wrapper; it is a bare pair of uint
	/// values, achievement_id and counter.
	/// </summary>
	[Serializable]
	public class RecvAchievementCount
	{
		public uint achievement_id;

		public uint counter;
	}

	/// <summary>
	/// The reply to a user edit carries only the player block.
	/// </summary>
	[Serializable]
	public class RecvDebugEditUser
	{
		public PacketStructHeaderRecv header;

		public RecvDebugEditUserValue result;
	}

	[Serializable]
	public class RecvDebugEditUserValue
	{
		public PacketStructPlayer player;
	}

	/// <summary>
	/// get_unit lists PacketStructUnitGetDebug entries; the reply returns the player block.
	/// </summary>
	[Serializable]
	public class SendDebugUnitGet
	{
		public PacketStructHeaderSend header;

		public PacketStructUnitGetDebug[] get_unit;
	}

	[Serializable]
	public class RecvDebugUnitGet
	{
		public PacketStructHeaderRecv header;

		public RecvDebugUnitGetValue result;
	}

	[Serializable]
	public class RecvDebugUnitGetValue
	{
		public PacketStructPlayer player;
	}

	/// <summary>
	/// flag is a signed int sent as it stands; the reply returns the player block.
	/// </summary>
	[Serializable]
	public class SendDebugQuestClear
	{
		public PacketStructHeaderSend header;

		public int flag;
	}

	[Serializable]
	public class RecvDebugQuestClear
	{
		public PacketStructHeaderRecv header;

		public RecvDebugQuestClearValue result;
	}

	[Serializable]
	public class RecvDebugQuestClearValue
	{
		public PacketStructPlayer player;
	}

	[Serializable]
	public class SendUnitBlendEvol
	{
		public PacketStructHeaderSend header;

		/// <summary>
		/// These ids are uint, while the reply's unit_unique and the ids in SendUnitBlendBuildUp
		/// are long.
		/// </summary>
		public uint unique_id_base;

		public uint[] unique_id_parts;

		public uint blend_unit_id;

		public uint blend_pattern;
	}

	[Serializable]
	public class RecvUnitBlendEvol
	{
		public PacketStructHeaderRecv header;

		public RecvUnitBlendEvolValue result;
	}

	[Serializable]
	public class RecvUnitBlendEvolValue
	{
		public PacketStructPlayer player;

		public long unit_unique;
	}

	/// <summary>
	/// Sends an array of PacketStructMasterHash. The reply returns a uint array named changed plus
	/// two PacketStructMasterHash arrays, master_hash and hash.
	/// </summary>
	[Serializable]
	public class SendGetMasterHash
	{
		public PacketStructHeaderSend header;

		public PacketStructMasterHash[] hash;
	}

	[Serializable]
	public class RecvGetMasterHash
	{
		public PacketStructHeaderRecv header;

		public RecvGetMasterHashValue result;
	}

	[Serializable]
	public class RecvGetMasterHashValue
	{
		public uint[] changed;

		public PacketStructMasterHash[] master_hash;

		public PacketStructMasterHash[] hash;
	}

	/// <summary>
	/// Sends only sns_id; the reply returns the player block.
	/// </summary>
	[Serializable]
	public class SendCheckSnsLink
	{
		public PacketStructHeaderSend header;

		public string sns_id;
	}

	[Serializable]
	public class RecvCheckSnsLink
	{
		public PacketStructHeaderRecv header;

		public RecvCheckSnsLinkValue result;
	}

	[Serializable]
	public class RecvCheckSnsLinkValue
	{
		public PacketStructPlayer player;
	}

	/// <summary>
	/// Adds user_id and achievement_viewed to sns_id; the reply holds only dummy.
	/// </summary>
	[Serializable]
	public class SendSetSnsLink
	{
		public PacketStructHeaderSend header;

		public string sns_id;

		public uint user_id;

		public uint[] achievement_viewed;
	}

	[Serializable]
	public class RecvSetSnsLink
	{
		public PacketStructHeaderRecv header;

		public RecvSetSnsLinkValue result;
	}

	[Serializable]
	public class RecvSetSnsLinkValue
	{
		public int dummy;
	}

	/// <summary>
	/// Sends only sns_id; the reply holds only dummy.
	/// </summary>
	[Serializable]
	public class SendMoveSnsSaveData
	{
		public PacketStructHeaderSend header;

		public string sns_id;
	}

	[Serializable]
	public class RecvMoveSnsSaveData
	{
		public PacketStructHeaderRecv header;

		public RecvMoveSnsSaveDataValue result;
	}

	[Serializable]
	public class RecvMoveSnsSaveDataValue
	{
		public int dummy;
	}

	/// <summary>
	/// select_party is a uint; the reply returns the player block.
	/// </summary>
	[Serializable]
	public class SendSkipTutorial
	{
		public PacketStructHeaderSend header;

		public uint select_party;
	}

	[Serializable]
	public class RecvSkipTutorial
	{
		public PacketStructHeaderRecv header;

		public RecvSkipTutorialValue result;
	}

	public class RecvSkipTutorialValue
	{
		public PacketStructPlayer player;
	}

	/// <summary>
	/// Header-only request. The reply returns sns_id as a string, the same type that
	/// SendCheckSnsLink, SendSetSnsLink and SendMoveSnsSaveData send.
	/// </summary>
	[Serializable]
	public class SendGetSnsID
	{
		public PacketStructHeaderSend header;
	}

	[Serializable]
	public class RecvGetSnsID
	{
		public PacketStructHeaderRecv header;

		public RecvGetSnsIDValue result;
	}

	[Serializable]
	public class RecvGetSnsIDValue
	{
		public string sns_id;
	}
}
