// Part of the game-server stand-in (stands in for the game's discovery, API and file servers): the HTTP side, on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using AcierProtocol;

namespace GameServer
{
	/// <summary>POST: one AcierProtocol.Request in, one Response out (discovery and game API alike). GET: a file of the data folder, with Range.</summary>
	public partial class GameServer
	{
		private HttpListener m_listener;
		private Statics m_statics;
		private QualitySettings m_quality;
		private TwitterFeed m_timeline;
		private AdColonyRewardMapping m_adRewards;
		private UpdateStaticsRequest m_serverStatics;
		private Events m_events;
		private EventsProgress m_eventsProgress;

		public int Port { get; private set; }
		public string DataDir { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

		/// <summary>How far the server's clock is from the machine's (0 unless a test sets it): the replies' serverTime and the events' week follow it.</summary>
		public TimeSpan ClockOffset { get; set; }

		/// <summary>Port 0 takes a free one. The data folder is served as it is; its Server/ sub-folder holds the server's own data.</summary>
		public void Start(int port, string dataDir)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			DataDir = Path.GetFullPath(dataDir);
			m_statics = ReadData<Statics>("Statics.json") ?? new Statics();
			m_quality = ReadData<QualitySettings>("QualitySettings.json") ?? new QualitySettings();
			m_timeline = ReadData<TwitterFeed>("TwitterTimeline.json") ?? new TwitterFeed();
			m_adRewards = ReadData<AdColonyRewardMapping>("AdColonyRewardMapping.json") ?? new AdColonyRewardMapping(); // a server-side table: the client's statics don't carry it
			m_serverStatics = ReadData<UpdateStaticsRequest>("Statics.json") ?? new UpdateStaticsRequest(); // the server's side of the statics, as a statics update carries it
			m_events = ReadData<Events>("Events.json") ?? new Events();
			m_eventsProgress = ReadData<EventsProgress>("EventsProgress.json") ?? new EventsProgress();
			BuildData();
			m_listener = new HttpListener();
			m_listener.Prefixes.Add(BaseUrl);
			m_listener.Start();
			Task.Run(Loop);
		}

		public void Stop()
		{
			m_listener.Close();
		}

		private T ReadData<T>(string name) where T : class
		{
			string path = Path.Combine(DataDir, "Server", name);
			if (!File.Exists(path))
				return null;
			var options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			options.Converters.Add(new JsonStringEnumConverter());
			return JsonSerializer.Deserialize<T>(File.ReadAllText(path), options);
		}

		private async Task Loop()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await m_listener.GetContextAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Serve(context));
			}
		}

		private void Serve(HttpListenerContext _context)
		{
			HttpListenerResponse answer = _context.Response;
			try
			{
				if (_context.Request.HttpMethod == "POST")
					Api(_context.Request, answer);
				else
					SendFile(_context.Request, answer);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameServer: " + e);
				answer.StatusCode = 500;
			}
			answer.Close();
		}

		private void Api(HttpListenerRequest _request, HttpListenerResponse _answer)
		{
			var body = new MemoryStream();
			_request.InputStream.CopyTo(body);
			body.Position = 0;
			Request request = Wire.Read<Request>(body);
			var output = new MemoryStream();
			lock (this)
				Wire.Write(output, Dispatch(request));
			_answer.ContentType = "application/x-protobuf";
			_answer.ContentLength64 = output.Length;
			output.Position = 0;
			output.CopyTo(_answer.OutputStream);
		}

		private void SendFile(HttpListenerRequest _request, HttpListenerResponse _answer)
		{
			string path = Path.GetFullPath(Path.Combine(DataDir, Uri.UnescapeDataString(_request.Url.AbsolutePath).TrimStart('/')));
			if (!path.StartsWith(DataDir + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(path))
			{
				_answer.StatusCode = 404;
				return;
			}
			using (FileStream file = File.OpenRead(path))
			{
				long start = 0, end = file.Length - 1;
				string range = _request.Headers["Range"];
				if (range != null && range.StartsWith("bytes="))
				{
					string[] bounds = range.Substring(6).Split('-');
					start = bounds[0].Length > 0 ? long.Parse(bounds[0]) : file.Length - long.Parse(bounds[1]);
					if (bounds[0].Length > 0 && bounds[1].Length > 0)
						end = Math.Min(end, long.Parse(bounds[1]));
					if (start > end)
					{
						_answer.StatusCode = 416;
						_answer.AddHeader("Content-Range", "bytes */" + file.Length);
						return;
					}
					_answer.StatusCode = 206;
					_answer.AddHeader("Content-Range", "bytes " + start + "-" + end + "/" + file.Length);
				}
				_answer.AddHeader("Accept-Ranges", "bytes");
				_answer.ContentType = "application/octet-stream";
				_answer.ContentLength64 = end - start + 1;
				file.Position = start;
				var buffer = new byte[81920];
				for (long left = end - start + 1; left > 0; )
				{
					int read = file.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
					_answer.OutputStream.Write(buffer, 0, read);
					left -= read;
				}
			}
		}
	}
}
