/*
 * SaveDataToText passes save key names to ExecSaveDataToText, one call per name, and
 * TextToSaveData with ExecTextToSaveData form the matching text-to-save pair.
 */
using UnityEngine;

/// <summary>
/// DataへファイルからのテキストIO
/// </summary>
public static class SaverDataForgeryUtil
{
	/// <summary>
	/// Keys are written out as literals and handled in the order listed, so a save key added or
	/// renamed elsewhere is covered only after it is also added here.
	/// </summary>
	public static void SaveDataToText()
	{
		ExecSaveDataToText("divinegate_GOES_TO_GAME_RESTORE");
		ExecSaveDataToText("divinegate_GOES_TO_GAME_START");
		ExecSaveDataToText("divinegate_GOES_TO_MENU_RESULT");
		ExecSaveDataToText("divinegate_GOES_TO_MENU_RETIRE");
		ExecSaveDataToText("divinegate_GOES_TO_MENU_RETIRE");
		ExecSaveDataToText("divinegate_LOGINPARAM");
		ExecSaveDataToText("divinegate_FAVOTIRE_FRIEND");
		ExecSaveDataToText("divinegate_FAVOTIRE_UNIT");
		ExecSaveDataToText("divinegate_OPTION");
		ExecSaveDataToText("divinegate_FRIEND_USE");
		ExecSaveDataToText("divinegate_INGAME_CONTINUE");
		ExecSaveDataToText("divinegate_INGAME_RESET");
		ExecSaveDataToText("divinegate_FRIEND_USE");
		ExecSaveDataToText("divinegate_SCRATCH");
		ExecSaveDataToText("divinegate_SORT_PARTY_FORM");
		ExecSaveDataToText("divinegate_SORT_BUILD_UNIT");
		ExecSaveDataToText("divinegate_SORT_BUILD_FRIEND");
		ExecSaveDataToText("divinegate_SORT_EVOLVE_UNIT");
		ExecSaveDataToText("divinegate_SORT_EVOLVE_FRIEND");
		ExecSaveDataToText("divinegate_SORT_UNIT_SALE");
		ExecSaveDataToText("divinegate_SORT_UNIT_LIST");
		ExecSaveDataToText("divinegate_SORT_FRIEND_LIST");
		ExecSaveDataToText("divinegate_SORT_FRIEND_WAIT_ME");
		ExecSaveDataToText("divinegate_SORT_FRIEND_WAIT_HIM");
		ExecSaveDataToText("divinegate_SORT_QUEST_FRIEND");
		ExecSaveDataToText("divinegate_RESTORE_VER");
		ExecSaveDataToText("divinegate_RESULT_VER");
	}
	
	public static void TextToSaveData()
	{
	}

	private static void ExecSaveDataToText(string strSaveKey)
	{
	}
	
	private static void ExecTextToSaveData(string strSaveKey)
	{
	}
}
