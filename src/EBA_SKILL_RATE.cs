using UnityEngine;

//! 割合ダメージの基準（RATE_DAMAGE の skill_param1）
public enum EBA_SKILL_RATE
{
	HP_NOW = 0,
	HP_MAX,
}
