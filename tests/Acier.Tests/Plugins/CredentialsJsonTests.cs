using Assets.Scripts.Network.Model;
using Xunit;

namespace Acier.Tests.Plugins
{
	/// <summary>The game keeps its login in the keychain as JSON, written and read through MiniJSON.</summary>
	public sealed class CredentialsJsonTests
	{
		[Fact]
		public void CredentialsReadBackAsWritten()
		{
			var written = new Credentials { Username = "user \"ü\" 1", Password = "p\\a\ts" };
			string json;
			written.WriteExternal(out json);

			var read = new Credentials();
			read.ReadExternal(json);
			Assert.Equal(written.Username, read.Username);
			Assert.Equal(written.Password, read.Password);

			// The data store writes the keychain entry by hand, and the keychain file ends in a line break.
			read.ReadExternal("{\"u\":\"a1\",\"p\":\"b2\"}\n");
			Assert.Equal("a1", read.Username);
			Assert.Equal("b2", read.Password);
		}

		[Fact]
		public void EntryWithoutBothKeysOrNotAnObjectLeavesCredentialsUnchanged()
		{
			var credentials = new Credentials { Username = "a", Password = "b" };
			credentials.ReadExternal("{\"u\":\"other\"}");
			credentials.ReadExternal("[\"other\", \"other\"]");
			credentials.ReadExternal("{\"u\":\"other\",");
			Assert.Equal("a", credentials.Username);
			Assert.Equal("b", credentials.Password);
		}
	}
}
