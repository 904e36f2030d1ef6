/* ========================================
 * TutorialUISeqCloseOnly2.cs
 * チュートリアルで使用するUIのパーツセット
 *
 * [作成日]
 * 2017/9/23
 * 
 * [変更履歴]
 * ○変更日 変更者 : 変更内容
 ======================================= */


using UnityEngine;

/* ===================================
 * クラス定義部 
 * =================================== */
public class TutorialUISeqCloseOnly2 : LayoutSwitchSeq
{
    //--------------------------
    // const 宣言
    //--------------------------
    private const int LINKER_BUTTON_1 = 0;                          // 「次へ」ボタン_1
    /// <summary>
    /// Each button has its own slot, 0 and 1, and that slot decides whether it reports BTN_1 or
    /// BTN_2.
    /// </summary>
    private const int LINKER_BUTTON_2 = 1;                          // 「次へ」ボタン_2

    /// <summary>
    /// This must equal the number of LINKER_ slots, because Start fills both indices of an array of
    /// this size.
    /// </summary>
    private const int LINKER_MAX = 2;                               // 外部リンクオブジェクトの最大数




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
    base.Start();

    // ゲームオブジェクトの関連付け
    m_LinkerObject[LINKER_BUTTON_1] = UnityUtil.GetChildNode(this.gameObject, "Button1");
    // Both children are looked up once at start, and Update compares the released touch object
    // against these two stored references every frame.
    m_LinkerObject[LINKER_BUTTON_2] = UnityUtil.GetChildNode(this.gameObject, "Button2");

}

/// <summary>
/// 毎フレームの更新処理
/// </summary>
public void Update()
{
    // このコントローラーのEnableチェック
    if (LayoutSwitchUpdate() == false) {
        // Nothing is read from input while LayoutSwitchUpdate returns false.
        return;
    }

    // 入力機能のEnableチェック
    if ((InputTutorialManager.Instance != null) && (InputTutorialManager.Instance.m_TouchObjectRelease != null)) {
        
        /* [ ボタン　] */
        /* ---------- */
        if (InputTutorialManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_BUTTON_1]) 
        {
            // A release on "Button1" reports BTN_1, and the value is stored before
            // TutorialLayoutClose is called.
            Singleton<TutorialManager>.Instance.m_TutorialStepWorkInput = TUTORIAL_BTN.BTN_1;
            Singleton<TutorialManager>.Instance.TutorialLayoutClose();
            SoundUtil.PlaySE(SEID.SE_MENU_OK);
        }
        // This is a separate if, not an else-if, so both checks run each frame, and if both slots
        // held the same object, both blocks would run and BTN_2 would be the value left stored.
        if (InputTutorialManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_BUTTON_2]) 
        {
            // A release on "Button2" reports BTN_2, with the same order as the first button: set
            // the input, close the layout, then play the sound.
            Singleton<TutorialManager>.Instance.m_TutorialStepWorkInput = TUTORIAL_BTN.BTN_2;
            Singleton<TutorialManager>.Instance.TutorialLayoutClose();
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
    // The base handling runs first, whether the layout is being activated or deactivated.
    base.LayoutSwitchSetting(bActive);

    // 非アクティブ化の場合はここでリターン
    if (bActive == false) {
        // Activation adds nothing past the base call, so both values of bActive end with only the
        // base handling done.
        return;
    }
}

}
