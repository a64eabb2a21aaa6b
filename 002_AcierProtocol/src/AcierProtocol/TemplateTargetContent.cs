/*
 * Target template: a repeated list of EObjectSubCategory values at tag 2 and a nested
 * MissionTargetContent at tag 10.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for TemplateTarget
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TemplateTargetContent")]
	public class TemplateTargetContent : global::ProtoBuf.IExtensible
	{
        /// <summary>
        /// This list uses tag 2, not 9 as in the other array contracts. The number only has to stay
        /// stable within this message.
        /// </summary>
        private AcierProtocol.EObjectSubCategory[] _SubCategories = new AcierProtocol.EObjectSubCategory[0];
        
        [global::ProtoBuf.ProtoMember(2, Name=@"SubCategories", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public AcierProtocol.EObjectSubCategory[] SubCategories
        {
            get { return _SubCategories; }
            // Resizes the private array to the input length and copies the elements in, so later
            // edits to the caller's array do not reach this object. A null value throws.
            set
            {
                global::System.Array.Resize<AcierProtocol.EObjectSubCategory>(ref this._SubCategories, value.Length);
                value.CopyTo(this._SubCategories, 0);
            }
        }
        
        /// <summary>
        /// Stays null when tag 10 is absent and is not written when null.
        /// </summary>
        private MissionTargetContent _MissionTargetContent;
        /// <summary>
        /// Content for MissionTarget
        /// </summary>        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionTargetContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MissionTargetContent MissionTargetContent
        {
            get { return _MissionTargetContent; }
            set { _MissionTargetContent = value; }
        }
        /// <summary>
        /// Holds unknown fields read from the wire so a re-serialized message keeps them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
