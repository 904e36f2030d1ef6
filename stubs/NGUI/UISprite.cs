// Part of the NGUI stand-in: a sprite from an atlas; it holds the atlas and sprite name (read by the screen dump) and draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas = null;
	public string spriteName = "";
}
