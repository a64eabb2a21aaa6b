/*
 * Adds a repeated list of long target ids to a nested ObjectiveBaseContent at tag 10. Several
 * other objective contracts embed this type at their own tag 10 to share both the ids and the base
 * settings.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for ObjectiveTarget
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveTargetContent")]
	public class ObjectiveTargetContent : global::ProtoBuf.IExtensible
	{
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
        /// Starts as an empty array, and the setter cannot store null, so the getter does not
        /// return null.
        /// </summary>
        private long[] _Targets = new long[0];
        
        [global::ProtoBuf.ProtoMember(9, Name=@"Targets", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long[] Targets
        {
            get { return _Targets; }
            // Resizes the private array to value.Length and copies the input in, so the caller's
            // array is not kept. A null value throws before anything changes. Writes made through
            // the getter change this object directly.
            set
            {
                global::System.Array.Resize<long>(ref this._Targets, value.Length);
                value.CopyTo(this._Targets, 0);
            }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
