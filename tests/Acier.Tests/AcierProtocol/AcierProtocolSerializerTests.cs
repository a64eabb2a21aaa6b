using System.IO;
using System.Text;
using AcierProtocol;
using ProtoBuf;
using Xunit;

namespace Acier.Tests.AcierProtocol
{
    public class AcierProtocolSerializerTests
    {
        private static T RoundTrip<T>(T message)
        {
            var serializer = new AcierProtocolSerializer();
            var stream = new MemoryStream();
            serializer.Serialize(stream, message);
            // Rewind before reading, or Deserialize starts at the end of what was just written.
            stream.Position = 0;
            return (T)serializer.Deserialize(stream, null, typeof(T));
        }

        [Fact]
        public void RequestKeepsSessionTokenAndItsRequest()
        {
            var request = new Request
            {
                sessionToken = "token-1",
                registerUserRequest = new RegisterUserRequest
                {
                    username = "player",
                    trackingEvents = new[] { new TrackingEvent { eventType = ETrackingEventType.Session, trackingParams = new[] { new TrackingEvent.TrackingParam { key = "k", value = "v" } } } }
                }
            };

            var read = RoundTrip(request);

            Assert.Equal("token-1", read.sessionToken);
            Assert.Equal("player", read.registerUserRequest.username);
            var trackingEvent = Assert.Single(read.registerUserRequest.trackingEvents);
            Assert.Equal(ETrackingEventType.Session, trackingEvent.eventType);
            Assert.Equal("v", Assert.Single(trackingEvent.trackingParams).value);
            // A request member that was not set stays null after the round trip.
            Assert.Null(read.authAccountRequest);
        }

        [Fact]
        public void ResponseKeepsUserProfileWithAssassinAndItems()
        {
            var response = new Response
            {
                userProfile = new UserProfile
                {
                    id = "user-1",
                    level = 7,
                    assassins = new Assassins { assassins = new[] { new Assassin { id = "a1", classTypeId = Assassin.EClassTypeId.Thief, level = 3 } } },
                    Inventory = new Inventory { maxSize = 20, elements = new[] { new InventoryElement { id = "i1", guid = "g1" }, new InventoryElement { id = "i2", guid = "g2" } } }
                }
            };

            var profile = RoundTrip(response).userProfile;

            Assert.Equal("user-1", profile.id);
            Assert.Equal(7, profile.level);
            var assassin = Assert.Single(profile.assassins.assassins);
            Assert.Equal("a1", assassin.id);
            Assert.Equal(Assassin.EClassTypeId.Thief, assassin.classTypeId);
            Assert.Equal(3, assassin.level);
            Assert.Equal(20, profile.Inventory.maxSize);
            Assert.Equal(new[] { "g1", "g2" }, System.Array.ConvertAll(profile.Inventory.elements, e => e.guid));
            // A list that was never set comes back null, not empty.
            Assert.Null(profile.achievements);
        }

        [Fact]
        public void BytesThatAreNotAMessageAreRefused()
        {
            var serializer = new AcierProtocolSerializer();

            // Bytes that do not form a message give a ProtoException rather than an empty
            // Response.
            Assert.ThrowsAny<ProtoException>(() => serializer.Deserialize(new MemoryStream(Encoding.ASCII.GetBytes("not a message")), null, typeof(Response)));

            var whole = new MemoryStream();
            serializer.Serialize(whole, new Response { sessionToken = "token-1" });
            // Dropping the last two bytes cuts the final field short, so the reader runs out of
            // stream partway through it.
            var cut = new MemoryStream(whole.ToArray(), 0, (int)whole.Length - 2);
            Assert.Throws<EndOfStreamException>(() => serializer.Deserialize(cut, null, typeof(Response)));
        }
    }
}
