/*
 * Asks for product identifiers for one shop portal, defaulting to EShopPortal.All.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"GetProductIdentifierRequest")]
  public class GetProductIdentifierRequest : IExtensible
  {
    /// <summary>
    /// When shopPortalId is All the field is omitted and the reader's initializer restores All, so
    /// leaving it unset sends the same bytes as asking for All.
    /// </summary>
    private EShopPortal _shopPortalId = EShopPortal.All;
    [ProtoMember(1, IsRequired = false, Name=@"shopPortalId", DataFormat = DataFormat.TwosComplement), DefaultValue(EShopPortal.All)]
    public EShopPortal shopPortalId
    {
      get { return _shopPortalId; }
      set { _shopPortalId = value; }
    }
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
