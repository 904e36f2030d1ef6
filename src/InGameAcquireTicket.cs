/*
 * Tickets gained in a quest, with the floor they came from.
 */
using UnityEngine;

//! クエスト中に獲得したチケット
[System.Serializable]
public class InGameAcquireTicket
{
	public int	m_TicketValue	= 0;		// 獲得数
	public int	m_TicketFloor	= -1;		// 獲得階層（-1:未使用）
}
