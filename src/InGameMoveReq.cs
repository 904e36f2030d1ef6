using UnityEngine;

//! マス目移動のリクエスト
[System.Serializable]
public class InGameMoveReq
{
	public int	m_MoveCellIndexX	= -1;	// 移動先マスX
	public int	m_MoveCellIndexZ	= -1;	// 移動先マスZ
	public int	m_MoveAction		= 0;	// 移動アクション（1:通常歩行）
	public bool	m_UseSP				= false;	// 移動でSPを消費するか
}
