/*
 * Wraps one tree of SerializedNode under tag 2. RootNode starts null and stays null when a message
 * has no tag 2, so callers must test it before walking the tree.
 */
#pragma warning disable CSE0002, CSE0003
namespace AcierProtocol{
    #region concrete classes
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionFile")]
    public class MissionFile : global::ProtoBuf.IExtensible
    {
        private LorviVan.SerializedNode _RootNode = null;
        /// <summary>
        /// Tag 2 is the only declared field. Any other field number arriving on the wire is kept by
        /// the extension object rather than lost.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"RootNode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LorviVan.SerializedNode RootNode
        {
            get { return _RootNode; }
            set { _RootNode = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #endregion
}
#pragma warning restore CSE0002, CSE0003
