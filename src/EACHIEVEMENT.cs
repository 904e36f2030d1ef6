/*
 * Achievement IDs with fixed values from 0 to 17: five eHANDS tiers, eight eCOLLECT tiers, then
 * five eINFINITY_DUNGEON levels. Every value is written out, so reordering lines keeps the
 * numbers.
 */
using UnityEngine;

public enum EACHIEVEMENT
{
	eHANDS_05               = 0,
	eHANDS_10               = 1,
	eHANDS_15               = 2,
	eHANDS_20               = 3,
	eHANDS_25               = 4,
	eCOLLECT_010            = 5,
	eCOLLECT_050            = 6,
	eCOLLECT_100            = 7,
	eCOLLECT_150            = 8,
	eCOLLECT_200            = 9,
	eCOLLECT_250            = 10,
	eCOLLECT_300            = 11,
	eCOLLECT_350            = 12,

	eINFINITY_DUNGEON_LV0   = 13,
	eINFINITY_DUNGEON_LV1   = 14,
	eINFINITY_DUNGEON_LV2   = 15,
	eINFINITY_DUNGEON_LV3   = 16,
	eINFINITY_DUNGEON_LV4   = 17,
}
