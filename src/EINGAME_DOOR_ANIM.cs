/*
 * Door animation indices 0 to 3, with the boss opening last as 3.
 */
using UnityEngine;

public enum	EINGAME_DOOR_ANIM
{
	eINGAME_DOOR_ANIM_OPEN		= 0,
	eINGAME_DOOR_ANIM_TATAKI		,
	eINGAME_DOOR_ANIM_CLOSE			,
	eINGAME_DOOR_ANIM_OPEN_BOSS		,
}
