/*
 * Drives the title screen's tap-to-start state. Start finds the child button objects, destroys the
 * debug and tutorial-skip buttons, and makes the tracking start call once per process. Each
 * Update, after the layout switch is ready, handles one matter in priority order: the
 * out-of-memory notice, the post-tap patch and version check, the error dialog, the quit dialog,
 * the back button, taps on the input area or sub-menu, and finally the sign-in button. A tap on
 * the input area sets m_GotoNext, which holds Update in the version-check branch until a page
 * switch is requested.
 */
using UnityEngine;
using System;

/// <summary>
/// タイトル入力待ちシーケンス.
/// </summary>
public class TitleMenuSeqWaitInput : LayoutSwitchSeq
{
    /// <summary>
    /// Indices into m_ObjectLinker. They are not declared in order and index 1 is unused, so
    /// LINKER_MAX must stay above the largest index, which is 8.
    /// </summary>
    private const int LINKER_INPUT = 0;
    private const int LINKER_TUTORIAL_SKIP = 3;
    private const int LINKER_ACHIEVEMENT_SIGN = 2;
    private const int LINKER_DEBUG = 4;
    private const int LINKER_DEBUG_RESTORE = 5;
    private const int LINKER_DEBUG_STORE_CRASH = 6;
    private const int LINKER_SUB_MENU_OPEN = 7;
    private const int LINKER_DEBUG_SERVER_CRASH = 8;
    private const int LINKER_MAX = 9;
    /// <summary>
    /// Child objects found in Start. Slots for destroyed buttons are set to null right after
    /// lookup.
    /// </summary>
    private GameObject[] m_ObjectLinker = new GameObject[LINKER_MAX];

    private Dialog m_DialogGotoQuit = null;
    /// <summary>
    /// Set true by a tap on the input area and never cleared in this class, so every later Update
    /// runs the version-check branch.
    /// </summary>
    private bool m_GotoNext = false;

    private Dialog m_UpdateDialog = null;
	private Dialog m_OutOfMemoryErrorDialog = null;
    private Dialog m_ErrorDialog = null;

    /// <summary>
    /// Static, so the start call runs once per process rather than once per instance.
    /// </summary>
    private static bool m_PartyTrackSetup = false;
    private static readonly int DEF_PARTYTRACK_SDK_ANDROID_ID = 0;
    private static readonly string DEF_PARTYTRACK_SDK_ANDROID_KEY = "YOUR_PARTYTRACK_APP_KEY";

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public TitleMenuSeqWaitInput()
    {
    }

    /// <summary>
    /// 開始.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (m_PartyTrackSetup == false)
        {
            Partytrack.start(DEF_PARTYTRACK_SDK_ANDROID_ID, DEF_PARTYTRACK_SDK_ANDROID_KEY);
            m_PartyTrackSetup = true;
        }

