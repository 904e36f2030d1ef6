// Part of the NGUI stand-in: a widget showing a whole texture; it holds texture, UV rect and material.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture = null;
	public Rect uvRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
	public Material material = null;
}
