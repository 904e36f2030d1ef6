/*
 * Drives the notification settings page, where a master switch and five per-category switches read
 * and write the LocalSaveOption flags kept by LocalSaveManager. Each stored flag is 0 or 1, and a
 * switch shows true when its flag is 0 or when no option record loads. ObjectLinker builds the six
 * MainMenuPartsOptionSwitch wrappers once. On a forward entry, PageSwitchSetting links them,
 * repairs the categories when the master flag is 1, and refreshes the switches. Update turns a
 * released touch into a load, change and save of the options, then calls WindowRenewNotification
 * so the switches again mirror the saved state.
 */
using UnityEngine;

//------------------------------------------------------------
//------------------------------------------------------------
//------------------------------------------------------------
public class MainMenuSeqOthersNotification : MainMenuSeq
{
	//------------------------------------------------------------
	// 定数
	//------------------------------------------------------------
	private const int OBJECT_OPTION_SWITCH_ALL		= 0;
	private const int OBJECT_OPTION_SWITCH_CASINO	= 1;
	private const int OBJECT_OPTION_SWITCH_EVENT	= 2;
	private const int OBJECT_OPTION_SWITCH_SEISEKIDEN	= 3;
	private const int OBJECT_OPTION_SWITCH_BONUS	= 4;
	private const int OBJECT_OPTION_SWITCH_STAMINA	= 5;
	private const int OBJECT_MAX			= 6;
	
	//------------------------------------------------------------
	// パブリック
	//------------------------------------------------------------

	//------------------------------------------------------------
	// プライベート
	//------------------------------------------------------------
	private bool m_ObjectLinked = false;
	/// <summary>
	/// Entries stay null until ObjectLinker fills them, and Update indexes them directly.
	/// </summary>
	private MainMenuPartsOptionSwitch[] m_SwitchObject = new MainMenuPartsOptionSwitch[OBJECT_MAX];

