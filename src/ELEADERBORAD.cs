using UnityEngine;

// ============================================================================ //
//!  リーダーボード登録ID

public enum	ELEADERBORAD
{
	/// <summary>
	/// Values are explicit and must not shift, since each names a leaderboard.
	/// </summary>
	eINFINITY_DUNGEON_LV0          = 0,         //! 無限迷宮Lv0 のリーダーボードID
	eINFINITY_DUNGEON_LV1          = 1,         //! 無限迷宮Lv1 のリーダーボードID
	eINFINITY_DUNGEON_LV2          = 2,         //! 無限迷宮Lv2 のリーダーボードID
	eINFINITY_DUNGEON_LV3          = 3,         //! 無限迷宮Lv3 のリーダーボードID
	eINFINITY_DUNGEON_LV4          = 4,         //! 無限迷宮Lv4 のリーダーボードID
	/// <summary>
	/// Each clear-turn entry is its level plus 5, e.g. LV2 is 2 and CLEAR_TURN_LV2 is 7.
	/// </summary>
	eINFINITY_DUNGEON_CLEAR_TURN_LV0 = 5,         //! 無限迷宮ClearTurn のLv0リーダーボードID
	eINFINITY_DUNGEON_CLEAR_TURN_LV1 = 6,         //! 無限迷宮ClearTurn のLv1リーダーボードID
	eINFINITY_DUNGEON_CLEAR_TURN_LV2 = 7,         //! 無限迷宮ClearTurn のLv2リーダーボードID
	eINFINITY_DUNGEON_CLEAR_TURN_LV3 = 8,         //! 無限迷宮ClearTurn のLv3リーダーボードID
	eINFINITY_DUNGEON_CLEAR_TURN_LV4 = 9,         //! 無限迷宮ClearTurn のLv4リーダーボードID
    
    // iOS GameCenterリーダーボードID固定部分取得用
    eCLEAR_AREA_COUNT       = 10,
    
    // 累積ダメージ数
    eTOTAL_DAMAGE           = 11,
}
