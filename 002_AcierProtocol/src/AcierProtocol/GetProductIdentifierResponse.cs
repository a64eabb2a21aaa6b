/*
 * Returns the shop table in answer to a product identifier request.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"GetProductIdentifierResponse")]
  public class GetProductIdentifierResponse : IExtensible
  {
    /// <summary>
    /// The table is null by default, and a null member is not written, so callers must check for
    /// null before reading it.
    /// </summary>
    private ShopTable _shopTable = null;
    [ProtoMember(1, IsRequired = false, Name=@"shopTable", DataFormat = DataFormat.Default), DefaultValue(null)]
    public ShopTable shopTable
    {
      get { return _shopTable; }
      set { _shopTable = value; }
    }
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
