/*
 * UI objective message combining shared ObjectiveBaseContent with a target path string, an EAction
 * and a wait-for-input flag. In declaration order the field numbers run 10, 9, 1, 2. Protobuf-net
 * matches fields by number, so those numbers, not member order, are the wire contract and must
 * stay fixed.
 */
using AcierProtocol;

namespace AcierProtocol
{
  using System;
  using ProtoBuf;
  using System.ComponentModel;
  
  [Serializable, ProtoContract(Name=@"ObjectiveUiContent")]
  public class ObjectiveUiContent : IExtensible
  {
    private ObjectiveBaseContent _ObjectiveBaseContent;
    private string _TargetPath = "";
    private EAction _Action;
    private bool _WaitForInput;
    /// <summary>
    /// Fields are emitted in ascending number order, so this base content comes last on the wire
    /// even though it is declared first.
    /// </summary>
    [ProtoMember(10, IsRequired = false, Name=@"ObjectiveBaseContent", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public ObjectiveBaseContent ObjectiveBaseContent
    {
      get { return _ObjectiveBaseContent; }
      set { _ObjectiveBaseContent = value; }
    }

    [DefaultValue("")]
    [ProtoMember(9, IsRequired = false, Name=@"TargetPath", DataFormat = DataFormat.Default)]
    public string TargetPath
    {
      get { return _TargetPath; }
      set { _TargetPath = value; }
    }

    [DefaultValue(EAction.Hide)]
    [ProtoMember(1, IsRequired = false, Name=@"Action", DataFormat = DataFormat.TwosComplement)]
    public EAction Action
    {
      get { return _Action; }
      set { _Action = value; }
    }

    [DefaultValue(false)]
    [ProtoMember(2, IsRequired = false, Name=@"WaitForInput", DataFormat = DataFormat.Default)]
    public bool WaitForInput
    {
      get { return _WaitForInput; }
      set { _WaitForInput = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
