// The short host example: does the engine's part and no more. It grows with the engine stand-in.
namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			System.Console.WriteLine("Player: the engine loop is not joined yet.");
			return 0;
		}
	}
}
