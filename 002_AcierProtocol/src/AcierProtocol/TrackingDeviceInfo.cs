using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"TrackingDeviceInfo")]
  public class TrackingDeviceInfo : IExtensible
  {
    private string _device = "";
    private string _os = "";
    private string _deviceLanguage = "";
    private string _graphicsDeviceName = "";
    /// <summary>
    /// 0 is omitted, so an unknown memory size and a reported 0 look the same.
    /// </summary>
    private int _systemMemorySize;
    private string _processorType = "";
    /// <summary>
    /// Generic is the default, so a Generic texture type sends no field.
    /// </summary>
    private EQualityTextureType _textureType = EQualityTextureType.Generic;
    /// <summary>
    /// AppleDevice is the default platform, so it is never written, and a reader whose default
    /// differs would decode those devices wrongly. Keep the initializer and attribute equal.
    /// </summary>
    private EPlatform _platform = EPlatform.AppleDevice;
    private bool _tv;
    private IExtension extensionObject;

    /// <summary>
    /// device, os, deviceLanguage, graphicsDeviceName and processorType are free text, and nothing
    /// here checks their format.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"device", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string device
    {
      get { return _device; }
      set { _device = value; }
    }
    [ProtoMember(2, IsRequired = false, Name=@"os", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string os
    {
      get { return _os; }
      set { _os = value; }
    }
    [ProtoMember(3, IsRequired = false, Name=@"deviceLanguage", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string deviceLanguage
    {
      get { return _deviceLanguage; }
      set { _deviceLanguage = value; }
    }
    [ProtoMember(4, IsRequired = false, Name=@"graphicsDeviceName", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string graphicsDeviceName
    {
      get { return _graphicsDeviceName; }
      set { _graphicsDeviceName = value; }
    }
    [ProtoMember(5, IsRequired = false, Name=@"systemMemorySize", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int systemMemorySize
    {
      get { return _systemMemorySize; }
      set { _systemMemorySize = value; }
    }
    [ProtoMember(6, IsRequired = false, Name=@"processorType", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string processorType
    {
      get { return _processorType; }
      set { _processorType = value; }
    }
    [ProtoMember(7, IsRequired = false, Name=@"textureType", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EQualityTextureType.Generic)]
    public EQualityTextureType textureType
    {
      get { return _textureType; }
      set { _textureType = value; }
    }
    [ProtoMember(8, IsRequired = false, Name=@"platform", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EPlatform.AppleDevice)]
    public EPlatform platform
    {
      get { return _platform; }
      set { _platform = value; }
    }
    /// <summary>
    /// tv false is the default and is omitted, so only true is sent.
    /// </summary>
    [ProtoMember(9, IsRequired = false, Name=@"tv", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool tv
    {
      get { return _tv; }
      set { _tv = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
