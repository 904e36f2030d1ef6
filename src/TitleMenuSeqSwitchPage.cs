/*
 * Decides, each frame after the layout switch finishes, which title-menu step runs next, and at
 * the end which scene to load. Progress is kept in static TitleMenuParam flags. On each pass, the
 * first unset flag is set, its sequence is requested and Update returns, so each pass starts at
 * most one step and later passes skip it. The two information checks have no flag and repeat until
 * their saved value is 2. Once every step is done and resident resources are ready, the recovery
 * flag chooses between the main menu and game main.
 */
using UnityEngine;
public class TitleMenuSeqSwitchPage : LayoutSwitchSeq {
	protected override void Start() {
		base.Start();
	}

	public void Update() {
		if (!LayoutSwitchUpdate()) {
			return;
		}

		if (!TitleMenuParam.m_PageCheckLogoWait) {
			TitleMenuParam.m_PageCheckLogoWait = true;

			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_LOGO_WAIT);
			return;
		}
		if (!TitleMenuParam.m_PageCheckWaitInput) {
			TitleMenuParam.m_PageCheckWaitInput = true;

			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_WAIT_INPUT);
			return;
		}
		// A saved value of 0 or 1, for example, reopens the information screen on every pass,
		// since nothing here marks this check as done.
		int info_ok = Singleton<LocalSaveManager>.Instance.LoadFuncInformationOK();
		if (info_ok != 2) {
			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_INFORMATION_FOX);
			return;
		}
		int info_policy_ok = Singleton<LocalSaveManager>.Instance.LoadFuncInformationPolicyOK();
		if (info_policy_ok != 2) {
			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_INFORMATION_POLICY);
			return;
		}
		if (!TitleMenuParam.m_PageCheckUserAuthentication) {
			TitleMenuParam.m_PageCheckUserAuthentication = true;

			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_USER_AUTHENTICATION);
			return;
		}
		if (!TitleMenuParam.m_PageCheckRestore) {
			TitleMenuParam.m_PageCheckRestore = true;
			// Cleared before the restore check is requested, so only that check decides the scene
			// choice further down, not a value left from an earlier pass.
			TitleMenuParam.m_RestoreRecovery = false;

			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_RESTORE_CHK);
			return;
		}
		if (!TitleMenuParam.m_PageCheckLoadAssetBundle) {
			TitleMenuParam.m_PageCheckLoadAssetBundle = true;

			int quality = Singleton<LocalSaveManager>.Instance.LoadFuncQualityLevel();
			// -1 stands for no saved level; in that case the level SystemUtil reports is saved
			// before the asset bundle step is requested.
			if (quality == -1) {
				Singleton<LocalSaveManager>.Instance.SaveFuncQualityLevel(SystemUtil.GetQualityLevel());
			}

			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_LOAD_ASSETBUNDLE);
			return;
		}
		if (!TitleMenuParam.m_PageCheckLoadStoreProduct) {
			TitleMenuParam.m_PageCheckLoadStoreProduct = true;

			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_LOAD_STORE_PRODUCT);
			return;
		}
		// Waits here frame after frame until resident resources report ready; if the manager does
		// not exist, the wait is skipped.
		if (Singleton<ResidentResourceManager>.Instance != null) {
			if (!Singleton<ResidentResourceManager>.Instance.m_AllResourceOK) {
				Debug.Log("Wait Resident Resource ...");
				return;
			}
		}

		// 通常
		ESCENE next_scene = ESCENE.eSCENE_MAINMENU;

		if (TitleMenuParam.m_RestoreRecovery) {
			// 復帰データがある ( 開始時に消えるので ... )
			if (Singleton<SceneGoesParam>.Instance != null &&
				Singleton<LocalSaveManager>.Instance != null) {
				// ゲーム画面依存
				if (Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameRestore() != null) {
					// Restore data wins over start data when both exist, and either one switches
					// the target to game main. With neither, the scene stays the main menu,
					// although the build parameter below is still created.
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore = Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameRestore();
					next_scene = ESCENE.eSCENE_GAMEMAIN;
				}
				else if (Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameStart() != null) {
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain = Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameStart();
					next_scene = ESCENE.eSCENE_GAMEMAIN;
				}

				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild = new SceneGoesParamToGameMainBuild();
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild = TitleMenuParam.m_RestoreQuestBuild;
			}
		}
		else {
			// Without recovery, any game-main parameters left in SceneGoesParam are cleared, so
			// the main menu starts without them.
			Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain = null;
			Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild = null;
			Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore = null;
		}
		Singleton<LocalSaveManager>.Instance.SaveFuncRestoreVersion();
		SoundUtil.StopBGM();
		if (Singleton<TimeManager>.Instance != null) {
			MainMenuParam.m_TimeEnterMenu = Singleton<TimeManager>.Instance.m_TimeNow;
		}

		Singleton<SceneManager>.Instance.RequestLoad(next_scene);
	}

	protected override void LayoutSwitchSetting(bool bActive) {
		base.LayoutSwitchSetting(bActive);
		if (!bActive) {
			return;
		}
	}
}
