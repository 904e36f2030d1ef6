/*
 * Lists the title-logo steps; SEQ_FIRST equals SEQ_EMPTY, and SEQ_MAX is 4, the step count.
 */
#region


#endregion

public enum TITLELOGO_SEQ
{
	SEQ_EMPTY = 0,
	SEQ_LOGO_ACTIVE,
	SEQ_LOGO_ACTIVE_CHARA,
	SEQ_LOGO_COMPLETE,

	SEQ_MAX,
	SEQ_FIRST    = SEQ_EMPTY,
}
