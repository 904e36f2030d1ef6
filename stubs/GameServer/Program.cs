// Part of the game-server stand-in: the command line start (dotnet run --project stubs/GameServer -- --port 5080 [--data DIR]).
namespace GameServer
{
	using System;

	public static class Program
	{
		public static int Main(string[] args)
		{
			int nPort = 5080;
			string strData = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port") { nPort = int.Parse(args[i + 1]); }
				else if (args[i] == "--data") { strData = args[i + 1]; }
				else { Console.Error.WriteLine("usage: GameServer [--port N] [--data DIR]"); return 2; }
			}

			using (StandInServer cServer = GameServerStandIn.Start(nPort, strData))
			{
				Console.WriteLine("Game server stand-in on " + cServer.ProxyAddress + " (set HTTP_PROXY to it). Ctrl+C stops it.");
				cServer.WaitForShutdown();
			}
			return 0;
		}
	}
}
