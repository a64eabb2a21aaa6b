using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace LORNEREX.Mobile.Net
{
  /// <summary>
  /// Manages the certificates used to validate certificate pins on hosts.
  /// </summary>
  public sealed class HostPinsetStore {
    #region FormatData

    #region File Content

    /// <summary>
    /// Written first as a 32-bit integer and checked before anything else, so a stream that is not
    /// a pinset file fails with FormatException before any entry is read.
    /// </summary>
    private const int mFormatName = 5460040; // Platform independent.
    /// <summary>
    /// Export always writes this version; Import also accepts 1 up to this value, so raising it
    /// requires a matching case in Import.
    /// </summary>
    private const byte mFormatVersion = 2;
    private const byte mMinimumFormatVersion = 1;

    // Certificates store host and wildcard entries separately,
    // then joins them on import.
    // In addition, certificates are stored as an array;
    // this eliminates duplicates, at the cost of additional indirection.

    #endregion

    private const string mWildcardPattern = "*."; // Start always
    /// <summary>
    /// Only the "*" is stripped, so "*.example.com" is keyed as ".example.com" and the leading dot
    /// keeps "badexample.com" from matching by suffix.
    /// </summary>
    private const int mWildcardStrippingLength = 1;

    #endregion

    private readonly bool mReadOnly;

    /// <summary>
    /// Keyed by the hostname, compared without regard to case, including wildcard names such as "*.example.com".
    /// </summary>
    private readonly Dictionary<string, X509Certificate2Collection> mStore =
      new Dictionary<string, X509Certificate2Collection>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Shares collection instances with mStore, so adding a certificate to a wildcard entry in one
    /// map is seen in the other.
    /// </summary>
    private readonly Dictionary<string, X509Certificate2Collection> mWildcardHostStore =
      new Dictionary<string, X509Certificate2Collection>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Creates an empty mutable instance of this lookup table.
    /// </summary>
    public HostPinsetStore()
    {
      mReadOnly = false;
    }

    /// <summary>
    /// Creates a mutable instance of this lookup table,
    /// populated by data encoded in a file.
    /// </summary>
    /// <param name="readOnly">
    /// Specifies whether the store will be mutable initially,
    /// and whether it will be exposed for modification after import.
    /// </param>
    public HostPinsetStore(string fileName, bool readOnly = false):
      this()
    {
      // Import runs while mReadOnly is still false; assigning readOnly first would make Import
      // throw.
      Import(fileName);

      mReadOnly = readOnly;
    }

    /// <summary>
    /// Creates a mutable instance of this lookup table,
    /// populated by data encoded in a stream.
    /// </summary>
    /// <param name="readOnly">
    /// Specifies whether the store will be mutable initially,
    /// and whether it will be exposed for modification after import.
    /// </param>
    public HostPinsetStore(Stream source, bool readOnly = false):
      this()
    {
      Import(source);

      mReadOnly = readOnly;
    }

    /// <summary>
    /// The in-memory representation of the list of valid certificates
    /// (entries in the list may be enchained with those of a parent list).
    /// </summary>
    public Dictionary<string, X509Certificate2Collection> Pinsets
    {
      get
      {
        // Handing out the dictionary would let callers change entries, so a read-only store
        // refuses it.
        if(mReadOnly)
          throw new InvalidOperationException();

        return mStore;
      }
    }

    /// <exception cref="InvalidOperationException">
    /// The list is read-only.
    /// </exception>
    /// <returns>
    /// True, iff the hostname/certificate pair was inserted.
    /// </returns>
    public bool Add(string hostname, X509Certificate certificate)
    {
      // Null hostname is rejected here because the dictionary and StartsWith would throw anyway,
      // with a less useful message.
      if(hostname == null || certificate == null)
        throw new ArgumentNullException();
      if (mReadOnly)
        throw new InvalidOperationException();
      
      X509Certificate2Collection aCollection;
      if (!mStore.TryGetValue(hostname, out aCollection))
      {
        aCollection = new X509Certificate2Collection();
        aCollection.Add(certificate);
        mStore.Add(hostname, aCollection);

        // A new wildcard host is mirrored into the suffix map with the same collection, so later
        // Adds to it need no second update.
        if(hostname.StartsWith(mWildcardPattern))
          mWildcardHostStore.Add(hostname.Substring(mWildcardStrippingLength), aCollection);
      }
      else if (!aCollection.Contains(certificate))
      {
        aCollection.Add(certificate);
      }
      else
        return false;

      return true;
    }

    /// <exception cref="InvalidOperationException">
    /// The list is read-only.
    /// </exception>
    /// <returns>
    /// True, iff the hostname/certificate pair was removed.
    /// </returns>
    public bool Remove(string hostname, X509Certificate certificate)
    {
      if(hostname == null || certificate == null)
        throw new ArgumentNullException();
      if (mReadOnly)
        throw new InvalidOperationException();
      
      X509Certificate2Collection aCollection;
      if (!mStore.TryGetValue(hostname, out aCollection))
        return false;
      
      int aCount = aCollection.Count;
      // Removal is judged by comparing counts, so removing a certificate that is absent returns
      // false without throwing.
      aCollection.Remove(certificate);
      // An emptied entry is dropped from both maps; otherwise Verify would find a pinset with no
      // certificates and fail every certificate for that host.
      if (aCollection.Count <= 0)
      {
        mStore.Remove(hostname);

        if(hostname.StartsWith(mWildcardPattern))
          mWildcardHostStore.Remove(hostname.Substring(mWildcardStrippingLength));
      }
      return (aCount != aCollection.Count);
    }

    #region Serialization

    /// <summary>
    /// Initialize the entries of the store from the specified file,
    /// encoded in a form readable by this class.
    /// </summary>
    /// <exception cref="FormatException">
    /// The specified source provides data that is incompatible with this class.
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// The list is read-only.
    /// </exception>
    public void Import(string fileName)
    {
      using(var aStream = File.OpenRead(fileName))
        Import(aStream);
    }

    /// <summary>
    /// Initialize the entries of the store from the specified source,
    /// encoded in a form readable by this class.
    /// </summary>
    /// <exception cref="FormatException">
    /// The <paramref name="source"/> provides data that is incompatible with this class.
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// The list is read-only.
    /// </exception>
    public void Import(Stream source)
    {
      if(mReadOnly)
        throw new InvalidOperationException();

      // Import replaces the contents rather than merging; after a FormatException the store holds
      // only what was read before the failure.
      mStore.Clear();
      mWildcardHostStore.Clear();
      // The reader is not disposed, so the caller's stream stays open.
      var aReader = new BinaryReader(source, Encoding.UTF8);
      try
      {
        // Check format name and version.
        if(aReader.ReadInt32() != mFormatName)
          throw new FormatException("Unrecognized file format");
        
        var aVersion = aReader.ReadByte();
        switch(aVersion)
        {
          // Version 1 kept wildcard hosts in a separate table keyed without the "*"; the token is
          // put back in front to rebuild the full hostname in mStore.
          case 1:
            Import(mStore, aReader);
            Import(mWildcardHostStore, aReader);
            // Join the subpinsets.
            string aWildcardToken = mWildcardPattern.Substring(0, mWildcardStrippingLength);
            foreach(var aPair in mWildcardHostStore)
              mStore.Add(aWildcardToken + aPair.Key, aPair.Value);
            break;
          case 2:
            {
              var aCertificates = new X509Certificate2Collection();

              // Version 2 writes every certificate once; later uses are an index into
              // aCertificates in the order first seen, e.g. a flag of false followed by 0 refers
              // to the first certificate read.
              int aHostnameCount = aReader.ReadInt32();
              for(int i = 0; i < aHostnameCount; ++i)
              {
                var aHostname = aReader.ReadString();
                var aCertificateRefs = new X509Certificate2Collection();

                int aCertificateCount = aReader.ReadInt32();
                for(int j = 0; j < aCertificateCount; ++j)
                {
                  X509Certificate2 aCertificate;
                  if(aReader.ReadBoolean())
                  {
                    aCertificate = new X509Certificate2(aReader.ReadBytes(aReader.ReadInt32()));
                    aCertificates.Add(aCertificate);
                  }
                  else
                  {
                    // An index beyond the certificates read so far throws from the collection, not
                    // FormatException.
                    aCertificate = aCertificates[aReader.ReadInt32()];
                  }
                  aCertificateRefs.Add(aCertificate);
                }
                
                try
                {
                  mStore.Add(aHostname, aCertificateRefs);
                  if(aHostname.StartsWith(mWildcardPattern))
                    mWildcardHostStore.Add(aHostname.Substring(mWildcardStrippingLength), aCertificateRefs);
                }
                catch(ArgumentException anException)
                {
                  // A hostname repeated in the file makes Dictionary.Add throw; it is reported as
                  // a format error instead.
                  throw new FormatException(aHostname + " is already registered in the pinset", anException);
                }
              }
            }
            break;
          default:
            throw new FormatException("Only versions " + mMinimumFormatVersion + "-" + mFormatVersion + " are supported, not version " + aVersion);
        }
      }
      catch(EndOfStreamException anException)
      {
        throw new FormatException("End of stream encountered before parsing completed", anException);
      }
    }

    private static void Import(Dictionary<string, X509Certificate2Collection> pinsetStore, BinaryReader reader)
    {
      int aHostnameCount = reader.ReadInt32();
      for(int i = 0; i < aHostnameCount; ++i)
      {
        var aHostname = reader.ReadString();
        var aCollection = new X509Certificate2Collection();
        int aCertificateCount = reader.ReadInt32();
        for (int j = 0; j < aCertificateCount; ++j)
        {
          aCollection.Add(new X509Certificate2(reader.ReadBytes(reader.ReadInt32())));
        }
        try
        {
          pinsetStore.Add(aHostname, aCollection);
        }
        catch(ArgumentException anException)
        {
          throw new FormatException(aHostname + " is already registered in the pinset", anException);
        }
      }
    }

    /// <summary>
    /// Write the entries of the store to the specified file,
    /// encoded in a form readable by this class.
    /// </summary>
    public void Export(string fileName)
    {
      using(var aStream = File.Create(fileName))
        Export(aStream);
    }

    /// <summary>
    /// Write the entries of the store to the specified destination,
    /// encoded in a form readable by this class.
    /// </summary>
    public void Export(Stream destination)
    {
      // The writer is flushed but never disposed, so the destination stream is left open for the
      // caller.
      var aWriter = new BinaryWriter(destination, Encoding.UTF8);
      aWriter.Write(mFormatName);
      aWriter.Write(mFormatVersion);

      var aCertificates = new X509Certificate2Collection();
      
      aWriter.Write(mStore.Count);
      foreach(var aPair in mStore)
      {
        aWriter.Write(aPair.Key);
        aWriter.Write(aPair.Value.Count);
        foreach(var aCertificate in aPair.Value)
        {
          // Equal certificates found again are written as an ordinal, matching how Import version
          // 2 rebuilds its shared list.
          int anOrdinal = aCertificates.IndexOf(aCertificate);
          if(anOrdinal < 0)
          {
            aWriter.Write(true);
            var aBytes = aCertificate.Export(X509ContentType.Cert);
            aWriter.Write(aBytes.Length);
            aWriter.Write(aBytes);
            aCertificates.Add(aCertificate);
          }
          else
          {
            aWriter.Write(false);
            aWriter.Write(anOrdinal);
          }
        }
      }
      
      aWriter.Flush();
    }

    #endregion

    /// <summary>
    /// A class to set up tracing level for the implementation of this.
    /// </summary>
    private static readonly TraceSwitch mTraceSwitch = new TraceSwitch(
      "Certificate Pinning",
      "Controls tracing level for managing pinsets and verifying certificates.");
    
    /// <summary>
    /// Lookup to see if the certificate, provided by the host,
    /// is listed against the expected server in the store for the host.
    /// </summary>
    public bool Verify(string hostname, X509Certificate certificate)
    {
      bool aMatchFailed = false;

      X509Certificate2Collection aCollection;
      // The exact hostname is checked first; a miss here still falls through to the wildcard
      // suffixes.
      if (mStore.TryGetValue(hostname, out aCollection))
      {
        if (aCollection.Contains(certificate))
        {
          if(mTraceSwitch.TraceInfo)
            Debug.WriteLine("* TRACE * Host:- " + hostname + " | matches certificate:- " + certificate);

          return true;
        }

        if(mTraceSwitch.TraceVerbose)
          Debug.WriteLine("* TRACE * Host:- " + hostname + " | does not match certificate:- " + certificate);

        aMatchFailed = true;
      }

      // Every wildcard suffix matching the host is tried, so one match in any of them is enough to
      // pass.
      foreach(var aPair in mWildcardHostStore)
      {
        if(hostname.EndsWith(aPair.Key, StringComparison.OrdinalIgnoreCase))
        {
          if (aPair.Value.Contains(certificate))
          {
            if(mTraceSwitch.TraceInfo)
              Debug.WriteLine("* TRACE * Host:- " + hostname + " | matches certificate:- " + certificate);

            return true;
          }

          if(mTraceSwitch.TraceVerbose)
            Debug.WriteLine("* TRACE * Host:- " + hostname + " | does not match certificate:- " + certificate);

          aMatchFailed = true;
        }
      }

      // A host without a registered pinset is not verified and passes;
      // a host whose pinset does not hold the certificate fails.
      if(mTraceSwitch.TraceWarning)
      {
        if(aMatchFailed)
          Debug.WriteLine("* TRACE * Certificate validation failed for host:- " + hostname + " | returning FALSE");
        else
          Debug.WriteLine("* TRACE * Certificate validation skipped for host:- " + hostname + " | returning TRUE");
      }

      // True both on a match and when no pinset covers the host; false only when some pinset
      // covered it and none held the certificate.
      return !aMatchFailed;
    }
  }
}
