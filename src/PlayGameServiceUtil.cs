/*
 * Exposes the Play Games plugin's sign-in, saved-game read and write, and achievement and
 * leaderboard screens as static calls. Each request returns at once, and the plugin's callback
 * later writes the static fields that the getters return. A successful sign-in stores a
 * PlayerPrefs flag, and AutoSignIn reads that flag to sign in again on later runs. Only one
 * saved-game load or save can be pending at a time.
 */
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Google Play ゲームサービス（サインイン・保存ゲーム・実績・リーダーボード）の窓口
/// The plugin answers through callbacks; callers poll SignInFinished / IsSavedDataStatus.
/// </summary>
public static class PlayGameServiceUtil
{
	private const string	PLAYERPREFS_SIGNED_IN	= "PlayGameServiceSignedIn";	// 一度サインインした端末は自動でサインインする

	/// <summary>
	/// Starts true so that AutoSignIn can run before any SignIn. It is false only while an
	/// Authenticate callback is still pending.
	/// </summary>
	private static bool					s_SignInFinished	= true;
	private static ESAVED_DATA_STATUS	s_SavedDataStatus	= ESAVED_DATA_STATUS.NONE;
	private static byte[]				s_LastLoadData		= null;

	public static bool isSignedIn()
	{
		return PlayGamesPlatform.Instance.IsAuthenticated();
	}

	public static void SignIn()
	{
		s_SignInFinished = false;
		PlayGamesPlatform.Instance.Authenticate((bool bSuccess) =>
		{
			if (bSuccess)
			{
				// The flag is written only on success. A failed attempt leaves any earlier flag in
				// place, so auto sign-in stays on for that device.
				PlayerPrefs.SetInt(PLAYERPREFS_SIGNED_IN, 1);
				PlayerPrefs.Save();
			}
			s_SignInFinished = true;
		});
	}

	/// <summary>SignIn の結果が返ったか</summary>
	public static bool SignInFinished()
	{
		return s_SignInFinished;
	}

	/// <summary>以前サインインした端末なら、サインインし直す</summary>
	public static void AutoSignIn()
	{
		// Skips the call when already authenticated, when an earlier request has not answered yet,
		// or when this device has never signed in successfully.
		if (isSignedIn() || !s_SignInFinished || PlayerPrefs.GetInt(PLAYERPREFS_SIGNED_IN, 0) == 0)
		{
			return;
		}
		SignIn();
	}

	public static ESAVED_DATA_STATUS IsSavedDataStatus()
	{
		return s_SavedDataStatus;
	}

	public static byte[] GetLastLoadData()
	{
		return s_LastLoadData;
	}

	/// <summary>保存ゲームの読み込み開始：始められなければ false</summary>
	public static bool SavedGameDataLoadRequest(string strName)
	{
		// A pending load or save blocks a new request. NONE, or any success or failure state, lets
		// it start.
		if (!isSignedIn() || s_SavedDataStatus == ESAVED_DATA_STATUS.DATA_LOADING || s_SavedDataStatus == ESAVED_DATA_STATUS.DATA_DURING_SAVE)
		{
			return false;
		}
		s_SavedDataStatus = ESAVED_DATA_STATUS.DATA_LOADING;
		// Cleared first so that GetLastLoadData returns null until this read's callback runs.
		s_LastLoadData = null;
		PlayGamesPlatform.Instance.ReadSavedGame(strName, (bool bSuccess, byte[] data) =>
		{
			s_LastLoadData = bSuccess ? data : null;
			s_SavedDataStatus = bSuccess ? ESAVED_DATA_STATUS.DATA_LOAD_SUCCESS : ESAVED_DATA_STATUS.DATA_LOAD_FAILED;
		});
		return true;
	}

	/// <summary>保存ゲームの書き込み開始：始められなければ false</summary>
	public static bool SavedGameDataSave(string strName, byte[] data)
	{
		if (!isSignedIn() || s_SavedDataStatus == ESAVED_DATA_STATUS.DATA_LOADING || s_SavedDataStatus == ESAVED_DATA_STATUS.DATA_DURING_SAVE)
		{
			return false;
		}
		s_SavedDataStatus = ESAVED_DATA_STATUS.DATA_DURING_SAVE;
		PlayGamesPlatform.Instance.WriteSavedGame(strName, data, (bool bSuccess) =>
		{
			s_SavedDataStatus = bSuccess ? ESAVED_DATA_STATUS.DATA_SAVE_SUCCESS : ESAVED_DATA_STATUS.DATA_SAVE_FAILED;
		});
		return true;
	}

	public static void ShowAllLeaderBoard()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}

	public static void ShowAchievements()
	{
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}
}
