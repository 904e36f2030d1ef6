/// <summary>
/// Holds the outcome flags and amounts for one cell's activity as plain public fields. Clear sets
/// every flag to false and every amount to zero, except m_CellIndex, which it sets to -1.
/// </summary>
public struct CellActivityParam
{
    public bool m_AcquireKey;
    public bool m_Camerashake;
    public bool m_RandMove;
    public bool m_ClrMove;
    public bool m_BackMove;
    public bool m_PitFall;
    public bool m_Teleport;
    public bool m_Restart;
    public bool m_Poison;
    public uint m_Dark;
    public int  m_Damage;
    public int  m_DamageSP;
    public int  m_RecoveryHP;
    public int m_RecoverySP;
    public int m_AddMoney;
    public int m_DelMoney;
    public int m_DelMoneyRate;
    public int m_AddTicket;
    public int m_CellIndex;
    public int m_StatusAilmentID;

    public void Clear()
    {
        m_AcquireKey = false;
        m_Camerashake = false;
        m_RandMove = false;
        m_ClrMove = false;
        m_BackMove = false;
        m_PitFall = false;
        m_Teleport = false;
        m_Restart = false;
        m_Poison = false;
        m_Dark = 0;
        m_Damage = 0;
        m_DamageSP = 0;
        m_RecoveryHP = 0;
        m_RecoverySP = 0;
        m_AddMoney = 0;
        m_DelMoney = 0;
        m_DelMoneyRate = 0;
        m_AddTicket = 0;
        // -1 marks "no cell". Zero could not serve for this, since 0 is a valid cell index.
        m_CellIndex = -1;
        m_StatusAilmentID = 0;
    }
}
