using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"TrackingAppInfo")]
  public class TrackingAppInfo : IExtensible
  {
    private string _appLanguage = "";
    /// <summary>
    /// A version of 0 is the default and is not written, so a reader cannot tell 0 from a missing
    /// value.
    /// </summary>
    private int _serverProtocolVersion;
    /// <summary>
    /// buildNumber and bundleVersion are kept as text, and nothing here parses them.
    /// </summary>
    private string _buildNumber = "";
    private string _bundleVersion = "";
    private string _qualitySettingsName = "";
    private IExtension extensionObject;

    /// <summary>
    /// Each empty string is omitted from the message and reads back empty.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"appLanguage", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string appLanguage
    {
      get { return _appLanguage; }
      set { _appLanguage = value; }
    }
    [ProtoMember(2, IsRequired = false, Name=@"serverProtocolVersion", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int serverProtocolVersion
    {
      get { return _serverProtocolVersion; }
      set { _serverProtocolVersion = value; }
    }
    [ProtoMember(3, IsRequired = false, Name=@"buildNumber", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string buildNumber
    {
      get { return _buildNumber; }
      set { _buildNumber = value; }
    }
    [ProtoMember(4, IsRequired = false, Name=@"bundleVersion", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string bundleVersion
    {
      get { return _bundleVersion; }
      set { _bundleVersion = value; }
    }
    [ProtoMember(5, IsRequired = false, Name=@"qualitySettingsName", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string qualitySettingsName
    {
      get { return _qualitySettingsName; }
      set { _qualitySettingsName = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
