/// <summary>
/// Plain data for one menu page-switch request: an id, the next sequence, speed and back flags, and
/// linker draw or active flags.
/// </summary>
public class MainMenuSwitchReq
{
	public int m_SwitchRequstUniqueID;
	public int m_SwitchRequstNextSeq;
	public bool m_SwitchRequstFast;
	public bool m_SwitchRequstBack;
	public bool m_SwitchRequstLinkerDraw;
	public bool m_SwitchRequstLinkerActive;
	public bool m_SwitchRequstLinkerHeaderDraw;
	public bool m_SwitchRequstLinkerHeaderActive;
}
