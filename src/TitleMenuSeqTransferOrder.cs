/*
 * Title-menu page that requests a transfer password and shows it next to the player's formatted
 * user ID. An Order tap creates a SaveTransferOrder, reusing any existing one, and keeps the ID
 * returned by TransferRequest. While that ID is nonzero, Update drives TransferUpdate every frame
 * and ignores input until the result leaves WORKING. Success writes the returned password into its
 * label, and failure opens an error dialog. In both cases the ID is then cleared, so input
 * handling resumes.
 */
using UnityEngine;
using ServerDataDefine;

public class TitleMenuSeqTransferOrder : LayoutSwitchSeq
{
	private const int LINKER_BUTTON_ORDER		= 0;
	private const int LINKER_BUTTON_RETURN		= 1;
	private const int LINKER_MAX				= (LINKER_BUTTON_RETURN + 1);

	private const int OBJECT_VALUE_USER_ID		= 0;
	private const int OBJECT_VALUE_PASSWORD		= 1;
	private const int OBJECT_MAX				= (OBJECT_VALUE_PASSWORD + 1);

	/// <summary>
	/// Nonzero only while a transfer request is pending; it also acts as the flag that turns on
	/// polling.
	/// </summary>
	private uint			m_TransferPacketID;
	private SaveTransferOrder	m_TransferOrder;
	private GameObject[]	m_ObjectLinker	= new GameObject[LINKER_MAX];
	private GameObject[]	m_ObjectAccess	= new GameObject[OBJECT_MAX];

	protected override void Start()
	{
		base.Start();
		m_ObjectLinker[LINKER_BUTTON_ORDER]	= UnityUtil.GetChildNode(this.gameObject, "ButtonOrder");
		m_ObjectLinker[LINKER_BUTTON_RETURN]	= UnityUtil.GetChildNode(this.gameObject, "ButtonReturn");
		m_ObjectAccess[OBJECT_VALUE_USER_ID]	= UnityUtil.GetChildNode(this.gameObject, "GroupUserID", "GroupValue");
		m_ObjectAccess[OBJECT_VALUE_PASSWORD]	= UnityUtil.GetChildNode(this.gameObject, "GroupPassword", "GroupValue");
	}

	public void Update()
	{
		if (LayoutSwitchUpdate() == false) {
			return;
		}

		// Polling runs only while the stored ID is nonzero, so a zero from TransferRequest leaves
		// the page taking input as usual.
		if (m_TransferPacketID != 0 && m_TransferOrder != null) {
			m_TransferOrder.TransferUpdate();
			if (m_TransferOrder.m_TransferResult == SaveTransferOrder.TRANSFER_ORDER_RESULT.WORKING) {
				return;
			}
			if (m_TransferOrder.m_TransferResult != SaveTransferOrder.TRANSFER_ORDER_RESULT.SUCCESS) {
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				// Failure switches the main menu to SEQ_OTHERS_TRANSFER, although this page belongs to the
				// title menu.
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_TRANSFER, false, false);
			} else if (m_TransferOrder.m_TransferResultValue != null) {
				// Success with no result value leaves the password label unchanged.
				UnityUtil.SetUILabelValue(m_ObjectAccess[OBJECT_VALUE_PASSWORD], m_TransferOrder.m_TransferResultValue.password);
			}
			// Clearing the ID ends polling, so the next frame handles buttons again.
			m_TransferPacketID = 0;
			return;
		}

		bool		definedBack	= false;

		if (Input2DManager.Instance.m_BackButonInputTrigger == true) {
			definedBack = true;
		}
		if (Input2DManager.Instance.m_TouchObjectRelease != null) {
			// Only ButtonReturn counts as a back tap here; the page has no title link.
			if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_RETURN]) {
				if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
					 definedBack = true;
				}
			}
		}

		if (definedBack == true) {
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_WAIT_INPUT, false);
		} else if (Input2DManager.Instance.m_TouchObjectRelease != null) {
			if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_ORDER]) {
				if (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
					// The first tap constructs the SaveTransferOrder, and later taps reuse it for
					// new requests.
					if (m_TransferOrder == null) {
						m_TransferOrder = new SaveTransferOrder();
					}
					m_TransferPacketID = m_TransferOrder.TransferRequest();
					SoundUtil.PlaySE(SEID.SE_MENU_OK2);
				}
			}
		}
	}

	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		if(bActive == false){
			return;
		}

		uint		Work			= Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id;
		string		UserIDDraw		= UnityUtil.CreateDrawUserID(Work);
        // On every activation the user ID is redrawn and the password label is set to a single
        // space, so a password from an earlier visit is replaced.
        UnityUtil.SetUILabelValue(m_ObjectAccess[OBJECT_VALUE_USER_ID], UserIDDraw);
        UnityUtil.SetUILabelValue(m_ObjectAccess[OBJECT_VALUE_PASSWORD], " ");
	}
}
