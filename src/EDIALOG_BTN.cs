/*
 * Dialog button IDs stored as a byte; RET is 7, after six numbered buttons.
 */
using UnityEngine;

public enum	EDIALOG_BTN : byte
{
	eDIALOG_BTN_NONE			= 0,
	eDIALOG_BTN_01				= 1,
	eDIALOG_BTN_02				= 2,
	eDIALOG_BTN_03				= 3,
	eDIALOG_BTN_04				= 4,
	eDIALOG_BTN_05				= 5,
    eDIALOG_BTN_06              = 6,
	eDIALOG_BTN_RET				= 7,
}
