/// <summary>
/// Shows a scrolling list of seventeen debug entries and, when one is tapped, queues a switch to
/// the matching debug sequence through MainMenuManager and plays the confirm sound. Start looks up
/// each entry by child name into m_LinkerObject, so slot N holds the node ListElementN, and
/// attaches a DraggablePanelMoveCheck to the list's draggable panel. Update runs each frame once
/// the base page-switch step allows it, ignores a release that ended a drag, and compares the
/// released object with every entry. PageSwitchSetting resets the list's scroll on activation when
/// the base counter m_PageCurrentCt is 1.
/// </summary>
public class MainMenuSeqDebugOption2 : MainMenuSeq
{
	/// <summary>
	/// Indices into m_LinkerObject; each equals the number in the child name stored at that slot,
	/// so slot 5 holds ListElement5.
	/// </summary>
	private const int LINKER_SELECT_0 = 0;
	private const int LINKER_SELECT_1 = 1;
	private const int LINKER_SELECT_2 = 2;
	private const int LINKER_SELECT_3 = 3;
	private const int LINKER_SELECT_4 = 4;
	private const int LINKER_SELECT_5 = 5;
	private const int LINKER_SELECT_6 = 6;
	private const int LINKER_SELECT_7 = 7;
	private const int LINKER_SELECT_8 = 8;
	private const int LINKER_SELECT_9 = 9;
	private const int LINKER_SELECT_10 = 10;
	private const int LINKER_SELECT_11 = 11;
	private const int LINKER_SELECT_12 = 12;
	private const int LINKER_SELECT_13 = 13;
	private const int LINKER_SELECT_14 = 14;
	private const int LINKER_SELECT_15 = 15;
	private const int LINKER_SELECT_16 = 16;
	/// <summary>
	/// Entry count; the array below is sized with the literal 17 rather than this constant, so the
	/// two have to change together when entries are added.
	/// </summary>
	private const int LINKER_MAX = 17;

	/// <summary>
	/// Draggable panel node found in Start; if no child has that name it stays null, no move check
	/// is attached, and Update skips its drag filter.
	/// </summary>
	private UnityEngine.GameObject m_DraggablePanelObj = null;
	/// <summary>
	/// Attached to the panel by Start; Update reads its m_DraggablePanelMoved flag to tell a scroll
	/// gesture from a tap.
	/// </summary>
	private DraggablePanelMoveCheck m_DraggablePanelChk = null;

	/// <summary>
	/// Tap targets indexed by the LINKER_SELECT constants. A slot whose child was not found stays
	/// null, and since Update returns before comparing whenever the released object is null, a null
	/// slot never matches.
	/// </summary>
	private UnityEngine.GameObject[] m_LinkerObject = new UnityEngine.GameObject[17];

