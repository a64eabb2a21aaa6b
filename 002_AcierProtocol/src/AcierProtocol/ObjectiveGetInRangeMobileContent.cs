/*
 * Adds a float Range to the ObjectiveGetInRangeContent nested at tag 10. The target list and base
 * objective settings are reached through that nested message.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for ObjectiveGetInRangeMobile
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveGetInRangeMobileContent")]
	public class ObjectiveGetInRangeMobileContent : global::ProtoBuf.IExtensible
	{
        /// <summary>
        /// Null unless assigned or present on read. The path to the base settings runs through
        /// ObjectiveGetInRangeContent, then ObjectiveTargetContent, then ObjectiveBaseContent, and
        /// any link in it may be null.
        /// </summary>
        private AcierProtocol.ObjectiveGetInRangeContent _ObjectiveGetInRangeContent;
        /// <summary>
        /// Content for ObjectiveGetInRange
        /// </summary>        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ObjectiveGetInRangeContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AcierProtocol.ObjectiveGetInRangeContent ObjectiveGetInRangeContent
        {
            get { return _ObjectiveGetInRangeContent; }
            set { _ObjectiveGetInRangeContent = value; }
        }
        
        /// <summary>
        /// A four-byte float under tag 9. A Range of 0 is the default and is not sent.
        /// </summary>
        private float _Range;
        
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"Range", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float Range
        {
            get { return _Range; }
            set { _Range = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
