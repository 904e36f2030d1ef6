/*
 * Caution levels; eCAUTION_MIN and eCAUTION_NONE share 0, so blue is 1 and eCAUTION_MAX is 5.
 */
using UnityEngine;

public enum	ECAUTION_LEVEL
{
	eCAUTION_MIN         = 0,
	eCAUTION_NONE        = 0,	//! 画面アウト。
	eCAUTION_BLUE            ,	//! phase.
	eCAUTION_YELLOW          ,	//! phase.
	eCAUTION_RED             ,	//! draw.
	eCAUTION_ATTACK          ,	//! draw.
	eCAUTION_MAX		     ,
}