        m_ObjectLinker[LINKER_INPUT] = UnityUtil.GetChildNode(this.gameObject, "InputCollide");
        m_ObjectLinker[LINKER_TUTORIAL_SKIP] = UnityUtil.GetChildNode(this.gameObject, "btn_skip_tutorial");
        m_ObjectLinker[LINKER_ACHIEVEMENT_SIGN] = UnityUtil.GetChildNode(this.gameObject, "btn_google_signin");
        m_ObjectLinker[LINKER_DEBUG] = UnityUtil.GetChildNode(this.gameObject, "btn_debug");
        m_ObjectLinker[LINKER_DEBUG_RESTORE] = UnityUtil.GetChildNode(this.gameObject, "btn_debug_restore");
        m_ObjectLinker[LINKER_DEBUG_STORE_CRASH] = UnityUtil.GetChildNode(this.gameObject, "btn_crash_store");
        m_ObjectLinker[LINKER_SUB_MENU_OPEN] = UnityUtil.GetChildNode(this.gameObject, "btn_open_menu");
        m_ObjectLinker[LINKER_DEBUG_SERVER_CRASH] = UnityUtil.GetChildNode(this.gameObject, "btn_crash_server");
        // The tutorial-skip and debug buttons are destroyed and their slots nulled. The input,
        // sign-in and sub-menu objects are kept.
        UnityEngine.Object.Destroy(m_ObjectLinker[LINKER_TUTORIAL_SKIP]);
        UnityEngine.Object.Destroy(m_ObjectLinker[LINKER_DEBUG]);
        UnityEngine.Object.Destroy(m_ObjectLinker[LINKER_DEBUG_RESTORE]);
        UnityEngine.Object.Destroy(m_ObjectLinker[LINKER_DEBUG_STORE_CRASH]);
        UnityEngine.Object.Destroy(m_ObjectLinker[LINKER_DEBUG_SERVER_CRASH]);
        m_ObjectLinker[LINKER_TUTORIAL_SKIP] = null;
        m_ObjectLinker[LINKER_DEBUG] = null;
        m_ObjectLinker[LINKER_DEBUG_RESTORE] = null;
        m_ObjectLinker[LINKER_DEBUG_STORE_CRASH] = null;
        m_ObjectLinker[LINKER_DEBUG_SERVER_CRASH] = null;
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public void Update()
    {
        if(LayoutSwitchUpdate() == false) {
            return;
        }

		// The out-of-memory notice outranks everything else. Its dialog opens on the first frame,
		// and the flag is cleared only after a button press.
		if(ResidentParam.m_OutOfMemoryError) {
			// メモリーエラー通知.
			if(m_OutOfMemoryErrorDialog == null) {
				m_OutOfMemoryErrorDialog = DialogManager.Open1B("ERROR_MEMORY_ERROR", "ERROR_MEMORY_ERROR_DETAIL", "ERROR_MEMORY_ERROR_BTN_OK");
			}
			else {
				if(m_OutOfMemoryErrorDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
					// ボタンを押されたのでクリア.
					m_OutOfMemoryErrorDialog = null;
					ResidentParam.m_OutOfMemoryError = false;
				}
			}
			return;
		}

        if(m_GotoNext) {
            // バージョンチェック.
            if(Singleton<PatchManager>.Instance == null || Singleton<PatchManager>.Instance.CheckRequestFinishText() == false) {
                Singleton<LoadingManager>.Instance.RequestLoadingStart(LOADING_TYPE.PATCH);
            }
            else {
                Singleton<LoadingManager>.Instance.RequestLoadingFinish(LOADING_TYPE.PATCH);

                bool bUpdateError = false;
                // While CheckAppUpdate returns true, pressing the button opens the store link and
                // clears the dialog. Since m_GotoNext stays set, the dialog reopens on the next
                // frame.
                if(PatchUtil.CheckAppUpdate() == true) {
                    bUpdateError = true;
                }

                if(bUpdateError == true) {
                    // バージョンエラー.
                    if(m_UpdateDialog == null) {
                        m_UpdateDialog = DialogManager.Open1B("ERROR_VERSION_UP_TITLE", "ERROR_VERSION_UP", "BTN_OK");
                    }
                    if(m_UpdateDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
                        //バージョン更新の為、プレイストアへ飛ばす処理に変更致します。
                        Application.OpenURL(GlobalDefine.WEB_LINK_PLAYSTORE);
                        m_UpdateDialog = null;
                    }
                }
                else {
                    // Saves the asset bundle path version only when it differs from the hard-coded
                    // value; otherwise it just logs.
                    string strOldPath = Singleton<LocalSaveManager>.Instance.LoadFuncAssetBundlePathVersion();
                    if(strOldPath != "3.2.0") {
                        Singleton<LocalSaveManager>.Instance.SaveFuncAssetBundlePathVersion("3.2.0");
                    }
                    else {
                        Debug.Log("AssetBundle Path Same!! - " + strOldPath);
                    }

                    // インフォメーションのURL.
                    if(Singleton<PatchManager>.Instance != null) {
                        string strURL = Singleton<PatchManager>.Instance.GetPatchText("WEBVIEW_INFO_URL");
                        // A non-empty patch text overrides the information URL. An empty one falls
                        // back to the built-in link.
                        if(strURL.Length > 0) {
                            ResidentParam.m_WebViewInfoURL = strURL;
                        }
                        else {
                            ResidentParam.m_WebViewInfoURL = GlobalDefine.WEB_LINK_INFORMATION;
                        }
                    }

                    // This is the only path out of the sequence after a tap.
                    Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_SWITCH_PAGE, false);
                }
            }
            return;
        }

        // The error dialog is dismissed by any button or by the back button. The return sound
        // plays only for the back button.
        if(m_ErrorDialog != null) {
            if(m_ErrorDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
                m_ErrorDialog = null;
            } else if(Input2DManager.Instance.m_BackButonInputTrigger) {
                m_ErrorDialog.Close();
                m_ErrorDialog = null;
                SoundUtil.PlaySE(SEID.SE_MENU_RET);
            }
            return;
        }
        if(m_DialogGotoQuit != null) {
            if(m_DialogGotoQuit.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
                // Button 01 quits the application; any other button only dismisses the dialog.
                if(m_DialogGotoQuit.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01) {
                    Application.Quit();
                }
                m_DialogGotoQuit = null;
            }
            else {
                if((Input2DManager.Instance != null) && Input2DManager.Instance.m_BackButonInputTrigger) {
                    m_DialogGotoQuit.Close();
                    m_DialogGotoQuit = null;
                    SoundUtil.PlaySE(SEID.SE_MENU_RET);
                }
            }
            return;
        }

