/*
 * Dialog modes in order from disabled through open request, open, stay, close request and close.
 */
using UnityEngine;

public enum	EDIALOG_MODE
{
	eDIALOG_MODE_DISABLE = 0,	
	eDIALOG_MODE_OPEN_REQ,		//! 外部よりくる。
	eDIALOG_MODE_OPEN,
	eDIALOG_MODE_STAY,
	eDIALOG_MODE_CLOSE_REQ,		
	eDIALOG_MODE_CLOSE,
}
