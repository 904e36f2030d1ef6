/*
 * Runs a small step machine once the layout switch is done, moving from none to product list to
 * restore to max at most one step per frame. In the restore step it issues a store restore request
 * unless the user store lock is set, and waits for that request to finish before asking
 * TitleMenuManager to switch page. m_WorkStepTriger is true only on the frame after a step change,
 * which gives each step a one-time entry action.
 */
using UnityEngine;

public class TitleMenuSeqLoadStoreProduct : LayoutSwitchSeq
{
    //==============================================================
    private enum STORE_CHK
    {
        STEP_NONE = 0,
        STEP_PRODUCT_LIST,
        STEP_RESTORE,

        STEP_MAX,
    };

    private STORE_CHK m_WorkStep = STORE_CHK.STEP_NONE;
    private bool m_WorkStepTriger;
    /// <summary>
    /// Zero means no restore request is pending.
    /// </summary>
    private uint m_ShopWorkPacketID = 0; // リストア監視用

    //==============================================================
    public TitleMenuSeqLoadStoreProduct()
    {
    }

    //==============================================================
    protected override void Start()
    {
        base.Start();
    }

    //==============================================================
    public void Update()
    {
        if (!LayoutSwitchUpdate()) { return; }

        // The step before running is compared afterwards; a change sets the trigger, so the next
        // step's entry action runs on the following frame.
        STORE_CHK backupStep = m_WorkStep;
        switch (m_WorkStep)
        {
        case STORE_CHK.STEP_NONE:
            ExecStep_000_None();
            break;
        case STORE_CHK.STEP_PRODUCT_LIST:
            ExecStep_010_ProductList();
            break;
        case STORE_CHK.STEP_RESTORE:
            ExecStep_020_Restore();
            break;

        case STORE_CHK.STEP_MAX:
            ExecStep_999_Max();
            break;
        }

        if (m_WorkStep != backupStep)
        {
            m_WorkStepTriger = true;
        }
        else
        {
            m_WorkStepTriger = false;
        }
    }

    void ExecStep_000_None()
    {
        m_WorkStep = STORE_CHK.STEP_PRODUCT_LIST;
    }

    void ExecStep_010_ProductList()
    {
        m_WorkStep = STORE_CHK.STEP_RESTORE;
    }

    void ExecStep_020_Restore()
    {
        // On the entry frame the request is sent and the method returns, so completion is checked
        // starting on the next frame.
        if (m_WorkStepTriger)
        {
            // リストア
            bool isRestoreRequestTriger = true;
            if (Singleton<StoreManager>.Instance.m_UserStoreLock)
            {
                isRestoreRequestTriger = false;
            }

            m_ShopWorkPacketID = 0;
            if (isRestoreRequestTriger == true)
            {
                m_ShopWorkPacketID = Singleton<StoreManager>.Instance.AddStoreRequest(STORE_REQUEST.RESTORE, string.Empty, 0u, ServerDataDefine.AGE_TYPE.AGE_TYPE_NONE);
            }

            return;
        }

        // An ID of zero means the lock blocked the request, so the step advances straight to
        // STEP_MAX.
        if (m_ShopWorkPacketID != 0)
        {
            // リストア終了確認
            if (Singleton<StoreManager>.Instance.ChkStoreRequestFinish(m_ShopWorkPacketID) != true)
            {
                return;
            }
        }

        m_WorkStep = STORE_CHK.STEP_MAX;
    }

    void ExecStep_999_Max()
    {
        // The step stays at STEP_MAX, so this switch request is added on every frame that Update
        // still runs.
        Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_SWITCH_PAGE, false);
    }
}
