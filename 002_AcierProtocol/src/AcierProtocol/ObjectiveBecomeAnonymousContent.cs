/*
 * Wraps ObjectiveBaseContent at tag 10 and adds nothing of its own, so this objective kind carries
 * only the shared objective settings.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for ObjectiveBecomeAnonymous
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveBecomeAnonymousContent")]
	public class ObjectiveBecomeAnonymousContent : global::ProtoBuf.IExtensible
	{
        /// <summary>
        /// Null by default and not written when null. A received message without tag 10 leaves it
        /// null, so callers must check before reading the base fields.
        /// </summary>
        private AcierProtocol.ObjectiveBaseContent _ObjectiveBaseContent;
        /// <summary>
        /// Content for ObjectiveBase
        /// </summary>        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AcierProtocol.ObjectiveBaseContent ObjectiveBaseContent
        {
            get { return _ObjectiveBaseContent; }
            set { _ObjectiveBaseContent = value; }
        }
        /// <summary>
        /// Keeps unknown fields from a read so they are written back on the next write.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
