/*
 * Keeps battle requests in first-in first-out order. BattleRequestAdd appends a request,
 * GetBattleRequest peeks at the oldest without removing it, and ErsBattleRequest removes it, so
 * callers peek, process and then erase.
 */
using UnityEngine;
using System.Collections.Generic;

//==============================================
// バトルリクエスト管理：先に積んだものから処理する
//==============================================
public class BattleReqManager : Singleton<BattleReqManager>
{
	private List<BattleReq>	m_BattleRequest = new List<BattleReq>();

	public bool BattleRequestAdd( ServerDataDefine.PacketStructQuestBuild cQuestBuild,
								  ServerDataDefine.PacketStructQuestBuildBattle cQuestBuildBattle,
								  bool bBoss, bool bChain, int nTurnOffset )
	{
		// A request that lacks either packet is refused with false, and nothing is queued.
		if( cQuestBuild == null || cQuestBuildBattle == null )
		{
			return false;
		}

		BattleReq cReq = new BattleReq();
		// The request id is copied from the battle packet's unique_id, and the request starts as
		// not yet attached.
		cReq.SetupBattleReq( nTurnOffset, bBoss, cQuestBuildBattle.unique_id, bChain, false, cQuestBuild, cQuestBuildBattle );
		m_BattleRequest.Add( cReq );
		return true;
	}

	public void BattleRequestClear()
	{
		m_BattleRequest.Clear();
	}

	public bool ChkBattleRequest()
	{
		return m_BattleRequest.Count > 0;
	}

	public BattleReq GetBattleRequest()
	{
		return ( m_BattleRequest.Count > 0 ) ? m_BattleRequest[0] : null;
	}

	//! 先頭のリクエストを削除
	public bool ErsBattleRequest()
	{
		if( m_BattleRequest.Count <= 0 )
		{
			return false;
		}
		m_BattleRequest.RemoveAt( 0 );
		return true;
	}
}
