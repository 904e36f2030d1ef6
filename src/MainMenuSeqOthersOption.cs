/*
 * Drives the options page, where five MainMenuPartsOptionSwitch wrappers mirror the
 * LocalSaveOption flags for BGM, SE, guide, TIPS and voice. ObjectLinker builds and links the
 * wrappers once, and links the voice switch only when PatchManager reports the VOICE_PUBLICATION
 * key. PageSwitchSetting links the switches and hides the voice switch when the key is missing. On
 * a forward entry it also sets the caption text and refreshes the switches. Update flips the
 * touched option's flag, saves it, and redraws all switches through WindowRenewOption.
 */
using UnityEngine;

//------------------------------------------------------------
//------------------------------------------------------------
//------------------------------------------------------------
public class MainMenuSeqOthersOption : MainMenuSeq
{
	//------------------------------------------------------------
	// 定数
	//------------------------------------------------------------
	private const int OBJECT_OPTION_SWITCH_BGM		= 0;
	/// <summary>
	/// Indexes into m_SwitchObject, which OBJECT_MAX sizes. The voice slot is created for every
	/// instance but linked only when the patch key is present.
	/// </summary>
	private const int OBJECT_OPTION_SWITCH_SE		= 1;
	private const int OBJECT_OPTION_SWITCH_GUIDE	= 2;
	private const int OBJECT_OPTION_SWITCH_TIPS		= 3;
	private const int OBJECT_OPTION_SWITCH_VOICE	= 4;
	private const int OBJECT_MAX					= 5;
	
	//------------------------------------------------------------
	// パブリック
	//------------------------------------------------------------

	//------------------------------------------------------------
	// プライベート
	//------------------------------------------------------------
	private bool m_ObjectLinked = false;
	private MainMenuPartsOptionSwitch[] m_SwitchObject = new MainMenuPartsOptionSwitch[OBJECT_MAX];

	//------------------------------------------------------------
	// 更新
	//------------------------------------------------------------
	private void Update()
	{
		if (!PageSwitchUpdate()) {
			return;
		}

		if (!MainMenuParam.m_IsDialog) {
			if (Singleton<TutorialManager>.Instance==null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish()) {
				if (BackToTitleCommon()) {
					return;
				}
			}
		}
		
		if (Input2DManager.Instance!=null && Input2DManager.Instance.m_TouchObjectRelease!=null) {
			if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger) {
				// bChange makes the redraw and the sound happen once, however many switch checks
				// matched.
				bool bChange = false;
				
				// 選択オブジェクト
				if (m_SwitchObject[OBJECT_OPTION_SWITCH_BGM].IsHitChangeSwitch(Input2DManager.Instance.m_TouchObjectRelease)) {
					bChange = true;
					LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
					LocalOption.m_OptionBGM = LocalOption.m_OptionBGM == 1 ? 0 : 1;
					Singleton<LocalSaveManager>.Instance.SaveFuncOption(LocalOption);
				}
				// SE
				if (m_SwitchObject[OBJECT_OPTION_SWITCH_SE].IsHitChangeSwitch(Input2DManager.Instance.m_TouchObjectRelease)) {
					bChange = true;
					LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
					LocalOption.m_OptionSE = LocalOption.m_OptionSE == 1 ? 0 : 1;
					Singleton<LocalSaveManager>.Instance.SaveFuncOption(LocalOption);
				}
				// ガイド
				if (m_SwitchObject[OBJECT_OPTION_SWITCH_GUIDE].IsHitChangeSwitch(Input2DManager.Instance.m_TouchObjectRelease)) {
					bChange = true;
					LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
					LocalOption.m_OptionGuide = LocalOption.m_OptionGuide == 1 ? 0 : 1;
					Singleton<LocalSaveManager>.Instance.SaveFuncOption(LocalOption);
				}
				// TIPS
				if (m_SwitchObject[OBJECT_OPTION_SWITCH_TIPS].IsHitChangeSwitch(Input2DManager.Instance.m_TouchObjectRelease)) {
					bChange = true;
					LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
					// TIPS flips the same way but is shown true when its flag is 0, the opposite
					// sense from BGM, SE and guide.
					LocalOption.m_OptionTIPS = LocalOption.m_OptionTIPS == 0 ? 1 : 0;
					Singleton<LocalSaveManager>.Instance.SaveFuncOption(LocalOption);
				}
				// ボイス
				if (Singleton<PatchManager>.Instance!=null && Singleton<PatchManager>.Instance.IsFindPatchKey("VOICE_PUBLICATION")) {
					if (m_SwitchObject[OBJECT_OPTION_SWITCH_VOICE].IsHitChangeSwitch(Input2DManager.Instance.m_TouchObjectRelease)) {
						bChange = true;
						LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
						LocalOption.m_OptionVoice = LocalOption.m_OptionVoice == 0 ? 1 : 0;
						Singleton<LocalSaveManager>.Instance.SaveFuncOption(LocalOption);
					}
				}
				
				// The redraw and the OK sound happen only when some switch was hit this frame.
				if (bChange) {
					WindowRenewOption();
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
			}
		}
	}
	
