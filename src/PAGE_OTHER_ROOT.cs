/// <summary>
/// その他メニュー（旧トップ）の表示回数（MainMenuSeq.m_PageCurrentCt）の区切り
/// </summary>
public enum PAGE_OTHER_ROOT
{
	POR_EMPTY0		= 1,	// 初回表示
}
