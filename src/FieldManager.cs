/*
 * Builds a quest field from server build data and tracks progress on it. FieldManager turns each
 * panel entry after the first into a FieldFloor. Each FieldFloor fills its 25 FieldCell objects
 * from that panel's details. A cell keeps its display kind, event data, risk colour, unique ID and
 * an enable flag. Key counting and GetOpenedPanel both read cells whose flag is false. Floors also
 * carry key and boss progress flags, which the manager reads and writes by area index.
 * CreateFieldArea must run before those index-based accessors, because they read
 * m_FieldFloor.Length directly.
 */
using System;
using UnityEngine;

/// <summary>
/// One square of a floor. The constructor leaves both indices at -1 and every event value at zero,
/// and SetupCell then fills the rest from a panel detail.
/// </summary>
[Serializable]
public class FieldCell
{
    // 無色無臭/ヒント表示. 
    public const int CELL_DISPLAY_BLANK = 0;

    // ハートの欠片ヒント表示.
    public const int CELL_DISPLAY_EXPECT_1 = 1;
    // 毒ヒント表示.
    public const int CELL_DISPLAY_EXPECT_2 = 2;
    // 爆弾ヒント表示.
    public const int CELL_DISPLAY_EXPECT_3 = 3;
    // 宝ヒント表示.
    public const int CELL_DISPLAY_EXPECT_4 = 4;
    // 冒険者ヒント表示.
    public const int CELL_DISPLAY_EXPECT_5 = 5;
    // 落とし穴ヒント表示.
    public const int CELL_DISPLAY_EXPECT_6 = 6;
    // 警戒ヒント表示.
    public const int CELL_DISPLAY_ATENSION = 7;
    
    // 鍵ヒント（フェイク）表示.
    public const int CELL_DISPLAY_QUESTION_DUMMY = 8;
    // 鍵ヒント表示.
    public const int CELL_DISPLAY_QUESTION = 9;
    // 回復の泉ヒント表示.
    public const int CELL_DISPLAY_HEART = 10;

    //--------------------------------------
    // 構造体.
    //--------------------------------------
    // 個別設定.
    public int m_UniqueID = 0;                      // ユニークID.

    /// <summary>
    /// SetupCell never writes the X and Z indices, so they stay at -1 unless other code assigns
    /// them.
    /// </summary>
    public int m_CellIndexX;                        // カーソルに設定されるマスのインデックスX.
    public int m_CellIndexZ;                        // カーソルに設定されるマスのインデックスZ.

    // 初期設定.
    public int m_CellDisplay;                       // マスの"表示種類".
    /// <summary>
    /// The event type and its parameter are copied from the detail's type and type_unique.
    /// SetupCell zeroes the four numbered parameters instead of reading them.
    /// </summary>
    public int m_CellEventType;                     // マスの"イベントタイプ".
    public int m_CellEventParam;                    // マスの"イベントタイプ引数".
    public uint m_CellEventParam0;                  // マスの"イベントタイプ引数[0]".
    public uint m_CellEventParam1;                  // マスの"イベントタイプ引数[1]".
    public uint m_CellEventParam2;                  // マスの"イベントタイプ引数[2]".
    public uint m_CellEventParam3;                  // マスの"イベントタイプ引数[3]".

    /// <summary>
    /// Receives the panel detail's risk value.
    /// </summary>
    public int m_Color;

    /// <summary>
    /// Construction and SetupCell both set this to true, and DisableStartPoint clears it. Cells
    /// left at false are the ones GetFieldKey counts and GetOpenedPanel reports.
    /// </summary>
    private bool m_Enable = true;

    //--------------------------------------
    // クラス処理.
    //--------------------------------------
    /* コンストラクタ */
    public FieldCell()
    {
        m_UniqueID = 0;

        m_CellIndexX = -1;
        m_CellIndexZ = -1;
        m_CellEventType = 0;
        m_CellEventParam = 0;
        m_CellEventParam0 = 0;
        m_CellEventParam1 = 0;
        m_CellEventParam2 = 0;
        m_CellEventParam3 = 0;
        m_CellDisplay = 0;
        m_Color = 0;

        m_Enable = true;
    }

