/// <summary>
/// Shows a yes/no prompt page in the main menu. Yes leaves the page and opens the collaboration app
/// tied to MainMenuParam.m_ResultQuestID, or its store page if that app is not installed. No only
/// leaves the page. Start caches the footer and both buttons by child name, and Update compares the
/// touched object against them each frame. While m_Dialog is set, input goes to the dialog instead
/// of the buttons.
/// </summary>
public class MainMenuSeqCallCollabo : MainMenuSeq
{
	private const int LINKER_BUTTON_YES = 0;

	private const int LINKER_BUTTON_NO = 1;

	private const int LINKER_GROUP_FOOTER = 3;

	private const int LINKER_MAX = 4;

	private Dialog m_Dialog;

	/// <summary>
	/// Indexed by the LINKER_ constants.
	/// </summary>
	private UnityEngine.GameObject[] m_LinkerObject = new UnityEngine.GameObject[LINKER_MAX];

	public MainMenuSeqCallCollabo()
	{
	}

	protected override void Start()
	{
		base.Start();
		// Resolve the footer first; both buttons are looked up beneath it, so the slot order
		// matters. Slot 2 is never filled.
		this.m_LinkerObject[LINKER_GROUP_FOOTER] = UnityUtil.GetChildNode(base.gameObject, "DialogButton");
		this.m_LinkerObject[LINKER_BUTTON_YES] = UnityUtil.GetChildNode(this.m_LinkerObject[LINKER_GROUP_FOOTER], "ButtonYes");
		this.m_LinkerObject[LINKER_BUTTON_NO] = UnityUtil.GetChildNode(this.m_LinkerObject[LINKER_GROUP_FOOTER], "ButtonNo");
	}

	public void Update()
	{
		// Nothing else runs until PageSwitchUpdate returns true.
		if (!this.PageSwitchUpdate())
		{
			return;
		}
		if (!(this.m_Dialog == null))
		{
			// A nonzero push value means the dialog has already handled a button, so only the
			// reference is dropped; the back button closes it explicitly.
			if (this.m_Dialog.m_DialogPushButton != 0)
			{
				this.m_Dialog = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				this.m_Dialog.Close();
				this.m_Dialog = null;
			}
		}
		else if (Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectTriger != null && Input2DManager.Instance.m_TouchInputTriger)
		{
			if (Input2DManager.Instance.m_TouchObjectTriger == this.m_LinkerObject[LINKER_BUTTON_YES])
			{
				// The page switch is queued before the lookup, so the page is left even when no
				// collaboration entry matches the quest.
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				CollaboStruct collaboStructFromQuestID = CollaboUtil.GetCollaboStructFromQuestID(MainMenuParam.m_ResultQuestID);
				if (collaboStructFromQuestID != null)
				{
					string m_Android_AppName = collaboStructFromQuestID.m_Android_AppName;
					string text = collaboStructFromQuestID.m_Android_AppScheme;
					string m_Android_StoreURL = collaboStructFromQuestID.m_Android_StoreURL;
					if (CustomURLSchemeUtil.CheckInstalledPackage(m_Android_AppName))
					{
						UnityEngine.Application.OpenURL(text);
					}
					else
					{
						UnityEngine.Application.OpenURL(m_Android_StoreURL);
					}
				}
			}
			if (Input2DManager.Instance.m_TouchObjectTriger == this.m_LinkerObject[LINKER_BUTTON_NO])
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
		}
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if (!bActive)
		{
			return;
		}
	}
}
