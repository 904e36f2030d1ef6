/*
 * Screen for choosing the asset quality level, with three buttons mapped to levels 0, 1 and 2.
 * Each time the page turns on, it locks asset bundle updates, reads the saved level (storing the
 * device default if nothing is saved yet) and marks the current button. Update shows the back
 * button once the fade-in ends, then ignores input until AssetBundleManager reports that it has
 * caught the lock. Picking the saved level, or going back, returns to SEQ_WAIT_INPUT. Picking a
 * different level opens a yes/no dialog; on yes the level is saved, all bundle caches are cleared
 * and package parameters are set up again. The lock is released when the page is switched off.
 */
using UnityEngine;

/// <summary> アセットバンドル画質選択シーケンス.cs
/// 
/// </summary>
public class TitleMenuSeqAssetBundleSelect : LayoutSwitchSeq
{
	/// <summary>
	/// Indices into m_LinkerObject: the first five are nodes found by name under this page, and the
	/// NOW_ entries are each button's "line_select" child, which marks the current level.
	/// </summary>
	const int LINKER_QUALITY_1_1		= 0;
	const int LINKER_QUALITY_1_2		= 1;
	const int LINKER_QUALITY_1_4		= 2;
	const int LINKER_BACK				= 3;
	const int LINKER_SAFETY				= 4;
	const int LINKER_NOW_1_1			= 5;
	const int LINKER_NOW_1_2			= 6;
	const int LINKER_NOW_1_4			= 7;
	const int LINKER_MAX				= 8;
	private GameObject[]				m_LinkerObject		= new GameObject[LINKER_MAX];
	/// <summary>
	/// Non-null while the confirm dialog is open; Update polls its pressed button every frame.
	/// </summary>
	private Dialog						m_QualityFixDialog	= null;
	/// <summary>
	/// The level from the last button pressed (0, 1 or 2). This value is saved if the dialog is
	/// confirmed.
	/// </summary>
	private int							m_QualityLevel		= -1;