    public bool cellEnable
    {
        get { return m_Enable; }
        set { m_Enable = value; }
    }

    /// <summary>
    /// Returns false on a null detail and leaves the cell unchanged. Otherwise it overwrites every
    /// field except the indices and resets the enable flag, so setting up a disabled cell again
    /// re-enables it.
    /// </summary>
    public bool SetupCell(int uniqueID, ServerDataDefine.PacketStructQuestBuildPanelDetail panel_detail)
    {
        if (panel_detail == null)
        {
            return false;
        }

        m_UniqueID = uniqueID;
        m_CellEventType = panel_detail.type;
        m_CellEventParam = panel_detail.type_unique;
        m_CellEventParam0 = 0;
        m_CellEventParam1 = 0;
        m_CellEventParam2 = 0;
        m_CellEventParam3 = 0;

        // The star value becomes the display kind. Key counting compares this against
        // CELL_DISPLAY_QUESTION.
        m_CellDisplay = panel_detail.star;
        
        m_Color = panel_detail.risk;

        m_Enable = true;
        return true;
    }
}

//=========================================================
//=========================================================
public class FieldFloor
{
    // 1フロアあたりのマス数.
    private const int CELL_PER_FLOOR = 25;

    //--------------------------------------
    // 構造体.
    //--------------------------------------

    // 格子情報.
    private FieldCell[] m_Cells = null;

    // フロア.
    private int m_Floor = 0;

    /// <summary>
    /// ClearParam resets this flag together with m_BossStart and m_BossKill. It does not touch
    /// m_Boss or m_BossID.
    /// </summary>
    private bool m_GetKey = false;

    /// <summary>
    /// Taken from the build data's boss array for this floor, and m_Boss is true whenever it is
    /// non-zero.
    /// </summary>
    private int m_BossID = 0;
    private bool m_Boss = false;
    private bool m_BossStart = false;
    private bool m_BossKill = false;

    //--------------------------------------
    // クラス処理.
    //--------------------------------------
    /* コンストラクタ */
    public FieldFloor()
    {
        m_Floor = 0;
        m_Boss = false;

        ClearParam();

        // 格子情報生成.
        m_Cells = new FieldCell[CELL_PER_FLOOR];
        // Every slot gets a fresh cell here, so floors whose setup is skipped or fails still hold
        // default cells rather than nulls.
        for (int aCnt = 0; aCnt < m_Cells.Length; aCnt++)
        {
            m_Cells[aCnt] = new FieldCell();
        }
    }

    /* ゲッター */
    public int floor { get { return m_Floor; } }
    public bool getKey { get { return m_GetKey; } set { m_GetKey = value; } }
    public int bossID { get { return m_BossID; } }
    public bool boss { get { return m_Boss; } set { m_Boss = value; } }
    public bool bossStart { get { return m_BossStart; } set { m_BossStart = value; } }
    public bool bossKill { get { return m_BossKill; } set { m_BossKill = value; } }
    public FieldCell[] fieldCell { get { return m_Cells; } }
    
    /// <summary>
    /// Returns null for any index outside 0..24, for example -1 or 25.
    /// </summary>
    public FieldCell GetFieldCell(int cell_index)
    {
        if (m_Cells == null)
        {
            return null;
        }

        if ((cell_index < 0) || (cell_index >= (int)m_Cells.Length))
        {
            return null;
        }

        return m_Cells[cell_index];
    }

