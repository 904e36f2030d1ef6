/// <summary>
/// Builds and runs a scrollable list of rule help topics in the main menu. Start fills m_HelpList
/// with pairs of text keys and clones one row from the help row template per pair under the UIGrid
/// child. It then attaches a DraggablePanelMoveCheck to the draggable panel. Update opens a message
/// window for a tapped row unless the panel was dragged, and while that window is open it only
/// watches for it to close. Row objects and list entries share indices, so row i opens entry i.
/// </summary>
public class MainMenuSeqOthersHelpRule : MainMenuSeq
{
	// =========== プロパティ ============

	private UnityEngine.GameObject[]					m_HelpListObject;

	/// <summary>
	/// Message window opened for a topic. While it is non-null, Update handles nothing but its
	/// closing.
	/// </summary>
	private Dialog										m_HelpDialog;

	private TemplateList<HelpStruct>					m_HelpList = new TemplateList<HelpStruct>();

	private UnityEngine.GameObject						m_DraggablePanelObj;
	private DraggablePanelMoveCheck						m_DraggablePanelChk;

	private UnityEngine.GameObject						m_DragNGUIGridObj;
	private UIGrid										m_DragNGUIGrid;

	/// <summary>
	/// Holds text keys, not display text. The title key is looked up through GameTextManager for
	/// the row label, and both keys are handed unchanged to DialogManager.OpenMsgWindow.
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
		
		// If the text manager, the scene reference holder or its help row template is missing, no
		// rows are built. Both child lookups below are also skipped, so m_DraggablePanelObj stays
		// null and no move check is attached.
		if (Singleton<GameTextManager>.Instance != null &&
			Singleton<SceneObjReferMainMenu>.Instance != null &&
			Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectHelp != null) {
			m_HelpList.Add(new HelpStruct("HELP_000_TITLE", "HELP_000_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_001_TITLE", "HELP_001_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_002_TITLE", "HELP_002_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_003_TITLE", "HELP_003_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_004_TITLE", "HELP_004_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_005_TITLE", "HELP_005_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_006_TITLE", "HELP_006_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_007_TITLE", "HELP_007_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_008_TITLE", "HELP_008_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_009_TITLE", "HELP_009_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_010_TITLE", "HELP_010_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_011_TITLE", "HELP_011_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_012_TITLE", "HELP_012_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_013_TITLE", "HELP_013_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_014_TITLE", "HELP_014_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_015_TITLE", "HELP_015_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_016_TITLE", "HELP_016_DETAIL"));
			m_HelpList.Add(new HelpStruct("HELP_018_TITLE", "HELP_018_DETAIL"));

			// Sized from m_HelpList.m_BufferSize, which the loop below also uses as its bound, so
			// each row slot lines up with its entry.
			m_HelpListObject = new UnityEngine.GameObject[m_HelpList.m_BufferSize];

			m_DragNGUIGridObj = UnityUtil.GetChildNode(this.gameObject, "UIGrid");
			m_DraggablePanelObj = UnityUtil.GetChildNode(this.gameObject, "UIDraggablePanel");

			if (m_DragNGUIGridObj != null) {
				UnityEngine.Vector3	scale = Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectHelp.transform.localScale;
				string	strTextResult = string.Empty;
				// Text from BTN_FORMAT_ZENKAKU is put in front of every row title.
				string	strFormatZenkaku = Singleton<GameTextManager>.Instance.GetText( "BTN_FORMAT_ZENKAKU");

				for (int i = 0; i < m_HelpList.m_BufferSize; ++i) {
					m_HelpListObject[i] = UnityEngine.GameObject.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectHelp) as UnityEngine.GameObject;
					m_HelpListObject[i].transform.parent = m_DragNGUIGridObj.transform;
					m_HelpListObject[i].transform.localScale = scale;
					// Rows all start at the grid origin. They are laid out when PageSwitchSetting
					// sets repositionNow on the UIGrid.
					m_HelpListObject[i].transform.localPosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
					strTextResult = strFormatZenkaku + Singleton<GameTextManager>.Instance.GetText( m_HelpList[i].m_HelpTitle );
					UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_HelpListObject[i], "ElementLabel"), strTextResult);
					UnityUtil.SetObjectEnabled(m_HelpListObject[i], true);
					// UIDragPanelContents lets a drag that starts on a row move the NGUI draggable
					// panel.
					UnityUtil.AddComponent(m_HelpListObject[i], "UIDragPanelContents");
				}
			}
		}
		if (m_DraggablePanelObj != null) {
			// Update ignores row releases unless this component exists and reports
			// m_DraggablePanelMoved as false, so without it no row can open a dialog.
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
	}

	private void Update()
	{
		if (PageSwitchUpdate() == false) {
			return;
		}
		if (m_HelpDialog != null) {
			// Once the window reports a pressed button, only the reference is dropped. Otherwise
			// the back-button input closes it here and plays the return sound. Either way the
			// frame ends, so the list and back-to-title handling get no input while the window is
			// up.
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
		// A row opens only on a release that was not part of a panel move. The first row object
		// equal to the released object wins, and its index selects the matching HelpStruct.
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
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS, GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_RULE"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_RULE"));

		// Each forward activation asks the grid to lay the rows out again, resets the draggable
		// panel and calls SetDraggablePanelAutoLockHeight with the grid and 420.
		m_DragNGUIGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
		if (m_DragNGUIGrid) {
			m_DragNGUIGrid.repositionNow = true;
		}
		UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);
		UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj, m_DragNGUIGridObj, 420.0f);
	}
}
