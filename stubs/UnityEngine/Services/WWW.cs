// Part of the Unity engine stand-in: WWW, doing real HTTP GETs (meant for loopback) and reading file:// URLs.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed partial class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] m_Bytes;
		string m_Error;
		AssetBundle m_Bundle;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				try { m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
				catch (Exception e) { m_Error = e.Message; }
				task = Task.CompletedTask;
				return;
			}
			task = Fetch(url);
		}

		async Task Fetch(string url)
		{
			try
			{
				using (var resp = await client.GetAsync(url).ConfigureAwait(false))
				{
					m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { m_Error = e.InnerException?.Message ?? e.Message; }
		}

		public string url { get; }
		readonly int startFrame = Time.frameCount;

		/// <summary>Done from the frame after the request at the earliest, waiting for the answer then, so that runs repeat.</summary>
		public bool isDone => Time.frameCount > startFrame && task.Wait(TimeSpan.FromSeconds(30));
		public float progress => isDone ? 1f : 0f;
		public override bool keepWaiting => !isDone;
		public string error => isDone ? m_Error : null;
		public byte[] bytes => isDone ? m_Bytes ?? new byte[0] : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public AssetBundle assetBundle => m_Bundle ?? (m_Bundle = isDone && m_Error == null && m_Bytes != null ? new AssetBundle(url, m_Bytes) : null);

		public void Dispose() { }
	}
}
