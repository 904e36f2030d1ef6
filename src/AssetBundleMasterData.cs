/*
 * A MonoBehaviour that only holds TextAsset references, one per master data table, exposed as
 * public fields for assignment in the editor. It has no methods, so any reading or parsing of
 * these texts happens in code that uses the fields. A field left unassigned simply stays null
 * here.
 */
using UnityEngine;

public class AssetBundleMasterData : MonoBehaviour {

	public TextAsset master_rank;

	public TextAsset master_login_chain;

	public TextAsset master_login_total;

	public TextAsset master_login_event;

	public TextAsset master_default_party;

	public TextAsset master_area;

	public TextAsset master_quest;

	public TextAsset master_quest_floor;

	public TextAsset master_category_pattern;

	public TextAsset master_expect_pattern;

	public TextAsset master_chara;

	public TextAsset master_chara_evol;

	public TextAsset master_panel;

	public TextAsset master_panel_group;

	public TextAsset master_enemy;

	public TextAsset master_enemy_group;

	public TextAsset master_skill_active;

	public TextAsset master_skill_passive;

	public TextAsset master_skill_limitbreak;

	public TextAsset master_skill_leader;

	public TextAsset master_skill_boost; // 機種変用

	public TextAsset master_event;

	public TextAsset master_area_amend;

	public TextAsset master_guerrilla_boss;

	/// <summary>
	/// The gacha and store product tables, including the event store products, are plain references
	/// like the rest and are not validated in this class.
	/// </summary>
	public TextAsset master_gacha;
	public TextAsset master_store_product;
	public TextAsset master_store_product_event;

    public TextAsset master_asset_path;
    public TextAsset master_information;
	public TextAsset master_enemy_ability;

	public TextAsset	master_enemy_action_table;		// 敵AIに必要なマスターデータ
	public TextAsset	master_enemy_action_param;		// 敵AIに必要なマスターデータ
	public TextAsset master_ailment;

	public TextAsset master_beginner_boost;	// 上級者ブースト初心者緩和

	public TextAsset master_quest_requirement;	// クエスト進行条件

	public TextAsset master_area_category;	// エリアカテゴリー情報

	public TextAsset master_text;	// テキスト配布
	public TextAsset	master_link_system;		// アカウント連携

	public TextAsset master_toppage; // トップページマスターデータ
}
