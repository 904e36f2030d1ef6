/*
 * Dialog layout kinds numbered 0 to 6; TYPE_MAX equals 7, the count.
 */
using UnityEngine;

public enum	DIALOG_TYPE
{
	TYPE_EMPTY					= 0,
	TYPE_2BTN					,
	TYPE_INGAME_SHOP_AGE_CHK	,
	TYPE_INGAME_SHOP_SELECT		,
	TYPE_MULTI					,
	TYPE_FRIEND					,
	TYPE_UNIT					,

	TYPE_MAX					,
}
