/*
 * Unity engine stand-in: WWW. The GET is made at construction (synchronously, so frames stay
 * repeatable); file:// addresses are read from disk. A coroutine that yields it goes on at once.
 */
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] m_Bytes = new byte[0];

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }

		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://")) m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				else
				{
					HttpResponseMessage r = client.GetAsync(url).GetAwaiter().GetResult();
					m_Bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.InnerException != null ? e.InnerException.Message : e.Message; }
			isDone = true;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public void Dispose() { }
	}
}