        // The back button opens the quit dialog only when no other dialog is active. The press is
        // consumed either way.
        if(Input2DManager.Instance != null && Input2DManager.Instance.m_BackButonInputTrigger == true) {
            if(Singleton<DialogManager>.Instance.CheckDialogActive() == false) {
                m_DialogGotoQuit = DialogManager.Open2B2("BACKBTN_QUIT", "BACKBTN_QUIT_DETAIL", "BTN_HAI", "BTN_IIE");
            }
            return;
        }
        // A release counts only when it ends on the same object it started on, per
        // m_TouchObjectReleaseEqualTriger, and that object is the InputCollide node.
        if (Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_INPUT] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
        {
            m_GotoNext = true;
            SoundUtil.PlaySE(SEID.SE_MENU_OK);
            return;
        }


		if(Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_SUB_MENU_OPEN] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
			// サブメニュー.
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_OPEN_SUBMENU);
			return;
		}

        // PlayService
        bool bSign;

        // Shows the sign-in button only while not signed in. isSignedIn is polled every frame in
        // both branches.
        if (UnityUtil.ChkObjectEnabled(m_ObjectLinker[LINKER_ACHIEVEMENT_SIGN]) == true)
        {
            bSign = PlayGameServiceUtil.isSignedIn();

            if (bSign == true)
            {
                UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_ACHIEVEMENT_SIGN], false);
            }
        }
        else
        {
            bSign = PlayGameServiceUtil.isSignedIn();

            if (bSign == false)
            {
                UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_ACHIEVEMENT_SIGN], true);
            }
        }

        if (Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_ACHIEVEMENT_SIGN] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
        {
            Debug.Log("PlayGameService Sign In!!");
            // A patch text of exactly "1" disables sign-in and shows an explanatory dialog
            // instead. Null and empty values are checked first.
            string strValue = Singleton<PatchManager>.Instance.GetPatchText("GOOGLE_ACHIEVEMENT_DISABLE");
            if (strValue != null && strValue.Length > 0 && strValue == "1")
            {
                m_ErrorDialog = DialogManager.Open1B("ACHIEVEMENT_DISABLE_TITLE", "ACHIEVEMENT_DISABLE_DETAIL", "BTN_OK");
                SoundUtil.PlaySE(SEID.SE_MENU_OK);
                return;
            }

            // The button is hidden as soon as SignIn is requested. The polling above shows it
            // again if isSignedIn stays false.
            PlayGameServiceUtil.SignIn();
            UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_ACHIEVEMENT_SIGN], false);
            SoundUtil.PlaySE(SEID.SE_MENU_OK);
            return;
        }
    }

	/// <summary>
	/// レイアウト切り替え時の設定.
	/// </summary>
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
        // All setup below runs only on activation.
        if (bActive == false) {
            return;
        }

		// フラグクリア.
		ResidentParam.m_StoreCrashPointDialog = false;
		ResidentParam.m_ServerAPICrashPointDialog = false;

        if (PlayGameServiceUtil.isSignedIn() == true)
        {
            UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_ACHIEVEMENT_SIGN], false);
        }

		bool bShowTutorialSkip = false;
		if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false) {
			bShowTutorialSkip = true;
		}
        bShowTutorialSkip = false;  // スキップ削除.
		if(bShowTutorialSkip) {
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_TUTORIAL_SKIP], true);
		}
		else {
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_TUTORIAL_SKIP], false);
		}

		// ユーザーID.
		GameObject objectID = UnityUtil.GetChildNode(this.gameObject, "Userid");
		// The label shows the display form of the saved user ID. It is hidden when the saved ID is
		// 0.
		if(objectID != null) {
			uint nUserID = Singleton<LocalSaveManager>.Instance.LoadFuncUserID();
			if(nUserID != 0) {
				UnityUtil.SetUILabelValue(objectID, "ID:" + UnityUtil.CreateDrawUserID(nUserID));
			}
			else {
				UnityUtil.SetObjectEnabled(objectID, false);
			}
		}
	}
}
