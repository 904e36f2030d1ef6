// Test helper: the server stand-in runs in this process; the game runs as a user starts it (the start's own
// program, in its own process with a fresh data folder) and is driven with the device commands.
using System;
using System.Diagnostics;
using System.IO;
using GameServer;

public sealed class GameRun : IDisposable
{
	public readonly StandInServer Server = GameServerStandIn.Start(0);
	public readonly string DataDir = Directory.CreateTempSubdirectory("game-data").FullName;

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
		foreach (string a in new[] { typeof(Program).Assembly.Location, "--data", DataDir, "--server", Server.ProxyAddress, "--commands", file })
			psi.ArgumentList.Add(a);
		using Process p = Process.Start(psi);
		var err = p.StandardError.ReadToEndAsync();
		string output = p.StandardOutput.ReadToEnd();
		if (!p.WaitForExit(300000)) { p.Kill(true); throw new TimeoutException("the game did not end"); }
		Log = err.Result;
		return output;
	}

	/// <summary>What the last run wrote to standard error (Debug.Log lines, scene loads).</summary>
	public string Log { get; private set; }

	public void Dispose()
	{
		Server.Dispose();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
