/*
 * Carries device quality and input choices as a protobuf-net message: an asset bundle quality, a
 * shader LOD, a quality level, crowd quality and virtual stick scale floats, a downscaling flag, a
 * texture type, an anTuTuScore value and two more flags. Each property is a plain wrapper around
 * its field, with no checks on range. A field equal to its [DefaultValue] is skipped on write. A
 * tag absent on read leaves the field at its initializer.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace AcierProtocol
{
    [Serializable, ProtoContract(Name=@"QualitySettings")]
    public class QualitySettings : IExtensible
    {
        private EQualityAssetBundle _assetBundleQuality = default(EQualityAssetBundle);
      [ProtoMember(1, IsRequired = false, Name=@"assetBundleQuality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(EQualityAssetBundle.High)]
      public EQualityAssetBundle assetBundleQuality
      {
        get { return _assetBundleQuality; }
        set { _assetBundleQuality = value; }
      }
        private EQualityShaderLOD _renderingLOD = default(EQualityShaderLOD);
      [ProtoMember(2, IsRequired = false, Name=@"renderingLOD", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(EQualityShaderLOD.None_0)]
      public EQualityShaderLOD renderingLOD
      {
        get { return _renderingLOD; }
        set { _renderingLOD = value; }
      }
        /// <summary>
        /// A plain int with no range check here. Zero is the default, so a level of 0 is never
        /// sent.
        /// </summary>
        private int _qualityLevel = default(int);
      [ProtoMember(3, IsRequired = false, Name=@"qualityLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(default(int))]
      public int qualityLevel
      {
        get { return _qualityLevel; }
        set { _qualityLevel = value; }
      }
        private float _crowdQuality = default(float);
      /// <summary>
      /// Floats always go on the wire as fixed 32-bit values, so any nonzero value costs four bytes
      /// plus the tag. A value of 0 (including -0.0, which compares equal) is omitted.
      /// </summary>
      [ProtoMember(4, IsRequired = false, Name=@"crowdQuality", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [DefaultValue(default(float))]
      public float crowdQuality
      {
        get { return _crowdQuality; }
        set { _crowdQuality = value; }
      }
        private float _virtualStickScale = default(float);
      /// <summary>
      /// Same encoding as crowdQuality: fixed four bytes when nonzero, omitted at 0.
      /// </summary>
      [ProtoMember(5, IsRequired = false, Name=@"virtualStickScale", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [DefaultValue(default(float))]
      public float virtualStickScale
      {
        get { return _virtualStickScale; }
        set { _virtualStickScale = value; }
      }
        private bool _downScaling = default(bool);
      /// <summary>
      /// Each bool here is written as a one-byte varint, and only when true, since false matches
      /// the default.
      /// </summary>
      [ProtoMember(6, IsRequired = false, Name=@"downScaling", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [DefaultValue(default(bool))]
      public bool downScaling
      {
        get { return _downScaling; }
        set { _downScaling = value; }
      }
        private EQualityTextureType _textureType = default(EQualityTextureType);
      [ProtoMember(7, IsRequired = false, Name=@"textureType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(EQualityTextureType.Generic)]
      public EQualityTextureType textureType
      {
        get { return _textureType; }
        set { _textureType = value; }
      }
        private int _anTuTuScore = default(int);
      /// <summary>
      /// Stored as a raw int with no range check. Under TwosComplement a negative value costs ten
      /// bytes, and 0 is not written.
      /// </summary>
      [ProtoMember(8, IsRequired = false, Name=@"anTuTuScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(default(int))]
      public int anTuTuScore
      {
        get { return _anTuTuScore; }
        set { _anTuTuScore = value; }
      }
        private bool _everyPlayEnabled = default(bool);
      [ProtoMember(9, IsRequired = false, Name=@"everyPlayEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [DefaultValue(default(bool))]
      public bool everyPlayEnabled
      {
        get { return _everyPlayEnabled; }
        set { _everyPlayEnabled = value; }
      }
        private bool _lowEndDeviceWarning = default(bool);
      [ProtoMember(10, IsRequired = false, Name=@"lowEndDeviceWarning", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [DefaultValue(default(bool))]
      public bool lowEndDeviceWarning
      {
        get { return _lowEndDeviceWarning; }
        set { _lowEndDeviceWarning = value; }
      }
      /// <summary>
      /// Keeps wire fields with tags beyond 1 to 10, or otherwise unknown to this class, so a newer
      /// sender's data survives being read and written back.
      /// </summary>
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
