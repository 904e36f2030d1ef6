/* ==========================================
 * TutorialSingleton.cs : チュートリアルのシングルトン
 *
 * [作成日] 2017/9/2
 * 
 * [変　更　履　歴]
 * [変 更 日 ]
 * [変 更 者 ]
============================================== */

/* ===================================
 * クラス定義部 
 * =================================== */

public class TutorialSingleton : Singleton<TutorialSingleton> {

    //--------------------------
    // public : 宣言
    //--------------------------

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public TutorialSingleton() {
    }



    /* ===================================
     * 関数定義部 
     * =================================== */

    /// <summary>
    /// 初回の更新処理前に呼び出される
    /// </summary>
    protected override void Start()
    {
        // Start is overridden only to forward to the base; dropping base.Start() would skip
        // whatever setup Singleton<TutorialSingleton> does there.
        base.Start();

    }



}
