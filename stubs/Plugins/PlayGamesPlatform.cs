// Stands in for the Google Play Games plugin (sign-in, saved games, achievements, leaderboards): sign-in succeeds on this machine;
// saved games are files in one folder (the start's --saved-games) that every device signed in on this machine shares, as an account's saved games are.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform s_Instance = null;

		private string m_DataPath = null;
		private bool m_Authenticated = false;

		/// <summary>The folder of the saved games of this machine's signed-in account, set by the start.</summary>
		public static string SavedGamesPath = null;

		/// <summary>One sign-in state a device (data folder).</summary>
		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_Instance == null || s_Instance.m_DataPath != Host.DataPath)
				{
					s_Instance = new PlayGamesPlatform();
					s_Instance.m_DataPath = Host.DataPath;
				}
				return s_Instance;
			}
		}

		public void Authenticate(Action<bool> callback)
		{
			m_Authenticated = true;
			Debug.Log("Play Games: signed in");
			if (callback != null) callback(true);
		}

		public bool IsAuthenticated()
		{
			return m_Authenticated;
		}

		private string SavedGamePath(string name)
		{
			return Path.Combine(SavedGamesPath, name);
		}

		/// <summary>Answers (success, data); a saved game never written reads as empty.</summary>
		public void ReadSavedGame(string name, Action<bool, byte[]> callback)
		{
			if (!m_Authenticated)
			{
				callback(false, null);
				return;
			}
			string path = SavedGamePath(name);
			callback(true, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
		}

		public void WriteSavedGame(string name, byte[] data, Action<bool> callback)
		{
			if (!m_Authenticated)
			{
				callback(false);
				return;
			}
			string path = SavedGamePath(name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, data);
			callback(true);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Play Games: achievements shown");
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Play Games: leaderboards shown");
		}
	}
}
