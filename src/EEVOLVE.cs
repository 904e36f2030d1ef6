/*
 * Evolution presentation kind, read from a quest floor's evol_direct_type.
 */
using UnityEngine;

//! 進化演出の種類（MasterDataQuestFloor.evol_direct_type）
public enum EEVOLVE
{
	NONE = 0,
	NORMAL,
	TUTORIAL,
	DEBUG,
}
