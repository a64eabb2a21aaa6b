/*
 * Protobuf-net message pairing the shared MissionBaseContent with one
 * PreventMovementExceptionTypes value. That value is written as a varint under field 2 and omitted
 * when it equals PreventMovementException_Invalid, and unknown fields survive through IExtensible.
 */
using AcierProtocol;

namespace AcierProtocol
{
  using System;
  using ProtoBuf;
  using System.ComponentModel;
  
  [Serializable, ProtoContract(Name=@"MissionPreventMovementContent")]
  public class MissionPreventMovementContent : IExtensible
  {
    private MissionBaseContent _MissionBaseContent;
    private PreventMovementExceptionTypes _PreventMovementException;

    [DefaultValue(null)]
    [ProtoMember(1, IsRequired = false, Name=@"MissionBaseContent", DataFormat = DataFormat.Default)]
    public MissionBaseContent MissionBaseContent
    {
      get { return _MissionBaseContent; }
      set { _MissionBaseContent = value; }
    }

    /// <summary>
    /// Because the default is skipped, a reader cannot tell an explicit
    /// PreventMovementException_Invalid from an absent field.
    /// </summary>
    [DefaultValue(PreventMovementExceptionTypes.PreventMovementException_Invalid)]
    [ProtoMember(2, IsRequired = false, Name=@"PreventMovementException", DataFormat = DataFormat.TwosComplement)]
    public PreventMovementExceptionTypes PreventMovementException
    {
      get { return _PreventMovementException; }
      set { _PreventMovementException = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
