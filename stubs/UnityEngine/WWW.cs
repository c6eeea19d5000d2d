// Stand-in for the Unity engine's WWW (UnityEngine): a real HTTP GET for http:// (scheme, host and port
// replaced by EngineHost.WebAddress when that is set), a file read for file://. The request finishes
// inside the constructor, so isDone is true at once.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

		public byte[] bytes { get; private set; }
		public string error { get; private set; }   // null on success
		public bool isDone { get; private set; }

		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) bytes = File.ReadAllBytes(FilePath(url));
				else Get(Redirect(url));
			}
			catch (Exception e)
			{
				error = e is AggregateException && e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			if (bytes == null) bytes = new byte[0];
			isDone = true;
		}

		static string FilePath(string url)
		{
			try { return new Uri(url).LocalPath; } catch (UriFormatException) { return Uri.UnescapeDataString(url.Substring(7)); }
		}

		/// http://host[:port]/path?query -> WebAddress/path?query when EngineHost.WebAddress is set.
		static string Redirect(string url)
		{
			string web = EngineHost.WebAddress;
			if (string.IsNullOrEmpty(web) || !url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)) return url;
			int slash = url.IndexOf('/', 7), query = url.IndexOf('?', 7);
			int cut = slash < 0 ? query : (query < 0 ? slash : Math.Min(slash, query));
			string rest = cut < 0 ? "/" : url.Substring(cut);
			if (rest.StartsWith("?")) rest = "/" + rest;
			return web.TrimEnd('/') + rest;
		}

		void Get(string address)
		{
			using (HttpResponseMessage resp = client.Send(new HttpRequestMessage(HttpMethod.Get, address)))
			{
				MemoryStream body = new MemoryStream();
				resp.Content.ReadAsStream().CopyTo(body);
				bytes = body.ToArray();
				if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
		}

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		/// A new texture from the bytes (the engine's 8x8 placeholder when they are not an image).
		public Texture2D texture
		{
			get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; }
		}


		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		public void Dispose() { }
	}
}
