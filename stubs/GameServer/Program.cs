// A plain stand-in for the game's server, on 127.0.0.1 only. It grows with the protocol.
namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			System.Console.WriteLine("GameServer: not serving yet.");
			return 0;
		}
	}
}
