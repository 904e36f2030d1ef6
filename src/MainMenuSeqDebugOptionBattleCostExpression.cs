/// <summary>
/// Debug option page for picking one of five battle cost expression settings, saved in
/// ResidentParam.m_OptionBattleCostExpression. Update turns a qualifying tap on an entry into a
/// saved index plus a return to SEQ_OPTION, and turns back input or a tap on PageTitle into a
/// return without saving. PageSwitchSetting moves the PageSelectPos marker beside the saved entry
/// each time the page becomes active.
/// </summary>
public class MainMenuSeqDebugOptionBattleCostExpression : MainMenuSeq
{
	private const int LINKER_SELECT_0 = 0;
	private const int LINKER_SELECT_1 = 1;
	private const int LINKER_SELECT_2 = 2;
	private const int LINKER_SELECT_3 = 3;
	private const int LINKER_SELECT_4 = 4;
	/// <summary>
	/// The marker is moved, not tapped; it shares the array with the entries so PageSwitchSetting
	/// can index both.
	/// </summary>
	private const int LINKER_SELECT_NOW = 5;
	private const int LINKER_BACK = 6;
	private const int LINKER_MAX = 7;

	private UnityEngine.GameObject[] m_LinkerObject = new UnityEngine.GameObject[7];

	protected override void Start()
	{
		base.Start();

		m_LinkerObject[LINKER_SELECT_0] = UnityUtil.GetChildNode(base.gameObject, "ListElement0");
		m_LinkerObject[LINKER_SELECT_1] = UnityUtil.GetChildNode(base.gameObject, "ListElement1");
		m_LinkerObject[LINKER_SELECT_2] = UnityUtil.GetChildNode(base.gameObject, "ListElement2");
		m_LinkerObject[LINKER_SELECT_3] = UnityUtil.GetChildNode(base.gameObject, "ListElement3");
		m_LinkerObject[LINKER_SELECT_4] = UnityUtil.GetChildNode(base.gameObject, "ListElement4");
		m_LinkerObject[LINKER_SELECT_NOW] = UnityUtil.GetChildNode(base.gameObject, "PageSelectPos");
		m_LinkerObject[LINKER_BACK] = UnityUtil.GetChildNode(base.gameObject, "PageTitle");
	}

	public void Update()
	{
		if (!PageSwitchUpdate())
		{
			return;
		}

		// A release counts only when m_TouchObjectReleaseEqualTriger is also set; each matching
		// entry queues a return to SEQ_OPTION and records its index.
		if (Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			int tmp = -1;

			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_0])
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OPTION, false);
				tmp = LINKER_SELECT_0;
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_1])
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OPTION, false);
				tmp = LINKER_SELECT_1;
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_2])
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OPTION, false);
				tmp = LINKER_SELECT_2;
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_3])
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OPTION, false);
				tmp = LINKER_SELECT_3;
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_4])
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OPTION, false);
				tmp = LINKER_SELECT_4;
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}

			// tmp stays -1 when no entry was hit, so a release elsewhere leaves the saved setting
			// unchanged; releasing on ListElement3 saves 3.
			if (tmp != -1)
			{
				ResidentParam.m_OptionBattleCostExpression = tmp;
			}
		}

		// Back fires on the back-button trigger or on a qualifying release over PageTitle; it
		// passes an extra true to AddSwitchRequest and plays the return sound instead of the
		// confirm sound.
		bool is_back = false;

		if (Input2DManager.Instance.m_BackButonInputTrigger)
		{
			is_back = true;
		}
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK])
			{
				is_back = true;
			}
		}

		if (is_back)
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OPTION, false, true);
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
		}
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);

		if (bActive)
		{
			// Update only writes 0 to 4, which index the five entries; 5 or 6 would index the
			// marker or the title instead.
			int select_id = ResidentParam.m_OptionBattleCostExpression;

			if (m_LinkerObject[LINKER_SELECT_NOW] != null)
			{
				if (select_id >= 0)
				{
					// The marker takes the chosen entry's local y and keeps its own x and z: an
					// entry at (40, -120, 0) and a marker at (-200, 0, 0) give a marker at (-200,
					// -120, 0).
					UnityEngine.Vector3 pos = m_LinkerObject[select_id].transform.localPosition;
					pos.x = m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition.x;
					pos.z = m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition.z;
					m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition = pos;
				}
			}
		}
	}
}
