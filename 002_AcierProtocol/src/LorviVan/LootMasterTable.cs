/*
 * Describes loot data as one protobuf-net message. LootMasterTable holds ranges of macro tables,
 * named template tables, named item mod tables, a flat LootTemplate array and a version. A
 * LootMacroTableRange pairs a required min-max Range with macro tables. Each macro table points at
 * template tables through LootTemplateTableRef, and each template table points at templates
 * through LootTemplateRef, each link being a name string plus a float weight. Links are plain
 * strings, not object references, so renaming a table or template means updating every string that
 * names it. Every repeated member starts as an empty array.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LootMasterTable")]
  public class LootMasterTable : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net builds instances through this parameterless constructor when reading, so the
    /// field initializers below set the starting state.
    /// </summary>
    public LootMasterTable() {}
    
    /// <summary>
    /// Repeated message members carry no DefaultValue. An empty array writes no tags at all, so
    /// empty and absent look the same to a reader.
    /// </summary>
    private LootMasterTable.LootMacroTableRange[] _lootMacroTableRanges = new LootMasterTable.LootMacroTableRange[0];
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"lootMacroTableRanges", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public LootMasterTable.LootMacroTableRange[] lootMacroTableRanges
    {
      get { return _lootMacroTableRanges; }
      // Resizes the stored array to value.Length, then copies value into it. A null value throws,
      // and an empty array leaves the member empty. For example, assigning a 3-element array
      // yields a separate 3-element array holding the same element references.
      set { global::System.Array.Resize(ref _lootMacroTableRanges, value.Length); value.CopyTo(_lootMacroTableRanges, 0);  }
    }
    
    private LootMasterTable.LootTemplateTable[] _lootTemplateTables = new LootMasterTable.LootTemplateTable[0];
    [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"lootTemplateTables", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public LootMasterTable.LootTemplateTable[] lootTemplateTables
    {
      get { return _lootTemplateTables; }
      set { global::System.Array.Resize(ref _lootTemplateTables, value.Length); value.CopyTo(_lootTemplateTables, 0);  }
    }
    
    private LootMasterTable.ItemModTable[] _itemModTables = new LootMasterTable.ItemModTable[0];
    [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"itemModTables", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public LootMasterTable.ItemModTable[] itemModTables
    {
      get { return _itemModTables; }
      set { global::System.Array.Resize(ref _itemModTables, value.Length); value.CopyTo(_itemModTables, 0);  }
    }
    
    /// <summary>
    /// Templates sit in a flat array beside the tables. Template tables reach them through
    /// LootTemplateRef name strings, not by index.
    /// </summary>
    private LootTemplate[] _lootTemplates = new LootTemplate[0];
    [global::ProtoBuf.ProtoMemberAttribute(4, Name=@"lootTemplates", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public LootTemplate[] lootTemplates
    {
      get { return _lootTemplates; }
      set { global::System.Array.Resize(ref _lootTemplates, value.Length); value.CopyTo(_lootTemplates, 0);  }
    }
    
    private long _version = default(long);
    /// <summary>
    /// Skipped when 0 because of the DefaultValue. Otherwise it is written as a varint, so version
    /// 300 takes two bytes after the tag.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long version
    {
      get { return _version; }
      set { _version = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// This is an explicit interface member that protobuf-net calls to store fields whose tags this
    /// class does not declare, so they survive a read-then-write round trip. With createIfMissing
    /// false and nothing stored, it returns null.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    /// <summary>
    /// Pairs one Range with the macro tables that apply within it. min and max are stored as given,
    /// and these classes enforce no ordering between them or between sibling ranges.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LootMacroTableRange")]
    public class LootMacroTableRange : global::ProtoBuf.IExtensible
    {
      public LootMacroTableRange() {}
      
      private LootMasterTable.LootMacroTableRange.Range _range = null;
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"range", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public LootMasterTable.LootMacroTableRange.Range range
      {
        get { return _range; }
        set { _range = value; }
      }
      
      private LootMasterTable.LootMacroTableRange.LootMacroTable[] _lootMacroTables = new LootMasterTable.LootMacroTableRange.LootMacroTable[0];
      [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"lootMacroTables", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public LootMasterTable.LootMacroTableRange.LootMacroTable[] lootMacroTables
      {
        get { return _lootMacroTables; }
        // Macro tables keep the order in which they were assigned, and this setter copies them
        // just as the outer setters do.
        set { global::System.Array.Resize(ref _lootMacroTables, value.Length); value.CopyTo(_lootMacroTables, 0);  }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Range")]
      public class Range : global::ProtoBuf.IExtensible
      {
        public Range() {}
        
        /// <summary>
        /// min and max are IsRequired with no DefaultValue, so both are always written, even when
        /// 0. A Range of 0 to 0 still puts two tags on the wire.
        /// </summary>
        private int _min;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"min", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int min
        {
          get { return _min; }
          set { _min = value; }
        }
        
        private int _max;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"max", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int max
        {
          get { return _max; }
          set { _max = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
    
      /// <summary>
      /// A weighted pick list. lootTemplateTableRefs names template tables, each with a weight, and
      /// features lists EFeature values.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LootMacroTable")]
      public class LootMacroTable : global::ProtoBuf.IExtensible
      {
        public LootMacroTable() {}
        
        /// <summary>
        /// Optional with a default of "". An empty name is not written, and a missing one reads
        /// back as empty, not null.
        /// </summary>
        private string _name = "";
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string name
        {
          get { return _name; }
          set { _name = value; }
        }
        private LootTypes _lootTypes = null;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"lootTypes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LootTypes lootTypes
        {
          get { return _lootTypes; }
          set { _lootTypes = value; }
        }
        
        private LootMasterTable.LootMacroTableRange.LootMacroTable.LootTemplateTableRef[] _lootTemplateTableRefs = new LootMasterTable.LootMacroTableRange.LootMacroTable.LootTemplateTableRef[0];
        [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"lootTemplateTableRefs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public LootMasterTable.LootMacroTableRange.LootMacroTable.LootTemplateTableRef[] lootTemplateTableRefs
        {
          get { return _lootTemplateTableRefs; }
          set { global::System.Array.Resize(ref _lootTemplateTableRefs, value.Length); value.CopyTo(_lootTemplateTableRefs, 0);  }
        }
        /// <summary>
        /// location and lootTypes are sub-messages that stay null when their tags are absent, so
        /// readers must handle null.
        /// </summary>
        private LocationSet _location = null;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"location", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LocationSet location
        {
          get { return _location; }
          set { _location = value; }
        }
        
        private EFeature[] _features = new EFeature[0];
        /// <summary>
        /// Enum values go out as varints. Without IsPacked, each element carries its own tag, so
        /// three features cost three tagged entries.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5, Name=@"features", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public EFeature[] features
        {
          get { return _features; }
          set { global::System.Array.Resize(ref _features, value.Length); value.CopyTo(_features, 0);  }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LootTemplateTableRef")]
        public class LootTemplateTableRef : global::ProtoBuf.IExtensible
        {
          public LootTemplateTableRef() {}
          
          /// <summary>
          /// Holds a template table's name as text rather than as a LootTemplateTable object. Being
          /// required, it is written exactly as set.
          /// </summary>
          private string _lootTemplateTableName;
          [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"lootTemplateTableName", DataFormat = global::ProtoBuf.DataFormat.Default)]
          public string lootTemplateTableName
          {
            get { return _lootTemplateTableName; }
            set { _lootTemplateTableName = value; }
          }
          
          /// <summary>
          /// FixedSize stores the float as 4 raw bytes, so 0.5 and 1e-6 cost the same. Weights are
          /// kept as given, with no normalization here.
          /// </summary>
          private float _weight;
          [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"weight", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
          public float weight
          {
            get { return _weight; }
            set { _weight = value; }
          }
          private global::ProtoBuf.IExtension extensionObject;
          /// <summary>
          /// Each nested message keeps its own extension store, so unknown fields are preserved per
          /// object rather than per table.
          /// </summary>
          global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
      
      }
      
    }
  
    /// <summary>
    /// A named list of weighted template links plus a quality. name is required, while quality
    /// falls back to Mundane.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LootTemplateTable")]
    public class LootTemplateTable : global::ProtoBuf.IExtensible
    {
      public LootTemplateTable() {}
      
      private string _name;
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      
      private LootMasterTable.LootTemplateTable.LootTemplateRef[] _lootTemplateRefs = new LootMasterTable.LootTemplateTable.LootTemplateRef[0];
      [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"lootTemplateRefs", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public LootMasterTable.LootTemplateTable.LootTemplateRef[] lootTemplateRefs
      {
        get { return _lootTemplateRefs; }
        set { global::System.Array.Resize(ref _lootTemplateRefs, value.Length); value.CopyTo(_lootTemplateRefs, 0);  }
      }
      /// <summary>
      /// Mundane is both the initializer and the DefaultValue. A Mundane table therefore writes no
      /// quality tag, and a reader that finds no tag gets Mundane. Keep the two in step, or round
      /// trips change the value.
      /// </summary>
      private Quality.EQuality _quality = Quality.EQuality.Mundane;
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(Quality.EQuality.Mundane)]
      public Quality.EQuality quality
      {
        get { return _quality; }
        set { _quality = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LootTemplateRef")]
      public class LootTemplateRef : global::ProtoBuf.IExtensible
      {
        public LootTemplateRef() {}
        
        /// <summary>
        /// Like lootTemplateTableName, this is a link by text rather than by object.
        /// </summary>
        private string _lootTemplateName;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"lootTemplateName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string lootTemplateName
        {
          get { return _lootTemplateName; }
          set { _lootTemplateName = value; }
        }
        
        /// <summary>
        /// Written as 4 fixed bytes, and always present because it is required, even at 0.
        /// </summary>
        private float _weight;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"weight", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float weight
        {
          get { return _weight; }
          set { _weight = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
    
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ItemModTable")]
    public class ItemModTable : global::ProtoBuf.IExtensible
    {
      public ItemModTable() {}
      
      /// <summary>
      /// Required, so it is written even when empty. Its initial value is null, unlike the optional
      /// string names that start as "".
      /// </summary>
      private string _name;
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      
      private LootMasterTable.ItemModTable.ItemMod[] _itemMods = new LootMasterTable.ItemModTable.ItemMod[0];
      [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"itemMods", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public LootMasterTable.ItemModTable.ItemMod[] itemMods
      {
        get { return _itemMods; }
        set { global::System.Array.Resize(ref _itemMods, value.Length); value.CopyTo(_itemMods, 0);  }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
      /// <summary>
      /// Each row ties a skillGuid string to an int range and a weight. minValue, maxValue and
      /// weight are required, so all three are written even when zero.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ItemMod")]
      public class ItemMod : global::ProtoBuf.IExtensible
      {
        public ItemMod() {}
        
        private string _skillGuid;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"skillGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string skillGuid
        {
          get { return _skillGuid; }
          set { _skillGuid = value; }
        }
        
        /// <summary>
        /// minValue and maxValue use varints. A negative bound such as -5 takes ten bytes, because
        /// TwosComplement sign-extends to 64 bits.
        /// </summary>
        private int _minValue;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"minValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int minValue
        {
          get { return _minValue; }
          set { _minValue = value; }
        }
        
        private int _maxValue;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name=@"maxValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int maxValue
        {
          get { return _maxValue; }
          set { _maxValue = value; }
        }
        
        private float _weight;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = true, Name=@"weight", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float weight
        {
          get { return _weight; }
          set { _weight = value; }
        }
        /// <summary>
        /// An optional flag. false matches the DefaultValue and is not written, so only true
        /// appears on the wire.
        /// </summary>
        private bool _plainItemPower = false;
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"plainItemPower", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool plainItemPower
        {
          get { return _plainItemPower; }
          set { _plainItemPower = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
    
    }
    
  }
  
}
