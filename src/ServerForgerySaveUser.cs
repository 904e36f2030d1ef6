/// <summary>
/// Holds one user's account and progress state as public fields, with no methods or logic of its
/// own. The fields cover device and identity values, login counters, currency and stamina amounts,
/// paid/base/total capacity triples, byte-array flag sets, a current quest and an evolve quest with
/// its helper, and party assignments. They also hold owned units, presents, purchases and several
/// uint id lists. Nothing here sets defaults or checks values, so reference fields stay null and
/// numeric fields stay zero until other code assigns them.
/// </summary>
public class ServerForgerySaveUser
{
	public uint hard_platform;
	public string hard_name;
	public string uuid;
	public string shop_product_id;
	public uint shop_product_event;
	public uint user_id;
	public string user_name;
	public uint user_group;
	public uint login_total;
	public uint login_chain;
	public ulong login_last;
	public int first_select_num;
	public uint player_rank;
	public uint player_exp;
	public uint pay_total;
	public uint pay_month;
	public uint have_money;
	public uint have_ticket;
	public uint have_stone;
	public uint have_stone_free;
	public uint have_stone_pay;
	public uint have_friend_pt;
	public uint stamina_now;
	public uint stamina_max;
	public ulong stamina_recover;
	public uint unit_paid;
	public uint unit_base;
	public uint unit_total;
	public uint friend_paid;
	public uint friend_base;
	public uint friend_total;
	public uint party_paid;
	public uint party_base;
	public uint party_total;
	/// <summary>
	/// The five flag fields are raw byte arrays with no length set here, so the code that reads
	/// them decides how they are indexed.
	/// </summary>
	public byte[] flag_quest_check;
	public byte[] flag_quest_clear;
	public byte[] flag_unit_check;
	public byte[] flag_unit_get;
	public byte[] flag_tutorial;
	public uint quest_id;
	public uint quest_status;
	public uint quest_continue_ct;
	public uint quest_reset_ct;
	public bool evolve_quest_active;
	public uint evolve_quest_id;
	public uint evolve_quest_status;
	public long evolve_unit_base;
	/// <summary>
	/// This is an array, unlike the single evolve_unit_base value, so it can hold any number of
	/// ids, or be null.
	/// </summary>
	public long[] evolve_unit_parts;
	public uint evolve_pattern;
	public uint evolve_helper_user_id;
	public ServerDataDefine.PacketStructUnit evolve_helper_unit;
	public uint evolve_helper_premium;
	public ServerDataDefine.PacketStructPartyAssign[] unit_party_assign;
	public int unit_party_current;
	public ServerDataDefine.PacketStructUnit[] unit_list;
	public ServerDataDefine.PacketStructPresent[] present_list;
	public ServerDataDefine.PacketStructLoginMonthlyOld monthly_present;
	public int review;
	public ServerDataDefine.PacketStructQuestBuild quest_build;
	public TemplateList<EventProductPurchace> event_purchase_list;
	public TemplateList<uint> achievement_list_clear;
	public TemplateList<uint> achievement_list_ensyutsu;
	public TemplateList<uint> achievement_list_acquired;
	public TemplateList<uint> player_login_list;
	public uint extend_unit;
	public uint extend_friend;
}
