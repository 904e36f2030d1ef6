/// <summary>
/// Carries the store link, app name and URL scheme of a partner app for iOS and Android, plus the
/// quest it belongs to; CollaboUtil builds one only for quest 383.
/// </summary>
public class CollaboStruct
{
	public string m_iOS_StoreURL; // iOSのストアURL
	public string m_iOS_AppName; // iOSのアプリ名
	public string m_iOS_AppScheme; // iOSのスキーマ

	public string m_Android_StoreURL; // Androidのストアリンク
	public string m_Android_AppName; // Androidのアプリ名
	public string m_Android_AppScheme; // Androidのスキーマ

	public uint m_QuestID;
}

public static class CollaboUtil
{
	/// <summary>
	/// Compares the ID against one hardcoded quest and builds a new object on each match.
	/// </summary>
	public static CollaboStruct GetCollaboStructFromQuestID( uint unQuestID )
	{
		#region QUEST_COLLABO_METAL

		uint unQuestID_01 = 383;
		if( unQuestID_01 == unQuestID ) {
			return new CollaboStruct {
				m_iOS_StoreURL 	= "https://itunes.apple.com/jp/app/keri-jisuitsu/id547197684?mt=8",
				m_iOS_AppName 	= "jp.zenvitia.kerihimequest2",
				m_iOS_AppScheme	= "jp.zenvitia.kerihimequest2://divinegate-collabo",

				m_Android_StoreURL 	= "https://play.google.com/store/apps/details?id=jp.zenvitia.kerihimequest2",
				m_Android_AppName 	= "jp.zenvitia.kerihimequest2",
				m_Android_AppScheme	= "jp.zenvitia.kerihimequest2://divinegate-collabo",

				m_QuestID		= unQuestID_01
			};
		}

		#endregion QUEST_COLLABO_METAL

		// Any other quest ID yields null, so callers must check the result before use.
		return null;
	}
}
