/*
 * Holds one Unity AudioClip reference in a plain, non-component class.
 */
using UnityEngine;

public class BGMAudioClip
{
	public AudioClip	m_Clip;
}
