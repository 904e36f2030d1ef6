/*
 * Maps APP_COLOR label values to fixed RGBA colours. Cases with a named colour return that static
 * value, the other cases build a new Color, and any unlisted value falls back to white.
 */
using UnityEngine;

/// <summary>
/// 色ユーティリティ
/// </summary>
public static class ColorUtil
{
	public static readonly Color COLOR_WHITE		= new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public static readonly Color COLOR_YELLOW		= new Color(1.0f, 0.89f, 0.35f, 1.0f);
	public static readonly Color COLOR_GRAY			= new Color(0.5f, 0.5f, 0.5f, 1.0f);
	public static readonly Color COLOR_PURPLE		= new Color(0.74f, 0.55f, 1.0f, 1.0f);
	public static readonly Color COLOR_LIGHT_BLUE	= new Color(0.55f, 0.85f, 1.0f, 1.0f);
	public static readonly Color COLOR_RED			= new Color(1.0f, 0.3f, 0.3f, 1.0f);

	/// <summary>
	/// ラベル色取得
	/// </summary>
	public static Color GetColor(APP_COLOR eColor)
	{
		// Color is a struct, so callers get copies and cannot alter the shared readonly colours.
		switch (eColor)
		{
			case APP_COLOR.LABEL_YELLOW:		return COLOR_YELLOW;
			case APP_COLOR.LABEL_YELLOW2:		return new Color(1.0f, 0.95f, 0.6f, 1.0f);
			case APP_COLOR.LABEL_YELLOW3:		return new Color(0.9f, 0.75f, 0.2f, 1.0f);
			case APP_COLOR.LABEL_GRAY:			return COLOR_GRAY;
			case APP_COLOR.LABEL_GRAY_TAB:		return new Color(0.65f, 0.65f, 0.7f, 1.0f);
			case APP_COLOR.LABEL_PURPLE:		return COLOR_PURPLE;
			case APP_COLOR.LABEL_PURPLE2:		return new Color(0.6f, 0.4f, 0.9f, 1.0f);
			case APP_COLOR.LABEL_LIGHT_BLUE:	return COLOR_LIGHT_BLUE;
			case APP_COLOR.LABEL_RED:			return COLOR_RED;
			case APP_COLOR.LABEL_PINK:			return new Color(1.0f, 0.6f, 0.8f, 1.0f);
			case APP_COLOR.LABEL_ORANGE:		return new Color(1.0f, 0.6f, 0.2f, 1.0f);
		}
		return COLOR_WHITE;
	}
}
