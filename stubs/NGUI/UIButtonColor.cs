// Part of the NGUI stand-in: tints a target on hover and press; it holds its settings.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget = null;
	public Color defaultColor = Color.white;
	public float duration = 0.2f;
	public float rev_duration = 0.2f;
	public bool disable_hover = false;
}
