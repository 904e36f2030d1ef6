/// <summary>
/// Runs the main menu page that sends the player back to the title screen. Start finds the child
/// named ButtonOK and stores it in m_ObjectRefer. Update compares each released touch against that
/// object. On a match it stops the BGM, requests the title scene and plays a confirm sound, ahead
/// of the shared back-to-title handling.
/// </summary>
public class MainMenuSeqOthersGoTitle : MainMenuSeq
{
	// =========== オブジェクト参照ラベル定義 ============

	private const int	OBJECT_BACK = 0;			// 戻るボタン
	private const int	OBJECT_GO_TITLE_BTN = 1;	// タイトルへ戻るボタン
	private const int	OBJECT_MAX = 2;

	// =========== プロパティ ============

	private UnityEngine.GameObject[] m_ObjectRefer = new UnityEngine.GameObject[OBJECT_MAX];

	// ======= 初期化〜開始 =========

	protected override void Start()
	{
		base.Start();
		m_ObjectRefer[OBJECT_GO_TITLE_BTN] = UnityUtil.GetChildNode( this.gameObject, "ButtonOK" );
	}
	
	private void Update()
	{
		if (PageSwitchUpdate() == false) {
			return;
		}
		// Besides matching the stored button, the release must have
		// m_TouchObjectReleaseEqualTriger set. The return after the scene request skips
		// BackToTitleCommon for that frame.
		if (Input2DManager.Instance != null &&
			Input2DManager.Instance.m_TouchObjectRelease != null &&
			Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true &&
			Input2DManager.Instance.m_TouchObjectRelease == m_ObjectRefer[OBJECT_GO_TITLE_BTN]) {
			SoundUtil.StopBGM(false);
			// ゲームタイトルに戻る
			Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_TITLE);
			SoundUtil.PlaySE(SEID.SE_MENU_OK2);
			return;
		}
		if (MainMenuParam.m_IsDialog == false) {
			if ((Singleton<TutorialManager>.Instance == null) || (Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true)) {
				if (BackToTitleCommon() == true) {
					return;
				}
			}
		}
	}

	// ========== 処理 ==========

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if (bActive == false) {
			return;
		}
		// When the page is reached through a back move, the caption and bottom message are not
		// sent again.
		if (bBack == true) {
			return;
		}
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS, GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_GOTITLE"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_GO_TITLE"));
	}
}
