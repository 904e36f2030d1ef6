/*
 * Damage kinds numbered 0 to 4; eDAMAGE_TYPE_MAX is 5 and serves as the entry count.
 */
using UnityEngine;

//! 同じ効果のテーブルがあるので追加する場合はenumBattleEffTableも更新すること。
public enum	EDAMAGE_TYPE
{
	eDAMAGE_TYPE_NORMAL          = 0,	// 通常。
	eDAMAGE_TYPE_WEEK                ,  // 弱点
	eDAMAGE_TYPE_GUARD               ,  // ガード.
	eDAMAGE_TYPE_HEAL                ,	// 回復。
	eDAMAGE_TYPE_CRITICAL            ,	// クリティカル.

	eDAMAGE_TYPE_MAX                 ,
};
