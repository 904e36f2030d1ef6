/*
 * Byte-sized patch update request steps from NONE at 0 to TOTITLE at 4; MAX is 5.
 */
using UnityEngine;

public enum EMAINMENU_PATCHUPDATE_REQ : byte
{
	NONE     	= 0,
	REQUEST,
	WAIT,	
	CHECK,
	TOTITLE,

	MAX,
}
