/// <summary>
/// Debug option page for choosing one of five battle layouts, saved in
/// ResidentParam.m_OptionBattleLayout. A qualifying tap on an entry saves its index and queues a
/// return to SEQ_OPTION; back input or a tap on PageTitle returns without saving. Whenever the page
/// becomes active, PageSwitchSetting moves the PageSelectPos marker to the saved entry's row.
/// </summary>
public class MainMenuSeqDebugOptionLayout : MainMenuSeq
{
	private const int LINKER_SELECT_0 = 0;
	private const int LINKER_SELECT_1 = 1;
	private const int LINKER_SELECT_2 = 2;
	private const int LINKER_SELECT_3 = 3;
	private const int LINKER_SELECT_4 = 4;
	/// <summary>
	/// Marker and title share the array with the five entries, so slots 5 and 6 are not selectable
	/// values.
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

		// The release must also raise m_TouchObjectReleaseEqualTriger before any entry is
		// compared.
		if (Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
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

			// Saved only when an entry matched; for example a release on ListElement2 stores 2,
			// and a release on the title leaves the layout unchanged.
			if (tmp != -1)
			{
				ResidentParam.m_OptionBattleLayout = tmp;
			}
		}

		// Back is raised by the back-button trigger or by a qualifying release on PageTitle, and
		// passes an extra true to AddSwitchRequest along with the return sound.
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
			// Update writes only 0 to 4 here, each an index of one of the five entries.
			int select_id = ResidentParam.m_OptionBattleLayout;

			if (m_LinkerObject[LINKER_SELECT_NOW] != null)
			{
				if (select_id >= 0)
				{
					// The marker copies only the entry's local y: an entry at (30, -60, 0) with
					// the marker at (-180, 0, 0) moves the marker to (-180, -60, 0).
					UnityEngine.Vector3 pos = m_LinkerObject[select_id].transform.localPosition;
					pos.x = m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition.x;
					pos.z = m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition.z;
					m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition = pos;
				}
			}
		}
	}
}