	//------------------------------------------------------------
	// ページの切り替え時の専用処理:継承先で使用する
	//------------------------------------------------------------
	protected override void PageSwitchSetting(bool bActive,bool bBack)
	{
		base.PageSwitchSetting(bActive,bBack);

		// Inactive switches stop after the base call. The linking and voice hiding below also run
		// on a back switch, while the caption and the refresh are skipped by the later bBack
		// return.
		if (!bActive) {
			return;
		}
		
		ObjectLinker();
		
		// パブリケーションパスチェック
		if (Singleton<PatchManager>.Instance!=null && !Singleton<PatchManager>.Instance.IsFindPatchKey("VOICE_PUBLICATION")) {
			UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(gameObject,"OptionSwitchVoice"),false);
		}
		
		if (bBack) {
			return;
		}
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS,GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_OPTION"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_OPTION"));

		// 画面更新
		WindowRenewOption();
	}

	//------------------------------------------------------------
	// ウインドウの更新
	//------------------------------------------------------------
	private void WindowRenewOption()
	{
		// A null record shows every switch as true. BGM, SE and guide show true for 1, while TIPS
		// and voice show true for 0.
		LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
		
		if (LocalOption==null || LocalOption.m_OptionBGM==1) {
			m_SwitchObject[OBJECT_OPTION_SWITCH_BGM].SetValue(true);
		}
		else {
			m_SwitchObject[OBJECT_OPTION_SWITCH_BGM].SetValue(false);
		}
		if (LocalOption==null || LocalOption.m_OptionSE==1) {
			m_SwitchObject[OBJECT_OPTION_SWITCH_SE].SetValue(true);
		}
		else {
			m_SwitchObject[OBJECT_OPTION_SWITCH_SE].SetValue(false);
		}
		if (LocalOption==null || LocalOption.m_OptionGuide==1) {
			m_SwitchObject[OBJECT_OPTION_SWITCH_GUIDE].SetValue(true);
		}
		else {
			m_SwitchObject[OBJECT_OPTION_SWITCH_GUIDE].SetValue(false);
		}
		if (LocalOption==null || LocalOption.m_OptionTIPS==0) {
			m_SwitchObject[OBJECT_OPTION_SWITCH_TIPS].SetValue(true);
		}
		else {
			m_SwitchObject[OBJECT_OPTION_SWITCH_TIPS].SetValue(false);
		}
		// パブリケーションパスチェック
		if (Singleton<PatchManager>.Instance!=null && !Singleton<PatchManager>.Instance.IsFindPatchKey("VOICE_PUBLICATION")) {
			return;
		}
		if (LocalOption==null || LocalOption.m_OptionVoice==0) {
			m_SwitchObject[OBJECT_OPTION_SWITCH_VOICE].SetValue(true);
		}
		else {
			m_SwitchObject[OBJECT_OPTION_SWITCH_VOICE].SetValue(false);
		}
	}
	
	// オブジェクトリンク
	private void ObjectLinker()
	{
		// Later entries to the page reuse the wrappers built on the first call.
		if (m_ObjectLinked) {
			return;
		}
		
		// All five wrappers are created even when voice is not linked, so indexing the voice slot
		// never finds null.
		for (int i=0 ; i<m_SwitchObject.Length ; i++) {
			m_SwitchObject[i] = new MainMenuPartsOptionSwitch();
		}
		// 選択オブジェクト
		m_SwitchObject[OBJECT_OPTION_SWITCH_BGM].InitObjectLink(UnityUtil.GetChildNode(gameObject,"OptionSwitchBGM"),false);
		m_SwitchObject[OBJECT_OPTION_SWITCH_SE].InitObjectLink(UnityUtil.GetChildNode(gameObject,"OptionSwitchSE"),false);
		m_SwitchObject[OBJECT_OPTION_SWITCH_GUIDE].InitObjectLink(UnityUtil.GetChildNode(gameObject,"OptionSwitchGuide"),false);
		m_SwitchObject[OBJECT_OPTION_SWITCH_TIPS].InitObjectLink(UnityUtil.GetChildNode(gameObject,"OptionSwitchTips"),false);
		// パブリケーションパスチェック
		if (Singleton<PatchManager>.Instance!=null && Singleton<PatchManager>.Instance.IsFindPatchKey("VOICE_PUBLICATION")) {
			m_SwitchObject[OBJECT_OPTION_SWITCH_VOICE].InitObjectLink(UnityUtil.GetChildNode(gameObject,"OptionSwitchVoice"),false);
		}

		m_ObjectLinked = true;
	}
}
