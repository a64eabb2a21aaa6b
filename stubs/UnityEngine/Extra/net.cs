// Stands in for the Unity engine members that part 003 (LORNEREXMobileNet) uses, until the engine stand-in has them.
using System;

namespace UnityEngine
{
	public partial class MonoBehaviour
	{
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public sealed partial class Application
	{
		// The game's server stand-in is on loopback, reached as a local network.
		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
	}

	public sealed partial class Debug
	{
		public static void LogException(Exception exception)
		{
			Console.WriteLine(exception);
		}
	}
}
