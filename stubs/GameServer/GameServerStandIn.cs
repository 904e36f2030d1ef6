// Part of the game-server stand-in: starts it on 127.0.0.1 and answers each proxy-form request by its host (API, patch text, banner list and a blank banner image, asset bundles; others 404).
namespace GameServer
{
	using System;
	using System.Buffers.Binary;
	using System.IO;
	using System.IO.Compression;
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

		// 中身の無いバナー画像：バナーの大きさ(600x160)の透明な PNG
		static readonly byte[] BLANK_BANNER = BlankPng(600, 160);

		static byte[] BlankPng(int nWidth, int nHeight)
		{
			MemoryStream cPixels = new MemoryStream();
			using (ZLibStream cZLib = new ZLibStream(cPixels, CompressionLevel.Optimal, true)) { cZLib.Write(new byte[(1 + nWidth * 2) * nHeight]); }	// 行ごとにフィルタ 0、画素はグレー+アルファの 0
			byte[] acHeader = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(acHeader, nWidth);
			BinaryPrimitives.WriteInt32BigEndian(acHeader.AsSpan(4), nHeight);
			acHeader[8] = 8;	// 8 bit
			acHeader[9] = 4;	// グレー+アルファ
			MemoryStream cPng = new MemoryStream();
			cPng.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A });
			PngChunk(cPng, "IHDR", acHeader);
			PngChunk(cPng, "IDAT", cPixels.ToArray());
			PngChunk(cPng, "IEND", new byte[0]);
			return cPng.ToArray();
		}

		static void PngChunk(MemoryStream cPng, string strType, byte[] acData)
		{
			byte[] acChunk = Encoding.ASCII.GetBytes(strType).Concat(acData).ToArray();
			uint uCrc = 0xFFFFFFFF;
			foreach (byte b in acChunk) { uCrc ^= b; for (int k = 0; k < 8; k++) { uCrc = (uCrc & 1) != 0 ? (uCrc >> 1) ^ 0xEDB88320 : uCrc >> 1; } }
			byte[] acLength = new byte[4], acCrc = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(acLength, acData.Length);
			BinaryPrimitives.WriteUInt32BigEndian(acCrc, ~uCrc);
			cPng.Write(acLength);
			cPng.Write(acChunk);
			cPng.Write(acCrc);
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
				acBody = BLANK_BANNER;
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
