/*
 * Wraps ObjectiveTargetContent at tag 10 and has no fields of its own. The target list and, one
 * level deeper, the shared objective settings both come from that nested message.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for ObjectiveDeliver
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveDeliverContent")]
	public class ObjectiveDeliverContent : global::ProtoBuf.IExtensible
	{
        /// <summary>
        /// Stays null when tag 10 is absent from the input, so check it before reaching into
        /// Targets or ObjectiveBaseContent.
        /// </summary>
        private AcierProtocol.ObjectiveTargetContent _ObjectiveTargetContent;
        /// <summary>
        /// Content for ObjectiveTarget
        /// </summary>        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ObjectiveTargetContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AcierProtocol.ObjectiveTargetContent ObjectiveTargetContent
        {
            get { return _ObjectiveTargetContent; }
            set { _ObjectiveTargetContent = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
