/// <summary>
/// Builds and runs a scrollable list of technique help topics in the main menu. Start stores pairs
/// of text keys in m_HelpList and clones the help row template once per pair under the UIGrid
/// child. It also adds a DraggablePanelMoveCheck to the draggable panel. Update opens a message
/// window for the row released without a panel move, then only tracks that window until it closes.
/// A row's index in m_HelpListObject is also its entry's index in m_HelpList.
/// </summary>
public class MainMenuSeqOthersHelpTech : MainMenuSeq
{
	// =========== プロパティ ============

	private UnityEngine.GameObject[]					m_HelpListObject;

	/// <summary>
	/// Non-null while a topic window is open. Update then skips all list and back-to-title
	/// handling.
	/// </summary>
	private Dialog										m_HelpDialog;

	private TemplateList<HelpStruct>					m_HelpList = new TemplateList<HelpStruct>();

	private UnityEngine.GameObject						m_DraggablePanelObj;
	private DraggablePanelMoveCheck						m_DraggablePanelChk;

	private UnityEngine.GameObject						m_DragNGUIGridObj;
	private UIGrid										m_DragNGUIGrid;

	/// <summary>
	/// Both members are text keys. The title is resolved for the row label, and both keys are
	/// passed unchanged to OpenMsgWindow.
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
		
		// Rows are built only when the text manager, the scene reference holder and its help row
		// template all exist. Otherwise m_DraggablePanelObj is never looked up, so no move check
		// is attached and taps are ignored.
		if (Singleton<GameTextManager>.Instance != null &&
			Singleton<SceneObjReferMainMenu>.Instance != null &&
			Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectHelp != null) {
			m_HelpList.Add(new HelpStruct("TECH_001_TITLE", "TECH_001_DETAIL"));
			m_HelpList.Add(new HelpStruct("TECH_002_TITLE", "TECH_002_DETAIL"));
			m_HelpList.Add(new HelpStruct("TECH_003_TITLE", "TECH_003_DETAIL")); 
			m_HelpList.Add(new HelpStruct("TECH_004_TITLE", "TECH_004_DETAIL"));
			m_HelpList.Add(new HelpStruct("TECH_005_TITLE", "TECH_005_DETAIL"));
			m_HelpList.Add(new HelpStruct("TECH_006_TITLE", "TECH_006_DETAIL"));
			m_HelpList.Add(new HelpStruct("TECH_007_TITLE", "TECH_007_DETAIL"));
			m_HelpList.Add(new HelpStruct("TECH_008_TITLE", "TECH_008_DETAIL"));
			m_HelpList.Add(new HelpStruct("TECH_009_TITLE", "TECH_009_DETAIL"));

			// Sized from m_HelpList.m_BufferSize, which also bounds the loop below, keeping row
			// and entry indices aligned.
			m_HelpListObject = new UnityEngine.GameObject[m_HelpList.m_BufferSize];

			m_DragNGUIGridObj = UnityUtil.GetChildNode(this.gameObject, "UIGrid");
			m_DraggablePanelObj = UnityUtil.GetChildNode(this.gameObject, "UIDraggablePanel");

			if (m_DragNGUIGridObj != null) {
				UnityEngine.Vector3	scale = Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectHelp.transform.localScale;
				string	strTextResult = string.Empty;
				// Prefix text added to the front of every row title.
				string	strFormatZenkaku = Singleton<GameTextManager>.Instance.GetText( "BTN_FORMAT_ZENKAKU");

				for (int i = 0; i < m_HelpList.m_BufferSize; ++i) {
					m_HelpListObject[i] = UnityEngine.GameObject.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectHelp) as UnityEngine.GameObject;
					m_HelpListObject[i].transform.parent = m_DragNGUIGridObj.transform;
					m_HelpListObject[i].transform.localScale = scale;
					// Rows start at the grid origin and are placed when PageSwitchSetting sets
					// repositionNow on the grid.
					m_HelpListObject[i].transform.localPosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
					strTextResult = strFormatZenkaku + Singleton<GameTextManager>.Instance.GetText( m_HelpList[i].m_HelpTitle );
					UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_HelpListObject[i], "ElementLabel"), strTextResult);
					UnityUtil.SetObjectEnabled(m_HelpListObject[i], true);
					// Lets a drag that starts on a row scroll the NGUI draggable panel instead of
					// being lost.
					UnityUtil.AddComponent(m_HelpListObject[i], "UIDragPanelContents");
				}
			}
		}
		if (m_DraggablePanelObj != null) {
			// Update reads m_DraggablePanelMoved from this component to keep a scroll drag from
			// opening a row.
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
	}

	private void Update()
	{
		if (PageSwitchUpdate() == false) {
			return;
		}
		if (m_HelpDialog != null) {
			// A pressed dialog button only clears the reference. The back-button input closes the
			// window here and plays the return sound. The frame ends in all cases while a window
			// is up.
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
		// The first row object equal to the released object selects the entry with the same index.
		// At most one window opens per frame because of the break.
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
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS, GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_TECH"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_TECH"));

		// On every forward activation the grid is re-laid out, the panel is reset, and
		// SetDraggablePanelAutoLockHeight is called with the grid and 420.
		m_DragNGUIGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
		if (m_DragNGUIGrid) {
			m_DragNGUIGrid.repositionNow = true;
		}
		UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);
		UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj, m_DragNGUIGridObj, 420.0f);
	}
}
