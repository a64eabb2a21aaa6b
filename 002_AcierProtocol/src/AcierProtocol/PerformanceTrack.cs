using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"PerformanceTrack")]
  public class PerformanceTrack : IExtensible
  {
    private string _deviceModelName = "";
    private TrackingDeviceInfo _deviceInfoTrack = null;
    private TrackingAppInfo _appInfoTrack = null;
    private string _environmentName = "";
    private float _maxFps;
    private float _minFps;
    private float _avgFps;
    private IExtension extensionObject;

    /// <summary>
    /// deviceModelName is a separate field from deviceInfoTrack.device; the two are not linked.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"deviceModelName", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string deviceModelName
    {
      get { return _deviceModelName; }
      set { _deviceModelName = value; }
    }
    /// <summary>
    /// Null nested info is the default and is not written, so either part may be missing on read.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name=@"deviceInfoTrack", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public TrackingDeviceInfo deviceInfoTrack
    {
      get { return _deviceInfoTrack; }
      set { _deviceInfoTrack = value; }
    }
    [ProtoMember(3, IsRequired = false, Name=@"appInfoTrack", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public TrackingAppInfo appInfoTrack
    {
      get { return _appInfoTrack; }
      set { _appInfoTrack = value; }
    }
    [ProtoMember(4, IsRequired = false, Name=@"environmentName", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string environmentName
    {
      get { return _environmentName; }
      set { _environmentName = value; }
    }
    /// <summary>
    /// FixedSize writes each float as exactly four bytes rather than as a varint. A value of 0 is
    /// still omitted as the default.
    /// </summary>
    [ProtoMember(5, IsRequired = false, Name=@"maxFps", DataFormat = DataFormat.FixedSize)]
    [DefaultValue(default(float))]
    public float maxFps
    {
      get { return _maxFps; }
      set { _maxFps = value; }
    }
    [ProtoMember(6, IsRequired = false, Name=@"minFps", DataFormat = DataFormat.FixedSize)]
    [DefaultValue(default(float))]
    public float minFps
    {
      get { return _minFps; }
      set { _minFps = value; }
    }
    /// <summary>
    /// The three rates are set independently, and nothing here checks that minFps ≤ avgFps ≤
    /// maxFps.
    /// </summary>
    [ProtoMember(7, IsRequired = false, Name=@"avgFps", DataFormat = DataFormat.FixedSize)]
    [DefaultValue(default(float))]
    public float avgFps
    {
      get { return _avgFps; }
      set { _avgFps = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
