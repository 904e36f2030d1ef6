using UnityEngine;

//! クエスト中に獲得したユニット
[System.Serializable]
public class InGameAcquireUnit
{
	public uint	m_UnitID		= 0;		// キャラID（0:未使用）
	public int	m_UnitLevel		= 0;		// レベル
	public int	m_UnitFloor		= -1;		// 獲得階層
	public int	m_UnitAddPow	= 0;		// ＋攻撃
	public int	m_UnitAddHP		= 0;		// ＋ＨＰ
}
