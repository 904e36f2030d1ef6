// Part of the NGUI stand-in: a sprite drawn partly filled (gauges); it holds the fill amount.
using UnityEngine;

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1.0f;
}