	protected override void Start()
	{
		base.Start();

		m_LinkerObject[LINKER_QUALITY_1_1]	= UnityUtil.GetChildNode(gameObject, "btn_1_1");
		m_LinkerObject[LINKER_QUALITY_1_2]	= UnityUtil.GetChildNode(gameObject, "btn_1_2");
		m_LinkerObject[LINKER_QUALITY_1_4]	= UnityUtil.GetChildNode(gameObject, "btn_1_4");
		m_LinkerObject[LINKER_BACK]			= UnityUtil.GetChildNode(gameObject, "btn_return");
		m_LinkerObject[LINKER_SAFETY]		= UnityUtil.GetChildNode(gameObject, "DialogSafety");
		// The back button stays hidden until Update sees the fade-in finish.
		UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BACK],false);

		// These lookups use the button nodes found above, so they must come after them.
		m_LinkerObject[LINKER_NOW_1_1] = UnityUtil.GetChildNode(m_LinkerObject[LINKER_QUALITY_1_1], "line_select");
		m_LinkerObject[LINKER_NOW_1_2] = UnityUtil.GetChildNode(m_LinkerObject[LINKER_QUALITY_1_2], "line_select");
		m_LinkerObject[LINKER_NOW_1_4] = UnityUtil.GetChildNode(m_LinkerObject[LINKER_QUALITY_1_4], "line_select");
	}

	public void Update()
	{
		// Nothing below runs until the layout switch reports this page ready.
		if (LayoutSwitchUpdate() == false)
		{
			return;
		}
		//戻るボタン表示
		if (m_AnimationClipFadeTop.FadeFinishCheck() && !UnityUtil.ChkObjectEnabled(m_LinkerObject[LINKER_BACK]))
		{
			UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BACK], true);
		}
		//	アセットバンドル更新中なら無反応
		if (Singleton<AssetBundleManager>.Instance.m_AssetBundleUpdateLockCatch == false)
		{
			// Waits for AssetBundleManager to acknowledge the lock taken in LayoutSwitchSetting,
			// and logs once per frame while waiting.
			Debug.Log("AssetBundleManager UpdateLock Catch Wait ...");
			return;
		}

		bool bRequestReturn = false;

		// Going back can come from the back-button trigger, or from a release on the back button
		// or the safety node when m_TouchObjectReleaseEqualTriger is set.
		if( Input2DManager.Instance.m_BackButonInputTrigger == true )
		{
			bRequestReturn = true;
		}

		if( Input2DManager.Instance.m_TouchObjectRelease != null )
		{
			if( (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK])||
				(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SAFETY]) )
			{
				if( Input2DManager.Instance.m_TouchObjectReleaseEqualTriger )
				{
					bRequestReturn = true;
				}
			}
		}

		if(bRequestReturn)
		{
			// Any open confirm dialog is closed before leaving, so it does not stay on screen over
			// the next page.
			if( m_QualityFixDialog != null )
			{
				m_QualityFixDialog.Close();
				m_QualityFixDialog = null;
			}
			//	アセット画質確認→初期化シーケンスへ
			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_WAIT_INPUT,false);
			SoundUtil.PlaySE( SEID.SE_MENU_RET );
			return;
		}

		//	ダイアログ表示中なら抜ける
		if( m_QualityFixDialog != null )
		{
			// EDIALOG_BTN_NONE means the dialog is still open. In every case the return below
			// keeps quality input blocked for this frame.
			if( m_QualityFixDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				// eDIALOG_BTN_01 is the first button, opened with the "BTN_HAI" label. Any other
				// button just drops the dialog and leaves the old level saved.
				if( m_QualityFixDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
				{
					//	保存
					Singleton<LocalSaveManager>.Instance.SaveFuncQualityLevel( m_QualityLevel );
					//	キャッシュを全削除
					if( Singleton<AssetBundleManager>.Instance != null )
					{
						// The caches are cleared first, then the package parameters are set up
						// again under the level just saved.
						Singleton<AssetBundleManager>.Instance.ClearAssetBundleWithCache();
						//	データロードしなおし
						Singleton<AssetBundleManager>.Instance.SetupAssetBundlePackageParam();
					}
					
					//	アセット画質確認→初期化シーケンスへ
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_WAIT_INPUT,false);
				}
				else
				{
					//	何もしない
				}
				// Once the reference is dropped, quality buttons are read again from the next
				// frame.
				m_QualityFixDialog = null;
			}
			return;
		}

		//	画質選択入力チェック
		if (Input2DManager.Instance.m_TouchObjectRelease != null)
		{
			if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
			{
				// btn_1_1 gives 0, btn_1_2 gives 1 and btn_1_4 gives 2. A release on any other
				// object leaves -1, and nothing happens.
				int iQualityLevel = -1;
				if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_QUALITY_1_1])
				{
					iQualityLevel = 0;
				}
				if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_QUALITY_1_2])
				{
					iQualityLevel = 1;
				}
				if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_QUALITY_1_4])
				{
					iQualityLevel = 2;
				}
				if( iQualityLevel != -1 )
				{
					SoundUtil.PlaySE( SEID.SE_MENU_OK );
					m_QualityLevel = iQualityLevel;

					//	画質設定が変わっていないかチェック
					int iPrefsQualityLevel = Singleton<LocalSaveManager>.Instance.LoadFuncQualityLevel();
					// For example, with 1 saved, tapping btn_1_2 goes straight back to wait input
					// with no dialog and no cache clear.
					if( iPrefsQualityLevel == m_QualityLevel )
					{
						//	アセット画質確認→初期化シーケンスへ
						Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_WAIT_INPUT,false);
						return;
					}

					//	画質が変わっていたら警告表示
					switch( m_QualityLevel )
					{
						case 0:	// 高画質
						{
							m_QualityFixDialog = DialogManager.Open2B( "QUALITY_SWITCH_DIALOG_TITLE","QUALITY_SWITCH_DIALOG_DETAIL","BTN_HAI","BTN_IIE", true,true );
						}
						break;
						case 1:	// 標準
						{
							m_QualityFixDialog = DialogManager.Open2B( "QUALITY_SWITCH_DIALOG_TITLE","QUALITY_SWITCH_DIALOG_DETAIL","BTN_HAI","BTN_IIE", true,true );
						}
						break;
						case 2:	// 軽量
						{
							m_QualityFixDialog = DialogManager.Open2B( "QUALITY_SWITCH_DIALOG_TITLE","QUALITY_SWITCH_DIALOG_DETAIL","BTN_HAI","BTN_IIE", true,true );
						}
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// 画面切り替え中の消灯直前
	/// </summary>
	public override bool LayoutSwitchEventDisableAfter()
	{
		base.LayoutSwitchEventDisableAfter();

		// Releases the update lock taken when the page turned on.
		Singleton<AssetBundleManager>.Instance.m_AssetBundleUpdateLock = false;
		return false;
	}

	/// <summary>
	/// 外部からのON/OFF制御切替
	/// </summary>
	/// <param name="bActive"></param>
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		if(bActive == false)
		{
			return;
		}

		// The lock is taken every time the page turns on, before the saved level is read.
		Singleton<AssetBundleManager>.Instance.m_AssetBundleUpdateLock = true;
		int PrefsQualityLevel = Singleton<LocalSaveManager>.Instance.LoadFuncQualityLevel();
		// -1 means no level is saved yet. The device level from SystemUtil is saved and then read
		// back, so the marker shows the stored value.
		if( PrefsQualityLevel == -1  ) {
			Singleton<LocalSaveManager>.Instance.SaveFuncQualityLevel(SystemUtil.GetQualityLevel());		//	ここから再度参照
			PrefsQualityLevel = Singleton<LocalSaveManager>.Instance.LoadFuncQualityLevel();
		}
		// Exactly one marker is shown. Any saved value other than 0 or 1 marks the 1/4 button.
		if( PrefsQualityLevel == 0 )
		{
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_NOW_1_1], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_NOW_1_2], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_NOW_1_4], false);
		}
		else if( PrefsQualityLevel== 1 )
		{
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_NOW_1_1], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_NOW_1_2], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_NOW_1_4], false);
		}
		else
		{
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_NOW_1_1], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_NOW_1_2], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_NOW_1_4], true);
		}
		//	戻るボタン非表示
		UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BACK], false);
	}

}
