using ProtoBuf.Meta;
using System;
using System.IO;

namespace AcierProtocol
{
  /// <summary>
  /// The protocol's serializer: writes and reads the contracts of this assembly as protobuf.
  /// It stands where a precompiled type model stood, over one runtime model shared by every
  /// instance. Bytes that are not a message of the asked type raise ProtoException (or
  /// EndOfStreamException on a cut message); callers catch the exception.
  /// </summary>
  public sealed class AcierProtocolSerializer
  {
    private static readonly TypeModel s_model = RuntimeTypeModel.Create();

    public void Serialize(Stream dest, object value)
    {
      s_model.Serialize(dest, value);
    }

    /// <summary>
    /// Reads a message of the given type to the end of the stream; a non-null value is merged into.
    /// </summary>
    public object Deserialize(Stream source, object value, Type type)
    {
      return s_model.Deserialize(source, value, type);
    }
  }
}
