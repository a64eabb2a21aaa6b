// Part of the Unity engine stand-in: WWW and WWWForm, doing real HTTP (meant for loopback) and reading file:// URLs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed partial class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var kv in fields) sb.Append(sb.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	public sealed partial class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] m_Bytes;
		string m_Error;
		AssetBundle m_Bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				try { m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
				catch (Exception e) { m_Error = e.Message; }
				task = Task.CompletedTask;
				return;
			}
			task = Fetch(url, postData, headers);
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (var resp = await client.SendAsync(req).ConfigureAwait(false))
				{
					var hs = new Dictionary<string, string> { { "STATUS", "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase } };
					foreach (var h in resp.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					foreach (var h in resp.Content.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					responseHeaders = hs;
					m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { m_Error = e.InnerException?.Message ?? e.Message; }
		}

		public string url { get; }
		public bool isDone => task.IsCompleted;
		public float progress => isDone ? 1f : 0f;
		public float uploadProgress => isDone ? 1f : 0f;
		public override bool keepWaiting => !isDone;
		public string error => isDone ? m_Error : null;
		public byte[] bytes => isDone ? m_Bytes ?? new byte[0] : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
		public Texture2D texture => new Texture2D(2, 2);
		public AssetBundle assetBundle => m_Bundle ?? (m_Bundle = isDone && m_Error == null && m_Bytes != null ? new AssetBundle(url, m_Bytes) : null);

		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
		public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
		public void Dispose() { }
	}
}
