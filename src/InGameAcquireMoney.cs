/*
 * Money gained in a quest, with the floor it came from.
 */
using UnityEngine;

//! クエスト中に獲得したお金（階層毎）
[System.Serializable]
public class InGameAcquireMoney
{
	public int	m_MoneyValue	= 0;		// 獲得額
	public int	m_MoneyFloor	= -1;		// 獲得階層（-1:未使用）
}
