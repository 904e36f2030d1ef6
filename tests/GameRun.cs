// Test helper: the server stand-in runs in this process; the game runs as a user starts it (the start's own
// program, in its own process with a fresh data folder and its server's saved-games folder) and is driven with
// the device commands.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using GameServer;

public sealed class GameRun : IDisposable
{
	public readonly StandInServer Server;
	public readonly string DataDir = Directory.CreateTempSubdirectory("game-data").FullName;
	/// <summary>The signed-in account's saved games, one folder for the devices on one server.</summary>
	public readonly string SavedGamesDir;
	static readonly ConditionalWeakTable<StandInServer, string> s_SavedGames = new ConditionalWeakTable<StandInServer, string>();
	readonly bool m_OwnServer;

	/// <summary>A new device; with a server given, a second device on that server.</summary>
	public GameRun(StandInServer server = null)
	{
		m_OwnServer = server == null;
		Server = server ?? GameServerStandIn.Start(0);
		SavedGamesDir = s_SavedGames.GetValue(Server, s => Directory.CreateTempSubdirectory("saved-games").FullName);
	}

	/// <summary>Runs the game with these commands (quit is added); gives what it printed, the screen dumps.</summary>
	public string Play(params string[] commands)
	{
		string file = Path.Combine(DataDir, "commands.txt");
		File.WriteAllLines(file, commands);
		File.AppendAllText(file, "quit\n");
		var psi = new ProcessStartInfo("dotnet")
		{
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		foreach (string a in new[] { typeof(Program).Assembly.Location, "--data", DataDir, "--server", Server.ProxyAddress, "--commands", file, "--saved-games", SavedGamesDir })
			psi.ArgumentList.Add(a);
		using Process p = Process.Start(psi);
		var err = p.StandardError.ReadToEndAsync();
		string output = p.StandardOutput.ReadToEnd();
		if (!p.WaitForExit(300000)) { p.Kill(true); throw new TimeoutException("the game did not end"); }
		Log = err.Result;
		return output;
	}

	/// <summary>A first start: tap to start, agree to the terms and the privacy policy, on to the main menu.</summary>
	public static readonly string[] FirstStart =
	{
		"wait-for InputCollide", "tap InputCollide",
		"wait-for Do you agree to the Terms", "tap btn_menu_yes",
		"wait-for Agree to the Terms of Use and start", "tap btn_menu_yes",
		"wait-for Do you agree to the Privacy", "tap btn_menu_yes",
		"wait-for Agree to the Privacy Policy and start", "tap btn_menu_yes",
		"wait-for SceneModeMainMenu",
	};

	/// <summary>Runs the game with the device commands of these scripts (tests/scripts/NAME.txt), one after another.</summary>
	public string PlayScripts(params string[] names)
	{
		var lines = new System.Collections.Generic.List<string>();
		foreach (string name in names) lines.AddRange(File.ReadAllLines(Path.Combine(ScriptDir, name + ".txt")));
		return Play(lines.ToArray());
	}

	static readonly string ScriptDir = Path.Combine(Path.GetDirectoryName(typeof(GameRun).Assembly.Location), "scripts");

	/// <summary>The game's saved settings (PlayerPrefs) in the data folder.</summary>
	public JsonObject Prefs
	{
		get { return JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, "PlayerPrefs.json"))).AsObject(); }
		set { File.WriteAllText(Path.Combine(DataDir, "PlayerPrefs.json"), value.ToJsonString()); }
	}

	/// <summary>What the last run wrote to standard error (Debug.Log lines, scene loads).</summary>
	public string Log { get; private set; }

	public void Dispose()
	{
		if (m_OwnServer) Server.Dispose();
		try { Directory.Delete(DataDir, true); if (m_OwnServer) Directory.Delete(SavedGamesDir, true); } catch (IOException) { }
	}
}
