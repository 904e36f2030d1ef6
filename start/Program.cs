// The program's start: the host's part only. Settings, the scene table, the first scene, then device commands.
using System;
using System.IO;
using System.Net;
using System.Net.Http;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = null, proxy = null, commands = null, savedGames = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--data": data = args[i + 1]; break;
				case "--server": proxy = args[i + 1]; break;
				case "--commands": commands = args[i + 1]; break;
				case "--saved-games": savedGames = args[i + 1]; break;
				default: Console.Error.WriteLine("usage: Start --data DIR [--server http://127.0.0.1:PORT] [--commands FILE] [--saved-games DIR]"); return 2;
			}
		}
		Boot(data ?? Path.Combine(Path.GetTempPath(), "game-data"), proxy, savedGames ?? Path.Combine(Path.GetTempPath(), "game-saved-games"));
		TextReader input = commands != null ? new StreamReader(commands) : Console.In;
		var device = new Device(Console.Out);
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (!device.Run(line)) break;
		}
		return 0;
	}

	/// <summary>Applies the settings and loads the first scene, as the engine does when the app starts.</summary>
	public static void Boot(string dataDir, string serverUrl, string savedGamesDir)
	{
		Directory.CreateDirectory(dataDir);
		UnityEngine.Host.DataPath = dataDir;
		GooglePlayGames.PlayGamesPlatform.SavedGamesPath = savedGamesDir;
		if (serverUrl != null)
		{
			HttpClient.DefaultProxy = new WebProxy(serverUrl);
		}
		SceneTable.Register();
		UnityEngine.Application.LoadLevel("_SceneOutset");
	}
}
