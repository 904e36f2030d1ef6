/*
 * Chooses whether passive healing is a rate or fixed amount.
 */
using UnityEngine;

//! パッシブスキルの回復量：最大HPの割合か、固定値か
public enum ESKILLPASSIVE_HEAL_TYPE
{
	RATE = 0,
	VALUE,
}
