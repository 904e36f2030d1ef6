// Part of the engine stand-in: scene loading, data path, URLs and quit.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get { return Host.DataPath; } }
		public static bool isLoadingLevel { get { return Host.s_Loads.Count > 0; } }

		public static void LoadLevel(string name) { Load(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Load(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Load(name, true); }

		static AsyncOperation Load(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Scene = name;
			op.m_Additive = additive;
			Host.s_Loads.Add(op);
			return op;
		}

		/// <summary>
		/// Only logs the URL, whereas Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.Error.WriteLine("[open url] " + url); }

		public static void Quit()
		{
			Console.Error.WriteLine("[frame " + Host.Frame + "] Application.Quit");
			PlayerPrefs.Save();
			Host.QuitRequested = true;
		}
	}
}
