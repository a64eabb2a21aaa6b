// Part of the game-server stand-in: reads and writes the protocol's messages with the protocol's own serializer.
using System.IO;
using AcierProtocol;

namespace GameServer
{
	public static class Wire
	{
		private static readonly AcierProtocolSerializer s_serializer = new AcierProtocolSerializer();

		public static T Read<T>(Stream _stream)
		{
			return (T)s_serializer.Deserialize(_stream, null, typeof(T));
		}

		public static void Write(Stream _stream, object _message)
		{
			s_serializer.Serialize(_stream, _message);
		}
	}
}
