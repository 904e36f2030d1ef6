/*
 * Serializable purchase-state enum with five values, numbered 0 through 4.
 */
using UnityEngine;

[System.Serializable]
public enum EVENT_PRODUCT_PURCHACE_STATE
{
	NONE = 0,
	ZIZEN,
	STORE,
	YAMETA,
	KANRYOU,
}
