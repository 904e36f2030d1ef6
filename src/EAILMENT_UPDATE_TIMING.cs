using UnityEngine;

/// <summary>
/// eFIELD is zero, so an unset timing means while walking.
/// </summary>
public enum	EAILMENT_UPDATE_TIMING
{
	eFIELD		= 0,	//! 歩いている。
	eBATTLE			,	//! 戦闘中。
}
