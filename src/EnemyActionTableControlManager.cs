/*
 * Keeps a fixed pool of enemy action table controls and hands out one per enemy ID. Start
 * allocates all slots; until it runs the array is null, so lookups return null and registration
 * fails. Registering takes the first slot that is not in use, clears it and runs Setup with the
 * ID, while removing clears the slot found for that ID. Lookups scan the slots in order and match
 * only in-use ones by enemy ID. The static methods reach the same operations through the singleton
 * instance and return false, null or nothing when there is none.
 */
using UnityEngine;

public class EnemyActionTableControlManager : Singleton<EnemyActionTableControlManager>
{
  protected override void Start()
  {
    base.Start();
    this.m_EnemyActionControl = new EnemyActionTableControl[this.CONTROL_ENEMY_MAX];
    for (int index = this.CONTROL_ENEMY_MIN; index < this.CONTROL_ENEMY_MAX; ++index)
      this.m_EnemyActionControl[index] = new EnemyActionTableControl();
  }

  public bool RegisterEnemyActionControl(int enemyID)
  {
    // An ID already held by an in-use slot is refused, so each ID maps to at most one slot.
    if (this.GetEnemyActionControl(enemyID) != null)
      return false;
    int blankControl = this.GetBlankControl();
    // With all 16 slots in use the pool is full and registration fails.
    if (blankControl == this.UNUSE_CONTROL_ID)
      return false;
    this.m_EnemyActionControl[blankControl].Clear();
    // A false result from Setup makes the whole registration fail.
    if (!this.m_EnemyActionControl[blankControl].Setup(enemyID))
      return false;
    return true;
  }

  public void RemoveEnemyActionControl(int enemyID)
  {
    EnemyActionTableControl actionControl = this.GetEnemyActionControl(enemyID);
    if (actionControl == null)
      return;
    actionControl.Clear();
  }

  public void RemoveEnemyActionControlAll()
  {
    if (this.m_EnemyActionControl == null)
      return;
    for (int index = this.CONTROL_ENEMY_MIN; index < this.CONTROL_ENEMY_MAX; ++index)
    {
      if (this.m_EnemyActionControl[index] != null)
        this.m_EnemyActionControl[index].Clear();
    }
  }

  public EnemyActionTableControl GetEnemyActionControl(int enemyID)
  {
    EnemyActionTableControl actionTableControl = (EnemyActionTableControl) null;
    if (this.m_EnemyActionControl == null)
      return actionTableControl;
    for (int index = this.CONTROL_ENEMY_MIN; index < this.CONTROL_ENEMY_MAX; ++index)
    {
      // Slots not in use are skipped even if they still hold this ID, so only active controls are
      // returned.
      if (this.m_EnemyActionControl[index] != null && this.m_EnemyActionControl[index].isUsing() && this.m_EnemyActionControl[index].m_EnemyID == enemyID)
      {
        actionTableControl = this.m_EnemyActionControl[index];
        break;
      }
    }
    return actionTableControl;
  }

  private int GetBlankControl()
  {
    int num = this.UNUSE_CONTROL_ID;
    if (this.m_EnemyActionControl == null)
      return num;
    for (int index = this.CONTROL_ENEMY_MIN; index < this.CONTROL_ENEMY_MAX; ++index)
    {
      if (this.m_EnemyActionControl[index] != null && !this.m_EnemyActionControl[index].isUsing())
      {
        this.m_EnemyActionControl[index].Clear();
        num = index;
        break;
      }
    }
    return num;
  }

  public static bool RegisterActCtrl(int enemyID)
  {
    EnemyActionTableControlManager instance = Singleton<EnemyActionTableControlManager>.Instance;
    // The cast to UnityEngine.Object uses Unity's equality, which also counts a destroyed instance
    // as null.
    if ((Object) instance == (Object) null || !instance.RegisterEnemyActionControl(enemyID))
      return false;
    return true;
  }

  public static EnemyActionTableControl GetEnemyActCtlr(int enemyID)
  {
    EnemyActionTableControlManager instance = Singleton<EnemyActionTableControlManager>.Instance;
    if ((Object) instance == (Object) null)
      return (EnemyActionTableControl) null;
    return instance.GetEnemyActionControl(enemyID);
  }

  public static void RemoveActCtrl(int enemyID)
  {
    EnemyActionTableControlManager instance = Singleton<EnemyActionTableControlManager>.Instance;
    if ((Object) instance == (Object) null)
      return;
    instance.RemoveEnemyActionControl(enemyID);
  }

  public static void RemoveActCtrlAll()
  {
    EnemyActionTableControlManager instance = Singleton<EnemyActionTableControlManager>.Instance;
    if ((Object) instance == (Object) null)
      return;
    instance.RemoveEnemyActionControlAll();
  }

  /// <summary>
  /// Returned by the slot search when no free slot exists; valid slots run from index 0 up to, but
  /// not including, 16.
  /// </summary>
  public readonly int UNUSE_CONTROL_ID = -1;
  private readonly int CONTROL_ENEMY_MIN;
  private readonly int CONTROL_ENEMY_MAX = 16;
  private EnemyActionTableControl[] m_EnemyActionControl;
}
