/*
 * Keeps what is gained during one quest in three fixed pools of ACQUIRE_MAX slots (money per
 * floor, units, tickets), together with the clear, retire and experience results. Awake fills
 * every slot with a fresh record, so the Add, Get and Clr methods can read any slot's fields
 * directly. ClrAcquireFloor empties one floor's gains when that floor is replayed, and
 * ClrAcquireQuest empties all of them. A money or ticket slot with a negative floor, and a unit
 * slot with ID 0, counts as unused.
 */
using UnityEngine;

//==============================================
// クエスト進行情報：獲得したお金・ユニット・チケットとクエストの結果
//==============================================
public class InGameQuestData : Singleton<InGameQuestData>
{
	public const int ACQUIRE_MAX = 100;		// SceneGoesParamToGameMainRestore の保存枠と同数

	[HideInInspector]
	public InGameAcquireMoney[]		m_AcquireMoney	= new InGameAcquireMoney[ACQUIRE_MAX];		// 獲得お金（階層毎）
	[HideInInspector]
	public InGameAcquireUnit[]		m_AcquireUnit	= new InGameAcquireUnit[ACQUIRE_MAX];		// 獲得ユニット
	[HideInInspector]
	public InGameAcquireTicket[]	m_AcquireTicket	= new InGameAcquireTicket[ACQUIRE_MAX];		// 獲得チケット

	[HideInInspector]
	public bool		m_InGameClear;			// クエストクリア
	[HideInInspector]
	public bool		m_InGameRetire;			// クエストリタイア
	[HideInInspector]
	public uint		m_InGameEXP;			// クリア時の獲得経験値

	protected override void Awake()
	{
		base.Awake();
		// Slots must be filled here before any Add or Get call, since those read the fields of
		// every element.
		ClrAcquireQuest();
	}

	//! クエスト開始
	public void QuestSetup( uint missionID )
	{
		m_InGameClear	= false;
		m_InGameRetire	= false;
		m_InGameEXP		= 0;

		// If the quest is not found, or its clear_exp is zero or less, the EXP stays 0.
		MasterDataQuest cQuest = MasterDataUtil.GetQuestParamFromID( missionID );
		if( cQuest != null && cQuest.clear_exp > 0 )
		{
			m_InGameEXP = (uint)cQuest.clear_exp;
		}
	}

	//! クエスト進行状況をクリア状態へ
	public void QuestComplete()
	{
		m_InGameClear = true;
	}

	//! クエスト進行状況のリセット（階層のやり直し）
	public void QuestClear()
	{
		m_InGameClear	= false;
		m_InGameRetire	= false;
	}

	//! リタイア
	public void QuestRetire()
	{
		m_InGameClear	= false;
		m_InGameRetire	= true;
	}

	//---------------------------------------------- お金
	public void AddAcquireMoneyParam( int add, int floor )
	{
		// Index of the first unused slot (negative floor), used only when no slot already holds
		// this floor.
		int nFree = -1;
		for( int i = 0; i < m_AcquireMoney.Length; i++ )
		{
			if( m_AcquireMoney[i].m_MoneyFloor == floor )
			{
				m_AcquireMoney[i].m_MoneyValue += add;
				// A floor already recorded accepts negative amounts but never goes below 0: 50
				// with add -80 becomes 0.
				if( m_AcquireMoney[i].m_MoneyValue < 0 ) m_AcquireMoney[i].m_MoneyValue = 0;
				return;
			}
			if( nFree < 0 && m_AcquireMoney[i].m_MoneyFloor < 0 ) nFree = i;
		}
		// A new floor is recorded only for a positive amount and only if a free slot exists;
		// otherwise the call has no effect.
		if( nFree < 0 || add <= 0 ) return;

		m_AcquireMoney[nFree].m_MoneyFloor = floor;
		m_AcquireMoney[nFree].m_MoneyValue = add;
	}

	public void ClrAcquireMoneyParam()
	{
		for( int i = 0; i < m_AcquireMoney.Length; i++ ) m_AcquireMoney[i] = new InGameAcquireMoney();
	}

