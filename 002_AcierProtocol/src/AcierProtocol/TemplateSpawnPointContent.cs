/*
 * Spawn point template: a repeated list of ESpawnPointKind values, a MaxEntityCount, and a nested
 * MissionSpawnEntityContent at tag 10. The nested type is the same one that
 * MissionSpawnStaticObjectContent carries.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for TemplateSpawnPoint
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TemplateSpawnPointContent")]
	public class TemplateSpawnPointContent : global::ProtoBuf.IExtensible
	{
        /// <summary>
        /// Each enum element is sent as its own varint under tag 9. The array starts empty, so an
        /// absent tag reads back as a zero-length array.
        /// </summary>
        private ESpawnPointKind[] _SpawnPointKind = new ESpawnPointKind[0];
        
        [global::ProtoBuf.ProtoMember(9, Name=@"SpawnPointKind", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ESpawnPointKind[] SpawnPointKind
        {
            get { return _SpawnPointKind; }
            // Copies rather than keeps the caller's array. A 3-element input resizes the private
            // array to 3 and fills it from the input, while null input throws on value.Length.
            set
            {
                global::System.Array.Resize<ESpawnPointKind>(ref this._SpawnPointKind, value.Length);
                value.CopyTo(this._SpawnPointKind, 0);
            }
        }
        
        /// <summary>
        /// Zero is the default and is not written, so an unset count and an explicit 0 look the
        /// same to a reader.
        /// </summary>
        private int _MaxEntityCount;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"MaxEntityCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int MaxEntityCount
        {
            get { return _MaxEntityCount; }
            set { _MaxEntityCount = value; }
        }
        
        private MissionSpawnEntityContent _MissionSpawnEntityContent;
        /// <summary>
        /// Content for MissionSpawnEntity
        /// </summary>        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionSpawnEntityContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MissionSpawnEntityContent MissionSpawnEntityContent
        {
            // Null when tag 10 was not received.
            get { return _MissionSpawnEntityContent; }
            set { _MissionSpawnEntityContent = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
