/// <summary>
/// Debug option page with two choices for ResidentParam.m_OptionCheat: a qualifying tap on either
/// entry saves its index and queues a return to SEQ_OPTION, while back input or a tap on PageTitle
/// returns without saving. On activation, PageSwitchSetting lines the PageSelectPos marker up with
/// the saved entry.
/// </summary>
public class MainMenuSeqDebugOptionCheat : MainMenuSeq
{
	private const int LINKER_SELECT_0 = 0;
	private const int LINKER_SELECT_1 = 1;
	private const int LINKER_SELECT_NOW = 2;
	private const int LINKER_BACK = 3;
	private const int LINKER_MAX = 4;

	private UnityEngine.GameObject[] m_LinkerObject = new UnityEngine.GameObject[4];

	protected override void Start()
	{
		base.Start();

		m_LinkerObject[LINKER_SELECT_0] = UnityUtil.GetChildNode(base.gameObject, "ListElement0");
		m_LinkerObject[LINKER_SELECT_1] = UnityUtil.GetChildNode(base.gameObject, "ListElement1");
		m_LinkerObject[LINKER_SELECT_NOW] = UnityUtil.GetChildNode(base.gameObject, "PageSelectPos");
		m_LinkerObject[LINKER_BACK] = UnityUtil.GetChildNode(base.gameObject, "PageTitle");
	}

	public void Update()
	{
		if (!PageSwitchUpdate())
		{
			return;
		}

		if (Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			// -1 marks that no entry was hit; only 0 or 1 is ever written below, and a release
			// elsewhere leaves the setting as it was.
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

			if (tmp != -1)
			{
				ResidentParam.m_OptionCheat = tmp;
			}
		}

		bool is_back = false;

		// The back-button trigger is read even when no object was released this frame.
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
			// Only 0 and 1 index entries in this array; 2 and 3 are the marker and title slots.
			int select_id = ResidentParam.m_OptionCheat;

			if (m_LinkerObject[LINKER_SELECT_NOW] != null)
			{
				if (select_id >= 0)
				{
					// Copies the chosen entry's y onto the marker while keeping the marker's x and
					// z, so it sits on that row.
					UnityEngine.Vector3 pos = m_LinkerObject[select_id].transform.localPosition;
					pos.x = m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition.x;
					pos.z = m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition.z;
					m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition = pos;
				}
			}
		}
	}
}
