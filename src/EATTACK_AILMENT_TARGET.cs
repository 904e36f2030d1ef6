/*
 * Targets of an enemy action's status ailment, numbered from 0.
 */
using UnityEngine;

//! 敵行動の状態異常の対象（MasterDataEnemyActionParam.status_ailment_target）
public enum EATTACK_AILMENT_TARGET
{
	NONE = 0,
	SELF,
	ONE,
	LEADER,
	ALLY,
	ALL,
}