    /// <summary>
    /// param_floor indexes both the panel array and the boss array, so the boss array needs at
    /// least param_floor + 1 entries. If validation fails, the method returns false before touching
    /// any floor state.
    /// </summary>
    public bool SetupFloor(int param_floor, ServerDataDefine.PacketStructQuestBuild quest_build_param)
    {
        ServerDataDefine.PacketStructQuestBuildPanel panel = null;
        
        ServerDataDefine.PacketStructQuestBuildPanelDetail panel_detail = null;
 
        if (quest_build_param == null || 
            quest_build_param.panel == null)
        {
            return false;
        }

        if (param_floor < 0 || param_floor >= quest_build_param.panel.Length)
        {
            return false;
        }

        panel = quest_build_param.panel[param_floor];

        if (panel == null)
        {
            return false;
        }


        bool isSuccess = true;
        bool isRet = true;
        int uniqueID = 0;

        m_Floor = param_floor;
        m_BossID = quest_build_param.boss[m_Floor];
        m_Boss = m_BossID != 0;

        // Cell i is paired with panel_detail[i], so each panel needs at least 25 details.
        for (int aCellCnt = 0; aCellCnt < m_Cells.Length; aCellCnt++)
        {
            if (m_Cells[aCellCnt] == null)
            {
                continue;
            }

            panel_detail = panel.panel_detail[aCellCnt];
            
            // A null detail leaves that cell's previous contents in place and does not change the
            // return value.
            if (panel_detail == null)
            {
                continue;
            }

            uniqueID = panel.panel_detail[aCellCnt].unique_id;
            
            isRet = m_Cells[aCellCnt].SetupCell(uniqueID, panel_detail);
	
		    // One failing cell does not stop the loop. The remaining cells are still set up and
		    // only the overall result becomes false.
		    if (isRet == false)
		    {
			    isSuccess = false;
		    }
        }

        return isSuccess;
    }

    //
    // 経過報告用のパラメータクリア処理.
    //
    private void ClearParam()
    {
        this.m_GetKey      = false;
        this.m_BossStart   = false;
        this.m_BossKill    = false;
    }

    public void DisableStartPoint()
    {

        // The start point is index 22 of the 25 cells.
        int startCellIndex = CELL_PER_FLOOR - 3;

        if (m_Cells == null || m_Cells[startCellIndex] == null)
        {
            return;
        }

        m_Cells[startCellIndex].cellEnable = false;
    }

