// Part of the Unity engine stand-in: members the game's tracking, audio and debug code needs.
namespace UnityEngine
{
	/// <summary>Unity's legacy networking: only the local player's address, which is the loopback.</summary>
	public partial class Network
	{
		public static NetworkPlayer player
		{
			get { return new NetworkPlayer(); }
		}
	}

	public partial struct NetworkPlayer
	{
		public string ipAddress
		{
			get { return "127.0.0.1"; }
		}
	}
}
