// Part of the engine stand-in: a web request through .NET's HttpClient (honours HTTP_PROXY); its texture is
// blank, of the size in the loaded PNG header.
// The request runs in the background; it reads as done from the frame after it was made (waiting for it then),
// so a run takes the same frames each time.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly Dictionary<string, HttpClient> s_Clients = new Dictionary<string, HttpClient>();

		readonly Task m_Task;
		readonly int m_Frame;
		readonly string m_CacheKey;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Texture2D m_Texture;
		AssetBundle m_Bundle;

		readonly string url;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_Frame = Host.Frame;
			HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (var h in headers)
					if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
					{
						req.Content.Headers.Remove(h.Key);
						req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
			HttpClient client = Client();
			m_Task = Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage res = await client.SendAsync(req))
					{
						m_Bytes = await res.Content.ReadAsByteArrayAsync();
						if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
				catch (Exception ex) { m_Error = ex.InnerException != null ? ex.InnerException.Message : ex.Message; }
			});
		}

		WWW(string url, int version) : this(url) { m_CacheKey = version + ":" + url; }

		/// <summary>
		/// Always downloads anew; Unity loads the bundle from its cache when this url and version
		/// are cached, which isDone here only records after a success.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, version); }
		/// <summary>
		/// The crc is ignored; Unity checks a nonzero crc against the content and fails on a
		/// mismatch.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url, version); }

		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy") ?? "";
			HttpClient c;
			if (!s_Clients.TryGetValue(proxy, out c))
			{
				HttpClientHandler handler = new HttpClientHandler { UseProxy = true };
				if (proxy != "") handler.Proxy = new WebProxy(proxy);
				s_Clients[proxy] = c = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
			}
			return c;
		}

		public bool isDone
		{
			get
			{
				if (Host.Frame <= m_Frame) return false;
				if (!m_Task.IsCompleted) m_Task.Wait(TimeSpan.FromSeconds(40));
				if (m_Task.IsCompleted && m_Error == null && m_CacheKey != null) Caching.s_Cached.Add(m_CacheKey);
				return m_Task.IsCompleted;
			}
		}

		/// <summary>
		/// Only 0 or 1 here; Unity reports fractions while downloading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_Bytes) : ""; } }

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null) { int w, h; ImageSize(bytes, out w, out h); m_Texture = new Texture2D(w, h); m_Texture.name = url; }
				return m_Texture;
			}
		}

		/// <summary>The size a PNG header gives; other data makes the engine's 8x8 error texture.</summary>
		static void ImageSize(byte[] b, out int w, out int h)
		{
			w = h = 8;
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				w = BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(16));
				h = BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(20));
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && isDone && m_Error == null)
				{
					m_Bundle = new AssetBundle();
					m_Bundle.name = url;
				}
				return m_Bundle;
			}
		}

		/// <summary>
		/// Does nothing here; Unity's Dispose aborts a running download and frees it.
		/// </summary>
		public void Dispose() { }
	}
}
