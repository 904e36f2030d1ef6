// Part of the NGUI stand-in: a scroll bar; it holds its value, background and alpha.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public UISprite background = null;
	public float scrollValue = 0.0f;
	public float alpha = 1.0f;
}
