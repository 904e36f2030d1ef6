// Part of the game-server stand-in: starts it on 127.0.0.1 and answers each proxy-form request by its host (API, patch text, banner list and a blank banner-sized image (data/banner.png), asset bundles; others 404).
namespace GameServer
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Text;
	using System.Threading.Tasks;
	using Microsoft.AspNetCore.Builder;
	using Microsoft.AspNetCore.Hosting;
	using Microsoft.AspNetCore.Http;
	using Microsoft.Extensions.Hosting;
	using Microsoft.Extensions.Logging;

	/// <summary>
	/// Starts the stand-in in this process: GameServerStandIn.Start(0) takes a free port. The returned server
	/// gives the port, the proxy address to set as HTTP_PROXY, and the state it keeps; Dispose stops it.
	/// </summary>
	public static class GameServerStandIn
	{
		public const string API_HOST = "game-server.example";
		public const string PATCH_HOST = "patch.example";
		public const string ASSET_HOST = "assets.example";

		public static StandInServer Start(int nPort, string strDataDir = null)
		{
			ServerState cState = new ServerState(new MasterTables(MasterTables.FindDataDir(strDataDir)));
			GameServerApi cApi = new GameServerApi(cState);

			WebApplicationBuilder cBuilder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = new string[0] });
			cBuilder.Logging.ClearProviders();
			cBuilder.WebHost.UseKestrel(o => o.Listen(IPAddress.Loopback, nPort));
			WebApplication cApp = cBuilder.Build();
			cApp.Run(c => Answer(c, cState, cApi));
			cApp.StartAsync().GetAwaiter().GetResult();

			return new StandInServer(cApp, cState, cApi, new Uri(cApp.Urls.First()).Port);		// the bound port (a free one for 0)
		}

		static async Task Answer(HttpContext c, ServerState cState, GameServerApi cApi)
		{
			string strHost = c.Request.Host.Host.ToLowerInvariant();
			string strPath = c.Request.Path.Value ?? "/";
			byte[] acBody = null;

			if (strHost == API_HOST && strPath.StartsWith("/api/") && c.Request.Method == "POST")
			{
				string strRequest;
				using (StreamReader cReader = new StreamReader(c.Request.Body, Encoding.UTF8)) { strRequest = await cReader.ReadToEndAsync(); }
				string strReply = cApi.Handle(strPath.Substring(5), strRequest);
				if (strReply != null) { acBody = Encoding.UTF8.GetBytes(strReply); c.Response.ContentType = "application/json"; }
			}
			else if (strHost == PATCH_HOST && strPath.StartsWith("/PatchDataList_"))
			{
				acBody = Encoding.UTF8.GetBytes(cState.Master.PatchText);
			}
			else if (strHost == PATCH_HOST && strPath == "/BannerDataList.txt")
			{
				acBody = Encoding.UTF8.GetBytes(cState.Master.Banner);
			}
			else if (strHost == PATCH_HOST && strPath.StartsWith("/banner/"))
			{
				acBody = cState.Master.BannerImage;		// 中身の無いバナー画像（バナーの大きさ）
			}
			else if (strHost == ASSET_HOST)
			{
				acBody = new byte[0];		// 中身の無いアセットバンドル
			}

			if (acBody == null)
			{
				c.Response.StatusCode = 404;
				return;
			}
			c.Response.StatusCode = 200;
			c.Response.ContentLength = acBody.Length;
			await c.Response.Body.WriteAsync(acBody, 0, acBody.Length);
		}
	}

	public sealed class StandInServer : IDisposable
	{
		readonly WebApplication m_App;

		/// <summary>What the server keeps (users, clock). Lock State.Lock while reading it during a run.</summary>
		public readonly ServerState State;
		/// <summary>The API handler: Api.Handle("SERVER_API_...", json) answers a request without HTTP.</summary>
		public readonly GameServerApi Api;
		public readonly int Port;

		/// <summary>What HTTP_PROXY must be for the game's requests to reach this server.</summary>
		public string ProxyAddress { get { return "http://127.0.0.1:" + Port; } }

		internal StandInServer(WebApplication cApp, ServerState cState, GameServerApi cApi, int nPort)
		{
			m_App = cApp;
			State = cState;
			Api = cApi;
			Port = nPort;
		}

		/// <summary>Blocks until the process is asked to stop (Ctrl+C, SIGTERM).</summary>
		public void WaitForShutdown()
		{
			m_App.WaitForShutdown();
		}

		public void Stop()
		{
			m_App.StopAsync().GetAwaiter().GetResult();
		}

		public void Dispose()
		{
			Stop();
			((IDisposable)m_App).Dispose();
		}
	}
}
