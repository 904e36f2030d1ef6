/* ========================================
 * TutorialUISeqCloseOnly.cs
 * チュートリアルで使用するUIのパーツセット
 *
 * [作成日]
 * 2017/11/1
 * 
 * [変更履歴]
 * ○変更日 変更者 : 変更内容
 ======================================= */

using UnityEngine;

/* ===================================
 * クラス定義部 
 * =================================== */
public class TutorialUISeqCloseOnly : LayoutSwitchSeq
{
    //--------------------------
    // const 宣言
    //--------------------------
    private const int LINKER_BUTTON = 0;                            // 「次へ」ボタン

    /// <summary>
    /// LINKER_MAX sets the size of m_LinkerObject, so every LINKER_ index must stay below it or the
    /// assignment in Start goes past the end of the array.
    /// </summary>
    private const int LINKER_MAX = 1;                               // 外部リンクオブジェクトの最大数




    //--------------------------
    // 変数 宣言
    //--------------------------
    private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];



    /* ===================================
     * 関数コール部 
     * =================================== */
    /// <summary>
    /// 初回の更新処理前に呼び出される
    /// </summary>
    protected override void Start()
    {
        // The base class start-up runs first, and then the child object named "Button" is stored
        // in the slot that Update compares touches against.
        base.Start();

        // ゲームオブジェクトの関連付け
        m_LinkerObject[LINKER_BUTTON] = UnityUtil.GetChildNode(this.gameObject, "Button");

    }

    /// <summary>
    /// 毎フレームの更新処理
    /// </summary>
    public void Update()
    {
        // このコントローラーのEnableチェック
        if (LayoutSwitchUpdate() == false) {
            // While LayoutSwitchUpdate reports this controller as not enabled, the whole frame's
            // input check is skipped.
            return;
        }

        // 入力機能のEnableチェック
        if ((InputTutorialManager.Instance != null) && (InputTutorialManager.Instance.m_TouchObjectRelease != null)) {

            /* [ ボタン　] */
            /* ---------- */
            if (InputTutorialManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_BUTTON])
            {
                // The chosen button is written to the tutorial manager before the close call, so
                // it is already set when TutorialLayoutClose runs.
                Singleton<TutorialManager>.Instance.m_TutorialStepWorkInput = TUTORIAL_BTN.BTN_1;
                Singleton<TutorialManager>.Instance.TutorialLayoutClose();
                // The confirm sound plays only after the value is recorded and the layout close
                // has been requested.
                SoundUtil.PlaySE(SEID.SE_MENU_OK);
            }
        }
    }


    /// <summary>
    /// レイアウトＳＷ周りの処理
    /// セットアクティブが実行される直前に１回呼ばれる処理 
    /// </summary>
    protected override void LayoutSwitchSetting(bool bActive)
    {
        // The base handling runs for both activation and deactivation.
        base.LayoutSwitchSetting(bActive);

        // 非アクティブ化の場合はここでリターン
        if (bActive == false)
        {
            // Both branches end with nothing more done here, so either value of bActive leaves
            // only the base handling in effect.
            return;
        }
    }

}
