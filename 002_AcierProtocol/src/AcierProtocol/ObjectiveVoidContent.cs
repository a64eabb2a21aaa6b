/*
 * Objective message carrying nothing beyond the shared ObjectiveBaseContent, which is omitted when
 * null. Unknown fields are preserved through IExtensible, so a round trip keeps them.
 */
using AcierProtocol;

namespace AcierProtocol
{
  using System;
  using ProtoBuf;
  using System.ComponentModel;
  
  [Serializable, ProtoContract(Name=@"ObjectiveVoidContent")]
  public class ObjectiveVoidContent : IExtensible
  {
    private ObjectiveBaseContent _ObjectiveBaseContent;
    [DefaultValue(null)]
    [ProtoMember(1, IsRequired = false, Name=@"ObjectiveBaseContent", DataFormat = DataFormat.Default)]
    public ObjectiveBaseContent ObjectiveBaseContent
    {
      get { return _ObjectiveBaseContent; }
      set { _ObjectiveBaseContent = value; }
    }

    /// <summary>
    /// Created lazily, only when GetExtensionObject is called with createIfMissing true.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
