/*
 * Describes one node of a tree that protobuf-net reads and writes. A node holds child nodes of its
 * own type, an array of SerializedNodeComponent entries, a name, and a position and rotation split
 * into three float fields each. Children nest recursively, so a node and everything under it are
 * read or written in a single pass. Nothing here links a child back to its parent. The same
 * instance placed under two parents is written twice and reads back as two separate objects.
 */
#pragma warning disable CSE0002, CSE0003
namespace AcierProtocol{
    #region concrete classes
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SerializedNode")]
    public class SerializedNode : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts empty, so a leaf needs no tag 1 on the wire and walking code can loop over
        /// Children without a null check.
        /// </summary>
        private LorviVan.SerializedNode[] _Children = new LorviVan.SerializedNode[0];
        [global::ProtoBuf.ProtoMember(1, Name=@"Children", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public LorviVan.SerializedNode[] Children
        {
            get { return _Children; }
            // Only references are copied. The new array shares its SerializedNode objects with the
            // value passed in, so editing a node through one array shows through the other. A null
            // value throws.
            set { global::System.Array.Resize(ref _Children, value.Length); value.CopyTo(_Children, 0); }
        }

        private LorviVan.SerializedNodeComponent[] _Components = new LorviVan.SerializedNodeComponent[0];
        [global::ProtoBuf.ProtoMember(2, Name=@"Components", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public LorviVan.SerializedNodeComponent[] Components
        {
            get { return _Components; }
            // Components follow the same rule: references shared with the input array, a new
            // backing array only when the length changes.
            set { global::System.Array.Resize(ref _Components, value.Length); value.CopyTo(_Components, 0); }
        }

        private float _EulerAnglesX = default(float);
        /// <summary>
        /// The Euler angles are three separate fixed32 floats at tags 3 to 5, and each one equal to
        /// 0 is skipped. An unrotated node adds no bytes for them, while a node with only
        /// EulerAnglesY set to 90 adds five: key 0x25 and four float bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EulerAnglesX", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float EulerAnglesX
        {
            get { return _EulerAnglesX; }
            set { _EulerAnglesX = value; }
        }
        private float _EulerAnglesY = default(float);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EulerAnglesY", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float EulerAnglesY
        {
            get { return _EulerAnglesY; }
            set { _EulerAnglesY = value; }
        }
        private float _EulerAnglesZ = default(float);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"EulerAnglesZ", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float EulerAnglesZ
        {
            get { return _EulerAnglesZ; }
            set { _EulerAnglesZ = value; }
        }
        private string _Name = "";
        /// <summary>
        /// Defaults to the empty string, and an empty name is not written. Names are not required
        /// to be unique among siblings.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private float _PositionX = default(float);
        /// <summary>
        /// The position fields use tags 7 to 9 with the same skip-when-zero rule. A node at (0, 0,
        /// 0) writes none of them, so "at the origin" and "no position given" read back the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"PositionX", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float PositionX
        {
            get { return _PositionX; }
            set { _PositionX = value; }
        }
        private float _PositionY = default(float);
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"PositionY", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float PositionY
        {
            get { return _PositionY; }
            set { _PositionY = value; }
        }
        private float _PositionZ = default(float);
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"PositionZ", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float PositionZ
        {
            get { return _PositionZ; }
            set { _PositionZ = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Keeps any fields this class does not declare, so a node read and written again does not
        /// lose them.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #endregion
}
#pragma warning restore CSE0002, CSE0003
