/*
 * Side that takes damage: player 0, enemy 1, with MAX giving the count 2.
 */
using UnityEngine;

public enum	EDAMAGE_SIDE
{
	eDAMAGE_SIDE_PLAYER = 0,
	eDAMAGE_SIDE_ENEMY      ,
	eDAMAGE_SIDE_MAX        ,
}
