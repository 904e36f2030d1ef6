/// <summary>
/// Labels for the int values held in master data rows. Each group is a set of constants, so the
/// rows keep plain ints and callers compare them directly or after an (int) cast.
/// </summary>
public class MasterDataDefineLabel
{
	//! カード属性(手札) : 0 はカード無し
	public class CARD_CLASS
	{
		public const int NONE = 0;
	}

	//! 手札・コストの属性 : 無属性は万能(ALL)
	public class ElementType
	{
		public const int NONE = 0;			// 指定無し(全属性)
		public const int ALL = 1;			// 無(万能)
		public const int FIRE = 2;			// 火
		public const int WATER = 3;			// 水
		public const int LIGHT = 4;			// 光
		public const int DARK = 5;			// 闇
		public const int WOOD = 6;			// 風
		public const int HEART = 7;			// 回復
	}

	//! キャラ属性 : MasterDataParamChara.element
	public class ELEMENT_TYPE
	{
		public const int NAUGHT = 1;		// 無
		public const int FIRE = 2;			// 火
		public const int WATER = 3;			// 水
		public const int LIGHT = 4;			// 光
		public const int DARK = 5;			// 闇
		public const int WIND = 6;			// 風
		public const int HEAL = 7;			// 回復
		public const int MAX = 8;
	}

	//! 種族 : MasterDataParamChara.kind / sub_kind
	public class KIND_TYPE
	{
		public const int HUMAN = 1;
		public const int DRAGON = 2;
		public const int GOD = 3;
		public const int DEAMONS = 4;
		public const int ELF = 5;
		public const int BEAST = 6;
		public const int MACHINE = 7;
		public const int EGG = 8;
	}

	//! 副種族 : 0 は無し
	public class KIND_TYPE_DETAIL
	{
		public const int NONE = 0;
	}

	//! パネルの効果 : MasterDataParamPanel.effective_type
	public class EffectiveType
	{
		public const int NON = 0;
		public const int DAMAGE_MOVE = 5;			// 固定ダメージ、キャラ移動(落とし穴)
		public const int DAMAGERAND_MOVE = 6;		// ランダムダメージ、キャラ移動
		public const int HP_HEAL_CHARA = 8;			// 単体回復
		public const int HP_HEAL_CHARA_MAX = 9;		// 単体回復(割合)
		public const int SP_HEAL = 10;				// SP回復
		public const int SP_DOWN = 11;				// SP減少
		public const int CARDRARE_UP = 12;			// カードレア
		public const int MONEY_INFO = 13;			// 金額取得
		public const int MONEY_INFO_JEWEL = 14;		// 金額取得(ジェム)
		public const int JEWEL_DOWN = 15;			// ジェム減少
		public const int MOVE = 16;					// キャラ移動
		public const int BACK_MOVE = 17;			// 戻し移動
		public const int WARP = 18;					// ワープ
		public const int RESTART = 19;				// クエスト開始地点
		public const int NIGHT = 20;				// 暗闇化
		public const int POISON = 21;				// 毒
		public const int TICKET = 22;				// ミッションチケット
		public const int STATUS_AILMENT = 23;		// 状態異常(effective_value が状態異常ID)
	}

	//! アイテムパネルの表示レベル
	public class CellType
	{
		public const int CELLTYE_LEVEL_LOW = 1;
		public const int CELLTYE_LEVEL_MIDDLE1 = 2;
		public const int CELLTYE_LEVEL_MIDDLE2 = 3;
		public const int CELLTYE_LEVEL_STANDARD = 4;
		public const int CELLTYE_LEVEL_MIDDLE3 = 5;
		public const int CELLTYE_LEVEL_HIGH = 6;
		public const int CELLTYE_LEVEL_HIGHEST = 7;
	}

	//! フレンド状態 : ServerDataDefine.FRIEND_STATE と同じ値
	public class FRIEND_STATUS_LABEL
	{
		public const int FRIEND = 0;			// フレンド成立状態
		public const int WAIT_FRIEND = 1;		// 未承認状態
		public const int REQUEST = 2;			// 申請中
		public const int NOT_REQUEST = 3;		// 未申請
		public const int LIVAL_FRIEND = 4;		// 有効なライバルのフレンド
	}

	//! ガチャのタブ : MasterDataGacha.tab_num
	public class GACHA_CATEGORY
	{
		public const int SCRATCH = 1;
		public const int PLATINUM = 2;
		public const int GOLD = 3;
	}

	//! ログインボーナスの種類 : ServerDataDefine.LOGINBONUS_KIND と同じ値
	public class LOGINBONUS_TYPE
	{
		public const int NONE = 0;
		public const int MONEY = 1;
		public const int SKILLPOINT = 2;
		public const int CBCOIN1 = 3;
		public const int CBCOIN3 = 5;
		public const int CHARA = 7;
	}

	//! ログインボーナスの区分 : ServerDataDefine.LOGINBONUS_TYPE と同じ値
	public class LOGINBONUS_BONUS_TYPE
	{
		public const int TOTAL = 0;
		public const int INTERVAL1 = 1;
	}

	//! プレゼント種類 : ServerDataDefine.PRESENT_TYPE と同じ値
	public class PRESENT_TYPE
	{
		public const int NONE = 0;
		public const int COIN = 1;
		public const int FRIENDPOINT = 2;
		public const int ITEM_01 = 3;
		public const int ITEM_02 = 4;
		public const int ITEM_03 = 5;
		public const int CHARA = 7;
		public const int ITEM_04 = 8;
	}

	//! クエスト挑戦条件の固定ユニット : 0 は固定無し
	public class QUEST_REQUIREMENT_FIX_UNIT_ENABLE
	{
		public const int FORCE = 1;			// 指定ユニットで固定
		public const int FORCE_NOT = 2;		// 空きで固定
		public const int NOT_EDIT = 3;		// 編集不可
	}

	//! リーダースキル種類 : 1,2 は汎用
	public class SkillLeaderType
	{
		public const int ENUM_SKILL_LEADER_TYPE_POINT = 3;
		public const int ENUM_SKILL_LEADER_TYPE_GOLD = 4;
		public const int ENUM_SKILL_LEADER_TYPE_GETTIME = 5;
		public const int ENUM_SKILL_LEADER_TYPE_REDUCE_HP = 6;
		public const int ENUM_SKILL_LEADER_TYPE_BATTLE_FIELD_PANEL = 7;	// バトル開始時に全てブーストパネル
	}

	//! アクティブスキル種類 : MasterDataSkillActive.skill_type
	public class SkillType
	{
		public const int ENUM_SKILL_TYPE_ACT_ATK = 1;
		public const int ENUM_SKILL_TYPE_ACT_ATK_ACTIVE = 2;
		public const int ENUM_SKILL_TYPE_ACT_BUF = 3;
		public const int ENUM_SKILL_TYPE_ACT_DEBUF = 4;
		public const int ENUM_SKILL_TYPE_ACT_HEAL = 5;
		public const int ENUM_SKILL_TYPE_ACT_HEAL_ACTIVE = 6;
		public const int ENUM_SKILL_TYPE_ACT_DEBUF_ACTIVE = 7;
	}

	//! ユニットのリンク状態 : ServerDataDefine.LINK_INFO と同じ値
	public class UNIT_LINK_TYPE
	{
		public const int NONE = 0;
		public const int SUPPORT = 1;			// リンク元
		public const int FRIEND_SUPPORT = 2;	// リンク先
	}
}