	//------------------------------------------------------------
	// 更新
	//------------------------------------------------------------
	private void Update()
	{
		// No touch is handled while PageSwitchUpdate returns false.
		if (!PageSwitchUpdate()) {
			return;
		}

		if (!MainMenuParam.m_IsDialog) {
			// Back-to-title is offered only with no dialog open and the TutorialManager missing or
			// reporting every tutorial finished. A true result ends this frame's update.
			if (Singleton<TutorialManager>.Instance==null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish()) {
				if (BackToTitleCommon()) {
					return;
				}
			}
		}
		
		if (Input2DManager.Instance!=null && Input2DManager.Instance.m_TouchObjectRelease!=null) {
			if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger) {
				// bChange collects whether any switch was hit, so the redraw and the sound happen
				// once. bHitResult receives the master switch's new state.
				bool bChange = false;
				bool bHitResult = false;
				
				// 選択オブジェクト
				if (m_SwitchObject[OBJECT_OPTION_SWITCH_ALL].IsHitSwitch(Input2DManager.Instance.m_TouchObjectRelease,ref bHitResult)) {
					bChange = true;
					LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
					LocalOption.m_OptionNotification = bHitResult ? 0 : 1;
					if (LocalOption.m_OptionNotification == 0) {
						LocalOption.m_NotificationCasino = 0;
						LocalOption.m_NotificationEvent = 0;
						LocalOption.m_NotificationSeisekiden = 0;
						LocalOption.m_NotificationLoginBonus = 0;
						LocalOption.m_NotificationStaminaMax = 0;
					}
					else {
						LocalOption.m_NotificationCasino = 1;
						LocalOption.m_NotificationEvent = 1;
						LocalOption.m_NotificationSeisekiden = 1;
						LocalOption.m_NotificationLoginBonus = 1;
						LocalOption.m_NotificationStaminaMax = 1;
					}
					Singleton<LocalSaveManager>.Instance.SaveFuncOption(LocalOption);
				}
				// カジノ
				if (m_SwitchObject[OBJECT_OPTION_SWITCH_CASINO].IsHitChangeSwitch(Input2DManager.Instance.m_TouchObjectRelease)) {
					bChange = true;
					LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
					LocalOption.m_NotificationCasino = LocalOption.m_NotificationCasino == 0 ? 1 : 0;
					if (LocalOption.m_NotificationCasino == 0) {	//もし設定を入れ替えた結果オフになっていた場合
						LocalOption.m_OptionNotification = 0;
					}
					Singleton<LocalSaveManager>.Instance.SaveFuncOption(LocalOption);
				}
				// イベント
				if (m_SwitchObject[OBJECT_OPTION_SWITCH_EVENT].IsHitChangeSwitch(Input2DManager.Instance.m_TouchObjectRelease)) {
					bChange = true;
					LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
					LocalOption.m_NotificationEvent = LocalOption.m_NotificationEvent == 0 ? 1 : 0;
					if (LocalOption.m_NotificationEvent == 0) {	//もし設定を入れ替えた結果オフになっていた場合
						LocalOption.m_OptionNotification = 0;
					}
					Singleton<LocalSaveManager>.Instance.SaveFuncOption(LocalOption);
				}
				// 成績伝
				if (m_SwitchObject[OBJECT_OPTION_SWITCH_SEISEKIDEN].IsHitChangeSwitch(Input2DManager.Instance.m_TouchObjectRelease)) {
					bChange = true;
					LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
					LocalOption.m_NotificationSeisekiden = LocalOption.m_NotificationSeisekiden == 0 ? 1 : 0;
					if (LocalOption.m_NotificationSeisekiden == 0) {	//もし設定を入れ替えた結果オフになっていた場合
						LocalOption.m_OptionNotification = 0;
					}
					Singleton<LocalSaveManager>.Instance.SaveFuncOption(LocalOption);
				}
				// ボーナス
				if (m_SwitchObject[OBJECT_OPTION_SWITCH_BONUS].IsHitChangeSwitch(Input2DManager.Instance.m_TouchObjectRelease)) {
					bChange = true;
					LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
					LocalOption.m_NotificationLoginBonus = LocalOption.m_NotificationLoginBonus == 0 ? 1 : 0;
					if (LocalOption.m_NotificationLoginBonus == 0) {	//もし設定を入れ替えた結果オフになっていた場合
						LocalOption.m_OptionNotification = 0;
					}
					Singleton<LocalSaveManager>.Instance.SaveFuncOption(LocalOption);
				}
				// スタミナ
				if (m_SwitchObject[OBJECT_OPTION_SWITCH_STAMINA].IsHitChangeSwitch(Input2DManager.Instance.m_TouchObjectRelease)) {
					bChange = true;
					LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
					LocalOption.m_NotificationStaminaMax = LocalOption.m_NotificationStaminaMax == 0 ? 1 : 0;
					if (LocalOption.m_NotificationStaminaMax == 0) {	//もし設定を入れ替えた結果オフになっていた場合
						LocalOption.m_OptionNotification = 0;
					}
					Singleton<LocalSaveManager>.Instance.SaveFuncOption(LocalOption);
				}
				// The switches are redrawn from the saved options, and the OK sound plays, only
				// when some switch was hit.
				if (bChange) {
					WindowRenewNotification();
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

		// Inactive and back switches return after the base call. Linking, text and the repair
		// below run only on a forward entry.
		if (!bActive) {
			return;
		}
		
		if (bBack) {
			return;
		}
		
		// Linking must come before the refresh at the end, which calls SetValue on every entry.
		ObjectLinker();
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS,GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_NOTIFICATION"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_NOTIFICATION"));

		//初期化が入っていない場合は戻す
		LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
		// This repairs a record whose master flag is 1 while some category is 0, by raising each
		// such category to 1. For example, master 1 with casino 0 and event 0 saves both as 1,
		// while a record that is already all 1 is not saved again. A null record or a master flag
		// of 0 is left untouched.
		if (LocalOption!=null && LocalOption.m_OptionNotification==1) {	//アプリでONにしてたら
			bool bChange = false;
			if (LocalOption.m_NotificationCasino==0) {
				LocalOption.m_NotificationCasino = 1;
				bChange = true;
			}
			if (LocalOption.m_NotificationEvent==0) {
				LocalOption.m_NotificationEvent = 1;
				bChange = true;
			}
			if (LocalOption.m_NotificationSeisekiden==0) {
				LocalOption.m_NotificationSeisekiden = 1;
				bChange = true;
			}
			if (LocalOption.m_NotificationLoginBonus==0) {
				LocalOption.m_NotificationLoginBonus = 1;
				bChange = true;
			}
			if (LocalOption.m_NotificationStaminaMax==0) {
				LocalOption.m_NotificationStaminaMax = 1;
				bChange = true;
			}
			if (bChange) {
				Singleton<LocalSaveManager>.Instance.SaveFuncOption(LocalOption);
			}
		}

		// 画面更新
		WindowRenewNotification();
	}

