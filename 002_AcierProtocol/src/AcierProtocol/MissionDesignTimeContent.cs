/*
 * Describes editor-side data for a mission. It wraps a shared MissionBaseContent message and adds
 * a graph layout that gives a rectangle for each node ID, defined by a minimum corner and a size.
 * NodeLayout and Rectangle are nested contracts serialized as sub-messages, and all three types
 * keep unknown fields through IExtensible. GraphLayout copies assigned arrays into its own
 * storage.
 */
using AcierProtocol;

namespace AcierProtocol
{
  using System;
  using ProtoBuf;
  using System.Collections.Generic;
  using System.ComponentModel;
  
  [Serializable, ProtoContract(Name=@"MissionDesignTimeContent")]
  public class MissionDesignTimeContent : IExtensible
  {
    /// <summary>
    /// Left null until set; with DefaultValue(null), a null value produces no field 1 on the wire.
    /// </summary>
    private MissionBaseContent _MissionBaseContent;
    private NodeLayout[] _GraphLayout = new NodeLayout[0];

    [DefaultValue(null)]
    [ProtoMember(1, IsRequired = false, Name=@"MissionBaseContent", DataFormat = DataFormat.Default)]
    public MissionBaseContent MissionBaseContent
    {
      get { return _MissionBaseContent; }
      set { _MissionBaseContent = value; }
    }

    [ProtoMember(2, Name=@"GraphLayout", DataFormat = DataFormat.Default)]
    public NodeLayout[] GraphLayout
    {
      get { return _GraphLayout; }
      set 
            {
                // Copies into the resized backing array. A null input throws at value.Length, so
                // clear the layout by assigning an empty array.
                Array.Resize(ref _GraphLayout, value.Length);
                value.CopyTo(_GraphLayout, 0);
            }
    }

    [Serializable, ProtoContract(Name=@"NodeLayout")]
    public class NodeLayout : IExtensible
    {
      /// <summary>
      /// ID is written as a TwosComplement varint, so a negative ID costs ten bytes, and ID 0
      /// equals the default and is skipped.
      /// </summary>
      private long _ID;
      private Rectangle _Rectangle;
      [DefaultValue(default(long))]
      [ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
      public long ID
      {
        get { return _ID; }
        set { _ID = value; }
      }

      [DefaultValue(null)]
      [ProtoMember(2, IsRequired = false, Name=@"Rectangle", DataFormat = DataFormat.Default)]
      public Rectangle Rectangle
      {
        get { return _Rectangle; }
        set { _Rectangle = value; }
      }

      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    [Serializable, ProtoContract(Name=@"Rectangle")]
    public class Rectangle : IExtensible
    {
      /// <summary>
      /// Rectangle stores XMin and YMin plus Width and Height rather than two corners, so the far
      /// edge is derived: for example, XMin 10 and Width 5 give a right edge at 15. Each float
      /// takes four fixed bytes when it is non-zero.
      /// </summary>
      private float _XMin;
      [DefaultValue(default(float))]
      [ProtoMember(1, IsRequired = false, Name=@"XMin", DataFormat = DataFormat.FixedSize)]
      public float XMin
      {
        get { return _XMin; }
        set { _XMin = value; }
      }

      private float _YMin;
      [DefaultValue(default(float))]
      [ProtoMember(2, IsRequired = false, Name=@"YMin", DataFormat = DataFormat.FixedSize)]
      public float YMin
      {
        get { return _YMin; }
        set { _YMin = value; }
      }

      private float _Width;
      [DefaultValue(default(float))]
      [ProtoMember(3, IsRequired = false, Name=@"Width", DataFormat = DataFormat.FixedSize)]
      public float Width
      {
        get { return _Width; }
        set { _Width = value; }
      }

      private float _Height;
      [DefaultValue(default(float))]
      [ProtoMember(4, IsRequired = false, Name=@"Height", DataFormat = DataFormat.FixedSize)]
      public float Height
      {
        get { return _Height; }
        set { _Height = value; }
      }

      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
