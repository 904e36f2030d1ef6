// Part of the NGUI stand-in: a text label; it holds its text (read by the screen dump) and prints nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public UIFont font = null;
	public string text = "";
	public int lineWidth = 0;

	/// <summary>
	/// Printed size in font units: one unit of height a line (no glyphs are measured).
	/// </summary>
	public Vector2 relativeSize
	{
		get
		{
			int lines = 1;
			if (text != null)
			{
				for (int i = 0; i < text.Length; i++)
				{
					if (text[i] == '\n') lines++;
				}
			}
			return new Vector2(1.0f, lines);
		}
	}
}
