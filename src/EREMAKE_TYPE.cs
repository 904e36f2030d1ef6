/*
 * Whether a hand remake fixes or randomizes unspecified elements.
 */
using UnityEngine;

//! 手札変化の種類（指定の無い属性をどうするか）
public enum EREMAKE_TYPE
{
	FIX = 0,
	RANDOM,
}
