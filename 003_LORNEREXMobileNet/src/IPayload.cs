using System.IO;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// Serialize(null) and Generate(null) mean discard. Each payload gets exactly one of a real
    /// call or a discard call from DeferredHttpRequest.
    /// </summary>
    public interface IPayload
    {
        string ContentType { get; }

        // Called to consolidate requested serialization from the payload.  Source is that backing
        // the payload while destination is that requested by the payload.  A null destination means
        // to destroy any state and/or data that was being used to generate data for the destination.
        void Serialize(Stream destination);

        // Called to consolidate requested deserialization to the payload.  Source is whatever is 
        // backing what requested the payload and destination is the payload.  A null source means
        // to destroy any state and/or data that was being used to generate data for the destination.
        void Generate(Stream source);
    }
}
