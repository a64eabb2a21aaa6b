/*
 * Protobuf-net message holding two enum values, a result and a progress tracker, each written as a
 * varint. Each is omitted when it equals its declared default, Undefined_EObjectiveResult and
 * NotStarted_EObjectiveProgress respectively. It is embedded as a sub-message by other contracts,
 * such as the three result slots of ObjectiveTimerContent.
 */
using AcierProtocol;

namespace AcierProtocol
{
  using System;
  using ProtoBuf;
  using System.ComponentModel;
  
  [Serializable, ProtoContract(Name=@"ObjectiveResult")]
  public class ObjectiveResult : IExtensible
  {
    private EObjectiveResult _Result;
    [ProtoMember(1, IsRequired = false, Name=@"Result", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EObjectiveResult.Undefined_EObjectiveResult)]
    public EObjectiveResult Result
    {
      get { return _Result; }
      set { _Result = value; }
    }

    private EObjectiveProgress _Tracker;
    [DefaultValue(EObjectiveProgress.NotStarted_EObjectiveProgress)]
    [ProtoMember(2, IsRequired = false, Name=@"Tracker", DataFormat = DataFormat.TwosComplement)]
    public EObjectiveProgress Tracker
    {
      get { return _Tracker; }
      set { _Tracker = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
