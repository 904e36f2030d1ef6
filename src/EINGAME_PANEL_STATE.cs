/// <summary>
/// Panel states: NONE is 0 and USED is 1.
/// </summary>
public	enum	EINGAME_PANEL_STATE
{
	eINGAME_PANEL_STATE_NONE	= 0,
	eINGAME_PANEL_STATE_USED,
}
