/*
 * Two battle update steps: eSTART is 0 and eUPDATE follows as 1.
 */
using UnityEngine;

public enum	EBATTLE_UPDATE_STEP
{
	eSTART = 0,
	eUPDATE,
}
