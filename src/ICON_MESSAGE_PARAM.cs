/*
 * Enumerates six message parameter kinds, valued 0 to 5 from LEVEL.
 */
using UnityEngine;

//アイコンタップして表示するメッセージで使用する内容の種類.
public enum ICON_MESSAGE_PARAM
{
	LEVEL		= 0,
	PLUS,
	ID,
	RANK,
	STATUS_ATK,
	STATUS_HP
};
