/*
 * Small global queries: a texture quality level from screen size, the player's user group, and
 * whether the store can be used.
 */
using UnityEngine;

/// <summary>
/// システムユーティリティ
/// </summary>
public static class SystemUtil
{
	/// <summary>
	/// 端末に合う画質レベル：0 = 等倍、1 = 1/2、2 = 1/4（画面の長辺で決める）
	/// </summary>
	public static int GetQualityLevel()
	{
		// Uses the longer screen side, so orientation does not matter. For example, 1136x640 gives
		// 1136, which is at least 800 but under 1280, so the level is 1.
		int nLong = System.Math.Max(Screen.width, Screen.height);
		if (nLong >= 1280)
		{
			return 0;
		}
		if (nLong >= 800)
		{
			return 1;
		}
		return 2;
	}

	/// <summary>
	/// ユーザーグループ（未ログインは 0）
	/// </summary>
	public static int GetUserGroup()
	{
		if (Singleton<UserDataAdmin>.Instance == null
		|| Singleton<UserDataAdmin>.Instance.m_StructPlayer == null
		|| Singleton<UserDataAdmin>.Instance.m_StructPlayer.user == null)
		{
			return 0;
		}
		return (int)Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_group;
	}

	/// <summary>
	/// ストア利用可：課金の初期化が済み、課金が使える
	/// </summary>
	public static bool GetStoreOpen()
	{
		if (Singleton<StoreManager>.Instance == null)
		{
			return false;
		}
		return Singleton<StoreManager>.Instance.m_StoreInitOK && !Singleton<StoreManager>.Instance.m_UserStoreLock;
	}
}