	//------------------------------------------------------------
	// ウインドウの更新
	//------------------------------------------------------------
	private void WindowRenewNotification()
	{
		// Each switch shows true for a stored 0 and false for a 1. A null record shows all six as
		// true.
		LocalSaveOption LocalOption = Singleton<LocalSaveManager>.Instance.LoadFuncOption();

		if (LocalOption==null || LocalOption.m_OptionNotification==0) {
			m_SwitchObject[OBJECT_OPTION_SWITCH_ALL].SetValue(true);
		}
		else {
			m_SwitchObject[OBJECT_OPTION_SWITCH_ALL].SetValue(false);
		}
		if (LocalOption==null || LocalOption.m_NotificationCasino==0) {
			m_SwitchObject[OBJECT_OPTION_SWITCH_CASINO].SetValue(true);
		}
		else {
			m_SwitchObject[OBJECT_OPTION_SWITCH_CASINO].SetValue(false);
		}
		if (LocalOption==null || LocalOption.m_NotificationEvent==0) {
			m_SwitchObject[OBJECT_OPTION_SWITCH_EVENT].SetValue(true);
		}
		else {
			m_SwitchObject[OBJECT_OPTION_SWITCH_EVENT].SetValue(false);
		}
		if (LocalOption==null || LocalOption.m_NotificationSeisekiden==0) {
			m_SwitchObject[OBJECT_OPTION_SWITCH_SEISEKIDEN].SetValue(true);
		}
		else {
			m_SwitchObject[OBJECT_OPTION_SWITCH_SEISEKIDEN].SetValue(false);
		}
		if (LocalOption==null || LocalOption.m_NotificationLoginBonus==0) {
			m_SwitchObject[OBJECT_OPTION_SWITCH_BONUS].SetValue(true);
		}
		else {
			m_SwitchObject[OBJECT_OPTION_SWITCH_BONUS].SetValue(false);
		}
		if (LocalOption==null || LocalOption.m_NotificationStaminaMax==0) {
			m_SwitchObject[OBJECT_OPTION_SWITCH_STAMINA].SetValue(true);
		}
		else {
			m_SwitchObject[OBJECT_OPTION_SWITCH_STAMINA].SetValue(false);
		}
	}
	
	// オブジェクトリンク
	private void ObjectLinker()
	{
		// Later entries to the page reuse the wrappers built on the first call.
		if (m_ObjectLinked) {
			return;
		}
		
		// A fresh wrapper is created for every slot before linking, so OBJECT_MAX and the slot
		// constants must stay in step.
		for (int i=0 ; i<m_SwitchObject.Length ; i++) {
			m_SwitchObject[i] = new MainMenuPartsOptionSwitch();
		}
		// 選択オブジェクト
		m_SwitchObject[OBJECT_OPTION_SWITCH_ALL].InitObjectLink(UnityUtil.GetChildNode(gameObject,"OptionSwitchPush"),true);
		m_SwitchObject[OBJECT_OPTION_SWITCH_CASINO].InitObjectLink(UnityUtil.GetChildNode(gameObject,"OptionSwitchCasino"),false);
		m_SwitchObject[OBJECT_OPTION_SWITCH_EVENT].InitObjectLink(UnityUtil.GetChildNode(gameObject,"OptionSwitchEvent"),false);
		m_SwitchObject[OBJECT_OPTION_SWITCH_SEISEKIDEN].InitObjectLink(UnityUtil.GetChildNode(gameObject,"OptionSwitchSeisekiden"),false);
		m_SwitchObject[OBJECT_OPTION_SWITCH_BONUS].InitObjectLink(UnityUtil.GetChildNode(gameObject,"OptionSwitchBonus"),false);
		m_SwitchObject[OBJECT_OPTION_SWITCH_STAMINA].InitObjectLink(UnityUtil.GetChildNode(gameObject,"OptionSwitchStamina"),false);

		m_ObjectLinked = true;
	}
}
