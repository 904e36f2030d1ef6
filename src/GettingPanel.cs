/*
 * Plain data holder grouping the scene objects, animation, sequence value and unit data for one
 * panel; it has no methods, and m_GettingPanelSeq starts at -1, the value of PANEL_SEQ_NONE.
 */
using UnityEngine;

public class GettingPanel
{
	public const int PANEL_SEQ_NONE = -1;

	public const int PANEL_SEQ_OPEN = 1;

	public const int PANEL_SEQ_MAX = 2;

	public GameObject m_GettingPanelObj;

	public GameObject m_GettingPanelObjAnim;

	public GameObject m_GettingPanelObjRare;

	public GameObject m_GettingPanelObjChara;

	public GameObject m_GettingPanelNew;

	public GameObject m_GettingPanelPlus;

	public int m_GettingPanelSeq = -1;

	public AnimationClipGettingUnit m_GettingAnimation;

	public bool m_GettingNew;

	public ServerDataDefine.PacketStructUnit m_GettingUnit;

	public MasterDataParamChara m_GettingUnitMasterData;
}
