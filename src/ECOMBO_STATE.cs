/*
 * Combo states in order: none 0, in 1, idle 2, out 3.
 */
using UnityEngine;

public enum	ECOMBO_STATE
{
	eNONE				= 0,
	eIN					    ,
	eIDLE				    ,
	eOUT				    ,
}