	protected override void Start()
	{
		// Base setup runs before the child lookups below.
		base.Start();

		m_LinkerObject[LINKER_SELECT_0] = UnityUtil.GetChildNode(base.gameObject, "ListElement0");
		m_LinkerObject[LINKER_SELECT_1] = UnityUtil.GetChildNode(base.gameObject, "ListElement1");
		m_LinkerObject[LINKER_SELECT_2] = UnityUtil.GetChildNode(base.gameObject, "ListElement2");
		m_LinkerObject[LINKER_SELECT_3] = UnityUtil.GetChildNode(base.gameObject, "ListElement3");
		m_LinkerObject[LINKER_SELECT_4] = UnityUtil.GetChildNode(base.gameObject, "ListElement4");
		m_LinkerObject[LINKER_SELECT_5] = UnityUtil.GetChildNode(base.gameObject, "ListElement5");
		m_LinkerObject[LINKER_SELECT_6] = UnityUtil.GetChildNode(base.gameObject, "ListElement6");
		m_LinkerObject[LINKER_SELECT_7] = UnityUtil.GetChildNode(base.gameObject, "ListElement7");
		m_LinkerObject[LINKER_SELECT_8] = UnityUtil.GetChildNode(base.gameObject, "ListElement8");
		m_LinkerObject[LINKER_SELECT_9] = UnityUtil.GetChildNode(base.gameObject, "ListElement9");
		m_LinkerObject[LINKER_SELECT_10] = UnityUtil.GetChildNode(base.gameObject, "ListElement10");
		m_LinkerObject[LINKER_SELECT_11] = UnityUtil.GetChildNode(base.gameObject, "ListElement11");
		m_LinkerObject[LINKER_SELECT_12] = UnityUtil.GetChildNode(base.gameObject, "ListElement12");
		m_LinkerObject[LINKER_SELECT_13] = UnityUtil.GetChildNode(base.gameObject, "ListElement13");
		m_LinkerObject[LINKER_SELECT_14] = UnityUtil.GetChildNode(base.gameObject, "ListElement14");
		m_LinkerObject[LINKER_SELECT_15] = UnityUtil.GetChildNode(base.gameObject, "ListElement15");
		m_LinkerObject[LINKER_SELECT_16] = UnityUtil.GetChildNode(base.gameObject, "ListElement16");

		m_DraggablePanelObj = UnityUtil.GetChildNode(base.gameObject, "UIDraggablePanel");
		if (m_DraggablePanelObj != null)
		{
			// The move check is added at runtime instead of being placed on the panel in the
			// scene.
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
	}

	public void Update()
	{
		// While the base page switch returns false no input is handled, so releases during a page
		// transition are dropped.
		if (!PageSwitchUpdate())
		{
			return;
		}

		// タッチしていない.
		if (!Input2DManager.Instance || Input2DManager.Instance.m_TouchObjectRelease == null)
		{
			return;
		}

		if (m_DraggablePanelChk != null)
		{
			// A release that finishes a scroll of the list is not taken as a tap, so dragging
			// across an entry does not open it.
			if (m_DraggablePanelChk.m_DraggablePanelMoved)
			{
				return;
			}
		}

		// ユニットデータ取得へ
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_0])
		{
			// Each match queues its sequence with false and plays the confirm sound. The checks
			// are separate ifs rather than an else-if chain, and this page tests only the released
			// object, not m_TouchObjectReleaseEqualTriger as the option pages do; the drag flag
			// above is its only tap filter.
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_UNIT_GET, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// クエストのセーブデータ
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_1])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_QUEST_CLEAR, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// ランクアップ
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_2])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_USER_RANK_UP, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// 時刻調整
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_3])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_TIME_FIX, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// ヘルパーユニットの差し替え
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_4])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_REPLACE_HELPER_UNIT, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// クエストスタート
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_5])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_START_QUEST, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// キャラクターのカットインの確認
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_6])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_CHARA_CUTIN_CHK, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// パーティのオフセットの確認
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_7])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_PARTY_OFFSET, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// キャラクターのメッシュの確認
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_8])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_CHARA_MESH_CHK, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// マップの参照確認
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_9])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_MAP_CHACK, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// セーブ初期化
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_10])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_SAVE_CLEAR, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// アセットバンドルの確認
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_11])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_ASSETBUNDLE_CHK, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// アイコンの領域確認
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_12])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_ICON_AREA_CHECK, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// アイコンのパネルの確認
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_13])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_ICON_PANEL_CHECK, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// アイコンのユニットの確認
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_14])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_ICON_UNIT_CHECK, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// アセットバンドルの内容の一致チェック
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_15])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_ASSETBUNDLE_CONSISTENCY, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		// マスターデータの参照確認
		if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_16])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_DEBUG_MASTERDATA_CHK, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);

		// Nothing is reset when the page is being deactivated.
		if (bActive)
		{
			if (m_PageCurrentCt == 1)
			{
				// The scroll is reset only when the base counter m_PageCurrentCt is exactly 1; any
				// other value leaves the list where it was.
				UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);
			}
		}
	}
}