	public uint GetAcquireMoneyTotal()
	{
		uint total = 0;
		for( int i = 0; i < m_AcquireMoney.Length; i++ )
		{
			// Unused slots and slots clamped to 0 add nothing.
			if( m_AcquireMoney[i].m_MoneyFloor < 0 || m_AcquireMoney[i].m_MoneyValue <= 0 ) continue;
			total += (uint)m_AcquireMoney[i].m_MoneyValue;
		}
		return total;
	}

	public uint GetAcquireMoneyTotalFloor( int floor )
	{
		for( int i = 0; i < m_AcquireMoney.Length; i++ )
		{
			if( m_AcquireMoney[i].m_MoneyFloor == floor && m_AcquireMoney[i].m_MoneyValue > 0 ) return (uint)m_AcquireMoney[i].m_MoneyValue;
		}
		return 0;
	}

	//---------------------------------------------- ユニット
	public bool AddAcquireUnitParam( uint unitID, int sessionID, int floor, int plusPow, int plusHP )
	{
		for( int i = 0; i < m_AcquireUnit.Length; i++ )
		{
			// Takes the first slot with ID 0, and the unit starts at level 1; returns false and
			// records nothing when all ACQUIRE_MAX slots are taken.
			if( m_AcquireUnit[i].m_UnitID != 0 ) continue;

			m_AcquireUnit[i].m_UnitID		= unitID;
			m_AcquireUnit[i].m_UnitLevel	= 1;
			m_AcquireUnit[i].m_UnitFloor	= floor;
			m_AcquireUnit[i].m_UnitAddPow	= plusPow;
			m_AcquireUnit[i].m_UnitAddHP	= plusHP;
			return true;
		}
		return false;
	}

	public void ClrAcquireUnitParam()
	{
		for( int i = 0; i < m_AcquireUnit.Length; i++ ) m_AcquireUnit[i] = new InGameAcquireUnit();
	}

	public uint GetAcquireUnitTotal()
	{
		uint total = 0;
		for( int i = 0; i < m_AcquireUnit.Length; i++ )
		{
			if( m_AcquireUnit[i].m_UnitID != 0 ) total++;
		}
		return total;
	}

	//---------------------------------------------- チケット
	public bool AddAcquireTicket( int floor, int value )
	{
		for( int i = 0; i < m_AcquireTicket.Length; i++ )
		{
			// Free ticket slots are those with a negative floor; the value is stored as given, and
			// several slots may hold the same floor.
			if( m_AcquireTicket[i].m_TicketFloor >= 0 ) continue;

			m_AcquireTicket[i].m_TicketFloor = floor;
			m_AcquireTicket[i].m_TicketValue = value;
			return true;
		}
		return false;
	}

	public void DelAcquireTicketFloor( int floor )
	{
		for( int i = 0; i < m_AcquireTicket.Length; i++ )
		{
			if( m_AcquireTicket[i].m_TicketFloor == floor ) m_AcquireTicket[i] = new InGameAcquireTicket();
		}
	}

	public int GetAcquireTicketTotal()
	{
		int total = 0;
		for( int i = 0; i < m_AcquireTicket.Length; i++ )
		{
			// Sums the value of every used slot, so a floor with several tickets counts each one.
			if( m_AcquireTicket[i].m_TicketFloor >= 0 ) total += m_AcquireTicket[i].m_TicketValue;
		}
		return total;
	}

	//---------------------------------------------- まとめて削除
	//! 指定階層で獲得したものを削除（階層のやり直し）
	public void ClrAcquireFloor( int floor )
	{
		// Uses ACQUIRE_MAX to index both arrays, so both must keep that length.
		for( int i = 0; i < ACQUIRE_MAX; i++ )
		{
			if( m_AcquireMoney[i].m_MoneyFloor == floor ) m_AcquireMoney[i] = new InGameAcquireMoney();
			if( m_AcquireUnit[i].m_UnitID != 0 && m_AcquireUnit[i].m_UnitFloor == floor ) m_AcquireUnit[i] = new InGameAcquireUnit();
		}
		// Tickets go through DelAcquireTicketFloor, which clears every slot for that floor.
		DelAcquireTicketFloor( floor );
	}

	//! クエストで獲得したものを全て削除
	public void ClrAcquireQuest()
	{
		ClrAcquireMoneyParam();
		ClrAcquireUnitParam();
		for( int i = 0; i < m_AcquireTicket.Length; i++ ) m_AcquireTicket[i] = new InGameAcquireTicket();
	}
}
