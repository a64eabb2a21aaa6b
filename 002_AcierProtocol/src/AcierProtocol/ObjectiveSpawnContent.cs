/*
 * Describes a spawning objective as shared ObjectiveBaseContent plus an ordered list of
 * SpawnContent frames. Each frame carries a flag for whether the spawn is counted, a flag for
 * whether killing it is mandatory, a float delay, a GUID string, a destination spot ID and a list
 * of spawn point IDs. Both arrays copy assigned elements into backing storage, and every level
 * keeps unknown fields via IExtensible.
 */
using AcierProtocol;

namespace AcierProtocol
{
  using System;
  using ProtoBuf;
  using System.Collections.Generic;
  using System.ComponentModel;
  
  [Serializable, ProtoContract(Name=@"ObjectiveSpawnContent")]
  public class ObjectiveSpawnContent : IExtensible
  {
    private ObjectiveBaseContent _ObjectiveBaseContent;
    private SpawnContent[] _SpawnFrames = new SpawnContent[0];

    [DefaultValue(null)]
    [ProtoMember(1, IsRequired = false, Name=@"ObjectiveBaseContent", DataFormat = DataFormat.Default)]
    public ObjectiveBaseContent ObjectiveBaseContent
    {
      get { return _ObjectiveBaseContent; }
      set { _ObjectiveBaseContent = value; }
    }

    [ProtoMember(2, Name=@"SpawnFrames", DataFormat = DataFormat.Default)]
    public SpawnContent[] SpawnFrames
    {
      get { return _SpawnFrames; }
      set 
            {
                Array.Resize(ref _SpawnFrames, value.Length);
                value.CopyTo(_SpawnFrames, 0);
            }
    }

    [Serializable, ProtoContract(Name=@"SpawnContent")]
    public class SpawnContent : IExtensible
    {
      /// <summary>
      /// Defaults to true, and DefaultValue(true) matches it, so only a false IsCounted is written;
      /// a frame with no field 1 reads back as counted.
      /// </summary>
      private bool _IsCounted = true;
      [DefaultValue(true)]
      [ProtoMember(1, IsRequired = false, Name=@"IsCounted", DataFormat = DataFormat.Default)]
      public bool IsCounted
      {
        get { return _IsCounted; }
        set { _IsCounted = value; }
      }

      private string _Guid = "";
      /// <summary>
      /// IsKillingMandatory and Delay start at false and 0, which are their declared defaults, so
      /// those values never reach the wire.
      /// </summary>
      private bool _IsKillingMandatory;
      private float _Delay;
      [DefaultValue(false)]
      [ProtoMember(2, IsRequired = false, Name=@"IsKillingMandatory", DataFormat = DataFormat.Default)]
      public bool IsKillingMandatory
      {
        get { return _IsKillingMandatory; }
        set { _IsKillingMandatory = value; }
      }

      [DefaultValue(default(float))]
      [ProtoMember(3, IsRequired = false, Name=@"Delay", DataFormat = DataFormat.FixedSize)]
      public float Delay
      {
        get { return _Delay; }
        set { _Delay = value; }
      }

      [DefaultValue("")]
      [ProtoMember(4, IsRequired = false, Name=@"Guid", DataFormat = DataFormat.Default)]
      public string Guid
      {
        get { return _Guid; }
        set { _Guid = value; }
      }

      private long _DestinationSpot;
      [DefaultValue(default(long))]
      [ProtoMember(5, IsRequired = false, Name=@"DestinationSpot", DataFormat = DataFormat.TwosComplement)]
      public long DestinationSpot
      {
        get { return _DestinationSpot; }
        set { _DestinationSpot = value; }
      }

      private long[] _SpawnPoints = new long[0];
      /// <summary>
      /// Written as a repeated field of TwosComplement varints, one per element and not packed,
      /// since IsPacked is not set.
      /// </summary>
      [ProtoMember(6, Name=@"SpawnPoints", DataFormat = DataFormat.TwosComplement)]
      public long[] SpawnPoints
      {
        get { return _SpawnPoints; }
        set
                {
                    // Same copy rule as SpawnFrames: the backing array is resized to value.Length
                    // and filled, so null throws and an empty array clears the list.
                    Array.Resize(ref _SpawnPoints, value.Length);
                    value.CopyTo(_SpawnPoints, 0);
                }
      }

      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
