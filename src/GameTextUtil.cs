/// <summary>
/// テキストユーティリティ
/// </summary>
public static class GameTextUtil
{
	/// <summary>
	/// キーからテキスト取得（GameTextManager 経由）
	/// </summary>
	public static string GetText(string strKey)
	{
		if (Singleton<GameTextManager>.HasInstance)
		{
			return Singleton<GameTextManager>.Instance.GetText(strKey);
		}
		// Without the resident text manager only the master text table can answer.
		return MasterDataUtil.GetTextDefinitionTextFromKey(strKey);
	}

	/// <summary>
	/// 種族テキスト：sub_kind があれば「種族/サブ種族」
	/// </summary>
	public static string GetKindToText(int kind, int sub_kind)
	{
		string strKind = GetText(GetKindTextKey(kind));
		if (GetKindTextKey(sub_kind) == null)
		{
			return strKind;
		}
		return strKind + "/" + GetText(GetKindTextKey(sub_kind));
	}

	private static string GetKindTextKey(int kind)
	{
		switch (kind)
		{
			case 1:	return "KIND_HUMAN";
			case 2:	return "KIND_DRAGON";
			case 3:	return "KIND_GOD";
			case 4:	return "KIND_DEMON";
			case 5:	return "KIND_CREATURE";
			case 6:	return "KIND_BEAST";
			case 7:	return "KIND_MACHINE";
			case 8:	return "KIND_EGG";
		}
		return null;
	}
}
