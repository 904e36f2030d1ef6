/*
 * Enumerates twenty preset IDs; eSP_MAX equals their count, 20, and eSP_INIT aliases eSP_00.
 */
using UnityEngine;

/// <summary>
/// シーンプリセット系定義(シーンスケジュールリストで使用予定).
/// </summary>
public enum ESP_ID {
	eSP_00,
	eSP_01,
	eSP_02,
	eSP_03,
	eSP_04,
	eSP_05,
	eSP_06,
	eSP_07,
	eSP_08,
	eSP_09,
	eSP_10,
	eSP_11,
	eSP_12,
	eSP_13,
	eSP_14,
	eSP_15,
	eSP_16,
	eSP_17,
	eSP_18,
	eSP_19,
	eSP_MAX,

	eSP_INIT = eSP_00,
};
