/// <summary>
/// Builds and runs a scrollable list of useful-tip help topics in the main menu. Start collects
/// pairs of text keys in m_HelpList and makes one row per pair by cloning the help row template
/// under the UIGrid child. It then attaches a DraggablePanelMoveCheck to the draggable panel.
/// Update turns a row release that was not a panel move into a message window and, while that
/// window is open, only waits for it to close. Rows and entries are matched by shared index.
/// </summary>
public class MainMenuSeqOthersHelpUseful : MainMenuSeq
{
	// =========== プロパティ ============

	private UnityEngine.GameObject[]					m_HelpListObject;

	/// <summary>
	/// Open topic window. While set, Update does nothing but watch for its closing.
	/// </summary>
	private Dialog										m_HelpDialog;

	private TemplateList<HelpStruct>					m_HelpList = new TemplateList<HelpStruct>();

	private UnityEngine.GameObject						m_DraggablePanelObj;
	private DraggablePanelMoveCheck						m_DraggablePanelChk;

	private UnityEngine.GameObject						m_DragNGUIGridObj;
	private UIGrid										m_DragNGUIGrid;

	/// <summary>
	/// Stores keys for GameTextManager, not shown text. The title key is resolved for the row
	/// label, and both keys go unchanged to OpenMsgWindow.
	/// </summary>
	public class HelpStruct
	{
		public string									m_HelpTitle;
		public string									m_HelpDetail;

		public HelpStruct(string strTitle, string strDetail)
		{
			m_HelpTitle = strTitle;
			m_HelpDetail = strDetail;
		}
	}

	// ======= 初期化〜開始 =========

	protected override void Start()
	{
		base.Start();
		
		// Without the text manager, the scene reference holder or its help row template, no rows
		// are made. The panel lookup is skipped too, so m_DraggablePanelObj stays null and no move
		// check is attached.
		if (Singleton<GameTextManager>.Instance != null &&
			Singleton<SceneObjReferMainMenu>.Instance != null &&
			Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectHelp != null) {
			m_HelpList.Add(new HelpStruct("USEFUL_010_TITLE", "USEFUL_010_DETAIL")); //光源保有数と出現率
			m_HelpList.Add(new HelpStruct("USEFUL_011_TITLE", "USEFUL_011_DETAIL"));
			m_HelpList.Add(new HelpStruct("USEFUL_012_TITLE", "USEFUL_012_DETAIL"));
			m_HelpList.Add(new HelpStruct("USEFUL_013_TITLE", "USEFUL_013_DETAIL"));
			m_HelpList.Add(new HelpStruct("USEFUL_014_TITLE", "USEFUL_014_DETAIL"));
			m_HelpList.Add(new HelpStruct("USEFUL_015_TITLE", "USEFUL_015_DETAIL"));
			m_HelpList.Add(new HelpStruct("USEFUL_016_TITLE", "USEFUL_016_DETAIL"));
			m_HelpList.Add(new HelpStruct("USEFUL_017_TITLE", "USEFUL_017_DETAIL"));
			m_HelpList.Add(new HelpStruct("USEFUL_018_TITLE", "USEFUL_018_DETAIL"));
			m_HelpList.Add(new HelpStruct("USEFUL_019_TITLE", "USEFUL_019_DETAIL"));
			m_HelpList.Add(new HelpStruct("USEFUL_020_TITLE", "USEFUL_020_DETAIL"));
			m_HelpList.Add(new HelpStruct("USEFUL_021_TITLE", "USEFUL_021_DETAIL"));
			m_HelpList.Add(new HelpStruct("USEFUL_022_TITLE", "USEFUL_022_DETAIL"));	// 画面上限下限

			// Sized from m_HelpList.m_BufferSize, which the loop below also uses as its bound, so
			// row slot i pairs with entry i.
			m_HelpListObject = new UnityEngine.GameObject[m_HelpList.m_BufferSize];

			m_DragNGUIGridObj = UnityUtil.GetChildNode(this.gameObject, "UIGrid");
			m_DraggablePanelObj = UnityUtil.GetChildNode(this.gameObject, "UIDraggablePanel");

			if (m_DragNGUIGridObj != null) {
				UnityEngine.Vector3	scale = Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectHelp.transform.localScale;
				string	strTextResult = string.Empty;
				// Text from BTN_FORMAT_ZENKAKU is put in front of each row title.
				string	strFormatZenkaku = Singleton<GameTextManager>.Instance.GetText( "BTN_FORMAT_ZENKAKU");

				for (int i = 0; i < m_HelpList.m_BufferSize; ++i) {
					m_HelpListObject[i] = UnityEngine.GameObject.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectHelp) as UnityEngine.GameObject;
					m_HelpListObject[i].transform.parent = m_DragNGUIGridObj.transform;
					m_HelpListObject[i].transform.localScale = scale;
					// All rows begin at the grid origin. The UIGrid places them when
					// PageSwitchSetting sets repositionNow.
					m_HelpListObject[i].transform.localPosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
					strTextResult = strFormatZenkaku + Singleton<GameTextManager>.Instance.GetText( m_HelpList[i].m_HelpTitle );
					UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_HelpListObject[i], "ElementLabel"), strTextResult);
					UnityUtil.SetObjectEnabled(m_HelpListObject[i], true);
					// Lets a drag that starts on a row scroll the NGUI draggable panel.
					UnityUtil.AddComponent(m_HelpListObject[i], "UIDragPanelContents");
				}
			}
		}
		if (m_DraggablePanelObj != null) {
			// Update needs this component and its m_DraggablePanelMoved flag to be false before
			// any row can open a window.
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
	}

	private void Update()
	{
		if (PageSwitchUpdate() == false) {
			return;
		}
		if (m_HelpDialog != null) {
			// A pressed button in the window only clears the reference. A back-button input closes
			// the window here with the return sound. Either way the frame ends, so no list or
			// back-to-title input runs while a window is open.
			if (m_HelpDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE) {
				m_HelpDialog = null;
			} else if (Input2DManager.Instance.m_BackButonInputTrigger) {
				m_HelpDialog.Close();
				m_HelpDialog = null;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
			return;
		}
		if (MainMenuParam.m_IsDialog == false) {
			if ((Singleton<TutorialManager>.Instance == null) || (Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true)) {
				if (BackToTitleCommon() == true) {
					return;
				}
			}
		}
		// Checked after back-to-title handling, so a frame that returns from BackToTitleCommon
		// opens no row. Otherwise the first row object equal to the released object opens the
		// entry at its index.
		if (m_DraggablePanelChk != null && m_DraggablePanelChk.m_DraggablePanelMoved == false && Input2DManager.Instance != null &&
			Input2DManager.Instance.m_TouchObjectRelease != null &&
			Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
			for (int i = 0; i < m_HelpListObject.Length; ++i) {
				if (Input2DManager.Instance.m_TouchObjectRelease == m_HelpListObject[i]) {
					m_HelpDialog = DialogManager.OpenMsgWindow(m_HelpList[i].m_HelpTitle, m_HelpList[i].m_HelpDetail);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					break;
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
		if (bBack == true) {
			return;
		}
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS, GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_USEFUL"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_TIPS"));

		// On each forward activation the rows are re-laid out by the grid, the panel is reset, and
		// SetDraggablePanelAutoLockHeight is applied with the grid and 420.
		m_DragNGUIGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
		if (m_DragNGUIGrid) {
			m_DragNGUIGrid.repositionNow = true;
		}
		UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);
		UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj, m_DragNGUIGridObj, 420.0f);
	}
}
