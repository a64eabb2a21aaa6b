/*
 * Request and response wrapper for the network layer. A Request given at construction is written
 * to an outgoing stream as protobuf by Serialize. Generate then reads a Response back from an
 * incoming stream into the response property. Both use one static serializer shared by all
 * instances.
 */
using System;
using System.IO;

using LORNEREX.Mobile.Net;

using AcierProtocol;

namespace Assets.Scripts.Network
{
	internal class AcierPayload : IPayload
	{
		public AcierPayload()
		{
			m_request = null;
		}

		public AcierPayload(Request acierRequest)
		{
			if (object.ReferenceEquals(acierRequest, null))
			{
				throw new ArgumentNullException();
			}

			m_request = acierRequest;
		}

		private static readonly AcierProtocolSerializer g_serializer = new AcierProtocolSerializer();
        /// <summary>
        /// Throws when no request was supplied, as with the parameterless constructor; a null
        /// destination is silently ignored.
        /// </summary>
        public void Serialize(Stream destination)
        {
			if (object.ReferenceEquals(m_request, null))
			{
				throw new ArgumentNullException();
			}

            if (!object.ReferenceEquals(destination, null))
            {
                g_serializer.Serialize(
                destination,
                m_request);
            }
        }

        // Generates a new state or message object out of the current one. After this method is called, the internal state remains intact unless modified by the caller.
        public void Generate(Stream source)
        {
            // A null source leaves response as it was, which is null if nothing has been read yet.
            if (!object.ReferenceEquals(source, null))
            {
                response = (Response)g_serializer.Deserialize(source, null, typeof(Response));
            }
        }

		private const string m_contentType = "application/x-protobuf";

		public string ContentType
		{
			get { return m_contentType; }
			private set { throw new ArgumentNullException(); }
		}

		public Response response
		{
			get;
			private set;
		}

		private readonly Request m_request;
	}
}