    /// <summary>
    /// True as soon as any key-display cell is still enabled, and false when every such cell is
    /// disabled or none exists.
    /// </summary>
    public bool ChkFieldKey()
    {
        if (m_Cells == null)
        {
            return false;
        }

        for (int cellCnt = 0; cellCnt < m_Cells.Length; cellCnt++)
        {
            if (m_Cells[cellCnt] == null)
            {
                continue;
            }

            if (m_Cells[cellCnt].m_CellDisplay != FieldCell.CELL_DISPLAY_QUESTION)
            {
                continue;
            }

            if (m_Cells[cellCnt].cellEnable == false)
            {
                continue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts disabled key-display cells. For example, with 3 key cells of which 1 is disabled,
    /// this returns 1, GetFieldKeyMax returns 3 and ChkFieldKey returns true.
    /// </summary>
    public int GetFieldKey()
    {
        if (m_Cells == null)
        {
            return 0;
        }

        int keyCount = 0;

        for (int cellCnt = 0; cellCnt < m_Cells.Length; cellCnt++)
        {
            if (m_Cells[cellCnt] == null)
            {
                continue;
            }

            if (m_Cells[cellCnt].m_CellDisplay != FieldCell.CELL_DISPLAY_QUESTION)
            {
                continue;
            }

            if (m_Cells[cellCnt].cellEnable == true)
            {
                continue;
            }

            keyCount++;
        }

        return keyCount;
    }

    /// <summary>
    /// Counts key-display cells whatever their enable flag, giving the total that GetFieldKey is
    /// measured against.
    /// </summary>
    public int GetFieldKeyMax()
    {
        if (m_Cells == null)
        {
            return 0;
        }

        int keyCount = 0;

        for (int cellCnt = 0; cellCnt < m_Cells.Length; cellCnt++)
        {
            if (m_Cells[cellCnt] == null)
            {
                continue;
            }

            if (m_Cells[cellCnt].m_CellDisplay != FieldCell.CELL_DISPLAY_QUESTION)
            {
                continue;
            }

            keyCount++;
        }

        return keyCount;
    }
}

//=========================================================
//=========================================================
public class FieldManager : Singleton<FieldManager>
{
    //--------------------------------------
    // 定数.
    //--------------------------------------
    public const int FIELD_DATA_DUMMY_ID = 0;           // 存在しないフィールドのID.

    //--------------------------------------
    // 構造体.
    //--------------------------------------

    // フィールド情報.
    public FieldFloor[] m_FieldFloor;

    /// <summary>
    /// Copied from the build data's floor_count on success. Nothing in this class reads it.
    /// </summary>
    public int m_FieldFloorCount = 0;

    /// <summary>
    /// Copied from the build data's under value. startFloor and floorUnder both expose it, and the
    /// display helpers subtract it.
    /// </summary>
    public int m_FieldFloorCountUnder = 0;

    //--------------------------------------
    // クラス処理.
    //--------------------------------------

    public FieldFloor[] fieldFloor { get { return m_FieldFloor; } }
    public int startFloor { get { return m_FieldFloorCountUnder; } }
    public int floorUnder { get { return m_FieldFloorCountUnder; } }

    /// <summary>
    /// Converts an internal floor number for display. For example, with under = 2, floor 5 is shown
    /// as 3.
    /// </summary>
    public int GetDisplayFloorCount(int floor)
    {
        return floor - m_FieldFloorCountUnder;
    }

    public int GetDisplayFloorCountMax(int floor_max)
    {
        return floor_max - m_FieldFloorCountUnder;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }


    /// <summary>
    /// Returns false on null build data or on fewer than two panel entries. Panel entry 0 is never
    /// turned into a floor.
    /// </summary>
    public bool CreateFieldArea(ServerDataDefine.PacketStructQuestBuild quest_build_param)
    {
        int fieldAreaCount = 0;
        int areaCount = 0;

        if (quest_build_param == null)
        {
            return false;
        }

        areaCount = quest_build_param.panel.Length;

        // For example, 4 panel entries give 3 floors.
        fieldAreaCount = areaCount- 1;

        if(fieldAreaCount <= 0)
        {
            return false;
        }

        m_FieldFloor = new FieldFloor[fieldAreaCount];
        if(m_FieldFloor == null)
        {
            return false;
        }

        FieldFloor sCopy_Floor = null;
        int areaNum = 0;

        // Floor slot k is built from panel entry k + 1, so its floor property and boss lookup use
        // k + 1. The area index that the accessors take is therefore one less than the panel
        // index.
        for(int areaCnt=0; areaCnt<areaCount; areaCnt++)
        {
            if(areaCnt == 0)
            {
                continue;
            }

            sCopy_Floor = new FieldFloor();
            if(sCopy_Floor == null)
            {
                continue;
            }

            // SetupFloor's result is ignored. A floor that failed setup is still stored with
            // whatever its cells hold.
            sCopy_Floor.SetupFloor(areaCnt, quest_build_param);

            m_FieldFloor[areaNum] = sCopy_Floor;
            areaNum++;
        }

        // The counts are updated only after every floor is built, so an early false return keeps
        // the old values.
        m_FieldFloorCount = quest_build_param.floor_count;
        m_FieldFloorCountUnder = quest_build_param.under;
        return true;
    }

    public void SetupFieldTutorial(uint questID, int element)
    {
    }

    //
    // フィールドのエリア配列の最大数を取得する処理.
    //
    public int GetFieldAreaMax()
    {
        // Returns 0 before CreateFieldArea has built the array.
        if (m_FieldFloor == null)
        {
            return 0;
        }

        return m_FieldFloor.Length;
    }

    /// <summary>
    /// nAreaNum is a slot in m_FieldFloor, not a panel index. An out-of-range slot or an empty slot
    /// is silently ignored.
    /// </summary>
    public void SetFieldKey(int nAreaNum, bool getkey)
    {
        if (nAreaNum < 0 || nAreaNum >= m_FieldFloor.Length)
        {
            return;
        }

        if (m_FieldFloor[nAreaNum] == null)
        {
            return;
        }

        m_FieldFloor[nAreaNum].getKey = getkey;
    }

    /// <summary>
    /// Returns false both for an invalid slot and for a floor whose key flag is unset, so callers
    /// cannot tell the two apart.
    /// </summary>
    public bool GetFieldKey(int nAreaNum)
    {
        if (nAreaNum < 0 || nAreaNum >= m_FieldFloor.Length)
        {
            return false;
        }

        if (m_FieldFloor[nAreaNum] == null)
        {
            return false;
        }

        return m_FieldFloor[nAreaNum].getKey;
    }

    /// <summary>
    /// Reports whether SetupFloor found a non-zero boss ID for that slot's panel.
    /// </summary>
    public bool GetFieldBossFlag(int nAreaNum)
    {
        if (nAreaNum < 0 || nAreaNum >= m_FieldFloor.Length)
        {
            return false;
        }

        if (m_FieldFloor[nAreaNum] == null)
        {
            return false;
        }

        return m_FieldFloor[nAreaNum].boss;
    }

    public bool GetFieldBossKilled(int nAreaNum)
    {
        if (nAreaNum < 0 || nAreaNum >= m_FieldFloor.Length)
        {
            return false;
        }

        if (m_FieldFloor[nAreaNum] == null)
        {
            return false;
        }

        return m_FieldFloor[nAreaNum].bossKill;
    }
    public void SetFieldBossKilled(int nAreaNum, bool bKilled)
    {
        if (nAreaNum < 0 || nAreaNum >= m_FieldFloor.Length)
        {
            return;
        }

        if (m_FieldFloor[nAreaNum] == null)
        {
            return;
        }

        m_FieldFloor[nAreaNum].bossKill = bKilled;
    }

    public bool GetFieldBossStart(int nAreaNum)
    {
        if (nAreaNum < 0 || nAreaNum >= m_FieldFloor.Length)
        {
            return false;
        }

        if (m_FieldFloor[nAreaNum] == null)
        {
            return false;
        }

        return m_FieldFloor[nAreaNum].bossStart;
    }

    public void SetFieldBossStart(int nAreaNum, bool bStart)
    {
        if (nAreaNum < 0 || nAreaNum >= m_FieldFloor.Length)
        {
            return;
        }

        if (m_FieldFloor[nAreaNum] == null)
        {
            return;
        }

        m_FieldFloor[nAreaNum].bossStart = bStart;
    }

    /// <summary>
    /// Collects the unique IDs of disabled cells, visiting floors in slot order and cells in index
    /// order. These include any start cell cleared by DisableStartPoint. Duplicate IDs are kept and
    /// an all-enabled field gives an empty array.
    /// </summary>
    public int[] GetOpenedPanel()
    {
        TemplateList<int> unique_id = new TemplateList<int>();

        FieldFloor fieldFloor   = null;
        FieldCell fieldCell   = null;

        FieldCell[] fieldCells = null;

        for(int floorCnt=0; floorCnt<m_FieldFloor.Length; floorCnt++)
        {
            fieldFloor = m_FieldFloor[floorCnt];

            if (fieldFloor == null)
            {
                continue;
            }

            fieldCells = fieldFloor.fieldCell;

            for (int cellCnt = 0; cellCnt < fieldCells.Length; cellCnt++)
            {
                fieldCell = fieldCells[cellCnt];
                if (fieldCell == null)
                {
                    continue;
                }

                if(fieldCell.cellEnable == true)
                {
                    continue;
                }

                unique_id.Add(fieldCell.m_UniqueID);
            }
        }

        return unique_id.ToArray();
    }
}
