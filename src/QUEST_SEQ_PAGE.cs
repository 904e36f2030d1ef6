/// <summary>
/// クエスト一覧系ページの表示回数（MainMenuSeq.m_PageCurrentCt）の区切り
/// </summary>
public enum QUEST_SEQ_PAGE
{
	QUEST_LIST		= 1,	// 初回表示
}
