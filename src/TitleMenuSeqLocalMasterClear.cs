/*
 * Shows a screen that clears locally saved master data and asset-bundle caches. Start finds three
 * child objects by name and stores them in m_ObjectLinker, indexed by the LINKER constants. The
 * return button stays hidden until the top fade has finished. In Update, the return or safety
 * object, or the back button, goes back to the wait-input sequence. The exec button clears all
 * local data and opens a success dialog, which takes all input until it is closed.
 */
using UnityEngine;

public class TitleMenuSeqLocalMasterClear : LayoutSwitchSeq
{
    private const int LINKER_BUTTON_EXEC = 0;
    private const int LINKER_BUTTON_RETURN = 1;
    private const int LINKER_SAFETY = 2;
    private const int LINKER_MAX = 3;

    //==============================================================
    Dialog m_DialogSuccess = null;

    /// <summary>
    /// Sized LINKER_MAX and indexed by the LINKER constants; filled in Start.
    /// </summary>
    GameObject[] m_ObjectLinker = new GameObject[LINKER_MAX];

    //==============================================================
    protected override void Start()
    {
        base.Start();

        m_ObjectLinker[LINKER_BUTTON_EXEC] = UnityUtil.GetChildNode(gameObject, "btn_cache_clear");
        m_ObjectLinker[LINKER_BUTTON_RETURN] = UnityUtil.GetChildNode(gameObject, "btn_return");
        m_ObjectLinker[LINKER_SAFETY] = UnityUtil.GetChildNode(gameObject, "DialogSafety");

        // The return button starts hidden; Update shows it once the top fade animation has
        // finished.
        UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_RETURN], false);
    }

    //==============================================================
    public void Update()
    {
        if (!LayoutSwitchUpdate()) { return; }

        if (m_AnimationClipFadeTop.FadeFinishCheck() && !UnityUtil.ChkObjectEnabled(m_ObjectLinker[LINKER_BUTTON_RETURN]))
        {
            UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_RETURN], true);
        }

        //ダイアログの確認中！
        if (m_DialogSuccess != null)
        {
            //このフレームでボタンが押された
            if (m_DialogSuccess.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
            {
                // Any dialog button closes it and returns to the wait-input sequence.
                m_DialogSuccess.Close();
                m_DialogSuccess = null;
                Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_WAIT_INPUT, false);
            }
            else if (Input2DManager.Instance.m_BackButonInputTrigger)
            {
                // The back button closes only the dialog and stays on this screen.
                m_DialogSuccess.Close();
                m_DialogSuccess = null;

                SoundUtil.PlaySE(SEID.SE_MENU_RET);
            }

            // Returning here keeps touches from reaching the buttons while the dialog is open.
            return;
        }

        // Because && binds tighter than ||, the back button trigger alone takes this branch,
        // whatever the touch state.
        if (Input2DManager.Instance.m_TouchObjectRelease != null &&
            (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_RETURN] ||
             Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_SAFETY]) &&
            Input2DManager.Instance.m_TouchObjectReleaseEqualTriger || Input2DManager.Instance.m_BackButonInputTrigger)
        {
            Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_WAIT_INPUT, false);

            SoundUtil.PlaySE(SEID.SE_MENU_RET);

        }

        else if (Input2DManager.Instance.m_TouchObjectRelease != null &&
                 Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_EXEC] &&
                 Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
        {
            // Master data and hashes are cleared first, then the asset-bundle requests and cache.
            LocalMasterDataClearExec();
            LocalAssetBundleClearExec();

            m_DialogSuccess = DialogManager.Open1B("TITLE_SUB_MENU_MASTER_CLEAR_TITLE", "TITLE_SUB_MENU_MASTER_CLEAR_SUCCESS", "BTN_OK", true, true);
            SoundUtil.PlaySE(SEID.SE_MENU_OK2);

        }
    }

    //==============================================================
    protected override void LayoutSwitchSetting(bool bActive)
    {
        base.LayoutSwitchSetting(bActive);
        if (!bActive) { return; }

        // Each activation hides the return button again, so it reappears only after that
        // activation's fade finishes.
        UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_RETURN], false);
    }

    //==============================================================
    public bool LocalMasterDataClearExec()
    {
        //ローカルのマスターデータハッシュ削除
        LocalMasterDataHashClearExec();
        // The hash list is emptied first; the bool result comes from reinitialising the master
        // data save field.
        return Singleton<LocalSaveManager>.Instance.InitFuncMasterDataSaveField();
    }

    public void LocalMasterDataHashClearExec()
    {
        // An empty array is saved, not null, so the stored hash list exists but has no entries.
        Singleton<LocalSaveManager>.Instance.SaveFuncMasterHashList(new ServerDataDefine.PacketStructMasterHash[0]);
    }

    public void LocalAssetBundleClearExec()
    {
        // Without an AssetBundleManager instance nothing is cleared; otherwise pending requests
        // are cleared, then the cache, then the package parameters are rebuilt.
        if (Singleton<AssetBundleManager>.Instance != null)
        {
            Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();
            Singleton<AssetBundleManager>.Instance.ClearAssetBundleWithCache();
            Singleton<AssetBundleManager>.Instance.SetupAssetBundlePackageParam();
        }
    }
}
