using UnityEngine;

//! 敵の回復行動の対象（RECOVERY の skill_param）
public enum EBA_SKILL_RECOVERY_TARGET
{
	NONE = 0,
	SELF,
	ALL_ALLY,
	PLAYER_ONE,
	PLAYER_ALL,
	ALL,
}
