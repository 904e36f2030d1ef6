/*
 * Shows a scrollable panel with an enemy ability's title and description, taken from
 * MainMenuParam.m_DialogEnemyAbilityTitleText and m_DialogEnemyAbilityContentText. Start caches
 * the child objects and the drag collider's starting size and center. On each activation,
 * LayoutSwitchSetting resets the panel, fills the labels and resizes the collider to the text
 * height. Update ends the sequence when the back button or the close button is released.
 */
using UnityEngine;

public class MainMenuDialogSeqEnemyAbility : LayoutSwitchSeq
{
    /// <summary>
    /// Indexes into m_LinkerObject; LINKER_MAX sets the array length.
    /// </summary>
    private const int LINKER_BUTTON     = 0;
    private const int LINKER_TITLE      = 1;
    private const int LINKER_CONTENT    = 2;
    private const int LINKER_MAX        = 3;

    private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];
    private GameObject m_DragNGUIDragPanelObj       = null;
    private BoxCollider m_DragPanelCollider         = null;
    /// <summary>
    /// Starting size and center of the drag collider, saved in Start so every activation can resize
    /// from them.
    /// </summary>
    private Vector3 m_DragPanelCollidDefSize;
    private Vector3 m_DragPanelCollidDefCenter;

    public MainMenuDialogSeqEnemyAbility()
	{
	}

    protected override void Start()
    {
        base.Start();
        // Start runs before any activation, so LayoutSwitchSetting relies on these cached
        // children.
        m_LinkerObject[LINKER_BUTTON] = UnityUtil.GetChildNode(gameObject, "Button");
        m_LinkerObject[LINKER_TITLE] = UnityUtil.GetChildNode(gameObject, "Title");
        m_LinkerObject[LINKER_CONTENT] = UnityUtil.GetChildNode(gameObject, "Content");

        m_DragNGUIDragPanelObj = UnityUtil.GetChildNode(gameObject, "UIDraggablePanel");
        GameObject collObj = UnityUtil.GetChildNode(m_DragNGUIDragPanelObj, "Element");
        if (collObj != null) {
            m_DragPanelCollider = collObj.GetComponent<BoxCollider>();
            if (m_DragPanelCollider != null) {
                m_DragPanelCollidDefSize = m_DragPanelCollider.size;
                m_DragPanelCollidDefCenter = m_DragPanelCollider.center;
            }
        }
    }

	public void Update()
	{
		// レイアウト起動中.
		if(LayoutSwitchUpdate() == false) {
			return;
		}

        bool bRet = false;
        if (Input2DManager.Instance.m_BackButonInputTrigger) {
            bRet = true;
        }
        // The close button counts only when the released object is the cached button and the
        // manager reports the release as matching its trigger.
        if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger) {
            bRet = true;
        }
        if (bRet) {
            // Here no Dialog object is involved; ending the sequence and playing the return sound
            // is all a close does.
            Singleton<MainMenuDialogManager>.Instance.DialogEnd();
            SoundUtil.PlaySE(SEID.SE_MENU_RET);
            return;
        }
    }

	// レイアウト起動.
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		if(bActive == false) {
			return;
		}

        // Labels are cleared and the scroll reset first, so a missing text leaves an empty, reset
        // panel instead of the previous ability.
        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_TITLE], string.Empty);
        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_CONTENT], string.Empty);
        UnityUtil.SetDraggablePanelReset(m_DragNGUIDragPanelObj);
        // When either text is missing, the error is logged and setup stops, but the sequence is
        // not ended.
        if (MainMenuParam.m_DialogEnemyAbilityTitleText == null || MainMenuParam.m_DialogEnemyAbilityContentText == null) {
            Debug.LogError("Enemy Ability Text None!!");
            return;
        }
        UIPanel selPanel = m_DragNGUIDragPanelObj.GetComponent<UIPanel>();
        // Clip offset and panel position go back to zero while the clip width and height are kept,
        // which scrolls the view back to the top.
        selPanel.clipRange = new Vector4(0, 0, selPanel.clipRange.z, selPanel.clipRange.w);
        m_DragNGUIDragPanelObj.transform.localPosition = new Vector3(0,0,0);

        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_TITLE], MainMenuParam.m_DialogEnemyAbilityTitleText);
        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_CONTENT], MainMenuParam.m_DialogEnemyAbilityContentText);

        UILabel contentLabel = m_LinkerObject[LINKER_CONTENT].GetComponent<UILabel>();
        // Displayed text height is the label's relative height times its y scale.
        float height = contentLabel.relativeSize.y * contentLabel.transform.localScale.y;
        // Taller text stretches the collider to the text height and moves its center down by half
        // the extra height. Example: default height 200 and text height 300 give size 300 and
        // center y (200-300)*0.5 = -50, spanning +100 to -200. The top stays at +100, where a
        // default box centered at 0 would end.
        if (height > m_DragPanelCollidDefSize.y) {
            float collidY = (m_DragPanelCollidDefSize.y - height) * 0.5f;
            m_DragPanelCollider.size = new Vector3(m_DragPanelCollidDefSize.x, height, m_DragPanelCollidDefSize.z);
            m_DragPanelCollider.center = new Vector3(m_DragPanelCollidDefCenter.x, collidY, m_DragPanelCollidDefCenter.z);
        } else {
            // Shorter text restores the saved size and center, so an earlier long text does not
            // leave the collider stretched.
            m_DragPanelCollider.size = m_DragPanelCollidDefSize;
            m_DragPanelCollider.center = m_DragPanelCollidDefCenter;
        }
    }
}
