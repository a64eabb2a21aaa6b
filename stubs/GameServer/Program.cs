// Part of the game-server stand-in (stands in for the game's server): starts it on 127.0.0.1 until stopped.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		/// <summary>--port N (default 8330), --data DIR (default 004_Assets/ServerData).</summary>
		public static int Main(string[] args)
		{
			int port = 8330;
			string data = "004_Assets/ServerData";
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port")
					port = int.Parse(args[i + 1]);
				else if (args[i] == "--data")
					data = args[i + 1];
			}
			var server = new GameServer();
			server.Start(port, data);
			Console.WriteLine("GameServer: " + server.BaseUrl + " serving " + server.DataDir);
			var stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			stop.Wait();
			server.Stop();
			return 0;
		}
	}
}
