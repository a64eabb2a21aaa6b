/*
 * Defines a protobuf-net message tree for a game database mapping. The root holds named
 * sub-databases, and each sub-database holds entries. Each entry pairs a name with a GUID string,
 * an integer hash field and a list of named properties, and each property carries a float and a
 * string value. Every level implements IExtensible, so fields not described here are kept in a
 * per-object extension store and written back on re-serialization. Array-valued properties copy
 * the assigned elements into their own backing array instead of keeping the caller's array.
 */
using AcierProtocol;

namespace AcierProtocol
{
  using System;
  using ProtoBuf;
  using System.Collections.Generic;
  using System.ComponentModel;
  
  [Serializable, ProtoContract(Name=@"GameDbMapping")]
  public class GameDbMapping : IExtensible
  {
    /// <summary>
    /// Starts empty, so a freshly constructed object exposes a zero-length array rather than null.
    /// </summary>
    private SubDb[] _subDbs = new SubDb[0];
    [ProtoMember(1, Name=@"subDbs", DataFormat = DataFormat.Default)]
    public SubDb[] subDbs
    {
      get { return _subDbs; }
      set 
            {
                // Resizes the existing backing array to the incoming length and copies the element
                // references into it. When the lengths match, Array.Resize keeps the same array,
                // so a reference taken earlier from the getter sees the new elements; when they
                // differ, that reference keeps the old contents. Elements are shared, not cloned,
                // and assigning null throws at value.Length, so assign an empty array to clear the
                // list.
                Array.Resize(ref _subDbs, value.Length);
                value.CopyTo(_subDbs, 0);
            }
    }

    [Serializable, ProtoContract(Name=@"SubDb")]
    public class SubDb : IExtensible
    {
      private string _name = "";
      /// <summary>
      /// With DefaultValue("") an empty name is left out of the output, and the field initializer
      /// restores it to "" when the message is read back.
      /// </summary>
      [DefaultValue("")]
      [ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = DataFormat.Default)]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }

      private DbEntry[] _entries = new DbEntry[0];
      [ProtoMember(2, Name=@"entries", DataFormat = DataFormat.Default)]
      public DbEntry[] entries
      {
        get { return _entries; }
        set 
                {
                    // Same copy rule as subDbs: a shallow copy sized from value.Length, so null is
                    // not accepted.
                    Array.Resize(ref _entries, value.Length);
                    value.CopyTo(_entries, 0);
                }
      }

      [Serializable, ProtoContract(Name=@"DbEntry")]
      public class DbEntry : IExtensible
      {
        private string _name = "";
        [DefaultValue("")]
        [ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = DataFormat.Default)]
        public string name
        {
          get { return _name; }
          set { _name = value; }
        }

        private string _gameIdGuid = "";
        [DefaultValue("")]
        [ProtoMember(2, IsRequired = false, Name=@"gameIdGuid", DataFormat = DataFormat.Default)]
        public string gameIdGuid
        {
          get { return _gameIdGuid; }
          set { _gameIdGuid = value; }
        }

        /// <summary>
        /// TwosComplement encodes the int as a plain varint, so a negative hash such as -1 takes
        /// ten bytes on the wire, while 0 matches the default and is omitted.
        /// </summary>
        private int _gameIdGuidHash;
        [DefaultValue(default(int))]
        [ProtoMember(3, IsRequired = false, Name=@"gameIdGuidHash", DataFormat = DataFormat.TwosComplement)]
        public int gameIdGuidHash
        {
          get { return _gameIdGuidHash; }
          set { _gameIdGuidHash = value; }
        }

        private KeyValuePair[] _properties = new KeyValuePair[0];
        [ProtoMember(4, Name=@"properties", DataFormat = DataFormat.Default)]
        public KeyValuePair[] properties
        {
          get { return _properties; }
          set 
                    {
                        // Same resize-and-copy rule as the other array setters; entries keep
                        // referencing the caller's KeyValuePair objects.
                        Array.Resize(ref _properties, value.Length);
                        value.CopyTo(_properties, 0);
                    }
        }

        [Serializable, ProtoContract(Name=@"KeyValuePair")]
        public class KeyValuePair : IExtensible
        {
          private string _name = "";
          [DefaultValue("")]
          [ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = DataFormat.Default)]
          public string name
          {
            get { return _name; }
            set { _name = value; }
          }

          /// <summary>
          /// FixedSize writes the float as four bytes. A value of 0 equals the default and is not
          /// written, so a missing field and an explicit 0 read back alike.
          /// </summary>
          private float _floatValue;
          [DefaultValue(default(float))]
          [ProtoMember(2, IsRequired = false, Name=@"floatValue", DataFormat = DataFormat.FixedSize)]
          public float floatValue
          {
            get { return _floatValue; }
            set { _floatValue = value; }
          }

          private string _stringValue = "";
          [DefaultValue("")]
          [ProtoMember(3, IsRequired = false, Name=@"stringValue", DataFormat = DataFormat.Default)]
          public string stringValue
          {
            get { return _stringValue; }
            set { _stringValue = value; }
          }


          private IExtension extensionObject;
          IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }

      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds fields unknown to this contract. Extensible.GetExtensionObject creates it only when
    /// createIfMissing is true, so objects without extra fields carry no extension store.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
