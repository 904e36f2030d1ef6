/*
 * Holds one queued battle from a quest build: the flags and turn offset it was queued with, plus
 * the server packets it came from. The chain properties read the battle packet and give 0 when it
 * is null, and isChainNextBattle is true for any nonzero chain id.
 */
using UnityEngine;

//==============================================
// バトルリクエスト：クエストビルドのバトル１件分
//==============================================
public class BattleReq
{
	public bool		m_BattleEnemyBoss;			// ボス戦
	public bool		m_BattleEnemyChain;			// 連戦で発生したバトル
	public int		m_BattleTurnOffset;			// 敵ターンの補正（0:通常 1:先手必勝 -1:バックアタック）
	public int		m_BattleUniqueID;			// リクエストID
	public bool		m_BattleRequestAttached;	// BattleManager に渡し済み

	public ServerDataDefine.PacketStructQuestBuild			m_QuestBuild;
	public ServerDataDefine.PacketStructQuestBuildBattle	m_QuestBuildBattle;

	public bool isBoss	{ get { return m_BattleEnemyBoss; } }
	public bool isChain	{ get { return m_BattleEnemyChain; } }

	//! 連戦先バトルの unique_id（0:なし）
	public int chainNextBattle
	{
		get { return ( m_QuestBuildBattle != null ) ? m_QuestBuildBattle.chain : 0; }
	}

	public int chainNextBattleTurnOffset
	{
		get { return ( m_QuestBuildBattle != null ) ? m_QuestBuildBattle.chain_turn_offset : 0; }
	}

	public bool isChainNextBattle
	{
		get { return chainNextBattle != 0; }
	}

	public void SetupBattleReq( int nTurnOffset, bool bBoss, int nUniqueID, bool bChain, bool bAttached,
								ServerDataDefine.PacketStructQuestBuild cQuestBuild,
								ServerDataDefine.PacketStructQuestBuildBattle cQuestBuildBattle )
	{
		m_BattleTurnOffset		= nTurnOffset;
		m_BattleEnemyBoss		= bBoss;
		m_BattleUniqueID		= nUniqueID;
		m_BattleEnemyChain		= bChain;
		// SetupBattleReq overwrites every field, so a reused instance keeps nothing from its
		// previous battle.
		m_BattleRequestAttached	= bAttached;
		m_QuestBuild			= cQuestBuild;
		m_QuestBuildBattle		= cQuestBuildBattle;
	}
}
