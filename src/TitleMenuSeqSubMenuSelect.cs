/*
 * Runs the title screen's sub-menu: it watches which button is released each frame and asks
 * TitleMenuManager for the matching page, or goes back to SEQ_WAIT_INPUT on cancel. Start finds
 * the buttons by child name, and the back button stays hidden until the top fade animation
 * finishes. While the transfer-disabled dialog is open, it takes all input until a button is
 * pressed or back is used.
 */
using UnityEngine;

public class TitleMenuSeqSubMenuSelect : LayoutSwitchSeq
{
	/// <summary>
	/// Indices into m_LinkerObject; LINKER_MAX is its size.
	/// </summary>
	private const int LINKER_QUALITYSWITCH				= 0;
	private const int LINKER_DATA_TRANSFER				= 1;
	private const int LINKER_MASTER_CLEAR				= 2;
	private const int LINKER_BACK						= 3;
	private const int LINKER_SAFETY						= 4;
	private const int LINKER_MAX						= 5;

	private UnityEngine.GameObject[] m_LinkerObject = new UnityEngine.GameObject[LINKER_MAX];

	/// <summary>
	/// Non-null while the transfer-disabled dialog is open; Update ignores other input until it is
	/// cleared.
	/// </summary>
	private Dialog m_DialogTransferDisable = null;	// 引き継ぎ(OTHERS_TRANSFER_DISABLE_DETAIL)

	protected override void Start()
	{
		base.Start();

		// Child objects found by name; a release is matched to a button by comparing it with
		// these.
		m_LinkerObject[LINKER_QUALITYSWITCH] = UnityUtil.GetChildNode(base.gameObject, "btn_menu_QualitySwitch");
		m_LinkerObject[LINKER_DATA_TRANSFER] = UnityUtil.GetChildNode(base.gameObject, "btn_menu_Transfer");
		m_LinkerObject[LINKER_MASTER_CLEAR] = UnityUtil.GetChildNode(base.gameObject, "btn_clear_cache");
		m_LinkerObject[LINKER_BACK] = UnityUtil.GetChildNode(base.gameObject, "btn_return");
		m_LinkerObject[LINKER_SAFETY] = UnityUtil.GetChildNode(base.gameObject, "DialogSafety");

		// Hidden at start and shown by Update once the fade has finished.
		UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BACK], false);
	}

	public void Update()
	{
		if(LayoutSwitchUpdate() == false)
		{
			return;
		}

		// The back button is shown once, on the first frame after the top fade finishes while it's
		// still hidden.
		if(m_AnimationClipFadeTop.FadeFinishCheck() == true &&
			UnityUtil.ChkObjectEnabled(m_LinkerObject[LINKER_BACK]) == false)
		{
			UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BACK], true);
		}

		// 引き継ぎチェック
		if (m_DialogTransferDisable != null)
		{
			// Pressing a dialog button only drops the reference, while the back input closes the
			// dialog here and plays the return sound.
			if (m_DialogTransferDisable.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				m_DialogTransferDisable = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				m_DialogTransferDisable.Close();
				m_DialogTransferDisable = null;

				// SE
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}

			// Returns while the dialog is open, even on the frame it is cleared, so that input
			// isn't read as a menu choice as well.
			return;
		}


		bool bCancelCheck = false;

		

		// Cancel comes from the back input or from a release on the back button or the safety
		// object, the latter only when m_TouchObjectReleaseEqualTriger is set.
		if(Input2DManager.Instance.m_BackButonInputTrigger == true)
		{
			bCancelCheck = true;
		}
		else if(Input2DManager.Instance.m_TouchObjectRelease != null)
		{
			if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK]
				|| Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SAFETY])
			{
				if(Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
				{
					bCancelCheck = true;
				}
			}
		}

		if(bCancelCheck == true)
		{
			// Cancel returns to the title's wait-for-input page.
			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_WAIT_INPUT, false);

			SoundUtil.PlaySE(SEID.SE_MENU_RET);
			return;
		}

		// Each button is checked on its own, but a release matches at most one of them.
		if(Input2DManager.Instance.m_TouchObjectRelease != null)
		{
			if( Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true )
			{
				if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_QUALITYSWITCH])
				{
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_DEBUG_ASSETBUNDLE_SELECT,false);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}

				if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_DATA_TRANSFER])
				{
					// 引き継ぎ可否チェック
					bool concludeChk = false;
					// Transfer is blocked only if PatchManager exists and its "TRANSFER_DISABLE"
					// text check against "0" fails; without a PatchManager it is allowed.
					if (Singleton<PatchManager>.Instance != null && !Singleton<PatchManager>.Instance.CheckPatchText("TRANSFER_DISABLE", "0")) concludeChk = true;

					if (concludeChk == true)
					{
						SoundUtil.PlaySE(SEID.SE_MENU_NG);
						m_DialogTransferDisable = DialogManager.Open1B(
							"OTHERS_TRANSFER_DISABLE_TITLE",
							"OTHERS_TRANSFER_DISABLE_DETAIL",
							"BTN_OK",
							true,
							true);
					}
					else
					{
						Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_TRANSFER_MENU, false);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
					}
				}

				if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_MASTER_CLEAR])
				{
					Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_LOCAL_MASTER_CLEAR,false);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
			}
		}
	}

	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);

		//
		// 初期値にする
		//
		if(bActive == false)
		{
			return;
		}

		// Hiding the back button on each activation makes it wait for the fade again, as after
		// Start.
		UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_BACK], false);
	}
}
