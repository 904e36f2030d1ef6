using UnityEngine;

//! パッシブスキルの種類：MasterDataSkillPassive.skill_type（効果の値は skill_param_00～15）
public enum ESKILLPASSIVE_KIND
{
	/// <summary>
	/// Each value is read from skill_type, so new kinds go at the end; inserting one shifts every
	/// later number, for example BATTLE_FIELD_PANEL is 22.
	/// </summary>
	NONE = 0,
	HEAL_MOVE,				//!< 移動後HP回復
	HEAL_BATTLE,			//!< バトル後HP回復
	FIX_HAND,				//!< 手札固定
	DMG_ADD_FLOOR,			//!< 階層でダメージUP
	DMG_ADD_ELEM_COUNT,		//!< 属性数でダメージUP
	DMG_ADD_HAND_COUNT,		//!< 手札数でダメージUP
	DMG_ADD_EXTRA,			//!< 追加ダメージ
	DMG_REDUCE_FULL_HP,		//!< HP満タン時ダメージ軽減
	FOLLOW_ATK,				//!< 追撃
	HAND_CARD_BAIR,			//!< 手札バリア
	HAND_CARD_HEAL_HP,		//!< 手札でHP回復
	HAND_ELEM_RATE,			//!< 手札の属性出現率
	HAND_STATUS_AILMENT,	//!< 手札で状態異常
	BATTLE_END_COUNT,		//!< バトル終了時
	ESCAPE_UP,				//!< 逃走
	FUNBARI,				//!< 踏ん張り
	ELEMENT_ATK_ALL,		//!< 属性固定攻撃
	ELEMENT_DAMECUT_ALL,	//!< 属性ダメージカット
	KIND_ATK_ALL,			//!< 種族攻撃
	MEDICINE_RETENTION,		//!< 薬草保持
	PERPET_SKILL,			//!< ペルペトスキル
	BATTLE_FIELD_PANEL,		//!< バトル開始時にブーストパネル
}
