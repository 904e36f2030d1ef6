/// <summary>
/// ラベル色. LABEL_WHITE is 0, the colour of a LabelSetter left unset.
/// </summary>
public enum APP_COLOR
{
	LABEL_WHITE		= 0,
	LABEL_YELLOW,
	LABEL_YELLOW2,
	LABEL_YELLOW3,
	LABEL_GRAY,
	LABEL_GRAY_TAB,
	LABEL_PURPLE,
	LABEL_PURPLE2,
	LABEL_LIGHT_BLUE,
	LABEL_RED,
	LABEL_PINK,
	LABEL_ORANGE,
}
